using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using UnityEngine;

namespace LibMETIER.Images
{
    /// <summary>
    /// Le logo d'un club (une ligne de DYN_logo_equipe) : une forme à la première couleur du club, un motif à la
    /// seconde, le contour de la forme et un symbole
    /// </summary>
    public class LogoEquipe
    {
        /// <summary>
        /// Un logo à composer pour un club
        /// </summary>
        public LogoEquipe(int id_equipe)
        {
            IdEquipe = id_equipe;
            Couleurs = new List<int>();
            PathFolder = string.Empty;
        }

        /// <summary>
        /// Lit un logo ; ses images se lisent à part, d'après les identifiants IdForme, IdMotif, IdOutline, IdSymbole
        /// </summary>
        public LogoEquipe(SQLiteDataReader r) : this(0)
        {
            try
            {
                IdEquipe = Convert.ToInt32(r["id_equipe"]);
                IdForme = Convert.ToInt32(r["id_forme"]);
                IdMotif = Convert.ToInt32(r["id_motif"]);
                IdOutline = Convert.ToInt32(r["id_outline"]);
                IdSymbole = Convert.ToInt32(r["id_symbole"]);
                Couleurs = Convert.ToString(r["couleurs"]).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(u => Convert.ToInt32(u)).ToList();
                DateCreation = Dates.DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdEquipe { get; set; }

        /// <summary>
        /// Les couleurs du club (ARGB sur 32 bits) : domicile puis extérieur
        /// </summary>
        public List<int> Couleurs { get; set; }

        public RessourceGenerationImage Forme { get; set; }

        public RessourceGenerationImage Motif { get; set; }

        public RessourceGenerationImage Outline { get; set; }

        /// <summary>
        /// Le symbole (null : sans symbole)
        /// </summary>
        public RessourceGenerationImage Symbole { get; set; }

        public int IdForme { get; set; }

        public int IdMotif { get; set; }

        public int IdOutline { get; set; }

        public int IdSymbole { get; set; }

        public DateTime DateCreation { get; set; }

        /// <summary>
        /// Le dossier où le logo s'enregistre
        /// </summary>
        public string PathFolder { get; set; }

        /// <summary>
        /// L'image composée par GetImage
        /// </summary>
        public Texture2D Image { get; private set; }

        /// <summary>
        /// Compose l'image du logo : la forme teintée de la première couleur, le motif de la seconde, puis le
        /// contour et le symbole tels quels
        /// </summary>
        public Texture2D GetImage()
        {
            List<ImageToMerge> couches = new List<ImageToMerge>();
            couches.Add(new ImageToMerge(ImageExtensions.LoadImage(Forme.RechercherLeCheminDeLImage()), ColorExtensions.GetColorFromARGB32(Couleurs[0])));
            couches.Add(new ImageToMerge(ImageExtensions.LoadImage(Motif.RechercherLeCheminDeLImage()), ColorExtensions.GetColorFromARGB32(Couleurs[1])));
            couches.Add(new ImageToMerge(ImageExtensions.LoadImage(Outline.RechercherLeCheminDeLImage()), Color.white));
            if (Symbole != null)
            {
                couches.Add(new ImageToMerge(ImageExtensions.LoadImage(Symbole.RechercherLeCheminDeLImage()), Color.white));
            }
            Image = ImageExtensions.ConstruireImageAPartirDuneColorMatrix(new Texture2D(couches.Max(u => u.Texture.width), couches.Max(u => u.Texture.height)), couches);
            return Image;
        }

        /// <summary>
        /// Enregistre l'image composée du logo en PNG dans PathFolder
        /// </summary>
        public void SaveImage(string nom)
        {
            if (!Directory.Exists(PathFolder))
            {
                Directory.CreateDirectory(PathFolder);
            }
            ImageExtensions.SaveImage(Image ?? GetImage(), Path.Combine(PathFolder, nom + ".png"));
        }
    }
}
