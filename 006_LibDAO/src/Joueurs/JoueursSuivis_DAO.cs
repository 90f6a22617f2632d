/*
 * Adds and removes followed players in DYN_Liste, keyed only by player id.
 */
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_Paires_DAO<LibDAO.Joueurs.JoueursSuivis_DAO>;

namespace LibDAO.Joueurs
{
	/// <summary>
	/// Les joueurs que l'utilisateur suit (DYN_Liste)
	/// </summary>
	public class JoueursSuivis_DAO
	{
		private const string nomClasse = "JoueursSuivis_DAO";

		/// <summary>Suit le joueur, une seule fois</summary>
		public static void AjouterUnJoueurSuivi(int id_joueur)
		{
			// The row is written only when the id is absent, so calling this twice still leaves
			// one row.
			Executer("INSERT INTO DYN_Liste (id_joueur) SELECT @id_joueur WHERE NOT EXISTS (SELECT 1 FROM DYN_Liste WHERE id_joueur = @id_joueur)", P("@id_joueur", id_joueur));
		}

		public static void SupprimerUnJoueurSuivi(int id_joueur)
		{
			// Removes every row for this id.
			Executer("DELETE FROM DYN_Liste WHERE id_joueur = @id_joueur", P("@id_joueur", id_joueur));
		}
	}
}
