using System;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsMELTANIA;
using LibTRANSVERSE.Helper;

namespace LibDAO.Contrats
{
	/// <summary>
	/// Les contrats de la ligue MELTANIA : les noms de ses exceptions au plafond salarial
	/// (STA_meltania_exception) et de ses types de contrat (STA_meltania_type_contrat)
	/// </summary>
	public class ContratsMELTANIA_DAO
	{
		private const string nomClasse = "ContratsMELTANIA_DAO";

		/// <summary>Recherche le nom de l'exception de ce type ("" si la base n'en a pas)</summary>
		public static string RechercherLeNomDeLException(byte type_exception)
		{
			return RechercherNom("SELECT nom FROM STA_meltania_exception WHERE type_exception = @type", type_exception);
		}

		/// <summary>Recherche le nom du type de contrat ("" si la base n'en a pas)</summary>
		public static string RechercherLeNomDuTypeDeContrat(byte type_contrat)
		{
			return RechercherNom("SELECT nom FROM STA_meltania_type_contrat WHERE type_contrat = @type", type_contrat);
		}

		/// <summary>
		/// Met les contrats en accord avec les équipes au début d'une partie : un contrat en cours avec
		/// une équipe de la ligue MELTANIA (recrutement de type 1) devient un contrat normal de la ligue,
		/// un contrat de la ligue avec une autre équipe redevient un contrat normal
		/// </summary>
		public static void CorrigerLesContratsMELTANIAEnDebutDePartie()
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				string equipes_meltania = "(SELECT id_equipe FROM DYN_equipe WHERE type_recrutement = @recrutement)";
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_contrat SET type_contrat = @meltania WHERE accepte = 0 AND (type_contrat < @min OR type_contrat > @max) AND id_equipe IN " + equipes_meltania +
					"; UPDATE DYN_contrat SET type_contrat = @normal, type_exception = 0 WHERE accepte = 0 AND type_contrat >= @min AND type_contrat <= @max AND id_equipe NOT IN " + equipes_meltania, sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@meltania", Contrat.MELTANIA_NORMAL);
					command.Parameters.AddWithValue("@normal", Contrat.NORMAL);
					command.Parameters.AddWithValue("@min", Contrat.MELTANIA_NORMAL);
					command.Parameters.AddWithValue("@max", Contrat.MELTANIA_ROOKIE);
					command.Parameters.AddWithValue("@recrutement", 1);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CorrigerLesContratsMELTANIAEnDebutDePartie")); }
		}

		private static string RechercherNom(string requete, byte type)
		{
			string nom = "";
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					command.Parameters.Add(new SQLiteParameter("@type", System.Data.DbType.Int32) { Value = type });
					object resultat = command.ExecuteScalar();
					if (resultat != null && resultat != DBNull.Value)
						nom = Convert.ToString(resultat);
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherNom")); }
			return nom;
		}
	}
}
