using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that gathers the national team given by Arg_id before its competition.
    /// </summary>
    public class ReunionEquipeNationale : LibMETIER.Evenements.FonctionEvenement
    {
        public ReunionEquipeNationale()
        {
            this.Nom = "reunion_equipe_nationale";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Equipes.EquipesNationales_SVC.FaireLaReunionDeLEquipe(LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(req.Evenement.Arg_id));
            return rep;
        }
    }
}
