namespace LibMETIER.IHM
{
    /// <summary>
    /// Les actions de l'interface auxquelles le joueur associe ses propres touches (Parameters.CustomShorcuts)
    /// </summary>
    public enum ShortcutType
    {
    }
}
