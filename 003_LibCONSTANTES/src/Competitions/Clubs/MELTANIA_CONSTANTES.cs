using System.Collections.Generic;

namespace LibCONSTANTES.Competitions.Clubs
{
    /// <summary>
    /// Constantes de la ligue fermée MELTANIA (compétition 44).
    /// </summary>
    public class MELTANIA_CONSTANTES
    {
        /// <summary>
        /// Identifiants des équipes de la ligue, renseignés au chargement d'une partie.
        /// </summary>
        public static List<int> IDT_EQUIPES = new List<int>();

        /// <summary>
        /// Le plafond salarial : la masse salariale annuelle qu'une équipe ne dépasse que par une
        /// exception (TypeException)
        /// </summary>
        public const int SALARY_CAP = 90000000;

        /// <summary>
        /// Le seuil de la taxe de luxe : au-delà, l'équipe paie une taxe sur ce qui dépasse
        /// </summary>
        public const int LUXURY_TAX = 110000000;

        /// <summary>La masse salariale annuelle minimum d'une équipe : 90 % du plafond</summary>
        public const int MINIMUM_TEAM_SALARY = 81000000;

        /// <summary>Le budget d'une équipe qui reste sous le plafond salarial</summary>
        public const int BUDGET_TEAM_SOUS_SALARY = SALARY_CAP;

        /// <summary>Le budget d'une équipe qui reste sous la taxe de luxe</summary>
        public const int BUDGET_TEAM_SOUS_TAX = LUXURY_TAX;
    }
}
