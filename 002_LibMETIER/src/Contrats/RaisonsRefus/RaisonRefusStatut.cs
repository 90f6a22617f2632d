using System;

namespace LibMETIER.Contrats.RaisonsRefus
{
    /// <summary>
    /// Le statut proposé ne vaut pas ce que le joueur vaut
    /// </summary>
    [Serializable]
    public class RaisonRefusStatut : RaisonRefus
    {
        public RaisonRefusStatut(byte poids)
            : base(poids)
        {
        }
    }
}
