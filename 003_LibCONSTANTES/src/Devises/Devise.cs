using System;

namespace LibCONSTANTES.Devises
{
    /// <summary>
    /// Une monnaie d'affichage des sommes : les sommes sont stockées en euros et affichées au cours de la devise
    /// </summary>
    [Serializable]
    public class Devise
    {
        /// <summary>
        /// Une devise
        /// </summary>
        /// <param name="nom">Le nom de la devise</param>
        /// <param name="abreviation">Son symbole</param>
        /// <param name="valeur_pour_un_euro">Ce que vaut un euro dans cette devise</param>
        public Devise(string nom, string abreviation, double valeur_pour_un_euro)
        {
            NomDevise = nom;
            AbreviationDevise = abreviation;
            ValeurPourUnEuro = valeur_pour_un_euro;
        }

        public string NomDevise { get; private set; }

        public string AbreviationDevise { get; private set; }

        /// <summary>
        /// Ce que vaut un euro dans cette devise
        /// </summary>
        public double ValeurPourUnEuro { get; private set; }
    }
}
