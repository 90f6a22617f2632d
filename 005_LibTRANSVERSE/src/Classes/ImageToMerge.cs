using UnityEngine;

namespace LibTRANSVERSE.Classes
{
    public class ImageToMerge
    {
        public ImageToMerge(Texture2D texture, Color color, ColorMergeType mergeType)
        {
            Texture = texture;
            Color = color;
            MergeType = mergeType;
        }
        
        public Texture2D Texture { get; set; }
        public Color Color { get; set; }
        public ColorMergeType MergeType { get; set; }
    }

    public enum ColorMergeType
    {
        /// <summary>Progressive color layering of source onto destination.</summary>
        Over = 0,
        /// <summary>Multipy functions identically to the Photoshop Multiply layer mode.</summary>
        Multiply
    }
}
