using System;
using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Humains;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_Paires_DAO<LibDAO.Joueurs.Joueurs_DAO>;

namespace LibDAO.Joueurs
{
	/// <summary>
	/// Les joueurs (DYN_joueur), les notes de chacun qu'une équipe a découvertes
	/// (DYN_joueur_affichage_notes) et les noms et prénoms de chaque pays (STA_nom, STA_prenom)
	/// </summary>
	public class Joueurs_DAO
	{
		private const string nomClasse = "Joueurs_DAO";

		/// <summary>Le statut d'un joueur professionnel (Joueur.Statut), 1 étant celui d'un espoir</summary>
		private const byte STATUT_PRO = 0;
		private const byte STATUT_ESPOIR = 1;

		/// <summary>Les colonnes des caractéristiques, dans l'ordre de ETypeAttribut (0 à 25)</summary>
		private static readonly string[] COLONNES_ATTRIBUTS = { "attribut_placement", "attribut_defense_int", "attribut_defense_ext", "attribut_interception",
			"attribut_rebond_off", "attribut_rebond_def", "attribut_3_points", "attribut_2_points", "attribut_lancer_franc", "attribut_dribble", "attribut_passe",
			"attribut_penetration", "attribut_tir_interieur", "attribut_contre", "attribut_sang_froid", "attribut_regularite", "attribut_collectif", "attribut_vitesse",
			"attribut_endurance", "attribut_detente", "attribut_puissance", "attribut_acc", "attribut_explosivite", "attribut_influence", "attribut_experience",
			"attribut_creation_shoot" };

		/// <summary>Les colonnes des aptitudes, selon EPoste (1 meneur à 5 pivot)</summary>
		private static readonly string[] COLONNES_APTITUDES = { "", "aptitude_meneur", "aptitude_arriere", "aptitude_ailier", "aptitude_interieur", "aptitude_pivot" };

		#region ACQUISITION

		/// <summary>Recherche le joueur avec tout ce qu'il porte (null s'il n'existe pas)</summary>
		public static Joueur RechercherJoueurComplet(int id_joueur, DateTime date_actuelle)
		{
			return RechercherJoueurs("joueur_id = @id_joueur", date_actuelle, P("@id_joueur", id_joueur)).FirstOrDefault();
		}

		/// <summary>Recherche les espoirs sans équipe et pas à la retraite</summary>
		public static List<Joueur> RechercherTouslesEspoirsLibres(DateTime date_actuelle)
		{
			return RechercherJoueurs("team_id = 0 AND retraite = 0 AND statut = " + STATUT_ESPOIR, date_actuelle);
		}

		/// <summary>Recherche les joueurs professionnels de ce sexe sans équipe et pas à la retraite</summary>
		public static List<Joueur> RechercherTousLesJoueursProsLibres(int sexe, DateTime date_actuelle)
		{
			return RechercherJoueurs("team_id = 0 AND retraite = 0 AND statut = " + STATUT_PRO + " AND sexe = @sexe", date_actuelle, P("@sexe", sexe));
		}

		/// <summary>Compte les professionnels de ce sexe sans équipe dont la moyenne est entre ces deux bornes</summary>
		public static int RechercherLeNombreDeJoueursLibres(int sexe, double moyenne_min, double moyenne_max)
		{
			return Convert.ToInt32(Scalaire("SELECT COUNT(*) FROM DYN_joueur WHERE team_id = 0 AND retraite = 0 AND statut = " + STATUT_PRO +
				" AND sexe = @sexe AND moyenne >= @min AND moyenne <= @max", P("@sexe", sexe), P("@min", moyenne_min), P("@max", moyenne_max)));
		}

		/// <summary>Compte les professionnels de ce sexe sans équipe et du pays (ou d'un pays qui le compose)</summary>
		public static int CompterLeNombreDAgentLibresParPays(Pays pays, int sexe)
		{
			List<int> ids = new List<int>() { pays.Id };
			if (pays.PaysQuiComposent != null)
				ids.AddRange(pays.PaysQuiComposent);
			List<KeyValuePair<string, object>> p = new List<KeyValuePair<string, object>>() { P("@sexe", sexe) };
			return Convert.ToInt32(Scalaire("SELECT COUNT(*) FROM DYN_joueur WHERE team_id = 0 AND retraite = 0 AND statut = " + STATUT_PRO +
				" AND sexe = @sexe AND nationalite IN (" + Requete_DAO.ParametresIn("n", ids.Distinct(), (n, v) => p.Add(P(n, v))) + ")", p.ToArray()));
		}

