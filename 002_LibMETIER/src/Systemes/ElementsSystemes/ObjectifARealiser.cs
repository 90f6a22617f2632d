using System.Xml.Serialization;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Systemes.ElementsSystemes
{
    /// <summary>
    /// Un objectif de la file d'un humain : l'élément de système à accomplir, et s'il est atteint.
    /// </summary>
    [XmlRoot("ObjectifARealiser", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class ObjectifARealiser
    {
        /// <summary>
        /// L'élément que l'humain doit accomplir.
        /// </summary>
        public FondamentalBasket ElementDESystemeAAccomplir { get; set; }

        /// <summary>
        /// Vrai quand l'élément est terminé : l'humain passe alors à l'objectif suivant.
        /// </summary>
        public bool EstAtteint { get; set; }

        private Position _positionAAtteindre;

        /// <summary>
        /// La position visée par l'objectif : celle qui lui est donnée, sinon celle où l'élément
        /// emmène l'humain (déplacement ou pénétration) ; null pour un élément qui se fait sur place.
        /// </summary>
        [XmlIgnore]
        public Position PositionAAtteindre
        {
            set
            {
                _positionAAtteindre = value;
            }
            get
            {
                if (_positionAAtteindre != null)
                {
                    return _positionAAtteindre;
                }
                if (ElementDESystemeAAccomplir is DeplacementOffensifAvecBallon)
                {
                    return ((DeplacementOffensifAvecBallon)ElementDESystemeAAccomplir).PositionAAtteindre;
                }
                if (ElementDESystemeAAccomplir is DeplacementOffensifSansBallon)
                {
                    return ((DeplacementOffensifSansBallon)ElementDESystemeAAccomplir).PositionAAtteindre;
                }
                if (ElementDESystemeAAccomplir is Penetration)
                {
                    return ((Penetration)ElementDESystemeAAccomplir).PositionAAtteindre;
                }
                return null;
            }
        }

        /// <summary>
        /// Copie d'un objectif avec une copie de son élément, pas encore atteinte.
        /// </summary>
        public static ObjectifARealiser GetCopyObjectif(ObjectifARealiser objectif)
        {
            return new ObjectifARealiser
            {
                ElementDESystemeAAccomplir = objectif.ElementDESystemeAAccomplir == null ? null : objectif.ElementDESystemeAAccomplir.Clone(),
                EstAtteint = false
            };
        }
    }
}
