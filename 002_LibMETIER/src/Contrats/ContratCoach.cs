namespace LibMETIER.Contrats
{
    /// <summary>
    /// Le contrat d'un coach, avec un club (ContratCoachClub) ou une sélection (ContratCoachInternational)
    /// </summary>
    public abstract class ContratCoach
    {
    }
}
