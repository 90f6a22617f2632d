using LibMETIER.Evenements;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler giving the board's answer to the enlargement of the arena of the club Arg_id: accepted, the works start.
    /// </summary>
    public class SimuAgrandissementSalleAccepte : LibMETIER.Evenements.FonctionEvenement
    {
        public SimuAgrandissementSalleAccepte()
        {
            this.Nom = "simuagrandissementsalleaccepte";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibMETIER.Equipes.Salle.SalleXML salle = EquipesClubs_SVC.RechercherEquipeParId(req.Evenement.Arg_id).Salle;
            Salle_SVC.setEnTravaux(salle.IdEquipe, salle.IdSalle, true);
            // Only the player's club is told by its board.
            if (req.Evenement.Arg_id == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
            {
                LibSVC.Messageries.Messagerie_SVC.envoyerEmail(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT"), LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_AGRANDISSEMENT_SALLE_ACCEPTE"), 0, 0, req.Evenement.Arg_id, 0, 0, 0, 0, 0, 0, 0);
            }
            return rep;
        }
    }
}
