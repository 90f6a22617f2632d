/*
 * Computes, stores and looks up team standings for three phase layouts: a single standard table,
 * pools, and conferences split into divisions. It also builds the end-of-competition final
 * ranking. Match results reach the stored rows through
 * MettreAJourLesVictoiresDefaitesApresUnMatch. MettreAJourTousLesClassements later re-ranks the
 * flagged competitions inside one database transaction by calling DoClassement, which picks the
 * ranker for the competition's current phase. Each ranker sorts rows by points or win percentage,
 * then by games played, and hands every run of equal values to a TrierLEgalite overload, which
 * reorders it by head-to-head wins and then by a scoring ratio before positions and history states
 * are persisted. CreerLeClassementFinal merges imposed positions with each phase's final ordering,
 * then writes the final rows and triggers trophies, coach renown, rewards and the competition's
 * closing updates.
 */
using LibBDD;
using LibCONSTANTES.Competitions.Clubs;
using LibDAO.Calendriers;
using LibDAO.Classements;
using LibDAO.Competitions.Clubs;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Statistiques;
using LibSVC.Achievements;
using LibSVC.Calendriers;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibSVC.Competitions.Phases;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Objectifs;
using LibSVC.Recompenses;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace LibSVC.Classements
{
    /// <summary>
    /// Static service with no instance state. Every ranking pass reads the season start year itself
    /// from Calculs.GetAnneeDebut, while the lookup helpers take the year as an argument. A method
    /// whose body is wrapped in try/catch logs any exception through Monitoring and returns its
    /// default or partial result instead of throwing.
    /// </summary>
    public class Classements_SVC
    {
        #region "CLASSIQUE"

        #region private

        /// <summary>
        /// Prefixed to the method name in every Monitoring.Exception call so that logged failures
        /// can be traced back to this class.
        /// </summary>
        private const string nomClasse = "Classements_SVC";

        /// <summary>
        /// Rechercher le classement d'une équipe donnée
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="id_competition"></param>
        /// <param name="annee"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static ClassementClassique RechercherClassementClassique(int id_competition, int id_equipe, int id_phase, short annee)
        {
            return Classements_DAO.RechercherClassementClassique(id_competition, id_equipe, id_phase, annee);
        }

        /// <summary>
        /// On recherche le classement d'une équipe à partir de sa position
        /// </summary>
        public static ClassementClassique RechercherClassementClassiqueDepuisPosition(int id_competition, short position, int id_phase, short annee)
        {
            return Classements_DAO.RechercherClassementClassiqueDepuisPosition(id_competition, position, id_phase, annee);
        }

        /// <summary>
        /// On met à jour le classement victoire lorsqu'une équipe à réussi une victoire
        /// </summary>
        /// <param name="id_equipe"></param>
        public static void UpdateClassementVictoireClassique(int id_equipe, Competition competition, short annee, int id_phase)
        {
            Classements_DAO.UpdateClassementVictoireClassique(id_equipe, competition, annee, id_phase);
        }

        /// <summary>
        /// On met à jour le classement défaite lorsqu'une équipe à réussi une défaite
        /// </summary>
        /// <param name="id_equipe"></param>
        public static void UpdateClassementDefaiteClassique(int id_equipe, Competition competition, short annee, int id_phase)
        {
            Classements_DAO.UpdateClassementDefaiteClassique(id_equipe, competition, annee, id_phase);
        }

        /// <summary>
        /// On rechercher l'équipe id à la position classement
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="positionClassement"></param>
        /// <returns></returns>
        public static int RechercherEquipeAPartirDeLaPositionClassique(int id_competition, int positionClassement, short annee, int id_phase)
        {
            // The position is narrowed to a byte before the DAO call, so only 0 to 255 pass
            // through unchanged. The cast keeps the low eight bits, so for example 256 arrives as
            // 0 and 300 arrives as 44.
            return Classements_DAO.RechercherEquipeParPositionClassique(id_competition, (byte)positionClassement, annee, id_phase);
        }

        /// <summary>
        /// Inserer le classement initiale des équipes d'une compétition classique
        /// </summary>
        /// <param name="competition"></param>
        public static void InsererClassementsCompetitionClassique(Competition competition, PhaseCompetition phase, List<Equipe> _equipes)
        {
            try
            {
                // The budget offset is fetched for the phase after this one (Ordre + 1), while the
                // STA objectives belong to the current Ordre. Both are loaded once and shared by
                // every team insert below, so all teams are measured against the same objective
                // list.
                int decalage_budget_renomee = Phases_SVC.RechercherDecalageBudget(competition, (byte)(phase.Ordre + 1));
                List<ObjectifCompetition> ListeObjectifsSTACompetition = Objectifs_SVC.RechercherTousLesObjectifsSTADUneCompetition(competition, phase.Ordre);

                // Every row inserted here is stamped with the current season start year. Later
                // lookups must therefore pass the same year to find these rows.
                short AnneeEnCours = Calculs.GetAnneeDebut();

                // Starting positions follow the order of _equipes, and every team begins with zero
                // wins, losses and points. For example, a list [A, B, C] gets positions 1, 2 and
                // 3. The rankers only correct these positions after the first ranking pass.
                for (int i = 0; i < _equipes.Count; i++)
                {
                    AjouterClassementEquipeClassique(competition, _equipes[i].IdEquipe, AnneeEnCours, (byte)(i + 1), 0, 0, 0, phase, ListeObjectifsSTACompetition, _equipes, decalage_budget_renomee);
                }
            }
            catch(Exception v_e)
            {
                // AjouterClassementEquipeClassique catches its own exceptions. Only a failure
                // while preparing the offset, the objectives or the year reaches this handler, and
                // it stops the loop before any row is inserted.
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(InsererClassementsCompetitionClassique)));
            }
        }

        /// <summary>
        /// Créer un objet Classement Clasique pour une équipe qui viendra tout juste d'être inséré dans la compétition
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="id_equipe"></param>
        /// <param name="annee"></param>
        /// <param name="position"></param>
        /// <param name="victoires"></param>
        /// <param name="defaites"></param>
        /// <param name="points"></param>
        /// <param name="id_phase"></param>
        /// <returns></returns>
        public static void AjouterClassementEquipeClassique(Competition competition, int id_equipe, short annee, byte position, byte victoires, byte defaites, byte points, PhaseCompetition phase, List<ObjectifCompetition> objectifsSTACompetition, List<Equipe> listeEquipesQuiParticipentALaCompetition, int decalage_budget_renomee)
        {
            try
            {
                // The standing row is persisted before the team's objectives are assigned. If the
                // objective step throws, the row stays stored and the failure is only logged.
                Classements_DAO.PersisterClassement(new ClassementClassique { IdCompetition = competition.Id, IdEquipe = id_equipe, Annee = annee, Position = position, Victoires = victoires, Defaites = defaites, Points = points, IdPhase = phase.Id });
                // The shared objective list and the full participant list are passed through
                // unchanged. Objectives_SVC can then place this team relative to every other
                // participant.
                Objectifs_SVC.AjouterObjectifAUneEquipe(competition, id_equipe, phase, objectifsSTACompetition, listeEquipesQuiParticipentALaCompetition, decalage_budget_renomee);
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(AjouterClassementEquipeClassique)));
            }
        }

        /// <summary>
        /// Rechercher les classements classiques pour une compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<ClassementClassique> RechercherLesClassementsClassiques(int id_competition, short annee, int id_phase)
        {
            return Classements_DAO.RechercherLesClassementsClassiques(id_competition, annee, id_phase);
        }

        /// <summary>
        /// On fait le classement après une journée de match
        /// </summary>
        public static void FaireLeClassementClassique(PhaseClassement phaseObjet)
        {
            try
            {
                short AnneeEnCours = Calculs.GetAnneeDebut();

                // Primary key is points, descending; teams still level are ordered by games played
                // (wins plus losses), descending. LINQ ordering is stable, so rows equal on both
                // keys keep the order in which the DAO returned them.
                List<ClassementClassique> LeClassement = RechercherLesClassementsClassiques(phaseObjet.IdCompetition, AnneeEnCours, phaseObjet.Id).OrderByDescending(u => u.Points).ThenByDescending(o => o.Victoires + o.Defaites).ToList();

                /* A partir d'ici il faut résoudre tous les égalités ***/

                double PointsQuidoivsetrouverICI = 0;
                // debutegalite holds the index of the first row in the current run of equal
                // points, or -1 when no run is open. Example with points [10, 8, 8, 8, 5]: at i=2
                // the run opens with debutegalite=1, at i=3 it continues, and at i=4 the value
                // changes, so rows 1 to 3 are tie-broken and the marker resets.
                int debutegalite = -1;
                for (int i = 0; i < LeClassement.Count; i++)
                {
                    if (i == 0)
                        PointsQuidoivsetrouverICI = LeClassement[i].Points;
                    else
                    {
                        // Points are compared with exact equality. Only identical stored values
                        // form a tie.
                        if (PointsQuidoivsetrouverICI == LeClassement[i].Points)
                        {
                            if (debutegalite == -1)
                                debutegalite = i - 1;
                            // A run that reaches the last row is closed here, because no later
                            // differing row would close it. Example: points [9, 7, 7] open a run
                            // at i=2 with debutegalite=1, and since i is the last index, rows 1 to
                            // 2 are tie-broken.
                            if (i == LeClassement.Count - 1)
                                TrierLEgalite(ref LeClassement, phaseObjet.Id, debutegalite, i);
                        }
                        else
                        {
                            // A differing value ends an open run at the previous row, so the range
                            // passed is debutegalite through i-1. The tie-break only reorders rows
                            // before i, so LeClassement[i] still holds the same record when its
                            // points become the new reference below.
                            if (debutegalite != -1)
                                TrierLEgalite(ref LeClassement, phaseObjet.Id, debutegalite, i - 1);
                            else if (debutegalite != -1 && i == LeClassement.Count - 1)
                                TrierLEgalite(ref LeClassement, phaseObjet.Id, debutegalite, i);
                            debutegalite = -1;
                            PointsQuidoivsetrouverICI = LeClassement[i].Points;
                        }
                    }
                }

                /* A partir d'ici on s'occupe d'ajouter les états actuelles dans le classement et dans la BDD egalement ***/

                int jour_compet = 0;
                // jour_compet is one more than the highest matchday already stored in the leader's
                // history. OrderBy followed by LastOrDefault picks the maximum. Example: a leader
                // with states for matchdays 1 to 4 gives jour_compet 5. With an empty history the
                // value stays 0.
                if (LeClassement.Count > 0 && LeClassement[0].EtatsHistorique.Count > 0)
                    jour_compet = LeClassement[0].EtatsHistorique.OrderBy(u => u.Journee).LastOrDefault().Journee + 1;

                int tmp = 0;
                for (int k = 0; k < LeClassement.Count; k++)
                {
                    // Counts the teams that have played at least jour_compet games in total (wins
                    // plus losses).
                    if (LeClassement[k].Victoires + LeClassement[k].Defaites >= jour_compet)
                        tmp++;
                }
                // A new history state is appended only when every team has reached jour_compet
                // games. Example: jour_compet 5 and one team still on 4 games gives ajout false,
                // so positions are updated but no state is recorded. On an empty history
                // jour_compet is 0, so every team passes and the first state is written.
                bool ajout = tmp == LeClassement.Count;

                // ici on ajoute les états si la journée est correcte par rapport aux équipes de la compétitons
                for (int i = 0; i < LeClassement.Count; i++)
                {
                    // Each state records games played, the new 1-based position and the points
                    // narrowed to short. Whether or not a state was added, the next call persists
                    // every team's new position together with the serialized history string.
                    if (ajout)
                        LeClassement[i].AjouterEtatHistorique(LeClassement[i].Defaites + LeClassement[i].Victoires, (byte)(i + 1), (short)LeClassement[i].Points);

                    /* On met à jour la position du classement ET la liste des états ***/
                    Classements_DAO.UpdatePositionClassique(phaseObjet.IdCompetition, LeClassement[i].IdEquipe, (byte)(i + 1), AnneeEnCours, phaseObjet.Id, LeClassement[i].EtatsHistoriqueString);
                }

                // Records in Competitions_Memoire that this competition has been ranked.
                // MettreAJourTousLesClassements consults the same store through
                // DoitOnFaireLeClassementDeCetteCompetition before ranking a competition again.
                Competitions_Memoire.LeClassementAEteFait(phaseObjet.IdCompetition);
            }
            catch (Exception v_e)
            {
                // A failure part way through the persistence loop leaves the earlier teams'
                // positions written and the later ones unchanged. The in-memory ranked flag is
                // also not set.
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(FaireLeClassementClassique)));
            }
        }

        /// <summary>
        /// Cette méthode permet de trier les équipes égales en points par rapport à la goal average
        /// </summary>
        /// <param name="_classements"></param>
        /// <param name="debut_egalite"></param>
        /// <param name="fin_egalite"></param>
        private static void TrierLEgalite(ref List<ClassementClassique> _classements, int id_phase, int debut_egalite, int fin_egalite)
        {
            try
            {
                // The competition and year are read from the first row of the whole list, not of
                // the tied block. This relies on every row of one ranking belonging to the same
                // competition.
                int id_competition = _classements[0].IdCompetition;
                short annee = _classements[0].Annee;

                List<ClassementClassique> cc = new List<ClassementClassique>();

                /* on ajoute les classements à gérer dans une liste *****/
                List<int> EquipesAEgalite = new List<int>();
                // Copies the tied block, with both bounds inclusive. cc keeps the record objects
                // and EquipesAEgalite keeps only their team ids, which the head-to-head step will
                // reorder.
                for (int i = debut_egalite; i <= fin_egalite; i++)
                {
                    cc.Add(_classements[i]);
                    EquipesAEgalite.Add(_classements[i].IdEquipe);
                }

                // EquipesAEgalite is replaced in place with the tie-broken order of the same ids.
                // debut_egalite and fin_egalite are passed along with it.
                TrierLEgaliteParConfrontations(id_competition, id_phase, debut_egalite, fin_egalite, ref EquipesAEgalite);

                // Removes fin - debut + 1 rows. Example: debut 1 and fin 3 removes three rows
                // starting at index 1, leaving a gap that the loop below refills.
                _classements.RemoveRange(debut_egalite, (1 + fin_egalite) - debut_egalite);

                /*** on enregistre la grille après le off set *****/
                for (int i = 0; i < EquipesAEgalite.Count; i++)
                {
                    // Each record is inserted at a rising index, so the block comes back in the
                    // order of EquipesAEgalite. Example: ids reordered to [C, A, B] at debut 1 are
                    // inserted at indices 1, 2 and 3, ahead of the untouched rows that follow.
                    _classements.Insert(debut_egalite, cc.Where(u => u.IdEquipe == EquipesAEgalite[i]).FirstOrDefault());
                    debut_egalite++;
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(TrierLEgalite)));
            }
        }

        #endregion private

        #endregion "CLASSIQUE"

        #region "POULES"

        #region private

        /// <summary>
        /// On fait le classement pour une poule
        /// </summary>
        /// <param name="phaseObjet"></param>
        private static void DoClassementPoules(PhaseClassement phaseObjet)
        {
            try
            {
                // Only a non-null phase whose TypeClassement is Pools is ranked. Any other phase
                // makes this call do nothing.
                if (phaseObjet != null && phaseObjet.TypeClassement == (byte)TypeClassementPhase.Pools)
                {
                    PhaseClassement phase = (PhaseClassement)phaseObjet;
                    // Unpacks the phase's group count, first group number and teams per group,
                    // then delegates to the public overload that ranks each pool.
                    DoClassementPoules(phaseObjet.IdCompetition, phaseObjet.Id, phase.NombreGroupes, phase.NumeroDepartGroupes, phase.NombreEquipesParGroupe);
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(DoClassementPoules)));
            }
        }

        /// <summary>
        /// Renvoie le nombre de groupe d'une compétition
        /// </summary>
        /// <param name="id_competition"></param>
        public static byte RechercherLeNombreDeGroupesDeLaCompetition(int id_competition, int id_phase, short annee)
        {
            return Classements_DAO.RechercherLeNombreDeGroupeDelaCompetition(id_competition, id_phase, annee);
        }

        /// <summary>
        /// On recherche le classement de l'équipe pour une phase de poules
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static ClassementPoule RechercherClassementPoule(int id_competition, int id_equipe, int id_phase, short annee)
        {
            return Classements_DAO.RechercherClassementPoule(id_competition, id_equipe, id_phase, annee);
        }

        public static void DoClassementPoules(int id_competition, int id_phase, byte nbpoule, byte nombre_premiere_poule, byte nombre_equipe_par_poule)
        {
            try
            {
                short AnneeEnCours = Calculs.GetAnneeDebut();

                // Each group number is ranked on its own. Rows are loaded for that group only and
                // sorted by points, then games played, so ties and history states never mix teams
                // from different pools.
                for (int j = nombre_premiere_poule; j <= nombre_premiere_poule + nbpoule; j++)
                {
                    // on recherche les équipes d'une poule
                    List<ClassementPoule> LeClassement = RechercherLesClassementsPoules(id_competition, AnneeEnCours, (byte)j, id_phase).OrderByDescending(u => u.Points).ThenByDescending(o => o.Victoires + o.Defaites).ToList();

                    // ici on gère les égalités de points
                    double PointsQuidoivsetrouverICI = 0;
                    // Same run detection as FaireLeClassementClassique. Each run of equal points
                    // inside this pool is handed to the ClassementPoule overload of TrierLEgalite.
                    int debutegalite = -1;
                    for (int i = 0; i < LeClassement.Count; i++)
                    {
                        if (i == 0)
                            PointsQuidoivsetrouverICI = LeClassement[i].Points;
                        else
                        {
                            if (PointsQuidoivsetrouverICI == LeClassement[i].Points)
                            {
                                if (debutegalite == -1)
                                    debutegalite = i - 1;
                                if (i == LeClassement.Count - 1)
                                    TrierLEgalite(ref LeClassement, id_phase, debutegalite, i);
                            }
                            else
                            {
                                if (debutegalite != -1)
                                    TrierLEgalite(ref LeClassement, id_phase, debutegalite, i - 1);
                                else if (debutegalite != -1 && i == LeClassement.Count - 1)
                                    TrierLEgalite(ref LeClassement, id_phase, debutegalite, i);
                                debutegalite = -1;
                                PointsQuidoivsetrouverICI = LeClassement[i].Points;
                            }
                        }
                    }

                    int jour_compet = 0;
                    // The matchday check is made per pool from that pool's own leader. One pool
                    // can record a new state while another, with a team still behind, records none
                    // in the same pass.
                    if (LeClassement.Count > 0 && LeClassement[0].EtatsHistorique.Count > 0)
                        jour_compet = LeClassement[0].EtatsHistorique.OrderBy(u => u.Journee).LastOrDefault().Journee + 1;

                    int tmp = 0;
                    for (int i = 0; i < LeClassement.Count; i++)
                    {
                        if (LeClassement[i].Victoires + LeClassement[i].Defaites >= jour_compet)
                            tmp++;
                    }
                    // true si il faut bien ajouter
                    bool ajout = tmp == LeClassement.Count;

                    //// maintenant on met à jour les états
                    for (int i = 0; i < LeClassement.Count; i++)
                    {
                        if (ajout)
                            LeClassement[i].AjouterEtatHistorique(LeClassement[i].Defaites + LeClassement[i].Victoires, (byte)(i + 1), (short)LeClassement[i].Points);

                        // Every team's position within its pool and its history string are
                        // persisted on each pass, even when no new state was appended.
                        Classements_DAO.UpdatePositionPoules(id_competition, LeClassement[i].IdEquipe, id_phase, (byte)(i + 1), AnneeEnCours, LeClassement[i].EtatsHistoriqueString);
                    }
                }

                // The competition is marked as ranked only once, after all groups have been
                // processed.
                Competitions_Memoire.LeClassementAEteFait(id_competition);
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(DoClassementPoules)));
            }
        }

        /// <summary>
        /// Cette méthode permet de trier les équipes égales en points par rapport à la goal average
        /// </summary>
        /// <param name="_classements"></param>
        /// <param name="debut_egalite"></param>
        /// <param name="fin_egalite"></param>
        private static void TrierLEgalite(ref List<ClassementPoule> _classements, int id_phase, int debut_egalite, int fin_egalite)
        {
            try
            {
                // As in the other overloads, the competition and year come from the list's first
                // row. All rows passed in here belong to one pool.
                int id_competition = _classements[0].IdCompetition;
                short annee = _classements[0].Annee;
                byte groupe = _classements[0].Groupe;

                List<int> EquipesAEgalite = new List<int>();
                List<ClassementPoule> cc = new List<ClassementPoule>();
                for (int i = debut_egalite; i <= fin_egalite; i++)
                {
                    EquipesAEgalite.Add(_classements[i].IdEquipe);
                    cc.Add(_classements[i]);
                }

                // gérer les égalités avec les confrontations
                TrierLEgaliteParConfrontations(id_competition, id_phase, debut_egalite, fin_egalite, ref EquipesAEgalite);

                // Removes the tied block so that the loop below can reinsert the same
                // ClassementPoule objects in their new order.
                _classements.RemoveRange(debut_egalite, (1 + fin_egalite) - debut_egalite);

                /*** on enregistre la grille après le off set *****/
                for (int i = 0; i < EquipesAEgalite.Count; i++)
                {
                    _classements.Insert(debut_egalite, cc.Where(u => u.IdEquipe == EquipesAEgalite[i]).FirstOrDefault());
                    debut_egalite++;
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(TrierLEgalite)));
            }
        }

        #endregion private

        #region public

        /// <summary>
        /// On met à jour le classement victoires pour une poules
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="competition"></param>
        public static void UpdateClassementVictoirePoules(int id_equipe, Competition competition, int id_phase, short annee)
        {
            Classements_DAO.UpdateClassementVictoirePoules(id_equipe, competition, id_phase, annee);
        }

        /// <summary>
        /// On met à jour le classement défaites pour une poules
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="competition"></param>
        public static void UpdateClassementDefaitePoules(int id_equipe, Competition competition, int id_phase, short annee)
        {
            Classements_DAO.UpdateClassementDefaitePoules(id_equipe, competition, id_phase, annee);
        }

        /// <summary>
        /// Créer un objet Classement Poules pour une équipe
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="id_equipe"></param>
        /// <param name="annee"></param>
        /// <param name="victoires"></param>
        /// <param name="defaites"></param>
        /// <param name="phase"></param>
        /// <returns></returns>
        public static void AjouterClassementEquipePoules(Competition competition, int id_equipe, short annee, byte groupe, PhaseCompetition phase, byte position, byte victoires, byte defaites, byte points, List<ObjectifCompetition> objectifsSTACompetition, List<Equipe> listeEquipesQuiParticipentALaCompetition, int decalage_budget_renomee)
        {
            try
            {
                // Unlike the classic insert, the row carries its group number together with a
                // caller-chosen position. The pool rankers load rows by group, so this value
                // decides which pool the team is ranked in.
                Classements_DAO.PersisterClassement(new ClassementPoule { IdCompetition = competition.Id, IdEquipe = id_equipe, Annee = annee, Groupe = groupe, IdPhase = phase.Id, Position = position, Victoires = victoires, Defaites = defaites, Points = points });
                Objectifs_SVC.AjouterObjectifAUneEquipe(competition, id_equipe, phase, objectifsSTACompetition, listeEquipesQuiParticipentALaCompetition, decalage_budget_renomee);
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(AjouterClassementEquipePoules)));
            }
        }

        /// <summary>
        /// On recherche les classements pour une phase de poules
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<ClassementPoule> RechercherLesClassementsPoules(int id_competition, short annee, byte groupe, int id_phase)
        {
            return Classements_DAO.RechercherLesClassementsPoules(id_competition, annee, groupe, id_phase);
        }

        /// <summary>
        /// On recherche le groupe dans lequel l'equipe participe à la competition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static byte RechercherLeGroupeDUneEquipeClassementPoule(int id_competition, short annee, int id_equipe, int id_phase)
        {
            return Classements_DAO.RechercherLeGroupeDUneEquipeClassementPoule(id_competition, annee, id_equipe, id_phase);
        }

        private static List<ClassementPoule> RechercherTousLesClassementsDeLaPhasePoules(PhaseCompetition phase_precedente, short annee)
        {
            return Classements_DAO.RechercherTousLesClassementsDeLaPhasePoules(phase_precedente, annee);
        }

        #endregion public

        #endregion "POULES"

        #region "CONFERENCES"

        #region private

        /// <summary>
        /// Tie-break for conference or division rows. It copies the block, reorders its ids by
        /// head-to-head results and then by scoring ratio, and writes the same ClassementConference
        /// objects back in the new order.
        /// </summary>
        private static void TrierLEgalite(ref List<ClassementConference> _classements, int id_phase, int debut_egalite, int fin_egalite)
        {
            try
            {
                int id_competition = _classements[0].IdCompetition;
                short annee = _classements[0].Annee;
                short division = _classements[0].Division;
                short conference = _classements[0].Conference;

                List<ClassementConference> cc = new List<ClassementConference>();

                /*** on ajoute les classements à gérer dans une liste *****/
                List<int> EquipesAEgalite = new List<int>();
                for (int i = debut_egalite; i <= fin_egalite; i++)
                {
                    cc.Add(_classements[i]);
                    EquipesAEgalite.Add(_classements[i].IdEquipe);
                }

                // Head-to-head matches are searched across the whole competition phase, restricted
                // to the tied teams. Teams in one division therefore count their matches against
                // each other wherever those matches were scheduled.
                TrierLEgaliteParConfrontations(id_competition, id_phase, debut_egalite, fin_egalite, ref EquipesAEgalite);

                _classements.RemoveRange(debut_egalite, (1 + fin_egalite) - debut_egalite);

                /*** on enregistre la grille après le off set ****/
                for (int i = 0; i < EquipesAEgalite.Count; i++)
                {
                    _classements.Insert(debut_egalite, cc.Where(u => u.IdEquipe == EquipesAEgalite[i]).FirstOrDefault());
                    debut_egalite++;
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(TrierLEgalite)));
            }
        }

        /// <summary>
        /// Loads every conference row of a phase at once. RechercherTousLesClassementsDeLaPhase
        /// uses it when a phase-wide list is needed instead of one conference at a time.
        /// </summary>
        private static List<ClassementConference> RechercherTousLesClassementsDeLaPhaseConference(PhaseCompetition phase_precedente, short annee)
        {
            return Classements_DAO.RechercherTousLesClassementsDeLaPhaseConferences(phase_precedente, annee);
        }

        #endregion private

        #region public

        /// <summary>
        /// On fait le classement des divisions
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_phase"></param>
        public static void FaireLeClassementDesDivisions(int id_competition, int id_phase)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();

                // Divisions are loaded from ConferenceChampionnat_DAO, and each one's Id is
                // narrowed to a byte when its teams are fetched below.
                List<DivisionChampionnat> LesDivisionsDuChampionnat = ConferenceChampionnat_DAO.RechercherLesDivisionsDuChampionnat(id_competition);

                // For each division, rows come back ordered by their stored division position and
                // are then re-sorted by win percentage and games played. Because the sort is
                // stable, teams equal on both keys keep their previous division order.
                for (int numero_division = 0; numero_division < LesDivisionsDuChampionnat.Count; numero_division++)
                {
                    // on recherche les équipes d'une division
                    // ici on ORDER BY par numéro de classement pour ne pas se tromper des fois
                    List<ClassementConference> LeClassement = RechercherLesClassementsConferencesOrderByPositionDivAsc(id_competition, annee, (byte)LesDivisionsDuChampionnat[numero_division].Id, id_phase).OrderByDescending(u => u.Pourcentage).ThenByDescending(o => o.Victoires + o.Defaites).ToList();

                    // ici on gère les égalités de points
                    double PointsQuidoivsetrouverICI = 0;
                    int debutegalite = -1;
                    for (int i = 0; i < LeClassement.Count; i++)
                    {
                        if (i == 0)
                            PointsQuidoivsetrouverICI = LeClassement[i].Pourcentage;
                        else
                        {
                            // Ties are detected on the double Pourcentage with exact equality. Two
                            // teams at 0.5 tie, but values that differ only in their last digits
                            // do not.
                            if (PointsQuidoivsetrouverICI == LeClassement[i].Pourcentage)
                            {
                                if (debutegalite == -1)
                                    debutegalite = i - 1;
                                if (i == LeClassement.Count - 1)
                                    TrierLEgalite(ref LeClassement, id_phase, debutegalite, i);
                            }
                            else
                            {
                                if (debutegalite != -1)
                                    TrierLEgalite(ref LeClassement, id_phase, debutegalite, i - 1);
                                else if (debutegalite != -1 && i == LeClassement.Count - 1)
                                    TrierLEgalite(ref LeClassement, id_phase, debutegalite, i);
                                debutegalite = -1;
                                PointsQuidoivsetrouverICI = LeClassement[i].Pourcentage;
                            }
                        }
                    }

                    for (int i = 0; i < LeClassement.Count; i++)
                    {
                        // Only positions that changed are written, and no history state is kept
                        // for divisions. This method also does not mark the competition as ranked,
                        // which the conference pass run right after it does.
                        if (i + 1 != LeClassement[i].PositionDivision)
                        {
                            /* On met à jour la position de la division */
                            Classements_DAO.UpdatePositionDivisionConferences(id_competition, LeClassement[i].IdEquipe, id_phase, (byte)(i + 1), annee);
                        }
                    }
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(FaireLeClassementDesDivisions)));
            }
        }

        /// <summary>
        /// On fait le classement des conférences
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_phase"></param>
        public static void FaireLeClassementDesConferences(int id_competition, int id_phase)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();

                // Conferences come from CompetitionsClubs_SVC. Each conference is ranked
                // separately by win percentage, then games played, using the same run detection
                // and tie-break as the divisions.
                List<ConferenceChampionnat> LesConferencesDuChampionnat = Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(id_competition);

                for (int numero_conference = 0; numero_conference < LesConferencesDuChampionnat.Count; numero_conference++)
                {
                    // The conference id is narrowed to a byte for the classic conference loader.
                    // The NCAA variant passes it as a short instead.
                    int id_conference = LesConferencesDuChampionnat[numero_conference].Id;
                    // on recherche les équipes d'une conférence
                    // ici on ORDER BY par numéro de classement pour ne pas se tromper des fois
                    List<ClassementConference> LeClassement = RechercherLesClassementsConferencesOrderByPositionConfAsc(id_competition, annee, (byte)id_conference, id_phase).OrderByDescending(u => u.Pourcentage).ThenByDescending(o => o.Victoires + o.Defaites).ToList();

                    // ici on gère les égalités de points
                    double PointsQuidoivsetrouverICI = 0;
                    int debutegalite = -1;
                    for (int i = 0; i < LeClassement.Count; i++)
                    {
                        if (i == 0)
                            PointsQuidoivsetrouverICI = LeClassement[i].Pourcentage;
                        else
                        {
                            if (PointsQuidoivsetrouverICI == LeClassement[i].Pourcentage)
                            {
                                if (debutegalite == -1)
                                    debutegalite = i - 1;
                                if (i == LeClassement.Count - 1)
                                    TrierLEgalite(ref LeClassement, id_phase, debutegalite, i);
                            }
                            else
                            {
                                if (debutegalite != -1)
                                    TrierLEgalite(ref LeClassement, id_phase, debutegalite, i - 1);
                                else if (debutegalite != -1 && i == LeClassement.Count - 1)
                                    TrierLEgalite(ref LeClassement, id_phase, debutegalite, i);
                                debutegalite = -1;
                                PointsQuidoivsetrouverICI = LeClassement[i].Pourcentage;
                            }
                        }
                    }

                    // true si il faut bien ajouter
                    bool ajout = false;
                    // en_championnat is set only for the competition equal to
                    // Championnat_MELTANIA_ID and is passed into every history state appended for
                    // it.
                    bool en_championnat = false;

                    // S'il s'agit du d'un championnat NFL il faut autant le mettre à jour qu'il y a de matchs à jouer
                    if (id_competition == Competition.Championnat_MELTANIA_ID)
                    {
                        en_championnat = true;
                        // Reads the UI's pending controls whose key is "JouerUnMatch" to see
                        // whether a match of this competition is still waiting to be played.
                        List<Tuple<string, object>> ListeMenusAAfficher = IHM_Memoire.GetControlesAAfficher().Where(u => u.Item1 == "JouerUnMatch").ToList();

                        ajout = true;
                        // ajout starts true and turns false on the first pending entry whose
                        // CalendrierMatch belongs to this competition, which also ends the loop.
                        // Entries with a null or different payload, or a match of another
                        // competition, leave it true.
                        for (int i = 0; i < ListeMenusAAfficher.Count && ajout; i++)
                        {
                            if (ListeMenusAAfficher[i].Item2 != null && ListeMenusAAfficher[i].Item2 is CalendrierMatch)
                                ajout = ((CalendrierMatch)ListeMenusAAfficher[i].Item2).IdCompetition != id_competition;
                        }
                    }
                    else
                    {
                        // Every other competition uses the matchday rule of the classic ranking.
                        // One plus the leader's last stored matchday must not exceed any team's
                        // games played.
                        int jour_compet = 0;
                        if (LeClassement.Count > 0 && LeClassement[0].EtatsHistorique.Count > 0)
                            jour_compet = LeClassement[0].EtatsHistorique.OrderBy(u => u.Journee).LastOrDefault().Journee + 1;

                        // gérer l'ajout des états de classement
                        int tmp = 0;
                        for (int i = 0; i < LeClassement.Count; i++)
                        {
                            if (LeClassement[i].Victoires + LeClassement[i].Defaites >= jour_compet)
                                tmp++;
                        }

                        // ajouter les états ou pas
                        ajout = tmp == LeClassement.Count;
                    }



                    // maintenant on met à jour les états
                    for (int i = 0; i < LeClassement.Count; i++)
                    {
                        // Conference states also store the team's current division position and
                        // the championship flag. Example: a team ranked 3rd in its conference and
                        // 1st in its division after 12 games stores (12, 3, 1, points, flag).
                        if (ajout)
                            LeClassement[i].AjouterEtatHistorique(LeClassement[i].Defaites + LeClassement[i].Victoires, (byte)(i + 1), LeClassement[i].PositionDivision, (short)LeClassement[i].Points, en_championnat);
                        /* On met à jour la position ET la liste des états */
                        Classements_DAO.UpdatePositionConferences(id_competition, LeClassement[i].IdEquipe, id_phase, (byte)(i + 1), annee, LeClassement[i].EtatsHistoriqueString);
                    }
                }

                // Marks the competition as ranked after every conference has been persisted.
                Competitions_Memoire.LeClassementAEteFait(id_competition);
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(FaireLeClassementDesConferences)));
            }
        }

        /// <summary>
        /// On fait le classement des conférences NCAA
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_phase"></param>
        public static void FaireLeClassementDesConferencesNCAA(int id_competition, int id_phase)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();

                List<ConferenceChampionnat> LesConferencesDuChampionnat = Competitions.Clubs.CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(id_competition);

                for (int numero_conference = 0; numero_conference < LesConferencesDuChampionnat.Count; numero_conference++)
                {
                    int id_conference = LesConferencesDuChampionnat[numero_conference].Id;
                    // on recherche les équipes d'une conférence
                    // ici on ORDER BY par numéro de classement pour ne pas se tromper des fois
                    List<ClassementConference> LeClassement = Ncaa_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(id_competition, annee, (short)id_conference, id_phase).OrderByDescending(u => u.PourcentageConference).ThenByDescending(o => o.VictoiresConference + o.DefaitesConference).ToList();

                    // ici on gère les égalités de points
                    double PointsQuidoivsetrouverICI = 0;
                    int debutegalite = -1;
                    for (int i = 0; i < LeClassement.Count; i++)
                    {
                        if (i == 0)
                            PointsQuidoivsetrouverICI = LeClassement[i].PourcentageConference;
                        else
                        {
                            // Exact equality on the conference percentage opens or extends a run,
                            // which the ClassementConference tie-break then reorders.
                            if (PointsQuidoivsetrouverICI == LeClassement[i].PourcentageConference)
                            {
                                if (debutegalite == -1)
                                    debutegalite = i - 1;
                                if (i == LeClassement.Count - 1)
                                    TrierLEgalite(ref LeClassement, id_phase, debutegalite, i);
                            }
                            else
                            {
                                if (debutegalite != -1)
                                    TrierLEgalite(ref LeClassement, id_phase, debutegalite, i - 1);
                                else if (debutegalite != -1 && i == LeClassement.Count - 1)
                                    TrierLEgalite(ref LeClassement, id_phase, debutegalite, i);
                                debutegalite = -1;
                                PointsQuidoivsetrouverICI = LeClassement[i].PourcentageConference;
                            }
                        }
                    }

                    int jour_compet = 0;
                    if (LeClassement.Count > 0 && LeClassement[0].EtatsHistorique.Count > 0)
                        jour_compet = LeClassement[0].EtatsHistorique.OrderBy(u => u.Journee).LastOrDefault().Journee + 1;

                    // gérer l'ajout des états de classement
                    int tmp = 0;
                    for (int i = 0; i < LeClassement.Count; i++)
                    {
                        // The matchday check counts overall wins plus losses, not conference
                        // games. A team can pass it even while its conference record is shorter.
                        if (LeClassement[i].Victoires + LeClassement[i].Defaites >= jour_compet)
                            tmp++;
                    }

                    // ajouter les états ou pas
                    bool ajout = tmp == LeClassement.Count;

                    // maintenant on met à jour les états
                    for (int i = 0; i < LeClassement.Count; i++)
                    {
                        // Points are passed without the short cast used elsewhere, and the
                        // championship flag is always false for this ranking.
                        if (ajout)
                            LeClassement[i].AjouterEtatHistorique(LeClassement[i].Defaites + LeClassement[i].Victoires, (byte)(i + 1), LeClassement[i].PositionDivision, LeClassement[i].Points, false);
                        /* On met à jour la position ET la liste des états */
                        Classements_DAO.UpdatePositionConferences(id_competition, LeClassement[i].IdEquipe, id_phase, (byte)(i + 1), annee, LeClassement[i].EtatsHistoriqueString);
                    }
                }

                Competitions_Memoire.LeClassementAEteFait(id_competition);
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(FaireLeClassementDesConferencesNCAA)));
            }
        }

        /// <summary>
        /// On met à jour le classement victoire pour une conférence
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="competition"></param>
        public static void UpdateClassementVictoireConferences(int id_equipe, Competition competition, int id_phase, short annee)
        {
            Classements_DAO.UpdateClassementVictoireConferences(id_equipe, competition, id_phase, annee);
        }

        /// <summary>
        /// On met à jour le classement défaites pour une conférence
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="competition"></param>
        public static void UpdateClassementDefaiteConferences(int id_equipe, Competition competition, int id_phase, short annee)
        {
            Classements_DAO.UpdateClassementDefaiteConferences(id_equipe, competition, id_phase, annee);
        }

        /// <summary>
        /// Créer un objet Classement Conference pour une équipe
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="id_equipe"></param>
        /// <param name="annee"></param>
        /// <param name="position_div"></param>
        /// <param name="position_conf"></param>
        /// <param name="division"></param>
        /// <param name="conference"></param>
        /// <param name="victoires"></param>
        /// <param name="defaites"></param>
        /// <param name="phase"></param>
        /// <returns></returns>
        public static void AjouterClassementEquipeConferences(Competition competition, int id_equipe, short annee, byte position_div, byte position_conf, short conference, short division, byte victoires, byte defaites, byte points, PhaseCompetition phase, List<ObjectifCompetition> objectifsSTACompetition, List<Equipe> listeEquipesQuiParticipentALaCompetition, int decalage_budget_renomee)
        {
            try
            {
                // Persists one conference row carrying both its division position and its
                // conference position, plus the conference and division ids used by the loaders
                // above.
                Classements_DAO.PersisterClassement(new ClassementConference { IdCompetition = competition.Id, IdEquipe = id_equipe, Annee = annee, PositionDivision = position_div, PositionConference = position_conf, Conference = conference, Division = division, Victoires = victoires, Defaites = defaites, Points = points, IdPhase = phase.Id });
                // Objectives are assigned after the row is stored, exactly as for classic and pool
                // rows. An objective failure is logged without removing the row.
                Objectifs_SVC.AjouterObjectifAUneEquipe(competition, id_equipe, phase, objectifsSTACompetition, listeEquipesQuiParticipentALaCompetition, decalage_budget_renomee);
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(AjouterClassementEquipeConferences)));
            }
        }

        /// <summary>
        /// On recherche les classements d'une division triés par position de division
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<ClassementConference> RechercherLesClassementsConferencesOrderByPositionDivAsc(int id_competition, short annee, int division, int id_phase)
        {
            // The storage order only gives a starting sequence. FaireLeClassementDesDivisions
            // re-sorts the list by percentage, so this order matters only where teams stay fully
            // equal.
            return Classements_DAO.RechercherLesClassementsConferencesOrderByPositionDivAsc(id_competition, annee, division, id_phase);
        }

        /// <summary>
        /// On recherche les classements d'une conférence triés par position de conférence
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<ClassementConference> RechercherLesClassementsConferencesOrderByPositionConfAsc(int id_competition, short annee, int conference, int id_phase)
        {
            // As with divisions, the conference ranker overrides this order with its own sort and
            // keeps it only between teams equal on every key.
            return Classements_DAO.RechercherLesClassementsConferencesOrderByPositionConfAsc(id_competition, annee, conference, id_phase);
        }

        /// <summary>
        /// On rechercher le classement de l'équipe pour une phase de conférences pour une journée de championnat
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static ClassementConference RechercherClassementConference(int id_competition, int id_equipe, int id_phase, short annee)
        {
            return Classements_DAO.RechercherClassementConference(id_competition, id_equipe, id_phase, annee);
        }

        /// <summary>
        /// On rechercher l'équipe à une position du classement de conférence
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="positionClassement"></param>
        public static int RechercherEquipeAPartirDeLaPositionConference(int id_competition, int positionClassement, short annee, int id_phase, int id_conference)
        {
            return Classements_DAO.RechercherEquipeParPositionConference(id_competition, (byte)positionClassement, annee, id_phase, id_conference);
        }

        /// <summary>
        /// Inserrer le classement initial des équipes d'une compétition à conférences
        /// </summary>
        /// <param name="competition"></param>
        public static void InsererClassementInitialConferences(Competition competition, PhaseCompetition phase, List<Equipe> listeEquipesQuiParticipentALaCompetition)
        {
            int id_competition = competition.Id;
            if (competition != null)
            {
                try
                {
                    // Offset and objectives are computed once for all conferences, using the same
                    // phase-order convention as InsererClassementsCompetitionClassique.
                    int decalage_budget_renomee = Phases_SVC.RechercherDecalageBudget(competition, (byte)(phase.Ordre + 1));
                    List<ObjectifCompetition> ListeObjectifsSTACompetition = Objectifs_SVC.RechercherTousLesObjectifsSTADUneCompetition(competition, phase.Ordre);

                    short AnneeEnCours = Calculs.GetAnneeDebut();

                    // Division 0 pour les classements
                    int numero_equipe = 1;

                    List<ConferenceChampionnat> LesConferencesDuChampionnat = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(id_competition);

                    for (int numerodeconfe = 0; numerodeconfe < LesConferencesDuChampionnat.Count; numerodeconfe++)
                    {
                        // Conference positions restart at 1 for each conference. Example: two
                        // conferences of three teams give positions 1, 2, 3 and again 1, 2, 3, in
                        // the order returned by getEquipesByConferences.
                        numero_equipe = 1;
                        List<int> LaListeDesEquipesDeLaConference = CompetitionsClubs_SVC.getEquipesByConferences(LesConferencesDuChampionnat[numerodeconfe].Id, id_competition);
                        for (int nbEqui = 0; nbEqui < LaListeDesEquipesDeLaConference.Count; nbEqui++)
                        {
                            int id_equipe = LaListeDesEquipesDeLaConference[nbEqui];
                            int division = 0;
                            // A team with no stored division is given division 0 instead of
                            // stopping the insert.
                            EquipeDivision tmpEquipeDivision = ConferenceChampionnat_DAO.RechercherLaDivisionDuChampionnatParEquipe(id_competition, id_equipe);
                            if (tmpEquipeDivision != null)
                                division = tmpEquipeDivision.Division;

                            // Every team starts with division position 0. Since 0 never equals i +
                            // 1, the first FaireLeClassementDesDivisions pass writes a real
                            // position for every team.
                            AjouterClassementEquipeConferences(competition, id_equipe, AnneeEnCours, 0, (byte)numero_equipe, (short)LesConferencesDuChampionnat[numerodeconfe].Id, (short)division, 0, 0, 0, phase, ListeObjectifsSTACompetition, listeEquipesQuiParticipentALaCompetition, decalage_budget_renomee);
                            StatistiquesEquipeMoyenne s = new StatistiquesEquipeMoyenne();
                            s.IdChampionnat = id_competition;
                            s.IdEquipe = id_equipe;
                            s.Coupe = 0;

                            numero_equipe++;
                        }
                    }
                }
                catch (Exception v_e)
                {
                    Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(InsererClassementInitialConferences)));
                }
            }
        }

        #endregion public

        #endregion "CONFERENCES"

        #region "GENERALITES"

        /// <summary>
        /// Cette méthode permet de trier les équipes égales en points par rapport à la goal average
        /// </summary>
        /// <param name="_classements"></param>
        /// <param name="phase"></param>
        public static List<Classement> TrierLEgalite(List<Classement> _classements, PhaseCompetition phase)
        {
            try
            {
                // The reassignment creates a new list. The caller's list is never reordered, so
                // only the returned value carries the ranking.
                _classements = _classements.OrderByDescending(u => u.Points).ThenByDescending(o => o.Victoires + o.Defaites).ToList();

                /* A partir d'ici il faut résoudre tous les égalités ***/

                double PointsQuidoivsetrouverICI = 0;
                int debutegalite = -1;
                for (int i = 0; i < _classements.Count; i++)
                {
                    if (i == 0)
                        PointsQuidoivsetrouverICI = _classements[i].Points;
                    else
                    {
                        // Same run detection on points as the other rankers. It is resolved by the
                        // private Classement overload below, which can replace _classements
                        // through ref.
                        if (PointsQuidoivsetrouverICI == _classements[i].Points)
                        {
                            if (debutegalite == -1)
                                debutegalite = i - 1;
                            if (i == _classements.Count - 1)
                                TrierLEgalite(ref _classements, phase.Id, debutegalite, i);
                        }
                        else
                        {
                            if (debutegalite != -1)
                                TrierLEgalite(ref _classements, phase.Id, debutegalite, i - 1);
                            else if (debutegalite != -1 && i == _classements.Count - 1)
                                TrierLEgalite(ref _classements, phase.Id, debutegalite, i);
                            debutegalite = -1;
                            PointsQuidoivsetrouverICI = _classements[i].Points;
                        }
                    }
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(TrierLEgalite)));
            }

            // Returns the ranked list. If an exception was logged, it returns whatever order had
            // been reached by then.
            return _classements;
        }

        /// <summary>
        /// Cette méthode permet de trier les équipes égales en points par rapport à la goal average
        /// </summary>
        /// <param name="_classements"></param>
        /// <param name="debut_egalite"></param>
        /// <param name="fin_egalite"></param>
        private static void TrierLEgalite(ref List<Classement> _classements, int id_phase, int debut_egalite, int fin_egalite)
        {
            try
            {
                // The competition and year come from the first row, so a mixed list would run its
                // head-to-head query against that row's competition only.
                int id_competition = _classements[0].IdCompetition;
                short annee = _classements[0].Annee;

                List<Classement> cc = new List<Classement>();

                /* on ajoute les classements à gérer dans une liste *****/
                List<int> EquipesAEgalite = new List<int>();
                for (int i = debut_egalite; i <= fin_egalite; i++)
                {
                    cc.Add(_classements[i]);
                    EquipesAEgalite.Add(_classements[i].IdEquipe);
                }

                // Head-to-head results reorder the tied ids in place. The Classement records are
                // then reinserted below in that order.
                TrierLEgaliteParConfrontations(id_competition, id_phase, debut_egalite, fin_egalite, ref EquipesAEgalite);

                _classements.RemoveRange(debut_egalite, (1 + fin_egalite) - debut_egalite);

                /*** on enregistre la grille après le off set *****/
                for (int i = 0; i < EquipesAEgalite.Count; i++)
                {
                    _classements.Insert(debut_egalite, cc.Where(u => u.IdEquipe == EquipesAEgalite[i]).FirstOrDefault());
                    debut_egalite++;
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(TrierLEgalite)));
            }
        }

        private static void TrierLEgaliteParConfrontations(int id_competition, int id_phase, int debut_egalite, int fin_egalite, ref List<int> _EquipesAEgalite)
        {
            try
            {
                // One [team id, wins] pair per tied team, all starting at zero, kept in the order
                // the teams entered the tie.
                List<int[]> points_par_confrontation = new List<int[]>();
                for (int i = 0; i < _EquipesAEgalite.Count; i++)
                    points_par_confrontation.Add(new int[2] { _EquipesAEgalite[i], 0 });

                // Matches between the tied teams in this competition, phase and season are
                // fetched, with the current game date passed in as well.
                foreach (CalendrierMatch confrontation in Calendrier_DAO.RechercherLesConfrontationsEntrePlusieursEquipes(id_competition, id_phase, Calculs.GetAnneeDebut(), Partie_Memoire.DateActuelle, _EquipesAEgalite))
                {
                    int[] resultat = LibSVC.Calendriers.Calendrier_SVC.RechercherResultatMatch(confrontation.IdMatch);

                    // A match credits one win to the home team when the first score exceeds the
                    // second. Every other result, equal scores included, credits the away team.
                    if (resultat[0] > resultat[1])
                        points_par_confrontation[points_par_confrontation.FindIndex(u => u[0] == confrontation.EquipeHome)][1]++;
                    else
                        points_par_confrontation[points_par_confrontation.FindIndex(u => u[0] == confrontation.EquipeAway)][1]++;
                }

                int Points_Qui_dow_Changer = 0;
                int debut_egalite_fin = -1;

                // Sorts by head-to-head wins, descending. Because the sort is stable, teams with
                // the same wins keep their order from the points sort.
                points_par_confrontation = points_par_confrontation.OrderByDescending(u => u[1]).ToList();
                // The caller's id list is rewritten in head-to-head order, so later index ranges
                // refer to this new order.
                _EquipesAEgalite.Clear();
                for (int i = 0; i < points_par_confrontation.Count; i++)
                {
                    _EquipesAEgalite.Add(points_par_confrontation[i][0]);
                }

                // Runs of equal head-to-head wins are found the same way as runs of equal points.
                // Example: three tied teams where each beat one other end on 1 win each, so
                // indices 0 to 2 go on to the scoring-ratio step. With wins 2, 1 and 0 the order
                // is final.
                for (int i = 0; i < points_par_confrontation.Count; i++)
                {
                    if (i == 0)
                        Points_Qui_dow_Changer = points_par_confrontation[i][1];
                    else
                    {
                        if (Points_Qui_dow_Changer == points_par_confrontation[i][1])
                        {
                            if (debut_egalite_fin == -1)
                                debut_egalite_fin = i - 1;
                            // The indices here point into _EquipesAEgalite, which matches
                            // points_par_confrontation after the rewrite above, so the sub-range
                            // refers to the right teams.
                            if (i == points_par_confrontation.Count - 1)
                                TrierLEgaliteParDifference(id_competition, id_phase, ref _EquipesAEgalite, debut_egalite_fin, i);
                        }
                        else
                        {
                            if (debut_egalite_fin != -1)
                                TrierLEgaliteParDifference(id_competition, id_phase, ref _EquipesAEgalite, debut_egalite_fin, i - 1);
                            else if (debut_egalite_fin != -1 && i == points_par_confrontation.Count - 1)
                                TrierLEgaliteParDifference(id_competition, id_phase, ref _EquipesAEgalite, debut_egalite_fin, i);
                            debut_egalite_fin = -1;
                            Points_Qui_dow_Changer = points_par_confrontation[i][1];
                        }
                    }
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(TrierLEgaliteParConfrontations)));
            }
        }

        private static void TrierLEgaliteParDifference(int id_competition, int id_phase, ref List<int> _EquipesAEgalite, int debut_egalite_fin, int fin_egalite)
        {
            try
            {
                List<int> Equipes_Grand_fin = new List<int>();

                // Gathers the ids still tied after head-to-head, bounds inclusive.
                for (int i = debut_egalite_fin; i <= fin_egalite; i++)
                {
                    Equipes_Grand_fin.Add(_EquipesAEgalite[i]);
                }

                // Each returned row is an int array whose element 0 is the team id. Elements 1 and
                // 2 feed the ratio below.
                List<int[]> averages = Calendrier_DAO.RechercherLesPointsAveragesDesEquipes(id_competition, id_phase, Calculs.GetAnneeDebut(), Partie_Memoire.DateActuelle, Equipes_Grand_fin);
                // Rows are ranked by element 1 divided by element 2 plus one, then by element 1.
                // The plus one keeps the divisor above zero. Example: [7, 30, 20] gives 30/21 ≈
                // 1.43, [9, 25, 15] gives 25/16 ≈ 1.56, so team 9 goes first. [4, 10, 0] gives
                // 10/1 = 10.
                averages = averages.OrderByDescending(u => (double)((double)u[1] / ((double)u[2] + 1))).ThenByDescending(c => c[1]).ToList();

                // Removes the sub-range so that the ids can be reinserted at the same start index
                // in ratio order.
                _EquipesAEgalite.RemoveRange(debut_egalite_fin, fin_egalite + 1 - debut_egalite_fin);

                for (int i = 0; i < averages.Count; i++)
                {
                    // Inserting at a rising index keeps the ratio order inside the range, and ids
                    // outside the range are not moved.
                    _EquipesAEgalite.Insert(debut_egalite_fin, averages[i][0]);
                    debut_egalite_fin++;
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(TrierLEgaliteParDifference)));
            }
        }

        /// <summary>
        /// Rechercher les points marques et encaissés par une equipeeu
        /// </summary>
        /// <param name="id_equipe"></param>
        public static double[] RechercherLesPointsMarquesEtEncaissesParUneEquipe(int id_competition, int id_equipe, int id_phase)
        {
            return Classements_DAO.RechercherLesPointsMarquesEtEncaissesParUneEquipeParMatch(id_competition, id_equipe, id_phase);
        }

        /// <summary>
        /// Rechercher les points marques d'une equipe
        /// </summary>
        /// <param name="id_equipe"></param>
        public static double RechercherLesPointsMarquesParUneEquipe(int id_competition, int id_equipe, int id_phase)
        {
            return Classements_DAO.RechercherLesPointsMarquesParUneEquipeParMatch(id_competition, id_equipe, id_phase);
        }

        /// <summary>
        /// Rechercher les points encaisses d'une equipe
        /// </summary>
        /// <param name="id_equipe"></param>
        public static double RechercherLesPointsEncaissesParUneEquipe(int id_competition, int id_equipe, int id_phase)
        {
            return Classements_DAO.RechercherLesPointsEncaissesParUneEquipeParMatch(id_competition, id_equipe, id_phase);
        }

        /// <summary>
        /// On créer le classement final de la compétition
        /// </summary>
        /// <param name="competition"></param>
        public static void CreerLeClassementFinal(Competition competition)
        {
            try
            {
                // The current season year stamps every final row, while the trophy years are
                // computed separately below.
                short AnneeEnCours = Calculs.GetAnneeDebut();
                int id_competition = competition.Id;

                List<int> classements = new List<int>();

                // Club competitions span two years, for example a start year of 2030 gives 2030
                // and 2031. International ones use the calendar year of the current date with an
                // end year of 0.
                short annee_debut = AnneeEnCours;
                short annee_fin = (short)(AnneeEnCours + 1);

                if (competition is CompetitionInternationale)
                {
                    annee_debut = (short)Partie_Memoire.DateActuelle.Year;
                    annee_fin = 0;
                }

                List<Tuple<byte, int>> phases = new List<Tuple<byte, int>>();

                // Imposed final positions are placed first. Each phase then extends the list from
                // the last phase back to the first.
                classements = MettreLesClassementsFinauxImposes(competition, classements, AnneeEnCours);

                // After each phase, the phase index and the list length are recorded. Example: if
                // the list holds 2 teams after phase 2, 4 after phase 1 and 16 after phase 0, the
                // tuples are (2,2), (1,4) and (0,16).
                for (int i = competition.Regles.ListePhases.Count - 1; i >= 0; i--)
                {
                    classements = competition.Regles.ListePhases[i].RetournerLeClassementFinalDeLaPhase(classements);
                    phases.Add(new Tuple<byte, int>((byte)i, classements.Count));
                }

                // Handles each position in turn. The champion's players get a morale boost. A
                // last-placed team that is the player's own team and belongs to this league
                // unlocks an achievement. Each team's final row is stored, and a club team
                // eliminated from its other competitions is sent on vacation.
                for (int i = 0; i < classements.Count; i++)
                {
                    int position = i + 1;

                    // Si l'Equipe est Champione alors on lui donne un moral largement positif
                    if (i == 0)
                        LibSVC.Joueurs.EtatJoueurs_SVC.AjouterLeMoralAuxJoueursDeLEquipeApresVictoireCompetition(classements[i], competition);

                    // The first two places get a trophy, and internationals also reward third
                    // place. The coach id found for the team is stored with the trophy, and renown
                    // is only applied when that id is positive.
                    if (i <= 1 || (competition is CompetitionInternationale && i == 2))
                    {
                        int id_coach = Coachs_SVC.RechercherCoachIdEquipe(classements[i]);
                        Competitions.Trophee_SVC.AjouterUnNouveauTrophe(classements[i], id_competition, i + 1, 0, annee_debut, annee_fin, id_coach, classements);
                        if (id_coach > 0)
                        {
                            Coach coach = Coachs_SVC.RechercherCoachParId(id_coach);
                            // Renown is added to the loaded coach and persisted right away.
                            // GainRenomeeCoachALaFinDeLaCompetition returns 0 for third place, so
                            // an international third place gets a trophy but no renown.
                            coach.Renomee += GainRenomeeCoachALaFinDeLaCompetition(coach, competition, i + 1);
                            Coachs_SVC.PersisterRenomeeCoach(coach);
                        }
                    }

                    // This achievement needs the player's own team to be last in its own league.
                    if (i == classements.Count - 1 && classements[i] == Partie_Memoire.Equipe_id && Partie_Memoire.Equipe_id > 0 && competition.Id == EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).ChampionnatId)
                        Achievements_SVC.AjouterAchievment("TANT_PIS");

                    // The elimination phase is the first recorded phase whose length covers this
                    // position. With the tuples (2,2), (1,4), (0,16), position 3 gives phase 1 and
                    // position 10 gives phase 0.
                    byte phase = phases.Where(u => u.Item2 >= position).FirstOrDefault().Item1;

                    /* On ajoute les classements finaux */
                    AjouterClassementEquipeFinal(id_competition, classements[i], AnneeEnCours, (short)position, phase);

                    /* Si l'équipe n'a plus d'autre compétition à jouer elle part en vacances */
                    if (competition is CompetitionClub && Calendrier_DAO.EstCeQueLEquipeEstElimineeDesAutresCompetitions(competition.Id, classements[i]))
                        EquipesClubs_SVC.MettreUneEquipeEnVacances(classements[i]);
                }

                // Ici on gère les récompenses à la fin de la compétition si on doit gérer le moral des joueurs
                if (competition.Regles.InformationsRecompenses.OrdrePhaseGenererRecompensesAnnuelles == 255)
                    Recompenses_SVC.GenererRecompensesAnnee(id_competition);

                /* On modifie les objectifs qu'on déjà été remplis : setSatisfactionObjectifFinChamp */
                Objectifs_SVC.SatisfactionObjectifFinChamp(competition);

                /* Mettre à jour le résumé à la fin de la compétition : update_resume_competition */
                Phases_SVC.AjouterLeMessageDeResumeDeLaCompetition(competition, AnneeEnCours, classements);

                /* Et on met à jour la table de compétitions avec avancement = 255 */
                Competitions_SVC.UpdateAvancementChampionnat(id_competition, 255);
            }
            catch (Exception v_e)
            {
                // An exception in the loop skips the closing steps that follow it: yearly rewards,
                // objective satisfaction, the summary message and the avancement update to 255.
                // Rows and trophies already written stay.
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(CreerLeClassementFinal)));
            }
        }

        private static List<int> MettreLesClassementsFinauxImposes(Competition competition, List<int> classement, short annee)
        {
            try
            {
                if (competition.Regles.ListeClassementsFinauxImposes.Count > 0)
                {
                    // The imposed list is sorted by final position and stored back into the
                    // competition's rules. Teams are therefore appended from the best imposed
                    // position down.
                    competition.Regles.ListeClassementsFinauxImposes = competition.Regles.ListeClassementsFinauxImposes.OrderBy(u => u.PositionFinale).ToList();
                    for (int i = 0; i < competition.Regles.ListeClassementsFinauxImposes.Count; i++)
                    {
                        // Each imposed team is the one at a given position of a given phase,
                        // optionally limited to a conference or group. A position type of 0 is
                        // passed for the lookup.
                        int equipeid = RechercherEquipeIdClassementDepuisPosition(competition.Regles.RechercherPhaseDepuisIndex(competition.Regles.ListeClassementsFinauxImposes[i].OrdrePhase), competition.Regles.ListeClassementsFinauxImposes[i].PositionEquipePhase, (byte)0, annee, competition.Regles.ListeClassementsFinauxImposes[i].ConferenceEquipe, competition.Regles.ListeClassementsFinauxImposes[i].GroupeEquipe);
                        // Lookups that find no team return 0 and are skipped. Later imposed teams
                        // then move up one place. Example: if the team for position 2 is missing,
                        // the team imposed at 3 lands second.
                        if (equipeid > 0)
                            classement.Add(equipeid);
                    }
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(MettreLesClassementsFinauxImposes)));
            }
            return classement;
        }

        private static float GainRenomeeCoachALaFinDeLaCompetition(Coach coach, Competition competition, int position_finale)
        {
            int reputation_competition = competition.Reputation;
            // Renown gain is a fourth-degree polynomial of the competition's reputation. Example:
            // reputation 10 gives 0.007 − 0.09 + 0.3 + 1.129 + 2.9161 ≈ 4.26, and reputation 0
            // gives 2.9161.
            float gain_renomee = Convert.ToSingle(0.0000007 * Math.Pow(reputation_competition, 4) - 0.00009 * Math.Pow(reputation_competition, 3) + 0.003 * Math.Pow(reputation_competition, 2) + 0.1129 * reputation_competition + 2.9161);
            // Second place gets half the gain, for example about 2.13 at reputation 10, and any
            // place below second gets 0.
            if (position_finale == 2) gain_renomee /= 2;
            else if (position_finale != 1) gain_renomee = 0;
            return gain_renomee;
        }

        #endregion "GENERALITES"

        #region "FINALES"

        public static short RechercherClassementFinalDepuisEquipeId(int id_equipe, int id_championnat, short annee)
        {
            return Classements_DAO.RechercherClassementFinalDepuisEquipeId(id_equipe, id_championnat, annee);
        }

        /// <summary>
        /// Rechercher le classement final d'une compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<ClassementFinal> RechercherClassementFinalDepuisCompetition(int id_competition, short annee)
        {
            return Classements_DAO.RechercherClassementFinal(id_competition, annee);
        }

        /// <summary>
        /// Créer un objet Classement Final pour l'équipe de la compétition désignée (pour la fin de saison)
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="id_equipe"></param>
        /// <param name="annee"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public static void AjouterClassementEquipeFinal(int id_competition, int id_equipe, short annee, short position, byte phase_elimination)
        {
            try
            {
                // A final row holds competition, team, position, year and the phase in which the
                // team was eliminated.
                Classements_DAO.PersisterClassement(new ClassementFinal(id_competition, id_equipe, position, annee, phase_elimination));
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(AjouterClassementEquipeFinal)));
            }
        }

        /// <summary>
        /// Rechercher le classement provisoire depuis l'idCompetition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<ClassementFinal> RechercherClassementFinalProvisoireDepuisCompetition(int id_competition, short annee)
        {
            // Builds the same ordering as CreerLeClassementFinal, but in memory. No imposed
            // positions are included and nothing is persisted.
            List<ClassementFinal> LeClassementFinal = new List<ClassementFinal>();
            Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);

            List<int> classements = new List<int>();
            List<Tuple<byte, int>> phases = new List<Tuple<byte, int>>();
            for (int i = competition.Regles.ListePhases.Count - 1; i >= 0; i--)
            {
                classements = competition.Regles.ListePhases[i].RetournerLeClassementFinalDeLaPhase(classements);
                phases.Add(new Tuple<byte, int>((byte)i, classements.Count));
            }

            for (int i = 0; i < classements.Count; i++)
            {
                short position = (short)(i + 1);
                // Same elimination-phase rule as the persisted final ranking: the first phase
                // whose cumulative length reaches this position.
                byte phase = phases.Where(u => u.Item2 >= position).FirstOrDefault().Item1;
                LeClassementFinal.Add(new ClassementFinal(id_competition, classements[i], position, annee, phase));
            }

            return LeClassementFinal;
        }

        /// <summary>
        /// On rechercher l'équipe id à la position classement
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="positionClassement"></param>
        /// <returns></returns>
        public static int RechercherEquipeAPartirDuClassementFinal(int id_competition, int positionClassement, short annee)
        {
            return Classements_DAO.RechercherEquipeParPositionFinal(id_competition, (byte)positionClassement, annee);
        }

        #endregion "FINALES"

        #region publique

        /// <summary>
        /// Une fois le match joué et enregistré dans la BDD on met les victoires et les défaites à jour
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="cm"></param>
        /// <param name="id_vic"></param>
        /// <param name="id_def"></param>
        public static void MettreAJourLesVictoiresDefaitesApresUnMatch(Competition competition, CalendrierMatch cm, int id_vic, int id_def, PhaseCompetition phase_objet)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();

                // Dispatches on the phase's standing type. Any type other than pools, standard or
                // conferences updates nothing. The match's own IdPhase is used, not
                // phase_objet.Id.
                switch (phase_objet.TypeClassement)
                {
                    case (byte)TypeClassementPhase.Pools:
                        Classements_SVC.UpdateClassementVictoirePoules(id_vic, competition, cm.IdPhase, annee);
                        Classements_SVC.UpdateClassementDefaitePoules(id_def, competition, cm.IdPhase, annee);
                        break;

                    case (byte)TypeClassementPhase.StandardStandings:
                        // The classic update takes the year before the phase id, unlike the pool
                        // and conference updates below.
                        Classements_SVC.UpdateClassementVictoireClassique(id_vic, competition, annee, cm.IdPhase);
                        Classements_SVC.UpdateClassementDefaiteClassique(id_def, competition, annee, cm.IdPhase);
                        break;

                    case (byte)TypeClassementPhase.Conferences:
                        Classements_SVC.UpdateClassementVictoireConferences(id_vic, competition, cm.IdPhase, annee);
                        Classements_SVC.UpdateClassementDefaiteConferences(id_def, competition, cm.IdPhase, annee);
                        break;
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(MettreAJourLesVictoiresDefaitesApresUnMatch)));
            }
        }

        /// <summary>
        /// On recherche le classement d'une position donnée
        /// </summary>
        public static short RechercherLeClassementDeLEquipe(int id_equipe, int id_competition, short annee, int id_phase)
        {
            // Starts at 1, so an unknown competition, a missing phase or a logged failure reports
            // first place. RechercherClassementEquipe below defaults to 0 instead.
            short position = 1;

            try
            {
                if (id_competition > 0)
                {
                    // The competition's phase is found by id. When no phase matches, the default
                    // position is kept.
                    PhaseCompetition phase = Competitions_SVC.RechercherCompetitionParId(id_competition).Regles.RechercherPhaseDepuisId(id_phase, true);
                    if (phase != null)
                    {
                        position = RechercherClassementEquipe(phase, id_equipe, annee);
                    }
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(RechercherLeClassementDeLEquipe)));
            }

            return position;
        }

        public static short RechercherClassementEquipe(PhaseCompetition phase, int id_equipe, short annee)
        {
            // Stays 0 for phase types without a stored position and when the DAO call throws.
            short position = 0;

            try
            {
                switch (phase.TypeClassement)
                {
                    case (byte)TypeClassementPhase.StandardStandings:
                        // The classic lookup takes competition then team, while the conference and
                        // pool lookups below take the team first.
                        position = Classements_DAO.RechercherPositionClassique(phase.IdCompetition, id_equipe, annee, phase.Id);
                        break;

                    case (byte)TypeClassementPhase.Conferences:
                        position = Classements_DAO.RechercherPositionConference(id_equipe, phase.IdCompetition, annee, phase.Id);
                        break;

                    case (byte)TypeClassementPhase.Pools:
                        position = Classements_DAO.RechercherPositionPoule(id_equipe, phase.IdCompetition, annee, phase.Id);
                        break;

                    default:
                        break;
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(RechercherClassementEquipe)));
            }

            return position;
        }

        /// <summary>
        /// Rechercher les classements d'une phase
        /// </summary>
        /// <param name="phase"></param>
        /// <returns></returns>
        public static List<Classement> RechercherTousLesClassementsDeLaPhase(PhaseCompetition phase, bool gerer_les_egalites = false)
        {
            // Stays empty for any phase type that is not standard, conferences or pools.
            List<Classement> classements = new List<Classement>();
            short AnneeEnCours = Calculs.GetAnneeDebut();

            switch (phase.TypeClassement)
            {
                case (byte)TypeClassementPhase.StandardStandings:
                    classements = RechercherLesClassementsClassiques(phase.IdCompetition, AnneeEnCours, phase.Id).Cast<Classement>().ToList();
                    break;

                case (byte)TypeClassementPhase.Conferences:
                    // Conference and pool phases return the rows of every conference or group at
                    // once, cast to the shared Classement base type.
                    classements = RechercherTousLesClassementsDeLaPhaseConference(phase, AnneeEnCours).Cast<Classement>().ToList();
                    break;

                case (byte)TypeClassementPhase.Pools:
                    // on recherche les équipes d'une poule
                    classements = RechercherTousLesClassementsDeLaPhasePoules(phase, AnneeEnCours).Cast<Classement>().ToList();
                    break;
            }

            // With gerer_les_egalites set, the list is re-sorted by points and games played and
            // then tie-broken. Conference rows are then ordered by points here rather than by
            // percentage.
            if (gerer_les_egalites)
                classements = TrierLEgalite(classements, phase);

            return classements;
        }

        /// <summary>
        /// Rechercher le classement à un moment T de la saison ou bien à la fin de la compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static List<Classement> RechercherLeClassementDeLaCompetition(int id_competition, int id_phase)
        {
            List<Classement> classement = new List<Classement>();

            // id_phase doubles as a selector. A value equal to ApresJouerTousLesMatchs asks for
            // the final ranking, and any other value is treated as a real phase id.
            if (id_phase == (byte)NiveauClassementFinal.ApresJouerTousLesMatchs)
            {
                // A la fin en cours ou terminé

                // si on a bien joué le dernier match il faut retourner depuis : RechercherClassementFinal(id_competition, AnneeEnCours)
                if (Competitions_SVC.RechercherAvancementDeLaCompetition(id_competition) == (byte)NiveauClassementFinal.ApresJouerTousLesMatchs)
                {
                    // The stored final rows are read only when the competition's avancement equals
                    // the same enum value. Otherwise the provisional order is rebuilt from each
                    // phase.
                    classement = RechercherClassementFinalDepuisCompetition(id_competition, Calculs.GetAnneeDebut()).Cast<Classement>().ToList();
                }
                else
                {
                    // si on a pas encore fini la compétition il faut retourner depuis => RechercherClassementFinalProvisoire(id_competition)
                    classement = RechercherClassementFinalProvisoireDepuisCompetition(id_competition, Calculs.GetAnneeDebut()).Cast<Classement>().ToList();
                }
            }
            else
            {
                // à un moment T
                classement = RechercherTousLesClassementsDeLaPhase(Competitions_SVC.RechercherCompetitionParId(id_competition).Regles.RechercherPhaseDepuisId(id_phase, true), true);
            }

            return classement;
        }

        /// <summary>
        /// Rechercher l'équipe id à la position du classement
        /// </summary>
        public static int RechercherEquipeIdClassementDepuisPosition(PhaseCompetition phase, short position, byte type_position, short annee, int id_conference, int groupe)
        {
            // Returns 0 when no team matches, when the phase is neither a ranking nor an
            // elimination phase, or when an exception is logged.
            int id = 0;

            try
            {
                if (phase is PhaseClassement)
                {
                    switch (type_position)
                    {
                        case (byte)TypePositionClassement.PositionGlobale:
                            // A global position indexes the tie-resolved phase-wide list from 1.
                            // Example: position 3 returns the third row's team. A position beyond
                            // the list length leaves 0.
                            List<Classement> Equipes1 = RechercherTousLesClassementsDeLaPhase(phase, true);
                            if (position <= Equipes1.Count)
                                id = Equipes1[position - 1].IdEquipe;
                            break;

                        case (byte)TypePositionClassement.PositionGlobaleConference:
                            // Keeps only teams whose ChampionnatId equals id_conference, then
                            // indexes that filtered list from 1.
                            List<Classement> Equipes2 = RechercherTousLesClassementsDeLaPhase(phase, true).Where(u => EquipesClubs_SVC.RechercherEquipeParId(u.IdEquipe).ChampionnatId == id_conference).ToList();
                            if (position <= Equipes2.Count)
                                id = Equipes2[position - 1].IdEquipe;
                            break;

                        default:
                            // Other position types are read directly from the stored position of
                            // the phase's standing type. Pools also need the group number,
                            // narrowed to a byte.
                            switch (phase.TypeClassement)
                            {
                                case (byte)TypeClassementPhase.StandardStandings:
                                    id = Classements_DAO.RechercherEquipeParPositionClassique(phase.IdCompetition, position, annee, phase.Id);
                                    break;

                                case (byte)TypeClassementPhase.Conferences:
                                    id = Classements_DAO.RechercherEquipeParPositionConference(phase.IdCompetition, position, annee, phase.Id, id_conference);
                                    break;

                                case (byte)TypeClassementPhase.Pools:
                                    id = Classements_DAO.RechercherEquipeParPositionPoule(phase.IdCompetition, position, (byte)groupe, annee, phase.Id);
                                    break;
                            }
                            break;
                    }
                }
                else
                {
                    if (phase is PhaseElimination)
                    {
                        // Elimination phases first look for a row whose Position field matches. If
                        // none does, they use the row at index position - 1, provided the list is
                        // long enough.
                        List<Classement> ClassementsPhase = phase.RechercherLeClassementDeLaPhase(id_conference, groupe);
                        Classement classement = ClassementsPhase.Where(u => u.Position == position).FirstOrDefault();
                        if (classement != null)
                            id = classement.IdEquipe;
                        else if(ClassementsPhase.Count >= position)
                            id = ClassementsPhase[position - 1].IdEquipe;
                    }
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(RechercherEquipeIdClassementDepuisPosition)));
            }

            return id;
        }

        /// <summary>
        /// Rechercher le classement de l'équipe à la fin de la saison/compétition
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="annee"></param>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static Classement RechercherLeClassementDeLEquipe(int id_competition, short annee, int id_equipe)
        {
            Classement classement = null;

            try
            {
                if (id_competition > 0)
                {
                    Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
                    byte avancement_competition = Competitions_SVC.RechercherAvancementDeLaCompetition(id_competition);

                    // Uses the phase at the competition's current avancement index, so the answer
                    // follows whichever phase the competition has reached.
                    classement = RechercherLeClassementDeLEquipe(competition.Regles.RechercherPhaseDepuisIndex(avancement_competition), annee, id_equipe);
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(RechercherLeClassementDeLEquipe)));
            }

            return classement;
        }

        /// <summary>
        /// Rechercher le classement de l'équipe pour une phase donnée
        /// </summary>
        /// <param name="phase_objet"></param>
        /// <param name="annee"></param>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static Classement RechercherLeClassementDeLEquipe(PhaseCompetition phase_objet, short annee, int id_equipe)
        {
            Classement classement = null;

            try
            {
                // Loads the stored row of the team for the phase's standing type. Other types, or
                // a missing row, return null.
                switch (phase_objet.TypeClassement)
                {
                    case (byte)TypeClassementPhase.StandardStandings:
                        classement = RechercherClassementClassique(phase_objet.IdCompetition, id_equipe, phase_objet.Id, annee);
                        break;

                    case (byte)TypeClassementPhase.Conferences:
                        classement = RechercherClassementConference(phase_objet.IdCompetition, id_equipe, phase_objet.Id, annee);
                        break;

                    case (byte)TypeClassementPhase.Pools:
                        classement = RechercherClassementPoule(phase_objet.IdCompetition, id_equipe, phase_objet.Id, annee);
                        break;

                    default:
                        break;
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(RechercherLeClassementDeLEquipe)));
            }

            return classement;
        }

        /// <summary>
        /// Renvoie le nombre de victoires de l'equipe dans la competition passée en paramètre
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="id_competition"></param>
        public static int RechercherNombreDeVictoiresDeLEquipeDansLaCompetition(int id_equipe, int id_competition, short annee_debut)
        {
            return Calendrier_DAO.RechercherNombreDeVictoiresDeLEquipeDansLaCompetition(id_equipe, id_competition, annee_debut);
        }

        /// <summary>
        /// Renvoie le nombre de defaites de l'equipe dans la competition passée en paramètre
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="id_competition"></param>
        public static int RechercherNombreDeDefaitesDeLEquipeDansLaCompetition(int id_equipe, int id_competition, short annee_debut)
        {
            return Calendrier_DAO.RechercherNombreDeDefaitesDeLEquipeDansLaCompetition(id_equipe, id_competition, annee_debut);
        }

        /// <summary>
        /// On met à jour le classement de la compétition en fonction du paramètre en entrée
        /// </summary>
        /// <param name="competition"></param>
        public static void DoClassement(Competition competition)
        {
            try
            {
                // The phase to rank is the one at the competition's avancement index. Without one,
                // or when its type is Null, nothing is done.
                PhaseCompetition LePhaseDeLaCompetition = competition.Regles.RechercherPhaseDepuisIndex(Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id));
                
                if (LePhaseDeLaCompetition != null && LePhaseDeLaCompetition.TypeClassement != (byte)TypeClassementPhase.Null)
                {
                    switch (competition.Id)
                    {
                        // For this competition, divisions are written first. The conference pass
                        // then reloads the rows and stores each team's PositionDivision in its
                        // history state.
                        case Competition.Championnat_MELTANIA_ID:
                            // Faire le classement des divisions
                            FaireLeClassementDesDivisions(competition.Id, LePhaseDeLaCompetition.Id);

                            // Faire le classement des conférences
                            FaireLeClassementDesConferences(competition.Id, LePhaseDeLaCompetition.Id);
                            break;

                        case CompetitionConstantes.COMPETITION_NCAA:
                            // This competition is ranked only by conference record, with no
                            // division pass.
                            FaireLeClassementDesConferencesNCAA(competition.Id, LePhaseDeLaCompetition.Id);
                            break;

                        default:
                            // Other competitions are ranked only for standard and pool phases. A
                            // conference phase in any other competition is not re-ranked by
                            // DoClassement.
                            switch (LePhaseDeLaCompetition.TypeClassement)
                            {
                                case (byte)TypeClassementPhase.StandardStandings: // = 0
                                    FaireLeClassementClassique((PhaseClassement)LePhaseDeLaCompetition);
                                    break;

                                case (byte)TypeClassementPhase.Pools: // = 1
                                    DoClassementPoules((PhaseClassement)LePhaseDeLaCompetition);
                                    break;

                                default:
                                    break;
                            }
                            break;
                    }
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(DoClassement)));
            }
        }

        /// <summary>
        /// On met à jour tous les classements des LIGUES en BDD
        /// </summary>
        /// <param name="debut"></param>
        public static void MettreAJourTousLesClassements(int debut)
        {
            try
            {
                // No ranking happens at all while the current date is in July.
                if (Partie_Memoire.DateActuelle.Month != (byte)Mois.Juillet)
                {
                    // All rankings of one pass share a single transaction, which is committed only
                    // after both loops. An exception stops the pass before the commit.
                    SQLiteTransaction _transaction = Connexion_Bdd.CommencerTransaction();

                    int i = 0;
                    List<CompetitionClub> LesCompetitionsClubs = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(true);
                    for (; i < LesCompetitionsClubs.Count; i++)
                    {
                        // A competition is ranked when the in-memory flag asks for it, or for
                        // every competition when debut is 1. Matchday rewards are skipped when
                        // debut is 1.
                        if (Competitions_Memoire.DoitOnFaireLeClassementDeCetteCompetition(LesCompetitionsClubs[i].Id) || debut == 1)
                        {
                            DoClassement(LesCompetitionsClubs[i]);
                            if (debut != 1)
                                Recompenses_SVC.GenererRecompensesJourneesPourLaCompetition(LesCompetitionsClubs[i].Id);

                            // Sets the UI flag when the player's league was re-ranked, and marks
                            // the competition as done even if DoClassement did not rank it.
                            if (LesCompetitionsClubs[i].Id == Partie_Memoire.LigueJoueur)
                                IHM_Memoire.Classement_a_change = 1;
                            Competitions_Memoire.LeClassementAEteFait(LesCompetitionsClubs[i].Id);
                        }
                    }

                    // et ensuite on fait les classements pour les compétitions internationales
                    List<CompetitionInternationale> LesCompetitionsNationales = CompetitionsNationales_SVC.RechercherToutesLesCompetitions();
                    i = 0;
                    for (; i < LesCompetitionsNationales.Count; i++)
                    {
                        // International competitions follow the same flag-or-debut rule, but they
                        // get no matchday rewards and no UI flag.
                        if (Competitions_Memoire.DoitOnFaireLeClassementDeCetteCompetition(LesCompetitionsNationales[i].Id) || debut == 1)
                        {
                            DoClassement(LesCompetitionsNationales[i]);

                            Competitions_Memoire.LeClassementAEteFait(LesCompetitionsNationales[i].Id);
                        }
                    }

                    // Commits the shared transaction, making every position and history update
                    // from both loops permanent together.
                    Connexion_Bdd.CommiterTransaction(_transaction);
                }
            }
            catch (Exception v_e)
            {
                Monitoring.Exception(v_e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(MettreAJourTousLesClassements)));
            }
        }

        #endregion "PUBLIQUE"
    }
}
