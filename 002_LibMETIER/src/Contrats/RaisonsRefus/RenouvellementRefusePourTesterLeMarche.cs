using System;

namespace LibMETIER.Contrats.RaisonsRefus
{
    /// <summary>
    /// Le joueur refuse de prolonger pour voir ce que les autres équipes lui proposeront
    /// </summary>
    [Serializable]
    public class RenouvellementRefusePourTesterLeMarche : RaisonRefus
    {
        public RenouvellementRefusePourTesterLeMarche()
            : base(255)
        {
        }
    }
}
