/*
 * Handles affinities between people. It reads them through Affinites_DAO, builds a localized label
 * for an affinity's type, and keeps the in-memory affinity lists of players and coaches in step
 * with the stored rows when affinities are added, updated, deleted or weakened. These in-memory
 * lists are the ListeDAffinites of a player's EtatDuJoueur and of a coach. PersisterAffinite
 * identifies an affinity by the loved person's type and id. Deleting and weakening log any
 * exception through Monitoring and swallow it.
 */
using System;
using System.Collections.Generic;

namespace LibSVC.Humains
{
    public class Affinites_SVC
    {
        /// <summary>
        /// Class name put before the method name in the Monitoring messages written by the catch
        /// blocks.
        /// </summary>
        const string nomClasse = "Affinites_SVC";

        public static List<LibMETIER.Humains.Affinites.Affinite> RechercherToutesLesAffinites()
        {
            return LibDAO.Humains.Affinites_DAO.RechercherToutesLesAffinites();
        }

        /// <summary>
        /// Maps TypeAffinite to a localization key and returns the text looked up for it. Types 2
        /// to 13 map to fixed family keys. Types 21, 23 and 25 look up the loved person to choose
        /// between two keys by that person's sex value, 0 or 1, and types 23 and 25 may add an
        /// _ANCIEN suffix. Types 0, 1 and 26, and any unlisted type, return an empty string.
        /// </summary>
        public static string RechercherLeNomDuTypeDAffinite(byte sexe_personne_qui_aime, int id_equipe_actuelle_personne_qui_aime, LibMETIER.Humains.Affinites.Affinite affinite)
        {
            string nom = string.Empty;
            switch (affinite.TypeAffinite)
            {
                case 2:
                    nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_FRERE");
                    break;
                case 3:
                    nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_COUSIN");
                    break;
                case 4:
                    nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_PERE");
                    break;
                case 5:
                    nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_ONCLE");
                    break;
                case 6:
                    nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_FILS");
                    break;
                case 7:
                    nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_NEVEU");
                    break;
                case 8:
                    nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_SOEUR");
                    break;
                case 9:
                    nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_COUSINE");
                    break;
                case 10:
                    nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_MERE");
                    break;
                case 11:
                    nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_TANTE");
                    break;
                case 12:
                    nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_FILLE");
                    break;
                case 13:
                    nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_NIECE");
                    break;
                case 21:
                    // Starts at 0, so an affinity that is neither player-player nor player-coach
                    // also gets the sex-0 key.
                    byte sexe_ami = 0;
                    // As for types 23 and 25, a missing player or coach keeps the masculine label.
                    if (affinite is LibMETIER.Humains.Affinites.AffiniteJoueurJoueur)
                    {
                        var joueurAmi = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(affinite.IdPersonneAimee);
                        if (joueurAmi != null)
                            sexe_ami = joueurAmi.EtatCivil.Sexe;
                    }
                    else if (affinite is LibMETIER.Humains.Affinites.AffiniteJoueurCoach)
                    {
                        var coach = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(affinite.IdPersonneAimee);
                        if (coach != null)
                            sexe_ami = coach.Sexe;
                    }
                    // A sex value other than 0 or 1 matches no case and leaves the result empty.
                    switch (sexe_ami)
                    {
                        case 0:
                            nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_AMI_ENFANCE");
                            break;
                        case 1:
                            nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_AMIE_ENFANCE");
                            break;
                    }
                    break;
                case 23:
                    {
                        // Suffix appended to the key. It stays empty when the loved person is not
                        // found or the affinity is neither of the two handled kinds.
                        string addOn = string.Empty;
                        byte sexe_ennemi = 0;
                        if (affinite is LibMETIER.Humains.Affinites.AffiniteJoueurJoueur)
                        {
                            var joueurAmi = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(affinite.IdPersonneAimee);
                            if (joueurAmi != null)
                            {
                                sexe_ennemi = joueurAmi.EtatCivil.Sexe;

                                // A player counts as former when they have no team (IdEquipe 0) or
                                // play for a team other than the lover's current one. Example: a
                                // loved player in team 5, a lover in team 7 and sex 0 give
                                // HUMAIN_RELATION_COEQUIPIER_ANCIEN.
                                if (joueurAmi.EtatCivil.IdEquipe == 0 || (joueurAmi.EtatCivil.IdEquipe != id_equipe_actuelle_personne_qui_aime))
                                    addOn = "_ANCIEN";
                            }
                        }
                        else if (affinite is LibMETIER.Humains.Affinites.AffiniteJoueurCoach)
                        {
                            var coach = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(affinite.IdPersonneAimee);
                            if (coach != null)
                            {
                                sexe_ennemi = coach.Sexe;

                                // A coach counts as current when either the club team id (0 or
                                // more) or the national team id (above 0) equals the lover's team.
                                // && binds tighter than ||, so each pair is tested on its own.
                                if (coach.EquipeId >= 0 && coach.EquipeId == id_equipe_actuelle_personne_qui_aime ||
                                    coach.EquipeNationaleId > 0 && coach.EquipeNationaleId == id_equipe_actuelle_personne_qui_aime)
                                    addOn = string.Empty;
                                else
                                    addOn = "_ANCIEN";
                            }
                        }
                        switch (sexe_ennemi)
                        {
                            case 0:
                                nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_COEQUIPIER" + addOn);
                                break;
                            case 1:
                                nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_COEQUIPIERE" + addOn);
                                break;
                        }
                        break;
                    }
                case 25:
                    {
                        string addOn = string.Empty;
                        byte sexe_coach = 0;
                        if (affinite is LibMETIER.Humains.Affinites.AffiniteJoueurJoueur)
                        {
                            var joueurAmi = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(affinite.IdPersonneAimee);
                            if (joueurAmi != null)
                            {
                                sexe_coach = joueurAmi.EtatCivil.Sexe;

                                if (joueurAmi.EtatCivil.IdEquipe == 0 || (joueurAmi.EtatCivil.IdEquipe != id_equipe_actuelle_personne_qui_aime))
                                    addOn = "_ANCIEN";
                            }
                        }
                        else if (affinite is LibMETIER.Humains.Affinites.AffiniteJoueurCoach)
                        {
                            var coach = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(affinite.IdPersonneAimee);
                            if (coach != null)
                            {
                                sexe_coach = coach.Sexe;

                                if (coach.EquipeId >= 0 && coach.EquipeId == id_equipe_actuelle_personne_qui_aime ||
                                    coach.EquipeNationaleId > 0 && coach.EquipeNationaleId == id_equipe_actuelle_personne_qui_aime)
                                    addOn = string.Empty;
                                else
                                    addOn = "_ANCIEN";
                            }
                        }
                        // For sex 1 the _1 marker goes after the suffix, so a former coach of sex
                        // 1 gives HUMAIN_RELATION_COACH_ANCIEN_1.
                        switch (sexe_coach)
                        {
                            case 0:
                                nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_COACH" + addOn);
                                break;
                            case 1:
                                nom = LibLOCA.Localisation.GetStringFromResources("HUMAIN_RELATION_COACH" + addOn + "_1");
                                break;
                        }
                        break;
                    }
                // Types 0, 1 and 26 are listed only to return the empty label; unlisted types give
                // the same result by matching no case.
                case 0:
                    break;
                case 1:
                    break;
                case 26:
                    break;
            }
            return nom;
        }

