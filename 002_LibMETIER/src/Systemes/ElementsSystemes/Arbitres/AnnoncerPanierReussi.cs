using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// L'arbitre valide un panier en regardant la table de marque : le geste des trois points pour
    /// un tir à trois points, celui d'un panier sinon.
    /// </summary>
    public class AnnoncerPanierReussi : AnnonceArbitre
    {
        private readonly byte _points;

        public override bool DoitPossederLaBalle => false;

        public override int ValeurInteger => 176;

        public AnnoncerPanierReussi(byte points)
        {
            _points = points;
            _AnimationChoisie = points == 3 ? Arbitres_CONSTANTES.AnnoncerPanier3Points : Arbitres_CONSTANTES.AnnoncerPanier2Points;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            return FaireUnGeste(requete, new Position(Terrain_CONSTANTES.POSITION_TABLE_DE_MARQUE));
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            return new AnimationToDisplay(_AnimationChoisie, 1f, new Position(Terrain_CONSTANTES.POSITION_TABLE_DE_MARQUE));
        }

        public override string ToString()
        {
            return "announces a basket of " + _points + " point(s)";
        }
    }
}
