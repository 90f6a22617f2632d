namespace LibCONSTANTES.Calendriers
{
    /// <summary>
    /// Le nombre de jours entre deux dates de matchs (PhaseCompetition.RechercherLaProchaineDate) :
    /// d'un jour au suivant, ou tous les deux jours pendant un tournoi
    /// </summary>
    public static class TypesPeriodeRencDateMatch
    {
        public const int Default = 1;
        public const int PeriodeCompetition = 2;
    }
}
