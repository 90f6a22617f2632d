using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that ends an observation: the scout Arg_id2 reports on the player Arg_id (Arg_id3 the data, Arg_id4 the end date in seconds, Arg_id5 the origin).
    /// </summary>
    public class NouveauRapportObservation : LibMETIER.Evenements.FonctionEvenement
    {
        public NouveauRapportObservation()
        {
            this.Nom = "nouveau_rapport_observation";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Scouting.Scouting_SVC.Nouveau_rapport_observation(req.Evenement.Arg_id, req.Evenement.Arg_id2, req.Evenement.Arg_id3, req.Evenement.Arg_id4, req.Evenement.Arg_id5);
            return rep;
        }
    }
}
