/*
 * Turns the matches of a competition into individual player awards for a day, week, month, year or
 * phase, stores them and sends the matching messages. Each GenererRecompenses* method checks the
 * competition rules and the phase, and takes the matches of its period from the calendar (or from
 * its caller). It passes them to GererRecompensesJoueurs_SVC.CreerRecompenses. For every tuple
 * returned it calls PersistRecompenseIndivJoueur, which stores the award and adds a morale factor,
 * and EnvoyerEmailJoueur, which mails the user about their own players. It then sends one
 * league-information message through EnvoyerInfosLigue. The periodicity codes 0 to 4 passed along
 * by the day, week, month, year and phase paths decide the stored month and the message wording,
 * and the current date and the user's teams are read from Partie_Memoire.
 */
using LibCONSTANTES.Matchs;
using LibDAO.Recompenses;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Morals;
using LibMETIER.Joueurs.Morals.Positifs;
using LibMETIER.Recompenses;
using LibMETIER.Statistiques;
using LibSVC.Achievements;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Phases;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Partie;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Recompenses
{
  /// <summary>
  /// Stateless service: every member is static, and the only shared state is what Partie_Memoire
  /// and the other services hold.
  /// </summary>
  public class RecompensesJoueur_SVC
  {
    /// <summary>
    /// Short class name, matching the prefix used in the monitoring messages below.
    /// </summary>
    private const string nomClasse = "RecompensesJoueur";

    /// <summary>
    /// Stores one award tuple for a player and applies its morale effect. The period fields (year,
    /// month, day, periodicity) are derived here from the current game date, not supplied by the
    /// caller. Returns the stored award, or null after logging if any lookup or the DAO call
    /// throws. Callers treat null as "skip the email", so one failing award does not stop the rest
    /// of a batch.
    /// </summary>
    private static RecompenseIndividuelle PersistRecompenseIndivJoueur(TupleIndivAwardPlayer list, int id_competition, byte jour, byte periode, int id_phase)
    {
      try
      {
        // The current date is read once here for the default month; later steps read
        // Partie_Memoire.DateActuelle again.
        DateTime dateActuelle = Partie_Memoire.DateActuelle;
        int id_equipe;
        // Competition ids below 10000 take the player's club; other ids take the national team the
        // player chose (from 10000 on).
        if (id_competition < 10000)
          id_equipe = Joueurs_SVC.RechercherEquipeIdJoueur(list.Item1);
        else
          id_equipe = Joueurs_SVC.RechercherJoueurParId(list.Item1).EtatCivil.EquipeNationaleChoisie;
        // Defaults to the season's starting year as given by Calculs; only the national branch
        // below replaces it.
        short anneeDebut = Calculs.GetAnneeDebut();
        int mois = dateActuelle.Month;
        // Month rule by periodicity: 2 (the month path) stores the previous month, since that path
        // runs after the month ends (current date 3 February gives 1; in January AddMonths(-1)
        // gives 12). 3 (the year path) stores 255. Any other periodicity stores the current month.
        if ((int) periode == 2)
        {
          DateTime dateTime = Partie_Memoire.DateActuelle;
          dateTime = dateTime.AddMonths(-1);
          mois = dateTime.Month;
        }
        else if ((int) periode == 3)
          mois = (int) byte.MaxValue;
        // National competitions (ids from 10000 on, as for the team above) use the current
        // calendar year. A national competition played in 2025 is stored under 2025, not under
        // the season's starting year.
        if (id_competition >= ChargementDonneesPartie_SVC.ID_MIN_COMPETITION_INTERNATIONALE)
        {
          DateTime dateTime = Partie_Memoire.DateActuelle;
          anneeDebut = (short) dateTime.Year;
        }
        // The entity gathers the tuple with the team, year, month, day, periodicity and phase
        // worked out above; EnvoyerInfosLigue derives its month the same way, so both stay
        // consistent.
        RecompenseIndividuelleJoueur individuelleJoueur = new RecompenseIndividuelleJoueur(list, id_competition, id_equipe, (int) anneeDebut, mois, jour, periode, id_phase);
        // Persistence runs before the morale step, which reads individuelleJoueur.Id after this
        // call to link the factor to the award.
        Recompense_Indiv_DAO.PersistRecompenseIndivJoueur(individuelleJoueur);
        // Adds a morale factor only for the listed values of the tuple's second item, grouped by
        // the byte passed last (8, 12, 6, 7 or 4). Any other value stores the award with no morale
        // change. Each branch looks the player up again by id before adding the factor.
        switch (list.Item2)
        {
          case 1:
          case 2:
            Joueur joueur1 = Joueurs_SVC.RechercherJoueurParId(list.Item1);
            EtatJoueurs_SVC.AjouterMoralJoueur(joueur1, new FacteurMoralRecompenseIndividuelle(((JoueurEtatCivil) joueur1.EtatCivil).IdJoueur, Partie_Memoire.DateActuelle, (byte) 0, id_competition, ((RecompenseIndividuelle) individuelleJoueur).Id, (byte) 8));
            break;
          case 0:
          case 3:
          case 4:
            Joueur joueur2 = Joueurs_SVC.RechercherJoueurParId(list.Item1);
            EtatJoueurs_SVC.AjouterMoralJoueur(joueur2, new FacteurMoralRecompenseIndividuelle(((JoueurEtatCivil) joueur2.EtatCivil).IdJoueur, Partie_Memoire.DateActuelle, (byte) 0, id_competition, ((RecompenseIndividuelle) individuelleJoueur).Id, (byte) 12));
            break;
          case 5:
          case 6:
          case 13:
            Joueur joueur3 = Joueurs_SVC.RechercherJoueurParId(list.Item1);
            EtatJoueurs_SVC.AjouterMoralJoueur(joueur3, new FacteurMoralRecompenseIndividuelle(((JoueurEtatCivil) joueur3.EtatCivil).IdJoueur, Partie_Memoire.DateActuelle, (byte) 0, id_competition, ((RecompenseIndividuelle) individuelleJoueur).Id, (byte) 6));
            break;
          case 53:
            Joueur joueur4 = Joueurs_SVC.RechercherJoueurParId(list.Item1);
            EtatJoueurs_SVC.AjouterMoralJoueur(joueur4, new FacteurMoralRecompenseIndividuelle(((JoueurEtatCivil) joueur4.EtatCivil).IdJoueur, Partie_Memoire.DateActuelle, (byte) 0, id_competition, ((RecompenseIndividuelle) individuelleJoueur).Id, (byte) 7));
            break;
          case 30:
          case 31:
          case 32:
          case 33:
          case 34:
          case 54:
          case 57:
          case 58:
            Joueur joueur5 = Joueurs_SVC.RechercherJoueurParId(list.Item1);
            EtatJoueurs_SVC.AjouterMoralJoueur(joueur5, new FacteurMoralRecompenseIndividuelle(((JoueurEtatCivil) joueur5.EtatCivil).IdJoueur, Partie_Memoire.DateActuelle, (byte) 0, id_competition, ((RecompenseIndividuelle) individuelleJoueur).Id, (byte) 4));
            break;
        }
        // The subtype instance is returned as its base type, so callers read IdConference, Groupe,
        // IdPhase and Periodicite from it.
        return individuelleJoueur;
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("PersistRecompenseIndivJoueur"));
      }
      // Reached only through the catch above.
      return (RecompenseIndividuelle) null;
    }

    /// <summary>
    /// Day awards for one round (journee) of a phase. Returns true once the round's matches were
    /// found and all of them are finished, even if no award results or a later step fails. It
    /// returns false when the phase id is 255, no day award is configured, the phase is missing or
    /// its day awards are cancelled, the round has no matches or some are unfinished, or an
    /// exception occurs before that point.
    /// </summary>
    public static bool GenererRecompensesJournees(Competition competition, byte journee, int id_phase)
    {
      bool phase = false;
      try
      {
        // Phase id 255 is the value the year path uses for "no phase", so it never yields day
        // awards.
        if (id_phase != (int) byte.MaxValue && competition.Regles.InformationsRecompenses.AuMoinsUneRecompenseJourneeAGenerer)
        {
          PhaseCompetition phaseCompetition2 = competition.Regles.RechercherPhaseDepuisId(id_phase, true);
          if (phaseCompetition2 != null && !phaseCompetition2.RecompensesDeLaJourneeAnnulees)
          {
            // The season's starting year feeds both the award calculation and the round summary,
            // so both refer to the same season.
            short anneeDebut = Calculs.GetAnneeDebut();
            List<CalendrierMatch> calendrierMatchList = Calendrier_SVC.RechercherMatchParChampionnat(competition.Id, (int) journee, id_phase);
            // Awards are computed only once every match of the round is finished, so a partly
            // played round yields nothing and returns false; the caller can try again later.
            if (calendrierMatchList.Count > 0 && Calendrier_SVC.isMatchsTermines(calendrierMatchList))
            {
              // Set before the awards are built, so the result reports "round complete" rather
              // than "awards created".
              phase = true;
              GererRecompensesJoueurs_SVC recompensesJoueurSvc = new GererRecompensesJoueurs_SVC(calendrierMatchList);
              List<TupleIndivAwardPlayer> recompenses = recompensesJoueurSvc.CreerRecompenses(competition.Regles.InformationsRecompenses, competition, (byte) 0, journee, id_phase, anneeDebut);
              // The summary is built from the same calculator instance, so it reflects the awards
              // just computed; it is reused below for the user's email and the league message.
              string string_resume = Competitions_SVC.RechercherLeResumeDeLaJourneeString(competition, phaseCompetition2, anneeDebut, journee, recompensesJoueurSvc);
              // The round-summary email to the user needs all three: at least one award, a user
              // club (Equipe_id > 0), and at least one match of the round where that club plays
              // home or away.
              if (recompenses.Count != 0 && Partie_Memoire.Equipe_id > 0 && calendrierMatchList.Count<CalendrierMatch>((Func<CalendrierMatch, bool>) (u =>
              {
                if (u.EquipeHome != Partie_Memoire.Equipe_id)
                  return u.EquipeAway == Partie_Memoire.Equipe_id;
                return true;
              })) > 0)
              {
                string sujet = competition.NomCompetition;
                string contenu = Localisation.GetStringFromResources("SUJET_MESSAGE_75_0") + " - " + competition.AbrevChamp;
                // Message content id 75 carries the summary string along with round, competition,
                // season year, phase and current month, so the message can be linked back to this
                // round.
                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet, contenu, 75, string_resume, (int) journee, competition.Id, (int) anneeDebut, id_phase, Partie_Memoire.DateActuelle.Month, 0, 0, 0);
              }
              if (recompenses.Count != 0)
              {
                // Each award is stored, then emailed only if storing succeeded; EnvoyerEmailJoueur
                // further limits mails to the user's own players.
                for (int index = 0; index < recompenses.Count; ++index)
                {
                  RecompenseIndividuelle recompense = RecompensesJoueur_SVC.PersistRecompenseIndivJoueur(recompenses[index], competition.Id, journee, (byte) 0, id_phase);
                  if (recompense != null)
                    RecompensesJoueur_SVC.EnvoyerEmailJoueur(recompenses[index].Item1, recompense, competition);
                }
                // One league message per round, with periodicity 0 and the round summary as its
                // complement; it is sent only when at least one award exists.
                RecompensesJoueur_SVC.EnvoyerInfosLigue((byte) 0, competition.Id, id_phase, journee, string_resume);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("GenererRecompensesJournees"));
      }
      // Also the value returned after an exception caught once the flag was set.
      return phase;
    }

    /// <summary>
    /// Week awards for an ISO-style week number and year, using the same phase guards as the day
    /// path but with the week flags.
    /// </summary>
    public static void GenererRecompensesSemaines(Competition competition, int week, short year, int id_phase)
    {
      try
      {
        if (id_phase != (int) byte.MaxValue && competition.Regles.InformationsRecompenses.AuMoinsUneRecompenseSemaineAGenerer)
        {
          PhaseCompetition phaseCompetition2 = competition.Regles.RechercherPhaseDepuisId(id_phase, true);
          if (phaseCompetition2 != null && !phaseCompetition2.RecompensesDeLaSemaineAnnulees)
          {
            List<TupleIndivAwardPlayer> recompenses = new List<TupleIndivAwardPlayer>();
            // Matches from the first day of the week up to seven days later; the bound's
            // inclusiveness is up to RechercherMatchSelonPlage.
            List<CalendrierMatch> match = Calendrier_SVC.RechercherMatchSelonPlage(competition.Id, Date_Utils.GetFirstDateOfWeek((int) year, week), Date_Utils.GetFirstDateOfWeek((int) year, week).AddDays(7.0));
            if (match.Count > 0)
            {
              GererRecompensesJoueurs_SVC recompensesJoueurSvc = new GererRecompensesJoueurs_SVC(match);
              // Unlike the day path, there is no check that the matches are finished here; the
              // calculator receives whatever the range returned.
              recompenses = recompensesJoueurSvc.CreerRecompenses(competition.Regles.InformationsRecompenses, competition, (byte) 1, week, (int) year, Calculs.GetAnneeDebut());
            }
            if (recompenses.Count != 0)
            {
              for (int index = 0; index < recompenses.Count; ++index)
              {
                // The week number is stored in the day field through a byte cast (week 23 is
                // stored as day 23) with periodicity 1.
                RecompenseIndividuelle recompense = RecompensesJoueur_SVC.PersistRecompenseIndivJoueur(recompenses[index], competition.Id, (byte) week, (byte) 1, id_phase);
                if (recompense != null)
                  RecompensesJoueur_SVC.EnvoyerEmailJoueur(recompenses[index].Item1, recompense, competition);
              }
              // League message for the week, with periodicity 1 and no complement.
              RecompensesJoueur_SVC.EnvoyerInfosLigue((byte) 1, competition.Id, id_phase, (byte) week, "");
            }
          }
        }
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("GenererRecompensesSemaines"));
      }
    }

    /// <summary>
    /// Month awards for the month that just ended, intended to run early in the next month, since
    /// the range and the month number are both taken one month back from today.
    /// </summary>
    public static void GenererRecompensesMois(Competition competition, short annee, int id_phase)
    {
      try
      {
        if (id_phase != (int) byte.MaxValue && competition.Regles.InformationsRecompenses.AuMoinsUneRecompenseMoisAGenerer)
        {
          PhaseCompetition phaseCompetition2 = competition.Regles.RechercherPhaseDepuisId(id_phase, true);
          if (phaseCompetition2 != null && !phaseCompetition2.RecompensesDuMoisAnnulees)
          {
            List<TupleIndivAwardPlayer> recompenses = new List<TupleIndivAwardPlayer>();
            int id_championnat = competition.Id;
            DateTime dateActuelle1 = Partie_Memoire.DateActuelle;
            // Range from one month ago to yesterday: run on 1 March, it spans 1 February to 28 or
            // 29 February; run mid-month, it spans the previous 30 or so days.
            DateTime debut = dateActuelle1.AddMonths(-1);
            DateTime dateActuelle2 = Partie_Memoire.DateActuelle;
            DateTime end = dateActuelle2.AddDays(-1.0);
            List<CalendrierMatch> match = Calendrier_SVC.RechercherMatchSelonPlage(id_championnat, debut, end);
            if (match.Count > 0)
            {
              GererRecompensesJoueurs_SVC recompensesJoueurSvc = new GererRecompensesJoueurs_SVC(match);
              CompetitionInformationsRecompenses recompenses1 = competition.Regles.InformationsRecompenses;
              DateTime dateActuelle3 = Partie_Memoire.DateActuelle;
              dateActuelle3 = dateActuelle3.AddMonths(-1);
              int month = dateActuelle3.Month;
              // Periodicity 2, with the previous month's number (computed as
              // PersistRecompenseIndivJoueur does) and the year given by the caller.
              recompenses = recompensesJoueurSvc.CreerRecompenses(recompenses1, competition, 2, month, id_phase, annee);
            }
            if (recompenses.Count != 0)
            {
              for (int index = 0; index < recompenses.Count; ++index)
              {
                // Day field 255 and periodicity 2; PersistRecompenseIndivJoueur again derives the
                // previous month for storage.
                RecompenseIndividuelle recompense = RecompensesJoueur_SVC.PersistRecompenseIndivJoueur(recompenses[index], competition.Id, byte.MaxValue, (byte) 2, id_phase);
                if (recompense != null)
                  RecompensesJoueur_SVC.EnvoyerEmailJoueur(recompenses[index].Item1, recompense, competition);
              }
              RecompensesJoueur_SVC.EnvoyerInfosLigue((byte) 2, competition.Id, id_phase, byte.MaxValue, "");
            }
          }
        }
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("GenererRecompensesMois"));
      }
    }

    /// <summary>
    /// Year awards from a match list chosen by the caller, with no phase check. An empty list gives
    /// no award and no league message; a null list throws and is logged.
    /// </summary>
    public static void GenererRecompensesAnnee(Competition competition, List<CalendrierMatch> listMatch)
    {
      try
      {
        List<TupleIndivAwardPlayer> recompenses = new List<TupleIndivAwardPlayer>();
        if (listMatch.Count > 0)
        {
          GererRecompensesJoueurs_SVC recompensesJoueurSvc = new GererRecompensesJoueurs_SVC(listMatch);
          // Periodicity 3 with day 0 and phase 255: the year award is not tied to any phase.
          recompenses = recompensesJoueurSvc.CreerRecompenses(competition.Regles.InformationsRecompenses, competition, (byte) 3, (byte) 0, (int) byte.MaxValue, Calculs.GetAnneeDebut());
        }
        if (recompenses.Count != 0)
        {
          for (int index = 0; index < recompenses.Count; ++index)
          {
            // Stored with day 255, periodicity 3 and phase 255, so its month becomes 255 and its
            // year follows the competition-id rule in PersistRecompenseIndivJoueur.
            RecompenseIndividuelle recompense = RecompensesJoueur_SVC.PersistRecompenseIndivJoueur(recompenses[index], competition.Id, byte.MaxValue, (byte) 3, (int) byte.MaxValue);
            if (recompense != null)
              RecompensesJoueur_SVC.EnvoyerEmailJoueur(recompenses[index].Item1, recompense, competition);
          }
          // League message with periodicity 3, which selects the year title and month 255.
          RecompensesJoueur_SVC.EnvoyerInfosLigue((byte) 3, competition.Id, (int) byte.MaxValue, byte.MaxValue, "");
        }
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("GenererRecompensesAnnee"));
      }
    }

    /// <summary>
    /// Awards for a whole phase from caller-supplied matches, with no check of the phase
    /// cancellation flags.
    /// </summary>
    public static void GenererLesRecompensesDeLaPhase(Competition competition, PhaseCompetition phase, List<CalendrierMatch> listMatch)
    {
      try
      {
        List<TupleIndivAwardPlayer> recompenses = new List<TupleIndivAwardPlayer>();
        if (listMatch.Count > 0)
        {
          GererRecompensesJoueurs_SVC recompensesJoueurSvc = new GererRecompensesJoueurs_SVC(listMatch);
          // Periodicity 4 with the phase id; the value 255 passed before it plays the role that
          // the round number plays in the day path.
          recompenses = recompensesJoueurSvc.CreerRecompenses(competition.Regles.InformationsRecompenses, competition, (byte) 4, (int) byte.MaxValue, phase.Id, Calculs.GetAnneeDebut());
        }
        if (recompenses.Count != 0)
        {
          for (int index = 0; index < recompenses.Count; ++index)
          {
            // Stored with day 0 and periodicity 4, so the stored month is the current one.
            RecompenseIndividuelle recompense = RecompensesJoueur_SVC.PersistRecompenseIndivJoueur(recompenses[index], competition.Id, (byte) 0, (byte) 4, phase.Id);
            if (recompense != null)
              RecompensesJoueur_SVC.EnvoyerEmailJoueur(recompenses[index].Item1, recompense, competition);
          }
          // Periodicity 4 matches no case in EnvoyerInfosLigue, so that call keeps its initial
          // title and scope 0.
          RecompensesJoueur_SVC.EnvoyerInfosLigue((byte) 4, competition.Id, phase.Id, (byte) 0, "");
        }
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("GenererLesRecompensesDeLaPhase"));
      }
    }

    /// <summary>
    /// Mails the user about an award and records an achievement, but only for the user's own
    /// players. A player qualifies either as a member of the user's club in a club competition, or,
    /// in an international competition, as a member of the user's national team roster. The award
    /// type then picks the message builder; any type not listed sends nothing.
    /// </summary>
    public static void EnvoyerEmailJoueur(int id_joueur, RecompenseIndividuelle recompense, Competition competition)
    {
      try
      {
        // The player's club is looked up once; an id of 0 or less fails the club test.
        int num = Joueurs_SVC.RechercherEquipeIdJoueur(id_joueur);
        // && binds tighter than ||, so this reads (positive id, club competition, player in the
        // user's club) or (user has a national team, international competition, player in its
        // roster). If both fail, the method returns with no email and no achievement.
        if (!(id_joueur > 0 && competition is CompetitionClub && num > 0 && num == Partie_Memoire.Equipe_id || Partie_Memoire.EquipeNationaleId > 0 && competition is CompetitionInternationale && EquipesNationales_SVC.RechercherlesJoueursDeLEquipe(Partie_Memoire.EquipeNationaleId).FindIndex((Predicate<Joueur>) (u => u.EtatCivil.IdJoueur == id_joueur)) > -1))
          return;
        // The sex string is later appended to a localisation key, so each builder picks the
        // wording variant for the player's sex.
        string sexe = Design_SVC.RechercherStringSexe(Joueurs_SVC.RechercherSexeJoueur(id_joueur));
        string string_conference_groupe = string.Empty;
        // A conference name takes priority over a group name. Either is appended as " (name)", and
        // a blank group name adds nothing.
        if (recompense.IdConference > 0)
        {
          ConferenceChampionnat championnatParId = CompetitionsClubs_SVC.RechercherConferenceParId(recompense.IdConference);
          if (championnatParId != null)
            string_conference_groupe = " (" + championnatParId.Nom + ")";
        }
        else if (recompense.Groupe > 0)
        {
          PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisId(recompense.IdPhase, true);
          string str = Phases_SVC.RechercherLeNomDuGroupe(recompense.Groupe, phase);
          if (str.Length > 0)
            string_conference_groupe = " (" + str + ")";
        }
        // The team-of-the-period types (30, 31, 32, 54, 77, 90) go to a builder that takes no
        // conference or group suffix.
        switch (recompense.Type_recompense)
        {
          case 0:
          case 3:
          case 4:
          case 53:
          case 88:
            RecompensesJoueur_SVC.EnvoyerEmailMVP(id_joueur, recompense, competition, sexe, string_conference_groupe);
            break;
          case 100:
            RecompensesJoueur_SVC.EnvoyerEmailMVPPhase(id_joueur, recompense, competition, sexe, string_conference_groupe);
            break;
          case 2:
            RecompensesJoueur_SVC.EnvoyerEmailJeune(id_joueur, recompense, competition, sexe, string_conference_groupe);
            break;
          case 5:
            RecompensesJoueur_SVC.EnvoyerEmail6emeHomme(id_joueur, recompense, competition, sexe, string_conference_groupe);
            break;
          case 6:
            RecompensesJoueur_SVC.EnvoyerEmailDefenseur(id_joueur, recompense, competition, sexe, string_conference_groupe);
            break;
          case 30:
          case 31:
          case 32:
          case 54:
          case 77:
          case 90:
            RecompensesJoueur_SVC.EnvoyerEmailMeilleur5(id_joueur, recompense, competition, sexe);
            break;
        }
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmailJoueur"));
      }
    }

    /// <summary>
    /// Sends the MVP-style message for types 0, 3, 4, 53 and 88, choosing the localisation key,
    /// content id and achievement key from the award type.
    /// </summary>
    private static void EnvoyerEmailMVP(int id_joueur, RecompenseIndividuelle recompense, Competition competition, string femme, string nom_conference_groupe)
    {
      try
      {
        string cleMessage = string.Empty;
        string cleAchievement = string.Empty;
        int iIdContenu = 0;
        switch (recompense.Type_recompense)
        {
          case 0:
          case 3:
          case 4:
            cleMessage = "SUJET_MESSAGE_64";
            iIdContenu = 64;
            // For types 0, 3 and 4 the achievement depends on the competition kind: international
            // competitions get their own key, all others get the year key.
            if (competition is CompetitionInternationale)
            {
              cleAchievement = "MVP_COMPETITION_INTERNATIONALE";
              break;
            }
            cleAchievement = "MVP_ANNEE";
            break;
          case 53:
            cleMessage = "SUJET_MESSAGE_62_1";
            iIdContenu = 55;
            cleAchievement = "MVP_MOIS_CHAMP";
            break;
          case 88:
            cleMessage = "SUJET_MESSAGE_60_2";
            iIdContenu = 54;
            cleAchievement = "MVP_SEMAINE";
            break;
        }
        // The key plus the sex suffix selects the text; #j1 becomes the player's short name and
        // the conference or group suffix is added at the end.
        string contenu = Localisation.GetStringFromResources(cleMessage + femme).Replace("#j1", Joueurs_SVC.RechercherNomCourtJoueur(id_joueur)) + nom_conference_groupe;
        // The award id goes last so the message stays linked to the stored award.
        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, competition.AbrevChamp, contenu, iIdContenu, id_joueur, competition.Id, 0, 0, 0, 0, 0, 0, recompense.Id);
        Achievements_SVC.AjouterAchievment(cleAchievement);
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmailMVP"));
      }
    }

    /// <summary>
    /// Message for a phase award (type 100): #c1 becomes "phase name - competition abbreviation".
    /// If the phase lookup returns null, reading NomPhase throws and the error is logged, so no
    /// message is sent.
    /// </summary>
    private static void EnvoyerEmailMVPPhase(int id_joueur, RecompenseIndividuelle recompense, Competition competition, string femme, string nom_conference_groupe)
    {
      try
      {
        string cleAchievement = string.Empty;
        int iIdContenu = 0;
        string cleMessage = "SUJET_MESSAGE_56";
        iIdContenu = 56;
        PhaseCompetition phaseCompetition = competition.Regles.RechercherPhaseDepuisId(recompense.IdPhase, true);
        string contenu = Localisation.GetStringFromResources(cleMessage + femme).Replace("#j1", Joueurs_SVC.RechercherNomCourtJoueur(id_joueur)).Replace("#c1", phaseCompetition.NomPhase + " - " + competition.AbrevChamp) + nom_conference_groupe;
        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, competition.AbrevChamp, contenu, iIdContenu, id_joueur, competition.Id, recompense.IdPhase, 0, 0, 0, 0, 0, recompense.Id);
        Achievements_SVC.AjouterAchievment(cleAchievement);
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmailMVPPhase"));
      }
    }

    /// <summary>
    /// Message and achievement for type 5, sent only for periodicity 3 (the year path); awards of
    /// the same type from other periods are silently ignored.
    /// </summary>
    private static void EnvoyerEmail6emeHomme(int id_joueur, RecompenseIndividuelle recompense, Competition competition, string femme, string nom_conference_groupe)
    {
      try
      {
        if (recompense.Periodicite != (byte) 3)
          return;
        string sujet = competition.AbrevChamp;
        string contenu = Localisation.GetStringFromResources("SUJET_MESSAGE_58" + femme).Replace("#j1", Joueurs_SVC.RechercherNomCourtJoueur(id_joueur)) + nom_conference_groupe;
        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet, contenu, 58, id_joueur, competition.Id, 0, 0, 0, 0, 0, 0, recompense.Id);
        Achievements_SVC.AjouterAchievment("MVP_6HOMME");
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmail6emeHomme"));
      }
    }

    /// <summary>
    /// Same rule as the previous builder for type 6: only periodicity 3 sends content 65 and adds
    /// its achievement.
    /// </summary>
    private static void EnvoyerEmailDefenseur(int id_joueur, RecompenseIndividuelle recompense, Competition competition, string femme, string nom_conference_groupe)
    {
      try
      {
        if (recompense.Periodicite != (byte) 3)
          return;
        string sujet = competition.AbrevChamp;
        string contenu = Localisation.GetStringFromResources("SUJET_MESSAGE_65" + femme).Replace("#j1", Joueurs_SVC.RechercherNomCourtJoueur(id_joueur)) + nom_conference_groupe;
        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet, contenu, 65, id_joueur, competition.Id, 0, 0, 0, 0, 0, 0, recompense.Id);
        Achievements_SVC.AjouterAchievment("MVP_DEFENSEUR_ANNEE");
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmailDefenseur"));
      }
    }

    /// <summary>
    /// Young-player message. The periodicity chooses the achievement and content id (2 gives 66, 3
    /// gives 59), then the award type chooses the localisation key. Unlike the other builders, no
    /// conference or group suffix is added.
    /// </summary>
    private static void EnvoyerEmailJeune(int id_joueur, RecompenseIndividuelle recompense, Competition competition, string femme, string nom_conference_groupe)
    {
      try
      {
        string cleMessage = string.Empty;
        string cleAchievement = string.Empty;
        int iIdContenu = 0;
        switch (recompense.Periodicite)
        {
          case 2:
            cleAchievement = "MVP_JEUNE_MOIS";
            iIdContenu = 66;
            switch (recompense.Type_recompense)
            {
              case 57:
                cleMessage = "SUJET_MESSAGE_66_2";
                break;
              case 58:
                cleMessage = "SUJET_MESSAGE_109";
                break;
            }
            break;
          case 3:
            cleAchievement = "MVP_JEUNE_ANNEE";
            iIdContenu = 59;
            switch (recompense.Type_recompense)
            {
              case 1:
                cleMessage = "SUJET_MESSAGE_66";
                break;
              case 2:
                // For type 2 in an international competition only the achievement key changes; the
                // message key stays the same.
                if (competition is CompetitionInternationale)
                  cleAchievement = "MVP_JEUNE_COMPETITION_INTERNATIONALE";
                cleMessage = "SUJET_MESSAGE_109";
                break;
            }
            break;
        }
        string contenu = Localisation.GetStringFromResources(cleMessage + femme).Replace("#j1", Joueurs_SVC.RechercherNomCourtJoueur(id_joueur));
        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, competition.AbrevChamp, contenu, iIdContenu, id_joueur, competition.Id, 0, 0, 0, 0, 0, 0, recompense.Id);
        Achievements_SVC.AjouterAchievment(cleAchievement);
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmailJeune"));
      }
    }

    /// <summary>
    /// Team-of-the-period message: each award type maps to a message key, a content id and an
    /// achievement key.
    /// </summary>
    private static void EnvoyerEmailMeilleur5(int id_joueur, RecompenseIndividuelle recompense, Competition competition, string femme)
    {
      try
      {
        string cleMessage = "";
        string cleAchievement = "";
        int index = 0;
        switch (recompense.Type_recompense)
        {
          case 30:
            cleMessage = "SUJET_MESSAGE_107";
            index = 69;
            cleAchievement = "M5_ANNEE";
            // Type 30 swaps to the international achievement key for international competitions,
            // as the MVP builder does.
            if (competition is CompetitionInternationale)
            {
              cleAchievement = "M5_COMPETITION_INTERNATIONALE";
              break;
            }
            break;
          case 31:
            cleMessage = "SUJET_MESSAGE_72";
            index = 72;
            cleAchievement = "M52_ANNEE";
            break;
          case 32:
            cleMessage = "SUJET_MESSAGE_73";
            index = 73;
            cleAchievement = "M53_ANNEE";
            break;
          case 54:
            cleMessage = "SUJET_MESSAGE_68";
            index = 68;
            cleAchievement = "M5_MOIS";
            break;
          // Type 77 sets only an achievement key, so index stays 0 and the check below skips the
          // email while the achievement is still added.
          case 77:
            cleAchievement = "M5_JOURNEE";
            break;
          case 90:
            cleMessage = "SUJET_MESSAGE_67";
            index = 67;
            cleAchievement = "M5_SEMAINE";
            break;
        }
        // The index doubles as the content id and as the flag saying whether a message exists for
        // this type.
        if (index > 0)
        {
          string sujet = competition.AbrevChamp;
          string contenu = Localisation.GetStringFromResources(cleMessage + femme).Replace("#j1", Joueurs_SVC.RechercherNomCourtJoueur(id_joueur));
          Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet, contenu, index, id_joueur, competition.Id, 0, 0, 0, 0, 0, 0, recompense.Id);
        }
        Achievements_SVC.AjouterAchievment(cleAchievement);
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("EnvoyerEmailMeilleur5"));
      }
    }

    /// <summary>
    /// Sends one league-information message for a batch of awards. The periodicity selects the
    /// title and scope (0 to 3 give scopes 15 to 18), and the month follows the same rule as
    /// PersistRecompenseIndivJoueur: previous month for 2, 255 for 3, the current month otherwise.
    /// </summary>
    public static void EnvoyerInfosLigue(byte periodicite, int id_competition, int id_phase, byte journee, string complement = "")
    {
      int iScope = 0;
      try
      {
        short anneeDebut = Calculs.GetAnneeDebut();
        DateTime dateActuelle1 = Partie_Memoire.DateActuelle;
        int month = dateActuelle1.Month;
        string titre = string.Empty;
        // Any periodicity other than 0 to 3 keeps the initial title, scope 0 and the current
        // month.
        switch (periodicite)
        {
          case 0:
            titre = Localisation.GetStringFromResources("SUJET_MESSAGE_75_0");
            iScope = 15;
            break;
          case 1:
            iScope = 16;
            titre = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_16");
            break;
          case 2:
            iScope = 17;
            titre = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_17");
            DateTime dateActuelle2 = Partie_Memoire.DateActuelle;
            dateActuelle2 = dateActuelle2.AddMonths(-1);
            month = dateActuelle2.Month;
            break;
          case 3:
            iScope = 18;
            titre = Localisation.GetStringFromResources("INFO_LIGUE_TITRE_18");
            month = (int) byte.MaxValue;
            break;
        }
        // The competition id is passed twice, both as the message's owner and as a field; the
        // season start year is used here even for competitions that PersistRecompenseIndivJoueur
        // stores under the calendar year.
        InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, id_competition, titre, iScope, id_competition, id_phase, journee, anneeDebut, periodicite, month, 0, 0, 0, complement);
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("EnvoyerInfosLigue"));
      }
    }

    /// <summary>
    /// The read-only lookups from here on forward to Recompense_Indiv_DAO with their arguments
    /// unchanged.
    /// </summary>
    public static List<RecompenseIndividuelleJoueur> RecherchePalmaresParIdJoueur(
      int id_joueur)
    {
      return Recompense_Indiv_DAO.RecherchePalmaresParIdJoueur(id_joueur);
    }

    /// <summary>
    /// Same list as the previous lookup, limited by the DAO to entries up to date_max and without
    /// the round awards.
    /// </summary>
    public static List<RecompenseIndividuelleJoueur> RecherchePalmaresParIdJoueurHorsJournees(
      int id_joueur,
      DateTime date_max)
    {
      return Recompense_Indiv_DAO.RecherchePalmaresParIdJoueurHorsJournees(id_joueur, date_max);
    }

    public static bool EstCeQueLeJoueurADejaEuUneRecompenseIndividuelle(int id_joueur)
    {
      return Recompense_Indiv_DAO.EstCeQueLeJoueurADejaEuUneRecompenseIndividuelle(id_joueur);
    }

    public static RecompenseIndividuelleJoueur RechercherRecompenseParId(int id_recompense)
    {
      return Recompense_Indiv_DAO.RechercherRecompenseParId(id_recompense);
    }

    public static List<RecompenseIndividuelleJoueur> RechercherToutesLesRecompenses(int id_championnat, short annee, int journee, int mois, byte periodicite)
    {
      return Recompense_Indiv_DAO.RechercherToutesLesRecompenses(id_championnat, annee, journee, mois, periodicite);
    }

    public static List<RecompenseIndividuelleJoueur> RechercherToutesLesRecompenses(int id_competition, byte periodicite)
    {
      return Recompense_Indiv_DAO.RechercherToutesLesRecompenses(id_competition, periodicite);
    }

    public static List<RecompenseIndividuelleJoueur> RechercherToutesLesRecompensesDesPhasesDeLaCompetition(int id_competition, int id_phase)
    {
      return Recompense_Indiv_DAO.RechercherToutesLesRecompensesDesPhasesDeLaCompetitionJoueur(id_competition, id_phase);
    }

    /// <summary>
    /// Looks up a player by the fixed award code 76 for one round; the return value comes straight
    /// from the DAO.
    /// </summary>
    public static int RechercherMVPJournee(int id_competition, int id_phase, int journee, int mois, int annee_debut)
    {
      return Recompense_Indiv_DAO.RechercherJoueurParRecompense(id_competition, id_phase, journee, mois, annee_debut, (byte) 76);
    }

    public static List<TuplePlayerAwardsCount> RechercherLesPalmaresAPartirDeLaComposition(
      List<CompositionEquipe> list)
    {
      return Recompense_Indiv_DAO.RechercherLesPalmaresAPartirDeLaComposition(list);
    }

    /// <summary>
    /// Builds a reward calculator from the competition's past matches (by id, type and country) for
    /// callers that need it outside the period methods. Returns null after logging if the match
    /// lookup or the constructor throws, so callers must check for null.
    /// </summary>
    public static GererRecompensesJoueurs_SVC InitialiserCalculDesRecompenses(Competition _competition)
    {
      GererRecompensesJoueurs_SVC recompensesJoueurSvc = (GererRecompensesJoueurs_SVC) null;
      try
      {
        recompensesJoueurSvc = new GererRecompensesJoueurs_SVC(Calendrier_SVC.RechercherMatchPasses(_competition.Id, _competition.TypeCompetition, _competition.ChampionnatPays));
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, "RecompensesJoueur > " + MethodInfoHelper.GetCurrentMethod("InitialiserCalculDesRecompenses"));
      }
      return recompensesJoueurSvc;
    }
  }
}
