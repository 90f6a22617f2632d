using System.Collections.Generic;

namespace LibMETIER.Humains
{
    /// <summary>
    /// Une coiffure, le sexe qui la porte et les couleurs de peau et de cheveux qui vont avec
    /// </summary>
    public class Coiffure
    {
        private byte _typeCoiffure;
        private byte _sexe;
        private List<byte> _listeCouleursPeauPossibles;
        private List<byte> _listeCouleursCheveuxPossibles;

        public Coiffure(byte type_coiffure, byte sexe, List<byte> couleurs_peau_possibles, List<byte> couleurs_cheveux_possibles)
        {
            _typeCoiffure = type_coiffure;
            _sexe = sexe;
            _listeCouleursPeauPossibles = couleurs_peau_possibles ?? new List<byte>();
            _listeCouleursCheveuxPossibles = couleurs_cheveux_possibles ?? new List<byte>();
        }

        public byte TypeCoiffure { get { return _typeCoiffure; } }
        public byte Sexe { get { return _sexe; } }
        /// <summary>
        /// Les couleurs de peau (Couleurs_Peau_CONSTANTES) qui peuvent porter cette coiffure
        /// </summary>
        public List<byte> ListeCouleursPeauPossibles { get { return _listeCouleursPeauPossibles; } }
        /// <summary>
        /// Les couleurs de cheveux possibles avec cette coiffure
        /// </summary>
        public List<byte> ListeCouleursCheveuxPossibles { get { return _listeCouleursCheveuxPossibles; } }
    }
}
