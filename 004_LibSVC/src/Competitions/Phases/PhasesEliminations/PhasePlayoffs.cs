/*
 * Builds and reads the calendar of a knockout phase played as pairings of one or more legs. Round
 * creation goes through CreerCalendrierTourSuivant. The code 150 builds the opening round from the
 * phase's brackets and qualified teams. Any other code schedules the round that follows it, unless
 * the next code is 200 or is past the round cap. Each leg is persisted and linked in
 * DYN_playoff_correspondance by competition, phase, round, year, pairing index and leg number, and
 * the latest leg date sets an end-of-round or end-of-phase event.
 * RetournerLeClassementFinalDeLaPhase later reads those links and results back, round by round, to
 * order the teams, and both creation methods shrink the shared _ecartMatchs field while they run
 * and restore it before returning normally.
 */
using LibCONSTANTES.Calendriers;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibSVC.Equipes;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Parties;
using LibMETIER.Calendrier;
using LibMETIER.Equipes.Clubs;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;
using LibLOCA;
using System.Data;
using System.Data.Common;
using LibDAO.Calendriers;
using LibDAO.Evenements;
using LibMETIER.Equipes;
using LibSVC.Calendriers;
using LibSVC.Classements;
using static LibMETIER.Competitions.Competition;
using LibSVC.Outils;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
  public class PhasePlayoffs : PhaseEliminationServices
  {
    /// <summary>
    /// Builds the phase from a database row; the body is empty, so all reading is done by the base
    /// constructor.
    /// </summary>
    public PhasePlayoffs (SQLiteDataReader r) : base (r)
    {
    }

    /// <summary>
    /// Takes every phase setting as a value and hands them unchanged to the base constructor.
    /// </summary>
    public PhasePlayoffs (int id, int id_competition, byte ordre, byte provenance_equipes, byte ecart_matchs, int date_debut
        , byte type_date_debut, byte type_repartition, byte type, byte nombre_matchs, byte nombre_equipe_total, byte type_classement
        , byte nombre_equipes_qualifiees, byte nombre_matchs_finale, byte tour_max) : base (id, id_competition, ordre, provenance_equipes
        , ecart_matchs, date_debut, type_date_debut, type_repartition, type, nombre_matchs, nombre_equipe_total, type_classement
        , nombre_equipes_qualifiees, nombre_matchs_finale, tour_max)
    {
    }

    public override void CreerCalendrierPhase (Competition competition)
    {
      // 150 is the code that CreerCalendrierTourSuivant routes to CreerPremierTour, so the phase
      // starts with its opening round.
      CreerCalendrierTourSuivant (competition, 150, 0);
    }

    public override void CreerCalendrierTourSuivant (Competition competition, byte tour_termine, int id_conference)
    {
      try
      {
        // 150 is the code CreerCalendrierPhase passes, so this branch builds the phase's opening
        // round instead of following a finished one.
        if (tour_termine == 150)
        {
          CreerPremierTour (competition);
        } else
        {
          byte tourSuivant = Calendrier_CONSTANTES.RechercherTourSuivant (tour_termine);

          // A next code of 200 is the same value the round builders treat as having no round
          // after, so nothing is scheduled.
          if (tourSuivant != 200)
          {
            // A TourMax of 0 sets no cap; otherwise a next round whose code is above _tourMax is
            // not created.
            if (TourMax == 0 || tourSuivant <= _tourMax)
            {
              CreerTourSuivant (competition, tourSuivant, tour_termine);
            }
          }
        }
      } catch (Exception e)
      {
        // Errors are logged, not rethrown.
        Monitoring.Exception (e, GetType () + " > " + MethodInfoHelper.GetCurrentMethod ());
      }
    }

    // remplace la méthode de base, mais lors d'un playoff on doit retourner l'équipe qui a gagné la finale, et ensuite l'autre, et ensuite l'autre etc..
    public override List<int> RetournerLeClassementFinalDeLaPhase (List<int> classement)
    {
      // The list passed in is appended to and returned, and teams already in it keep their place.
      // If an exception occurs, it is logged and the list is returned as built so far.
      try
      {
        DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection ();

        int idCompetition = _idCompetition;
        short annee = Calculs.GetAnneeDebut ();
        // Walks rounds downward from code 80, each step taken from RechercherTourPrecedent. The
        // walk ends when the code drops to 10 or below or when no earlier round is found.
        byte tourEnParametre = 80;
        while (tourEnParametre > 10)
        {
          // On recherche les résultats des deux équipes du match de ce tour
          int nb_match = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour (tourEnParametre);

          int i = 0;
          // u collects each pairing's winner and v its loser, indexed by pairing; an entry left at
          // 0 means no result was read for it.
          int[] u = new int[nb_match];
          int[] v = new int[nb_match];

          while (i < nb_match)
          {
            // Returns one row per leg of pairing i that already has a result, with that leg's home
            // and away teams and scores. Legs without a DYN_resultat row are left out.
            using (SQLiteCommand m_dbCmd =
              new SQLiteCommand ("SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away," +
                  "DYN_playoff_correspondance.id_match," +
                  "DYN_resultat.home_score, DYN_resultat.away_score  FROM DYN_playoff_correspondance,"
                  + " DYN_resultat, DYN_calendrier WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match" +
                  " AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat)" +
                  " AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match" +
                  " AND DYN_playoff_correspondance.id_competition=@idCompetition" +
                  " AND DYN_playoff_correspondance.id_phase=@idPhase  AND DYN_playoff_correspondance.tour=@tour AND DYN_playoff_correspondance.annee=@annee" +
                  " AND DYN_playoff_correspondance.index_match=@indexMatch"
                  , infos.Item1))
            {
              m_dbCmd.Parameters.AddWithValue ("@idCompetition", idCompetition);
              m_dbCmd.Parameters.AddWithValue ("@idPhase", Id);
              m_dbCmd.Parameters.AddWithValue ("@tour", (int)tourEnParametre);
              m_dbCmd.Parameters.AddWithValue ("@annee", (int)annee);
              m_dbCmd.Parameters.AddWithValue ("@indexMatch", i);

              using (SQLiteDataReader m_dbReader = m_dbCmd.ExecuteReader ())
              {
                // scoreDEquipeA and scoreDEquipeB count legs won, sa and sb sum goals for team A
                // and team B, and ca counts the legs read.
                int scoreDEquipeA = 0;
                int scoreDEquipeB = 0;

                int[] id_Equipe = new int[2];

                int ca = 0;
                int sa = 0;
                int sb = 0;

                while (m_dbReader.Read ())
                {
                  // Team A and team B are fixed as the home and away sides of the first leg read,
                  // so later legs, where the sides may be swapped, are matched against them.
                  if (ca == 0)
                  {
                    id_Equipe[0] = Convert.ToInt32 (m_dbReader["equipe_home"]);
                    id_Equipe[1] = Convert.ToInt32 (m_dbReader["equipe_away"]);
                  }

                  int s1 = Convert.ToInt32 (m_dbReader["home_score"]);
                  int s2 = Convert.ToInt32 (m_dbReader["away_score"]);

                  // A leg goes to its home side when the home side outscores the away side;
                  // otherwise, level scores included, it goes to the away side. Goals are then
                  // given to A or B depending on which of them played at home.
                  if (s1 > s2)
                  {
                    if (id_Equipe[0] == Convert.ToInt32 (m_dbReader["equipe_home"]))
                    {
                      scoreDEquipeA = scoreDEquipeA + 1;
                      sa += s1;
                      sb += s2;
                    } else
                    {
                      scoreDEquipeB = scoreDEquipeB + 1;
                      sa += s2;
                      sb += s1;
                    }
                  } else
                  {
                    if (id_Equipe[1] == Convert.ToInt32 (m_dbReader["equipe_away"]))
                    {
                      scoreDEquipeB = scoreDEquipeB + 1;
                      sa += s1;
                      sb += s2;
                    } else
                    {
                      scoreDEquipeA = scoreDEquipeA + 1;
                      sa += s2;
                      sb += s1;
                    }
                  }
                  ca++;
                }
                m_dbReader.Close ();

                // A two-leg pairing is decided on aggregate goals, as VerifierPlay settles it.
                // Other pairings are decided on legs won. Equal totals go to team B.
                if (ca == 2)
                {
                  // Example: A wins 3-1 at home and then loses 0-1 away, so each side has won one
                  // leg, but sa 3 against sb 2 puts A in u as the winner.
                  if (sa > sb)
                  {
                    u[i] = id_Equipe[0];
                    v[i] = id_Equipe[1];
                  } else
                  {
                    u[i] = id_Equipe[1];
                    v[i] = id_Equipe[0];
                  }

                } else
                {
                  // Example: three legs won by A, B and A give 2 against 1, which puts A in u.
                  // With no rows at all, both ids stay 0, so u and v get 0.
                  if (scoreDEquipeA > scoreDEquipeB)
                  {
                    u[i] = id_Equipe[0];
                    v[i] = id_Equipe[1];
                  } else
                  {
                    u[i] = id_Equipe[1];
                    v[i] = id_Equipe[0];
                  }
                }

                i++;

                // A pairing with no result row leaves both ids at 0; the scan of this round stops
                // there, and later pairings keep 0 in u and v.
                if (id_Equipe[0] == 0 && id_Equipe[1] == 0)
                {
                  i = nb_match;
                }
              }
            }
          }

          // Only a round with a single pairing adds its winner. Other rounds add only losers, and
          // the Contains checks keep any team from being listed twice.
          if (nb_match == 1)
          {
            if (u[0] != 0) // Cas ou la finale n'as pas eu lieu, ex: Coupe Asie où l'une des deux équipes a déclaré forfait
            {
              if (!classement.Contains (u[0]))
              {
                classement.Add (u[0]);
              }
            }
          }

          // Losers follow in pairing order, so each round's eliminated teams rank below the teams
          // listed from the rounds read before it.
          for (int y = 0; y < v.Length; y++)
          {
            if (v[y] > 0 && !classement.Contains (v[y])) // Cas ou la finale n'as pas eu lieu, ex: Coupe Asie où l'une des deux équipes a déclaré forfait
            {
              classement.Add (v[y]);
            }
          }

          // When RechercherTourPrecedent returns the same code, there is no earlier round, and
          // setting 0 ends the loop.
          byte tourInf = Calendrier_CONSTANTES.RechercherTourPrecedent (tourEnParametre, true);
          if (tourInf != tourEnParametre)
          {
            tourEnParametre = tourInf;
          } else
          {
            tourEnParametre = 0;
          }
        }

        // The connection is reset afterwards only when the second item of the returned connection
        // info is set.
        if (infos.Item2)
        {
          Connexion_Bdd.resetCurrentSQLiteConnection ();
        }
      } catch (Exception e)
      {
        Monitoring.Exception (e, GetType () + " > " + MethodInfoHelper.GetCurrentMethod ());
      }

      return classement;
    }

    /// <summary>
    /// Schedules every leg of the phase's opening round, then one event that closes either that
    /// round or the whole phase.
    /// </summary>
    private void CreerPremierTour (Competition competition)
    {
      // Tracks the latest match date scheduled; it starts at DateTime.MinValue, so any real match
      // date replaces it.
      DateTime dateDuMatchfa = new DateTime ();
      try
      {
        byte pTour = 0;

        int idCompetition = competition.Id;
        short annee = Calculs.GetAnneeDebut ();
        PhaseCompetition phasePrecedente = null;
        // The previous phase is looked up only when this is not the first phase. At order 0 it
        // stays null and is passed as null to bracket generation and ranking lookups.
        if (_ordre > 0)
        {
          phasePrecedente = competition.Regles.RechercherPhaseDepuisIndex ((byte)(_ordre - 1));
        }

        DateTime DateDebutPhase = RechercherDateDebutPhase (competition);
        List<int> equipesQualifieesDebut = RechercherLesEquipesQualifieesAuDebut (competition, new List<int>(), annee);
        List<int> equipesUtilisees = new List<int>();

        if (TypeRepartition == 0) // On mets en random les équipes
          Listes_SVC.Shuffle (equipesQualifieesDebut);

        int nbEquipesTotal = _nombreEquipesTotal;
        int nombreMatchs = _nombreMatchs;
        int premierTourDeLaFinale = 0;

        // Finds the opening round code from the configured brackets for the full team count. Only
        // brackets of that round are then grouped, one group per IdGroupe.
        pTour = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase (_listeBrackets, 0, nbEquipesTotal);

        List<KeyValuePair<byte, List<CompetitionBracket>>> paires =
          _listeBrackets
          .Where (u => u.Tour == pTour)
          .GroupBy (u => u.IdGroupe)
          .Select (u => new KeyValuePair<byte, List<CompetitionBracket>> (u.Key, u.ToList ()))
          .ToList ();

        if (paires == null || paires.Count == 0)
        {
          // Si null ou vide on génère les brackets par défaut
          paires = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut (competition.Id, pTour, this,
            phasePrecedente, NombreEquipesTotal)
            .GroupBy (u => u.IdGroupe)
            .Select (u => new KeyValuePair<byte, List<CompetitionBracket>> (u.Key, u.ToList ()))
            .ToList ();
        }

        DateTime estiDate =
         RechercherDateDeFinDeLaCompetitionEstimee (competition, DateDebutPhase, pTour, annee);

        // The limit is the season-end day and month in the year after annee, moved 4 days earlier.
        DateTime finSasion = new DateTime (annee + 1, Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day).AddDays (-4);
        // If the estimated finish reaches that limit and the phase starts more than 3 days from
        // today, the start is pulled back to 3 days from today, and the estimate moves by the same
        // amount. Example: a start 10 days away gives daysEnMoins 7, so the phase starts 3 days
        // out.
        if (estiDate >= finSasion && DateDebutPhase - Partie_Memoire.DateActuelle > new TimeSpan (3, 0, 0, 0))
        {
          int daysEnMoins = Convert.ToInt32 (System.Math.Round ((DateDebutPhase - Partie_Memoire.DateActuelle).TotalDays)) - 3; // On veut au moins 3 jours
          DateDebutPhase = DateDebutPhase.AddDays (-daysEnMoins);
          estiDate = estiDate.AddDays (-daysEnMoins);
        }

        // The gap is shrunk only while this round is scheduled and is restored from ecartInitial
        // at the end. Example: a gap of 4 with an estimate 12 days late gives 2. A gap of 3 with 6
        // days late fails both first tests and gives 2. A gap of 2 always gives 1.
        byte ecartInitial = (byte)_ecartMatchs;
        if (_ecartMatchs >= 2 && estiDate >= finSasion)
        {
          if (estiDate - finSasion > new TimeSpan (10, 0, 0, 0) && _ecartMatchs > 2)
          {
            _ecartMatchs = (byte)(_ecartMatchs - 2);
          } else if (estiDate - finSasion > new TimeSpan (4, 0, 0, 0) && _ecartMatchs > 3)
          {
            _ecartMatchs = (byte)(_ecartMatchs - 2);
          } else
          {
            _ecartMatchs = (byte)(_ecartMatchs - 1);
          }
        }

        // One instance adjusts every match date of this round; its last argument is true once the
        // gap is 1 or less.
        DeterminerDateMatch ddm = new DeterminerDateMatch (equipesQualifieesDebut, -3, 15, _ecartMatchs <= 1);
        for (int nGroupe = 0; nGroupe < paires.Count; nGroupe++)
        {
          List<CompetitionBracket> pListeBracket = paires[nGroupe].Value;
          byte codeGroupe = paires[nGroupe].Key;

          int indexMatch = 0;

          // On sauvegarde le nombre de brackets max pour cette liste
          int nombreMatchsPlayoff = pListeBracket.OrderByDescending (u => u.IndexMatch).FirstOrDefault ().IndexMatch + 1;
          pTour = pListeBracket[0].Tour;

          // On va checker si on a atteint la finale, ou pas
          bool laFinale = nombreMatchsPlayoff == 1;
          // A single pairing marks the final: its leg count comes from _nombreMatchsFinale, and
          // the closing event is flagged through premierTourDeLaFinale.
          if (laFinale)
          {
            nombreMatchs = _nombreMatchsFinale;
            premierTourDeLaFinale = 1;
          }

          while (indexMatch < nombreMatchsPlayoff) // On traite chaque match, chaque playoff peut avoir un nombre différent de matchs, on traite playoff par playoff
          {
            List<CompetitionBracket> brackets = pListeBracket
              .Where (u => u.IndexMatch == indexMatch) // On cherche les deux brackets correspondant à ce match
              .OrderBy (u => u.Id)
              .ToList ();

            // Only an index with exactly two brackets becomes a match; any other count is skipped
            // without a log entry.
            if (brackets != null && brackets.Count == 2)
            {
              // On recherche ici, donc pour le premier tour, les équipes qui ont un classement
              int equipeA = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket (this, brackets[0], phasePrecedente, annee, equipesQualifieesDebut);
              int equipeB =
                Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket (this, brackets[1], phasePrecedente, annee, equipesQualifieesDebut);

              Equipe eA = Equipes_SVC.RechercherEquipeParId (equipeA);
              Equipe eB = Equipes_SVC.RechercherEquipeParId (equipeB);

              int idConferenceMatch = brackets[0].IdConference;

              DateTime dateDuMatch = DateDebutPhase;

              // On garde les équipes qui ne faisaient pas partie des qualifiées du début, on les ajoute après
              if (!equipesQualifieesDebut.Contains (equipeA))
              {
                equipesUtilisees.Add (equipeA);
              }

              if (!equipesQualifieesDebut.Contains (equipeB))
              {
                equipesUtilisees.Add (equipeB);
              }

              Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe (competition, this, equipeA);
              Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe (competition, this, equipeB);

              int classementEquipeA = 1;
              int classementEquipeB = 2;

              // For these provenance types, the teams' rankings in the previous phase decide who
              // hosts the first leg. For other types, the defaults 1 and 2 give team A the first
              // home leg.
              if (brackets[0].TypeProvenanceEquipes == 0 ||
                 brackets[0].TypeProvenanceEquipes == 2 ||
                 brackets[0].TypeProvenanceEquipes == 1)
              {
                // CAS ou on préfère mettre l'équipe qui a le plus gros classement à domicile à l'aller. Mais est ce toujours le cas ??
                classementEquipeA = Classements_SVC.RechercherClassementEquipe (phasePrecedente, equipeA, annee);
                classementEquipeB = Classements_SVC.RechercherClassementEquipe (phasePrecedente, equipeB, annee);
              }

              int homeIDUtilise = 0;
              int awayIdUtilise = 0;

              // The lower ranking number hosts the odd legs; on equal rankings, team B does.
              if (classementEquipeA < classementEquipeB)
              {
                homeIDUtilise = equipeA;
                awayIdUtilise = equipeB;
              } else
              {
                homeIDUtilise = equipeB;
                awayIdUtilise = equipeA;
              }

              // ON CREE DONC UN PLAYOFF.. ET ON OPTIMISE LE CALENDRIER  POUR QU'IL SOIT LE PLUS SERRE POSSIBLE = PERMET DE TESTER LES NOUVEAUX JOURS, ...
              for (int i = 1; i <= nombreMatchs; i++)
              {
                int equipeHome;
                int equipeAway;

                // On permutte si c'est un match pair
                if (i % 2 == 0)
                {
                  equipeHome = awayIdUtilise;
                  equipeAway = homeIDUtilise;
                } else
                {
                  equipeHome = homeIDUtilise;
                  equipeAway = awayIdUtilise;
                }


                // On recherche les équipes
                Equipe eHome = eB;
                if (equipeHome == eA.IdEquipe)
                {
                  eHome = eA;
                }

                // On cherche le jour du match
                DayOfWeek jourDuMatch = RechercherLeJourAuquelSeDisputeLeMatch (i, 0, 0, pTour, dateDuMatch.DayOfWeek);
                for (; dateDuMatch.DayOfWeek != jourDuMatch; dateDuMatch = dateDuMatch.AddDays (1))
                {
                }

                // Only a club team supplies a venue id; any other host gets 0.
                CalendrierMatch match = new CalendrierMatch (idCompetition, equipeHome, equipeAway
                , eHome is EquipeClub ? ((EquipeClub)eHome).IdSalle : 0
                , dateDuMatch, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, pTour, 0, Id, codeGroupe);

                ddm.DeterminerDateDuMatch (match);

                if (dateDuMatchfa.CompareTo (match.DateDuMatch) < 0)
                {
                  dateDuMatchfa = match.DateDuMatch;
                }

                // The id read after persisting links the match to its leg number i and pairing
                // index, the same keys RetournerLeClassementFinalDeLaPhase queries.
                Calendrier_DAO.PersisterUnMatch (match);
                int idMatch = match.IdMatch;

                // On ajoute le lien du match dans playoff_correspondance
                Calendrier_SVC.AjouterPlayoffsCorrespondance (idCompetition, idMatch, (byte)i, (byte)indexMatch
                  , pTour, annee, idConferenceMatch, codeGroupe, Id);

                // A playoff check is scheduled for the day after each leg.
                DateTime dateMatch = match.DateDuMatch.AddDays (1);
                Evenements_SVC.AjouterEvenement (0, dateMatch.Day, dateMatch.Month, dateMatch.Year,
                  new LibSVC.Evenements.VerifierPlayoff (), idCompetition, indexMatch, pTour, idMatch, idConferenceMatch,
                  Id, codeGroupe, 0, 0);

                // When the phase has fixed match days, the next date is searched with a divisor of
                // 1; otherwise the current gap is used.
                int div = 1;
                if (_listeJoursDeMatch.Count == 0)
                {
                  div = _ecartMatchs;
                }

                dateDuMatch = RechercherLaProchaineDate (dateDuMatch, i, annee,
                  pTour, div); // On choisi un nouveau jour pour le prochain match
              }
            }
            indexMatch++;
          }
        }

        // Teams found through brackets but absent from the initial qualified list are appended
        // here, so objectives are inserted for every team in this round.
        equipesQualifieesDebut.AddRange (equipesUtilisees);

        InsererLesObjectifsDesEquipes (competition, equipesQualifieesDebut, DateDebutPhase);

        // The closing event falls the day after the latest leg. It ends the phase when no round
        // follows or the next round passes TourMax; otherwise it ends only this round.
        dateDuMatchfa = dateDuMatchfa.AddDays (1);
        byte tourSuivant = Calendrier_CONSTANTES.RechercherTourSuivant (pTour);
        if (tourSuivant == 200 || (TourMax != 0 && tourSuivant > TourMax))
        {
          Evenements_SVC.AjouterEvenement (0, dateDuMatchfa.Day, dateDuMatchfa.Month, dateDuMatchfa.Year
            , new FinPhase (), idCompetition, Id, 0, 0, 0, 0, 0, 0, premierTourDeLaFinale);
        } else
        {
          Evenements_SVC.AjouterEvenement (0, dateDuMatchfa.Day, dateDuMatchfa.Month, dateDuMatchfa.Year
            , new FinTourPhase (), idCompetition, (int)pTour, Id, 0, 0, 0, 0, 0, premierTourDeLaFinale);
        }

        // On update la phase + la compétition
        Competitions_SVC.UpdateAvancementChampionnat (idCompetition, Ordre);
        // Restores the gap shrunk above, so the next round starts from the configured value.
        _ecartMatchs = ecartInitial;
      } catch (Exception edds)
      {
        Monitoring.Exception (edds, GetType () + " > " + MethodInfoHelper.GetCurrentMethod ());
      }
    }

    /// <summary>
    /// Schedules every leg of round tour once ancien_tour is over, then one event that closes
    /// either that round or the phase.
    /// </summary>
    private void CreerTourSuivant (Competition competition, byte tour, byte ancien_tour)
    {
      try
      {
        short annee = Calculs.GetAnneeDebut ();
        PhaseCompetition previousP = competition.Regles.RechercherPhaseDepuisIndex ((byte)(_ordre - 1));

        DateTime dateDuDerMatch = new DateTime ();

        int numClubCompetition = competition.Id;

        // nombreMatches is this round's pairing count taken from the round code, while
        // nombreMatchs is the leg count per pairing.
        int nombreMatches = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour (tour);
        int nombreMatchs = _nombreMatchs;

        int nbParties = 0;

        // The start is the first Monday from tomorrow onward (tomorrow itself if it is a Monday).
        // RechercherLaProchaineDate then moves it on, using the finished round.
        DateTime dDebutJr = Partie_Memoire.DateActuelle.AddDays (1);
        for (; dDebutJr.DayOfWeek != DayOfWeek.Monday; dDebutJr = dDebutJr.AddDays (1))
        {
        }

        // Il est important que le prochain match soit placé à une certaine marge de compèt
        dDebutJr = RechercherLaProchaineDate (dDebutJr, 0, annee, ancien_tour, 0);

        List<KeyValuePair<byte, List<CompetitionBracket>>> paires =
                 _listeBrackets
                    .Where (u => u.Tour == tour)
                    .GroupBy (u => u.IdGroupe)
                    .Select (u => new KeyValuePair<byte, List<CompetitionBracket>> (u.Key, u.ToList ()))
                    .ToList ();

        // Default brackets for this round are built from the previous phase, the pairing count and
        // the finished round.
        if (paires == null || paires.Count == 0)
        {
          // Si null ou vide on génère les brackets par défaut
          paires = CompetitionBrackets_SVC.GenererDesBracketsTourSuivantParDefaut (competition.Id, tour, this
              , previousP, nombreMatches, ancien_tour)
              .GroupBy (u => u.IdGroupe)
              .Select (u => new KeyValuePair<byte, List<CompetitionBracket>> (u.Key, u.ToList ()))
              .ToList ();
        }

        DateTime estiDateFinitionChampionnat =
        RechercherDateDeFinDeLaCompetitionEstimee (competition, dDebutJr, tour, annee);

        DateTime finSasion = new DateTime (annee + 1, Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day).AddDays (-4);

        // The same pull-back as in the first round, measured from this round's start date.
        if (estiDateFinitionChampionnat >= finSasion && dDebutJr - Partie_Memoire.DateActuelle > new TimeSpan (3, 0, 0
                                                                                                   , 0))
        {
          int daysEnPlus =
            Convert.ToInt32 (System.Math.Round ((dDebutJr - Partie_Memoire.DateActuelle).TotalDays)) - 3; // On veut au moins 3 jours
          dDebutJr = dDebutJr.AddDays (-daysEnPlus);
          estiDateFinitionChampionnat = estiDateFinitionChampionnat.AddDays (-daysEnPlus);
        }

        // The same shrinking rule as in CreerPremierTour, restored after scheduling.
        byte ecartInitial = (byte)_ecartMatchs;
        if (_ecartMatchs >= 2 && estiDateFinitionChampionnat >= finSasion)
        {
          if (estiDateFinitionChampionnat - finSasion > new TimeSpan (10, 0, 0, 0) && _ecartMatchs > 2)
          {
            _ecartMatchs = (byte)(_ecartMatchs - 2);
          } else if (estiDateFinitionChampionnat - finSasion > new TimeSpan (4, 0, 0, 0) && _ecartMatchs > 3)
          {
            _ecartMatchs = (byte)(_ecartMatchs - 2);
          } else
          {
            _ecartMatchs = (byte)(_ecartMatchs - 1);
          }
        }

        // The helper gets an empty team list here, whereas the first round passed it the qualified
        // teams.
        DeterminerDateMatch ddm = new DeterminerDateMatch (new List<int>(), -3, 15, _ecartMatchs <= 1);

        for (int nGroupe = 0; nGroupe < paires.Count; nGroupe++)
        {
          List<CompetitionBracket> pListeBracket = paires[nGroupe].Value;
          byte codeGroupe = paires[nGroupe].Key;

          // On va checker si on a atteint la finale, ou pas
          if (nombreMatches == 1)
          {
            nombreMatchs = _nombreMatchsFinale;
            nbParties = 1;
          }

          int indexMatch = 0;
          // tour is replaced by the code stored on the group's first bracket, and the links and
          // events below use that code.
          tour = pListeBracket[0].Tour;

          int i = 0;
          // Pairings are walked up to the count from the round code; an index with other than two
          // brackets produces no match.
          while (indexMatch < nombreMatches)
          {
            // On cherche les brackets du match concerné qui sont ENFIN associées à des résultats
            List<CompetitionBracket> brackets = pListeBracket
              .Where (u => u.IndexMatch == indexMatch)
              .OrderBy (u => u.Id)
              .ToList ();

            if (brackets != null && brackets.Count == 2)
            {
              CompetitionBracket bA = brackets[0];
              CompetitionBracket bB = brackets[1];

              int idConferenceMatch = brackets[0].IdConference;

              int equipeA = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket (this, bA, previousP, annee, new List<int>());
              int equipeB = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket (this, bB, previousP, annee, new List<int>());

              Equipe eA = Equipes_SVC.RechercherEquipeParId (equipeA);
              Equipe eB = Equipes_SVC.RechercherEquipeParId (equipeB);

              // Each pairing restarts from the round's start date, so the pairings of a round
              // overlap in the calendar.
              DateTime dDebutM = dDebutJr;

              // On mets le mieux classé à domicile à l'aller, mais ce n'est pas toujours le cas
              int homeTeamClassement = Classements_SVC.RechercherClassementEquipe (previousP, equipeA, annee);
              int awayTeamClassement = Classements_SVC.RechercherClassementEquipe (previousP, equipeB, annee);

              int homeIdUse = 0;
              int awayIdUse = 0;
              if (homeTeamClassement < awayTeamClassement)
              {
                awayIdUse = equipeB;
                homeIdUse = equipeA;
              } else
              {
                awayIdUse = equipeA;
                homeIdUse = equipeB;
              }

              // ON CREE DONC UN PLAYOFF.. ET ON OPTIMISE LE CALENDRIER  POUR QU'IL SOIT LE PLUS SERRE POSSIBLE = PERMET DE TESTER LES NOUVEAUX JOURS, ...
              for (i = 1; i <= nombreMatchs; i++)
              {
                int equipeHome;
                int equipeAway;

                // On permutte si c'est un match pair
                if (i % 2 == 0)
                {
                  equipeHome = awayIdUse;
                  equipeAway = homeIdUse;
                } else
                {
                  equipeHome = homeIdUse;
                  equipeAway = awayIdUse;
                }

                // On recherche les équipes
                Equipe h = eB;
                if (equipeHome == eA.IdEquipe)
                {
                  h = eA;
                }

                // On cherche le jour du match
                // On fait une copie pour la propager au fil des matchs
                DayOfWeek jourDuMatch = RechercherLeJourAuquelSeDisputeLeMatch (i, 0, 0, tour, dDebutM.DayOfWeek);
                for (; dDebutM.DayOfWeek != jourDuMatch; dDebutM = dDebutM.AddDays (1))
                {
                }

                CalendrierMatch match = new CalendrierMatch (numClubCompetition, equipeHome, equipeAway
                , h is EquipeClub ? ((EquipeClub)h).IdSalle : 0
                , dDebutM, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0, Id, codeGroupe);

                ddm.DeterminerDateDuMatch (match);

                if (dateDuDerMatch.CompareTo (match.DateDuMatch) < 0)
                {
                  dateDuDerMatch = match.DateDuMatch;
                }

                Calendrier_DAO.PersisterUnMatch (match);
                int idMatch = match.IdMatch;

                // On ajoute le lien du match dans playoff_correspondance
                Calendrier_SVC.AjouterPlayoffsCorrespondance (numClubCompetition, idMatch, (byte)i, (byte)indexMatch
                  , tour, annee, idConferenceMatch, codeGroupe, Id);

                DateTime dateMatch = match.DateDuMatch.AddDays (1);
                // On programme l'évènement 
                Evenements_SVC.AjouterEvenement (0, dateMatch.Day, dateMatch.Month, dateMatch.Year,
                  new LibSVC.Evenements.VerifierPlayoff (), numClubCompetition, indexMatch, tour, idMatch, idConferenceMatch
                , Id, codeGroupe, 0, nbParties);

                int div = 1;
                if (_listeJoursDeMatch.Count == 0)
                {
                  div = _ecartMatchs;
                }

                // On choisi un nouveau jour pour le prochain match
                dDebutM = RechercherLaProchaineDate (dDebutM, i, annee, tour, div);
              }
            }
            indexMatch++;
          }
        }
        // The closing event falls the day after the latest leg of the round, as in the first
        // round.
        dateDuDerMatch = dateDuDerMatch.AddDays (1);

        byte tourS = Calendrier_CONSTANTES.RechercherTourSuivant (tour);
        if (tourS == 200 || (TourMax != 0 && tourS > TourMax))
        {
          Evenements_SVC.AjouterEvenement (0, dateDuDerMatch.Day, dateDuDerMatch.Month, dateDuDerMatch.Year
            , new FinPhase (), numClubCompetition, Id, 0, 0, 0, 0, 0, 0, nbParties);
        } else
        {
          Evenements_SVC.AjouterEvenement (0, dateDuDerMatch.Day, dateDuDerMatch.Month, dateDuDerMatch.Year
            , new FinTourPhase (), numClubCompetition, tour, Id, 0, 0, 0, 0, 0, nbParties);
        }

        // On update la phase + la compétition
        Competitions_SVC.UpdateAvancementChampionnat (numClubCompetition, Ordre);
        _ecartMatchs = ecartInitial;
      } catch (Exception efff)
      {
        Monitoring.Exception (efff, GetType () + " > " + MethodInfoHelper.GetCurrentMethod ());
      }
    }

    public override string NomPhase
    {
      get
      {
        // A non-empty forced name takes precedence over the localized default.
        if (NomPhaseForce.Length > 0)
        {
          return NomPhaseForce;
        }

        return Localisation.GetStringFromResources ("PLAYOFFS");
      }
    }

    #region DescriptionFormat

    /// <summary>
    /// Example: 2 legs per pairing and 1 in the final gives the two-leg text, then a line break and
    /// the one-leg final text, provided _tourMax is 0 or 80.
    /// </summary>
    public override string DescriptionFormat
    {
      get
      {
        string format = String.Empty;

        if (_nombreMatchs == 1)
        {
          format = Localisation.GetStringFromResources ("PHASE_PLAYOFFS_FORMAT_1");
        } else if (_nombreMatchs == 2)
        {
          format = Localisation.GetStringFromResources ("PHASE_PLAYOFFS_FORMAT_2");
        } else
        {
          // The #nb placeholder is replaced with the leg count per pairing.
          format = Localisation.GetStringFromResources ("PHASE_PLAYOFFS_FORMAT_X").Replace ("#nb", _nombreMatchs.ToString ());
        }

        if (_nombreMatchs != _nombreMatchsFinale)
        {
          if (_tourMax == 0 || _tourMax == 80) // Si on retient les finales
          {
            format += "<BR> ";

            if (_nombreMatchsFinale == 1)
            {
              format += Localisation.GetStringFromResources ("PHASE_PLAYOFFS_FORMAT_1_FINALE");
            } else if (_nombreMatchsFinale == 2)
            {
              format += Localisation.GetStringFromResources ("PHASE_PLAYOFFS_FORMAT_2_FINALE");
            } else
            {
              format += Localisation.GetStringFromResources ("PHASE_PLAYOFFS_FORMAT_X_FINALE").Replace ("#nb", _nombreMatchsFinale.ToString ());
            }
          }
        }

        return format;
      }
    }
  }

  #endregion DescriptionFormat
}
