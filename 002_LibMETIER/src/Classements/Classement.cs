namespace LibMETIER.Classements
{
    /// <summary>
    /// La ligne d'une équipe dans le classement d'une phase
    /// </summary>
    public class Classement
    {
    }
}
