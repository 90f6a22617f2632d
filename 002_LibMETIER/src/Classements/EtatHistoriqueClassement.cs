namespace LibMETIER.Classements
{
    /// <summary>
    /// La position et les points d'une équipe au classement après une journée
    /// </summary>
    public class EtatHistoriqueClassement
    {
        public EtatHistoriqueClassement(int journee, byte position, short points)
        {
            Journee = journee;
            Position = position;
            Points = points;
        }

        public int Journee { get; }
        public byte Position { get; }
        public short Points { get; }
    }
}
