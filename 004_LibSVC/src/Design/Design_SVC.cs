/*
 * Picks a screen resolution and builds team-coloured background textures. The resolution helper
 * chooses the largest 4:3 size from a fixed list that fits the given screen, and stores it in
 * shared static state. The background builder starts from a team's home and away colours, or from
 * defaults. It lightens any colour that is too dark and darkens one if both are too light, then
 * tints and stacks several PNG layers into one texture.
 */
using LibMEMOIRE.Options;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LibSVC.Design
{
    public class Design_SVC
    {
        /// <summary>
        /// Combined with the method name in Monitoring.Exception calls, so logged errors show where
        /// they came from.
        /// </summary>
        private const string nomClasse = "Design_SVC";

        // Variables pour rattrapper le seuil le plus proche
        private const int SEUIL_SOMBRE = 70;
        /// <summary>
        /// EclaircirCouleur lightens a colour until its grey level reaches SEUIL_SOMBRE, and
        /// AssombrirCouleur darkens it until it falls to SEUIL_CLAIR. RechercherFondSelonEquipe
        /// also uses SEUIL_CLAIR to detect two over-light colours.
        /// </summary>
        private const int SEUIL_CLAIR = 200;

        /// <summary>
        /// Every entry has a 4:3 width/height ratio. The lookup sorts them itself, so their order
        /// here does not change its result.
        /// </summary>
        public static List<Size> _listeResolutions43 = new List<Size>()
        {
             new Size(960,720),
             new Size(1024,768),
             new Size(1152,864),
             new Size(1280,960),
             new Size(1400,1050),
             new Size(1440,1080),
             new Size(1600,1200),
             new Size(1792,1344),
             new Size(1856,1392),
             new Size(1920,1440)
        };

        public static int HEIGHT = 0;
        public static int WIDTH = 0;

        public static Size dimensionsSouhaitees = new Size(1024, 768);
        /// <summary>
        /// Overwritten by each call to RetournerLaResolution43LaPlusProche, including with the 0x0
        /// size it returns when nothing fits.
        /// </summary>
        public static Size tailleActuelleCentre = new Size(960, 720);

        public static double HEIGHT_BARRE_HAUT = 0;

        #region Résolutions

        /// <summary>
        /// Retourner la résolution 4/3 la plus proche de la résolution donnée en paramètres
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Size RetournerLaResolution43LaPlusProche(double width, double height)
        {
            Size sizeActuel = new Size(width, height);
            try
            {
                // Keeps the sizes that fit within both dimensions and takes the tallest, then the
                // widest. For 1920x1080 the result is 1440x1080, and for 1366x768 it is 1024x768.
                // When nothing fits, as with 800x600, FirstOrDefault yields a 0x0 Size.
                sizeActuel = _listeResolutions43.Where(u => u.Height <= height && u.Width <= width).OrderByDescending(i => i.Height).ThenByDescending(j => j.Width).FirstOrDefault();
                tailleActuelleCentre = sizeActuel;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // The requested size itself comes back only if the query throws.
            return sizeActuel;
        }

        #endregion

        #region Fonds d'écran

        /// <summary>
        /// Rechercher la string associée au sexe (_1 si femme) 
        /// </summary>
        /// <param name="sexe"></param>
        /// <returns></returns>
        public static string RechercherStringSexe(byte sexe)
        {
            string res = string.Empty;
            // Any value other than 1 gives an empty string, so the result can be appended without
            // a check.
            if (sexe == 1)
            {
                res = "_1";
            }
            return res;
        }

        /// <summary>
        /// Rechercher le fond d'écran personnalisé suivant les couleurs de l'équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static UnityEngine.Texture2D RechercherFondSelonEquipe(int id_equipe)
        {
            string path = System.IO.Path.Combine(LibTRANSVERSE.Helper.Utils.RechercherLePathDeLApplication(), "images/design/background");

            // Couleurs par défaut
            UnityEngine.Color couleur1 = new UnityEngine.Color(0.8157f, 0.8392f, 0.8509f);
            UnityEngine.Color couleur2 = new UnityEngine.Color(0.1019f, 0.749f, 0.8509f);

            // An id of zero or below keeps the default pair. Otherwise the team's home and away
            // ARGB32 values replace them.
            if (id_equipe > 0)
            {
                LibMETIER.Equipes.Equipe equipe = Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe);
                couleur1 = ColorExtensions.GetColorFromARGB32(equipe.CouleurHome);
                couleur2 = ColorExtensions.GetColorFromARGB32(equipe.CouleurAway);
            }

            couleur1 = EclaircirCouleur(couleur1);
            couleur2 = EclaircirCouleur(couleur2);

            //Eclaircir si cela est nécessaire
            double gris1 = Couleurs.GetGrisFromColor(couleur1);
            double gris2 = Couleurs.GetGrisFromColor(couleur2);

            // One colour is darkened only when both exceed SEUIL_CLAIR: the one with the lower
            // grey level, while the lighter one stays as it is.
            if (gris1 > SEUIL_CLAIR && gris2 > SEUIL_CLAIR)
            {
                // les deux couleurs sont trop claires
                if (gris1 > gris2)
                    //On a besoin de foncer une couleur pour l'harmonie, on choisit de foncer la moins claire
                    couleur2 = AssombrirCouleur(couleur2);
                else
                    couleur1 = AssombrirCouleur(couleur1);
            }

            string imageFond = System.IO.Path.Combine(path, "bg-1.png");
            string imageFondFlag = System.IO.Path.Combine(path, "bg-1-flagUS.png");
            string imageFrise1 = System.IO.Path.Combine(path, "bg-2-color1.png");
            string imageFrise2 = System.IO.Path.Combine(path, "bg-3-color2.png");
            string imageMask = System.IO.Path.Combine(path, "bg-4-texture.png");

            UnityEngine.Texture2D texture_background = ImageExtensions.LoadImage(imageFond);
            UnityEngine.Texture2D texture_background_flagus = ImageExtensions.LoadImage(imageFondFlag);
            UnityEngine.Texture2D texture_frise1 = ImageExtensions.LoadImage(imageFrise1);
            UnityEngine.Texture2D texture_frise2 = ImageExtensions.LoadImage(imageFrise2);
            UnityEngine.Texture2D texture_mask = ImageExtensions.LoadImage(imageMask);

            List<ImageToMerge> images = new List<ImageToMerge>();
            images.Add(new ImageToMerge(texture_background, UnityEngine.Color.white));
            // The flag layer is added only for the DM_6_U17 game version, between the base layer
            // and the first tinted frieze.
            if (Options_Memoire.VERSION_ACTUELLE_DU_JEU == LibCONSTANTES.Parties.Activations_CONSTANTES.TYPE_VERSION.DM_6_U17)
            {
                images.Add(new ImageToMerge(texture_background_flagus, UnityEngine.Color.white));
            }
            images.Add(new ImageToMerge(texture_frise1, couleur1));
            images.Add(new ImageToMerge(texture_frise2, couleur2));
            images.Add(new ImageToMerge(texture_mask, UnityEngine.Color.white, ColorMergeType.MaskRGB));

            // Determiner la hauteur de la plus haute
            int hauteur = images.OrderByDescending(u => u.Texture.height).FirstOrDefault().Texture.height;

            // The canvas takes the width of the widest layer and the height of the tallest layer,
            // which may be different layers, so every layer fits inside it.
            UnityEngine.Texture2D finalImage = ImageExtensions.ConstruireImageAPartirDuneColorMatrix(new UnityEngine.Texture2D(images.OrderByDescending(u => u.Texture.width).FirstOrDefault().Texture.width, hauteur), images);
            return finalImage;
        }

        /// <summary>
        /// Eclaircir d'abord les nuances de bleus/rouges puis les moindre teintes.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        private static UnityEngine.Color EclaircirCouleur(UnityEngine.Color color)
        {
            try
            {
                int securite = 0;
                // Each pass raises every channel below 200 (on a 0–255 scale) by one unit and
                // converts it back to Unity's 0–1 range. A channel already at 200 adds one to
                // securite instead. The loop ends when the grey level reaches SEUIL_SOMBRE or
                // securite reaches 150. With one capped channel that takes at most 150 passes, and
                // with all three capped at most 50.
                while (Couleurs.GetGrisFromColor(color) < SEUIL_SOMBRE && securite < 150)
                {
                    //BLEU
                    if ((color.b * 255f) < 200f)
                    { color.b = (color.b * 255f + 1) / 255f; }
                    else
                    {
                        securite++;
                    }

                    //ROUGE
                    if ((color.r * 255f) < 200f)
                    { color.r = (color.r * 255f + 1) / 255f; }
                    else
                    {
                        securite++;
                    }

                    // VERT
                    if ((color.g * 255f) < 200f)
                    { color.g = (color.g * 255f + 1) / 255f; }
                    else
                    {
                        securite++;
                    }
                }

                return color;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // Reached only after an exception, and returns the colour as far as it had been
            // adjusted.
            return color;
        }

        private static UnityEngine.Color AssombrirCouleur(UnityEngine.Color color)
        {
            try
            {
                int securite = 0;
                // Mirrors EclaircirCouleur. Channels above 70 drop by one unit per pass while the
                // grey level exceeds SEUIL_CLAIR, and channels at 70 or below count toward the
                // same limit of 150.
                while (Couleurs.GetGrisFromColor(color) > SEUIL_CLAIR && securite < 150)
                {
                    //BLEU
                    if ((color.b * 255f) > 70f)
                    { color.b = (color.b * 255f - 1) / 255f; }
                    else
                    {
                        securite++;
                    }

                    //ROUGE
                    if ((color.r * 255f) > 70f)
                    { color.r = (color.r * 255f - 1) / 255f; }
                    else
                    {
                        securite++;
                    }

                    // VERT
                    if ((color.g * 255f) > 70f)
                    { color.g = (color.g * 255f - 1) / 255f; }
                    else
                    {
                        securite++;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return color;
        }

        #endregion Fonds d'écran
    }
}
