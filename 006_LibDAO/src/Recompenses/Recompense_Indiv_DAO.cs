/*
 * Records and looks up individual awards for players and coaches, which are written to two tables
 * with the same columns apart from the person column. The private helpers serve both sides. Lire
 * builds a SELECT whose WHERE clause comes from a callback that also binds its parameters.
 * Persister inserts one award and writes the new rowid back into the object. The Parametres
 * helpers provide the common filters. Most public methods catch exceptions and hand them to
 * Monitoring.Exception, returning an empty list, null or 0 instead. DateDeLaRecompense turns an
 * award's year and month into a date for the in-memory filter on a player's awards.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Parties;
using LibMETIER.Competitions.Regles.Phases;
using LibMETIER.Equipes;
using LibMETIER.Recompenses;
using LibTRANSVERSE.Helper;

namespace LibDAO.Recompenses
{
	/// <summary>
	/// Accès aux récompenses individuelles des joueurs et des coachs (tables
	/// DYN_recompense_individuelle_joueur et DYN_recompense_individuelle_coach)
	/// </summary>
	public class Recompense_Indiv_DAO
	{
		private const string nomClasse = "Recompense_Indiv_DAO";
		/// <summary>
		/// Table names are joined into the SQL text, not bound, so only these constants are passed
		/// as table.
		/// </summary>
		private const string TABLE_JOUEUR = "DYN_recompense_individuelle_joueur";
		private const string TABLE_COACH = "DYN_recompense_individuelle_coach";

		#region Outils

		/// <summary>
		/// Les lignes de la table que choisit la clause (posée par conditions avec ses paramètres),
		/// chacune construite par creer
		/// </summary>
		private static List<T> Lire<T>(string table, Func<SQLiteCommand, string> conditions, Func<SQLiteDataReader, T> creer)
		{
			// Rows are sorted by annee, then id, so every list runs from the oldest season first,
			// and FirstOrDefault picks the lowest annee and id among the matches.
			return Requete_DAO.Lire(c => "SELECT * FROM " + table + " WHERE " + conditions(c) + " ORDER BY annee, id", creer);
		}

		/// <summary>
		/// Ajoute une récompense (id_personne est la colonne du joueur ou du coach) et lui donne
		/// l'identifiant de sa ligne
		/// </summary>
		private static void Persister(string table, string colonne_personne, int id_personne, RecompenseIndividuelle recompense)
		{
			DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
			// colonne_personne is joined into the text because a column name cannot be a
			// parameter; the person's id itself goes in @id_personne.
			using (SQLiteCommand command = new SQLiteCommand("INSERT INTO " + table + " (" + colonne_personne + ", id_equipe, id_competition, id_phase, id_conference, groupe, annee, mois, journee, type_recompense, periodicite) " +
				"VALUES (@id_personne, @id_equipe, @id_competition, @id_phase, @id_conference, @groupe, @annee, @mois, @journee, @type_recompense, @periodicite)", sqlDBInfos.Item1))
			{
				command.Parameters.AddWithValue("@id_personne", id_personne);
				command.Parameters.AddWithValue("@id_equipe", recompense.Id_equipe);
				command.Parameters.AddWithValue("@id_competition", recompense.Id_competition);
				command.Parameters.AddWithValue("@id_phase", recompense.IdPhase);
				command.Parameters.AddWithValue("@id_conference", recompense.IdConference);
				command.Parameters.AddWithValue("@groupe", recompense.Groupe);
				command.Parameters.AddWithValue("@annee", recompense.Annee);
				command.Parameters.AddWithValue("@mois", recompense.Mois);
				command.Parameters.AddWithValue("@journee", recompense.Journee);
				command.Parameters.AddWithValue("@type_recompense", recompense.Type_recompense);
				command.Parameters.AddWithValue("@periodicite", recompense.Periodicite);
				command.ExecuteNonQuery();
				// last_insert_rowid() is read on the same command and connection right after the
				// INSERT, since it reports the last insert made on that connection; the old
				// parameters stay attached, but the new text does not use them.
				command.CommandText = "SELECT last_insert_rowid()";
				// The new id is written back into the caller's object; if the insert throws, Id
				// keeps its previous value.
				recompense.Id = Convert.ToInt32(command.ExecuteScalar());
			}
			if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
		}

		/// <summary>
		/// La date d'une récompense : le 1er de son mois, ou la fin de la saison (30 juin) pour une
		/// récompense de la saison (mois 255). L'année est celle du début de la saison pour un club
		/// (id de compétition sous 10000), l'année civile pour les autres.
		/// </summary>
		private static DateTime DateDeLaRecompense(RecompenseIndividuelle recompense)
		{
			// Competition ids below 10000 are treated as clubs, whose season spans two calendar
			// years.
			bool club = recompense.Id_competition < 10000;
			// Mois 255 marks a whole-season award: for Annee A, a club award is dated on the
			// DATE_FIN_SAISON day and month of A + 1, and any other award on December 31 of A.
			if (recompense.Mois == byte.MaxValue)
				return club ? new DateTime(recompense.Annee + 1, Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day) : new DateTime(recompense.Annee, 12, 31);
			// For clubs, a month before MOIS_DEBUT_SAISON falls in the second calendar year of the
			// season, so Annee A gives A + 1; months from MOIS_DEBUT_SAISON on stay in A.
			int annee = club && recompense.Mois < CompetitionCoupure.MOIS_DEBUT_SAISON ? recompense.Annee + 1 : recompense.Annee;
			// The month is clamped to 1..12, so 0 becomes January and 13 to 254 become December;
			// the day is always the 1st.
			return new DateTime(annee, Math.Max(1, Math.Min(12, (int)recompense.Mois)), 1);
		}

		#endregion

		#region Joueurs

		/// <summary>
		/// Enregistre la récompense d'un joueur et lui donne son identifiant
		/// </summary>
		public static void PersistRecompenseIndivJoueur(RecompenseIndividuelleJoueur recompense)
		{
			try
			{
				// The player's id fills the id_joueur column; the shared Persister does the rest.
				Persister(TABLE_JOUEUR, "id_joueur", recompense.Id_joueur, recompense);
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// Toutes les récompenses du joueur
		/// </summary>
		public static List<RecompenseIndividuelleJoueur> RecherchePalmaresParIdJoueur(int id_joueur)
		{
			List<RecompenseIndividuelleJoueur> liste = new List<RecompenseIndividuelleJoueur>();
			try
			{
				// An exception leaves the empty list, so a failed read looks like a player with no
				// award.
				liste = Lire(TABLE_JOUEUR, c => { c.Parameters.AddWithValue("@id_joueur", id_joueur); return "id_joueur=@id_joueur"; }, r => new RecompenseIndividuelleJoueur(r));
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Les récompenses du joueur, sauf celles des journées, reçues jusqu'à la date donnée
		/// </summary>
		public static List<RecompenseIndividuelleJoueur> RecherchePalmaresParIdJoueurHorsJournees(int id_joueur, DateTime date_max)
		{
			// Every award of the player is loaded, then filtered in memory: Periodicite 0 (match
			// days) is dropped, and date_max is inclusive against the date from
			// DateDeLaRecompense, so a monthly award counts from the 1st of its month.
			return RecherchePalmaresParIdJoueur(id_joueur).Where(u => u.Periodicite != 0 && DateDeLaRecompense(u) <= date_max).ToList();
		}

		public static bool EstCeQueLeJoueurADejaEuUneRecompenseIndividuelle(int id_joueur)
		{
			// Loads all of the player's awards only to test whether there is at least one; a
			// failed read gives false.
			return RecherchePalmaresParIdJoueur(id_joueur).Count > 0;
		}

		/// <summary>
		/// La récompense d'identifiant donné, null si elle n'existe pas
		/// </summary>
		public static RecompenseIndividuelleJoueur RechercherRecompenseParId(int id_recompense)
		{
			RecompenseIndividuelleJoueur recompense = null;
			try
			{
				// FirstOrDefault gives null when no row has this id, as does an exception.
				recompense = Lire(TABLE_JOUEUR, c => { c.Parameters.AddWithValue("@id", id_recompense); return "id=@id"; }, r => new RecompenseIndividuelleJoueur(r)).FirstOrDefault();
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return recompense;
		}

		/// <summary>
		/// Les récompenses des joueurs d'une compétition pour une année, une journée, un mois et une périodicité
		/// </summary>
		public static List<RecompenseIndividuelleJoueur> RechercherToutesLesRecompenses(int id_championnat, short annee, int journee, int mois, byte periodicite)
		{
			List<RecompenseIndividuelleJoueur> liste = new List<RecompenseIndividuelleJoueur>();
			try
			{
				// All five values must match exactly, so journee and mois cannot be left out to
				// mean any value.
				liste = Lire(TABLE_JOUEUR, c => ParametresPeriode(c, id_championnat, annee, journee, mois, periodicite), r => new RecompenseIndividuelleJoueur(r));
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Les récompenses des joueurs d'une compétition d'une périodicité, toutes saisons
		/// </summary>
		public static List<RecompenseIndividuelleJoueur> RechercherToutesLesRecompenses(int id_competition, byte periodicite)
		{
			List<RecompenseIndividuelleJoueur> liste = new List<RecompenseIndividuelleJoueur>();
			try
			{
				// Only competition and periodicity filter, so awards from every season come back,
				// oldest first.
				liste = Lire(TABLE_JOUEUR, c => ParametresPeriodicite(c, id_competition, periodicite), r => new RecompenseIndividuelleJoueur(r));
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Les récompenses des joueurs d'une phase de la compétition
		/// </summary>
		public static List<RecompenseIndividuelleJoueur> RechercherToutesLesRecompensesDesPhasesDeLaCompetitionJoueur(int id_competition, int id_phase)
		{
			List<RecompenseIndividuelleJoueur> liste = new List<RecompenseIndividuelleJoueur>();
			try
			{
				// Matches every award of the phase, whatever its year, journee or periodicity.
				liste = Lire(TABLE_JOUEUR, c => ParametresPhase(c, id_competition, id_phase), r => new RecompenseIndividuelleJoueur(r));
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Le joueur qui a reçu la récompense d'un type pour une journée de la compétition (0 si aucun)
		/// </summary>
		public static int RechercherJoueurParRecompense(int id_competition, int id_phase, int journee, int mois, int annee_debut, byte type_recompense)
		{
			int id_joueur = 0;
			try
			{
				RecompenseIndividuelleJoueur recompense = Lire(TABLE_JOUEUR, c =>
				{
					c.Parameters.AddWithValue("@id_competition", id_competition);
					c.Parameters.AddWithValue("@id_phase", id_phase);
					c.Parameters.AddWithValue("@journee", journee);
					c.Parameters.AddWithValue("@mois", mois);
					// annee_debut is compared with the annee column.
					c.Parameters.AddWithValue("@annee", annee_debut);
					c.Parameters.AddWithValue("@type_recompense", type_recompense);
					return "id_competition=@id_competition AND id_phase=@id_phase AND journee=@journee AND mois=@mois AND annee=@annee AND type_recompense=@type_recompense";
				}, r => new RecompenseIndividuelleJoueur(r)).FirstOrDefault();
				if (recompense != null)
					id_joueur = recompense.Id_joueur;
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			// 0 stands for no award found or a failed read.
			return id_joueur;
		}

		/// <summary>
		/// Le nombre de récompenses de chaque joueur de la composition
		/// </summary>
		public static List<TuplePlayerAwardsCount> RechercherLesPalmaresAPartirDeLaComposition(List<CompositionEquipe> list)
		{
			List<TuplePlayerAwardsCount> liste = new List<TuplePlayerAwardsCount>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(sqlDBInfos.Item1))
				{
					// ParametresIn adds one parameter per player straight onto this command and
					// returns the IN list. GROUP BY gives one count per player, most-awarded
					// first. Players without any award are absent rather than listed with 0.
					command.CommandText = "SELECT id_joueur, COUNT(*) AS nb FROM " + TABLE_JOUEUR + " WHERE id_joueur IN (" + Requete_DAO.ParametresIn("j", list.Select(u => u.IdJoueur), (n, v) => command.Parameters.AddWithValue(n, v)) + ") GROUP BY id_joueur ORDER BY nb DESC";
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							// The id and COUNT(*) come back as SQLite integers and are converted
							// to int.
							liste.Add(new TuplePlayerAwardsCount(Convert.ToInt32(reader["id_joueur"]), Convert.ToInt32(reader["nb"])));
						}
						reader.Close();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		#endregion

		#region Coachs

		/// <summary>
		/// Enregistre la récompense d'un coach et lui donne son identifiant
		/// </summary>
		public static void PersistRecompenseIndivCoach(RecompenseIndividuelleCoach recompense)
		{
			try
			{
				// Same insert as for players, with the coach's id in id_coach.
				Persister(TABLE_COACH, "id_coach", recompense.Id_Coach, recompense);
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// Toutes les récompenses du coach
		/// </summary>
		public static List<RecompenseIndividuelleCoach> RecherchePalmaresParIdCoach(int id_coach)
		{
			List<RecompenseIndividuelleCoach> liste = new List<RecompenseIndividuelleCoach>();
			try
			{
				liste = Lire(TABLE_COACH, c => { c.Parameters.AddWithValue("@id_coach", id_coach); return "id_coach=@id_coach"; }, r => new RecompenseIndividuelleCoach(r));
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Coach counterpart of the five-filter RechercherToutesLesRecompenses, using the same
		/// ParametresPeriode clause.
		/// </summary>
		public static List<RecompenseIndividuelleCoach> RechercherToutesLesRecompensesCoachs(int id_championnat, short annee, int journee, int mois, byte periodicite)
		{
			List<RecompenseIndividuelleCoach> liste = new List<RecompenseIndividuelleCoach>();
			try
			{
				liste = Lire(TABLE_COACH, c => ParametresPeriode(c, id_championnat, annee, journee, mois, periodicite), r => new RecompenseIndividuelleCoach(r));
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Coach counterpart of the competition and periodicity search: every season, oldest first.
		/// </summary>
		public static List<RecompenseIndividuelleCoach> RechercherToutesLesRecompensesCoachs(int id_competition, byte periodicite)
		{
			List<RecompenseIndividuelleCoach> liste = new List<RecompenseIndividuelleCoach>();
			try
			{
				liste = Lire(TABLE_COACH, c => ParametresPeriodicite(c, id_competition, periodicite), r => new RecompenseIndividuelleCoach(r));
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Coach counterpart of the phase search, sharing ParametresPhase.
		/// </summary>
		public static List<RecompenseIndividuelleCoach> RechercherToutesLesRecompensesDesPhasesDeLaCompetitionCoach(int id_competition, int id_phase)
		{
			List<RecompenseIndividuelleCoach> liste = new List<RecompenseIndividuelleCoach>();
			try
			{
				liste = Lire(TABLE_COACH, c => ParametresPhase(c, id_competition, id_phase), r => new RecompenseIndividuelleCoach(r));
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		#endregion

		#region Conditions

		/// <summary>
		/// Each helper binds its values on the command and returns a clause whose parameter names
		/// must match the ones added; player and coach queries share these helpers, so both tables
		/// are filtered the same way.
		/// </summary>
		private static string ParametresPeriode(SQLiteCommand c, int id_competition, short annee, int journee, int mois, byte periodicite)
		{
			c.Parameters.AddWithValue("@id_competition", id_competition);
			c.Parameters.AddWithValue("@annee", annee);
			c.Parameters.AddWithValue("@journee", journee);
			c.Parameters.AddWithValue("@mois", mois);
			c.Parameters.AddWithValue("@periodicite", periodicite);
			return "id_competition=@id_competition AND annee=@annee AND journee=@journee AND mois=@mois AND periodicite=@periodicite";
		}

		/// <summary>
		/// Leaves out annee, journee and mois, so all seasons match.
		/// </summary>
		private static string ParametresPeriodicite(SQLiteCommand c, int id_competition, byte periodicite)
		{
			c.Parameters.AddWithValue("@id_competition", id_competition);
			c.Parameters.AddWithValue("@periodicite", periodicite);
			return "id_competition=@id_competition AND periodicite=@periodicite";
		}

		/// <summary>
		/// No year filter: the same phase id matches in every season it appears.
		/// </summary>
		private static string ParametresPhase(SQLiteCommand c, int id_competition, int id_phase)
		{
			c.Parameters.AddWithValue("@id_competition", id_competition);
			c.Parameters.AddWithValue("@id_phase", id_phase);
			return "id_competition=@id_competition AND id_phase=@id_phase";
		}

		#endregion
	}
}
