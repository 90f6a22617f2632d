/*
 * Stores each team's season objectives per competition in DYN_objectif and reads the objectives
 * each competition sets from STA_competition_objectifs. Reads on DYN_objectif go through the
 * private Lire, whose callback binds its own parameters and returns the WHERE clause. Writes go
 * through Ecrire, which binds every column of the Objectif, so INSERT and UPDATE share one
 * parameter list. A row is identified by the pair id_equipe and id_competition, both in the update
 * and in the lookups. The public methods that touch the database catch exceptions and pass them to
 * Monitoring.Exception, returning null, an empty list or nothing instead.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Competitions.Regles;
using LibMETIER.Objectifs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Objectifs
{
	/// <summary>
	/// Accès aux objectifs des équipes pour la saison (table DYN_objectif) et aux objectifs que
	/// fixe chaque compétition (table STA_competition_objectifs)
	/// </summary>
	public class Objectif_DAO
	{
		private const string nomClasse = "Objectif_DAO";

		/// <summary>
		/// Les objectifs que choisit la clause (posée par conditions avec ses paramètres)
		/// </summary>
		private static List<Objectif> Lire(Func<SQLiteCommand, string> conditions)
		{
			// The callback receives the command before the text is finished, so the parameters it
			// adds belong to this query; it returns only the part after WHERE.
			return Requete_DAO.Lire(c => "SELECT * FROM DYN_objectif WHERE " + conditions(c), r => new Objectif(r));
		}

		/// <summary>
		/// Exécute une écriture de l'objectif : toutes ses colonnes sont des paramètres
		/// </summary>
		private static void Ecrire(string sql, Objectif objectif)
		{
			// All ten columns are bound for both writes; the UPDATE uses @id_equipe and
			// @id_competition only to pick the row, so those two ids cannot be changed through
			// UpdateUnObjectif.
			Requete_DAO.Executer(sql, command =>
			{
				command.Parameters.AddWithValue("@id_equipe", objectif.Id_equipe);
				command.Parameters.AddWithValue("@id_competition", objectif.IdCompetition);
				command.Parameters.AddWithValue("@objectif_dirigeant", objectif.Objectif_dirigeant);
				command.Parameters.AddWithValue("@ordre_phase_objectif", objectif.OrdrePhaseObjectif);
				command.Parameters.AddWithValue("@id_competition_objectif", objectif.IdCompetitionObjectif);
				command.Parameters.AddWithValue("@objectif_coach", objectif.Objectif_coach);
				command.Parameters.AddWithValue("@ordre_phase_objectif_coach", objectif.OrdrePhaseObjectifCoach);
				command.Parameters.AddWithValue("@id_competition_objectif_coach", objectif.IdCompetitionObjectifCoach);
				command.Parameters.AddWithValue("@note_satisfaction", objectif.Note_satisfaction);
				command.Parameters.AddWithValue("@poid_competition", objectif.Poid_competition);
			});
		}

		public static void InsererUnObjectif(Objectif objectif)
		{
			try
			{
				// Plain INSERT: RechercheObjectifByIdEquipeChamp reads only the first row for a
				// team and competition, so a second insert for the same pair would not be seen
				// there.
				Ecrire("INSERT INTO DYN_objectif (id_equipe, id_competition, objectif_dirigeant, ordre_phase_objectif, id_competition_objectif, objectif_coach, " +
					"ordre_phase_objectif_coach, id_competition_objectif_coach, note_satisfaction, poid_competition) VALUES (@id_equipe, @id_competition, @objectif_dirigeant, " +
					"@ordre_phase_objectif, @id_competition_objectif, @objectif_coach, @ordre_phase_objectif_coach, @id_competition_objectif_coach, @note_satisfaction, @poid_competition)", objectif);
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// Enregistre l'objectif de l'équipe dans la compétition
		/// </summary>
		public static void UpdateUnObjectif(Objectif objectif)
		{
			try
			{
				// When no row has this team and competition, the UPDATE changes nothing and adds
				// no row.
				Ecrire("UPDATE DYN_objectif SET objectif_dirigeant=@objectif_dirigeant, ordre_phase_objectif=@ordre_phase_objectif, id_competition_objectif=@id_competition_objectif, " +
					"objectif_coach=@objectif_coach, ordre_phase_objectif_coach=@ordre_phase_objectif_coach, id_competition_objectif_coach=@id_competition_objectif_coach, " +
					"note_satisfaction=@note_satisfaction, poid_competition=@poid_competition WHERE id_equipe=@id_equipe AND id_competition=@id_competition", objectif);
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// Vide les objectifs de la saison
		/// </summary>
		public static void DeleteTable()
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// No WHERE clause: every team's objectives are removed.
				using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_objectif", sqlDBInfos.Item1))
				{
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
		}

		/// <summary>
		/// L'équipe a-t-elle déjà un objectif dans la compétition
		/// </summary>
		public static bool RechercheExistanceObjetObjectif(int id_competition, int id_equipe)
		{
			// Arguments arrive here as competition then team, but they are passed on as team then
			// competition.
			return RechercheObjectifByIdEquipeChamp(id_equipe, id_competition) != null;
		}

		/// <summary>
		/// L'objectif de l'équipe dans la compétition, null s'il n'y en a pas
		/// </summary>
		public static Objectif RechercheObjectifByIdEquipeChamp(int id_equipe, int id_competition)
		{
			Objectif objectif = null;
			try
			{
				// Stays null both when no row matches and when the read throws.
				objectif = Lire(c =>
				{
					c.Parameters.AddWithValue("@id_equipe", id_equipe);
					c.Parameters.AddWithValue("@id_competition", id_competition);
					return "id_equipe=@id_equipe AND id_competition=@id_competition";
				}).FirstOrDefault();
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return objectif;
		}

		/// <summary>
		/// Les objectifs de l'équipe dans toutes ses compétitions
		/// </summary>
		public static List<Objectif> RechercheTousLesObjectifsByEquipe(int id_equipe)
		{
			List<Objectif> liste = new List<Objectif>();
			try
			{
				// An exception leaves the empty list created above.
				liste = Lire(c => { c.Parameters.AddWithValue("@id_equipe", id_equipe); return "id_equipe=@id_equipe"; });
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Les objectifs que fixe la compétition, par rang de budget ou de renommée
		/// </summary>
		public static List<ObjectifCompetition> RechercherTousLesObjectifsSTADUneCompetition(int id_competition)
		{
			List<ObjectifCompetition> liste = new List<ObjectifCompetition>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// Rows come back in ascending position_budget_renomee, so index 0 holds the lowest
				// position value.
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM STA_competition_objectifs WHERE id_competition=@id_competition ORDER BY position_budget_renomee", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_competition", id_competition);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							// Each row becomes one ObjectifCompetition built straight from the
							// reader.
							liste.Add(new ObjectifCompetition(reader));
						}
						reader.Close();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}
	}
}
