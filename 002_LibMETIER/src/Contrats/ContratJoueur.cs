namespace LibMETIER.Contrats
{
    /// <summary>
    /// Le contrat d'un joueur avec une équipe
    /// </summary>
    public class ContratJoueur
    {
    }
}
