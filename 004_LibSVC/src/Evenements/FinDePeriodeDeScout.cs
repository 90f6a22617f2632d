using LibDAO.Evenements;
using LibMETIER.Evenements;
using LibMETIER.Scouting;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that ends a scouting period; Arg_id and Arg_id2 are passed through in order to the
    /// scouting service.
    /// </summary>
    public class FinDePeriodeDeScout: LibMETIER.Evenements.FonctionEvenement
    {
        public FinDePeriodeDeScout()
        {
            this.Nom = "fin_periode_scout";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Scouting.Scouting_SVC.FinDePeriodeDeScoutSurUnpays(req.Evenement.Arg_id, req.Evenement.Arg_id2);
            return rep;
        }
    }
}
