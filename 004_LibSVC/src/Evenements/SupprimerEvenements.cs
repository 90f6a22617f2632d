using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Monthly handler that purges the events dated more than three days before the current date.
    /// </summary>
    public class SupprimerEvenements : LibMETIER.Evenements.FonctionEvenement
    {
        public SupprimerEvenements()
        {
            this.Nom = "SupprimerEvenements";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            Evenements_SVC.SupprimerEvenements(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);
            return rep;
        }
    }
}
