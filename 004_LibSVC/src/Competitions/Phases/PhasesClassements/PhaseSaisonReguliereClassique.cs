/*
 * Schedules a regular season played without groups. CreerCalendrierPhase posts a league message,
 * adds a prediction event a week before the season start, sets up the standings, builds the whole
 * match schedule and adds the end-of-phase event on the date that schedule returns. For a club
 * competition with an associated espoir competition, that competition's phase of the same order
 * gets the same end date and progress update; this is how the espoir phase, whose calendar method
 * only sets standings, is closed. The final ranking and the phase name come from the DAO and the
 * resources.
 */
using LibMETIER.Classements;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Xml.XPath;
using LibDAO.Calendriers;
using LibDAO.Classements;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;

using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;


namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhaseSaisonReguliereClassique : PhaseClassementServices
    {

        public PhaseSaisonReguliereClassique(SQLiteDataReader r) : base(r)
        {
        }
        /// <summary>
        /// Passes every stored setting straight to the base class.
        /// </summary>
        public PhaseSaisonReguliereClassique(int id, int id_competition, byte ordre, byte provenance_equipes, byte ecart_matchs, int date_debut, byte type_date_debut, byte type_repartition, byte type, byte nombre_matchs, byte nombre_equipe_total, byte type_classement, byte nombre_equipe_par_groupe, byte nombre_groupes, byte numero_depart_groupes, byte nombre_equipes_qualifiees_par_groupe, byte type_nommage_groupes) : base(id, id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut, type_repartition, type, nombre_matchs, nombre_equipe_total, type_classement, nombre_equipe_par_groupe, nombre_groupes, numero_depart_groupes, nombre_equipes_qualifiees_par_groupe, type_nommage_groupes)
        {

        }
        public override void CreerCalendrierPhase(Competition competition)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();
                int idCompetition = competition.Id;

                int idCompetitionEspoir = 0;
                // Only club competitions look for an associated espoir competition; otherwise the
                // id stays 0 and phaseEspoir stays null.
                if (competition is CompetitionClub)
                {
                    idCompetitionEspoir = CompetitionsClubs_SVC.RechercherIdCompetitionEspoirAssociee(competition.Id);
                }
                PhaseCompetition phaseEspoir = idCompetitionEspoir > 0 ? Competitions_SVC.RechercherCompetitionParId(idCompetitionEspoir).Regles.RechercherPhaseDepuisIndex(_ordre) : null;

                DateTime dateDebut = DateTime.MinValue;
                var championnat = competition.ChampionnatPays;
                string question = Localisation.GetStringFromResources("INFO_LIGUE_CALENDRIER");

                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, idCompetition, question, 5);
                Calendrier_DAO bddCalendrier = new Calendrier_DAO();
                DateTime ajoutQuestionNomDonnerEquipe = competition.Regles.DateDebutChampionnat;
                // Moves the championship start date forward one year at a time until its year
                // reaches the current year, so a start two years back becomes the same day this
                // year. A date already in a later year is kept.
                while (ajoutQuestionNomDonnerEquipe.Year < Partie_Memoire.DateActuelle.Year)
                {
                    ajoutQuestionNomDonnerEquipe = ajoutQuestionNomDonnerEquipe.AddYears(1);
                }
                // The prediction event goes seven days before the start, then the date is moved
                // back to the start itself.
                ajoutQuestionNomDonnerEquipe = ajoutQuestionNomDonnerEquipe.AddDays(-7);
                Evenements_SVC.AjouterEvenement(0, ajoutQuestionNomDonnerEquipe.Day, ajoutQuestionNomDonnerEquipe.Month, ajoutQuestionNomDonnerEquipe.Year, new Pronostic(), idCompetition);
                ajoutQuestionNomDonnerEquipe = ajoutQuestionNomDonnerEquipe.AddDays(7);

                List<int> lesEquipesQualifies = RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), annee);
                InitialiserLesClassements(competition, lesEquipesQualifies, ajoutQuestionNomDonnerEquipe);
                // The flag passed is true when no match day has JourDeLaSemaine between 1 and 5;
                // the returned date is where the phase ends.
                dateDebut = CreerCalendrierSansGroupes(ajoutQuestionNomDonnerEquipe, competition, lesEquipesQualifies, _listeJoursDeMatch.Where(u => u.JourDeLaSemaine > 0 && (int)u.JourDeLaSemaine < 6).Count() == 0, 0);

                Evenements_SVC.AjouterEvenement(0, dateDebut.Day, dateDebut.Month, dateDebut.Year, new FinPhase(), idCompetition, Id);

                Competitions_SVC.UpdateAvancementChampionnat(idCompetition, Ordre);
                if (idCompetitionEspoir > 0 && phaseEspoir != null)
                {
                    Evenements_SVC.AjouterEvenement(0, dateDebut.Day, dateDebut.Month, dateDebut.Year, new FinPhase(), idCompetitionEspoir, phaseEspoir.Id);
                    Competitions_SVC.UpdateAvancementChampionnat(idCompetitionEspoir, Ordre);
                }
                // Fills the competition's team lists once scheduling is done.
                Competitions_SVC.RemplirEquipesCompetitions(competition);
            }
            catch(Exception e)
            {
                // The exception is logged and the remaining steps are skipped.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierPhase"));
            }
        }

        /// <summary>
        /// Adds, through the DAO, the teams of this phase not already in the ranking.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            return Classements_DAO.RechercherToutesLesEquipesNonIncluesClassique(_idCompetition,
                Calculs.GetAnneeDebut(),
                classement,
                _id);

        }

        public override string NomPhase
        {
            get
            {
                // A non-empty forced name wins over the localized default.
                if (NomPhaseForce.Length > 0)
                {
                    return NomPhaseForce;
                }
                return Localisation.GetStringFromResources("REGULIERE");
            }
        }
    }
}
