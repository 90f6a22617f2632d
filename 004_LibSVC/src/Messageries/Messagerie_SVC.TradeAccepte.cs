/*
 * Builds a short headline for a trade that has been accepted, then sends it through up to three
 * channels: an email to the player's club, a league alert, and a simulation news item. The
 * headline template is drawn at random from a pool of candidate template numbers that grows with
 * the trade's shape: three teams, draft-pick entries, players on both sides, or many picks. A
 * switch then fills the chosen resource string's placeholders with player and team short names.
 * Any exception is logged and swallowed.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions.MELTANIA;
using LibMETIER.Joueurs;
using LibMETIER.Simulations;
using LibSVC.Achievements;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Web.Script.Serialization;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        /// <summary>
        /// Takes the accepted trade and produces no return value; every effect is a call to another
        /// service.
        /// </summary>
        internal static void EnvoyerMessageTradeAccepte(Trade_MELTANIA trade)
        {
            try
            {
                // Suffix appended to every resource key, taken from the first team's Sexe, so a
                // separate template variant can exist per value.
                string extensionFromSexe = Design_SVC.RechercherStringSexe(Equipes_SVC.RechercherEquipeParId(trade.Idt1).Sexe);
                string subjectMessage = String.Empty;
                int indexMessage = 0;
                List<int> listeIntMessage = new List<int>();
                // Templates 2 and 5 need only the two team ids, so they are always candidates and
                // the pool is never empty.
                listeIntMessage.AddRange(new[] { 2, 5 });

                // Sorted by descending rating so that FirstOrDefault in the switch names the
                // highest-rated player each team gives up. A draft pick carries no player.
                var listeJ1 = trade.ListeJoueurs.Where(t => t.IdtOrigine == trade.Idt1 && t.Joueur != null).Select(x => x.Joueur).OrderByDescending(y => y.Moyenneratings()).ToList();
                var listeJ2 = trade.ListeJoueurs.Where(t => t.IdtOrigine == trade.Idt2 && t.Joueur != null).Select(x => x.Joueur).OrderByDescending(y => y.Moyenneratings()).ToList();

                // Compares IdtOrigine with the entry's own Idt1 rather than trade.Idt1, and keeps
                // only entries flagged EstChoix == 1 that still have a player. Its count drives
                // templates 1, 3, 4, 6, 7 and 8.
                List<Joueur> listeChoix1Proposee = trade.ListeJoueurs.Where(t => t.IdtOrigine == t.Idt1 && t.EstChoix == 1 && t.Joueur != null).Select(x => x.Joueur).OrderByDescending(y => y.Moyenneratings()).ToList();

                if (trade.Idt3 > 0)
                {
                    listeIntMessage.AddRange(new[] { 9 }); // Trade à 3 équipes
                }

                // Each condition adds its template numbers only when every placeholder it fills
                // has a value. For example, a two-team trade with one pick entry gives the pool
                // {2, 5, 1, 4, 7}.
                if (listeChoix1Proposee.Count > 0)
                {
                    listeIntMessage.AddRange(new[] { 1, 4, 7 }); // Trade avec choix de draft
                }

                // Template 8 reads index 1 of the pick list, so it needs at least two entries.
                if (listeChoix1Proposee.Count > 1)
                {
                    listeIntMessage.AddRange(new[] { 8 }); // Trade avec 2 choix de draft
                }

                // Template 0 names one player from each side, so both lists must be non-empty.
                if (listeJ1.Count > 0 && listeJ2.Count > 0)
                {
                    listeIntMessage.AddRange(new[] { 0 });
                }

                if (listeChoix1Proposee.Count > 3)
                {
                    listeIntMessage.AddRange(new[] { 3, 6 }); // Gros trade avec choix de draft
                }

                // Random.Next excludes its upper bound, so each pool entry has an equal chance.
                // With the pool {2, 5, 1, 4, 7}, each template has a one-in-five chance.
                indexMessage = listeIntMessage[Partie_Memoire.random.Next(0, listeIntMessage.Count)];

                switch (indexMessage)
                {
                    case 0:
                        var j1 = listeJ1.FirstOrDefault();
                        var j2 = listeJ2.FirstOrDefault();
                        // The receiving team (#t2) is the IdtRecep of the first trade entry whose
                        // Joueur equals j1.
                        var equipe2 = Equipes_SVC.RechercherEquipeParId(trade.ListeJoueurs.Where(t => t.Joueur == j1).FirstOrDefault().IdtRecep);
                        subjectMessage = Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + indexMessage + extensionFromSexe).Replace("#j1", j1.EtatCivil.NomCourt).Replace("#j2", j2.EtatCivil.NomCourt).Replace("#t2", equipe2.NomCourtEquipe);
                        break;
                    case 1:
                    case 4:
                    case 7:
                        // FirstOrDefault returns the highest-rated pick entry, because the list is
                        // sorted by descending rating.
                        var j1_3 = listeChoix1Proposee.FirstOrDefault();
                        var equipe2_3 = Equipes_SVC.RechercherEquipeParId(trade.ListeJoueurs.Where(t => t.Joueur == j1_3).FirstOrDefault().IdtRecep);
                        subjectMessage = Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + indexMessage + extensionFromSexe).Replace("#j1", j1_3.EtatCivil.NomCourt).Replace("#t2", equipe2_3.NomCourtEquipe);
                        break;

                    case 2:
                    case 5:
                        // The #t1 and #t2 placeholders come straight from the trade's first and
                        // second team ids.
                        var equipe1_2 = Equipes_SVC.RechercherEquipeParId(trade.Idt1);
                        var equipe2_2 = Equipes_SVC.RechercherEquipeParId(trade.Idt2);
                        subjectMessage = Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + indexMessage + extensionFromSexe).Replace("#t1", equipe1_2.NomCourtEquipe).Replace("#t2", equipe2_2.NomCourtEquipe);
                        break;
                    case 3:
                        var j1_4 = listeChoix1Proposee.FirstOrDefault();
                        var equipe2_4 = Equipes_SVC.RechercherEquipeParId(trade.ListeJoueurs.Where(t => t.Joueur == j1_4).FirstOrDefault().IdtRecep);
                        // #nb receives the pick count, which is at least four here.
                        subjectMessage = Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + indexMessage + extensionFromSexe).Replace("#nb", listeChoix1Proposee.Count.ToString()).Replace("#j1", j1_4.EtatCivil.NomCourt).Replace("#t2", equipe2_4.NomCourtEquipe);
                        break;
                    case 6:
                        var equipe1_5 = Equipes_SVC.RechercherEquipeParId(trade.Idt1);
                        var equipe2_5 = Equipes_SVC.RechercherEquipeParId(trade.Idt2);
                        subjectMessage = Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + indexMessage + extensionFromSexe).Replace("#nb", listeChoix1Proposee.Count.ToString()).Replace("#t1", equipe1_5.NomCourtEquipe).Replace("#t2", equipe2_5.NomCourtEquipe);
                        break;

                    case 8:
                        var j1_5 = listeChoix1Proposee.FirstOrDefault();
                        // Safe only because 8 joins the pool when the pick list holds two or more
                        // entries.
                        var j2_5 = listeChoix1Proposee[1];
                        subjectMessage = Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + indexMessage + extensionFromSexe).Replace("#j1", j1_5.EtatCivil.NomCourt).Replace("#j2", j2_5.EtatCivil.NomCourt);
                        break;

                    case 9:
                        var equipe1_6 = Equipes_SVC.RechercherEquipeParId(trade.Idt1);
                        var equipe2_6 = Equipes_SVC.RechercherEquipeParId(trade.Idt2);
                        // Reached only when Idt3 > 0, since 9 is added under that condition alone.
                        var equipe3_6 = Equipes_SVC.RechercherEquipeParId(trade.Idt3);
                        subjectMessage = Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + indexMessage + extensionFromSexe).Replace("#t1", equipe1_6.NomCourtEquipe).Replace("#t2", equipe2_6.NomCourtEquipe).Replace("#t3", equipe3_6.NomCourtEquipe);
                        break;
                }

                // Checks whether the player's own team took part in the trade.
                if (trade.Idt1 == Partie_Memoire.Equipe_id || trade.Idt2 == Partie_Memoire.Equipe_id || trade.Idt3 == Partie_Memoire.Equipe_id)
                {
                    // A two-team trade has Idt3 = 0, so an Equipe_id of 0 would match above. This
                    // guard stops the achievement and email in that case.
                    if (Partie_Memoire.Equipe_id > 0)
                    {
                        LibSVC.Achievements.Achievements_SVC.AjouterAchievment("TRADE");
                        envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), subjectMessage, 100, "", trade.Id);
                    }
                }
                // Message à l'alerte ligue sur tous les trades
                int ChampionnatIdAttribue = 0;
                // The league id stays 0 when Idt1 is not positive, and every later step uses that
                // 0.
                if (trade.Idt1 > 0)
                {
                    ChampionnatIdAttribue = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(trade.Idt1).ChampionnatId;
                }
                // The league alert is sent for every trade, whether or not the player's team took
                // part.
                LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, ChampionnatIdAttribue, subjectMessage, 29, trade.Id, trade.Idt1, trade.Idt2, trade.Idt3, 0, 0, 0, 0, 0);
                byte informationImportanceId = 5;
                // Importance is 10 for the player's own league and 9 for another playable league.
                if (LibMEMOIRE.Partie.Partie_Memoire.LigueJoueur == ChampionnatIdAttribue)
                {
                    informationImportanceId = 10;
                }
                else if (LibSVC.Competitions.Competitions_SVC.EstCeQueLeChampionnatEstJouable(ChampionnatIdAttribue))
                {
                    informationImportanceId = 9;
                }
                else
                {
                    // For any other league, the value 0 causes the news item to be skipped.
                    informationImportanceId = 0;
                }

                if (informationImportanceId > 0)
                {
                    LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new SimulationInformation(trade, subjectMessage, informationImportanceId));
                }
            }
            catch (Exception ex)
            {
                // Logs the exception with the class and method name. If it is thrown after the
                // email or alert, those effects stay in place.
                Monitoring.Exception(ex, typeof(Messagerie_SVC).Name + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
