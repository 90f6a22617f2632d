using System;

namespace LibMETIER.Contrats.RaisonsRefus
{
    /// <summary>
    /// Le contrat est trop court
    /// </summary>
    [Serializable]
    public class RaisonRefusTropCourt : RaisonRefus
    {
        public RaisonRefusTropCourt(byte poids)
            : base(poids)
        {
        }
    }
}
