namespace LibMETIER
{
    /// <summary>
    /// Le sexe de la personne dont on montre l'image, comme ESexe
    /// </summary>
    public enum Proprietaire : byte
    {
        Joueur = 0,
        Joueuse = 1
    }
}
