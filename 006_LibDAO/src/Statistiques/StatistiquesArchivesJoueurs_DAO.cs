/*
 * Reads and writes archived per-season player totals in DYN_stat_archive_joueur. The public
 * searches all go through LireParValeurs and then Lire, which builds a parameterised SELECT sorted
 * by saison_debut. The narrower searches fetch every row for one player or team, then filter in
 * memory by competition and by the season computed in Saison. Writes add one row at a time through
 * a command that the caller receives. Every method logs failures to Monitoring and returns a
 * default value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Competitions.Regles.Phases;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;

namespace LibDAO.Statistiques
{
	/// <summary>
	/// Accès aux statistiques archivées des joueurs : leurs totaux par équipe, compétition et phase
	/// sur les saisons passées (table DYN_stat_archive_joueur)
	/// </summary>
	public class StatistiquesArchivesJoueurs_DAO
	{
		/// <summary>
		/// Prefix for Monitoring messages, followed by the name of the failing method.
		/// </summary>
		private const string nomClasse = "StatistiquesArchivesJoueurs_DAO";

		/// <summary>
		/// La saison d'une ligne : l'année de son début, une saison commençant en juillet
		/// </summary>
		private static int Saison(StatistiquesArchivesJoueur stat)
		{
			// Dates before the season's starting month belong to the season begun the year before:
			// a row starting in month 3 of 2021, with MOIS_DEBUT_SAISON above 3, gives 2020, while
			// month 9 of 2021 gives 2021.
			return stat.DateDebutPeriode.Month < CompetitionCoupure.MOIS_DEBUT_SAISON ? stat.DateDebutPeriode.Year - 1 : stat.DateDebutPeriode.Year;
		}

		/// <summary>
		/// Les lignes que choisit la clause (que rend conditions après avoir posé ses paramètres)
		/// </summary>
		private static List<StatistiquesArchivesJoueur> Lire(Func<SQLiteCommand, string> conditions)
		{
			// Rows come back sorted by saison_debut, which holds start dates as seconds, so they
			// are in chronological order; the in-memory Where filters below keep that order.
			return Requete_DAO.Lire(c => "SELECT * FROM DYN_stat_archive_joueur " + conditions(c) + " ORDER BY saison_debut", r => new StatistiquesArchivesJoueur(r));
		}

		/// <summary>
		/// Les lignes dont une colonne vaut l'une des valeurs données
		/// </summary>
		private static List<StatistiquesArchivesJoueur> LireParValeurs(string colonne, List<int> valeurs)
		{
			List<StatistiquesArchivesJoueur> liste = new List<StatistiquesArchivesJoueur>();
			try
			{
				// The column name is pasted into the SQL as text, and every caller here passes a
				// fixed literal. The values become parameters named from the prefix "v" through
				// Requete_DAO.ParametresIn.
				liste = Lire(c => "WHERE " + colonne + " IN (" + Requete_DAO.ParametresIn("v", valeurs, (n, v) => c.Parameters.AddWithValue(n, v)) + ")");
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			// After a logged failure this is still the empty list, so callers cannot tell an error
			// from a player or team with no archives.
			return liste;
		}

		public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDuJoueur(int id_joueur)
		{
			// A single id is wrapped in a one-element list so it can share the IN query.
			return LireParValeurs("id_joueur", new List<int>() { id_joueur });
		}

		/// <summary>
		/// Les lignes du joueur sur la saison qui commence l'année donnée
		/// </summary>
		public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDuJoueur(int id_joueur, int annee)
		{
			// The season filter runs in memory on all of the player's rows, because the table
			// stores dates rather than season years.
			return RechercherLesStatsArchiveesDuJoueur(id_joueur).Where(u => Saison(u) == annee).ToList();
		}

		public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDesJoueurs(List<int> joueurs)
		{
			return LireParValeurs("id_joueur", joueurs);
		}

		public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDeLEquipe(int id_equipe)
		{
			return LireParValeurs("id_equipe", new List<int>() { id_equipe });
		}

		public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDeLaCompetition(int id_competition)
		{
			return LireParValeurs("id_competition", new List<int>() { id_competition });
		}

		public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDuJoueurParAnneeEtCompetition(int id_joueur, int id_competition, int annee)
		{
			// Both the competition and season filters run in memory after loading every archived
			// row of the player.
			return RechercherLesStatsArchiveesDuJoueur(id_joueur).Where(u => u.IdCompetition == id_competition && Saison(u) == annee).ToList();
		}

		public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesDUneEquipeParAnneeEtCompetition(int id_equipe, int id_competition, int annee)
		{
			return RechercherLesStatsArchiveesDeLEquipe(id_equipe).Where(u => u.IdCompetition == id_competition && Saison(u) == annee).ToList();
		}

		/// <summary>
		/// Les lignes de la saison donnée des joueurs qui sont aujourd'hui dans l'équipe, où qu'ils aient joué
		/// </summary>
		public static List<StatistiquesArchivesJoueur> RechercherLesStatsArchiveesEquipeJoueur(Equipe equipe, short annee)
		{
			// Selects players by the team's current roster, not by the team stored on each row, so
			// lines from other teams the players have been in are included.
			return RechercherLesStatsArchiveesDesJoueurs(equipe.ListeJoueurs).Where(u => Saison(u) == annee).ToList();
		}

		public static bool EstCeQueLeJoueurADesStatistiquesArchivees(int id_joueur)
		{
			bool existe = false;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_stat_archive_joueur WHERE id_joueur=@id_joueur", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_joueur", id_joueur);
					// COUNT(*) comes back as a boxed integer; any value above zero means the
					// player has at least one archived row.
					existe = Convert.ToInt32(command.ExecuteScalar()) > 0;
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			// Also false when the query failed, since the error is only logged.
			return existe;
		}

		/// <summary>
		/// Archive une ligne ; renvoie la commande exécutée, que l'appelant libère
		/// </summary>
		public static SQLiteCommand InsererStatistiquesArchivesJoueurs(StatistiquesArchivesJoueur stat)
		{
			// Declared before the try so that the method can still return it after an exception;
			// it stays null if the failure happened before the command was built.
			SQLiteCommand command = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				command = new SQLiteCommand("INSERT INTO DYN_stat_archive_joueur (id_joueur, id_equipe, id_competition, id_phase, pays_id, type_competition, saison_debut, saison_fin, " +
					"match_joue, minutes, points, tirs_reussis, tirs_tentes, troispts_reussis, troispts_tentes, lf_reussis, lf_tentes, reb_def, reb_off, passes, interceptions, contres, " +
					"balles_perdues, fautes, fautes_provoquees, evaluation) VALUES (@id_joueur, @id_equipe, @id_competition, @id_phase, @pays_id, @type_competition, @saison_debut, " +
					"@saison_fin, @match_joue, @minutes, @points, @tirs_reussis, @tirs_tentes, @troispts_reussis, @troispts_tentes, @lf_reussis, @lf_tentes, @reb_def, @reb_off, " +
					"@passes, @interceptions, @contres, @balles_perdues, @fautes, @fautes_provoquees, @evaluation)", sqlDBInfos.Item1);
				command.Parameters.AddWithValue("@id_joueur", stat.IdJoueur);
				command.Parameters.AddWithValue("@id_equipe", stat.IdEquipe);
				command.Parameters.AddWithValue("@id_competition", stat.IdCompetition);
				command.Parameters.AddWithValue("@id_phase", stat.IdPhase);
				command.Parameters.AddWithValue("@pays_id", stat.PaydId);
				command.Parameters.AddWithValue("@type_competition", stat.TypeCompetition);
				// Both period dates are stored as seconds; saison_debut is also the sort key used
				// by Lire.
				command.Parameters.AddWithValue("@saison_debut", DateMetier.RechercherNombreSecondesDansLaDate(stat.DateDebutPeriode));
				command.Parameters.AddWithValue("@saison_fin", DateMetier.RechercherNombreSecondesDansLaDate(stat.DateFinPeriode));
				command.Parameters.AddWithValue("@match_joue", stat.NbMatchsJoues);
				// The "minutes" column holds the seconds played, as the reader takes it back
				command.Parameters.AddWithValue("@minutes", stat.SecondesPeriode);
				command.Parameters.AddWithValue("@points", stat.PointsTotalPeriode);
				command.Parameters.AddWithValue("@tirs_reussis", stat.TirsReussisPeriode);
				command.Parameters.AddWithValue("@tirs_tentes", stat.TirsTentesPeriode);
				command.Parameters.AddWithValue("@troispts_reussis", stat.TirsA3ptsReussisPeriode);
				command.Parameters.AddWithValue("@troispts_tentes", stat.TirsA3ptsTentesPeriode);
				command.Parameters.AddWithValue("@lf_reussis", stat.LFReussisPeriode);
				command.Parameters.AddWithValue("@lf_tentes", stat.LFTentesPeriode);
				command.Parameters.AddWithValue("@reb_def", stat.RebondsDefensifsPeriode);
				command.Parameters.AddWithValue("@reb_off", stat.RebondsOffensifsPeriode);
				command.Parameters.AddWithValue("@passes", stat.PassesDecisivesPeriode);
				command.Parameters.AddWithValue("@interceptions", stat.InterceptionsPeriode);
				command.Parameters.AddWithValue("@contres", stat.ContresPeriode);
				command.Parameters.AddWithValue("@balles_perdues", stat.BallesPerduesPeriode);
				command.Parameters.AddWithValue("@fautes", stat.FautesPeriode);
				command.Parameters.AddWithValue("@fautes_provoquees", stat.FautesProvoqueesPeriode);
				command.Parameters.AddWithValue("@evaluation", stat.EvaluationPeriode);
				command.ExecuteNonQuery();
				// Same connection handling as the other methods: when the second item of the
				// connection info is true, the connection is reset after use.
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			// The command has already been executed, or it failed and the failure was logged. It
			// is still returned so the caller can release it.
			return command;
		}
	}
}
