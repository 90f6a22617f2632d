namespace LibMETIER.Contrats
{
    /// <summary>
    /// Deux joueurs d'une équipe qu'un échange pourrait ensemble envoyer ailleurs
    /// </summary>
    public class TupleRecruitmentTrade
    {
        public TupleRecruitmentTrade(int id_joueur1, int id_joueur2)
        {
            IdJoueur1 = id_joueur1;
            IdJoueur2 = id_joueur2;
        }

        public int IdJoueur1 { get; }

        public int IdJoueur2 { get; }
    }
}
