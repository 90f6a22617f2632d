/*
 * Picks each competition's coach of the season from the season's match list and returns the
 * winners as award tuples. CreerRecompenses stores the competition and works out a minimum number
 * of coached matches, then dispatches on the competition's distribution setting. For each scope,
 * either the whole competition or each conference, InitialiserLesResultatsDesCoachs rebuilds the
 * shared candidate list from the standings. GetMeilleurEntraineur or
 * GetMeilleurEntraineurConference then picks the highest coefficient among candidates who coached
 * enough matches. Every step catches its own exceptions and logs them, so a failure leaves the
 * result list as far as it had been built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibTRANSVERSE.Helper;
using System.Data;
using LibMEMOIRE.Partie;
using LibLOCA;
using LibCONSTANTES;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Coachs;
using LibSVC.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Calendrier;
using LibMETIER.Recompenses;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Recompenses.Helpers;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibSVC.Messageries;
using LibSVC.Design;
using LibMETIER.Competitions.Regles;
using LibSVC.Evenements;
using LibMETIER.Evenements;
using LibSVC.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibSVC.Achievements;
using LibMETIER.Classements;
using LibMETIER.Options;
using LibMEMOIRE;
using LibMEMOIRE.Equipes;
using LibSVC.Recompenses.Helpers;
using LibSVC.Classements;
using LibSVC.Equipes;
using LibMETIER.Competitions.Clubs;

namespace LibSVC.Recompenses
{
    public class GererRecompensesCoachs_SVC
    {
        private const string nomClasse = "GererRecompensesCoachs_SVC";

        /// <summary>
        /// The season's matches, set once in the constructor. They are filtered per team to count
        /// games coached, and grouped to count matchdays.
        /// </summary>
        List<CalendrierMatch> listecm;
        /// <summary>
        /// The candidate coaches for the scope being processed. The list is replaced on every call
        /// to InitialiserLesResultatsDesCoachs, so each selection reads only the last scope
        /// initialised.
        /// </summary>
        List<ResultatCoachAnnee> liste;

        /// <summary>
        /// Stores the reference to the caller's list, so later changes to that list are seen here.
        /// </summary>
        public GererRecompensesCoachs_SVC(List<CalendrierMatch> listMatch)
        {
            try
            {
                this.listecm = listMatch;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds a ResultatCoachAnnee for the head coach of each of the first 30 standings entries
        /// who was in charge for enough of that team's matches. It then gives each one a
        /// coefficient based on the highest wage bill among the candidates and the candidate's
        /// player-average rank. It reads the _competition field rather than the competition
        /// argument for the standings lookup, so CreerRecompenses must have set that field first.
        /// </summary>
        private void InitialiserLesResultatsDesCoachs(int id_conference, int groupe, Competition competition)
        {
            try
            {
                liste = new List<ResultatCoachAnnee>();

                var _classements = new List<Classement>();
                byte phase = Competitions_SVC.RechercherAvancementDeLaCompetition(_competition.Id);
                // An advancement value of 255 takes the final standings for the starting year. Any
                // other value takes the standings of that phase, filtered by conference and group.
                // If no phase matches the index, the list stays empty and no candidates are
                // produced.
                if (phase  == 255)
                {
                    _classements = Classements_SVC.RechercherClassementFinalDepuisCompetition(_competition.Id, Calculs.GetAnneeDebut()).Cast<Classement>().ToList();
                }
                else
                {
                    PhaseCompetition phase_encours = _competition.Regles.RechercherPhaseDepuisIndex(phase);
                    if (phase_encours != null)
                    {
                        _classements = phase_encours.RechercherLeClassementDeLaPhase(id_conference, groupe);
                    }
                }

                double montant_max_masse_salariale = 0;
                for (int i = 0; i < _classements.Count && i < 30; i++) // tant que l'on est pas au bout de la liste ET qu'on est pas arrivés au 30ème
                {
                    Coach entraineur = Coachs_SVC.RechercherCoachParEquipe(_classements[i].IdEquipe);
                    if (entraineur != null)
                    {
                        // Every match the team played, home or away, in the season list.
                        var list = listecm.Where(u => u.EquipeAway == _classements[i].IdEquipe || u.EquipeHome == _classements[i].IdEquipe).ToList();
                        DateTime date_debut_equipe = Contrats_SVC.RechercherDepuisQuandLeCoachEstDansLEquipe(entraineur.IdCoach, _classements[i].IdEquipe);
                        // Only the matches on or after the date the current contract with this
                        // team began count as coached by this coach.
                        var list_depuis_arrivee = list.Where(u =>u.DateDuMatch >= date_debut_equipe).ToList();

                        // With 20 team matches, the coach needs at least 17 since arrival (20 ×
                        // 0.85 = 17); 16 would exclude them. A team with no matches gives 0 <= 0,
                        // so its coach is still admitted.
                        if (list.Count * 0.85 <= list_depuis_arrivee.Count) // si le coach a dirigé au moins 85% des matchs de la saison de l'équipe
                        {
                            double _masse_salariale_equipe = 0;
                            // The wage bill is looked up only for club competitions. For any other
                            // competition both the team value and the running maximum stay 0.
                            if (competition is CompetitionClub)
                            {
                                _masse_salariale_equipe = EquipesClubs_SVC.RechercherEquipeParId(_classements[i].IdEquipe).MasseSalariale;
                                if (_masse_salariale_equipe > montant_max_masse_salariale)
                                {
                                    montant_max_masse_salariale = _masse_salariale_equipe;
                                }
                            }

                            liste.Add(
                                new ResultatCoachAnnee
                                (
                                entraineur.IdCoach,
                                _classements[i].IdEquipe,
                                _classements[i],
                                competition,
                                id_conference > 0,
                                _masse_salariale_equipe,
                                list_depuis_arrivee
                                )
                                );
                        }
                    }
                }

                for(int i=0; i< liste.Count; i++)
                {
                    // Rank is one plus the number of candidates with a strictly higher player
                    // average, so ties share a rank. Averages of 80, 75 and 75 give ranks 1, 2 and
                    // 2.
                    liste[i].CalculerCoeff(montant_max_masse_salariale, liste.Count(u => u.MoyenneJoueurs > liste[i].MoyenneJoueurs) + 1);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Minimum number of coached matches for eligibility, assigned only in the annual branch of
        /// CreerRecompenses.
        /// </summary>
        int _nombreDeMatchsAEntrainerPourEtreDansLesRecompenses;
        Competition _competition;

        /// <summary>
        /// Returns an empty list when the match list is empty or when type is not 3. Only the
        /// annual branch produces awards.
        /// </summary>
        public List<TupleIndivAwardCoach> CreerRecompenses(
            CompetitionInformationsRecompenses InformationsRecompenses
            , Competition competition
            , byte type // annuel ou phase
            , int journee
            , int phase
            , int annee
            )
        {
            List<TupleIndivAwardCoach> ret = new List<TupleIndivAwardCoach>();
            _competition = competition;
            if (listecm.Count > 0)
            {
                try
                {
                    if (type == 3) // annuel
                    {
                        // Counts distinct (phase, matchday) pairs rather than matches. For
                        // example, 34 pairs give a threshold of floor(34 × 0.6) = 20.
                        int maxJournee = listecm.GroupBy(u => new { u.IdPhase, u.Journee }).ToList().Count;
                        _nombreDeMatchsAEntrainerPourEtreDansLesRecompenses = System.Convert.ToInt32(Math.Floor((double)(maxJournee * 0.6))); // nombre de matchs coachés pour être éligible
                        CreerRecompensesAnnuelles(InformationsRecompenses, competition, type, journee, phase, annee, ref ret);
                    }
                }
                catch (Exception ex)
                {
                    LibTRANSVERSE.Helper.Monitoring.Exception(ex, "GererRecompensesCoachs_SVC > " + MethodInfoHelper.GetCurrentMethod());
                }
            }
            return ret;
        }

        private void CreerRecompensesAnnuelles(CompetitionInformationsRecompenses InformationsRecompenses, Competition competition, byte periodicite, int journee, int phase, int annee, ref List<TupleIndivAwardCoach> ret)
        {
            try
            {
                CreerRecompenseCoachDeLAnnee(competition, journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPAnnee, periodicite, InformationsRecompenses.TypeRecompenseCoachAnnee);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// A coach id of 0 means no winner was found, so nothing is added.
        /// </summary>
        private void addRecompense(ref List<TupleIndivAwardCoach> list, int id_coach, byte recomp, int id_conference, int groupe)
        {
            if (id_coach > 0)
            {
                list.Add(new TupleIndivAwardCoach(id_coach, recomp, id_conference, groupe));
            }
        }

        /// <summary>
        /// A distribution setting of 1 gives a single award for the whole competition, and 2 gives
        /// one award per conference of the championship. Any other value adds nothing.
        /// </summary>
        private void CreerRecompenseCoachDeLAnnee(Competition competition, int journee, byte phase, short annee, ref List<TupleIndivAwardCoach> ret, byte type_repartition_mvp, byte periodicite, byte valeur_mvp)
        {
            try
            {
                switch (type_repartition_mvp)
                {
                    case 1:
                        InitialiserLesResultatsDesCoachs(0, 0, competition);
                        addRecompense(ref ret, GetMeilleurEntraineur(_nombreDeMatchsAEntrainerPourEtreDansLesRecompenses), valeur_mvp,0,0);
                        break;

                    case 2:
                        var conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_competition.Id);
                        for(int i = 0; i < conferences.Count; i++)
                        {
                            // The candidate list is rebuilt for each conference before that
                            // conference's winner is chosen.
                            InitialiserLesResultatsDesCoachs(conferences[i].Id, 0, competition);
                            addRecompense(ref ret, GetMeilleurEntraineurConference(_nombreDeMatchsAEntrainerPourEtreDansLesRecompenses, conferences[i].Id), valeur_mvp, conferences[i].Id, 0);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Takes the highest CoeffCalcul among candidates with at least nb coached matches. If none
        /// qualify, it retries with nb lowered by 2. Starting from 20 it tries 20, 18, … down to 2.
        /// An odd start such as 3 goes to 1 and then −1, and a threshold of 0 skips the loop
        /// entirely, so 0 is returned when nobody qualifies.
        /// </summary>
        private int GetMeilleurEntraineur(int nb)
        {
            int ret = 0;
            while (ret == 0 && nb > 0)
            {
                var classements = liste.Where(u => u.NombreMatchsCoach >= nb).OrderByDescending(u => u.CoeffCalcul);
                var result = classements.FirstOrDefault();

                if (result != null)
                {
                    ret = result.IdCoach;
                }
                else
                {
                    nb -= 2;
                }
            }
            return ret;
        }

        /// <summary>
        /// Same lowering-by-2 search, restricted to candidates whose IdConference equals the
        /// requested conference.
        /// </summary>
        private int GetMeilleurEntraineurConference(int nb, int id_conference)
        {
            int ret = 0;
            while (ret == 0 && nb > 0)
            {
                var classements = liste.Where(u => u.NombreMatchsCoach >= nb && u.IdConference == id_conference).OrderByDescending(u => u.CoeffCalcul);
                var result = classements.FirstOrDefault();

                if (result != null)
                {
                    ret = result.IdCoach;
                }
                else
                {
                    nb -= 2;
                }
            }
            return ret;
        }

    }
}
