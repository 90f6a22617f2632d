using System.Collections.Generic;

namespace LibMETIER.Tactiques
{
    /// <summary>
    /// Les tactiques d'une équipe : sa tactique collective et celle de chacun de ses joueurs
    /// </summary>
    public class TactiqueEquipe
    {
        /// <summary>
        /// Les tactiques d'une équipe, sans tactique individuelle
        /// </summary>
        public TactiqueEquipe(int id_equipe)
        {
            IdEquipe = id_equipe;
            IndividualTactics = new List<TactiqueJoueur>();
        }

        public int IdEquipe { get; set; }

        /// <summary>
        /// Les tactiques individuelles des joueurs
        /// </summary>
        public List<TactiqueJoueur> IndividualTactics { get; set; }
    }
}
