/*
 * Writes the in-memory game settings from Partie_Memoire back to the database through
 * ParametresPartie_DAO; the training flag is not among the values passed.
 */
using LibDAO.Parties;
using LibMEMOIRE.Partie;

namespace LibSVC.Partie
{
    public class ParametresPartie_SVC
    {
        public static void MettreAJourTousLesParametres()
        {
            ParametresPartie_DAO.MettreAJourTousLesParametres(
                Partie_Memoire.DisplayImportantMessages,
                Partie_Memoire.FrequenceAutoSave,
                Partie_Memoire.IgnorerOffresClubs,
                Partie_Memoire.IgnorerOffresInternationales,
                Partie_Memoire.PATH_FOLDER_MODDING,
                Partie_Memoire.ID_MOD
            );
        }
    }
}
