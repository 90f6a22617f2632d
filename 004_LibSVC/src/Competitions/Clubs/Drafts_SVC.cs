using LibLOCA;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Clubs.Draft;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMEMOIRE.Partie;
using LibSVC.Classements;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SQLite;
using LibBDD;
using LibDAO;
using LibTRANSVERSE.Helper;
using LibDAO.Competitions.Clubs;

namespace LibSVC.Competitions.Clubs
{
    /// <summary>
    /// Draft service for a club competition. It reads and saves draft picks, runs the lottery that
    /// sets pick order from the standings, decides which young players enter the draft, and fills
    /// each pick according to team needs.
    /// </summary>
    public class Drafts_SVC
    {
        private const string nomClasse = "Drafts_SVC";

        /// <summary>
        /// Permet de rechercher un DraftPick dans la base de données à partir de son ID (clé primaire)
        /// </summary>
        /// <param name="id">L'ID du DraftPick</param>
        /// <returns>Un objet DraftPick complet</returns>
        public static DraftPick rechercherDraftPickById(int id)
        {
            return LibDAO.Competitions.Clubs.Drafts_DAO.rechercherDraftPickById(id);
        }

        /// <summary>
        /// Permet de rechercher le premier DraftPick d'un joueur (pour connaître sa position de Draft)
        /// </summary>
        /// <param name="id_joueur">L'ID du joueur</param>
        /// <returns>Un objet DraftPick complet</returns>
        public static DraftPick RechercherDraftPickByJoueur(int id_joueur)
        {
            return LibDAO.Competitions.Clubs.Drafts_DAO.RechercherDraftPickByJoueur(id_joueur);
        }

        /// <summary>
        /// Permet de rechercher le premier DraftPick d'un joueur (pour connaître sa position de Draft)
        /// </summary>
        /// <param name="id_joueur">L'ID du joueur</param>
        /// <returns>Un objet DraftPick complet</returns>
        public static DraftPick RechercherDraftPickByJoueur(int id_joueur, int id_competition)
        {
            return LibDAO.Competitions.Clubs.Drafts_DAO.RechercherDraftPickByJoueur(id_joueur, id_competition);
        }

        /// <summary>
        /// Permet de simuler un Draft pour obtenir un résultat possibles (pour la team suggestion par exemple)
        /// </summary>
        /// <param name="competition">La compétition</param>
        /// <returns>Une liste d'objet DraftPick, représentant la simulation du Draft</returns>
        public static List<DraftPick> RechercherUnePrevisionDeLaDraft(Competition competition)
        {
            return SimulerLaDraft(competition, false);
        }

        /// <summary>
        /// Permet de rechercher la liste des joueurs inscrit à la Draft
        /// </summary>
        /// <param name="id_competition">L'ID de la compétition</param>
        /// <param name="annee">L'année de la Draft</param>
        /// <returns>Une liste d'objet Joueur_Aptitudes permettant de visionner les joueurs inscrits à la Draft</returns>
        public static List<JoueurAptitudes> RechercherJoueursInscritsALaDraft(int id_competition, int annee)
        {
            return LibDAO.Competitions.Clubs.Drafts_DAO.RechercherJoueursInscritsALaDraft(id_competition, annee);
        }

        /// <summary>
        /// Recherche s'il y a une Draft
        /// </summary>
        /// <param name="id_competition">L'ID de la compétition</param>
        /// <returns></returns>
        public static bool EstCeQueLaCompetitionOrganiseUneDraft(int id_competition)
        {
            return EstCeQueLaCompetitionOrganiseUneDraft(Competitions_SVC.RechercherCompetitionParId(id_competition));
        }

        /// <summary>
        /// Recherche s'il y a une Draft
        /// </summary>
        /// <param name="competition">L'objet Competition</param>
        /// <returns></returns>
        public static bool EstCeQueLaCompetitionOrganiseUneDraft(Competition competition)
        {
            // A competition holds a draft only when its rules carry draft information.
            return !(competition.Regles.InformationsSurLaDraft == null);
        }

        /// <summary>
        /// Permet de rechercher les Draft Pick d'une équipe
        /// </summary>
        /// <param name="idt">L'ID de l'équipe</param>
        /// <returns>Une liste d'objet DraftPick</returns>
        public static List<DraftPick> rechercherDraftPickFromIdt(int idt, int annee)
        {
            return LibDAO.Competitions.Clubs.Drafts_DAO.rechercherDraftPickFromIdt(idt, annee);
        }

        /// <summary>
        /// Permet de rechercher les Draft Pick d'une équipe en définissant la liste des années
        /// </summary>
        /// <param name="idt">L'ID de l'équipe</param>
        /// <param name="annee_debut">L'année du premier Draft Pick</param>
        /// <param name="annee_fin">L'année du dernier Draft Pick</param>
        /// <returns>Une liste d'objet DraftPick</returns>
        public static List<DraftPick> rechercherDraftPickFromIdt(int idt, int annee_debut, int annee_fin)
        {
            // The DAO gives every pick from the start year onward, and the end year is applied
            // here in memory, inclusive.
            return LibDAO.Competitions.Clubs.Drafts_DAO.rechercherDraftPickFromIdtNouveaux(idt, annee_debut).Where(u => u.annee <= annee_fin).ToList();
        }

