using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler at the deadline for the player's club to send a contract to the player Arg_id: its transfer offer is withdrawn.
    /// </summary>
    public class LimiteEnvoiContrat : LibMETIER.Evenements.FonctionEvenement
    {
        public LimiteEnvoiContrat()
        {
            this.Nom = "limite_envoi_contrat";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Contrats.Transfert_SVC.AnnulerUneOffreDeTransfert(req.Evenement.Arg_id, LibMEMOIRE.Partie.Partie_Memoire.Equipe_id);
            return rep;
        }
    }
}
