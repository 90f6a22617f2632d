namespace LibMETIER.Contrats
{
    /// <summary>
    /// Le contrat d'un coach avec une sélection nationale
    /// </summary>
    public class ContratCoachInternational : ContratCoach
    {
    }
}
