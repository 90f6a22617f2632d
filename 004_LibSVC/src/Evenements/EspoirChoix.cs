using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Design;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that settles a youth prospect choice using the connection supplied with the request.
    /// </summary>
    public class EspoirChoix: LibMETIER.Evenements.FonctionEvenement
    {
        public EspoirChoix()
        {
            this.Nom = "espoir_choix";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();

            LibSVC.Contrats.GestionContrats.Espoir_choix(req.SQLiteConnection, req.Evenement.Arg_id);
            return rep;
        }
    }
}