        /// <summary>
        /// Permet de rechercher les Draft Pick d'une équipe à partir de l'année du joueur
        /// </summary>
        /// <param name="_idt">L'ID de l'équipe</param>
        /// <returns>Une liste d'objet DraftPick</returns>
        public static List<DraftPick> rechercherDraftPickFromIdtNouveaux(int _idt)
        {
            int nouvelleAnnee = Partie_Memoire.DateActuelle.Year;
            return LibDAO.Competitions.Clubs.Drafts_DAO.rechercherDraftPickFromIdtNouveaux(_idt, nouvelleAnnee);
        }

        /// <summary>
        /// Permet de rechercher les Draft Pick de la Draft pour un championnat et une année définis
        /// </summary>
        /// <param name="id_championnat">L'ID du championnat</param>
        /// <param name="annee">L'année de la Draft</param>
        /// <returns>Une liste d'objet DraftPick</returns>
        public static List<DraftPick> RechercherDraftPicks(int id_championnat, int annee)
        {
            return LibDAO.Competitions.Clubs.Drafts_DAO.RechercherDraftPicks(id_championnat, annee);
        }

        /// <summary>
        /// Permet de rechercher la position d'un joueur au premier tour de Draft formatée pour la liste des joueurs draftés par une équipe
        /// </summary>
        /// <param name="id_joueur">L'ID du joueur</param>
        /// <param name="annee">L'année de la draft</param>
        /// <param name="id_competition">L'ID de la compétition</param>
        /// <returns>La position du joueur au premier tour de Draft</returns>
        public static int PositionAuPremierTourDraft(int id_joueur, int annee, int id_competition)
        {
            DraftPick dp = RechercherDraftPickByJoueur(id_joueur, id_competition);

            // Only a first-round pick gives a position. Otherwise, or with no pick, the method
            // returns -1.
            if (dp != null && dp.tour == 1)
            {
                return dp.position;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Permet de rechercher la Draft suivante d'après les règles de la compétition
        /// </summary>
        /// <param name="competition">L'objet Compétition</param>
        /// <returns>La date de la prochaine Draft</returns>
        public static DateTime RechercherLaDateDeLaProchaineDraft(Competition competition)
        {
            if (competition.Regles.InformationsSurLaDraft != null)
            {
                // The draft date is built from the season's start year. A month before July
                // belongs to the next calendar year. For example, with a start year of 2020 and
                // month 6, the draft is in 2021.
                DateTime date_draft = new DateTime((int)Calculs.GetAnneeDebut(), competition.Regles.InformationsSurLaDraft.DateMois, competition.Regles.InformationsSurLaDraft.DateJour);
                if (competition.Regles.InformationsSurLaDraft.DateMois < 7)
                {
                    date_draft = date_draft.AddYears(1);
                }

                // If that date has already passed in the game, the next year's draft is used.
                if (date_draft < Partie_Memoire.DateActuelle)
                {
                    date_draft = date_draft.AddYears(1);
                }

                return date_draft;
            }
            else
            {
                // With no draft rules, the current game date is returned.
                return Partie_Memoire.DateActuelle;
            }
        }

        /// <summary>
        /// Permet de rechercher le pourcentage de chance de s'inscrire à la Draft
        /// </summary>
        /// <param name="joueur">L'objet Joueur</param>
        /// <param name="competition">L'objet Compétition</param>
        /// <param name="position">La position du pick de la Draft</param>
        /// <param name="date_draft">La date de la prochaine Draft</param>
        /// <returns>Le pourcentage de chance de s'inscrire</returns>
        public static float RechercherLePourcentageDeChancesDeSInscrire(Joueur joueur, Competition competition, int position, DateTime date_draft)
        {
            float pourcentage = 0;

            int id_competition = 0;
            // A player without a team keeps competition id 0, which matches no type 0 rule, so the
            // type 1 rule is used.
            if (joueur.EtatCivil.IdEquipe > 0)
            {
                id_competition = LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(joueur.EtatCivil.IdEquipe);
            }

            // A type 0 rule tied to the player's championship takes precedence. A type 1 rule is
            // the fallback. With neither, the percentage stays 0.
            DraftInscriptions di = competition.Regles.InformationsSurLaDraft.InscriptionsDetails.Where(u => u.IdCompetitionAssociee == id_competition && u.TypeAssociation == 0).FirstOrDefault();
            if (di != null)
            {
                // The call is made with false, so it only computes the percentage through the ref
                // argument.
                di.EstCeQueLeJoueurSePresente(joueur.EtatCivil, position, Partie_Memoire.random, false, position, date_draft.Year, competition.Regles.InformationsSurLaDraft, ref pourcentage);
            }
            else
            {
                di = competition.Regles.InformationsSurLaDraft.InscriptionsDetails.Where(u => u.TypeAssociation == 1).FirstOrDefault();
                if (di != null)
                {
                    di.EstCeQueLeJoueurSePresente(joueur.EtatCivil, position, Partie_Memoire.random, false, position, date_draft.Year, competition.Regles.InformationsSurLaDraft, ref pourcentage);
                }
            }

            return pourcentage;
        }

        /// <summary>
        /// Permet de générer le classement du tirage au sort du Draft 
        /// </summary>
        /// <param name="id_competition">L'ID de la compétition</param>
        /// <param name="persister">true si l'on persiste les Draft Pick en base de données ou false sinon</param>
        /// <returns>Une liste d'objet DraftPick</returns>
        public static List<DraftPick> GenererTirageAuSortDraft(int id_competition, bool persister = true)
        {
            List<DraftPick> dico = new List<DraftPick>();

            try
            {
                // On récupère la compétition
                Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

                // On récupère la date de la prochaine Draft
                DateTime date_de_la_prochaine_draft = RechercherLaDateDeLaProchaineDraft(competition);

                // Les Draft Pick de la compétition à une date définie
                dico = RechercherDraftPicks(id_competition, date_de_la_prochaine_draft.Year);
                DraftInformations draft_informations = competition.Regles.InformationsSurLaDraft;
                Random r = Partie_Memoire.random;
                int draft_index_phase_classement = competition.Regles.RechercherPhaseDepuisIndex(draft_informations.OrdrePhaseClassement).Id;

                List<Classement> classement;

                classement = Classements_SVC.RechercherLeClassementDeLaCompetition(id_competition, draft_index_phase_classement);
                if (classement.Count == 0)
                {
                    // With no standings yet, teams are ranked by the average rating of their
                    // players, best first, and given positions 1, 2, 3 in that order.
                    List<EquipeClub> l_equipes = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParChampionnat(competition.Id).OrderByDescending(u => u.ListeJoueurs.Select(v => LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(v)).Average(v => v.EtatCivil.Moyenne)).ToList<EquipeClub>();
                    for (int i = 0; i < l_equipes.Count; i++)
                    {
                        classement.Add(new Classement(l_equipes[i].IdEquipe, (short)(i + 1)));
                    }
                }
                else
                {
                    // Type 0 keeps the standings position. Type 1 orders by wins, with position as
                    // the tie-break. Any other value leaves the order as read.
                    switch (draft_informations.TypeTriClassement)
                    {
                        case 0:
                            classement = classement.OrderBy(u => u.Position).ToList();
                            break;
                        case 1:
                            classement = classement.OrderByDescending(u => u.Victoires).ThenBy(u => u.Position).ToList();
                            break;
                        default:
                            break;
                    }
                }

                for (int tour = 1; tour <= draft_informations.NbTours; tour++)
                {
                    int position = 1;

                    // On récupère les informations sur le ou les tours de la Draft
                    List<Classement> temp = new List<Classement>(classement);

                    List<DraftTirageAuSort> chances = draft_informations.TirageAuSortDetails.Where(u => u.Tour == tour).ToList();
                    if (tour == 1)
                    {
                        // Weighted lottery. Each first-round entry is repeated ChanceLotterie
                        // times, so its odds are proportional to that count. For example, weights
                        // 3, 2 and 1 give a list of 6, and the first entry is drawn with
                        // probability 3/6.
                        List<DraftTirageAuSort> chanceLoterieFinal = new List<DraftTirageAuSort>();
                        for (int i = 0; i < chances.Count; i++)
                        {
                            for (int j = 0; j < chances[i].ChanceLotterie; j++)
                            {
                                chanceLoterieFinal.Add(chances[i]);
                            }
                        }

                        // The draw runs NombreChoixLoterie times, or fewer if the weighted list
                        // empties first.
                        for (int j = 1; j <= draft_informations.NombreChoixLoterie && chanceLoterieFinal.Count > 0; j++)
                        {
                            var tirage = chanceLoterieFinal[r.Next(0, chanceLoterieFinal.Count)];
                            // Every copy of the drawn entry is removed, so the same entry can win
                            // only one lottery slot.
                            chanceLoterieFinal.RemoveAll(i => i.Id == tirage.Id);
                            // PositionClassement is 1-based, while the standings list is 0-based.
                            int vw_position_active = tirage.PositionClassement - 1;
                            int vw_idt_active = temp[vw_position_active].IdEquipe;
                            // The winner is removed from the round's entries so the ordering pass
                            // below does not place it a second time.
                            chances.RemoveAll(u => u.Id == tirage.Id);

                            DraftPick dp = dico.Where(u => u.tour == 1 && u.idt_initiale == vw_idt_active).FirstOrDefault();
                            dp.position =  position;
                            if (persister)
                            {                                
                                LibDAO.Competitions.Clubs.Drafts_DAO.ModifierDraftPick(dp);
                            }

                            position++;
                        }
                    }

                    // Entries left after the lottery take the following positions in PositionPick
                    // order. For example, with 3 lottery picks, the first remaining entry gets
                    // position 4.
                    chances = chances.OrderBy(u => u.PositionPick).ToList();

                    for (int i = 0; i < chances.Count; i++)
                    {
                        int vw_position_active = chances[i].PositionClassement - 1;
                        int vw_idt_active = temp[vw_position_active].IdEquipe;

                        DraftPick dp = dico.Where(u => u.tour == tour && u.idt_initiale == vw_idt_active).FirstOrDefault();
                        dp.position = position;
                        if (persister)
                        {
                            LibDAO.Competitions.Clubs.Drafts_DAO.ModifierDraftPick(dp);
                        }

                        position++;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererTirageAuSortDraft"));
            }

            // The result is ordered by round and then by position. This order is the one the draft
            // is run in.
            return dico.OrderBy(u => u.tour).ThenBy(u => u.position).ToList();
        }

        public static void GenererTousLesPicks(int id_competition)
        {
            try
            {
                List<int> l_idt = LibDAO.Equipes.Clubs.EquipeClub_DAO.RechercherEquipeIdParChampionnat(id_competition);

                for (int i = 0; i < l_idt.Count; i++)
                {
                    int vw_idt_active = l_idt[i];
                    // Picks are created for 120 seasons, starting the year after the game starts,
                    // with two rounds each. For example, a start in 2020 creates picks for 2021 to
                    // 2140, which is 240 rows per team.
                    int vw_nouvelle_annee = LibSVC.Partie.NouvellePartie_SVC.RechercherDateDebutPartie() + 1;
                    int vw_nouvelle_annee_fin = vw_nouvelle_annee + 120;

                    while (vw_nouvelle_annee < vw_nouvelle_annee_fin)
                    {
                        // The team is both the current and the original owner. Position 0 means
                        // not yet set by the lottery.
                        DraftPick p1 = new DraftPick(0, vw_idt_active, 1, vw_nouvelle_annee, 0, vw_idt_active, 0, id_competition);
                        DraftPick p2 = new DraftPick(0, vw_idt_active, 2, vw_nouvelle_annee, 0, vw_idt_active, 0, id_competition);

                        LibDAO.Competitions.Clubs.Drafts_DAO.AjouterDraftPick(p1);
                        LibDAO.Competitions.Clubs.Drafts_DAO.AjouterDraftPick(p2);

                        vw_nouvelle_annee++;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererTousLesPicks"));
            }
        }

        /// <summary>
        /// Permet de simuler le résultat de la draft
        /// </summary>
        /// <param name="competition">L'objet Competition</param>
        /// <param name="real_draft">true si l'on regarde les résultats réels de la Draft, false pour une simulation du résultat</param>
        /// <returns>Une liste d'objet DraftPick au résultat de la Draft</returns>
        public static List<DraftPick> SimulerLaDraft(Competition competition, bool real_draft = true)
        {
            List<DraftPick> dico = new List<DraftPick>();
            try
            {
                // Les joueurs qui ont passé leur année peuvent s'inscrire à la draft

                List<JoueurAptitudes> dico_joueursInscrits = new List<JoueurAptitudes>();

                if (real_draft)
                {
                    // A real draft uses the registrations already saved for the current year. A
                    // simulation generates them again without saving.
                    dico_joueursInscrits = LibDAO.Competitions.Clubs.Drafts_DAO.RechercherJoueursInscritsALaDraft(competition.Id, Partie_Memoire.DateActuelle.Year);
                }
                else
                {
                    dico_joueursInscrits = GenererTousLesJoueursQuiSePresententALaDraft(competition.Regles.InformationsSurLaDraft, false);
                }

                // Les DraftPicks des équipes à l'issue du dernier classement de la compétition
                dico = new List<DraftPick>();
                if (real_draft)
                {
                    dico = LibDAO.Competitions.Clubs.Drafts_DAO.RechercherDraftPicks(competition.Id, Partie_Memoire.DateActuelle.Year);
                }
                else
                {
                    // A simulation runs the lottery without saving it, so the saved pick order
                    // stays the same.
                    dico = GenererTirageAuSortDraft(competition.Id, false);
                }

                for (int i = 0; i < dico.Count; i++)
                {
                    DraftPick dp = dico[i];
                    // The list is passed by ref and shrinks with each pick. When it runs out, the
                    // remaining picks keep no chosen player.
                    ChoisirJoueurDraft(ref dico_joueursInscrits, ref dp, real_draft);
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SimulerLaDraft"));
            }

            return dico;
        }

        /// <summary>
        /// Permet de choisir le joueur au Draft, soit selon les besoins par poste de l'équipe, soit si le joueur est nettement la meilleure cote du Draft
        /// </summary>
        /// <param name="listeJoueursInscrits">Toutes les listes des joueurs qui se présentent au Draft</param>
        /// <param name="dYN_draft_pick">Le DraftPick pour l'équipe actuelle</param>
        public static void ChoisirJoueurDraft(ref List<JoueurAptitudes> listeJoueursInscrits, ref DraftPick dYN_draft_pick, bool real_draft = true)
        {
            try
            {
                // With an empty list the pick is left as is and nothing is saved.
                if (listeJoueursInscrits.Count == 0)
                {
                    return;
                }

                // On détermine si le joueur draftera le meilleur joueur potentiel de la Draft ou un joueur selon les besoins de l'équipe
                if (listeJoueursInscrits.Count > 1 && listeJoueursInscrits[0].Moyenne > listeJoueursInscrits[1].Moyenne + 0.4)
                {
                    dYN_draft_pick.joueur_choisi = listeJoueursInscrits[0].Joueur_id;
                    dYN_draft_pick.IdtOrigineJoueur = LibSVC.Joueurs.Joueurs_SVC.RechercherEquipeIdJoueur(dYN_draft_pick.joueur_choisi);
                    dYN_draft_pick.IdtTransfert = dYN_draft_pick.idt;
                    // The chosen player is removed from the shared list, so later picks cannot
                    // take him again.
                    listeJoueursInscrits.RemoveAt(0);
                }
                else
                {
                    int[] la_repartition = LibDAO.Equipes.Clubs.EquipeClub_DAO.RechercherNbJoueursParPoste(dYN_draft_pick.idt);

                    bool estCeQuUnJoueurAEteChoisit = false;
                    // Index 0 of the breakdown is skipped. Any other position where the team has
                    // at most one player counts as a need, and the earlier index is served first.
                    for (int i = 1; i < la_repartition.Length && !estCeQuUnJoueurAEteChoisit; i++)
                    {
                        if (la_repartition[i] <= 1)
                        {
                            // Only the first 15 entries of the list are looked at for a needed
                            // position.
                            for (int j = 0; j < listeJoueursInscrits.Count && j < 15 && !estCeQuUnJoueurAEteChoisit; j++)
                            {
                                // A player qualifies for a position only when his aptitude there
                                // is exactly 100.
                                if (listeJoueursInscrits[j].Poste[i] == 100)
                                {
                                    dYN_draft_pick.joueur_choisi = listeJoueursInscrits[j].Joueur_id;
                                    dYN_draft_pick.IdtOrigineJoueur = LibSVC.Joueurs.Joueurs_SVC.RechercherEquipeIdJoueur(dYN_draft_pick.joueur_choisi);
                                    dYN_draft_pick.IdtTransfert = dYN_draft_pick.idt;
                                    listeJoueursInscrits.RemoveAt(j);
                                    estCeQuUnJoueurAEteChoisit = true;
                                }
                            }
                        }
                    }

                    // With no need filled, the first entry is taken.
                    if (!estCeQuUnJoueurAEteChoisit)
                    {
                        // Aucun poste à combler : le premier joueur de la liste est choisi
                        dYN_draft_pick.joueur_choisi = listeJoueursInscrits[0].Joueur_id;
                        dYN_draft_pick.IdtOrigineJoueur = LibSVC.Joueurs.Joueurs_SVC.RechercherEquipeIdJoueur(dYN_draft_pick.joueur_choisi);
                        dYN_draft_pick.IdtTransfert = dYN_draft_pick.idt;
                        listeJoueursInscrits.RemoveAt(0);
                    }
                }

                // Simulations change only the objects in memory. Nothing is saved and no message
                // is sent.
                if (real_draft)
                {
                    // Savoir si c'est sa propre équipe qui sélectionne un joueur
                    if (LibDAO.Joueurs.Joueurs_DAO.recupererEquipeIdJoueur(dYN_draft_pick.joueur_choisi) == Partie_Memoire.Equipe_id && Partie_Memoire.Equipe_id > 0)
                    {
                        var c_Genre = LibSVC.Design.Design_SVC.RechercherStringSexe(LibSVC.Joueurs.Joueurs_SVC.RechercherSexeJoueur(dYN_draft_pick.joueur_choisi));

                        //Mise a jour de l'annee et envoye du mail au joueur
                        LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                            Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                            Localisation.GetStringFromResources("TITRE_MESSAGE_98" + c_Genre).Replace("#j1", LibSVC.Joueurs.Joueurs_SVC.RechercherNomJoueur(dYN_draft_pick.joueur_choisi)).Replace("#t1", LibSVC.Equipes.Equipes_SVC.RechercherNomCourtEquipe(dYN_draft_pick.idt)),
                            98, "", dYN_draft_pick.joueur_choisi, dYN_draft_pick.idt, dYN_draft_pick.id, dYN_draft_pick.id_championnat);
                    }

                    // In a real draft the pick is saved before a contract is offered to the
                    // drafted player.
                    LibDAO.Competitions.Clubs.Drafts_DAO.ModifierDraftPick(dYN_draft_pick);

                    Meltania_SVC.EnvoyerContratAuJoueurDrafte(dYN_draft_pick);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirJoueurDraft"));
            }
        }

        /// <summary>
        /// Permet de générer la liste des joueurs qui se présentent au Draft
        /// </summary>
        /// <param name="draft_informations">Les informations sur le Draft de la compétition</param>
        /// <param name="real_draft">true pour la Draft réelle (inscriptions persistées et messages envoyés), false pour une simulation</param>
        /// <returns></returns>
        /// 
        public static List<JoueurAptitudes> GenererTousLesJoueursQuiSePresententALaDraft(DraftInformations draft_informations, bool real_draft = true)
        {
            List<JoueurAptitudes> retour = new List<JoueurAptitudes>();
            try
            {
                DateTime vw_date_draft = RechercherLaDateDeLaProchaineDraft(Competitions_SVC.RechercherCompetitionParId(draft_informations.IdCompetition));
                int annee_draft = vw_date_draft.Year;

                //On récupère l'équipe du dirigeant si il y en a une
                EquipeClub vw_equipe_draft = null;
                if (Partie_Memoire.Equipe_id > 0)
                {
                    vw_equipe_draft = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                }

                //Récuperer le championnat du joueur exist dans le cas où la Draft ne fera pas partie du scénario de départ
                if (vw_equipe_draft != null && vw_equipe_draft.ChampionnatId != draft_informations.IdCompetition)
                {
                    vw_equipe_draft = null;
                }

                int[][] tab = new int[draft_informations.InscriptionsDetails.Count][];
                for (int i = 0; i < tab.Length; i++)
                {
                    List<JoueurAptitudes> vw_liste_joueurs = LibDAO.Competitions.Clubs.Drafts_DAO.RechercherJoueursInscritsALaDraftFromRegle(draft_informations.IdCompetition, annee_draft, draft_informations.InscriptionsDetails[i].Id);
                    retour.AddRange(vw_liste_joueurs);
                    // Each rule gets a pair: the number of players already registered under it,
                    // and a target drawn around NombreDeJoueursQuiSePresentent. The upper bound of
                    // Random.Next is exclusive, so the spread is inclusive on both sides. For
                    // example, 10 with PlusMinus 2 gives a target from 8 to 12.
                    tab[i] = new int[] { vw_liste_joueurs.Count, draft_informations.InscriptionsDetails[i].NombreDeJoueursQuiSePresentent + Partie_Memoire.random.Next(-draft_informations.InscriptionsDetails[i].PlusMinus, draft_informations.InscriptionsDetails[i].PlusMinus + 1) };
                }

                // Les joueurs déjà inscrits en base occupent le début de la liste
                int nb_deja_inscrits = retour.Count;

                // On crée le dictionnaire qui est utilisé pour indexer les meilleurs joueurs de la Draft (i e. les joueurs qui n'ont pas jouer avant à l'actualité)
                List<Tuple<JoueurEtatCivilComplet, int>> liste_meilleurs_joueurs = new List<Tuple<JoueurEtatCivilComplet, int>>();
                for (int i = 0; i < draft_informations.InscriptionsDetails.Count; i++)
                {
                    liste_meilleurs_joueurs.AddRange(RechercherLesJoueursPotentiels(draft_informations.InscriptionsDetails[i], i, annee_draft, draft_informations));
                }
                // Ranger les joueurs par leur côte
                liste_meilleurs_joueurs = liste_meilleurs_joueurs.OrderByDescending(u => u.Item1.Moyenne).ToList();

                // index counts accepted players across both passes and is passed to the rule as
                // the entry's rank.
                int index = 0;
                // On parcours le dictionnaire des meilleurs joueurs de la Draft
                for (int i = 0; i < liste_meilleurs_joueurs.Count; i++)
                {
                    float pourcentage = 0;
                    // A player is kept only while his rule's target is not reached and the rule
                    // accepts him. His rank i + 1 is his place in the overall list sorted by
                    // rating, not within his own rule.
                    if (tab[liste_meilleurs_joueurs[i].Item2][0] < tab[liste_meilleurs_joueurs[i].Item2][1] && draft_informations.InscriptionsDetails[liste_meilleurs_joueurs[i].Item2].EstCeQueLeJoueurSePresente(liste_meilleurs_joueurs[i].Item1, i + 1, Partie_Memoire.random, real_draft, index, annee_draft, draft_informations, ref pourcentage))
                    {
                        retour.Add(LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurAptitudes(liste_meilleurs_joueurs[i].Item1.IdJoueur));
                        index++;
                        tab[liste_meilleurs_joueurs[i].Item2][0]++;

                        if (real_draft)
                        {
                            // Only the 15 best-ranked candidates who enter get a league
                            // announcement.
                            if (i < 15)
                            {
                                var c_Genre = LibSVC.Design.Design_SVC.RechercherStringSexe(liste_meilleurs_joueurs[i].Item1.Sexe);
                                string message = Localisation.GetStringFromResources("TITRE_MESSAGE_97" + c_Genre).Replace("#j1", liste_meilleurs_joueurs[i].Item1.NomCourt);

                                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, draft_informations.IdCompetition, message, 27, liste_meilleurs_joueurs[i].Item1.IdJoueur);
                            }

                            if (vw_equipe_draft != null && vw_equipe_draft.IdEquipe == liste_meilleurs_joueurs[i].Item1.IdEquipe)
                            {
                                // Le dirigeant inscrit le joueur à la draft
                                if (real_draft)
                                {
                                    var c_Genre = LibSVC.Design.Design_SVC.RechercherStringSexe(liste_meilleurs_joueurs[i].Item1.Sexe);
                                    new LibDAO.Messagerie_DAO().envoyerEmail(Partie_Memoire.DateActuelle,
                                                                             Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                                                                             Localisation.GetStringFromResources("TITRE_MESSAGE_97" + c_Genre).Replace("#j1", liste_meilleurs_joueurs[i].Item1.NomCourt), 97, "", draft_informations.IdCompetition, liste_meilleurs_joueurs[i].Item1.IdJoueur, 0, 0, 0, 0);
                                }
                            }                            
                        }
                    }
                    else
                    {
                        if (real_draft)
                        {
                            // Declining candidates are announced only within the top 20.
                            if (i < 20)
                            {
                                var c_Genre = LibSVC.Design.Design_SVC.RechercherStringSexe(liste_meilleurs_joueurs[i].Item1.Sexe);
                                string message = Localisation.GetStringFromResources("TITRE_MESSAGE_96" + c_Genre).Replace("#j1", liste_meilleurs_joueurs[i].Item1.NomCourt);

                                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, draft_informations.IdCompetition, message, 26, liste_meilleurs_joueurs[i].Item1.IdJoueur);
                            }

                            if (vw_equipe_draft != null & real_draft && vw_equipe_draft.IdEquipe == liste_meilleurs_joueurs[i].Item1.IdEquipe)
                            {
                                new LibDAO.Messagerie_DAO().envoyerEmail(Partie_Memoire.DateActuelle,
                                        Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                                        Localisation.GetStringFromResources("TITRE_MESSAGE_96").Replace("#j1",liste_meilleurs_joueurs[i].Item1.NomCourt), 96, "", draft_informations.IdCompetition, liste_meilleurs_joueurs[i].Item1.IdJoueur, 0, 0, 0, 0);
                            }                           
                        }
                    }
                }

                // On ajoute tous les joueurs non présent (i e. des joueurs non diplômés)
                for (int j = 0; j < tab.Length; j++)
                {
                    // The loop stops as soon as this rule reaches its target, even if candidates
                    // remain.
                    for (int i = 0; i < liste_meilleurs_joueurs.Count && tab[j][0] < tab[j][1]; i++)
                    {
                        // Players already added, in the first pass or by the DAO list, are skipped
                        // so nobody registers twice.
                        if (liste_meilleurs_joueurs[i].Item2 == j && retour.Where(v => v.Joueur_id == liste_meilleurs_joueurs[i].Item1.IdJoueur).Count() == 0)
                        {
                            float pourcentage = 0;                            
                            if (draft_informations.InscriptionsDetails[j].EstCeQueLeJoueurSePresente(liste_meilleurs_joueurs[i].Item1, index, Partie_Memoire.random, real_draft, index, annee_draft, draft_informations, ref pourcentage, true))
                            {
                                retour.Add(LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurAptitudes(liste_meilleurs_joueurs[i].Item1.IdJoueur));
                                index++;
                                tab[j][0]++;
                                //Real Draft = VRAI pour Home et FALSE pour les autres écrans. Si nous sommes dans le cas de Home, on envoie
                                //un mail pour dire que tel joueur a décidé de se présenter au Draft
                                if (real_draft)
                                {
                                    if (i < 15)
                                    {
                                        var c_Genre = LibSVC.Design.Design_SVC.RechercherStringSexe(liste_meilleurs_joueurs[i].Item1.Sexe);
                                        string message = Localisation.GetStringFromResources("TITRE_MESSAGE_97" + c_Genre).Replace("#j1", liste_meilleurs_joueurs[i].Item1.NomCourt);
                                        
                                        InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, draft_informations.IdCompetition, message, 27, liste_meilleurs_joueurs[i].Item1.IdJoueur);
                                    }
                                    if (vw_equipe_draft != null && vw_equipe_draft.IdEquipe == liste_meilleurs_joueurs[i].Item1.IdEquipe)
                                    {
                                        // Le dirigeant inscrit le joueur à la draft
                                        if (real_draft)
                                        {
                                            var c_Genre = LibSVC.Design.Design_SVC.RechercherStringSexe(liste_meilleurs_joueurs[i].Item1.Sexe);
                                            new LibDAO.Messagerie_DAO().envoyerEmail(Partie_Memoire.DateActuelle,
                                                                                     Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                                                                                     Localisation.GetStringFromResources("TITRE_MESSAGE_97" + c_Genre).Replace("#j1", liste_meilleurs_joueurs[i].Item1.NomCourt), 97, "", draft_informations.IdCompetition, liste_meilleurs_joueurs[i].Item1.IdJoueur, 0, 0, 0, 0);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (real_draft)
                {
                    // All registrations are written in one transaction, so they are committed
                    // together at the end.
                    SQLiteTransaction vw_transaction = Connexion_Bdd.CommencerTransaction();
                    //On stock les id des joueurs inscrits à la draft
                    for (int i = nb_deja_inscrits; i < retour.Count; i++)
                    {
                        // The rule id is found by matching the player in the candidate list. Each
                        // candidate carries the index of the rule that produced him.
                        int id_regle = draft_informations.InscriptionsDetails[liste_meilleurs_joueurs.Where(u => u.Item1.IdJoueur == retour[i].Joueur_id).FirstOrDefault().Item2].Id;

                        LibDAO.Competitions.Clubs.Drafts_DAO.AjouterInscriptionALaDraft(new DraftJoueurInscrit(annee_draft, retour[i].Joueur_id, draft_informations.IdCompetition, id_regle));
                    }
                    Connexion_Bdd.CommiterTransaction(vw_transaction);

                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererTousLesJoueursQuiSePresententALaDraft"));
            }

            return retour;
        }

        /// <summary>
        /// Permet de rechercher la liste des meilleurs joueurs potentiels diplômés selon un draftInscriptions
        /// </summary>
        /// <param name="draftInscriptions">L'objet DraftInscriptions</param>
        /// <param name="index">L'index du draftInscriptions</param>
        /// <param name="annee_draft">L'année de la Draft</param>
        /// <param name="draft_informations">Les informations sur la Draft</param>
        /// <returns>Une liste de Tuple indexé par l'index du draftInscriptions correspondant</returns>
        private static List<Tuple<JoueurEtatCivilComplet, int>> RechercherLesJoueursPotentiels(DraftInscriptions draftInscriptions, int index, int annee_draft, DraftInformations draft_informations)
        {
            List<Tuple<JoueurEtatCivilComplet, int>> retour = new List<Tuple<JoueurEtatCivilComplet, int>>();
            try
            {
                // On récupère le sexe de la compétition
                byte sexe = Competitions_SVC.RechercherLeSexeDeLaCompetition(draft_informations.IdCompetition);
                
                // Les joueurs sont récupérés en individuel selon les restrictions dans la table de la Draft
                List<JoueurEtatCivilComplet> liste_joueurs = new List<JoueurEtatCivilComplet>();

                // On récupère les pourcentages des joueurs en fonction des diplômés ou pas (leur déduction de points de côte)
                // Automatiquement, si ils passent leur année, ils doivent obligatoirement s'inscrire à la Draft
                switch (draftInscriptions.TypeAssociation)
                {
                    case 0:
                        // Three times the target number of candidates is fetched, so declines can
                        // still be filled.
                        liste_joueurs = LibDAO.Competitions.Clubs.Drafts_DAO.RechercherJoueursSelonLesRegles(draftInscriptions, annee_draft, draft_informations.IdCompetition, sexe, new List<int>() { draftInscriptions.IdCompetitionAssociee }, true, draftInscriptions.NombreDeJoueursQuiSePresentent * 3);
                        break;
                    case 1:
                        // Les Joueurs Espoirs qui ne se sont pas présenté à la Draft
                        List<int> ids_competitions = new List<int>();
                        // Type 1 looks at players linked to this competition and to every
                        // associated competition with an id above 0.
                        ids_competitions.Add(draft_informations.IdCompetition);
                        for (int i = 0; i < draft_informations.InscriptionsDetails.Count; i++)
                        {
                            if (draft_informations.InscriptionsDetails[i].IdCompetitionAssociee > 0)
                            {
                                ids_competitions.Add(draft_informations.InscriptionsDetails[i].IdCompetitionAssociee);
                            }
                        }
                        liste_joueurs = LibDAO.Competitions.Clubs.Drafts_DAO.RechercherJoueursSelonLesRegles(draftInscriptions, annee_draft, draft_informations.IdCompetition, sexe, ids_competitions, false, draftInscriptions.NombreDeJoueursQuiSePresentent * 3);
                        break;
                }

                // On stocke les joueurs dans le retour qui sera plus exploité à l'extérieur
                for (int i = 0; i < liste_joueurs.Count; i++)
                {
                    retour.Add(new Tuple<JoueurEtatCivilComplet, int>(liste_joueurs[i], index));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesJoueursPotentiels"));
            }

            return retour;
        }

        /// <summary>
        /// Génère les joueurs de la Draft afin qu'ils soient réinscrient
        /// </summary>
        /// <param name="id_championnat"></param>
        public static void GenererJoueursInscritsALaDraft(int id_championnat)
        {
            try
            {
                // On récupère la compétition
                Competition competition = Competitions_SVC.RechercherCompetitionParId(id_championnat);

                // The real mode saves the registrations and sends messages. The returned list is
                // not used here.
                List<JoueurAptitudes> dico_joueursInscrits = GenererTousLesJoueursQuiSePresententALaDraft(competition.Regles.InformationsSurLaDraft, true);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererJoueursInscritsALaDraft"));
            }
        }

        public static void ModifierDraftPick(DraftPick ddp)
        {
            LibDAO.Competitions.Clubs.Drafts_DAO.ModifierDraftPick(ddp);
        }

        public static string RechercherDescriptionDraftPick(DraftPick draft, bool abrev)
        {
            if (abrev)
            {
                return Localisation.GetStringFromResources("TRADE_DRAFT_TOUR") + " " + draft.tour + " - " + Localisation.GetStringFromResources("TRADE_DRAFT_POSITION") + " " + draft.position;
            }

            return Localisation.GetStringFromResources("TRADE_DRAFT_TOUR_TOOL") + " " + draft.tour + " - " + Localisation.GetStringFromResources("TRADE_DRAFT_POSITION_TOOL") + " " + draft.position;
        }

        public static string RechercherAnneeAAfficher(DraftPick pick)
        {
            return pick.annee.ToString();
        }
    }
}
