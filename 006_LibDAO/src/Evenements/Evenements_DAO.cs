/*
 * Writes events to DYN_evenement on the current SQLite connection. Insertion hands the new row id
 * back to the event object, and deletion by id and the date change both rely on that id. The date
 * is kept in three integer columns, which the purge by date recombines into one comparable number.
 * Insertion lets errors reach the caller, while the other methods log them through Monitoring and
 * return.
 */
using System;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Evenements;
using LibTRANSVERSE.Helper;

namespace LibDAO.Evenements
{
	/// <summary>
	/// Accès aux événements datés de la partie (table DYN_evenement)
	/// </summary>
	public class Evenements_DAO
	{
		private const string nomClasse = "Evenements_DAO";

		/// <summary>
		/// Ajoute l'événement en base et lui donne l'identifiant de sa ligne. Une erreur remonte à
		/// l'appelant, qui ne garde alors pas l'événement en mémoire.
		/// </summary>
		public static void AjouterEvenement(IEvenement evenement)
		{
			// There is no try block, so a failure at any step propagates to the caller.
			DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
			using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_evenement (date_jour, date_mois, date_annee, fonction, arg_id, arg_id2, arg_id3, arg_id4, arg_id5, arg_id6, arg_id7, arg_id8, arg_id9, arg_id10) " +
				"VALUES(@date_jour, @date_mois, @date_annee, @fonction, @arg_id, @arg_id2, @arg_id3, @arg_id4, @arg_id5, @arg_id6, @arg_id7, @arg_id8, @arg_id9, @arg_id10)", sqlDBInfos.Item1))
			{
				command.Parameters.AddWithValue("@date_jour", evenement.Date_jour);
				command.Parameters.AddWithValue("@date_mois", evenement.Date_mois);
				command.Parameters.AddWithValue("@date_annee", evenement.Date_annee);
				// Only the name of the event's function is stored, not the function itself.
				command.Parameters.AddWithValue("@fonction", evenement.Fonction.Nom);
				command.Parameters.AddWithValue("@arg_id", evenement.Arg_id);
				command.Parameters.AddWithValue("@arg_id2", evenement.Arg_id2);
				command.Parameters.AddWithValue("@arg_id3", evenement.Arg_id3);
				command.Parameters.AddWithValue("@arg_id4", evenement.Arg_id4);
				command.Parameters.AddWithValue("@arg_id5", evenement.Arg_id5);
				command.Parameters.AddWithValue("@arg_id6", evenement.Arg_id6);
				command.Parameters.AddWithValue("@arg_id7", evenement.Arg_id7);
				command.Parameters.AddWithValue("@arg_id8", evenement.Arg_id8);
				command.Parameters.AddWithValue("@arg_id9", evenement.Arg_id9);
				// A null tenth argument is stored as an empty string.
				command.Parameters.AddWithValue("@arg_id10", evenement.Arg_id10 ?? "");
				command.ExecuteNonQuery();
				// last_insert_rowid is kept per connection: it is read on the one that inserted
				command.CommandText = "SELECT last_insert_rowid()";
				// The command's parameters stay attached, but the new text uses none of them.
				evenement.Id = Convert.ToInt32(command.ExecuteScalar());
			}
			if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
		}

		/// <summary>
		/// Supprime la ligne de l'événement
		/// </summary>
		public void SupprimerEvenement(IEvenement evenement)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_evenement WHERE id=@id", sqlDBInfos.Item1))
				{
					// Relies on the Id set by AjouterEvenement; only that one row is removed.
					command.Parameters.AddWithValue("@id", evenement.Id);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// Enregistre la nouvelle date de l'événement
		/// </summary>
		public void UpdateDateEvenement(IEvenement evenement)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// Only the three date columns change; the function and arguments stay as inserted.
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_evenement SET date_jour=@date_jour, date_mois=@date_mois, date_annee=@date_annee WHERE id=@id", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@date_jour", evenement.Date_jour);
					command.Parameters.AddWithValue("@date_mois", evenement.Date_mois);
					command.Parameters.AddWithValue("@date_annee", evenement.Date_annee);
					command.Parameters.AddWithValue("@id", evenement.Id);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// Supprime tous les événements datés d'avant la date donnée (le jour même est gardé)
		/// </summary>
		public void SupprimerEvenements(DateTime date)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// Year*10000 + month*100 + day orders rows by year first, then month, then day,
				// because month*100 + day never reaches 10000. For example, day 5 of month 3 adds
				// 305, and day 1 of month 12 adds 1201. The strict < keeps events on the given
				// day.
				using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_evenement WHERE date_annee * 10000 + date_mois * 100 + date_jour < @date", sqlDBInfos.Item1))
				{
					// Only the calendar part of the DateTime is used; its time of day is ignored,
					// matching the scale of the stored columns.
					command.Parameters.AddWithValue("@date", date.Year * 10000 + date.Month * 100 + date.Day);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}
	}
}
