namespace LibCONSTANTES.Evenements
{
    /// <summary>
    /// Le type d'un événement de la saison
    /// </summary>
    public enum enumType : byte
    {
        /// <summary>
        /// La création des calendriers ; 1, le premier jour de la saison quand une date le prend
        /// </summary>
        TypePhaseCalendrier = 1
    }
}
