/*
 * Computes one movement step for a HumainMatch toward a target position.
 * TrouverLaProchainePosition creates an instance and calls CreerCheminASuivre, which seeds a root
 * Chemin at the mover's position and calls ContinuerLeChemin. If the root's first straight-line
 * step is free, DistanceDirecteEstEllePossible stores it in _prochainePosition and the search
 * stops. Otherwise a blocking screener of the team with the ball is bypassed on both sides by
 * ContournerUnObstacle, which recurses through ContinuerLeChemin and adds candidates to
 * _cheminsPossibles. TrouverLeMeilleurChemin then keeps the shortest candidate that reaches the
 * target, and the caller takes its second position.
 */
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace LibMETIER.Matchs.Algorithmes.Parcours
{
    public class Itineraire
    {
        #region Constantes
        private const String nomClasse = "Itineraire";

        public const double LimiteEntreDeuxHumains = 0.5d;
        // Nombre de chemins possibles au-delà duquel l'algorithme de parcours arrête de contourner les obstacles
        public const int LimiteDeChemin = 50;
        #endregion

        #region Attributs Privés
        /// <summary>
        /// Lets AvancerJusquaLaPosition keep positions that Position_Utils.IsPositionSurLeTerrain
        /// rejects.
        /// </summary>
        private bool _puisJeAllerDehors;
        /// <summary>
        /// When true, ContournerUnObstacle skips the approach-and-wait toward the screen and only
        /// steps around it.
        /// </summary>
        private bool _suisJeUnDefenseur;
        /// <summary>
        /// Every candidate path. Index 0 is the root path added by CreerCheminASuivre, which
        /// DistanceDirecteEstEllePossible tests by reference. Its Count is what LimiteDeChemin
        /// caps.
        /// </summary>
        private List<Chemin> _cheminsPossibles;
        private Chemin _cheminASuivre;

        private int _vitesse;
        private HumainMatch _humainQuiSeDeplace;
        private Position _positionFinale;
        /// <summary>
        /// Set only when the root path's first step is free. Once it is non-null, ContinuerLeChemin
        /// and the scan loop stop exploring, and this step is returned as is.
        /// </summary>
        private Position _prochainePosition;
        private ReqFaitTonBoulot _requeteBoulot;
        #endregion

        #region Getters / Setters
        public bool PuisJeAllerDehors { get => _puisJeAllerDehors; set => _puisJeAllerDehors = value; }
        public bool SuisJeUnDefenseur { get => _suisJeUnDefenseur; set => _suisJeUnDefenseur = value; }
        public List<Chemin> CheminsPossibles { get => _cheminsPossibles; set => _cheminsPossibles = value; }
        public Chemin CheminASuivre { get => _cheminASuivre; set => _cheminASuivre = value; }
        public int Vitesse { get => _vitesse; set => _vitesse = value; }
        public HumainMatch HumainQuiSeDeplace { get => _humainQuiSeDeplace; set => _humainQuiSeDeplace = value; }
        public Position PositionFinale { get => _positionFinale; set => _positionFinale = value; }
        public Position ProchainePosition { get => _prochainePosition; set => _prochainePosition = value; }
        public ReqFaitTonBoulot RequeteBoulot { get => _requeteBoulot; set => _requeteBoulot = value; }
        #endregion

        /// <summary>
        /// The moving humain comes from req.retournerPersonneConcernee(). The request is also kept
        /// for occupancy checks and for the match's Aleatoire and Score.
        /// </summary>
        public Itineraire(int vitesse, ReqFaitTonBoulot req, Position positionFinale, bool aller_dehors, bool defenseur)
        {
            _requeteBoulot = req;
            _positionFinale = positionFinale;
            _vitesse = vitesse;
            _humainQuiSeDeplace = req.retournerPersonneConcernee();
            _puisJeAllerDehors = aller_dehors;
            _suisJeUnDefenseur = defenseur;
            _cheminsPossibles = new List<Chemin>();
        }
        public void CreerCheminASuivre()
        {
            try
            {
                Chemin _chemin = new Chemin();
                _chemin.AjouterPosition(_humainQuiSeDeplace.GetLastPosition());
                _cheminsPossibles.Add(_chemin);
                ContinuerLeChemin(_chemin);
                // A non-null next position means the direct first step was free, so ranking is
                // skipped and CheminASuivre stays null.
                if (ProchainePosition == null)
                {
                    TrouverLeMeilleurChemin();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCheminASuivre"));
            }
        }
        public void TrouverLeMeilleurChemin()
        {
            try
            {
                // The fallback path holds only the current position and has a Duree of 200, so any
                // candidate that reaches the target in fewer than 200 steps beats it. If none
                // does, the caller's second-position lookup returns the current position and the
                // humain stays put. Ties keep the earlier candidate because the comparison is
                // strict.
                Chemin _chemin = new Chemin();
                _chemin.AjouterPosition(_humainQuiSeDeplace.GetLastPosition());
                _chemin.Duree = 200;
                for (int i = 0; i < _cheminsPossibles.Count; i++)
                {
                    if (_cheminsPossibles[i].VaAuBout && _cheminsPossibles[i].Duree < _chemin.Duree)
                    {
                        _chemin = _cheminsPossibles[i];
                    }
                }
                _cheminASuivre = _chemin;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLeMeilleurChemin"));
            }
        }
        public void ContinuerLeChemin(Chemin cheminAParcourir)
        {
            try
            {
                HumainMatch _humain = null;
                HumainMatch _humain2 = DistanceDirecteEstEllePossible(cheminAParcourir);
                _humain = _humain2;
                // A detour, one to each side, is triggered only by a blocker that is a player of
                // the team with the ball currently executing FaireEcran. Once LimiteDeChemin
                // candidates exist, the path is left as it is, without VaAuBout. Any other blocker
                // falls to the else branch and the path goes straight through it.
                if (_humain2 != null && ProchainePosition == null && IsJoueurAttaquant(_humain) && IsHumainDoingScreen(_humain))
                {
                    if (_cheminsPossibles.Count < LimiteDeChemin)
                    {
                        ContournerUnObstacle(_humain, cheminAParcourir, true);
                        ContournerUnObstacle(_humain, cheminAParcourir, false);
                    }
                }
                else if (ProchainePosition == null)
                {
                    AvancerJusquaLaPosition(_positionFinale, ref cheminAParcourir, _vitesse);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ContinuerLeChemin"));
            }
        }
        public void AvancerJusquaLaPosition(Position objectif, ref Chemin cheminAAvancer, int vitesse)
        {
            try
            {
                Position _departPosition = new Position(cheminAAvancer.retournerLaDernierePosition());
                Position _arriveePosition = objectif;
                double _unite = Systemes_CONSTANTES.GetNormeDeplacement((byte)vitesse);
                double _diviseur = _arriveePosition.Y - _departPosition.Y;
                double _diviseur2 = _arriveePosition.X - _departPosition.X;
                double _carreDiviseur = (_arriveePosition.X - _departPosition.X) * (_arriveePosition.X - _departPosition.X);
                double _carreDiviseur2 = (_arriveePosition.Y - _departPosition.Y) * (_arriveePosition.Y - _departPosition.Y);
                // The step count is the distance divided by the step length, rounded up, so the
                // last step can land past the target by less than one step. Example: from (0, 0)
                // to (4, 3) with a step of 1, the distance of 5 gives 5 steps.
                int _nombreDeSautASimuler = Convert.ToInt32(Math.Ceiling(Math.Sqrt(_carreDiviseur + _carreDiviseur2) / _unite));
                double _pente = 0;
                // Vertical moves (no X change) and horizontal moves both use a zero slope. The
                // vertical case is handled further down by moving Y directly.
                if (_diviseur2 == 0 || _diviseur == 0)
                {
                    _pente = 0d;
                }
                else
                {
                    _pente = _diviseur / _diviseur2;
                }
                double _ordonBase = _departPosition.Y - _pente * _departPosition.X;
                double _nouvellePositionX = 0;
                double _nouvellePositionY = 0;
                double _ancienX = 0;
                double _ancienY = 0;
                // _a is the X increment that makes each step along the line exactly _unite long.
                // Example: with slope 0.75 and _unite 1, sqrt(1.5625) = 1.25 gives _a = 0.8 and a
                // Y change of 0.6, so each step toward (4, 3) is (0.8, 0.6).
                double _a = 1d + _pente * _pente;
                _a = Math.Sqrt(_a);
                _a = _unite / _a;
                for (int i = 1; i <= _nombreDeSautASimuler; i++)
                {
                    if (i == 1)
                    {
                        _ancienX = _departPosition.X;
                        _ancienY = _departPosition.Y;
                    }
                    else
                    {
                        _ancienX = _nouvellePositionX;
                        _ancienY = _nouvellePositionY;
                    }

                    // Moving left subtracts _a; moving right or vertically adds it. Y is
                    // recomputed from the line except when X is unchanged.
                    if (_arriveePosition.X < _departPosition.X)
                    {
                        _nouvellePositionX = _ancienX - _a;
                        _nouvellePositionY = _pente * _nouvellePositionX + _ordonBase;
                    }
                    else
                    {
                        if (_diviseur2 == 0)
                        {
                            _nouvellePositionX = _ancienX;
                            if (_arriveePosition.Y > _departPosition.Y)
                            {
                                _nouvellePositionY = _ancienY + _a;
                            }
                            else
                            {
                                _nouvellePositionY = _ancienY - _a;
                            }
                        }
                        else
                        {
                            _nouvellePositionX = _ancienX + _a;
                            _nouvellePositionY = _pente * _nouvellePositionX + _ordonBase;
                        }
                    }
                    Position _position = new Position(_nouvellePositionX, _nouvellePositionY);
                    // A step off the court ends the walk unless going outside is allowed. Setting
                    // i to the step count makes the loop exit after this iteration, and the
                    // rejected step is not added.
                    if (Position_Utils.IsPositionSurLeTerrain(_position) || _puisJeAllerDehors)
                    {
                        cheminAAvancer.AjouterPosition(_position);
                    }
                    else
                    {
                        i = _nombreDeSautASimuler;
                    }
                }
                // VaAuBout is judged against _positionFinale, not objectif, with 0.3 passed as the
                // tolerance. A leg toward an intermediate detour point therefore only counts as
                // complete when it ends near the overall destination.
                if (Position_Utils.IsPositionAcceptable(_positionFinale, cheminAAvancer.retournerPositionActuelle(), 0.3))
                {
                    cheminAAvancer.VaAuBout = true;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AvancerJusquaLaPosition"));
            }
        }
        public HumainMatch DistanceDirecteEstEllePossible(Chemin cheminActuel)
        {
            HumainMatch _humain = null;
            try
            {
                double _pente = 0;

                Position _positionDepart = new Position(cheminActuel.retournerPositionActuelle());
                if (_positionFinale.X != _positionDepart.X)
                {
                    _pente = (double)(_positionFinale.Y - _positionDepart.Y) / (_positionFinale.X - _positionDepart.X);
                }
                double _ordonnee = _positionFinale.Y - _pente * _positionFinale.X;
                double _norme = Systemes_CONSTANTES.GetNormeDeplacement((byte)_vitesse);
                // Caps the step at the remaining distance, so a target closer than one normal step
                // is checked in a single step that lands on it.
                if (Position.RetourneDistanceEntreDeuxPositions(_positionDepart, _positionFinale) < _norme)
                {
                    _norme = Position.RetourneDistanceEntreDeuxPositions(_positionDepart, _positionFinale);
                }

                double a_double = 1d + _pente * _pente;
                a_double = Math.Sqrt(a_double);
                a_double = _norme / a_double;

                double _nouvelleX = 0;
                double _nouvelleY = 0;
                double _ancienneX = 0;
                double _ancienneY = 0;

                double _carre = (_positionFinale.X - _positionDepart.X) * (_positionFinale.X - _positionDepart.X);
                double _carre2 = (_positionFinale.Y - _positionDepart.Y) * (_positionFinale.Y - _positionDepart.Y);
                int nbrSaut = Convert.ToInt32(Math.Ceiling(Math.Sqrt(_carre + _carre2) / _norme));
                for (int i = 1; _humain == null && i <= nbrSaut && ProchainePosition == null; i++)
                {
                    if (i == 1)
                    {
                        _ancienneX = _positionDepart.X;
                        _ancienneY = _positionDepart.Y;
                    }
                    else
                    {
                        _ancienneX = _nouvelleX;
                        _ancienneY = _nouvelleY;
                    }

                    if (_positionFinale.X < _positionDepart.X)
                    {
                        _nouvelleX = _ancienneX - a_double;
                        _nouvelleY = (_pente * _nouvelleX + _ordonnee);
                    }
                    else
                    {
                        if (_positionFinale.X == _positionDepart.X)
                        {
                            _nouvelleX = _ancienneX;
                            if (_positionFinale.Y > _positionDepart.Y)
                            {
                                _nouvelleY = _ancienneY + a_double;
                            }
                            else
                            {
                                _nouvelleY = _ancienneY - a_double;
                            }

                        }
                        else
                        {
                            _nouvelleX = _ancienneX + a_double;
                            _nouvelleY = (_pente * _nouvelleX + _ordonnee);
                        }

                    }
                    Position _position = new Position(_nouvelleX, _nouvelleY);
                    _humain = Position_Utils.IsPositionOccupee(RequeteBoulot, _position, _humainQuiSeDeplace);
                    // Only the root path records its first free step. After that the loop
                    // condition ends the scan, so later obstacles on the root line are not
                    // checked.
                    if (i == 1 && _humain == null && cheminActuel == _cheminsPossibles[0])
                    {
                        _prochainePosition = _position;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DistanceDirecteEstEllePossible"));
            }
            return _humain;
        }
        public void ContournerUnObstacle(HumainMatch humainAContourner, Chemin cheminActuel, bool gauche)
        {
            try
            {
                // The detour nests cheminActuel itself as its first child, so it starts with all
                // of that path's positions and its Duree.
                Chemin _chemin = new Chemin();
                _chemin.AjouterChemin(cheminActuel);
                // The geometry below starts from the mover's current position, not from the end of
                // cheminActuel. The walk itself continues from the end of _chemin.
                Position _positionTemp = new Position(_humainQuiSeDeplace.GetLastPosition());
                Position _positionDepart = _positionTemp;
                // A non-defender first walks toward a point that DecalerPositionSelonNorme
                // computes from the destination, the screener's position, 6.5 and the court side,
                // then waits there.
                if (!SuisJeUnDefenseur && IsJoueurAttaquant(humainAContourner) && IsHumainDoingScreen(humainAContourner))
                {
                    Position _positionTemp2 = Position.DecalerPositionSelonNorme(_positionFinale, humainAContourner.GetLastPosition(), 6.5d, _requeteBoulot.Parent.Score.IsDroite);
                    AvancerJusquaLaPosition(_positionTemp2, ref _chemin, _vitesse);
                    // Next(1, 6) gives 1 to 5, and the loop runs that many times plus one, so 2 to
                    // 6 repeated positions are appended, each adding 1 to Duree.
                    int _aleatoire = _requeteBoulot.Parent.Aleatoire.Next(1, 6);
                    _positionDepart = _chemin.retournerPositionActuelle();
                    for (int i = 0; i <= _aleatoire; i++)
                    {
                        _chemin.AjouterPosition(new Position(_positionDepart));
                    }
                }
                else
                {
                    _positionDepart = _humainQuiSeDeplace.GetLastPosition();
                }

                double _pente = 0d;
                Position _positionArrivee = humainAContourner.GetLastPosition();
                if (_positionArrivee.X != _positionDepart.X)
                {
                    _pente = (_positionArrivee.Y - _positionDepart.Y) / (_positionArrivee.X - _positionDepart.X);
                }
                // _apres is the perpendicular slope, and _ordonnee2 works out to Y - _apres * X at
                // the obstacle, the intercept of the perpendicular through it.
                double _ordonnee = _positionArrivee.Y - _pente * _positionArrivee.X;
                double _apres = 0d;
                if (_pente != 0d)
                {
                    _apres = -1 / _pente;
                }

                double _ordonnee2 = _positionArrivee.X * (_pente - _apres) + _ordonnee;

                // a is +1 for the right-hand detour and -1 for the left one.
                double a = 1d;
                if (gauche)
                {
                    a = -1d;
                }

                Position _positionQuIlFault = null;
                // _m is the distance from the obstacle, starting at 0.5 and growing by 0.1 per
                // try. There is no upper bound, so the loop ends only when IsPositionOccupee finds
                // the point free.
                double _m = 0.5d;
                while (_positionQuIlFault == null)
                {
                    Position _position;
                    if (_positionArrivee.X == _positionDepart.X)
                    {
                        _position = new Position(_positionArrivee.X + (a * _m), _positionArrivee.Y);
                    }
                    else if (_positionArrivee.Y == _positionDepart.Y)
                    {
                        _position = new Position(_positionArrivee.X, _positionArrivee.Y + (a * _m));
                    }
                    else
                    {
                        double _y = _ordonnee2;
                        // When _ordonnee2 is non-zero, this reduces to Math.Atan of the approach
                        // slope. Its sine gives the X offset that puts the point _m away along the
                        // perpendicular. Example: slope 1 and _m 0.5 give about ±0.354 in X and
                        // ∓0.354 in Y.
                        double _angle = Math.Atan((-_ordonnee2 / _apres) / _y);
                        double _x = _positionArrivee.X + a * _m * Math.Sin(_angle);
                        double _y2 = _apres * _x + _ordonnee2;
                        _position = new Position(_x, _y2);
                    }
                    if (Position_Utils.IsPositionOccupee(_requeteBoulot, _position, _humainQuiSeDeplace) == null)
                    {
                        _positionQuIlFault = _position;
                    }
                    _m += 0.1;
                }
                _positionTemp = _positionQuIlFault;

                AvancerJusquaLaPosition(_positionTemp, ref _chemin, _vitesse);
                // Every detour is recorded even if it stops short, but only VaAuBout paths compete
                // in TrouverLeMeilleurChemin. An unfinished detour is extended from its end, which
                // may branch again until LimiteDeChemin is reached.
                _cheminsPossibles.Add(_chemin);
                if (!_chemin.VaAuBout)
                {
                    ContinuerLeChemin(_chemin);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ContournerUnObstacle"));
            }
        }

        private bool IsHumainDoingScreen(HumainMatch humainAContourner)
        {
            bool _result = false;
            if (humainAContourner is JoueurMatchJoue)
            {
                // True only for a JoueurMatchJoue whose current objective element is a FaireEcran;
                // any other HumainMatch gives false.
                _result = ((JoueurMatchJoue)humainAContourner).GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is FaireEcran;
            }

            return _result;
        }

        private bool IsJoueurAttaquant(HumainMatch humainAContourner)
        {
            bool _result = false;
            if (humainAContourner is JoueurMatchJoue)
            {
                // An attacker is a player whose team rank equals Score.EquipeQuiPossedeLaBalle.
                _result = ((JoueurMatchJoue)humainAContourner).EquipeAssociee.RangEquipe == _requeteBoulot.Parent.Score.EquipeQuiPossedeLaBalle;
            }

            return _result;
        }
        public static Position TrouverLaProchainePosition(ReqFaitTonBoulot req, int vitesse, Position _positionFinale, bool aller_dehors, bool defenseur)
        {
            // The default result is the current position, which is kept if anything fails.
            Position _position = req.retournerPersonneConcernee().GetLastPosition();
            try
            {
                Itineraire _inst = new Itineraire(vitesse, req, _positionFinale, aller_dehors, defenseur);
                _inst.CreerCheminASuivre();
                // Takes the direct first step when there is one. Otherwise it takes the step after
                // the start of the chosen path, which is the start itself when no candidate
                // reached the target.
                if (_inst._prochainePosition != null)
                {
                    _position = _inst._prochainePosition;
                }
                else
                {
                    _position = _inst.CheminASuivre.retournerDeuxiemePosition();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Itineraire > " + MethodInfoHelper.GetCurrentMethod("TrouverLaProchainePosition"));
            }
            return _position;
        }
    }
}
