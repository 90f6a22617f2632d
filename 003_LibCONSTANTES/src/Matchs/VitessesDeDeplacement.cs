namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Allures des joueurs, en codes de vitesse de déplacement (Systemes_CONSTANTES.GetVitesseMs).
    /// </summary>
    public enum VitessesDeDeplacement : byte
    {
        Courrir = 3,
        Sprinter = 4
    }
}
