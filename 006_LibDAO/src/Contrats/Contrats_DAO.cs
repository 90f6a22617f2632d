using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsMELTANIA;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_Paires_DAO<LibDAO.Contrats.Contrats_DAO>;

namespace LibDAO.Contrats
{
	/// <summary>
	/// Les contrats des joueurs (DYN_contrat, et DYN_contrat_espoir pour ceux des jeunes espoirs) et
	/// des coachs (DYN_contrat_coach). Un contrat est proposé (accepte 2, ou 3 quand l'offre va avec
	/// un transfert), signé en attente de son début (1), en cours (0), terminé (4) ou refusé (5). Les ids des contrats de joueurs sont
	/// uniques sur les deux tables, si bien qu'un id suffit à retrouver un contrat.
	/// </summary>
	public class Contrats_DAO
	{
		private const string nomClasse = "Contrats_DAO";

		private const byte EN_COURS = 0;
		private const byte PROPOSE = 2;
		private const byte PROPOSE_AVEC_TRANSFERT = 3;
		private const byte SIGNE = 1;
		/// <summary>Les offres, avec ou sans transfert</summary>
		private static readonly string PROPOSES = "(" + PROPOSE + ", " + PROPOSE_AVEC_TRANSFERT + ")";
		private const byte TERMINE = 4;
		private const byte REFUSE = 5;

		/// <summary>Une date en entier comparable (20240701), comme les colonnes jour/mois/annee le donnent en SQL</summary>
		private const string CLE_DEBUT = "(debut_annee * 10000 + debut_mois * 100 + debut_jour)";
		private const string CLE_FIN = "(fin_annee * 10000 + fin_mois * 100 + fin_jour)";

		private static readonly string[] COLONNES_JOUEUR = { "id_joueur", "id_equipe", "accepte", "debut_jour", "debut_mois", "debut_annee", "fin_jour", "fin_mois", "fin_annee",
			"date_emission", "salaire", "prime", "type_contrat", "statut", "responsabilite", "promesse", "voiture", "logement", "victoire_championnat", "victoire_coupe",
			"clause_liberatoire", "liberation_non_qualification_europe", "liberation_relegation", "augmentation_annuelle", "type_exception", "type_negociation", "id_besoin_associe" };

		private static readonly string[] COLONNES_COACH = { "id_coach", "id_equipe", "accepte", "type_contrat", "debut_jour", "debut_mois", "debut_annee", "fin_jour", "fin_mois", "fin_annee",
			"date_emission", "salaire", "prime", "victoire_championnat", "victoire_coupe" };

		#region ACQUISITION JOUEURS

		/// <summary>Recherche un contrat de joueur par son id</summary>
		public static ContratJoueur RechercherContratJoueurById(int id_contrat)
		{
			return RechercherContratsJoueur("id = @id", P("@id", id_contrat)).FirstOrDefault();
		}

		/// <summary>Recherche le contrat en cours du joueur (null s'il est libre)</summary>
		public static ContratJoueur RechercherContratJoueurEnCours(int id_joueur)
		{
			return RechercherContratsJoueur("id_joueur = @id_joueur AND accepte = " + EN_COURS, P("@id_joueur", id_joueur)).FirstOrDefault();
		}

		/// <summary>Recherche le dernier contrat qu'a eu le joueur, en cours ou terminé, le plus récent par sa date de début</summary>
		public static ContratJoueur RechercherDernierContratEffectif(int id_joueur)
		{
			return RechercherContratsJoueur("id_joueur = @id_joueur AND accepte IN (" + EN_COURS + ", " + TERMINE + ")", P("@id_joueur", id_joueur))
				.OrderByDescending(u => u.DateDebutContrat).ThenByDescending(u => u.Id).FirstOrDefault();
		}

		/// <summary>Recherche les anciens contrats (terminés) du joueur, du plus récent au plus ancien, au plus limite</summary>
		public static List<ContratJoueur> RechercherToutesLesAnciensContratsJoueur(int id_joueur, int limite)
		{
			return RechercherContratsJoueur("id_joueur = @id_joueur AND accepte = " + TERMINE, P("@id_joueur", id_joueur))
				.OrderByDescending(u => u.DateDebutContrat).ThenByDescending(u => u.Id).Take(limite).ToList();
		}

