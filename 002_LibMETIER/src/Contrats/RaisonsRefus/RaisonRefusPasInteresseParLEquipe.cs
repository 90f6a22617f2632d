using System;

namespace LibMETIER.Contrats.RaisonsRefus
{
    /// <summary>
    /// Le joueur ne s'intéresse pas à l'équipe
    /// </summary>
    [Serializable]
    public class RaisonRefusPasInteresseParLEquipe : RaisonRefus
    {
        public RaisonRefusPasInteresseParLEquipe(byte poids)
            : base(poids)
        {
        }
    }
}
