using System;
using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibMETIER.Coachs;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_Paires_DAO<LibDAO.Coachs.Coach_DAO>;

namespace LibDAO.Coachs
{
	/// <summary>
	/// Les coachs (DYN_coach)
	/// </summary>
	public class Coach_DAO
	{
		private const string nomClasse = "Coach_DAO";

		#region ACQUISITION

		/// <summary>Le prénom et le nom du coach ("" s'il n'existe pas)</summary>
		public static string RechercherNomCompletCoach(int id_coach)
		{
			string nom = "";
			Lire("SELECT nom, prenom FROM DYN_coach WHERE id_coach = @id_coach", r =>
			{
				string n = Convert.ToString(r["nom"]);
				string p = Convert.ToString(r["prenom"]);
				if (Connexion_Bdd.IsOpenDatabaseCrypted)
				{
					n = String_Utils.DecompressString(n);
					p = String_Utils.DecompressString(p);
				}
				nom = (p + " " + n).Trim();
			}, P("@id_coach", id_coach));
			return nom;
		}

		/// <summary>Le coach du club du joueur (0 si le joueur est libre ou son club sans coach)</summary>
		public static int RechercherIdCoachJoueur(int id_joueur)
		{
			return Convert.ToInt32(Scalaire("SELECT c.id_coach FROM DYN_coach AS c JOIN DYN_joueur AS j ON j.team_id = c.equipe_id WHERE j.joueur_id = @id_joueur AND c.equipe_id > 0 LIMIT 1", P("@id_joueur", id_joueur)));
		}

		/// <summary>Le coach de l'équipe, club ou sélection (0 si elle n'en a pas)</summary>
		public static int RechercherCoachIdEquipe(int id_equipe)
		{
			return Convert.ToInt32(Scalaire("SELECT id_coach FROM DYN_coach WHERE @id_equipe > 0 AND (equipe_id = @id_equipe OR equipe_nationale_id = @id_equipe) LIMIT 1", P("@id_equipe", id_equipe)));
		}

		/// <summary>Le club du coach (0 s'il n'en a pas)</summary>
		public static int RechercherEquipeIdCoach(int id_coach)
		{
			return Convert.ToInt32(Scalaire("SELECT equipe_id FROM DYN_coach WHERE id_coach = @id_coach", P("@id_coach", id_coach)));
		}

		/// <summary>Le championnat du club du coach (0 s'il n'a pas de club)</summary>
		public static int RechercherChampionnatCoach(int id_coach)
		{
			return Convert.ToInt32(Scalaire("SELECT e.championnat_id FROM DYN_coach AS c JOIN DYN_equipe AS e ON e.id_equipe = c.equipe_id WHERE c.id_coach = @id_coach", P("@id_coach", id_coach)));
		}

		public static byte RechercherSexeCoach(int id_coach)
		{
			return Convert.ToByte(Scalaire("SELECT sexe FROM DYN_coach WHERE id_coach = @id_coach", P("@id_coach", id_coach)));
		}

		/// <summary>
		/// Un coach pris au hasard pour la sélection : du pays de la sélection, sans sélection, pas à
		/// la retraite et d'une renommée d'au moins renomee_min (0 s'il n'y en a pas)
		/// </summary>
		public static int RechercherCoachHasardEquipeNationale(int id_equipe_nationale, float renomee_min)
		{
			return Convert.ToInt32(Scalaire("SELECT id_coach FROM DYN_coach WHERE retraite = 0 AND equipe_nationale_id = 0 AND renomee >= @renomee" +
				" AND nationalite = (SELECT pays_id FROM DYN_equipe_nationale WHERE id_equipe = @id_equipe) ORDER BY RANDOM() LIMIT 1",
				P("@id_equipe", id_equipe_nationale), P("@renomee", renomee_min)));
		}

		#endregion ACQUISITION

		#region EDITION

