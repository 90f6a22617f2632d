using System.Linq;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler placed a week before the season of the competition given by Arg_id: the league news
    /// names the favourite, the team with the best average.
    /// </summary>
    public class Pronostic : LibMETIER.Evenements.FonctionEvenement
    {
        public Pronostic()
        {
            this.Nom = "pronostic";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            EquipeClub favori = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParChampionnat(req.Evenement.Arg_id)
                .OrderByDescending(u => LibSVC.Equipes.EquipesClubs_SVC.GetMoyenneEquipe(u.IdEquipe)).FirstOrDefault();
            // A competition without teams has no favourite, and no news is published.
            if (favori != null)
            {
                string titre = LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_PRONOSTIC").Replace("#t1", favori.NomCourtEquipe);
                LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, req.Evenement.Arg_id, titre, 3, favori.IdEquipe, 0, 0, 0, 0, 0, 0, 0, 0);
            }
            return rep;
        }
    }
}
