/*
 * Holds the settings of one competition phase, built either from explicit values or from one
 * SQLite row, together with child lists (breaks, match days, brackets, round names, qualified
 * teams, competitions to wait for, forbidden concurrent phases) that are filled afterwards through
 * the Ajouter methods. The scheduling helpers read those lists: RechercherLaProchaineDate pushes a
 * date past applicable breaks, and RechercherLeJourAuquelSeDisputeLeMatch picks a weekday from the
 * match-day rows. Both therefore give meaningful results only once the lists are populated.
 * Calendar creation, qualification, standings and description text are virtual members whose base
 * versions return empty or neutral values. A small competition/text pair is also defined here,
 * returned by the team-situation query.
 */
namespace LibMETIER.Competitions.Phases
{
    using LibMETIER.Classements;
    using LibMETIER.Competitions.Regles.Phases;
    using LibMETIER.Dates;
    using LibMETIER.Equipes;
    using LibMETIER.IHM;
    using LibTRANSVERSE.Helper;
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Linq;

    public abstract class PhaseCompetition
    {
        protected int _id;
        protected int _idCompetition;
        protected byte _ordre;
        protected byte _provenanceEquipes;
        protected int _ecartMatchs;
        protected int _dateDebut;
        protected byte _typeDateDebut;
        protected byte _typeRepartition;
        protected byte _type;
        protected byte _nombreMatchs;
        protected short _nombreEquipesTotal;
        protected byte _typeClassement;
        /// <summary>
        /// The three reward-cancellation flags start false in the value constructor and come from
        /// their columns in the reader constructor.
        /// </summary>
        protected bool _isRecompensesJourneesAnnulees;
        protected bool _isRecompensesSemainesAnnulees;
        protected bool _isRecompensesMoisAnnulees;
        protected byte _typeMVPPhase;
        protected byte _nombreEquipeParGroupe;
        protected byte _nombreGroupes;
        protected byte _numeroDepartGroupes;
        protected byte _nombreEquipesQualifieesParGroupe;
        protected byte _typeNommageGroupes;
        /// <summary>
        /// Match priority defaults to 1 in the value constructor; every group setting beside it
        /// stays at 0 there, because that constructor takes no group parameters.
        /// </summary>
        protected byte _prioriteDesMatchs;
        protected byte _typeGroupes;
        protected List<CompetitionAAttendre> _listeCompetitionsAAttendre;
        protected List<CompetitionCoupure> _listeCoupures;
        protected List<CompetitionJourDeMatch> _listeJoursDeMatch;
        protected List<CompetitionBracket> _listeBrackets;
        protected List<CompetitionNomTour> _listeNomTours;
        protected List<CompetitionEquipeQualifiee> _listeEquipesQualifiees;
        protected List<PhaseConcurrenteInterdite> _listePhasesConcurrentes;
        protected bool _isActive;
        /// <summary>
        /// First and last match dates use DateTime.MinValue and DateTime.MaxValue when no match is
        /// recorded, giving the widest possible bounds rather than a real date.
        /// </summary>
        protected DateTime _datePremierMatch;
        protected DateTime _dateDernierMatch;
        /// <summary>
        /// Name and description text read from the row; they are empty when the phase is built from
        /// values.
        /// </summary>
        protected String nom_phase;
        protected String description_phase;

