using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Dates;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Joueurs
{
	/// <summary>
	/// La progression des joueurs, caractéristique par caractéristique (DYN_progression_joueur)
	/// </summary>
	public class Progression_Joueur_DAO
	{
		private const string nomClasse = "Progression_Joueur_DAO";

		/// <summary>La progression du joueur, de la plus ancienne étape à la plus récente</summary>
		public static List<ProgressionJoueur> RechercherLaProgressionDUnJoueur(int id_joueur)
		{
			List<ProgressionJoueur> progression = new List<ProgressionJoueur>();
			Lire("SELECT * FROM DYN_progression_joueur WHERE id_joueur = @id_joueur ORDER BY date, rowid", r => progression.Add(new ProgressionJoueur(r)), P("@id_joueur", id_joueur));
			return progression;
		}

		public static void Persister(ProgressionJoueur progression)
		{
			Executer("INSERT INTO DYN_progression_joueur (id_joueur, type_caracteristique, valeur_atteinte, type_valeur, type_evolution, date) VALUES (@id_joueur, @type_caracteristique, @valeur, @type_valeur, @type_evolution, @date)",
				P("@id_joueur", progression.IdJoueur), P("@type_caracteristique", progression.TypeCaracteristique), P("@valeur", progression.Valeur),
				P("@type_valeur", progression.TypeValeur), P("@type_evolution", progression.TypeEvolution), P("@date", DateMetier.RechercherNombreSecondesDansLaDate(progression.Date)));
		}

		#region OUTILS

		private static KeyValuePair<string, object> P(string nom, object valeur)
		{
			return new KeyValuePair<string, object>(nom, valeur);
		}

		private static void Lire(string requete, Action<SQLiteDataReader> lire, params KeyValuePair<string, object>[] parametres)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					foreach (KeyValuePair<string, object> p in parametres)
						command.Parameters.AddWithValue(p.Key, p.Value);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							lire(reader);
						}
						reader.Close();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("Lire")); }
		}

		private static object Scalaire(string requete, params KeyValuePair<string, object>[] parametres)
		{
			object resultat = 0;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					foreach (KeyValuePair<string, object> p in parametres)
						command.Parameters.AddWithValue(p.Key, p.Value);
					resultat = command.ExecuteScalar();
					if (resultat == null || resultat == DBNull.Value)
						resultat = 0;
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("Scalaire")); }
			return resultat;
		}

		private static void Executer(string requete, params KeyValuePair<string, object>[] parametres)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					foreach (KeyValuePair<string, object> p in parametres)
						command.Parameters.AddWithValue(p.Key, p.Value);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("Executer")); }
		}

		#endregion OUTILS
	}
}
