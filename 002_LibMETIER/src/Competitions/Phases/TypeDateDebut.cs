namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// Comment se lit la date de début d'une phase (type_date_debut)
    /// </summary>
    public enum TypeDateDebut : byte
    {
        /// <summary>date_debut est une date (en secondes) dont comptent le jour et le mois</summary>
        Saison = 0,
        /// <summary>date_debut est un nombre de jours à partir d'aujourd'hui</summary>
        Elapsed = 1
    }
}
