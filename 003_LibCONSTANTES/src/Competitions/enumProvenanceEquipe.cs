namespace LibCONSTANTES.Competitions
{
    /// <summary>
    /// D'où vient une équipe placée dans le tableau d'une phase
    /// (STA_competition_phase_brackets.type_provenance_equipe)
    /// </summary>
    public enum enumProvenanceEquipe : byte
    {
        /// <summary>
        /// Une équipe désignée : id_competition_equipe_qualifiee est l'équipe elle-même
        /// </summary>
        Realisee = 1
    }
}
