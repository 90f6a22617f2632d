using System;
using System.Data.SQLite;
using LibMETIER.Competitions;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : l'équipe a été éliminée d'une compétition
    /// </summary>
    public class FacteurMoralElimination : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// L'équipe est éliminée de la compétition à cette phase : plus la phase est tardive, plus
        /// c'est dur (15 à la dernière, 10 à l'avant-dernière, 5 avant)
        /// </summary>
        public FacteurMoralElimination(int id_joueur, DateTime date_debut, byte iteration, Competition competition, byte phase_associee)
            : base(id_joueur, 11, 5, date_debut, date_debut.AddDays(15), iteration, competition.Id, 0, 0, 0, phase_associee, "")
        {
            if (phase_associee == competition.Regles.ListePhases.Count - 1)
                _valeur = 15;
            else if (phase_associee == competition.Regles.ListePhases.Count - 2 && competition.Regles.ListePhases.Count > 2)
                _valeur = 10;
        }

        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralElimination(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ELIMINATION";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ELIMINATION_TITRE";
            }
        }

        #endregion
    }
}
