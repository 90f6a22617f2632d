using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Geographie;
using static LibDAO.Requete_DAO;
using static LibDAO.Requete_DAO<LibDAO.Geographie.Villes_DAO>;

namespace LibDAO.Geographie
{
	public class Villes_DAO
	{
		private const string nomClasse = "Villes_DAO";

		/// <summary>Recherche une ville par son id, null si elle n'existe pas</summary>
		public static Ville RechercherVilleParId(int id_ville)
		{
			return RechercherDesVilles("SELECT * FROM STA_ville WHERE id = @id", "RechercherVilleParId", P("@id", id_ville)).FirstOrDefault();
		}

		/// <summary>Recherche toutes les villes d'un pays</summary>
		public static List<Ville> RechercherToutesLesVillesDuPays(int id_pays)
		{
			return RechercherDesVilles("SELECT * FROM STA_ville WHERE id_pays = @id", "RechercherToutesLesVillesDuPays", P("@id", id_pays));
		}

		/// <summary>Recherche toutes les villes des pays de la liste</summary>
		public static List<Ville> RechercherToutesLesVillesDesPays(List<int> liste_id_pays)
		{
			if (liste_id_pays.Count == 0)
			{
				return new List<Ville>();
			}
			List<SQLiteParameter> p = new List<SQLiteParameter>();
			string ids = ParametresIn("id", liste_id_pays, (n, v) => p.Add(P(n, v)));
			return RechercherDesVilles("SELECT * FROM STA_ville WHERE id_pays IN (" + ids + ")", "RechercherToutesLesVillesDesPays", p.ToArray());
		}

		/// <summary>Recherche toutes les villes de la partie</summary>
		public static List<Ville> RechercherToutesLesVilles()
		{
			return RechercherDesVilles("SELECT * FROM STA_ville", "RechercherToutesLesVilles");
		}

		/// <summary>Les villes que donne la requête avec ses paramètres</summary>
		private static List<Ville> RechercherDesVilles(string requete, string nomMethode, params SQLiteParameter[] parametres)
		{
			return Lire(requete, r => new Ville(r, Connexion_Bdd.IsOpenDatabaseCrypted), nomMethode, parametres);
		}
	}
}
