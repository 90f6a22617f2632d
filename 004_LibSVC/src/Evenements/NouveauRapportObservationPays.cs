using LibDAO.Evenements;
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that produces a new country observation report from Arg_id2; Arg_id is not used.
    /// </summary>
    public class NouveauRapportObservationPays : LibMETIER.Evenements.FonctionEvenement
    {
        public NouveauRapportObservationPays()
        {
            this.Nom = "nouveau_rapport_observation_pays";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Scouting.Scouting_SVC.Nouveau_rapport_observation_pays(req.Evenement.Arg_id2);

            return rep;
        }
    }
}
