using System.Linq;
using LibDAO.Competitions.Nationales;
using LibMETIER.Equipes;
using LibMETIER.Evenements;
using LibSVC.Equipes;
using LibSVC.Partie;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler placed a week before the season of the competition given by Arg_id: the league news
    /// names the favourite, the team with the best average: among its clubs, or for a competition of national teams (id
    /// from 10000) among the teams qualified this season.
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
            int id = req.Evenement.Arg_id;
            Equipe favori = (id < ChargementDonneesPartie_SVC.ID_MIN_COMPETITION_INTERNATIONALE ? EquipesClubs_SVC.RechercherEquipeParChampionnat(id).Cast<Equipe>()
                : CompetitionsNationales_DAO.RechercherEquipesQualifiees(id, Calculs.GetAnneeDebut()).Select(Equipes_SVC.RechercherEquipeParId))
                .OrderByDescending(u => Equipes_SVC.RechercherMoyenneEquipe(u.IdEquipe)).FirstOrDefault();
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
