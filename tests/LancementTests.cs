using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Jeu;
using LibMEMOIRE.Partie;
using LibMETIER.Matchs.Joue;
using LibSVC.Achievements;
using LibSVC.Geographie;
using LibSVC.Humains;
using LibSVC.Joueurs;
using LibSVC.Matchs;
using LibSVC.Messageries;
using LibSVC.Scouting;
using LibTRANSVERSE.Helper;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What the start does at its launch and after the user's match, and the art and example data the jobs read
    /// </summary>
    public class LancementTests
    {
        private static string Dossier()
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        }

        /// <summary>A plain white picture put where the game looks for its art; the caller deletes it</summary>
        private static string ImageBlanche(string chemin)
        {
            chemin = Path.Combine(Utils.RechercherLePathDeLApplication(), chemin);
            Directory.CreateDirectory(Path.GetDirectoryName(chemin));
            Texture2D image = new Texture2D(4, 4);
            image.SetPixels32(Enumerable.Repeat(new Color32(255, 255, 255, 255), 16).ToArray());
            ImageExtensions.SaveImage(image, chemin);
            return chemin;
        }

        [Fact]
        public void LeTerrainSeDessineAvecSesLignes()
        {
            string lignes = ImageBlanche("images/decor/terrain/terrain-lines.png");
            try
            {
                Color32 pixel = LibSVC.Matchs.Terrains_SVC.RechercherLeTerrain(false, true).GetPixels32()[0];
                Assert.Equal(new byte[] { 255, 255, 255, 255 }, new[] { pixel.r, pixel.g, pixel.b, pixel.a });
            }
            finally { File.Delete(lignes); }
        }
    }
}