        /// <summary>
        /// Builds a phase from explicit values; nombre_equipe_total arrives as a byte and is
        /// widened to short, so this path caps the team count at 255 while the reader path allows
        /// an Int16.
        /// </summary>
        public PhaseCompetition(int id, int id_competition, byte ordre,
            byte provenance_equipes, byte ecart_matchs, int date_debut,
            byte type_date_debut, byte type_repartition, byte type,
            byte nombre_matchs, byte nombre_equipe_total,
            byte type_classement)
        {
            _id = id;
            _idCompetition = id_competition;
            _ordre = ordre;
            _provenanceEquipes = provenance_equipes;
            _ecartMatchs = ecart_matchs;
            _dateDebut = date_debut;
            _typeDateDebut = type_date_debut;
            _typeRepartition = type_repartition;
            _type = type;
            _nombreMatchs = nombre_matchs;
            _nombreEquipesTotal = nombre_equipe_total;
            _typeClassement = type_classement;
            _listeCompetitionsAAttendre = new List<CompetitionAAttendre>();
            _listeCoupures = new List<CompetitionCoupure>();
            _listeJoursDeMatch = new List<CompetitionJourDeMatch>();
            _listeBrackets = new List<CompetitionBracket>();
            _listeNomTours = new List<CompetitionNomTour>();
            _listeEquipesQualifiees = new List<CompetitionEquipeQualifiee>();
            description_phase = String.Empty;
            nom_phase = String.Empty;
            _isRecompensesJourneesAnnulees = false;
            _isRecompensesSemainesAnnulees = false;
            _isRecompensesMoisAnnulees = false;
            _typeMVPPhase = 0;
            _prioriteDesMatchs = 1;
            _isActive = true;
            // Same "no match yet" sentinels that the reader constructor uses for a stored 0.
            _dateDernierMatch = DateTime.MaxValue;
            _datePremierMatch = DateTime.MinValue;
            _listePhasesConcurrentes = new List<PhaseConcurrenteInterdite>();
        }

