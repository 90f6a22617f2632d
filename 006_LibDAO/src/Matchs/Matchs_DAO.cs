/*
 * Saves and reads match results in DYN_resultat. Saving is one INSERT OR REPLACE, so saving again
 * over a row that conflicts on a unique key overwrites it instead of failing. The single-match and
 * multi-match lookups all go through RechercherResultats, which turns the ids into an IN list of
 * bound parameters and passes it, with the caller's name, to Lire. InsererResultat and
 * RechercherCountResultat catch every exception and pass it to Monitoring.Exception, so a failure
 * shows up only there, and the count then comes back as 0.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Calendrier;
using LibMETIER.Matchs;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_DAO<LibDAO.Matchs.Matchs_DAO>;

namespace LibDAO.Matchs
{
	/// <summary>
	/// Les résultats des matchs joués (DYN_resultat)
	/// </summary>
	public class Matchs_DAO
	{
		/// <summary>
		/// Prefix of the location text sent to Monitoring.Exception, followed by the method name.
		/// </summary>
		private const string nomClasse = "Matchs_DAO";

		/// <summary>Enregistre le résultat d'un match (il remplace celui qu'il aurait déjà)</summary>
		public static void InsererResultat(ResultatMatch resultat)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("INSERT OR REPLACE INTO DYN_resultat (id_match, home_score, away_score, homme_match, avance_max_home, avance_max_away, score_qt) "
					+ "VALUES (@id_match, @home_score, @away_score, @homme_match, @avance_max_home, @avance_max_away, @score_qt)", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_match", resultat.IdMatch);
					command.Parameters.AddWithValue("@home_score", resultat.ScoreHome);
					command.Parameters.AddWithValue("@away_score", resultat.ScoreAway);
					command.Parameters.AddWithValue("@homme_match", resultat.HommeDuMatch);
					command.Parameters.AddWithValue("@avance_max_home", resultat.AvanceMaxHome);
					command.Parameters.AddWithValue("@avance_max_away", resultat.AvanceMaxAway);
					command.Parameters.AddWithValue("@score_qt", resultat.ScoreParQTStr);
					command.ExecuteNonQuery();
				}
				// The shared connection is reset only when Item2 of DatabaseInfos is true;
				// otherwise it is left as it was returned.
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererResultat")); }
		}

		/// <summary>Recherche le score d'un match : { domicile, extérieur }, 0 - 0 s'il n'est pas joué</summary>
		public static int[] RechercherResultatMatch(int id_match)
		{
			ResultatMatch resultat = RechercherResultatCompletMatch(id_match);
			// new int[2] gives { 0, 0 }, so an unplayed match and a played 0-0 look alike here;
			// RechercherCountResultat tells them apart.
			return resultat != null ? new int[] { resultat.ScoreHome, resultat.ScoreAway } : new int[2];
		}

		/// <summary>Recherche le résultat d'un match (null s'il n'est pas joué)</summary>
		public static ResultatMatch RechercherResultatCompletMatch(int id_match)
		{
			return RechercherResultats(new List<int>() { id_match }, "RechercherResultatCompletMatch").FirstOrDefault();
		}

		/// <summary>Recherche les résultats des matchs joués parmi ceux donnés</summary>
		public static List<ResultatMatch> RechercherResultatCompletMatchs(List<CalendrierMatch> matchs)
		{
			// Matches without a result row are simply missing, so the list can be shorter than
			// matchs, and no ORDER BY ties it to the input order.
			return RechercherResultats(matchs.Select(u => u.IdMatch).ToList(), "RechercherResultatCompletMatchs");
		}

		/// <summary>Le nombre de résultats d'un match : 1 s'il est joué, 0 sinon</summary>
		public static int RechercherCountResultat(int id_match)
		{
			int nombre = 0;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_resultat WHERE id_match = @id_match", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_match", id_match);
					nombre = Convert.ToInt32(command.ExecuteScalar());
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherCountResultat")); }
			return nombre;
		}

		private static List<ResultatMatch> RechercherResultats(List<int> ids, string methode)
		{
			// No ids means no query at all and an empty list.
			if (ids.Count == 0)
			{
				return new List<ResultatMatch>();
			}
			List<SQLiteParameter> p = new List<SQLiteParameter>();
			// ParametresIn calls the callback once per id with a name built from "m", filling p,
			// and returns the text placed inside IN (...); arguments are evaluated left to right,
			// so p is complete before p.ToArray() runs.
			return Lire("SELECT * FROM DYN_resultat WHERE id_match IN (" + Requete_DAO.ParametresIn("m", ids, (n, v) => p.Add(new SQLiteParameter(n, v))) + ")", r => new ResultatMatch(r), methode, p.ToArray());
		}
	}
}