        /// <summary>
        /// Adds or updates an affinity of a player. A match is an entry in the player's list with
        /// the same loved-person type and id. Without a match, the affinity is appended to the list
        /// and inserted through the DAO. With a match, the passed object is written through
        /// PersisterUneAffinite and the list is not changed.
        /// </summary>
        public static void PersisterAffinite(LibMETIER.Humains.Affinites.Affinite affinite, LibMETIER.Joueurs.Joueur joueur)
        {
            if (joueur.EtatDuJoueur.ListeDAffinites.FindIndex(u => u.TypePersonneAimee == affinite.TypePersonneAimee && u.IdPersonneAimee == affinite.IdPersonneAimee) == -1)
            {
                joueur.EtatDuJoueur.ListeDAffinites.Add(affinite);
                LibDAO.Humains.Affinites_DAO.AjouterUneAffinite(affinite);
            }
            else
                LibDAO.Humains.Affinites_DAO.PersisterUneAffinite(affinite);
        }

        /// <summary>
        /// Coach version of the player overload, using the same match rule on the coach's own
        /// ListeDAffinites.
        /// </summary>
        public static void PersisterAffinite(LibMETIER.Humains.Affinites.Affinite affinite, LibMETIER.Coachs.Coach coach)
        {
            if (coach.ListeDAffinites.FindIndex(u => u.TypePersonneAimee == affinite.TypePersonneAimee && u.IdPersonneAimee == affinite.IdPersonneAimee) == -1)
            {
                coach.ListeDAffinites.Add(affinite);
                LibDAO.Humains.Affinites_DAO.AjouterUneAffinite(affinite);
            }
            else
                LibDAO.Humains.Affinites_DAO.PersisterUneAffinite(affinite);
        }

