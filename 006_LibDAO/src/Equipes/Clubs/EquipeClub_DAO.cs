/*
 * Reads and writes the club teams in DYN_equipe, plus one count over DYN_joueur for a single team.
 * Readers build a list, a scalar or a count array and return it even after an exception has been
 * logged. A failure therefore shows up as a partial or empty list, an empty string, 0 or zero
 * counts. The writes with many parameters get the connection themselves and reset it when
 * DatabaseInfos flags it. The short updates go through the shared Executer helper with explicit
 * SQLiteParameter values. Exceptions caught here are passed to Monitoring with the class and
 * method name instead of being thrown again.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_DAO<LibDAO.Equipes.Clubs.EquipeClub_DAO>;

namespace LibDAO.Equipes.Clubs
{
	/// <summary>
	/// Les équipes de club (DYN_equipe)
	/// </summary>
	public class EquipeClub_DAO
	{
		/// <summary>
		/// Used as the prefix of the location logged with each caught exception.
		/// </summary>
		private const string nomClasse = "EquipeClub_DAO";

		#region ACQUISITION

		/// <summary>Recherche toutes les équipes de club</summary>
		public static List<EquipeClub> RechercherToutesLesEquipes()
		{
			List<EquipeClub> equipes = new List<EquipeClub>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_equipe", sqlDBInfos.Item1))
				{
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							// The connection is handed to the EquipeClub constructor together with
							// the reader, while the reader is still open on it.
							equipes.Add(new EquipeClub(reader, sqlDBInfos.Item1));
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipes")); }
			// Teams read before a failure stay in the list, so the caller can receive a partial
			// list.
			return equipes;
		}

		/// <summary>Recherche le nom du logo d'une équipe (vide si elle n'existe pas)</summary>
		public static string RechercherAbrevLogo(int id_equipe)
		{
			string abrevLogo = string.Empty;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT abrev_logo FROM DYN_equipe WHERE id_equipe = @id_equipe", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					// ExecuteScalar gives null when no row matches and DBNull when the row exists
					// but abrev_logo is NULL. Both cases leave the empty string.
					object valeur = command.ExecuteScalar();
					if (valeur != null && valeur != DBNull.Value)
					{
						abrevLogo = Convert.ToString(valeur);
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherAbrevLogo")); }
			return abrevLogo;
		}

		/// <summary>Recherche les équipes d'un championnat</summary>
		public static List<int> RechercherEquipeIdParChampionnat(int id_championnat)
		{
			List<int> ids = new List<int>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// Sorting by id gives callers the same order on every call.
				using (SQLiteCommand command = new SQLiteCommand("SELECT id_equipe FROM DYN_equipe WHERE championnat_id = @championnat_id ORDER BY id_equipe", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@championnat_id", id_championnat);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							ids.Add(Convert.ToInt32(reader["id_equipe"]));
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherEquipeIdParChampionnat")); }
			return ids;
		}

		/// <summary>Recherche le plus petit budget des équipes d'un championnat (0 sans équipe)</summary>
		public static int RechercherPlusPetitBudget(int id_championnat)
		{
			int budget = 0;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// MIN over no rows returns one NULL, which arrives as DBNull and leaves budget at
				// 0. For budgets 120, 80 and 95 the result is 80.
				using (SQLiteCommand command = new SQLiteCommand("SELECT MIN(budget) FROM DYN_equipe WHERE championnat_id = @championnat_id", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@championnat_id", id_championnat);
					object valeur = command.ExecuteScalar();
					if (valeur != null && valeur != DBNull.Value)
					{
						budget = Convert.ToInt32(valeur);
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherPlusPetitBudget")); }
			return budget;
		}

		/// <summary>
		/// Recherche le nombre de joueurs de l'équipe à chaque poste, selon leur poste principal : l'indice est le poste
		/// (1 meneur ... 5 pivot), l'indice 0 ne sert pas
		/// </summary>
		public static int[] RechercherNbJoueursParPoste(int id_equipe)
		{
			// Six slots let the position number serve directly as the index. Slot 0 stays at 0
			// unless a player's main aptitude is 0.
			int[] repartition = new int[6];
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur WHERE team_id = @team_id", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@team_id", id_equipe);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							// A main aptitude outside 0 to 5 throws IndexOutOfRangeException,
							// which is logged, and the counts gathered so far are returned.
							// Example: players whose main aptitudes are 1, 1 and 5 give { 0, 2, 0,
							// 0, 0, 1 }.
							repartition[new JoueurAptitudes(reader).AptitudePrincipale]++;
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherNbJoueursParPoste")); }
			return repartition;
		}

		#endregion ACQUISITION

		#region EDITION

		/// <summary>Enregistre une équipe, toutes ses données ; une équipe sans identifiant en reçoit un</summary>
		public static void CreerEquipeClub(EquipeClub equipe)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// INSERT OR REPLACE lets one method both create a team and overwrite a stored one.
				// When a row with a conflicting key exists it is deleted and inserted again, so
				// any column not listed here falls back to its default rather than keeping its old
				// value.
				using (SQLiteCommand command = new SQLiteCommand("INSERT OR REPLACE INTO DYN_equipe (id_equipe, nom_equipe, nom_court_equipe, championnat_id, joue, type_recrutement, "
					+ "equipe_associee, type_association, age_min, age_max, categorie_age_calendrier, id_salle, capacite_salle, id_ville, president, abrev_nom, abrev_logo, "
					+ "couleur_home, couleur_away, ennemie1, ennemie2, sexe, pays_id, renomee, renomee_nationale, budget, masse_salariale, vacances, "
					+ "cohesion_attaque, cohesion_defense_individuelle, cohesion_defense_zone) "
					+ "VALUES (@id_equipe, @nom_equipe, @nom_court_equipe, @championnat_id, @joue, @type_recrutement, "
					+ "@equipe_associee, @type_association, @age_min, @age_max, @categorie_age_calendrier, @id_salle, @capacite_salle, @id_ville, @president, @abrev_nom, @abrev_logo, "
					+ "@couleur_home, @couleur_away, @ennemie1, @ennemie2, @sexe, @pays_id, @renomee, @renomee_nationale, @budget, @masse_salariale, @vacances, "
					+ "@cohesion_attaque, @cohesion_defense_individuelle, @cohesion_defense_zone)", sqlDBInfos.Item1))
				{
					// An id of 0 or less is bound as NULL so the database picks the key. The cast
					// to object gives the conditional a single type alongside DBNull.Value.
					command.Parameters.AddWithValue("@id_equipe", equipe.IdEquipe > 0 ? (object)equipe.IdEquipe : DBNull.Value);
					command.Parameters.AddWithValue("@nom_equipe", equipe.NomEquipe);
					command.Parameters.AddWithValue("@nom_court_equipe", equipe.NomCourtEquipe);
					command.Parameters.AddWithValue("@championnat_id", equipe.ChampionnatId);
					command.Parameters.AddWithValue("@joue", equipe.IsEquipeActive);
					command.Parameters.AddWithValue("@type_recrutement", equipe.TypeRecrutement);
					command.Parameters.AddWithValue("@equipe_associee", equipe.IdEquipeAssociee);
					command.Parameters.AddWithValue("@type_association", equipe.TypeAssociation);
					command.Parameters.AddWithValue("@age_min", equipe.AgeMin);
					command.Parameters.AddWithValue("@age_max", equipe.AgeMax);
					command.Parameters.AddWithValue("@categorie_age_calendrier", equipe.CategorieAgeCalendrier);
					command.Parameters.AddWithValue("@id_salle", equipe.IdSalle);
					command.Parameters.AddWithValue("@capacite_salle", equipe.CapaciteSalle);
					command.Parameters.AddWithValue("@id_ville", equipe.IdVille);
					command.Parameters.AddWithValue("@president", equipe.President);
					command.Parameters.AddWithValue("@abrev_nom", equipe.AbrevNom);
					command.Parameters.AddWithValue("@abrev_logo", equipe.AbrevLogo);
					command.Parameters.AddWithValue("@couleur_home", equipe.CouleurHome);
					command.Parameters.AddWithValue("@couleur_away", equipe.CouleurAway);
					command.Parameters.AddWithValue("@ennemie1", equipe.Ennemie1);
					command.Parameters.AddWithValue("@ennemie2", equipe.Ennemie2);
					command.Parameters.AddWithValue("@sexe", equipe.Sexe);
					command.Parameters.AddWithValue("@pays_id", equipe.PaysId);
					command.Parameters.AddWithValue("@renomee", equipe.Renomee);
					command.Parameters.AddWithValue("@renomee_nationale", equipe.RenomeeNationale);
					command.Parameters.AddWithValue("@budget", equipe.Budget);
					command.Parameters.AddWithValue("@masse_salariale", equipe.MasseSalariale);
					command.Parameters.AddWithValue("@vacances", equipe.EstEnVacances);
					command.Parameters.AddWithValue("@cohesion_attaque", equipe.CohesionAttaque);
					command.Parameters.AddWithValue("@cohesion_defense_individuelle", equipe.CohesionDefenseIndividuelle);
					command.Parameters.AddWithValue("@cohesion_defense_zone", equipe.CohesionDefenseZone);
					command.ExecuteNonQuery();
					// The object's id is overwritten with the last inserted row id, whether the
					// row was new or replaced.
					equipe.IdEquipe = Convert.ToInt32(sqlDBInfos.Item1.LastInsertRowId);
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerEquipeClub")); }
		}

		/// <summary>Les joueurs de l'équipe la quittent : ils deviennent libres</summary>
		public static void EnleverLesJoueursDeLEquipe(EquipeClub equipe)
		{
			// Players are detached by setting team_id to 0; the team row itself is kept.
			Executer("UPDATE DYN_joueur SET team_id = 0 WHERE team_id = @id_equipe", "EnleverLesJoueursDeLEquipe", new SQLiteParameter("@id_equipe", equipe.IdEquipe));
		}

		/// <summary>
		/// Moves one team into another championship, and no other column changes.
		/// </summary>
		public static void ModifierChampionnatEquipeClub(int id_equipe, int id_championnat)
		{
			Executer("UPDATE DYN_equipe SET championnat_id = @championnat_id WHERE id_equipe = @id_equipe", "ModifierChampionnatEquipeClub",
				new SQLiteParameter("@id_equipe", id_equipe), new SQLiteParameter("@championnat_id", id_championnat));
		}

		/// <summary>
		/// Takes the base Equipe type, so only IdEquipe and the two colours are read.
		/// </summary>
		public static void ModifierCouleursEquipe(Equipe equipe)
		{
			Executer("UPDATE DYN_equipe SET couleur_home = @couleur_home, couleur_away = @couleur_away WHERE id_equipe = @id_equipe", "ModifierCouleursEquipe",
				new SQLiteParameter("@id_equipe", equipe.IdEquipe), new SQLiteParameter("@couleur_home", equipe.CouleurHome), new SQLiteParameter("@couleur_away", equipe.CouleurAway));
		}

		/// <summary>
		/// The bool is bound as is, while MettreToutesLesEquipesEnVacances writes 1 into the same
		/// column.
		/// </summary>
		public static void ChangerLeStatutDeVacancesDUneEquipe(int id_equipe, bool en_vacances)
		{
			Executer("UPDATE DYN_equipe SET vacances = @vacances WHERE id_equipe = @id_equipe", "ChangerLeStatutDeVacancesDUneEquipe",
				new SQLiteParameter("@id_equipe", id_equipe), new SQLiteParameter("@vacances", en_vacances));
		}

		/// <summary>
		/// There is no WHERE clause, so every team row, whatever its joue value, gets vacances = 1.
		/// </summary>
		public static void MettreToutesLesEquipesEnVacances()
		{
			Executer("UPDATE DYN_equipe SET vacances = 1", "MettreToutesLesEquipesEnVacances");
		}

		/// <summary>Supprime les équipes de jeunes dont le club n'existe plus</summary>
		public static void SupprimerLesEquipesEspoirsDontLEquipeProEstInexistante()
		{
			// A team is deleted only when type_association is 1, equipe_associee is above 0 and no
			// row in DYN_equipe has that id. A team with equipe_associee 0 is never deleted here.
			Executer("DELETE FROM DYN_equipe WHERE type_association = 1 AND equipe_associee > 0 AND equipe_associee NOT IN (SELECT id_equipe FROM DYN_equipe)",
				"SupprimerLesEquipesEspoirsDontLEquipeProEstInexistante");
		}

		#endregion EDITION
	}
}
