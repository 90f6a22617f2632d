/*
 * Decides and applies end-of-career retirements for players and coaches in the running game. At
 * season start, VerifierVolonteDepartRetraiteJoueursDebutSaison runs random tests on each
 * non-retired player over 31 and stores retirement wishes through Retraite_DAO: type 1 means
 * retirement is forced, type 2 leaves it to the player. MettreDesJoueursALaRetraite later reads
 * those stored wishes, applies them, and deletes them all, so the first method must run before the
 * second for any club retirement to happen. MettreDesJoueursALaRetraiteInternationale ends
 * national-team careers on its own, and MettreVieuxCoachsALaRetraite retires coaches aged 80 or
 * more. All draws use the shared Partie_Memoire.random, and each workflow reports exceptions to
 * Monitoring instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO.Coachs;
using LibDAO.Humains;
using LibDAO.Joueurs;
using LibLOCA;
using LibMEMOIRE.Coachs;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Coachs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Humains;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibSVC.Achievements;
using LibSVC.Classements;
using LibSVC.Coachs;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;

namespace LibSVC.Humains
{
    public class Retraite_SVC
    {
        /// <summary>
        /// Prefix for the Monitoring messages written by the catch blocks below.
        /// </summary>
        private const String nomClasse = "Retraite_SVC";

        /// <summary>
        /// These four methods pass straight through to Retraite_DAO with no extra logic. The wish
        /// store they read and clear is filled by the season-start check and emptied by
        /// MettreDesJoueursALaRetraite.
        /// </summary>
        public static List<Retraite> RechercherTousLesDesirsDeRetraites()
        {
            return Retraite_DAO.RechercherTousLesDesirsDeRetraites();
        }

        public static Retraite RechercherLeDesirDeRetraiteDUnJoueur(int id_joueur)
        {
            return Retraite_DAO.RechercherLeDesirDeRetraiteDUnJoueur(id_joueur);
        }

        public static void InsererDesDesirsDeRetraite(List<Retraite> listeRetraites)
        {
            Retraite_DAO.InsererDesDesirsDeRetraite(listeRetraites);
        }

        public static void SupprimerTousLesDesirsDeRetraites()
        {
            Retraite_DAO.SupprimerTousLesDesirsDeRetraites();
        }

        /// <summary>
        /// Only records Retraite wishes. It changes no player, and players without a wish are
        /// simply not stored.
        /// </summary>
        public static void VerifierVolonteDepartRetraiteJoueursDebutSaison()
        {
            try
            {
                // Snapshot with ToList of the players not yet retired (Retraite == 0), taken from
                // the in-memory list.
                var listeJoueursBoucle = Joueurs_Memoire.ListeJoueurs.Where(u => u.EtatCivil.Retraite == 0).ToList();

                List<Retraite> liste = new List<Retraite>();


                foreach (Joueur joueur in listeJoueursBoucle)
                {
                    // Only players aged 32 or more are considered.
                    if (joueur.EtatCivil.Age > 31)
                    {
                        //On regarde d'abord si le joueur a "envie" d'arrêter
                        Double moyenne = joueur.Aptitudes.Moyenne;

                        int age = joueur.EtatCivil.Age;

                        Random random = Partie_Memoire.random;

                        // The score shrinks with age and grows with rating. For example, moyenne
                        // 12.4 at age 33 gives 12 + 9 = 21, and Random.Next(0, 21) returns 0..20,
                        // so the roll below 7 succeeds 7 times in 21. Convert.ToInt32 rounds the
                        // double to the nearest integer.
                        int envieArreter = ((Convert.ToInt32(moyenne)) + (42 - age));
                        int resultatEnvieDArreter = 7;

                        // Random.Next needs an upper bound above zero, so the roll is skipped for
                        // scores of 1 or less. Such players still pass the next test through the
                        // envieArreter <= 1 clause, and the default of 7 never matters for them.
                        if (envieArreter > 1)
                        {
                            resultatEnvieDArreter = random.Next(0, (int)envieArreter);
                        }

                        // Three ways in: a low roll, a very low score, or an age of 36 or more
                        // regardless of the roll.
                        if (resultatEnvieDArreter < 7 || envieArreter <= 1 || age > 35)
                        {
                            //Il a envie d'arrêter
                            //Faut-il le mettre obligatoirement à la retraite ?
                            int listeMisAuLaRetraite = 7;

                            if (envieArreter > 1)
                            {
                                listeMisAuLaRetraite = random.Next(0, (int)envieArreter);
                            }

                            // The second roll reuses the same range but with threshold 10. With
                            // the score of 21 above, it passes 10 times in 21. Players aged 35 or
                            // more get an extra 1-in-3 chance, and those over 41 always pass.
                            if (listeMisAuLaRetraite < 10 || envieArreter <= 1 || (age >= 35 && random.Next(0, 3) == 0) || age > 41)
                            {
                                Byte typeRetraite = 0;


                                // The club's championship and its final standing for the current
                                // year feed both branches that choose the retirement type.
                                Int32 championnatId = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(joueur.EtatCivil.IdEquipe);
                                Int16 classement = Classements_SVC.RechercherClassementFinalDepuisEquipeId(joueur.EtatCivil.IdEquipe, championnatId, Convert.ToInt16(Partie_Memoire.DateActuelle.Year));

                                // Weak players choose between forced (1 in 4) and optional
                                // retirement. Example: age 34, moyenne 11.5 fails the first clause
                                // but meets age < 37 with moyenne < 12.
                                if ((age <= 35 && moyenne < 11) || (age < 37 && moyenne < 12) || (age >= 35 && age < 37 && classement > 3))
                                {
                                    if (random.Next(0, 4) == 0)
                                    {
                                        typeRetraite = 1;
                                    }
                                    else
                                    {
                                        typeRetraite = 2;
                                    }
                                }
                                else
                                {
                                    //On teste ensuite s'il a eu une blessure importante cette saison là
                                    BlessureHistorique bh = Blessures_SVC.RechercherDerniereBlessureDuJoueur(joueur.EtatCivil.IdJoueur);

                                    // This branch can only force retirement or give none. Without
                                    // a match, typeRetraite stays 0 and no wish is recorded. The
                                    // check uses the last injury lasting 100 or more, or poor
                                    // standings for players 37 and older.
                                    if ((age > 37 && age < 41 && moyenne < 13) || ((bh != null && age > 35 && bh.DureeBlessure >= 100)) || (age >= 37 && classement > 2) || (age > 41))
                                    {
                                        typeRetraite = 1;
                                    }
                                }

                                if (typeRetraite != 0)
                                {
                                    Retraite retraite = new Retraite(joueur.EtatCivil.IdJoueur, typeRetraite);
                                    liste.Add(retraite);

                                    // Only a player of the club the user manages produces a
                                    // message, and the retirement type travels as one of its
                                    // parameters.
                                    if (joueur.EtatCivil.IdEquipe > 0 && joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id)
                                    {
                                        String terminaisonSexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                                        var expediteur = joueur.EtatCivil.NomComplet;
                                        // The subject resource key is 136 plus a suffix that
                                        // depends on the player's sex. "#j1" is replaced by the
                                        // short name.
                                        var sujet = Localisation.GetStringFromResources("MESSAGE_SUJET_136" + terminaisonSexe).Replace("#j1", joueur.EtatCivil.NomCourt);

                                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 136, 0, joueur.EtatCivil.IdJoueur, typeRetraite, 0, 0, 0, 0, 0, 0);
                                    }
                                }
                            }
                        }
                    }
                }

                // All wishes are written in one batch at the end. An exception earlier in the loop
                // therefore loses every wish gathered so far.
                if (liste.Count() > 0)
                {
                    Retraite_DAO.InsererDesDesirsDeRetraite(liste);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("VerifierVolonteDepartRetraiteJoueursDebutSaison"));
            }
        }

        /// <summary>
        /// Turns the stored wishes into real retirements, then clears the wish store whatever the
        /// outcome.
        /// </summary>
        public static void MettreDesJoueursALaRetraite()
        {
            try
            {
                var random = Partie_Memoire.random;

                // Reads the wishes back from storage, not from any list held in memory.
                var listeRetraites = Retraite_DAO.RechercherTousLesDesirsDeRetraites();

                // Counts only retirements in the managed club. Three or more unlock the HOSPICE
                // achievement.
                var compteur = 0;

                foreach (var d in listeRetraites)
                {
                    bool faireRetraite = false;

                    var joueur = Joueurs_SVC.RechercherJoueurParId(d.IdJoueur);

                    // Type 1 wishes retire the player with no further roll.
                    if (d.ChoixRetraite == 1)
                    {
                        faireRetraite = true;
                    }
                    else
                    {
                        //Choix du joueur, on teste les probabilités de mise à la retraite du joueur
                        var bh = Blessures_SVC.RechercherDerniereBlessureDuJoueur(joueur.EtatCivil.IdJoueur);
                        var championnatId = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(joueur.EtatCivil.IdEquipe);
                        var classement = Classements_SVC.RechercherClassementFinalDepuisEquipeId(joueur.EtatCivil.IdEquipe, championnatId, Convert.ToInt16(Partie_Memoire.DateActuelle.Year));


                        // For type 2, a player whose club finished first never retires here.
                        // Otherwise a second place gives 1 in 2, an injury over 100 gives 1 in 4,
                        // and anyone gets 1 in 20. The || short-circuits, so how many draws are
                        // consumed varies from case to case.
                        if (classement != 1)
                        {
                            if ((classement == 2 && random.Next(0, 2) == 0) || (bh != null && bh.DureeBlessure > 100 && random.Next(0, 4) == 0) || random.Next(0, 20) == 0)
                            {
                                faireRetraite = true;
                            }
                        }
                    }

                    if (faireRetraite)
                    {
                        String terminaisonSexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                        //On met le joueur à la retraite
                        if (Partie_Memoire.Equipe_id > 0 && joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id)
                        {
                            var expediteur = joueur.EtatCivil.NomComplet;
                            var sujet = Localisation.GetStringFromResources("MESSAGE_SUJET_5019" + terminaisonSexe).Replace("#j1", joueur.EtatCivil.NomComplet);

                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 5019, 0, joueur.EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0, 0);
                            compteur++;
                        }
                        else if (JoueursSuivis_SVC.isJoueurSuivi(joueur.EtatCivil.IdJoueur))
                        {
                            var expediteur = joueur.EtatCivil.NomComplet;
                            var sujet = Localisation.GetStringFromResources("MESSAGE_SUJET_138" + terminaisonSexe).Replace("#j1", joueur.EtatCivil.NomComplet);

                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 138, 0, joueur.EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0, 0);
                        }

                        // Checked separately from the club branch. A managed-club player who is
                        // also in the user's national squad therefore sends a second 5019 message.
                        if (Partie_Memoire.EquipeNationaleId > 0 && joueur.EtatCivil.EquipeNationaleChoisie == Partie_Memoire.EquipeNationaleId && Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId).ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur))
                        {
                            var expediteur = joueur.EtatCivil.NomComplet;
                            var sujet = Localisation.GetStringFromResources("MESSAGE_SUJET_5019" + terminaisonSexe).Replace("#j1", joueur.EtatCivil.NomComplet);

                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 5019, 0, joueur.EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0, 0);
                        }

                        // The retirement is applied only after the messages have been built from
                        // the player's current data.
                        Joueurs_SVC.MettreEnRetraite(joueur);
                    }
                }

                // Every wish is deleted, including type 2 wishes that did not lead to retirement.
                // Those players need a new wish next season.
                Retraite_DAO.SupprimerTousLesDesirsDeRetraites();

                if (compteur >= 3)
                {
                    Achievements_SVC.AjouterAchievment("HOSPICE");
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MettreDesJoueursALaRetraite"));
            }
        }

        /// <summary>
        /// Ends national-team careers. It is independent of the club wish store and leaves club
        /// careers untouched.
        /// </summary>
        public static void MettreDesJoueursALaRetraiteInternationale()
        {
            try
            {
                // Groups players with a chosen national team and no international retirement by
                // that team id, so each team and its player pool are looked up once.
                var listInternationaux = Joueurs_Memoire.ListeJoueurs.Where(u => u.EtatCivil.RetraiteInternationale == 0 && u.EtatCivil.EquipeNationaleChoisie > 0).GroupBy(u => u.EtatCivil.EquipeNationaleChoisie).Select(u => new { EquipeNationaleChoisie = u.Key, Liste = u.ToList() }).ToList();

                var random = Partie_Memoire.random;

                for (var i = 0; i < listInternationaux.Count(); i++)
                {
                    EquipeNationale equipeNat = EquipesNationales_SVC.RechercherEquipeNationaleParId(listInternationaux[i].EquipeNationaleChoisie);

                    // The team's selectable players, used below to rank each candidate against the
                    // pool.
                    var listeMondiale = EquipesNationales_SVC.RechercherTousLesJoueursSelectionnables(equipeNat);

                    foreach (var joueur in listInternationaux[i].Liste)
                    {
                        if (joueur.EtatCivil.Age > 31 && joueur.EtatCivil.EquipeNationaleChoisie > 0)
                        {
                            //On regarde d'abord si le joueur a "envie" d'arrêter
                            Double moyenne = joueur.Aptitudes.Moyenne;

                            int age = joueur.EtatCivil.Age;

                            // Same idea as the club test but with 36 instead of 42, so the score
                            // falls faster. Moyenne 14 at age 34 gives 14 + 2 = 16.
                            int envieArreter = ((Convert.ToInt32(moyenne)) + (36 - age));
                            int resultatEnvieDArreter = 7;

                            if (envieArreter > 1)
                            {
                                resultatEnvieDArreter = random.Next(0, (int)envieArreter);
                            }

                            // Only players over 31 reach this point, so the age >= 28 clause lets
                            // every one of them through to the second test.
                            if (resultatEnvieDArreter < 7 || envieArreter <= 1 || age >= 28)
                            {
                                //Il a envie d'arrêter
                                //Faut-il le mettre obligatoirement à la retraite ?
                                int listeMisAuLaRetraite = 7;

                                if (envieArreter > 1)
                                {
                                    listeMisAuLaRetraite = random.Next(0, (int)envieArreter);
                                }

                                // For the same reason age > 30 always holds, so every candidate
                                // gets the extra 1-in-3 chance, and those 35 or older always pass.
                                if (listeMisAuLaRetraite < 10 || envieArreter <= 1 || (age > 30 && random.Next(0, 3) == 0) || age >= 35)
                                {
                                    // With ages above 31, the age < 30 clause can never match. In
                                    // practice, players aged 32 to 34 need moyenne below 12, and
                                    // those 35 or older always pass.
                                    if ((age < 30 && moyenne < 13) || (age > 30 && age < 35 && moyenne < 12) || age >= 35)
                                    {
                                        // Counts the selectable players whose EtatCivil.Moyenne is
                                        // strictly higher. Retirement goes ahead only when fewer
                                        // than 30 players rank above.
                                        var listeAuDessus = listeMondiale.Where(u => u.EtatCivil.Moyenne > joueur.EtatCivil.Moyenne).Count();

                                        if (listeAuDessus < 30)
                                        {
                                            if (Partie_Memoire.EquipeNationaleId > 0 && joueur.EtatCivil.EquipeNationaleChoisie == Partie_Memoire.EquipeNationaleId)
                                            {
                                                String terminaisonSexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                                                var expediteur = joueur.EtatCivil.NomComplet;
                                                var sujet = Localisation.GetStringFromResources("MESSAGE_SUJET_5020" + terminaisonSexe).Replace("#j1", joueur.EtatCivil.NomComplet);

                                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 5020, 0, joueur.EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0, 0);
                                            }

                                            // The flag is set in memory first, then persisted
                                            // through Joueurs_DAO.
                                            joueur.EtatCivil.RetraiteInternationale = 1;
                                            Joueurs_DAO.MettreLeJoueurALaRetraiteInternationale(joueur);

                                            // Removes the player from the current selection only
                                            // when the team was found and he is actually in it.
                                            if (equipeNat != null && equipeNat.ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur))
                                            {
                                                EquipesNationales_SVC.RetirerUnJoueurDeLaSelection(joueur.EtatCivil.IdJoueur, equipeNat);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MettreDesJoueursALaRetraiteInternationale"));
            }
        }

        /// <summary>
        /// Retires every active coach aged 80 or more. If that coach is the user's, a generated
        /// successor takes over the club and national posts.
        /// </summary>
        public static void MettreVieuxCoachsALaRetraite()
        {
            try
            {
                var listeCoach = Coachs_Memoire.ListeCoachs.Where(u => u.Retraite == 0 && u.Age >= 80).ToList();

                foreach(var coach in listeCoach)
                {
                    // Kept in locals before the releases, so the successor below still gets the
                    // original club and national team.
                    int idEquipe = coach.EquipeId;
                    int idEquipeNat = coach.EquipeNationaleId;

                    if(coach.EquipeId > 0)
                        Contrats_SVC.LibererCoach(coach, coach.EquipeId);

                    if (coach.EquipeNationaleId > 0)
                        Contrats_SVC.LibererCoach(coach, coach.EquipeNationaleId);
                    
                    // Only the user's own coach gets a successor and a message. Other coaches just
                    // leave their posts.
                    if (coach.IdCoach == Partie_Memoire.Coach_id)
                    {
                        Random random = Partie_Memoire.random;
                        // Birth date 30 to 39 years before the current year, month 1..12, day
                        // 1..28, which is valid in every month.
                        var dn = new DateTime(Partie_Memoire.DateActuelle.Year - random.Next(30, 40), random.Next(1, 13), random.Next(1, 29));
                        var nom = coach.Prenom + " Junior";

                        // The successor reuses the old coach's surname, with the first name
                        // followed by " Junior", and the age is worked out from the generated
                        // birth date.
                        Coach coachDelegue = new Coach(coach, coach.Nom, nom, dn, LibTRANSVERSE.Helper.Utils.CalculAge(dn.Day, dn.Month, dn.Year, Partie_Memoire.DateActuelle), idEquipe, idEquipeNat);

                        if (idEquipe > 0)
                        {
                            // Two-year club contract starting today with an amount of 2000. It is
                            // persisted before being attached to the successor.
                            var contrat = new LibMETIER.Contrats.ContratCoachClub(coachDelegue.IdCoach, idEquipe, Partie_Memoire.DateActuelle, Partie_Memoire.DateActuelle.AddYears(2), 2000, 0, Partie_Memoire.DateActuelle, 0, 0, 0);

                            Contrats_SVC.PersistContratCoach(contrat);
                            coachDelegue.SetContrat(contrat);
                        }

                        if (idEquipeNat > 0)
                        {
                            var contrat = new LibMETIER.Contrats.ContratCoachInternational(coachDelegue.IdCoach, idEquipeNat, Partie_Memoire.DateActuelle, Partie_Memoire.DateActuelle.AddYears(2), 2000, 0, Partie_Memoire.DateActuelle, 0);
                            Contrats_SVC.PersistContratCoach(contrat);
                            coachDelegue.SetContrat(contrat);
                        }
                       
                        // The successor is registered before being placed in each team it
                        // inherits.
                        Coachs_SVC.AjouterCoach(coachDelegue);

                        if (idEquipe > 0)
                        {
                            Coachs_SVC.AjouterCoachDansEquipe(idEquipe, coachDelegue);
                        }

                        if (idEquipeNat > 0)
                        {
                            Coachs_SVC.AjouterCoachDansEquipe(idEquipeNat, coachDelegue);
                        }

                        var terminaisonSexe = Design_SVC.RechercherStringSexe(coach.Sexe);
                        var expediteur = coach.NomComplet;
                        var sujet = Localisation.GetStringFromResources("MESSAGE_SUJET_5021" + terminaisonSexe).Replace("#c1", coach.NomComplet);

                        // The message carries both the old coach's id and the successor's id.
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expediteur, sujet, 5021, 0, coach.IdCoach, coachDelegue.IdCoach, 0, 0, 0, 0, 0, 0);
                    }

                    // Every listed coach is marked retired in memory and then persisted, whether
                    // or not a successor was created.
                    coach.Retraite = 1;
                    Coach_DAO.PasserUnCoachALaRetraite(coach);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MettreVieuxCoachsALaRetraite"));
            }
        }
    }
}
