using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO.Objectifs;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Objectifs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Objectifs
{
    /// <summary>
    /// La satisfaction des dirigeants et des supporters des équipes (notes de 0 à 20) : les
    /// supporters suivent les résultats et la réussite des objectifs, les dirigeants la réussite des
    /// objectifs ; les humeurs retombent peu à peu chaque mois
    /// </summary>
    public class Satisfaction_SVC
    {
        private const string nomClasse = "Satisfaction_SVC";

        /// <summary>
        /// Ce que gagnent les supporters du vainqueur d'un match et perdent ceux du vaincu
        /// </summary>
        private const double GAIN_MATCH = 0.5;

        /// <summary>
        /// La note de réussite d'un objectif qui ne change pas l'humeur des supporters (sur 20)
        /// </summary>
        private const double NOTE_OBJECTIF_NEUTRE = 7;

        public static Satisfaction RechercherSatisfactionDUneEquipe(int id_equipe)
        {
            return Satisfaction_DAO.RechercheSatisfactionByIdEquipe(id_equipe);
        }

        /// <summary>
        /// Au début de la partie, l'équipe part d'une satisfaction neutre et de sa renommée
        /// </summary>
        public static void MAJSatisfactionDebutJeu(Equipe equipe)
        {
            try
            {
                float renommee_champ = equipe is EquipeClub ? ((EquipeClub)equipe).RenomeeNationale : equipe.Renomee;
                Satisfaction_DAO.UpdateUneSatisfaction(new Satisfaction(equipe.IdEquipe, Satisfaction.NOTE_NEUTRE, Satisfaction.NOTE_NEUTRE, renommee_champ, equipe.Renomee));
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Après un match, les supporters du vainqueur sont plus contents et ceux du vaincu moins ;
        /// l'effet est double en playoffs et une demi-note de plus pour un écart de plus de 20 points
        /// </summary>
        public static void SatisfactionSupporterApresMatch1(CalendrierMatch cm, ref Satisfaction satisfaction_vainqueur, ref Satisfaction satisfaction_vaincu, int score_home, int score_away, bool playoff)
        {
            try
            {
                double effet = GAIN_MATCH * (playoff ? 2 : 1);
                if (Math.Abs(score_home - score_away) > 20)
                    effet += GAIN_MATCH;
                // A draw moves nobody
                if (score_home == score_away)
                    effet = 0;
                if (satisfaction_vainqueur != null)
                    satisfaction_vainqueur.Satisfaction_supporter = Satisfaction.Borner(satisfaction_vainqueur.Satisfaction_supporter + effet);
                if (satisfaction_vaincu != null)
                    satisfaction_vaincu.Satisfaction_supporter = Satisfaction.Borner(satisfaction_vaincu.Satisfaction_supporter - effet);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// À la fin d'une compétition, les supporters suivent la réussite de l'objectif : une note de
        /// 7 ne change rien, chaque point au-dessus ou en dessous compte pour une demi-note
        /// </summary>
        public static void SatisfactionSupporterFinChampionnat(Objectif objectif, ClassementFinal classement, List<ClassementFinal> classements_finaux)
        {
            try
            {
                Satisfaction satisfaction = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(objectif.Id_equipe);
                if (satisfaction != null)
                {
                    satisfaction.Satisfaction_supporter = Satisfaction.Borner(satisfaction.Satisfaction_supporter + (objectif.Note_satisfaction - NOTE_OBJECTIF_NEUTRE) / 2);
                    Satisfaction_DAO.UpdateUneSatisfaction(satisfaction);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Les dirigeants jugent la réussite des objectifs notés de l'équipe (pondérés par le poids
        /// des compétitions) : leur satisfaction fait la moitié du chemin vers la note moyenne
        /// </summary>
        public static void Impact_SatisfactionDirigeant(Satisfaction satisfaction, bool enregistrer)
        {
            try
            {
                if (satisfaction != null)
                {
                    // 255 marks an objective the coach can still change: it is not judged yet
                    List<Objectif> objectifs = Objectif_DAO.RechercheTousLesObjectifsByEquipe(satisfaction.Id_equipe).Where(u => u.Note_satisfaction != byte.MaxValue).ToList();
                    double poids = objectifs.Sum(u => Math.Max((int)u.Poid_competition, 1));
                    if (poids > 0)
                    {
                        double note = objectifs.Sum(u => u.Note_satisfaction * Math.Max((int)u.Poid_competition, 1)) / poids;
                        satisfaction.Satisfaction_dirigeant = Satisfaction.Borner((satisfaction.Satisfaction_dirigeant + note) / 2);
                    }
                    if (enregistrer)
                        Satisfaction_DAO.UpdateUneSatisfaction(satisfaction);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// À la fin de la saison, les dirigeants de chaque équipe jugent ses objectifs, et chaque club
        /// professionnel en tire son budget de la saison prochaine (tant que ses objectifs sont là)
        /// </summary>
        public static void SatisfactionFinSaison()
        {
            try
            {
                foreach (Satisfaction satisfaction in RechercherToutesLesSatisfactions())
                {
                    Impact_SatisfactionDirigeant(satisfaction, true);
                    EquipeClub equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(satisfaction.Id_equipe);
                    if (equipe != null && equipe.TypeRecrutement != (byte)LibMETIER.Contrats.TypeRecrutement.Jeune)
                    {
                        Budget budget = LibSVC.Equipes.Clubs.Budgets_SVC.RechercherBudgetParEquipe(equipe.IdEquipe);
                        budget.Budget_init = LibSVC.Equipes.Clubs.Budgets_SVC.EvolutionBudgetFinSaisonByEquipePro(equipe, budget, satisfaction);
                        LibSVC.Equipes.Clubs.Budgets_SVC.GererBudgetNextSaisonPro(equipe, budget);
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Chaque mois, les humeurs retombent d'un dixième vers la note neutre
        /// </summary>
        public static void SatisfactionEquipeMensuel()
        {
            try
            {
                foreach (Satisfaction satisfaction in RechercherToutesLesSatisfactions())
                {
                    satisfaction.Satisfaction_dirigeant += (Satisfaction.NOTE_NEUTRE - satisfaction.Satisfaction_dirigeant) / 10;
                    satisfaction.Satisfaction_supporter += (Satisfaction.NOTE_NEUTRE - satisfaction.Satisfaction_supporter) / 10;
                    Satisfaction_DAO.UpdateUneSatisfaction(satisfaction);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Un nouveau coach qui signe repart avec des dirigeants à la satisfaction neutre
        /// </summary>
        public static void ResetSatisfactionDiriSignature(int id_equipe)
        {
            try
            {
                Satisfaction satisfaction = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(id_equipe);
                if (satisfaction != null)
                {
                    satisfaction.Satisfaction_dirigeant = Satisfaction.NOTE_NEUTRE;
                    Satisfaction_DAO.UpdateUneSatisfaction(satisfaction);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Au début d'un championnat, les supporters de ses clubs repartent d'une satisfaction neutre
        /// </summary>
        public static void ResetSatisfactionDebutChampCLub(int id_competition)
        {
            try
            {
                foreach (EquipeClub equipe in LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParChampionnat(id_competition))
                {
                    Satisfaction satisfaction = Satisfaction_DAO.RechercheSatisfactionByIdEquipe(equipe.IdEquipe);
                    if (satisfaction != null)
                    {
                        satisfaction.Satisfaction_supporter = Satisfaction.NOTE_NEUTRE;
                        Satisfaction_DAO.UpdateUneSatisfaction(satisfaction);
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// La satisfaction de chaque équipe qui en a une
        /// </summary>
        private static List<Satisfaction> RechercherToutesLesSatisfactions()
        {
            return LibSVC.Equipes.Equipes_SVC.RechercherToutesLesEquipes(100, true, false)
                .Select(u => Satisfaction_DAO.RechercheSatisfactionByIdEquipe(u.IdEquipe))
                .Where(u => u != null).ToList();
        }
    }
}
