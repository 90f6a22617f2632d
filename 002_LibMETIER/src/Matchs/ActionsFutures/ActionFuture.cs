/*
 * Base for deferred match actions. It holds the MatchJoue the action works on, which can be
 * replaced later through Parent. Subclasses override MettreEnPlaceLAction to queue player
 * objectives on that match; the base version does nothing, and GetCommentaire returns an empty
 * Commentaire.
 */
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes;

namespace LibMETIER.Matchs.ActionsFutures
{
    public abstract class ActionFuture
    {
        #region Propriétés
        private MatchJoue _parent;
        public MatchJoue Parent
        {
            get
            {
                return _parent;
            }

            set
            {
                _parent = value;
            }
        }
        #endregion

        #region Constructeur
        public ActionFuture(MatchJoue parent)
        {
            _parent = parent;
        }
        #endregion

        #region Méthodes
        public virtual void MettreEnPlaceLAction()
        {

        }

        protected virtual Commentaire GetCommentaire()
        {
            return new Commentaire();
        }
        #endregion
    }
}
