namespace LibSVC.Competitions.Nationales
{
    /// <summary>
    /// Un objet (un pays ...) et l'équipe nationale qui lui est associée
    /// </summary>
    public class EquipeAssociee<TEquipe, TObjet>
    {
        public EquipeAssociee(TEquipe equipe_nationale, TObjet objet)
        {
            EquipeNationaleAssociee = equipe_nationale;
            Objet = objet;
        }

        public TEquipe EquipeNationaleAssociee { get; }
        public TObjet Objet { get; }
    }
}
