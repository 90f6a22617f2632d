using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions.MELTANIA;
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    public class ChoisirTrade: LibMETIER.Evenements.FonctionEvenement
    {
        public ChoisirTrade()
        {
            this.Nom = "choisir_trade";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibMETIER.Competitions.MELTANIA.Trade_MELTANIA trade = LibSVC.Contrats.ContratMELTANIA_SVC.rechercherTradeParId(req.Evenement.Arg_id);
            // The status is set before ChoisirTrade runs, so that call receives the trade already
            // marked Selectionne, stored as a byte.
            trade.Accepte_idt1 = (byte)LibSVC.Competitions.MELTANIA.Trade_MELTANIA_SVC.StatusTrade.Selectionne;
            LibSVC.Contrats.ContratMELTANIA_SVC.ChoisirTrade(trade);
            return rep;
        }
    }
}
