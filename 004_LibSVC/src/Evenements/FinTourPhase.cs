using LibDAO.Competitions;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Evenements;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;

namespace LibSVC.Evenements
{
    public class FinTourPhase : LibMETIER.Evenements.FonctionEvenement
    {
        public FinTourPhase()
        {
            this.Nom = "fin_tour_phase";
        }


        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibMETIER.Competitions.Competition competition = Competitions.Competitions_SVC.RechercherCompetitionParId(req.Evenement.Arg_id);
            LibMETIER.Competitions.Phases.PhaseCompetition phaseATerminer = competition.Regles.RechercherPhaseDepuisId(req.Evenement.Arg_id3, true);

            // If no phase is found for Arg_id3, the handler does nothing.
            if (phaseATerminer != null)
            {
                // Arg_id2 is cast to byte, so only values from 0 to 255 pass through unchanged.
                phaseATerminer.CreerCalendrierTourSuivant(competition, (byte)req.Evenement.Arg_id2, req.Evenement.Arg_id4);
            }
            return rep;
        }
    }
}
