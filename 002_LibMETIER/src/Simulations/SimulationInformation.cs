namespace LibMETIER.Simulations
{
    /// <summary>
    /// Une information montrée pendant la simulation des journées (match terminé, email, blessure ...)
    /// </summary>
    public class SimulationInformation
    {
    }
}
