using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Evenements;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that ends a competition phase given by Arg_id and Arg_id2.
    /// </summary>
    public class FinPhase: LibMETIER.Evenements.FonctionEvenement
    {
        public FinPhase()
        {
            this.Nom = "fin_phase";
        }


        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Competitions.Phases.Phases_SVC.TerminerUnePhase(req.Evenement.Arg_id, req.Evenement.Arg_id2);
            return rep;
        }
    }
}
