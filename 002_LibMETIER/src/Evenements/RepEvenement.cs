namespace LibMETIER.Evenements
{
    /// <summary>
    /// La réponse de la fonction d'un événement
    /// </summary>
    public class RepEvenement
    {
    }
}
