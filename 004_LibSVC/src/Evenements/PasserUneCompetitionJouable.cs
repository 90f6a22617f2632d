/*
 * Marks a competition as playable from the next season. Start loads the competition named by
 * Arg_id, stores the simulation type carried in Arg_id2 and persists it. For a club competition it
 * then gathers the competition's teams plus the playable teams associated with them, and passes
 * the whole list to DefinirObjectifsNouvellesEquipesJouables. Other kinds of competition only get
 * the simulation type update.
 */
using LibMETIER.Competitions;
using System.Linq;
using LibMETIER.Competitions.Clubs;
using System.Collections.Generic;
using LibMETIER.Equipes;
using LibMEMOIRE.Partie;
using LibMEMOIRE;

namespace LibSVC.Evenements
{
    public class PasserUneCompetitionJouable : LibMETIER.Evenements.FonctionEvenement
    {
        public PasserUneCompetitionJouable()
        {
            Nom = "competitionJouableAPartirDeLaSaisonProchaine";
        }
        public override LibMETIER.Evenements.RepEvenement Start(LibMETIER.Evenements.ReqEvenement req)
        {
            LibMETIER.Evenements.RepEvenement resp = new LibMETIER.Evenements.RepEvenement();
            var competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(req.Evenement.Arg_id);
            competition.TypeDeSimulation = (byte)req.Evenement.Arg_id2; //on a la possibilité de préciser le TypeDeSimulation lors de la collecte d'une compet
            LibSVC.Competitions.Competitions_SVC.MettreAJourLeTypeDeSimulationDUneCompetition(competition);
            if (competition is CompetitionClub) //donc ici la compét est jouable
            {
                var listeDesEquipesX = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParChampionnat(competition.Id).Cast<LibMETIER.Equipes.Equipe>().ToList();
                //Récupère la liste des équipes manuelles liées à l'équipe qui vient de devenir jouable 
                for (int i = 0; i < listeDesEquipesX.Count; i++)
                {
                    // Count is read again on every pass, so teams appended here are visited in
                    // turn, and their own associated playable teams are appended as well.
                    listeDesEquipesX.AddRange(listeDesEquipesX[i].EquipesAssociees.Select(u => LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(u.IdEquipe)).Where(u => LibSVC.Equipes.Equipes_SVC.EstCeQuUneEquipeEstJouable(u)).ToList());
                }

                LibSVC.Evenements.Evenements_SVC.DefinirObjectifsNouvellesEquipesJouables(listeDesEquipesX); 
            }
            return resp;
        }
    }
}
