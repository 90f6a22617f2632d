namespace LibMETIER.Competitions.Regles
{
    /// <summary>
    /// Une période de recrutement de la compétition telle que les règles la décrivent, avant d'être
    /// datée pour une saison (PeriodeRecrutement)
    /// </summary>
    public class PeriodeRecrutementTheorique
    {
    }
}
