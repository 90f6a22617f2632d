/*
 * Runs a league-table phase of a competition. It picks where the phase's teams come from and seeds
 * their standings. It builds a round-robin fixture list, writes each match to storage and, for
 * club competitions, mirrors it into an associated Espoir competition. It also builds the texts
 * shown for a team's position, the phase format and the qualification rules. The settings come
 * from inherited fields such as _ordre, _typeClassement and _nombreMatchs, and the season year
 * comes from Calculs.GetAnneeDebut. Several methods catch exceptions, log them through
 * Monitoring.Exception and return whatever value they had built so far.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibDAO.Calendriers;
using LibDAO.Competitions;
using LibLOCA;
using LibMEMOIRE.Calendriers;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.IHM;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using LibSVC.Outils;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    /// <summary>
    /// Adds storage, scheduling and display work to the PhaseClassement settings. Phase order 0 is
    /// a competition's first phase, and several members reach the neighbouring phase at _ordre - 1
    /// or _ordre + 1 through competition.Regles.RechercherPhaseDepuisIndex.
    /// </summary>
    public class PhaseClassementServices : PhaseClassement
    {
        /// <summary>
        /// Constructeur principal
        /// </summary>
        /// <param name="r"></param>
        public PhaseClassementServices(SQLiteDataReader r) : base(r)
        {
        }

        /// <summary>
        /// Constructeur personnalisé
        /// </summary>
        /// <param name="id"></param>
        /// <param name="id_competition"></param>
        /// <param name="ordre"></param>
        /// <param name="provenance_equipes"></param>
        /// <param name="ecart_matchs"></param>
        /// <param name="date_debut"></param>
        /// <param name="type_date_debut"></param>
        /// <param name="type_repartition"></param>
        /// <param name="type"></param>
        /// <param name="nombre_matchs"></param>
        /// <param name="nombre_equipe_total"></param>
        /// <param name="type_classement"></param>
        /// <param name="nombre_equipe_par_groupe"></param>
        /// <param name="nombre_groupes"></param>
        /// <param name="numero_depart_groupes"></param>
        /// <param name="nombre_equipes_qualifiees_par_groupe"></param>
        /// <param name="type_nommage_groupes"></param>
        public PhaseClassementServices(
            int id,
            int id_competition,
            byte ordre,
            byte provenance_equipes,
            byte ecart_matchs,
            int date_debut,
            byte type_date_debut,
            byte type_repartition,
            byte type,
            byte nombre_matchs,
            byte nombre_equipe_total,
            byte type_classement,
            byte nombre_equipe_par_groupe,
            byte nombre_groupes,
            byte numero_depart_groupes,
            byte nombre_equipes_qualifiees_par_groupe,
            byte type_nommage_groupes
            ) : base(
        id,
        id_competition,
        ordre,
        provenance_equipes,
        ecart_matchs,
        date_debut,
        type_date_debut,
        type_repartition,
        type,
        nombre_matchs,
        nombre_equipe_total,
        type_classement,
        nombre_equipe_par_groupe,
        nombre_groupes,
        numero_depart_groupes,
        nombre_equipes_qualifiees_par_groupe,
        type_nommage_groupes
            )
        { }

        /// <summary>
        /// Intialisation des classements avec les équipes engagées
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="_equipes"></param>
        protected void InitialiserLesClassements(Competition competition, List<int> _equipes, DateTime date_debut_phase)
        {
            // Only the Classique and Conference table types insert standings and bring teams back
            // from holiday here. Any other type, Groupe included, skips both steps but still gets
            // the qualification emails below.
            switch (this._typeClassement)
            {
                // Classique
                case (byte)LibMETIER.Competitions.Phases.TypeClassement.Classique:
                    // Each id is turned into a full team object before insertion, so the standings
                    // follow the order of the _equipes list.
                    Classements.Classements_SVC.InsererClassementsCompetitionClassique(competition, this, _equipes.Select(u => Equipes.Equipes_SVC.RechercherEquipeParId(u)).ToList());
                    // Calls the flat-list overload, so the return-from-holiday events are dated
                    // one month before date_debut_phase.
                    this.FaireRevenirLesEquipesClubsDeVacances(competition, _equipes, date_debut_phase);
                    break;

                case (byte)LibMETIER.Competitions.Phases.TypeClassement.Conference:
                    Classements.Classements_SVC.InsererClassementInitialConferences(competition, this, _equipes.Select(u => Equipes.Equipes_SVC.RechercherEquipeParId(u)).ToList());
                    this.FaireRevenirLesEquipesClubsDeVacances(competition, _equipes, date_debut_phase);
                    break;
            }

            // One qualification email is sent per team in _equipes, whatever the table type,
            // duplicates included.
            for (int i = 0; i < _equipes.Count; i++)
            {
                Phases.Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, _equipes[i]);
            }
        }

        /// <summary>
        /// Faire revenir les équipes de vacances
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="equipes_qualifiees"></param>
        protected void FaireRevenirLesEquipesClubsDeVacances(Competition competition, List<List<int>> equipes_qualifiees, DateTime dateDebut)
        {
            // Only club competitions track holidays; any other competition type leaves this a
            // no-op.
            if (competition is CompetitionClub)
            {
                // The outer list holds one list of team ids per group, and every group is handled
                // the same way as the flat overload further down.
                for (int index_poule = 0; index_poule < equipes_qualifiees.Count; index_poule++)
                {
                    for (int i = 0; i < equipes_qualifiees[index_poule].Count; i++)
                    {
                        // The event is dated one calendar month before the phase start. For
                        // example, a phase starting on the 15th of a month records the return on
                        // the 15th of the month before.
                        EquipesClubs_SVC.AjouterLEvenementRetourDeVacances(equipes_qualifiees[index_poule][i], dateDebut.AddMonths(-1));
                    }
                }
            }
        }

        /// <summary>
        /// Les équipes Eliminees doivent être envoyées en vacances
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="equipes_qualifiees"></param>
        private void EnvoyerEnVacancesLesEquipesEliminees(Competition competition, List<int> equipes_qualifiees)
        {
            // Order 0 has no previous phase to eliminate teams from, so the first phase never
            // sends anyone on holiday.
            if (_ordre > 0)
            {
                if (competition is CompetitionClub)
                {
                    // The previous phase is looked up by order, so this depends on phase orders
                    // being consecutive.
                    PhaseCompetition phaseCompetitionPrecedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                    if (phaseCompetitionPrecedente != null)
                    {
                        // Gets the teams eliminated between the previous phase and this one, with
                        // equipes_qualifiees passed to the query.
                        List<int> les_equipes_elimnees = LibDAO.Calendriers.Calendrier_DAO.RechercherLaListeDesEquipesElimineesDeCeTour(this._id, phaseCompetitionPrecedente.Id, competition.Id, equipes_qualifiees);

                        // Il faut vérifier que l'équipe est éliminée de toutes les compétitions avant de l'envoyer en vacances !

                        for (int i = 0; i < les_equipes_elimnees.Count; i++)
                        {
                            // A team stays active if it is still in another competition; only
                            // teams out of every other competition are sent on holiday.
                            if (LibDAO.Calendriers.Calendrier_DAO.EstCeQueLEquipeEstElimineeDesAutresCompetitions(competition.Id, les_equipes_elimnees[i]))
                            {
                                EquipesClubs_SVC.MettreUneEquipeEnVacances(les_equipes_elimnees[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Faire revenir les équipes de vacances
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="equipes_qualifiees"></param>
        protected void FaireRevenirLesEquipesClubsDeVacances(Competition competition, List<int> equipes_qualifiees, DateTime dateDebut)
        {
            // Same as the per-group overload but for one flat list of team ids; non-club
            // competitions are ignored.
            if (competition is CompetitionClub)
            {
                for (int i = 0; i < equipes_qualifiees.Count; i++)
                {
                    // Dated one month before dateDebut, as in the per-group overload.
                    EquipesClubs_SVC.AjouterLEvenementRetourDeVacances(equipes_qualifiees[i], dateDebut.AddMonths(-1));
                }
            }
        }

        /// <summary>
        /// Crée un calendrier en partant du principe qu'il n'y a pas de matchs
        /// </summary>
        /// <param name="First"></param>
        /// <param name="competition"></param>
        /// <param name="equipes"></param>
        /// <returns></returns>
        protected DateTime CreerCalendrierSansGroupes(DateTime First, Competition competition, List<int> equipes, bool matchs_en_semaines = true, int journee_mini = 0)
        {
            // new DateTime() is DateTime.MinValue, so the first persisted match always replaces
            // it. If no match is created, or an exception happens before one is, MinValue is
            // returned.
            DateTime date_dernier_match = new DateTime();
            // The equipes list passed in is changed in place: it is shuffled, a leading 0 is
            // inserted and, for an odd count, a trailing 0 is added. The caller's list therefore
            // no longer holds only the original team ids.
            try
            {
                // On mélange d'abord
                Listes_SVC.Shuffle(equipes);

                // On récupère l'id de la compétition associée (si elle existe)
                int idCompetitionEspoirAssociee = 0;
                // Both stay null unless this is a club competition with an associated Espoir
                // competition. The mirrored matches below need both to be set.
                Competition competition_espoir_associee = null;
                PhaseCompetition phase_competition_associee = null;
                if (competition is CompetitionClub)
                {
                    idCompetitionEspoirAssociee = CompetitionsClubs_SVC.RechercherIdCompetitionEspoirAssociee(competition.Id);
                    if (idCompetitionEspoirAssociee > 0)
                    {
                        competition_espoir_associee = Competitions_SVC.RechercherCompetitionParId(idCompetitionEspoirAssociee);
                        // The Espoir phase is taken at the same order as this phase, so the two
                        // competitions must line up phase by phase.
                        phase_competition_associee = competition_espoir_associee.Regles.RechercherPhaseDepuisIndex(this._ordre);
                    }
                }

                // Création du calendrier
                DateTime dateMatch;
                // Moves forward round by round: it is set to the day of each round and then
                // advanced by RechercherLaProchaineDate after the round.
                DateTime DateMatchPrec;
                int nbequipes = equipes.Count;
                // Round-robin sizes. With n teams there are n/2 matches per round and n - 1 rounds
                // per leg. For example, 8 teams give 4 matches and 7 rounds.
                int half_nbequipes = nbequipes / 2;
                short Annee = Calculs.GetAnneeDebut();
                int pairjoueECHN = nbequipes - 1;

                // Built from the team list before the 0 sentinels are added to it; the last
                // argument is true when _ecartMatchs is 0 or 1.
                DeterminerDateMatch determinerDateMatch = new DeterminerDateMatch(equipes, -3, 10, (_ecartMatchs <= 1));

                // An odd count gets one extra slot, a bye. For example, 5 teams become 6 slots, 3
                // pairings and 5 rounds, with one team idle each round.
                if (nbequipes % 2 != 0)
                {
                    half_nbequipes++;
                    pairjoueECHN++;
                    nbequipes++;
                }
                // Weekday rounds are capped only when matchs_en_semaines is set and there are more
                // than 12 slots. The cap is 1 for 14, 2 for 16, 3 for 18, 5 for 20 and 6 above 20.
                // Odd slot counts above 12, which cannot occur after rounding up, keep the default
                // of 5.
                int NombreMatchsMaxParSemaine = 0;
                // This counter is never reset inside the loops below, so the cap limits the whole
                // calendar, not each leg. For example, with 16 slots only rounds 6 and 12 of the
                // first leg take the Monday branch.
                int nombreMatchsAjoutesCetteSemaine = 0;
                if (matchs_en_semaines && nbequipes > 12)
                {
                    NombreMatchsMaxParSemaine = 5;
                    if (nbequipes == 14)
                        NombreMatchsMaxParSemaine = 1;
                    else if (nbequipes == 16)
                        NombreMatchsMaxParSemaine = 2;
                    else if (nbequipes == 18)
                        NombreMatchsMaxParSemaine = 3;
                    else if (nbequipes == 20)
                        NombreMatchsMaxParSemaine = 5;
                    else if (nbequipes > 20)
                        NombreMatchsMaxParSemaine = 6;
                }

                // j_num is the leg number and runs from 1 to _nombreMatchs. Each leg replays every
                // pairing once.
                int j_num = 1;
                dateMatch = First;
                // The start is moved to the first Monday on or after First. A Monday start date is
                // kept as it is.
                while (dateMatch.DayOfWeek != DayOfWeek.Monday)
                    dateMatch = dateMatch.AddDays(1);
                // The 0 at index 0 makes the list 1-based, so equipes[1] to equipes[nbequipes] are
                // the slots. For odd counts the trailing 0 becomes the bye slot. For example, 5
                // teams give [0,a,b,c,d,e,0].
                equipes.Insert(0, 0);
                if (nbequipes + 1 != equipes.Count)
                    equipes.Add(0);

                // Guards against an empty team list, which would give no pairings. A single team
                // gives one pairing against the bye and produces no match.
                if (half_nbequipes > 0)
                {
                    // The time of day is set to 01:00 on the starting Monday; the date moves
                    // forward from there.
                    DateMatchPrec = new DateTime(dateMatch.Year, dateMatch.Month, dateMatch.Day, 1, 0, 0);
                    while (j_num <= this._nombreMatchs)
                    {
                        // Slot 1 stays fixed while every other slot rotates around it (circle
                        // method).
                        int idClubEnCours = equipes[1];
                        for (int eq_num = 1; eq_num <= pairjoueECHN; eq_num++)
                        {
                            // The matchday number runs on across legs. For example, with 4 teams
                            // (3 rounds), round 1 of leg 2 is matchday journee_mini + 4.
                            int journeeEnCours = journee_mini + eq_num + (j_num - 1) * pairjoueECHN;
                            // Every sixth round, up to the weekly cap, the round is moved to the
                            // next Monday instead of the day chosen by
                            // RechercherLeJourAuquelSeDisputeLeMatch.
                            if (eq_num % 6 == 0 && nombreMatchsAjoutesCetteSemaine < NombreMatchsMaxParSemaine)
                            {
                                // On cherche le lundi
                                while (DateMatchPrec.DayOfWeek != DayOfWeek.Monday)
                                    DateMatchPrec = DateMatchPrec.AddDays(1);
                                nombreMatchsAjoutesCetteSemaine++;
                            }
                            else
                            {
                                // The day of the week comes from the matchday number and the
                                // current day. The date then moves forward until it reaches that
                                // day, staying put if it is already there.
                                DayOfWeek jour_du_match = RechercherLeJourAuquelSeDisputeLeMatch(0, 0, 0, journeeEnCours, DateMatchPrec.DayOfWeek);
                                while (DateMatchPrec.DayOfWeek != jour_du_match)
                                    DateMatchPrec = DateMatchPrec.AddDays(1);
                            }
                            // Index 0 is unused. Entries 1 to half_nbequipes hold the rotated
                            // slots that act as the first member of each pairing this round.
                            int[] tmp_tab_equipe_num = new int[half_nbequipes + 1];
                            tmp_tab_equipe_num[0] = 0;
                            int ie = 1;
                            int idEquipe = 0;
                            for (; ie <= half_nbequipes; ie++)
                            {
                                // The rotation wraps inside 2 to nbequipes and never reaches the
                                // fixed slot 1. For example, with 4 slots in round 3, ie=1 gives
                                // slot 4 and ie=2 gives 5 - 3 = slot 2.
                                int eq_num2 = ie + eq_num;
                                if (eq_num2 > nbequipes)
                                    eq_num2 -= (nbequipes - 1);
                                tmp_tab_equipe_num[ie] = equipes[eq_num2];
                                // After the loop this holds the slot index of the last rotated
                                // entry. The opponents below count on from it.
                                idEquipe = eq_num2;
                            }
                            // Pairings are built from the last one down to the first. ie9 == 1 is
                            // always the pairing that includes the fixed slot 1.
                            int ie9 = half_nbequipes;
                            int ie_inv = 1;
                            while (ie9 >= 1)
                            {
                                ie_inv = half_nbequipes - ie9 + 1;
                                int eq_visiteur = 0;
                                if (ie9 == 1)
                                {
                                    // In pairing 1 the fixed team meets tmp_tab_equipe_num[1]. For
                                    // example, with 4 slots in round 1 that is slot 1 against slot
                                    // 2.
                                    eq_visiteur = equipes[1];
                                }
                                else
                                {
                                    // The opponent slot is counted on from idEquipe by ie_inv,
                                    // with the same wrap. For example, with 4 slots in round 1,
                                    // idEquipe = 3 and pairing 2 takes slot 4, giving slot 3
                                    // against slot 4.
                                    int auteur_de_la_requete = 0;
                                    if (idEquipe + ie_inv > nbequipes)
                                        auteur_de_la_requete = idEquipe + ie_inv - (nbequipes - 1);
                                    else
                                        auteur_de_la_requete = idEquipe + ie_inv;
                                    eq_visiteur = equipes[auteur_de_la_requete];
                                }
                                int eq_dom_temp = tmp_tab_equipe_num[ie9];
                                int eq_dom = 0;
                                int eq_ext = 0;
                                // Example with 4 slots, leg 1, round 1: (1 + 1 - 1) is odd, so the
                                // fixed slot 1 plays at home against slot 2.
                                if (ie9 == 1)
                                {
                                    // The fixed team alternates between home and away with the
                                    // round parity, because it would otherwise always be on the
                                    // same side; the parity flips with each leg, as for the other
                                    // pairings, so it meets each team once at home and once away.
                                    if ((eq_num + j_num - 1) % 2 == 0)
                                    {
                                        eq_dom = eq_dom_temp;
                                        eq_ext = eq_visiteur;
                                    }
                                    else
                                    {
                                        eq_dom = eq_visiteur;
                                        eq_ext = eq_dom_temp;
                                    }
                                }
                                else if ((ie9 + j_num - 1) % 2 == 0)
                                {
                                    eq_dom = eq_dom_temp;
                                    eq_ext = eq_visiteur;
                                }
                                else
                                {
                                    eq_dom = eq_visiteur;
                                    eq_ext = eq_dom_temp;
                                }

                                // A 0 on either side is the bye (or the list sentinel), so the
                                // idle team gets no match this round.
                                if (eq_ext > 0 && eq_dom > 0)
                                {
                                    // The home team's IdSalle becomes the venue, so eq_dom must be
                                    // a club team id that EquipesClubs_SVC can resolve.
                                    EquipeClub equipe_domicile = EquipesClubs_SVC.RechercherEquipeParId(eq_dom);
                                    CalendrierMatch calendrier = new CalendrierMatch(competition.Id, eq_dom, eq_ext, equipe_domicile.IdSalle, DateMatchPrec, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, journeeEnCours, 0, this._id, (byte)TypeOrigineRencontre.RencontreOrganisationPoule);
                                    // DeterminerDateDuMatch may set a different date on the match,
                                    // so the latest date is taken from calendrier.DateDuMatch and
                                    // not from DateMatchPrec.
                                    determinerDateMatch.DeterminerDateDuMatch(calendrier);

                                    // On récupère la dernière date de match
                                    if (date_dernier_match.CompareTo(calendrier.DateDuMatch) < 0)
                                        date_dernier_match = calendrier.DateDuMatch;

                                    // Each match is written to storage at once, so an exception
                                    // later leaves the matches already written in place.
                                    Calendrier_DAO.PersisterUnMatch(calendrier);
                                    // The mirrored Espoir match uses the associated teams of both
                                    // clubs, the adjusted date and the same matchday. It is filed
                                    // under the Espoir competition's phase.
                                    if (idCompetitionEspoirAssociee > 0 && phase_competition_associee != null)
                                    {
                                        // Si on doit ajouter aussi un match de la compétition Espoir
                                        EquipeClub equipe_club_espoir_dom = EquipesClubs_SVC.RechercherEquipeEspoirAssociee(eq_dom);
                                        EquipeClub equipe_club_espoir_ext = EquipesClubs_SVC.RechercherEquipeEspoirAssociee(eq_ext);

                                        Calendrier_DAO.PersisterUnMatch(new CalendrierMatch(idCompetitionEspoirAssociee, equipe_club_espoir_dom.IdEquipe, equipe_club_espoir_ext.IdEquipe, equipe_club_espoir_dom.IdSalle, calendrier.DateDuMatch, competition.ChampionnatPays, 0, 0, competition_espoir_associee.TypeCompetition, journeeEnCours, 0, phase_competition_associee.Id, (byte)TypeOrigineRencontre.RencontreOrganisationPoule));
                                    }
                                }
                                // Moves to the next pairing toward pairing 1 (the fixed slot).
                                ie9--;
                            }
                            // After all pairings of a round are written, the date moves to the
                            // next round's date, computed from the matchday, the season year and
                            // the last two arguments.
                            DateMatchPrec = RechercherLaProchaineDate(DateMatchPrec, journeeEnCours, Annee, 0, 1);
                        }

                        // Only in the final leg are three days added to the returned latest match
                        // date.
                        if (j_num == this._nombreMatchs)
                        {
                            date_dernier_match = date_dernier_match.AddDays(3);
                        }
                        j_num++;
                    }
                }
            }
            catch (Exception E)
            {
                // Any failure is logged and the method returns the latest date reached so far.
                Monitoring.Exception(E, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierSansGroupes"));
            }
            return date_dernier_match;
        }

        /// <summary>
        /// Recherche le nombre de journées total
        /// </summary>
        /// <returns></returns>
        public override int RechercherLeNombreDeJourneesTotalesDansLaPhase()
        {
            // This gives the same count as the calendar builder: an odd group plays one round per
            // team, counting its bye, and an even group plays n - 1 rounds, times the number of
            // legs. For example, 5 or 6 teams over 2 legs both give 10 matchdays.
            if (this.NombreEquipesParGroupe % 2 != 0)
                return this.NombreMatchs * this.NombreEquipesParGroupe;
            else
                return this.NombreMatchs * (this.NombreEquipesParGroupe - 1);
        }


        /// <summary>
        /// Recherche les équipes qualifiées au début pour la phase
        /// </summary>
        /// <returns></returns>
        public override List<int> RechercherLesEquipesQualifieesAuDebut(Competition competition, List<int> _listeEquipesDejaQualifiees, short annee)
        {
            // Stays empty for any other provenance value or when the lookup throws before
            // assigning.
            List<int> les_equipes_qualifiees = new List<int>();
            try
            {
                switch (this._provenanceEquipes)
                {
                    case (byte)TypeProvenanceEquipes.Championnat:
                        // Si premiere phase
                        les_equipes_qualifiees = Phases_SVC.RechercherLesEquipesQualifieesDebutDepuisLeChampionnat(this, competition);
                        break;
                    // The first id already qualified, or 0 for an empty list, is passed as its own
                    // argument, along with the full list and the phase's ListeEquipesQualifiees.
                    case (byte)TypeProvenanceEquipes.AutreCompetition:
                        // Recherche de l'id dans l'autre compétition
                        les_equipes_qualifiees = Phases_SVC.RechercherLesEquipesQualifieesDepuisUneAutreCompetition(competition, this, _listeEquipesDejaQualifiees.Count > 0 ? _listeEquipesDejaQualifiees[0] : 0, _listeEquipesDejaQualifiees, annee, base.ListeEquipesQualifiees);
                        break;
                    // Same lookup as AutreCompetition, but always with 0 in place of a first
                    // qualified team.
                    case (byte)TypeProvenanceEquipes.Invitation:
                        les_equipes_qualifiees = Phases_SVC.RechercherLesEquipesQualifieesDepuisUneAutreCompetition(competition, this, 0, _listeEquipesDejaQualifiees, annee, base.ListeEquipesQualifiees);
                        break;
                }
            }
            catch (Exception ec)
            {
                Monitoring.Exception(ec, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesAuDebut"));
            }
            return les_equipes_qualifiees;
        }

        /// <summary>
        /// Recherche la date de début de la phase
        /// </summary>
        /// <param name="competition"></param>
        /// <returns></returns>
        protected override DateTime RechercherDateDebutPhase(Competition competition)
        {
            // Defaults to the current game date. A TypeDateDebut other than Saison or Elapsed
            // leaves that default, which the clamp below then moves one day on.
            DateTime date_debut = Partie_Memoire.DateActuelle;
            if ((int)_ordre == 0)
            {
                // A day in January to July falls in the year after the season's start year; August
                // to December stays in the start year. For example, a March start falls in the
                // following calendar year.
                if (competition.Regles.DateDebutChampionnat.Month <= 7)
                    date_debut = new DateTime(Calculs.GetAnneeDebut() + 1, competition.Regles.DateDebutChampionnat.Month, competition.Regles.DateDebutChampionnat.Day);
				else
                    date_debut = new DateTime(Calculs.GetAnneeDebut(), competition.Regles.DateDebutChampionnat.Month, competition.Regles.DateDebutChampionnat.Day);
            }
            else
            {
                switch (this.TypeDateDebut)
                {
                    case (byte)LibMETIER.Competitions.Phases.TypeDateDebut.Saison:
                        // For Saison, DateDebut holds seconds and only its month and day are kept;
                        // the year follows the same July split.
                        DateTime date_debut_from_seconde = DateMetier.RechercherDateDepuisSecondes(this.DateDebut);
                        if (date_debut_from_seconde.Month <= 7)
                            date_debut = new DateTime(Calculs.GetAnneeDebut() + 1, date_debut_from_seconde.Month, date_debut_from_seconde.Day);
						else
                            date_debut = new DateTime(Calculs.GetAnneeDebut(), date_debut_from_seconde.Month, date_debut_from_seconde.Day);
                        break;

                    case (byte)LibMETIER.Competitions.Phases.TypeDateDebut.Elapsed:
						// For Elapsed, DateDebut is a number of days added to the current game
						// date.
						date_debut = Partie_Memoire.DateActuelle.AddDays(this.DateDebut);
                        break;
                }
            }
            // A phase never starts earlier than the day after the current game date, whatever the
            // settings say.
            if (date_debut < Partie_Memoire.DateActuelle.AddDays(1))
                date_debut = Partie_Memoire.DateActuelle.AddDays(1);

            return date_debut;
        }

        /// <summary>
		/// Retourne la situation à afficher dans la case du classement
		/// </summary>
		/// <returns></returns>
		public override TupleSituationTeamInCompetition RetournerLaSituationDeLEquipe(Equipe equipe, short annee, bool equipe_eliminee = false, bool afficher_nom_phase = true)
        {
            // Loaded first because it is both needed to step back to the previous phase and
            // returned with the text.
            Competition competition = Competitions_SVC.RechercherCompetitionParId(this._idCompetition);
            string descriptif = string.Empty;

            // De base si La phase de championnat = classique
            // la position n'est pas affichée
            try
            {
                string nom_phase = this.NomPhase;
                bool equipe_trouve = false;

                // Each table type reads its own standings record for this team, phase and year. A
                // missing record leaves equipe_trouve false.
                switch (this._typeClassement)
                {
                    case (byte)LibMETIER.Competitions.Phases.TypeClassement.Classique:
                        Classement classement_equipe = Classements_SVC.RechercherClassementClassique(this._idCompetition, equipe.IdEquipe, this._id, annee);
                        if (classement_equipe != null)
                        {
                            equipe_trouve = true;
                            // An eliminated team's text is wrapped as the eliminated label, then
                            // the usual text in parentheses.
                            descriptif += equipe_eliminee ? LibLOCA.Localisation.GetStringFromResources("COMPETITION_ELIMINEE") + " (" : "";
                            descriptif += (afficher_nom_phase ? nom_phase + ", " : "") + LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_CLASSEMENT") + " ";
                            // Position over the number of standings rows in the phase, for example
                            // "3 / 20".
                            descriptif += classement_equipe.Position + " / " + Classements_SVC.RechercherLesClassementsClassiques(this._idCompetition, annee, this._id).Count;
                            descriptif += equipe_eliminee ? ")" : "";
                        }
                        break;

                    case (byte)LibMETIER.Competitions.Phases.TypeClassement.Conference:
                        ClassementConference classement_equipe_conf = Classements_SVC.RechercherClassementConference(this._idCompetition, equipe.IdEquipe, this._id, annee);
                        if (classement_equipe_conf != null)
						{
                            equipe_trouve = true;
                            descriptif += equipe_eliminee ? LibLOCA.Localisation.GetStringFromResources("COMPETITION_ELIMINEE") + " (" : "";
                            ConferenceChampionnat conference = CompetitionsClubs_SVC.RechercherConferenceParId(classement_equipe_conf.Conference);
                            descriptif += (afficher_nom_phase ? nom_phase + ", " : "") + LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_CLASSEMENT") + " " +
                                conference.Nom + " " +
                                classement_equipe_conf.PositionConference + " / " + Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(this._idCompetition, annee, classement_equipe_conf.Conference, this._id).Count;
                            descriptif += equipe_eliminee ? ")" : "";
                        }
                        break;

                    case (byte)LibMETIER.Competitions.Phases.TypeClassement.Groupe:
                        ClassementPoule classement_equipe_groupe = Classements_SVC.RechercherClassementPoule(this._idCompetition, equipe.IdEquipe, this._id, annee);
                        if (classement_equipe_groupe != null)
						{
                            equipe_trouve = true;
                            descriptif += equipe_eliminee ? LibLOCA.Localisation.GetStringFromResources("COMPETITION_ELIMINEE") + " (" : "";
                            descriptif += (afficher_nom_phase ? nom_phase + ", " : "") + LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_CLASSEMENT") + " " +
                            classement_equipe_groupe.Position + " / " + Classements_SVC.RechercherLesClassementsPoules(this._idCompetition, annee, classement_equipe_groupe.Groupe, this._id).Count + " ";

                            // ON récupère le nom de la poule
                            descriptif += Phases.Phases_SVC.RechercherLeNomDuGroupe(classement_equipe_groupe.Groupe, this) + " ";
                            descriptif += equipe_eliminee ? ")" : "";
                        }
                        break;

                    // Other table types show just the phase name and count the team as found, so
                    // they never fall back to an earlier phase.
                    default:
                        descriptif += nom_phase;
                        equipe_trouve = true;
                        break;
                }

                // Si pas trouvé on passe à la phase d'avant
                if (!equipe_trouve && this._ordre > 0)
                {
                    // Without a standing here, the text for the previous phase is returned. The
                    // team is marked eliminated when it is not in this phase's starting list, and
                    // this can chain back to phase 0.
                    PhaseCompetition phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(this._ordre - 1));
                    if (phase_precedente != null)
                        return phase_precedente.RetournerLaSituationDeLEquipe(equipe, annee, !EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition), afficher_nom_phase);
                }
            }
            catch (Exception E)
            {
                Monitoring.Exception(E, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLaSituationDeLEquipe"));
            }

            // On exception or when nothing matched, the text built so far is returned, which may
            // be empty.
            return new TupleSituationTeamInCompetition(competition, descriptif);
        }

        /// <summary>
        /// Recherche le classement total de la phase
        /// </summary>
        /// <param name="id_conference"></param>
        /// <param name="groupe"></param>
        /// <returns></returns>
        public override List<Classement> RechercherLeClassementDeLaPhase(int id_conference, int groupe)
        {
            List<Classement> classement = new List<Classement>();
            // Always the current season; a past season cannot be asked for here.
            short annee = Calculs.GetAnneeDebut();

            // id_conference is used only for Conference and groupe only for Groupe. Any other
            // table type returns an empty list.
            switch (this.TypeClassement)
            {
                case (byte)LibMETIER.Competitions.Phases.TypeClassement.Classique:
                    classement = Classements_SVC.RechercherLesClassementsClassiques(this.IdCompetition, annee, this.Id).Cast<Classement>().ToList();
                    break;

                case (byte)LibMETIER.Competitions.Phases.TypeClassement.Conference:
                    classement = Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(this.IdCompetition, annee, id_conference, this.Id).Cast<Classement>().ToList();
                    break;

                case (byte)LibMETIER.Competitions.Phases.TypeClassement.Groupe:
                    // The group number is cast to byte, so values above 255 wrap.
                    classement = Classements_SVC.RechercherLesClassementsPoules(this.IdCompetition, annee, (byte)groupe, this.Id).Cast<Classement>().ToList();
                    break;
            }

            return classement;
        }

        /// <summary>
        /// Recherche si l'équipe est en lice pour la phase
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="competition"></param>
        /// <returns></returns>
        public override bool EstCeQueLEquipeEstEnLicePourCettePhase(Equipe equipe, Competition competition)
        {
            bool estCeQueLequipeEstEnLice = false;
            try
            {
                // Recomputes the phase's starting teams with no teams already qualified and the
                // current season. It therefore repeats the lookup in
                // RechercherLesEquipesQualifieesAuDebut each time it is called.
                estCeQueLequipeEstEnLice = this.RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), Calculs.GetAnneeDebut()).Contains(equipe.IdEquipe);
            }
            catch (Exception E)
            {
                // On exception the team is reported as not in contention.
                Monitoring.Exception(E, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLEquipeEstEnLicePourCettePhase"));
            }
            return estCeQueLequipeEstEnLice;
        }

        /// <summary>
        /// Description des organisateurs de la phase
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="annee"></param>
        /// <returns></returns>
        public override string DescriptionOrganisateurs(Competition competition, short annee)
        {
            string descriptif = string.Empty;
            // The text comes entirely from Phases_SVC for the given competition and year.
            return Phases_SVC.DescriptionDesOrganisateurs(competition, annee);
        }

        /// <summary>
        /// Nom de la poule
        /// </summary>
        public override string NomPhase
        {
            get
            {
                // Returns the localized phase name from the resource key, with no override from
                // the competition name.
                return this.NomPhaseForce;
            }
        }

        /// <summary>
        /// Description de la poule
        /// </summary>
        public override string DescriptionPhase
        {
            get
            {
                return this.DescriptionPhaseForce;
            }
        }

        /// <summary>
        /// Nom de la phase non surchargée par le nom de la compétition
        /// </summary>
        protected string NomPhaseForce
        {
            get
            {
                // An empty resource key gives an empty name rather than a resource lookup.
                return this.nom_phase.Length == 0 ? "" : Localisation.GetStringFromResources(this.nom_phase);
            }
        }

        /// <summary>
        /// Description de la phase non surchargée par le nom de la compétition
        /// </summary>
        protected string DescriptionPhaseForce
        {
            get
            {
                // Same rule as NomPhaseForce: an empty key gives an empty description.
                return this.description_phase.Length == 0 ? "" : Localisation.GetStringFromResources(this.description_phase);
            }
        }

        /// <summary>
        /// Descriptif au format du premier tour
        /// </summary>
        public override string DescriptionFormat
        {
            get
            {
                // More than one group selects the group wording; otherwise the single-table
                // wording is used.
                if (this._nombreGroupes > 1)
                {
                    if (this._nombreMatchs > 1)
                        return Localisation.GetStringFromResources("PHASE_POULES_FORMAT_PLURIEL").Replace("#nb", this._nombreMatchs.ToString());
                    else
                        return Localisation.GetStringFromResources("PHASE_POULES_FORMAT_SINGULIER");
                }
                else
                {
                    if (this._nombreMatchs > 1)
                        return Localisation.GetStringFromResources("PHASE_CLASSIQUE_FORMAT_PLURIEL").Replace("#nb", this._nombreMatchs.ToString());
                    else
                        return Localisation.GetStringFromResources("PHASE_CLASSIQUE_FORMAT_SINGULIER");
                }
            }
        }

        /// <summary>
        /// Description de fin de qualification
        /// </summary>
        public override string DescriptionQualificationFin
        {
            get
            {
                string descriptif = "";
                // The order of the competition's last phase; no promotion sentence is written for
                // that phase.
                byte ordre = Phases_SVC.RechercherLOrdreDeLaDernierePhaseDUneCompetition(this._idCompetition);
                bool est_en_premier = false;
                // On n'ajoute pas qu'ils montent si derniere phase
                if (this._nombreEquipesQualifieesParGroupe > 0 && this._ordre < ordre)
                {
                    // The sentence names the next phase, so it is written only if a phase exists
                    // at _ordre + 1.
                    PhaseCompetition phase_suivante = Competitions_SVC.RechercherCompetitionParId(this._idCompetition).Regles.RechercherPhaseDepuisIndex((byte)(this._ordre + 1));
                    if (phase_suivante != null)
                    {
                        est_en_premier = true;
                        // Exactly one qualified team selects the singular text; otherwise #nb gets
                        // the number of qualified teams per group.
                        if (this._nombreEquipesQualifieesParGroupe == 1)
                        {
                            descriptif = Localisation.GetStringFromResources("PHASE_EQUIPES_QUALIFIEES_SINGULIER").Replace("#p1", phase_suivante.NomPhase);
                        }
                        else
                        {
                            descriptif = Localisation.GetStringFromResources("PHASE_EQUIPES_QUALIFIEES_PLURIEL").Replace("#nb", this._nombreEquipesQualifieesParGroupe.ToString()).Replace("#p1", phase_suivante.NomPhase);
                        }

                    }
                }
                List<LinkSentence> liens = new List<LinkSentence>();
                string des = Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref liens);
                // The <BR> separator is added only when both the next-phase sentence and the
                // other-competition text are present.
                descriptif += ((est_en_premier) && des.Length > 0 ? "<BR>" : "") + des;
                // Links gathered into liens are stripped, so this property returns plain text.
                descriptif = Phases_SVC.EnleverLesLiens(descriptif, liens);
                return descriptif;
            }
        }

        /// <summary>
        /// Description de début de qualification
        /// </summary>
        public override string DescriptionQualificationDebut
        {
            get
            {
                string descriptif = string.Empty;
                        // A fresh liens list is filled by the lookup and then used to strip the
                        // links from the returned text.
                        List<LinkSentence> liens = new List<LinkSentence>();
                return Phases_SVC.EnleverLesLiens(
                    descriptif + Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesDebut(this, ref liens),
                    liens
                    );
            }
        }

        /// <summary>
        /// Description de début de qualification
        /// </summary>
        public override string DescriptionQualificationDebutDetaillee(ref List<LinkSentence> liens)
        {
            string descriptif = string.Empty;
            // Unlike DescriptionQualificationDebut, links are left in the text and added to the
            // caller's liens list.
            return descriptif + Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesDebut(this, ref liens);
        }

        /// <summary>
        /// Description de fin de qualification
        /// </summary>
        public override string DescriptionQualificationFinDetaillee(ref List<LinkSentence> liens)
        {
            string descriptif = string.Empty;
            byte ordre = Phases_SVC.RechercherLOrdreDeLaDernierePhaseDUneCompetition(this._idCompetition);
            bool est_en_premier = false;
            // On n'ajoute pas qu'ils montent si derniere phase
            if (this._nombreEquipesQualifieesParGroupe > 0 && this._ordre < ordre)
            {
                PhaseCompetition phase_suivante = Competitions_SVC.RechercherCompetitionParId(this._idCompetition).Regles.RechercherPhaseDepuisIndex((byte)(this._ordre + 1));
                if (phase_suivante != null)
                {
                    est_en_premier = true;
                    // Unlike DescriptionQualificationFin, the detailed version picks per-group
                    // wording when there is more than one group.
                    if (this._nombreGroupes > 1)
                    {
                        if (this._nombreEquipesQualifieesParGroupe == 1)
                        {
                            descriptif = Localisation.GetStringFromResources("PHASE_EQUIPES_QUALIFIEES_GROUPE_SINGULIER").Replace("#p1", phase_suivante.NomPhase);
                        }
                        else
                        {
                            descriptif = Localisation.GetStringFromResources("PHASE_EQUIPES_QUALIFIEES_GROUPE_PLURIEL").Replace("#nb", this._nombreEquipesQualifieesParGroupe.ToString()).Replace("#p1", phase_suivante.NomPhase);
                        }
                    }
                    else
                    {
                        if (this._nombreEquipesQualifieesParGroupe == 1)
                        {
                            descriptif = Localisation.GetStringFromResources("PHASE_EQUIPES_QUALIFIEES_SINGULIER").Replace("#p1", phase_suivante.NomPhase);
                        }
                        else
                        {
                            descriptif = Localisation.GetStringFromResources("PHASE_EQUIPES_QUALIFIEES_PLURIEL").Replace("#nb", this._nombreEquipesQualifieesParGroupe.ToString()).Replace("#p1", phase_suivante.NomPhase);
                        }
                    }
                }
            }
            // Links from the other-competition text are added to the caller's liens list and left
            // in the returned text.
            string des = Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref liens);
            descriptif += ((est_en_premier) && des.Length > 0 ? "<BR>" : "") + des;
            return descriptif;
        }

        /// <summary>
        /// Description des relégations et promotions
        /// </summary>
        public override string DescriptionRelegationsPromotionsDetaillee(ref List<LinkSentence> liens)
        {
            string descriptif = string.Empty;
            // Links are left in the text and collected into the caller's liens list.
            return descriptif + Phases_SVC.DescriptionGroupeeSansLienDesRelegationsPromotions(this, ref liens);
        }

        /// <summary>
        /// Description des relégations et promotions
        /// </summary>
        public override string DescriptionRelegationsPromotions
        {
            get
            {
                string descriptif = string.Empty;
                // Fresh list, filled by the lookup and then used to strip the links, so the
                // property returns plain text.
                List<LinkSentence> liens = new List<LinkSentence>();
                return Phases_SVC.EnleverLesLiens(
                    descriptif + Phases_SVC.DescriptionGroupeeSansLienDesRelegationsPromotions(this, ref liens),
                    liens
                    );
            }
        }
    }
}
