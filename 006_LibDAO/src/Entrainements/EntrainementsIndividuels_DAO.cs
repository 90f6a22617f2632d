using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Entrainements;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Entrainements
{
	/// <summary>
	/// Les entraînements individuels des joueurs dans leur équipe (DYN_entrainement_individuel)
	/// </summary>
	public class EntrainementsIndividuels_DAO
	{
		private const string nomClasse = "EntrainementsIndividuels_DAO";

		/// <summary>Le profil que l'entraînement travaille (null s'il n'en travaille pas)</summary>
		public static ProfilJoueur RechercherInformationsProfil(EntrainementIndividuel entrainement)
		{
			return entrainement.IDProfil < 0 ? null : LibDAO.Joueurs.ProfilsJoueur_DAO.RechercherProfilParId(entrainement.IDProfil);
		}

		/// <summary>Donne au joueur cet entraînement individuel (remplace celui qu'il avait dans l'équipe)</summary>
		public static void AjouterEntrainementIndividuelJoueur(EntrainementIndividuel entrainement)
		{
			Executer("INSERT OR REPLACE INTO DYN_entrainement_individuel (id_joueur, id_equipe, type_entrainement_specifique, id_profil, intensite, poste_secondaire, repos) VALUES (@idj, @idt, @type, @id_profil, @intensite, @poste, @repos)",
				Parametres(entrainement));
		}

		/// <summary>Enregistre l'entraînement individuel du joueur</summary>
		public static void ModifierEntrainementIndividuelJoueur(EntrainementIndividuel entrainement)
		{
			Executer("UPDATE DYN_entrainement_individuel SET type_entrainement_specifique = @type, id_profil = @id_profil, intensite = @intensite, poste_secondaire = @poste, repos = @repos WHERE id_joueur = @idj AND id_equipe = @idt",
				Parametres(entrainement));
		}

		/// <summary>L'entraînement individuel du joueur dans l'équipe (null s'il n'en a pas)</summary>
		public static EntrainementIndividuel RechercherEntrainementIndividuelJoueur(int id_joueur, int id_equipe)
		{
			EntrainementIndividuel entrainement = null;
			Lire("SELECT * FROM DYN_entrainement_individuel WHERE id_joueur = @idj AND id_equipe = @idt", r => entrainement = new EntrainementIndividuel(r),
				P("@idj", id_joueur), P("@idt", id_equipe));
			return entrainement;
		}

		/// <summary>Le joueur n'a plus d'entraînement individuel dans l'équipe</summary>
		public static void SupprimerEntrainementIndividuelJoueur(int id_joueur, int id_equipe)
		{
			Executer("DELETE FROM DYN_entrainement_individuel WHERE id_joueur = @idj AND id_equipe = @idt", P("@idj", id_joueur), P("@idt", id_equipe));
		}

		private static KeyValuePair<string, object>[] Parametres(EntrainementIndividuel entrainement)
		{
			return new[]
			{
				P("@idj", entrainement.IdJoueur), P("@idt", entrainement.IdEquipe), P("@type", entrainement.TypeEntrainementSpecifique),
				P("@id_profil", entrainement.IDProfil), P("@intensite", entrainement.Intensite), P("@poste", entrainement.PosteSecondaireTravaille),
				P("@repos", entrainement.EstEnRepos ? 1 : 0)
			};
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
