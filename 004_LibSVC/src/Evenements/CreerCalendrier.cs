using LibDAO.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;
using LibSVC.Equipes;
using LibSVC.Joueurs;

namespace LibSVC.Evenements
{
    public class CreerCalendrier: LibMETIER.Evenements.FonctionEvenement
    {
        public CreerCalendrier()
        {
            this.Nom = "calendrier";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            // This event, for the non-playable teams' recruitment, is queued 55 days after the
            // current date, with 0 as first argument.
            Evenements_SVC.AjouterEvenement(0, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.AddDays(55), new LibSVC.Evenements.FaireLeRecrutementDesEquipesNonJouables());

            LibSVC.Joueurs.Generations_Joueurs_SVC.GenererDesAgentsLibresEnDebutDeSaison();
            LibSVC.Equipes.Equipes_SVC.PreparationFormeEquipesNonJouables();

            // Coach recruitment is queued three times, on days 1, 10 and 20 after the current
            // date, and each event gets its own instance.
            Evenements_SVC.AjouterEvenement(0, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.AddDays(1), new RecrutementCoachSelectionsNationales());
            Evenements_SVC.AjouterEvenement(0, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.AddDays(10), new RecrutementCoachSelectionsNationales());
            Evenements_SVC.AjouterEvenement(0, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.AddDays(20), new RecrutementCoachSelectionsNationales());

            // This runs with a null argument, after the events above are queued.
            Evenements_SVC.creer_calendrier(null);
            LibSVC.Competitions.Regles.PeriodesRecrutement_SVC.GenererLesPeriodesDeRecrutementExactes();
            LibSVC.Contrats.GestionContrats.GenererAnalyseToutesLesEquipesJeunes();
            return rep;
        }
    }
}
