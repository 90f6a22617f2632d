using LibTRANSVERSE.Classes;

namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Dimensions du terrain en mètres (28 x 15) et en pixels, et points fixes autour du terrain.
    /// </summary>
    public class Terrain_CONSTANTES
    {
        public const double DimensionTerrainLargeur = 28d;
        public const double DimensionTerrainHauteur = 15d;
        public const double DimensionDemiTerrainLargeur = DimensionTerrainLargeur / 2d;

        public const double LargeurTerrainEnPixels = DimensionTerrainLargeur * LibCONSTANTES.Systemes.Systemes_CONSTANTES.ECHELLE_PIXEL_METRE;
        public const double HauteurTerrainEnPixels = DimensionTerrainHauteur * LibCONSTANTES.Systemes.Systemes_CONSTANTES.ECHELLE_PIXEL_METRE;

        /// <summary>
        /// La table de marque, au milieu de la ligne de touche du côté des bancs.
        /// </summary>
        public static readonly Position POSITION_TABLE_DE_MARQUE = new Position(DimensionDemiTerrainLargeur, -1.2);
    }
}
