using System;
using System.Collections.Generic;
using System.IO;
using LibTRANSVERSE.Classes;
using UnityEngine;

namespace LibTRANSVERSE.Helper
{
    /// <summary>
    /// Les images du jeu (visages, logos, terrains) : lues depuis leur fichier, fusionnées couche par couche,
    /// enregistrées en PNG. Une image absente ou illisible est remplacée par une image vide et transparente.
    /// </summary>
    public static class ImageExtensions
    {
        /// <summary>
        /// La taille de l'image vide qui remplace une image absente
        /// </summary>
        public const int TAILLE_IMAGE_VIDE = 128;

        /// <summary>
        /// Lit une image (png, jpg, bmp) ; l'image vide si le fichier manque ou ne se lit pas
        /// </summary>
        public static Texture2D LoadImage(string chemin)
        {
            try
            {
                if (File.Exists(chemin))
                {
                    using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(chemin))
                    {
                        Texture2D texture = new Texture2D(bitmap.Width, bitmap.Height);
                        Color32[] pixels = new Color32[bitmap.Width * bitmap.Height];
                        // Les lignes d'une texture partent du bas de l'image
                        for (int y = 0; y < bitmap.Height; y++)
                        {
                            for (int x = 0; x < bitmap.Width; x++)
                            {
                                System.Drawing.Color c = bitmap.GetPixel(x, bitmap.Height - 1 - y);
                                pixels[y * bitmap.Width + x] = new Color32(c.R, c.G, c.B, c.A);
                            }
                        }
                        texture.SetPixels32(pixels);
                        return texture;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "ImageExtensions > " + MethodInfoHelper.GetCurrentMethod("LoadImage") + " > " + chemin);
            }
            return new Texture2D(TAILLE_IMAGE_VIDE, TAILLE_IMAGE_VIDE);
        }

        /// <summary>
        /// Enregistre une image en PNG
        /// </summary>
        public static void SaveImage(Texture2D texture, string chemin)
        {
            try
            {
                Color32[] pixels = texture.GetPixels32();
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(texture.width, texture.height))
                {
                    for (int y = 0; y < texture.height; y++)
                    {
                        for (int x = 0; x < texture.width; x++)
                        {
                            Color32 c = pixels[y * texture.width + x];
                            bitmap.SetPixel(x, texture.height - 1 - y, System.Drawing.Color.FromArgb(c.a, c.r, c.g, c.b));
                        }
                    }
                    bitmap.Save(chemin, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "ImageExtensions > " + MethodInfoHelper.GetCurrentMethod("SaveImage") + " > " + chemin);
            }
        }

        /// <summary>
        /// Pose les couches les unes sur les autres, dans l'ordre de la liste, sur l'image de destination : chaque
        /// couche est teintée de sa couleur, puis fusionnée selon son mode ; son coin en bas à gauche se pose à sa position (X, Y)
        /// </summary>
        public static Texture2D ConstruireImageAPartirDuneColorMatrix(Texture2D destination, List<ImageToMerge> couches)
        {
            Color32[] resultat = destination.GetPixels32();
            foreach (ImageToMerge couche in couches)
            {
                Color32[] source = couche.Texture.GetPixels32();
                for (int y = 0; y < Math.Min(destination.height - couche.Y, couche.Texture.height); y++)
                {
                    for (int x = 0; x < Math.Min(destination.width - couche.X, couche.Texture.width); x++)
                    {
                        int i = (couche.Y + y) * destination.width + couche.X + x;
                        resultat[i] = Fusionner(resultat[i], Teinter(source[y * couche.Texture.width + x], couche.Color), couche.MergeType);
                    }
                }
            }
            Texture2D image = new Texture2D(destination.width, destination.height);
            image.SetPixels32(resultat);
            return image;
        }

        private static float[] Teinter(Color32 pixel, Color couleur)
        {
            return new float[] { pixel.r / 255f * couleur.r, pixel.g / 255f * couleur.g, pixel.b / 255f * couleur.b, pixel.a / 255f * couleur.a };
        }

        private static Color32 Fusionner(Color32 destination, float[] source, ColorMergeType mode)
        {
            float[] dst = { destination.r / 255f, destination.g / 255f, destination.b / 255f, destination.a / 255f };
            float alpha = source[3];
            float[] rgb = new float[3];
            switch (mode)
            {
                case ColorMergeType.Multiply:
                    for (int c = 0; c < 3; c++) { rgb[c] = dst[c] + (dst[c] * source[c] - dst[c]) * alpha; }
                    break;
                case ColorMergeType.MaskRGB:
                    for (int c = 0; c < 3; c++) { rgb[c] = dst[c] * source[c]; }
                    return Vers32(rgb, dst[3]);
                case ColorMergeType.Luminosity:
                    float ecart = Luminance(source) - Luminance(dst);
                    for (int c = 0; c < 3; c++) { rgb[c] = dst[c] + Math.Max(-dst[c], Math.Min(1 - dst[c], ecart)) * alpha; }
                    break;
                default:
                    for (int c = 0; c < 3; c++) { rgb[c] = source[c] * alpha + dst[c] * (1 - alpha); }
                    break;
            }
            return Vers32(rgb, alpha + dst[3] * (1 - alpha));
        }

        private static float Luminance(float[] c)
        {
            return 0.299f * c[0] + 0.587f * c[1] + 0.114f * c[2];
        }

        private static Color32 Vers32(float[] rgb, float alpha)
        {
            Func<float, byte> octet = v => (byte)Math.Round(Math.Max(0, Math.Min(1, v)) * 255);
            return new Color32(octet(rgb[0]), octet(rgb[1]), octet(rgb[2]), octet(alpha));
        }
    }
}
