namespace LibMETIER.Classements
{
    /// <summary>
    /// La position et les points d'une équipe au classement après une journée ; au classement par
    /// conférences, aussi sa position dans sa division et si elle est encore en course pour le titre
    /// </summary>
    public class EtatHistoriqueClassement
    {
        public EtatHistoriqueClassement(int journee, byte position, short points, byte position_division = 0, bool en_championnat = true)
        {
            Journee = journee;
            Position = position;
            Points = points;
            PositionDivision = position_division;
            EnChampionnat = en_championnat;
        }

        public int Journee { get; }
        public byte Position { get; }
        public short Points { get; }
        public byte PositionDivision { get; }
        /// <summary>
        /// Faux quand l'équipe ne peut plus se qualifier pour la suite de la compétition
        /// </summary>
        public bool EnChampionnat { get; }
    }
}
