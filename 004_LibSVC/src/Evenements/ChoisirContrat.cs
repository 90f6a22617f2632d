using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;
using LibSVC.Joueurs;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that settles a player contract choice from Arg_id and Arg_id2, passed through in
    /// order.
    /// </summary>
    public class ChoisirContrat : LibMETIER.Evenements.FonctionEvenement
    {
        public ChoisirContrat()
        {
            this.Nom = "choisir_contrat";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Contrats.GestionContrats.Choisir_contrat(req.Evenement.Arg_id, req.Evenement.Arg_id2);
            return rep;
        }
    }
}
