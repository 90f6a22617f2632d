using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that draws the order of the draft of the competition given by Arg_id and stores it.
    /// </summary>
    public class GenererTirageAuSortDraft : LibMETIER.Evenements.FonctionEvenement
    {
        public GenererTirageAuSortDraft()
        {
            this.Nom = "GenererTirageAuSortDraft";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Competitions.Clubs.Drafts_SVC.GenererTirageAuSortDraft(req.Evenement.Arg_id);
            return rep;
        }
    }
}
