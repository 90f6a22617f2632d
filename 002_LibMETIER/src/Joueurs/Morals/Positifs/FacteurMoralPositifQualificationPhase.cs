using System;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Competitions;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs.Morals.Positifs
{
    /// <summary>
    /// FacteurMoralPositifQualificationPhase
    /// </summary>
    public class FacteurMoralPositifQualificationPhase : FacteurMoralPositif
    {
        #region Méthodes

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="competition"></param>
        /// <param name="phase_associee"></param>
        public FacteurMoralPositifQualificationPhase(int id_joueur, DateTime date_debut, byte iteration, Competition competition, byte phase_associee)
            : base(id_joueur, 110, 0, date_debut, date_debut.AddDays(15), iteration, competition.Id, 0, 0, 0, phase_associee, "")
        {
            // The lasting time is fixed at 15 days, and only the value depends on the phase.
            CalculerValeurEnFonctionDeLaPhase(competition, phase_associee);
        }

        /// <summary>
        /// Contructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralPositifQualificationPhase(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// Calculer valeur en fonction de la phase
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="phase_associee"></param>
        private void CalculerValeurEnFonctionDeLaPhase(Competition competition, byte phase_associee)
        {
            // DERNIERE PHASE
            if (phase_associee == competition.Regles.ListePhases.Count - 1)
                _valeur = 15;

            // AVANT DERNIERE PHASE
            else if (phase_associee == competition.Regles.ListePhases.Count - 2 && competition.Regles.ListePhases.Count > 2)
                _valeur = 10;

            // AUTRES PHASES
            else _valeur = 5;
        }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_QUALIFICATION_PHASE";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_QUALIFICATION_PHASE_TITRE";
            }
        }

        #endregion
    }
}
