using System;

namespace LibMETIER.Contrats.RaisonsRefus
{
    /// <summary>
    /// Une raison pour laquelle un joueur refuse un contrat, avec son poids dans le refus ; les
    /// raisons d'un refus sont jointes au message qui l'annonce
    /// </summary>
    [Serializable]
    public abstract class RaisonRefus
    {
        private byte _poids;

        protected RaisonRefus(byte poids)
        {
            _poids = poids;
        }

        /// <summary>Ce que pèse la raison dans le refus (de 0 à 255, plus c'est haut plus elle compte)</summary>
        public byte Poids { get { return _poids; } }
    }
}
