/*
 * Chooses, tracks and scores the season objectives of club and national teams in each competition.
 * Candidate objectives are read from storage or built from the competition's phases and its
 * promotion and relegation rules. Each candidate carries a rank threshold. DefinirObjectif ranks a
 * team against the other participants by renown, national renown, average or budget, applies the
 * first candidate whose threshold reaches that rank, and stores one Objectif with matching board
 * and coach goals. During the season FaireLaCorrespondanceEntreClassementEtObjectifs turns the
 * current phase and standing into a monthly mark. At the end SatisfactionObjectifFinChamp scores
 * each final ranking, adjusts the mark by the gap between board and coach goals, and passes it on
 * to supporter satisfaction and coach renown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO.Equipes.Nationales;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Clubs.Europe;
using LibMETIER.Competitions.Coupes;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibSVC.Classements;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Phases;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Messageries;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;
using LibDAO.Objectifs;
using LibDAO.Calendriers;
using LibMETIER.Objectifs;
using LibSVC.Statistiques;
using LibDAO.Competitions.Nationales;

namespace LibSVC.Objectifs
{
    /// <summary>
    /// Stateless service: every member is static, so each call works only through its arguments and
    /// the DAO and service classes it calls. Most methods catch any exception, log it through
    /// Monitoring and return whatever value they held at that point.
    /// </summary>
    public class Objectifs_SVC
    {
        /// <summary>
        /// Prefix for the Monitoring log messages, followed by the name of the failing method.
        /// </summary>
        private const string nomClasse = "Objectifs_SVC";
        /// <summary>
        /// Recherche l'objectif d'une équipe à partir de son Id 
        /// </summary>
        /// <param name="id_eq"></param>
        /// <returns></returns>
        public static List<Objectif> RechercheTousLesObjectifsByEquipe(int id_eq) {
            // Passes straight through to the DAO. ResetObjectifCoursDeLaSaison calls the same DAO
            // method directly instead of going through this wrapper.
            return Objectif_DAO.RechercheTousLesObjectifsByEquipe(id_eq);
        }
        /// <summary>
        /// Recherche le nom de l'objectif en local
        /// </summary>
        /// <returns></returns>
        public static string RechercherLeNomDeLObjectif(byte type_objectif, Objectif objectif) {
            // The type comes from the argument and not from objectif. Only the phase order and the
            // target competition id are read from the object.
            return RechercherLeNomDeLObjectif(type_objectif, objectif.OrdrePhaseObjectif, objectif.IdCompetitionObjectif);
        }
        /// <summary>
        /// Recherche le nom de l'objectif en local
        /// </summary>
        /// <returns></returns>
        public static string RechercherLeNomDeLObjectif(ObjectifCompetition objectif)
        {
            // All three values come from the candidate, so a stored or generated
            // ObjectifCompetition can be labelled without an Objectif row.
            return RechercherLeNomDeLObjectif(objectif.TypeObjectif, objectif.OrdrePhaseObjectif, objectif.IdCompetitionObjectif);
        }
        /// <summary>
        /// Recherche le nom de l'objectif en local
        /// </summary>
        /// <returns></returns>
        public static string RechercherLeNomDeLObjectif(byte type_objectif, byte phase_objectif, int id_competition_objectif)
        {
            // A type with no case below, such as 3 or any value above 10, returns this empty
            // string unchanged.
            string nom = "";
            switch (type_objectif)
            {
                // Types 0 and 1 share one label. They also score a flat 10 in both the monthly
                // switch and the end-of-competition switch.
                case 0:
                case 1:
                    nom = Localisation.GetStringFromResources("REUNION_OBJECTIF_AUCUN");
                    break;
                case 2:
                    nom = Localisation.GetStringFromResources("REUNION_COMBO_MAINTIEN");
                    break;
                case 4:
                    nom = Localisation.GetStringFromResources("REUNION_COMBO_VENTREMOU");
                    break;
                case 5:
                    nom = Localisation.GetStringFromResources("OBJECTIF_QUALIFICATION");
                    // Type 5 names a phase. The competition is loaded, and it must have a phase
                    // whose Ordre equals phase_objectif, because that phase's NomPhase replaces
                    // the #c1 placeholder.
                    Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition_objectif);
                    nom = nom.Replace("#c1", competition.Regles.ListePhases.Where<PhaseCompetition>(u => u.Ordre == phase_objectif).FirstOrDefault<PhaseCompetition>().NomPhase);
                    break;
                case 10:
                    // Type 10 reuses the type 5 resource text but fills #c1 with the target
                    // competition's name instead of a phase name.
                    nom = Localisation.GetStringFromResources("OBJECTIF_QUALIFICATION");
                    Competition competition2 = Competitions_SVC.RechercherCompetitionParId(id_competition_objectif);
                    nom = nom.Replace("#c1", competition2.NomCompetition);
                    break;
                case 9:
                    nom = Localisation.GetStringFromResources("REUNION_OBJECTIF_BILAN_POSITIF");
                    break;
                case 6:
                    nom = Localisation.GetStringFromResources("REUNION_OBJECTIF_TOP4");
                    break;
                case 7:
                    nom = Localisation.GetStringFromResources("OBJECTIF_VICTOIRE");
                    break;
                // Type 8 fills #c1 with the name of the competition given by
                // id_competition_objectif. For a generated promotion candidate, that id is the
                // first promotion rule's IdCompetitionFuture.
                case 8:
                    nom = Localisation.GetStringFromResources("OBJECTIF_PROMOTION");
                    Competition competition3 = Competitions_SVC.RechercherCompetitionParId(id_competition_objectif);
                    nom = nom.Replace("#c1", competition3.NomCompetition);
                    break;
            }
            return nom;
        }

        /// <summary>
        /// recherche l'objectif d'une équipe en fonction de l'Id de l'équipe et de l'Id de la compétition en cours
        /// </summary>
        /// <returns></returns>
        public static Objectif RechercherObjectifEnFonctionDesparametres(int id_equipe, int id_competition)
        {
            // Keyed by team id and competition id. SatisfactionsDesObjectifsFinChampionnatByEquipe
            // reaches the same DAO call and tests the result for null before using it.
            return  Objectif_DAO.RechercheObjectifByIdEquipeChamp(id_equipe, id_competition);
        }

        /// <summary>
        /// Recherche tous les objectifs Pays STA possible pour une compétition
        /// </summary>
        public static List<ObjectifCompetition> RechercherTousLesObjectifsPossiblePourUneCompetition(Competition competition, bool ajouter_null = false)
        {
            // Starts as an empty list, so a failure inside the try still returns a list (empty, or
            // filled as far as it got) rather than null.
            List<ObjectifCompetition> liste = new List<ObjectifCompetition>();
            try
            {
                // The competition's current advancement is used as the phase filter. Phase goals
                // (type 5) at or before that phase are therefore dropped from the candidates.
                liste = Objectifs_SVC.RechercherTousLesObjectifsSTADUneCompetition(competition, Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id));
                if (ajouter_null)
                {
                    // A type 0 candidate is appended only when no type 0 or 1 entry exists, so a
                    // second call never adds another one. Because it is appended at the end, it
                    // has the highest index, which the index arithmetic in
                    // DefinirLeBudgetApresChangementDObjectif relies on.
                    if (liste.Count(u=>u.TypeObjectif == 0 || u.TypeObjectif == 1)== 0)
                    {
                        // The threshold of 30000 is far above the generated thresholds, which are
                        // phase sizes or rule positions plus a small margin.
                        ObjectifCompetition allNull = new ObjectifCompetition(competition.Id, 0, 0, 30000, 0);
                        liste.Add(allNull);
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesObjectifsPossiblePourUneCompetition"));
            }
            return liste;
        }

        /// <summary>
        /// Permet de vidre la table des objectifs(à faire en seconde a la fin de l'année)
        /// </summary>
        public static void ViderLaTableObjectifEtMAJSatisfaction()
        {
            // Satisfaction is pushed to the club and national-team data first. This happens before
            // the renown copies below and before the objective rows are deleted at the end.
            LibDAO.Objectifs.Satisfaction_DAO.MAJEntreDynSatisfactionEtDynEquipe();
            LibDAO.Objectifs.Satisfaction_DAO.MAJEntreDynSatisfactionEtDynEquipeNationale();
            //on update la renomee pour les équipes entrant dans les divisions nationales
            List<EquipeClub> listeClub = LibDAO.Equipes.Clubs.EquipeClub_DAO.RechercherToutesLesEquipes();
            for (int i = 0; i < listeClub.Count; i++)
            {
                EquipeClub eqCLub = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(listeClub[i].IdEquipe);
                // Both renown values are copied for every club, whatever its competition.
                eqCLub.Renomee = listeClub[i].Renomee;
                eqCLub.RenomeeNationale = listeClub[i].RenomeeNationale;
            }
            // National teams follow the same pattern, but only Renomee is copied.
            List<EquipeNationale> listeEquipeNa = EquipesNationales_DAO.RechercherToutesLesEquipes();
            for (int i = 0; i < listeEquipeNa.Count; i++)
            {
                LibMETIER.Equipes.Nationales.EquipeNationale eqNa= LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(listeEquipeNa[i].IdEquipe);
                eqNa.Renomee = listeEquipeNa[i].Renomee;
            }
            // The objective table is cleared last, after every renown copy. The next objectives
            // come from new AjouterObjectifAUneEquipe calls.
            Objectif_DAO.DeleteTable();
        }

        /// <summary>
        /// Permet d'ajouter un objectif à une équipe ou de la mettre à jour
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="id_equipe"></param>
        /// <param name="phaseActuelle"></param>
        public static void AjouterObjectifAUneEquipe(Competition competition, int id_equipe, PhaseCompetition phaseActuelle, List<ObjectifCompetition> objectifsSTA, List<Equipe> listeEquipesQuiParticipentALaCompetition, int decalage_budget_renomee)
        {
            try
            {
                // Duplicate guard: a team that already has an objective row for this competition
                // is left untouched, and no statistics row is added for it either.
                if (!Objectif_DAO.RechercheExistanceObjetObjectif(competition.Id, id_equipe))
                {
                    int pays = competition.ChampionnatPays; 
                    // id_equipe must be present in the participant list. The same list is then
                    // used to rank the team against the others.
                    Equipe equipe = listeEquipesQuiParticipentALaCompetition.Where<Equipe>(u => u.IdEquipe == id_equipe).FirstOrDefault<Equipe>();
                    // Only the phase order is passed on. DefinirObjectif uses it to refuse a phase
                    // goal aimed at the phase now being played.
                    DefinirObjectif(equipe, competition, phaseActuelle.Ordre, objectifsSTA, listeEquipesQuiParticipentALaCompetition, decalage_budget_renomee);
                    // Complementary statistics are inserted after the objective is defined, for
                    // the same team and competition id.
                    StatistiqueComplementaireEquipe_SVC.InsererStatComplementaireEquipe(equipe, competition.Id);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterObjectifAUneEquipe"));
            }
        }

        /// <summary>
        /// Définit l'objectif de l'équipe passée en param pour la compétition et l'enregistre
        /// </summary>
        /// <returns></returns>
        public static void DefinirObjectif(Equipe equipe, Competition competition, byte ordre_phase_actuelle, List<ObjectifCompetition> objectifsSTA, List<Equipe> listeEquipesQuiParticipentALaCompetition, int decalage_budget_renomee)
        {
            try
            {
                // A team with an id of zero or below gets no objective and no row.
                if (equipe.IdEquipe > 0)
                {
                    // Built from the constructor defaults. The board and coach goal fields are
                    // overwritten below only when a candidate is applied.
                    Objectif objectif = new Objectif(equipe.IdEquipe, competition.Id, 0, 255, 0, 0, 0);
                    // Weight 1 is the default. Cups set 5 and European competitions set 3. The
                    // weight later scales both the coach renown gain and the budget bonus after a
                    // goal change.
                    objectif.Poid_competition = 1;
                    ObjectifCompetition objcoupe = null;
                    // Branch order matters: the first test that matches decides the ranking rule.
                    // Cups, international competitions, age category 1 and the
                    // Championnat_MELTANIA_ID competition are all tested before the European and
                    // club cases.
                    if (competition is CompetitionCoupe)
                    {
                        // For a cup, the objective comes straight from DefinirObjectifCoupe.
                        // objcoupe stays null, so no candidate overwrites that objective later.
                        objectif.Objectif_dirigeant = DefinirObjectifCoupe(objectif.Id_equipe, (CompetitionCoupe) competition);
                        objectif.Poid_competition = 5;
                    }
                    else if (competition is CompetitionInternationale)
                    {
                        // Rank = number of other participants with renown at or above this team's,
                        // plus one, plus decalage_budget_renomee. Ties count as ahead. Example:
                        // with renowns 80, 70, 70 and 50 and a shift of 0, either team on 70 gets
                        // rank 3.
                        objcoupe = RechercherObjectifSTAEnFonctionDeLaRenomee(listeEquipesQuiParticipentALaCompetition.Count(u=> u.IdEquipe != equipe.IdEquipe && u.Renomee >= equipe.Renomee) + 1 + decalage_budget_renomee, objectifsSTA);
                    }
                    else if (competition.CategorieAgeCalendrier == 1)
                    {
                        // Same ranking, but on RenomeeNationale. Both the participants and the
                        // team must be EquipeClub instances, because the casts to EquipeClub are
                        // read directly.
                        objcoupe = RechercherObjectifSTAEnFonctionDeLaRenomee(listeEquipesQuiParticipentALaCompetition.Count(u => u.IdEquipe != equipe.IdEquipe && (u as EquipeClub).RenomeeNationale >= (equipe as EquipeClub).RenomeeNationale) + 1 + decalage_budget_renomee, objectifsSTA);
                    }
                    else if (competition.Id == Competition.Championnat_MELTANIA_ID)
                    {
                        // The team's own average is computed once. Each other participant's
                        // average is computed inside the count, so there is one GetMoyenneEquipe
                        // call per participant.
                        double moyenne = EquipesClubs_SVC.GetMoyenneEquipe(equipe.IdEquipe);
                        objcoupe = RechercherObjectifSTAEnFonctionDuBudget(listeEquipesQuiParticipentALaCompetition.Count(u => u.IdEquipe != equipe.IdEquipe && EquipesClubs_SVC.GetMoyenneEquipe(u.IdEquipe) >= moyenne) + 1 + decalage_budget_renomee, objectifsSTA);
                    }
                    else if (competition is CompetitionEuropeenne)
                    {
                        // Budget rank, with ties counting as ahead.
                        objcoupe = RechercherObjectifSTAEnFonctionDuBudget(listeEquipesQuiParticipentALaCompetition.Count(u => u.IdEquipe != equipe.IdEquipe && (u as EquipeClub).Budget >= (equipe as EquipeClub).Budget) + 1 + decalage_budget_renomee, objectifsSTA);
                        // Weight 3 applies only to this branch. A competition that reaches the
                        // CompetitionClub branch keeps the default weight of 1.
                        objectif.Poid_competition = 3;
                    }
                    else if (competition is CompetitionClub)
                    {
                        //trouver l'objectif en fonction de la position au classement chez les dirigeants
                        objcoupe = RechercherObjectifSTAEnFonctionDuBudget(listeEquipesQuiParticipentALaCompetition.Count(u => u.IdEquipe != equipe.IdEquipe && (u as EquipeClub).Budget >= (equipe as EquipeClub).Budget) + 1 + decalage_budget_renomee, objectifsSTA);
                    }
                    // RechercherObjectifSTAEnFonctionDeLaRenomee returns null when no threshold
                    // reaches the rank, which leaves the defaults in place. The budget search
                    // never returns null and falls back to a type 0 candidate instead.
                    if (objcoupe != null)
                    {
                        // A phase goal (type 5) aimed at the phase now being played is not
                        // applied. Any other type, or a type 5 for a different phase, is copied
                        // into the board goal.
                        if (objcoupe.OrdrePhaseObjectif != ordre_phase_actuelle || objcoupe.TypeObjectif != 5)
                        {
                            objectif.Objectif_dirigeant = objcoupe.TypeObjectif;
                            objectif.OrdrePhaseObjectif = objcoupe.OrdrePhaseObjectif;
                            objectif.IdCompetitionObjectif = objcoupe.IdCompetitionObjectif;
                        }
                    }
                    // The coach goal starts as an exact copy of the board goal: type, phase order
                    // and target competition alike. The two can only differ later, through code
                    // that writes the coach fields.
                    objectif.Objectif_coach = objectif.Objectif_dirigeant;
                    objectif.OrdrePhaseObjectifCoach = objectif.OrdrePhaseObjectif;
                    objectif.IdCompetitionObjectifCoach = objectif.IdCompetitionObjectif;
                    //on envoi l'email en fonction de l'objectif
                    if (objectif.Id_equipe == Partie_Memoire.Equipe_id || objectif.Id_equipe == Partie_Memoire.EquipeNationaleId)
                    {
                        // MettreLaFinDePossibiliteDeChangerLEvenement calls the same method with 0
                        // once the deadline is reached.
                        objectif.UpdateSatisfactionNonBornee(255);
                        string msg9 = Localisation.GetStringFromResources("SUJET_MESSAGE_110");
                        // The #c1 placeholder in the message subject becomes the competition name.
                        msg9 = msg9.Replace("#c1", competition.NomCompetition);
                        string destinataire = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, destinataire, msg9, 5012, 0, objectif.Id_equipe, competition.Id, (int)competition.TypeCompetition, competition.ChampionnatPays, 10, 0, 0, 0);
                        // Schedules the end of the change window ten days after the current game
                        // date. The event carries the team id and the competition id.
                        Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(10), new LibSVC.Evenements.FinDeModificationDesObjectifs(), objectif.Id_equipe, objectif.IdCompetition, 0, 0, 0, 0, 0, 0, 0, "");
                    }
                    // The insert comes last, so the stored row already holds the coach copy. An
                    // exception anywhere earlier in the block skips the insert, and the catch only
                    // logs it.
                    Objectif_DAO.InsererUnObjectif(objectif);

                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DefinirObjectif"));
            }
        }

        /// <summary>
        /// Met la fin de possibilité de changer post changement de l'objectif idee a optimsee avec la vrai bd si c'est plus performant
        /// </summary>
        /// <returns></returns>
        public static void MettreLaFinDePossibiliteDeChangerLEvenement(LibMETIER.Evenements.ReqEvenement req)
        {
            try
            {
                // Arg_id is read as the team id and Arg_id2 as the competition id, the pair used
                // by the DAO lookup.
                Objectif objectif = RechercherObjectifEnFonctionDesparametres(req.Evenement.Arg_id, req.Evenement.Arg_id2);
                // Called with 0 here, after DefinirObjectif called it with 255 for the same team.
                objectif.UpdateSatisfactionNonBornee(0);
                if (objectif.Id_equipe == Partie_Memoire.Equipe_id || objectif.Id_equipe == Partie_Memoire.EquipeNationaleId)
                {
                    // For the player's team, the gap between the board and coach goals may raise
                    // the budget. The coach goal the player set is kept as it is.
                    DefinirLeBudgetApresChangementDObjectif(objectif);
                }
                else
                {
                    // For any other team, only the coach type is reset to the board type. The
                    // coach phase and target competition fields keep their values.
                    objectif.Objectif_coach = objectif.Objectif_dirigeant;
                }
                // The objective row is persisted in both branches, including after the budget
                // update.
                Objectif_DAO.UpdateUnObjectif(objectif);
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MettreLaFinDePossibiliteDeChangerLEvenement"));
            }
        }

        /// <summary>
        /// Remet les objectifs de la saison du coach et du dirigeant à la valeur par défaut
        /// </summary>
        /// <param name="id_equipe"></param>
        public static void ResetObjectifCoursDeLaSaison(int id_equipe)
        {
            List<Objectif> listeObjectif = Objectif_DAO.RechercheTousLesObjectifsByEquipe(id_equipe);
            // Covers every objective of the team, in any competition.
            for (int j = 0; j < listeObjectif.Count; j++)
            {
                // Type 1 scores a flat 10 in both scoring switches. The phase order and target
                // competition fields are not touched.
                byte numero = 1;
                listeObjectif[j].Objectif_coach = numero;
                listeObjectif[j].Objectif_dirigeant = numero;
                Objectif_DAO.UpdateUnObjectif(listeObjectif[j]);
            }
        }

        /// <summary>
        /// Thin pass-through to the DAO update, with no exception handling.
        /// </summary>
        public static void UpdateUnObjectif(Objectif obj)
        {
            Objectif_DAO.UpdateUnObjectif(obj);
        }

        /// <summary>
        /// fait la correspondance entre le classement liste.count et les objectif Satisfaction pour l'equipe 
        /// </summary>
        /// <returns></returns>
        public static byte FaireLaCorrespondanceEntreClassementEtObjectifs(Objectif obj, Equipe equipe, byte phase_actuelle_competition)
        {
            // The default of 10 is returned when the competition lookup throws, or when the coach
            // type has no case (for example 3). A case whose method returns 0 overrides it with 0.
            byte satInit = 10;
            try
            {
                Competition competition = Competitions_SVC.RechercherCompetitionParId(obj.IdCompetition);
                // Monthly marks follow the coach goal, not the board goal, together with the
                // coach's phase and target fields.
                switch (obj.Objectif_coach)
                {
                    case 0:
                    case 1:
                        satInit = 10;
                        break;
                    case 2:
                        satInit = RechercherLaNoteMensuelleObjectifNonRelegable(competition, equipe, obj, phase_actuelle_competition);
                        break;
                    case 4:
                        satInit = RechercherLaNoteMensuelleObjectifVentreMou(competition, equipe, obj, phase_actuelle_competition);
                        break;
                    case 5:
                        satInit = RechercherLaNoteMensuelleObjectifQualificationPhase(competition, equipe, obj, phase_actuelle_competition);
                        break;
                    case 10:
                        satInit = RechercherLaNoteMensuelleObjectifQualificationCompetition(competition, equipe, obj, phase_actuelle_competition);
                        break;
                    case 9:
                        // The bilan-positif mark takes no team object; it reads the team id from
                        // obj.
                        satInit = RechercherLaNoteMensuelleObjectifBilanPositif(competition, obj, phase_actuelle_competition);
                        break;
                    case 6:
                        satInit = RechercherLaNoteMensuelleObjectifTop4(competition, equipe, obj, phase_actuelle_competition);
                        break;
                    case 7:
                        satInit = RechercherLaNoteMensuelleObjectifVictoireCompetition(competition, equipe, obj, phase_actuelle_competition);
                        break;
                    case 8:
                        satInit = RechercherLaNoteMensuelleObjectifPromotion(competition, equipe, obj, phase_actuelle_competition);
                        break;
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireLaCorrespondanceEntreClassementEtObjectifs"));
            }
            return satInit;
        }
        /// <summary>
        /// retourne la note 1 à 20 pour un objectif de maintien aux mois
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        private static byte RechercherLaNoteMensuelleObjectifNonRelegable(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            // Each branch below leaves 0 wherever no case applies. An exception also returns 0.
            byte satinit = 0;
            try
            {
                // phase_actuelle_competition serves both as the lookup index for
                // RechercherPhaseDepuisIndex and as the order compared with the coach goal's
                // phase.
                PhaseCompetition phase_actuelle = competition.Regles.RechercherPhaseDepuisIndex(phase_actuelle_competition);
                // Before the goal phase: 5 if the team is no longer in contention for the current
                // phase, otherwise the mark stays 0.
                if (phase_actuelle_competition < obj.OrdrePhaseObjectifCoach)
                {
                    if (!phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                    {
                        satinit = 5;
                    }
                }
                else if (phase_actuelle_competition == obj.OrdrePhaseObjectifCoach)
                {
                    short annee = Calculs.GetAnneeDebut();
                    // Safe-zone bound: phase size minus RelegueNb, then lowered to the smallest
                    // position returned by any relegation rule. Example: 16 teams with RelegueNb 3
                    // give 13, and a rule at position 12 lowers the bound to 12.
                    int nbEquipeRelagableMax = phase_actuelle.NombreEquipesTotal - competition.Regles.RelegueNb;
                    List<CompetitionRelegationPromotion> listeRelegation = competition.Regles.RechercherRelegations();
                    for (int i = 0; i < listeRelegation.Count; i++)
                    {
                        // Each rule's position is computed from the size of the phase that rule
                        // names, found by its OrdrePhase.
                        int position = listeRelegation[i].RechercherPosition(competition.Regles.RechercherPhaseDepuisIndex(listeRelegation[i].OrdrePhase).NombreEquipesTotal,0);
                        if (position < nbEquipeRelagableMax)
                        {
                            nbEquipeRelagableMax = position;
                        }
                    }
                    // The ranking is looked up by competition id, season start year and team id.
                    LibMETIER.Classements.Classement _classement = LibSVC.Classements.Classements_SVC.RechercherLeClassementDeLEquipe(competition.Id, annee, equipe.IdEquipe);
                    if (_classement != null)
                    {
                        // With a bound of 13: positions 11 to 13 give 10, positions 1 to 10 give
                        // 13, and positions 14 and beyond give 8.
                        if (_classement.Position <= nbEquipeRelagableMax && _classement.Position > nbEquipeRelagableMax - 3)
                        {
                            satinit = 10;
                        }
                        else if (_classement.Position <= (nbEquipeRelagableMax - 3))
                        {
                            satinit = 13;
                        }
                        else if (_classement.Position >= nbEquipeRelagableMax)
                        {
                            satinit = 8;
                        }
                        else
                        {
                            satinit = 8;
                        }
                    }
                    else
                    {
                        // No ranking row yet gives 5.
                        satinit = 5;
                    }
                }
                else
                {
                    // After the goal phase: 13 if still in contention now, 10 if the team was in
                    // contention for the previous phase, 8 otherwise. The current order is at
                    // least 1 here, so the byte subtraction cannot wrap.
                    if (phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                    {
                        satinit = 13;
                    }
                    else if (competition.Regles.RechercherPhaseDepuisIndex((byte)(phase_actuelle_competition-1)).EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                    {
                        satinit = 10;
                    }
                    else
                    {
                        satinit = 8;
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteMensuelleObjectifNonRelegable"));
            }
            return satinit;
        }
        /// <summary>
        /// retourne la note 1 à 20 pour un objectif ventre mou aux mois
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        private static byte RechercherLaNoteMensuelleObjectifVentreMou(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            // Same three-way structure as the non-relegation mark, with a wider band and no
            // relegation-rule scan.
            byte satinit = 0;
            try
            {
                PhaseCompetition phase_actuelle = competition.Regles.RechercherPhaseDepuisIndex(phase_actuelle_competition);
                if (phase_actuelle_competition < obj.OrdrePhaseObjectifCoach)
                {
                    if (!phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                    {
                        satinit = 5;
                    }
                }
                else if (phase_actuelle_competition == obj.OrdrePhaseObjectifCoach)
                {
                    short annee = Calculs.GetAnneeDebut();
                    // The bound is the phase size minus RelegueNb. Example: 16 teams and RelegueNb
                    // 3 give 13.
                    int nbEquipeRelagableMax = phase_actuelle.NombreEquipesTotal - competition.Regles.RelegueNb;
                    LibMETIER.Classements.Classement _classement = LibSVC.Classements.Classements_SVC.RechercherLeClassementDeLEquipe(competition.Id, annee, equipe.IdEquipe);
                    if (_classement != null)
                    {
                        // Band of five places: with a bound of 13, positions 9 to 13 give 10,
                        // positions 1 to 8 give 13, and anything above 13 gives 8.
                        if (_classement.Position <= nbEquipeRelagableMax && _classement.Position > (nbEquipeRelagableMax - 5))
                        {
                            satinit = 10;
                        }
                        else if (_classement.Position <= (nbEquipeRelagableMax - 5))
                        {
                            satinit = 13;
                        }
                        else
                        {
                            satinit = 8;
                        }
                    }
                    else
                    {
                        // No ranking row gives 5, as in the non-relegation mark.
                        satinit = 5;
                    }
                }
                else
                {
                    // After the goal phase: 13 if in contention now, 10 if in contention in the
                    // previous phase, 8 otherwise.
                    if (phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                    {
                        satinit = 13;
                    }
                    else if (competition.Regles.RechercherPhaseDepuisIndex((byte)(phase_actuelle_competition - 1)).EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                    {
                        satinit = 10;
                    }
                    else
                    {
                        satinit = 8;
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteMensuelleObjectifVentreMou"));
            }
            return satinit;
        }
        /// <summary>
        /// retourne la note 1 à 20 pour un objectif de promotion aux mois
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        private static byte RechercherLaNoteMensuelleObjectifPromotion(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            // This mark ignores the coach goal phase. Only the current order and the last phase
            // are compared.
            byte satinit = 0;
            try
            {
                // The number of promotion rules, compared below with the size of the last phase.
                int nombrePromo = competition.Regles.RechercherPromotions().Count;
                // In any phase before the last: 5 if out of contention or eliminated, otherwise 0.
                if (phase_actuelle_competition < competition.Regles.ListePhases.Count - 1)
                {                    
                    PhaseCompetition phase_actuelle = competition.Regles.RechercherPhaseDepuisIndex(phase_actuelle_competition);
                    if (!phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition) || phase_actuelle.EstCeQueLEquipeEstElimineeDeLaPhase(equipe,competition))
                    {
                        satinit = 5;
                    }
                    else
                    {
                        satinit = 0;
                    }
                }
                else
                {
                    // In the last phase, out of contention gives 5 when that phase holds at least
                    // as many teams as there are promotion rules, and 8 when it holds fewer.
                    PhaseCompetition phase_finale = competition.Regles.RechercherPhaseDepuisIndex((byte)(competition.Regles.ListePhases.Count - 1));
                    if (!phase_finale.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                    {
                        if (phase_finale.NombreEquipesTotal >= nombrePromo)
                        {
                            satinit = 5;
                        }
                        else
                        {
                            satinit = 8;
                        }
                    }
                    else
                    {
                        // Still in contention in the last phase gives 10, whatever the phase size.
                        if (phase_finale.NombreEquipesTotal >= nombrePromo)
                        {
                            satinit = 10;
                        }
                        else
                        {
                            satinit = 10;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteMensuelleObjectifPromotion"));
            }
            return satinit;
        }
        /// <summary>
        /// retourne la note 1 à 20 pour un objectif de qualification à une compétition aux mois
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        private static byte RechercherLaNoteMensuelleObjectifQualificationCompetition(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            byte satinit = 0;
            return satinit;
        }
        /// <summary>
        /// retourne la note 1 à 20 pour un objectif top 4 aux mois
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        private static byte RechercherLaNoteMensuelleObjectifTop4(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            byte satinit = 0;
            try
            {
                // Same shape as the promotion mark, with 4 in place of the number of promotion
                // rules.
                if (phase_actuelle_competition < competition.Regles.ListePhases.Count - 1)
                {
                    PhaseCompetition phase_actuelle = competition.Regles.RechercherPhaseDepuisIndex(phase_actuelle_competition);
                    if (!phase_actuelle.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition) || phase_actuelle.EstCeQueLEquipeEstElimineeDeLaPhase(equipe, competition))
                    {
                        satinit = 5;
                    }
                    else
                    {
                        satinit = 0;
                    }
                }
                else
                {
                    PhaseCompetition phase_finale = competition.Regles.RechercherPhaseDepuisIndex((byte)(competition.Regles.ListePhases.Count - 1));
                    if (!phase_finale.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                    {
                        // Out of contention in the last phase: 5 if that phase has 4 teams or
                        // more, 8 if it has fewer.
                        if (phase_finale.NombreEquipesTotal >= 4)
                        {
                            satinit = 5;
                        }
                        else
                        {
                            satinit = 8;
                        }
                    }
                    else
                    {
                        if (phase_finale.NombreEquipesTotal >= 4)
                        {
                            satinit = 10;
                        }
                        else
                        {
                            satinit = 10;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteMensuelleObjectifTop4"));
            }
            return satinit;
        }
        /// <summary>
        /// retourne la note 1 à 20 pour un objectif de qualification à une phase aux mois
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        private static byte RechercherLaNoteMensuelleObjectifQualificationPhase(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            byte satinit = 0;
            try
            {
                // Three cases, comparing the current phase order with the coach goal phase: past
                // it, on it, or before it.
                short annee_debut = Calculs.GetAnneeDebut();
                PhaseCompetition phase_actuelle_champ = competition.Regles.RechercherPhaseDepuisIndex(phase_actuelle_competition);
                if (phase_actuelle_competition > obj.OrdrePhaseObjectifCoach)
                {
                    // Despite its name, this variable holds the goal phase. Its Id is what the
                    // calendar check below uses.
                    PhaseCompetition phase_actuelle = competition.Regles.RechercherPhaseDepuisIndex(obj.OrdrePhaseObjectifCoach);
                    // Past the goal: 13 if in contention for the current phase, 10 if the calendar
                    // shows the team played in the goal phase this season, 8 otherwise.
                    if (phase_actuelle_champ.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                    {
                        satinit = 13;
                    }
                    else if (Calendrier_DAO.EstCeQueLEquipeADejaJoueDansCettePhase(equipe.IdEquipe, annee_debut, competition.Id, phase_actuelle.Id))
                    {
                        satinit = 10;
                    }
                    else
                    {
                        satinit = 8;
                    }
                }
                else if (phase_actuelle_competition == obj.OrdrePhaseObjectifCoach)
                {
                    // On the goal phase: 10 if in contention, 8 otherwise.
                    if (phase_actuelle_champ.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                    {
                        satinit = 10;
                    }
                    else
                    {
                        satinit = 8;
                    }                    
                }
                else
                {
                    // Before the goal: 5 if eliminated from the current phase, otherwise 0.
                    if (phase_actuelle_champ.EstCeQueLEquipeEstElimineeDeLaPhase(equipe, competition))
                    {
                        satinit = 5;
                    }
                    else
                    {
                        satinit = 0;
                    }
                } 
                                
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteMensuelleObjectifQualificationPhase"));
            }
            return satinit;
        }

        /// <summary>
        /// retourne la note 1 à 20 pour un objectif de victoire de la compétition aux mois
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        private static byte RechercherLaNoteMensuelleObjectifVictoireCompetition(Competition competition, Equipe equipe, Objectif obj, byte phase_actuelle_competition)
        {
            byte satinit = 0;
            try
            {
                PhaseCompetition phase_actuelle_champ = competition.Regles.RechercherPhaseDepuisIndex(phase_actuelle_competition);
                // Checks run in order: out of contention gives 5; eliminated gives 8 in the last
                // phase and 5 earlier; still alive in the last phase gives 13; still alive earlier
                // gives 10.
                if (!phase_actuelle_champ.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition))
                {
                    satinit = 5;
                }
                else if (phase_actuelle_champ.EstCeQueLEquipeEstElimineeDeLaPhase(equipe, competition))
                {
                    if (phase_actuelle_competition == competition.Regles.ListePhases.Count - 1)
                    {
                        satinit = 8;
                    }
                    else
                    {
                        satinit = 5;
                    }
                }
                else if (phase_actuelle_competition == competition.Regles.ListePhases.Count - 1)
                {
                    satinit = 13;
                }
                else
                {
                    satinit = 10;
                }
                
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteMensuelleObjectifVictoireCompetition"));
            }
            return satinit;
        }
        /// <summary>
        /// retourne la note 1 à 20 pour un objectif de bilan positif aux mois
        /// </summary>
        /// <returns></returns>
        private static byte RechercherLaNoteMensuelleObjectifBilanPositif(Competition competition, Objectif obj, byte phase_actuelle_competition)
        {
            byte satinit = 0;
            try
            {
                //on calcule le bilan positif(vicotoire/defaites) en fonction des phases
                int nombre_victoire = 0;
                // Wins and losses are summed over phases 0 up to the current one, each taken from
                // the team's ranking in that phase. A phase with no ranking row adds nothing.
                int nombre_defaite = 0;
                short annee = Calculs.GetAnneeDebut();
                // The bound on Count stops the loop when the current order lies past the last
                // phase.
                for (int i = 0; i < competition.Regles.ListePhases.Count && i <= phase_actuelle_competition; i++)
                {
                    LibMETIER.Classements.Classement cl = LibSVC.Classements.Classements_SVC.RechercherLeClassementDeLEquipe(competition.Regles.ListePhases[i], annee, obj.Id_equipe);
                    if (cl != null)
                    {
                        nombre_victoire += cl.Victoires;
                        nombre_defaite += cl.Defaites;
                    }   
                }
                //trouver la note
                double bilan = nombre_defaite > 0 || nombre_victoire > 0 ? (double)(nombre_victoire / (double)nombre_defaite) : 1;
                // Wins divided by losses, with no games at all giving 1. Wins with no losses give
                // positive infinity, and so 17. Example: 7-5 is 1.4 and gives 17, 6-5 gives 13,
                // 9-10 gives 10, 4-5 gives 8, 3-5 gives 5.
                if (bilan >= 1.4)
                {
                    satinit = 17;
                }
                else if (bilan >= 1.2)
                {
                    satinit = 13;
                }
                else if (bilan >= 0.9)
                {
                    satinit = 10;
                }
                else if (bilan >= 0.8)
                {
                    satinit = 8;
                }
                else
                {
                    satinit = 5;
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteMensuelleObjectifBilanPositif"));
            }
            return satinit;
        }

        /// <summary>
        /// calcule la note de satisfaction des objectifs de chaque équipe à la fin de la compétition
        /// objectif est la bd qac le type objectif pour avoir le vrai objectif
        /// </summary>
        /// <param name="competition"></param>
        public static void SatisfactionObjectifFinChamp(Competition competition)
        {
            try
            {
                // Phase 255 skips the removal of phase goals, so the candidate list is complete.
                // Its order sets the indices compared by the arrogance adjustment.
                List<ObjectifCompetition> objectifsSTA = RechercherTousLesObjectifsSTADUneCompetition(competition, 255);
                // Final rankings of the competition for the season start year. Each row drives one
                // team, and the whole list is passed along for the ranking comparisons.
                List<ClassementFinal> classements = Classements_SVC.RechercherClassementFinalDepuisCompetition(competition.Id, Calculs.GetAnneeDebut());
                for (int i = 0; i < classements.Count; i++)
                {
                    // One failing team is logged inside the per-team method, so the loop carries
                    // on with the next row.
                    SatisfactionsDesObjectifsFinChampionnatByEquipe(classements[i].IdEquipe, competition, classements[i], objectifsSTA, classements);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Objectifs_SVC > " + MethodInfoHelper.GetCurrentMethod("SatisfactionObjectifFinChamp"));
            }
        }
        public static void SatisfactionsDesObjectifsFinChampionnatByEquipe(int id_equipe, Competition competition, ClassementFinal classement, List<ObjectifCompetition> objectifsSTA, List<ClassementFinal> _classementsFinaux)
        {
            try
            {
                int pays = competition.ChampionnatPays;
                // A team with no objective row for this competition is skipped entirely.
                Objectif obj = Objectif_DAO.RechercheObjectifByIdEquipeChamp(id_equipe, competition.Id);
                if (obj != null)
                {
                    //Calcul de la réussite de l'objectif
                    obj.Note_satisfaction = (byte)RechercherLaNoteDeReussiteDeLObjectif(competition, classement, obj, _classementsFinaux, objectifsSTA);
                    //Modif satisfaction des supporters en fonction de la réussite de l'objectif
                    Satisfaction_SVC.SatisfactionSupporterFinChampionnat(obj, classement, _classementsFinaux);
                    //renomée du coachs
                    Equipe eq = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe);
                    // Coach renown moves only when the team has a coach id above zero. The
                    // board-satisfaction impact for international competitions sits inside the
                    // same test.
                    if (eq.CoachId > 0)
                    {
                        LibMETIER.Coachs.Coach renomeeCoach = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(eq.CoachId);
                        // The gain uses the truncated mark and the competition weight set in
                        // DefinirObjectif.
                        renomeeCoach.Renomee += GainRenomeeCoachALaFinDeLaCompetition(renomeeCoach, competition, obj.Note_satisfaction, obj.Poid_competition);
                        if (competition is CompetitionInternationale)//pour les nationales on donne la possibilité d'augmenter ou de baisser sa renomee via les objectifs atteints ou pas(permet aux equipes nationales de progresser et de grimper via les coupes nationales)
                        {
                            Satisfaction_SVC.Impact_SatisfactionDirigeant(Satisfaction_DAO.RechercheSatisfactionByIdEquipe(id_equipe), true);
                        }
                        // Renown is persisted before the objective row is updated.
                        Coachs_SVC.PersisterRenomeeCoach(renomeeCoach);
                    }
                    // The objective row is saved with its new mark whether or not the team has a
                    // coach.
                    Objectif_DAO.UpdateUnObjectif(obj);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SatisfactionsDesObjectifsFinChampionnatByEquipe"));
            }
        }
        /// <summary>
        /// en fonction du type d'objectif et de la renomee , des classers et de l'importance de la compet on augmente ou pas la renomee de coach
        /// en fonction des objectifs atteints ou non et de l'importance de la compétition
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="note_satisfaction"></param>
        /// <returns></returns>
        private static float GainRenomeeCoachALaFinDeLaCompetition(LibMETIER.Coachs.Coach coach, Competition competition, byte note_satisfaction, byte poids_competition)
        {
            // Weight multiplier: 1 gives 1.1, 2 gives 0.9, 3 gives 0.8, 4 gives 0.65, 5 gives 0.5,
            // and any other value keeps 1.
            float bonus = 1;
            switch (poids_competition)
            {
                case 1:
                    bonus = 1.1f;
                    break;
                case 2:
                    bonus = 0.9f;
                    break;
                case 3:
                    bonus = 0.8f;
                    break;
                case 4:
                    bonus = 0.65f;
                    break;
                case 5:
                    bonus = 0.5f;
                    break;
            }
            // Linear in the mark and zero at 7. Example: a mark of 12 gives 2.0 and a mark of 3
            // gives -1.6.
            float gain = System.Convert.ToSingle(((0.4 * (double)note_satisfaction) - 2.8));
            // Losses are softened by halving the multiplier. Example: mark 3 at weight 3 gives
            // -1.6 × 0.4 = -0.64; mark 12 at weight 1 gives 2.0 × 1.1 = 2.2.
            if (gain < 0)
            {
                bonus /= 2;
            }
            return gain * bonus;
        }

        /// <summary>
        /// Recherche la note de reussite de l'objectif en fonction de l'objectif Coach(pour voir la réussite de l'objectif coach) et plus les choix du dirigeant avant le championnat(arrogance)
        /// </summary>
        /// <returns></returns>
        private static float RechercherLaNoteDeReussiteDeLObjectif(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements, List<ObjectifCompetition> _objectifsSTA)
        {
            float note = 0;
            try
            {
                // Base mark from the coach goal, already held between 0.5 and 17. The arrogance
                // term, which receives that base mark, then shifts it by at most 3 either way.
                note = DeterminerLaNoteDeReussiteDeLObjectif(obj.Objectif_coach, obj, competition, classement, _classements);
                note += DeterminerLInFluenceDeLArrogance(competition, classement, obj, _objectifsSTA, _classements, note);
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteDeReussiteDeLObjectif"));
            }
            // Final clamp to 0.5..20. An exception in the base step leaves 0, which becomes 0.5.
            // Example: a base of 13 plus an adjustment of 3 gives 16.
            if (note > 20)
            {
                note = 20;
            }
            else if (note < 0.5)
            {
                note = 0.5F;
            }
            return note;
        }

        /// <summary>
        /// determine la non de satisfaction suivant lobjectif
        /// </summary>
        /// <param name="type_objectif"></param>
        /// <param name="obj"></param>
        /// <param name="competition"></param>
        /// <param name="classement"></param>
        /// <param name="_classements"></param>
        /// <returns></returns>
        private static float DeterminerLaNoteDeReussiteDeLObjectif(byte type_objectif, Objectif obj, Competition competition, ClassementFinal classement, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                // The goal scored is the one passed in: the coach goal, or the board goal when the
                // arrogance check asks whether the board's own goal was met.
                switch (type_objectif)
                {
                    // Types 0 and 1 score a flat 10. A type with no case keeps 0, which the clamp
                    // below raises to 0.5. Several scorers read obj's coach-side phase and
                    // competition fields, whichever type is passed in.
                    case 0:
                    case 1:
                        note = 10;
                        break;
                    case 2:
                        note = RechercherLaNoteObjectifNonRelegable(competition, classement, obj, _classements);
                        break;
                    case 4:
                        note = RechercherLaNoteObjectifVentreMou(competition, classement, obj, _classements);
                        break;
                    case 5:
                        note = RechercherLaNoteObjectifQualificationPhase(competition, classement, obj, _classements);
                        break;
                    case 10:
                        note = RechercherLaNoteObjectifQualificationCompetition(competition, classement, obj, _classements);
                        break;
                    case 9:
                        note = RechercherLaNoteObjectifBilanPositif(competition, classement, obj, _classements);
                        break;
                    case 6:
                        note = RechercherLaNoteObjectifTop4(competition, classement, obj, _classements);
                        break;
                    case 7:
                        note = RechercherLaNoteObjectifVictoireCompetition(competition, classement, obj, _classements);
                        break;
                    case 8:
                        note = RechercherLaNoteObjectifPromotion(competition, classement, obj, _classements);
                        break;
                }

            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DeterminerLaNoteDeReussiteDeLObjectif"));
            }
            // Clamped to 0.5..17, so only the arrogance term can lift a final mark above 17.
            if (note > 17)
            {
                note = 17;
            }
            else if (note < 0.5)
            {
                note = 0.5F;
            }
            return note;
        }

        /// <summary>
        /// determine la note de l'objectif de promotion
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="classement"></param>
        /// <param name="obj"></param>
        /// <param name="_classements"></param>
        /// <returns></returns>
        private static float RechercherLaNoteObjectifPromotion(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                short annee = Calculs.GetAnneeDebut();
                // Promotion rules are tried in order. The loop stops at the first rule whose
                // position the team holds exactly.
                List<CompetitionRelegationPromotion> liste = competition.Regles.RechercherPromotions();
                bool pasTrouve = false;
                int classementEquipeActuelle = 10000;
                for (int i = 0; i < liste.Count && !pasTrouve; i++)
                {
                    // A rule with OrdrePhase 255 is checked against the final ranking row. Any
                    // other rule is checked against the team's ranking in that phase, which may be
                    // missing.
                    LibMETIER.Classements.Classement cl = classement;
                    if (liste[i].OrdrePhase != 255)
                    {
                        cl = Classements_SVC.RechercherLeClassementDeLEquipe(competition.Regles.RechercherPhaseDepuisIndex(liste[i].OrdrePhase), annee, obj.Id_equipe);
                    }
                    // RechercherPosition receives the number of teams concerned: all final-ranking
                    // rows for 255, the phase size otherwise.
                    int position = liste[i].RechercherPosition(liste[i].OrdrePhase == 255 ? _classements.Count : competition.Regles.ListePhases[liste[i].OrdrePhase].NombreEquipesTotal, 0);
                    if (cl != null && position == cl.Position)
                    {
                        //la promo est acheevee
                        if (classement.Position == 1)
                        {
                            // Exact hit on a promotion position: 13 when the team also finished
                            // first overall, 10 otherwise.
                            note = 13;
                        }
                        else
                        {
                            note = 10;
                        }
                        pasTrouve = true;
                    }
                    else if (cl != null && (cl.Position - position) < classementEquipeActuelle)
                    {
                        // Tracks the smallest gap below a promotion position. A team ranked above
                        // the position gives a negative gap.
                        classementEquipeActuelle = cl.Position - position;
                    }
                }
                if (!pasTrouve)
                {
                    if (liste.Count > 0)
                    {
                        // Missed with rules present: within three places gives 8, further away
                        // gives 5. Example: spot 2, a 5th-placed team has gap 3 and gets 8, a
                        // 6th-placed team gets 5.
                        if (classementEquipeActuelle < 4)
                        {
                            note = 8;
                        }
                        else
                        {
                            note = 5;
                        }
                    }
                    else
                    {
                        //pour les promo entre les competitions on va cherche la position dui premier dans la division d'après
                        int position_promo = (_classements.Count - classement.Position);
                        // With no promotion rules, the distance from the bottom of the final
                        // ranking is used. Example: with 20 teams, 19th gives 1 and 10, 16th gives
                        // 4 and 13, 5th gives 15 and 17.
                        if (position_promo < 3)
                        {
                            note = 10;
                        }
                        else if (classement.Position > 2 && position_promo < 6)
                        {
                            note = 13;
                        }
                        else if (classement.Position <= 2 || position_promo <= _classements.Count)
                        {
                            note = 17;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteObjectifPromotion"));
            }
            return note;
        }

        /// <summary>
        /// determine la note de l'objectif de victoirecompetition
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="classement"></param>
        /// <param name="obj"></param>
        /// <param name="_classements"></param>
        /// <returns></returns>
        private static float RechercherLaNoteObjectifVictoireCompetition(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                // Final position: 1st gives 13, 2nd 10, 3rd to 5th 8, lower 5.
                if (classement.Position == 1)
                {
                    note = 13;
                }
                else if (classement.Position == 2)
                {
                    note = 10;
                }
                else if (classement.Position <= 5)
                {
                    note = 8;
                }
                else
                {
                    note = 5;
                }
                // Only a mark of 5 is reconsidered here: landing exactly on a promotion position
                // raises it to 8.
                if (note < 8)
                {
                    //on regarde si on obtient aussi la promostion
                    short annee = Calculs.GetAnneeDebut();
                    List<CompetitionRelegationPromotion> liste = competition.Regles.RechercherPromotions();
                    bool pasTrouve = false;
                    int classementEquipeActuelle = 10000;
                    for (int i = 0; i < liste.Count && !pasTrouve; i++)
                    {
                        LibMETIER.Classements.Classement cl = classement;
                        if (liste[i].OrdrePhase != 255)
                        {
                            // Non-final promotion rules read the team's ranking in the phase named
                            // by the rule, as in the promotion mark.
                            cl = Classements_SVC.RechercherLeClassementDeLEquipe(competition.Regles.RechercherPhaseDepuisIndex(liste[i].OrdrePhase), annee, obj.Id_equipe);
                        }
                        int position = liste[i].RechercherPosition(liste[i].OrdrePhase == 255 ? _classements.Count : competition.Regles.ListePhases[liste[i].OrdrePhase].NombreEquipesTotal, 0);
                        if (cl != null && position == cl.Position)
                        {
                            pasTrouve = true;
                        }
                        else if (cl != null && (cl.Position - position) < classementEquipeActuelle)
                        {
                            classementEquipeActuelle = cl.Position - position;
                        }
                    }
                    if (pasTrouve)
                    {
                        note = 8;
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteObjectifVictoireCompetition"));
            }
            return note;
        }

        /// <summary>
        /// determine la note de l'objectif top4
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="classement"></param>
        /// <param name="obj"></param>
        /// <param name="_classements"></param>
        /// <returns></returns>
        private static float RechercherLaNoteObjectifTop4(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                // Final position: 1st or 2nd gives 17, 3rd 13, 4th 10, 5th to 7th 8, lower 5.
                if (classement.Position < 3)
                {
                    note = 17;
                }
                else if (classement.Position == 3)
                {
                    note = 13;
                }
                else if (classement.Position <= 4)
                {
                    note = 10;
                }
                else if (classement.Position <= 7)
                {
                    note = 8;
                }
                else
                {
                    note = 5;
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteObjectifTop4"));
            }
            return note;
        }

        /// <summary>
        /// determine la note de l'objectif ratio positif
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="classement"></param>
        /// <param name="obj"></param>
        /// <param name="_classements"></param>
        /// <returns></returns>
        private static float RechercherLaNoteObjectifBilanPositif(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                // 0.5 is the fallback ratio. It maps to 5 below when no ranking row is found.
                double bilan = 0.5;
                // Coach phase 255 reads the final ranking. Any other order reads the team's
                // ranking in that phase, taken from ListePhases by index.
                if (obj.OrdrePhaseObjectifCoach == 255)//final
                {
                    // Same ratio rule as the monthly mark: no games gives 1, and wins without
                    // losses give positive infinity.
                    bilan = (double)classement.Defaites > 0 || classement.Victoires > 0 ? (double)classement.Victoires / (double)classement.Defaites : 1;
                }
                else
                {
                    LibMETIER.Classements.Classement classement_final = LibSVC.Classements.Classements_SVC.RechercherLeClassementDeLEquipe(competition.Regles.ListePhases[obj.OrdrePhaseObjectifCoach], Calculs.GetAnneeDebut(), obj.Id_equipe);
                    if (classement_final != null)
                    {
                        bilan = (double)classement_final.Defaites > 0 || classement_final.Victoires > 0 ? (double)classement_final.Victoires / (double)classement_final.Defaites : 1;
                    }
                    else
                    {
                        bilan = 0.5;
                    }
                }
                //trouver la note
                if (bilan >= 1.4)
                {
                    note = 17;
                }
                else if (bilan >= 1.2)
                {
                    note = 13;
                }
                else if (bilan >= 0.9)
                {
                    note = 10;
                }
                else if (bilan >= 0.8)
                {
                    note = 8;
                }
                else
                {
                    note = 5;
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteObjectifBilanPositif"));
            }
            return note;
        }

        /// <summary>
        /// determine la note de l'objectif qualif competition
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="classement"></param>
        /// <param name="obj"></param>
        /// <param name="_classements"></param>
        /// <returns></returns>
        private static float RechercherLaNoteObjectifQualificationCompetition(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                Competition competition_qual = Competitions_SVC.RechercherCompetitionParId(obj.IdCompetitionObjectifCoach);//sera utile si on fait les qualif par zone
                // Only qualification records that point at a phase of this competition are kept.
                List<int> idPhasesPossibles = competition.Regles.ListePhases.Select<PhaseCompetition, int>(u => u.Id).ToList<int>();
                // Qualified teams for the coach goal's phase order, sorted by PositionOrigine.
                // Index 0 is the best origin position and the last entry the worst.
                List<CompetitionEquipeQualifiee> listeEquipesQualifieesDansCetteCompetition = Phases_SVC.RechercherToutesLesEquipesDeLaCompetitionQuiSontQualifiees(competition.Id, obj.OrdrePhaseObjectifCoach).Where<CompetitionEquipeQualifiee>(u => idPhasesPossibles.Contains(u.IdPhase)).OrderBy<CompetitionEquipeQualifiee, short>(u => u.PositionOrigine).ToList<CompetitionEquipeQualifiee>();
                // No qualified team leaves 0, which the caller clamps to 0.5.
                if (listeEquipesQualifieesDansCetteCompetition.Count > 0)
                {
                    //on a ete qualifie?
                    if (listeEquipesQualifieesDansCetteCompetition[0].PositionOrigine >= classement.Position)
                    {
                        // Finished at or above the best qualified origin: 1st gives 17, strictly
                        // above gives 13, equal gives 10.
                        if (classement.Position == 1)
                        {
                            note = 17;
                        }
                        else if (classement.Position < listeEquipesQualifieesDansCetteCompetition[0].PositionOrigine)
                        {
                            note = 13;
                        }
                        else
                        {
                            note = 10;
                        }
                    }
                    else
                    {
                        if (listeEquipesQualifieesDansCetteCompetition.Count > 1)//on a pas ete bon mais on a eli des gens au dernier taure?
                        {
                            // Otherwise the team is compared with the worst qualified origin.
                            // Example: with origins 3, 5 and 8, 6th gives 10, 10th gives 8 and
                            // 11th gives 5.
                            int position_relegation = listeEquipesQualifieesDansCetteCompetition[listeEquipesQualifieesDansCetteCompetition.Count - 1].PositionOrigine;
                            if (position_relegation >= classement.Position)
                            {
                                note = 10;
                            }
                            else if ((classement.Position - position_relegation) < 3)
                            {
                                note = 8;
                            }
                            else
                            {
                                note = 5;
                            }
                        }
                        else
                        {
                            // A single qualified entry, which finished above this team, gives 8.
                            note = 8;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteObjectifQualificationCompetition"));
            }
            return note;
        }

        /// <summary>
        /// determine la note de l'objectif qualif phase
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="classement"></param>
        /// <param name="obj"></param>
        /// <param name="_classements"></param>
        /// <returns></returns>
        private static float RechercherLaNoteObjectifQualificationPhase(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float satinit = 0;
            try
            {
                // Best and worst final positions among teams eliminated in the goal phase. At
                // least one such row is needed: FirstOrDefault and LastOrDefault return null on an
                // empty set, and the Position read then lands in the catch.
                short relegation = _classements.Where<ClassementFinal>(u => u.PhaseElimination == obj.OrdrePhaseObjectifCoach).OrderBy<ClassementFinal, short>(u => u.Position).FirstOrDefault<ClassementFinal>().Position;
                short derang = _classements.Where<ClassementFinal>(u => u.PhaseElimination == obj.OrdrePhaseObjectifCoach).OrderBy<ClassementFinal, short>(u => u.Position).LastOrDefault<ClassementFinal>().Position;
                // At or above the worst such position, the team reached the goal phase: 1st gives
                // 17 and 2nd gives 13.
                if (classement.Position <= derang)
                {
                    if (classement.Position == 1)
                    {
                        satinit = 17;
                    }
                    else if (classement.Position == 2)
                    {
                        satinit = 13;
                    }
                    else
                    {
                        // Otherwise the mark comes from the team's relative place inside the band.
                        // Example: a band from 5 to 12 has size 8; 11th gives 7/8 and 10, 8th
                        // gives 4/8 and 13, 3rd gives a negative share and 17.
                        int classementActuel = classement.Position - (relegation) + 1;
                        int classementAtteindre = derang - relegation + 1;
                        if (classementAtteindre > 0)
                        {
                            double percentVictere = ((double)classementActuel / (double)classementAtteindre);
                            if (percentVictere >= 0.8)
                            {
                                satinit = 10;
                            }
                            else if (percentVictere >= 0.5)
                            {
                                satinit = 13;
                            }
                            else
                            {
                                satinit = 17;
                            }
                        }
                        else
                        {
                            satinit = 10;
                        }
                    }
                }
                else
                {
                    // Below the band, the phase where the team went out decides. If that phase
                    // ended more than one phase before the goal, the mark is 5.
                    PhaseCompetition phasemoinsUn = competition.Regles.RechercherPhaseDepuisIndex(classement.PhaseElimination);
                    //pour les phases de championats ont pert si on reste pas dans cette division
                    if (phasemoinsUn.Ordre + 1 < obj.OrdrePhaseObjectifCoach)//on est pas aller jusqu'a la phase de l'ojectif
                    {
                        satinit = 5;//on aecchoué
                    }
                    else
                    {
                        switch (phasemoinsUn.TypeClassement)
                        {
                            case 0:
                            case 1:
                                // Ranking types 0 and 1: 1 to 3 places below the band give 8, and
                                // more give 5.
                                int classementActuel = classement.Position - derang;
                                if (classementActuel > 0)
                                {
                                    if (classementActuel <= 3)                            
                                    {
                                        satinit = 8;
                                    }
                                    else
                                    {
                                        satinit = 5;
                                    }
                                }
                                else
                                {
                                    satinit = 8;
                                }
                                break;
                            case 2:
                                // Ranking type 2 uses the team's conference ranking in that phase.
                                // Its place minus the conference's playoff spots gives 8 from 1 to
                                // 3, 5 above that, and 8 at zero or less. A missing conference row
                                // gives 5, and any other ranking type leaves 0.
                                LibMETIER.Classements.ClassementConference classement_conference = Classements_SVC.RechercherClassementConference(competition.Id, classement.IdEquipe, phasemoinsUn.Id, classement.Annee);
                                if (classement_conference != null)
                                {
                                    ConferenceChampionnat conf = Competitions.Clubs.CompetitionsClubs_SVC.RechercherConferenceParId(classement_conference.Conference);
                                    int position_actuelle_dans_la_conf = classement_conference.PositionConference - conf.NombreEquipesPlayoffs;
                                    if (position_actuelle_dans_la_conf > 0)
                                    {
                                        if (position_actuelle_dans_la_conf <= 3)
                                        {
                                            satinit = 8;
                                        }
                                        else
                                        {
                                            satinit = 5;
                                        }
                                    }
                                    else
                                    {
                                        satinit = 8;
                                    }
                                }
                                else
                                {
                                    satinit = 5;
                                }
                                break;
                        }                        
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteObjectifQualificationPhase"));
            }
            return satinit;
        }

        /// <summary>
        /// determine la note de l'objectif ventre mou
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="classement"></param>
        /// <param name="obj"></param>
        /// <param name="_classements"></param>
        /// <returns></returns>
        private static float RechercherLaNoteObjectifVentreMou(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                bool pasTrouve = false;
                short annee = Calculs.GetAnneeDebut();
                // Relegation rules drive this mark, not promotion rules.
                List<CompetitionRelegationPromotion> liste = competition.Regles.RechercherRelegations();
                int classementEquipeActuelle = 10000;
                for (int i = 0; i < liste.Count && !pasTrouve; i++)
                {                    
                    LibMETIER.Classements.Classement cl = classement;
                    if (liste[i].OrdrePhase != 255)
                    {
                        // Non-final rules read the team's ranking in that phase, taken from
                        // ListePhases by order.
                        cl = Classements_SVC.RechercherLeClassementDeLEquipe(competition.Regles.ListePhases[liste[i].OrdrePhase], annee, obj.Id_equipe);
                    }
                    int position = liste[i].RechercherPosition(liste[i].OrdrePhase == 255 ? _classements.Count : competition.Regles.ListePhases[liste[i].OrdrePhase].NombreEquipesTotal, 0);
                    if (cl != null && position == cl.Position)
                    {
                        if (competition is CompetitionInternationale)
                        {
                            var liste_dirigeants = _classements.Select(u => new { IdEquipe = u.IdEquipe, Renomee = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(u.IdEquipe).Renomee }).OrderByDescending(u => u.Renomee).ToList();
                            if(((liste_dirigeants.Count-1) - liste_dirigeants.FindIndex(u => u.IdEquipe == obj.Id_equipe)) < liste.Count)
                            {
                                note = 8;
                            }
                            else
                            {
                                note = 5;
                            }
                        }
                        else
                        {
                            var liste_dirigeants = _classements.Select(u => new { IdEquipe = u.IdEquipe, Budget = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(u.IdEquipe).Budget }).OrderByDescending(u => u.Budget).ToList();
                            if(((liste_dirigeants.Count-1) - liste_dirigeants.FindIndex(u => u.IdEquipe == obj.Id_equipe)) < liste.Count)
                            {
                                note = 8;
                            }
                            else
                            {
                                note = 5;
                            }
                        }
                        
                        pasTrouve = true;
                    }
                    else if (cl != null && (position - cl.Position) < classementEquipeActuelle)
                    {
                        // Here the gap is measured the other way round: places above the
                        // relegation position. A team below the position has a negative gap.
                        classementEquipeActuelle = position - cl.Position;
                    }
                }
                // A team sitting exactly on a relegation position ends with 5.
                if (pasTrouve)
                {
                    note = 5;
                }
                else if (liste.Count > 0)
                {
                    // Missed with rules present: a gap of 1 or less (or below the position) gives
                    // 8, 2 to 3 gives 10, 4 to 6 gives 13 outside the top two, and anything else
                    // gives 17. Example: with the position at 18 of 20, a 14th-placed team has gap
                    // 4 and gets 13.
                    if (classementEquipeActuelle <= 1)
                    {
                        note = 8;
                    }
                    else if (classementEquipeActuelle < 4)
                    {
                        note = 10;
                    }
                    else if (classement.Position > 2 && classementEquipeActuelle < 7)
                    {
                        note = 13;
                    }
                    else if (classement.Position <= 2 || classementEquipeActuelle <= _classements.Count)
                    {
                        note = 17;
                    }
                }
                else
                {
                    // With no relegation rules, the distance from the bottom is used with the same
                    // bands. Example: with 20 teams, 18th gives 2 and 10.
                    int position_barage_relegation = (_classements.Count - classement.Position);
                    if (position_barage_relegation <= 1)
                    {
                        note = 8;
                    }
                    else if (position_barage_relegation < 4)
                    {
                        note = 10;
                    }
                    else if (classement.Position > 2 && position_barage_relegation < 7)
                    {
                        note = 13;
                    }
                    else if (classement.Position <= 2 || position_barage_relegation <= _classements.Count)
                    {
                        note = 17;
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteObjectifVentreMou"));
            }
            return note;
        }
        /// <summary>
        /// Determine la note de l'objectif non relegation
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="classement"></param>
        /// <param name="obj"></param>
        /// <param name="_classements"></param>
        /// <returns></returns>
        private static float RechercherLaNoteObjectifNonRelegable(Competition competition, ClassementFinal classement, Objectif obj, List<ClassementFinal> _classements)
        {
            float note = 0;
            try
            {
                short annee = Calculs.GetAnneeDebut();
                // Rules are tried in order, and the loop stops at the first relegation position
                // the team holds exactly.
                List<CompetitionRelegationPromotion> liste = competition.Regles.RechercherRelegations();
                bool pasTrouve = false;
                int classementEquipeActuelle = 10000;
                for (int i = 0; i < liste.Count && !pasTrouve; i++)
                {
                    LibMETIER.Classements.Classement cl = classement;
                    if (liste[i].OrdrePhase != 255)
                    {
                        cl = Classements_SVC.RechercherLeClassementDeLEquipe(competition.Regles.RechercherPhaseDepuisIndex(liste[i].OrdrePhase), annee, obj.Id_equipe);
                    }
                    int position = liste[i].RechercherPosition(liste[i].OrdrePhase == 255 ? _classements.Count : competition.Regles.ListePhases[liste[i].OrdrePhase].NombreEquipesTotal, 0);
                    if (cl != null && position == cl.Position)
                    {
                        // On an exact relegation hit, all final-ranking teams are ordered by
                        // renown (international) or budget (otherwise), highest first. Count - 1
                        // minus the team's index is the number of teams ranked below it.
                        if (competition is CompetitionInternationale)
                        {
                            var liste_dirigeants = _classements.Select(u => new { IdEquipe = u.IdEquipe, Renomee = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(u.IdEquipe).Renomee }).OrderByDescending(u => u.Renomee).ToList();
                            // If that number is at most the number of relegation rules, the mark
                            // is 8; otherwise it is 5. Example: with 20 teams and 3 rules, the
                            // 18th by budget has index 17 and 2 teams below it, giving 8.
                            if(((liste_dirigeants.Count-1) - liste_dirigeants.FindIndex(u => u.IdEquipe == obj.Id_equipe)) <= liste.Count)
                            {
                                note = 8;
                            }
                            else
                            {
                                note = 5;
                            }
                        }
                        else
                        {
                            var liste_dirigeants = _classements.Select(u => new { IdEquipe = u.IdEquipe, Budget = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(u.IdEquipe).Budget }).OrderByDescending(u => u.Budget).ToList();
                            if (((liste_dirigeants.Count-1) - liste_dirigeants.FindIndex(u => u.IdEquipe == obj.Id_equipe)) <= liste.Count)
                            {
                                note = 8;
                            }
                            else
                            {
                                note = 5;
                            }
                        }
                        
                        pasTrouve = true;
                    }
                    else if (cl != null && (position - cl.Position) < classementEquipeActuelle)
                    {
                        // Places above the relegation position. The smallest value over all rules
                        // is kept.
                        classementEquipeActuelle = position - cl.Position;
                    }
                }
                if (!pasTrouve)
                {
                    if (liste.Count > 0)
                    {
                        // Missed with rules present: a gap under 3 (a negative gap included) gives
                        // 10, under 6 gives 13 outside the top two, and anything else gives 17.
                        // Example: with the position at 18, a 13th-placed team has gap 5 and gets
                        // 13.
                        if (classementEquipeActuelle < 3)
                        {
                            note = 10;
                        }
                        else if (classement.Position > 2 && classementEquipeActuelle < 6)
                        {
                            note = 13;
                        }
                        else if (classement.Position <= 2 || classementEquipeActuelle <= _classements.Count)
                        {
                            note = 17;
                        }
                    }
                    else
                    {
                        // With no rules, the distance from the bottom is used with the same bands.
                        // Example: with 20 teams, 17th gives 3 and 13, and 10th gives 10 and 17.
                        int position_barage_relegation = (_classements.Count - classement.Position);
                        if (position_barage_relegation < 3)
                        {
                            note = 10;
                        }
                        else if (classement.Position > 2 && position_barage_relegation < 6)
                        {
                            note = 13;
                        }
                        else if (classement.Position <= 2 || position_barage_relegation <= _classements.Count)
                        {
                            note = 17;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaNoteObjectifNonRelegable"));
            }
            return note;
        }
        private static bool EstCeQueLEquipeEstReleguee(Competition competition, LibMETIER.Classements.Classement classement, Objectif obj, List<ClassementFinal> _classements)
        {
            bool vrai = false;
            try
            {
                short annee = Calculs.GetAnneeDebut();
                List<CompetitionRelegationPromotion> liste = competition.Regles.RechercherPromotions().Where<CompetitionRelegationPromotion>(u => u.IdCompetitionFuture == obj.IdCompetitionObjectifCoach).ToList<CompetitionRelegationPromotion>();
                int classementEquipeActuelle = 0;
                for (int i = 0; i < liste.Count && !vrai; i++)
                {
                    LibMETIER.Classements.Classement cl = classement;
                    if (liste[i].OrdrePhase != 255)
                    {
                        cl = Classements_SVC.RechercherLeClassementDeLEquipe(competition.Regles.ListePhases[liste[i].OrdrePhase], annee, obj.Id_equipe);
                    }
                    int position = liste[i].RechercherPosition(liste[i].OrdrePhase == 255 ? _classements.Count : competition.Regles.ListePhases[liste[i].OrdrePhase].NombreEquipesTotal, 0);
                    if (cl != null && position == cl.Position)
                    {
                        vrai = true;
                    }
                    else if (cl != null && (cl.Position - position) > classementEquipeActuelle)
                    {
                        classementEquipeActuelle = position - cl.Position;
                    }
                }

            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLEquipeEstReleguee"));
            }
            return vrai;
        }

        /// <summary>
        /// En fonction de l'écart avec l'objectif du dirigeant modifie en postif ou en negatif la note objetcif si l'objectif est bien realisé ou non.
        /// Prend en compte le caractère vantard du dirigeant.
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="classement"></param>
        /// <param name="obj"></param>
        /// <param name="_objectifsSTA"></param>
        /// <param name="_classements"></param>
        /// <returns></returns>
        private static float DeterminerLInFluenceDeLArrogance(Competition competition, ClassementFinal classement, Objectif obj, List<ObjectifCompetition> _objectifsSTA, List<ClassementFinal> _classements, float note_reussite_objectifs)
        {
            float note = 0;
            try
            {
                // Indices in the candidate list. FindIndex gives -1 for a goal that is not in the
                // list.
                int position_objectif_coach = _objectifsSTA.FindIndex(u => u.TypeObjectif == obj.Objectif_coach && u.OrdrePhaseObjectif == obj.OrdrePhaseObjectifCoach && u.IdCompetitionObjectif == obj.IdCompetitionObjectifCoach);
                // Despite its name, this holds the board goal's index minus the coach goal's
                // index.
                int position_objectif_dirigeant = _objectifsSTA.FindIndex(u => u.TypeObjectif == obj.Objectif_dirigeant && u.OrdrePhaseObjectif == obj.OrdrePhaseObjectif && u.IdCompetitionObjectif == obj.IdCompetitionObjectif) - position_objectif_coach;
                // Coach goal met (base mark 10 or more): the bonus equals the index distance,
                // whichever way it points. Example: board at index 1 and coach at index 4 give 3.
                if (note_reussite_objectifs >= 10)
                {
                    note = (float)System.Math.Abs(position_objectif_dirigeant);
                }
                else if (position_objectif_dirigeant != 0)
                {
                    //on recalcul l'objectif final atteint pour determiner si oui ou non les dirigeants ont bluffé ou pas en demandant + que c'est possible
                    if (DeterminerLaNoteDeReussiteDeLObjectif(obj.Objectif_dirigeant, obj, competition, classement, _classements) >= 10)
                    {
                        // Coach goal missed but board goal met: the distance minus 2. Example: a
                        // distance of 3 gives 1, and a distance of 1 gives -1.
                        position_objectif_dirigeant -= 2;
                        note = (float)position_objectif_dirigeant;
                    }
                    else
                    {
                        // Both goals missed gives -2. Identical goals with a missed coach goal
                        // give 0.
                        note = -2;
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DeterminerLInFluenceDeLArrogance"));
            }
            // Clamped to -3..3 before being added to the base mark.
            if (note > 3)
            {
                note = 3;
            }
            else if (note < -3)
            {
                note = -3;
            }
            return note;
        }

        /// <summary>
        /// Definit un objectif pour une compet coupe
        /// </summary>
        /// <returns></returns>
        private static byte DefinirObjectifCoupe(int equipe, CompetitionCoupe compet)
        {
            return 0;
        }

        /// <summary>
        /// On clacule juste l'augmentation du budget gagné en fonction des objectifs de happuis avec les nouveaux promus
        /// </summary>
        /// <param name="objectif"></param>
        private static void DefinirLeBudgetApresChangementDObjectif(Objectif objectif)
        {
            try
            {
                Equipe eq = Equipes_SVC.RechercherEquipeParId(objectif.Id_equipe);
                // Candidates for the competition's current advancement, with a type 0 entry
                // appended if none is present, so a type 0 goal still has an index.
                List<ObjectifCompetition> objs = Objectifs_SVC.RechercherTousLesObjectifsPossiblePourUneCompetition(Competitions_SVC.RechercherCompetitionParId(objectif.IdCompetition), true);
                int pos_obj_4_accorde = objs.FindIndex(u => u.TypeObjectif == objectif.Objectif_coach && u.OrdrePhaseObjectif == objectif.OrdrePhaseObjectifCoach && u.IdCompetitionObjectif == objectif.IdCompetitionObjectifCoach);
                // Board index minus coach index. Only a positive value, meaning the board goal is
                // listed after the coach goal, changes the budget, and only for a club.
                int pos_obj_dirigeant = objs.FindIndex(u => u.TypeObjectif == objectif.Objectif_dirigeant && u.OrdrePhaseObjectif == objectif.OrdrePhaseObjectif && u.IdCompetitionObjectif == objectif.IdCompetitionObjectif) - pos_obj_4_accorde;
                if (pos_obj_dirigeant > 0 && eq is EquipeClub)
                {
                    // Multiplier = 1 + gap/10, scaled by weight (1.1, 1, 0.9, 0.85, 0.8 for
                    // weights 1 to 5) and clamped to 1.02..1.4. Example: gap 2 at weight 1 gives
                    // 1.32; gap 1 at weight 5 gives 0.88, which is raised to 1.02.
                    double modBudget = (1 + (double)pos_obj_dirigeant / 10);
                    switch (objectif.Poid_competition)
                    {
                        case 1:
                            modBudget *= 1.1;
                            break;
                        case 2:
                            modBudget *= 1;
                            break;
                        case 3:
                            modBudget *= 0.9;
                            break;
                        case 4:
                            modBudget *= 0.85;
                            break;
                        case 5:
                            modBudget *= 0.8;
                            break;
                    }
                    if (modBudget < 1.02)
                    {
                        modBudget = 1.02;
                    }
                    else if (modBudget > 1.4)
                    {
                        modBudget = 1.4;
                    }
                    // The club's budget record is loaded only when a raise applies.
                    LibMETIER.Equipes.Clubs.Budget budget = LibSVC.Equipes.Clubs.Budgets_SVC.RechercherBudgetParEquipe(objectif.Id_equipe);
                    int ajoutBudget = 0;
                    int ajoutMasse = 0;
                    if ((eq as EquipeClub).CategorieAgeCalendrier == 0)
                    {
                        // The increase is (multiplier - 1) times the initial budget, rounded by
                        // Convert.ToInt32 to the nearest integer with halves going to even. Both
                        // the initial and the current budget grow. Example: 1.32 on 1000000 adds
                        // 320000, plus 160000 to the wage bill.
                        ajoutBudget = System.Convert.ToInt32((modBudget - 1) * budget.Budget_init);
                        budget.Budget_init += ajoutBudget;
                        budget.Budget_actuel += ajoutBudget;
                        ajoutMasse = System.Convert.ToInt32(ajoutBudget / 2d);
                        budget.Masse_salariale += ajoutMasse;
                    }
                    else
                    {
                        // Other categories add (mod - 1) times the initial budget too, with no
                        // wage bill change.
                        ajoutBudget = System.Convert.ToInt32((modBudget - 1) * budget.Budget_init);
                        budget.Budget_init += ajoutBudget;
                        budget.Budget_actuel += ajoutBudget;
                    }
                    // Club and budget data are written together after either branch.
                    LibSVC.Equipes.Clubs.Budgets_SVC.MiseAJourDYNEquipeETDYNBudget(eq as EquipeClub, budget);
                    // The mail is sent only when the rounded increase is positive. It carries both
                    // the budget and the wage-bill amounts.
                    if (ajoutBudget > 0)
                    {
                        //mail change budget
                        string destinataire = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                        string msg9 = Localisation.GetStringFromResources("SUJET_MESSAGE_111");
                        LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, destinataire, msg9, 111, 0, ajoutBudget, ajoutMasse, budget.Id_equipe, objectif.IdCompetition, 0, 0, 0, 0);
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DefinirLeBudgetApresChangementDObjectif"));
            }
        }

        /// <summary>
        /// observer(methode generque de creation des objs pour les dirigeants)
        /// </summary>
        public static List<ObjectifCompetition> RechercherTousLesObjectifsSTADUneCompetition(Competition competition, byte phase_actuelle)
        {
            // Stored candidates take precedence. Generation runs only when none are stored, and
            // the generated list is not saved here.
            List<ObjectifCompetition> liste = Objectif_DAO.RechercherTousLesObjectifsSTADUneCompetition(competition.Id);
            if (liste.Count == 0)
            {
                liste = GenererDesObjectifsSTAPourLaCompetition(competition, phase_actuelle);
            }
            // Phase 255 keeps every candidate. Any other value drops the phase goals at or before
            // that order.
            if (phase_actuelle != 255)
            {
                liste.RemoveAll(u => u.OrdrePhaseObjectif <= phase_actuelle && u.TypeObjectif == 5);//on enleve les objs qui ne sont plus possible
            }
            return liste;
        }
        /// <summary>
        /// Observer
        /// Fonction qui va reunir toutes les infos necessaires à la creation des objectifs des dirigeants
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="phase_actuelle"></param>
        /// <returns></returns>
        private static List<ObjectifCompetition> GenererDesObjectifsSTAPourLaCompetition(Competition competition, byte phase_actuelle)
        {
            List<ObjectifCompetition> liste = new List<ObjectifCompetition>();
            // The first entry is the victory goal for phase 255 with threshold 3, so teams ranked
            // 1 to 3 can receive it when no lower threshold matches them.
            liste.Add(new ObjectifCompetition(competition.Id, 255, 7, 3, 0));//pour les victoires competitions
            //recherche des promo
            List<CompetitionRelegationPromotion> promotions = competition.Regles.RechercherPromotions();
            if (promotions.Count > 0)
            {
                //compter le nombre de relegable le plus grand pour la nvx division
                //pour etre certain de passer les relegables d'odines on ajoute x places
                short nb = 0;
                // The threshold is the largest position any promotion rule returns, plus 3.
                // Example: rules at positions 2 and 3 give 6.
                for (int i = 0; i < promotions.Count; i++)
                {
                    // A final-ranking rule (255) counts every team of the competition, which the
                    // first phase holds.
                    short z = promotions[i].RechercherPosition((int)competition.Regles.ListePhases[promotions[i].OrdrePhase == 255 ? 0 : promotions[i].OrdrePhase].NombreEquipesTotal,0);
                    if (z > nb)
                    {
                        nb = z;
                    }
                }
                nb += 3;
                // A single promotion candidate, tied to the first rule's phase and future
                // competition.
                liste.Add(new ObjectifCompetition(competition.Id, promotions[0].OrdrePhase, 8, nb, promotions[0].IdCompetitionFuture));//pour les promotion
            }
            //pour l'objectif de qual Pays(phase)
            int qualificationPays = 0;
            // Phase goals run from the last phase down to just after phase_actuelle (after the
            // first phase when 255 asks for all goals). Each tier covers the new places that phase
            // opens. Example: phases of 4 and 8 teams give tiers 4 then 4.
            for (int i = competition.Regles.ListePhases.Count - 1; i > (phase_actuelle == 255 ? 0 : phase_actuelle); i--)
            {
                liste.Add(new ObjectifCompetition(competition.Id, (byte)i, 5, (short)(competition.Regles.ListePhases[i].NombreEquipesTotal - qualificationPays), competition.Id));
                qualificationPays = competition.Regles.ListePhases[i].NombreEquipesTotal;//on y arrive
            }
            //recherche des relagable/eliminatiosn en championnat normalement sa fonctione
            List<CompetitionRelegationPromotion> relegations = competition.Regles.RechercherRelegations();
            if (relegations.Count > 0)
            {
                //compter le nombre de relegable le plus grand pour la nvx division
                //pour etre certain de passer les relegables d'odines on ajoute x places
                short nb = 0;
                for (int i = 0; i < relegations.Count; i++)
                {
                    // Same scan for relegation rules, with a margin of 10. Example: a rule at
                    // position 18 gives 28.
                    short z = relegations[i].RechercherPosition((int)competition.Regles.ListePhases[relegations[i].OrdrePhase == 255 ? 0 : relegations[i].OrdrePhase].NombreEquipesTotal,0);
                    if (z > nb)
                    {
                        nb = z;
                    }
                }
                nb += 10;
                // A single maintenance candidate of type 2, tied to the first relegation rule's
                // phase and future competition.
                liste.Add(new ObjectifCompetition(competition.Id, relegations[0].OrdrePhase, 2, nb, relegations[0].IdCompetitionFuture));//pour les maintiens
            }
            return liste;
        }
        /// <summary>
        /// on recherche l'objectif sta en fonction de sa renomee(important pour les dirigeants(et des coachs))
        /// </summary>
        /// <param name="positionRenomee"></param>
        /// <param name="objectifsSTA"></param>
        /// <returns></returns>
        private static ObjectifCompetition RechercherObjectifSTAEnFonctionDeLaRenomee(int positionRenomee, List<ObjectifCompetition> objectifsSTA)
        {
            // Picks the smallest threshold at or above the rank. OrderBy is stable, so among equal
            // thresholds the earlier list entry wins. Returns null when every threshold is below
            // the rank. Example: with thresholds 3, 6 and 28, rank 4 gives the 6 candidate and
            // rank 30 gives null.
            return objectifsSTA.Where<ObjectifCompetition>(u => u.PositionBudgetOuRenomee >= positionRenomee).OrderBy<ObjectifCompetition, short>(u => u.PositionBudgetOuRenomee).FirstOrDefault<ObjectifCompetition>();
        }

        /// <summary>
        /// On recherche l'objectif STA en fonction du budget de l'équipe?
        /// </summary>
        /// <param name="positionBudget"></param>
        /// <param name="objectifsSTA"></param>
        /// <returns></returns>
        private static ObjectifCompetition RechercherObjectifSTAEnFonctionDuBudget(int positionBudget, List<ObjectifCompetition> objectifsSTA)
        {
            // Same selection as the renown search, applied to a budget or average rank.
            ObjectifCompetition obj = objectifsSTA.Where<ObjectifCompetition>(u=> u.PositionBudgetOuRenomee >= positionBudget).OrderBy<ObjectifCompetition, short>(u => u.PositionBudgetOuRenomee).FirstOrDefault<ObjectifCompetition>();
            if (obj == null)
            {
                // Fallback: a type 0 candidate whose threshold is the rank itself. It needs at
                // least one candidate in the list to borrow its competition id.
                obj = new ObjectifCompetition(objectifsSTA[0].IdCompetition, 0, 0, (short)positionBudget, 0);
            }
            return obj;
        }
    }
}
