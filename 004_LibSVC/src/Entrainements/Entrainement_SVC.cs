/*
 * Advances player development and team condition for the simulated season, in a daily pass and a
 * monthly pass. The daily pass goes through every club and national team. It applies the user's
 * configured session, or a default one, and rest days, and it rewrites the match-eve and match-day
 * hours. The monthly pass grows attributes for all non-user teams in bulk. Each growth step goes
 * through EvolutionAttributJoueur, which asks VerifierPossibiliteEvolutionAttribut whether the
 * player's attribute spread still allows growth under the ENTRAINEMENT_LIMITATIONS table. Both
 * passes first load shared static training templates, which the growth methods then read. Rises
 * and falls of whole and half points are recorded for user-team players.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Options;
using LibCONSTANTES.Entraînements;
using LibMETIER.Entrainements;
using LibMETIER.Joueurs;
using LibBDD;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Joueurs;


namespace LibSVC.Entrainements
{
    /// <summary>
    /// Classe référençant les méthodes du service des entraînements
    /// </summary>
    public class Entrainement_SVC
    {
        #region Constantes

        /// <summary>
        /// Variable stockant le nom de la classe
        /// </summary>
        private const string nomClasse = "Entrainement_SVC";

        #endregion

        #region Méthodes



        #region Gestion des informations entraînement
        /// <summary>
        /// Méthode qui redéfinit le joueur si il s'agit d'un joueur d'âge moyen ou intemporel en calculant son niveau actuel estimé (évalué en Regarder un joueur par exemple)
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="rapportSurLeJoueur"></param>
        /// <returns></returns>
        public static double RechercherLeNiveauMaxEstimeDuJoueur(Joueur joueur, LibMETIER.Scouting.RapportScouting rapportSurLeJoueur = null)
        {
            #region a)Variable + description de la procédure de l'évaluation estimée de sa note d'attribut

            // Only potentiel drives the estimate below. niveauTotal takes the current average but
            // nothing later reads it.
            double niveauTotal;
            double potentiel;

            // A scouting report's potential takes precedence over the player's real one, so the
            // estimate reflects what the observer believes rather than the hidden value.
            if (rapportSurLeJoueur != null)
            {
                potentiel = rapportSurLeJoueur.Potentiel;
            }
            else
            {
                potentiel = joueur.Attributs.PotentielDouble;
            }

            niveauTotal = joueur.EtatCivil.Moyenne;

            // A negative potential in the report is treated as no usable value, and the player's
            // own PotentielDouble is used instead.
            if (potentiel < 0)
            {
                potentiel = joueur.Attributs.PotentielDouble;
            }

            #endregion

            #region b)Recherche des limitations d'attributs

            // Math.Round uses banker's rounding by default, so 12.5 becomes 12, while 12.6 becomes
            // 13 and gives row 13 / 5 = 2. A potential of 20 gives row 4, and values from 0 to 2
            // give row 0.
            int categorieAge = Convert.ToInt32(Math.Round(potentiel)) / 5;

            // The list is filled with one note per attribute slot, strongest band first. Its
            // average is the estimated ceiling.
            List<double> listeNotes = new List<double>() { };

            //Recherche des limitations pour chaque catégories
            //On fait en sorte que l'on remplit la liste en ajoutant au début les attributs avec un niveau très élevé
            //Et en continuant jusqu'à atteindre la catégorie des mauvais.
            for (int i = 4; i >= 1; i--)
            {
                int valeurAMettre = 0;
                // The loop runs i from 4 down to 1, so only cases 1 to 4 are reached. Band i = 4
                // contributes notes of 20, and band i = 1 contributes notes of 13.
                switch (i)
                {
                    case 0: //Categorie +
                        valeurAMettre = 8;
                        break;

                    case 1: //Categorie TB
                        valeurAMettre = 13;
                        break;

                    case 2: //Categorie B
                        valeurAMettre = 16;
                        break;

                    case 3: //Categorie MOYEN
                        valeurAMettre = 18;
                        break;

                    case 4: //Categorie -
                        valeurAMettre = 20;
                        break;
                }

                // A cell equal to Int32.MaxValue means this potential row has no limit for the
                // band, and the band adds no notes.
                if (LibCONSTANTES.Entraînements.Entrainement_CONSTANTES.ENTRAINEMENT_LIMITATIONS[categorieAge, i] != Int32.MaxValue)
                {
                    // Each cell gives how many attributes this potential row allows in that band.
                    // The loop adds that many copies of the band's note, so a cell of 3 in band 2
                    // adds 16, 16 and 16.
                    for (int o = 0; o < LibCONSTANTES.Entraînements.Entrainement_CONSTANTES.ENTRAINEMENT_LIMITATIONS[categorieAge, i]; o++)
                    {
                        listeNotes.Add(valeurAMettre);
                    }
                }
            }

            #endregion

            #region c)Détermination du nombre d'attributs avec anormalement des notes faibles
            // Slots not claimed by any band are padded with a low note that depends on the
            // potential row. The average is therefore taken over the full count of trainable
            // attributes, unless the bands alone already exceed that count.
            int nombreAttributsAEntrainer = Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count;
            int valeurAMettreMauvais = 8;
            // The switch sets a floor note of 7 for row 0 up to 11 for row 4. If the row is
            // anything else, the initial value 8 is kept.
            switch (categorieAge)
            {
                // Si le potentiel du joueur est entre 0et 5, on lui ajoute 7
                case 0:
                    valeurAMettreMauvais = 7;
                    break;
                // Si le potentiel du joueur est entre 5et 10, on lui ajoute 8
                case 1:
                    valeurAMettreMauvais = 8;
                    break;
                // Si le potentiel du joueur est entre 10et 15, on lui ajoute 9
                case 2:
                    valeurAMettreMauvais = 9;
                    break;
                // Si le potentiel du joueur est entre 15et 20, on lui ajoute 10
                case 3:
                    valeurAMettreMauvais = 10;
                    break;
                // Si le potentiel du joueur est de 20, on lui ajoute 11
                case 4:
                    valeurAMettreMauvais = 11;
                    break;
            }
            // For instance, take a row of 1, 2, 3 and 4 allowed attributes in bands 4 to 1 with 15
            // trainable attributes. The list is 20, 18, 18, three 16s and four 13s, which sum to
            // 156. Five padding notes of 9 follow for row 2, giving 201 in all.
            while (listeNotes.Count < nombreAttributsAEntrainer)
            {
                listeNotes.Add(valeurAMettreMauvais);
            }
            #endregion

            #region d)Calcul du niveau estimé
            // Continuing the example, 201 / 15 gives 13.4. The guard on Count avoids a division by
            // zero when the attribute list is empty.
            double niveauEstime = listeNotes.Sum(u => u) / (listeNotes.Count > 0 ? listeNotes.Count : 1);

            // The estimate never comes back below the level already observed. If the report's
            // level is higher, report level + 0.5 is returned. Otherwise the player's current
            // average is checked the same way, so an estimate of 13.4 against an average of 14
            // returns 14.5.
            if (rapportSurLeJoueur != null && niveauEstime < rapportSurLeJoueur.NiveauJoueur)
            {
                niveauEstime = rapportSurLeJoueur.NiveauJoueur + 0.5;
            }
            else if(niveauEstime < joueur.EtatCivil.Moyenne)
            {
                niveauEstime = joueur.EtatCivil.Moyenne + 0.5;
            }

            #endregion

            return niveauEstime;
        }
        #endregion

        #region Gestion des entraînements
        public static void EffectuerTousLesEntrainementsDesEquipesJouables()
        {
            // Every write made while processing all teams goes through this single transaction. It
            // is committed after the try/catch, so changes made before an exception are committed
            // too.
            SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();
            System.Diagnostics.Stopwatch s = new System.Diagnostics.Stopwatch();

            // The static counter is reset here and incremented by
            // AugmenterStatistiquesEquipeUtilisateurApresEntrainement for each available player
            // who trains.
            nombreJoueursEntraines = 0;
            int nombreJoueursTotal = 0;

            try
            {
                s.Start();

                // These shared templates must be loaded before GestionEntrainementEquipePerso
                // runs. The growth methods build per-player InformationEntrainement objects from
                // the interior and exterior variants.
                informationsEntrainementGeneral = LibDAO.Entrainements.Entrainements_DAO.RechercherInformationsEntrainementParNom("ENTRAINEMENT_TYPE_EQUILIBRE");
                informationsEntrainementGeneralInterieurs = LibDAO.Entrainements.Entrainements_DAO.RechercherInformationsEntrainementParNom("ENTRAINEMENT_TYPE_EQUILIBRE_INTERIEURS"); //INTERIEUR
                informationsEntrainementGeneralExterieurs = LibDAO.Entrainements.Entrainements_DAO.RechercherInformationsEntrainementParNom("ENTRAINEMENT_TYPE_EQUILIBRE_EXTERIEURS");  //EXTERIEURS

                // nombreJoueursTotal is incremented by team counts, not by player counts.
                List<LibMETIER.Equipes.Clubs.EquipeClub> _equipes = LibSVC.Equipes.EquipesClubs_SVC.RechercherToutesLesEquipes(100, true, true);
                nombreJoueursTotal += _equipes.Count();

                LibMETIER.Equipes.Clubs.EquipeClub equipePerso = null;

                // Yesterday's and tomorrow's fixtures are fetched once for all teams.
                // GestionEntrainementEquipePerso uses them to switch the user's session to its
                // post-match or pre-match hours.
                List<LibMETIER.Calendrier.CalendrierMatch> matchsVeille = Calendriers.Calendrier_SVC.RechercherMatchParDate(Partie_Memoire.DateActuelle.AddDays(-1));
                List<LibMETIER.Calendrier.CalendrierMatch> matchsActuel = Calendriers.Calendrier_SVC.RechercherMatchParDate(Partie_Memoire.DateActuelle);
                List<LibMETIER.Calendrier.CalendrierMatch> matchsLendemain = Calendriers.Calendrier_SVC.RechercherMatchParDate(Partie_Memoire.DateActuelle.AddDays(1));

                // The user's club is pulled out of the list so that the loop below handles only
                // computer-run clubs. The user's club then gets its configured session further
                // down.
                if (Partie_Memoire.Equipe_id != 0)
                {
                    equipePerso = _equipes.Where(u => u.IdEquipe == Partie_Memoire.Equipe_id).FirstOrDefault();
                    _equipes.RemoveAll(u => u.IdEquipe == Partie_Memoire.Equipe_id);
                }

                int tailleEquipes = _equipes.Count;

                #region EQUIPES NON JOUEES PAR L'UTILISATEUR
                for (int i = 0; i < tailleEquipes; i++)
                {
                    // A team with a match today is skipped entirely. No training and no rest are
                    // applied, so the match itself is the day's load.
                    LibMETIER.Calendrier.CalendrierMatch matchDuJour = matchsActuel.Where(u => u.EquipeHome == _equipes[i].IdEquipe || u.EquipeAway == _equipes[i].IdEquipe).FirstOrDefault();

                    //Régénérer la fatigue des joueurs espoirs s'il y en a des associés.
                    LibMETIER.Equipes.Clubs.EquipeClub equipeEspoirAssociee = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeEspoirAssociee(_equipes[i].IdEquipe);
                    // The associated youth team gets six hours of fatigue recovery every day,
                    // whether or not the senior team plays.
                    if (equipeEspoirAssociee != null)
                    {
                        Joueurs.EtatJoueurs_SVC.ModifierFatigueApresRepos(equipeEspoirAssociee, 6);
                    }

                    // Computer-run clubs get only form, fatigue and cohesion changes here. Their
                    // attributes grow in the monthly pass, EffectuerEntrainementMensuelEquipes.
                    if (matchDuJour == null)
                    {
                        if (!_equipes[i].EstEnVacances)
                        {
                            // A fresh Entrainement built from the team id stands in for the
                            // session of a computer-run team. Form, fatigue and cohesion are
                            // derived from it with a cohesion factor of 1.
                            LibMETIER.Entrainements.Entrainement entrainementAExecuter = new LibMETIER.Entrainements.Entrainement(_equipes[i].IdEquipe);
                            Joueurs.EtatJoueurs_SVC.ModifierFormeEtFatigueApresEntrainement(_equipes[i], entrainementAExecuter);
                            Equipes.Cohesion_SVC.ModificationCohesionEquipeParUnEntrainement(_equipes[i], entrainementAExecuter, 1);
                        }
                        else
                        {
                            Joueurs.EtatJoueurs_SVC.ModifierFormeEtFatigueApresRepos(_equipes[i], 6);
                        }
                    }
                    
                }
                #endregion

                #region EQUIPE DE L'UTILISATEUR

                // nombreJoueursTotal is incremented by one here because the user's club was
                // removed from the list before the list was counted.
                if (equipePerso != null)
                {
                    nombreJoueursTotal++;
                    LibMETIER.Calendrier.CalendrierMatch matchDuJour = matchsActuel.Where(u => u.EquipeHome == equipePerso.IdEquipe || u.EquipeAway == equipePerso.IdEquipe).FirstOrDefault();

                    //Régénérer la fatigue des joueurs espoirs s'il y en a des associés.
                    LibMETIER.Equipes.Clubs.EquipeClub equipeEspoirAssociee = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeEspoirAssociee(equipePerso.IdEquipe);
                    if (equipeEspoirAssociee != null)
                    {
                        Joueurs.EtatJoueurs_SVC.ModifierFatigueApresRepos(equipeEspoirAssociee, 6);
                    }

                    if (matchDuJour == null)
                    {
                        // The user's stored session is loaded for today, and its individual
                        // entries get their Joueur objects filled in.
                        // ChercherEntrainementIndividuelJoueurParID relies on those objects later.
                        LibMETIER.Entrainements.Entrainement entrainementAExecuter = RechercherEntrainementEquipe(equipePerso.IdEquipe);
                        // On holiday the user's team still trains if the session is marked
                        // EntrainementVacances. Otherwise the team rests for six hours.
                        if (!equipePerso.EstEnVacances || entrainementAExecuter.EntrainementVacances)
                        {
                            GestionEntrainementEquipePerso(equipePerso, matchsVeille, matchsLendemain, entrainementAExecuter);
                        }
                        else
                        {
                            Joueurs.EtatJoueurs_SVC.ModifierFormeEtFatigueApresRepos(equipePerso, 6);
                        }
                    }
                }
                #endregion

                #region EQUIPES NATIONALES

                // National teams go through the same split as clubs: computer-run teams get
                // default training or rest, and the user's national team gets its own session.
                List<LibMETIER.Equipes.Nationales.EquipeNationale> _equipesNationales = Equipes.EquipesNationales_SVC.RechercherToutesLesEquipesNationales(100,true);
                nombreJoueursTotal += _equipesNationales.Count();

                LibMETIER.Equipes.Nationales.EquipeNationale equipeNationalePerso = null;

                // The same extraction as for clubs applies, using EquipeNationaleId. A value of 0
                // means the user manages no national team.
                if (Partie_Memoire.EquipeNationaleId != 0)
                {
                    equipeNationalePerso = _equipesNationales.Where(u => u.IdEquipe == Partie_Memoire.EquipeNationaleId).FirstOrDefault();
                    _equipesNationales.RemoveAll(u => u.IdEquipe == Partie_Memoire.EquipeNationaleId);
                }

                #region EQUIPES NON JOUEES PAR L'UTILISATEUR
                int tailleEquipesNationales = _equipesNationales.Count;
                for (int i = 0; i < tailleEquipesNationales; i++)
                {
                    LibMETIER.Calendrier.CalendrierMatch matchDuJour = matchsActuel.Where(u => u.EquipeHome == _equipesNationales[i].IdEquipe || u.EquipeAway == _equipesNationales[i].IdEquipe).FirstOrDefault();

                    if (matchDuJour == null)
                    {
                        if (!_equipesNationales[i].EstEnVacances)
                        {
                            LibMETIER.Entrainements.Entrainement entrainementAExecuter = new LibMETIER.Entrainements.Entrainement(_equipesNationales[i].IdEquipe);
                            Joueurs.EtatJoueurs_SVC.ModifierFormeEtFatigueApresEntrainement(_equipesNationales[i], entrainementAExecuter);
                            Equipes.Cohesion_SVC.ModificationCohesionEquipeParUnEntrainement(_equipesNationales[i], entrainementAExecuter, 1);
                        }
                        else
                        {
                            Joueurs.EtatJoueurs_SVC.ModifierFormeEtFatigueApresRepos(_equipesNationales[i], 6);
                        }
                    }
                }
                #endregion

                #region EQUIPE NATIONALE DE L'UTILISATEUR

                // The user's national team goes through GestionEntrainementEquipePerso exactly
                // like the user's club. It uses the same yesterday and tomorrow fixture lists.
                if (equipeNationalePerso != null)
                {
                    nombreJoueursTotal++;
                    LibMETIER.Calendrier.CalendrierMatch matchDuJour = matchsActuel.Where(u => u.EquipeHome == equipeNationalePerso.IdEquipe || u.EquipeAway == equipeNationalePerso.IdEquipe).FirstOrDefault();

                    if (matchDuJour == null)
                    {
                        LibMETIER.Entrainements.Entrainement entrainementAExecuter = RechercherEntrainementEquipe(equipeNationalePerso.IdEquipe);
                        if (!equipeNationalePerso.EstEnVacances || entrainementAExecuter.EntrainementVacances)
                        {
                            GestionEntrainementEquipePerso(equipeNationalePerso, matchsVeille, matchsLendemain, entrainementAExecuter);
                        }
                        else
                        {
                            Joueurs.EtatJoueurs_SVC.ModifierFormeEtFatigueApresRepos(equipeNationalePerso, 6);
                        }
                    }
                }
                #endregion
                #endregion
            }
            catch (Exception e)
            {
                // Any exception stops the remaining teams for the day, but the code below still
                // runs.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            Connexion_Bdd.CommiterTransaction(transaction);

            s.Stop();

            // This debug block only reads the current day into a local variable.
            if (Options_Memoire.DEBUG_ENTRAINEMENT)
            {
                int date = Partie_Memoire.DateActuelle.Day;
            }
        }

        /// <summary>
        /// Méthode qui gère les entraînements de toutes les équipes
        /// il utilise le facteur temps pour la calculer
        /// </summary>
        public static void EffectuerEntrainementMensuelEquipes()
        {
            try
            {
                System.Diagnostics.Stopwatch s = new System.Diagnostics.Stopwatch();

                // Unlike the daily pass, the monthly pass loads clubs with a false third argument
                // and then trains them in bulk.
                List<LibMETIER.Equipes.Clubs.EquipeClub> _equipes = Equipes.EquipesClubs_SVC.RechercherToutesLesEquipes(100, true, false);
                List<LibMETIER.Equipes.Nationales.EquipeNationale> _equipesNationales = Equipes.EquipesNationales_SVC.RechercherToutesLesEquipesNationales(100, true);

                // The user's own club and national team are excluded. Their growth comes only from
                // the daily sessions and from matches.
                if (Partie_Memoire.Equipe_id != 0)
                {
                    _equipes.RemoveAll(u => u.IdEquipe == Partie_Memoire.Equipe_id);
                }

                if (Partie_Memoire.EquipeNationaleId != 0)
                {
                    _equipesNationales.RemoveAll(u => u.IdEquipe == Partie_Memoire.EquipeNationaleId);
                }

                int elementsSansUtilisateur = _equipes.Count();
                int elementsSansUtilisateurNationales = _equipesNationales.Count();

                //********STOPWATCH   ***********
                s.Start();
                // The same shared templates as in the daily pass are loaded before any growth
                // call, because both Augmenter methods build per-player information from them.
                informationsEntrainementGeneral = LibDAO.Entrainements.Entrainements_DAO.RechercherInformationsEntrainementParNom("ENTRAINEMENT_TYPE_EQUILIBRE");
                informationsEntrainementGeneralInterieurs = LibDAO.Entrainements.Entrainements_DAO.RechercherInformationsEntrainementParNom("ENTRAINEMENT_TYPE_EQUILIBRE_INTERIEURS");
                informationsEntrainementGeneralExterieurs = LibDAO.Entrainements.Entrainements_DAO.RechercherInformationsEntrainementParNom("ENTRAINEMENT_TYPE_EQUILIBRE_EXTERIEURS");

                #region AUGMENTATION DES EQUIPES NON-UTILISATEUR
                // Playable computer-run teams get 90 hours of general training per month, and
                // non-playable teams get 60. Both use intensity 2 and their staff's efficiency.
                foreach (LibMETIER.Equipes.Clubs.EquipeClub equipe in _equipes)
                {
                    if (LibSVC.Equipes.Equipes_SVC.EstCeQuUneEquipeEstJouable(equipe))
                    {
                        AugmenterStatistiquesAutresEquipesJouables(equipe, 90);
                    }
                    else
                    {
                        AugmenterStatistiquesEquipesNonJouables(equipe, 60);
                    }
                }
                #endregion

                #region AUGMENTATIONS DES EQUIPES NATIONALES

                foreach (LibMETIER.Equipes.Nationales.EquipeNationale equipe in _equipesNationales)
                {
                    if (LibSVC.Equipes.Equipes_SVC.EstCeQuUneEquipeEstJouable(equipe))
                    {
                        AugmenterStatistiquesAutresEquipesJouables(equipe, 90);
                    }
                    else
                    {
                        AugmenterStatistiquesEquipesNonJouables(equipe, 60);
                    }
                }

                #endregion
                s.Stop();

                // In debug mode the monthly injury counters kept in EtatJoueurs_SVC are reset at
                // the end of each monthly pass.
                if (Options_Memoire.DEBUG_ENTRAINEMENT)
                {
                    Joueurs.EtatJoueurs_SVC.nombreBlessuresMois = 0;
                    Joueurs.EtatJoueurs_SVC.nombreBlessuresGravesMois = 0;
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

        }

        /// <summary>
        /// Méthode qui gére l'entrainement pour l'équipe du joueur.
        /// </summary>
        private static void GestionEntrainementEquipePerso(LibMETIER.Equipes.Equipe equipe, List<LibMETIER.Calendrier.CalendrierMatch> matchsVeille, List<LibMETIER.Calendrier.CalendrierMatch> matchsLendemain, LibMETIER.Entrainements.Entrainement entrainement)
        {
            try
            {
                //Procédure de prise en compte du fait que le joueur joue un match la veille du by la prochaine fois.
                LibMETIER.Calendrier.CalendrierMatch matchVeille = matchsVeille.Where(u => u.EquipeAway == equipe.IdEquipe || u.EquipeHome == equipe.IdEquipe).FirstOrDefault();
                // A match found in either list only matters when the session defines hours for
                // that situation. A zero NombreHeuresLendemainMatch or NombreHeuresVeilleMatch
                // leaves the normal session untouched.
                LibMETIER.Calendrier.CalendrierMatch matchLendemain = matchsLendemain.Where(u => u.EquipeAway == equipe.IdEquipe || u.EquipeHome == equipe.IdEquipe).FirstOrDefault();

                // && binds tighter than ||, so this reads (played yesterday with post-match hours)
                // or (plays tomorrow with pre-match hours).
                if (matchVeille != null && entrainement.NombreHeuresLendemainMatch != 0 || matchLendemain != null && entrainement.NombreHeuresVeilleMatch != 0)
                {
                    int nombreHeuresAExecuter = 0;

                    // When both situations apply, the post-match hours win.
                    if (matchVeille != null && entrainement.NombreHeuresLendemainMatch != 0)
                    {
                        nombreHeuresAExecuter = entrainement.NombreHeuresLendemainMatch;
                        entrainement.NombreHeureTotal = entrainement.NombreHeuresLendemainMatch;
                    }
                    else
                    {
                        nombreHeuresAExecuter = entrainement.NombreHeuresVeilleMatch;
                        entrainement.NombreHeureTotal = entrainement.NombreHeuresVeilleMatch;
                    }

                    // The override hours are split alternately, starting with team hours. For
                    // example, 5 hours give team 3 and individual 2, and 4 hours give 2 and 2.
                    entrainement.NombreHeureEquipe = 0;
                    entrainement.NombreHeureIndividuel = 0;
                    for (int i = 0; i < nombreHeuresAExecuter; i++)
                    {
                        if (i % 2 == 0)
                        {
                            entrainement.NombreHeureEquipe++;
                        }
                        else
                        {
                            entrainement.NombreHeureIndividuel++;
                        }
                    }

                    // On these override days the players also get recovery for the same number of
                    // hours before the training effects are applied.
                    Joueurs.EtatJoueurs_SVC.ModifierFormeEtFatigueApresRepos(equipe, nombreHeuresAExecuter);
                }

                // The order matters. Attributes grow first, using the players' pre-session fatigue
                // and form, and then cohesion, form and fatigue are updated. All three calls read
                // the hour fields possibly rewritten above.
                AugmenterStatistiquesEquipeUtilisateurApresEntrainement(equipe, entrainement);
                Equipes.Cohesion_SVC.ModificationCohesionEquipeParUnEntrainement(equipe, entrainement, 1);
                Joueurs.EtatJoueurs_SVC.ModifierFormeEtFatigueApresEntrainement(equipe, entrainement);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Recherche l'indice de l'entraînement individuel associé au joueur (-1 si aucun)
        /// </summary>
        /// <param name="idJoueur"></param>
        /// <param name="entrainement"></param>
        /// <returns></returns>
        public static int ChercherEntrainementIndividuelJoueurParID(int idJoueur, LibMETIER.Entrainements.Entrainement entrainement)
        {
            // Linear scan that returns the first entry whose loaded player has this id. It
            // requires each entry's Joueur to have been filled in, as RechercherEntrainementEquipe
            // does.
            for (int i = 0; i < entrainement.EntrainementsIndividuels.Count; i++)
            {
                if (entrainement.EntrainementsIndividuels[i].Joueur.EtatCivil.IdJoueur == idJoueur)
                {
                    return i;
                }
            }
            // -1 tells callers that the player follows only the team's general session.
            return -1;
        }

        #region Gestion des statistiques

        /// <summary>
        /// Méthode qui gère l'augmentation après chaque match. Remarque : les attributs n'augmentent que
        /// visuellement (ils ne rentrent pas dans le calcul d'évolution du joueur.)  
        /// </summary>
        /// <param name="statistiques"></param>
        /// <param name="niveauCompetition"></param>
        public static void AugmenterStatistiquesJoueurApresMatch(LibMETIER.Statistiques.StatistiquesJoueur statistiques, LibMETIER.Competitions.Clubs.CompetitionNiveauMoyen niveauCompetition)
        {
            try
            {
                //Recherche du joueur concerné par les statistiques concernées
                Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(statistiques.IdJoueur);
                // TempsDeJeu is in milliseconds. Players with 180000 ms (3 minutes) or less get no
                // growth from the match.
                float nombreMinutesJouees = 0;

                //Si le joueur a joué plus de 3 minutes (le temps de jeu est en millisecondes),
                //On l'augmente
                if (statistiques.TempsDeJeu > 180000)
                {
                    //On sauvegarde aussi les notes du joueur au cas où il faudrait dire analyser l'evolution des attributs après le match
                    List<LibMETIER.Joueurs.AttributePlayer> notesDuJoueur = null;
                    // The note snapshot is taken only for players of the user's club, so
                    // progression records are stored only for them.
                    if (joueur.EtatCivil.IdEquipe > 0 && joueur.EtatCivil.IdEquipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
                    {
                        notesDuJoueur = joueur.Attributs.GetToutesLesNotesDuJoueur();
                    }

                    //Calcul en fonction du temps de jeu du joueur
                    nombreMinutesJouees = statistiques.TempsDeJeu / 900000f; //1000*60*15 = 900000

                    //Ajustement à la niveau du championnat
                    if (niveauCompetition != null)
                    {
                        // nombreMinutesJouees is TempsDeJeu / 900000, the time played counted in
                        // 15-minute blocks, so 30 minutes, or 1800000 ms, gives 2.0. It then
                        // becomes the coefficient of each growth call. It is damped when the
                        // player's average is at or above the competition's higher thresholds and
                        // boosted below them. For example 2.0 × 0.6 gives 1.2 for a strong player,
                        // and 2.0 × 1.6 gives 3.2 below Min_Mauvais.
                        if (joueur.EtatCivil.Moyenne >= niveauCompetition.Max_bon)
                        {
                            nombreMinutesJouees *= 0.6f;
                        }
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Max_remplacant)
                        {
                            nombreMinutesJouees *= 0.9f;
                        }
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Max_mauvais)
                        {
                            nombreMinutesJouees *= 1.2f;
                        }
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_Mauvais)
                        {
                            nombreMinutesJouees *= 1.3f;
                        }
                        else
                        {
                            nombreMinutesJouees *= 1.6f;
                        }
                    }

                    //Détermination des bonus en fonction des actions techniques de l'individu
                    List<byte> liste_types_entrainements = new List<byte>();

                    // Under 32, a fixed set of attribute types always grows. Extra types are added
                    // when the player's aptitudes reach 80 or when the matching action appears in
                    // his statistics, for example rebounds add types 4 and 5.
                    if (joueur.EtatCivil.Age < 32)
                    {
                        liste_types_entrainements = new List<byte>() { 0, 9, 10, 14, 15, 16, 17, 18, 19, 20, 21, 22,23,24,25, 27,28,29 };

                        if (joueur.Aptitudes.Aptitude_interieur >= 80 || joueur.Aptitudes.Aptitude_pivot >= 80)
                        {
                            liste_types_entrainements.Add(1);
                        }

                        if (joueur.Aptitudes.Aptitude_meneur >= 80 || joueur.Aptitudes.Aptitude_arriere >= 80 || joueur.Aptitudes.Aptitude_ailier >= 80)
                        {
                            liste_types_entrainements.Add(2);
                        }

                        if (statistiques.Interceptions > 0)
                        {
                            liste_types_entrainements.Add(3);
                        }

                        if (statistiques.Rebonds > 0)
                        {
                            liste_types_entrainements.Add(4);
                            liste_types_entrainements.Add(5);
                        }

                        if (statistiques.TroisPtsTente > 0)
                        {
                            liste_types_entrainements.Add(6);
                        }

                        if (statistiques.TirsTentes > 0)
                        {
                            liste_types_entrainements.Add(7);
                            liste_types_entrainements.Add(11);
                            liste_types_entrainements.Add(12);
                        }

                        if (statistiques.LfTentes > 0)
                        {
                            liste_types_entrainements.Add(8);
                        }

                        if (statistiques.Contres > 0)
                        {
                            liste_types_entrainements.Add(13);
                        }
                    }
                    else
                    {
                        // From 32 on, a match grows only types 23 and 24.
                        liste_types_entrainements = new List<byte>() { 23,24 };
                    }

                    // Each selected type gets a growth call of 3 hours at intensity 4, with the
                    // time factor as coefficient and a staff factor of 1. isAfterAGame marks the
                    // debug analysis rows. EvolutionAttributJoueur may still refuse a type through
                    // its own gates.
                    for (int i = 0; i < liste_types_entrainements.Count; i++)
                    {
                        EvolutionAttributJoueur(joueur, statistiques.IdEquipe, 3, nombreMinutesJouees, liste_types_entrainements[i], 4, 1, true);
                    }

                    // The average is captured before it is recalculated, so the stored progression
                    // can compare the average before and after the match.
                    double notemoyenne = joueur.EtatCivil.Moyenne;

                    //Calcul de la moyenne au joueur
                    LibSVC.Joueurs.Joueurs_SVC.CalculerMoyenneDuJoueur(joueur);

                    if (notesDuJoueur != null)
                    {
                        SauvegarderLEvolutionDeLaProgressionDuJOueur(joueur, notesDuJoueur, notemoyenne);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

        }

        /// <summary>
        /// Méthode qui se lance uniquement quand on a un équipe utilisateur. Cela va faire évoluer précisément les joueurs
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="entrainement"></param>
        public static void AugmenterStatistiquesEquipeUtilisateurApresEntrainement(LibMETIER.Equipes.Equipe equipe, LibMETIER.Entrainements.Entrainement entrainement)
        {
            try
            {
                double resultat = 0, tauxChute = 0;

                LibMETIER.Equipes.Staffs.Staff staffEquipe = equipe.StaffObjet;
                float coefficientTraining = 1;

                // A session with zero total hours is a full rest day: the whole team gets six
                // hours of recovery in the else branch, and no attribute changes.
                if (entrainement.NombreHeureTotal != 0)
                {
                    if (staffEquipe != null)
                    {
                        // The staff efficiency is computed once per team and passed to every
                        // growth call as coefficientAdjoint.
                        coefficientTraining = LibSVC.Equipes.Staffs.Staff_SVC.EvaluerNiveauEfficaciteStaff(1, staffEquipe);
                    }
                    foreach (int idJoueur in equipe.ListeJoueurs)
                    {
                        Joueur joueurEnCours = Joueurs.Joueurs_SVC.RechercherJoueurParId(idJoueur);

                        // Unavailable players are skipped and are not counted in
                        // nombreJoueursEntraines.
                        if (LibSVC.Joueurs.Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(joueurEnCours, equipe,true))
                        {
                            nombreJoueursEntraines++;
                            // The snapshot taken next is compared with the new values after
                            // training so that SauvegarderLEvolutionDeLaProgressionDuJOueur can
                            // record the steps crossed.
                            int indexEntrainementJoueurEnCours = ChercherEntrainementIndividuelJoueurParID(idJoueur, entrainement);
                            
                            LibMETIER.Entrainements.EntrainementIndividuel entrainementJoueur = null;
                            LibMETIER.Joueurs.ProfilJoueur profilTravaille = null;

                            //On sauvegarde aussi les notes du joueur en cours
                            List<LibMETIER.Joueurs.AttributePlayer> notesDuJoueur = joueurEnCours.Attributs.GetToutesLesNotesDuJoueur();

                            if (indexEntrainementJoueurEnCours != -1)
                            {
                                entrainementJoueur = entrainement.EntrainementsIndividuels[indexEntrainementJoueurEnCours];
                                // A profile is loaded only for a player who has an individual
                                // entry, is not resting and has a profile id other than -1.
                                if (!entrainementJoueur.EstEnRepos && entrainementJoueur.IDProfil != -1)
                                {
                                    profilTravaille = LibDAO.Entrainements.EntrainementsIndividuels_DAO.RechercherInformationsProfil(entrainementJoueur);
                                }
                            }

                            // An individual rest order replaces all training for that player: he
                            // gets six hours of recovery and his attributes, average and
                            // progression are left as they were.
                            if (entrainementJoueur != null  && entrainementJoueur.EstEnRepos)
                            {
                                Joueurs.EtatJoueurs_SVC.ModifierFormeEtFatigueJoueurApresRepos(joueurEnCours, 6);
                            }
                            else
                            {
                                #region PROFIL TECHNIQUE
                                if (entrainementJoueur != null)
                                {
                                    if (profilTravaille == null)
                                    {
                                        // Without a profile the individual hours go to the single
                                        // attribute TypeEntrainementSpecifique with a coefficient
                                        // of 3. A value of 50 for that type skips individual work.
                                        if (entrainementJoueur.TypeEntrainementSpecifique != 50)
                                        {
                                            EvolutionAttributJoueur(joueurEnCours, entrainement.IDEquipe, entrainement.NombreHeureIndividuel,
                                                3, entrainementJoueur.TypeEntrainementSpecifique, entrainementJoueur.Intensite, coefficientTraining);
                                        }
                                    }
                                    else
                                    {
                                        // With a profile every trainable attribute gets a
                                        // coefficient from the profile's degree for it. Attributes
                                        // the profile gives no degree get 0, and
                                        // EvolutionAttributJoueur then skips them.
                                        for (int j = 0; j < Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count; j++)
                                        {
                                            byte typeCoefficient = Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[j];
                                            float coefficient = GetCoefficientAttributPourUnProfil(joueurEnCours, profilTravaille, typeCoefficient);
                                            EvolutionAttributJoueur(joueurEnCours, entrainement.IDEquipe, entrainement.NombreHeureIndividuel,
                                                    coefficient, typeCoefficient, entrainementJoueur.Intensite, coefficientTraining);
                                        }
                                    }
                                }
                                #endregion

                                #region PROFIL TECHNIQUE ET ENTRAINEMENT GENERAL

                                // ENTRAINEMENT DU PROFIL GENERAL ET DU PROFIL TECHNIQUE SI LE JOUEUR EST INDIVIDUALISE//

                                LibMETIER.Entrainements.InformationEntrainement specificTechniqueInformations = null;
                                // Principal aptitudes 1 to 3 use the exterior template and 4 to 5
                                // the interior one. A new object is built from the shared
                                // template, and that object is the one later rewritten for age.
                                if (joueurEnCours.Aptitudes.AptitudePrincipale == 1 || joueurEnCours.Aptitudes.AptitudePrincipale == 2 || joueurEnCours.Aptitudes.AptitudePrincipale == 3)
                                {
                                    specificTechniqueInformations = new LibMETIER.Entrainements.InformationEntrainement(informationsEntrainementGeneralExterieurs);
                                }
                                else if (joueurEnCours.Aptitudes.AptitudePrincipale == 4 || joueurEnCours.Aptitudes.AptitudePrincipale == 5)
                                {
                                    specificTechniqueInformations = new LibMETIER.Entrainements.InformationEntrainement(informationsEntrainementGeneralInterieurs);
                                }

                                //Réévaluation des informations (les attributs ne sont pas entraînés en fonction de l'age et du diplôme)
                                ReevaluerCoefficientsAttributsSelonAgeEtSpecialite(joueurEnCours, specificTechniqueInformations);

                                //On évalue les gains de stats selon entraînements généraux
                                for (int j = 0; j < Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count; j++)
                                {
                                    byte idAttribut = Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[j];
                                    // Only attributes whose coefficient is nonzero after the age
                                    // rules get general training, so the attributes that
                                    // ReevaluerCoefficientsAttributsSelonAgeEtSpecialite zeroes
                                    // are never trained here.
                                    if (specificTechniqueInformations.GetCoefficientAttribut(idAttribut) != 0)
                                    {
                                        // A player without an individual entry also gets the
                                        // individual hours as general training. A player with an
                                        // entry gets only the team hours here, because his
                                        // individual hours were spent above.
                                        EvolutionAttributJoueur(joueurEnCours, entrainement.IDEquipe, entrainement.NombreHeureEquipe + ((entrainementJoueur == null) ? entrainement.NombreHeureIndividuel : 0),
                                             specificTechniqueInformations.GetCoefficientAttribut(idAttribut), idAttribut, entrainement.Intensite, coefficientTraining);
                                    }
                                }
                                #endregion

                                #region POSTE SECONDAIRE

                                // ENTRAINEMENT DU POSTE SECONDAIRE SI LE JOUEUR EST INDIVIDUALISE//
                                //Gestion des entraînements "postes secondaires" pour cumuler le gain des deux entraînements sur un poste secondaire
                                if (entrainementJoueur != null && entrainementJoueur.PosteSecondaireTravaille != 0)
                                {
                                    // Training the secondary position raises that aptitude
                                    // directly, outside EvolutionAttributJoueur and its limitation
                                    // gates.
                                    float coefficientIntermediaire;
                                    float aptitudeActuelle = joueurEnCours.Aptitudes.GetAptitude(entrainement.EntrainementsIndividuels[indexEntrainementJoueurEnCours].PosteSecondaireTravaille);
                                    //Prendre en compte la technicité du poste en cours
                                    if (aptitudeActuelle >= 50)
                                    {
                                        // An aptitude at or above 50 gives a much larger divisor.
                                        // For example 60 gives 60 / 4 = 15, while 40 gives 40 / 12
                                        // ≈ 3.33.
                                        coefficientIntermediaire = (aptitudeActuelle / 4);
                                    }
                                    else
                                    {
                                        coefficientIntermediaire = (aptitudeActuelle / 12);
                                    }

                                    // Worked example: aptitude 60 gives 1 + 15 = 16. Potential 10
                                    // gives −1.2 + 2.5 = 1.3, fatigue 20 gives 1.1 and form 50
                                    // gives −0.1 + 1.2 = 1.1. The divisor is then 16 × 1.3 × 1.1 ×
                                    // 1.1 ≈ 25.17, so the gain per hour shrinks as the aptitude
                                    // rises and as fatigue grows.
                                    tauxChute = (1 + (coefficientIntermediaire)) * (((-0.12f * joueurEnCours.Attributs.Attribut_potentiel)) + 2.5) * ((0.005f * joueurEnCours.EtatDuJoueur.Fatigue + 1f)) * (((-0.002 * joueurEnCours.EtatDuJoueur.Forme)) + 1.2);
                                    // The gain is the individual hours times the intensity
                                    // coefficient of the player's own entry, divided by tauxChute.
                                    // With the divisor of about 25.17, 3 hours at a coefficient of
                                    // 1 add about 0.12.
                                    resultat = joueurEnCours.Aptitudes.GetAptitude(entrainement.EntrainementsIndividuels[indexEntrainementJoueurEnCours].PosteSecondaireTravaille) + (entrainement.NombreHeureIndividuel) * Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(entrainement.EntrainementsIndividuels[indexEntrainementJoueurEnCours].Intensite) / tauxChute;
                                    // A secondary position can never be raised above 80 this way.
                                    resultat = ((resultat > 80 ? 80 : resultat));
                                    joueurEnCours.Aptitudes.UpdateAptitude(entrainement.EntrainementsIndividuels[indexEntrainementJoueurEnCours].PosteSecondaireTravaille, Convert.ToSingle(resultat));
                                    LibDAO.Joueurs.Joueurs_DAO.UpdateAptitudeJoueur(entrainement.EntrainementsIndividuels[indexEntrainementJoueurEnCours].PosteSecondaireTravaille, joueurEnCours, resultat);
                                }
                                #endregion

                                // Players of 30 or older lose one day's worth of age regression
                                // after each session.
                                if (joueurEnCours.EtatCivil.Age >= 30)
                                {
                                    RegressionAttributsAge(joueurEnCours, 1);
                                }

                                double notemoyenne = joueurEnCours.EtatCivil.Moyenne;

                                //Calcul de la moyenne au joueur
                                LibSVC.Joueurs.Joueurs_SVC.UpdateTousLesAttributsDuJoueur(joueurEnCours.Attributs);

                                // Attributes are written back before the average is recalculated,
                                // and both come before the satisfaction check and the progression
                                // records, which read the updated values.
                                LibSVC.Joueurs.Joueurs_SVC.CalculerMoyenneDuJoueur(joueurEnCours);
                                LibSVC.Joueurs.EtatJoueurs_SVC.EvaluerSatisfactionJoueurApresEntrainement(joueurEnCours, entrainement, entrainementJoueur);
                                SauvegarderLEvolutionDeLaProgressionDuJOueur(joueurEnCours, notesDuJoueur, notemoyenne);
                            }
                        }
                        
                    }


                }
                else
                {
                    // The player loop never runs on a zero-hour day, so only this recovery is
                    // applied.
                    Joueurs.EtatJoueurs_SVC.ModifierFormeEtFatigueApresRepos(equipe, 6);
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private static void SauvegarderLEvolutionDeLaProgressionDuJOueur(LibMETIER.Joueurs.Joueur joueur, List<LibMETIER.Joueurs.AttributePlayer> notesDuJoueur, double moyenneAvant)
        {
            // The null test covers callers that took no snapshot, such as the match path for
            // players outside the user's club.
            if (notesDuJoueur != null)
            {
                try
                {
                    // Item1 of each snapshot entry is the attribute type and Item2 its value
                    // before training. Each pair is compared with the player's current value.
                    for (int i = 0; i < notesDuJoueur.Count; i++)
                    {
                        double noteAvant = notesDuJoueur[i].Item2;
                        byte typeAttribut = notesDuJoueur[i].Item1;
                        double noteApres = joueur.Attributs.GetAttribut(typeAttribut);
                        StockerLEvolutionDeLaProgressionPourUnAttribut(joueur, typeAttribut, noteAvant, noteApres);
                    }

                    // Type 255 is used to record the change of the overall average alongside the
                    // individual attributes.
                    StockerLEvolutionDeLaProgressionPourUnAttribut(joueur, 255, moyenneAvant, joueur.EtatCivil.Moyenne);
                }
                catch (Exception e)
                {
                    Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                }


            }
        }

        private static void StockerLEvolutionDeLaProgressionPourUnAttribut(LibMETIER.Joueurs.Joueur joueur, byte typeAttribut, double attribut, double nouvelleValeur)
        {
            // A change is recorded only when it crosses the next whole or half point. Equal values
            // and smaller moves record nothing.
            if (nouvelleValeur > attribut)
            {
                // For 12.3 the next whole bound is 13 and the next half bound is Ceiling(24.6) / 2
                // = 12.5. A new value of 12.6 is recorded with third argument 1, and 13.1 with
                // third argument 0.
                double borne_superieure_1 = Math.Ceiling(attribut);
                double borne_superieure_2 = Math.Ceiling(attribut * 2) / 2;

                // For a value with no fractional part, Ceiling returns the value itself, so the
                // bounds are moved up by 1 and by 0.5: from 12.0 the targets are 13 and 12.5.
                if (LibTRANSVERSE.Helper.Number_Utils.GetDecimalPart(attribut) == 0)
                {
                    borne_superieure_1 = attribut + 1;
                    borne_superieure_2 = attribut + 0.5;
                }

                // The rising branch passes 0 as the fourth argument. A whole-point crossing takes
                // precedence over a half-point one.
                if (nouvelleValeur >= borne_superieure_1)
                {
                    LibSVC.Joueurs.Progression_Joueur_SVC.AjouterProgression(joueur.EtatCivil.IdJoueur, typeAttribut, 0, 0, Convert.ToSingle(nouvelleValeur));
                }
                else if (nouvelleValeur >= borne_superieure_2)
                {
                    LibSVC.Joueurs.Progression_Joueur_SVC.AjouterProgression(joueur.EtatCivil.IdJoueur, typeAttribut, 1, 0, Convert.ToSingle(nouvelleValeur));
                }
            }
            else if (nouvelleValeur < attribut)
            {
                // Falling from 12.7 gives a whole bound of 12 and a half bound of Floor(25.4) / 2
                // = 12.5, so 12.4 is recorded with third argument 1. From 12.3 both bounds are 12,
                // so only a drop to 12 or below is recorded, with third argument 0.
                double borne_inferieur_1 = Math.Floor(attribut);
                double borne_inferieur_2 = Math.Floor(attribut * 2) / 2;
                if (LibTRANSVERSE.Helper.Number_Utils.GetDecimalPart(attribut) == 0)
                {
                    borne_inferieur_1 = attribut - 1;
                    borne_inferieur_2 = attribut - 0.5;
                }

                // The falling branch passes 1 as the fourth argument, and again a whole-point
                // crossing takes precedence over a half-point one.
                if (borne_inferieur_1 >= nouvelleValeur)
                {
                    LibSVC.Joueurs.Progression_Joueur_SVC.AjouterProgression(joueur.EtatCivil.IdJoueur, typeAttribut, 0, 1, Convert.ToSingle(nouvelleValeur));
                }
                else if (borne_inferieur_2 >= nouvelleValeur)
                {
                    LibSVC.Joueurs.Progression_Joueur_SVC.AjouterProgression(joueur.EtatCivil.IdJoueur, typeAttribut, 1, 1, Convert.ToSingle(nouvelleValeur));
                }
            }
        }
        
        
        private static float GetCoefficientAttributPourUnProfil(LibMETIER.Joueurs.Joueur joueur, LibMETIER.Joueurs.ProfilJoueur profil, byte typeAttribut)
        {
            // The profile's degree for the attribute is mapped to a growth multiplier: degree 1
            // gives 2 and degree 4 gives 1.
            byte degreCoefficient = profil.RechercherAttribut(typeAttribut);
            float coefficient = 0;
            switch (degreCoefficient)
            {
                case 1:
                    coefficient = 2f;  //FORT
                    break;
                case 2:
                    coefficient = 1.5f; //MOYEN
                    break;
                case 3:
                    coefficient = 1.25f; //FAIBLE
                    break;
                case 4:
                    coefficient = 1f; //FAIBLE
                    break;
                // Any other degree, including an attribute absent from the profile, gives 0, so
                // the attribute is not trained for this profile.
                default:
                    break;
            }
            return coefficient;
        }

        /// <summary>
        /// Méthode qui fait évoluer les joueurs des équipes jouables qui ne sont pas gérées par l'utilisateur
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="nombreHeures"></param>
        public static void AugmenterStatistiquesAutresEquipesJouables(LibMETIER.Equipes.Equipe equipe, int nombreHeures)
        {
            try
            {
                LibMETIER.Equipes.Staffs.Staff staffEquipe = equipe.StaffObjet;
                float coefficientTraining = 1;

                Random rnd = new Random();
                Joueurs.ProfilsJoueur_SVC.RechercherTousLesProfilsDeJoueur();

                if (staffEquipe != null)
                {
                    coefficientTraining = LibSVC.Equipes.Staffs.Staff_SVC.EvaluerNiveauEfficaciteStaff(1, staffEquipe);
                }

                //Si l'équipe n'est pas en vacances (important pour le cas des équipes non generalistes, voire sans généralistes
                //l'entraînement reste identique)
                if (!equipe.EstEnVacances)
                {
                    //L'entraînement de toutes les équipes jouables
                    foreach (int idJoueur in equipe.ListeJoueurs)
                    {
                        // This counter is incremented for every listed player, including players
                        // then found unavailable.
                        nombreJoueursEntraines++;
                        Joueur joueurEnCours = Joueurs.Joueurs_SVC.RechercherJoueurParId(idJoueur);

                        bool neSavaitPasModifierleCalculDeLaMoyenne = false;

                        // Only available players train, but the flag set after this block is true
                        // for everyone. All listed players therefore get their attributes written
                        // back and their average recalculated.
                        if (LibSVC.Joueurs.Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(joueurEnCours, equipe,true))
                        {
                            LibMETIER.Entrainements.InformationEntrainement details = null;

                            // Exterior and interior templates are chosen from the principal
                            // aptitude exactly as in the user's session, so the same age rules
                            // shape computer-run teams.
                            if (joueurEnCours.Aptitudes.AptitudePrincipale == 1 || joueurEnCours.Aptitudes.AptitudePrincipale == 2 || joueurEnCours.Aptitudes.AptitudePrincipale == 3)
                            {
                                details = new LibMETIER.Entrainements.InformationEntrainement(informationsEntrainementGeneralExterieurs);
                            }
                            else if (joueurEnCours.Aptitudes.AptitudePrincipale == 4 || joueurEnCours.Aptitudes.AptitudePrincipale == 5)
                            {
                                details = new LibMETIER.Entrainements.InformationEntrainement(informationsEntrainementGeneralInterieurs);
                            }


                            //Réévaluation des informations (les attributs ne sont pas entraînés en fonction de l'age et du diplôme)
                            ReevaluerCoefficientsAttributsSelonAgeEtSpecialite(joueurEnCours, details);
                            for (int j = 0; j < Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count; j++)
                            {
                                // Each trainable attribute gets nombreHeures hours at a fixed
                                // intensity of 2, scaled by the age-adjusted template coefficient
                                // and the staff efficiency.
                                EvolutionAttributJoueur(joueurEnCours, equipe.IdEquipe, nombreHeures, details.GetCoefficientAttribut(Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[j]), Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[j], 2, coefficientTraining);
                            }
                        }

                        neSavaitPasModifierleCalculDeLaMoyenne = true;

                        //Régression des attributs liés à l'age concernant:
                        // - les attributs physiques (la capacité de sprint)
                        // - les attributs mentaux ici
                        // - les attributs techniques pour les joueurs généralistes

                        //25-29 ou avant on ne régress pas

                        if (joueurEnCours.EtatCivil.Age >= 30)
                        {
                            neSavaitPasModifierleCalculDeLaMoyenne = true;
                            // Regression of 30 days: at 30 or older this removes about a month of
                            // decline per monthly pass, whether or not the player trained.
                            RegressionAttributsAge(joueurEnCours, 30);

                        }


                        //Puis on met à jour dans la base toutes les stats d'un joueur
                        if (neSavaitPasModifierleCalculDeLaMoyenne)
                        {
                            //Calcul de la moyenne au joueur
                            LibSVC.Joueurs.Joueurs_SVC.UpdateTousLesAttributsDuJoueur(joueurEnCours.Attributs);
                            // The attributes are written back and the average recalculated for
                            // every player on a team that is not on holiday.
                            LibSVC.Joueurs.Joueurs_SVC.CalculerMoyenneDuJoueur(joueurEnCours);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Méthode qui fait évoluer les joueurs des équipes non jouables
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="nombreHeures"></param>
        public static void AugmenterStatistiquesEquipesNonJouables(LibMETIER.Equipes.Equipe equipe, int nombreHeures)
        {
            try
            {
                LibMETIER.Equipes.Staffs.Staff staffEquipe = equipe.StaffObjet;
                float coefficientTraining = 1;

                if (staffEquipe != null)
                {
                    coefficientTraining = LibSVC.Equipes.Staffs.Staff_SVC.EvaluerNiveauEfficaciteStaff(1, staffEquipe);
                }

                //Si l'équipe n'est pas en vacances (important pour le cas des équipes non generalistes, voire sans généralistes
                //l'entraînement reste identique)
                if (!equipe.EstEnVacances)
                {
                    //L'entraînement de toutes les équipes non jouables
                    foreach (int idJoueur in equipe.ListeJoueurs)
                    {
                        // Non-playable teams follow the same routine as playable ones but with 60
                        // hours. Here the save flag is set only when the player trained or
                        // regressed.
                        nombreJoueursEntraines++;
                        Joueur joueurEnCours = Joueurs.Joueurs_SVC.RechercherJoueurParId(idJoueur);

                        bool neSavaitPasModifierleCalculDeLaMoyenne = false;

                        if (LibSVC.Joueurs.Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(joueurEnCours, equipe,true))
                        {
                            LibMETIER.Entrainements.InformationEntrainement details = null;

                            if (joueurEnCours.Aptitudes.AptitudePrincipale == 1 || joueurEnCours.Aptitudes.AptitudePrincipale == 2 || joueurEnCours.Aptitudes.AptitudePrincipale == 3)
                            {
                                details = new LibMETIER.Entrainements.InformationEntrainement(informationsEntrainementGeneralExterieurs);
                            }
                            else if (joueurEnCours.Aptitudes.AptitudePrincipale == 4 || joueurEnCours.Aptitudes.AptitudePrincipale == 5)
                            {
                                details = new LibMETIER.Entrainements.InformationEntrainement(informationsEntrainementGeneralInterieurs);
                            }

                            //Réévaluation des informations (les attributs ne sont pas entraînés en fonction de l'age et du diplôme)
                            ReevaluerCoefficientsAttributsSelonAgeEtSpecialite(joueurEnCours, details);

                            for (int j = 0; j < Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count; j++)
                            {
                                byte indiceJoueur = Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[j];
                                // Growth uses the same fixed intensity of 2 and the team's staff
                                // efficiency, as for playable teams.
                                EvolutionAttributJoueur(joueurEnCours, equipe.IdEquipe, nombreHeures, details.GetCoefficientAttribut(indiceJoueur), indiceJoueur, 2, coefficientTraining);
                            }

                            // An unavailable player under 30 has nothing to save, so the
                            // write-back below is skipped for him.
                            neSavaitPasModifierleCalculDeLaMoyenne = true;
                        }
                        //Régression des attributs liés à l'age concernant:
                        // - les attributs physiques (la capacité de sprint)
                        // - les attributs mentaux ici
                        // - les attributs techniques pour les joueurs généralistes

                        if (joueurEnCours.EtatCivil.Age >= 30)
                        {
                            neSavaitPasModifierleCalculDeLaMoyenne = true;
                            RegressionAttributsAge(joueurEnCours, 30);

                        }

                        //Puis on met à jour dans la base toutes les stats
                        if (neSavaitPasModifierleCalculDeLaMoyenne)
                        {
                            //Calcul de la moyenne au joueur
                            LibSVC.Joueurs.Joueurs_SVC.UpdateTousLesAttributsDuJoueur(joueurEnCours.Attributs);
                            LibSVC.Joueurs.Joueurs_SVC.CalculerMoyenneDuJoueur(joueurEnCours);
                        }
                    }
                }

                // Cohesion is updated with a factor of 30 after the holiday test, so teams on
                // holiday also get it.
                Equipes.Cohesion_SVC.ModificationCohesionEquipeParUnEntrainement(equipe, new LibMETIER.Entrainements.Entrainement(equipe.IdEquipe), 30);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Méthode qui gère la régression des attributs d'un joueur quand il atteint l'age de régression (30 ans)
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="nombreJours"></param>
        private static void RegressionAttributsAge(LibMETIER.Joueurs.Joueur joueur, int nombreJours)
        {
            try
            {
                // The strong attributes are computed once, before any regression, so lowering one
                // attribute during the loop does not change which attributes count as strong.
                List<byte> aptitudesFortsJoueur = joueur.Attributs.DeterminerAttributsFortsJoueur();
                //Gestion des attributs physiques
                List<byte> listeAttributsPhysiques = LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.ListeDesAttributsPhysiques;

                // Attributes in ListeDesAttributsQuiNeRegressentPas are skipped. Every other
                // trainable attribute loses an amount proportional to nombreJours.
                foreach (byte i in LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.ListeDesAttributsAEntrainer)
                {
                    if (!LibCONSTANTES.Joueurs.Joueurs_CONSTANTES.ListeDesAttributsQuiNeRegressentPas.Contains(i))
                    {
                        double retraitRegressionAge = 0;
                        double resultatCalcul = 0;

                        //Si l'attribut est physique on le fait régresser beaucoup plus que les autres
                        if (listeAttributsPhysiques.Contains(i))
                        {
                            // The physical test comes first, so a physical attribute loses the
                            // physical amount even if it is one of the player's strong attributes.
                            // Over 30 days it loses 0.0033333334 × 30 = 0.1.
                            retraitRegressionAge = 0.0033333334f * nombreJours;
                        }
                        else if (!aptitudesFortsJoueur.Contains(i))
                        {
                            // Over 30 days a non-strong, non-physical attribute loses 0.07.
                            retraitRegressionAge = 0.0023333333f * nombreJours;
                        }
                        else //joueur généraliste ou du moins très à l'aise
                        {
                            // Over 30 days a strong attribute loses about 0.037, and over a single
                            // session day about 0.0012.
                            retraitRegressionAge = 0.0012328767f * nombreJours;
                        }
                        resultatCalcul = joueur.Attributs.GetAttribut(i) - retraitRegressionAge;

                        // If the loss would take the value below 0, the attribute is left
                        // unchanged rather than set to zero.
                        if(resultatCalcul >= 0)
                        {
                            resultatCalcul = joueur.Attributs.UpdateAttribut(i, resultatCalcul);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Méthode qui gère l'évolution d'un attribut d'un joueur: indépendamment de son profil technique
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="id_equipe"></param>
        /// <param name="nombreHeures"></param>
        /// <param name="coefficient"></param>
        /// <param name="typeAttribut"></param>
        /// <param name="intensite"></param>
        /// <param name="coefficientAdjoint"></param>
        /// <param name="isAfterAGame"></param>
        public static void EvolutionAttributJoueur(LibMETIER.Joueurs.Joueur joueur, int id_equipe, int nombreHeures, float coefficient, byte typeAttribut, byte intensite, float coefficientAdjoint, bool isAfterAGame = false)
        {
            try
            {
                //Variables utlisées pour le calcul
                double attribut; //Correspond à la note de l'attribut
                double scoreSpecial;
                double progression = 0;
                // The attribute's own progression coefficient must be positive, or nothing
                // happens. That coefficient, the caller's coefficient and the limitation check
                // form the three gates below.
                float coefficientProgression = Entrainement_CONSTANTES.RechercherLeCoefficientDeProgressionDeLaNote(typeAttribut);
                double tauxChute = 0;
                double coefMr = 0;
                double coefMs = 0;
                double coefMfi = 0;
                double coefMots = 0;

                // A zero coefficient, such as one zeroed for age or a profile degree outside 1 to
                // 4, is enough to skip the whole calculation.
                if (coefficientProgression > 0 && coefficient > 0 && VerifierPossibiliteEvolutionAttribut(joueur,typeAttribut))
                {
                    #region aa)Calcul du premier terme coef mr
                    // Potential sets the first factor of the divisor. It falls steeply up to 10,
                    // from 5 at potential 0 to 1 at 10, then gently to 0.8 at 20, so
                    // higher-potential players progress faster. Both pieces give 1.0 at potential
                    // 10.
                    if (joueur.Attributs.Attribut_potentiel <= 10)
                    {
                        coefMr = ((-0.4f * joueur.Attributs.Attribut_potentiel)) + 5;
                    }
                    else
                    {
                        coefMr = ((-0.02f * joueur.Attributs.Attribut_potentiel)) + 1.2;
                    }
                    #endregion

                    #region bb)Calcul du deuxième terme coef ms

                    // Fatigue raises the divisor: 0 gives 1.0, and 40 gives 1.2.
                    coefMs = 0.005f * joueur.EtatDuJoueur.Fatigue + 1;

                    #endregion

                    #region cc)Calcul du troisième terme coef mots

                    // Form lowers the divisor: form 100 gives 1.0, while form 50 gives about 2.97,
                    // nearly tripling the divisor.
                    coefMfi = ((-0.0393f * joueur.EtatDuJoueur.Forme)) + 4.93;

                    #endregion

                    #region dd)Calcul du quatrième terme coef mots

                    // The player's Travail also scales the divisor: 10 gives 1.0, and 20 gives
                    // 1.05.
                    coefMots = 0.005 * joueur.Mental.Travail + 0.95;

                    #endregion

                    #region Calcul du taux de chute ultime

                    attribut = joueur.Attributs.GetAttribut(typeAttribut);
                    // Worked example: attribute 12 and potential 15 give coefMr 0.9. With fatigue
                    // 0, form 100 and Travail 10, the other factors are 1, so tauxChute = (700 +
                    // 600) × 0.9 = 1170. Higher attributes raise the divisor, so gains get slower
                    // as the note climbs.
                    tauxChute = (700 + 50 * attribut) * coefMr * coefMs * coefMfi * coefMots;

                    //Calcul de la progression du nouvelle attribut
                    progression = ((nombreHeures) * coefficientProgression * Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(intensite)  * coefficient * coefficientAdjoint) / tauxChute;

                    #region Réduction augmentation de toutes les notures physiques si le joueur a plus de 30ans
                    if (joueur.EtatCivil.Age >= 30 &&
                        Joueurs_CONSTANTES.ListeDesAttributsPhysiques.Contains(typeAttribut))
                    {
                        // From 30 on physical attributes get no training gain at all. The update
                        // below still runs, with an unchanged value.
                        progression = 0;
                    }
                    #endregion

                    #endregion

                    #region Calcul du nouvelle attribut
                    scoreSpecial = attribut + progression;
                    // UpdateAttribut returns the value it stored, which is kept for reference.
                    scoreSpecial = joueur.Attributs.UpdateAttribut(typeAttribut, scoreSpecial);
                    #endregion

                    #region ANALYSES D'ENTRAINEMENTS

                    // Analysis rows are collected only for the user's club in debug mode. They are
                    // written out by EnregistrerEntrainement.
                    if (id_equipe == Partie_Memoire.Equipe_id && Options_Memoire.DEBUG_ENTRAINEMENT)
                    {
                        AjouterAnalyse(new LibMETIER.Entrainements.AnalyseEntrainement(joueur.EtatCivil.IdJoueur,
                                                                                       (int)joueur.EtatCivil.Age,
                                                                                       Convert.ToInt32(typeAttribut),
                                                                                       joueur.EtatDuJoueur.Fatigue,
                                                                                       joueur.EtatDuJoueur.Forme,
                                                                                       joueur.Attributs.PotentielDouble,
                                                                                       attribut,
                                                                                       progression,
                                                                                       coefficientAdjoint,
                                                                                       nombreHeures,
                                                                                       intensite,
                                                                                       Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(intensite),
                                                                                       coefMr,
                                                                                       coefMs,
                                                                                       coefMfi,
                                                                                       coefMots, 
                                                                                       LibMEMOIRE.Partie.Partie_Memoire.DateActuelle,
                                                                                       isAfterAGame));
                    }


                    #endregion

                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion

        /// <summary>
        /// Méthode qui permet de savoir si un joueur peut être rentré dans la fonction de progression d'un attribut (évite
        /// l'ivresse des potentiels)
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="typeAttribut"></param>
        /// <returns></returns>
        public static bool VerifierPossibiliteEvolutionAttribut(LibMETIER.Joueurs.Joueur joueur, byte typeAttribut)
        {
            // The default is true, so a player whose potential row holds no limit, or a check that
            // throws, lets the attribute grow.
            bool valeurResultat = true;
            try
            {
                //Récupération du tableau correspondant au profil d'entrainement
                int categorieAge = joueur.Attributs.PotentielMatch / 5;
                // The potential row is PotentielMatch / 5 in integer division, so 14 gives row 2
                // and 20 gives row 4. It is the same table RechercherLeNiveauMaxEstimeDuJoueur
                // uses to estimate a ceiling.
                int indiceCategorie = 0;
                int maxEntrainements = 0;

                double attribut = joueur.Attributs.GetAttribut(typeAttribut);

                // An attribute at 19.9 or above never grows further.
                if (attribut >= 19.9)
                {
                    return false;
                }

                //On recherche les notes ou se trouve le joueur
                //Et en même temps on met à jour la valeur max
                int note_max_categorie = 20, note_min_categorie = 0;



                //Définition de l'indice avec la valeur fixe de progression des attributs
                if (attribut <= 10)
                {
                    // The bands are upper-inclusive: 10 or less is band 0, above 10 up to 13 is
                    // band 1, up to 16 is band 2, up to 18 is band 3, and above 18 is band 4. An
                    // attribute of exactly 13 is therefore in band 1.
                    indiceCategorie = 0;

                    note_max_categorie = 10;
                    note_min_categorie = 0;
                }
                else if (attribut <= 13)
                {
                    indiceCategorie = 1;
                    note_max_categorie = 13;
                    note_min_categorie = 10;
                }
                else if (attribut <= 16)
                {
                    indiceCategorie = 2;
                    note_max_categorie = 16;
                    note_min_categorie = 13;
                }
                else if (attribut <= 18)
                {
                    indiceCategorie = 3;
                    note_max_categorie = 18;
                    note_min_categorie = 16;
                }
                else
                {
                    indiceCategorie = 4;
                    note_max_categorie = 20;
                    note_min_categorie = 18;
                }

                //Si le tableau existe
                if (Entrainement_CONSTANTES.ENTRAINEMENT_LIMITATIONS[categorieAge, indiceCategorie] != Int32.MaxValue)
                {
                    //On recherche le nombre d'attribut supérieurs
                    int nombreAttributsSuperieurs = joueur.Attributs.GetToutesLesNotesDuJoueurPourEntrainement().Where(u => u.Item2 > note_max_categorie && u.Item1 != typeAttribut).Count();

                    // maxEntrainements is the total number of attributes this potential row allows
                    // in all bands above the attribute's own band.
                    for (int i = indiceCategorie + 1; i < 5; i++)
                    {
                        maxEntrainements = maxEntrainements + Entrainement_CONSTANTES.ENTRAINEMENT_LIMITATIONS[categorieAge, i];
                    }

                    // Growth is refused when more other attributes already sit above this band
                    // than the higher bands allow, or when no higher band allows any and the
                    // attribute is below the top band.
                    if (nombreAttributsSuperieurs > maxEntrainements || (maxEntrainements == 0 && indiceCategorie < 4))
                    {
                        valeurResultat = false;
                    }
                    else
                    {
                        //On recherche maintenant le nombre d'attributs se trouvant dans le même intervalle
                        int nombreAttributsInterDemiIntervalle = joueur.Attributs.GetToutesLesNotesDuJoueurPourEntrainement().Where(u => u.Item2 > note_min_categorie && u.Item2 <= note_max_categorie).Count(); ;

                        // The band count includes the attribute itself. Example row with band
                        // limits 4, 3, 2 and 1 for bands 1 to 4, and an attribute at 12.5: the
                        // allowance is 3 + 2 + 1 = 6. With 5 attributes above 13 and 5 in band 1,
                        // the count 5 exceeds 4, but 10 does not exceed 6 + 4, so growth is
                        // allowed.
                        if (nombreAttributsInterDemiIntervalle > Entrainement_CONSTANTES.ENTRAINEMENT_LIMITATIONS[categorieAge, indiceCategorie] &&
                            nombreAttributsInterDemiIntervalle + nombreAttributsSuperieurs > maxEntrainements + Entrainement_CONSTANTES.ENTRAINEMENT_LIMITATIONS[categorieAge, indiceCategorie])
                        {
                            valeurResultat = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return valeurResultat;
        }

        /// <summary>
        /// Méthode qui calcule le nombre d'attributs d'un joueur qui sont supérieurs à l'attribut en expérimentation.
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="indiceAttribut"></param>
        /// <returns></returns>
        private static int CalculerNombreAttributsSuperieurAUnAutre(LibMETIER.Joueurs.Joueur joueur, byte indiceAttribut)
        {
            // The attribute's own value is excluded by type, so equal values elsewhere are not
            // counted. It uses the full note list, not the training-only list used by
            // VerifierPossibiliteEvolutionAttribut.
            double attributEtudie = joueur.Attributs.GetAttribut(indiceAttribut);
            return joueur.Attributs.GetToutesLesNotesDuJoueur().Where(u => u.Item2 > attributEtudie && u.Item1 != indiceAttribut).Count();
        }

        /// <summary>
        /// Méthode qui permet de mettre à jour les coefficients de chaque attribut selon l'age
        /// et la spécialisation.
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="informations"></param>
        public static void ReevaluerCoefficientsAttributsSelonAgeEtSpecialite(LibMETIER.Joueurs.Joueur joueur, LibMETIER.Entrainements.InformationEntrainement informations)
        {
            // Below 25 the template coefficients are left as they are.
            if (joueur.EtatCivil.Age >= 25)
            {
                //Détermination des attributs qui sont au moins supérieurs à la moyenne du joueur
                //Ces attributs sont en effet des attributs qui seront custom pour le joueur (généraliste)
                List<byte> listeAttributFort = joueur.Attributs.DeterminerAttributsFortsJoueur();

                //On wrap le joueur dans une catégorie spéciale à partir de 25 ans,
                //avant on ne touche pas les coefficients parce que les joueurs sont valorisés en fonction
                //de l'âge global du joueur
                if (joueur.EtatCivil.Age < 30)
                {
                    //On calcule la note minimale nécessaire qu'il faut avoir pour continuer à progresser
                    int noteMinimaleAvantChangementSpecialisation = Convert.ToInt32(0.5f * joueur.EtatCivil.Age - 7.3f);

                    // The minimum note for an attribute to keep training is 0.5 × age − 7.3,
                    // converted to the nearest integer: age 25 gives 5.2 → 5 and age 29 gives 7.2
                    // → 7.
                    for (int i = 0; i < Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count; i++)
                    {
                        //On informe le tableau pour ne pas appliquer les coefficients de progressions
                        //suivant l'aptitude principal
                        byte attributActuel = Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[i];

                        // An attribute below that minimum gets coefficient 0, and the growth loops
                        // then skip it.
                        if (joueur.Attributs.GetAttribut(attributActuel) < noteMinimaleAvantChangementSpecialisation) //Si le joueur est trop nul pour travailler un de ses attributs important :
                        {
                            informations.SetCoefficientAttribut(attributActuel, 0);
                        }
                        else
                        {
                            //On vérifie si le joueur à moins de 25 ans, auquel cas on ne différentie pas
                            //les attributs physique des attributs non-physiques.
                            if (joueur.EtatCivil.Age <= 25)
                            {
                                // Because the enclosing test already requires 25 or more, this
                                // branch applies only at exactly 25: strong attributes get double
                                // weight and the others 1.5 times.
                                if (listeAttributFort.Contains(attributActuel))
                                {
                                    informations.SetCoefficientAttribut(attributActuel, informations.GetCoefficientAttribut(attributActuel) * 2f);
                                }
                                else
                                {
                                    informations.SetCoefficientAttribut(attributActuel, informations.GetCoefficientAttribut(attributActuel) * 1.5f);
                                }
                            }
                            else
                            {
                                // From 26 to 29 strong attributes get 1.25 times their weight and
                                // the others keep it.
                                if (listeAttributFort.Contains(attributActuel))
                                {
                                    informations.SetCoefficientAttribut(attributActuel, informations.GetCoefficientAttribut(attributActuel) * 1.25f);
                                }
                                else
                                {
                                    informations.SetCoefficientAttribut(attributActuel, informations.GetCoefficientAttribut(attributActuel) * 1f);
                                }
                            }
                        }
                        
                    }
                }
                else //Si il a plus de 30ans
                {
                    // From 30 only the player's strong attributes keep training, at half their
                    // template weight. All the others are set to 0.
                    for (int i = 0; i < Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count; i++)
                    {
                        byte attributActuel = Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[i];
                        //On informe le tableau pour appliquer les coefficients de progressions suivant l'aptitude principale
                        //des joueurs très âgés.
                        if (!listeAttributFort.Contains(attributActuel))
                        {
                            informations.SetCoefficientAttribut(attributActuel, 0);
                        }
                        else
                        {
                            informations.SetCoefficientAttribut(attributActuel, informations.GetCoefficientAttribut(attributActuel) / 2);
                        }
                    }

                }
            }
        }
        #endregion

        #region Requêtes

        #region Requêtes sur les entraînements généraux
        /// <summary>
        /// Méthode qui ajoute un entrainement à une équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        public static void AjouterEntrainementEquipe(int id_equipe)
        {
            // A new team session is built from the team id alone and stored through the DAO.
            LibDAO.Entrainements.Entrainements_DAO.AjouterEntrainementEquipe(new LibMETIER.Entrainements.Entrainement(id_equipe));
        }

        /// <summary>
        /// Méthode qui recherche les informations associées à un entraînement
        /// </summary>
        /// <param name="entrainement"></param>
        /// <returns></returns>
        public static LibMETIER.Entrainements.InformationEntrainement RechercherInformationEntrainement(LibMETIER.Entrainements.Entrainement entrainement)
        {
            return LibDAO.Entrainements.Entrainements_DAO.RechercherInformationsEntrainement(entrainement);
        }

        /// <summary>
        /// Méthode qui recherche toutes les informations disponibles pour tous les types d'entraînements
        /// </summary>
        /// <returns></returns>
        public static List<LibMETIER.Entrainements.InformationEntrainement> RechercherInformationsSurTousLesEntrainements()
        {
            return LibDAO.Entrainements.Entrainements_DAO.RechercherInformationsSurTousLesTypesEntrainements();
        }

        /// <summary>
        /// Méthode qui recherche les informations concernant l'entraînement général d'une équipe
        /// </summary>
        /// <returns></returns>
        public static LibMETIER.Entrainements.Entrainement RechercherEntrainementEquipe(int idEquipe)
        {
            // Loads the session stored for the team at the current game date.
            LibMETIER.Entrainements.Entrainement entrainement = LibDAO.Entrainements.Entrainements_DAO.RechercherEntrainementEquipe(idEquipe, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);

            // Each individual entry gets its Joueur filled in from its IdJoueur.
            // ChercherEntrainementIndividuelJoueurParID compares against
            // Joueur.EtatCivil.IdJoueur, so this step must run first.
            for (int i = 0; i < entrainement.EntrainementsIndividuels.Count; i++)
            {
                entrainement.EntrainementsIndividuels[i].Joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(entrainement.EntrainementsIndividuels[i].IdJoueur);
            }

            return entrainement;
        }


        /// <summary>
        /// Méthode qui modifie l'entrainement général d'une équipe
        /// </summary>
        /// <param name="entrainement"></param>
        public static void ModifierEntrainementEquipe(LibMETIER.Entrainements.Entrainement entrainement)
        {
            LibDAO.Entrainements.Entrainements_DAO.ModifierEntrainementEquipe(entrainement);
        }

        /// <summary>
        /// Méthode qui modifie l'intensité de l'entrainement général d'une équipe
        /// </summary>
        /// <param name="entrainement"></param>
        public static void ModifierIntensiteEntrainementEquipe(LibMETIER.Entrainements.Entrainement entrainement)
        {
            LibDAO.Entrainements.Entrainements_DAO.ModifierIntensiteEntrainementEquipe(entrainement);
        }


        /// <summary>
        /// Méthode qui modifie le temps de repos d'une équipe
        /// </summary>
        /// <param name="entrainement"></param>
        public static void ModifierTempsReposEquipe(LibMETIER.Entrainements.Entrainement entrainement)
        {
            LibDAO.Entrainements.Entrainements_DAO.ModifierTempsReposEquipe(entrainement);
        }

        /// <summary>
        /// Méthode qui modifie le temps d'entrainement d'une équipe
        /// </summary>
        /// <param name="entrainement"></param>
        public static void ModifierTempsEntrainementEquipe(LibMETIER.Entrainements.Entrainement entrainement)
        {
            LibDAO.Entrainements.Entrainements_DAO.ModifierTempsEntrainementEquipe(entrainement);
        }

        /// <summary>
        /// Méthode qui modifie la priorité d'un joueur en entrainement.
        /// </summary>
        /// <param name="entrainement"></param>
        public static void ModifierPrioriteEntrainementEquipe(LibMETIER.Entrainements.Entrainement entrainement)
        {
            LibDAO.Entrainements.Entrainements_DAO.ModifierPrioriteEntrainementEquipe(entrainement);
        }
        #endregion

        #region Requêtes sur les entraînements individuels
        /// <summary>
        /// Méthode qui ajoute un entrainement à un joueur
        /// </summary>
        /// <param name="entrainement"></param>
        public static void AjouterEntrainementIndividuel(LibMETIER.Entrainements.EntrainementIndividuel entrainement)
        {
            LibDAO.Entrainements.EntrainementsIndividuels_DAO.AjouterEntrainementIndividuelJoueur(entrainement);
        }

        /// <summary>
        /// Méthode qui supprime l'entrainement individualisé d'un joueur
        /// </summary>
        /// <param name="idJoueur"></param>
        /// <param name="idEquipe"></param>
        public static void SupprimerEntrainementIndividuel(int idJoueur, int idEquipe)
        {
            LibDAO.Entrainements.EntrainementsIndividuels_DAO.SupprimerEntrainementIndividuelJoueur(idJoueur, idEquipe);
        }

        /// <summary>
        /// Méthode qui recherche l'entrainement d'un joueur
        /// </summary>
        /// <param name="idJoueur"></param>
        /// <param name="idEquipe"></param>
        /// <returns></returns>
        public static LibMETIER.Entrainements.EntrainementIndividuel RechercherEntrainementJoueur(int idJoueur, int idEquipe)
        {
            return LibDAO.Entrainements.EntrainementsIndividuels_DAO.RechercherEntrainementIndividuelJoueur(idJoueur, idEquipe);
        }

        /// <summary>
        /// Méthode qui modifie l'entrainement individuel d'un joueur
        /// </summary>
        /// <param name="entrainement"></param>
        public static void ModifierEntrainementIndividuelJoueur(LibMETIER.Entrainements.EntrainementIndividuel entrainement)
        {
            LibDAO.Entrainements.EntrainementsIndividuels_DAO.ModifierEntrainementIndividuelJoueur(entrainement);
        }

        /// <summary>
        /// Méthode qui permet de régénérer les entraînements des équipes à partir des profils
        /// </summary>
        public static void CreerEntrainementAPartirDesProfilsExistants()
        {
            // The delete must run before the creation, so the sessions built from profiles are
            // rebuilt rather than added on top of existing ones.
            LibDAO.Entrainements.Entrainements_DAO.SupprimerEntrainementUtilisantDesProfils();
            LibDAO.Entrainements.Entrainements_DAO.CreerEntrainementPourChaqueProfil();
        }

        /// <summary>
        /// Méthode qui supprime l'entrainement communautaire d'une équipe.
        /// </summary>
        /// <param name="idEquipe"></param>
        public static void SupprimerEntrainementEquipe(int idEquipe)
        {
            LibDAO.Entrainements.Entrainements_DAO.SupprimerEntrainementEquipe(idEquipe);
        }
        #endregion

        #region Gestion des analyses d'entraînements
        public static void EnregistrerEntrainement()
        {
            // The shared in-memory list filled by AjouterAnalyse during growth calls is read here.
            System.Collections.Generic.List<LibMETIER.Entrainements.AnalyseEntrainement> liste = LibMEMOIRE.Options.Options_Memoire.analyseEntrainements;

            if (LibMEMOIRE.Options.Options_Memoire.DEBUG_ENTRAINEMENT)
            {
                try
                {
                    // The file is created in the working directory. Its name joins day, month,
                    // hour, minute and second without separators.
                    System.IO.StreamWriter writer = System.IO.File.CreateText(
                        "LogEntrainement_"+System.DateTime.Now.Day+ System.DateTime.Now.Month + System.DateTime.Now.Hour + System.DateTime.Now.Minute+ System.DateTime.Now.Second +".txt"
                       );

                    // A header row comes first, then one line per analysis, each produced by
                    // ToString.
                    writer.WriteLine(LibMETIER.Entrainements.AnalyseEntrainement.GetHeaders());

                    for (int i = 0; i < liste.Count; i++)
                    {
                        writer.WriteLine(liste[i].ToString());
                    }
                    writer.Close();

                }
                catch (Exception e)
                {
                    Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                }
            }


            // The list is cleared whether or not debug mode is on, so analyses never carry over to
            // the next call.
            liste.Clear();
        }

        private static void AjouterAnalyse(LibMETIER.Entrainements.AnalyseEntrainement analyse)
        {
            // Rows accumulate in Options_Memoire until EnregistrerEntrainement writes and clears
            // them.
            LibMEMOIRE.Options.Options_Memoire.analyseEntrainements.Add(analyse);
        }

        #endregion

        #endregion

        #endregion

        #region Variables
        /// <summary>
        /// Reset at the start of each daily pass and incremented by the three team-growth methods.
        /// Because it is static, the count is shared across all callers.
        /// </summary>
        private static int nombreJoueursEntraines;
        /// <summary>
        /// Both entry points reload the three templates before training, and they are shared by
        /// every later growth call.
        /// </summary>
        private static LibMETIER.Entrainements.InformationEntrainement informationsEntrainementGeneral;
        /// <summary>
        /// The interior and exterior templates are never changed directly. Each player gets a new
        /// InformationEntrainement built from one of them, and
        /// ReevaluerCoefficientsAttributsSelonAgeEtSpecialite adjusts that object.
        /// </summary>
        private static LibMETIER.Entrainements.InformationEntrainement informationsEntrainementGeneralInterieurs;
        private static LibMETIER.Entrainements.InformationEntrainement informationsEntrainementGeneralExterieurs;
        #endregion
    }
}
