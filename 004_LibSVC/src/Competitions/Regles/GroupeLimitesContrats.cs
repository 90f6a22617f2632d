namespace LibSVC.Competitions.Regles
{
    /// <summary>
    /// Une limite de nombre de joueurs et les types de contrats qui la partagent
    /// </summary>
    public class GroupeLimitesContrats<TNombre, TListe>
    {
        public GroupeLimitesContrats(TNombre nb_joueurs, TListe liste)
        {
            NbJoueurs = nb_joueurs;
            Liste = liste;
        }

        public TNombre NbJoueurs { get; }
        public TListe Liste { get; }
    }
}
