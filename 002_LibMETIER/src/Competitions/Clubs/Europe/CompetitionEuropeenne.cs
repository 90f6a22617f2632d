using System.Data.SQLite;

namespace LibMETIER.Competitions.Clubs.Europe
{
    /// <summary>
    /// Une compétition de clubs sans pays, que des clubs de plusieurs pays du continent jouent (une
    /// ligne de DYN_championnat dont championnat_pays vaut 0)
    /// </summary>
    public class CompetitionEuropeenne : CompetitionClub
    {
        public CompetitionEuropeenne(SQLiteDataReader r, SQLiteConnection connev, int annee_actuelle, bool isDatabaseCrypted)
            : base(r, connev, annee_actuelle, isDatabaseCrypted)
        {
        }
    }
}
