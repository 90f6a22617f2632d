namespace LibMETIER.Utilitaires
{
    /// <summary>
    /// Une compétition et la liste des éléments qui s'y rapportent
    /// </summary>
    public class CompetitionEtListe<TCompetition, TListe>
    {
        public CompetitionEtListe(TCompetition id_competition, TListe liste)
        {
            IdCompetition = id_competition;
            Liste = liste;
        }

        public TCompetition IdCompetition { get; private set; }

        public TListe Liste { get; private set; }
    }
}
