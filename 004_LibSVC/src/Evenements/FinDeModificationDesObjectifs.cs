using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;
using LibMETIER.Objectifs;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that closes the window for changing objectives; the whole request is passed so the
    /// service can read its arguments.
    /// </summary>
    public class FinDeModificationDesObjectifs : LibMETIER.Evenements.FonctionEvenement
    {
        public FinDeModificationDesObjectifs()
        {
            this.Nom = "finDeModificationDesObjectifs";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Objectifs.Objectifs_SVC.MettreLaFinDePossibiliteDeChangerLEvenement(req);
            return rep;
        }
    }
}
