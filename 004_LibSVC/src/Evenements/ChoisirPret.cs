using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that settles a loan choice from Arg_id and Arg_id2, passed through in order.
    /// </summary>
    public class ChoisirPret : LibMETIER.Evenements.FonctionEvenement
    {
        public ChoisirPret()
        {
            this.Nom = "choisir_pret";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Evenements.Evenements_SVC.ChoisirPret(req.Evenement.Arg_id, req.Evenement.Arg_id2);
            return rep;
        }
    }
}
