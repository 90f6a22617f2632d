/*
 * Holds the static data the match engine uses for referees: two jersey colour pairs, animation
 * descriptors, and court placements for two- or three-referee crews in half-court play, at free
 * throws and on inbounds. Two methods compute values instead of storing them. AnnonceDesNumeros
 * builds a number-specific announcement by name. GetPositionBalleFromTypePasse maps a referee pass
 * or reception onto the matching player animation and delegates to Representations_CONSTANTES, so
 * referees and players share one ball-in-hands geometry. Placements are stored for one attacking
 * direction only.
 */
using LibTRANSVERSE.Classes;
using UnityEngine;

namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Animations, maillots et placements des arbitres. Les placements sont en mètres sur le
    /// terrain de 28 x 15, pour une attaque vers le panier de gauche (x = 0) sauf mention ; les
    /// appelants les inversent pour l'autre sens. BOTTOM place l'arbitre de fond côté y = 15, TOP
    /// côté y = 0 ; le dernier chiffre est le rang de l'arbitre.
    /// </summary>
    public class Arbitres_CONSTANTES
    {
        #region Maillots

        /// <summary>
        /// Colours are Unity Color values with channels from 0 to 1. The main pair is mid grey
        /// (0.55 on every channel) with black. The alternate pair is orange (full red, 0.55 green,
        /// no blue) with black.
        /// </summary>
        public static readonly Color CouleurMaillot1 = new Color(0.55f, 0.55f, 0.55f);
        public static readonly Color CouleurMaillot2 = Color.black;
        public static readonly Color CouleurMaillotAlternatif1 = new Color(1f, 0.55f, 0f);
        public static readonly Color CouleurMaillotAlternatif2 = Color.black;

        #endregion

        #region Animations

        public static readonly AnimationDetails AttendreSansBallon = new AnimationDetails("ArbitreAttendreSansBallon", 30, 0);
        public static readonly AnimationDetails Siffler = new AnimationDetails("ArbitreSiffler", 15, 10);
        public static readonly AnimationDetails Courir = new AnimationDetails("ArbitreCourir", 20, 0);
        public static readonly AnimationDetails CourirAvecBallon = new AnimationDetails("ArbitreCourirAvecBallon", 20, 0);
        public static readonly AnimationDetails AttendreAvecBallon = new AnimationDetails("ArbitreAttendreAvecBallon", 30, 0);
        /// <summary>
        /// Every announcement below shares a second count of 10, while the first count varies
        /// between 20 and 30.
        /// </summary>
        public static readonly AnimationDetails AnnoncerMarcher = new AnimationDetails("ArbitreAnnoncerMarcher", 30, 10);
        public static readonly AnimationDetails AnnoncerRepriseDeDribbles = new AnimationDetails("ArbitreAnnoncerRepriseDeDribbles", 30, 10);
        public static readonly AnimationDetails AnnoncerPanier2Points = new AnimationDetails("ArbitreAnnoncerPanier2Points", 20, 10);
        public static readonly AnimationDetails AnnoncerPanier3Points = new AnimationDetails("ArbitreAnnoncerPanier3Points", 24, 10);
        /// <summary>
        /// These six pass and reception descriptors carry the same counts as the player ones in
        /// Representations_CONSTANTES. GetPositionBalleFromTypePasse below relies on their identity
        /// as static fields, not on those counts.
        /// </summary>
        public static readonly AnimationDetails PasseDirecte = new AnimationDetails("ArbitrePasseDirecte", 9, 9);
        public static readonly AnimationDetails PasseLobee = new AnimationDetails("ArbitrePasseLobee", 12, 9);
        public static readonly AnimationDetails PasseATerre = new AnimationDetails("ArbitrePasseATerre", 10, 9);
        public static readonly AnimationDetails ReceptionPasseDirecte = new AnimationDetails("ArbitreReceptionPasseDirecte", 6, 9);
        public static readonly AnimationDetails ReceptionPasseLobee = new AnimationDetails("ArbitreReceptionPasseLobee", 8, 9);
        public static readonly AnimationDetails ReceptionPasseATerre = new AnimationDetails("ArbitreReceptionPasseATerre", 6, 9);
        public static readonly AnimationDetails AnnoncerFauteDefensive = new AnimationDetails("ArbitreAnnoncerFauteDefensive", 30, 10);
        public static readonly AnimationDetails AnnoncerFauteDefensiveHolding = new AnimationDetails("ArbitreAnnoncerFauteDefensiveHolding", 30, 10);
        public static readonly AnimationDetails AnnoncerFauteDefensivePush = new AnimationDetails("ArbitreAnnoncerFauteDefensivePush", 30, 10);
        public static readonly AnimationDetails AnnoncerFauteOffensiveBrasDroit = new AnimationDetails("ArbitreAnnoncerFauteOffensiveBrasDroit", 30, 10);
        public static readonly AnimationDetails AnnoncerFauteOffensiveBrasGauche = new AnimationDetails("ArbitreAnnoncerFauteOffensiveBrasGauche", 30, 10);
        public static readonly AnimationDetails AnnoncerFinDes24Secondes = new AnimationDetails("ArbitreAnnoncerFinDes24Secondes", 30, 10);
        public static readonly AnimationDetails AnnoncerSensPossessionBrasDroit = new AnimationDetails("ArbitreAnnoncerSensPossessionBrasDroit", 24, 10);
        public static readonly AnimationDetails AnnoncerSensPossessionBrasGauche = new AnimationDetails("ArbitreAnnoncerSensPossessionBrasGauche", 24, 10);
        public static readonly AnimationDetails Annoncer1LancerFranc = new AnimationDetails("ArbitreAnnoncer1LancerFranc", 24, 10);
        public static readonly AnimationDetails Annoncer1LancerFranc1And1 = new AnimationDetails("ArbitreAnnoncer1LancerFranc1And1", 24, 10);
        public static readonly AnimationDetails Annoncer2LancerFrancs = new AnimationDetails("ArbitreAnnoncer2LancerFrancs", 24, 10);
        public static readonly AnimationDetails Annoncer3LancerFrancs = new AnimationDetails("ArbitreAnnoncer3LancerFrancs", 24, 10);

        /// <summary>
        /// Annonce à la table du numéro de maillot du joueur, avec les doigts : une animation par
        /// numéro, de même durée pour tous.
        /// </summary>
        public static AnimationDetails AnnonceDesNumeros(int numero_maillot)
        {
            // The name is the prefix followed by the number in decimal, so 23 gives
            // "ArbitreAnnonceNumero23". No range is checked, so any int, even 0 or a negative one,
            // yields a name. Each call builds a new instance rather than returning a shared field.
            return new AnimationDetails("ArbitreAnnonceNumero" + numero_maillot, 30, 10);
        }

        /// <summary>
        /// Position du ballon dans les mains d'un arbitre qui passe ou reçoit, comme pour un joueur.
        /// </summary>
        public static Position GetPositionBalleFromTypePasse(AnimationDetails animation, Position position_arbitre, Position position_visee, float echelle)
        {
            // The player method chooses its height by testing == against its own pass fields,
            // which are separate objects from the referee ones, so the referee animation is
            // translated first. The PasseDirecte default covers direct passes, direct receptions
            // and any other animation, which gives the 1.3 m chest height.
            AnimationDetails equivalent = Representations_CONSTANTES.PasseDirecte;
            if (animation == PasseLobee || animation == ReceptionPasseLobee)
            {
                equivalent = Representations_CONSTANTES.PasseLobee;
            }
            else if (animation == PasseATerre || animation == ReceptionPasseATerre)
            {
                equivalent = Representations_CONSTANTES.PasseATerre;
            }
            // The scale only multiplies the height; the 0.35 m horizontal offset toward
            // position_visee is not scaled.
            return Representations_CONSTANTES.GetPositionBalleFromTypePasse(equivalent, position_arbitre, position_visee, echelle);
        }

        #endregion

        #region Placements en attaque

        /// <summary>
        /// BOTTOM and TOP are mirror images across the long axis y = 7.5. Rank 0 stands 0.8 m
        /// behind the left baseline at y = 11.5, or at 15 - 11.5 = 3.5 for TOP. Rank 1 stands at x
        /// = 10.5, 0.8 m off the side line at y = -0.8, or at y = 15.8 for TOP.
        /// </summary>
        public static readonly Position POSITION_2_ATTAQUE_GAUCHE_BOTTOM_0 = new Position(-0.8, 11.5);
        public static readonly Position POSITION_2_ATTAQUE_GAUCHE_BOTTOM_1 = new Position(10.5, -0.8);
        public static readonly Position POSITION_2_ATTAQUE_GAUCHE_TOP_0 = new Position(-0.8, 3.5);
        public static readonly Position POSITION_2_ATTAQUE_GAUCHE_TOP_1 = new Position(10.5, 15.8);

        /// <summary>
        /// With three referees the same mirroring holds, and rank 2 takes the opposite side line
        /// from rank 1. BOTTOM has (6.0, -0.8) and (11.0, 15.8); TOP swaps those two y values.
        /// </summary>
        public static readonly Position POSITION_3_ATTAQUE_GAUCHE_BOTTOM_0 = new Position(-0.8, 11.5);
        public static readonly Position POSITION_3_ATTAQUE_GAUCHE_BOTTOM_1 = new Position(6.0, -0.8);
        public static readonly Position POSITION_3_ATTAQUE_GAUCHE_BOTTOM_2 = new Position(11.0, 15.8);
        public static readonly Position POSITION_3_ATTAQUE_GAUCHE_TOP_0 = new Position(-0.8, 3.5);
        public static readonly Position POSITION_3_ATTAQUE_GAUCHE_TOP_1 = new Position(6.0, 15.8);
        public static readonly Position POSITION_3_ATTAQUE_GAUCHE_TOP_2 = new Position(11.0, -0.8);

        #endregion

        #region Placements aux lancers francs

        public static readonly Position POSITION_2_LF_GAUCHE_0 = new Position(-0.8, 11.5);
        public static readonly Position POSITION_2_LF_GAUCHE_1 = new Position(8.0, -0.8);

        public static readonly Position POSITION_3_LF_GAUCHE_0 = new Position(-0.8, 11.5);
        /// <summary>
        /// With three referees, ranks 1 and 2 face each other across the court at x = 7.0, while
        /// rank 0 keeps its half-court baseline spot.
        /// </summary>
        public static readonly Position POSITION_3_LF_GAUCHE_1 = new Position(7.0, -0.8);
        public static readonly Position POSITION_3_LF_GAUCHE_2 = new Position(7.0, 15.8);

        #endregion

        #region Placements aux remises en jeu

        /// <summary>
        /// Remise en jeu de fond après un panier, pour une équipe qui attaque vers la droite : elle
        /// remet en jeu derrière la ligne de fond de gauche.
        /// </summary>
        public static readonly Position POSITION_2_REMISE_EN_JEU_FOND_DROITE_0 = new Position(-0.8, 9.5);
        /// <summary>
        /// With two referees the side referee stands at x = 14.0, the halfway line of the 28 m
        /// court. With three, ranks 1 and 2 face each other from opposite side lines at x = 12.0.
        /// </summary>
        public static readonly Position POSITION_2_REMISE_EN_JEU_FOND_DROITE_1 = new Position(14.0, -0.8);

        public static readonly Position POSITION_3_REMISE_EN_JEU_FOND_DROITE_0 = new Position(-0.8, 9.5);
        public static readonly Position POSITION_3_REMISE_EN_JEU_FOND_DROITE_1 = new Position(12.0, -0.8);
        public static readonly Position POSITION_3_REMISE_EN_JEU_FOND_DROITE_2 = new Position(12.0, 15.8);

        /// <summary>
        /// Remise en jeu de côté sur la touche y = 15, le rang 1 étant l'arbitre qui donne le
        /// ballon ; AVANT_DEMI_TERRAIN quand le ballon n'a pas passé la ligne médiane.
        /// </summary>
        public static readonly Position POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_0 = new Position(-0.8, 3.5);
        public static readonly Position POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_1 = new Position(9.5, 15.8);
        /// <summary>
        /// Before halfway (x = 14), the giving referee moves along the same line to x = 19.5, and
        /// the other leaves the baseline for the opposite side line at x = 10.0.
        /// </summary>
        public static readonly Position POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_0 = new Position(10.0, -0.8);
        public static readonly Position POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1 = new Position(19.5, 15.8);

        public static readonly Position POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_0 = new Position(-0.8, 3.5);
        public static readonly Position POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_1 = new Position(9.5, 15.8);
        public static readonly Position POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_2 = new Position(12.0, -0.8);
        /// <summary>
        /// In the three-referee before-halfway set, rank 1 still gives the ball at (19.5, 15.8).
        /// Ranks 0 and 2 share the opposite side line at x = 6.0 and x = 16.0, on either side of
        /// halfway.
        /// </summary>
        public static readonly Position POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_0 = new Position(6.0, -0.8);
        public static readonly Position POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1 = new Position(19.5, 15.8);
        public static readonly Position POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_2 = new Position(16.0, -0.8);

        #endregion
    }
}
