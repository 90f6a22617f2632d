/*
 * Runs the recruitment and contract jobs for the teams the user does not control. These jobs send
 * players to youth contracts, run need analyses for youth and MELTANIA teams, fill rosters from
 * free-agent pools and renew contracts. Each public method opens a transaction, loops over teams
 * and commits after its try/catch, so an exception is logged and whatever was done before it is
 * still committed. Roster filling loads one free-agent list per sex and shares it across every
 * team. Each signed player is removed from that list, so groups and teams that run earlier get
 * first pick. The two private dictionary builders only add to a caller's dictionary and open no
 * transaction of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsMELTANIA;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMEMOIRE.Partie;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Regles;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Others.Valeurs;
using LibBDD;
using System.Data.SQLite;
using LibDAO.Contrats;
using LibDAO.Joueurs;


namespace LibSVC.Contrats
{
    public partial class GestionContrats
    {
        /// <summary>
        /// For each team that has associated youth teams, calls Send_Espoir with 0, all inside one
        /// transaction.
        /// </summary>
        public static void EnvoyerA_Contrat_espoir(SQLiteConnection connev)
        {
            // The transaction is opened outside the try and committed after the catch, so sends
            // made before a failure are still committed.
            var con = Connexion_Bdd.CommencerTransaction();
            try
            {
                List<EquipeClub> _equipesJeunes = EquipesClubs_SVC.RechercherToutesLesEquipesQuiOntDesEquipesJeunesAssociees(true, true, true);// masculin & active  true,true,true
                for (int i = 0; i < _equipesJeunes.Count; i++)
                {
                    // Skips the user's own team and any team with no championship (ChampionnatId
                    // of 0 or less).
                    if( _equipesJeunes[i].IdEquipe != Partie_Memoire.Equipe_id && _equipesJeunes[i].ChampionnatId > 0 )
                    {
                        Send_Espoir(_equipesJeunes[i], 0);
                    }                
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("EnvoyerA_Contrat_espoir"));
            }
            Connexion_Bdd.CommiterTransaction(con);
        }
        /// <summary>
        /// Runs the youth-need analysis for every team found with recruitment-type argument 100 and
        /// the CENTRE_FORMATION_CLUB contract type.
        /// </summary>
        public static void GenererAnalyseToutesLesEquipesJeunes()
        {
            var con = Connexion_Bdd.CommencerTransaction();
            try
            {
                // A single contract type narrows the lookup to training-centre teams.
                List<byte> listeTypes = new List<byte>
                {
                    (byte)E_TYPE_CONTRAT_FFBB.CENTRE_FORMATION_CLUB
                };
                List<EquipeClub> _equipesJeunes = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement((byte)100, true, true, false, listeTypes);
                for (int i = 0; i < _equipesJeunes.Count; i++)
                {
                    // Each team is analysed on its own, and one failing team stops the loop for
                    // the rest, because the catch sits outside the for.
                    BesoinJoueurEquipe_SVC.AnalyseBesoinEnJoueurJeunes(_equipesJeunes[i]);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("GenererAnalyseToutesLesEquipesJeunes"));
            }
            Connexion_Bdd.CommiterTransaction(con);
        }
        /// <summary>
        /// The current MELTANIA recruitment period is looked up once and shared by the analysis of every
        /// MELTANIA team except the user's.
        /// </summary>
        public static void GenererAnalyseToutesLesEquipesTradeMELTANIA()
        {
            var con = Connexion_Bdd.CommencerTransaction();
            try
            {
                PeriodeRecrutement _periodeEnCours = Competitions_SVC.RechercherCompetitionParId(Competition.Championnat_MELTANIA_ID).Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
                List<EquipeClub> _equipesMELTANIA = EquipesClubs_SVC.RechercherEquipeParChampionnat(Competition.Championnat_MELTANIA_ID);
                for (int i = 0; i < _equipesMELTANIA.Count; i++)
                {
                    // The user's team is skipped so its roster needs are never generated
                    // automatically; true is passed for every other team.
                    if(_equipesMELTANIA[i].IdEquipe != Partie_Memoire.Equipe_id)
                    {
                        BesoinJoueurEquipe_SVC.AnalyseBesoinEnJoueurMELTANIA(_periodeEnCours, _equipesMELTANIA[i], true);
                    }                   
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("GenererAnalyseToutesLesEquipesTradeMELTANIA"));
            }
            Connexion_Bdd.CommiterTransaction(con);
        }
        /// <summary>
        /// Marks, with false, the computer-run and MELTANIA teams of playable championships whose
        /// recruitment period starts today. A team already present in the dictionary keeps its
        /// existing entry, including a true value.
        /// </summary>
        private static void GenererLesAnalysesPourLesPeriodesDebutantes(Dictionary<int, bool> equipesQuiOntBesoinDUneAnalyse)
        {
            // No transaction is opened here; any writes done by the lookups run in whatever
            // transaction the caller holds.
            try
            {
                // Only periods whose start is today count, so a team is marked once, when its
                // period opens, and not on later days of the period.
                List<PeriodeRecrutement> list_periode = PeriodesRecrutement_SVC.RechercherLesPeriodesDeRecrutementQuiDebutentAujourdhui();
                for (int i = 0; i < list_periode.Count; i++)
                {
                    Competition comp = Competitions_SVC.RechercherCompetitionParId(list_periode[i].IdCompetition);
                    // Non-playable championships are skipped entirely, even if their recruitment
                    // period opens today.
                    if (Competitions_SVC.EstCeQueLeChampionnatEstJouable(comp))
                    {
                        List<EquipeClub> listeEquipesConcernees = EquipesClubs_SVC.RechercherEquipeParChampionnat(comp.Id);
                        for (int j = 0; j < listeEquipesConcernees.Count; j++)
                        {
                            // The ContainsKey guard stops Add from throwing on a duplicate key. A
                            // team already marked (true or false), or met again through a second
                            // period opening today, is left untouched.
                            if (!equipesQuiOntBesoinDUneAnalyse.ContainsKey(listeEquipesConcernees[j].IdEquipe))
                            {
                                // Only NON_JOUABLE and MELTANIA teams are marked; any other
                                // recruitment type falls through the switch and gets no entry.
                                switch (listeEquipesConcernees[j].TypeRecrutement)
                                {
                                    case (byte)E_TYPE_RECRUTEMENT_EQUIPE.NON_JOUABLE:
                                    case (byte)E_TYPE_RECRUTEMENT_EQUIPE.MELTANIA:
                                        equipesQuiOntBesoinDUneAnalyse.Add(listeEquipesConcernees[j].IdEquipe, false);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("GenererLesAnalysesPourLesPeriodesDebutantes"));
            }
        }
        /// <summary>
        /// Marks with true every computer-run or MELTANIA team in a competition that has free agents
        /// within the competition's good-to-star range. An existing false entry is overwritten.
        /// </summary>
        private static void GenererLesAnalysesPourLesGrosFreeAgents(Dictionary<int, bool> listeEquipesQuiOntBesoinDUneAnalyse)
        {
            try
            {
                // Unlike the period pass, this loop walks every competition returned for true,
                // with no playability check.
                List<CompetitionClub> competitions = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(true);
                for (int i = 0; i < competitions.Count; i++)
                {
                    PeriodeRecrutement _periode = competitions[i].Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
                    // A competition is examined when no period is open, or when the open period
                    // allows players (LimitesNbJoueurs above 0); a period with a limit of 0 skips
                    // it.
                    if (_periode == null || _periode.LimitesNbJoueurs > 0)
                    {
                        var niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(competitions[i]);
                        // Counts free players of the competition's sex whose level lies between
                        // niveau.Min_bon and niveau.Max_star; only a count above zero triggers the
                        // marking.
                        int free_agents = Joueurs_DAO.RechercherLeNombreDeJoueursLibres(competitions[i].Sexe, niveau.Min_bon, niveau.Max_star);
                        if (free_agents > 0)
                        {
                            List<EquipeClub> listeEquipesConcernees = EquipesClubs_SVC.RechercherEquipeParChampionnat(competitions[i].Id);
                            for (int j = 0; j < listeEquipesConcernees.Count; j++)
                            {
                                switch (listeEquipesConcernees[j].TypeRecrutement)
                                {
                                    case (byte)E_TYPE_RECRUTEMENT_EQUIPE.NON_JOUABLE:
                                    case (byte)E_TYPE_RECRUTEMENT_EQUIPE.MELTANIA:
                                        // Add-or-overwrite: a team first marked false by the
                                        // period pass ends up true here, and a new team is added
                                        // as true.
                                        if (!listeEquipesQuiOntBesoinDUneAnalyse.ContainsKey(listeEquipesConcernees[j].IdEquipe))
                                        {
                                            listeEquipesQuiOntBesoinDUneAnalyse.Add(listeEquipesConcernees[j].IdEquipe, true);
                                        }
                                        else
                                        {
                                            listeEquipesQuiOntBesoinDUneAnalyse[listeEquipesConcernees[j].IdEquipe] = true;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("GenererLesAnalysesPourLesGrosFreeAgents"));
            }
        }
        /// <summary>
        /// Fills the rosters of non-user teams in two passes, men then women, and prints the
        /// elapsed time to the console.
        /// </summary>
        public static void FaireLeRecrutementDesEquipesNonJouables()
        {
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            var con = Connexion_Bdd.CommencerTransaction();
            try
            {

                // This list object is shared by every group in the men's pass. Callees remove each
                // signed player from it, so later groups never see that player.
                var _joueursLibresMasculin = Joueurs_DAO.RechercherTousLesJoueursProsLibres((byte)E_SEXE.MASCULIN, Partie_Memoire.DateActuelle);
                List<EquipeClub> equipes = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement((byte)E_TYPE_RECRUTEMENT_EQUIPE.NON_JOUABLE, true, false, true, new List<byte> { (byte)E_TYPE_CONTRAT_FFBB.CLUB, (byte)E_TYPE_CONTRAT_FFBB.SELECTION });// masculin,active,gère le style de jeu, sans celle de l'utilisateur,
                // Teams without a championship are dropped. The rest are grouped by (championship,
                // recruitment type), each group's competition is loaded once, and groups are
                // sorted by competition reputation, highest first. With groups from leagues of
                // reputation 80 and 50, the 80 league's teams sign before any team of the 50
                // league picks.
                var grouped = equipes.Where(u => u.ChampionnatId != 0).GroupBy(u => new { u.ChampionnatId, u.TypeRecrutement }).Select(u => new { Competition = Competitions_SVC.RechercherCompetitionParId(u.Key.ChampionnatId), TypeRecrutement = u.Key.TypeRecrutement, Liste = u.ToList() }).OrderByDescending(u => u.Competition.Reputation).ToList();

                for (int i = 0; i < grouped.Count; i++)
                {

                    // Within a group, the most renowned teams recruit first and so get the best
                    // remaining free agents.
                    List<EquipeClub> vrac = grouped[i].Liste.OrderByDescending(u => u.Renomee).ToList();

                    CompetitionNiveauMoyen niveau = null;
                    // The target level depends on the group's recruitment type: the pro level for
                    // NON_JOUABLE and MELTANIA, the youth level (with 19) for JEUNE. Any other
                    // type leaves niveau null, and the group recruits nobody.
                    if (grouped[i].TypeRecrutement == (byte)E_TYPE_RECRUTEMENT_EQUIPE.NON_JOUABLE || grouped[i].TypeRecrutement == (byte)E_TYPE_RECRUTEMENT_EQUIPE.MELTANIA)
                    {
                        niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(grouped[i].Competition.Reputation, grouped[i].Competition.Sexe);
                    }
                    else if (grouped[i].TypeRecrutement == (byte)E_TYPE_RECRUTEMENT_EQUIPE.JEUNE)
                    {
                        niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(grouped[i].Competition.Reputation, grouped[i].Competition.Sexe, 19);
                    }

                    if (niveau != null)
                    {
                        int max = niveau.NbJoueur;
                        // _joueurs refers to the same list, not a copy, so removals made inside
                        // the callees shrink the pool for every later group.
                        var _joueurs = _joueursLibresMasculin;

                        // 100 effectively lifts the MELTANIA-experience limit. First-division leagues
                        // accept players with at most one MELTANIA year, and other leagues only players
                        // who have never played in the MELTANIA.
                        int nb_annee_meltania = 0;
                        if (grouped[i].Competition.Id == Competition.Championnat_MELTANIA_ID)
                        {
                            nb_annee_meltania = 100;
                        }
                        else if (grouped[i].Competition.Division == 1)
                        {
                            nb_annee_meltania = 1;
                        }


                        // The MELTANIA league is filled in rounds across its whole team list, in
                        // grouping order rather than renown order. Every other league fills one
                        // team completely before the next, in renown order.
                        if (grouped[i].Competition.Id == Competition.Championnat_MELTANIA_ID)
                        {
                            FaireLeRecrutementDUnesEquipesNonJouablesMELTANIA(grouped[i].Liste, niveau, grouped[i].Competition, _joueurs, nb_annee_meltania);
                        }
                        else
                        {
                            for (int j = 0; j < vrac.Count; j++)
                            {
                                FaireLeRecrutementDUneEquipeNonJouable(vrac[j], niveau, grouped[i].Competition, _joueurs, nb_annee_meltania);
                            }
                        }

                    }
                }

                // The same variable is reused for the women's pool. Here every league is passed
                // 100, so MELTANIA experience never limits the choice.
                _joueursLibresMasculin = Joueurs_DAO.RechercherTousLesJoueursProsLibres((byte)E_SEXE.FEMININ, Partie_Memoire.DateActuelle);
                // Rebuilds the team list for the women's pass. The women's free-agent list loaded
                // just above now plays the shared-pool role.
                equipes = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement((byte)E_SEXE.FEMININ, true, false, true, new List<byte> { (byte)E_TYPE_CONTRAT_FFBB.CLUB, (byte)E_TYPE_CONTRAT_FFBB.SELECTION }, false);// feminin,active,gère le style de jeu, sans celle de l'utilisateur,
                // Same grouping and reputation ordering as the men's pass.
                grouped = equipes.Where(u => u.ChampionnatId != 0).GroupBy(u => new { u.ChampionnatId, u.TypeRecrutement }).Select(u => new { Competition = Competitions_SVC.RechercherCompetitionParId(u.Key.ChampionnatId), TypeRecrutement = u.Key.TypeRecrutement, Liste = u.ToList() }).OrderByDescending(u => u.Competition.Reputation).ToList();

                for (int i = 0; i < grouped.Count; i++)
                {
                    List<EquipeClub> vrac = grouped[i].Liste.OrderByDescending(u => u.Renomee).ToList();
                    CompetitionNiveauMoyen niveau = null;
                    if (grouped[i].TypeRecrutement == (byte)E_TYPE_RECRUTEMENT_EQUIPE.NON_JOUABLE || grouped[i].TypeRecrutement == (byte)E_TYPE_RECRUTEMENT_EQUIPE.MELTANIA)
                    {
                        niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(grouped[i].Competition.Reputation, grouped[i].Competition.Sexe);
                    }
                    else if (grouped[i].TypeRecrutement == (byte)E_TYPE_RECRUTEMENT_EQUIPE.JEUNE)
                    {
                        niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(grouped[i].Competition.Reputation, grouped[i].Competition.Sexe, 19);
                    }

                    if (niveau != null)
                    {
                        for (int j = 0; j < vrac.Count; j++)
                        {
                            // Every women's league fills team by team with the MELTANIA-year limit
                            // at 100; there is no round-robin branch in this pass.
                            FaireLeRecrutementDUneEquipeNonJouable(vrac[j], niveau, grouped[i].Competition, _joueursLibresMasculin, 100);
                        }

                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("FaireLeRecrutementDesEquipesNonJouables"));
            }
            // The commit runs even after a caught exception, keeping any signings already made;
            // the timing printed below includes the commit.
            Connexion_Bdd.CommiterTransaction(con);
            sw.Stop();
            System.Console.WriteLine("Recrutement non jouable : " + sw.Elapsed.TotalMilliseconds + "ms");
        }
        /// <summary>
        /// Signs players for one team until its roster reaches niveau.NbJoueur or 20 attempts have
        /// been made. An attempt that finds no candidate still counts. A team with 10 players and a
        /// target of 12 stops after two signings, or after 20 attempts if candidates run out.
        /// </summary>
        private static void FaireLeRecrutementDUneEquipeNonJouable(EquipeClub equipeClub, CompetitionNiveauMoyen niveau, Competition competition, List<Joueur> _joueursLibres, int nb_annee_meltania)
        {
            try
            {
                // actuel is counted locally from the starting roster size and incremented on each
                // signing; the while condition does not reread ListeJoueurs.
                int i = 0, max = 20, actuel = equipeClub.ListeJoueurs.Count, attendu = niveau.NbJoueur;
          
                Random _random = Partie_Memoire.random;
                while (actuel < attendu && i < max)
                {
                    // indexCandidat is the number of candidates skipped in the ranking, so the team
                    // does not always take the single best free agent. On the first attempt it is 0
                    // to 4.
                    int indexCandidat = _random.Next(0, 5);
                    int nat = -1;
                    // Once the team has reached either the USA quota or the foreigner quota,
                    // candidates are restricted to the team's country, matched on either of the
                    // player's two nationalities.
                    if (equipeClub.NbUSA >= competition.Regles.UsaMax || equipeClub.NbEtrangers >= competition.Regles.EtrangerMax)
                    {
                        nat = equipeClub.PaysId;
                    }
                    if (nat == -1)
                    {
                        // Without a nationality restriction, each new attempt skips further down
                        // the ranking. For example, on attempt i = 2 with a base of 3 and Next(25,
                        // 30) giving 27, the skip is 3 + 2 × 27 = 57. With the restriction, the
                        // skip stays at 0 to 4, because the national pool is smaller.
                        indexCandidat += i * _random.Next(25, 30);
                    }
                    // Returns null when fewer candidates than the skip count remain; that attempt
                    // is then lost.
                    Joueur joueurActuel = RechercherJoueurPourLeRecrutementNonJouable(equipeClub.IdEquipe, equipeClub.Sexe, nat, indexCandidat, nb_annee_meltania, _joueursLibres);
                    if (joueurActuel != null)
                    {
                        actuel++;
                        // The player is taken out of the shared pool before signing, so no later
                        // team or attempt can pick the same player, even if the signing throws.
                        _joueursLibres.Remove(joueurActuel);
                        // The player is reloaded by id through Joueurs_SVC, and that reloaded
                        // object, not the pooled entry, is signed.
                        FaireSignerUnJoueurDansUneEquipeNonJouable(Joueurs_SVC.RechercherJoueurParId(joueurActuel.EtatCivil.IdJoueur), equipeClub);
                    }
                    i++;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("FaireLeRecrutementDUneEquipeNonJouable"));
            }
        }
        /// <summary>
        /// Fills every computer-run MELTANIA team in rounds, one signing per short team per round, so
        /// each pass spreads the best remaining free agents across the league instead of letting
        /// the first team take them all. The loop ends when a whole pass leaves no team still under
        /// the target after signing a player.
        /// </summary>
        private static void FaireLeRecrutementDUnesEquipesNonJouablesMELTANIA(List<EquipeClub> equipes, CompetitionNiveauMoyen niveau, Competition competition, List<Joueur> _joueursLibres, int nb_annee_meltania)
        {
            try
            {
                // Every team here is searched with no nationality filter and a skip of only 0 to
                // 4, unlike the per-team path, whose skip grows with each attempt.
                Random _random = Partie_Memoire.random;
                bool cestfini = false;
                // The target roster size is fixed here at 14 and does not come from
                // niveau.NbJoueur, unlike the non-MELTANIA path.
                int nb = 14;
                while (!cestfini)
                {
                    cestfini = true;
                    // One pass gives each short team at most one signing, in list order.
                    for (int i = 0; i < equipes.Count; i++)
                    {
                        if (equipes[i].ListeJoueurs.Count < nb)
                        {
                            int indexCandidat = _random.Next(0, 5);
                            int nat = -1;
                            // With few candidates left, a skip of up to 4 can return null even
                            // though some players remain.
                            Joueur joueurActuel = RechercherJoueurPourLeRecrutementNonJouable(equipes[i].IdEquipe, equipes[i].Sexe, nat, indexCandidat, nb_annee_meltania, _joueursLibres);
                            if (joueurActuel != null)
                            {
                                _joueursLibres.Remove(joueurActuel);
                                FaireSignerUnJoueurDansUneEquipeNonJouable(Joueurs_SVC.RechercherJoueurParId(joueurActuel.EtatCivil.IdJoueur), equipes[i]);
                            }
                            // The team is re-checked after the signing attempt: a team that signed
                            // a player this round and is still short keeps cestfini false, so another
                            // pass is run for it; one that got no player ends the search.
                            if (joueurActuel != null && equipes[i].ListeJoueurs.Count < nb)
                            {
                                cestfini = false;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("FaireLeRecrutementDUnesEquipesNonJouablesMELTANIA"));
            }
        }
        /// <summary>
        /// Filters the pool by nationality (no filter when nat is -1) and by MELTANIA years at or
        /// below nb_annees_meltania, sorts by Moyenne from highest down, skips index players and
        /// returns the next one, or null. With a limit of 1, players with 0 or 1 MELTANIA year
        /// qualify. Each call filters and sorts the whole list again.
        /// </summary>
        private static Joueur RechercherJoueurPourLeRecrutementNonJouable(int id_equipe, byte sexe, int nat, int index, int nb_annees_meltania, List<Joueur> _joueursLibres)
        {
            Joueur joueurActuel = null;
            try
            {
                // The MELTANIA cursus lookup runs for every player in the pool on every call, so
                // its cost grows with the pool size.
                joueurActuel =
                     _joueursLibres.Where(u => (nat == -1 || u.EtatCivil.Nationalite == nat || u.EtatCivil.Nationalite_bis == nat) &&
                     u.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(Competition.Championnat_MELTANIA_ID, true).AnneesEffectuees <= nb_annees_meltania).OrderByDescending(u => u.EtatCivil.Moyenne).Skip(index).FirstOrDefault();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurPourLeRecrutementNonJouable"));
            }
            // On an exception the method logs it and returns null, which callers treat the same as
            // having no candidate.
            return joueurActuel;
        }
        private static void FaireSignerUnJoueurDansUneEquipeNonJouable(Joueur joueur, EquipeClub equipeClub)
        {
            try
            {
                // The contract class depends on the team's recruitment type. In both signing
                // branches the contract starts today, ends on 1 July of the following year and
                // pays the player's estimated monthly salary converted to an integer.
                switch (equipeClub.TypeRecrutement)
                {
                    case (byte)E_TYPE_RECRUTEMENT_EQUIPE.MELTANIA:
                        // A contract signed in year N ends on 1 July of year N+1, so a December
                        // signing runs about 19 months and an August one about 11.
                        ContratJoueur _nouveauContrat = new Contrat_Normal_NouveauJoueur(joueur.EtatCivil.IdJoueur, equipeClub.IdEquipe, 0, Partie_Memoire.DateActuelle, new DateTime(Partie_Memoire.DateActuelle.Year + 1, 7, 1), Partie_Memoire.DateActuelle, Convert.ToInt32(joueur.Aptitudes.SalaireMensuelEstime), (byte)E_CONTRAT_TYPE.STANDARD, (byte)E_TYPE_DEPART.CONTRAT_FREE_AGENT, (byte)E_CONTRAT_TYPE.STANDARD, (byte)E_STATUT_JOUEUR.ACTIF, 0, 0, 0, (byte)E_TYPE_CONTRAT_MELTANIA.NORMALE);
                        Contrats_SVC.AccepterContratJoueurLibreContrat(joueur, _nouveauContrat);
                        break;
                    // JEUNE teams get no contract from this method.
                    case (byte)E_TYPE_RECRUTEMENT_EQUIPE.JEUNE:
                        break;
                    case (byte)E_TYPE_RECRUTEMENT_EQUIPE.NON_JOUABLE:
                    // Any type other than MELTANIA and JEUNE, including NON_JOUABLE, gets the
                    // simple contract.
                    default:
                        ContratJoueur _nouveauContrat_FFBB = new ContratJoueurSimple(joueur.EtatCivil.IdJoueur, equipeClub.IdEquipe, 0, Partie_Memoire.DateActuelle, new DateTime(Partie_Memoire.DateActuelle.Year + 1, 7, 1), Convert.ToInt32(joueur.Aptitudes.SalaireMensuelEstime), false, false, (byte)E_CONTRAT_TYPE.STANDARD, (byte)E_TYPE_DEPART.CONTRAT_FREE_AGENT, (byte)E_CONTRAT_TYPE.STANDARD, (byte)E_STATUT_JOUEUR.ACTIF, Partie_Memoire.DateActuelle, 0, 0, 0, 0, false, false);
                        Contrats_SVC.AccepterContratJoueurLibreContrat(joueur, _nouveauContrat_FFBB);
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("FaireSignerUnJoueurDansUneEquipeNonJouable"));
            }
        }        
        /// <summary>
        /// For every non-user team found with recruitment-type argument 100, groups teams by
        /// championship and renews contracts. A championship is processed only when no recruitment
        /// period is open or its period's Renouvellement is PAS_ACTIF.
        /// </summary>
        public static void RenouvelerContrats()
        {

            var con = Connexion_Bdd.CommencerTransaction();
            try
            {
                List<ContratJoueur> _contrats = null;
                Random _random = Partie_Memoire.random;


                List<EquipeClub> _equipes = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement((byte)100, true, true, true, new List<byte> { (byte)E_TYPE_CONTRAT_FFBB.CLUB, (byte)E_TYPE_CONTRAT_FFBB.SELECTION }, false);// masculin,active,gère le style de jeu, sans celle de l'utilisateur,

                // Teams are grouped by championship id alone, and teams with id 0 form their own
                // group.
                var grouped = _equipes.GroupBy(u => u.ChampionnatId).ToList();
                for (int j = 0; j < grouped.Count; j++)
                {
                    int comp = grouped[j].Key;
                    // The playable flag is computed once per championship and passed to every
                    // team's renewal.
                    bool cestjouable = Competitions_SVC.EstCeQueLeChampionnatEstJouable(comp);

                    PeriodeRecrutement _periodeDeRec = null;
                    CompetitionClub _competition = null;
                    CompetitionNiveauMoyenPro _competitionNiveauMoyen = null;
                    // For championship 0, the competition, its pro level and its period all stay
                    // null. A null period passes the next test, so those teams are renewed with
                    // null levels.
                    if (comp > 0)
                    {
                        _competition = CompetitionsClubs_SVC.RechercherCompetitionParId(comp);
                        _competitionNiveauMoyen = CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(_competition.Reputation, _competition.Sexe);
                        _periodeDeRec = _competition.Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
                    }

                    if (_periodeDeRec == null || _periodeDeRec.Renouvellement == (byte)E_OPTION.PAS_ACTIF)
                    {

                        var vrac = grouped[j].ToList();

                        CompetitionNiveauMoyen _competitionEquipeNiveauMoyen = null;
                        for (int i = 0; i < vrac.Count; i++)
                        {
                            // The team's own recruiting level is derived from the competition and
                            // its pro level; it stays null when the competition is unknown.
                            _competitionEquipeNiveauMoyen = _competition != null ? CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyenDeLEquipePourRecrutement(vrac[i], _competition, _competitionNiveauMoyen) : null;
                            // Contracts are reloaded for each team just before its renewal.
                            _contrats = Contrats_SVC.RechercherContratsEquipe(vrac[i].IdEquipe);
                            // MELTANIA teams use their own renewal routine; every other
                            // recruitment type goes to RenouvelerEquipeNonMELTANIA.
                            switch (vrac[i].TypeRecrutement)
                            {
                                case (byte)E_TYPE_RECRUTEMENT_EQUIPE.MELTANIA:
                                    RenouvelerEquipeMELTANIA(vrac[i], _contrats, _competitionEquipeNiveauMoyen, _competitionNiveauMoyen, _competition, cestjouable);
                                    break;
                                default:
                                    RenouvelerEquipeNonMELTANIA(vrac[i], _contrats, _competitionEquipeNiveauMoyen, _competitionNiveauMoyen, _competition, cestjouable);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "GestionContrats > " + MethodInfoHelper.GetCurrentMethod("RenouvelerContrats"));
            }
            // As in the other jobs, renewals done before a caught exception are still committed.
            Connexion_Bdd.CommiterTransaction(con);
        }
    }
}
