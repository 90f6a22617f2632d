using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that looks for coaches for national teams; CreerCalendrier schedules it three times
    /// at each season start.
    /// </summary>
    public class RecrutementCoachSelectionsNationales : LibMETIER.Evenements.FonctionEvenement
    {
        public RecrutementCoachSelectionsNationales()
        {
            this.Nom = "recrutementCoachSelectionsNationales";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Contrats.BesoinJoueurEquipe_SVC.RechercherLesCoachsDesSelectionsNationales();
            return rep;
        }
    }
}
