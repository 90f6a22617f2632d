using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;
using LibSVC.Messageries;

namespace LibSVC.Evenements
{
    public class FinDesTravaux : LibMETIER.Evenements.FonctionEvenement
    {
        public FinDesTravaux()
        {
            this.Nom = "finDesTravaux";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            // Only Arg_id, Arg_id2, Arg_id4, Arg_id5 and Arg_id10 are passed on. The other event
            // arguments are not read.
            LibSVC.Evenements.Evenements_SVC.FinirDesTravaux(
                req.Evenement.Arg_id,
                req.Evenement.Arg_id2,
                req.Evenement.Arg_id4,
                req.Evenement.Arg_id5,
                req.Evenement.Arg_id10);

            // The message is sent after the works call, with Arg_id as its sixth argument and
            // zeros in the remaining numeric slots.
            LibSVC.Messageries.Messagerie_SVC.envoyerEmail(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT"), LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_139"), (int)LibSVC.Messageries.Messagerie_SVC.MessagesPrevus.fin_des_travaux, 0, req.Evenement.Arg_id, 0, 0, 0, 0, 0, 0, 0);
            return rep;
        }
    }
}
