using System;
using System.Collections.Generic;
using LibMETIER.Entrainements;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_Paires_DAO<LibDAO.Entrainements.Entrainements_DAO>;

namespace LibDAO.Entrainements
{
	/// <summary>
	/// Les programmes d'entraînement des équipes, un par jour de la semaine (DYN_entrainement_equipe),
	/// et les types d'entraînement collectif (STA_entrainement, leurs coefficients dans
	/// STA_entrainement_attribut)
	/// </summary>
	public class Entrainements_DAO
	{
		private const string nomClasse = "Entrainements_DAO";

		#region Types d'entraînement

		/// <summary>Le type d'entraînement collectif du programme (null s'il n'existe pas)</summary>
		public static InformationEntrainement RechercherInformationsEntrainement(Entrainement entrainement)
		{
			return RechercherInformations("SELECT * FROM STA_entrainement WHERE id = @id", P("@id", entrainement.TypeEntrainement));
		}

		/// <summary>Le type d'entraînement de ce nom (ENTRAINEMENT_TYPE_EQUILIBRE ...), null s'il n'existe pas</summary>
		public static InformationEntrainement RechercherInformationsEntrainementParNom(string nom)
		{
			return RechercherInformations("SELECT * FROM STA_entrainement WHERE nom = @nom", P("@nom", nom));
		}

		/// <summary>Tous les types d'entraînement collectif, avec leurs coefficients</summary>
		public static List<InformationEntrainement> RechercherInformationsSurTousLesTypesEntrainements()
		{
			List<InformationEntrainement> informations = new List<InformationEntrainement>();
			Lire("SELECT * FROM STA_entrainement ORDER BY id", r => informations.Add(new InformationEntrainement(r)));
			foreach (InformationEntrainement information in informations)
				LireCoefficients(information);
			return informations;
		}

