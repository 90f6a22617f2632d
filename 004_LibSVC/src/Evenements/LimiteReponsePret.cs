using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler at the deadline to answer the loan offer Arg_id on the player Arg_id2 (Arg_id3 the team): the offer lapses.
    /// </summary>
    public class LimiteReponsePret : LibMETIER.Evenements.FonctionEvenement
    {
        public LimiteReponsePret()
        {
            this.Nom = "limite_reponse_pret";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Contrats.Pret_SVC.DateButoireReponsePret(req.Evenement.Arg_id, req.Evenement.Arg_id2, req.Evenement.Arg_id3);
            return rep;
        }
    }
}
