using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Classements
{
    /// <summary>
    /// La ligne d'une équipe dans le classement de sa poule (DYN_classement_poule)
    /// </summary>
    public class ClassementPoule : Classement
    {
        public ClassementPoule()
        {
        }

        public ClassementPoule(SQLiteDataReader r) : base(r)
        {
            try
            {
                Position = Convert.ToInt16(r["position"]);
                Groupe = Convert.ToByte(r["groupe"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// La poule de l'équipe
        /// </summary>
        public byte Groupe { get; set; }
    }
}
