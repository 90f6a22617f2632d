using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Clubs.Draft;
using LibMETIER.Joueurs;
using static LibDAO.Requete_DAO;

namespace LibDAO.Competitions.Clubs
{
	/// <summary>
	/// Les choix de draft des équipes (DYN_draft_pick) et les joueurs inscrits à la draft (DYN_draft_inscrit)
	/// </summary>
	public class Drafts_DAO
	{
		private const string nomClasse = "Drafts_DAO";

		private static List<DraftPick> Picks(string condition, string methode, params SQLiteParameter[] parametres)
		{
			return Lire("SELECT * FROM DYN_draft_pick WHERE " + condition + " ORDER BY annee, tour, position, id", r => new DraftPick(r), nomClasse, methode, parametres);
		}

		private static List<JoueurAptitudes> Inscrits(string condition, string methode, params SQLiteParameter[] parametres)
		{
			return Lire("SELECT DYN_joueur.* FROM DYN_draft_inscrit, DYN_joueur WHERE DYN_joueur.joueur_id = DYN_draft_inscrit.id_joueur AND " + condition + " ORDER BY DYN_joueur.moyenne DESC", r => new JoueurAptitudes(r), nomClasse, methode, parametres);
		}

		public static DraftPick rechercherDraftPickById(int id)
		{
			return Picks("id = @id", "rechercherDraftPickById", P("@id", id)).FirstOrDefault();
		}

		/// <summary>Le dernier choix qui a servi à prendre le joueur</summary>
		public static DraftPick RechercherDraftPickByJoueur(int id_joueur)
		{
			return Picks("joueur_choisi = @id_joueur", "RechercherDraftPickByJoueur", P("@id_joueur", id_joueur)).LastOrDefault();
		}

		/// <summary>Le choix de la compétition qui a servi à prendre le joueur</summary>
		public static DraftPick RechercherDraftPickByJoueur(int id_joueur, int id_competition)
		{
			return Picks("joueur_choisi = @id_joueur AND id_championnat = @id_competition", "RechercherDraftPickByJoueur", P("@id_joueur", id_joueur), P("@id_competition", id_competition)).LastOrDefault();
		}

		/// <summary>Les choix que l'équipe détient pour cette année</summary>
		public static List<DraftPick> rechercherDraftPickFromIdt(int idt, int annee)
		{
			return Picks("idt = @idt AND annee = @annee", "rechercherDraftPickFromIdt", P("@idt", idt), P("@annee", annee));
		}

		/// <summary>Les choix que l'équipe détient à partir de cette année</summary>
		public static List<DraftPick> rechercherDraftPickFromIdtNouveaux(int idt, int annee)
		{
			return Picks("idt = @idt AND annee >= @annee", "rechercherDraftPickFromIdtNouveaux", P("@idt", idt), P("@annee", annee));
		}

		/// <summary>Les choix de la draft de la compétition pour cette année, par tour et par place</summary>
		public static List<DraftPick> RechercherDraftPicks(int id_championnat, int annee)
		{
			return Picks("id_championnat = @id_championnat AND annee = @annee", "RechercherDraftPicks", P("@id_championnat", id_championnat), P("@annee", annee));
		}

		/// <summary>Ajoute le choix (il prend l'id que la base lui donne)</summary>
		public static void AjouterDraftPick(DraftPick pick)
		{
			pick.id = Executer("INSERT INTO DYN_draft_pick (idt, tour, annee, position, idt_initiale, joueur_choisi, id_championnat, idt_transfert, idt_origine_joueur) VALUES (@idt, @tour, @annee, @position, @idt_initiale, @joueur_choisi, @id_championnat, @idt_transfert, @idt_origine_joueur); SELECT last_insert_rowid();",
				nomClasse, "AjouterDraftPick", P("@idt", pick.idt), P("@tour", pick.tour), P("@annee", pick.annee), P("@position", pick.position), P("@idt_initiale", pick.idt_initiale), P("@joueur_choisi", pick.joueur_choisi),
				P("@id_championnat", pick.id_championnat), P("@idt_transfert", pick.IdtTransfert), P("@idt_origine_joueur", pick.IdtOrigineJoueur));
		}

