/*
 * Describes a pending choice for one team: a system id, a player id and a shot-type code, tied to
 * the team rank given at construction. The rank is read-only after that, while the other three
 * fields start at zero and are set afterwards.
 */
using LibMETIER.Competitions;
using LibTRANSVERSE.Classes;
using System.Data.SQLite;

namespace LibMETIER.Matchs.Joue
{
    public class ProchainSystemeObjet
    {
        #region Variables privées

        private int _idSysteme = 0;
        private int _idDuJoueur=0;
        private byte _rangEquipe = 0;
        private int _typeTir = 0; //attaque : panier, lf ; defense : contre, interc
       

        #endregion

        #region getters setters
        public int IdSysteme
        {
            get { return _idSysteme; }
            set { _idSysteme = value; }
        }
        
        public int IdDuJoueur
        {
            get { return _idDuJoueur; }
            set { _idDuJoueur = value; }
        }

        /// <summary>
        /// No setter: the rank passed to the constructor identifies the team for the object's whole
        /// lifetime.
        /// </summary>
        public byte RangEquipe
        {
            get { return _rangEquipe; }
        }

        public int TypeTir
        {
            get { return _typeTir; }
            set { _typeTir = value; }
        }
       
        #endregion
        #region constructeur
        public ProchainSystemeObjet(byte rang_equipe)
        {
            _rangEquipe = rang_equipe;
        }
        #endregion

    }
}
