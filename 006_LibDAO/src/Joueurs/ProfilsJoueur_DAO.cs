using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibDAO.Joueurs
{
	/// <summary>
	/// Les profils de joueurs (STA_profil_joueur) : pour chacun, ses caractéristiques principales,\nsecondaires et tertiaires (ETypeAttribut), écrites "6;7;8"
	/// </summary>
	public class ProfilsJoueur_DAO
	{
		private const string nomClasse = "ProfilsJoueur_DAO";

		public static List<ProfilJoueur> RechercherTousLesProfilsDeJoueur()
		{
			List<ProfilJoueur> profils = new List<ProfilJoueur>();
			Lire("SELECT * FROM STA_profil_joueur ORDER BY id", r => profils.Add(Lire(r)));
			return profils;
		}

		/// <summary>Le profil de cet id (null s'il n'existe pas)</summary>
		public static ProfilJoueur RechercherProfilParId(int id_profil)
		{
			ProfilJoueur profil = null;
			Lire("SELECT * FROM STA_profil_joueur WHERE id = @id", r => profil = Lire(r), P("@id", id_profil));
			return profil;
		}

		private static ProfilJoueur Lire(SQLiteDataReader r)
		{
			return new ProfilJoueur(Convert.ToInt32(r["id"]), Liste(Convert.ToString(r["attributs_principaux"])), Liste(Convert.ToString(r["attributs_secondaires"])), Liste(Convert.ToString(r["attributs_tertiaires"])));
		}

		private static List<byte> Liste(string texte)
		{
			return texte.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(u => Convert.ToByte(u)).ToList();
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
