using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibMETIER.Humains;
using static LibDAO.Requete_Paires_DAO<LibDAO.Humains.Retraite_DAO>;

namespace LibDAO.Humains
{
	/// <summary>
	/// Les désirs de retraite des joueurs pour la fin de la saison (DYN_retraite)
	/// </summary>
	public class Retraite_DAO
	{
		private const string nomClasse = "Retraite_DAO";

		public static List<Retraite> RechercherTousLesDesirsDeRetraites()
		{
			List<Retraite> retraites = new List<Retraite>();
			Lire("SELECT * FROM DYN_retraite", r => retraites.Add(new Retraite(r)));
			return retraites;
		}

		/// <summary>Le désir de retraite du joueur (null s'il n'en a pas)</summary>
		public static Retraite RechercherLeDesirDeRetraiteDUnJoueur(int id_joueur)
		{
			Retraite retraite = null;
			Lire("SELECT * FROM DYN_retraite WHERE id_joueur = @id_joueur", r => retraite = new Retraite(r), P("@id_joueur", id_joueur));
			return retraite;
		}

		public static void InsererDesDesirsDeRetraite(List<Retraite> retraites)
		{
			foreach (Retraite retraite in retraites)
				Executer("INSERT INTO DYN_retraite (id_joueur, type_retraite) VALUES (@id_joueur, @type)", P("@id_joueur", retraite.IdJoueur), P("@type", retraite.ChoixRetraite));
		}

		public static void SupprimerTousLesDesirsDeRetraites()
		{
			Executer("DELETE FROM DYN_retraite");
		}
	}
}
