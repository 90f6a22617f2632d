using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Defense;

namespace LibMETIER.Matchs.Reqs
{
    /// <summary>
    /// Requete qui envoie un dialogue en plus dans les comm. La source peut être un des joueurs en particulier.
    /// La requete se construit dans l'UI dans l'update.
    /// La comm se lance dans le match dans le 2D_ReqFaitTonBoulotJoueurs_Humain.
    /// </summary>
    public class ReqCommentaire
    {
        public ReqCommentaire() { }

        /// <summary>
        /// identifie le joueur concerné.
        /// </summary>
        public JoueurMatchJoue JoueurConcerne { get; set; }
        /// <summary>
        /// Kept beside the player so the handler knows which team it belongs to without searching.
        /// </summary>
        public int RangEquipeDuJoueurConcerne { get; set; }
        public MatchJoue Parent { get; set; }
    }
}
