using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibMETIER.Joueurs;
using static LibDAO.Requete_Paires_DAO<LibDAO.Joueurs.Cursus_DAO>;

namespace LibDAO.Joueurs
{
	/// <summary>
	/// Le cursus des joueurs : les années passées dans une compétition qui en a un, comme le championnat\nuniversitaire (DYN_joueur_cursus)
	/// </summary>
	public class Cursus_DAO
	{
		private const string nomClasse = "Cursus_DAO";

		/// <summary>
		/// La clé du texte qui nomme l'année de cursus dans la compétition : la clé de cursus de la
		/// compétition suivie du nombre d'années ("" si la compétition n'en a pas)
		/// </summary>
		public static string RechercherLeNomEnFonctionDuNombreDAnnees(int id_competition, byte nombre_annees)
		{
			object cle = Scalaire("SELECT cle_loca_cursus FROM STA_competition_regles WHERE ligue_id = @id_competition", P("@id_competition", id_competition));
			string texte = cle is string ? (string)cle : "";
			return texte.Length > 0 ? texte + "_" + nombre_annees : "";
		}

		/// <summary>Le cursus de tous les joueurs</summary>
		public static List<JoueurCursus> RechercherTousLesCursus()
		{
			List<JoueurCursus> cursus = new List<JoueurCursus>();
			Lire("SELECT * FROM DYN_joueur_cursus", r => cursus.Add(new JoueurCursus(r)));
			return cursus;
		}

		public static void AjouterUnCursus(JoueurCursus cursus)
		{
			Executer("INSERT INTO DYN_joueur_cursus (id_joueur, id_competition, annees_effectuees) VALUES (@id_joueur, @id_competition, @annees)",
				P("@id_joueur", cursus.IdJoueur), P("@id_competition", cursus.IdCompetition), P("@annees", cursus.AnneesEffectuees));
		}

		public static void ModifierUnCursus(JoueurCursus cursus)
		{
			Executer("UPDATE DYN_joueur_cursus SET annees_effectuees = @annees WHERE id_joueur = @id_joueur AND id_competition = @id_competition",
				P("@id_joueur", cursus.IdJoueur), P("@id_competition", cursus.IdCompetition), P("@annees", cursus.AnneesEffectuees));
		}

		/// <summary>
		/// Donne un cursus (aucune année faite) à chaque joueur en activité d'une équipe dont la
		/// compétition a un cursus et qui n'en a pas encore dans cette compétition
		/// </summary>
		public static void GenererTousLesCursusManquants()
		{
			Executer("INSERT INTO DYN_joueur_cursus (id_joueur, id_competition, annees_effectuees)" +
				" SELECT j.joueur_id, e.championnat_id, 0 FROM DYN_joueur AS j JOIN DYN_equipe AS e ON e.id_equipe = j.team_id" +
				" JOIN STA_competition_regles AS r ON r.ligue_id = e.championnat_id" +
				" WHERE j.retraite = 0 AND r.has_cursus = 1 AND NOT EXISTS (SELECT 1 FROM DYN_joueur_cursus AS c WHERE c.id_joueur = j.joueur_id AND c.id_competition = e.championnat_id)");
		}
	}
}
