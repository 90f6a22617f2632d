/*
 * Appends to and reads the per-characteristic progression history of players in
 * DYN_progression_joueur. Persister adds one row per step, with its date stored as a seconds
 * count. The lookup returns a player's steps in time order, each built by the ProgressionJoueur
 * constructor from its row.
 */
using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibMETIER.Dates;
using LibMETIER.Joueurs;
using static LibDAO.Requete_Paires_DAO<LibDAO.Joueurs.Progression_Joueur_DAO>;

namespace LibDAO.Joueurs
{
	/// <summary>
	/// La progression des joueurs, caractéristique par caractéristique (DYN_progression_joueur)
	/// </summary>
	public class Progression_Joueur_DAO
	{
		private const string nomClasse = "Progression_Joueur_DAO";

		/// <summary>La progression du joueur, de la plus ancienne étape à la plus récente</summary>
		public static List<ProgressionJoueur> RechercherLaProgressionDUnJoueur(int id_joueur)
		{
			List<ProgressionJoueur> progression = new List<ProgressionJoueur>();
			// Steps with the same date are ordered by rowid, which follows insertion order, so two
			// steps saved on one day come back in the order they were persisted.
			Lire("SELECT * FROM DYN_progression_joueur WHERE id_joueur = @id_joueur ORDER BY date, rowid", r => progression.Add(new ProgressionJoueur(r)), P("@id_joueur", id_joueur));
			return progression;
		}

		public static void Persister(ProgressionJoueur progression)
		{
			// Always inserts a new row; an existing step is never updated here.
			Executer("INSERT INTO DYN_progression_joueur (id_joueur, type_caracteristique, valeur_atteinte, type_valeur, type_evolution, date) VALUES (@id_joueur, @type_caracteristique, @valeur, @type_valeur, @type_evolution, @date)",
				P("@id_joueur", progression.IdJoueur), P("@type_caracteristique", progression.TypeCaracteristique), P("@valeur", progression.Valeur),
				P("@type_valeur", progression.TypeValeur), P("@type_evolution", progression.TypeEvolution), P("@date", DateMetier.RechercherNombreSecondesDansLaDate(progression.Date)));
		}
	}
}
