using System;

namespace LibMETIER.Contrats.ExceptionMELTANIA
{
    /// <summary>
    /// Une exception au plafond salarial de la ligue MELTANIA : les bornes du salaire annuel, de la
    /// durée (en années) et de l'augmentation annuelle (en %) d'un contrat signé sous elle, et si
    /// elle permet de dépasser le plafond
    /// </summary>
    public abstract class ExceptionMELTANIA
    {
        protected byte _typeException;
        protected int _salaireMin;
        protected int _salaireMax;
        protected int _dureeMin;
        protected int _dureeMax;
        protected float _augmentationMin;
        protected float _augmentationMax;
        protected bool _possibleAuDessusSalaryCap;

        protected ExceptionMELTANIA(byte type_exception, int salaire_min, int salaire_max, int duree_min, int duree_max, float augmentation_min, float augmentation_max, bool possible_au_dessus_salary_cap)
        {
            _typeException = type_exception;
            _salaireMin = salaire_min;
            _salaireMax = salaire_max < salaire_min ? salaire_min : salaire_max;
            _dureeMin = duree_min;
            _dureeMax = duree_max;
            _augmentationMin = augmentation_min;
            _augmentationMax = augmentation_max;
            _possibleAuDessusSalaryCap = possible_au_dessus_salary_cap;
        }

        /// <summary>
        /// Le salaire annuel ramené dans les bornes de l'exception : un salaire trop bas monte au
        /// minimum, un trop haut descend au maximum, au millier près tiré au hasard pour ne pas
        /// donner à tous le même montant rond
        /// </summary>
        public int VerifSalaire(int salaire, Random random)
        {
            if (salaire < _salaireMin)
                return _salaireMin;
            if (salaire > _salaireMax)
            {
                int ecart = Math.Min(_salaireMax - _salaireMin, 1000);
                return _salaireMax - (ecart > 0 ? random.Next(0, ecart + 1) : 0);
            }
            return salaire;
        }

        /// <summary>L'exception (LibCONSTANTES.Contrats.TypeException)</summary>
        public byte TypeException { get { return _typeException; } }

        public int Salaire_min { get { return _salaireMin; } }
        public int Salaire_max { get { return _salaireMax; } }
        public int Duree_min { get { return _dureeMin; } }
        public int Duree_max { get { return _dureeMax; } }
        public float Augmentation_min { get { return _augmentationMin; } }
        public float Augmentation_max { get { return _augmentationMax; } }

        /// <summary>Vrai si l'exception permet de signer au-delà du plafond salarial</summary>
        public bool PossibleAuDessusSalaryCap { get { return _possibleAuDessusSalaryCap; } }
    }
}
