using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    /// <summary>
    /// Le niveau d'une compétition d'espoirs pour un âge (catégorie 1 de STA_competition_niveau_moyen)
    /// </summary>
    public class CompetitionNiveauMoyenEspoir : CompetitionNiveauMoyen
    {
        public CompetitionNiveauMoyenEspoir(SQLiteDataReader r) : base(r)
        {
            try
            {
                Age = Convert.ToByte(r["age"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// L'âge des espoirs de ce niveau
        /// </summary>
        public byte Age { get; }
    }
}
