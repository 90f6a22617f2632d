using UnityEngine;

namespace LibTRANSVERSE.Helper
{
    /// <summary>
    /// Conversions de couleurs
    /// </summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// La couleur d'un entier ARGB sur 32 bits (0xAARRGGBB), comme les couleurs des équipes
        /// </summary>
        public static Color GetColorFromARGB32(this int argb)
        {
            return new Color(((argb >> 16) & 0xFF) / 255f, ((argb >> 8) & 0xFF) / 255f, (argb & 0xFF) / 255f, ((argb >> 24) & 0xFF) / 255f);
        }
    }
}
