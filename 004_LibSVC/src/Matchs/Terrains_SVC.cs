/*
 * Builds a court texture for display. The first four overloads only work out a three-point
 * distance, from a given competition's rules, from the team's championship looked up by id, or
 * from a default ReglesCompetition, and then pass it to the last overload. That overload loads the
 * full-court or half-court line image, sizes a blank canvas, stacks an optional parquet layer and
 * the line layer, and merges them into one texture. On any exception it logs the error and returns
 * a stored bitmap instead.
 */
using System;
using System.Collections.Generic;

using LibMETIER.Competitions;
using LibMETIER.Equipes;

using LibCONSTANTES.Competitions;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Matchs;

using LibDAO.Competitions;
using LibMETIER.Equipes.Clubs;
using UnityEngine;



namespace LibSVC.Matchs
{
    public class Terrains_SVC
    {
        #region RECHERCHER_LE_TERRAIN
        /// <summary>
        /// Prefix for the method name in the message sent to Monitoring when building the texture
        /// fails.
        /// </summary>
        private const string nomClasse = "Terrains_SVC";

        public static Texture2D RechercherLeTerrain(EquipeClub equipe, Competition competition, Boolean half_court = false, Boolean seulement_les_lignes = false)
        {
            double distance_3pts = 0;
            // A null competition falls back to the default rules rather than failing.
            if (competition != null)
            {
                distance_3pts = competition.Regles.LigneTroisPoints;
            }
            else
            {
                distance_3pts = new ReglesCompetition().LigneTroisPoints;
            }
            return Terrains_SVC.RechercherLeTerrain(equipe, distance_3pts, half_court, seulement_les_lignes);
        }

        public static Texture2D RechercherLeTerrain(EquipeClub equipe, Boolean half_court = false, Boolean seulement_les_lignes = false)
        {
            double distance_3pts = 0;
            // Only a positive ChampionnatId triggers the lookup; zero or a negative id uses the
            // default rules.
            if (equipe.ChampionnatId > 0)
            {
                distance_3pts = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId).Regles.LigneTroisPoints;
            }
            else
            {
                distance_3pts = new ReglesCompetition().LigneTroisPoints;
            }
            return Terrains_SVC.RechercherLeTerrain(equipe, distance_3pts, half_court, seulement_les_lignes);
        }

        public static Texture2D RechercherLeTerrain(Competition competition, Boolean half_court = false, Boolean seulement_les_lignes = false)
        {
            double distance_3pts = competition.Regles.LigneTroisPoints;
            // No team is passed here, so only the competition rules give the distance.
            return Terrains_SVC.RechercherLeTerrain(null, distance_3pts, half_court, seulement_les_lignes);
        }

        public static Texture2D RechercherLeTerrain(Boolean half_court = false, Boolean seulement_les_lignes = false)
        {
            double distance_3pts = new ReglesCompetition().LigneTroisPoints;
            return Terrains_SVC.RechercherLeTerrain(null, distance_3pts, half_court, seulement_les_lignes);
        }

        public static Texture2D RechercherLeTerrain(Equipe equipe, double distance_3pts, Boolean half_court, Boolean seulement_les_lignes)
        {
            try
            {
                String path = Utils.RechercherLePathDeLApplication() + "/images/decor/terrain/";

                List<Color> couleurs = new List<Color>();

                Color couleur_terrain = Color.white;

                Color couleur_lignes = Color.white;


                List<ImageToMerge> imagesTOMerge = new List<ImageToMerge>();

                
                //la texture du terrain avec les lignes
                Texture2D textureLignes = ImageExtensions.LoadImage(path + (half_court ? "terrain-lines-half.png" : "terrain-lines.png"));

                // Unless only the lines are wanted, 66 pixels are added, one 33-pixel border on
                // each side; a height constant of 500 would give 566.
                Int32 height = Convert.ToInt32(Terrain_CONSTANTES.HauteurTerrainEnPixels + (seulement_les_lignes ? 0 : 1) * 2 * 33);
                Int32 width = Convert.ToInt32(Terrain_CONSTANTES.LargeurTerrainEnPixels + (seulement_les_lignes ? 0 : 1) * (half_court ? 2 : 2) * 33);
                if (half_court)
                {
                    // Half court keeps half the full width plus the same border; with a width
                    // constant of 1001, 500.5 + 66 = 566.5, which Convert.ToInt32 rounds to the
                    // even value 566.
                    width = Convert.ToInt32(Terrain_CONSTANTES.LargeurTerrainEnPixels / 2d + (seulement_les_lignes ? 0 : 1) * (half_court ? 2 : 2) * 33);
                }
                Texture2D textureFond = new Texture2D(width, height);


                if(!seulement_les_lignes)
                {
                    Texture2D textureCadre = ImageExtensions.LoadImage(path + "parquet.jpg");
                    // The parquet goes in the list before the lines, so the lines are laid over
                    // it, and it is merged by luminosity with white.
                    imagesTOMerge.Add(new ImageToMerge(textureCadre, Color.white, ColorMergeType.Luminosity));
                }

                // The lines are drawn last, over the floor frame, inside its 33-pixel border (lines-only: from the corner)
                imagesTOMerge.Add(new ImageToMerge(textureLignes, couleur_lignes) { X = seulement_les_lignes ? 0 : 33, Y = seulement_les_lignes ? 0 : 33 });
                // The listed layers are combined onto the blank canvas sized above.
                return ImageExtensions.ConstruireImageAPartirDuneColorMatrix(textureFond, imagesTOMerge);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeTerrain"));
                // The fallback image is loaded from the same folder, so a broken folder path would
                // also fail here.
                return ImageExtensions.LoadImage(Utils.RechercherLePathDeLApplication() + "/images/decor/terrain/terrain.bmp");
            }
        }
        #endregion RECHERCHER_LE_TERRAIN
    }
}
