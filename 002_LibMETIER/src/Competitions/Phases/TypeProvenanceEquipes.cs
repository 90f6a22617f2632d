namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// D'où viennent les équipes d'une phase (provenance_equipes)
    /// </summary>
    public enum TypeProvenanceEquipes : byte
    {
        /// <summary>Les équipes du championnat</summary>
        Championnat = 0,
        /// <summary>Les équipes qualifiées par une autre compétition</summary>
        AutreCompetition = 1,
        /// <summary>Les équipes invitées</summary>
        Invitation = 2
    }
}
