/*
 * Holds the rule set of one competition: match timing and foul limits, foreign-player quotas,
 * youth team and cursus settings, points per result, and lists of promotion and relegation
 * entries, protected teams, imposed final rankings, recruitment periods and phases. It is built
 * either from a database row or from fixed defaults in two code constructors. In the database
 * case, the current reader row supplies the scalar settings, and the connection runs five more
 * queries keyed on the competition id read from that row. Phases and recruitment periods are not
 * loaded by this class; they start empty and are filled by callers through the list properties.
 * The lookup methods then search those lists: phases by order or id, team protection, whether a
 * position is promoted or relegated, and which recruitment period covers a date or follows
 * another.
 */
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace LibMETIER.Competitions
{
    public class ReglesCompetition
    {
        private int _idCompetition;
        private byte _quartTempsDuree;
        private byte _dureeProlongation;
        private byte _nbQuartTemps;
        private byte _dureePossession;
        private byte _fauteMax;
        private int _usaMax;
        private int _etrangerMax;
        private byte _typeSalaryCap;
        private DateTime debut_championnat;
        private double _ligneTroisPoints;
        /// <summary>
        /// Phases currently in use; RechercherPhaseDepuisIndex searches only this list, while
        /// RechercherPhaseDepuisId also falls back to _listeAnciennesPhases.
        /// </summary>
        private List<Phases.PhaseCompetition> _listePhases;
        private List<Phases.PhaseCompetition> _listeAnciennesPhases;
        private bool _equipesEspoirs;
        private bool _matchsAmicauxPresaison;
        private bool _hasCursus;
        private byte _nombreAnneesMaxCursus;
        private byte _ageMinEspoirs;
        private byte _ageMaxEspoirs;
        private string _cleLocaCursus;
        private byte _nombrePointsVictoire;
        private byte _nombrePointsDefaites;
        private byte _nombreJoueursAutorises;
        private byte _nombreSemainesMiniPigistesMedicaux;
        private byte _dureeMaxMonteeDeBalle;
        private byte _nombreFautesCollectivesPour2Lancers;
        private byte _nombreFautesCollectivesPour1Lancer;
        /// <summary>
        /// The lookup methods treat entries with Type 1 as promotions and entries with Type 0 as
        /// relegations; RelegueNb counts the Type 0 entries.
        /// </summary>
        private List<Regles.CompetitionRelegationPromotion> _listeRelegationsPromotions;
        /// <summary>
        /// Only teams listed here are restricted; EstCeQueLEquipePeutMonterOuDescendre answers true
        /// for every other team.
        /// </summary>
        private List<Regles.CompetitionEquipeNonRelegable> _listeEquipesNonRelegables;
        private List<Regles.ClassementFinalImpose> _listeClassementsFinauxImposes;
        private List<Regles.PeriodeRecrutementTheorique> _listePeriodesRecrutementTheoriques;
        /// <summary>
        /// List order matters: RechercherLaPeriodeDeRecrutementSuivante returns the next element by
        /// position in this list, not by date.
        /// </summary>
        private List<Regles.PeriodeRecrutement> _listePeriodesRecrutementExacte;
        private Regles.CompetitionInformationsRecompenses _informationsRecompenses;
        /// <summary>
        /// Stays null when the draft table has no row for the competition, unlike
        /// _informationsRecompenses, which gets a fallback object.
        /// </summary>
        private Clubs.Draft.DraftInformations _informationsSurLaDraft;
        private byte _nombreArbitres;
        private int _nationaliteJoueursNationaux;

        /// <summary>
        /// r must already be positioned on a row and connev must be open. Every child query filters
        /// on the ligue_id read from r, so the scalar reads have to come before the queries.
        /// </summary>
        public ReglesCompetition(SQLiteDataReader r, SQLiteConnection connev)
        {
            // If any read in this block throws, the value fields not yet assigned keep their type
            // defaults (zero or false), lists, rewards and the cursus key get empty defaults, and
            // the error is only logged; the imposed final ranking below has its own try, so it is
            // still loaded.
            try
            {
                #region Champs de base
                // Any failure reading the start date, such as a DBNull value, a bad format or a
                // missing column, is absorbed here and replaced by a fixed date. The rest of the
                // row is still read.
                try
                {
                    debut_championnat = Convert.ToDateTime(r["debut_championnat"]);
                }
                catch
                {
                    debut_championnat = new DateTime(2011, 10, 1);
                }
                _matchsAmicauxPresaison = Convert.ToBoolean(r["matchs_amicaux_presaison"]);
                _etrangerMax = Convert.ToInt32(r["etranger_max"]);
                _usaMax = Convert.ToInt32(r["usa_max"]);
                // Each Convert.ToByte throws OverflowException for values above 255 or below 0.
                // For example, an nb_joueurs_autorises of 300 jumps straight to the catch, and
                // every later field in this block keeps its default.
                _fauteMax = Convert.ToByte(r["faute_max"]);
                _ligneTroisPoints = Convert.ToDouble(r["ligne_trois_points"]);
                _quartTempsDuree = Convert.ToByte(r["quart_temps_duree"]);
                _nbQuartTemps = Convert.ToByte(r["nb_quart_temps"]);
                _dureePossession = Convert.ToByte(r["duree_possession"]);
                // The competition id is assigned here, after several reads. If an earlier read
                // throws, the id is still 0 when the catch and the imposed-ranking query run.
                _idCompetition = Convert.ToInt32(r["ligue_id"]);
                _typeSalaryCap = Convert.ToByte(r["type_salary_cap"]);
                _equipesEspoirs = Convert.ToBoolean(r["equipe_espoirs"]);
                _dureeProlongation = Convert.ToByte(r["duree_prolongation"]);
                _hasCursus = Convert.ToBoolean(r["has_cursus"]);
                _nombreAnneesMaxCursus = Convert.ToByte(r["nb_annees_max_cursus"]);
                _ageMaxEspoirs = Convert.ToByte(r["age_max_espoirs"]);
                _ageMinEspoirs = Convert.ToByte(r["age_min_espoirs"]);
                // Convert.ToString turns a DBNull column into an empty string. CleLocaCursus then
                // falls back to its built-in key.
                _cleLocaCursus = Convert.ToString(r["cle_loca_cursus"]);
                _nombrePointsVictoire = Convert.ToByte(r["nombre_points_victoire"]);
                _nombrePointsDefaites = Convert.ToByte(r["nombre_points_defaite"]);
                _nombreJoueursAutorises = Convert.ToByte(r["nb_joueurs_autorises"]);
                _nombreSemainesMiniPigistesMedicaux = Convert.ToByte(r["duree_min_pigistes_medicaux"]);
                _dureeMaxMonteeDeBalle = Convert.ToByte(r["duree_montee_balle"]);
                _nombreFautesCollectivesPour2Lancers = Convert.ToByte(r["fautes_collectives_2_lancers"]);
                _nombreFautesCollectivesPour1Lancer = Convert.ToByte(r["fautes_collectives_1_lancer"]);
                _nombreArbitres = Convert.ToByte(r["nombre_arbitres"]);
                _nationaliteJoueursNationaux = Convert.ToInt32(r["nationalite_joueurs_nationaux"]);
                // These four lists are only created empty here; the class itself never fills them,
                // and callers populate them through the properties.
                _listePeriodesRecrutementTheoriques = new List<Regles.PeriodeRecrutementTheorique>();
                _listePeriodesRecrutementExacte = new List<Regles.PeriodeRecrutement>();
                _listePhases = new List<Phases.PhaseCompetition>();
                _listeAnciennesPhases = new List<Phases.PhaseCompetition>();
                #endregion

                #region Montées / Descentes
                _listeRelegationsPromotions = new List<Regles.CompetitionRelegationPromotion>();
                // Each matching row becomes one CompetitionRelegationPromotion, kept in the order
                // the database returns.
                using (var cmd = new SQLiteCommand("SELECT * FROM STA_competition_relegations WHERE id_competition=@id_competition", connev))
                {
                    cmd.Parameters.AddWithValue("@id_competition", _idCompetition);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            _listeRelegationsPromotions.Add(new Regles.CompetitionRelegationPromotion(reader));
                        }
                        // The reader is closed explicitly before the using block disposes it, so
                        // the connection is free for the next command.
                        reader.Close();
                    }
                }

                _listeEquipesNonRelegables = new List<Regles.CompetitionEquipeNonRelegable>();
                using (var cmd = new SQLiteCommand("SELECT * FROM STA_competition_equipes_non_relegables WHERE id_competition=@id_competition", connev))
                {
                    cmd.Parameters.AddWithValue("@id_competition", _idCompetition);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            _listeEquipesNonRelegables.Add(new Regles.CompetitionEquipeNonRelegable(reader));
                        }
                        reader.Close();
                    }
                }
                #endregion

                #region Informations relative aux récompenses
                // More than one matching row is not an error: each row replaces the previous
                // object, so the last row read wins.
                using (var cmd = new SQLiteCommand("SELECT * FROM STA_competition_recompenses_informations WHERE id_competition=@id_competition", connev))
                {
                    cmd.Parameters.AddWithValue("@id_competition", _idCompetition);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            _informationsRecompenses = new Regles.CompetitionInformationsRecompenses(reader);
                        }
                        reader.Close();
                    }
                }

                // No rewards row was found, so a default object built from the competition id
                // keeps InformationsRecompenses non-null.
                if (_informationsRecompenses == null)
                {
                    _informationsRecompenses = new Regles.CompetitionInformationsRecompenses(_idCompetition);
                }
                #endregion

                #region Informations concernant la Draft

                // As with the rewards, the last row read wins. With no row,
                // _informationsSurLaDraft stays null.
                using (var cmd = new SQLiteCommand("SELECT * FROM STA_draft_informations WHERE id_competition=@id_competition", connev))
                {
                    cmd.Parameters.AddWithValue("@id_competition", _idCompetition);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // DraftInformations also receives connev, so it can work with the same
                            // connection while this reader is still open.
                            _informationsSurLaDraft = new Clubs.Draft.DraftInformations(reader, connev);
                        }
                        reader.Close();
                    }
                }

                #endregion
            }
            catch (Exception e)
            {
                // The exception is only logged and not rethrown, so construction completes with
                // whatever was read before the failure.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
                // Each ?? keeps anything already loaded and replaces only what the failure left
                // null. Callers can then rely on the cursus key, these lists and the rewards
                // object existing. The draft information gets no fallback.
                _cleLocaCursus = _cleLocaCursus ?? "";
                _listePeriodesRecrutementTheoriques = _listePeriodesRecrutementTheoriques ?? new List<Regles.PeriodeRecrutementTheorique>();
                _listePeriodesRecrutementExacte = _listePeriodesRecrutementExacte ?? new List<Regles.PeriodeRecrutement>();
                _listePhases = _listePhases ?? new List<Phases.PhaseCompetition>();
                _listeAnciennesPhases = _listeAnciennesPhases ?? new List<Phases.PhaseCompetition>();
                _listeRelegationsPromotions = _listeRelegationsPromotions ?? new List<Regles.CompetitionRelegationPromotion>();
                _listeEquipesNonRelegables = _listeEquipesNonRelegables ?? new List<Regles.CompetitionEquipeNonRelegable>();
                // If the failure came before ligue_id was read, this fallback is built with id 0.
                _informationsRecompenses = _informationsRecompenses ?? new Regles.CompetitionInformationsRecompenses(_idCompetition);
            }

            #region Classement final imposé

            // This try is separate from the block above so the imposed final ranking is still
            // queried when an earlier read or query failed.
            try
            {
                _listeClassementsFinauxImposes = new List<Regles.ClassementFinalImpose>();
                // Rows are sorted by position_finale ascending, so list index 0 holds the lowest
                // final position value.
                using (var cmd = new SQLiteCommand("SELECT * FROM STA_competition_classement_final_impose WHERE id_competition=@id_competition ORDER BY position_finale ASC", connev))
                {
                    cmd.Parameters.AddWithValue("@id_competition", _idCompetition);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            _listeClassementsFinauxImposes.Add(new Regles.ClassementFinalImpose(reader));
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
                // The list is recreated rather than kept, so a partly filled list from a failed
                // read is discarded and the result is empty.
                _listeClassementsFinauxImposes = new List<Regles.ClassementFinalImpose>();
            }

            #endregion

        }

        /// <summary>
        /// Builds a rule set from hard-coded defaults without touching the database. Only the
        /// competition id comes from the caller, and it defaults to 0.
        /// </summary>
        public ReglesCompetition(int id_competition = 0)
        {
            debut_championnat = new DateTime(2013, 9, 20);
            _dureePossession = 24;
            // Assigned through the property, which writes the same field directly.
            this.LigneTroisPoints = 6.25;
            _nbQuartTemps = 4;
            _dureeProlongation = 5;
            _matchsAmicauxPresaison = true;
            _etrangerMax = 100;
            _usaMax = 100;
            _fauteMax = 5;
            _nbQuartTemps = 4;
            _quartTempsDuree = 10;
            this._idCompetition = 0;
            _listePhases = new List<Phases.PhaseCompetition>();
            _listeAnciennesPhases = new List<Phases.PhaseCompetition>();
            _equipesEspoirs = true;

            _listeRelegationsPromotions = new List<Regles.CompetitionRelegationPromotion>();
            _nombreAnneesMaxCursus = 0;
            _hasCursus = false;
            _ageMinEspoirs = 17;
            _ageMaxEspoirs = 21;
            _cleLocaCursus = "";
            _nombrePointsVictoire = 2;
            _nombrePointsDefaites = 1;
            // The caller's id replaces the 0 assigned earlier in this constructor. The rewards
            // object is created on the next line, after this assignment, so it receives the
            // caller's id.
            _idCompetition = id_competition;
            _informationsRecompenses = new Regles.CompetitionInformationsRecompenses(_idCompetition);
            _listeEquipesNonRelegables = new List<Regles.CompetitionEquipeNonRelegable>();
            _listeClassementsFinauxImposes = new List<Regles.ClassementFinalImpose>();
            _listePeriodesRecrutementTheoriques = new List<Regles.PeriodeRecrutementTheorique>();
            _listePeriodesRecrutementExacte = new List<Regles.PeriodeRecrutement>();
            // Both code constructors start with this value; the database constructor reads it from
            // the duree_min_pigistes_medicaux column instead.
            this._nombreSemainesMiniPigistesMedicaux = 255;
            _dureeMaxMonteeDeBalle = 8;
            _nombreFautesCollectivesPour2Lancers = 5;
            _nombreFautesCollectivesPour1Lancer = 5;
            _nombreJoueursAutorises = 12;
            _nombreArbitres = 3;
        }

        /// <summary>
        /// Takes the match-timing, foul and quota settings from the caller and fills the remaining
        /// cursus, youth, referee and list fields with the same defaults as the parameterless
        /// constructor. The rewards object is built after _idCompetition is set, so it gets
        /// ligue_id.
        /// </summary>
        public ReglesCompetition(int ligue_id, byte quart_temps_duree, byte duree_prolongation, byte nb_quart_temps, byte duree_possession, byte faute_max, int usa_max, int etranger_max, DateTime debut_championnat)
        {
            this.debut_championnat = debut_championnat;
            this._dureeProlongation = duree_prolongation;
            this._matchsAmicauxPresaison = true;
            this._etrangerMax = etranger_max;
            this._usaMax = usa_max;
            this._fauteMax = faute_max;
            this._quartTempsDuree = quart_temps_duree;
            this._nbQuartTemps = nb_quart_temps;
            this._dureePossession = duree_possession;
            this._idCompetition = ligue_id;
            _equipesEspoirs = true;

            _listePhases = new List<Phases.PhaseCompetition>();
            _listeAnciennesPhases = new List<Phases.PhaseCompetition>();

            _listeRelegationsPromotions = new List<Regles.CompetitionRelegationPromotion>();
            _listePeriodesRecrutementTheoriques = new List<Regles.PeriodeRecrutementTheorique>();
            _listePeriodesRecrutementExacte = new List<Regles.PeriodeRecrutement>();

            _nombreAnneesMaxCursus = 0;
            _hasCursus = false;
            _ageMinEspoirs = 17;
            _ageMaxEspoirs = 21;
            _cleLocaCursus = "";
            _informationsRecompenses = new Regles.CompetitionInformationsRecompenses(_idCompetition);
            _nombreSemainesMiniPigistesMedicaux = 255;
            _listeEquipesNonRelegables = new List<Regles.CompetitionEquipeNonRelegable>();
            _listeClassementsFinauxImposes = new List<Regles.ClassementFinalImpose>();
            this._dureeMaxMonteeDeBalle = 8;
            _nombreFautesCollectivesPour2Lancers = 5;
            _nombreFautesCollectivesPour1Lancer = 5;
            _nombreJoueursAutorises = 12;
            _nombreArbitres = 3;
        }

        /// <summary>
        /// Finds a current phase by its Ordre value and returns null when none matches. The value
        /// 255 is special-cased to select a phase by list position instead of by Ordre.
        /// </summary>
        public Phases.PhaseCompetition RechercherPhaseDepuisIndex(byte phase)
        {
            Phases.PhaseCompetition phase_ = null;
            // With 255 and a non-empty list, the last element of _listePhases is returned. The
            // loop below is then skipped because phase_ is already set. With 255 and an empty
            // list, the result is null.
            if (phase == 255 && _listePhases.Count > 0)
            {
                phase_ = _listePhases[_listePhases.Count - 1];
            }
            // The loop stops at the first match, so if two phases share an Ordre, the earlier one
            // in the list is returned.
            for (int i = 0; i < _listePhases.Count && phase_ == null; i++)
            {
                if (_listePhases[i].Ordre == phase)
                {
                    phase_ = _listePhases[i];
                }
            }
            return phase_;
        }

        /// <summary>
        /// Looks for the id in the current phases first and returns the first match. Only when
        /// nothing is found there, and the flag is true (its default), does it search the old
        /// phases. It returns null if neither list has the id.
        /// </summary>
        public Phases.PhaseCompetition RechercherPhaseDepuisId(int id_phase, bool chercher_aussi_dans_anciennes_phases = true)
        {
            Phases.PhaseCompetition phase_ = null;
            for (int i = 0; i < _listePhases.Count && phase_ == null; i++)
            {
                if (_listePhases[i].Id == id_phase)
                {
                    phase_ = _listePhases[i];
                }
            }
            if (phase_ == null & chercher_aussi_dans_anciennes_phases)
            {
                for (int i = 0; i < _listeAnciennesPhases.Count && phase_ == null; i++)
                {
                    if (_listeAnciennesPhases[i].Id == id_phase)
                    {
                        phase_ = _listeAnciennesPhases[i];
                    }
                }
            }
            return phase_;
        }

        /// <summary>
        /// Every team answers true unless it appears in the non-relegable list. In that case the
        /// answer comes from that entry's own check for the given type, which is passed through
        /// unchanged.
        /// </summary>
        public bool EstCeQueLEquipePeutMonterOuDescendre(int id_equipe, byte type)
        {
            bool resultat = true;
            // If the same team id appears more than once, only the first entry is consulted.
            Regles.CompetitionEquipeNonRelegable equipe_non_relegable = this._listeEquipesNonRelegables.Where(u => u.IdEquipe == id_equipe).FirstOrDefault();
            if (equipe_non_relegable != null)
            {
                resultat = equipe_non_relegable.EstCeQueLEquipePeutMonterOuDescendre(type);
            }
            return resultat;
        }

        /// <summary>
        /// Returns null for a team without a restriction entry. This is the same first-match search
        /// used by EstCeQueLEquipePeutMonterOuDescendre.
        /// </summary>
        public Regles.CompetitionEquipeNonRelegable RechercherEquipeQuiNePeutPasDescendreOuMonter(int id_equipe)
        {
            return this._listeEquipesNonRelegables.Where(u => u.IdEquipe == id_equipe).FirstOrDefault();
        }

        /// <summary>
        /// Each call builds a new list from the Type 1 entries, so adding to the result does not
        /// change ListeRelegationsPromotions.
        /// </summary>
        public List<Regles.CompetitionRelegationPromotion> RechercherPromotions()
        {
            return this.ListeRelegationsPromotions.Where(promotion => promotion.Type == 1).ToList();
        }

        /// <summary>
        /// Same as RechercherPromotions but keeps only the Type 0 entries; the result is also a
        /// fresh copy.
        /// </summary>
        public List<Regles.CompetitionRelegationPromotion> RechercherRelegations()
        {
            return this.ListeRelegationsPromotions.Where(relegation => relegation.Type == 0).ToList();
        }

        /// <summary>
        /// True when at least one promotion entry matches all of the following: the phase order,
        /// the group, the conference, and a position equal to what that entry computes from
        /// nombre_equipe with 0 as its second argument. Position is therefore not stored directly
        /// but derived per team count.
        /// </summary>
        public bool EstCeQueCettePositionEstPromue(byte phase, int nombre_equipe, short position, int groupe, int id_conference)
        {
            return this.RechercherPromotions().Count(u => u.OrdrePhase == phase && u.RechercherPosition(nombre_equipe, 0) == position && u.Groupe == groupe && u.IdConference == id_conference) > 0;
        }

        /// <summary>
        /// Mirror of EstCeQueCettePositionEstPromue over the relegation entries, with the same four
        /// matching conditions.
        /// </summary>
        public bool EstCeQueCettePositionEstReleguee(byte phase, int nombre_equipe, short position, int groupe, int id_conference)
        {
            return this.RechercherRelegations().Count(u => u.OrdrePhase == phase && u.RechercherPosition(nombre_equipe, 0) == position && u.Groupe == groupe && u.IdConference == id_conference) > 0;
        }

        /// <summary>
        /// Both bounds are inclusive: a date equal to DateDebutNegociations or to DateFin counts as
        /// inside. When periods overlap, the first one in list order wins; when none covers the
        /// date, the result is null.
        /// </summary>
        public Regles.PeriodeRecrutement RechercherPeriodeEnCours(DateTime date)
        {
            return _listePeriodesRecrutementExacte.Where(u => u.DateDebutNegociations <= date && u.DateFin >= date).FirstOrDefault();
        }

        /// <summary>
        /// Returns the element after the given period in list order, so the list must already be in
        /// chronological order for this to mean the next period in time.
        /// </summary>
        public Regles.PeriodeRecrutement RechercherLaPeriodeDeRecrutementSuivante(Regles.PeriodeRecrutement periode)
        {
            // Matching is by Id, not by reference. periode must not be null when the list has
            // entries, because the predicate reads periode.Id.
            int index = _listePeriodesRecrutementExacte.FindIndex(u => u.Id == periode.Id);

            // The result is null both when the period is not in the list (index -1) and when it is
            // the last element. For example, with three periods and index 2, index + 1 equals
            // Count.
            if (index > -1 && (index + 1) < _listePeriodesRecrutementExacte.Count)
            {
                return _listePeriodesRecrutementExacte[index + 1];
            }
            return null;
        }

        public int IdCompetition
        {
            get
            {
                return _idCompetition;
            }
            set
            {
                _idCompetition = value;
            }
        }

        public byte DureeProlongation
        {
            get
            {
                return _dureeProlongation;
            }
            set
            {
                _dureeProlongation = value;
            }
        }

        public bool EquipesEspoirs
        {
            get
            {
                return _equipesEspoirs;
            }
            set
            {
                _equipesEspoirs = value;
            }
        }

        public bool MatchsAmicauxPresaison
        {
            get
            {
                return _matchsAmicauxPresaison;
            }
            set
            {
                _matchsAmicauxPresaison = value;
            }
        }

        public List<Phases.PhaseCompetition> ListePhases
        {
            get
            {
                return _listePhases;
            }
            set
            {
                _listePhases = value;
            }
        }

        public List<Phases.PhaseCompetition> ListeAnciennesPhases
        {
            get
            {
                return _listeAnciennesPhases;
            }
            set
            {
                _listeAnciennesPhases = value;
            }
        }

        public double LigneTroisPoints
        {
            get
            {
                return _ligneTroisPoints;
            }
            set
            {
                _ligneTroisPoints = value;
            }
        }

        public byte TypeSalaryCap
        {
            get
            {
                return _typeSalaryCap;
            }
            set
            {
                _typeSalaryCap = value;
            }
        }

        public DateTime DateDebutChampionnat
        {
            get
            {
                return debut_championnat;
            }
            set
            {
                debut_championnat = value;
            }
        }

        public byte NbQuartTemps
        {
            get
            {
                return _nbQuartTemps;
            }
            set
            {
                _nbQuartTemps = value;
            }
        }

        public byte DureePossession
        {
            get
            {
                return _dureePossession;
            }
            set
            {
                _dureePossession = value;
            }
        }

        public byte Faute_max
        {
            get
            {
                return _fauteMax;
            }
            set
            {
                _fauteMax = value;
            }
        }

        public byte QuartTempsDuree
        {
            get
            {
                return _quartTempsDuree;
            }
            set
            {
                _quartTempsDuree = value;
            }
        }

        public int UsaMax
        {
            get
            {
                return _usaMax;
            }
            set
            {
                _usaMax = value;
            }
        }

        public int EtrangerMax
        {
            get
            {
                return _etrangerMax;
            }
            set
            {
                _etrangerMax = value;
            }
        }

        public List<Regles.CompetitionRelegationPromotion> ListeRelegationsPromotions
        {
            get
            {
                return _listeRelegationsPromotions;
            }
            set
            {
                _listeRelegationsPromotions = value;
            }
        }

        /// <summary>
        /// Counted on each access from the live list, so it reflects entries added through
        /// ListeRelegationsPromotions after construction.
        /// </summary>
        public int RelegueNb
        {
            get
            {
                return this.ListeRelegationsPromotions.Count(u => u.Type == 0);
            }
        }

        public Regles.CompetitionInformationsRecompenses InformationsRecompenses
        {
            get
            {
                return _informationsRecompenses;
            }
        }

        /// <summary>
        /// Can be null; only the database constructor assigns it, and only when a draft row exists.
        /// </summary>
        public Clubs.Draft.DraftInformations InformationsSurLaDraft
        {
            get
            {
                return _informationsSurLaDraft;
            }
        }

        /// <summary>
        /// This and the following read-only properties have no setter, so their values come only
        /// from the constructors.
        /// </summary>
        public bool AUnCursus
        {
            get
            {
                return _hasCursus;
            }
        }

        public byte NombreAnneesMaxCursus
        {
            get
            {
                return _nombreAnneesMaxCursus;
            }
        }

        public byte AgeMaxEspoirs
        {
            get
            {
                return _ageMaxEspoirs;
            }
        }

        public byte AgeMinEspoirs
        {
            get
            {
                return _ageMinEspoirs;
            }
        }

        /// <summary>
        /// _cleLocaCursus is never null after any constructor, which makes the Length check safe.
        /// An empty key, whether read from the database or set by the code constructors, yields the
        /// built-in default key.
        /// </summary>
        public string CleLocaCursus
        {
            get
            {
                if (_cleLocaCursus.Length > 0)
                {
                    return _cleLocaCursus;
                }
                else
                {
                    return "CURSUS_COMPETITION_1";
                }
            }
        }

        public byte NombrePointsVictoire
        {
            get
            {
                return _nombrePointsVictoire;
            }
        }

        public byte NombrePointsDefaite
        {
            get
            {
                return _nombrePointsDefaites;
            }
        }

        public byte NombreDeJoueursAutorises
        {
            get
            {
                return _nombreJoueursAutorises;
            }
        }

        public byte NombreArbitres
        {
            get
            {
                return _nombreArbitres;
            }
        }

        public byte DureeMinPigistesMedicauxEnSemaines
        {
            get
            {
                return _nombreSemainesMiniPigistesMedicaux;
            }
            set
            {
                _nombreSemainesMiniPigistesMedicaux = value;
            }
        }

        public byte DureeMaxMonteeDeBalleEnSecondes
        {
            get
            {
                return _dureeMaxMonteeDeBalle;
            }
            set
            {
                _dureeMaxMonteeDeBalle = value;
            }
        }

        public byte NombreFautesCollectivesPour2Lancers
        {
            get
            {
                return _nombreFautesCollectivesPour2Lancers;
            }
            set
            {
                _nombreFautesCollectivesPour2Lancers = value;
            }
        }

        public byte NombreFautesCollectivesPour1Lancer
        {
            get
            {
                return _nombreFautesCollectivesPour1Lancer;
            }
            set
            {
                _nombreFautesCollectivesPour1Lancer = value;
            }
        }

        /// <summary>
        /// Only the database constructor assigns this field; objects from the code constructors
        /// return 0.
        /// </summary>
        public int NationaliteJoueursNationaux
        {
            get
            {
                return _nationaliteJoueursNationaux;
            }
        }

        /// <summary>
        /// When loaded from the database, this list is ordered by final position ascending; a list
        /// assigned through the setter keeps whatever order the caller gives it.
        /// </summary>
        public List<Regles.ClassementFinalImpose> ListeClassementsFinauxImposes
        {
            get
            {
                return _listeClassementsFinauxImposes;
            }
            set
            {
                _listeClassementsFinauxImposes = value;
            }
        }

        public List<Regles.PeriodeRecrutementTheorique> ListePeriodesRecrutementTheoriques
        {
            get
            {
                return _listePeriodesRecrutementTheoriques;
            }
            set
            {
                _listePeriodesRecrutementTheoriques = value;
            }
        }

        /// <summary>
        /// Exposes _listePeriodesRecrutementExacte. The period lookups above depend on the order in
        /// which callers fill this list.
        /// </summary>
        public List<Regles.PeriodeRecrutement> ListePeriodesRecrutement
        {
            get
            {
                return _listePeriodesRecrutementExacte;
            }
            set
            {
                _listePeriodesRecrutementExacte = value;
            }
        }
    }
}
