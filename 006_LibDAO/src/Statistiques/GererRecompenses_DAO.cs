using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Calendrier;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;

namespace LibDAO.Statistiques
{
	/// <summary>
	/// Les statistiques des joueurs sur un ensemble de matchs, d'où l'on tire les récompenses
	/// individuelles (table DYN_stat)
	/// </summary>
	public class GererRecompenses_DAO
	{
		private const string nomClasse = "GererRecompenses_DAO";

		/// <summary>
		/// Nombre de matchs lus par requête, pour rester sous la limite de paramètres de SQLite
		/// </summary>
		private const int TAILLE_LOT = 500;

		/// <summary>
		/// Une ligne par joueur et par match joué parmi les matchs donnés : ses statistiques du
		/// match, s'il l'a commencé dans le cinq et l'ordre de la phase du match
		/// </summary>
		public static List<StatistiquesMoyennes> InitialisationListStatAvecToutesLesStats(List<CalendrierMatch> listMatch)
		{
			List<StatistiquesMoyennes> liste = new List<StatistiquesMoyennes>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				for (int debut = 0; debut < listMatch.Count; debut += TAILLE_LOT)
				{
					List<CalendrierMatch> lot = listMatch.Skip(debut).Take(TAILLE_LOT).ToList();
					using (SQLiteCommand command = new SQLiteCommand(sqlDBInfos.Item1))
					{
						command.CommandText = "SELECT s.id_joueur, s.id_equipe, s.match_id, 1 AS nb_match, s.points, s.troispts_reussis, s.troispts_tentes, s.tirs_reussis, " +
							"s.tirs_tentes, s.lf_reussis, s.lf_tentes, s.passe_decisive, s.rebond_def, s.rebond_off, s.contres, s.balles_perdues, s.interceptions, s.fautes, " +
							"s.evaluation, s.cinq_majeur, IFNULL(p.ordre, 0) AS ordre_phase_max FROM DYN_stat s LEFT JOIN STA_competition_phases p ON p.id = s.id_phase " +
							"WHERE s.match_id IN (" + Requete_DAO.ParametresIn("m", lot.Select(u => u.IdMatch), (n, v) => command.Parameters.AddWithValue(n, v)) + ")";
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								liste.Add(new StatistiquesMoyennes(reader));
							}
							reader.Close();
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}

		/// <summary>
		/// Une ligne par joueur (et par équipe s'il en a changé) sur les matchs donnés : le nombre
		/// de matchs joués, ses moyennes par match, la part des matchs commencés dans le cinq et la
		/// phase la plus avancée où il a joué
		/// </summary>
		public static List<StatistiquesMoyennes> InitialisationListStat(List<CalendrierMatch> listMatch)
		{
			List<StatistiquesMoyennes> liste = new List<StatistiquesMoyennes>();
			try
			{
				foreach (var matchsDuJoueur in InitialisationListStatAvecToutesLesStats(listMatch).GroupBy(u => new { u.Id_joueur, u.Id_equipe }))
				{
					StatistiquesMoyennes stats = new StatistiquesMoyennes() { Id_joueur = matchsDuJoueur.Key.Id_joueur, Id_equipe = matchsDuJoueur.Key.Id_equipe };
					foreach (StatistiquesMoyennes match in matchsDuJoueur)
					{
						stats.AjouterStatistiques(match, true);
					}
					stats.Diviser(stats.Nb_match);
					stats.CinqMajeurMoyen = matchsDuJoueur.Average(u => u.CinqMajeurMoyen);
					stats.OrdrePhaseMax = matchsDuJoueur.Max(u => u.OrdrePhaseMax);
					liste.Add(stats);
				}
			}
			catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
			return liste;
		}
	}
}
