using System;

namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// Constantes des contrats : les fenêtres de recrutement de l'été et de l'hiver, les façons de
    /// dater une période de recrutement, les types de contrat
    /// </summary>
    public class Contrats_CONSTANTES
    {
        /// <summary>Le type de contrat d'un pigiste médical (Contrat.PIGISTE_MEDICAL)</summary>
        public const byte CONTRAT_PIGISTE_MEDICAL = 2;

        /// <summary>Tous les types de contrat à la fois, ou pas de limite</summary>
        public const byte TOUT_TYPE_CONTRAT = 255;

        /// <summary>
        /// Un échange MELTANIA passe quand une équipe au-dessus du salary cap ne reçoit pas plus de
        /// 125 % des salaires qu'elle donne
        /// </summary>
        public const int TRADE_POURCENTAGE_SALAIRES_RECUS = 125;
        /// <summary>plus 100 000</summary>
        public const int TRADE_MARGE_SALAIRES_RECUS = 100000;
        /// <summary>
        /// Ce que vaut un choix de draft du premier tour dans un échange, en points de moyenne (la
        /// moitié au deuxième tour ...)
        /// </summary>
        public const double TRADE_VALEUR_CHOIX_DRAFT = 0.3;

        /// <summary>Une date de période écrite "jour;mois"</summary>
        public const byte PERIODE_DATE_FIXE = 0;
        /// <summary>Une date de période écrite "tour;mois;jours" : ce nombre de jours après le dernier match du tour</summary>
        public const byte PERIODE_DATE_RESULTAT_MATCH_TOUR = 1;
        /// <summary>Une date de période écrite "tour;mois;jours" : ce nombre de jours avant le dernier match du tour</summary>
        public const byte PERIODE_DATE_PLUS_TOT_MOINS_QUELQUES_JOURS = 2;

        /// <summary>Le recrutement de l'été ouvre le 1er juillet (seuls le jour et le mois comptent)</summary>
        public static readonly DateTime DateDebutRecrutementEstival = new DateTime(2000, 7, 1);
        /// <summary>et ferme le 1er octobre</summary>
        public static readonly DateTime DateFinRecrutementEstival = new DateTime(2000, 10, 1);
        /// <summary>Le recrutement de l'hiver ouvre le 1er janvier</summary>
        public static readonly DateTime DateDebutRecrutementHivernal = new DateTime(2000, 1, 1);
        /// <summary>et ferme le 1er mars</summary>
        public static readonly DateTime DateFinRecrutementHivernal = new DateTime(2000, 3, 1);

        /// <summary>
        /// Les budgets initiaux à partir desquels un club peut recruter comme une compétition de
        /// réputation 10, 20 ... 110
        /// </summary>
        private static readonly int[] BUDGETS_PAR_REPUTATION = { 100000, 250000, 500000, 1000000, 2000000, 4000000, 8000000, 15000000, 30000000, 60000000, 120000000 };

        /// <summary>
        /// La réputation (de 0 à 110, par dizaines) des compétitions où un club de ce budget initial
        /// peut recruter : 0 sous 100 000, 40 de 2 à 4 millions, 110 à partir de 120 millions
        /// </summary>
        public static int RechercherReputationRecrutementFromBudget(int budget)
        {
            int reputation = 0;
            for (int i = 0; i < BUDGETS_PAR_REPUTATION.Length && budget >= BUDGETS_PAR_REPUTATION[i]; i++)
                reputation += 10;
            return reputation;
        }
    }
}
