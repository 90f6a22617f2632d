namespace LibMETIER.IHM
{
    /// <summary>
    /// Les actions auxquelles le joueur peut associer un raccourci clavier
    /// </summary>
    public enum ShortcutType
    {
    }
}
