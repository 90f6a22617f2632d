using System;
using LibCONSTANTES.Competitions.Clubs;
using LibCONSTANTES.Parties;
using LibDAO.Contrats;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Regles.Phases;
using LibMETIER.Contrats.ContratsMELTANIA;
using LibSVC.Contrats;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Clubs
{
    /// <summary>
    /// Les règles propres à la ligue MELTANIA
    /// </summary>
    public class Meltania_SVC
    {
        private const string nomClasse = "Meltania_SVC";

        /// <summary>Les saisons d'un contrat de l'échelle des débutants d'un choix du premier tour</summary>
        private const int DUREE_CONTRAT_PREMIER_TOUR = 4;
        /// <summary>Les saisons du contrat d'un choix des tours suivants</summary>
        private const int DUREE_CONTRAT_AUTRES_TOURS = 2;

        /// <summary>
        /// Propose au joueur choisi à la draft le contrat de l'échelle des débutants de l'équipe qui l'a
        /// choisi, à partir de la saison qui suit la draft (le 1er juillet, hors de la période de
        /// recrutement de fin de saison et de sa limite de signatures) : au salaire de sa place au premier
        /// tour pour sa première saison, sur quatre saisons ; après le premier tour, au salaire de la
        /// dernière place du premier tour, sur deux saisons
        /// </summary>
        public static void EnvoyerContratAuJoueurDrafte(DraftPick pick)
        {
            try
            {
                if (pick.joueur_choisi <= 0)
                    return;
                bool premier_tour = pick.tour == 1;
                int position = premier_tour ? pick.position : MELTANIA_CONSTANTES.IDT_EQUIPES.Count;
                DateTime aujourdhui = Partie_Memoire.DateActuelle;
                DateTime debut = aujourdhui.Month < CompetitionCoupure.MOIS_DEBUT_SAISON ? new DateTime(aujourdhui.Year, CompetitionCoupure.MOIS_DEBUT_SAISON, 1) : aujourdhui;

                Contrat_Rookie_scale contrat = new Contrat_Rookie_scale();
                contrat.Id_joueur = pick.joueur_choisi;
                contrat.Id_equipe = pick.idt;
                contrat.DateEmissionContrat = aujourdhui;
                contrat.DateDebutContrat = debut;
                contrat.DateFinContrat = new DateTime(Calculs.GetAnneeDebut(debut) + (premier_tour ? DUREE_CONTRAT_PREMIER_TOUR : DUREE_CONTRAT_AUTRES_TOURS), Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day);
                contrat.SalaireAnnuel = MELTANIA_DAO.RechercherSalairePremierTourDraft(position, 1);
                contrat.Accepte = LibCONSTANTES.Contrats.StatutContrat.EN_ATTENTE;

                Contrats_SVC.EnvoyerUnContratAuJoueur(contrat, 0);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }
    }
}
