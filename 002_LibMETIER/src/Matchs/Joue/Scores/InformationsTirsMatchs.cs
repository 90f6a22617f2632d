namespace LibMETIER.Matchs.Joue.Scores
{
    /// <summary>
    /// Nombre de tirs attendu par équipe sur un match de cette compétition et de cette durée : le
    /// moteur allonge les possessions d'une équipe qui tire plus que le maximum, et les raccourcit
    /// sous le minimum. A zéro, aucune borne ne s'applique.
    /// </summary>
    public class InformationsTirsMatchs
    {
        public double TirsMinimum { get; set; }

        public double TirsMaximum { get; set; }
    }
}
