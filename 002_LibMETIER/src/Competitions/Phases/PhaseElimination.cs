namespace LibMETIER.Competitions.Phases
{
    using LibTRANSVERSE.Helper;
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Linq;

    /// <summary>
    /// Base for knockout phases. It adds the number of qualified teams, the number of matches in
    /// the final and the highest round.
    /// </summary>
    public abstract class PhaseElimination : PhaseCompetition
    {
        protected byte _nombreEquipesQualifiees;
        protected byte _nombreMatchsFinale;
        protected byte _tourMax;

        public PhaseElimination(int id, int id_competition, byte ordre, byte provenance_equipes, byte ecart_matchs, int date_debut, byte type_date_debut, byte type_repartition, byte type, byte nombre_matchs, byte nombre_equipe_total, byte type_classement, byte nombre_equipes_qualifiees, byte nombre_matchs_finale, byte tour_max)
            : base(id, id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut, type_repartition, type, nombre_matchs, nombre_equipe_total, type_classement)
        {
            _nombreEquipesQualifiees = nombre_equipes_qualifiees;
            _nombreMatchsFinale = nombre_matchs_finale;
            _tourMax = tour_max;
        }

        /// <summary>
        /// Reads three more columns after the base row load. A failure here is logged separately
        /// and leaves these fields at 0.
        /// </summary>
        public PhaseElimination(SQLiteDataReader r)
            : base(r)
        {
            try
            {
                // This reads the same column the base stores as qualified teams per group. Both
                // fields therefore hold one database value with two meanings.
                _nombreEquipesQualifiees = Convert.ToByte(r["nombre_equipes_qualifiees"]);
                _nombreMatchsFinale = Convert.ToByte(r["nombre_matchs_finale"]);
                _tourMax = Convert.ToByte(r["tour_max"]);
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public virtual String RechercherNomDuTourDePlayoff(byte tour)
        { return ""; }

        /// <summary>
        /// Chooses the weekday for a match. Match-day rows are filtered by group first, then by
        /// conference, else all rows are used, each set sorted by Ordre. Within the set, an exact
        /// match index wins over index 0, and an exact round wins over round 0. With no match-day
        /// rows, or nothing found, the current day is kept.
        /// </summary>
        public virtual DayOfWeek RechercherLeJourAuquelSeDisputeLeMatch(int index_match, int groupe, int id_conference, byte tour, DayOfWeek current_day)
        {
            DayOfWeek jour_du_match = current_day;
            if (_listeJoursDeMatch.Count > 0)
            {
                List<CompetitionJourDeMatch> list_jour_de_match = null;
                if (groupe > 0)
                {
                    // A positive group takes precedence over the conference, even if both are
                    // given.
                    list_jour_de_match = _listeJoursDeMatch.Where(u => u.Groupe == groupe).OrderBy(u => u.Ordre).ToList(); ;
                }
                else if (id_conference > 0)
                {
                    list_jour_de_match = _listeJoursDeMatch.Where(u => u.IdConference == id_conference).OrderBy(u => u.Ordre).ToList(); ;
                }
                else
                {
                    list_jour_de_match = _listeJoursDeMatch.OrderBy(u => u.Ordre).ToList();
                }
                if (list_jour_de_match != null)
                {
                    if (list_jour_de_match.Where(u => u.IndexMatch == index_match).Count() > 0)
                    {
                        list_jour_de_match = list_jour_de_match.Where(u => u.IndexMatch == index_match).ToList();
                    }
                    else
                    {
                        // Index 0 acts as the wildcard for any match without its own rows.
                        list_jour_de_match = list_jour_de_match.Where(u => u.IndexMatch == 0).ToList();
                    }
                    if (list_jour_de_match.Where(u => u.Tour == tour).Count() > 0)
                    {
                        // When several rows share the round, the one with the lowest Ordre is
                        // used.
                        return list_jour_de_match.Where(u => u.Tour == tour).FirstOrDefault().JourDeLaSemaine;
                    }
                    else if (list_jour_de_match.Where(u => u.Tour == 0).Count() > 0)
                    {
                        return list_jour_de_match.Where(u => u.Tour == 0).FirstOrDefault().JourDeLaSemaine;
                    }
                }
            }
            return jour_du_match;
        }

        #region Accesseurs

        public byte NombreEquipesQualifiees
        {
            get { return _nombreEquipesQualifiees; }
        }

        public byte NombreMatchsFinale
        {
            get { return _nombreMatchsFinale; }
        }

        public byte TourMax
        {
            get { return _tourMax; }
        }

        #endregion
    }
}
