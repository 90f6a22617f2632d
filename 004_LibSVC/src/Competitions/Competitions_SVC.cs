/*
 * Static service layer for competitions that sends id lookups to the club service (ids below
 * 10000) or the national service (10000 and up), and builds friendly or cup competitions from raw
 * parameters. Higher-level tasks such as applying a finished match, settling a playoff series,
 * scheduling a switch between playable and not playable, and writing group standings all go
 * through RechercherCompetitionParId, so that id routing is shared by nearly every method. Most
 * methods catch exceptions, log them through Monitoring and return a default such as null, an
 * empty list or an empty string. Several methods read the current SQLite connection from
 * Connexion_Bdd and, when its second tuple item is true, close or reset it before returning.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using LibBDD;
using LibDAO.Calendriers;
using LibDAO.Competitions;
using LibDAO.Evenements;
using LibDAO.Objectifs;
using LibDAO.Statistiques;
using LibLOCA;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Amicaux;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Coupes;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.Equipes;
using LibMETIER.Evenements;
using LibMETIER.Joueurs;
using LibMETIER.Objectifs;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibSVC.Competitions.Phases;
using LibSVC.Competitions.Resumes;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Objectifs;
using LibSVC.Recompenses;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions
{
	public class Competitions_SVC
	{
		private const string nomClasse = "Competitions_SVC";

		/// <summary>
		/// Les types de simulation qu'on donne à une compétition (Competition.TypeDeSimulation) :
		/// Progressif pour une compétition qu'on ne joue plus
		/// </summary>
		public enum TypesSimulationCompetition : byte
		{
			Progressif = LibCONSTANTES.ConstCompetition.TYPE_SIMULATION.SUPER_SIMPLE
		}

		/// <summary>
		/// Id 0 gives a fresh, empty CompetitionAmicale without any lookup. Any other id goes to a
		/// service by range, for example 42 to the club service and 10005 to the national service.
		/// If a lookup throws, the error is logged and null is returned.
		/// </summary>
		public static Competition RechercherCompetitionParId(int id_competition)
		{
			Competition competition = null;
			try
			{
				if (id_competition == 0)
				{
					competition = new CompetitionAmicale();
				}
				else if (id_competition < 10000)
				{
					competition = CompetitionsClubs_SVC.RechercherCompetitionParId(id_competition);
				}
				else
				{
					competition = CompetitionsNationales_SVC.RechercherCompetitionParId(id_competition);
				}
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherCompetitionParId"));
			}
			return competition;
		}

		/// <summary>
		/// The jouable flag is passed only to the club query. National competitions are always all
		/// added, after the club ones.
		/// </summary>
		public static List<Competition> RechercherToutesLesCompetitions(bool jouable = false)
		{
			List<Competition> list = new List<Competition>();
			list.AddRange(CompetitionsClubs_SVC.RechercherToutesLesCompetitions(jouable));
			list.AddRange(CompetitionsNationales_SVC.RechercherToutesLesCompetitions());
			return list;
		}

		/// <summary>
		/// Next(0, 10) returns 0 to 9, so values 0 to 6 pick a club competition (about 7 draws in
		/// 10) and 7 to 9 pick a national one from the in-memory store.
		/// </summary>
		public static int RechercherCompetitionAuHasard()
		{
			int result = 0;
			if (Partie_Memoire.random.Next(0, 10) < 7)
			{
				result = CompetitionsClubs_SVC.RechercherCompetitionAuHasard();
			}
			else
			{
				result = CompetitionsNationales_Memoire.RechercherCompetitionAuHasard();
			}
			return result;
		}

		/// <summary>
		/// Reads Sexe from whichever competition the id routing in RechercherCompetitionParId
		/// returns.
		/// </summary>
		public static byte RechercherLeSexeDeLaCompetition(int id_competition)
		{
			return RechercherCompetitionParId(id_competition).Sexe;
		}

		/// <summary>
		/// Checks run in this order. Type 2 always gives a CompetitionAmicale, built from the
		/// looked-up competition when id is positive. Otherwise a positive id gives the stored
		/// competition. Otherwise type 50 builds a CompetitionCoupe from country and sex. Anything
		/// else gives a bare Competition. Errors are logged and return null.
		/// </summary>
		public static Competition RechercherCompetitionDepuisLesParametres(int id_competition, byte type_competition, int pays_id, byte sexe)
		{
			Competition competition = null;
			try
			{
				if (type_competition == 2)
				{
					if (id_competition > 0)
					{
						competition = new CompetitionAmicale(RechercherCompetitionParId(id_competition));
					}
					else
					{
						competition = new CompetitionAmicale();
					}
				}
				else if (id_competition > 0)
				{
					competition = RechercherCompetitionParId(id_competition);
				}
				else if (type_competition == 50)
				{
					competition = new CompetitionCoupe(pays_id, sexe);
				}
				else
				{
					competition = new Competition();
				}
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherCompetitionDepuisLesParametres"));
			}
			return competition;
		}

		public static byte RechercherAvancementDeLaCompetition(int id_competition)
		{
			return Championnats_DAO.RechercherAvancementDuChampionnat(id_competition);
		}

		/// <summary>
		/// Only CompetitionClub instances are filled. The team list is loaded for the current game
		/// year both for this competition and for the id returned by
		/// RechercherIdCompetitionEspoirAssociee, when that id is positive. Both loads share the
		/// one current connection, which is closed at the end only when Item2 is true.
		/// </summary>
		public static void RemplirEquipesCompetitions(Competition competition)
		{
			try
			{
				DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();
				SQLiteConnection item = currentSQLiteConnection.Item1;
				if (competition is CompetitionClub)
				{
					int num = CompetitionsClubs_SVC.RechercherIdCompetitionEspoirAssociee(competition.Id);
					CompetitionsClubs_SVC.RechercherCompetitionParId(competition.Id).RemplirListeEquipe(item, Partie_Memoire.DateActuelle.Year);
					if (num > 0)
					{
						CompetitionsClubs_SVC.RechercherCompetitionParId(num).RemplirListeEquipe(item, Partie_Memoire.DateActuelle.Year);
					}
				}
				if (currentSQLiteConnection.Item2)
				{
					item.Close();
				}
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod("RemplirEquipesCompetitions"));
			}
		}

		/// <summary>
		/// Loads every competition, with the jouable default of false, and leaves the matching and
		/// ordering against the words to Filtres_Competitions_SVC.TrierSelonNom.
		/// </summary>
		public static List<Competition> RechercherToutesLesCompetitions(string[] mots)
		{
			List<Competition> list_competitions = RechercherToutesLesCompetitions();
			return Filtres_Competitions_SVC.TrierSelonNom(mots, list_competitions);
		}

		public static List<Competition> RechercherToutesLesCompetitionsQuiOntDesRecompensesSemaines()
		{
			return (from u in RechercherToutesLesCompetitions()
				where u.Regles.InformationsRecompenses.AuMoinsUneRecompenseSemaineAGenerer
				select u).ToList();
		}

		/// <summary>
		/// Each DAO tuple is read as (competition id, country id, competition type) and handed to
		/// RechercherCompetitionDepuisLesParametres together with the team's sex. Null results,
		/// such as failed lookups, are dropped rather than added.
		/// </summary>
		public static List<Competition> RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee(Equipe equipe)
		{
			List<Competition> list = new List<Competition>();
			List<Tuple<int, int, byte>> list2 = Championnats_DAO.RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee(equipe.IdEquipe);
			for (int i = 0; i < list2.Count; i++)
			{
				Competition competition = RechercherCompetitionDepuisLesParametres(list2[i].Item1, list2[i].Item3, list2[i].Item2, equipe.Sexe);
				if (competition != null)
				{
					list.Add(competition);
				}
			}
			return list;
		}

		/// <summary>
		/// Builds the distinct, non-zero team ids that appear home or away in the competition's
		/// calendar, in first-seen order. Id 0 is skipped on either side. On error, the ids
		/// gathered so far are returned.
		/// </summary>
		public static List<int> RechercherLesEquipesDeLaCompetitionDepuisLeCalendrier(Competition _competition)
		{
			List<int> list = new List<int>();
			try
			{
				List<CalendrierMatch> list2 = Calendrier_DAO.RechercherMatchParChampionnat(_competition.Id);
				for (int i = 0; i < list2.Count; i++)
				{
					if (list2[i].EquipeHome != 0 && !list.Contains(list2[i].EquipeHome))
					{
						list.Add(list2[i].EquipeHome);
					}
					if (list2[i].EquipeAway != 0 && !list.Contains(list2[i].EquipeAway))
					{
						list.Add(list2[i].EquipeAway);
					}
				}
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesDeLaCompetitionDepuisLeCalendrier"));
			}
			return list;
		}

		/// <summary>
		/// Produces text only for a PhaseClassement. TypeClassement 0, 1 and 2 choose the classic,
		/// groups and conference sentence builders. Any other value, or any other phase type,
		/// returns an empty string, and so does an exception.
		/// </summary>
		public static string RechercherLeResumeDeLaJourneeString(Competition competition, PhaseCompetition phase, short annee, byte journee, GererRecompensesJoueurs_SVC stats)
		{
			string text = string.Empty;
			try
			{
				RoundSummary roundSummary = new RoundSummary(stats.ListeStatistiques);
				if (phase is PhaseClassement)
				{
					switch (phase.TypeClassement)
					{
					case 0:
						text = roundSummary.DetermineSentencesClassic(competition, phase, annee, journee);
						break;
					case 1:
						text = roundSummary.DetermineSentencesGroups(competition, phase, annee, journee);
						break;
					case 2:
						text = roundSummary.DetermineSentencesConference(competition, phase, annee, journee);
						break;
					}
				}
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherLeResumeDeLaJourneeString"));
				return string.Empty;
			}
			return text;
		}

		/// <summary>
		/// An id of zero or below returns false without a lookup.
		/// </summary>
		public static bool EstCeQueLeChampionnatEstJouable(int id_competition)
		{
			if (id_competition > 0)
			{
				return EstCeQueLeChampionnatEstJouable(RechercherCompetitionParId(id_competition));
			}
			return false;
		}

		/// <summary>
		/// Any nonzero TypeDeSimulation counts as playable.
		/// </summary>
		public static bool EstCeQueLeChampionnatEstJouable(Competition competition)
		{
			return competition.TypeDeSimulation != 0;
		}

		/// <summary>
		/// Returns true at the first playable club competition. An empty list gives false.
		/// </summary>
		public static bool EstCeQueUnChampionnatEstJouable(List<CompetitionClub> liste)
		{
			for (int i = 0; i < liste.Count; i++)
			{
				if (EstCeQueLeChampionnatEstJouable(liste[i]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The switch is tied to 30 June of the year after GetAnneeDebut(); a start year of 2023
		/// gives 2024-06-30. If the game date has already reached that day, the event is built in
		/// memory and its function runs at once. Otherwise it is stored through Evenements_SVC to
		/// fire on that date.
		/// </summary>
		public static void FairePasserUneCompetitionNonJouable(int id_competition)
		{
			try
			{
				DateTime dateTime = new DateTime(Calculs.GetAnneeDebut() + 1, 6, 30);
				if (Partie_Memoire.DateActuelle >= dateTime)
				{
					Evenement evenement = new Evenement(0, (byte)dateTime.Day, (byte)dateTime.Month, (short)dateTime.Year, new PasserUneCompetitionNonJouable(), id_competition, 0, 0, 0, 0, 0, 0, 0, 0, string.Empty);
					evenement.Fonction.Start(new ReqEvenement
					{
						Evenement = evenement
					});
				}
				else
				{
					Evenements_SVC.AjouterEvenement(0, dateTime, new PasserUneCompetitionNonJouable(), id_competition, 0, 0, 0, 0, 0, 0, 0, 0, string.Empty);
				}
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod("FairePasserUneCompetitionNonJouable"));
			}
		}

		/// <summary>
		/// Same date rule as FairePasserUneCompetitionNonJouable. The only difference is that
		/// type_simulation goes into the event's second argument slot, next to the competition id.
		/// </summary>
		public static void FairePasserUneCompetitionJouable(int id_competition, byte type_simulation)
		{
			try
			{
				DateTime dateTime = new DateTime(Calculs.GetAnneeDebut() + 1, 6, 30);
				if (Partie_Memoire.DateActuelle >= dateTime)
				{
					Evenement evenement = new Evenement(0, (byte)dateTime.Day, (byte)dateTime.Month, (short)dateTime.Year, new PasserUneCompetitionJouable(), id_competition, type_simulation, 0, 0, 0, 0, 0, 0, 0, string.Empty);
					evenement.Fonction.Start(new ReqEvenement
					{
						Evenement = evenement
					});
				}
				else
				{
					Evenements_SVC.AjouterEvenement(0, dateTime, new PasserUneCompetitionJouable(), id_competition, type_simulation, 0, 0, 0, 0, 0, 0, 0, string.Empty);
				}
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod("FairePasserUneCompetitionJouable"));
			}
		}

		/// <summary>
		/// All updates share one transaction, so a failure on any competition rolls back every
		/// earlier update in the list. Rollback is tried only while the transaction still has a
		/// connection.
		/// </summary>
		public static void MettreAJourLesTypesDeSimulationDesCompetitions(List<Competition> _competitions)
		{
			SQLiteTransaction sQLiteTransaction = null;
			try
			{
				sQLiteTransaction = Connexion_Bdd.CommencerTransaction();
				for (int i = 0; i < _competitions.Count; i++)
				{
					MettreAJourLeTypeDeSimulationDUneCompetition(_competitions[i]);
				}
				Connexion_Bdd.CommiterTransaction(sQLiteTransaction);
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod("MettreAJourLesTypesDeSimulationDesCompetitions"));
				if (sQLiteTransaction != null && sQLiteTransaction.Connection != null)
				{
					Connexion_Bdd.AnnulerTransaction(sQLiteTransaction);
				}
			}
		}

		/// <summary>
		/// Saves the competition's simulation type, then copies that same type onto each associated
		/// competition, looked up by id, and saves it too. This keeps linked competitions in step.
		/// </summary>
		public static void MettreAJourLeTypeDeSimulationDUneCompetition(Competition competition)
		{
			Championnats_DAO.MettreAJourLeTypeDeSimulationDUneCompetition(competition);
			for (int i = 0; i < competition.CompetitionsAssociees.Count; i++)
			{
				Competition competition2 = RechercherCompetitionParId(competition.CompetitionsAssociees[i].IdCompetition);
				competition2.TypeDeSimulation = competition.TypeDeSimulation;
				Championnats_DAO.MettreAJourLeTypeDeSimulationDUneCompetition(competition2);
			}
		}

		/// <summary>
		/// Looks for pending events under this function name for the competition. When at least one
		/// exists, the first event's second argument is written into type_simulation, the same slot
		/// FairePasserUneCompetitionJouable fills, and true is returned. Otherwise type_simulation
		/// is left untouched.
		/// </summary>
		public static bool EstCeQueLaCompetitionSeraJouableAPartirDeLaSaisonProchaine(int id_competition, ref byte type_simulation)
		{
			List<IEvenement> list = Evenement.rechercherEvenementsParArgIdEtFonction("competitionJouableAPartirDeLaSaisonProchaine", id_competition);
			if (list.Count > 0)
			{
				type_simulation = (byte)list[0].Arg_id2;
				return true;
			}
			return false;
		}

		public static bool EstCeQueLaCompetitionNeSeraPlusJouableLaSaisonProchaine(int id_competition)
		{
			if (Evenement.rechercherEvenementsParArgIdEtFonction("competitionNonJouableAPartirDeLaSaisonProchaine", id_competition).Count > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Deletes every pending event with this function name for the competition. If there is
		/// none, nothing happens.
		/// </summary>
		public static void AnnulerLEvenementPassageCompetitionJouable(int id_competition)
		{
			List<IEvenement> list = Evenement.rechercherEvenementsParArgIdEtFonction("competitionJouableAPartirDeLaSaisonProchaine", id_competition);
			for (int i = 0; i < list.Count; i++)
			{
				Evenements_SVC.SupprimerEvenement(list[i]);
			}
		}

		public static void AnnulerLEvenementPassageCompetitionNonJouable(int id_competition)
		{
			List<IEvenement> list = Evenement.rechercherEvenementsParArgIdEtFonction("competitionNonJouableAPartirDeLaSaisonProchaine", id_competition);
			for (int i = 0; i < list.Count; i++)
			{
				Evenements_SVC.SupprimerEvenement(list[i]);
			}
		}

		public static void UpdateAvancementChampionnat(int id_competition, byte avancement)
		{
			Championnats_DAO.updateAvancementChampionnat(id_competition, avancement);
		}

		public static void AjouterAvancementChampionnat(int id_competition, byte avancement)
		{
			Championnats_DAO.AjouterAvancementChampionnat(id_competition, avancement);
		}

		/// <summary>
		/// Both teams' satisfaction records are loaded first and always saved at the end, even for
		/// type 2 matches, which skip the series, supporter-satisfaction and standings updates.
		/// Standing recalculation and the current round are recorded only for non-playoff matches.
		/// </summary>
		public static void FinMatchs(CalendrierMatch cm, int id_vic, int id_def, int score_home, int score_away, bool Playoff, bool save_changes)
		{
			try
			{
				Satisfaction satisfaction = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(id_vic);
				Satisfaction satisfaction2 = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(id_def);
				if (cm.Type_competition != 2)
				{
					StatistiqueComplementaireEquipe_SVC.AjouterVictoireALaSerie(id_vic, id_def, cm.IdCompetition);
					Satisfaction_SVC.SatisfactionSupporterApresMatch1(cm, ref satisfaction, ref satisfaction2, score_home, score_away, Playoff);
					FinMatchsSelonChampionnat(RechercherCompetitionParId(cm.IdCompetition), cm, id_vic, id_def, score_home, score_away, Playoff, save_changes);
					if (!Playoff)
					{
						Competitions_Memoire.DemanderAFaireLeClassement(cm.IdCompetition);
						Competitions_Memoire.SetJourneeChampionnat(cm.IdCompetition, cm.Journee, cm.IdPhase);
					}
				}
				// A summary is sent only when the user's club or national team plays, both team
				// ids are positive, and the score is neither exactly 30-0 nor 0-30.
				if (cm.EquipeHome == Partie_Memoire.Equipe_id || cm.EquipeAway == Partie_Memoire.Equipe_id || cm.EquipeHome == Partie_Memoire.EquipeNationaleId || cm.EquipeAway == Partie_Memoire.EquipeNationaleId)
				{
					if (cm.EquipeHome > 0 && cm.EquipeAway > 0 && (score_home != 30 || score_away != 0) && (score_home != 0 || score_away != 30))
					{
						Simulations.simulation.EnvoyerResumeMatch(cm, id_vic, id_def, score_home, score_away);
					}
				}
				Satisfaction_DAO.UpdateUneSatisfaction(satisfaction2);
				Satisfaction_DAO.UpdateUneSatisfaction(satisfaction);
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod("FinMatchs"));
			}
		}

		/// <summary>
		/// Win and loss counts are updated only when the match's phase is found and its
		/// TypeClassement is not 255.
		/// </summary>
		public static void FinMatchsSelonChampionnat(Competition competition, CalendrierMatch cm, int id_vic, int id_def, int score_home, int score_away, bool Playoff, bool save_changes)
		{
			PhaseCompetition phaseCompetition = competition.Regles.RechercherPhaseDepuisId(cm.IdPhase, true);
			if (phaseCompetition != null && phaseCompetition.TypeClassement != 255)
			{
				Classements_SVC.MettreAJourLesVictoiresDefaitesApresUnMatch(competition, cm, id_vic, id_def, phaseCompetition);
			}
		}

		/// <summary>
		/// The stored progress value is used as the phase index. The calendar is created only when
		/// that phase exists and Phases_SVC says it does not have to wait.
		/// </summary>
		public static void CreerCalendrierCompetition(int id_competition)
		{
			try
			{
				Competition competition = RechercherCompetitionParId(id_competition);
				byte avancement = RechercherAvancementDeLaCompetition(competition.Id);
				PhaseCompetition phaseCompetition = competition.Regles.RechercherPhaseDepuisIndex(avancement);
				if (phaseCompetition != null && !Phases_SVC.EstCeQueLaPhaseDoitAttendre(phaseCompetition))
				{
					phaseCompetition.CreerCalendrierPhase(competition);
				}
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierCompetition"));
			}
		}

		/// <summary>
		/// Settles one playoff series from its played results. The series is identified by
		/// competition, phase, round, start year, match index, conference and group. The required
		/// number of wins is half the series length, rounded up. If either team reaches it, the
		/// unplayed games of the series are removed. In round 80 of the competition's last phase,
		/// the loser also gets a final-defeat disappointment.
		/// </summary>
		public static void VerifierPlay(int id_champ, int index_match, int tour, int conference, int groupe, int finale, int id_phase)
		{
			try
			{
				DatabaseInfos currentSQLiteConnection = Connexion_Bdd.getCurrentSQLiteConnection();
				Competition competition = RechercherCompetitionParId(id_champ);
				// The cast assumes the phase id points to a PhaseElimination. Any other phase type
				// throws, and the exception is logged by the catch below.
				PhaseElimination phaseElimination = (PhaseElimination)competition.Regles.RechercherPhaseDepuisId(id_phase, true);
				int nbMatchs = phaseElimination.NombreMatchs;
				if (finale == 1)
				{
					nbMatchs = phaseElimination.NombreMatchsFinale;
				}
				string arg_cond_conf_gr = string.Concat(" AND DYN_playoff_correspondance.conference=", conference, " AND DYN_playoff_correspondance.groupe=", groupe);
				// Examples: a 7-game series needs 4 wins, a 2-leg tie needs 1, and a single game
				// needs 1.
				int victoiresNecessaires = Convert.ToInt32(Math.Ceiling((double)nbMatchs / 2.0));
				int anneeDebut = Calculs.GetAnneeDebut();
				string cmdText = "SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match  AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) AND DYN_resultat.id_match = DYN_calendrier.match_id  AND DYN_playoff_correspondance.id_competition=" + id_champ + "  AND DYN_playoff_correspondance.id_phase=" + id_phase + "  AND DYN_playoff_correspondance.tour=" + tour + "  AND DYN_playoff_correspondance.annee=" + anneeDebut + "  AND DYN_playoff_correspondance.index_match=" + index_match + " " + arg_cond_conf_gr;
				using (SQLiteCommand command = new SQLiteCommand(cmdText, currentSQLiteConnection.Item1))
				{
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						int victoiresEquipe0 = 0;
						int victoiresEquipe1 = 0;
						int nbResultats = 0;
						// equipes holds the two teams as they were home and away in the first
						// result read. victoiresEquipe0 and pointsEquipe0 count wins and points for
						// equipes[0]; victoiresEquipe1 and pointsEquipe1 do the same for
						// equipes[1]. Rows after the first are matched by side, since home and away
						// can swap between games.
						int[] equipes = new int[2];
						int pointsEquipe0 = 0;
						int pointsEquipe1 = 0;
						while (reader.Read())
						{
							if (nbResultats == 0)
							{
								equipes[0] = Convert.ToInt32(reader["equipe_home"]);
								equipes[1] = Convert.ToInt32(reader["equipe_away"]);
							}
							int scoreHome = Convert.ToInt32(reader["home_score"]);
							int scoreAway = Convert.ToInt32(reader["away_score"]);
							// When home wins, the winner is equipes[0] if equipes[0] is the home
							// team in this row, and equipes[1] otherwise. Points are credited by
							// side in the same way.
							if (scoreHome > scoreAway)
							{
								if (equipes[0] == Convert.ToInt32(reader["equipe_home"]))
								{
									victoiresEquipe0++;
									pointsEquipe0 += scoreHome;
									pointsEquipe1 += scoreAway;
								}
								else
								{
									victoiresEquipe1++;
									pointsEquipe0 += scoreAway;
									pointsEquipe1 += scoreHome;
								}
							}
							else if (equipes[1] == Convert.ToInt32(reader["equipe_away"]))
							{
								victoiresEquipe1++;
								pointsEquipe0 += scoreHome;
								pointsEquipe1 += scoreAway;
							}
							else
							{
								victoiresEquipe0++;
								pointsEquipe0 += scoreAway;
								pointsEquipe1 += scoreHome;
							}
							nbResultats++;
						}
						reader.Close();
						int idVainqueur = 0;
						if (victoiresNecessaires == 1)
						{
							// With one win needed, total points decide: a 2-leg tie of 80-70 then
							// 75-78 gives 155 to 148 for equipes[0].
							idVainqueur = ((pointsEquipe0 > pointsEquipe1) ? equipes[0] : equipes[1]);
						}
						else if (victoiresEquipe0 >= victoiresNecessaires)
						{
							idVainqueur = equipes[0];
						}
						else if (victoiresEquipe1 >= victoiresNecessaires)
						{
							idVainqueur = equipes[1];
						}
						// With one win needed, any read result enters this block, while the winner
						// comes from points. With no rows read, both counts stay 0 and nothing is
						// done.
						if (victoiresEquipe0 >= victoiresNecessaires || victoiresEquipe1 >= victoiresNecessaires)
						{
							// Only longer series can end before every scheduled game is played.
							// For each game still without a result, the calendar match, its
							// verifyplayoff events and its playoff link are deleted.
							if (victoiresNecessaires > 1)
							{
								List<PlayoffsCorrespondance> list = ChampionnatRegulier_Calendrier_DAO.RechercherMatchPlayoffsNotInResultats(id_champ, tour, Calculs.GetAnneeDebut(), index_match, id_phase, arg_cond_conf_gr);
								for (int i = 0; i < list.Count; i++)
								{
									int id_match = list[i].IdMatch;
									Calendrier_DAO.SupprimerUnMatch(id_match);
									Evenement.supprimerEvenementsParArgId1234EtFonction("verifyplayoff", id_champ, index_match, tour, id_match);
									Calendrier_DAO.SupprimerCorrespondancePlayoffs(id_champ, id_match);
								}
							}
							if (tour == 80 && phaseElimination.Ordre == competition.Regles.ListePhases.Count - 1)
							{
								// The loser is the team of the pair that is not idVainqueur.
								EtatJoueurs_SVC.AjouterDeceptionDefaiteEnFinale((idVainqueur != equipes[0]) ? equipes[0] : equipes[1], id_champ, phaseElimination.Ordre);
							}
						}
					}
				}
				// Item2 true means this call resets the shared connection after use. Otherwise the
				// connection is left as it was.
				if (currentSQLiteConnection.Item2)
				{
					Connexion_Bdd.resetCurrentSQLiteConnection();
				}
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod("VerifierPlay"));
			}
		}

		/// <summary>
		/// Runs the series check for each verifyplayoff event whose fourth argument is this match
		/// id, then deletes that event so it does not run twice. Arguments map as Arg_id to
		/// competition, Arg_id2 to match index, Arg_id3 to round, Arg_id5 to conference, Arg_id7 to
		/// group, Arg_id9 to final flag and Arg_id6 to phase.
		/// </summary>
		public static void AvancerVirerPlayoff(int matchid)
		{
			try
			{
				CalendrierMatch calendrierMatch = Calendrier_SVC.RechercherMatchParId(matchid);
				int equipeHome = calendrierMatch.EquipeHome;
				int equipeAway = calendrierMatch.EquipeAway;
				_ = new Evenements_DAO();
				List<IEvenement> list = Evenement.rechercherEvenementsParArgId4EtFonction("verifyplayoff", matchid);
				for (int i = 0; i < list.Count; i++)
				{
					_ = list[i].Id;
					VerifierPlay(list[i].Arg_id, list[i].Arg_id2, list[i].Arg_id3, list[i].Arg_id5, list[i].Arg_id7, list[i].Arg_id9, list[i].Arg_id6);
					Evenements_SVC.SupprimerEvenement(list[i]);
				}
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod("AvancerVirerPlayoff"));
			}
		}

		/// <summary>
		/// Each inner list is one group, in order. Group j gets index nb_debut_groupe + j, and each
		/// team's starting position is its list position plus one. With nb_debut_groupe 2 and two
		/// lists of four, rows go to groups 2 and 3 with positions 1 to 4. The budget offset is
		/// taken for the next phase (Ordre + 1).
		/// </summary>
		public static void AjouterLeClassementPoulePourLesEquipes(Competition competition, short annee, int nb_debut_groupe, PhaseCompetition phase, List<List<int>> equipesQualifiees)
		{
			try
			{
				int decalageBUDGET = Phases_SVC.RechercherDecalageBudget(competition, (byte)(phase.Ordre + 1));
				List<ObjectifCompetition> list_objectifs = Objectifs_SVC.RechercherTousLesObjectifsSTADUneCompetition(competition, phase.Ordre);
				// Every qualified team from all groups is loaded once into one list and passed to
				// each standings row.
				List<Equipe> list = new List<Equipe>();
				for (int i = 0; i < equipesQualifiees.Count; i++)
				{
					list.AddRange((from u in equipesQualifiees[i]
						select Equipes_SVC.RechercherEquipeParId(u)).ToList());
				}
				for (int j = 0; j < equipesQualifiees.Count; j++)
				{
					byte index_groupe = (byte)(nb_debut_groupe + j);
					for (int k = 0; k < equipesQualifiees[j].Count; k++)
					{
						Classements_SVC.AjouterClassementEquipePoules(competition, equipesQualifiees[j][k], annee, index_groupe, phase, (byte)(k + 1), 0, 0, 0, list_objectifs, list, decalageBUDGET);
					}
				}
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC > " + MethodInfoHelper.GetCurrentMethod("AjouterLeClassementPoulePourLesEquipes"));
			}
		}

		public static string GetLienLogo(int id_championnat)
		{
			return GetLienLogo(RechercherCompetitionParId(id_championnat).AbrevLogo);
		}

		public static string GetLienLogo(Competition competition)
		{
			return GetLienLogo(competition.AbrevLogo);
		}

		/// <summary>
		/// Returns the logo path only when a modding folder is set and league_logos holds a file
		/// named after the abbreviation plus .png. Otherwise it returns an empty string.
		/// </summary>
		public static string GetLienLogo(string abreviation_logo)
		{
			string text = Path.Combine(Partie_Memoire.PATH_FOLDER_MODDING, "league_logos", abreviation_logo + ".png");
			if (Partie_Memoire.PATH_FOLDER_MODDING.Length > 0 && File.Exists(text))
			{
				return text;
			}
			return string.Empty;
		}

		/// <summary>
		/// A phase id of 255 returns the localized finished text without a lookup. For a
		/// PhaseClassement with a positive round, the round label and number are appended, except
		/// for Competition.Championnat_MELTANIA_ID. Errors are logged with the three arguments and
		/// return the text built so far.
		/// </summary>
		public static string RechercherPhaseFromChampionnat(int id_competition, int id_phase, int journee)
		{
			string text = string.Empty;
			try
			{
				if (id_phase == 255)
				{
					return Localisation.GetStringFromResources("COMPETITION_TERMINEE");
				}
				PhaseCompetition phaseCompetition = RechercherCompetitionParId(id_competition).Regles.RechercherPhaseDepuisId(id_phase, true);
				if (phaseCompetition != null)
				{
					text = phaseCompetition.NomPhase;
				}
				if (phaseCompetition is PhaseClassement && journee > 0 && id_competition != Competition.Championnat_MELTANIA_ID)
				{
					text = text + "  " + Localisation.GetStringFromResources("JOURNEE") + " " + journee;
				}
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, "Competitions_SVC> " + id_competition + "-" + id_phase + "-" + journee + " > " + MethodInfoHelper.GetCurrentMethod("RechercherPhaseFromChampionnat"));
			}
			return text;
		}

		/// <summary>
		/// Checks run in order, so type 2 wins over a country id, and a positive country id wins
		/// over the 10000 id range. For example, id 10005 with country 3 gives interclub.png.
		/// </summary>
		public static string RechercherIconeTypeCompetition(int id_competition, int type_competition, int championnat_pays)
		{
			string text = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/images/decor/games/";
			if (type_competition == 2)
			{
				text += "friendly.png";
			}
			else if (championnat_pays > 0)
			{
				text += "interclub.png";
			}
			else if (id_competition >= 10000)
			{
				text += "international.png";
			}
			else
			{
				text += "championship.png";
			}
			return text;
		}

		public static void ViderLesAvancements()
		{
			Championnats_DAO.ViderLesAvancements();
		}

		/// <summary>
		/// For club competitions with a cursus, every player holding stats in that competition has
		/// the cursus raised by one. When the years done reach NombreAnneesMaxCursus, that player's
		/// cursus for the competition is closed.
		/// </summary>
		public static void IncrementerLesCursusEnFinDeSaison()
		{
			List<CompetitionClub> list = CompetitionsClubs_SVC.RechercherToutesLesCompetitions();
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Regles.AUnCursus)
				{
					List<int> list2 = Statistiques_DAO.RechercherTousLesJoueursQuiOntDesStatsDansLaCompetition(list[i].Id);
					for (int j = 0; j < list2.Count; j++)
					{
						Joueur joueur = Joueurs_SVC.RechercherJoueurParId(list2[j]);
						if (Cursus_SVC.AugmenterLeCursusDUnJoueur(joueur, list[i].Id).AnneesEffectuees >= list[i].Regles.NombreAnneesMaxCursus)
						{
							Cursus_SVC.FinDeCursusDUnJoueur(joueur, list[i].Id);
						}
					}
				}
			}
		}
	}
}
