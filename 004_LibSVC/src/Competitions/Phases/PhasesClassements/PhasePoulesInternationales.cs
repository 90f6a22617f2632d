/*
 * Builds and closes the group stage of an international tournament held on a cycle of years.
 * CreerCalendrierPhase decides from the year gap whether the finals or their qualifiers get a
 * schedule. For the finals, RechercherLesEquipesQualifieesPourLaCompetition gathers the host
 * nation, the teams qualified at the start and extra teams from the continent; they are stored,
 * shuffled, split into groups and scheduled. At the end, RechercherLesEquipesQualifieesALaFin
 * pairs groups for the next round and ends the gathering of eliminated teams, and
 * RetournerLeClassementFinalDeLaPhase completes the ranking and releases the teams. Every method
 * logs exceptions through Monitoring and carries on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMETIER.Calendrier;
using LibSVC.Evenements;
using LibDAO.Calendriers;
using LibDAO.Classements;
using LibDAO.Competitions.Nationales;
using LibMETIER.Classements;
using LibMEMOIRE.Partie;
using LibSVC.Competitions;
using LibSVC.Competitions.Nationales;
using LibLOCA;
using LibSVC.Equipes;
using LibMETIER.Equipes.Nationales;
using System.Data.SQLite;
using LibMETIER.Competitions;
using LibTRANSVERSE.Helper;
using LibSVC.Calendriers;
using LibSVC.Competitions.Clubs;
using LibSVC.Classements;
using LibMETIER.IHM;
using LibSVC.Outils;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhasePoulesInternationales : PhasePoules
    {
        public PhasePoulesInternationales(SQLiteDataReader r): base(r)
        {
            
        }
        /// <summary>
        /// Schedules the finals; nothing is stored or scheduled when the team search returns null,
        /// which happens for an inactive competition or when the continent cannot supply enough
        /// teams.
        /// </summary>
        private void CreerLeCalendrierDeLaCompetition(CompetitionInternationale competition)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();
                // Passing 0 makes the search fall back to the current start year.
                List<int> lesEquipesQualifies = RechercherLesEquipesQualifieesPourLaCompetition(competition, 0);
                if (lesEquipesQualifies != null)
                {
                    // The qualified list is stored in the order it was built, before the shuffle
                    // below, so only the group draw is random.
                    CompetitionsNationales_SVC.QualifierLesEquipesPourUneCompetition(competition.Id,
                                                                                annee,
                                                                                lesEquipesQualifies);
                    lesEquipesQualifies.Shuffle();

                    List<List<int>> lesGroupes = CreerLesGroupesEnFonctionDesQualifies(lesEquipesQualifies);
                    DateTime dateDebut = RechercherDateDebutPhase(competition);

                    CreerLeCalendrierPhasePoules(competition, lesGroupes, dateDebut, true);
                    // Marks the competition as advanced to this phase's order once its schedule is
                    // built.
                    Competitions_SVC.UpdateAvancementChampionnat(competition.Id, _ordre);
                }
            }catch(Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLeCalendrierDeLaCompetition"));
            }
        }
        /// <summary>
        /// Returns the ids of the teams for the finals, or null when the competition is inactive or
        /// the field cannot be filled. The target size is teams per group times groups, e.g. 4
        /// groups of 4 give 16.
        /// </summary>
        public List<int> RechercherLesEquipesQualifieesPourLaCompetition(Competition competition, short annee = 0)
        {
            List<int> lesEquipesQualifies = new List<int>();
            try
            {
                if (!competition.IsActive)
                {
                    return null;
                }
                if (annee == 0)
                {
                    annee = Calculs.GetAnneeDebut();
                }
                CompetitionInternationale competitionInter = (CompetitionInternationale)competition;
                int nombreTotalEquipesPourTheCompetition = _nombreEquipeParGroupe * _nombreGroupes;

                // The host is the national team, for the competition's sex, of the country where
                // this competition takes place that year; a result of 0 or less reserves no seat.
                int idEquipeOrganisatrice = EquipesNationales_SVC.RechercherEquipeNationaleIdParPays(CompetitionsNationales_DAO.RechercherLeLieuDeLaCompetition(_idCompetition, annee), competition.Sexe);
                List<int> lesQualifies = new List<int>();
                if (idEquipeOrganisatrice > 0)
                {
                    lesQualifies.Add(idEquipeOrganisatrice);
                }
                // The host id is handed in as a team already qualified.
                lesEquipesQualifies = RechercherLesEquipesQualifieesAuDebut(competition, lesQualifies, annee);
                // Extra teams from the competition's continent are added one at a time until the
                // target is reached; when none is found the list is set to null, which ends the
                // loop and is what the caller receives.
                while (lesEquipesQualifies != null && lesEquipesQualifies.Count<nombreTotalEquipesPourTheCompetition)
                {
                    int idEquipeSup = CompetitionsNationales_SVC.TrouverUneEquipeSupplementaire(lesEquipesQualifies, competitionInter.IdContinent, competition.Sexe);
                    if (idEquipeSup > 0)
                    {
                        lesEquipesQualifies.Add(idEquipeSup);
                    }
                    else
                    {
                        lesEquipesQualifies = null;//CeciEstEnErreur
                    }
                }
                // The extra-team search is reset after the loop, whether the list was filled or
                // set to null.
                CompetitionsNationales_SVC.ResetRechercheEquipeSupplementaire();

            }
            catch (Exception e)
            {
                // The exception is logged and the list held at that point is returned, possibly
                // partial.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesPourLaCompetition"));
            }
            return lesEquipesQualifies;
        }
        /// <summary>
        /// The gap between the current start year and the championship start year must be a
        /// multiple of Frequence for the finals to be scheduled. With a frequency of 4, a gap of 8
        /// schedules the finals, while a gap of 5 schedules the associated qualifying competition
        /// if one exists; otherwise nothing happens.
        /// </summary>
        public override void CreerCalendrierPhase(Competition competition)
        {
            try
            {
                CompetitionInternationale comp = (CompetitionInternationale)competition;
                int diffAnnee = Math.Abs(Calculs.GetAnneeDebut() - competition.Regles.DateDebutChampionnat.Year);
                CompetitionInternationale compQualif = null;
                if (diffAnnee % comp.Frequence == 0)
                {
                    CreerLeCalendrierDeLaCompetition(comp);
                }
                else if ((compQualif = CompetitionsNationales_SVC.RechercherLesQualificationsAssocieesACetteCompetition(competition.Id))!=null)
                {
                    Competitions_SVC.CreerCalendrierCompetition(compQualif.Id);
                }

            }
            catch(Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierPhase"));
            }
        }

        /// <summary>
        /// Group k meets group NombreGroupes+1−k, and rank r of one meets rank
        /// NombreEquipesQualifieesParGroupe+1−r of the other. With 4 groups and 2 qualified per
        /// group the lists are [G1 1st, G4 2nd], [G1 2nd, G4 1st], [G2 1st, G3 2nd], [G2 2nd, G3
        /// 1st]. With an odd group count the middle group is paired with itself.
        /// </summary>
        public override List<List<int>> RechercherLesEquipesQualifieesALaFin(Competition competition)
        {
            List<List<int>>  lesEquipesQualifies = new List<List<int>>();
            try
            {
                short annee = Calculs.GetAnneeDebut();
                int nombreTotalEquipesPourTheCompetition = NombreEquipesQualifieesParGroupe * NombreGroupes;
                

                //Initialisation des listes (comme pour les tables de 16)
                for (int i = 0; i < Math.Ceiling(NombreGroupes / 2.0) * NombreEquipesQualifieesParGroupe; i++)
                {
                    lesEquipesQualifies.Add(new List<int>());
                }
                int nbLigne = Convert.ToInt32(Math.Ceiling(NombreGroupes / 2.0));
                int indexListe = 0;
                for (int ligne = 1; ligne <= nbLigne; ligne++)
                {
                    int indexGroupe1 = NombreGroupes + 1 - ligne;
                    for (int colonne = 1; colonne <= NombreEquipesQualifieesParGroupe; colonne++)
                    {
                        int indexColonne = NombreEquipesQualifieesParGroupe + 1 - colonne;
                        lesEquipesQualifies[indexListe] = new List<int>
                        {
                        Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (byte)ligne, (byte)colonne, annee, Id),
                        Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (byte)indexGroupe1, (byte)indexColonne, annee, Id)
                        };
                        indexListe++;
                    }
                    // Teams ranked below the qualifying places in both groups of the pair have
                    // their gathering ended.
                    for (int colonne = NombreEquipesQualifieesParGroupe + 1; colonne <= NombreEquipesParGroupe; colonne++)
                    {
                        int idEquipe1 = Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (byte)ligne, (byte)colonne, annee, Id);
                        int idEquipe2 = Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (byte)indexGroupe1, (byte)colonne, annee, Id);
                        EquipesNationales_SVC.FinDuRassemblement(idEquipe1);
                        EquipesNationales_SVC.FinDuRassemblement(idEquipe2);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesALaFin"));
            }
            return lesEquipesQualifies;
        }

        /// <summary>
        /// Appends to the incoming ranking every team of this phase's standings not already in it,
        /// in the order the standings come back, then releases the teams.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                int annee = Calculs.GetAnneeDebut();
                List<Classement> classementFinal = Classements_SVC.RechercherTousLesClassementsDeLaPhase(this, true);
                classementFinal.RemoveAll(u => classement.Contains(u.IdEquipe));
                for (int i = 0; i < classementFinal.Count; i++)
                {
                    classement.Add(classementFinal[i].IdEquipe);
                }
                // The competition is over: its teams are released, as the other international phases do
                CompetitionsNationales_SVC.LibererToutesLesEquipes(_idCompetition);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLeClassementFinalDeLaPhase"));
            }
            return classement;
        }

        public override string DescriptionQualificationDebut
        {
            get
            {
                // When _type is anything other than 5, a line saying the host team qualifies comes
                // before the base text.
                if (_type != 5)
                {
                    return " - " + Localisation.GetStringFromResources("PHASE_EQUIPE_ORGANISATRICE_QUALIFIEE") + "<BR>" + base.DescriptionQualificationDebut;
                }
                else
                {
                    return base.DescriptionQualificationDebut;
                }
            }
           
        }
        /// <summary>
        /// Same rule as DescriptionQualificationDebut, with the links collected by the base text.
        /// </summary>
        public override string DescriptionQualificationDebutDetaillee(ref List<LinkSentence> liens)
        {
            if (_type != 5)
            {
                return " - " + Localisation.GetStringFromResources("PHASE_EQUIPE_ORGANISATRICE_QUALIFIEE") + "<BR>" + base.DescriptionQualificationDebutDetaillee(ref liens);
            }
            else
            {
                return base.DescriptionQualificationDebutDetaillee(ref liens);
            }
        }
    }
}
