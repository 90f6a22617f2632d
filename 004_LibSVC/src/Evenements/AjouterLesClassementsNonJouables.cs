/*
 * Event handler that, when started, calls Evenements_SVC.AjouterLesClassementsNonJouables with no
 * arguments and ignores the request. It returns a new RepEvenement with nothing set, and the
 * constructor sets Nom.
 */
using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Evenements;
using LibSVC.Equipes;
using LibSVC.Messageries;

namespace LibSVC.Evenements
{
    public class AjouterLesClassementsNonJouables : LibMETIER.Evenements.FonctionEvenement
    {
        public AjouterLesClassementsNonJouables()
        {
            this.Nom = "ajouterLesClassementsNonJouables";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Evenements.Evenements_SVC.AjouterLesClassementsNonJouables();
            return rep;
        }
    }
}
