/*
 * Base for actions that have just ended in a match: each one holds its owning MatchJoue, a
 * finished flag and a list of pending statistics. Subclasses override FaireFinAction to return the
 * next ActionFuture, and the base returns null. They also override GetCommentaire to build a
 * commentary line. Stats are queued with AjouterStatPending and pushed into the match and its
 * score by AjouterLesStatistiques.
 */
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue;
using LibMETIER.Statistiques;
using System.Collections.Generic;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public abstract class ActionTerminee
    {
        private bool _isTerminee;
        public bool IsTerminee { get { return _isTerminee; } set { _isTerminee = value; } }
        private MatchJoue _parent;
        public MatchJoue Parent { get { return _parent; } set { _parent = value; } }
        private List<StatistiquesPendings> _statsPendings;
        public List<StatistiquesPendings> StatsPendings { get { return _statsPendings; } set { _statsPendings = value; } }

        public ActionTerminee(bool _isFini, MatchJoue parent)
        {
            _isTerminee = _isFini;
            _parent = parent;
            StatsPendings = new List<StatistiquesPendings>();
        }

        public virtual ActionFuture FaireFinAction()
        {
            return null;
        }

        protected virtual Commentaire GetCommentaire()
        {
            return new Commentaire();
        }

        public virtual void AjouterLesStatistiques()
        {
            // Each queued entry goes to the match by player id and to the score by team rank. The
            // list is not cleared here, so a second call adds the same stats again.
            for (int i = 0; i < StatsPendings.Count; i++)
            {
                Parent.AjouterStatistiques(StatsPendings[i].Stats, StatsPendings[i].RangEquipe, StatsPendings[i].IdJoueur, true);
                Parent.Score.AjouterStatistiques(StatsPendings[i].RangEquipe, StatsPendings[i].Stats);
            }
        }

        public void AjouterStatPending(StatistiquesPendings _sp)
        {
            _statsPendings.Add(_sp);
        }
    }
}