		/// <summary>Compte les joueurs de ce sexe du pays (ou d'un pays qui le compose), par leur nationalité ou par la seconde</summary>
		public static int RechercherLeNombreDeJoueursParPays(Pays pays, bool nationalite_bis, int sexe)
		{
			List<int> ids = new List<int>() { pays.Id };
			if (pays.PaysQuiComposent != null)
				ids.AddRange(pays.PaysQuiComposent);
			List<KeyValuePair<string, object>> p = new List<KeyValuePair<string, object>>() { P("@sexe", sexe) };
			string dans = " IN (" + Requete_DAO.ParametresIn("n", ids.Distinct(), (n, v) => p.Add(P(n, v))) + ")";
			return Convert.ToInt32(Scalaire("SELECT COUNT(*) FROM DYN_joueur WHERE retraite = 0 AND sexe = @sexe AND (nationalite" + dans +
				(nationalite_bis ? " OR nationalite_bis" + dans : "") + ")", p.ToArray()));
		}

		/// <summary>La plus petite valeur des joueurs de ce sexe et de cette nationalité (0 s'il n'y en a pas)</summary>
		public static double RechercherLaCoteMinimale(int sexe, int nationalite)
		{
			return Convert.ToDouble(Scalaire("SELECT COALESCE(MIN(joueur_valeur), 0) FROM DYN_joueur WHERE retraite = 0 AND sexe = @sexe AND nationalite = @nationalite", P("@sexe", sexe), P("@nationalite", nationalite)));
		}

		/// <summary>La plus grande valeur des joueurs de ce sexe et de cette nationalité (0 s'il n'y en a pas)</summary>
		public static double RechercherLaCoteMaximale(int sexe, int nationalite)
		{
			return Convert.ToDouble(Scalaire("SELECT COALESCE(MAX(joueur_valeur), 0) FROM DYN_joueur WHERE retraite = 0 AND sexe = @sexe AND nationalite = @nationalite", P("@sexe", sexe), P("@nationalite", nationalite)));
		}

		/// <summary>Les ids des meilleurs joueurs de ce sexe en activité, par moyenne décroissante</summary>
		public static List<int> RechercherLesMeilleursJoueurs(int nombre, int sexe)
		{
			List<int> ids = new List<int>();
			Lire("SELECT joueur_id FROM DYN_joueur WHERE retraite = 0 AND sexe = @sexe ORDER BY moyenne DESC LIMIT @nombre", r => ids.Add(Convert.ToInt32(r["joueur_id"])), P("@sexe", sexe), P("@nombre", nombre));
			return ids;
		}

		/// <summary>L'équipe du joueur (0 s'il est libre)</summary>
		public static int recupererEquipeIdJoueur(int id_joueur)
		{
			return Convert.ToInt32(Scalaire("SELECT COALESCE((SELECT team_id FROM DYN_joueur WHERE joueur_id = @id_joueur), 0)", P("@id_joueur", id_joueur)));
		}

		/// <summary>Compte les lignes de statistiques du joueur avec cette équipe</summary>
		public static int RechercherCountStatJoueurMoyenne(int id_joueur, int id_equipe)
		{
			return Convert.ToInt32(Scalaire("SELECT COUNT(*) FROM DYN_stat WHERE id_joueur = @id_joueur AND id_equipe = @id_equipe", P("@id_joueur", id_joueur), P("@id_equipe", id_equipe)));
		}

		/// <summary>
		/// La moyenne de chaque caractéristique (ETypeAttribut 0 à 25) des joueurs en activité des
		/// équipes de la compétition dont le poste principal (aptitude à 100) est l'un de ceux donnés,
		/// avec leur taille moyenne et leur nombre
		/// </summary>
		public static List<TupleAverageAttribute> RechercherLaMoyenneDesJoueurs(List<byte> postes, int id_competition, out double taille_moyenne, out int nombre_joueurs)
		{
			List<TupleAverageAttribute> moyennes = new List<TupleAverageAttribute>();
			double taille = 0;
			int nombre = 0;
			string condition_postes = string.Join(" OR ", postes.Where(u => u >= 1 && u <= 5).Select(u => "j." + COLONNES_APTITUDES[u] + " >= 100"));
			string req = "SELECT COUNT(*) AS nombre, COALESCE(AVG(j.taille), 0) AS taille, " + string.Join(", ", COLONNES_ATTRIBUTS.Select((u, i) => "COALESCE(AVG(j." + u + "), 0) AS a" + i)) +
				" FROM DYN_joueur AS j JOIN DYN_equipe AS e ON e.id_equipe = j.team_id WHERE e.championnat_id = @id_competition AND j.retraite = 0" +
				(condition_postes.Length > 0 ? " AND (" + condition_postes + ")" : "");
			Lire(req, r =>
			{
				nombre = Convert.ToInt32(r["nombre"]);
				taille = Convert.ToDouble(r["taille"]);
				for (byte i = 0; i < COLONNES_ATTRIBUTS.Length; i++)
					moyennes.Add(new TupleAverageAttribute(i, Convert.ToDouble(r["a" + i])));
			}, P("@id_competition", id_competition));
			taille_moyenne = taille;
			nombre_joueurs = nombre;
			return moyennes;
		}

