/*
 * Holds the ball's state during a played match: its position, a byte state code, its width,
 * whether the gameplay ball is shown and an untyped reference to the 3D representation holding it.
 * All values come from the single constructor, and every property except the 3D reference can be
 * replaced later.
 */
using LibMETIER.Joueurs;

namespace LibMETIER.Matchs.Joue
{
    public class EtatBalle
	{
		#region variables privées
		private LibTRANSVERSE.Classes.Position _positionDeLaBalle;
		/// <summary>
		/// State code kept as a raw byte; this class attaches no meaning to its values.
		/// </summary>
		private byte _etatDeLaBalle;
		private double _LargeurBalle;
        private bool _isGameplayBallVisible;
        /// <summary>
        /// Typed as object so any 3D representation can be stored; it has no setter and stays as
        /// passed to the constructor.
        /// </summary>
        private object _representation3DQuiALaBalle; 
		#endregion


		#region getteur setteur
		public LibTRANSVERSE.Classes.Position PositionDeLaBalle
		{
			get { return _positionDeLaBalle; }
			set { _positionDeLaBalle = value; }
		}
        public byte EtatDeLaBalle
		{
			get { return _etatDeLaBalle; }
			set { _etatDeLaBalle = value; }
		}

		public double LargeurBalle
		{
			get { return _LargeurBalle; }
			set { _LargeurBalle = value; }
		}

        public bool IsGameplayBallVisible
        {
            get { return _isGameplayBallVisible; }
            set { _isGameplayBallVisible = value; }
        }

        public object Representation3DQuiALaBalle
        {
            get { return _representation3DQuiALaBalle; }
        }
		#endregion

		#region constructeur
        public EtatBalle(LibTRANSVERSE.Classes.Position positionDeLaBalle, byte _etat, double largeur, bool isGameplayBallVisible, object representation3DQuiALaBalle)
		{
			_positionDeLaBalle = positionDeLaBalle;
			_etatDeLaBalle = _etat;
			_LargeurBalle = largeur;
            _isGameplayBallVisible = isGameplayBallVisible;
            _representation3DQuiALaBalle = representation3DQuiALaBalle;
		}
		#endregion
		
	}

}
