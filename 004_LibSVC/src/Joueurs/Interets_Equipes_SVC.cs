using System;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.Parties;
using LibDAO.Joueurs;
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.ManifestationInterets;
using LibSVC.Contrats;
using LibSVC.Equipes.Clubs;
using LibSVC.Joueurs.ManifestationInterets;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using UnityEngine;
using Localization = LibLOCA.Localisation;

namespace LibSVC.Joueurs
{
    /// <summary>
    ///     Classe de service de la recherche des intérêts des équipes pour le joueur en cours
    /// </summary>
    public class Interets_Equipes_SVC
    {
        private const String nomClasse = "Interets_Equipes_SVC";

        /// <summary>
        ///     Recherche tous les intérêts pour un ou tous les joueurs
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <returns></returns>
        public static List<JoueurInteret> RechercherTousLesInteretsDUnJoueur(int id_joueur)
        {
            return Interets_Equipes_DAO.RechercherTousLesInteretsDUnJoueur(id_joueur);
        }

        /// <summary>
        ///     Rechercher toutes les équipes intéressées par le joueur en cours
        /// </summary>
        /// <returns></returns>
        public static List<JoueurInteret> RechercherLesEquipesInteresseesParCeJoueur(Joueur joueur)
        {
            // Returns the player's own list rather than a copy, so callers that change it change
            // the player's state.
            return joueur.Mental.ListeInterets; 
        }

        /// <summary>
        ///     Rechercher l'intérêt d'une équipe donnée pour le joueur en cours
        ///     sens_interet :0 = UN JOUEUR INTERESSE UN CLUB, 1 = UN CLUB INTERESSE UN JOUEUR
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="sens_interet"></param>
        /// <returns></returns>
        public static JoueurInteret RechercherLInteretDuJoueurPourUneEquipe(Joueur joueur, int id_equipe,
            byte sens_interet = 0)
        {
            // sens_interet is not used in the lookup, so the first interest for the team is
            // returned whatever direction is asked for. Returns null if there is none.
            return
                joueur.Mental.ListeInterets
                    .Where(u => u.IdEquipe == id_equipe)
                    .FirstOrDefault();
        }

        /// <summary>
        ///     Rechercher tous les intérêts des équipes pour le joueur courant
        /// </summary>
        /// <returns></returns>
        public static List<JoueurInteret> RechercherTousLesInterets(List<EquipeClub> _equipes)
        {
            return Interets_Equipes_DAO.RechercherTousLesInterets(_equipes);
        }

        public static List<JoueurInteret> RechercherTousLesInterets()
        {
            return Interets_Equipes_DAO.RechercherTousLesInterets();
        }

        public static Dictionary<int, List<JoueurInteret>> RechercherTousLesInteretsParJoueur()
        {
            return Interets_Equipes_DAO.RechercherTousLesInteretsParJoueur();
        }

        /// <summary>
        ///     Rechercher le nombre d'intéractions restantes avec ce joueur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static int RechercherLeNombreDInteractionsRestantesAvecCeJoueur(int id_joueur, int id_equipe)
        {
            // Remaining interactions are 3 minus the approaches logged in the twelve months before
            // the current game date, so 5 approaches in that window give -2; the result is not
            // clamped at zero.
            return 3 -
                   Interets_Equipes_DAO.RechercherLesManifestationsDInteretEffectueesACeJoueur(id_joueur, id_equipe)
                       .Where(u => u.DateAction > Partie_Memoire.DateActuelle.AddYears(-1))
                       .ToList().Count;
        }

