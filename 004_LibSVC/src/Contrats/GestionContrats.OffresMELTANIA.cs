/*
 * Builds contract offers from a team's recruitment need (BesoinJoueurEquipe) to one player under
 * the MELTANIA rules. The public entry hands trade needs to Send_Trade. For any other need, and
 * only when the player has no pending, signed or in-progress contract with that team, it tries the
 * specialised builders for star players and falls back to a normal offer. After an offer is made
 * it updates the need, schedules a single choice event, may spread a rumour, and notifies
 * followers of the player. Each builder fills a contract, picks an exception through
 * ContratMELTANIA_SVC, sets dates, duration and personality terms from the shared
 * Partie_Memoire.random and Partie_Memoire.DateActuelle, persists it, and returns null when the
 * offer cannot be made or fails.
 */
using System;

using LibMETIER.Competitions.Regles;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsMELTANIA;
using LibMETIER.Contrats.ExceptionMELTANIA;
using LibLOCA;
using LibSVC.Contrats.ContratChoix;

using LibMEMOIRE.Partie;

using LibMEMOIRE;

using System.Linq;

using LibCONSTANTES;
using LibSVC.Messageries;
using LibMETIER;
using LibSVC.Design;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibMETIER.Evenements;
using LibCONSTANTES.Competitions.Clubs;

namespace LibSVC.Contrats
{
    public partial class GestionContrats
    {
        /*--------------------------------------------------------------------------------------------------------------------------------------
       * *  SEND_CONTRAT_MELTANIA ***
       * * c'est la méthode qui MELTANIA crée les contrats et les propositions à l'encontre des joueurs
       * * elle dépend du type de contrat proposé au joueur (trade, rose rule, designated player, normal)
       *--------------------------------------------------------------------------------------------------------------------------------------*/

