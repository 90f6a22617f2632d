using System;
using System.Security.Cryptography;

namespace LibTRANSVERSE.Helper
{
    /// <summary>
    /// Les chaînes que le jeu garde cachées (noms de fichiers et sommes de contrôle que vérifie le contrôle de
    /// licence) ne sont pas écrites en clair : seules leurs clés le sont. Cette classe n'en déchiffre aucune : elle
    /// en donne une empreinte opaque, qui ne correspond à aucun fichier ni à aucune somme de contrôle réels, de sorte
    /// que le contrôle de licence reste en vigueur et répond "non payé".
    /// </summary>
    public static class Cryptage
    {
        /// <summary>
        /// L'empreinte (SHA-256, en hexadécimal) des deux clés d'une chaîne cachée ; la chaîne elle-même n'est pas
        /// retrouvée
        /// </summary>
        public static string ComputeChaineNecessaire(byte[] clePrivee, byte[] clePublique)
        {
            byte[] cles = new byte[clePrivee.Length + clePublique.Length];
            Buffer.BlockCopy(clePrivee, 0, cles, 0, clePrivee.Length);
            Buffer.BlockCopy(clePublique, 0, cles, clePrivee.Length, clePublique.Length);
            using (SHA256 sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(cles)).Replace("-", string.Empty);
            }
        }
    }
}
