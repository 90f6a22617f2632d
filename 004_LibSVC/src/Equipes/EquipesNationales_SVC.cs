/*
 * Static services over the national teams held in EquipesNationales_Memoire.ListeEquipe. The class
 * offers filtered queries, roster eligibility checks, and the life cycle of a call-up.
 * AjouterUnMatchAUneEquipeNationale schedules a ReunionEquipeNationale event about 20 days before
 * a match. FaireLaReunionDeLEquipe marks the team as in selection, locks its roster and, for
 * computer-run teams, picks the squad. RemplacerUnJoueurSuiteAUneBlessure swaps an injured player
 * while the roster is locked and the competition has not started, and FinDuRassemblement unlocks
 * it again. Each roster change updates the in-memory ListeJoueurs and the database through
 * EquipesNationales_DAO. Many methods log exceptions through Monitoring.Exception and return a
 * default value; the others let exceptions reach the caller.
 */
using LibBDD;
using LibDAO.Equipes.Nationales;
using LibLOCA;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Evenements;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Evenements;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Scouting;
using LibSVC.Tactiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Equipes
{

    
    /// <summary>
    /// Stateless holder of static methods; all shared state lives in EquipesNationales_Memoire,
    /// Partie_Memoire and the database reached through the DAO and other services.
    /// </summary>
    public class EquipesNationales_SVC
    {
        /// <summary>
        /// Prefix written before the method name in every Monitoring.Exception label, so a log line
        /// reads "EquipesNationales_SVC &gt; method".
        /// </summary>
        private static string nomClasse = "EquipesNationales_SVC";

        #region "Instanciation de l'équipe"
        /// <summary>
        /// Completes a team loaded from storage: it attaches the staff, statistics and country,
        /// then appends the ids of its non-reserve players to ListeJoueurs. If any step throws, the
        /// exception is logged and the partly filled object is still returned.
        /// </summary>
        public static EquipeNationale InstancierEquipe(EquipeNationale equipeNationale, Staff staffEquipe, List<StatistiqueComplementaireEquipe> statsComplementaires)
        {
            try
            {
                equipeNationale.StaffObjet = staffEquipe;
                equipeNationale.StatsComplementaires = statsComplementaires;
                equipeNationale.PaysAssocie = Pays_SVC.RechercherPaysParId(equipeNationale.PaysId);

                // Passing false for the reserviste flag loads only regular squad members, matching
                // AjouterUnJoueurALaSelection, which keeps reservists out of ListeJoueurs.
                List<int> listeJoueurs = EquipesNationales_SVC.RechercherLesJoueursSelectionnes(equipeNationale.IdEquipe, false);
                for (int i = 0; i < listeJoueurs.Count; i++)
                {
                    equipeNationale.ListeJoueurs.Add(listeJoueurs[i]);
                }

                // vérifications logiques
                if (equipeNationale.NomCourtEquipe.Length <= 1)
                {
                    // A name of zero or one character counts as missing and is replaced from the
                    // associated country, so "X" becomes the country's name; a null name throws
                    // and the exception is logged.
                    equipeNationale.NomCourtEquipe = equipeNationale.PaysAssocie.NomPays;
                }
                if (equipeNationale.NomEquipe.Length <= 1)
                {
                    equipeNationale.NomEquipe = equipeNationale.PaysAssocie.NomPays;
                }
                if (equipeNationale.AbrevNom.Length <= 1)
                {
                    equipeNationale.AbrevNom = equipeNationale.PaysAssocie.Abrev;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InstancierEquipe"));
            }

            return equipeNationale;
        }
        #endregion

        #region "Méthodes"
        /// <summary>
        /// Filters the in-memory list: sexe 100 accepts every sex, otherwise it must equal the
        /// team's Sexe. With isActive true only active teams are kept; with false, active and
        /// inactive teams are both returned. Null slots in ListeEquipe are skipped.
        /// </summary>
        public static List<EquipeNationale> RechercherToutesLesEquipesNationales(byte sexe, bool isActive)
        {
            List<EquipeNationale> listeEquipes = new List<EquipeNationale>();

            try
            {
                for (int i = 0; i < EquipesNationales_Memoire.ListeEquipe.Count; i++)
                    if (EquipesNationales_Memoire.ListeEquipe[i] != null)
                        if (sexe == 100 || EquipesNationales_Memoire.ListeEquipe[i].Sexe == sexe)
                            if (EquipesNationales_Memoire.ListeEquipe[i].IsEquipeActive || !isActive)
                                listeEquipes.Add(EquipesNationales_Memoire.ListeEquipe[i]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipesNationales"));
            }

            return listeEquipes;
        }

        /// <summary>
        /// Same filters as RechercherToutesLesEquipesNationales plus a continent test. With
        /// id_continent 0 the continent test is short-circuited, so every continent is accepted.
        /// </summary>
        public static List<EquipeNationale> RechercherToutesLesEquipesNationalesParContinent(byte sexe, int id_continent, bool isActive)
        {
            List<EquipeNationale> listeEquipes = new List<EquipeNationale>();

            try
            {
                // With id_continent 0 this result is never read, because the first operand of the
                // continent test is already true.
                Continent continent = Continents_SVC.RechercherContinentParId(id_continent);

                for (int i = 0; i < EquipesNationales_Memoire.ListeEquipe.Count; i++)
                    if (EquipesNationales_Memoire.ListeEquipe[i] != null)
                        if (id_continent == 0 || continent.RetournerLaListeDesPays().Contains(EquipesNationales_Memoire.ListeEquipe[i].PaysId))
                            if (sexe == 100 || EquipesNationales_Memoire.ListeEquipe[i].Sexe == sexe)
                                if (EquipesNationales_Memoire.ListeEquipe[i].IsEquipeActive || !isActive)
                                    listeEquipes.Add(EquipesNationales_Memoire.ListeEquipe[i]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipesNationalesParContinent"));
            }

            return listeEquipes;
        }

        /// <summary>
        /// Returns (IdEquipe, player count) pairs for active teams whose country has at least
        /// nb_joueurs players. For example, counts 30, 8 and 15 with nb_joueurs 10 give the 15 pair
        /// and then the 30 pair.
        /// </summary>
        public static List<Tuple<int, int>> RechercherLeNombreDeJoueursDeToutesLesEquipesNationales(int nb_joueurs, byte sexe, int id_continent)
        {
            List<Tuple<int, int>> listeEquipes = new List<Tuple<int, int>>();

            try
            {
                List<EquipeNationale> equipes = EquipesNationales_SVC.RechercherToutesLesEquipesNationalesParContinent(sexe, id_continent, true);
                

                for (int i = 0; i < equipes.Count; i++)
                {
                    // The count is taken per country of the team, through Joueurs_SVC, for the
                    // requested sex.
                    int joueursCount = Joueurs_SVC.RechercherLeNombreDeJoueursParPays(equipes[i].PaysId, true, sexe);

                    if (joueursCount >= nb_joueurs)
                        listeEquipes.Add(new Tuple<int, int>(equipes[i].IdEquipe, joueursCount));
                }


                // Ascending by player count, so the country with the smallest pool comes first.
                // List.Sort is not stable, so teams with equal counts may come out in any order.
                listeEquipes.Sort(delegate (Tuple<int, int> nb1, Tuple<int, int> nb2)
                {
                    return nb1.Item2.CompareTo(nb2.Item2);
                });
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeJoueursDeToutesLesEquipesNationales"));
            }

            return listeEquipes;
        }

        /// <summary>
        /// Two-step lookup: CorrespondanceIdEquipe gives the index of the team in ListeEquipe. If
        /// the lookup fails, the exception is logged and null is returned, so callers must be ready
        /// for null.
        /// </summary>
        public static EquipeNationale RechercherEquipeNationaleParId(int id)
        {
            EquipeNationale equipe = null;

            try
            {
                equipe = EquipesNationales_Memoire.ListeEquipe[(int)EquipesNationales_Memoire.CorrespondanceIdEquipe[id]];
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherEquipeNationaleParId"));
            }
            return equipe;
        }

        /// <summary>
        /// Resolves the team's ListeJoueurs ids to Joueur objects, in list order. If the team id is
        /// unknown, the null team throws, the exception is logged and an empty list comes back.
        /// </summary>
        public static List<Joueur> RechercherlesJoueursDeLEquipe(int id_equipe)
        {
            List<Joueur> joueurs = new List<Joueur>();

            try
            {
                List<int> joueursId = EquipesNationales_SVC.RechercherEquipeNationaleParId(id_equipe).ListeJoueurs;
                for (int i = 0; i < joueursId.Count; i++)
                {
                    joueurs.Add(Joueurs_SVC.RechercherJoueurParId(joueursId[i]));
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherlesJoueursDeLEquipe"));
            }

            return joueurs;
        }

        /// <summary>
        /// Same active and null filtering as RechercherToutesLesEquipesNationales, but returns only
        /// ids and applies no sex filter.
        /// </summary>
        public static List<int> RechercherToutesLesEquipesId(bool isActive)
        {
            List<int> equipesId = new List<int>();

            try
            {
                for (int i = 0; i < EquipesNationales_Memoire.ListeEquipe.Count; i++)
                    if (EquipesNationales_Memoire.ListeEquipe[i] != null)
                        if (EquipesNationales_Memoire.ListeEquipe[i].IsEquipeActive || !isActive)
                            equipesId.Add(EquipesNationales_Memoire.ListeEquipe[i].IdEquipe);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipesId"));
            }

            return equipesId;
        }

        /// <summary>
        /// 0 stands for "no team", so callers can test the id without handling null.
        /// </summary>
        public static int RechercherEquipeNationaleIdParPays(int id_pays, byte sexe)
        {
            EquipeNationale equipe = EquipesNationales_SVC.RechercherEquipeNationaleParPays(id_pays, sexe);

            if (equipe == null)
            {
                return 0;
            }

            return equipe.IdEquipe;
        }

        /// <summary>
        /// Returns the first active team of the given sex whose country accepts the nationality
        /// id_pays, or null if there is none. There is no try/catch, so exceptions reach the
        /// caller.
        /// </summary>
        public static EquipeNationale RechercherEquipeNationaleParPays(int id_pays, byte sexe)
        {
            return EquipesNationales_Memoire.ListeEquipe.Where(u => u.Sexe == sexe && u.IsEquipeActive && u.PaysAssocie.EstCeQueLaNationaliteEstContenue(id_pays)).FirstOrDefault();
        }

        /// <summary>
        /// For each competition the team is in, the current phase is found from the competition's
        /// advancement index. The phase then reports the team's situation, using the season start
        /// year from Calculs.GetAnneeDebut. Nothing is caught here.
        /// </summary>
        public static List<TupleSituationTeamInCompetition> RechercherLaSituationDUneEquipeInternationale(int id_equipe, bool afficher_nom_phase = true)
        {
            List<TupleSituationTeamInCompetition> phase_equipe = new List<TupleSituationTeamInCompetition>();

            Equipe equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
            Int16 anneeDebut = Calculs.GetAnneeDebut();

            List<Competition> liste_competition = Competitions_SVC.RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee(equipe);

            for (int i = 0; i < liste_competition.Count; i++)
            {
                Byte phaseIndex = Competitions_SVC.RechercherAvancementDeLaCompetition(liste_competition[i].Id);
                PhaseCompetition phase = liste_competition[i].Regles.RechercherPhaseDepuisIndex(phaseIndex);

                phase_equipe.Add(phase.RetournerLaSituationDeLEquipe(equipe, anneeDebut, false, afficher_nom_phase));
            }


            return phase_equipe;
        }

        public static List<Joueur> RechercherTousLesJoueursSelectionnables(EquipeNationale equipe)
        {
            // Keeps the 40 best-rated players eligible for the team's country and sex, best first;
            // fewer are returned if the pool is smaller.
            return Joueurs_SVC.RechercherTousLesJoueursQuiPeuventJouerPourLePays(equipe.PaysId, equipe.Sexe).OrderByDescending(u => u.Moyenne).Take(40).ToList();
        }

        public static Int32 RechercherIDEquipeNationaleParNom(String nom)
        {
            Int32 IDEquipeNationale = 0;
            try
            {
                // Matches on the short or the full name and keeps the first hit. With no match,
                // FirstOrDefault yields null, reading IdEquipe throws, the exception is logged and
                // 0 is returned.
                IDEquipeNationale = EquipesNationales_Memoire.ListeEquipe.Where(u => u.NomCourtEquipe == nom || u.NomEquipe == nom).FirstOrDefault().IdEquipe;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherIDEquipeNationaleParNom"));
            }

            return IDEquipeNationale;
        }

        public static Boolean EstCeQueLEquipeEstEnCompetition(EquipeNationale equipe)
        {
            Boolean estEnCompetition = false;
            try
            {
                // DateTime.MinValue means no upcoming competition match was found, and the team is
                // then reported as not in competition.
                DateTime dateDebutCompet = RechercherDateDebutCompetition(equipe);
                if(dateDebutCompet != DateTime.MinValue)
                {
                    // The team counts as in competition from the day before its first competition
                    // match. For example, with a first match on the 10th, this returns true from
                    // the 9th on.
                    if(dateDebutCompet.AddDays(-1) <= Partie_Memoire.DateActuelle)
                    {
                        estEnCompetition = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLEquipeEstEnCompetition"));
            }

            return estEnCompetition;
        }

        public static DateTime RechercherDateDebutCompetition(EquipeNationale equipe)
        {
            DateTime dateDebutCompet = DateTime.MinValue;
            try
            {
                // Searches from 45 days before today to 12 months after it, keeping unarchived
                // matches with a positive competition id, earliest first. An unarchived match up
                // to 45 days old can therefore still be returned as the start.
                CalendrierMatch debutCompet = Calendrier_SVC.RechercherMatchSelonPlageEquipe(Partie_Memoire.DateActuelle.AddDays(-45), Partie_Memoire.DateActuelle.AddMonths(12), equipe.IdEquipe).Where(u => u.Archives == 0 && u.IdCompetition > 0).OrderBy(u => u.DateDuMatch).FirstOrDefault();
                if(debutCompet != null)
                {
                    dateDebutCompet = debutCompet.DateDuMatch;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDateDebutCompetition"));
            }

            return dateDebutCompet;
        }

        /// <summary>
        /// Clears the stored selection and the tactical composition, but not the in-memory
        /// ListeJoueurs; callers such as FaireLaSelectionDeLEquipe clear that list themselves right
        /// after.
        /// </summary>
        public static void SupprimerLaSelectionActuelle(int id_equipe)
        {
            EquipesNationales_DAO.SupprimerLaSelectionActuelle(id_equipe);
            Tactiques_SVC.SupprimerLaCompositionDUneEquipe(id_equipe);
        }
        #endregion

        #region "Sélection nationale"
        /// <summary>
        /// Faire la réunion de l'équipe
        /// </summary>
        public static void FaireLaReunionDeLEquipe(EquipeNationale equipe)
        {
            try
            {
                // A null team is ignored. Otherwise the team enters selection and its roster is
                // locked before any squad is picked or any message is sent.
                if (equipe != null)
                {
                    String sexe = Design_SVC.RechercherStringSexe(equipe.Sexe);

                    // Both flags are written to memory and to the database; FinDuRassemblement
                    // sets them back the other way.
                    EquipesNationales_SVC.ChangerLeStatutEnSelection(equipe, true);
                    EquipesNationales_SVC.ChangerLeStatutModifiableDeLEffectif(equipe, false);

                    // The squad is picked automatically only for teams other than the player's own
                    // national team, and only when fewer than 12 players are listed. The player's
                    // own team keeps the squad it built.
                    if (equipe.ListeJoueurs.Count < 12 && equipe.IdEquipe != Partie_Memoire.EquipeNationaleId)
                    {
                        EquipesNationales_SVC.FaireLaSelectionDeLEquipe(equipe);
                    }
                    if (Partie_Memoire.EquipeNationaleId == equipe.IdEquipe)
                    {
                        // The player's own national team gets the federation message of type 104
                        // when the gathering starts.
                        Messagerie_SVC.envoyerEmail(
                            Partie_Memoire.DateActuelle,
                            Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"),
                            Localisation.GetStringFromResources("TITRE_MESSAGE_104_2"),
                            104, 0, equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0);
                    }
                    // When a club is managed (Equipe_id > 0), each called-up player from that club
                    // triggers one message. The sex suffix selects the resource key variant, and
                    // #j1 is replaced by the player's name.
                    if (Partie_Memoire.Equipe_id > 0)
                    {
                        EquipeClub equipeClub = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                        for (int i = 0; i < equipe.ListeJoueurs.Count; i++)
                        {
                            if (equipeClub.ListeJoueurs.Contains(equipe.ListeJoueurs[i]))
                            {
                                Messagerie_SVC.envoyerEmail(
                                Partie_Memoire.DateActuelle,
                                Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"),
                                Localisation.GetStringFromResources("TITRE_MESSAGE_105" + sexe).Replace("#j1", Joueurs_SVC.RechercherNomJoueur(equipe.ListeJoueurs[i])),
                                5010, 0, equipe.IdEquipe, equipe.ListeJoueurs[i], 0, 0, 0, 0, 0, 0);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireLaReunionDeLEquipe"));
            }
        }

        /// <summary>
        /// Writes the flag to memory first and then to the database. If the DAO call throws, the
        /// in-memory value has already changed and only a log entry records the failure.
        /// </summary>
        private static void ChangerLeStatutEnSelection(EquipeNationale equipe, bool nouvelle_valeur)
        {
            try
            {
                equipe.EstEnSelection = nouvelle_valeur;
                EquipesNationales_DAO.ChangerLeStatutEnSelection(equipe.IdEquipe, nouvelle_valeur);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChangerLeStatutEnSelection"));
            }
        }

        /// <summary>
        /// Same order as ChangerLeStatutEnSelection: the memory flag first, then the stored one.
        /// </summary>
        public static void ChangerLeStatutModifiableDeLEffectif(EquipeNationale equipe, bool nouvelle_valeur)
        {
            try
            {
                equipe.EstCeQueLEffectifEstModifiable = nouvelle_valeur;
                EquipesNationales_DAO.ChangerLeStatutModifiableDeLEffectif(equipe.IdEquipe, nouvelle_valeur);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChangerLeStatutModifiableDeLEffectif"));
            }
        }

        public static Boolean EstCeQueLEquipeEstEnSelection(int id_equipe)
        {
            // The id must exist. An unknown id makes RechercherEquipeNationaleParId return null,
            // and reading EstEnSelection then throws to the caller.
            return EquipesNationales_SVC.RechercherEquipeNationaleParId(id_equipe).EstEnSelection;
        }

        /// <summary>
        /// Faire une sélection
        /// </summary>
        public static void FaireLaSelectionDeLEquipe(EquipeNationale equipe)
        {
            // Builds a squad in three passes over candidates sorted by rating. First it takes up
            // to two players for each of positions 1 to 5. Then it fills the regular squad to 12.
            // Finally it adds up to 3 reservists, who go to the database only.
            try
            {
                // For the player's own national team, a stored count equal to (12, 3) keeps the
                // existing selection and nothing else runs. Any other count, or null, rebuilds the
                // squad from scratch, as for every other team.
                if (equipe.IdEquipe == Partie_Memoire.EquipeNationaleId)
                {
                    Tuple<int, int> count = EquipesNationales_SVC.RechercherCountSelection(equipe.IdEquipe);
                    if(count != null && count.Item1 == 12 && count.Item2 == 3)
                    {
                        // on ne fait rien
                        return;
                    }
                    else
                    {
                        EquipesNationales_SVC.SupprimerLaSelectionActuelle(equipe.IdEquipe);
                        equipe.ListeJoueurs.Clear();
                    }
                }
                else
                {
                    EquipesNationales_SVC.SupprimerLaSelectionActuelle(equipe.IdEquipe);
                    equipe.ListeJoueurs.Clear();
                }

                // Candidates are the players eligible for the country and sex, without
                // international retirement, ordered by EtatCivil.Moyenne from highest to lowest.
                List<Joueur> liste_joueurs = Joueurs_SVC.RechercherTousLesJoueursQuiPeuventJouerPourLePays(equipe.PaysId, equipe.Sexe).Where(u => u.EtatCivil.RetraiteInternationale == 0).OrderByDescending(u => u.EtatCivil.Moyenne).ToList();

                //Recherche 2 joueurs de chaque poste
                for (int i = 1; i < 6; i++)
                {
                    // j counts the players taken for position i and k walks the candidates. After
                    // RemoveAt, the k-- undoes the loop's k++, so the next candidate, which slid
                    // into slot k, is not skipped. A removed player cannot be taken again for
                    // another position, so this pass takes at most 10 players.
                    for (int j = 0, k = 0; k < liste_joueurs.Count && j < 2; k++)
                    {
                        if (liste_joueurs[k].Aptitudes.Poste[i] == 100)
                        {
                            // choisir_selection true can assign this national team to a candidate
                            // who has not chosen one yet. That is a side effect even when the
                            // check then fails on sex or injury.
                            if (EquipesNationales_SVC.LeJoueurPeutIlEtreSelectionne(liste_joueurs[k], equipe, true, true))
                            {
                                // Reserviste 0 adds the player both to ListeJoueurs and to the
                                // stored selection.
                                EquipesNationales_SVC.AjouterUnJoueurALaSelection(liste_joueurs[k].EtatCivil.IdJoueur, 0, equipe);

                                liste_joueurs.RemoveAt(k);
                                k--;
                                
                                j++;
                            }
                        }
                    }
                }

                int idJoueur;

                // i2 advances only on rejection. After a pick, RemoveAt brings the next candidate
                // to the same index. For example, with 10 players taken by the position pass, this
                // loop adds the next 2 eligible ones.
                int i2 = 0;
                while (equipe.ListeJoueurs.Count < 12 && i2 < liste_joueurs.Count)
                {
                    if (EquipesNationales_SVC.LeJoueurPeutIlEtreSelectionne(liste_joueurs[i2], equipe, true, true))
                    {
                        idJoueur = liste_joueurs[i2].EtatCivil.IdJoueur;
                        EquipesNationales_SVC.AjouterUnJoueurALaSelection(idJoueur, 0, equipe);
                        liste_joueurs.RemoveAt(i2);
                    }
                    else
                    {
                        i2++;
                    }
                }

                // The reserve pass resumes at the i2 where the previous loop stopped, so
                // candidates rejected earlier are not checked again. Reserviste 1 stores each
                // reservist without adding it to ListeJoueurs.
                int j2 = 0;
                while (j2 < 3 && i2 < liste_joueurs.Count)
                {
                    if (EquipesNationales_SVC.LeJoueurPeutIlEtreSelectionne(liste_joueurs[i2], equipe, true, true))
                    {
                        idJoueur = liste_joueurs[i2].EtatCivil.IdJoueur;

                        EquipesNationales_SVC.AjouterUnJoueurALaSelection(idJoueur, 1, equipe);
                        

                        j2++;

                        liste_joueurs.RemoveAt(i2);
                    }
                    else
                    {
                        i2++;
                    }
                }
                
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireLaSelectionDeLEquipe"));
            }
        }

        /// <summary>
        /// Acts only when the roster is locked, the team is in selection, the injured player is in
        /// its squad and the competition has not yet started. A team that is not an EquipeNationale
        /// fails the cast, and the exception is logged.
        /// </summary>
        public static void RemplacerUnJoueurSuiteAUneBlessure(Joueur joueur, Equipe equipe)
        {
            try
            {
                EquipeNationale equipeNationale = (EquipeNationale)equipe;
                if (equipe != null && !equipeNationale.EstCeQueLEffectifEstModifiable && equipeNationale.EstEnSelection && equipeNationale.ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur) && !EquipesNationales_SVC.EstCeQueLEquipeEstEnCompetition(equipeNationale))
                {
                    DateTime datedebutCompet = EquipesNationales_SVC.RechercherDateDebutCompetition(equipeNationale);
                    if(datedebutCompet != DateTime.MinValue)
                    {
                        // The guard is needed because DateTime.MinValue.AddDays(-1) would throw
                        // ArgumentOutOfRangeException. When no competition is found, the date
                        // stays MinValue.
                        datedebutCompet = datedebutCompet.AddDays(-1);
                    }

                    BlessureHistorique blessureHisto = Blessures_SVC.RechercherDerniereBlessureDuJoueur(joueur.EtatCivil.IdJoueur);
                    if(blessureHisto != null)
                    {
                        // A replacement happens only if the injury lasts until at least two days
                        // after the first match. For example, with a first match on the 10th, the
                        // threshold is the 9th plus 3, the 12th. With MinValue, any recorded
                        // injury passes.
                        if(datedebutCompet.AddDays(3) <= blessureHisto.DateFinBlessure)
                        {
                            // For each position where the injured player's aptitude is exactly
                            // 100, the replacement must also have 100. The other positions get a
                            // minimum of 0.
                            byte aptitude_meneur_min = (joueur.Aptitudes.Aptitude_meneur == 100 ? (byte)100 : (byte)0);
                            byte aptitude_arriere_min = (joueur.Aptitudes.Aptitude_arriere == 100 ? (byte)100 : (byte)0);
                            byte aptitude_ailier_min = (joueur.Aptitudes.Aptitude_ailier == 100 ? (byte)100 : (byte)0);
                            byte aptitude_interieur_min = (joueur.Aptitudes.Aptitude_interieur == 100 ? (byte)100 : (byte)0);
                            byte aptitude_pivot_min = (joueur.Aptitudes.Aptitude_pivot == 100 ? (byte)100 : (byte)0);

                            // Candidates are players eligible for the country and sex, not already
                            // in the squad, matching the position minimums and with Blesse equal
                            // to 0, best rated first.
                            List<Joueur> liste_joueurs = Joueurs_SVC.RechercherTousLesJoueursQuiPeuventJouerPourLePays(equipe.PaysId, equipe.Sexe)
                                .Where(u => !equipe.ListeJoueurs.Contains(u.EtatCivil.IdJoueur))
                                .Where(u => u.Aptitudes.Aptitude_meneur >= aptitude_meneur_min && u.Aptitudes.Aptitude_arriere >= aptitude_arriere_min && u.Aptitudes.Aptitude_ailier >= aptitude_ailier_min && u.Aptitudes.Aptitude_interieur >= aptitude_interieur_min && u.Aptitudes.Aptitude_pivot >= aptitude_pivot_min)
                                .Where(u => u.Blesse == 0)
                                .OrderByDescending(u => u.EtatCivil.Moyenne)
                                .ToList();

                            Joueur jr = null;

                            // Players with Forme above 60 are preferred, and the best rated of
                            // them is taken. If none qualifies, the best rated candidate is taken
                            // whatever its form.
                            if(liste_joueurs.Where(u => u.EtatDuJoueur.Forme > 60).Count() > 0)
                            {
                                jr = liste_joueurs.Where(u => u.EtatDuJoueur.Forme > 60).OrderByDescending(u => u.EtatCivil.Moyenne).FirstOrDefault();
                            }
                            else
                            {
                                jr = liste_joueurs.FirstOrDefault();
                            }

                            // The injury check is off because only uninjured players remain, but
                            // choisir_selection true may still assign the player to this team.
                            if (jr != null && EquipesNationales_SVC.LeJoueurPeutIlEtreSelectionne(jr, equipeNationale, false, true))
                            {
                                EquipesNationales_SVC.RemplacerUnJoueurSuiteAUneBlessure(jr, joueur.EtatCivil.IdJoueur, equipeNationale);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RemplacerUnJoueurSuiteAUneBlessure"));
            }
        }

        /// <summary>
        /// The injured player is removed, and any entry the incoming player already has is cleared.
        /// The incoming player is then added back as a regular member (reserviste 0), which also
        /// drops their tactical composition entries.
        /// </summary>
        public static void RemplacerUnJoueurSuiteAUneBlessure(Joueur joueurQuiArrive, int id_joueur_a_remplacer, EquipeNationale equipe)
        {
            try
            {
                // A player with no chosen national selection is tied to this team before joining
                // it.
                if (joueurQuiArrive.EtatCivil.IdPaysSelectionChoisie == 0)
                {
                    Joueurs_SVC.ChoisirUneSelectionNationale(joueurQuiArrive, equipe);
                }
                EquipesNationales_SVC.RetirerUnJoueurDeLaSelection(id_joueur_a_remplacer, equipe);
                EquipesNationales_SVC.RetirerUnJoueurDeLaSelection(joueurQuiArrive.EtatCivil.IdJoueur, equipe);
                EquipesNationales_SVC.AjouterUnJoueurALaSelection(joueurQuiArrive.EtatCivil.IdJoueur, 0, equipe);
                // If a club is managed, at most one message is sent. It is about the departing
                // player if they belong to the club, otherwise about the arriving player if they
                // do.
                if (Partie_Memoire.Equipe_id > 0)
                {
                    Equipe equipeClub = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                    if (equipeClub.ListeJoueurs.Contains(id_joueur_a_remplacer))
                    {
                        // The sex suffix comes from the arriving player, even in this branch where
                        // the message names the departing one.
                        String sexe = Design_SVC.RechercherStringSexe(joueurQuiArrive.EtatCivil.Sexe);

                        Messagerie_SVC.envoyerEmail(
                        Partie_Memoire.DateActuelle,
                        Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"),
                        Localisation.GetStringFromResources("TITRE_MESSAGE_106" + sexe).Replace("#j1", Joueurs_SVC.RechercherNomJoueur(id_joueur_a_remplacer)),
                        5011, 0, equipe.IdEquipe, id_joueur_a_remplacer, 0, 0, 0, 0, 0, 0);
                    }
                    else if (equipeClub.ListeJoueurs.Contains(joueurQuiArrive.EtatCivil.IdJoueur))
                    {
                        String sexe = Design_SVC.RechercherStringSexe(joueurQuiArrive.EtatCivil.Sexe);

                        Messagerie_SVC.envoyerEmail(
                        Partie_Memoire.DateActuelle,
                        Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"),
                        Localisation.GetStringFromResources("TITRE_MESSAGE_105" + sexe).Replace("#j1", Joueurs_SVC.RechercherNomJoueur(joueurQuiArrive.EtatCivil.IdJoueur)),
                        5010, 0, equipe.IdEquipe, joueurQuiArrive.EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RemplacerUnJoueurSuiteAUneBlessure"));
            }
        }

        /// <summary>
        /// Returns true only if the player has no international retirement and plays for this team.
        /// That means either this team is already their choice, or they have none,
        /// choisir_selection is false and one of their two nationalities belongs to the country.
        /// Their sex must also match. With verifier_blessure, the remaining injury must be under 14
        /// days, so 13 passes and 14 fails.
        /// </summary>
        public static Boolean LeJoueurPeutIlEtreSelectionne(Joueur joueur, EquipeNationale equipe, Boolean verifier_blessure = true, Boolean choisir_selection = false)
        {
            Boolean peutIlEtreSelectionne = false;
            try
            {
                if (joueur.EtatCivil.RetraiteInternationale == 0)
                {
                    // When choisir_selection is true, a player with no choice is assigned one
                    // first. The test below then requires that choice to equal this team.
                    if (joueur.EtatCivil.EquipeNationaleChoisie == 0 && choisir_selection == true)
                    {
                        Joueurs_SVC.ChoisirUneSelectionNationale(joueur, equipe);
                    }

                    Pays pays = Pays_SVC.RechercherPaysParId(equipe.PaysId);

                    if (joueur.EtatCivil.EquipeNationaleChoisie == equipe.IdEquipe || (joueur.EtatCivil.EquipeNationaleChoisie == 0 && choisir_selection == false && (pays.EstCeQueLaNationaliteEstContenue(joueur.EtatCivil.Nationalite) || pays.EstCeQueLaNationaliteEstContenue(joueur.EtatCivil.Nationalite_bis))))
                    {
                        if (joueur.EtatCivil.Sexe == equipe.Sexe)
                        {
                            if (verifier_blessure == true)
                            {
                                peutIlEtreSelectionne = Blessures_SVC.RechercherDureeRestanteBlessure(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle) < 14;
                            }
                            else
                            {
                                peutIlEtreSelectionne = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("LeJoueurPeutIlEtreSelectionne"));
            }
            return peutIlEtreSelectionne;
        }

        public static void AjouterUnJoueurALaSelection(int id_joueur, byte reserviste, EquipeNationale equipe)
        {
            if (reserviste == 0)
            {
                // Only regular players enter ListeJoueurs; reservists exist only in the stored
                // selection, which is why RechercherLesJoueursSelectionnes takes a reserviste
                // flag.
                equipe.ListeJoueurs.Add(id_joueur);
            }
            EquipesNationales_DAO.AjouterUnJoueurALaSelectionActuelle(equipe.IdEquipe, id_joueur, reserviste);

        }

        public static void RetirerUnJoueurDeLaSelection(int id_joueur, EquipeNationale equipe)
        {
            // List.Remove drops only the first matching id and does nothing if the id is absent.
            // The stored row and the tactical composition for the player are removed as well.
            equipe.ListeJoueurs.Remove(id_joueur);
            EquipesNationales_DAO.RetirerUnJoueurDeLaSelectionActuelle(equipe.IdEquipe, id_joueur);
            Tactiques_SVC.SupprimerLaCompositionPourUnJoueur(id_joueur, equipe.IdEquipe);
        }

        /// <summary>
        /// Faire la fin de rassemblement des équipes nationales 
        /// </summary>
        public static void FinDuRassemblement(int id_equipe)
        {
            try
            {
                EquipeNationale equipe = EquipesNationales_SVC.RechercherEquipeNationaleParId(id_equipe);
                // Teams not currently in selection are left untouched, so calling this twice for
                // the same team sends the messages and changes the flags only once.
                if (EquipesNationales_SVC.EstCeQueLEquipeEstEnSelection(id_equipe))
                {
                    String sexe = "";
                    if (Partie_Memoire.Equipe_id > 0)
                    {
                        EquipeClub equipeClub = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

                        // The sex suffix is added only when the managed club's Sexe is 1;
                        // otherwise the unsuffixed resource key is used.
                        if (equipeClub.Sexe == 1)
                        {
                            sexe = Design_SVC.RechercherStringSexe(equipeClub.Sexe);
                        }

                        for (int i = 0; i < equipe.ListeJoueurs.Count; i++)
                        {
                            if (equipeClub.ListeJoueurs.Contains(equipe.ListeJoueurs[i]))
                            {
                                Messagerie_SVC.envoyerEmail(
                                Partie_Memoire.DateActuelle,
                                Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"),
                                Localisation.GetStringFromResources("TITRE_MESSAGE_106" + sexe).Replace("#j1", Joueurs_SVC.RechercherNomJoueur(equipe.ListeJoueurs[i])),
                                5011, 0, equipe.IdEquipe, equipe.ListeJoueurs[i], 0, 0, 0, 0, 0, 0
                                );
                            }
                        }
                    }

                    if (equipe.IdEquipe == Partie_Memoire.EquipeNationaleId)
                    {
                        Messagerie_SVC.envoyerEmail(
                            Partie_Memoire.DateActuelle,
                            Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"),
                            Localisation.GetStringFromResources("TITRE_MESSAGE_126"),
                            126, 0, equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0);
                    }

                    // This reverses FaireLaReunionDeLEquipe: the team leaves selection and its
                    // roster becomes editable again.
                    EquipesNationales_SVC.ChangerLeStatutEnSelection(equipe, false);
                    EquipesNationales_SVC.ChangerLeStatutModifiableDeLEffectif(equipe, true);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinDuRassemblement"));
            }
        }

        public static void FinDuRassemblement(List<int> classement)
        {
            // Ends the gathering for each listed team id in order; a repeated id does nothing the
            // second time, because the team is then no longer in selection.
            for (int i = 0; i < classement.Count; i++)
            {
                EquipesNationales_SVC.FinDuRassemblement(classement[i]);
            }
        }

        public static void AjouterUnMatchAUneEquipeNationale(int id_equipe, CalendrierMatch cm)
        {
            try
            {
                // Scheduling happens only while the team is out of selection; a match added during
                // a gathering changes nothing here.
                if (EquipesNationales_SVC.RechercherEquipeNationaleParId(id_equipe).EstEnSelection == false)
                {
                    DateTime pdb = Partie_Memoire.DateActuelle;
                    List<IEvenement> evts = LibSVC.Evenements.Evenement.rechercherEvenementsParArgIdEtFonction("reunion_equipe_nationale", id_equipe);

                    if (evts.Count == 0)
                    {
                        // The gathering is set 20 days before the match, but never earlier than
                        // tomorrow. If that puts it on or after the match date, the gathering
                        // starts now. For example, on the 1st a match on the 30th gives the 10th,
                        // and a match on the 2nd starts it immediately.
                        DateTime date = cm.DateDuMatch.AddDays(-20);

                        if (date.CompareTo(pdb) < 0)
                            date = pdb.AddDays(1);

                        if (date.CompareTo(cm.DateDuMatch) >= 0)
                            new ReunionEquipeNationale().Start(new ReqEvenement()
                            {
                                Evenement = new Evenement(0,
                                     (byte)date.Day, (byte)date.Month, (short)date.Year,
                                     new ReunionEquipeNationale(),
                                     id_equipe, 0, 0, 0, 0, 0, 0, 0, 0, "")
                            });

                        else
                        {
                            // The gathering becomes a stored event. For the player's own national
                            // team, a validation event is also set for the day before, or a
                            // validation message is sent now if that day is not after today.
                            ReunionEquipeNationale reunionEquipe = new ReunionEquipeNationale();
                            Evenements_SVC.AjouterEvenement(0, date.Day, date.Month, date.Year, reunionEquipe, id_equipe, 0, 0, 0, 0, 0, 0, 0, 0, "");
                            if (id_equipe == Partie_Memoire.EquipeNationaleId)
                            {
                                if (date.AddDays(-1) > pdb)
                                {
                                    Evenements_SVC.AjouterEvenement(0, date.AddDays(-1), new ValiderLaSelectionNationale(), id_equipe, 0, 0, 0, 0, 0, 0, 0, 0, "");
                                }
                                else
                                {
                                    EquipesNationales_SVC.EnvoyerUnMessagePourValiderLaSelection(id_equipe);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Only the earliest existing gathering is considered. It moves only if it
                        // currently falls after this match, and the same 20-day and tomorrow
                        // limits then apply.
                        evts = evts.OrderBy(u => u.Date).ToList();

                        if (evts[0].Date.CompareTo(cm.DateDuMatch) > 0)
                        {
                            evts[0].Date = cm.DateDuMatch.AddDays(-20);

                            if (evts[0].Date.CompareTo(pdb) < 0)
                                evts[0].Date = pdb.AddDays(1);

                            if (evts[0].Date.CompareTo(cm.DateDuMatch) >= 0)
                            {
                                new ReunionEquipeNationale().Start(new ReqEvenement()
                                {
                                    Evenement = new Evenement(0,
                                         (byte)evts[0].Date.Day, (byte)evts[0].Date.Month, (short)evts[0].Date.Year,
                                         new ReunionEquipeNationale(),
                                         id_equipe, 0, 0, 0, 0, 0, 0, 0, 0, "")
                                });

                                // Starting the gathering now makes any pending validation event
                                // for the player's own team pointless, so it is deleted.
                                if (Partie_Memoire.EquipeNationaleId == id_equipe)
                                    LibSVC.Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("validerLaSelectionNationale", id_equipe);
                            }
                            else
                            {
                                // The new date is written to the stored event, and the player's
                                // team's validation event is then created, moved or replaced to
                                // match it.
                                Evenements_SVC.UpdateDateEvenement(evts[0]);

                                if (Partie_Memoire.EquipeNationaleId == id_equipe)
                                {
                                    List<IEvenement> vln = LibSVC.Evenements.Evenement.rechercherEvenementsParArgIdEtFonction("validerLaSelectionNationale", id_equipe);

                                    if (vln.Count == 0)
                                    {
                                        if (evts[0].Date.AddDays(-1) > pdb)
                                            Evenements_SVC.AjouterEvenement(0, evts[0].Date.AddDays(-1), new ValiderLaSelectionNationale(), id_equipe, 0, 0, 0, 0, 0, 0, 0, 0, "");
                                        else
                                            EquipesNationales_SVC.EnvoyerUnMessagePourValiderLaSelection(id_equipe);
                                    }
                                    else
                                    {
                                        if (evts[0].Date.AddDays(-1) > pdb)
                                        {
                                            // The validation stays one day before the gathering.
                                            // If that day is no longer in the future, the event is
                                            // deleted and the message is sent at once.
                                            vln[0].Date = evts[0].Date.AddDays(-1);
                                            Evenements_SVC.UpdateDateEvenement(vln[0]);
                                        }
                                        else
                                        {
                                            Evenements_SVC.SupprimerEvenement(vln[0]);
                                            EquipesNationales_SVC.EnvoyerUnMessagePourValiderLaSelection(id_equipe);
                                        }
                                    }
                                }
                            }
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnMatchAUneEquipeNationale"));
            }
        }

        public static Tuple<int, int> RechercherCountSelection(int id_equipe)
        {
            // Forwards the call to the DAO unchanged; FaireLaSelectionDeLEquipe compares the
            // returned pair with (12, 3).
            return EquipesNationales_DAO.RechercherCountSelection(id_equipe);
        }

        public static List<int> RechercherLesJoueursSelectionnes(int id_equipe, Boolean reserviste)
        {
            // Forwards the call to the DAO unchanged; reserviste chooses between regular members
            // and reservists.
            return EquipesNationales_DAO.RechercherLesJoueursSelectionnes(id_equipe, reserviste);
        }

        public static void DebloquerLesNotesDesJoueursDuPays(EquipeNationale equipe)
        {
            try
            {
                // All the scouting reports are written inside one SQLite transaction. The commit
                // runs only if every report succeeds; otherwise the exception is logged.
                System.Data.SQLite.SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();
                // Takes the 40 best-rated non-retired players of the country and sex, the same
                // pool size as RechercherTousLesJoueursSelectionnables.
                List<Joueur> joueurs = Joueurs_SVC.RechercherJoueursParPays(equipe.PaysId, true, equipe.Sexe).Where(u => u.EtatCivil.RetraiteInternationale == 0).OrderByDescending(u => u.EtatCivil.Moyenne).Take(40).ToList();
                for (int i = 0; i < joueurs.Count; i++)
                {
                    Scouting_SVC.FaireUnRapportCompletDuJoueur(joueurs[i], true, null, true, true, true, true);
                }
                Connexion_Bdd.CommiterTransaction(transaction);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DebloquerLesNotesDesJoueursDuPays"));
            }
        }

        public static void EnvoyerUnMessagePourValiderLaSelection(int id_equipe)
        {
            // The id must exist; a null team throws here, as this method has no try/catch.
            EquipeNationale equipe = EquipesNationales_SVC.RechercherEquipeNationaleParId(id_equipe);
            String sexe = Design_SVC.RechercherStringSexe(equipe.Sexe);
            Messagerie_SVC.envoyerEmail(
                Partie_Memoire.DateActuelle,
                Localisation.GetStringFromResources("AUTEUR_MESSAGE_FEDERATION"),
                Localisation.GetStringFromResources("TITRE_MESSAGE_10005" + sexe),
                10005, "", equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0);

        }

        public static void RegarderSiIlFautEnvoyerUnMessagePourValiderLaSelection(EquipeNationale equipe)
        {
            // Only an editable roster needs validating. The first gathering event is taken as
            // returned, without sorting. A validation event is set for the day before it, or the
            // message is sent now. With no gathering event, nothing happens.
            if (equipe.EstCeQueLEffectifEstModifiable == true)
            {
                List<IEvenement> evts = LibSVC.Evenements.Evenement.rechercherEvenementsParArgIdEtFonction("reunion_equipe_nationale", equipe.IdEquipe);
                if (evts.Count > 0)
                {
                    if (evts[0].Date.AddDays(-1) > Partie_Memoire.DateActuelle)
                        Evenements_SVC.AjouterEvenement(0, evts[0].Date.AddDays(-1), new ValiderLaSelectionNationale(), equipe.IdEquipe, 0, 0, 0, 0, 0, 0, 0, 0, "");
                    else
                        EquipesNationales_SVC.EnvoyerUnMessagePourValiderLaSelection(equipe.IdEquipe);
                }
            }
        }
        #endregion
    }
}