        /// <summary>
        /// Column names must match exactly, and each value must convert to its target type, so a
        /// NULL or out-of-range value (for example 300 into a byte) throws during conversion.
        /// </summary>
        public PhaseCompetition(SQLiteDataReader r)
        {
            // Any failure is sent to Monitoring and swallowed; fields after the failing column
            // keep their defaults, and the lists are created only after the first scalar columns,
            // so an early failure leaves them null.
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _ordre = Convert.ToByte(r["ordre"]);
                _provenanceEquipes = Convert.ToByte(r["provenance_equipes"]);
                // ecart_matchs is read as a byte, so a stored value above 255 throws even though
                // the field is an int.
                _ecartMatchs = Convert.ToByte(r["ecart_matchs"]);
                _dateDebut = Convert.ToInt32(r["date_debut"]);
                _typeDateDebut = Convert.ToByte(r["type_date_debut"]);
                _typeRepartition = Convert.ToByte(r["type_repartition"]);
                _type = Convert.ToByte(r["type_phase"]);
                _nombreMatchs = Convert.ToByte(r["nombre_matchs"]);
                _typeClassement = Convert.ToByte(r["type_classement"]);
                _nombreEquipesTotal = Convert.ToInt16(r["nombre_equipe_total"]);
                _listeCompetitionsAAttendre = new List<CompetitionAAttendre>();
                _listeCoupures = new List<CompetitionCoupure>();
                _listeJoursDeMatch = new List<CompetitionJourDeMatch>();
                _listeBrackets = new List<CompetitionBracket>();
                _listeNomTours = new List<CompetitionNomTour>();
                _listeEquipesQualifiees = new List<CompetitionEquipeQualifiee>();
                _listePhasesConcurrentes = new List<PhaseConcurrenteInterdite>();
                // Convert.ToString turns a database NULL into an empty string rather than null.
                nom_phase = Convert.ToString(r["nom_phase"]);
                description_phase = Convert.ToString(r["description_phase"]);
                _isRecompensesJourneesAnnulees = Convert.ToBoolean(r["recompenses_journees_annulees"]);
                _isRecompensesSemainesAnnulees = Convert.ToBoolean(r["recompenses_semaines_annulees"]);
                _isRecompensesMoisAnnulees = Convert.ToBoolean(r["recompenses_mois_annulees"]);
                _typeMVPPhase = Convert.ToByte(r["type_mvp_phase"]);
                _typeGroupes = Convert.ToByte(r["type_groupe"]);
                _nombreEquipeParGroupe = Convert.ToByte(r["nombre_equipe_par_groupe"]);
                _numeroDepartGroupes = Convert.ToByte(r["numero_depart_groupes"]);
                _nombreGroupes = Convert.ToByte(r["nombre_groupes"]);
                _nombreEquipesQualifieesParGroupe = Convert.ToByte(r["nombre_equipes_qualifiees"]);
                _typeNommageGroupes = Convert.ToByte(r["type_nommage_groupes"]);
                _prioriteDesMatchs = Convert.ToByte(r["priorite_matchs"]);
                _isActive = Convert.ToBoolean(r["isActive"]);

                // Dates are stored as seconds and converted through DateMetier; 0 means no match,
                // mapping the last date to MaxValue and the first date to MinValue.
                int dateSecondes = Convert.ToInt32(r["date_dernier_match"]);
                if (dateSecondes == 0)
                {
                    _dateDernierMatch = DateTime.MaxValue;
                }
                else
                {
                    _dateDernierMatch = DateMetier.RechercherDateDepuisSecondes(dateSecondes);
                }

                int dateSecondesPremier = Convert.ToInt32(r["date_premier_match"]);
                if (dateSecondesPremier == 0)
                {
                    _datePremierMatch = DateTime.MinValue;
                }
                else
                {
                    _datePremierMatch = DateMetier.RechercherDateDepuisSecondes(dateSecondesPremier);
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #region Accesseurs

        public int IdCompetition
        {
            get { return _idCompetition; }
            set { _idCompetition = value; }
        }

        public byte EcartMatchs
        {
            // The field is an int but every assignment in this class comes from a byte, so casting
            // back to byte loses nothing for those values.
            get { return (byte)_ecartMatchs; }
            set { _ecartMatchs = value; }
        }

        public int DateDebut
        {
            get { return _dateDebut; }
            set { _dateDebut = value; }
        }

        public byte Ordre
        {
            get { return _ordre; }
        }

        public Int32 Id
        {
            get { return _id; }
        }

        public byte TypeClassement
        {
            get { return _typeClassement; }
        }

        public byte Type
        {
            get { return _type; }
        }

        public byte NombreMatchs
        {
            get { return _nombreMatchs; }
        }

        /// <summary>
        /// Base text getters return empty strings; a phase type supplies its own text by overriding
        /// them.
        /// </summary>
        public virtual String NomPhase
        {
            get { return ""; }
        }

        public virtual String DescriptionPhase
        {
            get { return ""; }
        }

        public virtual String DescriptionQualificationDebut
        {
            get { return ""; }
        }

        public virtual String DescriptionQualificationFin
        {
            get { return ""; }
        }

        public virtual String DescriptionFormat
        {
            get { return ""; }
        }

        public virtual String DescriptionRelegationsPromotions
        {
            get { return ""; }
        }

        public Int16 NombreEquipesTotal
        {
            get { return _nombreEquipesTotal; }
        }

        protected List<CompetitionNomTour> ListeNomTours
        {
            get { return _listeNomTours; }
            set { _listeNomTours = value; }
        }

        /// <summary>
        /// The list properties return the live lists, so a caller's Add or Remove changes the phase
        /// itself.
        /// </summary>
        public List<CompetitionBracket> ListeBrackets
        {
            get { return _listeBrackets; }
        }
        public List<CompetitionEquipeQualifiee> ListeEquipesQualifiees
        {
            get { return _listeEquipesQualifiees; }
            set { _listeEquipesQualifiees = value; }
        }

        public List<CompetitionAAttendre> ListeCompetitionsAAttendre
        {
            get { return _listeCompetitionsAAttendre; }
            set { _listeCompetitionsAAttendre = value; }
        }

        public List<PhaseConcurrenteInterdite> ListePhasesConcurrentes
        {
            get { return _listePhasesConcurrentes; }
        }

        public byte ProvenanceEquipes
        {
            get { return _provenanceEquipes; }
        }

        public byte TypeDateDebut
        {
            get { return _typeDateDebut; }
            set { _typeDateDebut = value; }
        }

        public byte TypeRepartition
        {
            get { return _typeRepartition; }
            set { _typeRepartition = value; }
        }

        public Boolean RecompensesDeLaJourneeAnnulees
        {
            get { return _isRecompensesJourneesAnnulees; }
        }

        public Boolean RecompensesDeLaSemaineAnnulees
        {
            get { return _isRecompensesSemainesAnnulees; }
        }

        public Boolean RecompensesDuMoisAnnulees
        {
            get { return _isRecompensesMoisAnnulees; }
        }

        public byte TypeMVPPhase
        {
            get { return _typeMVPPhase; }
        }

        /// <summary>
        /// True whenever an MVP type is set; the three cancellation flags play no part in this
        /// test.
        /// </summary>
        public bool AuMoinsUneRecompenseAGenerer
        {
            get { return _typeMVPPhase != 0; }
        }

        public byte TypeGroupe
        {
            get { return _typeGroupes; }
        }

        public byte NombreGroupes
        {
            get { return _nombreGroupes; }
            set { _nombreGroupes = value; }
        }

        public byte NombreEquipesParGroupe
        {
            get { return _nombreEquipeParGroupe; }
            set { _nombreEquipeParGroupe = value; }
        }

        public byte NombreEquipesQualifieesParGroupe
        {
            get { return _nombreEquipesQualifieesParGroupe; }
            set { _nombreEquipesQualifieesParGroupe = value; }
        }

        public byte TypeNommageGroupes
        {
            get { return _typeNommageGroupes; }
        }

        public byte NumeroDepartGroupes
        {
            get { return _numeroDepartGroupes; }
        }

        public byte PrioriteDesMatchs
        {
            get { return _prioriteDesMatchs; }
        }

        public bool IsActive
        {
            get { return _isActive; }
        }

        public DateTime DatePremierMatchHistoire
        {
            get { return _datePremierMatch; }
        }

        public DateTime DateDernierMatchHistoire
        {
            get { return _dateDernierMatch; }
        }

        #endregion

        #region Méthodes

        #region Coupures

        /// <summary>
        /// The Ajouter methods append without checking for duplicates, so adding the same item
        /// twice keeps both entries.
        /// </summary>
        public void AjouterEquipeQualifiee(CompetitionEquipeQualifiee competitionEquipeQualifiee)
        {
            _listeEquipesQualifiees.Add(competitionEquipeQualifiee);
        }

        public void AjouterCompetitionAAttendre(CompetitionAAttendre competitionAAttendre)
        {
            _listeCompetitionsAAttendre.Add(competitionAAttendre);
        }

        public void AjouterUneCoupure(CompetitionCoupure coupure)
        {
            _listeCoupures.Add(coupure);
        }

        public void AjouterPhaseConcurrente(PhaseConcurrenteInterdite concurrent)
        {
            _listePhasesConcurrentes.Add(concurrent);
        }

        #endregion Coupures

        #region Noms des Tours

        public void AjouterUnBracket(CompetitionBracket bracket)
        {
            _listeBrackets.Add(bracket);
        }

        public void AjouterNomTour(CompetitionNomTour competitionNomTour)
        {
            _listeNomTours.Add(competitionNomTour);
        }

        #endregion Noms des Tours

        #region Jours de match

        public void AjouterUnJourDeMatch(CompetitionJourDeMatch jour_de_match)
        {
            _listeJoursDeMatch.Add(jour_de_match);
        }

        public void VerifierlesJoursDeMatchs()
        {
            if (_listeJoursDeMatch.Count > 0)
            {
            }
        }

        #endregion Jours de match

        #endregion

        /// <summary>
        /// The base phase creates no calendar.
        /// </summary>
        public virtual void CreerCalendrierPhase(Competition competition) { }

        /// <summary>
        /// The base version ignores every argument and qualifies no team.
        /// </summary>
        public virtual List<int> RechercherLesEquipesQualifieesAuDebut(Competition competition, List<int> _listeEquipesDejaQualifiees, Int16 annee)
        { return new List<int>(); }

        /// <summary>
        /// Returns one empty inner list, so in the base version the outer list is never empty and
        /// index 0 always exists.
        /// </summary>
        public virtual List<List<int>> RechercherLesEquipesQualifieesALaFin(Competition competition)
        { return new List<List<int>>() { new List<int>() }; }

        /// <summary>
        /// Where keeps insertion order, so with several entries for one round the first one added
        /// wins; null when the round has no name.
        /// </summary>
        public CompetitionNomTour RechercherNomDuTour(byte tour)
        {
            return _listeNomTours.Where(u => u.Tour == tour).FirstOrDefault();
        }

        public virtual void TerminerPhase() { }

        /// <summary>
        /// Linear scan that keeps the first entry with this id and ignores later ones; returns null
        /// when none matches or the list is empty.
        /// </summary>
        public CompetitionAAttendre RechercherLaCompetitionAAttendreDepuisId(Int32 id_competition_a_attendre)
        {
            CompetitionAAttendre competitionEnAttentent = null;
            for (int i = 0; i < _listeCompetitionsAAttendre.Count; i++)
            {
                if (competitionEnAttentent == null)
                {
                    if (_listeCompetitionsAAttendre[i].Id == id_competition_a_attendre)
                    {
                        competitionEnAttentent = _listeCompetitionsAAttendre[i];
                    }
                }
            }

            return competitionEnAttentent;
        }

        /// <summary>
        /// The base situation carries a null competition and empty text.
        /// </summary>
        public virtual TupleSituationTeamInCompetition RetournerLaSituationDeLEquipe(Equipe equipe, Int16 annee, bool equipe_eliminee = false, bool afficher_nom_phase = true)
        {
            return new TupleSituationTeamInCompetition(null, "");
        }

        #region Recherches de propriétés

        /// <summary>
        /// Rechercher la prochaine date respectant les normes d'une phase
        /// </summary>
        /// <summary>
        /// Chooses the weekday for a match. Match-day rows are filtered by group first, then by
        /// conference, else all rows are used, each set sorted by Ordre. Within the set, an exact
        /// match index wins over index 0, and an exact round wins over round 0. With no match-day
        /// rows, or nothing found, the current day is kept.
        /// </summary>
        public virtual DayOfWeek RechercherLeJourAuquelSeDisputeLeMatch(int index_match, int groupe, int id_conference, int tour, DayOfWeek current_day)
        {
            // current_day is returned unchanged whenever no row decides the weekday.
            DayOfWeek jour_du_match = current_day;
            if (_listeJoursDeMatch.Count > 0)
            {
                List<CompetitionJourDeMatch> list_jour_de_match = null;
                // Group takes priority over conference. If groupe is positive but no row has that
                // group, the list is empty and current_day is returned: conference rows are not
                // tried as a fallback.
                if (groupe > 0)
                {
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
                    // Example: rows (IndexMatch 3, Tour 0, Monday) and (IndexMatch 0, Tour 5,
                    // Friday), index_match 3, tour 5: the index filter keeps only the first row,
                    // no row has Tour 5, and the Tour 0 row gives Monday. Index-0 rows are dropped
                    // once an exact index exists.
                    if (list_jour_de_match.Where(u => u.IndexMatch == index_match).Count() > 0)
                    {
                        list_jour_de_match = list_jour_de_match.Where(u => u.IndexMatch == index_match).ToList();
                    }
                    else
                    {
                        list_jour_de_match = list_jour_de_match.Where(u => u.IndexMatch == 0).ToList();
                    }
                    if (list_jour_de_match.Where(u => u.Tour == tour).Count() > 0)
                    {
                        // The list was sorted by Ordre beforehand, so among several rows for this
                        // round the lowest Ordre decides.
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

        /// <summary>
        /// Without an applicable break the result is competitionDate plus ecartmatch days; for
        /// example day 10 with ecartmatch 2 gives day 12.
        /// </summary>
        public DateTime RechercherLaProchaineDate(DateTime competitionDate, Int32 indexCalendrierMatch, Int16 annee, byte reportFrequence, int ecartmatch = 1)
        {
            DateTime date = competitionDate.AddDays(ecartmatch);

            // Keeps the breaks that apply to this date, calendar index, report frequency and year,
            // latest end date first.
            List<CompetitionCoupure> liste_coupures = _listeCoupures.Where(u => u.EstCeQuOnDoitAppliquerLaCoupure(competitionDate, indexCalendrierMatch, reportFrequence, annee)).OrderByDescending(u => u.RechercherDateDeFinCoupure(competitionDate, annee)).ToList();

            if (liste_coupures.Count > 0)
            {
                // With breaks ending on days 20 and 15, day 20 is taken. The break end replaces
                // the default date as is, with no ecartmatch added, even if it falls before the
                // default.
                date = liste_coupures[0].RechercherDateDeFinCoupure(competitionDate, annee);
            }

            return date;
        }

        protected virtual DateTime RechercherDateDebutPhase(Competition competition)
        {
            // The base start date is the current clock time, not anything derived from the
            // competition.
            return DateTime.Now;
        }

        public virtual void CreerCalendrierTourSuivant(Competition competition, byte tour_termine, Int32 id_conference) { }

        /// <summary>
        /// Retourne la liste d'ids correspondant au classement final de toute la phase
        /// </summary>
        /// <param name="classement"></param>
        /// <returns></returns>
        public virtual List<Int32> RetournerLeClassementFinalDeLaPhase(List<Int32> classement)
        {
            // The base version ignores the given ranking and returns an empty list.
            return new List<Int32>();
        }

        #region Classements

        public virtual List<Classement> RechercherLeClassementDeLaPhase(Int32 id_conference, int groupe)
        {
            // Base standings are empty for any conference and group.
            return new List<Classement>();
        }


        public virtual Int32 RechercherLeNombreDeJourneesTotalesDansLaPhase()
        {
            // The base phase counts zero match days.
            return 0;
        }

        #endregion

        #region IHM

        /// <summary>
        /// Modifie la liste pour l'allocation des liens, et renvoie la phrase pour les qualifications
        /// </summary>
        /// <param name="liens"></param>
        /// <returns></returns>
        public virtual String DescriptionQualificationDebutDetaillee(ref List<LinkSentence> liens)
        {
            // The base detailed texts return the plain description and leave liens unchanged.
            return DescriptionQualificationDebut;
        }

        public virtual String DescriptionQualificationFinDetaillee(ref List<LinkSentence> liens)
        {
            return DescriptionQualificationFin;
        }

        public virtual String DescriptionRelegationsPromotionsDetaillee(ref List<LinkSentence> liens)
        {
            return DescriptionRelegationsPromotions;
        }

        /// <summary>
        /// Renvoyer les noms du ou des organisateurs de la phase
        /// </summary>
        public virtual String DescriptionOrganisateurs(Competition competition, Int16 annee)
        {
            // No organiser names in the base phase.
            return String.Empty;
        }

        public virtual bool EstCeQueLEquipeEstEnLicePourCettePhase(Equipe equipe, Competition competition)
        {
            // In the base phase a team is never in contention and never eliminated.
            return false;
        }

        public virtual bool EstCeQueLEquipeEstElimineeDeLaPhase(Equipe equipe, Competition competition)
        {
            return false;
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Mutable pair of a competition and the situation text shown for a team; either part may be
    /// null or empty.
    /// </summary>
    public class TupleSituationTeamInCompetition
    {
        public TupleSituationTeamInCompetition(Competition competition, String situation)
        {
            Item1 = competition;
            Item2 = situation;
        }

        public Competition Item1 { get; set; }
        public String Item2 { get; set; }
    }
}
