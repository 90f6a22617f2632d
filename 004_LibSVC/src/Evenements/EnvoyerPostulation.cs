using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that analyses a coach application; the arguments are passed swapped, Arg_id2 first
    /// and then Arg_id.
    /// </summary>
    public class EnvoyerPostulation: LibMETIER.Evenements.FonctionEvenement
    {
        public EnvoyerPostulation()
        {
            this.Nom = "envoyer_postulation";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            LibSVC.Coachs.Coachs_SVC.AnalyserPostulationCoach(req.Evenement.Arg_id2, req.Evenement.Arg_id);
            return rep;
        }
    }
}
