using System;

namespace LibMETIER.Contrats.RaisonsRefus
{
    /// <summary>
    /// Le joueur ne jouera pas dans cette compétition, quoi qu'on lui propose : elle est trop faible pour lui
    /// </summary>
    [Serializable]
    public class RefusDeJouerDansCetteCompetitionAucuneChance : RaisonRefus
    {
        private int _idCompetition;

        public RefusDeJouerDansCetteCompetitionAucuneChance(int id_competition)
            : base(255)
        {
            _idCompetition = id_competition;
        }

        /// <summary>La compétition où le joueur ne veut pas jouer</summary>
        public int IdCompetition { get { return _idCompetition; } }
    }
}
