namespace LibMETIER.Enumerations
{
    /// <summary>
    /// Le type d'équipe d'une compétition ou d'un contrat : un club ou une sélection nationale ; ou, pour le type
    /// de compétition d'un match (où 2 est un amical et 50 une coupe), le mode de jeu où le joueur mène la carrière
    /// d'un seul joueur (MakeYourLegend)
    /// </summary>
    public enum eTypeCompetition : byte
    {
        Club = 0,
        International = 1,
        MakeYourLegend = 100
    }
}
