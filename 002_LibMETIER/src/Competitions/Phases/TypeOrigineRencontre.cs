namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// Comment une rencontre a été organisée (le groupe d'un match de phase classée, CalendrierMatch.Groupe)
    /// </summary>
    public enum TypeOrigineRencontre : byte
    {
        /// <summary>Une rencontre du calendrier d'une poule ou d'une table unique</summary>
        RencontreOrganisationPoule = 0
    }
}
