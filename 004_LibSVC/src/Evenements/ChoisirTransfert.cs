using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that settles a transfer choice from Arg_id and Arg_id2, passed through in order.
    /// </summary>
    public class ChoisirTransfert : LibMETIER.Evenements.FonctionEvenement
    {
        public ChoisirTransfert()
        {
            this.Nom = "choisir_transfert";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            LibSVC.Evenements.Evenements_SVC.ChoisirTransfert(req.Evenement.Arg_id, req.Evenement.Arg_id2);
            return rep;
        }
    }
}
