using LibTRANSVERSE.Classes;
using System.Collections.Generic;

namespace LibMETIER.Matchs.Algorithmes.Parcours
{
    /// <summary>
    /// A path leaf holding one position.
    /// </summary>
    public class ParcoursPosition : Parcour
    {
        #region Attributs Privés
        private Position _positionDuParcours;
        #endregion

        #region Getters / Setters
        public Position PositionDuParcours { get => _positionDuParcours; set => _positionDuParcours = value; }
        #endregion

        /// <summary>
        /// Retourne la ou les positions de base du parcours.
        /// </summary>
        /// <returns></returns>
        public override List<Position> retournerLesPositions()
        {
            return new List<Position> { _positionDuParcours };
        }
        /// <summary>
        /// Retourne la derniere position du parcours.
        /// </summary>
        /// <returns></returns>
        public override Position retournerLaDernierePosition()
        {
            return _positionDuParcours;
        }
    }
}
