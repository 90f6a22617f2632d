namespace LibSVC.Competitions.Phases.PhasesClassements
{
    /// <summary>
    /// Un classement et les points que l'équipe marque et encaisse par match
    /// </summary>
    public class ClassementPoints<TClassement, TAttaque, TDefense>
    {
        public ClassementPoints(TClassement classement, TAttaque attaque, TDefense defense)
        {
            Classement = classement;
            Attaque = attaque;
            Defense = defense;
        }

        public TClassement Classement { get; }
        public TAttaque Attaque { get; }
        public TDefense Defense { get; }
    }
}
