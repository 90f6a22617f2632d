/*
 * Records one logged match action: the player, the team, an action-type code, the match time and
 * both scores as they stood after the action. Values are set once in the constructor and are
 * read-only through properties, so a logged entry cannot be changed afterwards.
 */
#region Using Directives


#endregion

namespace LibMETIER.Matchs.Joue.Scores
{
    public class LogAction
    {
        #region Variables

        private int     _idJoueur;
        private int     _idEquipe;
        private byte    _typeAction;
        private int     _tempsEcoule;
        private int     _scoreHomeAfter;
        private int     _scoreAwayAfter;

        #endregion

        #region Constructors

        public LogAction(int id_joueur, int id_equipe, byte type_action, int temps_ecoule, int score_home_after, int score_away_after)
        {
            _idJoueur        = id_joueur;
            _idEquipe        = id_equipe;
            _typeAction      = type_action;
            _tempsEcoule     = temps_ecoule;
            _scoreHomeAfter  = score_home_after;
            _scoreAwayAfter  = score_away_after;
        }

        #endregion

        #region Property

        public int IdJoueur
        {
            get { return _idJoueur; }
        }

        public int IdEquipe
        {
            get { return _idEquipe; }
        }

        public byte TypeAction
        {
            get { return _typeAction; }
        }

        public int TempsEcoule
        {
            get { return _tempsEcoule; }
        }

        /// <summary>
        /// Returns the home score recorded after the action, not before it.
        /// </summary>
        public int ScoreHome
        {
            get { return _scoreHomeAfter; }
        }

        public int ScoreAway
        {
            get { return _scoreAwayAfter; }
        }

        #endregion

    }
}
