/*
 * Represents one referee during a played match, with a localized display name, the person behind
 * the referee and jersey colours. It answers the match engine's questions about the referee's
 * current objective and recent actions, and falls back to a waiting behaviour when its lists are
 * empty. SOCCuperDuPathFinder builds a route only when none exists or a refresh has been flagged.
 * VerifierSiLaCaseAChange and ChangerDeCaseSurLePathFinder keep the match's record of occupied
 * cells in step with the referee's movement.
 */
#region Using Directives

using System;
using LibMETIER;
using LibCONSTANTES;
using LibTRANSVERSE;
using LibMETIER.Humains;
using UnityEngine;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Classes;
using LibMETIER.Matchs.Joue.PathFinder;
using LibTRANSVERSE.Helper;
using LibLOCA;

#endregion

namespace LibMETIER.Matchs.Joue.Arbitres
{
	public class ArbitreMatch  : HumainMatch
	{
        #region Variables

        /// <summary>
        /// Zero-based index; it is passed to the match when the referee's occupied cell changes,
        /// and the display name shows it plus one.
        /// </summary>
        private byte        _numeroArbitre;
        private string      _nom;
        private Personne    _personne;
        
        /// <summary>
        /// Excluded from field serialization, so after deserialization the colour holds the type's
        /// default rather than white.
        /// </summary>
        [NonSerialized]
        private Color       _couleurMaillot = Color.white;

        public byte[]       CouleurMaillotInt = new byte[0];

        [NonSerialized]
        private Color _couleurMaillot2 = Color.white;

        #endregion

        public ArbitreMatch(byte numero_arbitre, Personne personne)
        {
            _numeroArbitre  = numero_arbitre;
            // Referee number 0 becomes the localized "REFEREE" text followed by " 1".
            _nom            = Localisation.GetStringFromResources("REFEREE")     + " " + (_numeroArbitre + 1);
            _personne       = personne;
        }

        #region Methods

        #region Gestion des objectifs et actions d'un arbitre

        /// <summary>
        /// Returns the oldest pending objective. With none, it returns a new unreached 10 000 ms
        /// non-strict wait. That objective is not added to the list, so each call builds a fresh
        /// one.
        /// </summary>
        public override ObjectifARealiser GetObjectifARealiserEnCours()
        {
            if (_listeDesObjectifsARealiser.Count > 0)
                return _listeDesObjectifsARealiser[0];
            else
                return new ObjectifARealiser () { ElementDESystemeAAccomplir = new AttendreSansBallonArbitre() { AttenteEffectueeEnMs = 0, IsAttenteStricte = false, DureeAttenteEnMs = 10000 }, EstAtteint = false };
        }

        /// <summary>
        /// With no recorded action, it returns a new action wrapping a plain referee wait, so
        /// callers never get null.
        /// </summary>
        public override ActionRealisee GetDerniereActionRealisee()
        {
            return (_listeDesActionsRealisees.Count > 0) ? _listeDesActionsRealisees[_listeDesActionsRealisees.Count - 1] : new ActionRealisee() { ElementSysteme = new AttendreSansBallonArbitre() };
        }

        /// <summary>
        /// Needs at least two recorded actions, otherwise it falls back to the same wait action.
        /// </summary>
        public override ActionRealisee GetAvantDerniereActionRealisee()
        {
            return (_listeDesActionsRealisees.Count > 1) ? _listeDesActionsRealisees[_listeDesActionsRealisees.Count - 2] : new ActionRealisee() { ElementSysteme = new AttendreSansBallonArbitre() };
        }

        #endregion

        #region Gestion du SOCCupeur DE PATH FINDER

        /// <summary>
        /// Works on req.ArbitreConcerne and req.Parent rather than on this instance's own position.
        /// Errors are logged and swallowed, so a failure leaves the previous path finder in place.
        /// </summary>
        public void SOCCuperDuPathFinder(ReqFaitTonBoulotArbitre req, Position _positionAAtteindre, bool PuisJeAllerDansLeTerrain)
        {
            try
            {
                if (_pathFinder == null || _pathFinder.RafraichissementAFaire)
                {
                    _pathFinder = new PathFinderFast(req.Parent, PathFinderFast.TypeHumain.Referee);
                    // The start and target positions are converted to path-finder grid cells
                    // before searching.
                    _pathFinder.FindPath(Position_Utils.GetCasePathFinderFromPosition(req.ArbitreConcerne.GetLastPosition()), Position_Utils.GetCasePathFinderFromPosition(_positionAAtteindre));

                    // Any search still running on the referee's path-finder object is stopped, so
                    // that only the fresh route is followed.
                    if (req.ArbitreConcerne.PathFinderObjet != null)
                        req.ArbitreConcerne.PathFinderObjet.FindPathStop();

                    // Stamping the match clock and clearing the flag makes later calls reuse this
                    // route until something requests a refresh.
                    _pathFinder.DernierRafraichissement = req.Parent.Score.TempsEcoule;
                    _pathFinder.RafraichissementAFaire = false;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + ">" + _positionAAtteindre + "- > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public override void ChangerDeCaseSurLePathFinder(MatchJoue parent, Point nouvelle_case)
        {
            try
            {
                // The old cell must be passed before PositionOccupee is overwritten, so the match
                // can release it and mark the new one. If this call throws, PositionOccupee keeps
                // its old value.
                parent.MettreAJourLaCaseDunArbitre(PositionOccupee, nouvelle_case, _numeroArbitre);
                PositionOccupee = nouvelle_case;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public override void VerifierSiLaCaseAChange(MatchJoue parent, Position positionActuelle)
        {
            Point nouvelleCase = Position_Utils.GetCasePathFinderFromPosition(positionActuelle);

            // Acts only when the grid cell differs, so small moves within one cell cost no update.
            if (nouvelleCase.X != PositionOccupee.X || nouvelleCase.Y != PositionOccupee.Y)
                ChangerDeCaseSurLePathFinder(parent, nouvelleCase);
        }

        #endregion

        #endregion

        #region Properties

        public Personne ObjetPersonne
        {
            get { return _personne; }
        }

        public Color CouleurMaillot
        {
            get { return _couleurMaillot; }
            set { _couleurMaillot = value; }
        }

        public Color CouleurMaillot2
        {
            get { return _couleurMaillot2; }
            set { _couleurMaillot2 = value; }
        }

        public string NomArbitre
        {
            get { return _nom; }
        }

        public byte NumeroArbitre
        {
            get { return _numeroArbitre; }
        }

        #endregion
    }
}