		/// <summary>Les notes du joueur qu'une équipe a découvertes (null si elles ne sont pas en base)</summary>
		public static AfficherNotes RechercherAffichagesNotes(int id_joueur, int id_equipe)
		{
			AfficherNotes affichage = null;
			Lire("SELECT * FROM DYN_joueur_affichage_notes WHERE id_joueur = @id_joueur AND id_equipe = @id_equipe", r => affichage = new AfficherNotes(r), P("@id_joueur", id_joueur), P("@id_equipe", id_equipe));
			return affichage;
		}

		#endregion ACQUISITION

		#region NOMS

		/// <summary>Les noms de ce pays et de ce sexe, dans le désordre</summary>
		public static List<string> rechercherListeNomAuHasard(int id_pays, int sexe)
		{
			return RechercherNoms("STA_nom", "nom", id_pays, sexe, 0);
		}

		/// <summary>Les prénoms de ce pays et de ce sexe, dans le désordre</summary>
		public static List<string> rechercherListePrenomAuHasard(int id_pays, int sexe)
		{
			return RechercherNoms("STA_prenom", "prenom", id_pays, sexe, 0);
		}

		/// <summary>Un nom de ce pays et de ce sexe pris au hasard ("" s'il n'y en a pas)</summary>
		public static string rechercherUnNomAuHasard(int id_pays, int sexe)
		{
			return RechercherNoms("STA_nom", "nom", id_pays, sexe, 1).FirstOrDefault() ?? "";
		}

		/// <summary>Un prénom de ce pays et de ce sexe pris au hasard ("" s'il n'y en a pas)</summary>
		public static string rechercherUnPrenomAuHasard(int id_pays, int sexe)
		{
			return RechercherNoms("STA_prenom", "prenom", id_pays, sexe, 1).FirstOrDefault() ?? "";
		}

		#endregion NOMS

		#region EDITION

