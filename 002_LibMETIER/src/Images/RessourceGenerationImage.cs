using System;
using System.Data.SQLite;
using System.IO;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Images
{
    /// <summary>
    /// Une image qui sert à composer les logos (une ligne de STA_ressource_generation_image) : une forme, un
    /// symbole, ou un motif ou un contour propres à une forme (IdForme) ; ou le logo par défaut des équipes
    /// </summary>
    public class RessourceGenerationImage
    {
        /// <summary>
        /// Les sortes d'images
        /// </summary>
        public enum TypeDeRessourceGenerationImage
        {
            Forme = 1,
            Symbole = 2,
            Motif = 3,
            Outline = 4,
            LOGO_EQUIPE = 5
        }

        /// <summary>
        /// Lit une image de composition
        /// </summary>
        public RessourceGenerationImage(SQLiteDataReader r)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                TypeRessource = Convert.ToInt32(r["type"]);
                NomImage = Convert.ToString(r["nom_image"]);
                IdForme = Convert.ToInt32(r["id_forme"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
            PathFolder = string.Empty;
        }

        public int Id { get; set; }

        public int TypeRessource { get; set; }

        public string NomImage { get; set; }

        /// <summary>
        /// La forme dont ce motif ou ce contour dépend (0 pour une forme ou un symbole)
        /// </summary>
        public int IdForme { get; set; }

        /// <summary>
        /// Le dossier des images de composition (vide : celui des logos du jeu)
        /// </summary>
        public string PathFolder { get; set; }

        /// <summary>
        /// Le fichier de l'image
        /// </summary>
        public string RechercherLeCheminDeLImage()
        {
            string dossier = PathFolder.Length > 0 ? PathFolder : Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "logos", "ressources");
            return Path.Combine(dossier, NomImage + ".png");
        }
    }
}