        public static bool Send_Contrat_MELTANIA(BesoinJoueurEquipe bje, EquipeClub equipe, int idj, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyenPro niveau, RecapExceptionsDisponibles exceptionsDisponibles, int sommeSalaires)
        {
            bool reponse = false;

            try
            {
                // Trade needs skip all player checks. Other needs need a positive idj, no contract
                // already sent between this player and team, no signed contract and no contract in
                // progress. If any check fails, no branch runs and false is returned.
                if (bje.Type == LibCONSTANTES.Contrats.TypeBesoinContrat.TRADE)
                {
                    reponse = Send_Trade(bje, equipe, idj, periode, competition, niveau);
                }
                else if (idj > 0 && !Contrats_SVC.isContractSentBetweenPlayerTeam(idj, bje.Id_equipe)
            && Contrats_SVC.rechercherContratSigneJoueur(idj) == null
            && Contrats_SVC.RechercherContratJoueurEnCours(idj) == null)
                {
                    //Joueur
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idj);
                    //Contrat s'il l'avait
                    ContratJoueur ancien = Contrats_SVC.RechercherDernierContratEffectif(idj);
                    //Random fortuna
                    Random r = Partie_Memoire.random;
                    //Designated player
                    int chanceDP = 0;
                    // Stays null until a builder succeeds. Each later step only tries when no
                    // contract exists yet, so at most one offer is persisted per call.
                    ContratJoueur contrat = null;
                    //Superstar
                    if (joueur.EtatCivil.Moyenne >= niveau.Min_star)
                    {
                        //Si c'est une equipe designated player
                        if (ancien != null && ancien is Contrat_Rookie_scale && ContratMELTANIA_SVC.PossibilitePromouvoirDesignedPlayer(bje.Id_equipe))
                        {
                            //Si c'est le premier rookie contract 
                            if (Contrats.ContratMELTANIA_SVC.EligibleALaRoseRule(joueur.EtatCivil.IdJoueur))
                                contrat = Send_MELTANIA_ContratRoseRule(joueur, bje, equipe, ancien, periode, competition, niveau, exceptionsDisponibles, sommeSalaires);
                            // The rose rule builder returns null when its salary is too high for
                            // the need price, the exception or the cap. The designated player
                            // offer is then tried as a fallback.
                            if (contrat == null)
                                contrat = Send_MELTANIA_ContratDesignated(joueur, bje, equipe, ancien, periode, competition, niveau, exceptionsDisponibles, sommeSalaires);
                        }
                        chanceDP = 4;
                    }
                    // Reached by every non-star, and by stars whose previous contract is not
                    // rookie scale, whose team cannot promote, or whose special offers were
                    // refused.
                    if (contrat == null)
                    {
                        contrat = Send_MELTANIA_Contrat_Normal(joueur, bje, equipe, ancien, periode, competition, niveau, exceptionsDisponibles, sommeSalaires);
                        chanceDP = 8;
                    }
                    if (contrat != null)
                    {
                        // Records the player against the need and moves the need to the JOUEUR
                        // phase, so the caller sees it as served by this player.
                        bje.Joueurs.Add(idj);
                        bje.Phase = LibCONSTANTES.Contrats.PhaseBesoinContrat.JOUEUR;
                        bje.Nationalite = BesoinJoueurEquipe_SVC.DonneNationalite(bje, joueur.EtatCivil.Nationalite, joueur.EtatCivil.Nationalite_bis);
                        reponse = true;

                        // Only one choisir_contrat event is kept per player, even when several
                        // teams send offers. The first offer schedules it 2 or 3 days ahead,
                        // because Next(2, 4) excludes 4.
                        if (Evenement.rechercherEvenementsParArgIdEtFonction("choisir_contrat", idj).Count == 0)
                        {
                            DateTime date_evenement = Partie_Memoire.DateActuelle.AddDays(r.Next(2, 4));

                            Evenements_SVC.AjouterEvenement(0, date_evenement, new ChoisirContrat(), idj, 0, 0, 0, 0, 0, 0, 0, 0, "");
                        }
                        // r.Next(0, chanceDP) is 0 with probability 1/chanceDP: a 1 in 4 chance
                        // for a star special offer, 1 in 8 otherwise.
                        if (r.Next(0, chanceDP) == 0)
                        {
                            Messagerie_SVC.EnvoyerRumeurDeSignature(joueur, equipe, contrat, bje);
                        }

                        //Si le rachat à désirer cette offre là
                        if (JoueursSuivis_SVC.isJoueurSuivi(idj))
                        {
                            // Only for followed players. The subject resource key is suffixed with
                            // the sex string, and #j1 and #t1 are replaced by the player's and
                            // team's short names.
                            string gm = Localisation.GetStringFromResources("MESSAGE_ADMIN");

                            string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                            string sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_11_0" + sexe).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", equipe.NomCourtEquipe);

                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, gm, sujet, EnumMessageType.JOUEUR_A_SIGNER_CONTRAT_SIMPLE, 0, idj, bje.Id_equipe, 0, 0, 0, 0, 0, 0);

                        }
                    }
                    else
                    {
                        // No builder produced a contract, so the need is left unchanged.
                        reponse = false;
                    }

                }


