using System.Collections.Generic;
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
			return RechercherDesVilles("SELECT * FROM STA_ville WHERE id = @id0", new List<int> { id_ville }, "RechercherVilleParId").FirstOrDefault();
		}

		/// <summary>Recherche toutes les villes d'un pays</summary>
		public static List<Ville> RechercherToutesLesVillesDuPays(int id_pays)
		{
			return RechercherDesVilles("SELECT * FROM STA_ville WHERE id_pays = @id0", new List<int> { id_pays }, "RechercherToutesLesVillesDuPays");
		}

		/// <summary>Recherche toutes les villes des pays de la liste</summary>
		public static List<Ville> RechercherToutesLesVillesDesPays(List<int> liste_id_pays)
		{
			if (liste_id_pays.Count == 0)
			{
				return new List<Ville>();
			}
			return RechercherDesVilles("SELECT * FROM STA_ville WHERE id_pays IN (" + string.Join(", ", liste_id_pays.Select((id, i) => "@id" + i)) + ")", liste_id_pays, "RechercherToutesLesVillesDesPays");
		}

		/// <summary>Recherche toutes les villes de la partie</summary>
		public static List<Ville> RechercherToutesLesVilles()
		{
			return RechercherDesVilles("SELECT * FROM STA_ville", new List<int>(), "RechercherToutesLesVilles");
		}

		/// <summary>Les villes que donne la requête, ses paramètres @id0, @id1 ... valant les ids de la liste</summary>
		private static List<Ville> RechercherDesVilles(string requete, List<int> ids, string nomMethode)
		{
			return Lire(requete, r => new Ville(r, Connexion_Bdd.IsOpenDatabaseCrypted), nomMethode, ids.Select((id, i) => P("@id" + i, id)).ToArray());
		}
	}
}