		/// <summary>Ajoute le joueur (un nouveau joueur prend son id), avec tout son état civil, ses aptitudes, ses caractéristiques, son état et son mental</summary>
		public static void AjouterJoueur(Joueur joueur)
		{
			JoueurEtatCivilComplet ec = joueur.EtatCivil;
			JoueurAttributs at = joueur.Attributs;
			JoueurMental me = joueur.Mental;
			bool compresse = Connexion_Bdd.IsOpenDatabaseCrypted;
			List<KeyValuePair<string, object>> v = new List<KeyValuePair<string, object>>()
			{
				P("joueur_id", ec.IdJoueur), P("joueur_nom", compresse ? String_Utils.CompressString(ec.Joueur_nom) : ec.Joueur_nom),
				P("joueur_prenom", compresse ? String_Utils.CompressString(ec.Joueur_prenom) : ec.Joueur_prenom),
				P("sexe", ec.Sexe), P("age", ec.Age), P("nationalite", ec.Nationalite), P("nationalite_bis", ec.Nationalite_bis), P("team_id", ec.IdEquipe),
				P("statut", joueur.Statut), P("retraite", ec.Retraite), P("blesse", joueur.Blesse), P("fatigue", joueur.EtatDuJoueur.Fatigue), P("forme", joueur.EtatDuJoueur.Forme),
				P("loyaute", me.Loyaute), P("disponibilite_transfert", ec.DisponibiliteTransfert), P("moyenne", joueur.Aptitudes.Moyenne), P("joueur_valeur", joueur.Aptitudes.Valeur),
				P("main_droite", joueur.Aptitudes.Main_droite), P("main_gauche", joueur.Aptitudes.Main_gauche),
				P("cache_potentiel", at.Attribut_potentiel), P("cache_frequence_blessure", at.Attribut_frequence_blessure), P("cache_motivation", at.Attribut_motivation),
				P("jour_naissance", ec.JourNaissance), P("mois_naissance", ec.MoisNaissance), P("annee_naissance", ec.AnneeNaissance), P("taille", ec.Taille), P("poids", ec.Poids),
				P("team_id_disposition", ec.IdEquipeDisposition), P("couleur_peau", ec.Couleur_peau), P("type_coiffure", ec.TypeCoiffure), P("couleur_cheveux", ec.CouleurCheveux),
				P("type_barbe", ec.TypeBarbe), P("renomee_monde", ec.Renomee_monde), P("renomee_nationale", ec.Renomee_nationale), P("id_pays_selection_choisie", ec.IdPaysSelectionChoisie),
				P("id_ville_naissance", ec.IdVilleNaissance), P("caractere_comportement", me.Caractere_comportement), P("travail", me.Travail), P("comprehension", me.Comprehension),
				P("confiance", me.Confiance), P("sociabilite", me.Sociabilite), P("besoin_sociabilite", me.BesoinSociabilite), P("patience", me.Patience), P("diplomatie", me.Diplomatie),
				P("interet_argent", me.InteretPourArgent), P("interet_renommee_equipe", me.InteretPourRenommeeEquipe), P("interet_ville", me.InteretPourVille),
				P("numero_club", ec.NumeroActuelEnClub), P("retraite_internationale", ec.RetraiteInternationale),
				P("numero_favori", ec.NumeroFavori)
			};
			for (byte poste = 1; poste <= 5; poste++)
				v.Add(P(COLONNES_APTITUDES[poste], joueur.Aptitudes.GetAptitude(poste)));
			for (byte i = 0; i < COLONNES_ATTRIBUTS.Length; i++)
				v.Add(P(COLONNES_ATTRIBUTS[i], at.GetAttribut(i)));
			// Un nouveau joueur (id 0) prend l'id que la base lui donne
			if (ec.IdJoueur == 0)
				v.RemoveAt(0);
			object id = Scalaire("INSERT INTO DYN_joueur (" + string.Join(", ", v.Select(u => u.Key)) + ") VALUES (" + string.Join(", ", v.Select(u => "@" + u.Key)) + "); SELECT last_insert_rowid()",
				v.Select(u => P("@" + u.Key, u.Value)).ToArray());
			if (ec.IdJoueur == 0 && id != null)
				joueur.SetIdJoueur(Convert.ToInt32(id));
		}

		/// <summary>Enregistre les notes du joueur que l'équipe a découvertes : les ajoute, ou les remplace si elles sont déjà en base</summary>
		public static void AjouterAffichageNotes(AfficherNotes affichage, bool remplacer)
		{
			if (remplacer)
				Executer("DELETE FROM DYN_joueur_affichage_notes WHERE id_joueur = @id_joueur AND id_equipe = @id_equipe", P("@id_joueur", affichage.IdJoueur), P("@id_equipe", affichage.IdEquipe));
			Executer("INSERT INTO DYN_joueur_affichage_notes (id_joueur, id_equipe, attaque, defense, physique, mental) SELECT @id_joueur, @id_equipe, @attaque, @defense, @physique, @mental" +
				" WHERE NOT EXISTS (SELECT 1 FROM DYN_joueur_affichage_notes WHERE id_joueur = @id_joueur AND id_equipe = @id_equipe)",
				P("@id_joueur", affichage.IdJoueur), P("@id_equipe", affichage.IdEquipe), P("@attaque", AfficherNotes.EnTexte(affichage.getAttaque())),
				P("@defense", AfficherNotes.EnTexte(affichage.getDefense())), P("@physique", AfficherNotes.EnTexte(affichage.getPhysique())), P("@mental", AfficherNotes.EnTexte(affichage.getMental())));
		}

		/// <summary>Enregistre toutes les caractéristiques du joueur</summary>
		public void UpdateTousLesAttributsDuJoueur(JoueurAttributs attributs)
		{
			List<KeyValuePair<string, object>> v = new List<KeyValuePair<string, object>>();
			for (byte i = 0; i < COLONNES_ATTRIBUTS.Length; i++)
				v.Add(P(COLONNES_ATTRIBUTS[i], attributs.GetAttribut(i)));
			v.Add(P("cache_potentiel", attributs.Attribut_potentiel));
			v.Add(P("cache_frequence_blessure", attributs.Attribut_frequence_blessure));
			v.Add(P("cache_motivation", attributs.Attribut_motivation));
			v.Add(P("joueur_id", attributs.IdJoueur));
			Executer("UPDATE DYN_joueur SET " + string.Join(", ", v.Take(v.Count - 1).Select(u => u.Key + " = @" + u.Key)) + " WHERE joueur_id = @joueur_id",
				v.Select(u => P("@" + u.Key, u.Value)).ToArray());
		}

