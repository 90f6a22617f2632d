namespace LibMETIER.Calendrier
{
    /// <summary>
    /// Les mois de l'année, à leur numéro (DateTime.Month)
    /// </summary>
    public enum Mois : byte
    {
        Juillet = 7
    }
}
