using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibDAO.Calendriers;
using LibDAO.Contrats;
using LibDAO.Equipes.Clubs;
using LibDAO.Equipes.Nationales;
using LibDAO.Equipes.Staffs;
using LibDAO.Joueurs;
using LibDAO.Scouting;
using LibDAO.Statistiques;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.Coachs;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Geographie;
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMETIER.Scouting;
using LibMETIER.Statistiques;
using LibSVC.Coachs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Partie
{
    /// <summary>
    /// Charge en mémoire les données d'une partie ouverte (Charger_SVC.InitialiserLaPartie) :
    /// les compétitions et la géographie d'abord, puis, dans cet ordre, les équipes, leurs staffs,
    /// les contrats, les matchs, les joueurs et les coachs
    /// </summary>
    public class ChargementDonneesPartie_SVC
    {
        private const string nomClasse = "ChargementDonneesPartie_SVC";

        /// <summary>
        /// Les compétitions de sélections ont un identifiant à partir de cette valeur ; en dessous, ce
        /// sont des compétitions de clubs
        /// </summary>
        public const int ID_MIN_COMPETITION_INTERNATIONALE = 10000;

        /// <summary>
        /// Le salaire mensuel du contrat en cours de chaque joueur (lu par ChargerContrats, posé sur
        /// le joueur par ChargerJoueurs)
        /// </summary>
        private static Dictionary<int, int> _salairesDesJoueurs = new Dictionary<int, int>();

        #region Compétitions et géographie
        /// <summary>
        /// Charge toutes les compétitions (DYN_championnat) : celles de clubs dans
        /// CompetitionsClubs_Memoire, rangées par identifiant, celles de sélections dans
        /// CompetitionsNationales_Memoire ; chacune a sa place pour ses classements à faire
        /// </summary>
        /// <param name="connexion">La connexion de la partie</param>
        public static void ChargerChampionnats(SQLiteConnection connexion)
        {
            try
            {
                bool crypte = Connexion_Bdd.IsDatabaseCrypted(connexion);
                int annee = Calculs.GetAnneeDebut();
                List<CompetitionClub> competitionsClubs = new List<CompetitionClub>();
                List<CompetitionInternationale> competitionsInternationales = new List<CompetitionInternationale>();

                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_championnat ORDER BY id", connexion))
                using (SQLiteDataReader reader = commande.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        CompetitionClub competition = Convert.ToInt32(reader["championnat_pays"]) == 0 && Convert.ToInt32(reader["id"]) < ID_MIN_COMPETITION_INTERNATIONALE
                            ? new LibMETIER.Competitions.Clubs.Europe.CompetitionEuropeenne(reader, connexion, annee, crypte)
                            : new CompetitionClub(reader, connexion, annee, crypte);
                        if (competition.Id >= ID_MIN_COMPETITION_INTERNATIONALE)
                        {
                            competitionsInternationales.Add(CreerCompetitionInternationale(competition));
                        }
                        else
                        {
                            competitionsClubs.Add(competition);
                        }
                    }
                    reader.Close();
                }
                LireLesCaracteristiquesInternationales(connexion, competitionsInternationales);

                // Clubs : CorrespondanceChampionnat[id] donne la place dans ListeChampionnatsClubs pour tout id de club
                // (sous ID_MIN_COMPETITION_INTERNATIONALE), -1 sans compétition
                CompetitionsClubs_Memoire.CorrespondanceChampionnat = Enumerable.Repeat(-1, ID_MIN_COMPETITION_INTERNATIONALE).ToArray();
                CompetitionsClubs_Memoire.ListeChampionnatsClubs = competitionsClubs.ToArray();
                for (int i = 0; i < competitionsClubs.Count; i++)
                {
                    CompetitionsClubs_Memoire.CorrespondanceChampionnat[competitionsClubs[i].Id] = i;
                }

                // Sélections
                CompetitionsNationales_Memoire.ListeCompetitionsInternationales = competitionsInternationales;
                CompetitionsNationales_Memoire.CorrespondanceIdCompetitionsInternationales = new Hashtable();
                for (int i = 0; i < competitionsInternationales.Count; i++)
                {
                    CompetitionsNationales_Memoire.CorrespondanceIdCompetitionsInternationales[competitionsInternationales[i].Id] = i;
                }

                // Les classements et les journées à récompenser de chaque compétition, et ses phases
                Competitions_Memoire.InitialiserClassementsAFaire();
                foreach (Competition competition in competitionsClubs.Cast<Competition>().Concat(competitionsInternationales))
                {
                    Competitions_Memoire.AjouterChampionnat(competition.Id);
                    LibSVC.Competitions.Phases.Phases_SVC.ChargerLesPhases(competition, connexion);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChargerChampionnats"));
            }
        }

        /// <summary>
        /// La compétition de sélections d'une ligne de DYN_championnat, lue comme toute compétition
        /// </summary>
        private static CompetitionInternationale CreerCompetitionInternationale(CompetitionClub lue)
        {
            return new CompetitionInternationale()
            {
                Id = lue.Id,
                NomCompetition = lue.NomCompetition,
                TypeCompetition = lue.TypeCompetition,
                ChampionnatPays = lue.ChampionnatPays,
                TypeDeSimulation = lue.TypeDeSimulation,
                Reputation = lue.Reputation,
                Sexe = lue.Sexe,
                CategorieAgeCalendrier = lue.CategorieAgeCalendrier,
                AbrevChamp = lue.AbrevChamp,
                AbrevLogo = lue.AbrevLogo,
                Division = lue.Division,
                IdContinent = lue.IdContinent,
                NomOrganisateur = lue.NomOrganisateur,
                IsActive = lue.IsActive,
                CompetitionsAssociees = lue.CompetitionsAssociees,
                Regles = lue.Regles
            };
        }

        /// <summary>
        /// Le type, la fréquence et l'organisation des compétitions de sélections
        /// (STA_competition_internationale ; sans ligne : une édition par an, sans pays organisateur)
        /// </summary>
        private static void LireLesCaracteristiquesInternationales(SQLiteConnection connexion, List<CompetitionInternationale> competitions)
        {
            Dictionary<int, CompetitionInternationale> parId = competitions.ToDictionary(u => u.Id);
            using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM STA_competition_internationale", connexion))
            using (SQLiteDataReader reader = commande.ExecuteReader())
            {
                while (reader.Read())
                {
                    CompetitionInternationale competition;
                    if (parId.TryGetValue(Convert.ToInt32(reader["id_competition"]), out competition))
                    {
                        competition.Type = Convert.ToInt32(reader["type"]);
                        competition.Frequence = Math.Max((byte)1, Convert.ToByte(reader["frequence"]));
                        competition.AUnPaysOrganisateur = Convert.ToBoolean(reader["pays_organisateur"]);
                    }
                }
                reader.Close();
            }
        }

        /// <summary>
        /// Charge les pays (DYN_pays, avec leurs langues), les continents et les langues
        /// </summary>
        /// <param name="connexion">La connexion de la partie</param>
        public static void ChargerGeographie(SQLiteConnection connexion)
        {
            try
            {
                Pays_Memoire.ListePays = Lire(connexion, "SELECT * FROM DYN_pays ORDER BY id", r => new Pays(r, connexion, true));
                Continents_Memoire.ListeContinents = Lire(connexion, "SELECT * FROM STA_continent ORDER BY id", r => new Continent(r));
                foreach (Pays pays in Pays_Memoire.ListePays)
                    Continents_Memoire.ListeContinents.FirstOrDefault(u => u.Id == pays.IdContinentParent)?.AjouterPays(pays);
                Langues_Memoire.ListeLangues = Lire(connexion, "SELECT * FROM STA_langue ORDER BY id", r => new Langue(r, connexion));
                foreach (LangueDuPays langue in Lire(connexion, "SELECT * FROM STA_pays_langue ORDER BY id_pays, ordre", r => new LangueDuPays(r, connexion)))
                    Pays_Memoire.ListePays.Find(u => u.Id == langue.IdPays)?.AjouterLaLangue(langue, Langues_Memoire.ListeLangues.Find(u => u.Id == langue.IdLangue));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChargerGeographie"));
            }
        }
        #endregion

        #region Équipes, staffs, contrats, matchs, joueurs, coachs
        /// <summary>
        /// Charge les équipes de clubs, rangées par identifiant (la première, d'identifiant 0, réunit
        /// les joueurs libres), celles de la ligue MELTANIA dans MELTANIA_CONSTANTES.IDT_EQUIPES, et les
        /// sélections nationales ; chaque club retrouve ses équipes associées, chaque équipe ses
        /// statistiques complémentaires
        /// </summary>
        public static void ChargerEquipe()
        {
            try
            {
                Dictionary<int, List<StatistiqueComplementaireEquipe>> statistiques = StatistiqueComplementaireEquipe_DAO.RecupererListStatComplementaireParEquipe();

                List<EquipeClub> clubs = EquipeClub_DAO.RechercherToutesLesEquipes().OrderBy(u => u.IdEquipe).ToList();
                EquipesClubs_Memoire.ListeEquipe = clubs;
                EquipesClubs_Memoire.CorrespondanceIdEquipe = new Hashtable();
                for (int i = 0; i < clubs.Count; i++)
                {
                    EquipesClubs_Memoire.CorrespondanceIdEquipe[clubs[i].IdEquipe] = i;
                }
                LibCONSTANTES.Competitions.Clubs.MELTANIA_CONSTANTES.IDT_EQUIPES = clubs.Where(u => u.ChampionnatId == Competition.Championnat_MELTANIA_ID).Select(u => u.IdEquipe).ToList();
                for (int i = 0; i < clubs.Count; i++)
                {
                    EquipesClubs_SVC.InstancierEquipe(clubs[i], null, StatistiquesDe(statistiques, clubs[i].IdEquipe));
                    if (clubs[i].IdEquipeAssociee > 0 && EquipesClubs_Memoire.CorrespondanceIdEquipe.ContainsKey(clubs[i].IdEquipeAssociee))
                    {
                        clubs[(int)EquipesClubs_Memoire.CorrespondanceIdEquipe[clubs[i].IdEquipeAssociee]].AjouterAssociation(clubs[i]);
                    }
                }

                List<EquipeNationale> selections = EquipesNationales_DAO.RechercherToutesLesEquipes().OrderBy(u => u.IdEquipe).ToList();
                EquipesNationales_Memoire.ListeEquipe = selections;
                EquipesNationales_Memoire.CorrespondanceIdEquipe = new Hashtable();
                for (int i = 0; i < selections.Count; i++)
                {
                    EquipesNationales_Memoire.CorrespondanceIdEquipe[selections[i].IdEquipe] = i;
                    EquipesNationales_SVC.InstancierEquipe(selections[i], null, StatistiquesDe(statistiques, selections[i].IdEquipe));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChargerEquipe"));
            }
        }

        /// <summary>
        /// Donne à chaque équipe son staff (DYN_staff) et range les membres de staff libres
        /// (DYN_membre_staff sans équipe) dans Staffs_Memoire, selon leur poste
        /// </summary>
        public static void ChargerStaffs()
        {
            try
            {
                foreach (Staff staff in Staff_DAO.RechercherTousLesObjetsStaffs(Partie_Memoire.DateActuelle))
                {
                    Equipe equipe = RechercherEquipeChargee(staff.IdEquipe);
                    if (equipe != null)
                    {
                        equipe.StaffObjet = staff;
                    }
                }

                Staffs_Memoire.ListeEntraineursAdjointsLibres = new List<EntraineurAdjoint>();
                Staffs_Memoire.ListePreparateursPhysiqueLibres = new List<PreparateurPhysique>();
                Staffs_Memoire.ListeKinesLibres = new List<Kine>();
                Staffs_Memoire.ListeScoutsLibres = new List<Scout>();

                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_membre_staff WHERE id_equipe = 0 ORDER BY id", infos.Item1))
                using (SQLiteDataReader reader = commande.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        switch (Convert.ToByte(reader["type_staff"]))
                        {
                            case TYPE_STAFF_ENTRAINEUR_ADJOINT:
                                Staffs_Memoire.AjouterEntraineurAdjointLibre(new EntraineurAdjoint(reader, Partie_Memoire.DateActuelle));
                                break;
                            case TYPE_STAFF_PREPARATEUR_PHYSIQUE:
                                Staffs_Memoire.AjouterPreparateurPhysiqueLibre(new PreparateurPhysique(reader, Partie_Memoire.DateActuelle));
                                break;
                            case TYPE_STAFF_KINE:
                                Staffs_Memoire.AjouterKineLibre(new Kine(reader, Partie_Memoire.DateActuelle));
                                break;
                            case TYPE_STAFF_SCOUT:
                                Staffs_Memoire.AjouterScoutLibre(new Scout(reader, Partie_Memoire.DateActuelle));
                                break;
                        }
                    }
                    reader.Close();
                }
                if (infos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChargerStaffs"));
            }
        }

        /// <summary>Les postes de DYN_membre_staff.type_staff</summary>
        private const byte TYPE_STAFF_ENTRAINEUR_ADJOINT = 1;
        private const byte TYPE_STAFF_PREPARATEUR_PHYSIQUE = 2;
        private const byte TYPE_STAFF_KINE = 3;
        private const byte TYPE_STAFF_SCOUT = 4;

        /// <summary>
        /// Lit le salaire du contrat en cours de chaque joueur des clubs chargés ; ChargerJoueurs le
        /// pose sur le joueur (Joueur.ContratDuJoueur)
        /// </summary>
        public static void ChargerContrats()
        {
            try
            {
                Dictionary<int, int> salaires = new Dictionary<int, int>();
                foreach (EquipeClub club in EquipesClubs_Memoire.ListeEquipe.Where(u => u.IdEquipe > 0))
                {
                    foreach (ContratJoueur contrat in Contrats_DAO.RechercherContratsEquipe(club.IdEquipe))
                    {
                        salaires[contrat.Id_joueur] = contrat.Salaire;
                    }
                }
                _salairesDesJoueurs = salaires;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChargerContrats"));
            }
        }

        /// <summary>
        /// Retrouve dans le calendrier les compétitions où jouent notre club et notre sélection
        /// (Simulations_MEMOIRE), pour que leurs matchs se simulent avec toutes leurs actions
        /// </summary>
        public static void ChargerMatchs()
        {
            try
            {
                List<int> nosEquipes = new List<int>();
                if (Partie_Memoire.Equipe_id > 0)
                    nosEquipes.Add(Partie_Memoire.Equipe_id);
                if (Partie_Memoire.EquipeNationaleId > 0)
                    nosEquipes.Add(Partie_Memoire.EquipeNationaleId);

                Simulations_MEMOIRE.ListeDesCompetitionsDansLesquellesNotreEquipeEstEngagee = nosEquipes.Count > 0
                    ? Calendrier_DAO.DeterminerLesEquipesDansLesquellesNotreEquipeEstEngagee(nosEquipes)
                    : new List<int>();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChargerMatchs"));
            }
        }

        /// <summary>
        /// Charge les joueurs en activité (DYN_joueur), avec leurs notes découvertes, leur rapport
        /// d'observation, les intérêts des équipes et le salaire de leur contrat ; chacun rejoint
        /// l'effectif de son équipe (les joueurs libres celui de l'équipe 0) et, s'il est prêté,
        /// les joueurs à disposition de l'équipe qui l'accueille
        /// </summary>
        public static void ChargerJoueurs()
        {
            try
            {
                Dictionary<int, RapportScouting> rapports = Scouting_DAO.RechercherTousLesRapportsParJoueur();
                Dictionary<int, List<JoueurInteret>> interets = Interets_Equipes_DAO.RechercherTousLesInteretsParJoueur();

                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                SQLiteConnection connexion = infos.Item1;
                bool crypte = Connexion_Bdd.IsDatabaseCrypted(connexion);

                Dictionary<Tuple<int, int>, AfficherNotes> notes = new Dictionary<Tuple<int, int>, AfficherNotes>();
                foreach (AfficherNotes affichage in Lire(connexion, "SELECT * FROM DYN_joueur_affichage_notes", r => new AfficherNotes(r)))
                {
                    notes[Tuple.Create(affichage.IdJoueur, affichage.IdEquipe)] = affichage;
                }

                List<Joueur> joueurs = Lire(connexion, "SELECT * FROM DYN_joueur WHERE retraite = 0 ORDER BY joueur_id", r => new Joueur(r, connexion, Partie_Memoire.DateActuelle, crypte));
                if (infos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }

                Joueurs_Memoire.ListeJoueurs = new List<Joueur>();
                Joueurs_Memoire.CorrespondanceIdJoueurs = new Hashtable();
                foreach (Joueur joueur in joueurs)
                {
                    int id = joueur.EtatCivil.IdJoueur;
                    AfficherNotes affichage;
                    notes.TryGetValue(Tuple.Create(id, joueur.EtatCivil.IdEquipe), out affichage);
                    RapportScouting rapport;
                    rapports.TryGetValue(id, out rapport);
                    List<JoueurInteret> interetsDuJoueur;
                    if (!interets.TryGetValue(id, out interetsDuJoueur))
                        interetsDuJoueur = new List<JoueurInteret>();

                    Joueurs_SVC.InstancierJoueur(joueur, affichage, rapport, interetsDuJoueur);
                    int salaire;
                    if (_salairesDesJoueurs.TryGetValue(id, out salaire))
                        joueur.ContratDuJoueur.Salaire = salaire;

                    Joueurs_Memoire.AjouterJoueurEnMemoire(joueur);

                    EquipeClub club = RechercherClubCharge(joueur.EtatCivil.IdEquipe);
                    if (club != null)
                        club.ListeJoueurs.Add(id);
                    EquipeClub accueil = joueur.EtatCivil.IdEquipeDisposition > 0 ? RechercherClubCharge(joueur.EtatCivil.IdEquipeDisposition) : null;
                    if (accueil != null)
                        accueil.ListeJoueursADisposition.Add(id);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChargerJoueurs"));
            }
        }

        /// <summary>
        /// Charge tous les coachs (DYN_coach) avec leurs contrats en cours ; chacun est le coach de son club
        /// et de sa sélection ; ceux qui n'ont ni club ni sélection et ne sont pas à la retraite sont les coachs libres
        /// </summary>
        public static void ChargerCoachs()
        {
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                SQLiteConnection connexion = infos.Item1;
                bool crypte = Connexion_Bdd.IsDatabaseCrypted(connexion);
                List<Coach> coachs = Lire(connexion, "SELECT * FROM DYN_coach ORDER BY id_coach", r => new Coach(r, connexion, Partie_Memoire.DateActuelle, crypte));
                if (infos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }

                Coachs_Memoire.ListeCoachs = coachs;
                Coachs_Memoire.CorrespondanceIdCoachs = new Hashtable();
                Coachs_Memoire.CoachsLibres = new List<int>();
                for (int i = 0; i < coachs.Count; i++)
                {
                    Coachs_Memoire.CorrespondanceIdCoachs[coachs[i].IdCoach] = i;
                    Coachs_SVC.InstancierCoach(coachs[i]);
                    foreach (Equipe equipe in new[] { coachs[i].EquipeId, coachs[i].EquipeNationaleId }.Where(u => u > 0).Select(RechercherEquipeChargee).Where(u => u != null))
                        equipe.CoachId = coachs[i].IdCoach;
                    if (coachs[i].EquipeId == 0 && coachs[i].EquipeNationaleId == 0 && coachs[i].Retraite == 0)
                    {
                        Coachs_Memoire.CoachsLibres.Add(coachs[i].IdCoach);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChargerCoachs"));
            }
        }
        #endregion

        #region Outils
        /// <summary>
        /// Les objets que construit lire, un par ligne de la requête
        /// </summary>
        private static List<T> Lire<T>(SQLiteConnection connexion, string requete, Func<SQLiteDataReader, T> lire)
        {
            List<T> liste = new List<T>();
            using (SQLiteCommand commande = new SQLiteCommand(requete, connexion))
            using (SQLiteDataReader reader = commande.ExecuteReader())
            {
                while (reader.Read())
                {
                    liste.Add(lire(reader));
                }
                reader.Close();
            }
            return liste;
        }

        /// <summary>
        /// Les statistiques complémentaires de l'équipe (une liste vide si elle n'en a pas)
        /// </summary>
        private static List<StatistiqueComplementaireEquipe> StatistiquesDe(Dictionary<int, List<StatistiqueComplementaireEquipe>> statistiques, int id_equipe)
        {
            List<StatistiqueComplementaireEquipe> liste;
            return statistiques.TryGetValue(id_equipe, out liste) ? liste : new List<StatistiqueComplementaireEquipe>();
        }

        /// <summary>
        /// Le club chargé de cet identifiant (l'équipe 0 est celle des joueurs libres), null sinon
        /// </summary>
        private static EquipeClub RechercherClubCharge(int id_equipe)
        {
            if (EquipesClubs_Memoire.CorrespondanceIdEquipe != null && EquipesClubs_Memoire.CorrespondanceIdEquipe.ContainsKey(id_equipe))
                return EquipesClubs_Memoire.ListeEquipe[(int)EquipesClubs_Memoire.CorrespondanceIdEquipe[id_equipe]];
            return null;
        }

        /// <summary>
        /// Le club ou la sélection chargé de cet identifiant, null sinon
        /// </summary>
        private static Equipe RechercherEquipeChargee(int id_equipe)
        {
            Equipe equipe = RechercherClubCharge(id_equipe);
            if (equipe == null && EquipesNationales_Memoire.CorrespondanceIdEquipe != null && EquipesNationales_Memoire.CorrespondanceIdEquipe.ContainsKey(id_equipe))
                equipe = EquipesNationales_Memoire.ListeEquipe[(int)EquipesNationales_Memoire.CorrespondanceIdEquipe[id_equipe]];
            return equipe;
        }
        #endregion
    }
}