		/// <summary>
		/// Un type d'entraînement pour chaque profil de joueur (STA_profil_joueur), qui en travaille
		/// les caractéristiques
		/// </summary>
		public static void CreerEntrainementPourChaqueProfil()
		{
			try
			{
				foreach (ProfilJoueur profil in LibDAO.Joueurs.ProfilsJoueur_DAO.RechercherTousLesProfilsDeJoueur())
				{
					InformationEntrainement information = new InformationEntrainement(profil);
					information.Id = Convert.ToInt32(Scalaire("SELECT IFNULL(MAX(id), 0) + 1 FROM STA_entrainement"));
					Executer("INSERT INTO STA_entrainement (id, nom, id_profil, cohesion_attaque, cohesion_defense_individuelle, cohesion_defense_zone) VALUES (@id, @nom, @id_profil, @ca, @cdi, @cdz)",
						P("@id", information.Id), P("@nom", information.Nom), P("@id_profil", information.IdProfil),
						P("@ca", information.CohesionAttaque), P("@cdi", information.CohesionDefenseIndividuelle), P("@cdz", information.CohesionDefenseZone));
					foreach (byte type_attribut in information.AttributsTravailles)
						Executer("INSERT INTO STA_entrainement_attribut (id_entrainement, type_attribut, coefficient) VALUES (@id, @type, @coefficient)",
							P("@id", information.Id), P("@type", type_attribut), P("@coefficient", information.GetCoefficientAttribut(type_attribut)));
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		/// <summary>Efface les types d'entraînement faits à partir des profils de joueur</summary>
		public static void SupprimerEntrainementUtilisantDesProfils()
		{
			Executer("DELETE FROM STA_entrainement_attribut WHERE id_entrainement IN (SELECT id FROM STA_entrainement WHERE id_profil >= 0)");
			Executer("DELETE FROM STA_entrainement WHERE id_profil >= 0");
		}

		private static InformationEntrainement RechercherInformations(string requete, params KeyValuePair<string, object>[] parametres)
		{
			InformationEntrainement information = null;
			Lire(requete, r => information = new InformationEntrainement(r), parametres);
			if (information != null)
				LireCoefficients(information);
			return information;
		}

		private static void LireCoefficients(InformationEntrainement information)
		{
			Lire("SELECT type_attribut, coefficient FROM STA_entrainement_attribut WHERE id_entrainement = @id",
				r => information.SetCoefficientAttribut(Convert.ToByte(r["type_attribut"]), Convert.ToSingle(r["coefficient"])), P("@id", information.Id));
		}

		#endregion

		#region Programmes des équipes

		/// <summary>Donne ce programme à l'équipe pour chaque jour de la semaine</summary>
		public static void AjouterEntrainementEquipe(Entrainement entrainement)
		{
			for (byte jour = 0; jour < 7; jour++)
			{
				Executer("INSERT OR REPLACE INTO DYN_entrainement_equipe (id_equipe, jour, type_entrainement, intensite, heures_total, heures_equipe, heures_individuel, heures_veille_match, heures_lendemain_match, vacances, priorite) VALUES (@idt, @jour, @type, @intensite, @total, @equipe, @individuel, @veille, @lendemain, @vacances, @priorite)",
					Parametres(entrainement, jour));
			}
		}

		/// <summary>
		/// Le programme de l'équipe pour le jour de la semaine de la date, avec les entraînements
		/// individuels de ses joueurs ; le programme par défaut si l'équipe n'en a pas
		/// </summary>
		public static Entrainement RechercherEntrainementEquipe(int id_equipe, DateTime date)
		{
			Entrainement entrainement = null;
			Lire("SELECT * FROM DYN_entrainement_equipe WHERE id_equipe = @idt AND jour = @jour", r => entrainement = new Entrainement(r),
				P("@idt", id_equipe), P("@jour", (int)date.DayOfWeek));
			if (entrainement == null)
			{
				entrainement = new Entrainement(id_equipe);
				entrainement.JourSemaine = (byte)date.DayOfWeek;
			}
			Lire("SELECT * FROM DYN_entrainement_individuel WHERE id_equipe = @idt", r => entrainement.EntrainementsIndividuels.Add(new EntrainementIndividuel(r)), P("@idt", id_equipe));
			return entrainement;
		}

		/// <summary>Enregistre tout le programme du jour</summary>
		public static void ModifierEntrainementEquipe(Entrainement entrainement)
		{
			Executer("UPDATE DYN_entrainement_equipe SET type_entrainement = @type, intensite = @intensite, heures_total = @total, heures_equipe = @equipe, heures_individuel = @individuel, heures_veille_match = @veille, heures_lendemain_match = @lendemain, vacances = @vacances, priorite = @priorite WHERE id_equipe = @idt AND jour = @jour",
				Parametres(entrainement, entrainement.JourSemaine));
		}

		/// <summary>Enregistre l'intensité du programme du jour</summary>
		public static void ModifierIntensiteEntrainementEquipe(Entrainement entrainement)
		{
			Executer("UPDATE DYN_entrainement_equipe SET intensite = @intensite WHERE id_equipe = @idt AND jour = @jour", Parametres(entrainement, entrainement.JourSemaine));
		}

		/// <summary>Enregistre les heures de la veille et du lendemain d'un match</summary>
		public static void ModifierTempsReposEquipe(Entrainement entrainement)
		{
			Executer("UPDATE DYN_entrainement_equipe SET heures_veille_match = @veille, heures_lendemain_match = @lendemain WHERE id_equipe = @idt AND jour = @jour",
				Parametres(entrainement, entrainement.JourSemaine));
		}

		/// <summary>Enregistre les heures d'entraînement du jour, collectives et individuelles</summary>
		public static void ModifierTempsEntrainementEquipe(Entrainement entrainement)
		{
			Executer("UPDATE DYN_entrainement_equipe SET heures_total = @total, heures_equipe = @equipe, heures_individuel = @individuel WHERE id_equipe = @idt AND jour = @jour",
				Parametres(entrainement, entrainement.JourSemaine));
		}

		/// <summary>Enregistre la priorité du programme du jour</summary>
		public static void ModifierPrioriteEntrainementEquipe(Entrainement entrainement)
		{
			Executer("UPDATE DYN_entrainement_equipe SET priorite = @priorite WHERE id_equipe = @idt AND jour = @jour", Parametres(entrainement, entrainement.JourSemaine));
		}

		/// <summary>Efface le programme de l'équipe et les entraînements individuels de ses joueurs</summary>
		public static void SupprimerEntrainementEquipe(int id_equipe)
		{
			Executer("DELETE FROM DYN_entrainement_equipe WHERE id_equipe = @idt", P("@idt", id_equipe));
			Executer("DELETE FROM DYN_entrainement_individuel WHERE id_equipe = @idt", P("@idt", id_equipe));
		}

		private static KeyValuePair<string, object>[] Parametres(Entrainement entrainement, byte jour)
		{
			return new[]
			{
				P("@idt", entrainement.IDEquipe), P("@jour", jour), P("@type", entrainement.TypeEntrainement), P("@intensite", entrainement.Intensite),
				P("@total", entrainement.NombreHeureTotal), P("@equipe", entrainement.NombreHeureEquipe), P("@individuel", entrainement.NombreHeureIndividuel),
				P("@veille", entrainement.NombreHeuresVeilleMatch), P("@lendemain", entrainement.NombreHeuresLendemainMatch),
				P("@vacances", entrainement.EntrainementVacances ? 1 : 0), P("@priorite", entrainement.Priorite)
			};
		}

		#endregion
	}
}
