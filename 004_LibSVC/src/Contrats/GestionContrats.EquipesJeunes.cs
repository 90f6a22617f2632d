/*
 * Assigns free players to youth club teams under two schemes. The non-playable scheme groups teams
 * by championship and sex, then by country. It queues each team once per missing player up to a
 * target count, giving the more renowned teams of a country the earlier turns. It then signs one
 * free compatriot player per turn from a shared list, so no player is signed twice. The playable
 * scheme asks the team-need service to make offers to free youth players, inside one database
 * transaction. A last method renews a coach's club contract and then either mails the game's own
 * coach or schedules the coach's contract choice.
 */
using System;
using LibBDD;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Joueurs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibDAO.Joueurs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Joueurs;
using LibSVC.Joueurs;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Equipes.Clubs;

namespace LibSVC.Contrats
{
    public partial class GestionContrats
    {
        /// <summary>
        /// Entry point for the non-playable scheme. The two flags are passed to the team search to
        /// select playable and/or non-playable teams. When equipesBloquees is null, every team
        /// found is processed. Otherwise only teams whose IdEquipe appears in that list are kept.
        /// Any exception is logged to Monitoring and not rethrown.
        /// </summary>
        public static void FaireLAffectationDesEquipesDeJeunes(bool equipes_jouables = false, bool equipes_non_jouables = true, List<LibMETIER.Equipes.Equipe> equipesBloquees = null)
        {
            try
            {
                System.Diagnostics.Stopwatch stopWatchRecrap = new System.Diagnostics.Stopwatch();
                stopWatchRecrap.Start();
                var _listeEquipesAvecCompetitionsEtSexes = EquipesClubs_SVC
                    .RechercherToutesLesEquipesSelonTypeRecrutement(StatutClub.Toutes, true, equipes_jouables, equipes_non_jouables, 2, true)
                    .Where(u => equipesBloquees == null || equipesBloquees.Where(v => v.IdEquipe == u.IdEquipe).Count() > 0)
                    .GroupBy(u => new { u.ChampionnatId, u.Sexe })
                    .Select(u => new { Sexe = u.Key.Sexe, CompetitionId = u.Key.ChampionnatId, Liste = u.ToList() })
                    .OrderByDescending(u => u.CompetitionId)
                    .ToList();
                for (int j = 0; j < _listeEquipesAvecCompetitionsEtSexes.Count; j++)
                {
                    // Sex is carried into every later lookup, so each recruitment only mixes teams
                    // and players of the same sex.
                    byte sexe = _listeEquipesAvecCompetitionsEtSexes[j].Sexe;

                    // les equipes hors championnat sont gérées par niveau moyen => on les regarde à part pour les affilier à la bonne competition de leur équipe pro
                    if (_listeEquipesAvecCompetitionsEtSexes[j].CompetitionId == 0)
                    {
                        // Teams outside a championship borrow the championship of their associated
                        // pro team, so the right average level and age rules can be found for
                        // them.
                        var _listeEquipesHorsChampionnat = _listeEquipesAvecCompetitionsEtSexes[j].Liste
                            .Select(u => new { EquipeProAssociee = EquipesClubs_SVC.RechercherEquipeProAssociee(u), EquipeEspoir = u })
                            .ToList();
                        // The whole group has ChampionnatId 0, so the second condition holds for
                        // every item and the line drops each team without an associated pro team.
                        // Without it, the GroupBy below would dereference a null
                        // EquipeProAssociee.
                        _listeEquipesHorsChampionnat.RemoveAll(u => u.EquipeProAssociee == null && u.EquipeEspoir.ChampionnatId == 0);
                        var _listeEquipesHorsChampionnatSelonCompetition = _listeEquipesHorsChampionnat
                            .GroupBy(u => u.EquipeProAssociee.ChampionnatId)
                            .Select(u => new { CompetitionId = u.Key, Liste = u.ToList() })
                            .ToList();
                        for (int i = 0; i < _listeEquipesHorsChampionnatSelonCompetition.Count; i++)
                        {
                            // The key may itself be 0 when the pro team has no championship; the
                            // called method then falls back to reputation 0 and minimum age 18.
                            int competition_id = _listeEquipesHorsChampionnatSelonCompetition[i].CompetitionId;
                            List<LibMETIER.Equipes.Clubs.EquipeClub> _listeEquipesSelonCompetition = _listeEquipesHorsChampionnatSelonCompetition[i].Liste.Select(u => u.EquipeEspoir).ToList();
                            FaireLeRecrutementDelaCompetitionJeuneNonJouable(competition_id, sexe, _listeEquipesSelonCompetition);
                        }
                    }
                    else
                    {
                        FaireLeRecrutementDelaCompetitionJeuneNonJouable(_listeEquipesAvecCompetitionsEtSexes[j].CompetitionId, sexe, _listeEquipesAvecCompetitionsEtSexes[j].Liste);
                    }
                }
                stopWatchRecrap.Stop();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Fait le recrutement des espoirs non jouables d'une competition
        /// </summary>
        private static void FaireLeRecrutementDelaCompetitionJeuneNonJouable(int competition_id, byte sexe, List<LibMETIER.Equipes.Clubs.EquipeClub> _listeEquipes)
        {
            try
            {
                // A competition id of 0 or less skips the lookup, so the reputation and minimum
                // age below use the defaults 0 and 18.
                Competition _competition = competition_id > 0 ? Competitions_SVC.RechercherCompetitionParId(competition_id) : null;
                byte _reputationCompetition = Convert.ToByte(_competition != null ? _competition.Reputation : 0);
                byte _ageMinEspoirs = Convert.ToByte(_competition != null ? _competition.Regles.AgeMinEspoirs : 18);
                // The average-level entry supplies NbJoueur, the target squad size used by the
                // queue below.
                CompetitionNiveauMoyenEspoir _niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(_reputationCompetition, sexe, _ageMinEspoirs);
                var _listeEquipesAvecPaysId = _listeEquipes
                    .GroupBy(u => u.PaysId)
                    .Select(u => new { IdPays = u.Key, Liste = u.ToList() })
                    .ToList();
                for (int i = 0; i < _listeEquipesAvecPaysId.Count; i++)
                {
                    // Sorting by Renomee descending means the most renowned team of the country
                    // gets the first turn in every round.
                    List<LibMETIER.Equipes.Clubs.EquipeClub> _listeEquipesDeMemePays = _listeEquipesAvecPaysId[i].Liste
                        .OrderByDescending(u => u.Renomee)
                        .ToList();
                    // Only players with no team (IdEquipe 0) are kept. This one list is shared by
                    // every team of the country, and each signing removes its player from it.
                    List<Joueur> _listeJoueursDispos = RechercherJoueursJeunesNonJouables(_listeEquipesAvecPaysId[i].IdPays, sexe)
                        .Where(u => u.EtatCivil.IdEquipe == 0)
                        .ToList();
                    // A team may appear several times in this queue, once for each missing player.
                    List<LibMETIER.Equipes.Clubs.EquipeClub> _listeEquipesAvecLimiteJoueurEnCours = new List<LibMETIER.Equipes.Clubs.EquipeClub>();
                    int shift = 0;
                    bool fin = false;
                    // Each round adds every team still below NbJoueur once shift extra players are
                    // counted. A team with k players is therefore queued NbJoueur - k times,
                    // interleaved by renown. Example with NbJoueur 5, team A at 3 and team B at 1:
                    // rounds give A,B / A,B / B / B, and the round with shift 4 adds nothing and
                    // ends the loop. If no team is below the target, the first round adds nothing
                    // and the queue stays empty.
                    while (fin == false)
                    {
                        int equipesTotalDispos = 0;
                        for (int j = 0; j < _listeEquipesDeMemePays.Count; j++)
                        {
                            if (_listeEquipesDeMemePays[j].ListeJoueurs.Count + shift < _niveau.NbJoueur)
                            {
                                _listeEquipesAvecLimiteJoueurEnCours.Add(_listeEquipesDeMemePays[j]);
                                equipesTotalDispos++;
                            }
                        }
                        shift++;
                        fin = (equipesTotalDispos == 0);
                    }
                    // Turns are taken in queue order, so earlier teams get first pick. Once the
                    // shared list is exhausted, later turns sign nobody.
                    for (int j = 0; j < _listeEquipesAvecLimiteJoueurEnCours.Count; j++)
                    {
                        FaireLeRecrutementDUneEquipeJeuneNonJouable(_listeEquipesAvecLimiteJoueurEnCours[j], _niveau, _competition, _listeJoueursDispos);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Recherche les joueurs actifs d'un pays et d'un sexe donnés
        /// </summary>
        private static List<Joueur> RechercherJoueursJeunesNonJouables(int id_pays, byte sexe)
        {
            // Matches either nationality and Statut 1. The result is in Joueurs_Memoire order, not
            // sorted by level.
            return new List<Joueur>(Joueurs_Memoire.ListeJoueurs.Where(u => u.EtatCivil.Sexe == sexe && u.Statut == 1 && (u.EtatCivil.Nationalite == id_pays || u.EtatCivil.Nationalite_bis == id_pays)).ToList());
        }

        /// <summary>
        /// Fait le recrutement d'une equipe dans le championnat donnée
        /// </summary>
        private static void FaireLeRecrutementDUneEquipeJeuneNonJouable(LibMETIER.Equipes.Clubs.EquipeClub equipeClub, CompetitionNiveauMoyenEspoir niveau, Competition competition, List<Joueur> _listeJoueursDispos)
        {
            try
            {
                // The shared game random is used, so draws here advance the same sequence as the
                // rest of the game.
                Random _random = Partie_Memoire.random;
                int nbJoueurDansLequipe = equipeClub.ListeJoueurs.Count;
                // rd is 0 to 4, so the pick is one of the first five available players. Example:
                // with 3 available and rd 4, index 0 is taken; with an empty list, nothing
                // happens.
                int rd = _random.Next(0, 5);
                Joueur _joueurTrouve = null;
                if (rd < _listeJoueursDispos.Count)
                {
                    _joueurTrouve = _listeJoueursDispos[rd];
                }
                else if (_listeJoueursDispos.Count > 0)
                {
                    _joueurTrouve = _listeJoueursDispos[0];
                }
                if (_joueurTrouve != null)
                {
                    nbJoueurDansLequipe++;
                    FaireSignerUnJoueurDansUneEquipeJeuneNonJouable(_joueurTrouve, equipeClub);
                    // Removing the player from the shared list keeps later turns of this country
                    // from picking the same player again.
                    _listeJoueursDispos.Remove(_joueurTrouve);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Signs one player to a youth team. A contract dated today is persisted first, then the
        /// player's team id is updated, then the player's id is added to the team's list, then the
        /// signature display is updated. An exception stops the remaining steps and is only logged.
        /// </summary>
        private static void FaireSignerUnJoueurDansUneEquipeJeuneNonJouable(Joueur joueur, LibMETIER.Equipes.Clubs.EquipeClub equipeClub)
        {
            try
            {
                Contrats_SVC.PersistContratJoueur(new LibMETIER.Contrats.ContratJoueurEspoir(joueur.EtatCivil.IdJoueur, equipeClub.IdEquipe, 0, Partie_Memoire.DateActuelle, 0, 7, 6, 0, 2, Partie_Memoire.DateActuelle, 0, 2));
                Joueurs_SVC.UpdateTeamId(joueur, equipeClub.IdEquipe);
                equipeClub.ListeJoueurs.Add(joueur.EtatCivil.IdJoueur);
                AfficherNotes_SVC.UpdateSignature(joueur);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Recruitment for playable youth teams. Teams are grouped by championship and sex and
        /// sorted by national renown, and teams with championship id 0 are skipped. The transaction
        /// is committed after the catch, so it is committed even when an exception was logged
        /// part-way.
        /// </summary>
        public static void RecrutementDesEquipesJeunesJouables()
        {
            System.Data.SQLite.SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();
            try
            {
                // True during the first seven days of the month. It is passed on to the need
                // service, and it disables the half-list limit for competition 71 below.
                bool premierefin_mois = (Partie_Memoire.DateActuelle.Day <= 7);
                var _listeEquipesAvecCompetitionEtSexes = EquipesClubs_SVC
                    .RechercherToutesLesEquipesSelonTypeRecrutement(StatutClub.Toutes, true, true, false, 2, false)
                    .GroupBy(u => new { u.ChampionnatId, u.Sexe })
                    .Select(u => new { Sexe = u.Key.Sexe, IdCompetition = u.Key.ChampionnatId, ListeEquipes = u.OrderByDescending(v => v.RenomeeNationale).ToList() })
                    .ToList();
                // Loaded once for the current date and reused to build every competition's
                // candidate list.
                List<Joueur> touslesEspoirsJouables = Joueurs_DAO.RechercherTouslesEspoirsLibres(Partie_Memoire.DateActuelle);
                List<Joueur> _listeJoueursDispos = null;
                for (int i = 0; i < _listeEquipesAvecCompetitionEtSexes.Count; i++)
                {
                    int idCompetition = _listeEquipesAvecCompetitionEtSexes[i].IdCompetition;
                    if (idCompetition > 0)
                    {
                        Competition _competition = Competitions_SVC.RechercherCompetitionParId(idCompetition);
                        byte age_max = CompetitionsClubs_SVC.RechercherLAgeMaxDesEspoirsDepuisCompetition(_competition);
                        byte age_min = CompetitionsClubs_SVC.RechercherLAgeMinDesEspoirsDepuisCompetition(_competition);
                        CompetitionNiveauMoyenEspoir _niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(idCompetition, _listeEquipesAvecCompetitionEtSexes[i].Sexe, age_min);
                        // With a cursus, a candidate must not have completed any year of this
                        // competition's cursus. Without one, the candidate's age plus one must lie
                        // within [age_min, age_max]. Example: with bounds 18 and 21, a 17-year-old
                        // qualifies and a 21-year-old does not. In both cases the candidate must
                        // match the competition's sex and one of the player's two nationalities,
                        // and the best Moyenne comes first.
                        if (_competition.Regles.AUnCursus)
                        {
                            _listeJoueursDispos = touslesEspoirsJouables
                                .Where(u => u.EtatCivil.Sexe == _competition.Sexe &&
                                (u.EtatCivil.Nationalite == _competition.ChampionnatPays || u.EtatCivil.Nationalite_bis == _competition.ChampionnatPays) &&
                                u.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(_competition.Id, true).AnneesEffectuees == 0)
                                .OrderByDescending(u => u.EtatCivil.Moyenne).ToList();
                        }
                        else
                        {
                            _listeJoueursDispos = touslesEspoirsJouables
                                .Where(u => u.EtatCivil.Sexe == _competition.Sexe &&
                                (u.EtatCivil.Nationalite == _competition.ChampionnatPays || u.EtatCivil.Nationalite_bis == _competition.ChampionnatPays) &&
                                u.EtatCivil.Age + 1 >= age_min && u.EtatCivil.Age + 1 <= age_max)
                                .OrderByDescending(u => u.EtatCivil.Moyenne).ToList();
                        }

                        // After day 7, competition 71 only lets its better-ranked half make
                        // offers.
                        bool isNCAA = Partie_Memoire.DateActuelle.Day > 7 && idCompetition == 71;
                        bool tentativeOffre = true;
                        for (int j = 0; j < _listeEquipesAvecCompetitionEtSexes[i].ListeEquipes.Count && tentativeOffre; j++)
                        {
                            if (_competition == null)
                            {
                                age_max = CompetitionsClubs_SVC.RechercherLAgeMaxDesEspoirsDepuisEquipe(_listeEquipesAvecCompetitionEtSexes[i].ListeEquipes[j]);
                                age_min = CompetitionsClubs_SVC.RechercherLAgeMinDesEspoirsDepuisEquipe(_listeEquipesAvecCompetitionEtSexes[i].ListeEquipes[j]);
                            }
                            // The second argument is the team's rank fraction within its group: 0
                            // for the most renowned, rising toward 1. Example: with 4 teams it is
                            // 0, 0.25, 0.5 and 0.75.
                            BesoinJoueurEquipe_SVC.RechercheJoueurParEquipeJeune(
                                _listeEquipesAvecCompetitionEtSexes[i].ListeEquipes[j],
                                (double)j / (double)_listeEquipesAvecCompetitionEtSexes[i].ListeEquipes.Count,
                                _listeJoueursDispos,
                                _niveau,
                                _competition,
                                premierefin_mois);
                            // Integer division gives Count/2. With 10 teams the flag falls after j
                            // = 6, so teams 0 to 6 make offers.
                            if (isNCAA && j > _listeEquipesAvecCompetitionEtSexes[i].ListeEquipes.Count / 2)
                            {
                                tentativeOffre = false;
                            }
                        }
                    }

                }
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
            Connexion_Bdd.CommiterTransaction(transaction);
        }

        /// <summary>
        /// Coach --> club
        /// </summary>
        public static void envoyerRenouvellementCoachClub(LibMETIER.Coachs.Coach mc, LibMETIER.Equipes.Equipe equipe)
        {
            // Nothing is created when the coach has no current club contract.
            try
            {
                Random rand = Partie_Memoire.random;
                LibMETIER.Contrats.ContratCoach ancienContrat = mc.ContratClub;
                if (ancienContrat != null)
                {
                    // The raise is random, from 0 to 799. The salary has a floor of 1000, and
                    // MELTANIA-championship teams instead receive a fresh draw from 70000 to 89999.
                    int salaire = ancienContrat.Salaire + rand.Next(0, 800);
                    if (salaire < 1000)
                    {
                        salaire = 1000;
                    }
                    if (EquipesClubs_SVC.EquipeAppartenantAuChampMELTANIA(ancienContrat.Id_equipe))
                    {
                        salaire = rand.Next(70000, 90000);
                    }
                    // Next(1, 3) adds one or two years to the old end date, and the end is then
                    // moved to 1 July of that year. Example: an old end in March of year Y plus
                    // two years becomes 1 July of Y+2.
                    int anne_contrat = rand.Next(1, 3);
                    DateTime fin = ancienContrat.DateFinContrat.AddYears(anne_contrat);
                    fin = new DateTime(fin.Year, 7, 1);
                    // Both values are drawn in 0 to 9999 and passed straight to the new contract.
                    int nb_achats = rand.Next(0, 10000);
                    int nb_salaires = rand.Next(0, 10000);
                    LibMETIER.Contrats.ContratCoachClub _contratCoach = new LibMETIER.Contrats.ContratCoachClub(mc.IdCoach, equipe.IdEquipe, Partie_Memoire.DateActuelle, fin, salaire, 2, Partie_Memoire.DateActuelle, 0, nb_achats, nb_salaires);
                    // The contract is persisted before the notification, so the mail below can
                    // carry its Id.
                    Contrats_SVC.PersistContratCoach(_contratCoach);

                    // When the renewed coach is the game's own coach, the offer is announced by
                    // mail. Any other coach gets a scheduled contract-choice event.
                    if (Partie_Memoire.Coach_id == mc.IdCoach)
                    {
                        // mail
                        string titre = Localisation.GetStringFromResources("MESSAGE_ADMIN");
                        string message = Localisation.GetStringFromResources("MESSAGE_SUJET_89");
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, titre, message, 10002, _contratCoach.Id);
                    }
                    else
                    {
                        DateTime _dateChoisirContrat = Partie_Memoire.DateActuelle;
                        // Next(2, 5) schedules the choice two to four days ahead.
                        _dateChoisirContrat = _dateChoisirContrat.AddDays(rand.Next(2, 5));
                        // When exactly one pending contract-choice event exists for this coach, it
                        // is pushed back by two days and persisted. In any other case a new event
                        // is added.
                        if (LibSVC.Evenements.Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach).Count == 1)
                        {
                            LibMETIER.Evenements.IEvenement _evenement = LibSVC.Evenements.Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach)[0];
                            _evenement.Date = LibSVC.Evenements.Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach)[0].Date.AddDays(2);
                            LibSVC.Evenements.Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat_coach", mc.IdCoach)[0].Persist();
                        }
                        else
                        {
                            Evenements_SVC.AjouterEvenement(
                                0, 
                                _dateChoisirContrat.Day, 
                                _dateChoisirContrat.Month, 
                                _dateChoisirContrat.Year,
                                new LibSVC.Evenements.ChoisirContratCoach(),
                                mc.IdCoach); 
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