		/// <summary>Recherche le salaire mensuel du contrat en cours du joueur (0 s'il est libre)</summary>
		public static int RechercherSalaireEnCoursJoueur(int id_joueur)
		{
			ContratJoueur contrat = RechercherContratJoueurEnCours(id_joueur);
			return contrat == null ? 0 : contrat.Salaire;
		}

		/// <summary>Recherche la somme des salaires mensuels des contrats en cours de l'équipe</summary>
		public static int RechercherSommeSalaireParEquipe(int id_equipe)
		{
			int somme = 0;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT COALESCE(SUM(salaire), 0) FROM DYN_contrat WHERE id_equipe = @id_equipe AND accepte = " + EN_COURS, sqlDBInfos.Item1))
				{
					command.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
					somme = Convert.ToInt32(command.ExecuteScalar());
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSommeSalaireParEquipe")); }
			return somme;
		}

		/// <summary>Recherche les contrats en cours dont le salaire augmente chaque année</summary>
		public static List<ContratJoueur> RechercherContratsAugmentationSalaire()
		{
			return RechercherContratsJoueur("accepte = " + EN_COURS + " AND augmentation_annuelle > 0");
		}

		/// <summary>Recherche les contrats en cours qui finissent à la date donnée ou avant</summary>
		public static List<ContratJoueur> RechercherContratsFinis(DateTime date)
		{
			return RechercherContratsJoueur("accepte = " + EN_COURS + " AND " + CLE_FIN + " <= @date", P("@date", Cle(date)));
		}

		/// <summary>Recherche les contrats en cours des joueurs de l'équipe</summary>
		public static List<ContratJoueur> RechercherContratsEquipe(int id_equipe)
		{
			return RechercherContratsJoueur("id_equipe = @id_equipe AND accepte = " + EN_COURS, P("@id_equipe", id_equipe));
		}

		/// <summary>Recherche les contrats de l'équipe en cours et ceux qu'elle a déjà fait signer pour plus tard</summary>
		public static List<ContratJoueur> RechercherContratsEquipeEffectifsEtDejaSignes(int id_equipe)
		{
			return RechercherContratsJoueur("id_equipe = @id_equipe AND accepte IN (" + EN_COURS + ", " + SIGNE + ")", P("@id_equipe", id_equipe));
		}

		/// <summary>Recherche les contrats en cours de l'équipe dont le joueur n'a encore signé aucun contrat pour la suite</summary>
		public static List<ContratJoueur> RechercherContratsEquipeNonSignes(int id_equipe)
		{
			return RechercherContratsJoueur("id_equipe = @id_equipe AND accepte = " + EN_COURS +
				" AND id_joueur NOT IN (SELECT id_joueur FROM DYN_contrat WHERE accepte = " + SIGNE + " UNION SELECT id_joueur FROM DYN_contrat_espoir WHERE accepte = " + SIGNE + ")",
				P("@id_equipe", id_equipe));
		}

		/// <summary>Recherche les contrats proposés au joueur</summary>
		public static List<ContratJoueur> RechercherToutesLesPropositionsContratsJoueur(int id_joueur)
		{
			return RechercherContratsJoueur("id_joueur = @id_joueur AND accepte IN " + PROPOSES, P("@id_joueur", id_joueur));
		}

		/// <summary>Recherche les contrats que l'équipe a proposés</summary>
		public static List<ContratJoueur> RechercherToutesLesPropositionsContratsJoueurByEquipe(int id_equipe)
		{
			return RechercherContratsJoueur("id_equipe = @id_equipe AND accepte IN " + PROPOSES, P("@id_equipe", id_equipe));
		}

		/// <summary>Recherche le contrat que l'équipe a proposé au joueur (null s'il n'y en a pas)</summary>
		public static ContratJoueur RechercherPropositionEquipePourJoueur(int id_joueur, int id_equipe)
		{
			return RechercherContratsJoueur("id_joueur = @id_joueur AND id_equipe = @id_equipe AND accepte IN " + PROPOSES, P("@id_joueur", id_joueur), P("@id_equipe", id_equipe)).FirstOrDefault();
		}

		/// <summary>Recherche le contrat que le joueur a signé et qui n'a pas encore commencé</summary>
		public static ContratJoueur RechercherFuturContratJoueurSigne(int id_joueur)
		{
			return RechercherContratsJoueur("id_joueur = @id_joueur AND accepte = " + SIGNE, P("@id_joueur", id_joueur)).FirstOrDefault();
		}

		/// <summary>Recherche les contrats signés qui commencent à cette date</summary>
		public static List<ContratJoueur> RechercherFuturContratJoueurSigne(DateTime date)
		{
			return RechercherContratsJoueur("accepte = " + SIGNE + " AND " + CLE_DEBUT + " = @date", P("@date", Cle(date)));
		}

		/// <summary>Recherche les contrats de pigiste médical en cours de l'équipe</summary>
		public static List<ContratJoueurPigisteMedical> RechercherLaListeDesPigistesMedicauxDeLEquipe(int id_equipe)
		{
			return RechercherContratsJoueur("id_equipe = @id_equipe AND accepte = " + EN_COURS + " AND type_contrat = " + Contrat.PIGISTE_MEDICAL, P("@id_equipe", id_equipe))
				.OfType<ContratJoueurPigisteMedical>().ToList();
		}

		/// <summary>Recherche le contrat en cours du pigiste médical qui remplace ce joueur blessé (null s'il n'y en a pas)</summary>
		public static ContratJoueurPigisteMedical RechercherLePigisteMedicalDeCeJoueur(int id_joueur_blesse)
		{
			return RechercherContratsJoueur("id_joueur_blesse = @id_joueur_blesse AND accepte = " + EN_COURS + " AND type_contrat = " + Contrat.PIGISTE_MEDICAL, P("@id_joueur_blesse", id_joueur_blesse))
				.OfType<ContratJoueurPigisteMedical>().FirstOrDefault();
		}

		/// <summary>
		/// Compte les contrats que l'équipe a fait signer (en cours ou à venir) entre ces deux dates de
		/// signature, du type donné ou de tous les types (255)
		/// </summary>
		public static int RechercherLeNombreDeContratsDejaSignes(int id_equipe, DateTime date_debut, DateTime date_fin, byte type_contrat)
		{
			return RechercherContratsJoueur("id_equipe = @id_equipe AND accepte IN (" + EN_COURS + ", " + SIGNE + ") AND date_emission >= @debut AND date_emission <= @fin" +
				(type_contrat == 255 ? "" : " AND type_contrat = @type"),
				P("@id_equipe", id_equipe), P("@debut", DateMetier.RechercherNombreSecondesDansLaDate(date_debut)), P("@fin", DateMetier.RechercherNombreSecondesDansLaDate(date_fin)), P("@type", type_contrat)).Count;
		}

		/// <summary>
		/// Recherche le salaire mensuel moyen des contrats en cours des joueurs de ce sexe, aux statuts
		/// donnés, dont la moyenne est entre moyenne_min et moyenne_max et qui jouent dans une compétition
		/// de réputation entre reputation_min et reputation_max (0 s'il n'y en a aucun)
		/// </summary>
		public static int RechercherSalaireMensuelMoyenSelonReputation(int reputation_min, int reputation_max, byte sexe, double moyenne_min, double moyenne_max, List<byte> statuts)
		{
			int salaire = 0;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				List<SQLiteParameter> p = new List<SQLiteParameter>();
				string req = "SELECT COALESCE(AVG(c.salaire), 0) FROM DYN_contrat AS c" +
					" JOIN DYN_joueur AS j ON j.joueur_id = c.id_joueur" +
					" JOIN DYN_equipe AS e ON e.id_equipe = c.id_equipe" +
					" JOIN DYN_championnat AS ch ON ch.id = e.championnat_id" +
					" WHERE c.accepte = " + EN_COURS + " AND j.sexe = @sexe AND j.moyenne >= @moyenne_min AND j.moyenne <= @moyenne_max" +
					" AND ch.reputation >= @reputation_min AND ch.reputation <= @reputation_max" +
					" AND c.statut IN (" + Requete_DAO.ParametresIn("statut", statuts, (n, v) => p.Add(new SQLiteParameter(n, System.Data.DbType.Int32) { Value = v })) + ")";
				using (SQLiteCommand command = new SQLiteCommand(req, sqlDBInfos.Item1))
				{
					command.Parameters.Add(new SQLiteParameter("@sexe", System.Data.DbType.Int32) { Value = sexe });
					command.Parameters.Add(new SQLiteParameter("@moyenne_min", System.Data.DbType.Double) { Value = moyenne_min });
					command.Parameters.Add(new SQLiteParameter("@moyenne_max", System.Data.DbType.Double) { Value = moyenne_max });
					command.Parameters.Add(new SQLiteParameter("@reputation_min", System.Data.DbType.Int32) { Value = reputation_min });
					command.Parameters.Add(new SQLiteParameter("@reputation_max", System.Data.DbType.Int32) { Value = reputation_max });
					command.Parameters.AddRange(p.ToArray());
					salaire = Convert.ToInt32(Math.Round(Convert.ToDouble(command.ExecuteScalar())));
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherSalaireMensuelMoyenSelonReputation")); }
			return salaire;
		}

		#endregion ACQUISITION JOUEURS

		#region ACQUISITION COACHS

		/// <summary>Recherche un contrat de coach par son id</summary>
		public static ContratCoach RechercherContratCoachById(int id_contrat)
		{
			return RechercherContratsCoach("id = @id", P("@id", id_contrat)).FirstOrDefault();
		}

		/// <summary>Recherche le contrat en cours du coach, avec un club (type 0) ou une sélection (type 1)</summary>
		public static ContratCoach RechercherContratCoachEnCours(int id_coach, int type_contrat)
		{
			return RechercherContratsCoach("id_coach = @id_coach AND type_contrat = @type AND accepte = " + EN_COURS, P("@id_coach", id_coach), P("@type", type_contrat)).FirstOrDefault();
		}

		/// <summary>Recherche les contrats en cours du coach</summary>
		public static List<ContratCoach> RechercherTousLesContratsDuCoachEnCours(int id_coach)
		{
			return RechercherContratsCoach("id_coach = @id_coach AND accepte = " + EN_COURS, P("@id_coach", id_coach));
		}

		/// <summary>Recherche tous les contrats du coach de ce type, quel que soit leur état</summary>
		public static List<ContratCoach> RechercherTousLesContratsDuCoach(int id_coach, byte type_contrat)
		{
			return RechercherContratsCoach("id_coach = @id_coach AND type_contrat = @type", P("@id_coach", id_coach), P("@type", type_contrat));
		}

		/// <summary>Recherche les équipes que le coach a entraînées : ses contrats en cours et terminés, du plus récent au plus ancien</summary>
		public static List<ContratCoach> RechercherHistoriqueEquipesCoach(int id_coach)
		{
			return RechercherContratsCoach("id_coach = @id_coach AND accepte IN (" + EN_COURS + ", " + TERMINE + ")", P("@id_coach", id_coach))
				.OrderByDescending(u => u.DateDebutContrat).ToList();
		}

		/// <summary>Recherche les contrats proposés au coach</summary>
		public static List<ContratCoach> RechercherToutesLesPropositionsContratsCoach(int id_coach)
		{
			return RechercherContratsCoach("id_coach = @id_coach AND accepte IN " + PROPOSES, P("@id_coach", id_coach));
		}

		/// <summary>Recherche les contrats de coach que l'équipe a proposés</summary>
		public static List<ContratCoach> RechercherToutesLesPropositionsContratsCoachByEquipe(int id_equipe)
		{
			return RechercherContratsCoach("id_equipe = @id_equipe AND accepte IN " + PROPOSES, P("@id_equipe", id_equipe));
		}

		/// <summary>Recherche le contrat de ce type que l'équipe a proposé au coach (null s'il n'y en a pas)</summary>
		public static ContratCoach RechercherPropositionEquipePourCoach(int id_coach, int id_equipe, byte type_contrat)
		{
			return RechercherContratsCoach("id_coach = @id_coach AND id_equipe = @id_equipe AND type_contrat = @type AND accepte IN " + PROPOSES,
				P("@id_coach", id_coach), P("@id_equipe", id_equipe), P("@type", type_contrat)).FirstOrDefault();
		}

		/// <summary>Recherche le contrat de ce type que le coach a signé et qui n'a pas encore commencé</summary>
		public static ContratCoach RechercherFuturContratCoachSigne(int id_coach, byte type_contrat)
		{
			return RechercherContratsCoach("id_coach = @id_coach AND type_contrat = @type AND accepte = " + SIGNE, P("@id_coach", id_coach), P("@type", type_contrat)).FirstOrDefault();
		}

		/// <summary>Recherche les contrats de coach signés qui commencent à cette date</summary>
		public static List<ContratCoach> RechercherFuturContratCoachSigne(DateTime date)
		{
			return RechercherContratsCoach("accepte = " + SIGNE + " AND " + CLE_DEBUT + " = @date", P("@date", Cle(date)));
		}

		#endregion ACQUISITION COACHS

		#region EDITION

		/// <summary>
		/// Enregistre le contrat du joueur : l'ajoute s'il n'est pas encore en base (Id 0, qui prend
		/// alors son id), sinon le met à jour. Le contrat d'un espoir va dans DYN_contrat_espoir.
		/// </summary>
		public static void PersistContratJoueur(ContratJoueur contrat)
		{
			try
			{
				string table = contrat is ContratJoueurEspoir ? "DYN_contrat_espoir" : "DYN_contrat";
				List<string> colonnes = COLONNES_JOUEUR.ToList();
				if (!(contrat is ContratJoueurEspoir))
					colonnes.Add("id_joueur_blesse");
				Enregistrer(table, colonnes, contrat, ValeursJoueur(contrat));
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersistContratJoueur")); }
		}

		/// <summary>Enregistre le contrat du coach : l'ajoute s'il n'est pas encore en base, sinon le met à jour</summary>
		public static void PersistContratCoach(ContratCoach contrat)
		{
			try
			{
				Enregistrer("DYN_contrat_coach", COLONNES_COACH.ToList(), contrat, ValeursCoach(contrat));
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersistContratCoach")); }
		}

		/// <summary>Termine le contrat en cours du joueur à cette date</summary>
		public static void ArchiverContratJoueur(int id_joueur, DateTime date)
		{
			Executer("UPDATE {0} SET accepte = " + TERMINE + ", fin_jour = @jour, fin_mois = @mois, fin_annee = @annee WHERE id_joueur = @id_joueur AND accepte = " + EN_COURS,
				P("@id_joueur", id_joueur), P("@jour", date.Day), P("@mois", date.Month), P("@annee", date.Year));
		}

		/// <summary>
		/// Archive tous les contrats du joueur qui ne sont ni terminés ni refusés : le contrat en cours
		/// finit à cette date, les propositions et les contrats signés pour plus tard ne se feront pas
		/// (refusés, ils ne comptent pas parmi ses anciens contrats)
		/// </summary>
		public static void ArchiverTousLesContratsDuJoueur(int id_joueur, DateTime date)
		{
			ArchiverContratJoueur(id_joueur, date);
			Executer("UPDATE {0} SET accepte = " + REFUSE + " WHERE id_joueur = @id_joueur AND accepte IN (" + PROPOSE + ", " + PROPOSE_AVEC_TRANSFERT + ", " + SIGNE + ")", P("@id_joueur", id_joueur));
		}

		#endregion EDITION

		#region SUPPRESSION

		/// <summary>Supprime le contrat de joueur de cet id</summary>
		public static void SupprimerContratJoueur(int id_contrat)
		{
			Executer("DELETE FROM {0} WHERE id = @id", P("@id", id_contrat));
		}

		/// <summary>Supprime le contrat de coach de cet id</summary>
		public static void SupprimerContratCoach(int id_contrat)
		{
			Executer("DELETE FROM DYN_contrat_coach WHERE id = @id", P("@id", id_contrat));
		}

		/// <summary>Supprime les contrats refusés par les joueurs</summary>
		public static void SupprimerLesContratsRefuses()
		{
			Executer("DELETE FROM {0} WHERE accepte = " + REFUSE);
		}

		/// <summary>Supprime les contrats refusés qui ont été proposés plus d'un mois avant cette date</summary>
		public static void SupprimerLesContratsRefusesMoisPrecedent(DateTime date)
		{
			Executer("DELETE FROM {0} WHERE accepte = " + REFUSE + " AND date_emission < @date", P("@date", DateMetier.RechercherNombreSecondesDansLaDate(date.AddMonths(-1))));
		}

		/// <summary>Supprime les contrats de joueurs et de coachs avec une équipe qui n'existe plus</summary>
		public static void SupprimerLesContratsDontLEquipeNExistePas()
		{
			Executer("DELETE FROM {0} WHERE id_equipe > 0 AND id_equipe NOT IN (SELECT id_equipe FROM DYN_equipe)");
			Executer("DELETE FROM DYN_contrat_coach WHERE type_contrat = 0 AND id_equipe > 0 AND id_equipe NOT IN (SELECT id_equipe FROM DYN_equipe)");
		}

		#endregion SUPPRESSION

		#region OUTILS

		private static int Cle(DateTime date)
		{
			return date.Year * 10000 + date.Month * 100 + date.Day;
		}

		/// <summary>
		/// Les contrats de joueurs qui répondent à la condition, dans DYN_contrat puis dans
		/// DYN_contrat_espoir, chacun construit selon sa sorte
		/// </summary>
		private static List<ContratJoueur> RechercherContratsJoueur(string condition, params KeyValuePair<string, object>[] parametres)
		{
			List<ContratJoueur> contrats = new List<ContratJoueur>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				foreach (string table in new[] { "DYN_contrat", "DYN_contrat_espoir" })
				{
					// The medical stand-in's injured player only exists in DYN_contrat.
					if (table == "DYN_contrat_espoir" && condition.Contains("id_joueur_blesse"))
						continue;
					using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM " + table + " WHERE " + condition + " ORDER BY id", sqlDBInfos.Item1))
					{
						foreach (KeyValuePair<string, object> p in parametres)
							command.Parameters.AddWithValue(p.Key, p.Value);
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								contrats.Add(table == "DYN_contrat_espoir" ? new ContratJoueurEspoir(reader) : RetournerUneInstanceDeContratJoueur(reader));
							}
							reader.Close();
						}
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherContratsJoueur")); }
			return contrats;
		}

		/// <summary>Le contrat de DYN_contrat de la sorte que dit son type</summary>
		private static ContratJoueur RetournerUneInstanceDeContratJoueur(SQLiteDataReader reader)
		{
			byte type_contrat = Convert.ToByte(reader["type_contrat"]);
			if (type_contrat == Contrat.PIGISTE_MEDICAL)
				return new ContratJoueurPigisteMedical(reader);
			if (ContratJoueurMELTANIA.EstUnTypeMELTANIA(type_contrat))
				return ContratJoueurMELTANIA.RetournerUneInstanceDeContrat(reader);
			return new ContratJoueurSimple(reader);
		}

		private static List<ContratCoach> RechercherContratsCoach(string condition, params KeyValuePair<string, object>[] parametres)
		{
			List<ContratCoach> contrats = new List<ContratCoach>();
			Lire("SELECT * FROM DYN_contrat_coach WHERE " + condition + " ORDER BY id", r => contrats.Add(ContratCoach.RetournerUneInstanceDeContrat(r)), parametres);
			return contrats;
		}

		/// <summary>Exécute la requête ; {0}, s'il y est, est remplacé par chacune des deux tables des contrats de joueurs</summary>
		private static void Executer(string requete, params KeyValuePair<string, object>[] parametres)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				foreach (string table in requete.Contains("{0}") ? new[] { "DYN_contrat", "DYN_contrat_espoir" } : new[] { "" })
				{
					using (SQLiteCommand command = new SQLiteCommand(requete.Replace("{0}", table), sqlDBInfos.Item1))
					{
						foreach (KeyValuePair<string, object> p in parametres)
							command.Parameters.AddWithValue(p.Key, p.Value);
						command.ExecuteNonQuery();
					}
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("Executer")); }
		}

		private static object[] ValeursJoueur(ContratJoueur c)
		{
			return new object[] { c.Id_joueur, c.Id_equipe, c.Accepte, c.Debut_jour, c.Debut_mois, c.Debut_annee, c.Fin_jour, c.Fin_mois, c.Fin_annee,
				DateMetier.RechercherNombreSecondesDansLaDate(c.DateEmissionContrat), c.Salaire, c.Prime, c.TypeContrat, c.Statut, c.Responsabilite, c.Promesse,
				c.Voiture, c.Logement, c.Victoire_championnat, c.Victoire_coupe, c.Clause_liberatoire, c.Liberation_non_qualification_europe, c.Liberation_relegation,
				c.Augmentation_annuelle, c.TypeException, c.TypeNegociation, c.IdBesoinAssocie,
				c is ContratJoueurPigisteMedical ? ((ContratJoueurPigisteMedical)c).IdJoueurBlesse : 0 };
		}

		private static object[] ValeursCoach(ContratCoach c)
		{
			ContratCoachClub club = c as ContratCoachClub;
			return new object[] { c.Id_coach, c.Id_equipe, c.Accepte, c.TypeContrat, c.Debut_jour, c.Debut_mois, c.Debut_annee, c.Fin_jour, c.Fin_mois, c.Fin_annee,
				DateMetier.RechercherNombreSecondesDansLaDate(c.DateEmissionContrat), c.Salaire, c.Prime,
				club == null ? 0 : club.Victoire_championnat, club == null ? 0 : club.Victoire_coupe };
		}

		/// <summary>
		/// Ajoute la ligne du contrat (il prend le premier id libre, sur les deux tables des joueurs
		/// pour un contrat de joueur) ou la met à jour s'il a déjà un id
		/// </summary>
		private static void Enregistrer(string table, List<string> colonnes, Contrat contrat, object[] valeurs)
		{
			DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
			if (contrat.Id == 0)
			{
				string requeteId = table == "DYN_contrat_coach"
					? "SELECT COALESCE(MAX(id), 0) + 1 FROM DYN_contrat_coach"
					: "SELECT MAX(COALESCE((SELECT MAX(id) FROM DYN_contrat), 0), COALESCE((SELECT MAX(id) FROM DYN_contrat_espoir), 0)) + 1";
				using (SQLiteCommand command = new SQLiteCommand(requeteId, sqlDBInfos.Item1))
				{
					contrat.Id = Convert.ToInt32(command.ExecuteScalar());
				}
				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO " + table + " (id, " + string.Join(", ", colonnes) + ") VALUES (@id, " + string.Join(", ", colonnes.Select(u => "@" + u)) + ")", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id", contrat.Id);
					for (int i = 0; i < colonnes.Count; i++)
						command.Parameters.AddWithValue("@" + colonnes[i], valeurs[i]);
					command.ExecuteNonQuery();
				}
			}
			else
			{
				using (SQLiteCommand command = new SQLiteCommand("UPDATE " + table + " SET " + string.Join(", ", colonnes.Select(u => u + " = @" + u)) + " WHERE id = @id", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id", contrat.Id);
					for (int i = 0; i < colonnes.Count; i++)
						command.Parameters.AddWithValue("@" + colonnes[i], valeurs[i]);
					command.ExecuteNonQuery();
				}
			}
			if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
		}

		#endregion OUTILS
	}
}
