using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;
using LibMETIER.Matchs;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that brings the team given by Arg_id back from holidays.
    /// </summary>
    public class RetourDeVacances : LibMETIER.Evenements.FonctionEvenement
    {
        public RetourDeVacances()
        {
            this.Nom = "retourDeVacances";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            Equipes.EquipesClubs_SVC.FaireRevenirUneEquipeDeVacances(req.Evenement.Arg_id);
            return rep;
        }
    }
}