        /// <summary>
        ///     Manifester de l'intérêt (par le choix du joueur) pour une équipe donnée
        ///     Mise à jour de la table JOUEURS_INTERETS
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="joueur"></param>
        public static void ManifesterDeLInteretPourUnJoueur(Equipe equipe, Joueur joueur,
            ManifestationInteret manifestationInteret)
        {
            /* le statut intérêt du contrat passe à l'état "DEBUT" si l'approche est faite sur une période
         * pendant laquelle le joueur n'est pas en fin de contrat */
            try
            {
                JoueurInteret interet = RechercherLInteretDuJoueurPourUneEquipe(joueur, equipe.IdEquipe);

                if (interet == null)
                {
                    // A new interest starts with zero approaches and zero value. It ends at the
                    // season-end month and day of the year after the start year, which is when
                    // SupprimerLesInteretsDontLaDateEstTerminee removes it.
                    interet = new JoueurInteret(
                        joueur.EtatCivil.IdJoueur, equipe.IdEquipe, 0, 0, 
                            new DateTime( Calculs.GetAnneeDebut() + 1,
                                Partie_CONSTANTES.DATE_FIN_SAISON.Month,
                                Partie_CONSTANTES.DATE_FIN_SAISON.Day));
                }
                //incrémentation du compteur du nombre d'approche
                interet.NombreApprochesEquipe++;

                // The counter is incremented before the effect is applied, and the result is saved
                // even if FaireEvoluerLInteret logs an exception and returns early.
                FaireEvoluerLInteret(joueur, equipe, interet, manifestationInteret);

                PersisterInteretJoueur(joueur, interet);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,nomClasse+" > "+ MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        ///     Manifester de l'intérêt (par le choix du joueur) pour une équipe donnée
        ///     Mise à jour de la table JOUEURS_INTERETS
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="joueur"></param>
        public static void ManifesterDeLInteretPourUnJoueurDeLaPartDeLIA(EquipeClub equipe, Joueur joueur, BesoinJoueurEquipe besoinJoueurEquipe)
        {
            /* le statut intérêt du contrat passe à l'état "DEBUT" si l'approche est faite sur une période
         * pendant laquelle le joueur n'est pas en fin de contrat */
            try
            {
                JoueurInteret interet = RechercherLInteretDuJoueurPourUneEquipe(joueur, equipe.IdEquipe);

                if (interet == null)
                {
                    interet = new JoueurInteret(
                        joueur.EtatCivil.IdJoueur, equipe.IdEquipe, 0, 0,
                            new DateTime(Calculs.GetAnneeDebut() + 1,
                                Partie_CONSTANTES.DATE_FIN_SAISON.Month,
                                Partie_CONSTANTES.DATE_FIN_SAISON.Day));
                }

                ManifestationInteret manifestationInteret = null;

                // The approach count picks the kind of approach. With Next(0, 10) returning 0 to
                // 9, case 0 gives a call for 0 to 8 (90%) and a facilities invitation for 9. Case
                // 1 splits 4/5/1 and case 2 splits 2/3/5 across call, invitation and coach visit.
                switch (interet.NombreApprochesEquipe)
                {
                    // Première fois

                    case 0:
                        // 90% d'appel
                        // 10% pour inviter à la visite des infrastructures
                        manifestationInteret = Partie_Memoire.random.Next(0, 10) <= 8
                            ? (ManifestationInteret)
                                new AppelJoueur(
                                    joueur.EtatCivil.IdJoueur, equipe.IdEquipe, Partie_Memoire.DateActuelle,
                                    0, Byte.MaxValue)
                            : new InvitationVisiteInfrastructures(
                                joueur.EtatCivil.IdJoueur, equipe.IdEquipe, Partie_Memoire.DateActuelle);
                        break;

                    // Deuxième fois

                    case 1:
                        int rand = Partie_Memoire.random.Next(0, 10);
                        // 40% d'appel
                        // 50% d'invi
                        // 10% visite du coach chez le joueur
                        if (rand <= 3)
                            manifestationInteret = new AppelJoueur(
                                joueur.EtatCivil.IdJoueur, equipe.IdEquipe, Partie_Memoire.DateActuelle, 0, Byte.MaxValue);
                        else if (rand <= 8)
                            manifestationInteret = new InvitationVisiteInfrastructures(
                                joueur.EtatCivil.IdJoueur, equipe.IdEquipe, Partie_Memoire.DateActuelle);
                        else
                            manifestationInteret = new VisiteCoachChezLeJoueur(
                                joueur.EtatCivil.IdJoueur, equipe.IdEquipe, Partie_Memoire.DateActuelle);
                        break;

                    // Troisième fois

                    case 2:
                        int rand2 = Partie_Memoire.random.Next(0, 10);
                        // 20% d'appel
                        // 30% d'invi
                        // 50% visite du coach chez le joueur
                        if (rand2 <= 1)
                            manifestationInteret = new AppelJoueur(
                                joueur.EtatCivil.IdJoueur, equipe.IdEquipe, Partie_Memoire.DateActuelle, 0, Byte.MaxValue);
                        else if (rand2 <= 4)
                            manifestationInteret = new InvitationVisiteInfrastructures(
                                joueur.EtatCivil.IdJoueur, equipe.IdEquipe, Partie_Memoire.DateActuelle);
                        else
                            manifestationInteret = new VisiteCoachChezLeJoueur(
                                joueur.EtatCivil.IdJoueur, equipe.IdEquipe, Partie_Memoire.DateActuelle);
                        break;

                    // Quatrième fois

                    case 3:
                        // On the fourth approach no manifestation is built, so the block below is
                        // skipped and the count stays at 3. Each later call at this count makes
                        // the offer again.
                        Contrats.GestionContrats.ProposerAUnJeuneDeVenirDansLEquipe(joueur, besoinJoueurEquipe.Id, equipe.IdEquipe);
                        break;
                }

                if (manifestationInteret != null)//il y a effectivement eu une manifestation d'intêret à l'egard du jeune joueur
                {
                    // If the club cannot pay, the approach still counts and is saved, but interest
                    // and budget are left unchanged.
                    if (manifestationInteret.CoutEnEuros > equipe.Budget)// le club n'a pas les fonds nécessaires
                    {
                        // on ne fait qu'augmenter le nombre d'approche du joueur 
                        // si le coût de la manif est trop élevé
                        interet.NombreApprochesEquipe++;
                        //On met à jour en base
                        PersisterInteretJoueur(joueur, interet);
                    }
                    else //l'action "séduction" peut se produire
                    {
                        interet.NombreApprochesEquipe++;
                        FaireEvoluerLInteret(joueur, equipe, interet, manifestationInteret);
                        //On met à jour en base
                        PersisterInteretJoueur(joueur, interet);
                    }
                }


                // The player is added to the need only once. Phase and nationality are recomputed
                // only on that first addition, even if this call made no approach.
                if (!besoinJoueurEquipe.Joueurs.Contains(joueur.EtatCivil.IdJoueur))
                {
                    besoinJoueurEquipe.Joueurs.Add(joueur.EtatCivil.IdJoueur);
                    besoinJoueurEquipe.Phase = 5;
                    besoinJoueurEquipe.Nationalite = BesoinJoueurEquipe_SVC.DonneNationalite(besoinJoueurEquipe, 
                        joueur.EtatCivil.Nationalite, joueur.EtatCivil.Nationalite_bis);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        ///     Augmenter les intérêts avec les manifestations d'intérêts
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="interet"></param>
        private static void FaireEvoluerLInteret(Joueur joueur, Equipe equipe, JoueurInteret interet,
            ManifestationInteret manifestationInteret)
        {
            try
            {
                // The manager's own team gets the computed effect, and only its approaches are
                // stored as manifestations. Other teams get a simulated effect and must be
                // EquipeClub, or the cast throws.
                if (equipe.IdEquipe == Partie_Memoire.Equipe_id)
                {
                    //Appel de la méthode de la classe enfant
                    manifestationInteret.CalculerEffetManifestationInteret();
                }
                else
                {
                    //Appel de la méthode de la classe enfant
                    manifestationInteret.SimulerLEffetDeLaManifestation((EquipeClub) equipe);
                }

                interet.ValeurInteret += manifestationInteret.Effet;

                //Si le coût est supérieur à 0, nous devons débiter le budget de la manif
                if (manifestationInteret.CoutEnEuros > 0 && ((EquipeClub) equipe).Budget > manifestationInteret.CoutEnEuros)
                {
                    Budgets_SVC.MiseAJourBudgetActuelEquipe((EquipeClub) equipe,
                        -manifestationInteret.CoutEnEuros
                        );

                    // Only manifestation types 5 and 6 also write a bank transaction, under
                    // categories 15 and 16. Other paid types change the budget with no
                    // transaction.
                    switch (manifestationInteret.TypeManifestation)
                    {
                        case 5:
                            Banque_SVC.addTransaction(equipe.IdEquipe, 15, Partie_Memoire.DateActuelle, -manifestationInteret.CoutEnEuros, true);
                            break;
                        case 6:
                            Banque_SVC.addTransaction(equipe.IdEquipe, 16, Partie_Memoire.DateActuelle, -manifestationInteret.CoutEnEuros, true);
                            break;
                    }
                }
                // rajout d'une manifestation avec la date en cours
                if (equipe.IdEquipe == Partie_Memoire.Equipe_id)
                {
                    Interets_Equipes_DAO.PersisterManifestationInteret(manifestationInteret);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        ///     Persister l'intérêt d'un joueur pour un club donné dans la BDD
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="interet"></param>
        public static void PersisterInteretJoueur(Joueur joueur, JoueurInteret interet)
        {
            // Id 0 means the interest is not yet stored, so it is added to the in-memory list
            // once, before the DAO persists it. Calling this twice before an Id is set would add
            // it twice.
            if (interet.Id == 0)
            {
                joueur.Mental.ListeInterets.Add(interet);
            }
            Interets_Equipes_DAO.PersisterInteretJoueur(interet);
        }

        /// <summary>
        ///     Supprimer dans la table JOUEURS_INTERETS les intérêts des équipes pour les joueurs
        ///     dont la date intérêt est terminé 
        ///     Cette méthode de suppression devrait s'ecercer 1 seule fois par jour
        /// </summary>
        public static void SupprimerLesInteretsDontLaDateEstTerminee()
        {
            try
            {
                Interets_Equipes_DAO.SupprimerLesInteretsDontLaDateEstTerminee(
                    Partie_Memoire.DateActuelle);
                // Expired interests are removed from both the database and every loaded player's
                // list so the two stay in step. An interest whose DateFin equals today is kept.
                for (int i = Joueurs_Memoire.ListeJoueurs.Count, t = 0; t < i; t++)
                {
                    Joueurs_Memoire.ListeJoueurs[t].Mental.ListeInterets.RemoveAll(u => u.DateFin < Partie_Memoire.DateActuelle);
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Recherche le nombre d'heures dédiées à l'intêret cette semaine. Elle doit être inférieure à 10 (semaine)
        /// </summary>
        /// <returns></returns>
        public static byte RechercherLeNombreDHEuresDisponiblesCetteSemaine()
        {
            // The weekly budget is 10 hours. Convert.ToByte throws OverflowException if more than
            // 10 have been used, which makes the value negative.
            return Convert.ToByte(10 - Interets_Equipes_DAO
                .RechercherLeNombreDHEuresUtiliseesCetteSemaine(Date_Utils.GetWeekNumber(Partie_Memoire.DateActuelle),
                    Partie_Memoire.DateActuelle.Year));
        }
    }
}
