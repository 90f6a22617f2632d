/*
 * Plays a pass by the player being simulated, from the player's position to the current position
 * of a teammate. On the first counted step it records the start position, the target's position,
 * the attack direction and the animation, then it adds one position and some fatigue per step. It
 * finishes when the step count reaches a duration computed from the ball's travel distance and the
 * pass speed. FaisTonBoulotRapidement does the same work in one call and returns that duration
 * through its ref parameter. GetAnimationAssociee shows the pass animation up to a stored match
 * tick, then a wait-without-ball animation.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibBDD;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    [XmlRoot("Passe", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class Passe : FondamentalOffensif
    {
        #region Champs

        /// <summary>
        /// Last match tick on which the pass animation is shown. It stays at -1 until an animation
        /// is chosen, and GetAnimationAssociee treats -1 as "still animating".
        /// </summary>
        [XmlIgnore] private int EnCoursMaxAnimation;

        /// <summary> 0 Normale - 1 Lobe </summary>
        [XmlElement("typePasse")] private byte _typePasse;

        #endregion

        #region Proprietes

        public override bool DoitPossederLaBalle => false;

        public override int ValeurInteger => 3;

        /// <summary>
        /// One-based rank of the receiving teammate in his team's Joueurs list;
        /// GetPositionDestinatairePasse subtracts one before indexing.
        /// </summary>
        [XmlElement("dp753")]
        public int DestinatairePasse
        {
            get;
            set;
        }

        [XmlElement("pdp753")]
        public Position PositionDestinatairePasse
        {
            get;
            set;
        }

        [XmlIgnore]
        private Position _PositionInitiale
        {
            get;
            set;
        }

        [XmlIgnore]
        private bool AttaqueADroite
        {
            get;
            set;
        }

        [XmlElement("gnhjkl0")] public string GuidPasse { get; set; }

        /// <summary> 0 Normale - 1 Lobe - 2 au Sol </summary>
        public byte TypePasse
        {
            // Reads and writes the serialized _typePasse field, which ChoisirLAnimation and the
            // pass speed lookup in DureeElementEnTicks both use.
            get => _typePasse;
            set => _typePasse = value;
        }

        #endregion

        #region Constructeurs

        public Passe()
        {
            EnCoursMaxAnimation = -1;
        }

        #endregion

        #region Méthodes d'instances

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            var _req = (ReqFaitTonBoulotJoueur) requete;
            RepFaitTonBoulotJoueur _rep = null;

            _rep = (RepFaitTonBoulotJoueur) base.FaisTonBoulot(_req);

            try
            {
                // First-step setup, done in this order because DureeElementEnTicks needs both
                // PositionDestinatairePasse and AttaqueADroite, and the end tick needs the chosen
                // animation.
                if (NombreIterations == 0)
                {
                    _PositionInitiale = _req.JoueurConcerne.GetLastPosition();
                    PositionDestinatairePasse = GetPositionDestinatairePasse(_req);
                    AttaqueADroite = _req.Parent.Score.IsDroite;
                    ChoisirLAnimation(_req);
                    // Example: if the ball's current tick is 50 and the animation's image counts
                    // convert to 6 ticks, the animation runs through tick 55.
                    EnCoursMaxAnimation = _req.Parent.BallonDuMatch.GetEnCours() - 1 +
                                          Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2 + _AnimationChoisie.Item3);
                }

                // While a previous action is pending, the player only repeats his last state and
                // NombreIterations does not advance, so the pass is held back.
                if (_req.Parent.ActionPrecedente != null)
                {
                    _req.JoueurConcerne.AjouterPosition(_req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    _req.JoueurConcerne.AjouterPosition(_req.JoueurConcerne.GetLastPosition(), PositionDestinatairePasse, this);
                    NombreIterations++;

                    FatiguerLeJoueur(_req);

                    // Completes on the step where the count reaches the duration, so a 4-tick pass
                    // finishes on its fourth counted step. A null destination gives a duration of
                    // 0, so the pass finishes on its first counted step.
                    if (NombreIterations >= DureeElementEnTicks(_PositionInitiale))
                    {
                        _rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(_req);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }

            return _rep;
        }

        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            var _req = (ReqFaitTonBoulotJoueur) reqFaitTonBoulot;
            RepFaitTonBoulotJoueur _rep = null;
            _rep = (RepFaitTonBoulotJoueur) base.FaisTonBoulot(_req);

            try
            {
                // Does everything in a single call, and only when no previous action exists.
                // Otherwise it returns the base response and leaves duree_de_l_action_en_ticks
                // unchanged. Fatigue is added once here, not once per tick.
                if (_req.Parent.ActionPrecedente == null)
                {
                    _PositionInitiale = _req.JoueurConcerne.GetLastPosition();
                    PositionDestinatairePasse = GetPositionDestinatairePasse(_req);
                    AttaqueADroite = _req.Parent.Score.IsDroite;
                    ChoisirLAnimation(_req);
                    EnCoursMaxAnimation = _req.Parent.BallonDuMatch.GetEnCours() - 1 +
                                          Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2 + _AnimationChoisie.Item3);

                    duree_de_l_action_en_ticks = DureeElementEnTicks(_PositionInitiale);
                    FatiguerLeJoueur(_req);
                    _rep.IsAtteint = true;

                    AppliquerLesEvenementsDeFinDeBoulot(_req);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }

            return _rep;
        }

        private Position GetPositionDestinatairePasse(ReqFaitTonBoulotJoueur req)
        {
            // Reads the receiver's latest position from the acting player's own team, selected by
            // RangEquipeDuJoueurConcerne.
            var _posDest = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[DestinatairePasse - 1].GetLastPosition();

            return _posDest;
        }

        public override string ToString()
        {
            return Localisation.GetStringFromResources("NEWSYS_3");
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            if (PositionDestinatairePasse == null)
            {
                return 0;
            }

            // The distance is measured between ball positions derived from each player's position
            // and the attack direction, not between the players themselves.
            Position _posFinDansLeJeu = Ballon.GetPositionBalleFromJoueur(PositionDestinatairePasse, AttaqueADroite);
            double x2 = _posFinDansLeJeu.X;
            double y2 = _posFinDansLeJeu.Y;
            Position _posInitDansLeJeu = Ballon.GetPositionBalleFromJoueur(_positionInitiale, AttaqueADroite);
            double x1 = _posInitDansLeJeu.X;
            double y1 = _posInitDansLeJeu.Y;

            double distX = (x2 - x1) * (x2 - x1);
            double distY = (y2 - y1) * (y2 - y1);
            double DistanceMaxDeLaPasse = Math.Sqrt(distX + distY);

            double MetresParTicks = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(_typePasse, DistanceMaxDeLaPasse));
            // Example: with a start at (0,0), an end at (3,4) and 2 metres per tick, the distance
            // is 5, and 5/2 = 2.5 rounds up to 3 ticks.
            var duree = Convert.ToInt32(Math.Ceiling(DistanceMaxDeLaPasse / MetresParTicks));

            return duree;
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            var _resultat = new List<double>[2];
            _resultat[0] = new List<double>();
            _resultat[1] = new List<double>();
            try
            {
                int _dureeEnTicks = DureeElementEnTicks(_positionInitiale);
                // The passer does not move, so the loop adds duration+1 copies of the initial
                // position. A duration of 3 gives four X and four Y entries.
                for (var countTicks = 0; countTicks <= _dureeEnTicks; countTicks++)
                {
                    _resultat[0].Add(_positionInitiale.X);
                    _resultat[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }

            return _resultat;
        }

        public override FondamentalBasket Clone()
        {
            // Shallow copy: the clone shares the same Position instances and the same chosen
            // animation.
            return (Passe) MemberwiseClone();
        }

        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req)
        {
            // Called once per counted tick in FaisTonBoulot, so a longer pass tires the player
            // more.
            req.JoueurConcerne.Fatigue += 0.010555555;
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // Shows the chosen pass animation while no end tick is set or the match tick has not
            // passed it, then switches to the wait-without-ball animation. Both animations use the
            // receiver's position.
            if (EnCoursMaxAnimation == -1 || EnCoursMaxAnimation >= match_en_cours)
            {
                return new AnimationToDisplay(_AnimationChoisie, 1f, PositionDestinatairePasse);
            }

            return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallon, 1f, PositionDestinatairePasse);
        }

        #region Utilitaires

        private void ChoisirLAnimation(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                // Values other than 0, 1 and 2 leave _AnimationChoisie as it was.
                switch (_typePasse)
                {
                    case 1:
                        _AnimationChoisie = Representations_CONSTANTES.PasseLobee;
                        break;
                    case 0:
                        _AnimationChoisie = Representations_CONSTANTES.PasseDirecte;
                        break;
                    case 2:
                        _AnimationChoisie = Representations_CONSTANTES.PasseATerre;
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirLAnimation"));
            }
        }

        #endregion

        #endregion
    }
}
