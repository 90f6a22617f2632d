using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_DAO;

namespace LibDAO.Competitions
{
	/// <summary>
	/// Les championnats de clubs (DYN_championnat), leurs règles et leur avancement dans la saison (DYN_avancement_championnat)
	/// </summary>
	public class Championnats_DAO
	{
		private const string nomClasse = "Championnats_DAO";

		/// <summary>Le championnat de cet id, avec ses règles de l'année</summary>
		public static CompetitionClub RechercherChampionnatClubParId(int id, int annee_actuelle)
		{
			return Lire("SELECT * FROM DYN_championnat WHERE id = @id", r => new CompetitionClub(r, Connexion_Bdd.getCurrentSQLiteConnection().Item1, annee_actuelle, Connexion_Bdd.IsOpenDatabaseCrypted), nomClasse, "RechercherChampionnatClubParId", P("@id", id)).FirstOrDefault();
		}

		/// <summary>Le championnat de cet id tel qu'il est dans la base de départ</summary>
		public static Competition RechercherChampionnatParIdDansLaBDDInitiale(int id)
		{
			Competition championnat = null;
			try
			{
				using (SQLiteConnection connexion = Connexion_Bdd.ProvisoireDocument(Connexion_Bdd.BASE_PAR_DEFAUT))
				{
					using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_championnat WHERE id = @id", connexion))
					{
						command.Parameters.AddWithValue("@id", id);
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							if (reader.Read())
								championnat = new CompetitionClub(reader, connexion, DateTime.Now.Year, Connexion_Bdd.IsDatabaseCrypted(connexion));
							reader.Close();
						}
					}
				}
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("RechercherChampionnatParIdDansLaBDDInitiale")); }
			return championnat;
		}

		/// <summary>Les équipes du championnat</summary>
		public List<int> RechercherEquipesIdParChampionnat(int id_championnat)
		{
			return Lire("SELECT id_equipe FROM DYN_equipe WHERE championnat_id = @id ORDER BY id_equipe", r => Convert.ToInt32(r[0]), nomClasse, "RechercherEquipesIdParChampionnat", P("@id", id_championnat));
		}

		/// <summary>Le nom du championnat</summary>
		public string rechercherChampionnatNomParId(int id_championnat)
		{
			return Lire("SELECT nom FROM DYN_championnat WHERE id = @id", r => Connexion_Bdd.IsOpenDatabaseCrypted ? String_Utils.DecompressString(Convert.ToString(r[0])) : Convert.ToString(r[0]),
				nomClasse, "rechercherChampionnatNomParId", P("@id", id_championnat)).FirstOrDefault() ?? "";
		}

		/// <summary>Les compétitions où l'équipe a des matchs au calendrier : { id, pays, type }</summary>
		public static List<Tuple<int, int, byte>> RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee(int id_equipe)
		{
			return Lire("SELECT DISTINCT id_competition, pays_id, type_competition FROM DYN_calendrier WHERE equipe_home = @id_equipe OR equipe_away = @id_equipe",
				r => new Tuple<int, int, byte>(Convert.ToInt32(r[0]), Convert.ToInt32(r[1]), Convert.ToByte(r[2])), nomClasse, "RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee", P("@id_equipe", id_equipe));
		}

		/// <summary>Enregistre si la compétition se joue, et comment (colonne joue)</summary>
		public static void MettreAJourLeTypeDeSimulationDUneCompetition(Competition competition)
		{
			Executer("UPDATE DYN_championnat SET joue = @joue WHERE id = @id", nomClasse, "MettreAJourLeTypeDeSimulationDUneCompetition", P("@joue", competition.TypeDeSimulation), P("@id", competition.Id));
		}

		/// <summary>Supprime les règles des compétitions qui n'existent plus</summary>
		public static void SupprimerLesReglesDontLeChampionnatNExistePas()
		{
			Executer("DELETE FROM STA_competition_regles WHERE ligue_id NOT IN (SELECT id FROM DYN_championnat)", nomClasse, "SupprimerLesReglesDontLeChampionnatNExistePas");
		}

		/// <summary>L'avancement de la compétition dans la saison (0 s'il n'est pas encore enregistré)</summary>
		public static byte RechercherAvancementDuChampionnat(int id_competition)
		{
			return (byte)LireEntier("SELECT avancement FROM DYN_avancement_championnat WHERE id_competition = @id", nomClasse, "RechercherAvancementDuChampionnat", P("@id", id_competition));
		}

		public static void AjouterAvancementChampionnat(int id_competition, byte avancement)
		{
			Executer("INSERT OR REPLACE INTO DYN_avancement_championnat (id_competition, avancement) VALUES (@id, @avancement)", nomClasse, "AjouterAvancementChampionnat", P("@id", id_competition), P("@avancement", avancement));
		}

		/// <summary>Enregistre l'avancement, que la ligne soit là ou non (la fin de saison les vide toutes)</summary>
		public static void updateAvancementChampionnat(int id_competition, byte avancement)
		{
			AjouterAvancementChampionnat(id_competition, avancement);
		}

		/// <summary>Oublie l'avancement de toutes les compétitions (fin de saison)</summary>
		public static void ViderLesAvancements()
		{
			Executer("DELETE FROM DYN_avancement_championnat", nomClasse, "ViderLesAvancements");
		}
	}
}