		public static void UpdateMoyenneJoueur(int id_joueur, double moyenne, int valeur)
		{
			Executer("UPDATE DYN_joueur SET moyenne = @moyenne, joueur_valeur = @valeur WHERE joueur_id = @id_joueur", P("@id_joueur", id_joueur), P("@moyenne", moyenne), P("@valeur", valeur));
		}

		public static void UpdateStatutJoueur(int id_joueur, byte statut)
		{
			Executer("UPDATE DYN_joueur SET statut = @statut WHERE joueur_id = @id_joueur", P("@id_joueur", id_joueur), P("@statut", statut));
		}

		public static void UpdateTeamId(int id_joueur, int id_equipe)
		{
			Executer("UPDATE DYN_joueur SET team_id = @id_equipe WHERE joueur_id = @id_joueur", P("@id_joueur", id_joueur), P("@id_equipe", id_equipe));
		}

		public static void UpdateDisponibilite(Joueur joueur)
		{
			Executer("UPDATE DYN_joueur SET disponibilite_transfert = @disponibilite WHERE joueur_id = @id_joueur", P("@id_joueur", joueur.EtatCivil.IdJoueur), P("@disponibilite", joueur.EtatCivil.DisponibiliteTransfert));
		}

		public static void UpdateNumeroMaillot(Joueur joueur)
		{
			Executer("UPDATE DYN_joueur SET numero_club = @numero WHERE joueur_id = @id_joueur", P("@id_joueur", joueur.EtatCivil.IdJoueur), P("@numero", joueur.EtatCivil.NumeroActuelEnClub));
		}

		/// <summary>Enregistre l'aptitude du joueur à ce poste (EPoste)</summary>
		public static void UpdateAptitudeJoueur(byte poste, Joueur joueur, double aptitude)
		{
			if (poste < 1 || poste > 5)
				return;
			Executer("UPDATE DYN_joueur SET " + COLONNES_APTITUDES[poste] + " = @aptitude WHERE joueur_id = @id_joueur", P("@id_joueur", joueur.EtatCivil.IdJoueur), P("@aptitude", aptitude));
		}

		/// <summary>Enregistre les caractéristiques qu'une grosse blessure a changées</summary>
		public static void ModifierAttributsJoueurApresGrosseBlessure(Joueur joueur, double frequence_blessure, double endurance, double vitesse, double explosivite, double acc)
		{
			Executer("UPDATE DYN_joueur SET cache_frequence_blessure = @frequence, attribut_endurance = @endurance, attribut_vitesse = @vitesse, attribut_explosivite = @explosivite, attribut_acc = @acc WHERE joueur_id = @id_joueur",
				P("@id_joueur", joueur.EtatCivil.IdJoueur), P("@frequence", frequence_blessure), P("@endurance", endurance), P("@vitesse", vitesse), P("@explosivite", explosivite), P("@acc", acc));
		}

		/// <summary>Enregistre la fréquence de blessure que l'âge a changée</summary>
		public static void ModifierFrequenceBlessureAvecAge(Joueur joueur, double frequence_blessure)
		{
			Executer("UPDATE DYN_joueur SET cache_frequence_blessure = @frequence WHERE joueur_id = @id_joueur", P("@id_joueur", joueur.EtatCivil.IdJoueur), P("@frequence", frequence_blessure));
		}

		public static void MettreAJourLAgeDuJoueur(Joueur joueur)
		{
			Executer("UPDATE DYN_joueur SET age = @age WHERE joueur_id = @id_joueur", P("@id_joueur", joueur.EtatCivil.IdJoueur), P("@age", joueur.EtatCivil.Age));
		}

		public static void ModifierFatigueDuJoueur(int id_joueur, double fatigue)
		{
			Executer("UPDATE DYN_joueur SET fatigue = @fatigue WHERE joueur_id = @id_joueur", P("@id_joueur", id_joueur), P("@fatigue", fatigue));
		}

		public static void ModifierFormeEtFatigueDuJoueur(int id_joueur, double forme, double fatigue)
		{
			Executer("UPDATE DYN_joueur SET forme = @forme, fatigue = @fatigue WHERE joueur_id = @id_joueur", P("@id_joueur", id_joueur), P("@forme", forme), P("@fatigue", fatigue));
		}

