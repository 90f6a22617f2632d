using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler giving the board's answer to the enlargement of the arena of the club Arg_id: refused.
    /// </summary>
    public class SimuAgrandissementSalleRefuse : LibMETIER.Evenements.FonctionEvenement
    {
        public SimuAgrandissementSalleRefuse()
        {
            this.Nom = "simuagrandissementsallerefuse";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            // Only the player's club is told by its board.
            if (req.Evenement.Arg_id == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
            {
                LibSVC.Messageries.Messagerie_SVC.envoyerEmail(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT"), LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_AGRANDISSEMENT_SALLE_REFUSE"), 0, 0, req.Evenement.Arg_id, 0, 0, 0, 0, 0, 0, 0);
            }
            return rep;
        }
    }
}
