namespace LibCONSTANTES.Devises
{
    /// <summary>
    /// Une monnaie dans laquelle le joueur voit les sommes de la partie (la base les garde en euros)
    /// </summary>
    public class Devise
    {
        /// <summary>
        /// Une monnaie
        /// </summary>
        /// <param name="nom">Son nom</param>
        /// <param name="abreviation">Son symbole</param>
        /// <param name="valeur_pour_un_euro">Ce que vaut un euro dans cette monnaie</param>
        public Devise(string nom, string abreviation, double valeur_pour_un_euro)
        {
            NomDevise = nom;
            AbreviationDevise = abreviation;
            ValeurPourUnEuro = valeur_pour_un_euro;
        }

        public string NomDevise { get; }

        public string AbreviationDevise { get; }

        /// <summary>
        /// Ce que vaut un euro dans cette monnaie
        /// </summary>
        public double ValeurPourUnEuro { get; }
    }
}