		/// <summary>Le joueur prend sa retraite : il quitte son équipe</summary>
		public static void MettreLeJoueurALaRetraite(int id_joueur)
		{
			Executer("UPDATE DYN_joueur SET retraite = 1, team_id = 0, team_id_disposition = 0 WHERE joueur_id = @id_joueur", P("@id_joueur", id_joueur));
		}

		/// <summary>Le joueur prend sa retraite internationale : il ne choisit plus de sélection</summary>
		public static void MettreLeJoueurALaRetraiteInternationale(Joueur joueur)
		{
			Executer("UPDATE DYN_joueur SET retraite_internationale = @retraite WHERE joueur_id = @id_joueur", P("@id_joueur", joueur.EtatCivil.IdJoueur), P("@retraite", joueur.EtatCivil.RetraiteInternationale));
		}

		/// <summary>Le joueur choisit la sélection du pays pour laquelle il jouera</summary>
		public static void ChoisirUneSelection(int id_joueur, int id_pays)
		{
			Executer("UPDATE DYN_joueur SET id_pays_selection_choisie = @id_pays WHERE joueur_id = @id_joueur", P("@id_joueur", id_joueur), P("@id_pays", id_pays));
		}

		#endregion EDITION

		#region SUPPRESSION

		/// <summary>
		/// Supprime ce qui ne sert plus pour un joueur à la retraite : les intérêts des équipes et
		/// leurs démarches, son moral, ses affinités, les notes découvertes, les besoins où il était proposé
		/// </summary>
		public static void SupprimerInformationsSurLesJoueursRetraites(int id_joueur)
		{
			Executer("DELETE FROM DYN_joueur_interet WHERE id_joueur = @id_joueur; DELETE FROM DYN_manifestation_interet WHERE id_joueur = @id_joueur;" +
				" DELETE FROM DYN_facteur_moral WHERE id_joueur = @id_joueur; DELETE FROM DYN_joueur_affichage_notes WHERE id_joueur = @id_joueur;" +
				" DELETE FROM DYN_affinite WHERE (id_entite_qui_aime = @id_joueur AND type_entite_qui_aime = @type) OR (id_entite_aimee = @id_joueur AND type_entite_aimee = @type);" +
				" DELETE FROM DYN_besoin_equipe_joueurs WHERE id_joueur = @id_joueur; DELETE FROM DYN_Liste WHERE id_joueur = @id_joueur", P("@id_joueur", id_joueur), P("@type", Affinites_CONSTANTES.TYPE_PERSONNE_JOUEUR));
		}

		/// <summary>Supprime le joueur, ses langues, son cursus et tout ce qui le concerne</summary>
		public static void SupprimerUnJoueur(int id_joueur)
		{
			SupprimerInformationsSurLesJoueursRetraites(id_joueur);
			Executer("DELETE FROM DYN_joueur_langue WHERE id_joueur = @id_joueur; DELETE FROM DYN_joueur_cursus WHERE id_joueur = @id_joueur;" +
				" DELETE FROM DYN_retraite WHERE id_joueur = @id_joueur; DELETE FROM DYN_joueur WHERE joueur_id = @id_joueur", P("@id_joueur", id_joueur));
		}

		#endregion SUPPRESSION

		#region OUTILS

		private static List<Joueur> RechercherJoueurs(string condition, DateTime date_actuelle, params KeyValuePair<string, object>[] parametres)
		{
			List<Joueur> joueurs = new List<Joueur>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				Lire("SELECT * FROM DYN_joueur WHERE " + condition + " ORDER BY joueur_id", r => joueurs.Add(new Joueur(r, sqlDBInfos.Item1, date_actuelle, Connexion_Bdd.IsOpenDatabaseCrypted)), parametres);
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurs")); }
			return joueurs;
		}

		private static List<string> RechercherNoms(string table, string colonne, int id_pays, int sexe, int limite)
		{
			List<string> noms = new List<string>();
			Lire("SELECT " + colonne + " FROM " + table + " WHERE id_pays = @id_pays AND sexe = @sexe ORDER BY RANDOM()" + (limite > 0 ? " LIMIT @limite" : ""),
				r => noms.Add(Convert.ToString(r[colonne])), P("@id_pays", id_pays), P("@sexe", sexe), P("@limite", limite));
			return noms;
		}

		#endregion OUTILS
	}
}
