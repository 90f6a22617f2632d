/*
 * Loads the image pieces used to build logos from STA_ressource_generation_image. Every public
 * method passes a WHERE condition and its parameters to RechercherRessources. That method adds the
 * condition to a fixed SELECT ordered by id and builds one RessourceGenerationImage per row. The
 * single-result lookups take the first element of that list. When several rows match, the one with
 * the lowest id is returned, and an empty result gives null.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Images;
using static LibDAO.Requete_DAO<LibDAO.Images.Ressources_Generation_Images_DAO>;

namespace LibDAO.Images
{
	/// <summary>
	/// Les images qui composent les logos (STA_ressource_generation_image)
	/// </summary>
	public class Ressources_Generation_Images_DAO
	{
		private const string nomClasse = "Ressources_Generation_Images_DAO";

		/// <summary>Recherche les images d'une sorte (RessourceGenerationImage.TypeDeRessourceGenerationImage)</summary>
		public static List<RessourceGenerationImage> RechercherTouteLesRessourcesDunType(int type)
		{
			return RechercherRessources("type = @type", "RechercherTouteLesRessourcesDunType", new SQLiteParameter("@type", type));
		}

		/// <summary>Recherche les motifs d'une forme</summary>
		public static List<RessourceGenerationImage> RechercherTouteLesMotifsLiesAUneForme(int id_forme)
		{
			// The type is fixed to Motif, so only motifs belonging to the given form are returned.
			return RechercherRessources("type = @type AND id_forme = @id_forme", "RechercherTouteLesMotifsLiesAUneForme",
				new SQLiteParameter("@type", (int)RessourceGenerationImage.TypeDeRessourceGenerationImage.Motif), new SQLiteParameter("@id_forme", id_forme));
		}

		/// <summary>Recherche le contour d'une forme (null s'il n'en a pas)</summary>
		public static RessourceGenerationImage RechercherOutlineLieAUneForme(int id_forme)
		{
			List<RessourceGenerationImage> ressources = RechercherRessources("type = @type AND id_forme = @id_forme", "RechercherOutlineLieAUneForme",
				new SQLiteParameter("@type", (int)RessourceGenerationImage.TypeDeRessourceGenerationImage.Outline), new SQLiteParameter("@id_forme", id_forme));
			// If a form has several outlines, the one with the lowest id wins.
			return ressources.Count > 0 ? ressources[0] : null;
		}

		/// <summary>Recherche une image d'après son identifiant (null si elle n'existe pas)</summary>
		public static RessourceGenerationImage RechercherRessourceParId(int id)
		{
			List<RessourceGenerationImage> ressources = RechercherRessources("id = @id", "RechercherRessourceParId", new SQLiteParameter("@id", id));
			// An unknown id gives an empty list and therefore null.
			return ressources.Count > 0 ? ressources[0] : null;
		}

		private static List<RessourceGenerationImage> RechercherRessources(string condition, string methode, params SQLiteParameter[] parametres)
		{
			// The condition text is pasted into the SQL. The callers put only parameter names in
			// it and bind the values separately through parametres.
			return Lire("SELECT * FROM STA_ressource_generation_image WHERE " + condition + " ORDER BY id", r => new RessourceGenerationImage(r), methode, parametres);
		}
	}
}
