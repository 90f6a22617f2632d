/*
 * Detects which records one match's player statistics break or equal, and announces each one with
 * an in-game message and a simulation information item. For points, rebounds and assists, the
 * match leader is compared with the competition's single-match records, overall or for the match
 * phase, and failing that with the team's. Every other player is then compared with their own
 * records. Outside debug mode, a player announced for one statistic is skipped for the later ones.
 * The current game date and the random generator come from Partie_Memoire. Season totals before
 * and after the match are then handed to a separate totals routine.
 */
using LibCONSTANTES.Competitions;
using LibCONSTANTES.Equipes;
using LibCONSTANTES.Matchs;
using LibDAO.Equipes;
using LibDAO.Joueurs;
using LibLOCA;
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Entrainements;
using LibMETIER.Equipes;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Records;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Matchs
{
    public partial class Matchs_SVC
    {
        /// <summary>
        /// Works from the leaders down: the points, rebounds and assists leaders are each tested
        /// against the competition records and then the team records, and every remaining player is
        /// then tested against their own. The record lists arrive already loaded:
        /// recordsCompetition holds entries tagged with an IdPhase, recordsEquipe the team's
        /// entries, and recordsJoueurs each player's entries keyed by IdJoueur. Nothing is
        /// returned; the results are only the messages and information items sent along the way.
        /// </summary>
        private static void EnvoyerLesMessagesPourLesRecordsSurUnMatch(CalendrierMatch game, Competition competition,
            Equipe mon_equipe, List<JoueurMatch> _joueurs,
            List<RecordsCompetition> recordsCompetition, List<RecordsEquipe> recordsEquipe,
            Dictionary<int, List<RecordsJoueur>> recordsJoueurs)
        {
            // Envoyer le message de record pour le joueur
            try
            {
                // Left false, the debug disjuncts below never fire. Set to true, most checks
                // accept any positive value that beats a record or has none to beat, and the
                // rebounds and assists leaders are examined even when they were already announced.
                bool debug = false;

                // Collects the IdJoueur of every player announced by a leader section. The
                // rebounds and assists sections and the closing loop test it, so that one player
                // does not receive two messages about the same match.
                List<int> joueursDejaConcernes = new List<int>();
                // OrderByDescending is a stable sort, so players with equal points keep their
                // order from _joueurs and the first of them becomes the leader. With two players
                // on 22 points, only the one listed first is examined. Only index 0 of each sorted
                // list is ever read.
                List<JoueurMatch> joueursTriesParPoints = _joueurs.OrderByDescending(u => u.Stats.Points).ToList();
                // Sorted the same way on assists; the assists section reads only its first
                // element.
                List<JoueurMatch> joueursTriesParPasses = _joueurs.OrderByDescending(u => u.Stats.PassesDecisives).ToList();
                // Sorted on rebounds for the rebounds section, which likewise reads only the first
                // element.
                List<JoueurMatch> joueursTriesParRebonds = _joueurs.OrderByDescending(u => u.Stats.Rebonds).ToList();

                // RECORDS POINTS
                StatistiquesRecordJoueur record_points = null;
                // Holds the announced player's best personal points record for the message
                // details; the same variable is reassigned by every later personal lookup,
                // including the rebounds and assists ones.
                StatistiquesRecordJoueur record_points_joueur_general_general = null;
                // An empty player list skips the points section; the rebounds and assists sections
                // carry the same guard, and the closing loop then runs zero times.
                if (joueursTriesParPoints.Count > 0)
                {
                    // Stays true until a competition message has gone out for points. Only then
                    // are the team records examined, so a leader never gets both a competition and
                    // a team message for the same statistic.
                    bool trouveAtEcrit = true;

                    // Among all competition entries, whatever their phase, picks the one whose
                    // first record has the highest Valeur. Entries with a null or empty
                    // RecordPoints are filtered out beforehand, so [0] always exists on the
                    // result; when no entry qualifies the result is null, and so is the list taken
                    // from it.
                    RecordsCompetition recordPointsGeneralGeneral = recordsCompetition.Where(u => u.RecordPoints != null && u.RecordPoints.Count > 0).OrderByDescending(u => u.RecordPoints[0].Valeur).FirstOrDefault();
                    // The list can hold several records. Comparisons use its first element only,
                    // while the details payload carries all of them.
                    List<StatistiquesRecordJoueur> statsPointsGeneralGeneral = recordPointsGeneralGeneral?.RecordPoints;

                    // Same selection limited to entries whose IdPhase equals the match phase,
                    // giving the best single-match points of the current phase.
                    RecordsCompetition recordPointsGeneralPhase = recordsCompetition.Where(u => u.IdPhase == game.IdPhase && u.RecordPoints != null && u.RecordPoints.Count > 0).OrderByDescending(u => u.RecordPoints[0].Valeur).FirstOrDefault();
                    List<StatistiquesRecordJoueur> statsPointsGeneralPhase = recordPointsGeneralPhase?.RecordPoints;

                    // Changed only inside the condition below, by the assignment in its second
                    // disjunct. Because || short-circuits, it becomes true only when the overall
                    // record was not beaten. With an overall record of 40, a phase record of 30
                    // and a leader on 35, it is true; with the leader on 42 the first disjunct
                    // succeeds and it stays false.
                    bool isPhase = false;
                    // The leader must strictly beat the record and also score more than 15.
                    // Against a record of 12, a 15-point game sends nothing and a 16-point game
                    // does. The third disjunct applies only in debug mode.
                    if ((statsPointsGeneralGeneral != null && joueursTriesParPoints[0].Stats.Points > statsPointsGeneralGeneral[0].Valeur && joueursTriesParPoints[0].Stats.Points > 15) ||
                        (isPhase = statsPointsGeneralPhase != null && joueursTriesParPoints[0].Stats.Points > statsPointsGeneralPhase[0].Valeur && joueursTriesParPoints[0].Stats.Points > 15) ||
                        (debug && joueursTriesParPoints[0].Stats.Points > 0 && (statsPointsGeneralGeneral == null || joueursTriesParPoints[0].Stats.Points > statsPointsGeneralGeneral[0].Valeur))
                    )
                    {
                        // From here on the phase record replaces the overall one, so the age test,
                        // the former holder's name and the details all describe the phase record.
                        if (isPhase)
                        {
                            statsPointsGeneralGeneral = statsPointsGeneralPhase;
                        }

                        // Envoyer un message pour annoncer le record
                        string sexe = Design.Design_SVC.RechercherStringSexe(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.Sexe);
                        // The message variant is drawn at random from this list. Every
                        // announcement offers these two; the options added below bring in the more
                        // specific variants.
                        List<int> liste = new List<int>() { 1, 2 }; // Record du jour dans la competition, record personnel battu
                        // 5475 days is 15 × 365. The age variant is offered only when the record
                        // list has exactly one entry and that record is older than this.
                        if (statsPointsGeneralGeneral != null && statsPointsGeneralGeneral.Count == 1 && Partie_Memoire.DateActuelle - statsPointsGeneralGeneral[0].Date > new TimeSpan(5475, 0, 0, 0, 0)) // Record vieux de plus de 15 ans dans le championnat
                        {
                            liste.Add(5); // Record du championnat (non battu depuis plusieurs années)
                        }
                        // Requires exactly one holder, with a positive IdJoueur other than the
                        // leader, which lets the switch look that holder up by id. Adding both 3
                        // and 4, which share one message, doubles its weight. With {1, 2, 3, 4} it
                        // comes out half the time; with 5 also present, two times in five.
                        if (statsPointsGeneralGeneral != null && statsPointsGeneralGeneral.Count == 1 && statsPointsGeneralGeneral[0].IdJoueur > 0 && statsPointsGeneralGeneral[0].IdJoueur != joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur)// Record existant
                        {
                            liste.Add(3); // Record du championnat (surpassé)
                            liste.Add(4); // Record du championnat (surpassé par qqn vers la fin :D)
                        }
                        // Stays empty if the drawn value matches no case below.
                        string sujetMessage = string.Empty;
                        // Random.Next excludes its upper bound, so every position from 0 to Count
                        // − 1 is equally likely, and the index is always valid.
                        int reference = liste[Partie_Memoire.random.Next(0, liste.Count)];
                        // Each resource key gets the suffix from RechercherStringSexe to choose
                        // the matching text variant. Placeholders in the loaded text, such as #j1
                        // for the leader's NomCourt, are then replaced.
                        switch (reference)
                        {
                            case 0: // Record surpassé
                                // #j2 is filled by looking up, through Joueurs_SVC, the player
                                // whose IdJoueur is on the first record of the list.
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_0" + sexe)
                                                .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsPointsGeneralGeneral[0].IdJoueur).EtatCivil.NomCourt);
                                break;

                            case 1: // Record du jour dans la competition
                                // #c1 receives the competition's NomCompetition.
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_1" + sexe)
                                                .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#c1", competition.NomCompetition);
                                break;

                            case 2: // Record personnel battu
                                // This variant needs only the leader's name.
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_2" + sexe)
                                                .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt);
                                break;

                            case 3:
                            case 4: // Battre un record detenu par un autre joueur
                                // Reached only after the holder check above added 3 and 4, so the
                                // IdJoueur looked up is positive and is not the leader.
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_3" + sexe)
                                                .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsPointsGeneralGeneral[0].IdJoueur).EtatCivil.NomCourt);
                                break;

                            case 5: // Record en competition sur la compétition remonté à X années
                                // The record's age is measured from the current game date, not
                                // from the match date.
                                TimeSpan age = Partie_Memoire.DateActuelle - statsPointsGeneralGeneral[0].Date;
                                // Whole years, from flooring days divided by 365, with leap days
                                // ignored: 5600 days gives 15.34, written as 15. Since this case
                                // needs more than 5475 days, the figure is at least 15.
                                int nb_annee = Convert.ToInt32(Math.Floor(age.TotalDays / 365));
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_4" + sexe)
                                                .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#nb", nb_annee.ToString());
                                break;

                            default:

                                break;
                        }

                        // Builds the new record with type 1, the point total, the own team and the
                        // match date. The opponent is stored negated when the own team played at
                        // home. For home 12 against away 30, own team 12 gives −30 and own team 30
                        // gives 12. Math.Abs drops the sign again wherever the id is passed on.
                        record_points = new StatistiquesRecordJoueur(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id, game.IdPhase, (byte)1, joueursTriesParPoints[0].Stats.Points, mon_equipe.IdEquipe, (game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), game.DateDuMatch);

                        // Takes the leader's highest personal points record across their entries,
                        // or null when none has one. The dictionary indexer needs an entry for the
                        // leader; without one it throws, and the catch at the end stops the whole
                        // method.
                        record_points_joueur_general_general = recordsJoueurs[joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault()?.RecordPoints;

                        // The details payload is ordered: the new record first, the personal best
                        // second (possibly null), then every record of the beaten list.
                        List<object> details = new List<object>() { record_points, record_points_joueur_general_general };
                        // Outside debug mode the list is never null here, because one of the first
                        // two conditions needed it. Only the debug disjunct can arrive without a
                        // competition record.
                        if (statsPointsGeneralGeneral != null)
                        {
                            for (int i = 0; i < statsPointsGeneralGeneral.Count; i++)
                            {
                                details.Add(statsPointsGeneralGeneral[i]);
                            }
                        }

                        // Sends message type 145 from the TITRE_DIRIGEANT sender, with the
                        // subject, the serialized details, the player, the record type, the
                        // positive opponent id and the value. The last two arguments set the
                        // scope: the competition id, then the match phase when the phase record
                        // was the one beaten, otherwise 255.
                        LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                                Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetMessage, 145,
                                String_Utils.SerializeObject(details)
                                , joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, (int)record_points.TypeRecord, Math.Abs(record_points.IdEquipeContre), record_points.Valeur, competition.Id, isPhase ? game.IdPhase : (byte)255);

                        // Adds a simulation information item about the same player, titled with
                        // the same subject.
                        LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation((byte)7, (byte)0, joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, (byte)10)
                        {
                            Titre = sujetMessage,
                        });

                        // Marks the leader so that the rebounds and assists sections and the
                        // closing loop leave them out.
                        joueursDejaConcernes.Add(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur);
                        // Cancels the team-record check for points, because a competition message
                        // was sent.
                        trouveAtEcrit = false;
                    }
                    // Effet d'égalisé
                    else if ((statsPointsGeneralGeneral != null && joueursTriesParPoints[0].Stats.Points == statsPointsGeneralGeneral[0].Valeur && joueursTriesParPoints[0].Stats.Points > 15 && statsPointsGeneralGeneral.Where(u => u.IdJoueur == joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur).Count() == 0) ||
                        (isPhase = statsPointsGeneralPhase != null && joueursTriesParPoints[0].Stats.Points == statsPointsGeneralPhase[0].Valeur && joueursTriesParPoints[0].Stats.Points > 15 && statsPointsGeneralPhase.Where(u => u.IdJoueur == joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur).Count() == 0)
                    )
                    {
                        // The else-if condition reassigns isPhase, and it is true only when the
                        // first disjunct failed and the phase record was equalled. Both disjuncts
                        // need more than 15 points and a leader not already among the holders, so
                        // equalling one's own record sends nothing.
                        if (isPhase)
                        {
                            statsPointsGeneralGeneral = statsPointsGeneralPhase;
                        }

                        string sexe = Design.Design_SVC.RechercherStringSexe(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.Sexe);
                        // Equalling offers the same base variants 1 and 2. The extra options below
                        // differ from those of the beating branch.
                        List<int> liste = new List<int>() { 1, 2 };
                        // Same 15-year rule, applied to the date of the single holder's record.
                        if (statsPointsGeneralGeneral != null && statsPointsGeneralGeneral.Count == 1 && Partie_Memoire.DateActuelle - statsPointsGeneralGeneral[0].Date > new TimeSpan(5475, 0, 0, 0, 0)) // Record vieux de plus de 15 ans dans le championnat
                        {
                            liste.Add(5); // Record du championnat (non battu depuis plusieurs années)
                        }
                        if (statsPointsGeneralGeneral != null && statsPointsGeneralGeneral.Count == 1 && statsPointsGeneralGeneral[0].IdJoueur > 0 && statsPointsGeneralGeneral[0].IdJoueur != joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur)// Record existant
                        {
                            // Adds variant 0, whose message names the other holder through #j2. It
                            // takes the place of variants 3 and 4, which the beating branch uses.
                            liste.Add(0); // Record surpassé
                        }

                        string sujetMessage = string.Empty;
                        // Uniform draw, as in the beating branch.
                        int reference = liste[Partie_Memoire.random.Next(0, liste.Count)];
                        switch (reference)
                        {
                            case 0: // Record surpassé
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_0" + sexe)
                                                .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsPointsGeneralGeneral[0].IdJoueur).EtatCivil.NomCourt);
                                break;

                            case 1: // Record du jour dans la competition
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_1" + sexe)
                                                .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#c1", competition.NomCompetition);
                                break;

                            case 2: // Record personnel battu
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_2" + sexe)
                                                .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt);
                                break;

                            case 3:
                            case 4: // Battre un record detenu par un autre joueur
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_3" + sexe)
                                                .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsPointsGeneralGeneral[0].IdJoueur).EtatCivil.NomCourt);
                                break;

                            case 5: // Record en competition sur la compétition remonté à X années
                                TimeSpan age = Partie_Memoire.DateActuelle - statsPointsGeneralGeneral[0].Date;
                                // Same years computation, floored and at least 15 since the age
                                // test passed.
                                int nb_annee = Convert.ToInt32(Math.Floor(age.TotalDays / 365));
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_4" + sexe)
                                                .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#nb", nb_annee.ToString());
                                break;

                            default:
                                break;
                        }

                        // The new record carries the same value as the equalled one, so its Valeur
                        // matches the first record in the details.
                        record_points = new StatistiquesRecordJoueur(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id, game.IdPhase, (byte)1, joueursTriesParPoints[0].Stats.Points, mon_equipe.IdEquipe, (game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), game.DateDuMatch);

                        // Same personal-best lookup, which again needs a dictionary entry for the
                        // leader.
                        record_points_joueur_general_general = recordsJoueurs[joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault()?.RecordPoints;

                        // Same payload order: new record, personal best, then every current
                        // holder's record.
                        List<object> details = new List<object>() { record_points, record_points_joueur_general_general };
                        if (statsPointsGeneralGeneral != null)
                        {
                            for (int i = 0; i < statsPointsGeneralGeneral.Count; i++)
                            {
                                details.Add(statsPointsGeneralGeneral[i]);
                            }
                        }

                        // Same message type and scoping as a beaten record; only the subject text
                        // and the equal values in the details show that it is a tie.
                        LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                                Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetMessage, 145,
                                String_Utils.SerializeObject(details), joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, (int)record_points.TypeRecord, Math.Abs(record_points.IdEquipeContre), record_points.Valeur, competition.Id, isPhase ? game.IdPhase : (byte)255);

                        LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation((byte)7, (byte)0, joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, (byte)10)
                        {
                            Titre = sujetMessage,
                        });

                        // Marks the leader as announced, exactly as after a beaten record.
                        joueursDejaConcernes.Add(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur);
                        // Equalling a competition record also rules out the team check.
                        trouveAtEcrit = false;
                    }

                    // Records de l'équipe
                    if (trouveAtEcrit)
                    {
                        // Team records have no phase split: the entry whose first RecordPoints
                        // value is highest is taken from all team entries, skipping null or empty
                        // lists.
                        RecordsEquipe recordPointsEquipe = recordsEquipe.Where(u => u.RecordPoints != null && u.RecordPoints.Count > 0).OrderByDescending(u => u.RecordPoints[0].Valeur).FirstOrDefault();
                        List<StatistiquesRecordJoueur> statsPointsEquipe = recordPointsEquipe?.RecordPoints;

                        // Same thresholds as the competition check: strictly above the team record
                        // and more than 15 points.
                        if ((statsPointsEquipe != null && joueursTriesParPoints[0].Stats.Points > statsPointsEquipe[0].Valeur && joueursTriesParPoints[0].Stats.Points > 15) ||
                            (debug && joueursTriesParPoints[0].Stats.Points > 0 && (statsPointsEquipe == null || joueursTriesParPoints[0].Stats.Points > statsPointsEquipe[0].Valeur))
                        )
                        {
                            string sexe = Design.Design_SVC.RechercherStringSexe(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.Sexe);
                            List<int> liste = new List<int>() { 1, 2 };
                            // 15-year test on the single team-record holder; at team level it adds
                            // variant 4, the age message of the 144 keys.
                            if (statsPointsEquipe != null && statsPointsEquipe.Count == 1 && Partie_Memoire.DateActuelle - statsPointsEquipe[0].Date > new TimeSpan(5475, 0, 0, 0, 0)) // Record vieux de plus de 15 ans dans l'équipe
                            {
                                liste.Add(4);
                            }
                            // One other holder adds variant 3 once, so its chance is one in three,
                            // or one in four when the age variant is also present.
                            if (statsPointsEquipe != null && statsPointsEquipe.Count == 1 && statsPointsEquipe[0].IdJoueur > 0 && statsPointsEquipe[0].IdJoueur != joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur)// Record existant
                            {
                                liste.Add(3);
                            }
                            // Team-level texts come from the SUJET_MESSAGE_144 keys instead of the
                            // 145 ones.
                            string sujetMessage = string.Empty;
                            // Same uniform draw over the variants collected.
                            int reference = liste[Partie_Memoire.random.Next(0, liste.Count)];
                            switch (reference)
                            {
                                case 0:
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_0" + sexe)
                                                    .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsPointsEquipe[0].IdJoueur).EtatCivil.NomCourt);
                                    break;

                                case 1:
                                    // #t1 receives the team's NomCourtEquipe.
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_1" + sexe)
                                                    .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#t1", mon_equipe.NomCourtEquipe);
                                    break;

                                case 2:
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_2" + sexe)
                                                    .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt);
                                    break;

                                case 3:
                                    // The holder check above ensures that this lookup names the
                                    // player who set the team record, not the leader.
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_3" + sexe)
                                                    .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsPointsEquipe[0].IdJoueur).EtatCivil.NomCourt);
                                    break;

                                case 4:
                                    // Age of the team record, counted from the current game date.
                                    TimeSpan age = Partie_Memoire.DateActuelle - statsPointsEquipe[0].Date;
                                    // Floor of the days divided by 365, so at least 15 whenever
                                    // this case was offered.
                                    int nb_annee = Convert.ToInt32(Math.Floor(age.TotalDays / 365));
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_4" + sexe)
                                                    .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#nb", nb_annee.ToString());
                                    break;

                                default:
                                    break;
                            }

                            // Same record shape as in the competition case: type 1, the point
                            // total and the signed opponent id.
                            record_points = new StatistiquesRecordJoueur(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id, game.IdPhase, (byte)1, joueursTriesParPoints[0].Stats.Points, mon_equipe.IdEquipe, (game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), game.DateDuMatch);

                            record_points_joueur_general_general = recordsJoueurs[joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault()?.RecordPoints;

                            // Same details order as the competition messages, with the team list
                            // in place of the competition one.
                            List<object> details = new List<object>() { record_points, record_points_joueur_general_general };
                            if (statsPointsEquipe != null)
                            {
                                for (int i = 0; i < statsPointsEquipe.Count; i++)
                                {
                                    details.Add(statsPointsEquipe[i]);
                                }
                            }

                            // Sends message type 144. The competition and phase arguments are 0
                            // and 255, and the team id is passed as an extra last argument.
                            LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                                    Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetMessage, 144,
                                    String_Utils.SerializeObject(details), joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, (int)record_points.TypeRecord, Math.Abs(record_points.IdEquipeContre), record_points.Valeur, 0, 255, mon_equipe.IdEquipe);

                            LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation((byte)7, (byte)0, joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, (byte)10)
                            {
                                Titre = sujetMessage,
                            });

                            // Only the list of announced players is updated, because no later team
                            // check runs for points.
                            joueursDejaConcernes.Add(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur);
                        }
                        // Effet d'égalisé
                        else if (statsPointsEquipe != null && joueursTriesParPoints[0].Stats.Points == statsPointsEquipe[0].Valeur && joueursTriesParPoints[0].Stats.Points > 15 && statsPointsEquipe.Where(u => u.IdJoueur == joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur).Count() == 0)
                        {
                            // Tie at team level: the leader must equal the top team record, exceed
                            // 15 points and not already be among its holders.
                            string sexe = Design.Design_SVC.RechercherStringSexe(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.Sexe);
                            List<int> liste = new List<int>() { 1, 2 };
                            // Same age variant as for a beaten team record.
                            if (statsPointsEquipe != null && statsPointsEquipe.Count == 1 && Partie_Memoire.DateActuelle - statsPointsEquipe[0].Date > new TimeSpan(5475, 0, 0, 0, 0)) // Record vieux de plus de 15 ans dans l'équipe
                            {
                                liste.Add(4);
                            }
                            if (statsPointsEquipe != null && statsPointsEquipe.Count == 1 && statsPointsEquipe[0].IdJoueur > 0 && statsPointsEquipe[0].IdJoueur != joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur)// Record existant
                            {
                                // Here the other holder adds variant 0, whose message names them
                                // through #j2.
                                liste.Add(0);
                            }
                            string sujetMessage = string.Empty;
                            int reference = liste[Partie_Memoire.random.Next(0, liste.Count)];
                            // Variant 3 has no case here, because this branch adds 0 instead.
                            switch (reference)
                            {
                                case 0:
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_0" + sexe)
                                                    .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsPointsEquipe[0].IdJoueur).EtatCivil.NomCourt);
                                    break;

                                case 1:
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_1" + sexe)
                                                    .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#t1", mon_equipe.NomCourtEquipe);
                                    break;

                                case 2:
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_2" + sexe)
                                                    .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt);
                                    break;

                                case 4:
                                    TimeSpan age = Partie_Memoire.DateActuelle - statsPointsEquipe[0].Date;
                                    int nb_annee = Convert.ToInt32(Math.Floor(age.TotalDays / 365));
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_4" + sexe)
                                                    .Replace("#j1", joueursTriesParPoints[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#nb", nb_annee.ToString());
                                    break;

                                default:
                                    break;
                            }

                            // Record type 1 again, carrying the equalled value.
                            record_points = new StatistiquesRecordJoueur(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id, game.IdPhase, (byte)1, joueursTriesParPoints[0].Stats.Points, mon_equipe.IdEquipe, (game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), game.DateDuMatch);

                            record_points_joueur_general_general = recordsJoueurs[joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault()?.RecordPoints;

                            // Details: new record, personal best, then the team holders' records.
                            List<object> details = new List<object>() { record_points, record_points_joueur_general_general };
                            if (statsPointsEquipe != null)
                            {
                                for (int i = 0; i < statsPointsEquipe.Count; i++)
                                {
                                    details.Add(statsPointsEquipe[i]);
                                }
                            }

                            // Same team-scoped 144 message as for a beaten team record.
                            LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                                    Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetMessage, 144,
                                    String_Utils.SerializeObject(details), joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, (int)record_points.TypeRecord, Math.Abs(record_points.IdEquipeContre), record_points.Valeur, 0, 255, mon_equipe.IdEquipe);

                            LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation((byte)7, (byte)0, joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur, (byte)10)
                            {
                                Titre = sujetMessage,
                            });

                            // Marks the leader as announced.
                            joueursDejaConcernes.Add(joueursTriesParPoints[0].ObjetJoueur.EtatCivil.IdJoueur);
                        }
                    }
                }

                // RECORDS REBONDS
                if (joueursTriesParRebonds.Count > 0 && (!joueursDejaConcernes.Contains(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur) || debug))
                {
                    // This section runs only when the rebounds leader is not a player already
                    // announced for points, or in debug mode. Otherwise no competition or team
                    // rebounds message goes out for this match.
                    bool trouveAtEcrit = true;

                    // Same highest-entry selection as for points, over RecordRebonds.
                    RecordsCompetition recordRebondsGeneralGeneral = recordsCompetition.Where(u => u.RecordRebonds != null && u.RecordRebonds.Count > 0).OrderByDescending(u => u.RecordRebonds[0].Valeur).FirstOrDefault();
                    List<StatistiquesRecordJoueur> statsRebondsGeneralGeneral = recordRebondsGeneralGeneral?.RecordRebonds;

                    // The same selection restricted to the match phase.
                    RecordsCompetition recordRebondsGeneralPhase = recordsCompetition.Where(u => u.IdPhase == game.IdPhase && u.RecordRebonds != null && u.RecordRebonds.Count > 0).OrderByDescending(u => u.RecordRebonds[0].Valeur).FirstOrDefault();
                    List<StatistiquesRecordJoueur> statsRebondsGeneralPhase = recordRebondsGeneralPhase?.RecordRebonds;

                    // Set by short-circuit as in the points section: true only when the phase
                    // record was beaten and the overall one was not.
                    bool isPhase = false;
                    // Rebounds use a lower floor: more than 7 and strictly above the record, so 8
                    // rebounds against a record of 7 qualifies. Unlike points, rebounds have no
                    // equalling branch.
                    if ((statsRebondsGeneralGeneral != null && joueursTriesParRebonds[0].Stats.Rebonds > statsRebondsGeneralGeneral[0].Valeur && joueursTriesParRebonds[0].Stats.Rebonds > 7) ||
                        (isPhase = statsRebondsGeneralPhase != null && joueursTriesParRebonds[0].Stats.Rebonds > statsRebondsGeneralPhase[0].Valeur && joueursTriesParRebonds[0].Stats.Rebonds > 7) ||
                        (debug && joueursTriesParRebonds[0].Stats.Rebonds > 0 && (statsRebondsGeneralGeneral == null || joueursTriesParRebonds[0].Stats.Rebonds > statsRebondsGeneralGeneral[0].Valeur))
                    )
                    {
                        // Switches to the phase record for the message, the age test and the
                        // details.
                        if (isPhase)
                        {
                            statsRebondsGeneralGeneral = statsRebondsGeneralPhase;
                        }

                        // Envoyer un message pour annoncer le record
                        string sexe = Design.Design_SVC.RechercherStringSexe(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.Sexe);
                        // Same base variants as for points; the rebounds texts use the same 145
                        // keys.
                        List<int> liste = new List<int>() { 1, 2 }; // Record du jour dans la competition, record personnel battu
                        // 15-year test on the single holder's date.
                        if (statsRebondsGeneralGeneral != null && statsRebondsGeneralGeneral.Count == 1 && Partie_Memoire.DateActuelle - statsRebondsGeneralGeneral[0].Date > new TimeSpan(5475, 0, 0, 0, 0)) // Record vieux de plus de 15 ans dans le championnat
                        {
                            liste.Add(5); // Record du championnat (non battu depuis plusieurs années)
                        }
                        // Another single holder adds 3 and 4 again, which doubles the weight of
                        // the former-holder message.
                        if (statsRebondsGeneralGeneral != null && statsRebondsGeneralGeneral.Count == 1 && statsRebondsGeneralGeneral[0].IdJoueur > 0 && statsRebondsGeneralGeneral[0].IdJoueur != joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur)// Record existant
                        {
                            liste.Add(3); // Record du championnat (surpassé)
                            liste.Add(4); // Record du championnat (surpassé par qqn vers la fin :D)
                        }
                        string sujetMessage = string.Empty;
                        // Uniform draw over the collected variants.
                        int reference = liste[Partie_Memoire.random.Next(0, liste.Count)];
                        switch (reference)
                        {
                            case 0: // Record surpassé
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_0" + sexe)
                                                .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsRebondsGeneralGeneral[0].IdJoueur).EtatCivil.NomCourt);
                                break;

                            case 1: // Record du jour dans la competition
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_1" + sexe)
                                                .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#c1", competition.NomCompetition);
                                break;

                            case 2: // Record personnel battu
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_2" + sexe)
                                                .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt);
                                break;

                            case 3:
                            case 4: // Battre un record detenu par un autre joueur
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_3" + sexe)
                                                .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsRebondsGeneralGeneral[0].IdJoueur).EtatCivil.NomCourt);
                                break;

                            case 5: // Record en competition sur la compétition remonté à X années
                                TimeSpan age = Partie_Memoire.DateActuelle - statsRebondsGeneralGeneral[0].Date;
                                // Whole years, floored; at least 15 since the age test passed.
                                int nb_annee = Convert.ToInt32(Math.Floor(age.TotalDays / 365));
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_4" + sexe)
                                                .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#nb", nb_annee.ToString());
                                break;

                            default:

                                break;
                        }

                        // Record type 2 with the rebound count; the variable named after points
                        // now holds a rebounds record.
                        record_points = new StatistiquesRecordJoueur(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id, game.IdPhase, (byte)2, joueursTriesParRebonds[0].Stats.Rebonds, mon_equipe.IdEquipe, (game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), game.DateDuMatch);
                        // Best personal record by RecordRebonds.Valeur, or null. The leader again
                        // needs a dictionary entry.
                        record_points_joueur_general_general = recordsJoueurs[joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordRebonds != null).OrderByDescending(u => u.RecordRebonds.Valeur).FirstOrDefault()?.RecordRebonds;

                        // Same payload order as for points.
                        List<object> details = new List<object>() { record_points, record_points_joueur_general_general };
                        if (statsRebondsGeneralGeneral != null)
                        {
                            for (int i = 0; i < statsRebondsGeneralGeneral.Count; i++)
                            {
                                details.Add(statsRebondsGeneralGeneral[i]);
                            }
                        }

                        // Message type 145, with the same competition and phase scoping as for
                        // points.
                        LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                                Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetMessage, 145,
                                String_Utils.SerializeObject(details)
                                , joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur, (int)record_points.TypeRecord, Math.Abs(record_points.IdEquipeContre), record_points.Valeur, competition.Id, isPhase ? game.IdPhase : (byte)255);

                        // Information item titled with the same subject.
                        LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation((byte)7, (byte)0, joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur, (byte)10)
                        {
                            Titre = sujetMessage,
                        });

                        // Marks the rebounds leader, so the assists section and the closing loop
                        // skip them.
                        joueursDejaConcernes.Add(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur);
                        // Rules out the team rebounds check.
                        trouveAtEcrit = false;
                    }

                    // Records de l'équipe
                    if (trouveAtEcrit)
                    {
                        // Team entries with a non-empty RecordRebonds, taking the one with the
                        // highest first value.
                        RecordsEquipe recordRebondsEquipe = recordsEquipe.Where(u => u.RecordRebonds != null && u.RecordRebonds.Count > 0).OrderByDescending(u => u.RecordRebonds[0].Valeur).FirstOrDefault();
                        List<StatistiquesRecordJoueur> statsRebondsEquipe = recordRebondsEquipe?.RecordRebonds;

                        // More than 7 rebounds and strictly above the team record; there is no tie
                        // branch at team level either.
                        if ((statsRebondsEquipe != null && joueursTriesParRebonds[0].Stats.Rebonds > statsRebondsEquipe[0].Valeur && joueursTriesParRebonds[0].Stats.Rebonds > 7) ||
                            (debug && joueursTriesParRebonds[0].Stats.Rebonds > 0 && (statsRebondsEquipe == null || joueursTriesParRebonds[0].Stats.Rebonds > statsRebondsEquipe[0].Valeur))
                        )
                        {
                            string sexe = Design.Design_SVC.RechercherStringSexe(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.Sexe);
                            List<int> liste = new List<int>() { 1, 2 };
                            // Age variant 4, offered for a single holder more than 5475 days old.
                            if (statsRebondsEquipe != null && statsRebondsEquipe.Count == 1 && Partie_Memoire.DateActuelle - statsRebondsEquipe[0].Date > new TimeSpan(5475, 0, 0, 0, 0)) // Record vieux de plus de 15 ans dans l'équipe
                            {
                                liste.Add(4);
                            }
                            // Variant 3 for a single other holder.
                            if (statsRebondsEquipe != null && statsRebondsEquipe.Count == 1 && statsRebondsEquipe[0].IdJoueur > 0 && statsRebondsEquipe[0].IdJoueur != joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur)// Record existant
                            {
                                liste.Add(3);
                            }
                            string sujetMessage = string.Empty;
                            int reference = liste[Partie_Memoire.random.Next(0, liste.Count)];
                            switch (reference)
                            {
                                case 0:
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_0" + sexe)
                                                    .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsRebondsEquipe[0].IdJoueur).EtatCivil.NomCourt);
                                    break;

                                case 1:
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_1" + sexe)
                                                    .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#t1", mon_equipe.NomCourtEquipe);
                                    break;

                                case 2:
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_2" + sexe)
                                                    .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt);
                                    break;

                                case 3:
                                    // #j2 is the former team holder, found by id.
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_3" + sexe)
                                                    .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsRebondsEquipe[0].IdJoueur).EtatCivil.NomCourt);
                                    break;

                                case 4:
                                    TimeSpan age = Partie_Memoire.DateActuelle - statsRebondsEquipe[0].Date;
                                    // Floored years since the team record was set.
                                    int nb_annee = Convert.ToInt32(Math.Floor(age.TotalDays / 365));
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_4" + sexe)
                                                    .Replace("#j1", joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#nb", nb_annee.ToString());
                                    break;

                                default:
                                    break;
                            }

                            // Type 2 record with the rebound count.
                            record_points = new StatistiquesRecordJoueur(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id, game.IdPhase, (byte)2, joueursTriesParRebonds[0].Stats.Rebonds, mon_equipe.IdEquipe, (game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), game.DateDuMatch);
                            // Player's best rebounds record, for the details.
                            record_points_joueur_general_general = recordsJoueurs[joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordRebonds != null).OrderByDescending(u => u.RecordRebonds.Valeur).FirstOrDefault()?.RecordRebonds;

                            List<object> details = new List<object>() { record_points, record_points_joueur_general_general };
                            if (statsRebondsEquipe != null)
                            {
                                for (int i = 0; i < statsRebondsEquipe.Count; i++)
                                {
                                    details.Add(statsRebondsEquipe[i]);
                                }
                            }

                            // Team-scoped 144 message: competition 0, phase 255, then the team id.
                            LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                                    Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetMessage, 144,
                                    String_Utils.SerializeObject(details), joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur, (int)record_points.TypeRecord, Math.Abs(record_points.IdEquipeContre), record_points.Valeur, 0, 255, mon_equipe.IdEquipe);

                            LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation((byte)7, (byte)0, joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur, (byte)10)
                            {
                                Titre = sujetMessage,
                            });

                            // Marks the player, so the assists section and the closing loop skip
                            // them.
                            joueursDejaConcernes.Add(joueursTriesParRebonds[0].ObjetJoueur.EtatCivil.IdJoueur);
                        }
                    }
                }

                // RECORDS PASSES
                if (joueursTriesParPasses.Count > 0 && (!joueursDejaConcernes.Contains(joueursTriesParPasses[0].ObjetJoueur.EtatCivil.IdJoueur) || debug))
                {
                    // Reached only if the assists leader was announced neither for points nor for
                    // rebounds, outside debug mode.
                    bool trouveAtEcrit = true;

                    // Highest-entry selection over RecordPassesDecisives across all phases.
                    RecordsCompetition recordPassesGeneralGeneral = recordsCompetition.Where(u => u.RecordPassesDecisives != null && u.RecordPassesDecisives.Count > 0).OrderByDescending(u => u.RecordPassesDecisives[0].Valeur).FirstOrDefault();
                    List<StatistiquesRecordJoueur> statsPassesGeneralGeneral = recordPassesGeneralGeneral?.RecordPassesDecisives;

                    // The same selection for the match phase only.
                    RecordsCompetition recordPassesGeneralPhase = recordsCompetition.Where(u => u.IdPhase == game.IdPhase && u.RecordPassesDecisives != null && u.RecordPassesDecisives.Count > 0).OrderByDescending(u => u.RecordPassesDecisives[0].Valeur).FirstOrDefault();
                    List<StatistiquesRecordJoueur> statsPassesGeneralPhase = recordPassesGeneralPhase?.RecordPassesDecisives;

                    // True only when the phase assists record was beaten but the overall one was
                    // not.
                    bool isPhase = false;
                    // Assists also need more than 7 and a strict beat of the record; there is no
                    // equalling branch.
                    if ((statsPassesGeneralGeneral != null && joueursTriesParPasses[0].Stats.PassesDecisives > statsPassesGeneralGeneral[0].Valeur && joueursTriesParPasses[0].Stats.PassesDecisives > 7) ||
                        (isPhase = statsPassesGeneralPhase != null && joueursTriesParPasses[0].Stats.PassesDecisives > statsPassesGeneralPhase[0].Valeur && joueursTriesParPasses[0].Stats.PassesDecisives > 7) ||
                        (debug && joueursTriesParPasses[0].Stats.PassesDecisives > 0 && (statsPassesGeneralGeneral == null || joueursTriesParPasses[0].Stats.PassesDecisives > statsPassesGeneralGeneral[0].Valeur))
                    )
                    {
                        if (isPhase)
                        {
                            // The phase record stands in for the overall one from here on.
                            statsPassesGeneralGeneral = statsPassesGeneralPhase;
                        }

                        // Envoyer un message pour annoncer le record
                        string sexe = Design.Design_SVC.RechercherStringSexe(joueursTriesParPasses[0].ObjetJoueur.EtatCivil.Sexe);
                        List<int> liste = new List<int>() { 1, 2 }; // Record du jour dans la competition, record personnel battu
                        // Age variant for a single holder more than 15 × 365 days old.
                        if (statsPassesGeneralGeneral != null && statsPassesGeneralGeneral.Count == 1 && Partie_Memoire.DateActuelle - statsPassesGeneralGeneral[0].Date > new TimeSpan(5475, 0, 0, 0, 0)) // Record vieux de plus de 15 ans dans le championnat
                        {
                            liste.Add(5); // Record du championnat (non battu depuis plusieurs années)
                        }
                        // 3 and 4 together double the former-holder variant, as for points.
                        if (statsPassesGeneralGeneral != null && statsPassesGeneralGeneral.Count == 1 && statsPassesGeneralGeneral[0].IdJoueur > 0 && statsPassesGeneralGeneral[0].IdJoueur != joueursTriesParPasses[0].ObjetJoueur.EtatCivil.IdJoueur)// Record existant
                        {
                            liste.Add(3); // Record du championnat (surpassé)
                            liste.Add(4); // Record du championnat (surpassé par qqn vers la fin :D)
                        }
                        string sujetMessage = string.Empty;
                        int reference = liste[Partie_Memoire.random.Next(0, liste.Count)];
                        switch (reference)
                        {
                            case 0: // Record surpassé
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_0" + sexe)
                                                .Replace("#j1", joueursTriesParPasses[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsPassesGeneralGeneral[0].IdJoueur).EtatCivil.NomCourt);
                                break;

                            case 1: // Record du jour dans la competition
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_1" + sexe)
                                                .Replace("#j1", joueursTriesParPasses[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#c1", competition.NomCompetition);
                                break;

                            case 2: // Record personnel battu
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_2" + sexe)
                                                .Replace("#j1", joueursTriesParPasses[0].ObjetJoueur.EtatCivil.NomCourt);
                                break;

                            case 3:
                            case 4: // Battre un record detenu par un autre joueur
                                // Holder is positive and is not the leader, as ensured above.
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_3" + sexe)
                                                .Replace("#j1", joueursTriesParPasses[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsPassesGeneralGeneral[0].IdJoueur).EtatCivil.NomCourt);
                                break;

                            case 5: // Record en competition sur la compétition remonté à X années
                                TimeSpan age = Partie_Memoire.DateActuelle - statsPassesGeneralGeneral[0].Date;
                                // Floored years since the competition record was set.
                                int nb_annee = Convert.ToInt32(Math.Floor(age.TotalDays / 365));
                                sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_145_4" + sexe)
                                                .Replace("#j1", joueursTriesParPasses[0].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#nb", nb_annee.ToString());
                                break;

                            default:

                                break;
                        }

                        // Record type 5 with the assist count.
                        record_points = new StatistiquesRecordJoueur(joueursTriesParPasses[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id, game.IdPhase, (byte)5, joueursTriesParPasses[0].Stats.PassesDecisives, mon_equipe.IdEquipe, (game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), game.DateDuMatch);
                        // Personal best taken from RecordPassesDecisives; the leader needs a
                        // dictionary entry.
                        record_points_joueur_general_general = recordsJoueurs[joueursTriesParPasses[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPassesDecisives != null).OrderByDescending(u => u.RecordPassesDecisives.Valeur).FirstOrDefault()?.RecordPassesDecisives;

                        List<object> details = new List<object>() { record_points, record_points_joueur_general_general };
                        if (statsPassesGeneralGeneral != null)
                        {
                            for (int i = 0; i < statsPassesGeneralGeneral.Count; i++)
                            {
                                details.Add(statsPassesGeneralGeneral[i]);
                            }
                        }

                        // Message type 145, scoped to the competition, and to the phase when
                        // isPhase is true, otherwise 255.
                        LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                                Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetMessage, 145,
                                String_Utils.SerializeObject(details)
                                , joueursTriesParPasses[0].ObjetJoueur.EtatCivil.IdJoueur, (int)record_points.TypeRecord, Math.Abs(record_points.IdEquipeContre), record_points.Valeur, competition.Id, isPhase ? game.IdPhase : (byte)255);

                        LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation((byte)7, (byte)0, joueursTriesParPasses[0].ObjetJoueur.EtatCivil.IdJoueur, (byte)10)
                        {
                            Titre = sujetMessage,
                        });

                        // Marks the assists leader, so the closing loop skips them.
                        joueursDejaConcernes.Add(joueursTriesParPasses[0].ObjetJoueur.EtatCivil.IdJoueur);
                        // Rules out the team assists check.
                        trouveAtEcrit = false;
                    }

                    // Records de l'équipe
                    if (trouveAtEcrit)
                    {
                        // Team entries with a non-empty assists list, taking the one with the
                        // highest first value.
                        RecordsEquipe recordPassesEquipe = recordsEquipe.Where(u => u.RecordPassesDecisives != null && u.RecordPassesDecisives.Count > 0).OrderByDescending(u => u.RecordPassesDecisives[0].Valeur).FirstOrDefault();
                        List<StatistiquesRecordJoueur> statsPassesEquipe = recordPassesEquipe?.RecordPassesDecisives;

                        // More than 7 assists and strictly above the team record.
                        if ((statsPassesEquipe != null && joueursTriesParPasses[0].Stats.PassesDecisives > statsPassesEquipe[0].Valeur && joueursTriesParPasses[0].Stats.PassesDecisives > 7) ||
                            (debug && joueursTriesParPasses[0].Stats.PassesDecisives > 0 && (statsPassesEquipe == null || joueursTriesParPasses[0].Stats.PassesDecisives > statsPassesEquipe[0].Valeur))
                        )
                        {
                            string sexe = Design.Design_SVC.RechercherStringSexe(joueursTriesParPasses[0].ObjetJoueur.EtatCivil.Sexe);
                            List<int> liste = new List<int>() { 1, 2 };
                            if (statsPassesEquipe != null && statsPassesEquipe.Count == 1 && Partie_Memoire.DateActuelle - statsPassesEquipe[0].Date > new TimeSpan(5475, 0, 0, 0, 0)) // Record vieux de plus de 15 ans dans l'équipe
                            {
                                // Age variant 4 at team level.
                                liste.Add(4);
                            }
                            if (statsPassesEquipe != null && statsPassesEquipe.Count == 1 && statsPassesEquipe[0].IdJoueur > 0 && statsPassesEquipe[0].IdJoueur != joueursTriesParPasses[0].ObjetJoueur.EtatCivil.IdJoueur)// Record existant
                            {
                                // Former-holder variant 3 at team level.
                                liste.Add(3);
                            }
                            string sujetMessage = string.Empty;
                            int reference = liste[Partie_Memoire.random.Next(0, liste.Count)];
                            switch (reference)
                            {
                                case 0:
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_0" + sexe)
                                                    .Replace("#j1", joueursTriesParPasses[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsPassesEquipe[0].IdJoueur).EtatCivil.NomCourt);
                                    break;

                                case 1:
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_1" + sexe)
                                                    .Replace("#j1", joueursTriesParPasses[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#t1", mon_equipe.NomCourtEquipe);
                                    break;

                                case 2:
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_2" + sexe)
                                                    .Replace("#j1", joueursTriesParPasses[0].ObjetJoueur.EtatCivil.NomCourt);
                                    break;

                                case 3:
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_3" + sexe)
                                                    .Replace("#j1", joueursTriesParPasses[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#j2", Joueurs_SVC.RechercherJoueurParId(statsPassesEquipe[0].IdJoueur).EtatCivil.NomCourt);
                                    break;

                                case 4:
                                    TimeSpan age = Partie_Memoire.DateActuelle - statsPassesEquipe[0].Date;
                                    // Floored years since the team record was set.
                                    int nb_annee = Convert.ToInt32(Math.Floor(age.TotalDays / 365));
                                    sujetMessage = Localisation.GetStringFromResources("SUJET_MESSAGE_144_4" + sexe)
                                                    .Replace("#j1", joueursTriesParPasses[0].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#nb", nb_annee.ToString());
                                    break;

                                default:
                                    break;
                            }

                            // Type 5 record for the team message.
                            record_points = new StatistiquesRecordJoueur(joueursTriesParPasses[0].ObjetJoueur.EtatCivil.IdJoueur, competition.Id, game.IdPhase, (byte)5, joueursTriesParPasses[0].Stats.PassesDecisives, mon_equipe.IdEquipe, (game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), game.DateDuMatch);
                            // Personal best assists, for the details.
                            record_points_joueur_general_general = recordsJoueurs[joueursTriesParPasses[0].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPassesDecisives != null).OrderByDescending(u => u.RecordPassesDecisives.Valeur).FirstOrDefault()?.RecordPassesDecisives;

                            List<object> details = new List<object>() { record_points, record_points_joueur_general_general };
                            if (statsPassesEquipe != null)
                            {
                                for (int i = 0; i < statsPassesEquipe.Count; i++)
                                {
                                    details.Add(statsPassesEquipe[i]);
                                }
                            }

                            // Team-scoped 144 message, as for points and rebounds.
                            LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                                    Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetMessage, 144,
                                    String_Utils.SerializeObject(details), joueursTriesParPasses[0].ObjetJoueur.EtatCivil.IdJoueur, (int)record_points.TypeRecord, Math.Abs(record_points.IdEquipeContre), record_points.Valeur, 0, 255, mon_equipe.IdEquipe);

                            LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation((byte)7, (byte)0, joueursTriesParPasses[0].ObjetJoueur.EtatCivil.IdJoueur, (byte)10)
                            {
                                Titre = sujetMessage,
                            });

                            // Marks the assists leader as announced.
                            joueursDejaConcernes.Add(joueursTriesParPasses[0].ObjetJoueur.EtatCivil.IdJoueur);
                        }
                    }
                }

                // Autres records sur match
                for (int i = 0; i < _joueurs.Count; i++)
                {
                    // Every player not yet announced runs through a cascade of personal checks,
                    // each tried only if the previous one failed: overall points, competition
                    // points, phase points, assists, then rebounds. So each player gets at most
                    // one message here.
                    if (!joueursDejaConcernes.Contains(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur))
                    {
                        // Best personal points record over all entries; a player missing from the
                        // dictionary counts as having none.
                        record_points_joueur_general_general = recordsJoueurs.ContainsKey(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur) ? recordsJoueurs[_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault()?.RecordPoints : null;
                        // Beating an existing personal best needs more than 10 points; with no
                        // personal record at all, more than 15 are needed. A best of 9 and a
                        // 12-point match qualify, while a player with no record and 12 points
                        // falls through to the competition check.
                        if ((record_points_joueur_general_general != null && _joueurs[i].Stats.Points > record_points_joueur_general_general.Valeur && _joueurs[i].Stats.Points > 10) ||
                            (record_points_joueur_general_general == null && _joueurs[i].Stats.Points > 15) ||
                            (debug && _joueurs[i].Stats.Points > 0 && (record_points_joueur_general_general == null || record_points_joueur_general_general.Valeur < _joueurs[i].Stats.Points)))
                        {
                            string sexe = Design.Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                            // Points messages pick one of four 143 variants, 0 to 3.
                            List<int> liste = new List<int>() { 0, 1, 2, 3 };

                            // #nb carries this match's point total; the key is MESSAGE_SUJET_143_
                            // followed by the variant and the gender suffix.
                            string sujetMessage = Localisation.GetStringFromResources("MESSAGE_SUJET_143_" + liste[Partie_Memoire.random.Next(0, liste.Count)] + sexe)
                                                .Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#nb", _joueurs[i].Stats.Points.ToString());

                            // Type 1 record for this match, with the signed opponent id as
                            // elsewhere; it is only sent, not stored here.
                            StatistiquesRecordJoueur record_points_joueur_sur_match = new StatistiquesRecordJoueur(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, competition.Id, game.IdPhase, (byte)1, _joueurs[i].Stats.Points, mon_equipe.IdEquipe, (game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), game.DateDuMatch);

                            // Message type 143 with the new record and the personal best.
                            // Competition 0 and phase 255 mark an overall personal record.
                            LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                                    Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetMessage, 143,
                                    String_Utils.SerializeObject(new List<object> { record_points_joueur_sur_match, record_points_joueur_general_general })
                                    , _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, (int)record_points_joueur_sur_match.TypeRecord, Math.Abs(record_points_joueur_sur_match.IdEquipeContre), record_points_joueur_sur_match.Valeur, 0, 255);
                            // Information item about the same player, with the same title.
                            LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation((byte)7, (byte)0, _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, (byte)10)
                            {
                                Titre = sujetMessage,
                            });

                        }
                        else
                        {
                            // Compétition
                            record_points_joueur_general_general = recordsJoueurs.ContainsKey(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur) ? recordsJoueurs[_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.IdCompetition == competition.Id && u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault()?.RecordPoints : null;
                            // Only the player's entries for this competition count, and beating
                            // them needs more than 12 points. With an overall best of 25, a
                            // competition best of 14 and 18 points in the match, the overall check
                            // fails and this one sends a message.
                            if ((record_points_joueur_general_general != null && _joueurs[i].Stats.Points > record_points_joueur_general_general.Valeur && _joueurs[i].Stats.Points > 12) ||
                                (debug && _joueurs[i].Stats.Points > 0 && (record_points_joueur_general_general == null || record_points_joueur_general_general.Valeur < _joueurs[i].Stats.Points)))
                            {
                                string sexe = Design.Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                                // Same four points variants.
                                List<int> liste = new List<int>() { 0, 1, 2, 3 };

                                string sujetMessage = Localisation.GetStringFromResources("MESSAGE_SUJET_143_" + liste[Partie_Memoire.random.Next(0, liste.Count)] + sexe)
                                                .Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#nb", _joueurs[i].Stats.Points.ToString());

                                // The record built for the competition-level message.
                                StatistiquesRecordJoueur record_points_joueur_sur_match = new StatistiquesRecordJoueur(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, competition.Id, game.IdPhase, (byte)1, _joueurs[i].Stats.Points, mon_equipe.IdEquipe, (game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), game.DateDuMatch);

                                // Scoped to the competition id, with phase 255.
                                LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                                        Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetMessage, 143,
                                        String_Utils.SerializeObject(new List<object> { record_points_joueur_sur_match, record_points_joueur_general_general })
                                        , _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, (int)record_points_joueur_sur_match.TypeRecord, Math.Abs(record_points_joueur_sur_match.IdEquipeContre), record_points_joueur_sur_match.Valeur, competition.Id, 255);
                                LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation((byte)7, (byte)0, _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, (byte)10)
                                {
                                    Titre = sujetMessage,
                                });

                            }
                            else
                            {
                                // Phase de la compétition
                                record_points_joueur_general_general = recordsJoueurs.ContainsKey(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur) ? recordsJoueurs[_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.IdCompetition == competition.Id && u.IdPhase == game.IdPhase && u.RecordPoints != null).OrderByDescending(u => u.RecordPoints.Valeur).FirstOrDefault()?.RecordPoints : null;
                                // Entries for this competition and the match phase only, with the
                                // same 12-point floor.
                                if ((record_points_joueur_general_general != null && _joueurs[i].Stats.Points > record_points_joueur_general_general.Valeur && _joueurs[i].Stats.Points > 12) ||
                                    (debug && _joueurs[i].Stats.Points > 0 && (record_points_joueur_general_general == null || record_points_joueur_general_general.Valeur < _joueurs[i].Stats.Points)))
                                {
                                    string sexe = Design.Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                                    // Same four points variants.
                                    List<int> liste = new List<int>() { 0, 1, 2, 3 };

                                    string sujetMessage = Localisation.GetStringFromResources("MESSAGE_SUJET_143_" + liste[Partie_Memoire.random.Next(0, liste.Count)] + sexe)
                                                .Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#nb", _joueurs[i].Stats.Points.ToString());

                                    StatistiquesRecordJoueur record_points_joueur_sur_match = new StatistiquesRecordJoueur(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, competition.Id, game.IdPhase, (byte)1, _joueurs[i].Stats.Points, mon_equipe.IdEquipe, (game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), game.DateDuMatch);

                                    // Scoped to both the competition id and the match phase.
                                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                                            Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetMessage, 143,
                                            String_Utils.SerializeObject(new List<object> { record_points_joueur_sur_match, record_points_joueur_general_general })
                                            , _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, (int)record_points_joueur_sur_match.TypeRecord, Math.Abs(record_points_joueur_sur_match.IdEquipeContre), record_points_joueur_sur_match.Valeur, competition.Id, game.IdPhase);
                                    LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation((byte)7, (byte)0, _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, (byte)10)
                                    {
                                        Titre = sujetMessage,
                                    });
                                }
                                else
                                {
                                    // Passes décisives
                                    record_points_joueur_general_general = recordsJoueurs.ContainsKey(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur) ? recordsJoueurs[_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordPassesDecisives != null).OrderByDescending(u => u.RecordPassesDecisives.Valeur).FirstOrDefault()?.RecordPassesDecisives : null;
                                    // Assists are compared only with the overall personal record,
                                    // needing more than 7 and a strict beat. A player with no
                                    // assists record gets nothing here, debug or not.
                                    if (record_points_joueur_general_general != null && _joueurs[i].Stats.PassesDecisives > record_points_joueur_general_general.Valeur && _joueurs[i].Stats.PassesDecisives > 7)
                                    {
                                        string sexe = Design.Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                                        // Assist messages draw among variants 0, 1 and 5.
                                        List<int> liste = new List<int>() { 0, 1, 5 };

                                        // #nb now carries the assist count.
                                        string sujetMessage = Localisation.GetStringFromResources("MESSAGE_SUJET_143_" + liste[Partie_Memoire.random.Next(0, liste.Count)] + sexe)
                                                    .Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#nb", _joueurs[i].Stats.PassesDecisives.ToString());

                                        // Type 5 record with the assist count.
                                        StatistiquesRecordJoueur record_points_joueur_sur_match = new StatistiquesRecordJoueur(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, competition.Id, game.IdPhase, (byte)5, _joueurs[i].Stats.PassesDecisives, mon_equipe.IdEquipe, (game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), game.DateDuMatch);

                                        // Overall scope again: competition 0, phase 255.
                                        LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                                                Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetMessage, 143,
                                                String_Utils.SerializeObject(new List<object> { record_points_joueur_sur_match, record_points_joueur_general_general }),
                                                _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, (int)record_points_joueur_sur_match.TypeRecord, Math.Abs(record_points_joueur_sur_match.IdEquipeContre), record_points_joueur_sur_match.Valeur, 0, 255);
                                        LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation((byte)7, (byte)0, _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, (byte)10)
                                        {
                                            Titre = sujetMessage,
                                        });
                                    }
                                    else
                                    {
                                        // Rebonds
                                        record_points_joueur_general_general = recordsJoueurs.ContainsKey(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur) ? recordsJoueurs[_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur].Where(u => u.RecordRebonds != null).OrderByDescending(u => u.RecordRebonds.Valeur).FirstOrDefault()?.RecordRebonds : null;
                                        // Last step: rebounds against the overall personal record,
                                        // more than 6 and strictly above it. If this fails too,
                                        // the player gets no message.
                                        if (record_points_joueur_general_general != null && _joueurs[i].Stats.Rebonds > record_points_joueur_general_general.Valeur && _joueurs[i].Stats.Rebonds > 6)
                                        {
                                            string sexe = Design.Design_SVC.RechercherStringSexe(_joueurs[i].ObjetJoueur.EtatCivil.Sexe);
                                            // Rebound messages draw among variants 0, 1 and 4.
                                            List<int> liste = new List<int>() { 0, 1, 4 };

                                            string sujetMessage = Localisation.GetStringFromResources("MESSAGE_SUJET_143_" + liste[Partie_Memoire.random.Next(0, liste.Count)] + sexe)
                                                        .Replace("#j1", _joueurs[i].ObjetJoueur.EtatCivil.NomCourt)
                                                        .Replace("#nb", _joueurs[i].Stats.Rebonds.ToString());

                                            // Type 2 record with the rebound count.
                                            StatistiquesRecordJoueur record_points_joueur_sur_match = new StatistiquesRecordJoueur(_joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, competition.Id, game.IdPhase, (byte)2, _joueurs[i].Stats.Rebonds, mon_equipe.IdEquipe, (game.EquipeHome == mon_equipe.IdEquipe ? -1 * game.EquipeAway : game.EquipeHome), game.DateDuMatch);

                                            // Overall personal scope, competition 0 and phase 255.
                                            LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle,
                                                    Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujetMessage, 143,
                                                    String_Utils.SerializeObject(new List<object> { record_points_joueur_sur_match, record_points_joueur_general_general }),
                                                    _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, (int)record_points_joueur_sur_match.TypeRecord, Math.Abs(record_points_joueur_sur_match.IdEquipeContre), record_points_joueur_sur_match.Valeur, 0, 255);
                                            LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation((byte)7, (byte)0, _joueurs[i].ObjetJoueur.EtatCivil.IdJoueur, (byte)10)
                                            {
                                                Titre = sujetMessage,
                                            });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception except)
            {
                // Any exception, a missing dictionary key included, is logged with the method name
                // and not rethrown. Nothing here reverts the messages already sent.
                Monitoring.Exception(except, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod(nameof(EnvoyerLesMessagesPourLesRecordsSurUnMatch)));
            }
        }

        /// <summary>
        /// Avant que les statistiques d'un match de mon équipe soient enregistrées : les records sur un match de la
        /// compétition, de l'équipe et de ses joueurs tels qu'ils sont, et les totaux de la compétition et de l'équipe
        /// sans puis avec ce match, pour annoncer ce que ses joueurs battent
        /// </summary>
        private static void EnvoyerLesMessagesPourLesRecordsDeMonEquipe(CalendrierMatch game, Competition competition, Equipe mon_equipe, List<JoueurMatch> _joueurs, List<JoueurMatch> _joueursAdverses)
        {
            // A failure anywhere is logged below and stops the remaining steps, the totals
            // included.
            try
            {
                // Filled by the out parameter of the next call.
                List<RecordsCompetition> recordsSaisonCompetition;
                // Single-match records of the competition, passed unchanged to the per-match
                // checks.
                List<RecordsCompetition> recordsCompetition = Statistiques.Records_Competitions_SVC.RechercherLesRecordsDeLaCompetitionSurUnMatch(competition, out recordsSaisonCompetition);
                // The team's single-match records, requested with a null statistics list.
                List<RecordsEquipe> recordsEquipe = Statistiques.Records_Equipes_SVC.RechercherLesRecordsDeLEquipeSurUnMatchAbsolu(mon_equipe, (List<TupleStatsAndDatePlayer>)null);
                // Personal records are requested only for this match's players and only for the
                // three statistic types checked. The leader sections index the result by IdJoueur
                // without a key test.
                Dictionary<int, List<RecordsJoueur>> recordsJoueurs = Statistiques.Records_Joueurs_SVC.RechercherLesRecordsSurUnMatchDesJoueurs(_joueurs.Select(u => u.ObjetJoueur.EtatCivil.IdJoueur).ToList(),
                    new byte[] { StatistiquesRecordJoueur.POINTS, StatistiquesRecordJoueur.REBONDS, StatistiquesRecordJoueur.PASSES_DECISIVES });
                // Per-match announcements go out first, so the early return below skips only the
                // totals.
                EnvoyerLesMessagesPourLesRecordsSurUnMatch(game, competition, mon_equipe, _joueurs, recordsCompetition, recordsEquipe, recordsJoueurs);
                // Les totaux sont ceux des compétitions : un match amical (compétition 0) n'en a pas
                if (competition.Id <= 0)
                    return;

                // Les statistiques de la saison, sans puis avec celles de ce match, filtrées comme les totaux le font
                List<TupleStatsAndDatePlayer> saisonCompetition = LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDeLaCompetition(competition.Id, (byte)EPhasesCompetition.Toutes)
                    .Where(u => u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != (byte)TypeDeLaCompetition.Championnat_Etranger).ToList();
                // Team rows drop IdCompetition 0 and the Publique type; the competition rows above
                // drop Championnat_Etranger instead.
                List<TupleStatsAndDatePlayer> saisonEquipe = LibDAO.Statistiques.Statistiques_DAO.RechercherLesStatistiquesDeLEquipe(mon_equipe.IdEquipe)
                    .Where(u => u.Item1.IdCompetition > 0 && u.Item1.TypeCompetition != (byte)LibMETIER.Joueurs.TypeCompetition.Publique).ToList();
                // Positive opponent id, unlike the signed IdEquipeContre of the per-match records.
                int id_adversaire = game.EquipeHome == mon_equipe.IdEquipe ? game.EquipeAway : game.EquipeHome;
                // One tuple per player holding their match statistics, the match date and the
                // opponent. It has the same shape as the season rows, so it can be appended to
                // them.
                List<TupleStatsAndDatePlayer> ceMatch = _joueurs.Select(u => new TupleStatsAndDatePlayer(u.Stats, game.DateDuMatch, id_adversaire)).ToList();

                // The totals routine gets four sets: competition and team totals without this
                // match, then the same with ceMatch appended. Only this match differs between each
                // pair.
                EnvoyerLesMessagesPourLesRecordsTotaux(game, competition, mon_equipe, _joueurs,
                    Statistiques.Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(competition.Id, saisonCompetition),
                    Statistiques.Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(mon_equipe.IdEquipe, saisonEquipe),
                    Statistiques.Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(competition.Id, saisonCompetition.Concat(ceMatch).ToList()),
                    Statistiques.Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(mon_equipe.IdEquipe, saisonEquipe.Concat(ceMatch).ToList()));
            }
            catch (Exception except)
            {
                // Exceptions are logged, not rethrown, so the caller cannot tell a failure from a
                // match that set no record.
                Monitoring.Exception(except, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod(nameof(EnvoyerLesMessagesPourLesRecordsDeMonEquipe)));
            }
        }
    }
}
