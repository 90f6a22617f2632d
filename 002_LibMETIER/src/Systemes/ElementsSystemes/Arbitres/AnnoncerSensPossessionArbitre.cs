using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// L'arbitre indique le sens de la possession : il tend le bras vers le panier attaqué par
    /// l'équipe qui a le ballon, le droit ou le gauche selon le côté du terrain où il se tient.
    /// </summary>
    public class AnnoncerSensPossessionArbitre : AnnonceArbitre
    {
        public override bool DoitPossederLaBalle => false;

        public override int ValeurInteger => 177;

        public AnnoncerSensPossessionArbitre()
        {
            _AnimationChoisie = Arbitres_CONSTANTES.AnnoncerSensPossessionBrasDroit;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotArbitre req = (ReqFaitTonBoulotArbitre)requete;
            if (NombreIterations == 0)
            {
                // Face au terrain, le bras droit montre le panier de droite depuis la touche du bas
                // (y = 0) et celui de gauche depuis la touche du haut.
                bool basDuTerrain = req.ArbitreConcerne.GetLastPosition().Y < Terrain_CONSTANTES.DimensionTerrainHauteur / 2;
                _AnimationChoisie = basDuTerrain == req.Parent.Score.IsDroite ? Arbitres_CONSTANTES.AnnoncerSensPossessionBrasDroit : Arbitres_CONSTANTES.AnnoncerSensPossessionBrasGauche;
            }
            return FaireUnGeste(requete, req.Parent.GetPositionCible(req.Parent.Score.IsDroite));
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            return new AnimationToDisplay(_AnimationChoisie, 1f, matchParent.GetPositionCible(matchParent.Score.IsDroite));
        }

        public override string ToString()
        {
            return "announces the possession direction";
        }
    }
}
