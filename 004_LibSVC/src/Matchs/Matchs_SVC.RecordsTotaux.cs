/*
 * Detects, once a match is recorded, which players on the given roster climbed an all-time
 * ranking, and announces each climb as an email plus a simulation information. The single method
 * compares two snapshots of the same tables: the totals before the match and the totals including
 * it. It checks points, rebounds, assists (PassesDecisives) and matches played, each first in the
 * competition-wide table and then in the team table. A climb counts when the player's position in
 * the after list is better than before, or the player appears for the first time, and the after
 * total passes a fixed minimum. Checks run in a fixed order and the first one that fires ends the
 * work for that player, so each player gets at most one announcement per call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.IHM;
using LibDAO.Matchs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Simulations;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Totaux;
using LibSVC.Messageries;
using LibSVC.Simulations;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;

namespace LibSVC.Matchs
{
    public partial class Matchs_SVC
    {
		#region Sauvegarde
		/// <summary>
		/// Envoyer les Message de type info pour les records totaux (tous équipes confondues)
		/// </summary>
		/// <param name="game"></param>
		/// <param name="competition"></param>
		/// <param name="mon_equipe"></param>
		/// <param name="_joueurs"></param>
		/// <param name="totauxCompetitions"></param>
		/// <param name="totauxEquipe"></param>
		/// <param name="totauxCompetitionsAvecCeMatch"></param>
		/// <param name="totauxEquipeAvecCeMatch"></param>
		private static void EnvoyerLesMessagesPourLesRecordsTotaux(CalendrierMatch game, Competition competition, Equipe mon_equipe, List<JoueurMatch> _joueurs, List<TotauxStatistiquesCompetition> totauxCompetitions, List<TotauxStatistiquesEquipe> totauxEquipe, List<TotauxStatistiquesCompetition> totauxCompetitionsAvecCeMatch, List<TotauxStatistiquesEquipe> totauxEquipeAvecCeMatch)
		{
			// Local switch read by every check below. When true, it lets the same player id be
			// processed again and bypasses every minimum threshold, so any climb would be
			// announced. As written it is false, so the guards and thresholds apply.
			bool isDebugMode = false;
            // Ids of players already announced during this call. An id is added right after each
            // announcement and read by the guard at the top of the loop.
            List<int> listJoueurInfosEnvoyes = new List<int>();
			

		    // Competition table of the before-match snapshot with IdPhase 255, the TOTAL table. If
		    // no such entry exists this is null, and the first member access inside the try
		    // throws, which is logged and ends the loop.
		    TotauxStatistiquesCompetition totalAllTimeCompetition = totauxCompetitions.Where(u => u.IdPhase == 255).FirstOrDefault(); // IdPhase == 255 le tableau TOTAL pour les TotauxStatistiquesCompetition
		    // Team table of the before-match snapshot, chosen by both IdCompetition 0 and IdPhase
		    // 255. The team announcements further down pass 0 as their competition argument, which
		    // matches this selection.
		    TotauxStatistiquesEquipe totalAllTimeEquipe = totauxEquipe.Where(u => u.IdCompetition == 0).Where(u => u.IdPhase == 255).FirstOrDefault(); // IdCompetition == 0 particularité pour TotauxStatistiquesEquipe, IdPhase == 255 le tableau TOTAL pour les TotauxStatistiquesEquipe

		    // Same selections on the snapshot that includes this match. Every check compares a
		    // player's position in a before list with the position in the matching after list, so
		    // both snapshots must describe the same tables.
		    TotauxStatistiquesCompetition totalAllTimeCompetitionAvecCeMatch = totauxCompetitionsAvecCeMatch.Where(u => u.IdPhase == 255).FirstOrDefault(); // IdPhase == 255 le tableau TOTAL pour les TotauxStatistiquesCompetition
		    TotauxStatistiquesEquipe totalAllTimeEquipeAvecCeMatch = totauxEquipeAvecCeMatch.Where(u => u.IdCompetition == 0).Where(u => u.IdPhase == 255).FirstOrDefault(); // IdCompetition == 0 particularité pour TotauxStatistiquesEquipe, IdPhase == 255 le tableau TOTAL pour les TotauxStatistiquesEquipe

			// One handler wraps the whole loop. Any exception ends processing for the players not
			// yet reached, while messages already sent for earlier players stay sent.
			try
            {
                
                // Players are handled in roster order. Inside one player the order is points,
                // rebounds, assists, matches played, and within each statistic the competition
                // table comes before the team table; that order decides which single announcement
                // a player gets.
                for (int j = 0; j < _joueurs.Count; j++) // On boucle sur les joueurs
                {
                    // A player id already in listJoueurInfosEnvoyes is skipped, so a roster
                    // listing the same player twice still yields at most one announcement.
                    if (!listJoueurInfosEnvoyes.Contains(_joueurs[j].ObjetJoueur.EtatCivil.IdJoueur) || isDebugMode) // On ne double pas les messages pour un même joueur
                    {
                        // Player id used to look the player up in every before and after list
                        // below.
                        int idJoueur = _joueurs[j].ObjetJoueur.EtatCivil.IdJoueur;
						// Both variables are reused by every category. They hold positions
						// returned by List.FindIndex, or -1 when the player has no entry in that
						// list. The code treats a position as a rank: index 0 is taken as the
						// current holder, and index + 1 is sent as the displayed place.
						int indexJoueurDsRecordTotalAvantCeMatch;
						int indexJoueurDsRecordTotalApresCeMatch;

						// IdPhase==255 le tableau TOTAL pour les TotauxStatistiquesCompetition
						// correspond à la ligne (joueur)

						#region ping
						if (_joueurs[j].Stats.Points > 1) // --Fait-- Vérifier que le joueur a marqué plus d'1 ping dans le match (sinon pas interressant pour l'ensemble des clubs)
						{
							// TotauxStatistiquesCompetition
							indexJoueurDsRecordTotalAvantCeMatch = totalAllTimeCompetition.NbPoints.FindIndex(u => u.Item1 == idJoueur);
                            // Reached only when the player scored at least 2 points in this match.
                            // Both positions come from the NbPoints lists of the competition TOTAL
                            // tables.
                            indexJoueurDsRecordTotalApresCeMatch = totalAllTimeCompetitionAvecCeMatch.NbPoints.FindIndex(u => u.Item1 == idJoueur);

							// A climb is either a smaller non-negative position after the match
							// than before, or no entry before and an entry after. Example: before
							// index 4 and after index 2 passes the first test; before -1 and after
							// 7 passes the second; before 2 and after 2 fails both. Because &&
							// binds tighter than ||, each line is one complete test.
							if (indexJoueurDsRecordTotalApresCeMatch < indexJoueurDsRecordTotalAvantCeMatch && indexJoueurDsRecordTotalApresCeMatch > -1  // Premier test
								|| indexJoueurDsRecordTotalAvantCeMatch == -1 && indexJoueurDsRecordTotalApresCeMatch > -1 // Second test
								)
                            {
								// Strict minimum on the player's after-match total, so at least
								// 501 points are needed. At exactly 500 nothing is sent here, and
								// control falls through to the team-table check below.
								if (totalAllTimeCompetitionAvecCeMatch.NbPoints[indexJoueurDsRecordTotalApresCeMatch].Item2 > 500 || isDebugMode ) // Il faut à minima 500 ping marqués (en finale)
                                {

									// Suffix appended to every resource key below, so the chosen
									// message text matches the player's sex.
									string suffixe = LibSVC.Design.Design_SVC.RechercherStringSexe(_joueurs[j].ObjetJoueur.EtatCivil.Sexe); // 'M' 'F' ou 'F_M'
									string message = string.Empty;
									
									// Le record pour ce joueur, après le match (Celui qui vient d’être enregistré)
									TupleStatJoueur nouveauRecord = totalAllTimeCompetitionAvecCeMatch.NbPoints[indexJoueurDsRecordTotalApresCeMatch];

									 // Player's competition total before the match, or 0 if
									 // absent. The next statement uses it to find
									 // sonPrécédentRecord: before-match entries above ancien_total
									 // whose after-match total is missing or below the new total,
									 // highest first. Example: before, A has 600, B has 550 and
									 // the player 520; after the match the player has 580 while A
									 // and B are unchanged. A is still above 580 and is dropped, B
									 // qualifies, so B is the overtaken holder. If nobody
									 // qualifies the result is null.
									 int ancien_total = indexJoueurDsRecordTotalAvantCeMatch > -1 ? totalAllTimeCompetition.NbPoints[indexJoueurDsRecordTotalAvantCeMatch].Item2 : 0;

									// Le joueur actuel sur lequel le record a été battu (celui qui vient d’être enregistré)
                                    TupleStatJoueur sonPrécédentRecord = totalAllTimeCompetition.NbPoints.Where(u => u.Item2 > ancien_total).Where(u => totalAllTimeCompetitionAvecCeMatch.NbPoints.Where(v=> v.Item1 == u.Item1).Count() == 0 || totalAllTimeCompetitionAvecCeMatch.NbPoints.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2).OrderByDescending(u => u.Item2).FirstOrDefault();

									// Entry ranked just above the player after the match. It is
									// null when the player is now first (index 0).
									TupleStatJoueur premierTitulaireduPlusvieuxRecord = indexJoueurDsRecordTotalApresCeMatch > 0 ? totalAllTimeCompetitionAvecCeMatch.NbPoints[indexJoueurDsRecordTotalApresCeMatch - 1] : null;
									// Leader of the after list. The player was found in this list,
									// so the list is not empty here and this is never null at this
									// point.
									TupleStatJoueur detenteurActuel = totalAllTimeCompetitionAvecCeMatch.NbPoints.Count > 0 ? totalAllTimeCompetitionAvecCeMatch.NbPoints[0] : null;


									// Pool of message variants; one entry is drawn uniformly. 0 is
									// always present, 1 only when an overtaken player exists, then
									// 2 if the player now leads, else 3. Example: the player
									// reaches index 3 and B was overtaken, giving {0, 1, 3}, so
									// each variant has a one-in-three chance.
									List<int> proba = new List<int>() { 0 };
									if (sonPrécédentRecord != null)
										proba.Add(1);
									if (indexJoueurDsRecordTotalApresCeMatch == 0)
										proba.Add(2);
									else
										proba.Add(3);
									// Random.Next excludes its upper bound, so the drawn index
									// lies between 0 and proba.Count - 1 and always lands on an
									// element of the pool.
									switch (proba[Partie_Memoire.random.Next(0, proba.Count)])
									{
										// default shares the case 0 body. No value put into proba
										// reaches it.
										default:
										case 0:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_147_0" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#c1", competition.NomCompetition);
											break;
										// Variant 1 is only in the pool when sonPrécédentRecord is
										// not null, so its Item1 player id can be looked up safely
										// here to fill #j2.
										case 1:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_147_1" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#j2", LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(sonPrécédentRecord.Item1).EtatCivil.NomCourt);
											break;
										case 2:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_147_2" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#c1", competition.NomCompetition);
											break;
										// Ranked variant. IHM_CONSTANTES.ReplaceOrdinalNumber
										// receives the one-based place index + 1, so index 3 is
										// shown as place 4.
										case 3:
											message = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("SUJET_MESSAGE_147_3" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#c1", competition.NomCompetition), indexJoueurDsRecordTotalApresCeMatch + 1, Localisation.CurrentCulture, 255);
											break;
									}

									// Si le ping (moment du match pour le moment)
									Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), message, 147, String_Utils.SerializeObject(new List<object>() { nouveauRecord, sonPrécédentRecord, premierTitulaireduPlusvieuxRecord, detenteurActuel }), idJoueur, 1, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? (-1) * game.EquipeAway : game.EquipeHome), (int)_joueurs[j].Stats.Points, competition.Id, 255, mon_equipe.IdEquipe , indexJoueurDsRecordTotalApresCeMatch + 1);// On n’indique pas directement le score du joueur

                                    // The email above carries code 147, used by every
                                    // competition-table announcement in this method. It also
                                    // carries the number 1 after idJoueur for points, the opponent
                                    // id, this match's points, competition.Id and the one-based
                                    // place, plus the four tuples serialized (any of them may be
                                    // null). The opponent comes from Math.Abs: for non-negative
                                    // ids, when mon_equipe is at home, -EquipeAway turns back into
                                    // EquipeAway; otherwise EquipeHome is used. The same text is
                                    // then registered as a simulation information.
                                    SimulationInformations_SVC.AjouterInformation(new SimulationInformation(7, 0, idJoueur, 10) { Titre = message });
                                    // Marks the player so a repeated roster entry is rejected by
                                    // the guard at the top of the loop.
                                    listJoueurInfosEnvoyes.Add(idJoueur);
                                    // Moves to the next player. Once a player is announced, the
                                    // team check and all later categories are not evaluated for
                                    // that player.
                                    continue;
                                }
                            }
							
							// TotauxStatistiquesEquipe
							indexJoueurDsRecordTotalAvantCeMatch = totalAllTimeEquipe.NbPoints.FindIndex(u => u.Item1 == idJoueur);
							// Reached when the competition points check announced nothing. The
							// same test runs on the NbPoints lists of the team tables.
							indexJoueurDsRecordTotalApresCeMatch = totalAllTimeEquipeAvecCeMatch.NbPoints.FindIndex(u => u.Item1 == idJoueur);

							// Same two climb tests as for the competition, applied to positions in
							// the team lists.
							if (indexJoueurDsRecordTotalApresCeMatch < indexJoueurDsRecordTotalAvantCeMatch && indexJoueurDsRecordTotalApresCeMatch > -1
								|| (indexJoueurDsRecordTotalAvantCeMatch == -1 && indexJoueurDsRecordTotalApresCeMatch > -1)
								)
							{
								// Same strict minimum of more than 500 points, measured on the
								// player's team all-time total.
								if (totalAllTimeEquipeAvecCeMatch.NbPoints[indexJoueurDsRecordTotalApresCeMatch].Item2 > 500 || isDebugMode)// il faut à minima 500 ping marqués (en finale)
								{
									string suffixe = LibSVC.Design.Design_SVC.RechercherStringSexe(_joueurs[j].ObjetJoueur.EtatCivil.Sexe); // 'M' 'F' ou 'F_M'

									// Le record pour ce joueur, après le match (Celui qui vient d’être enregistré)
									TupleStatJoueur nouveauRecord = totalAllTimeEquipeAvecCeMatch.NbPoints[indexJoueurDsRecordTotalApresCeMatch];

									// Team total before the match, or 0 when the player had no
									// team entry. It feeds the search on the next statement for
									// the teammate just overtaken, using the same rule as the
									// competition case.
									int ancien_total = indexJoueurDsRecordTotalAvantCeMatch > -1 ? totalAllTimeEquipe.NbPoints[indexJoueurDsRecordTotalAvantCeMatch].Item2 : 0;

									// Le joueur actuel sur lequel le record a été battu (celui qui vient d’être enregistré)
									TupleStatJoueur sonPrécédentRecord = totalAllTimeEquipe.NbPoints.Where(u => u.Item2 > ancien_total).Where(u => totalAllTimeEquipeAvecCeMatch.NbPoints.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeEquipeAvecCeMatch.NbPoints.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2).OrderByDescending(u => u.Item2).FirstOrDefault();

									

									// Entry just above the player in the team list after the
									// match, or null when the player now leads it.
									TupleStatJoueur premierTitulaireduPlusvieuxRecord = indexJoueurDsRecordTotalApresCeMatch > 0 ? totalAllTimeEquipeAvecCeMatch.NbPoints[indexJoueurDsRecordTotalApresCeMatch - 1] : null;
									// Team leader after the match; never null here because the
									// player's own entry is in the list.
									TupleStatJoueur detenteurActuel = totalAllTimeEquipeAvecCeMatch.NbPoints.Count > 0 ? totalAllTimeEquipeAvecCeMatch.NbPoints[0] : null;


									// Same variant pool as the competition check (0, optional 1,
									// then 2 or 3), but drawn for the team resource keys prefixed
									// 146.
									List<int> proba = new List<int>() { 0 };
									if (sonPrécédentRecord != null)
										proba.Add(1);
									if (indexJoueurDsRecordTotalApresCeMatch == 0)
										proba.Add(2);
									else
										proba.Add(3);

									String message = string.Empty;
									// Uniform draw over the pool, as in the competition check.
									switch (proba[Partie_Memoire.random.Next(0, proba.Count)])
									{
										default:
										case 0:
											// Team variants fill #t1 with the team's short name
											// where competition variants fill #c1 with the
											// competition name.
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_146_0" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#t1", mon_equipe.NomCourtEquipe);
											break;
										case 1:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_146_1" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#j2", LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(sonPrécédentRecord.Item1).EtatCivil.NomCourt);
											break;
										case 2:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_146_2" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#t1", mon_equipe.NomCourtEquipe);
											break;
										case 3:
											message = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("SUJET_MESSAGE_146_3" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#t1", mon_equipe.NomCourtEquipe), indexJoueurDsRecordTotalApresCeMatch + 1, Localisation.CurrentCulture, 255);
											break;
									}

									// Si le ping (moment du match pour le moment)
									Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), message, 146, String_Utils.SerializeObject(new List<object>() { nouveauRecord, sonPrécédentRecord, premierTitulaireduPlusvieuxRecord, detenteurActuel }), idJoueur, 1, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? (-1) * game.EquipeAway : game.EquipeHome), (int)_joueurs[j].Stats.Points, 0, 255, mon_equipe.IdEquipe, indexJoueurDsRecordTotalApresCeMatch + 1);// On n’indique pas directement le score du joueur

									// The email above uses code 146 and passes 0 as the
									// competition argument; the other arguments follow the
									// competition case, with the points value and the team place.
									SimulationInformations_SVC.AjouterInformation(new SimulationInformation(7, 0, idJoueur, 10) { Titre = message}); 
									listJoueurInfosEnvoyes.Add(idJoueur);
									// Ends this player's iteration, so rebounds, assists and
									// matches played are not checked.
									continue;
								}
							}
						}
						#endregion

						#region Rebond
						// Rebounds are checked only when the player took at least 2 in this match
						// and no points announcement was made for them.
						if (_joueurs[j].Stats.Rebonds > 1) // --Fait-- Vérifier que le joueur a pris plus d'1 rebond dans le match (sinon pas interressant pour l'ensemble des clubs)
						{
							//TotauxStatistiquesCompetition
							indexJoueurDsRecordTotalAvantCeMatch = totalAllTimeCompetition.NbRebonds.FindIndex(u => u.Item1 == idJoueur);
							// Positions in the NbRebonds lists of the competition tables, before
							// and after the match.
							indexJoueurDsRecordTotalApresCeMatch = totalAllTimeCompetitionAvecCeMatch.NbRebonds.FindIndex(u => u.Item1 == idJoueur);

							if (indexJoueurDsRecordTotalApresCeMatch < indexJoueurDsRecordTotalAvantCeMatch && indexJoueurDsRecordTotalApresCeMatch > -1
								|| indexJoueurDsRecordTotalAvantCeMatch == -1 && indexJoueurDsRecordTotalApresCeMatch > -1
								)
							{
								// Minimum for rebounds is more than 150 on the after-match total,
								// so at least 151.
								if (totalAllTimeCompetitionAvecCeMatch.NbRebonds[indexJoueurDsRecordTotalApresCeMatch].Item2 > 150 || isDebugMode) // Il faut à minima 150 balles récuperées (en finale)
								{

									string suffixe = LibSVC.Design.Design_SVC.RechercherStringSexe(_joueurs[j].ObjetJoueur.EtatCivil.Sexe); // 'M' 'F' ou 'F_M'
									string message = string.Empty;

									// Le record pour ce joueur, après le match (Celui qui vient d’être enregistré)
									TupleStatJoueur nouveauRecord = totalAllTimeCompetitionAvecCeMatch.NbRebonds[indexJoueurDsRecordTotalApresCeMatch];

									// Old competition rebound total. It filters the
									// overtaken-player candidates in the next statement exactly as
									// in the points check.
									int ancien_total = indexJoueurDsRecordTotalAvantCeMatch > -1 ? totalAllTimeCompetition.NbRebonds[indexJoueurDsRecordTotalAvantCeMatch].Item2 : 0;

									// Le joueur actuel sur lequel le record a été battu (celui qui vient d’être enregistré)
									TupleStatJoueur sonPrécédentRecord = totalAllTimeCompetition.NbRebonds.Where(u => u.Item2 > ancien_total).Where(u => totalAllTimeCompetitionAvecCeMatch.NbRebonds.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeCompetitionAvecCeMatch.NbRebonds.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2).OrderByDescending(u => u.Item2).FirstOrDefault();

									// Player ranked just above in the after rebound list, or null
									// when the player leads.
									TupleStatJoueur premierTitulaireduPlusvieuxRecord = indexJoueurDsRecordTotalApresCeMatch > 0 ? totalAllTimeCompetitionAvecCeMatch.NbRebonds[indexJoueurDsRecordTotalApresCeMatch - 1] : null;
									TupleStatJoueur detenteurActuel = totalAllTimeCompetitionAvecCeMatch.NbRebonds.Count > 0 ? totalAllTimeCompetitionAvecCeMatch.NbRebonds[0] : null;


									List<int> proba = new List<int>() { 0 };
									if (sonPrécédentRecord != null)
										proba.Add(1);
									// The leader and ranked variants here are 4 and 5. Variants 0
									// and 1 reuse the same resource texts as the points
									// announcement.
									if (indexJoueurDsRecordTotalApresCeMatch == 0)
										proba.Add(4);
									else
										proba.Add(5);
									// Random.Next picks a uniform index into the pool, as above.
									switch (proba[Partie_Memoire.random.Next(0, proba.Count)])
									{
										default:
										case 0:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_147_0" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#c1", competition.NomCompetition);
											break;
										case 1:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_147_1" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#j2", LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(sonPrécédentRecord.Item1).EtatCivil.NomCourt);
											break;
										// Variant 4 is only in the pool when the player is now at
										// index 0 of the rebound list.
										case 4:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_147_4" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#c1", competition.NomCompetition);
											break;
										// Variant 5 inserts the one-based place index + 1 the same
										// way as the ranked points variant.
										case 5:
											message = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("SUJET_MESSAGE_147_5" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#c1", competition.NomCompetition), indexJoueurDsRecordTotalApresCeMatch + 1, Localisation.CurrentCulture, 255);
											break;
									}

									// Si le rebond (moment du match pour le moment)
									Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), message, 147, String_Utils.SerializeObject(new List<object>() { nouveauRecord, sonPrécédentRecord, premierTitulaireduPlusvieuxRecord, detenteurActuel }), idJoueur, 2, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? (-1) * game.EquipeAway : game.EquipeHome), (int)_joueurs[j].Stats.Rebonds, competition.Id, 255, mon_equipe.IdEquipe, indexJoueurDsRecordTotalApresCeMatch + 1);// On n’indique pas directement le score du joueur

									// The email above passes 2 after idJoueur and this match's
									// rebounds as the value, with code 147 and competition.Id.
									SimulationInformations_SVC.AjouterInformation(new SimulationInformation(7, 0, idJoueur, 10) { Titre = message });
									listJoueurInfosEnvoyes.Add(idJoueur);
									// Ends the player's iteration; the team rebound check and
									// later categories are skipped.
									continue;

								}
							}
							
							//TotauxStatistiquesEquipe
							indexJoueurDsRecordTotalAvantCeMatch = totalAllTimeEquipe.NbRebonds.FindIndex(u => u.Item1 == idJoueur);
							// Team rebound lists, checked only when the competition rebound check
							// sent nothing.
							indexJoueurDsRecordTotalApresCeMatch = totalAllTimeEquipeAvecCeMatch.NbRebonds.FindIndex(u => u.Item1 == idJoueur);

							if (indexJoueurDsRecordTotalApresCeMatch < indexJoueurDsRecordTotalAvantCeMatch && indexJoueurDsRecordTotalApresCeMatch > -1
								|| indexJoueurDsRecordTotalAvantCeMatch == -1 && indexJoueurDsRecordTotalApresCeMatch > -1
								)
							{
								// Same minimum of more than 150 rebounds, on the team total.
								if (totalAllTimeEquipeAvecCeMatch.NbRebonds[indexJoueurDsRecordTotalApresCeMatch].Item2 > 150 || isDebugMode) // Il faut à minima 150 balles récuperées (en finale)
								{

									string suffixe = LibSVC.Design.Design_SVC.RechercherStringSexe(_joueurs[j].ObjetJoueur.EtatCivil.Sexe); // 'M' 'F' ou 'F_M'

									// Le record pour ce joueur, après le match (Celui qui vient d’être enregistré)
									TupleStatJoueur nouveauRecord = totalAllTimeEquipeAvecCeMatch.NbRebonds[indexJoueurDsRecordTotalApresCeMatch];

									// Team rebound total before the match, or 0 if the player was
									// absent, used to filter candidates for the overtaken
									// teammate.
									int ancien_total = indexJoueurDsRecordTotalAvantCeMatch > -1 ? totalAllTimeEquipe.NbRebonds[indexJoueurDsRecordTotalAvantCeMatch].Item2 : 0;

									// Le joueur actuel sur lequel le record a été battu (celui qui vient d’être enregistré)
									TupleStatJoueur sonPrécédentRecord = totalAllTimeEquipe.NbRebonds.Where(u => u.Item2 > ancien_total).Where(u => totalAllTimeEquipeAvecCeMatch.NbRebonds.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeEquipeAvecCeMatch.NbRebonds.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2).OrderByDescending(u => u.Item2).FirstOrDefault();

									

									TupleStatJoueur premierTitulaireduPlusvieuxRecord = indexJoueurDsRecordTotalApresCeMatch > 0 ? totalAllTimeEquipeAvecCeMatch.NbRebonds[indexJoueurDsRecordTotalApresCeMatch - 1] : null;
									TupleStatJoueur detenteurActuel = totalAllTimeEquipeAvecCeMatch.NbRebonds.Count > 0 ? totalAllTimeEquipeAvecCeMatch.NbRebonds[0] : null;

									String message = string.Empty;
                                    // Pool is 0, then 1 when a teammate was overtaken, then 4 for
                                    // a new team leader or 5 otherwise.
                                    List<int> proba = new List<int>() { 0 };
                                    if (sonPrécédentRecord != null)
                                        proba.Add(1);
                                    if (indexJoueurDsRecordTotalApresCeMatch == 0)
                                        proba.Add(4);
                                    else
                                        proba.Add(5);
                                    // Uniform draw, as above.
                                    switch (proba[Partie_Memoire.random.Next(0, proba.Count)])
                                    {
                                        default:
										case 0:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_146_0" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#t1", mon_equipe.NomCourtEquipe);
											break;
										case 1:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_146_1" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#j2", LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(sonPrécédentRecord.Item1).EtatCivil.NomCourt);
											break;
										case 4:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_146_4" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#t1", mon_equipe.NomCourtEquipe);
											break;
										case 5:
											message = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("SUJET_MESSAGE_146_5" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#t1", mon_equipe.NomCourtEquipe), indexJoueurDsRecordTotalApresCeMatch + 1, Localisation.CurrentCulture, 255);
											break;
									}

									// Si le rebond (moment du match pour le moment)
									Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), message, 146, String_Utils.SerializeObject(new List<object>() { nouveauRecord, sonPrécédentRecord, premierTitulaireduPlusvieuxRecord, detenteurActuel }), idJoueur, 2, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? (-1) * game.EquipeAway : game.EquipeHome), (int)_joueurs[j].Stats.Rebonds, 0, 255, mon_equipe.IdEquipe, indexJoueurDsRecordTotalApresCeMatch + 1);// On n’indique pas directement le score du joueur

									// The team rebound email uses code 146, the number 2 after
									// idJoueur, and 0 as the competition argument.
									SimulationInformations_SVC.AjouterInformation(new SimulationInformation(7, 0, idJoueur, 10) { Titre = message });
									listJoueurInfosEnvoyes.Add(idJoueur);
									// Stops here for this player, so assists and matches played
									// are not examined.
									continue;
								}
							}

						}
						#endregion

						#region Passelet
						// Assists are checked only with at least 2 PassesDecisives in this match,
						// and only if neither points nor rebounds produced an announcement.
						if (_joueurs[j].Stats.PassesDecisives > 1) // --Fait-- Vérifier que le joueur a fait plus d'1 passe décisive dans le match (sinon pas interressant pour l'ensemble des clubs)
						{
							//TotauxStatistiquesCompetition
							indexJoueurDsRecordTotalAvantCeMatch = totalAllTimeCompetition.NbPasses.FindIndex(u => u.Item1 == idJoueur);
							// Positions in the NbPasses lists of the competition tables.
							indexJoueurDsRecordTotalApresCeMatch = totalAllTimeCompetitionAvecCeMatch.NbPasses.FindIndex(u => u.Item1 == idJoueur);

							if (indexJoueurDsRecordTotalApresCeMatch < indexJoueurDsRecordTotalAvantCeMatch && indexJoueurDsRecordTotalApresCeMatch > -1
								|| (indexJoueurDsRecordTotalAvantCeMatch == -1 && indexJoueurDsRecordTotalApresCeMatch > -1)
								)
							{
								// Minimum for assists is more than 150 on the after-match
								// competition total.
								if (totalAllTimeCompetitionAvecCeMatch.NbPasses[indexJoueurDsRecordTotalApresCeMatch].Item2 > 150 || isDebugMode) // Il faut à minima 150 passes décisives (en finale)
								{

									string suffixe = LibSVC.Design.Design_SVC.RechercherStringSexe(_joueurs[j].ObjetJoueur.EtatCivil.Sexe); // 'M' 'F' ou 'F_M'
									string message = string.Empty;

									// Le record pour ce joueur, après le match (Celui qui vient d’être enregistré)
									TupleStatJoueur nouveauRecord = totalAllTimeCompetitionAvecCeMatch.NbPasses[indexJoueurDsRecordTotalApresCeMatch];

									// Old competition assist total, or 0 if the player had no
									// entry, used to find the overtaken holder.
									int ancien_total = indexJoueurDsRecordTotalAvantCeMatch > -1 ? totalAllTimeCompetition.NbPasses[indexJoueurDsRecordTotalAvantCeMatch].Item2 : 0;

									// Le joueur actuel sur lequel le record a été battu (celui qui vient d’être enregistré)
									TupleStatJoueur sonPrécédentRecord = totalAllTimeCompetition.NbPasses.Where(u => u.Item2 > ancien_total).Where(u => totalAllTimeCompetitionAvecCeMatch.NbPasses.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeCompetitionAvecCeMatch.NbPasses.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2).OrderByDescending(u => u.Item2).FirstOrDefault();

									

									TupleStatJoueur premierTitulaireduPlusvieuxRecord = indexJoueurDsRecordTotalApresCeMatch > 0 ? totalAllTimeCompetitionAvecCeMatch.NbPasses[indexJoueurDsRecordTotalApresCeMatch - 1] : null;
									TupleStatJoueur detenteurActuel = totalAllTimeCompetitionAvecCeMatch.NbPasses.Count > 0 ? totalAllTimeCompetitionAvecCeMatch.NbPasses[0] : null;


									List<int> proba = new List<int>() { 0 };
									if (sonPrécédentRecord != null)
										proba.Add(1);
									// Variants 6 (player now leads) and 7 (ranked) belong to
									// assists; 0 and 1 are shared with the other categories.
									if (indexJoueurDsRecordTotalApresCeMatch == 0)
										proba.Add(6);
									else
										proba.Add(7);

                                    // Uniform draw over the assist pool.
                                    switch (proba[Partie_Memoire.random.Next(0, proba.Count)])
                                    {
                                        default:
                                        case 0:
                                            message = Localisation.GetStringFromResources("SUJET_MESSAGE_147_0" + suffixe)
                                                    .Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#c1", competition.NomCompetition);
                                            break;
                                        case 1:
                                            message = Localisation.GetStringFromResources("SUJET_MESSAGE_147_1" + suffixe)
                                                    .Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#j2", LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(sonPrécédentRecord.Item1).EtatCivil.NomCourt);
                                            break;
                                        case 6:
                                            message = Localisation.GetStringFromResources("SUJET_MESSAGE_147_6" + suffixe)
                                                    .Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#c1", competition.NomCompetition);
                                            break;
                                        case 7:
                                            // Place shown is index + 1, as for the other ranked
                                            // variants.
                                            message = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("SUJET_MESSAGE_147_7" + suffixe)
                                                    .Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#c1", competition.NomCompetition), indexJoueurDsRecordTotalApresCeMatch + 1, Localisation.CurrentCulture, 255);
                                            break;
                                    }

                                    // Si la passe (moment du match pour le moment)
                                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), message, 147, String_Utils.SerializeObject(new List<object>() { nouveauRecord, sonPrécédentRecord, premierTitulaireduPlusvieuxRecord, detenteurActuel }), idJoueur, 5, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? (-1) * game.EquipeAway : game.EquipeHome), (int)_joueurs[j].Stats.PassesDecisives, competition.Id, 255, mon_equipe.IdEquipe, indexJoueurDsRecordTotalApresCeMatch + 1);// On n’indique pas directement le score du joueur

									// The email above passes 5 after idJoueur and this match's
									// assists, with code 147.
									SimulationInformations_SVC.AjouterInformation(new SimulationInformation(7, 0, idJoueur, 10) { Titre = message });
									listJoueurInfosEnvoyes.Add(idJoueur);
									// Ends the player's iteration before the team assist check.
									continue;
								}
							}
							//TotauxStatistiquesEquipe
							indexJoueurDsRecordTotalAvantCeMatch = totalAllTimeEquipe.NbPasses.FindIndex(u => u.Item1 == idJoueur);
							// Team NbPasses lists, reached when the competition assist check sent
							// nothing.
							indexJoueurDsRecordTotalApresCeMatch = totalAllTimeEquipeAvecCeMatch.NbPasses.FindIndex(u => u.Item1 == idJoueur);

							if (indexJoueurDsRecordTotalApresCeMatch < indexJoueurDsRecordTotalAvantCeMatch && indexJoueurDsRecordTotalApresCeMatch > -1
								|| indexJoueurDsRecordTotalAvantCeMatch == -1 && indexJoueurDsRecordTotalApresCeMatch > -1
								)
							{
								// Same minimum of more than 150 assists, on the team total.
								if (totalAllTimeEquipeAvecCeMatch.NbPasses[indexJoueurDsRecordTotalApresCeMatch].Item2 > 150  || isDebugMode) // Il faut à minima 150 passes décisives (en finale)
								{

									string suffixe = LibSVC.Design.Design_SVC.RechercherStringSexe(_joueurs[j].ObjetJoueur.EtatCivil.Sexe); // 'M' 'F' ou 'F_M'

									// Le record pour ce joueur, après le match (Celui qui vient d’être enregistré)
									TupleStatJoueur nouveauRecord = totalAllTimeEquipeAvecCeMatch.NbPasses[indexJoueurDsRecordTotalApresCeMatch];

									// Team assist total before the match, or 0 when absent.
									int ancien_total = indexJoueurDsRecordTotalAvantCeMatch > -1 ? totalAllTimeEquipe.NbPasses[indexJoueurDsRecordTotalAvantCeMatch].Item2 : 0;

									// Le joueur actuel sur lequel le record a été battu (celui qui vient d’être enregistré)
									TupleStatJoueur sonPrécédentRecord = totalAllTimeEquipe.NbPasses.Where(u => u.Item2 > ancien_total).Where(u => totalAllTimeEquipeAvecCeMatch.NbPasses.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeEquipeAvecCeMatch.NbPasses.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2).OrderByDescending(u => u.Item2).FirstOrDefault();

								

									TupleStatJoueur premierTitulaireduPlusvieuxRecord = indexJoueurDsRecordTotalApresCeMatch > 0 ? totalAllTimeEquipeAvecCeMatch.NbPasses[indexJoueurDsRecordTotalApresCeMatch - 1] : null;
									TupleStatJoueur detenteurActuel = totalAllTimeEquipeAvecCeMatch.NbPasses.Count > 0 ? totalAllTimeEquipeAvecCeMatch.NbPasses[0] : null;


									List<int> proba = new List<int>() { 0 };
									if (sonPrécédentRecord != null)
										proba.Add(1);
									// Pool gets 6 when the player now leads the team list, 7
									// otherwise.
									if (indexJoueurDsRecordTotalApresCeMatch == 0)
										proba.Add(6);
									else
										proba.Add(7);
									string message = string.Empty;
									// Uniform draw, as above.
									switch (proba[Partie_Memoire.random.Next(0, proba.Count)])
									{
										default:
										case 0:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_146_0" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#t1", mon_equipe.NomCourtEquipe);
											break;
										case 1:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_146_1" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#j2", LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(sonPrécédentRecord.Item1).EtatCivil.NomCourt);
											break;
										case 6:
											message = Localisation.GetStringFromResources("SUJET_MESSAGE_146_6" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#t1", mon_equipe.NomCourtEquipe);
											break;
										case 7:
											message = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("SUJET_MESSAGE_146_7" + suffixe)
													.Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
													.Replace("#t1", mon_equipe.NomCourtEquipe), indexJoueurDsRecordTotalApresCeMatch + 1, Localisation.CurrentCulture, 255);
											break;
									}

									// Si la passe (moment du match pour le moment)
									Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), message, 146, String_Utils.SerializeObject(new List<object>() { nouveauRecord, sonPrécédentRecord, premierTitulaireduPlusvieuxRecord, detenteurActuel }), idJoueur, 5, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? (-1) * game.EquipeAway : game.EquipeHome), (int)_joueurs[j].Stats.PassesDecisives, 0, 255, mon_equipe.IdEquipe, indexJoueurDsRecordTotalApresCeMatch + 1);// On n’indique pas directement le score du joueur

									// The team assist email uses code 146, 5 after idJoueur, and 0
									// as the competition argument.
									SimulationInformations_SVC.AjouterInformation(new SimulationInformation(7, 0, idJoueur, 10) { Titre = message });
									listJoueurInfosEnvoyes.Add(idJoueur);
									// Ends the player's iteration before matches played.
									continue;
								}
							}

						}
						#endregion

						#region MatchJoué
						// Matches played have no per-match gate: every player not yet announced
						// reaches this check, which uses the MatchsJoues lists.
						indexJoueurDsRecordTotalAvantCeMatch = totalAllTimeCompetition.MatchsJoues.FindIndex(u => u.Item1 == idJoueur);
						indexJoueurDsRecordTotalApresCeMatch = totalAllTimeCompetitionAvecCeMatch.MatchsJoues.FindIndex(u => u.Item1 == idJoueur);

						// Same climb rule; appearing in MatchsJoues for the first time also counts
						// as a climb.
						if (indexJoueurDsRecordTotalApresCeMatch < indexJoueurDsRecordTotalAvantCeMatch && indexJoueurDsRecordTotalApresCeMatch > -1
							|| indexJoueurDsRecordTotalAvantCeMatch == -1 && indexJoueurDsRecordTotalApresCeMatch > -1
							)
						{
							// Minimum is more than 100 matches played on the after-match
							// competition total.
							if (totalAllTimeCompetitionAvecCeMatch.MatchsJoues[indexJoueurDsRecordTotalApresCeMatch].Item2 > 100 || isDebugMode) // Il faut à minima 100 matchs joués (en finale)
							{
								string suffixe = LibSVC.Design.Design_SVC.RechercherStringSexe(_joueurs[j].ObjetJoueur.EtatCivil.Sexe); // 'M' 'F' ou 'F_M'
								string message = string.Empty;

								// Le record pour ce joueur, après le match (Celui qui vient d’être enregistré)
								TupleStatJoueur nouveauRecord = totalAllTimeCompetitionAvecCeMatch.MatchsJoues[indexJoueurDsRecordTotalApresCeMatch];

								// Old competition matches-played total, or 0 if the player was
								// absent, used by the overtaken-holder search.
								int ancien_total = indexJoueurDsRecordTotalAvantCeMatch > -1 ? totalAllTimeCompetition.MatchsJoues[indexJoueurDsRecordTotalAvantCeMatch].Item2 : 0;

								// Le joueur actuel sur lequel le record a été battu (celui qui vient d’être enregistré)
								TupleStatJoueur sonPrécédentRecord = totalAllTimeCompetition.MatchsJoues.Where(u => u.Item2 > ancien_total).Where(u => totalAllTimeCompetitionAvecCeMatch.MatchsJoues.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeCompetitionAvecCeMatch.MatchsJoues.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2).OrderByDescending(u => u.Item2).FirstOrDefault();

								// Entry above the player in the after list, null at the top.
								TupleStatJoueur premierTitulaireduPlusvieuxRecord = indexJoueurDsRecordTotalApresCeMatch > 0 ? totalAllTimeCompetitionAvecCeMatch.MatchsJoues[indexJoueurDsRecordTotalApresCeMatch - 1] : null;
								TupleStatJoueur detenteurActuel = totalAllTimeCompetitionAvecCeMatch.MatchsJoues.Count > 0 ? totalAllTimeCompetitionAvecCeMatch.MatchsJoues[0] : null;


								List<int> proba = new List<int>() { 0 };
								if (sonPrécédentRecord != null)
									proba.Add(1);
								// Variants 8 (player now leads) and 9 (ranked) belong to matches
								// played.
								if (indexJoueurDsRecordTotalApresCeMatch == 0)
									proba.Add(8);
								else
									proba.Add(9);
								
                                    // Uniform draw over the matches-played pool.
                                    switch (proba[Partie_Memoire.random.Next(0, proba.Count)])
                                    {
                                        default:
                                        case 0:
                                            message = Localisation.GetStringFromResources("SUJET_MESSAGE_147_0" + suffixe)
                                                    .Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#c1", competition.NomCompetition);
                                            break;
                                        case 1:
                                            message = Localisation.GetStringFromResources("SUJET_MESSAGE_147_1" + suffixe)
                                                    .Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#j2", LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(sonPrécédentRecord.Item1).EtatCivil.NomCourt);
                                            break;
                                        case 8:
                                            message = Localisation.GetStringFromResources("SUJET_MESSAGE_147_8" + suffixe)
                                                    .Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#c1", competition.NomCompetition);
                                            break;
                                        case 9:
                                            // Place index + 1 is inserted as in the other ranked
                                            // variants.
                                            message = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("SUJET_MESSAGE_147_9" + suffixe)
                                                    .Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
                                                    .Replace("#c1", competition.NomCompetition), indexJoueurDsRecordTotalApresCeMatch + 1, Localisation.CurrentCulture, 255);
                                            break;
                                    }

                                    // Si le match joué (moment du match pour le moment)
                                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), message, 147, String_Utils.SerializeObject(new List<object>() { nouveauRecord, sonPrécédentRecord, premierTitulaireduPlusvieuxRecord, detenteurActuel }), idJoueur, 53, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? (-1) * game.EquipeAway : game.EquipeHome), 0, competition.Id, 255, mon_equipe.IdEquipe, indexJoueurDsRecordTotalApresCeMatch + 1);// On n’indique pas directement le score du joueur

                                    // The email above passes 53 after idJoueur and 0 as the match
                                    // value, with code 147 and competition.Id.
                                    SimulationInformations_SVC.AjouterInformation(new SimulationInformation(7, 0, idJoueur, 10) { Titre = message });
                                    listJoueurInfosEnvoyes.Add(idJoueur);
                                    // Skips the team matches-played check for this player.
                                    continue;
                            }
						
						}
						// Last check: the team MatchsJoues lists, reached only when nothing else
						// was announced for this player.
						indexJoueurDsRecordTotalAvantCeMatch = totalAllTimeEquipe.MatchsJoues.FindIndex(u => u.Item1 == idJoueur);
						indexJoueurDsRecordTotalApresCeMatch = totalAllTimeEquipeAvecCeMatch.MatchsJoues.FindIndex(u => u.Item1 == idJoueur);

						// Same climb rule on the team lists.
						if (indexJoueurDsRecordTotalApresCeMatch < indexJoueurDsRecordTotalAvantCeMatch && indexJoueurDsRecordTotalApresCeMatch > -1
							|| indexJoueurDsRecordTotalAvantCeMatch == -1 && indexJoueurDsRecordTotalApresCeMatch > -1
							)
						{
							// More than 100 team matches played are required.
							if (totalAllTimeEquipeAvecCeMatch.MatchsJoues[indexJoueurDsRecordTotalApresCeMatch].Item2 > 100 || isDebugMode) // Il faut à minima 100 matchs joués (en finale)
							{
								string suffixe = LibSVC.Design.Design_SVC.RechercherStringSexe(_joueurs[j].ObjetJoueur.EtatCivil.Sexe); // 'M' 'F' ou 'F_M'

								// Le record pour ce joueur, après le match (Celui qui vient d’être enregistré)
								TupleStatJoueur nouveauRecord = totalAllTimeEquipeAvecCeMatch.MatchsJoues[indexJoueurDsRecordTotalApresCeMatch];

								// Team matches-played total before the match, or 0 if absent.
								int ancien_total = indexJoueurDsRecordTotalAvantCeMatch > -1 ? totalAllTimeEquipe.MatchsJoues[indexJoueurDsRecordTotalAvantCeMatch].Item2 : 0;

								// Le joueur actuel sur lequel le record a été battu (celui qui vient d’être enregistré)
								TupleStatJoueur sonPrécédentRecord = totalAllTimeEquipe.MatchsJoues.Where(u => u.Item2 > ancien_total).Where(u => totalAllTimeEquipeAvecCeMatch.MatchsJoues.Where(v => v.Item1 == u.Item1).Count() == 0 || totalAllTimeEquipeAvecCeMatch.MatchsJoues.Where(v => v.Item1 == u.Item1).FirstOrDefault().Item2 < nouveauRecord.Item2).OrderByDescending(u => u.Item2).FirstOrDefault();

								TupleStatJoueur premierTitulaireduPlusvieuxRecord = indexJoueurDsRecordTotalApresCeMatch > 0 ? totalAllTimeEquipeAvecCeMatch.MatchsJoues[indexJoueurDsRecordTotalApresCeMatch - 1] : null;
								TupleStatJoueur detenteurActuel = totalAllTimeEquipeAvecCeMatch.MatchsJoues.Count > 0 ? totalAllTimeEquipeAvecCeMatch.MatchsJoues[0] : null;


								List<int> proba = new List<int>() { 0 };
								if (sonPrécédentRecord != null)
									proba.Add(1);
								// Pool gets 8 when the player now leads the team list, 9
								// otherwise.
								if (indexJoueurDsRecordTotalApresCeMatch == 0)
									proba.Add(8);
								else
									proba.Add(9);

                                String message = string.Empty;
                                // Uniform draw over the team matches-played pool.
                                switch (proba[Partie_Memoire.random.Next(0, proba.Count)])
                                {
                                    default:
                                    case 0:
                                        message = Localisation.GetStringFromResources("SUJET_MESSAGE_146_0" + suffixe)
                                                .Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#t1", mon_equipe.NomCourtEquipe);
                                        break;
                                    case 1:
                                        message = Localisation.GetStringFromResources("SUJET_MESSAGE_146_1" + suffixe)
                                                .Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#j2", LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(sonPrécédentRecord.Item1).EtatCivil.NomCourt);
                                        break;
                                    case 8:
                                        message = Localisation.GetStringFromResources("SUJET_MESSAGE_146_8" + suffixe)
                                                .Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#t1", mon_equipe.NomCourtEquipe);
                                        break;
                                    case 9:
                                        message = IHM_CONSTANTES.ReplaceOrdinalNumber(Localisation.GetStringFromResources("SUJET_MESSAGE_146_9" + suffixe)
                                                .Replace("#j1", _joueurs[j].ObjetJoueur.EtatCivil.NomCourt)
                                                .Replace("#t1", mon_equipe.NomCourtEquipe), indexJoueurDsRecordTotalApresCeMatch + 1, Localisation.CurrentCulture, 255);
                                        break;
                                }

									// Si le match joué (moment du match pour le moment)
									Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), message, 146, String_Utils.SerializeObject(new List<object>() { nouveauRecord, sonPrécédentRecord, premierTitulaireduPlusvieuxRecord, detenteurActuel }), idJoueur, 53, Math.Abs(game.EquipeHome == mon_equipe.IdEquipe ? (-1) * game.EquipeAway : game.EquipeHome), 0, 0, 255, mon_equipe.IdEquipe, indexJoueurDsRecordTotalApresCeMatch + 1);// On n’indique pas directement le score du joueur

									// The team matches-played email uses code 146, 53 after
									// idJoueur, value 0 and competition argument 0.
									SimulationInformations_SVC.AjouterInformation(new SimulationInformation(7, 0, idJoueur, 10) { Titre = message });
									// Recorded like the others. No continue is needed because this
									// is the last check of the iteration.
									listJoueurInfosEnvoyes.Add(idJoueur);
							}
						}
						#endregion
					}
				}
            }
            catch (Exception ex)
            {
                // Logs the exception with the method name and does not rethrow. The caller
                // continues as if the method had succeeded, and players after the failing one
                // receive no announcement.
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("EnvoyerLesMessagesPourLesRecordsTotaux"));
            }

        }
		#endregion
	}
}
