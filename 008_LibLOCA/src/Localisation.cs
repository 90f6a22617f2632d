using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace LibLOCA
{
    /// <summary>
    /// Textes du jeu dans la langue courante, lus dans le fichier de ressources de la langue (Textes/[code].txt, une ligne CLE=texte)
    /// </summary>
    public class Localisation
    {
        private static readonly Dictionary<GameLanguage, Dictionary<string, string>> textes = new Dictionary<GameLanguage, Dictionary<string, string>>();

        public static GameLanguage CurrentLanguage { get; set; } = GameLanguage.en;

        public static CultureInfo CurrentCulture
        {
            get { return CultureInfo.GetCultureInfo(Code(CurrentLanguage)); }
        }

        /// <summary>
        /// Texte de la cle dans la langue courante ; une cle absente revient telle quelle
        /// </summary>
        public static string GetStringFromResources(string cle)
        {
            string texte;
            return TextesDeLaLangue(CurrentLanguage).TryGetValue(cle, out texte) ? texte : cle;
        }

        /// <summary>
        /// Deux-points selon la typographie de la langue
        /// </summary>
        public static string GetColon()
        {
            return CurrentLanguage == GameLanguage.fr ? " : " : ": ";
        }

        /// <summary>
        /// Code de la langue (en, fr), que ses alias partagent
        /// </summary>
        private static string Code(GameLanguage langue)
        {
            return langue == GameLanguage.fr ? "fr" : "en";
        }

        private static Dictionary<string, string> TextesDeLaLangue(GameLanguage langue)
        {
            lock (textes)
            {
                Dictionary<string, string> dictionnaire;
                if (!textes.TryGetValue(langue, out dictionnaire))
                {
                    dictionnaire = new Dictionary<string, string>();
                    Stream flux = typeof(Localisation).Assembly.GetManifestResourceStream(Code(langue) + ".txt");
                    if (flux != null)
                    {
                        using (StreamReader lecteur = new StreamReader(flux))
                        {
                            string ligne;
                            while ((ligne = lecteur.ReadLine()) != null)
                            {
                                int egal = ligne.IndexOf('=');
                                if (egal > 0)
                                {
                                    dictionnaire[ligne.Substring(0, egal)] = ligne.Substring(egal + 1);
                                }
                            }
                        }
                    }
                    textes[langue] = dictionnaire;
                }
                return dictionnaire;
            }
        }
    }
}
