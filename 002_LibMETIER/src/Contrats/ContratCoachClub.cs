namespace LibMETIER.Contrats
{
    /// <summary>
    /// Le contrat d'un coach avec un club
    /// </summary>
    public class ContratCoachClub : ContratCoach
    {
    }
}
