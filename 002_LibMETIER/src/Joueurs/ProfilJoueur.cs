using System.Collections.Generic;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Un profil de joueur (shooteur, défenseur ...) : ses caractéristiques principales, secondaires
    /// et tertiaires (index de JoueurAttributs.GetAttribut)
    /// </summary>
    public class ProfilJoueur
    {
        private int _id;
        private List<byte> _attributsPrincipaux;
        private List<byte> _attributsSecondaires;
        private List<byte> _attributsTertiaires;

        public ProfilJoueur(int id, List<byte> attributs_principaux, List<byte> attributs_secondaires, List<byte> attributs_tertiaires)
        {
            _id = id;
            _attributsPrincipaux = attributs_principaux ?? new List<byte>();
            _attributsSecondaires = attributs_secondaires ?? new List<byte>();
            _attributsTertiaires = attributs_tertiaires ?? new List<byte>();
        }

        public int Id { get { return _id; } }

        public List<byte> RechercherTousLesAttributsPrincipaux() { return new List<byte>(_attributsPrincipaux); }
        public List<byte> RechercherTousLesAttributsSecondaires() { return new List<byte>(_attributsSecondaires); }
        public List<byte> RechercherTousLesAttributsTertiaires() { return new List<byte>(_attributsTertiaires); }

        /// <summary>
        /// Le degré de la caractéristique dans le profil : 1 principale, 2 secondaire, 3 tertiaire,
        /// 0 si le profil ne la travaille pas
        /// </summary>
        public byte RechercherAttribut(byte type_attribut)
        {
            if (_attributsPrincipaux.Contains(type_attribut)) return 1;
            if (_attributsSecondaires.Contains(type_attribut)) return 2;
            if (_attributsTertiaires.Contains(type_attribut)) return 3;
            return 0;
        }

        /// <summary>
        /// Vrai si les deux notes du joueur à partir de debut (ses notes triées de la meilleure à la
        /// moins bonne) sont des caractéristiques principales du profil
        /// </summary>
        public bool EstCeQueLeJoueurEstDeCeProfil(List<AttributePlayer> notes_triees, int debut)
        {
            if (notes_triees == null || notes_triees.Count < debut + 2)
                return false;
            return _attributsPrincipaux.Contains(notes_triees[debut].Item1) && _attributsPrincipaux.Contains(notes_triees[debut + 1].Item1);
        }
    }
}
