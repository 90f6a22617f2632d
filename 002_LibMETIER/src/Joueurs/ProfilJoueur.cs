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
    }
}
