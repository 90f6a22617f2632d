/*
 * Builds the individual awards for a competition from the average player statistics of a set of
 * matches. The constructor loads the stats rows and attaches each row's player and team.
 * CreerRecompenses sets the competition and a minimum match count for the chosen period, runs the
 * per-period award builders, then the "five" awards, and returns the collected award tuples. The
 * award builders pick players through shared Get* filters over the stats list, which sort by a
 * descending comparison and fall back to a lower match minimum when no one qualifies.
 * RechercherLesJoueursEnCourse ranks the current candidates of a yearly award using the same
 * filters.
 */
using LibDAO.Statistiques;
using LibMETIER.Competitions;
using LibSVC.Competitions;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Recompenses
{
    public class GererRecompensesJoueurs_SVC
    {
        #region "Propriétes"
        /// <summary>
        /// Class name used as the prefix of the messages passed to Monitoring.Exception.
        /// </summary>
        private const string nomClasse = "GererRecompensesJoueurs_SVC";
        /// <summary>
        /// Average statistics rows shared by every filter. Some Get* methods sort this list in
        /// place, so its order depends on the last sort, and ListeStatistiques exposes that same
        /// order.
        /// </summary>
        private List<LibMETIER.Statistiques.StatistiquesMoyennes> liste;
        /// <summary>
        /// Calendar matches given to the constructor, kept so the minimum match count can be
        /// derived from them later.
        /// </summary>
        private List<LibMETIER.Calendrier.CalendrierMatch> listecm;
        /// <summary>
        /// Minimum number of matches a player needs to be considered. It is set by
        /// InitialiserLeNombreDeMatchsMinimum and must be set before any award builder reads it.
        /// </summary>
        private int _nombreDeMatchsAJouerPourEtreDansLesRecompenses;
        /// <summary>
        /// Competition being processed, assigned by CreerRecompenses or
        /// RechercherLesJoueursEnCourse. The rookie, conference and phase filters read its Id and
        /// Regles, so one of those entry points must run before them.
        /// </summary>
        private LibMETIER.Competitions.Competition _competition;
        #endregion

        /// <summary>
        /// Loads the stats for the given matches and resolves each row's player and team objects.
        /// Any exception is logged and not rethrown, so construction always completes.
        /// </summary>
        public GererRecompensesJoueurs_SVC(List<LibMETIER.Calendrier.CalendrierMatch> listMatch)
        {
            try
            {
                listecm = listMatch;
                // The DAO builds one average stats row per player from the matches. Only Id_joueur
                // and Id_equipe are relied upon before the loop below fills the objects.
                liste = GererRecompenses_DAO.InitialisationListStat(listMatch);
                for (int i = 0; i < liste.Count; i++) // Affectation des infos joueurs au niveau du stat
                {
                    // The filters read Joueur (aptitudes, age, nationality, career) and
                    // EquipeObjet (conference), so every row needs them resolved before any award
                    // is computed.
                    liste[i].Joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(liste[i].Id_joueur);
                    liste[i].EquipeObjet = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(liste[i].Id_equipe);
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }


        
        #region Affectation Récompenses
        /// <summary>
        /// Main entry point. periodicite picks the period: 0 is a day, 1 a week, 2 a month, 3 a
        /// year and 4 a phase. With no stats rows the result is an empty list. Each builder also
        /// catches its own exceptions, so one failing award does not stop the others. If an
        /// exception reaches the outer catch, the awards added so far are still returned.
        /// </summary>
        public List<LibMETIER.Recompenses.TupleIndivAwardPlayer> CreerRecompenses(LibMETIER.Competitions.Regles.CompetitionInformationsRecompenses InformationsRecompenses, LibMETIER.Competitions.Competition competition, byte periodicite, int journee, int id_phase, int annee)
        {
            List<LibMETIER.Recompenses.TupleIndivAwardPlayer> ret = new List<LibMETIER.Recompenses.TupleIndivAwardPlayer>();
            _competition = competition;
            // The stat-leader awards take liste[0], so they need at least one row. This guard
            // keeps every builder from running on an empty list.
            if (liste.Count > 0)
            {
                try
                {
                    // Must come before the builders, because they all read the minimum match count
                    // it stores.
                    InitialiserLeNombreDeMatchsMinimum(periodicite, listecm);
                    switch (periodicite)
                    {
                        case 0:
                            CreerRecompensesJournees(InformationsRecompenses, periodicite, journee, id_phase, annee, ref ret);
                            break;

                        case 1:
                            CreerRecompensesSemaines(InformationsRecompenses, periodicite, journee, id_phase, annee, ref ret);
                            break;

                        case 2:
                            CreerRecompensesMois(InformationsRecompenses, periodicite, journee, id_phase, annee, ref ret);
                            break;

                        case 3:
                            CreerRecompensesAnnuelles(InformationsRecompenses, periodicite, journee, id_phase, annee, ref ret);

                            break;

                        case 4:
                            CreerRecompensesPhases(InformationsRecompenses, competition, periodicite, journee, id_phase, annee, ref ret);
                            break;
                    }
                    // The fives run after the single awards for the same periodicite. The phase
                    // value 4 has no five case, so a phase produces only its MVP.
                    CreerLesRecompensesPourLesCinqsMajeurs(InformationsRecompenses, competition, ref ret, periodicite);
                }
                catch (Exception ex)
                {
                    Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompenses"));
                }
            }
            return ret;
        }

        /// <summary>
        /// Sets the shared minimum match count for a period. A day needs 1 match and a week needs
        /// 2. A month or a year takes 60% of the largest match count of any team, rounded down, and
        /// a month is capped at 12. A phase takes 60% of the number of matches given. Any other
        /// periodicite leaves the previous value unchanged.
        /// </summary>
        private void InitialiserLeNombreDeMatchsMinimum(byte periodicite, List<LibMETIER.Calendrier.CalendrierMatch> listecm)
        {
            switch (periodicite)
            {
                case 0: //Journé
                    _nombreDeMatchsAJouerPourEtreDansLesRecompenses = 1; 
                    break;
                case 1: //Semaine
                    _nombreDeMatchsAJouerPourEtreDansLesRecompenses = 2; 
                    break;
                case 2: //Mois
                    {
                        // The matches are grouped by home team. Each group's count is added to the
                        // number of matches where that team is away, which gives the team's total
                        // matches, and the largest total is kept. Example: a team with 4 home and
                        // 5 away matches gives 9. With no matches the result is 0.
                        int _nombreDeJourneesDansLeMois = listecm.Count > 0 ? listecm.Select(u => new { equipeHome = u.EquipeHome }).GroupBy(u => u).Select(u => new 
                        {
                            equipeHome = u.Key.equipeHome,
                            NombreMatchs = u.ToList().Count + listecm.Where(w => w.EquipeAway == u.Key.equipeHome).Count()
                        }).OrderByDescending(a => a.NombreMatchs).FirstOrDefault().NombreMatchs : 0;
                        // Example: a busiest team with 9 matches gives floor(9 × 0.6) = floor(5.4)
                        // = 5 matches required.
                        _nombreDeMatchsAJouerPourEtreDansLesRecompenses = Convert.ToInt32(Math.Floor(_nombreDeJourneesDansLeMois * 0.6));
                        // Example: 25 matches gives floor(15) = 15, which is lowered to 12. Only
                        // the monthly count is capped. The yearly count below is not.
                        if (_nombreDeMatchsAJouerPourEtreDansLesRecompenses > 12)
                        {
                            _nombreDeMatchsAJouerPourEtreDansLesRecompenses = 12;
                        }
                        break;
                    }
                case 3: //Annee
                    {
                        int _nombreDeJourneesDansLAnnee = listecm.Count > 0 ? listecm.Select(u => new { equipeHome = u.EquipeHome }).GroupBy(u => u).Select(u => new
                        {
                            equipeHome = u.Key.equipeHome,
                            NombreMatchs = u.ToList().Count + listecm.Where(w => w.EquipeAway == u.Key.equipeHome).Count()
                        }).OrderByDescending(a => a.NombreMatchs).FirstOrDefault().NombreMatchs : 0;
                        // Same calculation as the month, with no upper bound. Example: 30 matches
                        // gives 18.
                        _nombreDeMatchsAJouerPourEtreDansLesRecompenses = Convert.ToInt32(Math.Floor(_nombreDeJourneesDansLAnnee * 0.6));
                        break;
                    }
                case 4:// Phase
                    {
                        // For a phase the plain number of matches given is used, not a per-team
                        // count. Example: 10 matches gives floor(6.0) = 6.
                        int _nombreDeJourneesDansLaPhase = listecm.Count;
                        _nombreDeMatchsAJouerPourEtreDansLesRecompenses = Convert.ToInt32(Math.Floor(_nombreDeJourneesDansLaPhase * 0.6));
                        break;
                    }
            }
            
        }

        #region Mois
        /// <summary>
        /// Monthly awards: one MVP, then one young-player award chosen by TypeChoixJeune. Value 0
        /// selects by age and 1 selects rookies. Any other value gives no young award.
        /// </summary>
        private void CreerRecompensesMois(LibMETIER.Competitions.Regles.CompetitionInformationsRecompenses InformationsRecompenses, byte periodicite, int journee, int phase, int annee, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> ret)
        {
            try
            {
                // The award value is the fixed IndivAward.MVP_OF_THE_MONTH rather than a value
                // taken from InformationsRecompenses, as the other periods use.
                CreerRecompenseMVP(journee, phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPMois, periodicite, (byte)IndivAward.MVP_OF_THE_MONTH);
                switch (InformationsRecompenses.TypeChoixJeune)
                {
                    case 0: // Age
                        CreerRecompenseMVPJeune(journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPJeuneMois, periodicite, InformationsRecompenses.TypeRecompenseJeuneMois, InformationsRecompenses.AgeMaxJeune);
                        break;
                    case 1: // Rookie
                        CreerRecompenseMVPRookie(journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPJeuneMois, periodicite, InformationsRecompenses.TypeRecompenseJeuneMois);
                        break;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompensesMois"));
            }
        }


        #endregion
        #region Semaine
        /// <summary>
        /// The weekly awards are limited to one MVP, distributed as configured by
        /// TypeRepartitionMVPSemaine.
        /// </summary>
        private void CreerRecompensesSemaines(LibMETIER.Competitions.Regles.CompetitionInformationsRecompenses InformationsRecompenses, byte periodicite, int journee, int phase, int annee, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> ret)
        {
            try
            {
                CreerRecompenseMVP(journee, phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPSemaine, periodicite, InformationsRecompenses.TypeRecompenseMVPSemaine);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompensesSemaines"));
            }
        }

        #endregion
        #region Phase
        /// <summary>
        /// The phase MVP distribution type comes from the phase found by id in the competition
        /// rules, not from InformationsRecompenses. The lookup result is used directly.
        /// </summary>
        private void CreerRecompensesPhases(LibMETIER.Competitions.Regles.CompetitionInformationsRecompenses InformationsRecompenses, LibMETIER.Competitions.Competition competition, byte periodicite, int journee, int id_phase, int annee, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> ret)
        {
            try
            {
                CreerRecompenseMVP(journee, id_phase, (short)annee, ref ret, competition.Regles.RechercherPhaseDepuisId(id_phase, true).TypeMVPPhase, periodicite, InformationsRecompenses.TypeRecompenseMVPPhase);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompensesPhases"));
            }
        }
        #endregion
        #region Journee
        /// <summary>
        /// The daily awards are limited to one MVP, distributed as configured by
        /// TypeRepartitionMVPJournee.
        /// </summary>
        private void CreerRecompensesJournees(LibMETIER.Competitions.Regles.CompetitionInformationsRecompenses InformationsRecompenses, byte periodicite, int journee, int phase, int annee, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> ret)
        {
            try
            {
                CreerRecompenseMVP(journee, phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPJournee, periodicite, InformationsRecompenses.TypeRecompenseMVPJournee);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompensesJournees"));
            }
        }
        #endregion
        #region Année
        /// <summary>
        /// Yearly awards in order: MVP, young player by age or rookie, sixth man, best defender,
        /// then the six statistical leaders.
        /// </summary>
        private void CreerRecompensesAnnuelles(LibMETIER.Competitions.Regles.CompetitionInformationsRecompenses InformationsRecompenses, byte periodicite, int journee, int phase, int annee, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> ret)
        {
            try
            {
                CreerRecompenseMVP(journee, phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPAnnee, periodicite, InformationsRecompenses.TypeRecompenseMVPAnnee);
                switch (InformationsRecompenses.TypeChoixJeune)
                {
                    case 0: // Age
                        CreerRecompenseMVPJeune(journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPJeuneAnnee, periodicite, InformationsRecompenses.TypeRecompenseJeuneAnnee, InformationsRecompenses.AgeMaxJeune);
                        break;
                    case 1: // Rookie
                        CreerRecompenseMVPRookie(journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionMVPJeuneAnnee, periodicite, InformationsRecompenses.TypeRecompenseJeuneAnnee);                   
                        break;
                }

                CreerRecompense6emeHomme(journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartition6emeHommeAnnee, periodicite, InformationsRecompenses.TypeRecompense6EmeHommeAnnee);
                CreerRecompenseMeilleurDefenseur(journee, (byte)phase, (short)annee, ref ret, InformationsRecompenses.TypeRepartitionDefenseurAnnee, periodicite, InformationsRecompenses.TypeRecompenseDefenseurAnnee);

                // The stat leaders use the whole stats list with no minimum match count. Each one
                // sorts the shared list in place and takes its first row, always with conference 0
                // and group 0.
                addRecompense(ref ret, GetMeilleursEval(), (byte)IndivAward.TOP_EVAL, 0, 0);
                addRecompense(ref ret, GetMeilleursMarqueurs(), (byte)IndivAward.TOP_SCORER, 0, 0);
                addRecompense(ref ret, GetMeilleursPasseurs(), (byte)IndivAward.TOP_PASSER, 0, 0);
                addRecompense(ref ret, GetMeilleursRebondeur(), (byte)IndivAward.TOP_REBOUNDER, 0, 0);
                addRecompense(ref ret, GetMeilleursIntercepteur(), (byte)IndivAward.TOP_STEALER, 0, 0);
                addRecompense(ref ret, GetMeilleursContreurs(), (byte)IndivAward.TOP_BLOCKER, 0, 0);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompensesAnnuelles"));
            }
        }

        /// <summary>
        /// Only positive ids are added. The Get* methods return 0 when no player qualifies, so
        /// those results produce no award.
        /// </summary>
        private void addRecompense(ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> list, int id_joueur, byte recomp, int id_conference, int groupe)
        {
            if (id_joueur > 0)
            {
                list.Add(new LibMETIER.Recompenses.TupleIndivAwardPlayer(id_joueur, recomp, id_conference, groupe));
            }
        }

        #endregion

        #endregion

        #region Récupérer les meilleurs en cours
        /// <summary>
        /// Returns the ranked ids of the current candidates for a yearly award type, up to the
        /// requested count. Types 1 and 2 are rookie and young, 5 is sixth man, 6 is defender, and
        /// 0, 3 and 4 are MVP variants. Any other type, or an exception, returns an empty list.
        /// </summary>
        public List<int> RechercherLesJoueursEnCourse(LibMETIER.Competitions.Competition _competition, byte type_recompense, int nombre_de_joueurs_a_retourner, int id_conference = 0, int groupe = 0)
        {
            List<int> liste = new List<int>();
            try
            {
                this._competition = _competition;
                // Always uses the yearly minimum (periodicite 3), computed from the matches given
                // to the constructor.
                InitialiserLeNombreDeMatchsMinimum(3, listecm);
                switch (type_recompense)
                {
                    case 1:
                         liste = RechercherLesJoueursEnCourseRookieAnnee(_competition, type_recompense, nombre_de_joueurs_a_retourner, id_conference);
                        break;
                    case 2:
                        liste = RechercherLesJoueursEnCourseJeuneAnnee(_competition, type_recompense, nombre_de_joueurs_a_retourner, id_conference);
                        break;
                    case 5:
                        liste = RechercherLesJoueursEnCourse6EmeHommeAnnee(_competition, type_recompense, nombre_de_joueurs_a_retourner, id_conference);
                        break;
                    case 6:
                        liste = RechercherLesJoueursEnCourseMeilleurDefenseurAnnee(_competition, type_recompense, nombre_de_joueurs_a_retourner, id_conference);
                        break;
                    case 0:
                    case 3:
                    case 4:
                        liste = RechercherLesJoueursEnCourseMVPAnnee(_competition, type_recompense, nombre_de_joueurs_a_retourner, id_conference);
                        break;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesJoueursEnCourse"));
            }
            return liste;
        }

        /// <summary>
        /// Chooses the MVP ranking from the yearly distribution type: 1 for the whole league, 2 for
        /// one conference, 40 for a nationality split. Under 40, type 3 ranks players of the
        /// championship's country and type 4 ranks the others. Any other combination returns an
        /// empty list.
        /// </summary>
        private List<int> RechercherLesJoueursEnCourseMVPAnnee(LibMETIER.Competitions.Competition _competition, byte type_recompense, int nombre_de_joueurs_a_retourner, int id_conference)
        {
            List<int> liste = new List<int>();
            // The phase reference is the Ordre of the last phase in the rules, or 255 when there
            // are no phases. In GetMVP, 255 turns the phase filter off.
            byte _phase_abriter_max = _competition.Regles.ListePhases.Count > 0 ? _competition.Regles.ListePhases[_competition.Regles.ListePhases.Count - 1].Ordre : (byte)255;
            // The reference is lowered to the competition's current progress. Example: last phase
            // Ordre 4 with progress 2 gives 2, so players who reached phase 2 qualify.
            byte avenc = LibSVC.Competitions.Competitions_SVC.RechercherAvancementDeLaCompetition(_competition.Id);
            if (_phase_abriter_max > avenc)
            {
                _phase_abriter_max = avenc;
            }
            switch (_competition.Regles.InformationsRecompenses.TypeRepartitionMVPAnnee)
            {
                case (byte)1:
                    liste = GetMVP(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, _phase_abriter_max, nombre_de_joueurs_a_retourner);
                    break;
                case (byte)2:
                    liste = GetMVPConference(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, id_conference, nombre_de_joueurs_a_retourner);
                    break;
                case 40:
                    switch (type_recompense)
                    {
                        case (byte)3:
                            liste = GetMeilleursJoueursParNat(_competition.ChampionnatPays, true, _nombreDeMatchsAJouerPourEtreDansLesRecompenses, _phase_abriter_max, nombre_de_joueurs_a_retourner);
                            break;
                        case (byte)4:
                            liste = GetMeilleursJoueursParNat(_competition.ChampionnatPays, false, _nombreDeMatchsAJouerPourEtreDansLesRecompenses, _phase_abriter_max, nombre_de_joueurs_a_retourner);
                            break;
                    }
                    break;
            }
            return liste;
        }

        /// <summary>
        /// Ranks young players by age limit for the whole league (type 1) or one conference (type
        /// 2). Other types return an empty list.
        /// </summary>
        private List<int> RechercherLesJoueursEnCourseJeuneAnnee(LibMETIER.Competitions.Competition _competition, byte type_recompense, int nombre_de_joueurs_a_retourner, int id_conference)
        {
            List<int> liste = new List<int>();
            switch (_competition.Regles.InformationsRecompenses.TypeRepartitionMVPJeuneAnnee)
            {
                case 1:
                    liste = GetMeilleurJeune(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, _competition.Regles.InformationsRecompenses.AgeMaxJeune, nombre_de_joueurs_a_retourner);
                    break;
                case 2:
                    liste = GetMeilleurJeuneConference(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, _competition.Regles.InformationsRecompenses.AgeMaxJeune, id_conference, nombre_de_joueurs_a_retourner);
                    break;
            }
            return liste;
        }

        /// <summary>
        /// Only the league-wide distribution (type 1) produces a sixth-man ranking.
        /// </summary>
        private List<int> RechercherLesJoueursEnCourse6EmeHommeAnnee(LibMETIER.Competitions.Competition _competition, byte type_recompense, int nombre_de_joueurs_a_retourner, int id_conference)
        {
            List<int> liste = new List<int>();
            switch (_competition.Regles.InformationsRecompenses.TypeRepartition6emeHommeAnnee)
            {
                case 1:
                    liste = GetMeilleur6Homme(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, nombre_de_joueurs_a_retourner);
                    break;
            }
            return liste;
        }

        /// <summary>
        /// Only the league-wide distribution (type 1) produces a defender ranking.
        /// </summary>
        private List<int> RechercherLesJoueursEnCourseMeilleurDefenseurAnnee(LibMETIER.Competitions.Competition _competition, byte type_recompense, int nombre_de_joueurs_a_retourner, int id_conference)
        {
            List<int> liste = new List<int>();
            switch (_competition.Regles.InformationsRecompenses.TypeRepartitionDefenseurAnnee)
            {
                case 1:
                    liste = GetMeilleurDefenseur(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, nombre_de_joueurs_a_retourner);
                    break;
            }
            return liste;
        }

        /// <summary>
        /// The rookie ranking reads the same distribution field as the young-player ranking,
        /// TypeRepartitionMVPJeuneAnnee.
        /// </summary>
        private List<int> RechercherLesJoueursEnCourseRookieAnnee(LibMETIER.Competitions.Competition _competition, byte type_recompense, int nombre_de_joueurs_a_retourner, int id_conference)
        {
            List<int> liste = new List<int>();
            switch (_competition.Regles.InformationsRecompenses.TypeRepartitionMVPJeuneAnnee)
            {
                case 1:
                    liste = GetMeilleurRookie(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, nombre_de_joueurs_a_retourner);
                    break;
                case 2:
                    liste = GetMeilleurRookieConference(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, id_conference, nombre_de_joueurs_a_retourner);
                    break;
            }
            return liste;
        }
        #endregion

        #region Les 5 Majeurs

        /// <summary>
        /// Runs the five builder for the period. The phase value 4 and any other value produce no
        /// fives.
        /// </summary>
        private void CreerLesRecompensesPourLesCinqsMajeurs(LibMETIER.Competitions.Regles.CompetitionInformationsRecompenses InformationsRecompenses, LibMETIER.Competitions.Competition competition, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> list, byte type)
        {
            switch (type)
            {
                case 0: // Journee
                    CreerLes5MajeursDeLaJournee(InformationsRecompenses, competition, ref list, type);
                    break;
                case 1:// Semaine
                    CreerLes5MajeursDeLaSemaine(InformationsRecompenses, competition, ref list, type);
                    break;
                case 2:// Mois
                    CreerLes5MajeursDuMois(InformationsRecompenses, competition, ref list, type);
                    break;
                case 3:// Annee
                    CreerLes5MajeursDeLAnnee(InformationsRecompenses, competition, ref list, type);
                    break;
            }
        }

        /// <summary>
        /// Créer les récompenses liées aux 5 majeurs de l'année 
        /// </summary>
        /// <param name="InformationsRecompenses"></param>
        /// <param name="competition"></param>
        /// <param name="list"></param>
        /// <param name="type"></param>
        private void CreerLes5MajeursDeLAnnee(LibMETIER.Competitions.Regles.CompetitionInformationsRecompenses InformationsRecompenses, LibMETIER.Competitions.Competition competition, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> list, byte type)
        {
            try
            {
                // Up to three yearly fives and two young fives can be made. The arrays give the
                // award value for each rank, and the requested counts are clamped to their
                // lengths.
                byte[] tb5 = new byte[] { (byte)IndivAward.THE_5_OF_THE_YEAR, (byte)IndivAward.THE_5_OF_THE_YEAR_SECOND, (byte)IndivAward.THE_5_OF_THE_YEAR_THIRD };
                byte[] tb5Jeune = new byte[] { (byte)IndivAward.THE_5_OF_THE_YEAR_YOUNG, (byte)IndivAward.THE_5_OF_THE_YEAR_YOUNG_SECOND };
                int[] idj = new int[0];
                // Example: a requested 5 is clamped to 3, so 15 ids are requested and split into
                // groups at indices 0–4, 5–9 and 10–14.
                int nb5 = InformationsRecompenses.Nombre5AGenererAnnee;
                if (nb5 > tb5.Length)
                {
                    nb5 = tb5.Length;
                }
                int nb5Jeune = InformationsRecompenses.Nombre5JeuneAGenererAnnee;
                if (nb5Jeune > tb5Jeune.Length)
                {
                    nb5Jeune = tb5Jeune.Length;
                }
                switch (InformationsRecompenses.Type5AGenererAnnee)
                {
                    case (byte)TypeRepartition5Meilleurs.NATIONAL:
                        // The national fives use the computed yearly minimum, unlike the week,
                        // month and day fives, which pass a fixed number.
                        idj = GetMeilleurs5(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, 0, 0, (nb5 * 5));
                        // Group i takes ids i×5 to i×5+4 and gives them award tb5[i]. Zero ids
                        // left by GetMeilleurs5 are dropped by addRecompense.
                        for (int i = 0; i < nb5; i++)
                        {
                            int min = i * 5;
                            for (int j = min; j < min + 5; j++)
                            {
                                addRecompense(ref list, idj[j], tb5[i], 0, 0);
                            }
                        }
                        break;
                    case (byte)TypeRepartition5Meilleurs.CONFERENCES:
                        // In the conference case, each conference gets its own ranking and its own
                        // set of fives, tagged with the conference id.
                        foreach (LibMETIER.Competitions.Clubs.ConferenceChampionnat conf in LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(competition.Id))
                        {
                            idj = GetMeilleurs5(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, conf.Id, 0, (nb5 * 5));
                            for (int i = 0; i < nb5; i++)
                            {
                                int min = i * 5;
                                for (int j = min; j < min + 5; j++)
                                {
                                    addRecompense(ref list, idj[j], tb5[i], conf.Id, 0);
                                }
                            }
                        }
                        break;
                }
                switch (InformationsRecompenses.Type5JeuneAGenererAnnee)
                {
                    case (byte)TypeRepartition5Meilleurs.NATIONAL:
                        // The national young fives always come from the rookie ranking (0 years in
                        // the competition), whatever TypeChoixJeune is set to.
                        idj = GetMeilleurs5Rookies(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, 0, 0, (nb5Jeune * 5), 0);
                        for (int i = 0; i < nb5Jeune; i++)
                        {
                            int min = i * 5;
                            for (int j = min; j < min + 5; j++)
                            {
                                addRecompense(ref list, idj[j], tb5Jeune[i], 0, 0);
                            }
                        }
                        break;
                    case (byte)TypeRepartition5Meilleurs.CONFERENCES:
                        foreach (LibMETIER.Competitions.Clubs.ConferenceChampionnat conf in LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(competition.Id))
                        {
                            // In the conference case, the young fives are only chosen when
                            // TypeChoixJeune is 1 (rookies). Otherwise idj stays all zeros, which
                            // addRecompense discards, so no young five is awarded.
                            idj = new int[nb5Jeune * 5];
                            if (InformationsRecompenses.TypeChoixJeune == 1)
                            { 
                                idj = GetMeilleurs5Rookies(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, conf.Id, 0, (nb5Jeune * 5), 0);
                            }
                            for (int i = 0; i < nb5Jeune; i++)
                            {
                                int min = i * 5;
                                for (int j = min; j < min + 5; j++)
                                {
                                    addRecompense(ref list, idj[j], tb5Jeune[i], conf.Id, 0);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLes5MajeursDeLAnnee"));
            }
        }
        /// <summary>
        /// Créer les récompenses liées aux 5 majeurs du mois
        /// </summary>
        /// <param name="InformationsRecompenses"></param>
        /// <param name="competition"></param>
        /// <param name="list"></param>
        /// <param name="type"></param>
        private void CreerLes5MajeursDuMois(LibMETIER.Competitions.Regles.CompetitionInformationsRecompenses InformationsRecompenses, LibMETIER.Competitions.Competition competition, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> list, byte type)
        {
            try
            {
                // A month has one five. Any requested count above 1 is clamped to 1, and a count
                // of 0 or less produces none.
                byte[] tb5 = new byte[] { (byte)IndivAward.THE_5_OF_THE_MONTH };
                int[] idj;
                int nb5 = InformationsRecompenses.Nombre5AGenererMois;
                if (nb5 > tb5.Length)
                {
                    nb5 = tb5.Length;
                }
                switch (InformationsRecompenses.Type5AGenererMois)
                {
                    case (byte)TypeRepartition5Meilleurs.NATIONAL:
                        // The monthly fives use a fixed minimum of 3 matches instead of the
                        // computed monthly minimum.
                        idj = GetMeilleurs5(3, 0, 0, (nb5 * 5));
                        for (int i = 0; i < nb5; i++)
                        {
                            int min = i * 5;
                            for (int j = min; j < min + 5; j++)
                            {
                                addRecompense(ref list, idj[j], tb5[i], 0, 0);
                            }
                        }
                        break;
                    case (byte)TypeRepartition5Meilleurs.CONFERENCES:
                        foreach (LibMETIER.Competitions.Clubs.ConferenceChampionnat conf in LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(competition.Id))
                        {
                            idj = GetMeilleurs5(3, conf.Id, 0, (nb5 * 5));
                            for (int i = 0; i < nb5; i++)
                            {
                                int min = i * 5;
                                for (int j = min; j < min + 5; j++)
                                {
                                    addRecompense(ref list, idj[j], tb5[i], conf.Id, 0);
                                }
                            }
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLes5MajeursDuMois"));
            }
        }
        /// <summary>
        /// Créer les récompenses liées aux majeurs de la semaine
        /// </summary>
        /// <param name="InformationsRecompenses"></param>
        /// <param name="competition"></param>
        /// <param name="list"></param>
        /// <param name="type"></param>
        private void CreerLes5MajeursDeLaSemaine(LibMETIER.Competitions.Regles.CompetitionInformationsRecompenses InformationsRecompenses, LibMETIER.Competitions.Competition competition, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> list, byte type)
        {
            try
            {
                // A week has one five, with the same clamp as the month.
                byte[] tb5 = new byte[] { (byte)IndivAward.THE_5_OF_THE_WEEK };
                int[] idj;
                int nb5 = InformationsRecompenses.Nombre5AGenererSemaine;
                if (nb5 > tb5.Length)
                {
                    nb5 = tb5.Length;
                }
                switch (InformationsRecompenses.Type5AGenererSemaine)
                {
                    case (byte)TypeRepartition5Meilleurs.NATIONAL:
                        // The weekly fives use a fixed minimum of 2 matches.
                        idj = GetMeilleurs5(2, 0, 0, (nb5 * 5));
                        for (int i = 0; i < nb5; i++)
                        {
                            int min = i * 5;
                            for (int j = min; j < min + 5; j++)
                            {
                                addRecompense(ref list, idj[j], tb5[i], 0, 0);
                            }
                        }
                        break;
                    case (byte)TypeRepartition5Meilleurs.CONFERENCES:
                        foreach (LibMETIER.Competitions.Clubs.ConferenceChampionnat conf in LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(competition.Id))
                        {
                            idj = GetMeilleurs5(2, conf.Id, 0, (nb5 * 5));
                            for (int i = 0; i < nb5; i++)
                            {
                                int min = i * 5;
                                for (int j = min; j < min + 5; j++)
                                {
                                    addRecompense(ref list, idj[j], tb5[i], conf.Id, 0);
                                }
                            }
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLes5MajeursDeLaSemaine"));
            }
        }
        /// <summary>
        /// Créer les récompenses liées aux 5 majeurs d ela journée 
        /// </summary>
        /// <param name="InformationsRecompenses"></param>
        /// <param name="competition"></param>
        /// <param name="list"></param>
        /// <param name="type"></param>
        private void CreerLes5MajeursDeLaJournee(LibMETIER.Competitions.Regles.CompetitionInformationsRecompenses InformationsRecompenses, LibMETIER.Competitions.Competition competition, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> list, byte type)
        {
            try
            {
                // A day has one five, with the same clamp as the week.
                byte[] tb5 = new byte[] { (byte)IndivAward.THE_5_OF_THE_TOUR };
                int[] idj;
                int nb5 = InformationsRecompenses.Nombre5AGenererJournee;
                if (nb5 > tb5.Length)
                {
                    nb5 = tb5.Length;
                }
                switch (InformationsRecompenses.Type5AGenererJournee)
                {
                    case (byte)TypeRepartition5Meilleurs.NATIONAL:
                        // The daily fives use a fixed minimum of 1 match.
                        idj = GetMeilleurs5(1, 0, 0, (nb5 * 5));
                        for (int i = 0; i < nb5; i++)
                        {
                            int min = i * 5;
                            for (int j = min; j < min + 5; j++)
                            {
                                addRecompense(ref list, idj[j], tb5[i], 0, 0);
                            }
                        }
                        break;
                    case (byte)TypeRepartition5Meilleurs.CONFERENCES:
                        foreach (LibMETIER.Competitions.Clubs.ConferenceChampionnat conf in LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(competition.Id))
                        {
                            idj = GetMeilleurs5(1, conf.Id, 0, (nb5 * 5));
                            for (int i = 0; i < nb5; i++)
                            {
                                int min = i * 5;
                                for (int j = min; j < min + 5; j++)
                                {
                                    addRecompense(ref list, idj[j], tb5[i], conf.Id, 0);
                                }
                            }
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLes5MajeursDeLaJournee"));
            }
        }

        /// <summary>
        /// Linear scan telling whether the id is already in the array. Used to keep a player out of
        /// two slots of the fives.
        /// </summary>
        private bool IsPresent(int[] tableau, int idj)
        {
            for (int i = 0; i < tableau.Length; i++) { if (tableau[i] == idj) return true; }
            return false;
        }
        /// <summary>
        /// Renvoi les 5 meilleurs de la ligue, d'une conférence ou d'un groupe
        /// </summary>
        /// <param name="nb"></param>
        /// <param name="id_conference"></param>
        /// <param name="groupe"></param>
        /// <returns></returns>
        public int[] GetMeilleurs5(int nb, int id_conference, int groupe, int nombre_joueurs)
        {
            // The result starts as zeros of the requested length. If the ranking is skipped or
            // throws, the unfilled slots stay 0 and are dropped by addRecompense. The id parameter
            // and groupe are not read here. The position lists are filtered only by the match
            // minimum nb.
            int[] meilleurs = new int[nombre_joueurs];
            try
            {
                List<LibMETIER.Statistiques.StatistiquesMoyennes> Listexts = GetMeilleursExterieurs(nb);// Les 3 extérieurs
                List<LibMETIER.Statistiques.StatistiquesMoyennes> Listints = GetMeilleursInterieurs(nb);// Les 3 interieurs et pivots
                int index = 0, exts = 0, ints = 0;
                // A ranking is built only with at least 15 exterior rows and 10 interior rows.
                // Otherwise every slot stays 0.
                if (Listexts.Count >= 15 && Listints.Count >= 10)
                {
                    // Each group of five takes the three best remaining exteriors, then the two
                    // best remaining interiors, both ordered by NoteMVP. Example: for 10 ids, the
                    // first group uses exteriors 0–2 and interiors 0–1 unless some are already
                    // placed.
                    while (index < nombre_joueurs)
                    {
                        // If the next exterior is already placed, the whole group restarts from
                        // the top with the next exterior. This skips players who qualify for both
                        // positions and rows repeated by the widening loops.
                        if (IsPresent(meilleurs, Listexts[exts].Id_joueur)) { exts++; continue; }
                        meilleurs[index] = Listexts[exts].Id_joueur; exts++; ;
                        while (IsPresent(meilleurs, Listexts[exts].Id_joueur)) { exts++; }
                        meilleurs[index + 1] = Listexts[exts].Id_joueur; exts++;
                        while (IsPresent(meilleurs, Listexts[exts].Id_joueur)) { exts++; }
                        meilleurs[index + 2] = Listexts[exts].Id_joueur; exts++;
                        // Interiors already chosen as exteriors are skipped the same way, so a
                        // player never fills two slots.
                        while (IsPresent(meilleurs, Listints[ints].Id_joueur)) { ints++; }
                        meilleurs[index + 3] = Listints[ints].Id_joueur; ints++;
                        while (IsPresent(meilleurs, Listints[ints].Id_joueur)) { ints++; }
                        meilleurs[index + 4] = Listints[ints].Id_joueur; ints++;
                        index += 5;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetMeilleurs5"));
            }
            return meilleurs;
        }
        /// <summary>
        /// Renvoi les 5 meilleurs de la ligue, d'une conférence ou d'un groupe
        /// </summary>
        /// <param name="nb"></param>
        /// <param name="id_conference"></param>
        /// <param name="groupe"></param>
        /// <returns></returns>
        public int[] GetMeilleurs5Rookies(int nb, int id_conference, int groupe, int nombre_joueurs, int nb_annees_max)
        {
            // Same grouping as GetMeilleurs5, with both position lists limited to players with at
            // most nb_annees_max completed years in the competition.
            int[] meilleurs = new int[nombre_joueurs];
            try
            {
                List<LibMETIER.Statistiques.StatistiquesMoyennes> Listexts = GetMeilleursExterieursRookies(nb, nb_annees_max);// Les 3 extérieurs
                List<LibMETIER.Statistiques.StatistiquesMoyennes> Listints = GetMeilleursInterieursRookies(nb, nb_annees_max);// Les 3 interieurs et pivots
                int index = 0, exts = 0, ints = 0;
                // With fewer than 15 rookie exteriors or 10 rookie interiors, every slot stays 0
                // and no young five is awarded.
                if (Listexts.Count >= 15 && Listints.Count >= 10)
                {
                    while (index < nombre_joueurs)
                    {
                        if (IsPresent(meilleurs, Listexts[exts].Id_joueur)) { exts++; continue; }
                        meilleurs[index] = Listexts[exts].Id_joueur; exts++; ;
                        while (IsPresent(meilleurs, Listexts[exts].Id_joueur)) { exts++; }
                        meilleurs[index + 1] = Listexts[exts].Id_joueur; exts++;
                        while (IsPresent(meilleurs, Listexts[exts].Id_joueur)) { exts++; }
                        meilleurs[index + 2] = Listexts[exts].Id_joueur; exts++;
                        while (IsPresent(meilleurs, Listints[ints].Id_joueur)) { ints++; }
                        meilleurs[index + 3] = Listints[ints].Id_joueur; ints++;
                        while (IsPresent(meilleurs, Listints[ints].Id_joueur)) { ints++; }
                        meilleurs[index + 4] = Listints[ints].Id_joueur; ints++;
                        index += 5;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetMeilleurs5Rookies"));
            }
            return meilleurs;
        }

        #endregion

        #region Créer Recomp

        /// <summary>
        /// Adds the MVP award by distribution type. Type 1 gives one league MVP. Type 2 gives one
        /// MVP per conference, tagged with its id. Type 40 gives two nationality MVPs, but only for
        /// the yearly period. Any other type adds nothing.
        /// </summary>
        private void CreerRecompenseMVP(int journee, int id_phase, short annee, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> ret, byte type_repartition_mvp, byte periodicite, byte valeur_mvp)
        {
            try
            {
                // The phase filter is used only for the yearly period, with the last phase's
                // Ordre. Every other period, or no phases, passes 255, which disables the filter.
                // Unlike RechercherLesJoueursEnCourseMVPAnnee, the value is not capped by
                // progress.
                byte _phase_abriter_max = _competition.Regles.ListePhases.Count > 0 && periodicite == (byte)TypeRecompense.ANNEES ? _competition.Regles.ListePhases[_competition.Regles.ListePhases.Count - 1].Ordre : (byte)255;

                switch (type_repartition_mvp)
                {
                    case (byte)1:
                        addRecompense(ref ret, GetMVP(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, _phase_abriter_max)[0], valeur_mvp, 0, 0);
                        break;
                    case (byte)2:
                        List<LibMETIER.Competitions.Clubs.ConferenceChampionnat> liste_conferences = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_competition.Id);
                        for (int i = 0; i < liste_conferences.Count; i++)
                        {
                            addRecompense(ref ret, GetMVPConference(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, liste_conferences[i].Id)[0], valeur_mvp, liste_conferences[i].Id, 0);
                        }
                        break;
                    // With type 40, the country's own players (true) get MVP_NAT_GOOD and the
                    // others (false) get MVP_NAT_BAD. For any non-yearly period the inner switch
                    // adds nothing.
                    case (byte)40:
                        switch (periodicite)
                        {
                            case (byte)TypeRecompense.ANNEES:
                                addRecompense(ref ret, GetMeilleursJoueursParNat(_competition.ChampionnatPays, false, _nombreDeMatchsAJouerPourEtreDansLesRecompenses, _phase_abriter_max)[0], (byte)IndivAward.MVP_NAT_BAD, 0, 0);
                                addRecompense(ref ret, GetMeilleursJoueursParNat(_competition.ChampionnatPays, true, _nombreDeMatchsAJouerPourEtreDansLesRecompenses, _phase_abriter_max)[0], (byte)IndivAward.MVP_NAT_GOOD, 0, 0);
                                break;
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompenseMVP"));
            }
        }

        /// <summary>
        /// Adds the best rookie award, either league-wide (type 1) or one per conference (type 2).
        /// Any other type adds nothing.
        /// </summary>
        private void CreerRecompenseMVPRookie(int journee, byte phase, short annee, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> ret, byte type_repartition_mvp, byte periodicite, byte valeur_mvp)
        {
            try
            {
                switch (type_repartition_mvp)
                {
                    case (byte)1:
                        addRecompense(ref ret, GetMeilleurRookie(_nombreDeMatchsAJouerPourEtreDansLesRecompenses)[0], valeur_mvp, 0, 0);
                        break;
                    case (byte)2:
                        List<LibMETIER.Competitions.Clubs.ConferenceChampionnat> liste_conferences = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_competition.Id);
                        for (int i = 0; i < liste_conferences.Count; i++)
                        {
                            addRecompense(ref ret, GetMeilleurRookieConference(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, liste_conferences[i].Id)[0], valeur_mvp, liste_conferences[i].Id, 0);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompenseMVPRookie"));
            }
        }

        /// <summary>
        /// Adds the best young-player award using the age limit age_max, either league-wide (type
        /// 1) or one per conference (type 2).
        /// </summary>
        private void CreerRecompenseMVPJeune(int journee, byte phase, short annee, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> ret, byte type_repartition_mvp, byte periodicite, byte valeur_mvp, byte age_max)
        {
            try
            {
                switch (type_repartition_mvp)
                {
                    case (byte)1:
                        addRecompense(ref ret, GetMeilleurJeune(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, age_max)[0], valeur_mvp, 0, 0);
                        break;
                    case (byte)2:
                        List<LibMETIER.Competitions.Clubs.ConferenceChampionnat> liste_conferences = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_competition.Id);
                        for (int i = 0; i < liste_conferences.Count; i++)
                        {
                            addRecompense(ref ret, GetMeilleurJeuneConference(_nombreDeMatchsAJouerPourEtreDansLesRecompenses, age_max, liste_conferences[i].Id)[0], valeur_mvp, liste_conferences[i].Id, 0);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompenseMVPJeune"));
            }
        }

        /// <summary>
        /// Only type 1 adds a sixth-man award, for the whole league.
        /// </summary>
        private void CreerRecompense6emeHomme(int journee, byte phase, short annee, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> ret, byte type_repartition_mvp, byte periodicite, byte valeur_mvp)
        {
            try
            {
                switch (type_repartition_mvp)
                {
                    case (byte)1:
                        addRecompense(ref ret, GetMeilleur6Homme(_nombreDeMatchsAJouerPourEtreDansLesRecompenses)[0], valeur_mvp, 0, 0);
                        break;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompense6emeHomme"));
            }
        }

        /// <summary>
        /// Only type 1 adds a best-defender award, for the whole league.
        /// </summary>
        private void CreerRecompenseMeilleurDefenseur(int journee, byte phase, short annee, ref List<LibMETIER.Recompenses.TupleIndivAwardPlayer> ret, byte type_repartition_mvp, byte periodicite, byte valeur_mvp)
        {
            try
            {
                switch (type_repartition_mvp)
                {
                    case (byte)1:
                        addRecompense(ref ret, GetMeilleurDefenseur(_nombreDeMatchsAJouerPourEtreDansLesRecompenses)[0], valeur_mvp, 0, 0);
                        break;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerRecompenseMeilleurDefenseur"));
            }
        }

        #endregion
        #region Recompenses Majeures

        /// <summary>
        /// Ranks rookies, meaning rows whose career in this competition has 0 completed years, who
        /// played at least nb matches, by NoteMVP. Returns [0] when no one qualifies or on
        /// exception.
        /// </summary>
        public List<int> GetMeilleurRookie(int nb, int nb_joueurs_a_renvoyer = 1)
        {
            try
            {
                List<LibMETIER.Statistiques.StatistiquesMoyennes> list = new List<LibMETIER.Statistiques.StatistiquesMoyennes>();

                for (int i = 0; i < liste.Count; i++)
                {
                    // The career lookup uses _competition, so _competition must be set first.
                    if (liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees == 0)
                    {
                        if (liste[i].Nb_match >= nb)
                        {
                            list.Add(liste[i]);
                        }
                    }
                }

                // The minimum is lowered one match at a time until someone qualifies or nb reaches
                // 0. Example: nb 5 with rookies on 3 and 2 matches stops at nb 3 and keeps only
                // the player with 3. The list is empty before each rescan, so no row is added
                // twice.
                while (list.Count == 0 && nb > 0)
                {
                    nb--;
                    for (int i = 0; i < liste.Count; i++)
                    {
                        if (liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees == 0)
                        {
                            if (liste[i].Nb_match >= nb)
                            {
                                list.Add(liste[i]);
                            }
                        }
                    }
                }

                list.Sort(TrierJoueursParMVPDesc);
                // [0] is the "no player" result. Callers index [0] and addRecompense drops the 0.
                if (list.Count == 0)
                    return new List<int>() { 0 };
                return list.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GetMeilleurRookie") + " > ");
                return new List<int>() { 0 };
            }
        }

        /// <summary>
        /// Same as GetMeilleurRookie, restricted to rows whose team, cast to EquipeClub, is in
        /// id_conference. There is no try/catch here, so a failed cast or lookup goes to the
        /// caller's handler.
        /// </summary>
        public List<int> GetMeilleurRookieConference(int nb, int id_conference, int nb_joueurs_a_renvoyer = 1)
        {
            List<LibMETIER.Statistiques.StatistiquesMoyennes> list = new List<LibMETIER.Statistiques.StatistiquesMoyennes>();

            for (int i = 0; i < liste.Count; i++)
            {
                if (((LibMETIER.Equipes.Clubs.EquipeClub)liste[i].EquipeObjet).Conference == id_conference)
                {
                    if (liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees == 0)
                    {
                        if (liste[i].Nb_match >= nb)
                        {
                            list.Add(liste[i]);
                        }

                    }
                }
            }

            while (list.Count == 0 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (((LibMETIER.Equipes.Clubs.EquipeClub)liste[i].EquipeObjet).Conference == id_conference)
                    {
                        if (liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees == 0)
                        {
                            if (liste[i].Nb_match >= nb)
                            {
                                list.Add(liste[i]);
                            }
                        }
                    }
                }
            }

            list.Sort(TrierJoueursParMVPDesc);
            if (list.Count == 0)
                return new List<int>() { 0 };
            return list.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }

        /// <summary>
        /// Ranks rows whose player's age (EtatCivil cast to JoueurEtatCivil) is at most age_max,
        /// lowering the match minimum the same way as GetMeilleurRookie.
        /// </summary>
        private List<int> GetMeilleurJeune(int nb, byte age_max, int nb_joueurs_a_renvoyer = 1)
        {
            List<LibMETIER.Statistiques.StatistiquesMoyennes> list = new List<LibMETIER.Statistiques.StatistiquesMoyennes>();

            for (int i = 0; i < liste.Count; i++)
            {
                if (((LibMETIER.Joueurs.JoueurEtatCivil)liste[i].Joueur.EtatCivil).Age <= age_max)
                {
                    if (liste[i].Nb_match >= nb)
                    {
                        list.Add(liste[i]);
                    }
                }
            }

            while (list.Count == 0 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (((LibMETIER.Joueurs.JoueurEtatCivil)liste[i].Joueur.EtatCivil).Age <= age_max)
                    {
                        if (liste[i].Nb_match >= nb)
                        {
                            list.Add(liste[i]);
                        }
                    }
                }
            }

            list.Sort(TrierJoueursParMVPDesc);
            if (list.Count == 0)
                return new List<int>() { 0 };

            return list.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }

        /// <summary>
        /// Combines the conference and age filters of the two methods above, with the same fallback
        /// and the same [0] result when empty.
        /// </summary>
        public List<int> GetMeilleurJeuneConference(int nb, byte age_max, int id_conference, int nb_joueurs_a_renvoyer = 1)
        {
            List<LibMETIER.Statistiques.StatistiquesMoyennes> list = new List<LibMETIER.Statistiques.StatistiquesMoyennes>();

            for (int i = 0; i < liste.Count; i++)
            {
                if (((LibMETIER.Equipes.Clubs.EquipeClub)liste[i].EquipeObjet).Conference == id_conference)
                {
                    if (((LibMETIER.Joueurs.JoueurEtatCivil)liste[i].Joueur.EtatCivil).Age <= age_max)
                    {
                        if (liste[i].Nb_match >= nb)
                        {
                            list.Add(liste[i]);
                        }
                    }
                }
            }

            while (list.Count == 0 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (((LibMETIER.Equipes.Clubs.EquipeClub)liste[i].EquipeObjet).Conference == id_conference)
                    {
                        if (((LibMETIER.Joueurs.JoueurEtatCivil)liste[i].Joueur.EtatCivil).Age <= age_max)
                        {
                            if (liste[i].Nb_match >= nb)
                            {
                                list.Add(liste[i]);
                            }
                        }
                    }
                }
            }

            list.Sort(TrierJoueursParMVPDesc);
            if (list.Count == 0)
                return new List<int>() { 0 };

            return list.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }

        /// <summary>
        /// The stat-leader helpers sort the shared list in place and return its first row's id.
        /// They need a non-empty list and apply no match minimum. List.Sort is not stable, so ties
        /// may come out in any order.
        /// </summary>
        private int GetMeilleursMarqueurs()
        {
            liste.Sort(TrierJoueursParPointsDesc);
            return liste[0].Id_joueur;
        }

        private int GetMeilleursEval()
        {
            liste.Sort(TrierJoueursParEvalDesc);
            return liste[0].Id_joueur;
        }

        private int GetMeilleursPasseurs()
        {
            liste.Sort(TrierJoueursParPdDesc);
            return liste[0].Id_joueur;
        }

        private int GetMeilleursContreurs()
        {
            liste.Sort(TrierJoueursParContreDesc);
            return liste[0].Id_joueur;
        }

        /// <summary>
        /// Sorts by BallesPerdues descending and returns the row with the most.
        /// </summary>
        private int GetMeilleursBP()
        {
            liste.Sort(TrierJoueursParBPDesc);
            return liste[0].Id_joueur;
        }

        private int GetMeilleursRebondeur()
        {
            liste.Sort(TrierJoueursParRebondsDesc);
            return liste[0].Id_joueur;
        }

        private int GetMeilleursIntercepteur()
        {
            liste.Sort(TrierJoueursParInterceptionsDesc);
            return liste[0].Id_joueur;
        }

        /// <summary>
        /// Ranks by NoteMVP the rows with at least nb matches, keeping only those whose
        /// OrdrePhaseMax reached phase_finale (0xFF skips this test).
        /// </summary>
        private List<int> GetMVP(int nb, byte phase_finale = (byte)0xFF, int nb_joueurs_a_renvoyer = 1)
        {

            // Example: with nb 5 and phase_finale 3, the first pass keeps players with ≥5 matches
            // and OrdrePhaseMax ≥3.
            List<LibMETIER.Statistiques.StatistiquesMoyennes> list = liste.Where(u => (u.Nb_match >= nb && (phase_finale == 0xFF || u.OrdrePhaseMax >= phase_finale))).ToList();
            int nb_saved = nb;
            while (list.Count == 0 && nb > 0)
            {
                nb--;
                list = liste.Where(u => (u.Nb_match >= nb && (phase_finale == 0xFF || u.OrdrePhaseMax >= phase_finale))).ToList();
            }
            // If even nb 0 with the phase filter finds no one, the minimum is reset and lowered
            // again without the phase test. This second loop runs only when the first found
            // nobody.
            nb = nb_saved;
            while (list.Count == 0 && nb > 0)
            {
                nb--;
                list = liste.Where(u => (u.Nb_match >= nb)).ToList();
            }

            list.Sort(TrierJoueursParMVPDesc);
            if (list.Count == 0)
                return new List<int>() { 0 };
            return list.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }

        /// <summary>
        /// Conference version of the MVP ranking, with no phase filter. The minimum is lowered only
        /// while nobody qualifies.
        /// </summary>
        private List<int> GetMVPConference(int nb, int id_conference, int nb_joueurs_a_renvoyer = 1)
        {
            List<LibMETIER.Statistiques.StatistiquesMoyennes> list = new List<LibMETIER.Statistiques.StatistiquesMoyennes>();

            for (int i = 0; i < liste.Count; i++)
            {
                if (((LibMETIER.Equipes.Clubs.EquipeClub)liste[i].EquipeObjet).Conference == id_conference)
                {
                    if (liste[i].Nb_match >= nb)
                    {
                        list.Add(liste[i]);
                    }
                }
            }

            while (list.Count == 0 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (((LibMETIER.Equipes.Clubs.EquipeClub)liste[i].EquipeObjet).Conference == id_conference)
                    {
                        if (liste[i].Nb_match >= nb)
                        {
                            list.Add(liste[i]);
                        }
                    }
                }
            }

            list.Sort(TrierJoueursParMVPDesc);
            if (list.Count == 0)
                return new List<int>() { 0 };
            return list.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }

        /// <summary>
        /// Ranks by NoteDefense the rows meeting the match minimum, lowering it while nobody
        /// qualifies. Returns [0] when the list is empty.
        /// </summary>
        private List<int> GetMeilleurDefenseur(int nb, int nb_joueurs_a_renvoyer = 1)
        {
            List<LibMETIER.Statistiques.StatistiquesMoyennes> list = liste.Where(u => u.Nb_match >= nb).ToList();

            while (list.Count == 0 && nb > 0)
            {
                nb--;
                list = liste.Where(u => u.Nb_match >= nb).ToList();
            }

            list.Sort(TrierJoueursParDefenseDesc);
            if (list.Count == 0)
                return new List<int>() { 0 };
            return list.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }

        /// <summary>
        /// Collects exterior players, meaning at least 80 in one of the meneur, arriere or ailier
        /// aptitudes, with at least nb matches, ordered by NoteMVP. Rows without a resolved player
        /// are skipped.
        /// </summary>
        private List<LibMETIER.Statistiques.StatistiquesMoyennes> GetMeilleursExterieurs(int nb)
        {
            List<LibMETIER.Statistiques.StatistiquesMoyennes> list = new List<LibMETIER.Statistiques.StatistiquesMoyennes>();

            for (int i = 0; i < liste.Count; i++)
            {
                if (liste[i].Joueur != null)
                {
                    if (liste[i].Nb_match >= nb)
                    {
                        if (liste[i].Joueur.Aptitudes.Aptitude_meneur >= 80 || liste[i].Joueur.Aptitudes.Aptitude_arriere >= 80 || liste[i].Joueur.Aptitudes.Aptitude_ailier >= 80)
                        {
                            list.Add(liste[i]);
                        }
                    }
                }
            }

            // Unlike the single-award filters, this one widens while fewer than 10 rows are found.
            // The list is not cleared between passes, so rows kept earlier are added again, and
            // GetMeilleurs5 skips these repeats with IsPresent. The loop stops at nb 0 even if
            // fewer than 10 remain.
            while (list.Count < 10 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (liste[i].Joueur != null)
                    {
                        if (liste[i].Nb_match >= nb)
                        {
                            if (liste[i].Joueur.Aptitudes.Aptitude_meneur >= 80 || liste[i].Joueur.Aptitudes.Aptitude_arriere >= 80 || liste[i].Joueur.Aptitudes.Aptitude_ailier >= 80)
                            {
                                list.Add(liste[i]);
                            }
                        }
                    }
                }
            }

            list.Sort(TrierJoueursParMVPDesc);
            return list;
        }

        /// <summary>
        /// Collects interior players, meaning at least 80 in the interieur or pivot aptitudes, with
        /// the same match minimum, widening and repeated rows as GetMeilleursExterieurs.
        /// </summary>
        private List<LibMETIER.Statistiques.StatistiquesMoyennes> GetMeilleursInterieurs(int nb)
        {
            List<LibMETIER.Statistiques.StatistiquesMoyennes> list = new List<LibMETIER.Statistiques.StatistiquesMoyennes>();

            for (int i = 0; i < liste.Count; i++)
            {
                if (liste[i].Joueur != null)
                {
                    if (liste[i].Nb_match >= nb)
                    {
                        if (liste[i].Joueur.Aptitudes.Aptitude_interieur >= 80 || liste[i].Joueur.Aptitudes.Aptitude_pivot >= 80)
                        {
                            list.Add(liste[i]);
                        }
                    }
                }
            }

            while (list.Count < 10 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (liste[i].Joueur != null)
                    {
                        if (liste[i].Nb_match >= nb)
                        {
                            if (liste[i].Joueur.Aptitudes.Aptitude_interieur >= 80 || liste[i].Joueur.Aptitudes.Aptitude_pivot >= 80)
                            {
                                list.Add(liste[i]);
                            }
                        }
                    }
                }
            }

            list.Sort(TrierJoueursParMVPDesc);
            return list;
        }

        /// <summary>
        /// Rookie version of the exterior filter, limited to at most nb_annees_max_ligue completed
        /// years.
        /// </summary>
        private List<LibMETIER.Statistiques.StatistiquesMoyennes> GetMeilleursExterieursRookies(int nb, int nb_annees_max_ligue)
        {
            List<LibMETIER.Statistiques.StatistiquesMoyennes> list = new List<LibMETIER.Statistiques.StatistiquesMoyennes>();
            // Rows are collected only when the competition Id equals
            // Competition.Championnat_MELTANIA_ID. For any other competition the list stays empty,
            // so GetMeilleurs5Rookies fills no young five.
            switch (_competition.Id)
            {
                case Competition.Championnat_MELTANIA_ID:
                    for (int i = 0; i < liste.Count; i++)
                    {
                        if (liste[i].Joueur != null)
                        {
                            // Here, young means at most nb_annees_max_ligue completed years in this
                            // competition. The callers pass 0, so only rookies count, as in GetMeilleurRookie.
                            if (liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees <= nb_annees_max_ligue)
                            {
                                if (liste[i].Nb_match >= nb)
                                {
                                    if (liste[i].Joueur.Aptitudes.Aptitude_meneur >= 80 || liste[i].Joueur.Aptitudes.Aptitude_arriere >= 80 || liste[i].Joueur.Aptitudes.Aptitude_ailier >= 80)
                                    {
                                        list.Add(liste[i]);
                                    }
                                }
                            }
                        }
                    }

                    while (list.Count < 10 && nb > 0)
                    {
                        nb--;
                        for (int i = 0; i < liste.Count; i++)
                        {
                            if (liste[i].Joueur != null)
                            {
                                if (liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees <= nb_annees_max_ligue)
                                {
                                    if (liste[i].Nb_match >= nb)
                                    {
                                        if (liste[i].Joueur.Aptitudes.Aptitude_meneur >= 80 || liste[i].Joueur.Aptitudes.Aptitude_arriere >= 80 || liste[i].Joueur.Aptitudes.Aptitude_ailier >= 80)
                                        {
                                            list.Add(liste[i]);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    list.Sort(TrierJoueursParMVPDesc);

                    break;
            }
            return list;
        }

        /// <summary>
        /// Rookie version of the interior filter. Unlike the exterior one, it does not check the
        /// competition id.
        /// </summary>
        private List<LibMETIER.Statistiques.StatistiquesMoyennes> GetMeilleursInterieursRookies(int nb, int nb_annees_max_ligue)
        {
            List<LibMETIER.Statistiques.StatistiquesMoyennes> list = new List<LibMETIER.Statistiques.StatistiquesMoyennes>();

            for (int i = 0; i < liste.Count; i++)
            {
                if (liste[i].Joueur != null)
                {
                    if (liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees <= nb_annees_max_ligue)
                    {
                        if (liste[i].Nb_match >= nb)
                        {
                            if (liste[i].Joueur.Aptitudes.Aptitude_interieur >= 80 || liste[i].Joueur.Aptitudes.Aptitude_pivot >= 80)
                            {
                                list.Add(liste[i]);
                            }
                        }
                    }
                }
            }

            while (list.Count < 10 && nb > 0)
            {
                nb--;
                for (int i = 0; i < liste.Count; i++)
                {
                    if (liste[i].Joueur != null)
                    {
                        if (liste[i].Joueur.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees <= nb_annees_max_ligue)
                        {
                            if (liste[i].Nb_match >= nb)
                            {
                                if (liste[i].Joueur.Aptitudes.Aptitude_interieur >= 80 || liste[i].Joueur.Aptitudes.Aptitude_pivot >= 80)
                                {
                                    list.Add(liste[i]);
                                }
                            }
                        }
                    }
                }
            }

            list.Sort(TrierJoueursParMVPDesc);
            return list;
        }

        /// <summary>
        /// Ranks by NoteMVP the rows whose CinqMajeurMoyen is at most 0.22 and that played at least
        /// nb matches. There is no fallback to a lower minimum here, so if no one qualifies the
        /// result is [0].
        /// </summary>
        private List<int> GetMeilleur6Homme(int nb, int nb_joueurs_a_renvoyer = 1)
        {
            List<LibMETIER.Statistiques.StatistiquesMoyennes> list = new List<LibMETIER.Statistiques.StatistiquesMoyennes>();

            for (int i = 0; i < liste.Count; i++)
            {
                // The 0.22 bound is compared directly with CinqMajeurMoyen.
                if (liste[i].CinqMajeurMoyen <= 0.22)
                {
                    if (liste[i].Nb_match >= nb)
                    {
                        list.Add(liste[i]);
                    }
                }
            }

            list.Sort(TrierJoueursParMVPDesc);
            if (list.Count == 0)
                return new List<int>() { 0 };
            return list.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }

        /// <summary>
        /// Splits players on nationality against nat. When p is true, rows with that nationality
        /// are kept. When false, all other rows are kept. The best by NoteMVP among those is
        /// returned, or [0] if none qualify or on exception.
        /// </summary>
        private List<int> GetMeilleursJoueursParNat(int nat, bool p, int nb, byte phase_finale = (byte)0xFF, int nb_joueurs_a_renvoyer = 1)
        {
            List<LibMETIER.Statistiques.StatistiquesMoyennes> liste_ext = new List<LibMETIER.Statistiques.StatistiquesMoyennes>();
            List<LibMETIER.Statistiques.StatistiquesMoyennes> liste_nat = new List<LibMETIER.Statistiques.StatistiquesMoyennes>();
            try
            {

                for (int i = 0; i < liste.Count; i++)
                {
                    // Both branches fill liste_ext. The p flag only decides whether equal or
                    // different nationality is selected.
                    if (p && ((LibMETIER.Joueurs.JoueurEtatCivil)liste[i].Joueur.EtatCivil).Nationalite == nat)
                    {
                        liste_ext.Add(liste[i]);
                    }
                    else if (!p && ((LibMETIER.Joueurs.JoueurEtatCivil)liste[i].Joueur.EtatCivil).Nationalite != nat)
                    {
                        liste_ext.Add(liste[i]);
                    }
                }

                

                // As in GetMVP, only rows whose OrdrePhaseMax reached phase_finale are kept (0xFF
                // turns the filter off). The widening loop below drops the phase condition entirely.
                liste_nat = liste_ext.Where(u => (u.Nb_match >= nb && (phase_finale == 0xFF || u.OrdrePhaseMax >= phase_finale))).ToList();
                // With no row of the selected nationality the widening is skipped and the result
                // is [0].
                if (liste_ext.Count != 0)
                {
                    while (liste_nat.Count == 0 && nb > 0)
                    {
                        nb--;
                        liste_nat = liste_ext.Where(u => (u.Nb_match >= nb)).ToList();
                    }
                    liste_nat.Sort(TrierJoueursParMVPDesc);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GetMeilleursJoueursParNat"));
            }

            // This check sits after the catch, so an exception during filtering still yields [0]
            // rather than a partial ranking.
            if (liste_nat.Count == 0)
                return new List<int>() { 0 };
            return liste_nat.Select(u => u.Id_joueur).Take(nb_joueurs_a_renvoyer).ToList();
        }

        #endregion

        #region Comparaisons
        /// <summary>
        /// Each comparison negates CompareTo so List.Sort puts the highest value first. Example:
        /// Points 20 vs 15 gives −1, so the 20 comes first.
        /// </summary>
        private static Comparison<LibMETIER.Statistiques.StatistiquesMoyennes> TrierJoueursParPointsDesc = delegate(LibMETIER.Statistiques.StatistiquesMoyennes p1, LibMETIER.Statistiques.StatistiquesMoyennes p2)
        {
            return -p1.Points.CompareTo(p2.Points);
        };

        private static Comparison<LibMETIER.Statistiques.StatistiquesMoyennes> TrierJoueursParPdDesc = delegate(LibMETIER.Statistiques.StatistiquesMoyennes p1, LibMETIER.Statistiques.StatistiquesMoyennes p2)
        {
            return -p1.PassesDecisives.CompareTo(p2.PassesDecisives);
        };

        private static Comparison<LibMETIER.Statistiques.StatistiquesMoyennes> TrierJoueursParRebondsDesc = delegate(LibMETIER.Statistiques.StatistiquesMoyennes p1, LibMETIER.Statistiques.StatistiquesMoyennes p2)
        {
            // Rebounds are ranked on the sum of defensive and offensive rebounds.
            return -(p1.RebondsDef + p1.RebondsOff).CompareTo((p2.RebondsDef + p2.RebondsOff));
        };

        private static Comparison<LibMETIER.Statistiques.StatistiquesMoyennes> TrierJoueursParEvalDesc = delegate(LibMETIER.Statistiques.StatistiquesMoyennes p1, LibMETIER.Statistiques.StatistiquesMoyennes p2)
        {
            return -p1.Evaluation.CompareTo(p2.Evaluation);
        };

        private static Comparison<LibMETIER.Statistiques.StatistiquesMoyennes> TrierJoueursParContreDesc = delegate(LibMETIER.Statistiques.StatistiquesMoyennes p1, LibMETIER.Statistiques.StatistiquesMoyennes p2)
        {
            return -p1.Contres.CompareTo(p2.Contres);
        };

        private static Comparison<LibMETIER.Statistiques.StatistiquesMoyennes> TrierJoueursParInterceptionsDesc = delegate(LibMETIER.Statistiques.StatistiquesMoyennes p1, LibMETIER.Statistiques.StatistiquesMoyennes p2)
        {
            return -p1.Interceptions.CompareTo(p2.Interceptions);
        };

        private static Comparison<LibMETIER.Statistiques.StatistiquesMoyennes> TrierJoueursParBPDesc = delegate(LibMETIER.Statistiques.StatistiquesMoyennes p1, LibMETIER.Statistiques.StatistiquesMoyennes p2)
        {
            return -p1.BallesPerdues.CompareTo(p2.BallesPerdues);
        };

        /// <summary>
        /// NoteMVP order used by every MVP, young, rookie, sixth-man, nationality and position
        /// ranking.
        /// </summary>
        private static Comparison<LibMETIER.Statistiques.StatistiquesMoyennes> TrierJoueursParMVPDesc = delegate(LibMETIER.Statistiques.StatistiquesMoyennes p1, LibMETIER.Statistiques.StatistiquesMoyennes p2)
        {
            return -p1.NoteMVP.CompareTo(p2.NoteMVP);
        };

        private static Comparison<LibMETIER.Statistiques.StatistiquesMoyennes> TrierJoueursParDefenseDesc = delegate(LibMETIER.Statistiques.StatistiquesMoyennes p1, LibMETIER.Statistiques.StatistiquesMoyennes p2)
        {
            return -p1.NoteDefense.CompareTo(p2.NoteDefense);

        };
        #endregion

        /// <summary>
        /// Returns the same list instance the class works on. Its order is whatever the last
        /// in-place sort left, and changes made through it affect later award calculations.
        /// </summary>
        public List<LibMETIER.Statistiques.StatistiquesMoyennes> ListeStatistiques
        {
            get { return liste; }
        }
    }
}
