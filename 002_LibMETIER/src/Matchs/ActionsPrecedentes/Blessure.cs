/*
 * Resolves an injury. The clock is stopped and a severity of 0, 1 or 2 is drawn at random and
 * applied to the player's fatigue and injury flag. A commentary line is then recorded, positions
 * and the venue state are reset, and a side inbound is returned as the next action. GetCommentaire
 * reads the severity that FaireFinAction stored in _GraviteBlessure, so it can only run after the
 * draw. An exception before GererPositions is logged and the method returns null.
 */
using LibLOCA;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public class Blessure : ActionTerminee
    {
        #region Attributs Privés
        /// <summary>
        /// Severity 0, 1 or 2. FaireFinAction writes it and GetCommentaire reads it to choose the
        /// range of commentary keys.
        /// </summary>
        private byte _GraviteBlessure;
        #endregion

        #region Getters / Setters
        public int JoueurQuiSeBlesse { get; set; }
        public int RangEquipeDuJoueurQuiSeBlesse { get; set; }
        #endregion

        public Blessure(bool isTermine, MatchJoue _parent) : base(isTermine, _parent)
        {
        }
        public override ActionFuture FaireFinAction()
        {
            ActionFuture _action = null;
            try
            {
                new StopperLeDefilementDuTemps().AppliquerLEvenement(Parent);
                // JoueurQuiSeBlesse is 1-based, hence the - 1 when indexing the team's player
                // list.
                JoueurMatchJoue _joueur = Parent.Equipes[RangEquipeDuJoueurQuiSeBlesse].Joueurs[JoueurQuiSeBlesse - 1];
                int _aleatoire = Parent.Aleatoire.Next(0, 101);
                // Next(0, 101) draws 0 to 100. A draw below 30 is always light, and a player with
                // fatigue above 70 also stays light up to 44. Example: a draw of 40 gives 0 at
                // fatigue 80 but 1 at fatigue 50; a draw of 70 or more gives 2.
                if (_aleatoire < 30 || (_joueur.Fatigue > 70.0d && _aleatoire < 45))
                {
                    _GraviteBlessure = 0;
                }
                else if (_aleatoire < 70)
                {
                    _GraviteBlessure = 1;
                }
                else
                {
                    _GraviteBlessure = 2;
                }
                switch (_GraviteBlessure)
                {
                    // A light injury costs 10 to 24 fatigue points and sets no injury flag.
                    // Severity 1 costs 10 to 34 points and sets Blesse to 1.
                    case 0:
                        _joueur.Fatigue -= Parent.Aleatoire.Next(10, 25);
                        break;
                    case 1:
                        _joueur.Fatigue -= Parent.Aleatoire.Next(10, 35);
                        _joueur.Blesse = 1;
                        break;
                    case 2:
                        // Severity 2 sets fatigue to exactly 10 whatever it was before, and sets
                        // Blesse to 2.
                        _joueur.Fatigue = 10.0d;
                        _joueur.Blesse = 2;
                        break;
                }
                Parent.Score.AjouterUnCommentaire(GetCommentaire());
                _action = GererPositions();
                // Runs after GererPositions and receives the injured player's team rank.
                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUneBlessure(RangEquipeDuJoueurQuiSeBlesse, Parent.BallonDuMatch.GetEnCours());
                Parent.EtatDuMatch = 2;
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
            }
            return _action;
        }
        protected override Commentaire GetCommentaire()
        {
            string _texte = string.Empty;
            switch (_GraviteBlessure)
            {
                case 0:
                    // Each severity has its own range of three localized keys (800–802, 804–806,
                    // 808–810, because Next excludes its upper bound). The '#' in the text is
                    // replaced by the player's name.
                    _texte = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(800, 803)).Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiSeBlesse].Joueurs[JoueurQuiSeBlesse - 1].ObjetJoueur.EtatCivil.Joueur_nom);
                    break;
                case 1:
                    _texte = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(804, 807)).Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiSeBlesse].Joueurs[JoueurQuiSeBlesse - 1].ObjetJoueur.EtatCivil.Joueur_nom);
                    break;
                case 2:
                    _texte = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(808, 811)).Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiSeBlesse].Joueurs[JoueurQuiSeBlesse - 1].ObjetJoueur.EtatCivil.Joueur_nom);
                    break;
            }
            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), RangEquipeDuJoueurQuiSeBlesse, Parent.Score.TempsEcoule, _texte);
        }

        private ActionFuture GererPositions()
        {
            ActionFuture _action = null;
            try
            {
                Position_Utils.RemettreToutLeMondeALaMemePosition(1, true, Parent, true, true);
                _action = new RemiseEnJeuCote(Parent);
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
            return _action;
        }
    }
}
