/*
 * Abstract base for a team in a match. It pairs the Equipe with a StatistiquesEquipe, into which
 * player statistics are added through AddStat. The three Calculer methods are empty hooks here,
 * left for subclasses to override.
 */
namespace LibMETIER.Matchs
{
    using global::LibMETIER.Equipes;
    using global::LibMETIER.Statistiques;
    using global::LibTRANSVERSE.Helper;
    using System;

    public abstract class EquipeMatch
    {
        public StatistiquesEquipe Stats;
        private Equipe _objetEquipe;
        private int _nb_joueurs;

        public Equipe ObjetEquipe
        {
            get
            {
                return this._objetEquipe;
            }
            set
            {
                this._objetEquipe = value;
            }
        }

        public int NbJoueur
        {
            get
            {
                return this._nb_joueurs;
            }
            set
            {
                this._nb_joueurs = value;
            }
        }

        /// <summary>
        /// Stats is created here. NbJoueur is not set by the constructor and stays 0 until it is
        /// assigned.
        /// </summary>
        public EquipeMatch(Equipe _equipe)
        {
            try
            {
                this.Stats = new StatistiquesEquipe();
                this._objetEquipe = _equipe;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public void AddStat(StatistiquesJoueur n)
        {
            this.Stats.AddStats(n, false);
        }

        public virtual void CalculerMoyenne()
        {
        }

        public virtual void CalculerStat()
        {
        }

        public virtual void CalculerEvaluation(bool victoire)
        {
        }
    }
}
