/*
 * Builds a new game save in the SQLite database. It opens the chosen save, prunes and repairs its
 * data, and puts the user's coach in place of the current coach of the chosen club and national
 * team. It also decides which club competitions are played or simulated, and lists the save files
 * found locally. The methods that fetch the current connection from Connexion_Bdd release it at
 * the end when DatabaseInfos.Item2 is true, and most of them group their writes in a transaction
 * that is committed before the game is saved. The start year read back from DYN_date anchors the
 * built dates at 1 July of that year, and exceptions are caught inside each method rather than
 * thrown to the caller.
 */
using LibBDD;
using LibCONSTANTES.Competitions;
using LibCONSTANTES.Contrats;
using LibCONSTANTES.Evenements;
using LibCONSTANTES.Humains;
using LibCONSTANTES.Matchs;
using LibDAO.Coachs;
using LibDAO.Competitions;
using LibDAO.Contrats;
using LibDAO.Equipes.Clubs;
using LibDAO.Equipes.Nationales;
using LibDAO.Joueurs;
using LibDAO.Parties;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Contrats;
using LibMETIER.Evenements;
using LibMETIER.Humains;
using LibMETIER.Joueurs;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibSVC.Competitions.Regles;
using LibSVC.Contrats;
using LibSVC.Coachs;
using LibSVC.Entrainements;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Equipes.Staffs;
using LibSVC.Evenements;
using LibSVC.Geographie;
using LibSVC.Humains;
using LibSVC.Tutoriels;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace LibSVC.Partie
{
    /// <summary>
    /// Stateless service: every member is static, and the only state shared between calls lives in
    /// the database, in Connexion_Bdd and in Partie_Memoire.
    /// </summary>
    public class NouvellePartie_SVC
    {
        /// <summary>
        /// Prefix for every Monitoring.Exception message, joined with the current method name as
        /// "class &gt; method".
        /// </summary>
        private const string nomClasse = "NouvellePartie_SVC";

        /// <summary>
        /// Déblesser les joueurs au début de la partie si le champ null
        /// </summary>
        /// <param name="connev"></param>
        private static void GererLesBlessuresEnDebutDePartie(SQLiteConnection connev)
        {
            try
            {
                DateTime dateDebutPartie = new DateTime(RechercherDateDebutPartie(), 7, 1);
                // Only rows whose injury flag is NULL are changed, and they get 0; players already
                // marked injured or fit keep their value, so running this twice changes nothing.
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_joueur SET blesse=" + (Byte)0 + " WHERE blesse is NULL", connev))
                    cmd.ExecuteNonQuery();
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Valider l'équipe choisie
        /// </summary>
        /// <param name="nom_coach"></param>
        /// <param name="prenom_coach"></param>
        /// <param name="jour_naissance"></param>
        /// <param name="mois_naissance"></param>
        /// <param name="int_annee_naissance"></param>
        /// <param name="sexe_coach"></param>
        /// <param name="id_equipe_choisie"></param>
        /// <param name="id_equipe_nationale_choisie"></param>
        /// <param name="AnneeDebut"></param>
        /// <param name="nationalite_coach"></param>
        /// <param name="_ListeCheckbox">List à 2 éléments, Item1 = ID championnat, Item2 = joue ou non oui/non</param>
        /// <param name="type_coiffure"></param>
        /// <param name="couleur_peau"></param>
        /// <param name="type_barbe"></param>
        /// <param name="couleur_cheveux"></param>
        public static void ValiderLeChoixDeLEquipe(BackgroundWorker worker, string nom_coach, string prenom_coach, int jour_naissance, int mois_naissance, int annee_naissance, Byte sexe_coach,
            int id_equipe_choisie, int id_equipe_nationale_choisie, int AnneeDebut, int nationalite_coach, List<Tuple<int, Byte>> _ListeCheckbox,
            Byte type_coiffure, Byte couleur_cheveux, Byte type_barbe, Byte couleur_peau)
        {
            // Installs the user's coach. It first frees the seats of the coaches currently holding
            // the chosen club and national team, then creates the new coach and gives that coach
            // contracts. Finally it writes the per-championship play choices and initialises
            // cohesion, recruitment periods and salaries. Progress is reported as raw percentages
            // from 10 to 90, not mapped into a band.
            try
            {
                // Item1 is the SQLite connection used by every command below; Item2 decides
                // whether the connection is reset at the end.
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                // On change les valeurs de l'années de la table date
                using (SQLiteCommand SQLiteCmdUpdate = new SQLiteCommand("UPDATE DYN_date SET date_annee=" + AnneeDebut, databaseInfos.Item1))
                    SQLiteCmdUpdate.ExecuteNonQuery();

                // This is read after DYN_date is rewritten with AnneeDebut above, so every date
                // built from it in this method is in the chosen year.
                int nouvelleAnnee = RechercherDateDebutPartie();

                // The new coach ID is the highest existing ID plus one: with 437 as the current
                // maximum the coach gets 438. On an empty table ExecuteScalar gives null,
                // Convert.ToInt32 turns it into 0 and the ID becomes 1.
                int id_coach = 0;
                using (SQLiteCommand command = new SQLiteCommand("SELECT id_coach FROM DYN_coach ORDER BY id_coach DESC LIMIT 1", databaseInfos.Item1))
                    id_coach = Convert.ToInt32(command.ExecuteScalar()) + 1;

                if (worker != null)
                    worker.ReportProgress(10);

                // An ID of zero or less means no club was chosen, and the whole club takeover is
                // skipped.
                if (id_equipe_choisie > 0)
                {
                    #region Equipe club
                    int id_coach_cible = 0;
                    // ExecuteScalar keeps only the first row, so if several coaches point at this
                    // team only one of them is displaced; no row gives null, which converts to 0
                    // and skips the block.
                    using (SQLiteCommand command = new SQLiteCommand("SELECT id_coach FROM DYN_coach WHERE equipe_id=" + id_equipe_choisie, databaseInfos.Item1))
                        id_coach_cible = Convert.ToInt32(command.ExecuteScalar());
                    if (id_coach_cible > 0) //Le coach de l'équipe choisie existe dans la BDD
                    {
                        //On archive le contrat qu'il a car on va le remplacer par le nôtre.
                        ContratCoach contratCoach = Contrats_DAO.RechercherContratCoachEnCours(id_coach_cible, (int)typeContratCoach.CDDClub);
                        // Null means the coach has no current club contract of type CDDClub; the
                        // team is then still taken away from the coach below.
                        if (contratCoach != null)
                        {
                            // The old contract is archived and ends on 1 July of the start year,
                            // the same day the user's contract begins, so the two do not overlap.
                            contratCoach.Accepte = (byte)EnumAcceptContrat.ArchiveCoach;
                            contratCoach.Fin_annee = Convert.ToInt16(nouvelleAnnee);
                            contratCoach.Fin_mois = 7;
                            contratCoach.Fin_jour = 1;
                            Contrats_SVC.PersistContratCoach(contratCoach);
                            contratCoach = null;
                        }

                        // Setting equipe_id to 0 frees the seat while keeping the coach in
                        // DYN_coach as a free agent.
                        using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_coach SET equipe_id=" + (int)0 + " WHERE id_coach=" + id_coach_cible, databaseInfos.Item1))//On lui met l'équipe à 0 en espérant qu'il ne sera pas licencié
                            command.ExecuteNonQuery();
                    }
                    #endregion
                }

                if (worker != null)
                    worker.ReportProgress(20);

                // Same takeover as for the club, applied to the national team through
                // equipe_nationale_id and the SelectionNationale contract type.
                if (id_equipe_nationale_choisie > 0)
                {
                    #region Equipe Nationale

                    int id_coach_cible = 0;
                    // As for the club, only the first coach returned for this national team is
                    // displaced.
                    using (SQLiteCommand command = new SQLiteCommand("SELECT id_coach FROM DYN_coach WHERE equipe_nationale_id=" + id_equipe_nationale_choisie, databaseInfos.Item1))
                        id_coach_cible = Convert.ToInt32(command.ExecuteScalar());
                    if (id_coach_cible > 0)
                    {
                        //On archive le contrat qu'il a car on va le remplacer par le nôtre.
                        ContratCoach contratCoach = Contrats_DAO.RechercherContratCoachEnCours(id_coach_cible, (int)typeContratCoach.SelectionNationale);
                        if (contratCoach != null)
                        {
                            // Archived with the same 1 July end date as the club case, so the
                            // user's national contract starts the day this one stops.
                            contratCoach.Accepte = (byte)EnumAcceptContrat.ArchiveCoach;
                            contratCoach.Fin_annee = Convert.ToInt16(nouvelleAnnee);
                            contratCoach.Fin_mois = 7;
                            contratCoach.Fin_jour = 1;
                            Contrats_SVC.PersistContratCoach(contratCoach);
                            contratCoach = null;
                        }

                        // Only the national link is cleared; any club link this coach has is left
                        // unchanged.
                        using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_coach SET equipe_nationale_id=" + (int)0 + " WHERE id_coach=" + id_coach_cible, databaseInfos.Item1)) //On lui met l'équipe à 0 en espérant qu'il ne sera pas viré
                            command.ExecuteNonQuery();
                    }
                    #endregion
                }

                if (worker != null)
                    worker.ReportProgress(30);

                #region On crée le coach

                // Attribut_controle_user = 1 marks this row as the human-controlled coach; the
                // later UPDATE of DYN_coach filters on this flag to bind the chosen teams.
                Coach coach = new Coach()
                {
                    IdCoach = id_coach,
                    Prenom = prenom_coach,
                    Nom = nom_coach,
                    JourNaissance = (byte)jour_naissance,
                    MoisNaissance = (byte)mois_naissance,
                    AnneeNaissance = (short)annee_naissance,
                    Attribut_controle_user = (byte)1,
                    Sexe = sexe_coach,
                    EquipeId = id_equipe_choisie,
                    EquipeNationaleId = id_equipe_nationale_choisie,
                    NationaliteId = nationalite_coach,

                    TypeBarbe = type_barbe,
                    TypeCoiffure = type_coiffure,
                    CouleurCheveux = couleur_cheveux,
                    CouleurDePeau = couleur_peau
                };

                // The profile is saved before the coach row is inserted into DYN_coach.
                Profils_Coachs_SVC.SaveProfile(coach);

                //On met notre date à celle du choix utilisateur au 01 Juillet
                DateTime dateDebutPartie = new DateTime(nouvelleAnnee, 7, 1);
                // Partie_Memoire.DateActuelle becomes the in-game current date; the contracts and
                // the age below use the same 1 July value.
                Partie_Memoire.DateActuelle = dateDebutPartie;

                // The age is computed against the game's start date passed in, not against the
                // system date, and before the row is written so the stored age uses it.
                coach.CalculAge(dateDebutPartie); //POUR CALCULER L'AGE CORRECTEMENT

                Coach_DAO.AjouterUnCoach(coach);
                #endregion

                if (worker != null)
                    worker.ReportProgress(40);

                #region On associe le coach à des contrats
                if (id_equipe_choisie > 0)
                {
                    // Two-year club contract worth 2000, from 1 July of the start year to 1 July
                    // two years later: a 2021 start gives 2021-07-01 to 2023-07-01. Status
                    // EncoursCoach marks it as the coach's current contract.
                    Contrats_SVC.PersistContratCoach(new ContratCoachClub(id_coach, id_equipe_choisie, dateDebutPartie, dateDebutPartie.AddYears(2), 2000, (Byte)EnumAcceptContrat.EncoursCoach, dateDebutPartie, 0, 0, 0));
                    // The chosen club gets its training set up as soon as the user's coach is tied
                    // to it.
                    Entrainement_SVC.AjouterEntrainementEquipe(id_equipe_choisie);
                }
                if (id_equipe_nationale_choisie > 0)
                {
                    // Same two-year, 2000 contract for the national team, followed by its training
                    // setup.
                    Contrats_SVC.PersistContratCoach(new ContratCoachInternational(id_coach, id_equipe_nationale_choisie, dateDebutPartie, dateDebutPartie.AddYears(2), 2000, (Byte)EnumAcceptContrat.EncoursCoach, dateDebutPartie, 0));
                    Entrainement_SVC.AjouterEntrainementEquipe(id_equipe_nationale_choisie);
                }
                #endregion

                if (worker != null)
                    worker.ReportProgress(50);

                // Only the writes from here to CommiterTransaction share this transaction; the
                // date, the coach and the contracts above were written outside it.
                SQLiteTransaction trans = Connexion_Bdd.CommencerTransaction();
                try
                {
                    //On met à jour la donnée Joue en base pour les équipes et les championnats
                    for (int ii = 0; ii < _ListeCheckbox.Count; ii++)
                    {
                        // Item2 is the yes/no play flag for the championship in Item1. It is
                        // copied to every team of that championship and to the championship row,
                        // so a championship and its teams are always switched together.
                        Byte OuiNonJoue = _ListeCheckbox[ii].Item2;

                        //Update equipe
                        using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_equipe SET joue=" + OuiNonJoue + " WHERE championnat_id=" + _ListeCheckbox[ii].Item1, databaseInfos.Item1))
                            command.ExecuteNonQuery();

                        //Update statistique championnat
                        using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_championnat SET joue=" + OuiNonJoue + " WHERE id=" + _ListeCheckbox[ii].Item1, databaseInfos.Item1))
                            command.ExecuteNonQuery();
                    }
                }
                catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }

                if (worker != null)
                    worker.ReportProgress(60);

                //On associe notre équipe au coach depuis la BDD
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_coach SET equipe_id=" + id_equipe_choisie + ", equipe_nationale_id=" + id_equipe_nationale_choisie + " WHERE attribut_controle_user=1", databaseInfos.Item1))
                    command.ExecuteNonQuery();

                #region Langues
                // Languages are added only after the coach row and team links exist.
                Langues_SVC.AjouterLesLanguesDuCoachCreationPartie(coach);
                #endregion

                //Association des variables de classes à l'objet
                Partie_Memoire.Equipe_id = id_equipe_choisie;
                // Partie_Memoire keeps the chosen IDs in memory for the rest of the session; 0
                // means none.
                Partie_Memoire.EquipeNationaleId = id_equipe_nationale_choisie;

                // Signature-note display is updated only when a club was chosen, never for a
                // national-team-only game.
                if (id_equipe_choisie > 0)
                    Coachs_SVC.updateAffichageNotesSignatureCoach(coach);

                if (worker != null)
                    worker.ReportProgress(70);

                // Cohesion, recruitment periods and salaries are built inside the open
                // transaction, after the play flags are set.
                Cohesion_SVC.InitialiserCohesionDeToutesLesEquipes();
                PeriodesRecrutement_SVC.GenererLesPeriodesDeRecrutementTheoriquesManquantes();

                if (worker != null)
                    worker.ReportProgress(80);
                CompetitionNiveauMoyen_SVC.GenererLesSalairesAnnuels();

                // Commits the checkbox updates and the initialisations; if anything above throws
                // first, control jumps to the outer catch and this commit is skipped.
                Connexion_Bdd.CommiterTransaction(trans);

                if (worker != null)
                    worker.ReportProgress(90);

                // The shared connection is reset only when Item2 says so.
                if (databaseInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// A chaque équipe du club, on vérifie qu'on peut la simuler
        /// </summary>
        /// <param name="id_equipe_choisie"></param>
        /// <param name="_competitionsATraiter"></param>
        /// <param name="_toutesLesCompetitions"></param>
        public static void DeterminerLesCompetitionsJouables(int id_equipe_choisie, List<CompetitionClub> _competitionsATraiter, List<CompetitionClub> _toutesLesCompetitions)
        {
            // Walks the competitions to process and sets each one's TypeDeSimulation in memory
            // only; nothing is written to the database here. A base rule looks at where qualified
            // teams come from, then a second rule forces Jouer when the chosen club already holds
            // a realised bracket slot.
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                for (int ii = 0; ii < _competitionsATraiter.Count; ii++)
                {
                    #region Régle de base
                    // Competitions flagged as not playable skip the base rule but still go through
                    // the chosen-team rule below.
                    if (_competitionsATraiter[ii].CetteCompetitionPeutElleEtreJouable)
                    {
                        // Becomes true at the first qualification source that is not simulated,
                        // and stops both loops over phases and qualified slots.
                        Boolean boolMettreFDSJouable = false;
                        for (int jj = 0; jj < _competitionsATraiter[ii].Regles.ListePhases.Count && !boolMettreFDSJouable; jj++)
                        {
                            //1.Vérifier si chaque compétition a des listes de qualification
                            if (_competitionsATraiter[ii].Regles.ListePhases[jj].ListeEquipesQualifiees.Count > 0)
                            {
                                // This starting value is always overwritten at the end of the
                                // phase, from the flag.
                                Byte OuiNonJouable = (byte) EnumCompetitionMode.Jouer;
                                for (int jjj = 0; jjj < _competitionsATraiter[ii].Regles.ListePhases[jj].ListeEquipesQualifiees.Count && !boolMettreFDSJouable; jjj++)
                                {
                                    //2.On fait pour chacune une recherche des ID de compétitions d'origines qui sont fantomes, et si 1 seul est fantome = FDS JOUABLE
                                    if (_competitionsATraiter[ii].Regles.ListePhases[jj].ListeEquipesQualifiees[jjj].IdCompetitionOrigine > 0)
                                    {
                                        // The origin is looked up in the full list, not only in
                                        // the list being processed; an ID not found there is
                                        // ignored.
                                        CompetitionClub CompetClub = _toutesLesCompetitions.Where(u => u.Id == _competitionsATraiter[ii].Regles.ListePhases[jj].ListeEquipesQualifiees[jjj].IdCompetitionOrigine).FirstOrDefault();
                                        if (CompetClub != null)
                                        {
                                            // Example: origins A (Simuler) and B (Jouer). A leaves
                                            // the flag false, B sets it true and the search stops,
                                            // so the competition becomes Jouer. If every origin
                                            // found is simulated, or none is found, it becomes
                                            // Simuler.
                                            OuiNonJouable = CompetClub.TypeDeSimulation;
                                            boolMettreFDSJouable = OuiNonJouable != (byte)EnumCompetitionMode.Simuler;
                                        }
                                    }
                                }
                                if (boolMettreFDSJouable)
                                    OuiNonJouable = (byte)EnumCompetitionMode.Jouer;
                                else
                                    OuiNonJouable = (byte)EnumCompetitionMode.Simuler;

                                // Set only for phases that have qualified teams; a later phase can
                                // overwrite an earlier Simuler, and a competition with no such
                                // phase keeps its previous mode.
                                _competitionsATraiter[ii].TypeDeSimulation = OuiNonJouable;
                            }
                        }
                    }
                    #endregion

                    #region Règle particulière : Si on a une équipe qui participe à une compet on la marque jouable
                    // Runs after the base rule and can only raise the mode to Jouer, never lower
                    // it; a competition without phases is left out.
                    if (id_equipe_choisie > 0
                        && _competitionsATraiter[ii].Regles.ListePhases.Count > 0)
                    {
                        //On fait la liste des ID de phases
                        string liste_id_phases_compet = "";
                        // Builds the comma-separated list for the IN clause: phases 12 and 15 give
                        // "12,15".
                        for (int jjj = 0; jjj < _competitionsATraiter[ii].Regles.ListePhases.Count; jjj++)
                        {
                            if (jjj > 0) liste_id_phases_compet += ",";
                            liste_id_phases_compet += _competitionsATraiter[ii].Regles.ListePhases[jjj].Id;
                        }

                        // True when at least one bracket entry of type Realisee in these phases
                        // names the chosen team as the qualified team.
                        Boolean boolRecuperationBool = false;
                        //Si c'est l'équipe choisie on passe à Jouer
                        using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM STA_competition_phase_brackets WHERE type_provenance_equipe="
                            + (int)enumProvenanceEquipe.Realisee + " AND id_phase IN (" + liste_id_phases_compet + ") AND id_competition_equipe_qualifiee=" + id_equipe_choisie, databaseInfos.Item1))
                            boolRecuperationBool = Convert.ToInt32(command.ExecuteScalar()) > 0;
                        if (boolRecuperationBool)
                            _competitionsATraiter[ii].TypeDeSimulation = (byte)EnumCompetitionMode.Jouer;
                    }
                    #endregion
                }
                // Releases the connection when Item2 says so, as the other methods do.
                if (databaseInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Opens the save named nom_partie and prepares it: tutorials, parameters, pruning of
        /// orphaned data, repair of players and coaches left without a team, draft picks, and
        /// default contracts for coaches without one. It returns Valid, or Failed when any step
        /// throws. The sexe argument is not read by this method.
        /// </summary>
        public static byte ValiderLaCreationDeLaPartie(int sexe, string nom_partie, Byte type_bdd, bool tutorielsActivated, BackgroundWorker worker,
            Double minPercentage, Double maxPercentage)
        {
            // Stays Valid unless one of the two catch blocks sets Failed.
            byte result = (byte)EnumResultAction.Valid;
            try
            {
                Partie_Memoire.info_db = nom_partie;
                // Selects the save by name; this must come before getCurrentSQLiteConnection so
                // that the connection points at this database.
                Connexion_Bdd.MettreString(Partie_Memoire.info_db);

                try
                {
                    DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                    // The start year is read before the transaction and is reused for every 1 July
                    // date below.
                    int dateDebutPartie = RechercherDateDebutPartie();

                    // Covers every write up to CommiterTransaction; SauvegarderPartie only runs
                    // after the commit.
                    SQLiteTransaction trans = Connexion_Bdd.CommencerTransaction();

                    #region Tutoriels
                    // Tutorials are either dated to the start year or all switched off.
                    if (tutorielsActivated)
                        Tutoriels_SVC.SetDateTousLesTutoriels(dateDebutPartie);
                    else
                        Tutoriels_SVC.DesactiverTousLesTutoriels();
                    #endregion

                    Partie_Memoire.IgnorerOffresClubs = false; //Pour pas que dans la base historique, les offres soient ignorérs
                    Partie_Memoire.IgnorerOffresInternationales = false; //Pour pas que dans la base historique, les offres soient ignorérs

                    #region Parametres
                    // Parameters are refreshed after the offer flags in Partie_Memoire are reset.
                    ParametresPartie_SVC.MettreAJourTousLesParametres();
                    #endregion

                    // Each step's percentage is passed to Utils.ConvertPercentageForLoading
                    // together with the caller's bounds, so that this method can share one
                    // progress bar with other steps.
                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(10, minPercentage, maxPercentage));

                    // Only database type 1 is lightened; any other value keeps the full data set.
                    if (type_bdd == 1)
                        NouvellePartie_DAO.AllegerLaBaseDeDonnees();

                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(30, minPercentage, maxPercentage));

                    /* ALLEGEMENT AUTO DE BASE DE DONNEES */
                    EquipeClub_DAO.SupprimerLesEquipesEspoirsDontLEquipeProEstInexistante();
                    Contrats_DAO.SupprimerLesContratsDontLEquipeNExistePas();
                    Salle_DAO.SupprimerLesSallesDEquipesInexistantes();
                    Championnats_DAO.SupprimerLesReglesDontLeChampionnatNExistePas();

                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(50, minPercentage, maxPercentage));

                    /* CORRECTION DES DONNEES EN DEBUT DE PARTIE */
                    using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_contrat WHERE id_equipe IN (SELECT id_equipe FROM DYN_equipe WHERE type_recrutement = " + (int)enumTypeRecrutement.Centre_Formation + ")", databaseInfos.Item1))
                        command.ExecuteNonQuery();

                    // Teams whose associated team ID no longer exists are deleted; teams with
                    // equipe_associee 0 are kept.
                    using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_equipe WHERE equipe_associee > 0 AND equipe_associee NOT IN (SELECT id_equipe FROM DYN_equipe)", databaseInfos.Item1))
                        command.ExecuteNonQuery();

                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(60, minPercentage, maxPercentage));

                    #region Joueurs sans équipes
                   // Players pointing at a team that no longer exists are made free agents, and
                   // all their contracts are archived whatever their status. Players with team_id
                   // 0 are not selected here.
                   using (SQLiteCommand SQLiteCmdUpdate = new SQLiteCommand("SELECT joueur_id FROM DYN_joueur WHERE team_id > 0 AND team_id NOT IN (SELECT id_equipe FROM DYN_equipe)", databaseInfos.Item1))
                    using (SQLiteDataReader li_donnee_sqlite = SQLiteCmdUpdate.ExecuteReader())
                    {
                        while (li_donnee_sqlite.Read())
                        {
                            int joueur_id = Convert.ToInt32(li_donnee_sqlite["joueur_id"]);
                            using (SQLiteCommand SQLiteCommand = new SQLiteCommand("UPDATE DYN_joueur SET team_id=0 WHERE joueur_id=" + joueur_id, databaseInfos.Item1))
                                SQLiteCommand.ExecuteNonQuery();
                            using (SQLiteCommand SQLiteCmd = new SQLiteCommand("UPDATE DYN_contrat SET accepte=" + (int)EnumAcceptContrat.Archive + " WHERE id_joueur=" + joueur_id, databaseInfos.Item1))
                                SQLiteCmd.ExecuteNonQuery();
                        }
                        // Closes the reader before the next query runs.
                        li_donnee_sqlite.Close();
                    }
                    #endregion

                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(70, minPercentage, maxPercentage));

                    #region Coachs sans équipes
                    // Coaches whose equipe_id matches no team are reset to 0. Each row also reruns
                    // the DELETE of coach contracts for missing teams, which removes them all on
                    // the first pass.
                    using (SQLiteCommand SQLiteCmdUpdate = new SQLiteCommand("SELECT id_coach FROM DYN_coach WHERE equipe_id NOT IN (SELECT id_equipe FROM DYN_equipe)", databaseInfos.Item1))
                    using (SQLiteDataReader li_donnee_sqlite = SQLiteCmdUpdate.ExecuteReader())
                    {
                        while (li_donnee_sqlite.Read())
                        {
                            int id_coach = Convert.ToInt32(li_donnee_sqlite["id_coach"]);
                            using (SQLiteCommand SQLiteCommand = new SQLiteCommand("UPDATE DYN_coach SET equipe_id=0 WHERE id_coach=" + id_coach + "; DELETE FROM DYN_contrat_coach WHERE id_equipe NOT IN (SELECT id_equipe FROM DYN_equipe)", databaseInfos.Item1))
                                SQLiteCommand.ExecuteNonQuery();
                        }
                        li_donnee_sqlite.Close();
                    }
                    #endregion

                    //Tous les contrats des jouers n'ayant pas d'équipes passent en archivés
                    using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_contrat SET accepte=" + (int)EnumAcceptContrat.Archive + " WHERE accepte=" + (int)EnumAcceptContrat.Encours + " AND id_joueur IN (SELECT joueur_id FROM DYN_joueur WHERE team_id=0)", databaseInfos.Item1))
                        command.ExecuteNonQuery();

                    // Draft picks are generated for the championship whose ID is
                    // Competition.Championnat_MELTANIA_ID.
                    Drafts_SVC.GenererTousLesPicks(Competition.Championnat_MELTANIA_ID);

                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(80, minPercentage, maxPercentage));

                    #region Début de saison coachs
                    // Coaches with a club but no current CDDClub contract get a two-year
                    // ContratCoachClub worth 2000, starting 1 July of the start year. A failure on
                    // one row is logged and the loop moves on to the next coach.
                    using (SQLiteCommand SQLiteCmd = new SQLiteCommand("SELECT * FROM DYN_coach WHERE equipe_id>0 AND id_coach NOT IN (SELECT id_coach FROM DYN_contrat_coach WHERE accepte=" + (int)EnumAcceptContrat.EncoursCoach + " AND type_contrat=" + (int)typeContratCoach.CDDClub + ")", databaseInfos.Item1))
                    using (SQLiteDataReader li_donnee_sqlite = SQLiteCmd.ExecuteReader())
                    {
                        while (li_donnee_sqlite.Read())
                        {
                            try
                            {
                                // Built as 1 July of the start year read before the transaction;
                                // with 2018 the contract runs 2018-07-01 to 2020-07-01.
                                DateTime dateDebut = new DateTime(dateDebutPartie, 7, 1);
                                Contrats_SVC.PersistContratCoach(new ContratCoachClub(Convert.ToInt32(li_donnee_sqlite["id_coach"]), Convert.ToInt32(li_donnee_sqlite["equipe_id"]), dateDebut, dateDebut.AddYears(2), 2000, (Byte)EnumAcceptContrat.Encours, dateDebut, 0, 0, 0));
                            }
                            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
                        }
                        li_donnee_sqlite.Close();
                    }
                    #endregion

                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(90, minPercentage, maxPercentage));

                    #region Début de saison coachs Sélections
                    // Same repair for national team coaches without a current SelectionNationale
                    // contract, reading equipe_nationale_id instead of equipe_id.
                    using (SQLiteCommand SQLiteCmd = new SQLiteCommand("SELECT * FROM DYN_coach WHERE equipe_nationale_id>0 AND id_coach NOT IN (SELECT id_coach FROM DYN_contrat_coach WHERE accepte=" + (int)EnumAcceptContrat.EncoursCoach + " AND type_contrat=" + (int)typeContratCoach.SelectionNationale + ")", databaseInfos.Item1))
                    using (SQLiteDataReader li_donnee_sqlite = SQLiteCmd.ExecuteReader())
                    {
                        while (li_donnee_sqlite.Read())
                        {
                            try
                            {
                                DateTime dateDebut = new DateTime(dateDebutPartie, 7, 1);
                                Contrats_SVC.PersistContratCoach(new ContratCoachInternational(Convert.ToInt32(li_donnee_sqlite["id_coach"]), Convert.ToInt32(li_donnee_sqlite["equipe_nationale_id"]), dateDebut, dateDebut.AddYears(2), 2000, (Byte)EnumAcceptContrat.Encours, dateDebut, 0));
                            }
                            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
                        }
                        li_donnee_sqlite.Close();
                    }
                    #endregion

                    // Commits all the repairs, then writes the save, in that order.
                    Connexion_Bdd.CommiterTransaction(trans);

                    Connexion_Bdd.SauvegarderPartie();

                    if (worker != null)
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(100, minPercentage, maxPercentage));

                    // Releases the connection when Item2 says so.
                    if (databaseInfos.Item2)
                        Connexion_Bdd.resetCurrentSQLiteConnection();
                }
                catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); result = (byte)EnumResultAction.Failed; }
            }
            catch { result = (byte)EnumResultAction.Failed; }
            // Failed is returned both when a step throws after the database is selected and when
            // the selection itself throws.
            return result;
        }

        /// <summary>
        /// Lister toutes les bases de données de type "save" dans la localisation databases et ressources
        /// </summary>
        public static List<string[]> RechercherToutesLesBasesLocales()
        {
            // Each entry is a pair: the label shown to the user, then the database name used to
            // open it.
            List<string[]> str_datas_origines = new List<string[]>();
            try
            {
                // Only files with the .pbmsave extension in FOLDER_LOCAL_DATABASE are listed, in
                // the order GetFiles returns them.
                String[] current_pbmdatabases_dir = System.IO.Directory.GetFiles(Connexion_Bdd.FOLDER_LOCAL_DATABASE, "*.pbmsave");

                for (int ii = 0; ii < current_pbmdatabases_dir.Length; ii++)
                {
                    // The path is split on '/' and '.', and the piece before the extension is
                    // kept: "dir/HISTORICAL_2015_Test.pbmsave" gives "HISTORICAL_2015_Test".
                    string[] arr = current_pbmdatabases_dir[ii].Split(new char[] { '/', '.' });
                    string name_db = arr[arr.Length - 2];
                    // The name is compared case-insensitively, so "bm_database" also gets the
                    // localized default label.
                    if (name_db.ToLowerInvariant().Equals("BM_database".ToLowerInvariant()))
                        str_datas_origines.Add(new string[] { Localisation.GetStringFromResources("NEW_GAME_DATABASE_DEFAULT"), name_db});
                    else if (name_db.Length >= "HISTORICAL_".Length + 4
                        && name_db.Substring(0, "HISTORICAL_".Length).ToLowerInvariant()
                        .Equals("HISTORICAL_".ToLowerInvariant()))
                    {
                        // The four characters after the prefix must be a year. A non-numeric value
                        // throws, the outer catch logs it, and the files not yet read are left out
                        // of the list.
                        int annee_anteriorite = int.Parse(name_db.Substring("HISTORICAL_".Length, 4));
                        string commentaire = "";
                        //Il y a un commenaire ? Perf_160P_25A_CommentaireTest
                        if (name_db.Length > "HISTORICAL_".Length + 4)
                            commentaire = name_db.Substring("HISTORICAL_".Length + 5).Replace("_", " ") + ", ";

                        // "#s" in the localized text is replaced by the season span: year 2015
                        // gives "2015/2016".
                        str_datas_origines.Add(new string[] { Localisation.GetStringFromResources("HISTORICAL_DB_NAME") + Localisation.GetColon() + commentaire + Localisation.GetStringFromResources("PHASE_QUALIFICATION_ANTERIORITE")
                            .Replace("#s", annee_anteriorite + "/" + (annee_anteriorite + 1)), name_db });
                    }
                    else if (name_db.ToLowerInvariant() != "success".ToLowerInvariant()) //On exclue les BDD updates
                        str_datas_origines.Add(new string[] { name_db, name_db });
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            // Returns what was collected before any exception, possibly an empty list.
            return str_datas_origines;
        }

        /// <summary>
        /// Executer la correction de BDD
        /// </summary>
        /// <param name="param"></param>
        public static void routineThreadCorrectionBDD(object param, BackgroundWorker worker, double minPercentage, double maxPercentage)
        {
            // Thread entry point: runs creerPartieCorrectionBDD and logs anything that escapes it.
            try
            {
                creerPartieCorrectionBDD(worker, minPercentage, maxPercentage);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Corriger la base de données historique
        /// </summary>
        public static void creerPartieCorrectionBDD(BackgroundWorker worker, Double minPercentage, Double maxPercentage)
        {
            // Repairs player, team and contract data in the historical database inside one
            // transaction, then commits and saves the game. Progress goes through the caller's
            // min–max band.
            try
            {
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Covers every correction below up to CommiterTransaction.
                SQLiteTransaction trans = Connexion_Bdd.CommencerTransaction();

                #region On met les équipes en vacances pour éviter des anomalies
                // Change les équipes en état de vacances, sinon bug pour affichage calendrier et simulations
                EquipeClub_DAO.MettreToutesLesEquipesEnVacances();

                // National squads become editable and every national team is set as not in a
                // selection.
                EquipesNationales_DAO.PasserTousLesEffectifsModifiables(true);
                EquipesNationales_DAO.ChangerLeStatutEnSelectionDeToutesLesEquipes(false);
                #endregion

                if (worker != null)
                    worker.ReportProgress(Utils.ConvertPercentageForLoading(10, minPercentage, maxPercentage));

                // Fatigue and form are reset to 0 for every player.
                using (SQLiteCommand SQLiteCommand = new SQLiteCommand("UPDATE DYN_joueur SET fatigue=0, forme=0", databaseInfos.Item1))
                    SQLiteCommand.ExecuteNonQuery();

                // Only NULL loyalty and value are filled, with 10 and 0; existing values are kept.
                using (SQLiteCommand SQLiteCommand = new SQLiteCommand("UPDATE DYN_joueur SET loyaute=10 WHERE loyaute IS NULL", databaseInfos.Item1))
                    SQLiteCommand.ExecuteNonQuery();

                using (SQLiteCommand SQLiteCommand = new SQLiteCommand("UPDATE DYN_joueur SET joueur_valeur=0 WHERE joueur_valeur IS NULL", databaseInfos.Item1))
                    SQLiteCommand.ExecuteNonQuery();

                if (worker != null)
                    worker.ReportProgress(Utils.ConvertPercentageForLoading(30, minPercentage, maxPercentage));

                // Passes the transaction's connection so the injury reset runs inside the same
                // transaction.
                GererLesBlessuresEnDebutDePartie(databaseInfos.Item1);

                // Every player is reloaded, in name order, to recompute value, average and age.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_joueur ORDER BY joueur_nom ASC", databaseInfos.Item1))
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    int i = 0;
                    // Ages, and the values that depend on them, are computed on 1 July of the
                    // start year.
                    DateTime dateDebutPartie = new DateTime(RechercherDateDebutPartie(), 7, 1);
                    while (reader.Read())
                    {
                        try
                        {
                            // The player is built from the current reader row, with ages taken on
                            // 1 July of the start year.
                            Joueur joueur = new Joueur(reader, databaseInfos.Item1, dateDebutPartie, Connexion_Bdd.IsOpenDatabaseCrypted, true, true, true);
                            joueur.CalculerMoyenneJoueur(true);

                            // The average goes in as a Double parameter, while the value, age and
                            // player ID are written into the SQL text.
                            SQLiteParameter param = new SQLiteParameter("@moy", DbType.Double);
                            param.Value = joueur.EtatCivil.Moyenne;

                            #region Update Valeur, moyenne et mettre l'âge
                            using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_joueur SET joueur_valeur="
                                + joueur.Valeur                                        //2
                                + ", moyenne=@moy"                                     //3
                                + ", age=" + joueur.EtatCivil.Age                      //4
                                + " WHERE joueur_id=" + Convert.ToInt32(reader["joueur_id"]), databaseInfos.Item1))
                            {
                                cmd.Prepare();
                                cmd.Parameters.Add(param);
                                // A failure on one player is logged by the catch below, and the
                                // loop goes on to the next player.
                                cmd.ExecuteNonQuery();
                            }
                            #endregion
                        }
                        catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
                        i++;
                    }
                    reader.Close();
                }

                if (worker != null)
                    worker.ReportProgress(Utils.ConvertPercentageForLoading(60, minPercentage, maxPercentage));

                #region On met un état complet coupe compétition européenne, pour éviter de ne pas avoir de rencontre archivées
                // Every team is marked as playing and every championship as not played.
                using (SQLiteCommand SQLiteCommand = new SQLiteCommand("UPDATE DYN_equipe SET joue=1", databaseInfos.Item1))
                    SQLiteCommand.ExecuteNonQuery();

                using (SQLiteCommand SQLiteCommand = new SQLiteCommand("UPDATE DYN_championnat SET joue=0", databaseInfos.Item1))
                    SQLiteCommand.ExecuteNonQuery();
                #endregion

                if (worker != null)
                    worker.ReportProgress(Utils.ConvertPercentageForLoading(70, minPercentage, maxPercentage));

                // The generic contract correction runs before the MELTANIA one, so the MELTANIA step sees
                // the contracts already regenerated.
                CorrigerLesContratsEnDebutDepartie();
                ContratsMELTANIA_DAO.CorrigerLesContratsMELTANIAEnDebutDePartie();

                #region Création des cursus
                // Missing cursus rows are generated after the contracts are corrected.
                Cursus_DAO.GenererTousLesCursusManquants();
                #endregion

                if (worker != null)
                    worker.ReportProgress(Utils.ConvertPercentageForLoading(80, minPercentage, maxPercentage));
                // Staff members are generated, then reserve teams are assigned to their
                // championships, both before the commit.
                Staff_SVC.GenererHumainsPourLeStaff();
                Evenements_SVC.AffecterLesEquipesEspoirsDansLeurChampionnat();

                // Commits all corrections, then saves the game.
                Connexion_Bdd.CommiterTransaction(trans);
                Connexion_Bdd.SauvegarderPartie();

                if (worker != null)
                    worker.ReportProgress(Utils.ConvertPercentageForLoading(100, minPercentage, maxPercentage));

                // Releases the connection when Item2 says so.
                if (databaseInfos.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// MAJ des contrats vieux de plus d'un an
        /// </summary>
        private static void CorrigerLesContratsEnDebutDepartie()
        {
            // Players of a Recrutee club who are not retired and have no current contract with
            // their own team get a fresh one-year contract.
            try
            {
                // The query selects players whose team_id is not 0, who are not retired as OuiR,
                // who have no Encours contract with team_id, and whose team has recruitment type
                // Recrutee.
                DatabaseInfos databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                //Archivage des contrats pour les joueurs d'équipe de clubs dont les contrats ne sont pas correctement gérés
                using (SQLiteCommand command = new SQLiteCommand("SELECT joueur_id, team_id FROM DYN_joueur WHERE team_id != 0 AND retraite != "
                        + (int)EnumTypeRetraite.OuiR + " AND joueur_id NOT IN " +
                        " (SELECT id_joueur FROM DYN_contrat WHERE id_joueur=joueur_id AND accepte=" + (int)EnumAcceptContrat.Encours
                        + " AND id_equipe=team_id) " +
                        " AND (SELECT type_recrutement FROM DYN_equipe WHERE id_equipe=team_id)=" + (int)enumTypeRecrutement.Recrutee, databaseInfos.Item1))
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    // Both contract dates use 1 July of the start year: a 2019 start gives a
                    // contract from 2019-07-01 to 2020-07-01.
                    DateTime dateDebutPartie = new DateTime(RechercherDateDebutPartie(), 7, 1);
                    while (reader.Read())
                    {
                        int joueur_id = Convert.ToInt32(reader["joueur_id"]);
                        int team_id = Convert.ToInt32(reader["team_id"]);
                        // Any old contract is archived before the new ContratJoueurSimple worth
                        // 1000 is stored, so the player ends with a single current contract.
                        Contrats_DAO.ArchiverContratJoueur(joueur_id, dateDebutPartie);
                        Contrats_DAO.PersistContratJoueur(new ContratJoueurSimple(joueur_id, team_id, 0, dateDebutPartie, dateDebutPartie.AddYears(1), 1000, false, false, 7, 6, 6, 0, dateDebutPartie, 0, 0, 0, 0, false, false, 0, 0));
                    }
                    reader.Close();
                }

                // When Item2 is true this closes the connection itself rather than calling
                // resetCurrentSQLiteConnection.
                if (databaseInfos.Item2)
                    databaseInfos.Item1.Close();
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Executer la génération de phase + matchs + championnats en FDS
        /// </summary>
        /// <param name="param"></param>
        public static void routineThreadGenerationFinDePartie(object param)
        {
            // Converts param to the season ID and runs the season setup in one transaction; this
            // method does not save the game afterwards.
            try
            {
                int season_id = Convert.ToInt32(param);
                SQLiteTransaction trans = Connexion_Bdd.CommencerTransaction();

                // The start year dates the calendar event added below.
                int dateDebutPartie = RechercherDateDebutPartie();

                #region Définir les objectifs des équipes pour la saison
                // Team objectives are set for the given season first.
                Evenements_SVC.DefinirObjectifs(season_id);
                #endregion

                #region On recherche les compétitions nationales pour qu'elle se fasse programmer
                // Adds a calendar-phase event with status Traite on the start year, carrying a
                // CreerCalendrier payload.
                Evenements_SVC.AjouterEvenement(0, (byte)enumType.TypePhaseCalendrier, (byte)enumStatutMatch.Traite, dateDebutPartie, new CreerCalendrier());
                #endregion

                #region On génère les lieux des compet Nationales, ça permet que le calendrier s'établisse plus rapidement et qu'on a les bonnes sélecs en "hôte"
                // Venues of national competitions are generated before the calendar is built.
                CompetitionsNationales_SVC.GenererLesLieuxDesCompetitions();
                #endregion

                #region Décorréler les aléatoires des équipes nationales : débloquer
                // Only when the user manages a national team are the player ratings of that
                // country unblocked.
                if (Partie_Memoire.EquipeNationaleId > 0)
                {
                    var equipe = EquipesNationales_SVC.RechercherEquipeNationaleParId(Partie_Memoire.EquipeNationaleId);
                    EquipesNationales_SVC.DebloquerLesNotesDesJoueursDuPays(equipe);
                }
                #endregion

                // Commits the objectives, the calendar event, the venues and the unblocked ratings
                // together.
                Connexion_Bdd.CommiterTransaction(trans);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        #region PublicMethods

        /// <summary>
        /// Détermine la date de début de la partie
        /// </summary>
        /// <returns></returns>
        public static int RechercherDateDebutPartie()
        {
            // Returns the start year used throughout this class as the year of DateTime(year, 7,
            // 1).
            return NouvellePartie_DAO.RechercherDateDebutPartie();
        }

        #endregion
    }
}
