/*
 * Reads and writes the bank transactions of club teams stored in DYN_banque. Every read goes
 * through RechercherTransactions, which appends a WHERE fragment chosen by the caller to a fixed
 * query and always sorts the rows by date. The public readers differ only by month, year, the sign
 * of prix and the fait flag. Each write gets the current SQLite connection and runs one command.
 * It resets the connection when the second item of DatabaseInfos is set, and it logs any exception
 * to Monitoring instead of throwing it.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Equipes.Clubs;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_DAO;
using static LibDAO.Requete_DAO<LibDAO.Equipes.Clubs.Banque_DAO>;

namespace LibDAO.Equipes.Clubs
{
	/// <summary>
	/// Les transactions bancaires des clubs (DYN_banque)
	/// </summary>
	public class Banque_DAO
	{
		/// <summary>
		/// Prefix of the location text sent to Monitoring when a method catches an exception.
		/// </summary>
		private const string nomClasse = "Banque_DAO";

		#region ACQUISITION

		/// <summary>Recherche toutes les transactions d'une équipe, de la plus ancienne à la plus récente</summary>
		public static List<Banque> RechercheToutesTransactionsBancairesByIdEquipe(int id_equipe)
		{
			// Mois and annee are passed as 0 only to fill the shared signature, since this
			// condition does not use them.
			return RechercherTransactions("id_equipe = @id_equipe", "RechercheToutesTransactionsBancairesByIdEquipe", id_equipe, 0, 0);
		}

		/// <summary>Recherche les recettes (isPositif) ou les dépenses d'une équipe</summary>
		public static List<Banque> RechercheToutesTransactionsBancairesPositivesByIdEquipe(int id_equipe, bool isPositif)
		{
			// The sign test is strict, so a transaction with prix 0 is returned neither when
			// isPositif is true nor when it is false.
			return RechercherTransactions("id_equipe = @id_equipe AND " + (isPositif ? "prix > 0" : "prix < 0"), "RechercheToutesTransactionsBancairesPositivesByIdEquipe", id_equipe, 0, 0);
		}

		/// <summary>Recherche les transactions d'une équipe sur un mois</summary>
		public static List<Banque> RechercheTransactionsBancairesMensuelByIdEquipe(int id_equipe, byte mois, short annee)
		{
			return RechercherTransactions("id_equipe = @id_equipe AND mois = @mois AND annee = @annee", "RechercheTransactionsBancairesMensuelByIdEquipe", id_equipe, mois, annee);
		}

		/// <summary>Recherche les recettes (isPositif) ou les dépenses d'une équipe sur un mois, toutes années confondues</summary>
		public static List<Banque> RechercheTransactionsBancairesMensuelPositiveByIdEquipe(int id_equipe, byte mois, bool isPositif)
		{
			// With no annee condition, month 3 of every stored year comes back together, still
			// sorted by annee first.
			return RechercherTransactions("id_equipe = @id_equipe AND mois = @mois AND " + (isPositif ? "prix > 0" : "prix < 0"), "RechercheTransactionsBancairesMensuelPositiveByIdEquipe", id_equipe, mois, 0);
		}

		/// <summary>Recherche les transactions d'une équipe sur un mois qui ne sont pas encore réglées</summary>
		public static List<Banque> RechercheTransactionsBancairesMensuelNonPayeeByIdEquipe(int id_equipe, byte mois, short annee)
		{
			// fait = 0 selects rows not yet settled. After
			// ValidationTransactionBancaireDuMoisByEquipe sets them to 1, this query returns
			// nothing for that month.
			return RechercherTransactions("id_equipe = @id_equipe AND mois = @mois AND annee = @annee AND fait = 0", "RechercheTransactionsBancairesMensuelNonPayeeByIdEquipe", id_equipe, mois, annee);
		}

		/// <summary>
		/// Only the condition is joined into the SQL text; the team, month and year always travel
		/// as parameters, and methode names the caller in the log.
		/// </summary>
		private static List<Banque> RechercherTransactions(string condition, string methode, int id_equipe, byte mois, short annee)
		{
			// id breaks ties between transactions of the same day, so rows sharing annee, mois and
			// jour come in ascending id.
			return Lire("SELECT * FROM DYN_banque WHERE " + condition + " ORDER BY annee, mois, jour, id", r => new Banque(r), methode,
				P("@id_equipe", id_equipe), P("@mois", mois), P("@annee", annee));
		}

		#endregion ACQUISITION

		#region EDITION

		/// <summary>Ajoute une transaction</summary>
		public static void addTransactionBancaire(Banque banque)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_banque (id_equipe, type, prix, jour, mois, annee, fait, complement) "
					+ "VALUES (@id_equipe, @type, @prix, @jour, @mois, @annee, @fait, @complement)", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", banque.IdEquipe);
					command.Parameters.AddWithValue("@type", banque.Type);
					command.Parameters.AddWithValue("@prix", banque.Prix);
					command.Parameters.AddWithValue("@jour", banque.Jour);
					command.Parameters.AddWithValue("@mois", banque.Mois);
					command.Parameters.AddWithValue("@annee", banque.Annee);
					command.Parameters.AddWithValue("@fait", banque.Fait);
					command.Parameters.AddWithValue("@complement", banque.Complement);
					command.ExecuteNonQuery();
					// The generated row id is copied back onto the object, so the caller holds the
					// new key without reading the row again.
					banque.Id = Convert.ToInt32(sqlDBInfos.Item1.LastInsertRowId);
				}
				// The connection is reset only when DatabaseInfos flags it; otherwise it is left
				// as is for later calls.
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("addTransactionBancaire")); }
		}

		/// <summary>Règle toutes les transactions d'une équipe sur un mois</summary>
		public static void ValidationTransactionBancaireDuMoisByEquipe(int id_equipe, byte mois, short annee)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// Every transaction of the month is set as settled, even one that already was, so
				// calling this twice has the same effect as calling it once.
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_banque SET fait = 1 WHERE id_equipe = @id_equipe AND mois = @mois AND annee = @annee", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					command.Parameters.AddWithValue("@mois", mois);
					command.Parameters.AddWithValue("@annee", annee);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ValidationTransactionBancaireDuMoisByEquipe")); }
		}

		/// <summary>Efface toutes les transactions</summary>
		public static void ViderLaTable()
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// There is no WHERE clause, so rows of every team and every month are removed.
				using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_banque", sqlDBInfos.Item1))
				{
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ViderLaTable")); }
		}

		#endregion EDITION
	}
}
