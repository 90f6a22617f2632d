using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Season event: runs the trade analysis for every MELTANIA-style team. It takes no arguments from
    /// the request.
    /// </summary>
    public class ForcerLesTradesPourLesEquipesMELTANIA : LibMETIER.Evenements.FonctionEvenement
    {
        public ForcerLesTradesPourLesEquipesMELTANIA()
        {
            Nom = "forcerLesTradesPourLesEquipesMELTANIA";
        }
        public override LibMETIER.Evenements.RepEvenement Start(LibMETIER.Evenements.ReqEvenement req)
        {
            LibMETIER.Evenements.RepEvenement resp = new LibMETIER.Evenements.RepEvenement();
            
            // No transaction is opened here, unlike the renewal event.
            LibSVC.Contrats.GestionContrats.GenererAnalyseToutesLesEquipesTradeMELTANIA();
            
            return resp;
        }

    }
}
