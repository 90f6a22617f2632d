using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibTRANSVERSE.Helper;

namespace LibDAO.Equipes
{
	/// <summary>
	/// Ce que les équipes, clubs et sélections, ont en commun : leurs couleurs, leurs séries
	/// </summary>
	public class Equipe_DAO
	{
		private const string nomClasse = "Equipe_DAO";

		/// <summary>
		/// La série en cours d'une équipe dans une compétition, d'après ses derniers résultats : le nombre de victoires
		/// consécutives, ou moins le nombre de défaites consécutives (0 sans match joué)
		/// </summary>
		public static int SerieEnCours(int id_champ, int id_equipe, byte type_competition, int pays_id)
		{
			int serie = 0;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT c.equipe_home, r.home_score, r.away_score FROM DYN_resultat r JOIN DYN_calendrier c ON c.match_id = r.id_match "
					+ "WHERE c.id_competition = @id_competition AND c.type_competition = @type_competition AND c.pays_id = @pays_id "
					+ "AND (c.equipe_home = @id_equipe OR c.equipe_away = @id_equipe) ORDER BY c.date DESC, c.match_id DESC", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_competition", id_champ);
					command.Parameters.AddWithValue("@type_competition", type_competition);
					command.Parameters.AddWithValue("@pays_id", pays_id);
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							int marques = Convert.ToInt32(reader["equipe_home"]) == id_equipe ? Convert.ToInt32(reader["home_score"]) : Convert.ToInt32(reader["away_score"]);
							int encaisses = Convert.ToInt32(reader["equipe_home"]) == id_equipe ? Convert.ToInt32(reader["away_score"]) : Convert.ToInt32(reader["home_score"]);
							bool victoire = marques > encaisses;
							// La série s'arrête au premier résultat qui la contredit
							if (serie > 0 && !victoire || serie < 0 && victoire)
							{
								break;
							}
							serie += victoire ? 1 : -1;
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SerieEnCours")); }
			return serie;
		}

		/// <summary>Donne au club ses couleurs : la première à domicile, la seconde à l'extérieur</summary>
		public static void ModifierLesCouleursEquipe(int id_equipe, List<int> couleurs)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_equipe SET couleur_home = @couleur_home, couleur_away = @couleur_away WHERE id_equipe = @id_equipe", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					command.Parameters.AddWithValue("@couleur_home", couleurs[0]);
					command.Parameters.AddWithValue("@couleur_away", couleurs[1]);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierLesCouleursEquipe")); }
		}
	}
}
