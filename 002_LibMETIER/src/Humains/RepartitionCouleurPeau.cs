using System;
using System.Collections.Generic;
using LibCONSTANTES.Humains;

namespace LibMETIER.Humains
{
    /// <summary>
    /// La part de chaque couleur de peau (Couleurs_Peau_CONSTANTES) parmi les habitants d'un pays
    /// </summary>
    public class RepartitionCouleurPeau
    {
        private int _idPays;
        private Dictionary<byte, int> _poidsParCouleur;

        /// <summary>
        /// La répartition d'un pays
        /// </summary>
        /// <param name="id_pays">Le pays</param>
        /// <param name="poids_par_couleur">Le poids de chaque couleur de peau ; sans répartition, tous sont blancs</param>
        public RepartitionCouleurPeau(int id_pays, Dictionary<byte, int> poids_par_couleur)
        {
            _idPays = id_pays;
            _poidsParCouleur = poids_par_couleur ?? new Dictionary<byte, int>();
        }

        /// <summary>
        /// Tire une couleur de peau au hasard selon les poids (blanc sans répartition)
        /// </summary>
        public byte RechercherCouleurDePeau(Random random)
        {
            int total = 0;
            foreach (int poids in _poidsParCouleur.Values)
                total += Math.Max(poids, 0);
            if (total == 0)
                return Couleurs_Peau_CONSTANTES.COULEUR_BLANC;

            int tirage = random.Next(0, total);
            foreach (KeyValuePair<byte, int> couleur in _poidsParCouleur)
            {
                tirage -= Math.Max(couleur.Value, 0);
                if (tirage < 0)
                    return couleur.Key;
            }
            return Couleurs_Peau_CONSTANTES.COULEUR_BLANC;
        }

        public int IdPays { get { return _idPays; } }
    }
}
