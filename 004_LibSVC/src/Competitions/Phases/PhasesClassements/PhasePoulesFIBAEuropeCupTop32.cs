/*
 * Builds the pool calendar of the FIBA Europe Cup Top 32. CreerCalendrierPhase hands off to
 * CreerLeCalendrierDeLaCompetition, which takes the groups either from the qualified list or from
 * the brackets. The bracket path places third-placed teams itself by ranking every third of the
 * previous phase. Once groups exist, the pool calendar is created and the championship progress is
 * set to this phase's order.
 */
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibSVC.Classements;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    /// <summary>
    /// Cette classe presente la phase de poules pour la FIBA Europe Cup Top 32
    /// </summary>
    public class PhasePoulesFIBAEuropeCupTop32 : PhasePoules
    {
        #region Constructeurs
        /// <summary>
        /// Constructeur par defaut depuis un datareader
        /// </summary>
        /// <param name="r">datareader</param>
        public PhasePoulesFIBAEuropeCupTop32(SQLiteDataReader r) : base(r)
        { }
        #endregion

        #region Méthodes

        /// <summary>
        /// Methode permettant de creer le calendrier de la competition de la FIBA Europe Cup Top 32
        /// </summary>
        /// <param name="competition">competition</param>
        private void CreerLeCalendrierDeLaCompetition(Competition competition)
        {
            // Any failure is logged and ends the method without rethrowing, so no calendar or
            // progress update follows it.
            try
            {
                short annee = Calculs.GetAnneeDebut();

                List<int> equipesQualifiees = RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), annee);

                List<List<int>> construction = null;

                //Analyse des brackets
                PhaseCompetition phase_precedente = null;
                // The first phase has no predecessor, so phase_precedente stays null and bracket
                // resolution receives null.
                if (_ordre > 0)
                    phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));

                // Without one bracket per team, the groups come from the qualified list through
                // the base grouping; with exactly one bracket per team, each team is placed by its
                // bracket.
                if (_listeBrackets.Count != _nombreEquipesTotal)
                {
                    construction = CreerLesGroupesEnFonctionDesQualifies(equipesQualifiees);
                }
                else
                {
                    construction = RechercherLesGroupesAPartirDesBrackets(competition, annee, phase_precedente);
                }

                DateTime debut_phase = RechercherDateDebutPhase(competition);

                // construction is null when the bracket path failed, and then no calendar is made
                // and the progress is left as it was.
                if (construction != null)
                {
                    CreerLeCalendrierPhasePoules(competition, construction, debut_phase, true);

                    Competitions_SVC.UpdateAvancementChampionnat(competition.Id, _ordre);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLeCalendrierDeLaCompetition"));
            }
        }

        /// <summary>
        /// Methode permettant de recherche les equipes qualifiees pour le debut de la competition depuis les brackets de debut
        /// </summary>
        /// <param name="competition">competition</param>
        /// <param name="annee">annee</param>
        /// <param name="phase_precedente">Phase précédente</param>
        /// <returns></returns>
        private List<List<int>> RechercherLesGroupesAPartirDesBrackets(Competition competition, short annee, PhaseCompetition phase_precedente)
        {
            List<List<int>> construction = new List<List<int>>();

            try
            {
                for (int j = 0; j < _nombreGroupes; j++)
                {
                    construction.Add(new List<int>());
                }

                // Every third-placed team of the previous phase is ranked by points, then by
                // points scored over points conceded, then by points scored; e.g. with equal
                // points, 800 for and 760 against (1.05) ranks ahead of 820 for and 800 against
                // (1.025).
                var equipes_3 = Classements_SVC.RechercherTousLesClassementsDeLaPhase(competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1)), false)
                    .Where(u => u.Position == 3)
                    .Select(u => new ClassementPoints<Classement, double, double>(u, Classements_SVC.RechercherLesPointsMarquesParUneEquipe(u.IdCompetition, u.IdEquipe, u.IdPhase), Classements_SVC.RechercherLesPointsEncaissesParUneEquipe(u.IdCompetition, u.IdEquipe, u.IdPhase)))
                    .OrderByDescending(u => u.Classement.Points).ThenByDescending(u => u.Attaque / u.Defense).ThenByDescending(u => u.Attaque);
                
                // Materialising the ranking once runs the points queries a single time and allows
                // indexed access below.
                var equipes_3_sel = equipes_3.ToList();

                for (int i = 0; i < ListeBrackets.Count; i++)
                {
                    int id = 0;
                    if (ListeBrackets[i].PositionEquipePhasePrecedente == 3)
                    {
                        // For a third-place bracket, GroupeEquipePhasePrecedente serves as a
                        // 0-based rank among the thirds: 0 takes the best third, 1 the second
                        // best.
                        id = equipes_3_sel[(int)ListeBrackets[i].GroupeEquipePhasePrecedente].Classement.IdEquipe;
                    }
                    else 
                    {
                            id = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, ListeBrackets[i], phase_precedente, annee, new List<int>());
                    }

                    // An id of 0 or less means no team was found, so the slot stays empty;
                    // IndexMatch is the 1-based group number.
                    if (id > 0)
                    {
                        construction[ListeBrackets[i].IndexMatch - 1].Add(id);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesGroupesAPartirDesBrackets"));
                // Returning null rather than partial groups makes the caller skip the calendar.
                construction = null;
            }

            return construction;
        }

        /// <summary>
        /// Méthode permettant de créer le calendrier de la phase (IHM)
        /// </summary>
        /// <param name="competition">competition</param>
        public override void CreerCalendrierPhase(Competition competition)
        {
            try
            {
                CreerLeCalendrierDeLaCompetition(competition);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierPhase"));
            }
        }
        #endregion
    }
}
