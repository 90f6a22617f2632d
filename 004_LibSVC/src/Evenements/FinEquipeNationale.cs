using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that ends the gathering of the national team given by Arg_id.
    /// </summary>
    public class FinEquipeNationale : LibMETIER.Evenements.FonctionEvenement
    {
        public FinEquipeNationale()
        {
            this.Nom = "fin_equipe_nationale";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Equipes.EquipesNationales_SVC.FinDuRassemblement(req.Evenement.Arg_id);
            return rep;
        }
    }
}
