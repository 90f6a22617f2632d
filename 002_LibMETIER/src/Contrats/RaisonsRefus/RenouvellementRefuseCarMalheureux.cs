using System;

namespace LibMETIER.Contrats.RaisonsRefus
{
    /// <summary>
    /// Le joueur refuse de prolonger : il n'est pas heureux dans l'équipe
    /// </summary>
    [Serializable]
    public class RenouvellementRefuseCarMalheureux : RaisonRefus
    {
        public RenouvellementRefuseCarMalheureux()
            : base(255)
        {
        }
    }
}
