/*
 * Reads the English text resource line by line and checks each "key=text" line: both sides
 * non-empty, keys in strictly rising ordinal order, and every ordinal placeholder filled in for
 * the number 3. It then checks the lookup of an unknown key and one filled message.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LibCONSTANTES.IHM;
using LibLOCA;
using Xunit;

namespace Tests
{
    public class LocaTests
    {
        [Fact]
        public void LesTextesAnglaisOntUneCleUniqueEtLeursOrdinauxSeRemplissent()
        {
            var cles = new List<string>();
            using (var lecteur = new StreamReader(typeof(Localisation).Assembly.GetManifestResourceStream("en.txt")))
            {
                string ligne;
                while ((ligne = lecteur.ReadLine()) != null)
                {
                    int egal = ligne.IndexOf('=');
                    // The '=' must be neither the first nor the last character, so key and text
                    // are both non-empty; the line itself serves as the failure message.
                    Assert.True(egal > 0 && egal < ligne.Length - 1, ligne);
                    string cle = ligne.Substring(0, egal);
                    // a key written twice is read twice, and the second text silently wins
                    Assert.True(cles.Count == 0 || string.CompareOrdinal(cles[cles.Count - 1], cle) < 0, cle);
                    cles.Add(cle);
                    // the code fills "#ordinal0MS" only where it stands between spaces or punctuation it splits on
                    if (ligne.Contains("#ordinal"))
                        Assert.DoesNotContain("#ordinal", IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources(cle), 3, CultureInfo.GetCultureInfo("en")));
                }
            }
            // An unknown key comes back as the key itself instead of failing.
            Assert.Equal("CLE_INCONNUE", Localisation.GetStringFromResources("CLE_INCONNUE"));
            // Only the ordinal placeholder is filled, 3 becoming "3rd"; the #c1, #nb and #j1
            // markers are left as they are.
            Assert.Equal("This is his 3rd win; the record in #c1 is #nb, held by #j1.",
                IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("MESSAGE_PLAYER_AWARD_DESCRIPTION_8"), 3, CultureInfo.GetCultureInfo("en")));
        }
    }
}
