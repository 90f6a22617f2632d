/*
 * A composite path made of single positions (ParcoursPosition) and nested Chemin objects; reading
 * positions flattens the tree in insertion order. Duree counts the steps added. Itineraire sets
 * VaAuBout when a path ends near its destination, and uses both values to rank candidate paths.
 */
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Classes;
using System.Collections.Generic;

namespace LibMETIER.Matchs.Algorithmes.Parcours
{
    public class Chemin : Parcour
    {
        #region Attributs Privés
        /// <summary>
        /// Grows by 1 for each AjouterPosition and by the child's Duree at the time of each
        /// AjouterChemin. The setter lets callers overwrite it.
        /// </summary>
        private int _duree;
        private bool _vaAuBout;
        private List<Parcour> _positionsDuParcours;
        #endregion

        #region Getters / Setters
        public int Duree { get => _duree; set => _duree = value; }
        public bool VaAuBout { get => _vaAuBout; set => _vaAuBout = value; }
        public List<Parcour> PositionsDuParcours { get => _positionsDuParcours; set => _positionsDuParcours = value; }
        #endregion

        public Chemin() : base()
        {
            _positionsDuParcours = new List<Parcour>();
            _vaAuBout = false;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException on an empty path; retournerPositionActuelle is the
        /// variant that returns (0, 0) instead.
        /// </summary>
        public override Position retournerLaDernierePosition()
        {
            return _positionsDuParcours[_positionsDuParcours.Count - 1].retournerLaDernierePosition();
        }
        public override List<Position> retournerLesPositions()
        {
            List<Position> _positions = new List<Position>();
            for (int i = 0; i < _positionsDuParcours.Count; i++)
            {
                _positions.AddRange(_positionsDuParcours[i].retournerLesPositions());
            }

            return _positions;
        }
        public Position retournerPremierePosition()
        {
            if (_positionsDuParcours.Count > 0)
            {
                return _positionsDuParcours[0].retournerLesPositions()[0];
            }
            return new Position(0, 0);
        }
        /// <summary>
        /// Counts positions across the flattened children and returns the second one, falling back
        /// to the first when there is only one. Example: [A, Chemin[B, C]] gives B, and [A] gives
        /// A.
        /// </summary>
        public Position retournerDeuxiemePosition()
        {
            Position _position = null;
            int positionTrouvee = 0;
            for (int i = 0; i < _positionsDuParcours.Count && _position == null; i++)
            {
                List<Position> _positions = _positionsDuParcours[i].retournerLesPositions();
                for (int j = 0; j < _positions.Count && _position == null; j++)
                {
                    positionTrouvee++;
                    if (positionTrouvee == 2)
                    {
                        _position = _positions[j];
                    }
                }
            }
            if (_position == null)
            {
                _position = retournerPremierePosition();
            }
            return _position;
        }
        public Position retournerPositionActuelle()
        {
            Position _position = new Position(0, 0);
            if (_positionsDuParcours.Count > 0)
            {
                _position = _positionsDuParcours[_positionsDuParcours.Count - 1].retournerLaDernierePosition();
            }
            return _position;
        }
        public void AjouterPosition(Position _pos)
        {
            _positionsDuParcours.Add(new ParcoursPosition() { PositionDuParcours = _pos });
            _duree++;
        }
        public void AjouterChemin(Chemin _chemin)
        {
            // Stores the child instance itself. Positions the child gains later show up in this
            // path, but Duree keeps only the child's Duree as it was at this call.
            _positionsDuParcours.Add(_chemin);
            _duree += _chemin.Duree;
        }
    }
}
