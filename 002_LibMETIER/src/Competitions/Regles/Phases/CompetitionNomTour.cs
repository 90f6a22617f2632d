namespace LibMETIER.Competitions.Regles.Phases
{
    /// <summary>
    /// Le nom d'un tour d'une phase (la clé de localisation de "Quart de finale" ...)
    /// </summary>
    public class CompetitionNomTour
    {
        private byte _tour;
        private string _cleLocalisation;

        public CompetitionNomTour(byte tour, string cle_localisation)
        {
            _tour = tour;
            _cleLocalisation = cle_localisation;
        }

        public byte Tour
        {
            get { return _tour; }
        }

        public string CleLocalisation
        {
            get { return _cleLocalisation; }
        }
    }
}
