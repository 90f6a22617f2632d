using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler at the end of the window after an accepted transfer of the player Arg_id with the team Arg_id2: what is still pending lapses.
    /// </summary>
    public class FinEnvoiOffresTransfert : LibMETIER.Evenements.FonctionEvenement
    {
        public FinEnvoiOffresTransfert()
        {
            this.Nom = "fin_envoi_offres_transfert";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Contrats.Transfert_SVC.DateButoireTransfert(req.Evenement.Arg_id, req.Evenement.Arg_id2, req.SQLiteConnection);
            return rep;
        }
    }
}
