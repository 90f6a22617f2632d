using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Tactiques;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_DAO<LibDAO.Tactiques.Tactiques_DAO>;

namespace LibDAO.Tactiques
{
	/// <summary>
	/// Les tactiques des équipes (DYN_tactique_equipe, DYN_tactique_joueur), leurs compositions (DYN_composition),
	/// leurs formations (DYN_formation), et les joueurs mis à la disposition d'une autre équipe
	/// </summary>
	public class Tactiques_DAO
	{
		private const string nomClasse = "Tactiques_DAO";

		#region ACQUISITION

		/// <summary>Recherche les tactiques d'une équipe et de ses joueurs (null si l'équipe n'en a pas)</summary>
		public static TactiqueEquipe RechercherLesTactiquesDeLEquipe(int id_equipe)
		{
			TactiqueEquipe tactiques = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_tactique_equipe WHERE id_equipe = @id_equipe", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					if (Convert.ToInt32(command.ExecuteScalar()) > 0)
					{
						tactiques = new TactiqueEquipe(id_equipe);
					}
				}
				if (tactiques != null)
				{
					using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_tactique_joueur WHERE id_equipe = @id_equipe", sqlDBInfos.Item1))
					{
						command.Parameters.AddWithValue("@id_equipe", id_equipe);
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								tactiques.IndividualTactics.Add(new TactiqueJoueur(reader));
							}
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesTactiquesDeLEquipe")); }
			return tactiques;
		}

		/// <summary>Recherche la formation que joue une équipe (0 : celle par défaut)</summary>
		public static byte RechercherFormationDeLEquipe(int id_equipe)
		{
			byte formation = 0;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT formation FROM DYN_formation WHERE id_equipe = @id_equipe", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					object valeur = command.ExecuteScalar();
					if (valeur != null && valeur != DBNull.Value)
					{
						formation = Convert.ToByte(valeur);
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherFormationDeLEquipe")); }
			return formation;
		}

		/// <summary>Recherche la composition d'une équipe, dans l'ordre des postes</summary>
		public static List<CompositionEquipe> RechercherLesJoueursDeLaComposition(int id_equipe)
		{
			List<CompositionEquipe> composition = new List<CompositionEquipe>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_composition WHERE id_equipe = @id_equipe ORDER BY poste, id", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							composition.Add(new CompositionEquipe(reader));
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesJoueursDeLaComposition")); }
			return composition;
		}

		#endregion ACQUISITION

		#region EDITION

		/// <summary>Enregistre les tactiques d'une équipe, et celles de ses joueurs sauf si seule la collective est demandée</summary>
		public static void PersisterLesTactiques(TactiqueEquipe tactiques, bool persist_only_collective)
		{
			Executer("INSERT OR IGNORE INTO DYN_tactique_equipe (id_equipe) VALUES (@id_equipe)", "PersisterLesTactiques", new SQLiteParameter("@id_equipe", tactiques.IdEquipe));
			if (!persist_only_collective)
			{
				foreach (TactiqueJoueur tactique in tactiques.IndividualTactics)
				{
					PersisterTactique(tactique);
				}
			}
		}

		/// <summary>Enregistre la tactique d'un joueur dans une équipe</summary>
		public static void PersisterTactique(TactiqueJoueur tactique)
		{
			Executer("INSERT OR REPLACE INTO DYN_tactique_joueur (id_joueur, id_equipe) VALUES (@id_joueur, @id_equipe)", "PersisterTactique",
				new SQLiteParameter("@id_joueur", tactique.IdJoueur), new SQLiteParameter("@id_equipe", tactique.IdEquipe));
		}

		/// <summary>Place un joueur dans la composition de son équipe : il y remplace sa place précédente</summary>
		public static void PersisterComposition(CompositionEquipe composition)
		{
			Executer("DELETE FROM DYN_composition WHERE id_equipe = @id_equipe AND id_joueur = @id_joueur; "
				+ "INSERT INTO DYN_composition (id_equipe, id_joueur, temps_jeu, tactique, poste, role) VALUES (@id_equipe, @id_joueur, @temps_jeu, @tactique, @poste, @role)",
				"PersisterComposition",
				new SQLiteParameter("@id_equipe", composition.IdEquipe), new SQLiteParameter("@id_joueur", composition.IdJoueur), new SQLiteParameter("@temps_jeu", composition.TempsJeu),
				new SQLiteParameter("@tactique", composition.Tactique), new SQLiteParameter("@poste", composition.Poste), new SQLiteParameter("@role", composition.Role));
		}

		/// <summary>Place des joueurs dans la composition de leur équipe</summary>
		public static void PersisterCompositions(List<CompositionEquipe> compositions)
		{
			foreach (CompositionEquipe composition in compositions)
			{
				PersisterComposition(composition);
			}
		}

		/// <summary>Vide la composition d'une équipe</summary>
		public static void SupprimerLaCompositionDUneEquipe(int id_equipe)
		{
			Executer("DELETE FROM DYN_composition WHERE id_equipe = @id_equipe", "SupprimerLaCompositionDUneEquipe", new SQLiteParameter("@id_equipe", id_equipe));
		}

		/// <summary>Retire un joueur de la composition d'une équipe, ou de toutes avec l'équipe 0</summary>
		public static void SupprimerLaCompositionPourUnJoueur(int id_joueur, int id_equipe)
		{
			Executer("DELETE FROM DYN_composition WHERE id_joueur = @id_joueur AND (@id_equipe = 0 OR id_equipe = @id_equipe)", "SupprimerLaCompositionPourUnJoueur",
				new SQLiteParameter("@id_joueur", id_joueur), new SQLiteParameter("@id_equipe", id_equipe));
		}

		/// <summary>Met un joueur à la disposition d'une équipe, ou le rend à la sienne avec l'équipe 0</summary>
		public static void MettreUnJoueurADispositionDUneEquipe(Joueur joueur, int id_equipe)
		{
			Executer("UPDATE DYN_joueur SET team_id_disposition = @team_id_disposition WHERE joueur_id = @joueur_id", "MettreUnJoueurADispositionDUneEquipe",
				new SQLiteParameter("@joueur_id", joueur.EtatCivil.IdJoueur), new SQLiteParameter("@team_id_disposition", id_equipe));
		}

		#endregion EDITION
	}
}
