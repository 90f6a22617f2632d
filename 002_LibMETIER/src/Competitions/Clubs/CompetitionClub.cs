using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    /// <summary>
    /// Une compétition de clubs, championnat ou coupe (une ligne de DYN_championnat)
    /// </summary>
    public class CompetitionClub : Competition
    {
        private int _championnatPays;

        /// <summary>
        /// Lit une compétition de clubs et ses règles (STA_competition_regles)
        /// </summary>
        /// <param name="r">La ligne de DYN_championnat</param>
        /// <param name="connev">La connexion, pour lire les règles</param>
        /// <param name="annee_actuelle">L'année en cours</param>
        /// <param name="isDatabaseCrypted">Les noms sont compressés dans une base cryptée</param>
        public CompetitionClub(SQLiteDataReader r, SQLiteConnection connev, int annee_actuelle, bool isDatabaseCrypted)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _nomCompetition = Convert.ToString(r["nom"]);
                if (isDatabaseCrypted)
                    _nomCompetition = String_Utils.DecompressString(_nomCompetition);
                _typeCompetition = Convert.ToByte(r["type"]);
                _championnatPays = Convert.ToInt32(r["championnat_pays"]);
                _typeDeSimulation = Convert.ToByte(r["joue"]);
                _reputation = Convert.ToByte(r["reputation"]);
                _sexe = Convert.ToByte(r["sexe"]);
                _categorieAgeCalendrier = Convert.ToByte(r["categorie_age_calendrier"]);

                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM STA_competition_regles WHERE ligue_id=@id", connev))
                {
                    cmd.Parameters.AddWithValue("@id", _id);
                    using (SQLiteDataReader lecteur = cmd.ExecuteReader())
                    {
                        if (lecteur.Read())
                            _regles = new ReglesCompetition(lecteur, connev);
                        else
                            _regles = new ReglesCompetition(_id);
                        lecteur.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Le pays du championnat
        /// </summary>
        public int ChampionnatPays
        {
            get { return _championnatPays; }
            set { _championnatPays = value; }
        }
    }
}
