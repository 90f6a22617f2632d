namespace LibTRANSVERSE.Const
{
    /// <summary>
    /// Le genre d'humain dont parle une donnée, comme LangueDeLHumain.TypeHumain (0 un joueur, 1 un coach)
    /// </summary>
    public enum TypeHumain
    {
        joueur = 0,
        coach_club = 1
    }
}
