/*
 * Defines the midcourt restart as an ActionFuture tied to a MatchJoue parent. Its
 * MettreEnPlaceLAction override has no statements, so calling it leaves the match state as it was.
 */
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Matchs.ActionsFutures
{
    public class RemiseEnJeuMilieu : ActionFuture
    {
        public RemiseEnJeuMilieu(MatchJoue _parent) : base(_parent) { }

        public override void MettreEnPlaceLAction()
        {
        }
    }
}
