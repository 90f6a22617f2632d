/*
 * Checks shared helpers through their public calls: a name encrypted for the database reads back
 * in clear, an age that turns over on the birthday itself, ordinal tokens filled in by the
 * language's suffix, and a point tested against a polygon and measured by distance.
 */
using System;
using System.Globalization;
using LibCONSTANTES.IHM;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using Xunit;

namespace Tests
{
    public class TransverseTests
    {
        [Fact]
        public void LesNomsDUneBaseCrypteeSeRelisentEnClair()
        {
            string crypte = String_Utils.CryptString("Dupont");
            Assert.NotEqual("Dupont", crypte);
            Assert.Equal("Dupont", String_Utils.DecrypterStringFromDatabase(crypte));
            // a name stored in clear stays as it is
            Assert.Equal("Jean-Luc", String_Utils.DecompressString("Jean-Luc"));
        }

        [Fact]
        public void LAgeNeChangeQuAuJourDeLAnniversaire()
        {
            // Born 15 August 2000: on 14 August 2025 the birthday has not come yet, so 2025 - 2000
            // = 25 less one gives 24
            Assert.Equal(24, Utils.CalculAge(15, 8, 2000, new DateTime(2025, 8, 14)));
            Assert.Equal(25, Utils.CalculAge(15, 8, 2000, new DateTime(2025, 8, 15)));
        }

        [Fact]
        public void LesRangsDesMessagesPrennentLeSuffixeDeLaLangue()
        {
            CultureInfo en = new CultureInfo("en");
            // both #ordinal0MS tokens take the number
            Assert.Equal("the 1st and the 1st", IHM_CONSTANTES.ReplaceOrdinalNumber("the #ordinal0MS and the #ordinal0MS", 1, en));
            // 12 takes "th" although 22 takes "nd"
            Assert.Equal("12th", IHM_CONSTANTES.ReplaceOrdinalNumber("#ordinal0MS", 12, en));
            Assert.Equal("22nd", IHM_CONSTANTES.ReplaceOrdinalNumber("#ordinal0MS", 22, en));
            // only the token with the asked index is replaced
            Assert.Equal("1ère #ordinal2MS", IHM_CONSTANTES.ReplaceOrdinalNumber("#ordinal1FS #ordinal2MS", 1, new CultureInfo("fr"), 1));
        }

        [Fact]
        public void UnePositionEstDansSaZoneEtASaDistance()
        {
            // a square of side 10, its corners given in order round it
            Position[] zone = { new Position(0, 0), new Position(10, 0), new Position(10, 10), new Position(0, 10) };
            Assert.True(Position.IsPositionDansLaZone(new Position(5, 5), zone));
            Assert.False(Position.IsPositionDansLaZone(new Position(15, 5), zone));
            // the 3-4-5 right triangle gives 5, compared to six decimals
            Assert.Equal(5, Position.RetourneDistanceEntreDeuxPositions(new Position(0, 0), new Position(3, 4)), 6);
        }
    }
}
