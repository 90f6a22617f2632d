/*
 * Publishes transfer rumours as league information items: one for a club's contract offer to a
 * player, one for a trade between two or three teams. Each method draws a random wording variant
 * from those its data can fill in. It loads a localized subject by a key built from that variant
 * and fills the placeholders with names. It then hands the subject and numeric fields to
 * InformationsChampionnat_SVC.envoyerInformationLigue, dated with Partie_Memoire.DateActuelle.
 * Random draws use the shared Partie_Memoire.random generator.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.MELTANIA;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        /// <summary>Type de l'information de ligue : une rumeur de signature</summary>
        public const int TYPE_INFORMATION_RUMEUR_SIGNATURE = 31;

        /// <summary>
        /// Une offre d'un club à un joueur s'ébruite : une rumeur dans les informations du
        /// championnat du club (info1 = joueur, info2 = équipe, info3 = salaire annuel, info4 = durée en
        /// mois, info5 = variante, info6 = poste recherché ou 0, info9 = sexe de l'équipe). La variante
        /// est tirée parmi celles que l'offre permet : 0 l'offre seule, 1 le poste que le club cherche
        /// à renforcer (besoin connu), 2 la durée en années (offre de deux ans ou plus)
        /// </summary>
        public static void EnvoyerRumeurDeSignature(Joueur joueur, LibMETIER.Equipes.Clubs.EquipeClub equipe, Contrat contrat, BesoinJoueurEquipe bje)
        {
            // With no player, club or contract there is nothing to name, so no rumour is sent; a
            // null bje is allowed and only removes variant 1.
            if (joueur == null || equipe == null || contrat == null) return;
            // Variant 0 is in the list from the start, so the draw below always has at least one
            // choice.
            List<int> variantes = new List<int>() { 0 };
            if (bje != null) variantes.Add(1);
            if (contrat.Duree >= 24) variantes.Add(2);
            // Next(0, Count) picks an index with the upper bound excluded; e.g. Duree 36 and no
            // bje gives {0, 2}, and each is drawn half the time.
            int variante = variantes[Partie_Memoire.random.Next(0, variantes.Count)];
            string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
            // The key joins the variant and the sex string, so every variant needs one resource
            // per sex. #nb uses integer division, so a 30-month contract reads as 2 years.
            string sujet = Localisation.GetStringFromResources("MESSAGE_RUMOR_SIGNATURE_SUBJECT_" + variante + sexe)
                .Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", equipe.NomCourtEquipe).Replace("#nb", (contrat.Duree / 12).ToString());
            // Salaire times 12 gives the annual figure stored as info3, e.g. 2000 becomes 24000.
            // The position is stored only when a need was given, and 0 otherwise.
            LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, equipe.ChampionnatId, sujet, TYPE_INFORMATION_RUMEUR_SIGNATURE,
                joueur.EtatCivil.IdJoueur, equipe.IdEquipe, contrat.Salaire * 12, contrat.Duree, variante, bje != null ? bje.Poste : 0, 0, 0, equipe.Sexe);
        }

        /// <summary>
        /// Builds and posts a rumour for a trade. Two separate random draws are made:
        /// _variante_message picks the subject wording, and _randomTypeMessage picks the type code
        /// stored with the item and which player and team ids go into the semicolon-separated
        /// content.
        /// </summary>
        public static void EnvoyerRumeurDeTrade(LibMETIER.Competitions.MELTANIA.Trade_MELTANIA _trade)
        {
            // Type code stored with the information; it also decides which ids the final switch
            // packs into contenu.
            Int32 _randomTypeMessage = 0;
           
            // 2 or 3, the number of teams; it is part of the resource key.
            Int32 _type_message = 0;
            Int32 _variante_message = 0;
            string sexe_message = string.Empty;
            string sujet = string.Empty;
            // Ids left at 0 stay 0 in contenu, so readers of the content see 0 for every slot the
            // chosen type does not use.
            int Id_J1_message = 0;
            int Id_J2_message = 0;
            int Id_J3_message = 0;

            int Idt1_message = 0;
            int Idt2_message = 0;
            int Idt3_message = 0;

            // Players sent by each team, best average first, so FirstOrDefault on each list gives
            // that team's top player. Entries with Idj 0 or less carry no player and are left out
            // of every count below.
            List<Joueur> JoueursEquipe1 = _trade.ListeJoueurs.Where(u => u.Idj > 0 && u.IdtEmet == _trade.Idt1).Select(u => Joueurs_SVC.RechercherJoueurParId(u.Idj)).OrderByDescending(u => u.Moyenne).ToList();

            List<Joueur> JoueursEquipe2 = _trade.ListeJoueurs.Where(u => u.Idj > 0 && u.IdtEmet == _trade.Idt2).Select(u => Joueurs_SVC.RechercherJoueurParId(u.Idj)).OrderByDescending(u => u.Moyenne).ToList();
            List<Joueur> JoueursEquipe3 = _trade.ListeJoueurs.Where(u => u.Idj > 0 && u.IdtEmet == _trade.Idt3).Select(u => Joueurs_SVC.RechercherJoueurParId(u.Idj)).OrderByDescending(u => u.Moyenne).ToList();
            // JoueursTous mixes all sides; its first element is the best player in the whole
            // trade, and index 1 and 2 are the next best.
            List<Joueur> JoueursTous = _trade.ListeJoueurs.Where(u => u.Idj > 0).Select(u => Joueurs_SVC.RechercherJoueurParId(u.Idj)).OrderByDescending(u => u.Moyenne).ToList();

            // Candidate type codes; each is added only when the player counts can fill the ids
            // that its case in the final switch reads.
            List<Int32> randoms = new List<int>();
            // A positive Idt3 marks a three-team trade; otherwise only Idt1 and Idt2 are used.
            if (_trade.Idt3 > 0)
            {
                #region trade à 3
                _type_message = 3;
                randoms.Add(6);
                // 51 and 53 read the top player and 52 reads two players, so they need one and two
                // players; 50 and 54 need three, because 54 reads JoueursTous[2].
                if (JoueursTous.Count > 0) randoms.AddRange(new int[] { 51, 53 });
                if (JoueursTous.Count >= 2) randoms.AddRange(new int[] { 52 });
                if (JoueursTous.Count >= 3) randoms.AddRange(new int[] { 50, 54 });


                // Subject variant 4 names only the three teams and so is always possible.
                List<int> randoms_3teams = new List<int>() { 4 };
                // Variants 0 and 1 name the top player, so they need at least one player.
                if (JoueursTous.Count > 0) randoms_3teams.AddRange(new int[] { 0, 1 });
                // Variant 3 prints the total player count with the three team names and is offered
                // only for six players or more.
                if (JoueursTous.Count >= 6) randoms_3teams.Add(3);
                _variante_message = randoms_3teams[Partie_Memoire.random.Next(0, randoms_3teams.Count)];
                switch (_variante_message)
                {
                    case 0:
                        {
                            Joueur J1_message = JoueursTous.FirstOrDefault();                         
                            sexe_message = Design_SVC.RechercherStringSexe(J1_message.EtatCivil.Sexe);
                            sujet = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + _type_message + "_" + _variante_message + sexe_message).Replace("#j1", J1_message.EtatCivil.NomCourt);
                            break;
                        }
                    case 1:
                        {
                            Joueur J1_message = JoueursTous.FirstOrDefault();

                            // Looks up the trade entry of the top player and takes the team that
                            // receives that player, so #t2 names where the player goes; if a
                            // player has several entries, the first one is used.
                            Equipe e_recep = Equipes_SVC.RechercherEquipeParId(_trade.ListeJoueurs.Where(u => u.Idj == J1_message.EtatCivil.IdJoueur).FirstOrDefault().IdtRecep);

                            sexe_message = Design_SVC.RechercherStringSexe(J1_message.EtatCivil.Sexe);
                            sujet = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + _type_message + "_" + _variante_message + sexe_message).Replace("#j1", J1_message.EtatCivil.NomCourt).Replace("#t2", e_recep.NomCourtEquipe);
                            break;
                        }
                    case 3:
                        {
                            // The sex suffix comes from the top player, but the key built below
                            // for this variant does not include it.
                            sexe_message = Design_SVC.RechercherStringSexe(JoueursTous.FirstOrDefault().EtatCivil.Sexe);
                            Equipe e1 = Equipes_SVC.RechercherEquipeParId(_trade.Idt1);
                            Equipe e2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt2);
                            Equipe e3 = Equipes_SVC.RechercherEquipeParId(_trade.Idt3);

                            sujet = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + _type_message + "_" + _variante_message).Replace("#nb", JoueursTous.Count.ToString()).Replace("#t1", e1.NomCourtEquipe).Replace("#t2", e2.NomCourtEquipe).Replace("#t3", e3.NomCourtEquipe);
                            break;
                        }
                    case 4:
                    default:
                        {
                            // The guard keeps sexe_message empty when no player is in the trade,
                            // since variant 4 can be drawn with an empty list.
                            if (JoueursTous.Count > 0) sexe_message = Design_SVC.RechercherStringSexe(JoueursTous.FirstOrDefault().EtatCivil.Sexe);

                            Equipe e1 = Equipes_SVC.RechercherEquipeParId(_trade.Idt1);
                            Equipe e2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt2);
                            Equipe e3 = Equipes_SVC.RechercherEquipeParId(_trade.Idt3);
                            sujet = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + _type_message + "_" + _variante_message).Replace("#t1", e1.NomCourtEquipe).Replace("#t2", e2.NomCourtEquipe).Replace("#t3", e3.NomCourtEquipe);
                            break;
                        }
                }
                #endregion
            }
            else
            {
                #region trade à 2
                // Type 6 stores only the two team ids and is always possible. 1, 2, 4 and 5 store
                // the top player, and 3 is added only for four players or more.
                randoms.Add(6);
                if (JoueursTous.Count > 0) randoms.AddRange(new int[] { 1, 2, 4, 5});
                if (JoueursTous.Count > 3) randoms.Add(3);
                //Si au moins un joueur dans chaque équipe
                if (JoueursEquipe1.Count > 0 && JoueursEquipe2.Count > 0)
                {
                    randoms.Add(0);
                }
                _type_message = 2;
                // Variants 2 and 5 are always available; 1, 3, 7 and 8 name the top player, so they
                // need one. 0 and 4 name one player from each team, and 6 counts the players sent
                // by one side.
                List<int> randoms_2teams = JoueursTous.Count > 0 ? new List<int>() { 1, 2, 3, 5, 7, 8 } : new List<int>() { 2, 5 };
                //Si au moins un joueur dans chaque équipe
                if (JoueursEquipe1.Count > 0 && JoueursEquipe2.Count > 0)
                {
                    randoms_2teams.AddRange(new int[] { 0, 4 });
                }
                // Variant 6 needs at least one player from team 1 and at least three from team 2.
                if (JoueursEquipe1.Count > 0 && JoueursEquipe2.Count > 2 && JoueursEquipe1.Count + JoueursEquipe2.Count >= 3)
                {
                    randoms_2teams.Add(6);
                }
                // Drawn independently of the type code above; e.g. with players on both sides
                // there are eight variants, each with a one-in-eight chance.
                _variante_message = randoms_2teams[Partie_Memoire.random.Next(0, randoms_2teams.Count)];
                switch (_variante_message)
                {
                    case 0:
                    case 4:
                        {
                            Joueur J1_message = JoueursEquipe1.FirstOrDefault();
                            Joueur J2_message = JoueursEquipe2.FirstOrDefault();
                            
                            sexe_message = Design_SVC.RechercherStringSexe(J1_message.EtatCivil.Sexe);
                            sujet = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + _type_message + "_" + _variante_message + sexe_message).Replace("#j1", J1_message.EtatCivil.NomCourt).Replace("#j2", J2_message.EtatCivil.NomCourt);
                            break;
                        }
                    case 6:
                        {//Il y a plus d'un échange j1 ou j2
                            Joueur J1_message = JoueursEquipe1.FirstOrDefault();
                            Joueur J2_message = JoueursEquipe2.FirstOrDefault();
                            sexe_message = Design_SVC.RechercherStringSexe(J1_message.EtatCivil.Sexe);
                            int nb_joueur = 0;
                            // The side whose top player is better becomes J1, and #nb counts the
                            // players sent by the other side. Example: team 1 sends 3 and team 2
                            // sends 4; if team 2's top is better, J1 is that player and #nb is 3,
                            // otherwise #nb is 4. The swap also requires team 1 to send more than
                            // two players.
                            if (J2_message.EtatCivil.Moyenne > J1_message.EtatCivil.Moyenne && JoueursEquipe1.Count > 2)
                            {
                                J1_message = J2_message;
                                J2_message = JoueursEquipe1.FirstOrDefault();
                                nb_joueur = JoueursEquipe1.Count;
                            }
                            else
                            {
                                nb_joueur = JoueursEquipe2.Count;
                            }
                            // Only #nb and #j1 are filled; J2_message is reordered but not written
                            // into this subject.
                            sujet = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + _type_message + "_" + _variante_message + sexe_message).Replace("#nb", nb_joueur.ToString()).Replace("#j1", J1_message.EtatCivil.NomCourt);
                            break;
                        }
                    case 2:
                    case 5:
                        {
                            Equipe e1 = Equipes_SVC.RechercherEquipeParId(_trade.Idt1);
                            Equipe e2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt2);
                            sujet  = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + _type_message + "_" + _variante_message).Replace("#t1", e1.NomCourtEquipe).Replace("#t2", e2.NomCourtEquipe);
                            break;
                        }
                    case 8:
                        {
                            Joueur J1_message = JoueursEquipe1.FirstOrDefault();
                            Joueur J2_message = JoueursEquipe2.FirstOrDefault();
                            Equipe e1 = Equipes_SVC.RechercherEquipeParId(_trade.Idt1);
                            Equipe e2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt2);

                            // Variant 8 is only offered when the trade has a player, so at least
                            // one of the two tops exists. The sex is taken before the swap below.
                            sexe_message = Design_SVC.RechercherStringSexe((J1_message ?? J2_message).EtatCivil.Sexe);

                            // J1 becomes the better of the two tops, or team 2's top when team 1
                            // sends no one. e1 and e2 are swapped with it, so #t1 always names the
                            // team that sends J1 and #t2 names the other team.
                            if (J1_message == null || (J2_message != null && J2_message.EtatCivil.Moyenne > J1_message.EtatCivil.Moyenne))
                            {
                                J1_message = J2_message;
                                J2_message = JoueursEquipe1.FirstOrDefault();
                                e2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt1);
                                e1 = Equipes_SVC.RechercherEquipeParId(_trade.Idt2);
                            }

                            sujet = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + _type_message + "_" + _variante_message + sexe_message).Replace("#j1", J1_message.EtatCivil.NomCourt).Replace("#t2", e2.NomCourtEquipe).Replace("#t1", e1.NomCourtEquipe);
                            break;
                        }
                    default:
                        {
                            Joueur J1_message = JoueursEquipe1.FirstOrDefault();
                            Joueur J2_message = JoueursEquipe2.FirstOrDefault();

                            Equipe e2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt2);

                            sexe_message = Design_SVC.RechercherStringSexe((J1_message ?? J2_message).EtatCivil.Sexe);
                            // Same rule as variant 8 for J1 (here variants 1, 3 and 7); #t2
                            // becomes the team that does not send J1.
                            if (J1_message == null || (J2_message != null && J2_message.EtatCivil.Moyenne > J1_message.EtatCivil.Moyenne))
                            {
                                J1_message = J2_message;
                                J2_message = JoueursEquipe1.FirstOrDefault();
                                e2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt1);
                            }
                            sujet = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + _type_message + "_" + _variante_message + sexe_message).Replace("#j1", J1_message.EtatCivil.NomCourt).Replace("#t2", e2.NomCourtEquipe);
                            break;
                        }
                }
                #endregion
            }
            // Drawn from randoms, which the branch above filled, so the code always fits the
            // trade's team count and player numbers.
            _randomTypeMessage = randoms[Partie_Memoire.random.Next(0, randoms.Count)];
            switch (_randomTypeMessage)
            {
                #region rumeur de trade à 2
                case 0:
                    {
                        Id_J1_message = JoueursEquipe1.FirstOrDefault().EtatCivil.IdJoueur;
                        Id_J2_message = JoueursEquipe2.FirstOrDefault().EtatCivil.IdJoueur;
                        Idt1_message = _trade.Idt1;
                        Idt2_message = _trade.Idt2;
                        break;
                    }
                case 1:
                case 2:
                case 5:
                    {
                        Id_J1_message = JoueursTous.FirstOrDefault().EtatCivil.IdJoueur;
                        Idt1_message = _trade.Idt1;
                        Idt2_message = _trade.Idt2;
                        break;
                    }
                case 3:
                    {
                        Id_J1_message = JoueursTous.FirstOrDefault().EtatCivil.IdJoueur;
                        // The team field holds the receiving team from the top player's own trade
                        // entry, while the sending team stays 0; types 4, 51 and 53 below do the
                        // same.
                        Idt2_message = _trade.ListeJoueurs.Where(u => u.Idj == Id_J1_message).FirstOrDefault().IdtRecep;
                        break;
                    }
                case 6:
                    {
                        Idt1_message = _trade.Idt1;
                        Idt2_message = _trade.Idt2;
                        break;
                    }
                #endregion
                #region rumeur de trade à 3
                case 4:
                    {
                        Id_J1_message = JoueursTous.FirstOrDefault().EtatCivil.IdJoueur;
                        Idt2_message = _trade.ListeJoueurs.Where(u => u.Idj == Id_J1_message).FirstOrDefault().IdtRecep;
                        break;
                    }
                case 50:
                    {
                        Idt1_message = _trade.Idt1;
                        Idt2_message = _trade.Idt2;
                        Idt3_message = _trade.Idt3;
                        break;
                    }
                case 52:
                    {
                        Id_J1_message = JoueursTous.FirstOrDefault().EtatCivil.IdJoueur;
                        // Type 52 is only drawn with at least two players, so index 1 exists.
                        Id_J2_message = JoueursTous[1].EtatCivil.IdJoueur;
                        Idt1_message = _trade.Idt1;
                        Idt2_message = _trade.Idt2;
                        Idt3_message = _trade.Idt3;
                        break;
                    }
                case 54:
                    {
                        Id_J1_message = JoueursTous[0].EtatCivil.IdJoueur;
                        Id_J2_message = JoueursTous[1].EtatCivil.IdJoueur;
                        Id_J3_message = JoueursTous[2].EtatCivil.IdJoueur;
                        Idt1_message = _trade.Idt1;
                        Idt2_message = _trade.Idt2;
                        Idt3_message = _trade.Idt3;
                        break;
                    }
                case 51:
                case 53:
                    {
                        Id_J1_message = JoueursTous.FirstOrDefault().EtatCivil.IdJoueur;
                        Idt2_message = _trade.ListeJoueurs.Where(u => u.Idj == Id_J1_message).FirstOrDefault().IdtRecep;
                        break;
                    }
                    #endregion
            }

            // Fixed order J1;J2;J3;T1;T2;T3. Example: type 3 with top player 17 received by team 5
            // gives "17;0;0;0;5;0", and type 6 gives "0;0;0;Idt1;Idt2;0".
            string contenu = Id_J1_message + ";" + Id_J2_message + ";" + Id_J3_message + ";" + Idt1_message + ";" + Idt2_message + ";" + Idt3_message;

            // Trade rumours always go to the MELTANIA championship. The item stores the trade id,
            // the three team ids (Idt3 is 0 for two teams) and the drawn type code; the sex is
            // taken from the first team.
            LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, Competition.Championnat_MELTANIA_ID, sujet, 28, _trade.Id, _trade.Idt1, _trade.Idt2, _trade.Idt3, _randomTypeMessage, 0, 0, 0, LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(_trade.Idt1).Sexe, contenu);
        }
    }
}
