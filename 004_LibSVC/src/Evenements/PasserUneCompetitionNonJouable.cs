using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Evenements;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;

namespace LibSVC.Evenements
{
    public class PasserUneCompetitionNonJouable: LibMETIER.Evenements.FonctionEvenement
    {
        public PasserUneCompetitionNonJouable()
        {
            this.Nom = "competitionNonJouableAPartirDeLaSaisonProchaine";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibMETIER.Competitions.Competition competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(req.Evenement.Arg_id);
            // The loaded object is changed first, so MettreAJourLeTypeDeSimulationDUneCompetition
            // receives the Progressif value, stored as a byte.
            competition.TypeDeSimulation = (byte)LibSVC.Competitions.Competitions_SVC.TypesSimulationCompetition.Progressif;
            LibSVC.Competitions.Competitions_SVC.MettreAJourLeTypeDeSimulationDUneCompetition(competition);
            return rep;
        }
    }
}