		/// <summary>Ajoute le coach, avec son état civil, ses caractéristiques et ses équipes</summary>
		public static void AjouterUnCoach(Coach coach)
		{
			bool compresse = Connexion_Bdd.IsOpenDatabaseCrypted;
			List<KeyValuePair<string, object>> v = new List<KeyValuePair<string, object>>()
			{
				P("id_coach", coach.IdCoach), P("nom", compresse ? String_Utils.CompressString(coach.Nom) : coach.Nom), P("prenom", compresse ? String_Utils.CompressString(coach.Prenom) : coach.Prenom),
				P("equipe_id", coach.EquipeId), P("equipe_nationale_id", coach.EquipeNationaleId), P("attribut_controle_user", coach.Attribut_controle_user), P("type_jeu", coach.TypeJeu),
				P("attribut_gestion_joueur", coach.AttributGestionJoueur), P("attribut_formation", coach.AttributFormation), P("attribut_experience", coach.AttributExperience),
				P("attribut_tactique", coach.AttributTactique), P("attribut_entrainement", coach.AttributEntrainement), P("attribut_sincerite", coach.AttributSincerite),
				P("attribut_gestion_arbitre", coach.AttributGestionArbitre), P("attribut_patience", coach.AttributPatience), P("attribut_sang_froid", coach.Attribut_sang_froid),
				P("renomee", coach.Renomee), P("retraite", coach.Retraite), P("jour_naissance", coach.JourNaissance), P("mois_naissance", coach.MoisNaissance),
				P("annee_naissance", coach.AnneeNaissance), P("nationalite", coach.NationaliteId), P("nationalite_bis", coach.NationaliteBisId), P("sexe", coach.Sexe),
				P("type_coiffure", coach.TypeCoiffure), P("couleur_cheveux", coach.CouleurCheveux), P("couleur_peau", coach.CouleurDePeau), P("type_barbe", coach.TypeBarbe), P("age", coach.Age)
			};
			Executer("INSERT INTO DYN_coach (" + string.Join(", ", v.Select(u => u.Key)) + ") VALUES (" + string.Join(", ", v.Select(u => "@" + u.Key)) + ")",
				v.Select(u => P("@" + u.Key, u.Value)).ToArray());
		}

		/// <summary>Le coach prend un an</summary>
		public static void AugmenterLAgeDuCoach(int id_coach)
		{
			Executer("UPDATE DYN_coach SET age = COALESCE(age, 0) + 1 WHERE id_coach = @id_coach", P("@id_coach", id_coach));
		}

		/// <summary>Enregistre les caractéristiques du coach</summary>
		public static void UpdateTousLesAttributsDuCoach(Coach coach)
		{
			Executer("UPDATE DYN_coach SET attribut_gestion_joueur = @gestion_joueur, attribut_formation = @formation, attribut_experience = @experience, attribut_tactique = @tactique," +
				" attribut_entrainement = @entrainement, attribut_sincerite = @sincerite, attribut_gestion_arbitre = @gestion_arbitre, attribut_patience = @patience, attribut_sang_froid = @sang_froid" +
				" WHERE id_coach = @id_coach",
				P("@id_coach", coach.IdCoach), P("@gestion_joueur", coach.AttributGestionJoueur), P("@formation", coach.AttributFormation), P("@experience", coach.AttributExperience),
				P("@tactique", coach.AttributTactique), P("@entrainement", coach.AttributEntrainement), P("@sincerite", coach.AttributSincerite), P("@gestion_arbitre", coach.AttributGestionArbitre),
				P("@patience", coach.AttributPatience), P("@sang_froid", coach.Attribut_sang_froid));
		}

		/// <summary>Le coach entraîne ce club (0 : plus aucun)</summary>
		public static void MAJEquipeClub(int id_coach, int id_equipe)
		{
			Executer("UPDATE DYN_coach SET equipe_id = @id_equipe WHERE id_coach = @id_coach", P("@id_coach", id_coach), P("@id_equipe", id_equipe));
		}

		/// <summary>Le coach entraîne cette sélection (0 : plus aucune)</summary>
		public static void MAJEquipeNationale(int id_coach, int id_equipe)
		{
			Executer("UPDATE DYN_coach SET equipe_nationale_id = @id_equipe WHERE id_coach = @id_coach", P("@id_coach", id_coach), P("@id_equipe", id_equipe));
		}

		public static void PersisterRenomeeCoach(Coach coach)
		{
			Executer("UPDATE DYN_coach SET renomee = @renomee WHERE id_coach = @id_coach", P("@id_coach", coach.IdCoach), P("@renomee", coach.Renomee));
		}

		/// <summary>Le coach prend sa retraite : il quitte son club et sa sélection</summary>
		public static void PasserUnCoachALaRetraite(Coach coach)
		{
			Executer("UPDATE DYN_coach SET retraite = 1, equipe_id = 0, equipe_nationale_id = 0 WHERE id_coach = @id_coach", P("@id_coach", coach.IdCoach));
		}

		#endregion EDITION
	}
}
