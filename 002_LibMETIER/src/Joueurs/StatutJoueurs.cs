namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Le statut d'un joueur (Joueur.Statut), comme EStatut
    /// </summary>
    public enum StatutJoueurs : byte
    {
        Pro = 0,
        Espoir = 1
    }
}
