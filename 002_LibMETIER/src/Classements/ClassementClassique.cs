using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Classements
{
    /// <summary>
    /// La ligne d'une équipe dans le classement d'une phase à une seule table (DYN_classement_classique)
    /// </summary>
    public class ClassementClassique : Classement
    {
        public ClassementClassique()
        {
        }

        public ClassementClassique(SQLiteDataReader r) : base(r)
        {
            try
            {
                Position = Convert.ToInt16(r["position"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
    }
}
