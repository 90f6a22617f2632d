/*
 * Team side of a simulated match. It holds the lineup as CompositionEquipe entries, each of which
 * AjouterJoueur rewires to carry a new JoueurMatchSimule, plus a CoachMatch built from the given
 * coach or from fixed default values. CalculerMoyenne, CalculerEvaluation and CalculerStat each
 * walk the first NbJoueur entries of Joueurs, so NbJoueur from the base class must not exceed the
 * number of players added. CalculerStat rebuilds the team totals from the players' Stats, and
 * CalculerEvaluation sums the recomputed player evaluations into the team's.
 */
using LibMETIER.Calendrier;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Matchs.Joue;
using LibMETIER.Statistiques;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace LibMETIER.Matchs.Simule
{
    public class EquipeMatchSimule : EquipeMatch
    {
        //------ > tous mes joueurs
        List<CompositionEquipe> _joueurs;

         //------- > le coach
        CoachMatch _objetCoach;

        /// <summary>
        /// CalculerMoyenne sets Moyennej to the mean of the players' Moyenne and EcartMoyen to
        /// their mean absolute deviation from it.
        /// </summary>
        public double Moyennej, Moyenne5, EcartMoyen;

        public int NbFaute = 0;

        public int NbLf = 0;

        public int NbBP = 0;

        public int NbContre = 0;

        public int NbInt = 0;

        public int NbReb = 0;

        public int nb_etranger;

        public int nb_usa;

        public List<CompositionEquipe> Joueurs
        {
            get { return _joueurs; }
            set { _joueurs = value; }
        }

        public CoachMatch Coach
        {
            get { return _objetCoach; }
            set { _objetCoach = value; }
        }

        //permet de mettre fin au match de son arret...
        public bool continuer = true;

        /// <summary>
        /// The given coach is used only when the team's CoachId is positive and _coach is not null;
        /// otherwise the default below is built.
        /// </summary>
        public EquipeMatchSimule(Equipe _equipe, LibMETIER.Coachs.Coach _coach, CalendrierMatch _cm)
            : base(_equipe)
        {

            try
            {
                _joueurs = new List<CompositionEquipe>();

                //si l'id du coach de l'equipe est differente de 0, on l'instancie
                if (_equipe.CoachId > 0)
                {
                    LibMETIER.Coachs.Coach _objet = _coach;
                    if (_objet != null)
                    {
                        Coach = new CoachMatch(_objet);
                    }
                }

                //si l'on arrive là c'est qu'aucun coach n'a été trouvé alors on crée un coach fictif avec des valeurs moyennes
                if (_objetCoach == null)
                {
                    // Default coach built from fixed values whenever no real coach was attached.
                    _objetCoach = new CoachMatch(0, "Entraineur Adjoint", "", 1, 1, 1980, 1, 2, 5, 7, 3, 5, 5, 5);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public override void CalculerMoyenne()
        {
            try
            {
                double _totalxp = 0.0;
                int i = 0;

                // Example: with Moyenne values 60, 70 and 80 and NbJoueur 3, Moyennej is 70, the
                // deviations are 10, 0 and 10, and EcartMoyen is about 6.67. With NbJoueur 0, the
                // double divisions give NaN instead of throwing.
                for (; i < NbJoueur; i++)
                    _totalxp += this.Joueurs[i].JoueurObjetMatch.ObjetJoueur.Moyenne;

                double _moyennejr = (_totalxp / NbJoueur);
                Moyennej = _moyennejr;
                i = 0;
                _totalxp = 0;
                for (; i < NbJoueur; i++)
                {
                    double _diff = Math.Abs(this.Joueurs[i].JoueurObjetMatch.ObjetJoueur.Moyenne - Moyennej);
                    _totalxp += _diff;
                }
                EcartMoyen = _totalxp / NbJoueur;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerMoyenne"));
            }
        }

        public override void CalculerEvaluation(bool victoire)
        {
            // Reset first so repeated calls do not pile up the team total.
            Stats.Evaluation = 0;
            for (int i = 0; i < NbJoueur; i++)
            {
                _joueurs[i].JoueurObjetMatch.CalculerEvaluation();
                Stats.Evaluation += this.Joueurs[i].JoueurObjetMatch.Stats.Evaluation;
                if (victoire)
                {
                    // Each player's value is recomputed just above before this multiply, so
                    // repeated calls do not compound it; 26 becomes 45.5.
                    _joueurs[i].JoueurObjetMatch.Stats.valeurHommeDuMatch *= 1.75;
                }
            }

        }
        public override void CalculerStat()
        {
            try
            {
                // A fresh object means earlier totals are not counted twice; players whose Stats
                // is null are skipped.
                Stats = new StatistiquesEquipe();
                for (int i = 0; i < NbJoueur; i++)
                {
                    if (_joueurs[i].JoueurObjetMatch.Stats != null)
                    {
                        AddStat(_joueurs[i].JoueurObjetMatch.Stats);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerStat"));
            }
        }

        public void AjouterJoueur(CompositionEquipe compoEquipe, CalendrierMatch game)
        {
            try
            {
                byte IsTitulaire = 1;
                // Poste 6 marks a bench player; any other poste counts as a starter.
                if (compoEquipe.Poste == 6)
                {
                    IsTitulaire = 0;
                }

                // The new player takes its role from compoEquipe.Role through the constructor that
                // accepts a composition.
                JoueurMatchSimule joueurSimule = new JoueurMatchSimule(compoEquipe.JoueurObjetMatch.ObjetJoueur, IsTitulaire, compoEquipe, game);
                // Seeds playing time from the composition instead of starting at 0.
                joueurSimule.Stats.TempsDeJeu = compoEquipe.TempsJeu;
                // The same composition object is updated and then stored, so any holder of it now
                // sees the simulated player.
                compoEquipe.JoueurObjetMatch = joueurSimule;
                _joueurs.Add(compoEquipe);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterJoueur"));
            }
        }

        public JoueurMatchSimule GetJoueur(int index)
        {
            // Entries added by AjouterJoueur always hold a JoueurMatchSimule; a list assigned
            // through Joueurs may not, and the cast then throws InvalidCastException.
            return (JoueurMatchSimule)_joueurs[index].JoueurObjetMatch;
        }
    }
}
