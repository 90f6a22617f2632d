using System;

namespace LibMETIER.Contrats.RaisonsRefus
{
    /// <summary>
    /// Le joueur a peu de chances de jouer dans cette compétition, trop faible pour lui
    /// </summary>
    [Serializable]
    public class RefusDeJouerDansCetteCompetitionPeuDeChances : RaisonRefus
    {
        private int _idCompetition;

        public RefusDeJouerDansCetteCompetitionPeuDeChances(int id_competition)
            : base(255)
        {
            _idCompetition = id_competition;
        }

        /// <summary>La compétition où le joueur ne veut pas jouer</summary>
        public int IdCompetition { get { return _idCompetition; } }
    }
}
