using LibTRANSVERSE.Classes;

namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Placements fixes des joueurs et des coachs, en mètres sur le terrain de 28 x 15. Les bancs,
    /// la table et le coach sont côté y = 0 ; l'équipe 1 les prend en miroir sur X.
    /// </summary>
    public class Positions_CONSTANTES
    {
        /// <summary>
        /// Le coach principal, debout devant son banc.
        /// </summary>
        public static readonly Position PositionHeadCoach = new Position(9.5, -1.5);

        /// <summary>
        /// Où un remplaçant attend avant d'entrer en jeu, devant la table de marque.
        /// </summary>
        public static readonly Position POSITION_ENTREE_EN_JEU_JOUEUR = new Position(13.0, -0.8);

        /// <summary>
        /// Lancers francs sur le panier de gauche : le tireur sur la ligne, les deux attaquants sur
        /// la raquette puis les deux au-delà, les trois défenseurs sur la raquette puis les deux
        /// autres.
        /// </summary>
        public static readonly Position TIREUR_LANCER_FRANC = new Position(5.8, 7.5);
        public static readonly Position[] POSITIONS_ATTAQUANTS_RAQUETTE_LANCER_FRANC = { new Position(3.35, 4.6), new Position(3.35, 10.4) };
        public static readonly Position[] POSITIONS_ATTAQUANTS_LANCER_FRANC = { new Position(7.8, 3.5), new Position(7.8, 11.5) };
        public static readonly Position[] POSITIONS_DEFENSEURS_RAQUETTE_LANCER_FRANC = { new Position(2.45, 4.6), new Position(2.45, 10.4), new Position(4.25, 4.6) };
        public static readonly Position[] POSITIONS_DEFENSEURS_LANCER_FRANC = { new Position(7.2, 5.5), new Position(7.2, 9.5) };

        /// <summary>
        /// Remise en jeu après un panier, pour une équipe qui attaque vers la droite : le passeur
        /// derrière la ligne de fond de gauche et le meneur qui reçoit.
        /// </summary>
        public static readonly Position POSITION_REMISE_EN_JEU_PANIER_MARQUE = new Position(-0.6, 6.0);
        public static readonly Position POSITION_MENEUR_REMISE_EN_JEU_PANIER_MARQUE = new Position(2.5, 3.0);

        /// <summary>
        /// Remise en jeu de côté sur la touche y = 15, pour une équipe qui attaque vers la gauche :
        /// dans sa moitié offensive, ou avant la ligne médiane.
        /// </summary>
        public static readonly Position POSITION_REMISE_EN_JEU_COTE = new Position(8.5, 15.6);
        public static readonly Position POSITION_MENEUR_REMISE_EN_JEU_COTE = new Position(8.5, 12.5);
        public static readonly Position POSITION_REMISE_EN_JEU_COTE_AVANT_DEMI_TERRAIN = new Position(19.0, 15.6);
        public static readonly Position POSITION_MENEUR_REMISE_EN_JEU_COTE_AVANT_DEMI_TERRAIN = new Position(19.0, 12.5);

        /// <summary>
        /// Place sur le banc du remplaçant de rang donné (5 pour le premier), du milieu vers le
        /// panier de son équipe.
        /// </summary>
        public static Position GetPositionRemplacantFromRang(int rang)
        {
            return new Position(12.0 - (rang - 5) * 0.9, -2.5);
        }
    }
}
