/*
 * Builds a person's portrait as a Texture2D by tinting and stacking PNG layers from
 * images/decor/faces/men or images/decor/faces/women. The overloads for a player, a coach and a
 * staff member copy the person's appearance fields and team id into the main method, and only the
 * player overload asks for a shirt in team colours. The main method loads the background, skin,
 * optional beard and hair, and shirt layers, then sizes a transparent canvas from them. It adds
 * shadow and circle-top layers and has ImageExtensions merge the list. On any exception it logs
 * the error and returns images/photos/no_photo.bmp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;
using LibTRANSVERSE.Helper;
using LibTRANSVERSE.Classes;

namespace LibSVC.Humains
{
    public class Humains_SVC
    {
        /// <summary>
        /// Class name used in the Monitoring message when building a portrait fails.
        /// </summary>
        const string nomClasse = "Humains_SVC";

        public static Texture2D RechercherLaFaceDeLaPersonne(LibMETIER.Joueurs.Joueur joueur)
        {
            return RechercherLaFaceDeLaPersonne(joueur.EtatCivil.Sexe, joueur.EtatCivil.IdEquipe, joueur.EtatCivil.Couleur_peau, joueur.EtatCivil.CouleurCheveux, joueur.EtatCivil.TypeBarbe, joueur.EtatCivil.TypeCoiffure, true);
        }
        public static Texture2D RechercherLaFaceDeLaPersonne(LibMETIER.Coachs.Coach coach)
        {
            return RechercherLaFaceDeLaPersonne(coach.Sexe, coach.EquipeId, coach.CouleurDePeau, coach.CouleurCheveux, coach.TypeBarbe, coach.TypeCoiffure, false);
        }
        public static Texture2D RechercherLaFaceDeLaPersonne(LibMETIER.Equipes.Staffs.MembreStaffEquipe staff)
        {
            return RechercherLaFaceDeLaPersonne(staff.Sexe, staff.EquipeId, staff.CouleurDePeau, staff.CouleurCheveux, staff.TypeBarbe, staff.TypeCoiffure, false);
        }
        public static Texture2D RechercherLaFaceDeLaPersonne(byte sexe, int id_equipe, byte couleur_peau, byte couleur_cheveux, byte type_barbe, byte type_coiffure, bool maillot)
        {
            try
            {
                string pathDesImages = Path.Combine(Utils.RechercherLePathDeLApplication(), "images/decor/faces");

                // Sex 0 selects the men folder; every other value selects women.
                if (sexe == 0)
                    pathDesImages = Path.Combine(pathDesImages, "men");
                else
                    pathDesImages = Path.Combine(pathDesImages, "women");

                // Without a team (id 0 or below), the shirt layers stay white.
                Color couleurHome = Color.white;
                Color couleurAway = Color.white;
                if (id_equipe > 0)
                {
                    var equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe);
                    couleurHome = ColorExtensions.GetColorFromARGB32(equipe.CouleurHome);
                    couleurAway = ColorExtensions.GetColorFromARGB32(equipe.CouleurAway);
                }

                List<ImageToMerge> listeDImagesAFusionner = new List<ImageToMerge>();

                Texture2D background = ImageExtensions.LoadImage(Path.Combine(pathDesImages, "circle-bg.png"));
                // The background is tinted a fixed grey, each channel 146/255 (about 0.57), fully
                // opaque.
                listeDImagesAFusionner.Add(new ImageToMerge(background, new Color(146f / 255, 146f / 255, 146f / 255, 1f)));

                Texture2D skin = ImageExtensions.LoadImage(Path.Combine(pathDesImages, "skin.png"));
                listeDImagesAFusionner.Add(new ImageToMerge(skin, LibCONSTANTES.Humains.Couleurs_Peau_CONSTANTES.RechercherCouleurFromType(couleur_peau)));

                // Beard type 0 adds no layer, and a type with no matching beard-N.png file is
                // skipped without error; hair goes through the same file check.
                if (type_barbe != 0)
                {
                    string pathBeard = Path.Combine(pathDesImages, "beard-" + type_barbe + ".png");
                    if (File.Exists(pathBeard))
                    {
                        Texture2D beard = ImageExtensions.LoadImage(pathBeard);
                        listeDImagesAFusionner.Add(new ImageToMerge(beard, LibCONSTANTES.Humains.Coiffures_CONSTANTES.RechercherCouleurFromTypeCouleur(couleur_cheveux)));
                    }
                }

                string pathCoiffure = Path.Combine(pathDesImages, "hair-" + type_coiffure + ".png");
                if (File.Exists(pathCoiffure))
                {
                    Texture2D hair = ImageExtensions.LoadImage(pathCoiffure);
                    listeDImagesAFusionner.Add(new ImageToMerge(hair, LibCONSTANTES.Humains.Coiffures_CONSTANTES.RechercherCouleurFromTypeCouleur(couleur_cheveux)));
                }

                // Players get two shirt layers, tinted with the team's home and away colours;
                // coaches and staff get the white off-shirt layer.
                if (maillot)
                {
                    Texture2D shirtColor1 = ImageExtensions.LoadImage(Path.Combine(pathDesImages, "shirt-color1.png"));
                    Texture2D shirtColor2 = ImageExtensions.LoadImage(Path.Combine(pathDesImages, "shirt-color2.png"));
                    listeDImagesAFusionner.Add(new ImageToMerge(shirtColor1, couleurHome));
                    listeDImagesAFusionner.Add(new ImageToMerge(shirtColor2, couleurAway));
                }
                else
                {
                    Texture2D shirt = ImageExtensions.LoadImage(Path.Combine(pathDesImages, "off-shirt.png"));
                    listeDImagesAFusionner.Add(new ImageToMerge(shirt, Color.white));
                }

                // Width and height are each taken as the largest over the layers added so far,
                // before shadow and circle-top, so those two layers do not affect the size.
                // Example: layers of 200×180 and 180×200 give a 200×200 canvas.
                int heightMax = listeDImagesAFusionner.OrderByDescending(u => u.Texture.height).FirstOrDefault().Texture.height;

                Texture2D texture = new Texture2D(listeDImagesAFusionner.OrderByDescending(u => u.Texture.width).FirstOrDefault().Texture.width, heightMax);
                // Every pixel starts as white with alpha 0, so any area that no layer covers stays
                // transparent.
                Color32 fillColor = new Color32(255, 255, 255, 00);
                var colorPixels = texture.GetPixels32();
                for (var i = 0; i < colorPixels.Length; ++i)
                {
                    colorPixels[i] = fillColor;
                }
                texture.SetPixels32(colorPixels);

                Texture2D shadow = ImageExtensions.LoadImage(Path.Combine(pathDesImages, "shadow.png"));
                listeDImagesAFusionner.Add(new ImageToMerge(shadow, Color.white));

                Texture2D circleTop = ImageExtensions.LoadImage(Path.Combine(pathDesImages, "circle-top.png"));
                listeDImagesAFusionner.Add(new ImageToMerge(circleTop, Color.white));

                // Layers are passed in the order they were added, from background first to
                // circle-top last.
                texture = ImageExtensions.ConstruireImageAPartirDuneColorMatrix(texture, listeDImagesAFusionner);

                return texture;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                // Fallback image returned when any step above throws.
                return ImageExtensions.LoadImage(Utils.RechercherLePathDeLApplication() + "/images/photos/no_photo.bmp");
            }
        }
    }
}
