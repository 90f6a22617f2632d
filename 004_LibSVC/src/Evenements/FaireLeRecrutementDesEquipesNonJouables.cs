using LibDAO.Evenements;
using LibMETIER.Equipes;
using LibMETIER.Evenements;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Messageries;

namespace LibSVC.Evenements
{
    public class FaireLeRecrutementDesEquipesNonJouables: LibMETIER.Evenements.FonctionEvenement
    {
        public FaireLeRecrutementDesEquipesNonJouables()
        {
            this.Nom = "faireLeRecrutementDesEquipesNonJouables";
        }
        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Contrats.GestionContrats.FaireLeRecrutementDesEquipesNonJouables();
            // This runs after the recruitment, with both flags set to true.
            LibSVC.Contrats.GestionContrats.FaireLAffectationDesEquipesDeJeunes(true, true);
            return rep;
        }
    }
}
