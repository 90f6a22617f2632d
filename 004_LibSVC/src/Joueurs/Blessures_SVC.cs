/*
 * Handles player injuries on top of the in-memory catalogue Blessures_Memoire.Blessures and the
 * injury history kept through Blessures_DAO. History reads attach the matching catalogue Blessure
 * to each BlessureHistorique by IdBlessure. RetournerUneblessure picks a catalogue entry that fits
 * a duration, and AjouterBlessureHistorique records it. RegarderSiLeJoueurRevientDeBlessure
 * compares the latest history entry with Partie_Memoire.DateActuelle to move the player's Blesse
 * byte to 1 or 0. On a full return it also ends a medical pigiste contract and sends messages. The
 * remaining methods map Blesse to an icon, estimate the injury chance after a training session,
 * and add morale factors for long or repeated injuries.
 */
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LibSVC.Joueurs
{
    public class Blessures_SVC
    {
        #region variables
        private const string nomClasse = "Blessures_SVC";
        #endregion


        #region méthodes
        /// <summary>
        /// Retourner le chemin de l'image de la blessure
        /// </summary>
        /// <param name="blessure">Entier de la blessure</param>
        /// <returns>Le chemin de l'image en chaîne de caractère</returns>
        public static string RechercherBlessureImage(byte blessure)
        {
            // A Blesse value of 0, or any value other than 1 and 2, gives the transparent image,
            // so an unknown state shows no icon.
            switch (blessure)
            {
                case (byte)0:
                    return LibTRANSVERSE.Helper.Utils.GetTransparentImage();
                case (byte)1:
                    return Path.Combine(LibTRANSVERSE.Helper.Utils.RechercherLePathDeLApplication(), "images", "decor",
                        "icones", "injury_1.png");
                case (byte)2:
                    return Path.Combine(LibTRANSVERSE.Helper.Utils.RechercherLePathDeLApplication(), "images", "decor",
                        "icones", "injury_2.png");
                default:
                    return LibTRANSVERSE.Helper.Utils.GetTransparentImage();
            }
        }

        /// <summary>
        /// Retourner la durée restante de blessure du joueur
        /// </summary>
        /// <param name="id_joueur">Id du joueur</param>
        /// <param name="date_actuelle">date actuelle</param>
        /// <returns>Retourne la durée restante</returns>
        public static int RechercherDureeRestanteBlessure(int id_joueur, DateTime date_actuelle)
        {
            // The result is 0 when the player has no history row or the lookup fails.
            int duree = 0;
            try
            {
                BlessureHistorique blessure = RechercherDerniereBlessureDuJoueur(id_joueur);
                if (blessure != null)
                {
                    // TimeSpan.Days keeps whole days and drops the rest: an end 2 days and 20
                    // hours away gives 2. An injury that is already over gives a negative number.
                    duree = (blessure.DateFinBlessure - date_actuelle).Days;
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "Blessures_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherDureeRestanteBlessure"));
            }

            return duree;
        }

        /// <summary>
        /// Retourner la blessure de l'id en paramètre
        /// </summary>
        /// <param name="id_blessure">Id de la blessure</param>
        /// <returns>Retourner la blessure parmi les mémoires des blessures</returns>
        public static Blessure RechercherBlessureParId(int id_blessure)
        {
            // A linear scan of the catalogue; it returns null when no entry has this id.
            return Blessures_Memoire.Blessures.Where(u => u.id == id_blessure).FirstOrDefault();
        }

        /// <summary>
        /// Return le nom de la blessure en fonction de l'id en paramètre
        /// </summary>
        /// <param name="id_blessure">Id de la blessure</param>
        /// <returns>Retourner le nom de la blessure parmi les mémoires des blessures</returns>
        public static string RechercherNomBlessureParId(int id_blessure)
        {
            Blessure blessure = RechercherBlessureParId(id_blessure);
            if (blessure != null)
            {
                return blessure.NomBlessure;
            }
            // An unknown id gives an empty name rather than null.
            return string.Empty;
        }

        /// <summary>
        /// Retourner une blessure aléatoire selon la durée de la blessure
        /// </summary>
        /// <param name="duree">Durée de la blessure</param>
        /// <returns>Retourner une blessure</returns>
        public static Blessure RetournerUneblessure(int duree)
        {
            Blessure blessure = null;
            try
            {
                // The scan starts at a random index, so among the fitting entries the first one
                // reached from that point is chosen. An empty catalogue makes Next(0, 0) return 0
                // and the index lookup throw; this is logged and the result is null.
                int rnd = LibMEMOIRE.Partie.Partie_Memoire.random.Next(0, Blessures_Memoire.Blessures.Count);

                // Count + 10 steps visit every entry at least once before giving up with null.
                int maxPossible = Blessures_Memoire.Blessures.Count + 10;
                int compteur = 0;

                while (blessure == null && compteur < maxPossible)
                {
                    // An entry fits when its JourMax covers the duration. JourMini is ignored
                    // above 200 days. A duration of 250 accepts an entry of 300 to 400 days, while
                    // a duration of 20 rejects an entry of 30 to 60 days.
                    if (Blessures_Memoire.Blessures[rnd].JourMax >= duree)
                    {
                        if (duree > 200 || Blessures_Memoire.Blessures[rnd].JourMini <= duree)
                        {
                            blessure = Blessures_Memoire.Blessures[rnd];
                        }
                    }

                    // The index wraps to 0 after the last entry, so the scan goes round the whole
                    // list.
                    rnd++;
                    if (rnd == Blessures_Memoire.Blessures.Count)
                        rnd = 0;
                    compteur++;
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "Blessures_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RetournerUneblessure"));
            }

            return blessure;
        }

        /// <summary>
        /// Retourner la dernière blessure du joueur
        /// </summary>
        /// <param name="id_joueur">Id du joueur</param>
        /// <returns>Retourner la dernière blessure du joueur </returns>
        public static BlessureHistorique RechercherDerniereBlessureDuJoueur(int id_joueur)
        {
            // The DAO gives the latest row or null. The catalogue object is attached so that
            // callers can read BlessureObjet.
            var blessure = LibDAO.Joueurs.Blessures_DAO.RechercherDerniereBlessureDuJoueur(id_joueur);

            if (blessure != null)
            {
                blessure.BlessureObjet = RechercherBlessureParId(blessure.IdBlessure);
            }
            
            return blessure;
        }

        /// <summary>
        /// Retourner toutes les blessures du joueur
        /// </summary>
        /// <param name="id_joueur">Id du joueur</param>
        /// <returns>Retourner toutes les blessures du joueur</returns>
        public static List<BlessureHistorique> RechercherToutesLesBlessuresDuJoueur(int id_joueur)
        {
            // The catalogue object is attached to every row. A null or empty result from the DAO
            // is returned as it is.
            var blessures = LibDAO.Joueurs.Blessures_DAO.RechercherToutesLesBlessuresDuJoueur(id_joueur);

            if (blessures != null && blessures.Count > 0)
            {
                for (int i = 0; i < blessures.Count; i++)
                {
                    blessures[i].BlessureObjet = RechercherBlessureParId(blessures[i].IdBlessure);
                }
            }

            return blessures;
        }

        /// <summary>
        /// Mettre à jour la blessure du joueur en BDD
        /// </summary>
        /// <param name="joueur">Joueur à mettre à jour</param>
        /// <param name="blessure">Blessure du joueur</param>
        public static void UpdateBlessureJoueur(Joueur joueur, byte blessure)
        {
            // The database is written first and the in-memory field second. There is no catch
            // here, so if the DAO throws, Blesse keeps its old value and the caller gets the
            // exception.
            LibDAO.Joueurs.Blessures_DAO.UpdateBlessureJoueur(joueur.EtatCivil.IdJoueur, blessure);
            joueur.Blesse = blessure;
        }

        /// <summary>
        /// Ajouter une blessure à l'historique du joueur
        /// </summary>
        /// <param name="joueur">Joueur à ajouter</param>
        /// <param name="date_debut">Date de début de blessure</param>
        /// <param name="duree">Durée de blessure</param>
        /// <param name="blessure">Blessure à ajouter</param>
        public static BlessureHistorique AjouterBlessureHistorique(Joueur joueur, DateTime date_debut, int duree, Blessure blessure)
        {
            try
            {
                // The duration is stored as a short in the history entry.
                BlessureHistorique blessureHistorique = new BlessureHistorique(joueur.EtatCivil.IdJoueur, date_debut, (short)duree, blessure);
                LibDAO.Joueurs.Blessures_DAO.AjouterBlessureHistorique(blessureHistorique);
                return blessureHistorique;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "Blessures_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterBlessureHistorique"));
            }
            // A failure is logged and gives null, so callers must check the result before using
            // it.
            return null;
        }

        /// <summary>
        /// Regarder si le joueur revient de blessure
        /// </summary>
        /// <param name="joueur">Joueur à regarder</param>
        public static void RegarderSiLeJoueurRevientDeBlessure(Joueur joueur)
        {
            try
            {
                Random rnd = LibMEMOIRE.Partie.Partie_Memoire.random;
                BlessureHistorique blessure = RechercherDerniereBlessureDuJoueur(joueur.EtatCivil.IdJoueur);

                if (blessure != null)
                {
                    // Remaining days are the planned duration minus the days since the start,
                    // floored at 0, so the test below reads duree <= 0 as "duration fully
                    // elapsed". A 20-day injury that started 15 days ago gives 5.
                    int duree = blessure.DureeBlessure - (LibMEMOIRE.Partie.Partie_Memoire.DateActuelle - blessure.DateDebutBlessure).Days;
                    if (duree < 0)
                        duree = 0;

                    // Only this branch can set the state to 0. It is taken for a player already at
                    // state 1 or whose duration has run out.
                    if (joueur.Blesse == 1 || duree <= 0)
                    {
                        DateTime dateRetour = blessure.DateDebutBlessure.AddDays(blessure.DureeBlessure);
                        // The return date is the start plus DureeBlessure. A player at state 1
                        // whose date has not yet come stays unchanged on this call.
                        if (DateTime.Compare(dateRetour, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle) <= 0)
                        {
                            #region update pigiste médical
                            // If the player's team has a ContratJoueurPigisteMedical naming this
                            // player as IdJoueurBlesse, that pigiste is released before the state
                            // is cleared.
                            ContratJoueurPigisteMedical pigiste = LibDAO.Contrats.Contrats_DAO.RechercherLaListeDesPigistesMedicauxDeLEquipe(joueur.EtatCivil.IdEquipe).Where(u => u.IdJoueurBlesse == joueur.EtatCivil.IdJoueur).FirstOrDefault();
                            if (pigiste != null)
                            {
                                LibSVC.Contrats.Contrats_SVC.LibererJoueur(Joueurs_SVC.RechercherJoueurParId(pigiste.Id_joueur), true);
                            }
                            #endregion

                            UpdateBlessureJoueur(joueur, 0);

                            #region message
                            // The email is sent only for the managed team and only when a team is
                            // managed at all. Template 5013 gets the pigiste's id, or 0 when there
                            // is none.
                            if (joueur.EtatCivil.IdEquipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id && LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0)
                            {
                                string from = LibLOCA.Localisation.GetStringFromResources("EMAIL_PREPARATEUR");
                                string sujet = LibLOCA.Localisation.GetStringFromResources("SUJET_RETOUR_BLESSURE").Replace("#j1", joueur.EtatCivil.Joueur_nom);
                                LibSVC.Messageries.Messagerie_SVC.envoyerEmail(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, from, sujet, 5013, joueur.EtatCivil.IdJoueur, (pigiste != null ? pigiste.Id_joueur : 0));
                            }
                            #endregion

                            #region infolig
                            // League news is sent only when the team belongs to a championship.
                            // Type 9 carries the injury id and its planned duration.
                            if (joueur.EtatCivil.IdEquipe > 0)
                            {
                                int idcp = LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(joueur.EtatCivil.IdEquipe);
                                if (idcp > 0)
                                {
                                    string titre = LibLOCA.Localisation.GetStringFromResources("SUJET_RETOUR_BLESSURE").Replace("#j1", joueur.EtatCivil.NomCourt);
                                    LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, idcp, titre, 9, joueur.EtatCivil.IdJoueur, joueur.EtatCivil.IdEquipe, blessure.IdBlessure, blessure.DureeBlessure, 0, 0, 0, 0, 0);
                                }
                            }
                            #endregion
                        }
                    }
                    else
                    {
                        // This branch is reached only while the state is not 1 and days still
                        // remain.
                        bool passe = false;
                        // When an injury longer than 10 days enters its last 10 days, the player
                        // moves to state 1 and the manager gets email 21. A 30-day injury
                        // qualifies from day 20. Because the state is then 1, later calls take the
                        // first branch, so this email is sent once.
                        if (blessure.DureeBlessure > 10 && duree <= 10)
                        {
                            passe = true;

                            #region message
                            if (joueur.EtatCivil.IdEquipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id && LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0)
                            {
                                string from = LibLOCA.Localisation.GetStringFromResources("EMAIL_PREPARATEUR");
                                int idemail = 21;
                                string sujet = LibLOCA.Localisation.GetStringFromResources("SUJET_REPRISE");
                                LibSVC.Messageries.Messagerie_SVC.envoyerEmail(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, from, sujet, idemail, joueur.EtatCivil.IdJoueur);
                            }
                            #endregion
                        }
                        else if (blessure.DureeBlessure < 10)
                        {
                            // A short injury may end early: the date is the start plus the
                            // duration minus 3, plus a random offset from -2 to 2, so it falls 5
                            // to 1 days before the planned end. The offset is drawn again on every
                            // call. An 8-day injury with a draw of +1 gives 6 days after the
                            // start. An injury of exactly 10 days matches neither branch and waits
                            // for its full duration.
                            int pourc = blessure.DureeBlessure - 3 + rnd.Next(-2, 3);
                            DateTime dateGuerRetour = blessure.DateDebutBlessure;
                            dateGuerRetour = dateGuerRetour.AddDays(pourc);
                            if (DateTime.Compare(dateGuerRetour, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle) <= 0)
                            {
                                passe = true;
                            }
                        }

                        if (passe)
                        {
                            UpdateBlessureJoueur(joueur, 1);
                        }
                    }
                }
                else
                {
                    // A player with no history row is set to state 1.
                    UpdateBlessureJoueur(joueur, 1);
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "Blessures_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RegarderSiLeJoueurRevientDeBlessure"));
            }
        }

        /// <summary>
        /// Evaluer les chances de blessure d'un joueur après entraînement
        /// </summary>
        /// <param name="joueur">Joueur à évaluer</param>
        /// <param name="entrainement">Entraînement effectué</param>
        /// <param name="emplacementEntrainementJoueur">Type d'entraînement du joueur</param>
        public static float EvaluerChancesDeBlessureApresEntrainement(Joueur joueur, LibMETIER.Entrainements.Entrainement entrainement, int emplacementEntrainementJoueur)
        {
            try
            {
                // Fatigue 50 gives a coefficient of 1.0 and fatigue 100 gives 1.5. A
                // FrequenceBlessureMatch of 10 gives 1.0. coef_parcours is fixed at 1.
                float coef_fatigue = (0.5f + joueur.EtatDuJoueur.Fatigue / 100f);
                float coef_parcours = 1;
                float coef_freqBlessure = 0.5f + (joueur.Attributs.FrequenceBlessureMatch / 20f);
                float intensite = entrainement.NombreHeureEquipe * LibCONSTANTES.Entraînements.Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(entrainement.Intensite);

                // A session with no hours carries no risk.
                if (entrainement.NombreHeureIndividuel + entrainement.NombreHeureEquipe == 0)
                {
                    return 0f;
                }

                // A slot of -1 means the player's individual plan is not looked up.
                if (emplacementEntrainementJoueur != -1)
                {

                    // A player marked as resting in his individual slot carries no risk.
                    if (entrainement.EntrainementsIndividuels[emplacementEntrainementJoueur].EstEnRepos)
                    {
                        return 0f;
                    }

                    // The intensity becomes the hour-weighted mean of the team and individual
                    // intensities: 2 team hours at coefficient 1 and 2 individual hours at 1.5,
                    // over 4 hours in total, give (2 + 3) / 4 = 1.25.
                    intensite = (intensite + (LibCONSTANTES.Entraînements.Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(entrainement.EntrainementsIndividuels[emplacementEntrainementJoueur].Intensite)) * entrainement.NombreHeureIndividuel) / entrainement.NombreHeureTotal;
                }
                else if (entrainement.NombreHeureEquipe > 0)
                {
                    // Dividing by the team hours gives back the team coefficient alone. With only
                    // individual hours, intensite stays 0 and so does the result.
                    intensite = intensite / entrainement.NombreHeureEquipe;
                }

                // Fatigue 50, frequency 10, intensity 1.0 and 4 hours give 0.45 × 1 × 1 × 1 × 1 ×
                // 4 / 4 = 0.45.
                return 0.45f * coef_fatigue * coef_parcours * coef_freqBlessure * intensite * entrainement.NombreHeureTotal / 4f;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "Blessures_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EvaluerChancesDeBlessureApresEntrainement"));
            }
            // A failure is logged and treated as no risk.
            return 0f;
        }

        /// <summary>
        /// Ajouter un facteur moral au joueur lors des blessures répétitives
        /// </summary>
        /// <param name="joueur">Joueur sujet</param>
        public static void AjouterFacteurMoralRepetitionBlessure(Joueur joueur)
        {
            try
            {
                List<BlessureHistorique> historique = RechercherToutesLesBlessuresDuJoueur(joueur.EtatCivil.IdJoueur);
                if (historique != null && historique.Count > 0)
                {
                    // The loop reads the history as newest first and counts a chain of injuries,
                    // each ending at most 30 days before the start of the one counted after it.
                    // With today at day 100: an injury from day 80 to 95 is counted, one ending at
                    // day 60 (20 days before 80) is counted, and one ending at day 10 (40 days
                    // before the next start) stops the chain, leaving 2.
                    DateTime derniereDateFinBlessure = LibMEMOIRE.Partie.Partie_Memoire.DateActuelle;
                    bool envisageConsideration = true;
                    int nbBlessures = 0;
                    for (int i = 0; i < historique.Count && envisageConsideration; i++)
                    {
                        // An entry that ends after the marker overlaps the injury counted before
                        // it and is counted without the gap check.
                        if (derniereDateFinBlessure >= historique[i].DateFinBlessure)
                        {
                            if ((derniereDateFinBlessure - historique[i].DateFinBlessure).TotalDays > 30)
                            {
                                // Setting the flag to false ends the loop at its next condition
                                // check, so no earlier injury is counted.
                                envisageConsideration = false;
                                continue;
                            }
                        }

                        derniereDateFinBlessure = historique[i].DateDebutBlessure;
                        nbBlessures++;
                    }

                    // Only a chain of three or more injuries adds the negative factor, which
                    // carries the chain length.
                    if (nbBlessures > 2)
                    {
                        LibMETIER.Joueurs.Morals.FacteurMoral facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralRepetitionBlessures(joueur.EtatCivil.IdJoueur, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, (byte)LibMETIER.Joueurs.Morals.FacteurMoral.TYPE.REPRISE, nbBlessures);
                        LibSVC.Joueurs.EtatJoueurs_SVC.AjouterMoralJoueur(joueur, facteur);
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "Blessures_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterFacteurMoralRepetitionBlessure"));
            }
        }

        /// <summary>
        /// Ajouter un facteur moral au joueur lors des grosses blessures
        /// </summary>
        /// <param name="joueur">Joueur sujet</param>
        /// <param name="blessure">Blessure</param>
        /// <param name="duree">Durée de la blessure</param>
        public static void AjouterFacteurMoralGrosseBlessure(Joueur joueur, Blessure blessure, int duree)
        {
            try
            {
                // Only injuries longer than 100 days add the factor, which carries the duration.
                // Shorter ones change nothing.
                if (duree > 100)
                {
                    LibMETIER.Joueurs.Morals.FacteurMoral facteur = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralNegatifGrosseBlessure(joueur.EtatCivil.IdJoueur, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, (byte)LibMETIER.Joueurs.Morals.FacteurMoral.TYPE.REPRISE, duree);
                    LibSVC.Joueurs.EtatJoueurs_SVC.AjouterMoralJoueur(joueur, facteur);
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "Blessures_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterFacteurMoralGrosseBlessure"));
            }
        }
        #endregion
    }
}
