using UnityEngine;

namespace LibTRANSVERSE.Classes
{
    public class ImageToMerge
    {
        /// <summary>
        /// Une couche posée par-dessus les précédentes (ColorMergeType.Over)
        /// </summary>
        public ImageToMerge(Texture2D texture, Color color) : this(texture, color, ColorMergeType.Over)
        {
        }

        public ImageToMerge(Texture2D texture, Color color, ColorMergeType mergeType)
        {
            Texture = texture;
            Color = color;
            MergeType = mergeType;
        }
        
        public Texture2D Texture { get; set; }
        public Color Color { get; set; }
        public ColorMergeType MergeType { get; set; }

        /// <summary>
        /// Où se pose le coin en bas à gauche de la couche sur l'image de destination, en pixels (0, 0 par défaut)
        /// </summary>
        public int X { get; set; }
        /// <summary>
        /// Y pairs with X for the same bottom-left origin and also defaults to 0.
        /// </summary>
        public int Y { get; set; }
    }

    /// <summary>
    /// Over is 0, so a default-initialised ColorMergeType means Over. Keep it first if values are
    /// stored as numbers.
    /// </summary>
    public enum ColorMergeType
    {
        /// <summary>Progressive color layering of source onto destination.</summary>
        Over = 0,
        /// <summary>Multipy functions identically to the Photoshop Multiply layer mode.</summary>
        Multiply,
        /// <summary>The source's colours multiply the destination's, whose transparency stays.</summary>
        MaskRGB,
        /// <summary>The destination takes the source's brightness and keeps its own hue.</summary>
        Luminosity
    }
}
