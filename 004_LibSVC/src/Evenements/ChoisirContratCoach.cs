using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;
using LibSVC.Contrats;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that settles a coach contract choice; only Arg_id is used.
    /// </summary>
    public class ChoisirContratCoach : LibMETIER.Evenements.FonctionEvenement
    {
        public ChoisirContratCoach()
        {
            this.Nom = "choisir_contrat_coach";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            LibSVC.Contrats.GestionContrats.Choisir_contrat_coach(req.Evenement.Arg_id);
            return rep;
        }
    }
}
