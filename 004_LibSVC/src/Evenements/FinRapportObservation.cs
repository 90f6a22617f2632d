using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that closes the report of the scout Arg_id2 on the player Arg_id and tells the club.
    /// </summary>
    public class FinRapportObservation : LibMETIER.Evenements.FonctionEvenement
    {
        public FinRapportObservation()
        {
            this.Nom = "fin_rapport_observation";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Scouting.Scouting_SVC.TerminerUnRapportSurUnJoueur(req.Evenement.Arg_id, req.Evenement.Arg_id2, true);
            return rep;
        }
    }
}
