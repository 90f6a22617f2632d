using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler at the deadline to answer the transfer offer Arg_id on the player Arg_id2 (Arg_id3 the team): the offer lapses.
    /// </summary>
    public class LimiteReponseTransfert : LibMETIER.Evenements.FonctionEvenement
    {
        public LimiteReponseTransfert()
        {
            this.Nom = "limite_reponse_transfert";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Contrats.Transfert_SVC.DateButoireReponseTransfert(req.Evenement.Arg_id, req.Evenement.Arg_id2, req.Evenement.Arg_id3, req.SQLiteConnection);
            return rep;
        }
    }
}
