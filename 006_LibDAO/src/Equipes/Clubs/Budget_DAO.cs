using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Competitions.Clubs.Jeunes;
using LibMETIER.Equipes.Clubs;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_DAO;
using static LibDAO.Requete_DAO<LibDAO.Equipes.Clubs.Budget_DAO>;

namespace LibDAO.Equipes.Clubs
{
	/// <summary>
	/// Les budgets des clubs : le budget de la saison (DYN_budget), le budget relevé chaque mois (DYN_budget_mois),
	/// le résumé que porte l'équipe (DYN_equipe.budget, masse_salariale) et les budgets des équipes de jeunes
	/// </summary>
	public class Budget_DAO
	{
		private const string nomClasse = "Budget_DAO";

		#region ACQUISITION

		/// <summary>Recherche le budget de la saison d'une équipe (null si elle n'en a pas)</summary>
		public static Budget RechercheObjetBudgetByIdEquipe(int id_equipe)
		{
			Budget budget = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_budget WHERE id_equipe = @id_equipe", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						if (reader.Read())
						{
							budget = new Budget(reader);
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheObjetBudgetByIdEquipe")); }
			return budget;
		}

		/// <summary>Recherche le budget du début de saison d'une équipe (0 sans budget)</summary>
		public static int RechercheBudgetInitByEquipe(int id_equipe)
		{
			Budget budget = RechercheObjetBudgetByIdEquipe(id_equipe);
			return budget != null ? budget.Budget_init : 0;
		}

		/// <summary>Recherche ce qu'il reste du budget d'une équipe (0 sans budget)</summary>
		public static int RechercheBudgetActuelByEquipe(int id_equipe)
		{
			Budget budget = RechercheObjetBudgetByIdEquipe(id_equipe);
			return budget != null ? budget.Budget_actuel : 0;
		}

		/// <summary>Recherche le budget et la masse salariale que porte l'équipe : { budget, masse_salariale }</summary>
		public static int[] RechercheBugdetFromDYNEquipe(int id_equipe)
		{
			int[] valeurs = new int[2];
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT budget, masse_salariale FROM DYN_equipe WHERE id_equipe = @id_equipe", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						if (reader.Read())
						{
							valeurs[0] = Convert.ToInt32(reader["budget"]);
							valeurs[1] = Convert.ToInt32(reader["masse_salariale"]);
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheBugdetFromDYNEquipe")); }
			return valeurs;
		}

		/// <summary>Recherche les budgets mensuels d'une équipe, du plus ancien au plus récent</summary>
		public static List<BudgetMois> RechercherTousLesBudgetsMensuelsDUneEquipe(int id_equipe)
		{
			List<BudgetMois> budgets = new List<BudgetMois>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_budget_mois WHERE id_equipe = @id_equipe ORDER BY annee, mois", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							budgets.Add(new BudgetMois(reader));
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesBudgetsMensuelsDUneEquipe")); }
			return budgets;
		}

		/// <summary>Recherche le budget d'une équipe relevé un mois donné (null s'il n'a pas été relevé)</summary>
		public static BudgetMois RechercherBudgetMensuel(int id_equipe, int mois, int annee)
		{
			BudgetMois budget = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_budget_mois WHERE id_equipe = @id_equipe AND mois = @mois AND annee = @annee", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					command.Parameters.AddWithValue("@mois", mois);
					command.Parameters.AddWithValue("@annee", annee);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						if (reader.Read())
						{
							budget = new BudgetMois(reader);
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherBudgetMensuel")); }
			return budget;
		}

		/// <summary>
		/// Recherche les budgets des équipes de jeunes d'une compétition, de la plus grande renommée à la plus petite :
		/// la première dont la renommée ne dépasse pas celle de l'équipe est la sienne
		/// </summary>
		public static List<RepartitionBudgetJeunes> RechercherLesRepartitionBudgetJeuneParCompetition(int id_competition)
		{
			List<RepartitionBudgetJeunes> repartitions = new List<RepartitionBudgetJeunes>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM STA_repartition_budget_jeunes WHERE id_competition = @id_competition ORDER BY reputation DESC", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_competition", id_competition);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							repartitions.Add(new RepartitionBudgetJeunes(reader));
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesRepartitionBudgetJeuneParCompetition")); }
			return repartitions;
		}

		#endregion ACQUISITION

		#region EDITION

		/// <summary>Ajoute le budget de la saison d'une équipe (il remplace celui qu'elle avait)</summary>
		public static void InsererUnObjectBudget(Budget budget)
		{
			EcrireBudget("INSERT OR REPLACE INTO DYN_budget (id_equipe, budget_init, budget_actuel, masse_salariale, sponsor, sponsor_collectivite, subvention, droit_tv, centre_formation) "
				+ "VALUES (@id_equipe, @budget_init, @budget_actuel, @masse_salariale, @sponsor, @sponsor_collectivite, @subvention, @droit_tv, @centre_formation)", budget, "InsererUnObjectBudget");
		}

		/// <summary>Met à jour le budget de la saison d'une équipe</summary>
		public static void UpdateUnObjectBudget(Budget budget)
		{
			EcrireBudget("UPDATE DYN_budget SET budget_init = @budget_init, budget_actuel = @budget_actuel, masse_salariale = @masse_salariale, sponsor = @sponsor, "
				+ "sponsor_collectivite = @sponsor_collectivite, subvention = @subvention, droit_tv = @droit_tv, centre_formation = @centre_formation WHERE id_equipe = @id_equipe", budget, "UpdateUnObjectBudget");
		}

		private static void EcrireBudget(string requete, Budget budget, string methode)
		{
			Executer(requete, methode, P("@id_equipe", budget.Id_equipe), P("@budget_init", budget.Budget_init), P("@budget_actuel", budget.Budget_actuel),
				P("@masse_salariale", budget.Masse_salariale), P("@sponsor", budget.Sponsor), P("@sponsor_collectivite", budget.Sponsor_collectivite),
				P("@subvention", budget.Subvention), P("@droit_tv", budget.Droit_tv), P("@centre_formation", budget.Centre_formation));
		}

		/// <summary>
		/// Met à jour le budget et la masse salariale que porte l'équipe (DYN_equipe), et la masse salariale de son
		/// budget de la saison (DYN_budget)
		/// </summary>
		public static void MiseAJourDYNEquipeETDYNBudget(int id_equipe, int budget, int masse_salariale)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_equipe SET budget = @budget, masse_salariale = @masse_salariale WHERE id_equipe = @id_equipe; "
					+ "UPDATE DYN_budget SET masse_salariale = @masse_salariale WHERE id_equipe = @id_equipe", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					command.Parameters.AddWithValue("@budget", budget);
					command.Parameters.AddWithValue("@masse_salariale", masse_salariale);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MiseAJourDYNEquipeETDYNBudget")); }
		}

		/// <summary>Relève le budget d'une équipe pour un mois : une ligne par mois, la dernière valeur l'emporte</summary>
		public static void InsertionBudgetMensuel(BudgetMois budget)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("INSERT OR REPLACE INTO DYN_budget_mois (id_equipe, budget, mois, annee) VALUES (@id_equipe, @budget, @mois, @annee)", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", budget.IdEquipe);
					command.Parameters.AddWithValue("@budget", budget.Budget);
					command.Parameters.AddWithValue("@mois", budget.Mois);
					command.Parameters.AddWithValue("@annee", budget.Annee);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsertionBudgetMensuel")); }
		}

		#endregion EDITION
	}
}
