namespace LibMETIER.Scouting
{
    /// <summary>
    /// Le rapport d'un scout sur un joueur
    /// </summary>
    public class RapportScouting
    {
    }
}
