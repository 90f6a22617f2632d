using System;

namespace LibMETIER.Contrats.RaisonsRefus
{
    /// <summary>
    /// Le salaire proposé est trop bas
    /// </summary>
    [Serializable]
    public class RaisonRefusSalaireTropBas : RaisonRefus
    {
        public RaisonRefusSalaireTropBas(byte poids)
            : base(poids)
        {
        }
    }
}
