namespace LibSVC.Contrats
{
    /// <summary>
    /// Les objectifs d'un club pour son coach qu'un joueur de la ligue MELTANIA regarde avant de signer (Objectif.Objectif_coach)
    /// </summary>
    public enum ObjectifClubCoach_SVC : byte
    {
        /// <summary>Se qualifier pour la phase suivante</summary>
        Qualif_Playoff = 5,
        /// <summary>Finir dans les quatre premiers</summary>
        Qualif_Playoff_Haut = 6,
        /// <summary>Gagner la compétition</summary>
        Titre = 7
    }
}
