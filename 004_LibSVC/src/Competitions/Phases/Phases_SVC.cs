using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibCONSTANTES.Calendriers;
using LibDAO.Competitions.Regles;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles.Phases;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Nationales;
using LibSVC.Equipes;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Phases
{
    /// <summary>
    /// Ce que les phases d'une compétition partagent : d'où viennent leurs équipes, la fin d'une
    /// phase et le début de la suivante, les noms des groupes, les descriptions et les messages
    /// </summary>
    public static class Phases_SVC
    {
        private const string nomClasse = "Phases_SVC";

        #region Chargement

        /// <summary>
        /// Les espaces de noms des classes de phases que STA_competition_phases.classe_phase nomme
        /// </summary>
        private static readonly string[] ESPACES_DES_PHASES = { "LibSVC.Competitions.Phases.PhasesClassements.", "LibSVC.Competitions.Phases.PhasesEliminations." };

        /// <summary>
        /// Charge les phases de la compétition (STA_competition_phases, chacune de la classe que
        /// classe_phase nomme ; les phases inactives sont les anciennes phases) avec leur tableau, leurs
        /// équipes qualifiées d'office, leurs jours de match, leurs coupures, les noms de leurs tours
        /// et les compétitions qu'elles attendent ; puis ses périodes de recrutement
        /// </summary>
        public static void ChargerLesPhases(Competition competition, SQLiteConnection connexion)
        {
            try
            {
                competition.Regles.ListePhases = new List<PhaseCompetition>();
                competition.Regles.ListeAnciennesPhases = new List<PhaseCompetition>();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM STA_competition_phases WHERE id_competition = @id ORDER BY ordre", connexion))
                {
                    commande.Parameters.AddWithValue("@id", competition.Id);
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string classe = Convert.ToString(reader["classe_phase"]);
                            Type type = ESPACES_DES_PHASES.Select(u => typeof(Phases_SVC).Assembly.GetType(u + classe)).FirstOrDefault(u => u != null);
                            if (type == null)
                            {
                                Monitoring.Error("Phase " + classe + " inconnue", nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                                continue;
                            }
                            PhaseCompetition phase = (PhaseCompetition)Activator.CreateInstance(type, reader);
                            ChargerLesElementsDeLaPhase(phase, connexion);
                            if (phase.IsActive)
                                competition.Regles.ListePhases.Add(phase);
                            else
                                competition.Regles.ListeAnciennesPhases.Add(phase);
                        }
                        reader.Close();
                    }
                }
                competition.Regles.ListePeriodesRecrutement = PeriodesRecrutement_DAO.RechercherLesPeriodesDeRecrutement(competition.Id);
                competition.Regles.ListePeriodesRecrutementTheoriques = PeriodesRecrutement_DAO.RechercherLesPeriodesDeRecrutementTheoriques(competition.Id);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Lit les lignes d'une table de la phase (id_phase) et les ajoute à la phase
        /// </summary>
        private static void LireLesLignesDeLaPhase(PhaseCompetition phase, SQLiteConnection connexion, string table, Action<SQLiteDataReader> ajout)
        {
            using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM " + table + " WHERE id_phase = @id_phase", connexion))
            {
                commande.Parameters.AddWithValue("@id_phase", phase.Id);
                using (SQLiteDataReader reader = commande.ExecuteReader())
                {
                    while (reader.Read())
                        ajout(reader);
                    reader.Close();
                }
            }
        }

        private static void ChargerLesElementsDeLaPhase(PhaseCompetition phase, SQLiteConnection connexion)
        {
            LireLesLignesDeLaPhase(phase, connexion, "STA_competition_phase_brackets", r => phase.AjouterUnBracket(new CompetitionBracket(r)));
            LireLesLignesDeLaPhase(phase, connexion, "STA_competition_equipes_qualifiees", r => phase.AjouterEquipeQualifiee(new CompetitionEquipeQualifiee(r)));
            LireLesLignesDeLaPhase(phase, connexion, "STA_competition_jours_match", r => phase.AjouterUnJourDeMatch(new CompetitionJourDeMatch(Convert.ToByte(r["ordre"]), Convert.ToByte(r["tour"]),
                Convert.ToInt32(r["index_match"]), Convert.ToInt32(r["groupe"]), Convert.ToInt32(r["id_conference"]), (DayOfWeek)Convert.ToInt32(r["jour_semaine"]))));
            LireLesLignesDeLaPhase(phase, connexion, "STA_competition_coupures", r => phase.AjouterUneCoupure(new CompetitionCoupure(Convert.ToInt32(r["journee"]), Convert.ToByte(r["tour"]),
                Convert.ToByte(r["jour_debut"]), Convert.ToByte(r["mois_debut"]), Convert.ToByte(r["jour_fin"]), Convert.ToByte(r["mois_fin"]))));
            LireLesLignesDeLaPhase(phase, connexion, "STA_competition_noms_tours", r => phase.AjouterNomTour(new CompetitionNomTour(Convert.ToByte(r["tour"]), Convert.ToString(r["cle_localisation"]))));
            LireLesLignesDeLaPhase(phase, connexion, "STA_competition_a_attendre", r => phase.AjouterCompetitionAAttendre(new CompetitionAAttendre(Convert.ToInt32(r["id_competition_a_attendre"]))));
        }

        #endregion

        #region Enchaînement des phases

        /// <summary>
        /// Termine la phase : la phase suivante commence (si elle n'attend pas d'autres compétitions),
        /// ou, après la dernière phase, le classement final de la compétition est fait
        /// </summary>
        public static void TerminerUnePhase(int id_competition, int id_phase)
        {
            try
            {
                Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
                PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisId(id_phase);
                if (phase == null)
                    return;

                phase.TerminerPhase();

                PhaseCompetition phase_suivante = competition.Regles.RechercherPhaseDepuisIndex((byte)(phase.Ordre + 1));
                if (phase_suivante != null)
                {
                    Competitions_SVC.UpdateAvancementChampionnat(id_competition, phase_suivante.Ordre);
                    if (!EstCeQueLaPhaseDoitAttendre(phase_suivante))
                        phase_suivante.CreerCalendrierPhase(competition);
                }
                else
                {
                    Classements_SVC.CreerLeClassementFinal(competition);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Vrai si une compétition que la phase attend n'a pas encore fini sa saison
        /// </summary>
        public static bool EstCeQueLaPhaseDoitAttendre(PhaseCompetition phase)
        {
            return phase.ListeCompetitionsAAttendre.Any(u => Competitions_SVC.RechercherAvancementDeLaCompetition(u.Id) != (byte)NiveauClassementFinal.ApresJouerTousLesMatchs);
        }

        /// <summary>
        /// Commence les phases qui attendaient d'autres compétitions, une fois celles-ci finies : la
        /// phase en cours d'une compétition sans match à jouer qui n'attend plus rien reçoit son calendrier
        /// </summary>
        public static void VerifierLesCompetitionsQuiAttendent()
        {
            try
            {
                foreach (Competition competition in Competitions_SVC.RechercherToutesLesCompetitions())
                {
                    byte avancement = Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id);
                    PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisIndex(avancement);
                    if (phase == null || phase.ListeCompetitionsAAttendre.Count == 0 || EstCeQueLaPhaseDoitAttendre(phase))
                        continue;
                    if (Calendrier_SVC.RechercherMatchSelonCompetition(competition.Id, phase.Id).Count == 0)
                        phase.CreerCalendrierPhase(competition);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// L'ordre de la dernière phase de la compétition
        /// </summary>
        public static byte RechercherLOrdreDeLaDernierePhaseDUneCompetition(int id_competition)
        {
            Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
            return competition != null && competition.Regles.ListePhases.Count > 0 ? competition.Regles.ListePhases.Max(u => u.Ordre) : (byte)0;
        }

        /// <summary>
        /// Le décalage des objectifs de budget et de renommée pour la phase de cet ordre : le nombre
        /// d'équipes qui n'y entrent que qualifiées d'office par d'autres compétitions (0 sans cette phase)
        /// </summary>
        public static int RechercherDecalageBudget(Competition competition, byte ordre_phase)
        {
            PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisIndex(ordre_phase);
            return phase == null ? 0 : phase.ListeEquipesQualifiees.Count(u => u.IdCompetitionOrigine != competition.Id);
        }

        #endregion

        #region Equipes qualifiées

        /// <summary>
        /// Les équipes du championnat pour sa première phase, celles que la phase précédente qualifie pour les suivantes
        /// </summary>
        public static List<int> RechercherLesEquipesQualifieesDebutDepuisLeChampionnat(PhaseCompetition phase, Competition competition)
        {
            List<int> equipes = new List<int>();
            try
            {
                PhaseCompetition phase_precedente = phase.Ordre > 0 ? competition.Regles.RechercherPhaseDepuisIndex((byte)(phase.Ordre - 1)) : null;
                if (phase_precedente == null)
                    equipes = CompetitionsClubs_SVC.RechercherEquipesIdParChampionnat(competition.Id);
                else
                    equipes = phase_precedente.RechercherLesEquipesQualifieesALaFin(competition).SelectMany(u => u).Distinct().ToList();
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            return equipes;
        }

        /// <summary>
        /// Les équipes déjà qualifiées, puis celles que d'autres compétitions qualifient d'office pour
        /// la phase : l'équipe à la place dite de la phase (ou du classement final) de sa compétition
        /// d'origine ; l'équipe de référence, quand elle est donnée, est placée en tête
        /// </summary>
        public static List<int> RechercherLesEquipesQualifieesDepuisUneAutreCompetition(Competition competition, PhaseCompetition phase, int id_equipe_reference, List<int> equipes_deja_qualifiees, short annee, List<CompetitionEquipeQualifiee> equipes_qualifiees)
        {
            List<int> equipes = new List<int>();
            try
            {
                if (id_equipe_reference > 0)
                    equipes.Add(id_equipe_reference);
                equipes.AddRange(equipes_deja_qualifiees.Where(u => !equipes.Contains(u)));
                foreach (CompetitionEquipeQualifiee qualifiee in equipes_qualifiees.OrderBy(u => u.PositionOrigine))
                {
                    int id_equipe = RechercherLEquipeQualifiee(qualifiee, annee, equipes);
                    if (id_equipe > 0 && !equipes.Contains(id_equipe))
                        equipes.Add(id_equipe);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            return equipes;
        }

        /// <summary>
        /// L'équipe qu'une qualification d'office désigne : à sa place dans la phase d'origine, ou au
        /// classement final de la compétition d'origine quand la phase n'y existe pas (celui de la saison passée
        /// pour une compétition de clubs, qui l'écrit sous l'année où sa saison commence) ; 0 si personne
        /// </summary>
        private static int RechercherLEquipeQualifiee(CompetitionEquipeQualifiee qualifiee, short annee, List<int> deja_qualifiees)
        {
            Competition origine = Competitions_SVC.RechercherCompetitionParId(qualifiee.IdCompetitionOrigine);
            if (origine == null)
                return 0;
            PhaseCompetition phase_origine = origine.Regles.RechercherPhaseDepuisIndex(qualifiee.PhaseOrigine);
            if (phase_origine != null)
                return Classements_SVC.RechercherEquipeIdClassementDepuisPosition(phase_origine, qualifiee.PositionOrigine, 0, annee, qualifiee.IdConferenceOrigine, qualifiee.GroupeOrigine);
            // Sans phase, la place du classement final : la première équipe à partir de cette place qui n'est pas déjà qualifiée
            List<ClassementFinal> classement_final = Classements_SVC.RechercherClassementFinalDepuisCompetition(origine.Id, origine is CompetitionInternationale ? annee : (short)(annee - 1));
            ClassementFinal trouve = classement_final.Where(u => u.Position >= qualifiee.PositionOrigine && !deja_qualifiees.Contains(u.IdEquipe)).OrderBy(u => u.Position).FirstOrDefault();
            return trouve == null ? 0 : trouve.IdEquipe;
        }

        /// <summary>
        /// Les qualifications d'office, dans toutes les compétitions, dont l'origine est cette phase de la compétition
        /// </summary>
        public static List<CompetitionEquipeQualifiee> RechercherToutesLesEquipesDeLaCompetitionQuiSontQualifiees(int id_competition, byte ordre_phase)
        {
            return Competitions_SVC.RechercherToutesLesCompetitions()
                .SelectMany(u => u.Regles.ListePhases)
                .SelectMany(u => u.ListeEquipesQualifiees)
                .Where(u => u.IdCompetitionOrigine == id_competition && u.PhaseOrigine == ordre_phase)
                .ToList();
        }

        /// <summary>
        /// L'équipe qui occupe une place du tableau : celle qui finit à la place dite du classement de
        /// la phase précédente, le vainqueur ou le perdant d'une série du tour précédent, ou l'équipe
        /// qualifiée d'office ; 0 si elle n'est pas encore connue
        /// </summary>
        public static int RechercherIdEquipeQualifieeDepuisBracket(PhaseCompetition phase, CompetitionBracket bracket, PhaseCompetition phase_precedente, short annee, List<int> equipes_qualifiees)
        {
            int id_equipe = 0;
            try
            {
                switch (bracket.TypeProvenanceEquipes)
                {
                    case TypesOrigineEquipesMatchsCompetition.Winner:
                    case TypesOrigineEquipesMatchsCompetition.Loser:
                        id_equipe = RechercherLIssueDeLaSerie(phase, bracket.TourPrecedent, bracket.IndexMatchPrecedent, bracket.IdConference, annee, bracket.TypeProvenanceEquipes == TypesOrigineEquipesMatchsCompetition.Winner);
                        break;
                    case TypesOrigineEquipesMatchsCompetition.Terminer:
                        CompetitionEquipeQualifiee qualifiee = phase.ListeEquipesQualifiees.FirstOrDefault(u => u.Id == bracket.IdEquipeQualifiee);
                        if (qualifiee != null)
                            id_equipe = RechercherLEquipeQualifiee(qualifiee, annee, equipes_qualifiees);
                        break;
                    default:
                        PhaseCompetition phase_origine = phase_precedente;
                        if (bracket.IdCompetitionEquipeQualifiee > 0 && bracket.IdCompetitionEquipeQualifiee != phase.IdCompetition)
                        {
                            Competition origine = Competitions_SVC.RechercherCompetitionParId(bracket.IdCompetitionEquipeQualifiee);
                            phase_origine = origine == null ? null : origine.Regles.RechercherPhaseDepuisIndex(bracket.OrdrePhase);
                        }
                        if (phase_origine != null)
                            id_equipe = Classements_SVC.RechercherEquipeIdClassementDepuisPosition(phase_origine, bracket.PositionEquipePhasePrecedente, 0, annee, bracket.IdConference, bracket.GroupeEquipePhasePrecedente);
                        else if (bracket.PositionEquipePhasePrecedente > 0 && bracket.PositionEquipePhasePrecedente <= equipes_qualifiees.Count)
                            id_equipe = equipes_qualifiees[bracket.PositionEquipePhasePrecedente - 1];
                        break;
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            return id_equipe;
        }

        /// <summary>
        /// Le vainqueur de la série du tour précédent qui mène à cette place du tableau
        /// </summary>
        public static int RechercherIdEquipeQualifieeDepuisBracketDepuisTourPrecedent(PhaseCompetition phase, CompetitionBracket bracket, short annee, int id_conference = 0)
        {
            return RechercherLIssueDeLaSerie(phase, bracket.TourPrecedent, bracket.IndexMatchPrecedent, id_conference > 0 ? id_conference : bracket.IdConference, annee, true);
        }

        /// <summary>
        /// Le vainqueur (ou le perdant) d'une série de playoffs : l'équipe qui a gagné le plus de ses matchs joués, aux points
        /// marqués à égalité de victoires (une série aller-retour se joue aux points, comme Competitions_SVC.VerifierPlay la règle) ; 0 sans match joué
        /// </summary>
        private static int RechercherLIssueDeLaSerie(PhaseCompetition phase, byte tour, byte index_match, int id_conference, short annee, bool vainqueur)
        {
            // Pour chaque équipe { ses victoires, ses points }
            Dictionary<int, int[]> victoires = new Dictionary<int, int[]>();
            foreach (PlayoffsCorrespondance correspondance in Calendrier_SVC.RechercherMatchsPlayoffsEnFonctionDuTourEtDeLaSerie(tour, index_match, phase.IdCompetition, annee, id_conference, phase.Id))
            {
                CalendrierMatch match = Calendrier_SVC.RechercherMatchParId(correspondance.IdMatch);
                if (match == null || Calendrier_SVC.RechercherCountResultat(match.IdMatch) == 0)
                    continue;
                int[] score = Calendrier_SVC.RechercherResultatMatch(match.IdMatch);
                int gagnant = score[0] > score[1] ? match.EquipeHome : match.EquipeAway;
                foreach (int equipe in new[] { match.EquipeHome, match.EquipeAway })
                    if (!victoires.ContainsKey(equipe))
                        victoires[equipe] = new int[2];
                victoires[gagnant][0]++;
                victoires[match.EquipeHome][1] += score[0];
                victoires[match.EquipeAway][1] += score[1];
            }
            if (victoires.Count == 0)
                return 0;
            List<KeyValuePair<int, int[]>> ordre = victoires.OrderByDescending(u => u.Value[0]).ThenByDescending(u => u.Value[1]).ToList();
            return vainqueur ? ordre.First().Key : ordre.Last().Key;
        }

        /// <summary>
        /// Avant un match, où en est l'équipe : dans une phase à élimination { ses victoires dans la
        /// série, celles de l'adversaire, le tour, le numéro du match dans la série } ; dans une phase
        /// classée { sa place, le nombre d'équipes classées, 0, 0 }
        /// </summary>
        public static int[] RechercherLaSituationDUneEquipeAvantUnMatch(Competition competition, Equipe equipe, PhaseCompetition phase, CalendrierMatch match)
        {
            int[] situation = new int[4];
            try
            {
                short annee = Calculs.GetAnneeDebut();
                if (phase is PhaseElimination)
                {
                    PlayoffsCorrespondance correspondance = Calendrier_SVC.RechercherPlayoffsCorrespondance(match.IdMatch);
                    if (correspondance != null)
                    {
                        foreach (PlayoffsCorrespondance autre in Calendrier_SVC.RechercherMatchsPlayoffsEnFonctionDuTourEtDeLaSerie(correspondance.Tour, correspondance.IndexMatch, competition.Id, correspondance.Annee, correspondance.Conference, phase.Id))
                        {
                            if (Calendrier_SVC.RechercherCountResultat(autre.IdMatch) == 0)
                                continue;
                            CalendrierMatch joue = Calendrier_SVC.RechercherMatchParId(autre.IdMatch);
                            int[] score = Calendrier_SVC.RechercherResultatMatch(autre.IdMatch);
                            int gagnant = score[0] > score[1] ? joue.EquipeHome : joue.EquipeAway;
                            situation[gagnant == equipe.IdEquipe ? 0 : 1]++;
                        }
                        situation[2] = correspondance.Tour;
                        situation[3] = correspondance.MatchNb;
                    }
                }
                else
                {
                    situation[0] = Classements_SVC.RechercherClassementEquipe(phase, equipe.IdEquipe, annee);
                    situation[1] = Classements_SVC.RechercherTousLesClassementsDeLaPhase(phase).Count;
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            return situation;
        }

        #endregion

        #region Noms et descriptions

        /// <summary>
        /// Le nom d'un groupe de la phase : une lettre (A pour le premier groupe de la phase) ou, selon
        /// le type de nommage des groupes, son numéro
        /// </summary>
        public static string RechercherLeNomDuGroupe(int groupe, PhaseCompetition phase)
        {
            int rang = groupe - (phase.NumeroDepartGroupes > 0 ? phase.NumeroDepartGroupes : 1);
            string nom = phase.TypeNommageGroupes == 1 ? (rang + 1).ToString() : ((char)('A' + Math.Max(rang, 0))).ToString();
            return Localisation.GetStringFromResources("GROUPE") + " " + nom;
        }

        /// <summary>
        /// Le nom de la phase de cet id dans la compétition ; avec le nom de la compétition si demandé
        /// </summary>
        public static string RechercherNomDelaPhase(Competition competition, int id_phase, bool avec_competition)
        {
            PhaseCompetition phase = competition.Regles.RechercherPhaseDepuisId(id_phase);
            string nom = phase == null ? string.Empty : phase.NomPhase;
            return avec_competition ? competition.NomCompetition + " - " + nom : nom;
        }

        /// <summary>
        /// Remplace chaque marqueur de lien du texte par son texte
        /// </summary>
        public static string EnleverLesLiens(this string texte, List<LinkSentence> liens)
        {
            foreach (LinkSentence lien in liens)
                texte = texte.Replace(lien.Marqueur, lien.Texte);
            return texte;
        }

        /// <summary>
        /// D'où viennent les équipes qualifiées d'office pour la phase, compétition par compétition ;
        /// chaque compétition est un lien du texte
        /// </summary>
        public static string DescriptionGroupeeSansLienDesEquipesQualifieesDebut(PhaseCompetition phase, ref List<LinkSentence> liens)
        {
            List<string> phrases = new List<string>();
            foreach (IGrouping<int, CompetitionEquipeQualifiee> groupe in phase.ListeEquipesQualifiees.GroupBy(u => u.IdCompetitionOrigine))
            {
                Competition origine = Competitions_SVC.RechercherCompetitionParId(groupe.Key);
                if (origine == null)
                    continue;
                string marqueur = AjouterUnLien(ref liens, origine);
                int nombre = groupe.Count();
                phrases.Add(Localisation.GetStringFromResources(nombre == 1 ? "PHASE_QUALIFIE_DEPUIS_COMPETITION_SINGULIER" : "PHASE_QUALIFIES_DEPUIS_COMPETITION_PLURIEL")
                    .Replace("#nb", nombre.ToString()).Replace("#c1", marqueur));
            }
            return string.Join("<BR>", phrases);
        }

        /// <summary>
        /// Les compétitions où la phase qualifie des équipes, et combien ; chaque compétition est un lien du texte
        /// </summary>
        public static string DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(PhaseCompetition phase, ref List<LinkSentence> liens)
        {
            List<string> phrases = new List<string>();
            List<CompetitionEquipeQualifiee> qualifiees = RechercherToutesLesEquipesDeLaCompetitionQuiSontQualifiees(phase.IdCompetition, phase.Ordre);
            foreach (Competition destination in Competitions_SVC.RechercherToutesLesCompetitions().Where(u => u.Id != phase.IdCompetition))
            {
                List<int> ids_phases = destination.Regles.ListePhases.Select(u => u.Id).ToList();
                int nombre = qualifiees.Count(u => ids_phases.Contains(u.IdPhase));
                if (nombre == 0)
                    continue;
                string marqueur = AjouterUnLien(ref liens, destination);
                phrases.Add(Localisation.GetStringFromResources(nombre == 1 ? "PHASE_QUALIFIE_POUR_COMPETITION_SINGULIER" : "PHASE_QUALIFIES_POUR_COMPETITION_PLURIEL")
                    .Replace("#nb", nombre.ToString()).Replace("#c1", marqueur));
            }
            return string.Join("<BR>", phrases);
        }

        /// <summary>
        /// Les montées et descentes qui suivent la phase, regroupées par compétition d'arrivée ; chaque compétition est un lien du texte
        /// </summary>
        public static string DescriptionGroupeeSansLienDesRelegationsPromotions(PhaseCompetition phase, ref List<LinkSentence> liens)
        {
            List<string> phrases = new List<string>();
            Competition competition = Competitions_SVC.RechercherCompetitionParId(phase.IdCompetition);
            if (competition == null)
                return string.Empty;
            foreach (IGrouping<Tuple<byte, int>, LibMETIER.Competitions.Regles.CompetitionRelegationPromotion> groupe in competition.Regles.ListeRelegationsPromotions
                .Where(u => u.OrdrePhase == phase.Ordre).GroupBy(u => new Tuple<byte, int>(u.Type, u.IdCompetitionFuture)))
            {
                Competition destination = Competitions_SVC.RechercherCompetitionParId(groupe.Key.Item2);
                string marqueur = destination == null ? string.Empty : AjouterUnLien(ref liens, destination);
                int nombre = groupe.Count();
                string cle = (groupe.Key.Item1 == 1 ? "PHASE_PROMOTIONS" : "PHASE_RELEGATIONS") + (nombre == 1 ? "_SINGULIER" : "_PLURIEL");
                phrases.Add(Localisation.GetStringFromResources(cle).Replace("#nb", nombre.ToString()).Replace("#c1", marqueur));
            }
            return string.Join("<BR>", phrases);
        }

        /// <summary>
        /// Le pays qui organise l'édition de l'année d'une compétition de sélections ; vide pour les autres compétitions
        /// </summary>
        public static string DescriptionDesOrganisateurs(Competition competition, short annee)
        {
            CompetitionInternationale internationale = competition as CompetitionInternationale;
            if (internationale == null || !internationale.AUnPaysOrganisateur)
                return string.Empty;
            int id_pays = CompetitionsNationales_SVC.RechercherLeLieuDeLaCompetition(competition.Id, annee);
            if (id_pays == 0)
                return string.Empty;
            return Localisation.GetStringFromResources("PHASE_ORGANISATEUR").Replace("#p1", Geographie.Pays_SVC.RechercherPaysParId(id_pays).NomPays);
        }

        /// <summary>
        /// Ajoute à la liste un lien vers la compétition et rend son marqueur
        /// </summary>
        private static string AjouterUnLien(ref List<LinkSentence> liens, Competition competition)
        {
            string marqueur = "#c" + (liens.Count(u => u.Marqueur.StartsWith("#c")) + 1);
            liens.Add(new LinkSentence(marqueur, competition.NomCompetition, competition));
            return marqueur;
        }

        #endregion

        #region Messages

        /// <summary>
        /// Prévient le joueur quand son équipe (club ou sélection) se qualifie pour la phase
        /// </summary>
        public static void EnvoyerUnEmailPourLaQualificationLEquipe(Competition competition, PhaseCompetition phase, int id_equipe)
        {
            try
            {
                if (id_equipe <= 0 || (id_equipe != Partie_Memoire.Equipe_id && id_equipe != Partie_Memoire.EquipeNationaleId))
                    return;
                string sujet = Localisation.GetStringFromResources("SUJET_QUALIFICATION_PHASE").Replace("#c1", competition.NomCompetition).Replace("#p1", phase.NomPhase);
                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujet, TYPE_MESSAGE_QUALIFICATION, "", competition.Id, phase.Id, id_equipe);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// A la fin de la compétition, le résumé de la saison (le vainqueur, le finaliste) est publié dans la ligue
        /// </summary>
        public static void AjouterLeMessageDeResumeDeLaCompetition(Competition competition, short annee, List<int> classement)
        {
            try
            {
                if (classement.Count == 0)
                    return;
                string sujet = Localisation.GetStringFromResources("RESUME_COMPETITION").Replace("#c1", competition.NomCompetition).Replace("#t1", Equipes_SVC.RechercherNomCourtEquipe(classement[0]));
                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, competition.Id, sujet, TYPE_INFORMATION_RESUME, classement[0], classement.Count > 1 ? classement[1] : 0, annee);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>Le type de l'email qui annonce une qualification</summary>
        private const int TYPE_MESSAGE_QUALIFICATION = 99;
        /// <summary>Le type de l'information de ligue qui résume une saison</summary>
        private const int TYPE_INFORMATION_RESUME = 30;

        #endregion
    }
}
