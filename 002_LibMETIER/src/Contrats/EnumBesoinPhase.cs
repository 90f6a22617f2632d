namespace LibMETIER.Contrats
{
    /// <summary>
    /// Où en est un besoin d'équipe (BesoinJoueurEquipe.Phase, comme Enumerations.PhaseBesoinEquipe)
    /// </summary>
    public static class EnumBesoinPhase
    {
        /// <summary>Le besoin cherche à nouveau des joueurs</summary>
        public const byte RECHERCHE_JOUEURS = (byte)Enumerations.PhaseBesoinEquipe.RECHERCHE;
    }
}
