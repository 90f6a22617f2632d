/*
 * Records one shot as a snapshot: the shooter's team rank, court position, player id, whether it
 * scored and the elapsed time, all set once by the constructor. Only the player id, position and
 * team rank are exposed, through read-only getters, so the object cannot change after it is built.
 */
using System;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.Joue
{
    public class DetailTir
    {
        #region variables privées
        private byte _rangEquipe;
        private int _tempsEcoule;
        private LibTRANSVERSE.Classes.Position _positionTir;
        private int _idJoueur;
        private bool _isReussi;

        #endregion

        #region constructeur
        public DetailTir(byte rang_equipe, LibTRANSVERSE.Classes.Position positionTir, int id_joueur, bool is_reussi, int temps_ecoule)
        {
            try
            {
                _rangEquipe = rang_equipe;
                _positionTir = positionTir;
                _idJoueur = id_joueur;
                _isReussi = is_reussi;
                _tempsEcoule = temps_ecoule;
            }
            catch (Exception e)
            {
                // Any exception is reported through Monitoring with the type name and the
                // constructor label, and is not rethrown.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        #endregion

        #region getteurs

        public int IdJoueurQuiTire
        {
            get { return _idJoueur; }
        }

        public LibTRANSVERSE.Classes.Position PositionTir
        {
            get { return _positionTir; }
        }

        public byte RangEquipeDuTireur
        {
            get { return _rangEquipe; }
        }
        #endregion
    }
}
