namespace LibMETIER.Competitions.Clubs.Draft
{
    /// <summary>
    /// Un joueur inscrit à la draft d'une année, par la règle d'inscription qui l'y a amené
    /// (une ligne de DYN_draft_inscrit)
    /// </summary>
    public class DraftJoueurInscrit
    {
        public DraftJoueurInscrit(int annee, int id_joueur, int id_competition, int id_regle)
        {
            Annee = annee;
            IdJoueur = id_joueur;
            IdCompetition = id_competition;
            IdRegle = id_regle;
        }

        public int Annee { get; }
        public int IdJoueur { get; }
        public int IdCompetition { get; }
        /// <summary>
        /// La règle d'inscription (DraftInscriptions) qui a amené le joueur
        /// </summary>
        public int IdRegle { get; }
    }
}
