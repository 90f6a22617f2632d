namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Le sexe d'un joueur
    /// </summary>
    public enum ESexe : byte
    {
        Homme = 0,
        Femme = 1
    }
}