                // Also returns false when the player checks failed and no builder ran.
                return reponse;

            }
            catch (Exception ex)
            {

                // Errors are logged with the method name and not rethrown. The caller only sees
                // the boolean.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                return reponse;
            }

        }

        /*--------------------------------------------------------------------------------------------------------------------------------------
        //* *  SEND_CONTRAT_MELTANIA_SUPERSTAR ***
        * * salaire de l'ancien contrat augmenté de 5%, durée d'au moins 4 ans
        *----------------------------------------------------------------------------------------------------------------------------------------*/

        private static ContratJoueur Send_MELTANIA_ContratSuperstar(Joueur joueur, BesoinJoueurEquipe bje, EquipeClub equipe, ContratJoueur ancien, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau, RecapExceptionsDisponibles exceptionsDisponibles)
        {
            try
            {
                Random r = Partie_Memoire.random;

                Contrat_Superstar contrat = new Contrat_Superstar();
                contrat.Id_equipe = bje.Id_equipe;
                contrat.Id_joueur = joueur.EtatCivil.IdJoueur;
                contrat.Accepte = LibCONSTANTES.Contrats.StatutContrat.EN_ATTENTE;
                contrat.IdBesoinAssocie = bje.Id;

                // Truncated to int. For example, an old salary of 1,000,000 gives 1,050,000.
                contrat.SalaireAnnuel = (int)(ancien.SalaireAnnuel * 1.05);


                // The offer is dropped when 90% of the raised salary is above the need price. With
                // 1,050,000, 945,000 must not exceed bje.Prix.
                if ((contrat.SalaireAnnuel * 0.9) > bje.Prix)
                    return null;

                contrat.TypeContrat = LibCONSTANTES.Contrats.TypeContrat.MELTANIA_SUPERSTAR;
                contrat.TypeException = LibCONSTANTES.Contrats.TypeException.PERSONNE;

                //Exception
                ExceptionMELTANIA exception = ContratMELTANIA_SVC.RechercheExceptionByConstante(contrat.SalaireAnnuel, ancien);

                // The contract cannot start before signatures open, so the later of today and
                // DateDebutSignature is used.
                contrat.DateDebutContrat = Partie_Memoire.DateActuelle < periode.DateDebutSignature ? periode.DateDebutSignature : Partie_Memoire.DateActuelle;
                contrat.DateEmissionContrat = Partie_Memoire.DateActuelle;

                // Random.Next excludes its upper bound, so this gives 4 to Duree_max years. With a
                // Duree_max of 3 it returns 4. Below 3 Random.Next throws, and the catch returns
                // null.
                int duree = r.Next(4, exception.Duree_max + 1);
                if (duree == 0)
                    duree = 1;

                // Contracts end on 1 July of the current year plus the duration. A 4-year draw
                // made in year Y ends on 1 July of year Y+4.
                contrat.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(duree).Year, 7, 1);
                // Statut is drawn from 0 to 3. Next(3, 3) returns its minimum when both bounds are
                // equal, so Responsabilite is always 3.
                contrat.Statut = (byte)r.Next(0, 4);
                contrat.Responsabilite = (byte)r.Next(3, 3);
                contrat.Promesse = LibCONSTANTES.Personnalite.Promesse.STATUT_ATTENDU;
                // The raise is drawn in whole hundredths between the exception bounds, upper
                // excluded. With 0.05 to 0.08 it is 0.05, 0.06 or 0.07.
                contrat.Augmentation_annuelle = (float)r.Next((int)(exception.Augmentation_min * (double)100), (int)(exception.Augmentation_max * (double)100)) / (float)100;
                // The bonus is 0 to 190,000 in steps of 10,000. The championship bonus is 0 to
                // 450,000 in steps of 50,000.
                contrat.Prime = r.Next(0, 20) * 10000;
                contrat.Victoire_championnat = r.Next(0, 10) * 50000;

                // Stored before returning, so the caller works with a persisted offer.
                Contrats_SVC.PersistContratJoueur(contrat);

                return contrat;

            }
            catch (Exception ex)
            {

                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                return null;
            }

        }

        /*-------------------------------------------------------------------------------------------------------------------------
        * * *SEND_CONTRAT_MELTANIA normal* ***
        * * Pour les joueurs moyens ou rookie;
        * * On essaie d'abord de rentrer dans les exceptions et le salaire cap si c'est possible;
        * * la duree depend de l'exception, elle est limitee pour les joueurs faibles ou peu payes;
        * * Si l'exception permet de passer au dessus du cap et qu'il reste du cap space, on décale la date de debut de contrat
        * * au max 10 jours avant la fin du mercato FA (on doit signer nécessairement avant la fin du mercato FA)
        -----------------------------------------------------------------------------------------------------------------------------*/

        private static ContratJoueur Send_MELTANIA_Contrat_Normal(Joueur joueur, BesoinJoueurEquipe bje, EquipeClub equipe, ContratJoueur ancien, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyenPro niveau, RecapExceptionsDisponibles exceptionsDisponibles, int sommeSalaires)
        {
            try
            {
                // NCAA years played drive both salary bounds below. The lookup with true is
                // expected to return a cursus here; otherwise the exception path returns null.
                byte anneeCollege = joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(CompetitionConstantes.COMPETITION_NCAA, true).AnneesEffectuees;

                int min = ContratMELTANIA_SVC.RechercherSalaireMinimum(anneeCollege);
                int max = ContratMELTANIA_SVC.RechercherSalaireMaximum(anneeCollege, ancien);

                // Negative when the payroll already exceeds SALARY_CAP. The checks below treat a
                // value of 0 or less as having no cap room.
                int capSpace = System.Convert.ToInt32(MELTANIA_CONSTANTES.SALARY_CAP - sommeSalaires);

                Random r = Partie_Memoire.random;
                Contrat_Normal_AncienJoueur contrat = new Contrat_Normal_AncienJoueur();
                contrat.Id_equipe = bje.Id_equipe;
                contrat.Id_joueur = joueur.EtatCivil.IdJoueur;
                contrat.IdBesoinAssocie = bje.Id;
                contrat.Accepte = LibCONSTANTES.Contrats.StatutContrat.EN_ATTENTE;

                // The need's price is the opening salary, raised to the minimum salary for the
                // player's college years when it is lower.
                if (bje.Prix < min)
                    contrat.SalaireAnnuel = min;
                else
                    contrat.SalaireAnnuel = bje.Prix;

                // An effective previous contract makes this an offer to a returning player rather
                // than a new one.
                if (ancien != null)
                    contrat.TypeContrat = LibCONSTANTES.Contrats.TypeContrat.MELTANIA_NORMAL_ANCIEN_JOUEUR;
                else
                    contrat.TypeContrat = LibCONSTANTES.Contrats.TypeContrat.MELTANIA_NORMAL_NOUVEAU_JOUEUR;

                // The exception is chosen from the player, need, team, bounds, proposed salary and
                // payroll. VerifSalaire then adjusts the salary to fit that exception, drawing
                // from r.
                ExceptionMELTANIA exception = ContratMELTANIA_SVC.ChoisirExceptionPourContrat(joueur, bje, ancien, equipe, contrat.TypeContrat, niveau, exceptionsDisponibles, min, max, contrat.SalaireAnnuel, sommeSalaires);

                contrat.SalaireAnnuel = exception.VerifSalaire(contrat.SalaireAnnuel, r);
                contrat.TypeException = exception.TypeException;

                contrat.DateDebutContrat = Partie_Memoire.DateActuelle < periode.DateDebutSignature ? periode.DateDebutSignature : Partie_Memoire.DateActuelle;
                contrat.DateEmissionContrat = Partie_Memoire.DateActuelle;

                // Runs before the cap check, so an exception allowing over-cap signings can push
                // the start date even if the offer is later dropped.
                DecalerLesDatesSiIlYAUneException(exception, contrat, periode, capSpace);

                //Si on est au dessus du cap sans exception, on refait la vérification sur le cap space
                if (contrat.SalaireAnnuel > capSpace && contrat.TypeException == LibCONSTANTES.Contrats.TypeException.PERSONNE)
                {
                    // Si il reste du cap space, on corrige le salaire sur notre cap
                    if (capSpace > 0)
                    {
                        // Without an exception the salary is clamped to the remaining room and
                        // then re-checked. If VerifSalaire lifts it back above the room, no offer
                        // is sent. For example, with 500,000 of room and a verified salary of
                        // 600,000, the method returns null.
                        contrat.SalaireAnnuel = capSpace;
                        contrat.SalaireAnnuel = exception.VerifSalaire(contrat.SalaireAnnuel, r);

                        // Si on est encore suppérieur, on n'envoie pas d'offre, c'est qu'on veut pas potentiellement cap out
                        if (contrat.SalaireAnnuel > capSpace)
                        {
                            return null;
                        }

                    }
                    //Si pas de capSpace, on est bien suppérieur au cap, on n'envoie pas d'offre
                    else
                    {
                        if (contrat.SalaireAnnuel <= 1.5 * min)
                        {
                            exception = new Null_Exception(contrat.SalaireAnnuel, min, max, contrat.TypeContrat);
                            contrat.SalaireAnnuel = exception.VerifSalaire(contrat.SalaireAnnuel, r);
                        }
                        // With no cap room and no exception, no offer is made whatever the salary.
                        return null;
                    }

                }

                // The duration is drawn inclusively between the exception's bounds. It is capped
                // at 2 years for players below Min_bon, or for salaries under 1.4 times the
                // replacement salary. For example, with a replacement salary of 1,000,000, a
                // salary of 1,300,000 limits the contract to 2 years.
                int duree = r.Next(exception.Duree_min, exception.Duree_max + 1);
                if (joueur.EtatCivil.Moyenne < niveau.Min_bon && duree > 2)
                    duree = 2;
                else if (contrat.SalaireAnnuel < niveau.SalaireAnnuelRemplacant * 1.4 && duree > 2)
                    duree = 2;

                // Covers exceptions whose Duree_min is 0, so a contract always lasts at least one
                // year.
                if (duree == 0)
                    duree = 1;

                contrat.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(duree).Year, 7, 1);

                // Minimum exception offers carry the lowest status, low responsibility and no
                // promise.
                if (exception is Minimum_Exception)
                {
                    contrat.Statut = LibCONSTANTES.Personnalite.Statut.GLANDEUR;
                    contrat.Responsabilite = LibCONSTANTES.Personnalite.Responsabilite.BAS;
                    contrat.Promesse = LibCONSTANTES.Personnalite.Promesse.AUCUNE;
                }
                else
                {
                    // For stars, the status is coach, responsibility is high and the promise is
                    // drawn from 4 up to LEADER inclusive.
                    if (niveau.Min_star <= joueur.EtatCivil.Moyenne)
                    {
                        contrat.Statut = LibCONSTANTES.Personnalite.Statut.COACH;
                        contrat.Responsabilite = LibCONSTANTES.Personnalite.Responsabilite.HAUT;
                        contrat.Promesse = (byte)r.Next(4, (int)LibCONSTANTES.Personnalite.Promesse.LEADER + 1);
                    }
                    else if (niveau.Min_bon <= joueur.EtatCivil.Moyenne)
                    {
                        // For good players, the status is beginner, responsibility is low and the
                        // promise is drawn from BONUS up to LEADER inclusive.
                        contrat.Statut = LibCONSTANTES.Personnalite.Statut.DEBUTANT;
                        contrat.Responsabilite = LibCONSTANTES.Personnalite.Responsabilite.BAS;
                        contrat.Promesse = (byte)r.Next((int)LibCONSTANTES.Personnalite.Promesse.BONUS, (int)LibCONSTANTES.Personnalite.Promesse.LEADER + 1);
                    }
                    else
                    {
                        // For other players, the status is 4 or 5, the responsibility is 5 or 6,
                        // and the promise is drawn from AUCUNE up to 1.
                        contrat.Statut = (byte)r.Next(4, 6);
                        contrat.Responsabilite = (byte)r.Next(5, 7);
                        contrat.Promesse = (byte)r.Next(LibCONSTANTES.Personnalite.Promesse.AUCUNE, 2);
                    }
                }

                // Unlike the other builders, this raise is drawn in thousandths. With bounds of
                // 0.05 to 0.08 it ranges from 0.050 to 0.079.
                contrat.Augmentation_annuelle = (float)(r.Next((int)(exception.Augmentation_min * 1000), (int)(exception.Augmentation_max * 1000)) / 1000f);
                // The bonus is 0 to 19,980 in steps of 20. The championship bonus is 0 to 49,990
                // in steps of 10.
                contrat.Prime = r.Next(0, 1000) * 20;
                contrat.Victoire_championnat = r.Next(0, 5000) * 10;

                //Permet de connaitre les points pour gagner le joueur et l'interet global
                ContratChoixJoueur choix = (ContratChoixJoueur)ContratChoix.ContratChoix.RetournerUneInstanceDeContratChoix(contrat);

                //Si l'utilisateur n'a pas contacté ce joueur, on fait des modifs
                if (!EstCeQueLUtilisateurAContacteCeJoueur(joueur))
                {
                    //On diminu le salaire jusqu'à ce qu'on ait un interet global qui est moins bon, en veillant quand meme à ne pas descendre sous le salaire minimum hors exception
                    double salaireMinimum = Math.Min(contrat.SalaireAnnuel / 1.5, (bje.Prix * 0.4));
                    // Only players below Min_star + 0.5 whom the user has not contacted are
                    // trimmed. The floor is the lower of salary/1.5 and 40% of the need price. For
                    // example, a salary of 3,000,000 with a price of 2,500,000 gives
                    // min(2,000,000, 1,000,000) = 1,000,000.
                    if (joueur.EtatCivil.Moyenne < niveau.Min_star + 0.5)
                    {
                        // Removes 10,000 at a time and recomputes the player's points. It stops
                        // once interest is 75 or less, or the salary reaches the floor.
                        while (choix.InteretGlobal > 75 && contrat.SalaireAnnuel > salaireMinimum)
                        {
                            contrat.Salaire -= 10000;
                            choix.ReCalculerPointsApresChangementSalaire();
                        }
                    }
                }


                //On remonte ensuite si l'interet global est à la ramasse
                double salaireMax = bje.Prix * 1.2;
                // The interest target is 65 with a ceiling of 1.2 times the price. Players at
                // Min_star + 0.5 or above get a target of 80 and a ceiling of 1.4 times the price.
                int interetGlobalPareil = 65;
                if (joueur.EtatCivil.Moyenne >= niveau.Min_star + 0.5)
                {
                    salaireMax = bje.Prix * 1.4;
                    interetGlobalPareil = 80;
                }

                // Only offers the player finds too weak are raised. An offer already trimmed above
                // stays at or below 75 interest.
                if (choix.InteretGlobal < interetGlobalPareil)
                {

                    //S'il y a un plafond eco sur la pépite, on prend le minimum selon la recommandation du coach ou le max.
                    double salaireVoulu = Math.Min(salaireMax, (contrat.TypeException == LibCONSTANTES.Contrats.TypeException.PERSONNE ? capSpace : exception.Salaire_max));
                    // The ceiling is the lower of salaireMax and either the cap room (no
                    // exception) or the exception's Salaire_max. For example, a price of 2,000,000
                    // for a non-star with 1,800,000 of room gives 1,800,000. Salary rises by
                    // 10,000 until the target or the ceiling is passed.
                    while (choix.InteretGlobal < interetGlobalPareil && contrat.SalaireAnnuel <= salaireVoulu)
                    {
                        contrat.Salaire += 10000;
                        choix.ReCalculerPointsApresChangementSalaire();

                    }
                }

                // Persisted only after both salary adjustments, so the stored salary is the final
                // one.
                Contrats_SVC.PersistContratJoueur(contrat);

                return contrat;

            }
            catch (Exception ex)
            {

                // Any error drops the offer. The caller then reports no contract for this player.
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                return null;
            }

        }


        //---------------------------------------------------------------------------------------------------------
        //----- MELTANIA Designated Player ---------------------------------------------------------------
        //--------------------------------------------------------------------------------------------------------

        private static ContratJoueur Send_MELTANIA_ContratDesignated(Joueur joueur, BesoinJoueurEquipe bje, EquipeClub equipe, ContratJoueur ancien, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau, RecapExceptionsDisponibles exceptionsDisponibles, int sommeSalaires)
        {
            try
            {
                byte anneeCollege = joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(CompetitionConstantes.COMPETITION_NCAA, true).AnneesEffectuees;

                int min = ContratMELTANIA_SVC.RechercherSalaireMinimum(anneeCollege);
                int max = ContratMELTANIA_SVC.RechercherSalaireMaximum(anneeCollege, ancien);

                int capSpace = System.Convert.ToInt32(MELTANIA_CONSTANTES.SALARY_CAP - sommeSalaires);

                Random r = Partie_Memoire.random;
                Contrat_Designated_Player contrat = new Contrat_Designated_Player();
                contrat.Id_equipe = bje.Id_equipe;
                contrat.Id_joueur = joueur.EtatCivil.IdJoueur;
                contrat.IdBesoinAssocie = bje.Id;
                contrat.Accepte = LibCONSTANTES.Contrats.StatutContrat.EN_ATTENTE;

                // For example, an old salary of 2,000,000 gives 2,100,000. The offer is then
                // dropped if 1,890,000 exceeds the need price.
                contrat.SalaireAnnuel = (int)(ancien.SalaireAnnuel * 1.05);


                if ((contrat.SalaireAnnuel * 0.9) > bje.Prix)
                    return null;

                contrat.TypeContrat = LibCONSTANTES.Contrats.TypeContrat.MELTANIA_DESIGNATED_PLAYER;

                // The exception is chosen for the raised salary. The offer fails if that salary is
                // above the exception's maximum.
                ExceptionMELTANIA exception = ContratMELTANIA_SVC.ChoisirExceptionPourContrat(joueur, bje, ancien, equipe, contrat.TypeContrat, niveau, exceptionsDisponibles, min, max, contrat.SalaireAnnuel, sommeSalaires);

                contrat.TypeException = exception.TypeException;

                //Si la signature n'est pas possible, on rend null
                if (contrat.SalaireAnnuel > exception.Salaire_max)
                    return null;

                // Without an exception, the salary must also fit the remaining cap room.
                if (contrat.SalaireAnnuel > capSpace && contrat.TypeException == LibCONSTANTES.Contrats.TypeException.PERSONNE)
                    return null;

                // The start is the later of today and the opening of signatures.
                contrat.DateDebutContrat = Partie_Memoire.DateActuelle < periode.DateDebutSignature ? periode.DateDebutSignature : Partie_Memoire.DateActuelle;
                contrat.DateEmissionContrat = Partie_Memoire.DateActuelle;

                // Designated c'est 4+ sinon rien
                if (exception.Duree_max < 4)
                    return null;

                // Duree_max is at least 4 here, so this draws 4 to Duree_max inclusive.
                int duree = r.Next(4, exception.Duree_max + 1);
                if (duree == 0)
                    duree = 1;

                // The end date is fixed on 1 July before any start shift, so moving the start does
                // not change when the contract ends.
                contrat.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(duree).Year, 7, 1);

                // May push the start by a month, or to 10 days before the period ends, when the
                // exception allows over-cap signings and room remains.
                DecalerLesDatesSiIlYAUneException(exception, contrat, periode, capSpace);

                // The same terms as the superstar offer: status 0 to 3, responsibility always 3,
                // expected-status promise.
                contrat.Statut = (byte)r.Next(0, 4);
                contrat.Responsabilite = (byte)r.Next(3, 3);
                contrat.Promesse = LibCONSTANTES.Personnalite.Promesse.STATUT_ATTENDU;
                // The raise is drawn in hundredths between the exception bounds, upper excluded.
                contrat.Augmentation_annuelle = (float)(r.Next((int)(exception.Augmentation_min * (double)100), (int)(exception.Augmentation_max * (double)100)) / (float)100);
                contrat.Prime = r.Next(0, 20) * 10000;
                contrat.Victoire_championnat = r.Next(0, 10) * 50000;


                // Persisted only once every guard has passed.
                Contrats_SVC.PersistContratJoueur(contrat);

                return contrat;

            }
            catch (Exception ex)
            {

                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                return null;
            }

        }

        //---------------------------------------------------------------------------------------------------------
        //----- MELTANIA ROSE RULE ---------------------------------------------------------------
        //--------------------------------------------------------------------------------------------------------

        private static ContratJoueur Send_MELTANIA_ContratRoseRule(Joueur joueur, BesoinJoueurEquipe bje, EquipeClub equipe, ContratJoueur ancien, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau, RecapExceptionsDisponibles exceptionsDisponibles, int sommeSalaires)
        {
            try
            {
                // Builds a rose rule offer priced as a share of the salary cap rather than from
                // the previous salary.
                byte anneeCollege = joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(CompetitionConstantes.COMPETITION_NCAA, true).AnneesEffectuees;

                int min = ContratMELTANIA_SVC.RechercherSalaireMinimum(anneeCollege);
                int max = ContratMELTANIA_SVC.RechercherSalaireMaximum(anneeCollege, ancien);

                // Here the cap is converted before subtracting the payroll. A payroll above the
                // cap gives negative room.
                int capSpace = System.Convert.ToInt32(MELTANIA_CONSTANTES.SALARY_CAP) - sommeSalaires;

                Random r = Partie_Memoire.random;
                Contrat_RoseRule contrat = new Contrat_RoseRule();
                contrat.Id_equipe = bje.Id_equipe;
                contrat.Id_joueur = joueur.EtatCivil.IdJoueur;
                contrat.Accepte = LibCONSTANTES.Contrats.StatutContrat.EN_ATTENTE;
                contrat.IdBesoinAssocie = bje.Id;

                // Players at least one point above Min_star get 30% of the cap. Others get 26% to
                // 30% in 1% steps. With a cap of 100,000,000 that is 30,000,000, or 26,000,000 to
                // 30,000,000.
                if (joueur.EtatCivil.Moyenne >= niveau.Min_star + 1)
                    contrat.SalaireAnnuel = System.Convert.ToInt32(0.300 * MELTANIA_CONSTANTES.SALARY_CAP);
                else
                    contrat.SalaireAnnuel = System.Convert.ToInt32((r.Next(26, 31) / 100.0) * MELTANIA_CONSTANTES.SALARY_CAP);


                // The need price must cover 90% of that salary. For example, 27,000,000 requires a
                // price of at least 24,300,000.
                if ((contrat.SalaireAnnuel * 0.9) > bje.Prix)
                    return null;

                contrat.TypeContrat = LibCONSTANTES.Contrats.TypeContrat.MELTANIA_ROSE_RULE;

                // The exception is chosen for the cap-based salary. The next checks reject
                // salaries above its maximum, or above cap room when there is no exception.
                ExceptionMELTANIA exception = ContratMELTANIA_SVC.ChoisirExceptionPourContrat(joueur, bje, ancien, equipe, contrat.TypeContrat, niveau, exceptionsDisponibles, min, max, contrat.SalaireAnnuel, sommeSalaires);

                contrat.TypeException = exception.TypeException;

                //Si la signature n'est pas possible, on rend null
                if (contrat.SalaireAnnuel > exception.Salaire_max)
                    return null;

                if (contrat.SalaireAnnuel > capSpace && contrat.TypeException == LibCONSTANTES.Contrats.TypeException.PERSONNE)
                    return null;

                // The start is the later of today and the opening of signatures.
                contrat.DateDebutContrat = Partie_Memoire.DateActuelle < periode.DateDebutSignature ? periode.DateDebutSignature : Partie_Memoire.DateActuelle;
                contrat.DateEmissionContrat = Partie_Memoire.DateActuelle;

                // Draws 4 to Duree_max years. There is no prior check on Duree_max here, so a
                // value below 3 makes Random.Next throw, and the catch returns null.
                int duree = r.Next(4, exception.Duree_max + 1);

                contrat.DateFinContrat = new DateTime(Partie_Memoire.DateActuelle.AddYears(duree).Year, 7, 1);

                // The same start shift as the other offers, applied after the end date is fixed.
                DecalerLesDatesSiIlYAUneException(exception, contrat, periode, capSpace);

                // Status 0 to 3, responsibility always 3 because the bounds are equal, and the
                // expected-status promise.
                contrat.Statut = (byte)r.Next(0, 4);
                contrat.Responsabilite = (byte)r.Next(3, 3);
                contrat.Promesse = LibCONSTANTES.Personnalite.Promesse.STATUT_ATTENDU;
                contrat.Augmentation_annuelle = (float)(r.Next((int)(exception.Augmentation_min * (double)100), (int)(exception.Augmentation_max * (double)100)) / (float)100);
                contrat.Prime = r.Next(0, 20) * 10000;
                contrat.Victoire_championnat = r.Next(0, 10) * 50000;

                // Persisted only once every guard has passed.
                Contrats_SVC.PersistContratJoueur(contrat);

                return contrat;

            }
            catch (Exception ex)
            {

                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "GestionContrats > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
                return null;
            }

        }

        #region Calcul succession existence exception
        /// <summary>
        /// Acts only when the exception allows signing above the cap and the team still has cap
        /// room. Otherwise the start date is left as set.
        /// </summary>
        private static void DecalerLesDatesSiIlYAUneException(ExceptionMELTANIA exception, ContratJoueur c, PeriodeRecrutement periode, int capSpace)
        {
            // Si il y a une exception, on risque de s'exposer à des problèmes de calendrier que l'on doit résoudre alors on
            // vérifie pour les exceptions au dessus du cap que le contrat débute au plus tard 10 jours avant la fin  
            if (exception.PossibleAuDessusSalaryCap && capSpace > 0)
            {
                // The latest acceptable start is 10 days before the recruitment period ends.
                DateTime fin = periode.DateFin.AddDays(-10);
                // The start moves one month later if that still falls before the limit. Otherwise
                // it becomes the later of today and the limit. For example, a start 15 days before
                // the limit is set to the limit, unless today is already past it.
                if (c.DateDebutContrat.AddMonths(1) < fin)
                    c.DateDebutContrat = c.DateDebutContrat.AddMonths(1);
                else
                    c.DateDebutContrat = Partie_Memoire.DateActuelle < fin ? fin : Partie_Memoire.DateActuelle;
            } 
        }
        #endregion
    }
}
