/*
 * Runs a continental qualifying tournament played in groups. CreerCalendrierPhase picks the
 * entrants: national teams of the continent from a player-count query, skipping the host of the
 * next edition of the reference competition and the teams that competition already counts as
 * qualified for the next year. With more than four entrants they are stored, shuffled, split into
 * groups and scheduled. At the end the competition's teams are released. The description texts are
 * either empty or stripped of their links.
 */
using System.Linq;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;
using LibSVC.Equipes;
using LibSVC.Classements;
using System;
using System.Data.SQLite;
using LibMETIER.Competitions.Nationales;

using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMEMOIRE.Partie;
using LibSVC.Competitions.Nationales;
using LibMETIER.Equipes.Nationales;
using LibSVC.Calendriers;
using LibMETIER.Competitions.Clubs;
using LibSVC.Competitions.Clubs;
using LibMETIER.IHM;
using LibSVC.Outils;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhaseQualificationCompetitionContinentale : PhasePoules
    {
        public PhaseQualificationCompetitionContinentale(SQLiteDataReader r) : base(r)
        {
            
        }

        /// <summary>
        /// Fewer than five entrants leave the phase with no schedule, no stored qualification and
        /// no progress update.
        /// </summary>
        private void CreerLeCalendrierDesQualifications(CompetitionInternationale competition)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();
                List<int> lesEquipesQualifies = RechercherLesEquipesQuiDisputentLeTournoiQualificatif(competition);

                if (lesEquipesQualifies.Count > 4)
                {
                    CompetitionsNationales_SVC.QualifierLesEquipesPourUneCompetition(_idCompetition,
                                                                                annee,
                                                                                lesEquipesQualifies);

                    lesEquipesQualifies.Shuffle();
                    // Groups are cut by size alone, NombreEquipesParGroupe teams each, from the
                    // shuffled list.
                    List<List<int>> lesGroupes = Calendrier_SVC.CreerLesGroupes(lesEquipesQualifies, NombreEquipesParGroupe);

                    DateTime dateDebut = RechercherDateDebutPhase(competition);

                    CreerLeCalendrierPhasePoules(competition, lesGroupes, dateDebut, true);
                    Competitions_SVC.UpdateAvancementChampionnat(_idCompetition, Ordre);
                }
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLeCalendrierDesQualifications"));
            }
        }

        /// <summary>
        /// competition.Type is used as the id of the reference competition whose host and qualified
        /// teams are excluded.
        /// </summary>
        private List<int> RechercherLesEquipesQuiDisputentLeTournoiQualificatif(CompetitionInternationale competition)
        {
            List <int> lesEquipesQualifies = new List<int>();
            try
            {
                short annee = Calculs.GetAnneeDebut();
                int idContinent = competition.IdContinent;
                int idEquipeOrganisatrice = CompetitionsNationales_SVC.RechercherLEquipeQuiOrganiseLaProchaineCompetition((CompetitionInternationale)Competitions_SVC.RechercherCompetitionParId(competition.Type)).IdEquipe;

                var competitionDeReference = Competitions_SVC.RechercherCompetitionParId(competition.Type);
                // Asks the reference competition's first phase, read as
                // PhasePoulesInternationales, for its qualified teams one year ahead. If that
                // search gives null, the Contains call below throws, the exception is logged and
                // an empty list is returned.
                var lesEquipesDejaQualifies = ((PhasePoulesInternationales)competitionDeReference.Regles.RechercherPhaseDepuisIndex(0)).RechercherLesEquipesQualifieesPourLaCompetition(competitionDeReference, (short)(Calculs.GetAnneeDebut() + 1));

                // Item1 of each tuple is a team id; teams are taken in the order the query returns
                // them.
                List<Tuple<int, int>> lesEquipes = EquipesNationales_SVC.RechercherLeNombreDeJoueursDeToutesLesEquipesNationales(10, competition.Sexe, idContinent);
                int nombreTotalEquipesPourTheTournementQualif = NombreEquipesParGroupe * NombreGroupes; 
                for(int i=0;i<lesEquipes.Count;i++)
                {
                    // A team enters if it is neither already qualified nor the host, and only
                    // while the field is below groups times teams per group; 3 groups of 4 cap it
                    // at 12.
                    if(!lesEquipesDejaQualifies.Contains(lesEquipes[i].Item1) &&  lesEquipes[i].Item1 != idEquipeOrganisatrice && lesEquipesQualifies.Count<nombreTotalEquipesPourTheTournementQualif)
                    {
                        lesEquipesQualifies.Add(lesEquipes[i].Item1);
                    }
                }
            }catch(Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQuiDisputentLeTournoiQualificatif"));
            }
            return lesEquipesQualifies;
        }

        public override void CreerCalendrierPhase(Competition competition)
        {
            CreerLeCalendrierDesQualifications((CompetitionInternationale)competition);
        }

        /// <summary>
        /// Returns the incoming ranking as it came; the effect of the call is to release all teams
        /// of the competition.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                LibMETIER.Competitions.Competition competition = Competitions_SVC.RechercherCompetitionParId(_idCompetition);
                PhaseCompetition previousPhase = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre-1));
                int annee = Calculs.GetAnneeDebut();
                List<LibMETIER.Classements.Classement> classementFinal = Classements_SVC.RechercherTousLesClassementsDeLaPhase(this, true);

                List<int> classementList = new List<int>();

                for (int i = 0; i < classementFinal.Count; i++)
                {
                    classementList.Add(classementFinal[i].IdEquipe);
                }
                CompetitionsNationales_SVC.LibererToutesLesEquipes(_idCompetition);
            }catch(Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLeClassementFinalDeLaPhase"));
            }
            return classement;
        }
        
        /// <summary>
        /// Qualifiers show no phase description.
        /// </summary>
        public override string DescriptionPhase
        {
            get
            {
                return "";
            }
        }
        /// <summary>
        /// Says where the qualified teams go next; the text is built with links, which
        /// EnleverLesLiens then removes.
        /// </summary>
        public override string DescriptionQualificationFin
        {
            get
            {
                string description = string.Empty;
                List<LinkSentence> liens = new List<LinkSentence>();

                description += Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref liens);
                return description.EnleverLesLiens(liens);
            }
        }
    }
}
