namespace LibCONSTANTES.Geographie
{
    public class Carte_CONSTANTES
    {
        

        #region Map

        /// <summary>
        /// Map zoom levels, from widest (world) to narrowest (region).
        /// </summary>
        public const byte TYPE_AFFICHAGE_MONDE = 0;

        public const byte TYPE_AFFICHAGE_PAYS = 1;

        public const byte TYPE_AFFICHAGE_REGION = 2;


        /// <summary>
        /// Taille max de la SurfaceCouverte pour obtenir un seul polygon comprenant le Nom affiché au centre
        /// </summary>
        public const byte LIMITE_EQUIPE_SUPERFICIE_0 = 5; 

        /// <summary>
        /// Taille max de la SurfaceCouverte pour obtenir un polygon de taille 8 comprenant le Nom affiché au centre
        /// </summary>
        public const byte LIMITE_EQUIPE_SUPERFICIE_50000 = 8;


        /// <summary>
        /// Taille max de la SurfaceCouverte pour obtenir un polygon de taille 20 comprenant le Nom affiché au centre
        /// </summary>
        public const byte LIMITE_EQUIPE_SUPERFICIE_100000 = 20;

        /// <summary>
        /// Taille max de la SurfaceCouverte pour obtenir un polygon de taille 30 comprenant le Nom affiché au centre
        /// </summary>
        public const byte LIMITE_EQUIPE_SUPERFICIE_500000 = 30;

        /// <summary>
        /// Taille max de la SurfaceCouverte pour obtenir un polygon de taille 40 comprenant le Nom affiché au centre
        /// </summary>
        public const byte LIMITE_EQUIPE_SUPERFICIE_1000000 = 40;

        /// <summary>
        /// Taille max de la SurfaceCouverte pour obtenir un polygon de taille 60 comprenant le Nom affiché au centre
        /// </summary>
        public const byte LIMITE_EQUIPE_SUPERFICIE_5000000 = 60;

        /// <summary>
        /// Taille max de la SurfaceCouverte pour obtenir un polygon de taille 80 comprenant le Nom affiché au centre
        /// </summary>
        public const byte LIMITE_EQUIPE_SUPERFICIE_10000000 = 80;


        /// <summary>
        /// Polygon states are stored as strings of numbers, so they must be compared as text, not
        /// parsed as numbers.
        /// </summary>
        public const string TYPE_POLYGON_DEFAULT = "0";
        public const string TYPE_POLYGON_SELECTED = "10";
        public const string TYPE_POLYGON_SPECIAL = "15";
        public const string TYPE_POLYGON_DISABLED = "20";
        public const string TYPE_POLYGON_ASSOCIATED_HOVER = "25";
        #endregion
        
        /// <summary>
        /// Distance définissant un derby
        /// </summary>
        public const int DISTANCE_DERBY_KM = 70;
    }
}
