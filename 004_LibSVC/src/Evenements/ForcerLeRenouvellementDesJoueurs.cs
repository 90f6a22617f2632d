/*
 * Renews player contracts for every team in the competition given by the event's Arg_id, except
 * the team held in Partie_Memoire.Equipe_id. Start opens a database transaction and loads the
 * competition and its average-level record for the competition's reputation and sex. It also loads
 * whether the championship is playable and the competition's teams. It then hands each team, with
 * its current contracts, to one of two GestionContrats renewal routines chosen by TypeRecrutement.
 * Any exception is logged through Monitoring and not rethrown; after the try block the transaction
 * is committed and a new, unfilled response is returned.
 */
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;
using System;
using System.Collections.Generic;

namespace LibSVC.Evenements
{
    public class ForcerLeRenouvellementDesJoueurs : LibMETIER.Evenements.FonctionEvenement
    {
        public ForcerLeRenouvellementDesJoueurs()
        {
            Nom = "forcerLeRenouvellementDesJoueurs";
        }
        public override LibMETIER.Evenements.RepEvenement Start(LibMETIER.Evenements.ReqEvenement req)
        {
            LibMETIER.Evenements.RepEvenement resp = new LibMETIER.Evenements.RepEvenement();

            // The connection is kept so that this same transaction can be committed once the loop
            // is done.
            var connection = LibBDD.Connexion_Bdd.CommencerTransaction();
            try
            {
                var competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(req.Evenement.Arg_id);
                _ = LibMEMOIRE.Partie.Partie_Memoire.random;
                CompetitionNiveauMoyenPro niveau_de_competition = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(competition.Reputation, competition.Sexe);
                // Computed once for the competition and passed unchanged to the renewal of every
                // team.
                var estClassee = LibSVC.Competitions.Competitions_SVC.EstCeQueLeChampionnatEstJouable(req.Evenement.Arg_id);
                var listeEquipes = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParChampionnat(req.Evenement.Arg_id);
                listeEquipes.RemoveAll(u => u.IdEquipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id); //on le fait vite pour l'equipe du joueur, sinon no match idk
                // Teams are handled in list order, and each team's contracts are loaded fresh just
                // before its renewal.
                for (int i = 0; i < listeEquipes.Count; i++)
                {
                    List<LibMETIER.Contrats.ContratJoueur> listeContratsEquipe = LibSVC.Contrats.Contrats_SVC.RechercherContratsEquipe(listeEquipes[i].IdEquipe);
                    switch (listeEquipes[i].TypeRecrutement)
                    {
                        case 1:
                            // TypeRecrutement 1 uses the MELTANIA renewal path. Every other value uses
                            // the non-MELTANIA path. The same level value is passed for both level
                            // arguments.
                            LibSVC.Contrats.GestionContrats.RenouvelerEquipeMELTANIA(listeEquipes[i], listeContratsEquipe, niveau_de_competition, niveau_de_competition, competition, estClassee);
                            break;
                        default:
                            LibSVC.Contrats.GestionContrats.RenouvelerEquipeNonMELTANIA(listeEquipes[i], listeContratsEquipe, niveau_de_competition, niveau_de_competition, competition, estClassee);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            LibBDD.Connexion_Bdd.CommiterTransaction(connection);
            return resp;
        }

    }
}