		/// <summary>Enregistre la place, le détenteur et le joueur choisi du choix</summary>
		public static void ModifierDraftPick(DraftPick pick)
		{
			Executer("UPDATE DYN_draft_pick SET idt = @idt, tour = @tour, annee = @annee, position = @position, idt_initiale = @idt_initiale, joueur_choisi = @joueur_choisi, id_championnat = @id_championnat, idt_transfert = @idt_transfert, idt_origine_joueur = @idt_origine_joueur WHERE id = @id",
				nomClasse, "ModifierDraftPick", P("@id", pick.id), P("@idt", pick.idt), P("@tour", pick.tour), P("@annee", pick.annee), P("@position", pick.position), P("@idt_initiale", pick.idt_initiale), P("@joueur_choisi", pick.joueur_choisi),
				P("@id_championnat", pick.id_championnat), P("@idt_transfert", pick.IdtTransfert), P("@idt_origine_joueur", pick.IdtOrigineJoueur));
		}

		/// <summary>Inscrit le joueur à la draft</summary>
		public static void AjouterInscriptionALaDraft(DraftJoueurInscrit inscrit)
		{
			Executer("INSERT INTO DYN_draft_inscrit (annee, id_joueur, id_competition, id_regle) VALUES (@annee, @id_joueur, @id_competition, @id_regle)", nomClasse, "AjouterInscriptionALaDraft",
				P("@annee", inscrit.Annee), P("@id_joueur", inscrit.IdJoueur), P("@id_competition", inscrit.IdCompetition), P("@id_regle", inscrit.IdRegle));
		}

		/// <summary>Les joueurs inscrits à la draft de la compétition pour cette année, du meilleur au moins bon</summary>
		public static List<JoueurAptitudes> RechercherJoueursInscritsALaDraft(int id_competition, int annee)
		{
			return Inscrits("DYN_draft_inscrit.id_competition = @id_competition AND DYN_draft_inscrit.annee = @annee", "RechercherJoueursInscritsALaDraft", P("@id_competition", id_competition), P("@annee", annee));
		}

		/// <summary>Les joueurs inscrits à la draft de la compétition pour cette année par cette règle d'inscription</summary>
		public static List<JoueurAptitudes> RechercherJoueursInscritsALaDraftFromRegle(int id_competition, int annee, int id_regle)
		{
			return Inscrits("DYN_draft_inscrit.id_competition = @id_competition AND DYN_draft_inscrit.annee = @annee AND DYN_draft_inscrit.id_regle = @id_regle", "RechercherJoueursInscritsALaDraftFromRegle",
				P("@id_competition", id_competition), P("@annee", annee), P("@id_regle", id_regle));
		}

		/// <summary>
		/// Les meilleurs candidats d'une règle d'inscription à la draft de l'année : les joueurs de ce
		/// sexe, de l'âge de la règle, pas encore inscrits ni draftés par la compétition, qui jouent
		/// dans ces compétitions (ou, si dans_les_competitions est faux, hors d'elles, joueurs libres
		/// compris), du meilleur au moins bon
		/// </summary>
		public static List<JoueurEtatCivilComplet> RechercherJoueursSelonLesRegles(DraftInscriptions inscriptions, int annee_draft, int id_competition, byte sexe, List<int> ids_competitions, bool dans_les_competitions, int nombre)
		{
			List<SQLiteParameter> p = new List<SQLiteParameter>() { P("@sexe", sexe), P("@annee", annee_draft), P("@age_min", inscriptions.AgeMin), P("@age_max", inscriptions.AgeMax), P("@id_competition", id_competition), P("@nombre", nombre) };
			string requete = "SELECT DYN_joueur.* FROM DYN_joueur LEFT JOIN DYN_equipe ON DYN_equipe.id_equipe = DYN_joueur.team_id"
				+ " WHERE DYN_joueur.sexe = @sexe AND DYN_joueur.retraite = 0 AND @annee - DYN_joueur.annee_naissance BETWEEN @age_min AND @age_max"
				+ " AND DYN_joueur.joueur_id NOT IN (SELECT id_joueur FROM DYN_draft_inscrit WHERE id_competition = @id_competition AND annee = @annee)"
				+ " AND DYN_joueur.joueur_id NOT IN (SELECT joueur_choisi FROM DYN_draft_pick WHERE id_championnat = @id_competition)"
				+ " AND IFNULL(DYN_equipe.championnat_id, 0) " + (dans_les_competitions ? "IN" : "NOT IN") + " (" + ParametresIn("c", ids_competitions, (n, v) => p.Add(P(n, v))) + ")"
				+ " ORDER BY DYN_joueur.moyenne DESC LIMIT @nombre";
			return Lire(requete, r => new JoueurEtatCivilComplet(r, Connexion_Bdd.getCurrentSQLiteConnection().Item1, Connexion_Bdd.IsOpenDatabaseCrypted, false, true), nomClasse, "RechercherJoueursSelonLesRegles", p.ToArray());
		}
	}
}