        /// <summary>
        /// Removes a player's affinities in both directions. It first deletes the stored row of
        /// every affinity in the player's own list. It then loads every affinity whose loved person
        /// is this player and deletes each one. When the lover is a player (type 1) or a coach
        /// (type 2) that can be found, the affinity is also dropped from the lover's in-memory
        /// list.
        /// </summary>
        public static void SupprimerToutesLesAffinitesLieesAuJoueur(LibMETIER.Joueurs.Joueur joueur)
        {
            try
            {
                // Only the stored rows are deleted here; the player's own in-memory list is walked
                // but not cleared.
                for (int i = 0; i < joueur.EtatDuJoueur.ListeDAffinites.Count; i++)
                {
                    SupprimerUneAffinite(joueur.EtatDuJoueur.ListeDAffinites[i]);
                }

                List<LibMETIER.Humains.Affinites.Affinite> listeDAffinitesQuiTrouventCeJoueurImportant = LibDAO.Humains.Affinites_DAO.RechercherToutesLesPersonnesQuiAimentCeJoueur(joueur.EtatCivil.IdJoueur);
                for (int i = 0; i < listeDAffinitesQuiTrouventCeJoueurImportant.Count; i++)
                {
                    switch (listeDAffinitesQuiTrouventCeJoueurImportant[i].TypePersonneQuiAime)
                    {
                        case 1:
                            var joueurQuiAime = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(listeDAffinitesQuiTrouventCeJoueurImportant[i].IdPersonneQuiAime);
                            if (joueurQuiAime != null)
                                joueurQuiAime.EtatDuJoueur.ListeDAffinites.RemoveAll(u => u.IdPersonneAimee == joueur.EtatCivil.IdJoueur);

                            SupprimerUneAffinite(listeDAffinitesQuiTrouventCeJoueurImportant[i]);
                            break;
                        case 2:
                            var coachQuiAime = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(listeDAffinitesQuiTrouventCeJoueurImportant[i].IdPersonneQuiAime);
                            if (coachQuiAime != null)
                                coachQuiAime.ListeDAffinites.RemoveAll(u => u.IdPersonneAimee == joueur.EtatCivil.IdJoueur);

                            SupprimerUneAffinite(listeDAffinitesQuiTrouventCeJoueurImportant[i]);
                            break;
                        // For any other lover type, only the stored row is deleted.
                        default:
                            SupprimerUneAffinite(listeDAffinitesQuiTrouventCeJoueurImportant[i]);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining deletions; it is logged and not rethrown.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Calls only the DAO delete and touches no in-memory list, so callers remove list entries
        /// themselves.
        /// </summary>
        public static void SupprimerUneAffinite(LibMETIER.Humains.Affinites.Affinite affinite)
        {
            LibDAO.Humains.Affinites_DAO.SupprimerUneAffinite(affinite);
        }

        /// <summary>
        /// Weakens an affinity of a player by nombre_regression (1 by default). When the loved
        /// player or coach holds an affinity back to this player, the same change is made there
        /// too. That reciprocal entry has loved-person type 1, the type that
        /// SupprimerToutesLesAffinitesLieesAuJoueur resolves through the player lookup, and this
        /// player's id. The reciprocal is written before the original, and an exception is logged
        /// and stops the remaining writes.
        /// </summary>
        internal static void FaireRegresserAffinite(LibMETIER.Humains.Affinites.Affinite affinite, LibMETIER.Joueurs.Joueur joueur, int nombre_regression = 1)
        {
            try
            {
                affinite.FaireRegresserLAffinite(nombre_regression);
                if (affinite is LibMETIER.Humains.Affinites.AffiniteJoueurJoueur)
                {
                    var joueurAime = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(affinite.IdPersonneAimee);
                    // Searches the loved player's list for an affinity pointing back at this
                    // player; if there is none, only the original is weakened.
                    int index = joueurAime.EtatDuJoueur.ListeDAffinites.FindIndex(u => u.TypePersonneAimee == 1 && u.IdPersonneAimee == joueur.EtatCivil.IdJoueur);
                    if (index != -1)
                    {
                        var reciproqueAffinite = joueurAime.EtatDuJoueur.ListeDAffinites[index];
                        reciproqueAffinite.FaireRegresserLAffinite(nombre_regression);
                        LibDAO.Humains.Affinites_DAO.PersisterUneAffinite(reciproqueAffinite);
                    }
                }
                else if (affinite is LibMETIER.Humains.Affinites.AffiniteJoueurCoach)
                {
                    var coachAime = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(affinite.IdPersonneAimee);
                    int index = coachAime.ListeDAffinites.FindIndex(u => u.TypePersonneAimee == 1 && u.IdPersonneAimee == joueur.EtatCivil.IdJoueur);
                    if (index != -1)
                    {
                        var reciproqueAffinite = coachAime.ListeDAffinites[index];
                        reciproqueAffinite.FaireRegresserLAffinite(nombre_regression);
                        LibDAO.Humains.Affinites_DAO.PersisterUneAffinite(reciproqueAffinite);
                    }
                }

                // The original affinity is written last, whether or not a reciprocal was found.
                LibDAO.Humains.Affinites_DAO.PersisterUneAffinite(affinite);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
