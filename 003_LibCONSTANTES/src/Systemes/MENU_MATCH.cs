namespace LibCONSTANTES.Systemes
{
    /// <summary>
    /// Etats du match joué après une action, qui décident du menu à proposer : mêmes valeurs que
    /// les CONSTANTE_* de MatchJoue (0 le jeu continue, 2 arrêt de jeu, 5 match terminé, 6 remise
    /// en jeu).
    /// </summary>
    public static class MENU_MATCH
    {
        public const int BALLON_GARDE = 0;
        public const int APRES_UN_LANCER_FRANC = 2;
        public const int A_LA_FIN_DUN_MATCH = 5;
        public const int REMISE_EN_JEU_APRES_TIR_REUSSI = 6;
    }
}
