/*
 * Records one team's end-of-season budget figures and satisfaction values, and writes them as one
 * semicolon-separated line whose columns follow GetHeaders. The constructor copies the goal list
 * into its own list. ToString appends the fixed values in header order, then puts every goal into
 * the last column.
 */
using LibMETIER.Objectifs;
using LibTRANSVERSE.Helper;
using System.Collections.Generic;
using System.Text;

namespace LibMETIER.Logs
{
    public class LogBudgets
    {
        private int _anneeDebut;
        private int _idEquipe;
        private byte _typeRecrutementEquipe;
        private double _budgetInitial;
        private double _budgetFinSaison;
        private double _coefficientNouveauBudget;
        private double _nouveauBudget;
        private double _satisfactionDirigeants;
        private double _satisfactionSupporters;
        private List<Objectif> _objectifs;

        /// <summary>
        /// annee_debut arrives as a short and is widened into the int field. A null objectifs is
        /// accepted and gives an empty goal list.
        /// </summary>
        public LogBudgets(short annee_debut, int idEquipe, byte type_recrutement_equipe, double budgetInitial, double budgetFinSaison, double coefficientNouveauBudget, double nouveauBudget, double satisfactionDirigeants, double satisfactionSupporters, List<Objectif> objectifs)
        {
            _idEquipe = idEquipe;
            _anneeDebut = annee_debut;
            _typeRecrutementEquipe = type_recrutement_equipe;
            _budgetFinSaison = budgetFinSaison;
            _budgetInitial = budgetInitial;
            _nouveauBudget = nouveauBudget;
            _coefficientNouveauBudget = coefficientNouveauBudget;
            _satisfactionDirigeants = satisfactionDirigeants;
            _satisfactionSupporters = satisfactionSupporters;
            // The list is copied, so adding or removing goals in the caller's list afterwards does
            // not change this log. The Objectif objects themselves are shared, not copied.
            _objectifs = new List<Objectif>();
            if (objectifs != null)
                for (int i = 0; i < objectifs.Count; i++)
                {
                    _objectifs.Add(objectifs[i]);
                }
        }

        /// <summary>
        /// The column order here must match the append order in ToString. YEAR comes after the two
        /// satisfaction values, not first.
        /// </summary>
        public static string GetHeaders()
        {
            return "ID TEAM;RECRUITMENT TYPE;INITIAL BUDGET;END SEASON BUDGET;COEFFICIENT TO CALCULATE;NEW BUDGET;SATISFACTION DIRECTORS;SATISFACTION FANS;YEAR;GOALS";
        }

        public override string ToString()
        {
            StringBuilder txt = new StringBuilder();
            txt.Append(_idEquipe);
            txt.Append(";");
            txt.Append(_typeRecrutementEquipe);
            txt.Append(";");
            // StringBuilder.Append(double) formats with the current culture, so the decimal
            // separator of the budget and satisfaction columns depends on it, for example 1.5 or
            // 1,5.
            txt.Append(_budgetInitial);
            txt.Append(";");
            txt.Append(_budgetFinSaison);
            txt.Append(";");
            txt.Append(_coefficientNouveauBudget);
            txt.Append(";");
            txt.Append(_nouveauBudget);
            txt.Append(";");
            txt.Append(_satisfactionDirigeants);
            txt.Append(";");
            txt.Append(_satisfactionSupporters);
            txt.Append(";");
            txt.Append(_anneeDebut);
            txt.Append(";");
            if (_objectifs != null)
            {
                // All goals share the last column, each followed by "////". Two goals give
                // "A////B////". With no goals, the line ends with the ";" after the year.
                for (int i = 0; i < _objectifs.Count; i++)
                {
                    txt.Append(_objectifs[i].ToString());
                    txt.Append("////");
                }
            }

            return txt.ToString();
        }
    }
}
