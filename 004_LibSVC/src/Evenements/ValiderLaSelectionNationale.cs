using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Evenements;
using LibSVC.Equipes;

namespace LibSVC.Evenements
{
    public class ValiderLaSelectionNationale : LibMETIER.Evenements.FonctionEvenement
    {
        public ValiderLaSelectionNationale()
        {
            this.Nom = "validerLaSelectionNationale";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            // Any other Arg_id leaves the handler with no effect, and it returns an empty reply.
            if (LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId == req.Evenement.Arg_id)
            {
                LibSVC.Equipes.EquipesNationales_SVC.EnvoyerUnMessagePourValiderLaSelection(req.Evenement.Arg_id);
            }

            return rep;
        }
    }
}
