namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Le contrat que le joueur a en cours
    /// </summary>
    public class JoueurContrat
    {
    }
}
