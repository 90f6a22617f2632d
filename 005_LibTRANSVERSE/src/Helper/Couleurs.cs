using System;
using UnityEngine;

namespace LibTRANSVERSE.Helper
{
    /// <summary>
    /// Couleurs des jauges et des notes affichées : du rouge pour le plus bas au vert pour le plus
    /// haut, en passant par le jaune.
    /// </summary>
    public static class Couleurs
    {
        /// <summary>
        /// Couleur d'une jauge remplie à la fraction donnée, ramenée entre 0 et 1 : rouge à 0,
        /// jaune à 0.5, vert à 1.
        /// </summary>
        public static Color RechercherCouleurDepuisPourcentage(double fraction)
        {
            float f = (float)Math.Max(0d, Math.Min(1d, fraction));
            if (f < 0.5f)
            {
                return new Color(1f, f * 2f, 0f);
            }
            return new Color((1f - f) * 2f, 1f, 0f);
        }

        /// <summary>
        /// Couleur d'une note sur 20, multipliée par le coefficient d'affichage des notes.
        /// </summary>
        public static Color GetCouleurFromNote(int note, double coefficient_multiplicateur)
        {
            return RechercherCouleurDepuisPourcentage(note / (20d * coefficient_multiplicateur));
        }

        /// <summary>
        /// Le niveau de gris d'une couleur, de 0 (noir) à 255 (blanc), selon la luminance perçue
        /// </summary>
        public static double GetGrisFromColor(Color couleur)
        {
            return (0.299d * couleur.r + 0.587d * couleur.g + 0.114d * couleur.b) * 255d;
        }
    }
}
