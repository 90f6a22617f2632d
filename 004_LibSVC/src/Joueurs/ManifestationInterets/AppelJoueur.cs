/*
 * Models a club official's phone call to a player and turns it into an effect score and a
 * localized reply. SimulerLEffetDeLaManifestation draws a random effect around the club's
 * renown-based influence. CalculerEffetManifestationInteret dispatches on the conversation topic
 * to one of five private handlers. Each handler loads the player, and where needed the club, by
 * the stored ids, then sets _effet and _reponseDuJoueur. It picks the reply by appending the
 * player's sex string to a resource key. The playing-time and role handlers also write the offered
 * value into the pending contract between player and club, or persist a new ContratJoueurEspoir
 * when none is found.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Joueurs;
using LibMETIER.Equipes.Clubs;
using LibMEMOIRE.Partie;
using LibMETIER.Humains.Affinites;
using LibMETIER.Geographie;
using LibMETIER.Contrats;
using LibSVC.Geographie;
using LibSVC.Contrats;
using LibMETIER.Joueurs.ManifestationInterets;
using LibLOCA;
using LibTRANSVERSE.Helper;

namespace LibSVC.Joueurs.ManifestationInterets
{
    /// <summary>
    /// Classe représentant la manifestation d'intérêt à travers 
    /// un appel du joueur par le dirigeant de l'équipe
    /// </summary>
    public class AppelJoueur : ManifestationInteret
    {
        /// <summary>
        /// The topic and the extra detail are forwarded to the base unchanged. When the extra
        /// detail is omitted it is 255, which matches no case in the playing-time handler and falls
        /// to the default case in the role handler.
        /// </summary>
        public AppelJoueur(int id_joueur, int id_equipe, DateTime date, byte sujet_conversation, byte information_complementaire = 255)
            : base(id_joueur, id_equipe, date, 3, 1, 0, sujet_conversation, information_complementaire)
        { }

        #region METHODES - Getter / Setters

        /// <summary>
        /// Methode permettant de simuler l'effet de l'appel sur le joueur
        /// </summary>
        public override void SimulerLEffetDeLaManifestation(EquipeClub equipe)
        {
            // Starts from the renown-based influence, then adds or subtracts a random amount.
            // Next(0, 11) yields 0 to 10, so the call helps in 7 of 11 draws (0 to 6) and hurts in
            // the rest.
            _effet = RechercherInfluenceDeLaRenommee(equipe);
            //On simule le fait que que de toute facon le joueur soit appelé
            if (Partie_Memoire.random.Next(0, 11) < 7)
            {
                // Next(10, 20) yields 10 to 19. Values 10 to 17, 8 of 10 draws, give the small
                // gain of 2 to 8; the rest give the larger gain of 8 to 13.
                if (Partie_Memoire.random.Next(10, 20) < 18)
                {
                    _effet += (byte)(Partie_Memoire.random.Next(2, 9));
                }
                else
                {
                    _effet += (byte)(Partie_Memoire.random.Next(8, 14));
                }
            }
            else
            {
                // Same 8-in-10 split for the loss: usually 1 to 4 is taken off, otherwise 8 to 15.
                if (Partie_Memoire.random.Next(10, 20) < 18)
                {
                    _effet -= (byte)(Partie_Memoire.random.Next(1, 5));
                }
                else
                {
                    _effet -= (byte)(Partie_Memoire.random.Next(8, 16));
                }
            }
        }

        #endregion METHODES - Getter / Setters

        #region METHODES - Calcul de l'effet d'une manifestation d'interet sur un joueur

        public override void CalculerEffetManifestationInteret()
        {
            // Topics 0 to 4 select teammates, distance, renown, role and playing time. Any other
            // value runs no handler, leaving _effet and _reponseDuJoueur as they were.
            switch (_orientationSujetConversation)
            {
                case 0:
                    {
                        this.CalculerEffetSujetConversationCoequipiers();
                        break;
                    }
                case 1:
                    {
                        this.CalculerEffetSujetConversationDistance();
                        break;
                    }
                case 2:
                    {
                        this.CalculerEffetSujetConversationRenommee();
                        break;
                    }
                case 3:
                    {
                        this.CalculerEffetSujetConversationRole();
                        break;
                    }
                case 4:
                    {
                        this.CalculerEffetSujetConversationTempsJeu();
                        break;
                    }
            }
        }

        /// <summary>
        /// Rates the call by the club's renown. The club counts as known when either its overall or
        /// national renown exceeds 60, and as top level above 80.
        /// </summary>
        private void CalculerEffetSujetConversationRenommee()
        {
            try
            {
                Joueur leJoueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                String sexe = Design.Design_SVC.RechercherStringSexe(leJoueur.EtatCivil.Sexe);

                EquipeClub equipe = Equipes.EquipesClubs_SVC.RechercherEquipeParId(_idEquipe);

                if (equipe.Renomee > 60 || equipe.RenomeeNationale > 60)
                {
                    if (leJoueur.Mental.InteretPourRenommeeEquipe > 2.5)
                    {
                        // Example: an interest of 3.5 at a club with renown 85 gives 3.5 * 6 = 21
                        // and the OUI reply. The same player at renown 70 gets 3.5 * 3 = 10.5,
                        // truncated to 10 by the cast, and the BOF reply.
                        if (equipe.Renomee > 80 || equipe.RenomeeNationale > 80)
                        {
                            _effet = (short)(leJoueur.Mental.InteretPourRenommeeEquipe * 6);
                            _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_RENOMMEE_OUI" + sexe);
                        }
                        else
                        {
                            _effet = (short)(leJoueur.Mental.InteretPourRenommeeEquipe * 3);
                            _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_RENOMMEE_BOF" + sexe);
                        }
                    }
                    else
                    {
                        // A player whose interest in renown is 2.5 or less is scored on the
                        // interest for the city instead, doubled.
                        _effet = (short)(leJoueur.Mental.InteretPourVille * 2);
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_RENOMMEE_OUIMAIS" + sexe);
                    }
                }
                else
                {
                    // With neither renown above 60 the call earns a fixed -15 and the refusal
                    // reply.
                    _effet = -15;
                    _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_RENOMMEE_NON" + sexe);
                }
            }
            catch (Exception exc)
            {
                // Any exception is logged with the class and method name and swallowed. The caller
                // then sees whatever _effet and _reponseDuJoueur held when it was thrown.
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerEffetSujetConversationRenommee"));
            }
        }

        /// <summary>
        /// Scores the teammates topic by whether the player has a close friend already in the
        /// club's squad.
        /// </summary>
        private void CalculerEffetSujetConversationCoequipiers()
        {
            try
            {

                Joueur leJoueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                String sexe = Design.Design_SVC.RechercherStringSexe(leJoueur.EtatCivil.Sexe);
                EquipeClub equipe = Equipes.EquipesClubs_SVC.RechercherEquipeParId(_idEquipe);

                //On récupère une liste d'amis => personnes ayant une affinité supérieure à 80
                //Et faisant partie de l'équipe
                Affinite affinite = leJoueur.EtatDuJoueur.ListeDAffinites
                    .Where(u => u.ValeurAffinite > 80 && equipe.ListeJoueurs.Contains(u.IdPersonneAimee))
                    .OrderByDescending(u => u.ValeurAffinite)
                    .FirstOrDefault();

                // Only the existence of a match matters here; the descending sort picks the
                // strongest one, but its value is not used further. A match needs an affinity
                // strictly above 80 toward someone whose id is in the club's player list.
                if (affinite == null)
                {
                    _effet = -7;
                    // In both replies, #j1 in the resource text is replaced by the player's full
                    // name.
                    _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_AMIS_NON" + sexe).Replace("#j1", leJoueur.EtatCivil.NomComplet);
                }
                else
                {
                    _effet = 15;
                    _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_AMIS_OUI" + sexe).Replace("#j1", leJoueur.EtatCivil.NomComplet);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerEffetSujetConversationCoequipiers"));
            }
        }

        /// <summary>
        /// Scores the distance topic. A town counts as near when its distance from the club's town
        /// is under 80. The birth town is checked first, then each town the player has an
        /// AffiniteJoueurVille affinity with.
        /// </summary>
        private void CalculerEffetSujetConversationDistance()
        {
            try
            {
                Ville villeEquipe = Villes_SVC.RechercherVilleParId(Equipes.EquipesClubs_SVC.RechercherEquipeParId(_idEquipe).IdVille);
                Joueur leJoueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                String sexe = Design.Design_SVC.RechercherStringSexe(leJoueur.EtatCivil.Sexe);
                Boolean isVilleProche = false;

                Ville villeNaissance = Villes_SVC.RechercherVilleParId(leJoueur.EtatCivil.IdVilleNaissance);
                isVilleProche = Villes_SVC.RechercherLaDistanceEntreDeuxVilles(villeEquipe, villeNaissance) < 80;
                Ville villeTrouvee = isVilleProche ? villeNaissance : null;
                // For these affinities IdPersonneAimee is looked up as a town id.
                List<Affinite> listeAffinites = leJoueur.EtatDuJoueur.ListeDAffinites.Where(u => u is AffiniteJoueurVille).ToList();

                // The loop stops at the first near town, so villeTrouvee holds that town. When
                // none is near it ends as null, and only the near branches read it.
                for (int i = 0; i < listeAffinites.Count && !isVilleProche; i++)
                {
                    Ville villeRecherchee = Villes_SVC.RechercherVilleParId(listeAffinites[i].IdPersonneAimee);
                    isVilleProche = Villes_SVC.RechercherLaDistanceEntreDeuxVilles(villeEquipe, villeRecherchee) < 80;
                    villeTrouvee = isVilleProche ? villeRecherchee : null;
                }


                if (isVilleProche)
                {
                    // Example: InteretPourVille 4 gives 4 * 5 = 20 and the OUI reply; 2 gives 2 *
                    // 2 = 4 and the BOF reply. #town becomes the found town's name.
                    if (leJoueur.Mental.InteretPourVille > 2.5)
                    {
                        _effet = (short)(leJoueur.Mental.InteretPourVille * 5);
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_DISTANCE_OUI" + sexe).Replace("#town", villeTrouvee.RechercherNomDeLaVille());

                    }
                    else
                    {
                        _effet = (short)(leJoueur.Mental.InteretPourVille * 2);
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_DISTANCE_BOF" + sexe).Replace("#town", villeTrouvee.RechercherNomDeLaVille());
                    }
                }
                else
                {
                    // This branch subtracts 15 from the current _effet rather than setting it. The
                    // result therefore depends on what _effet held before the call.
                    _effet -= 15;
                    _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_DISTANCE_NON" + sexe);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerEffetSujetConversationDistance"));
            }
        }

        /// <summary>
        /// Scores the playing-time promise held in _informationsComplementaires and records it on
        /// the contract.
        /// </summary>
        private void CalculerEffetSujetConversationTempsJeu()
        {

            try
            {
                Joueur leJoueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                String sexe = Design.Design_SVC.RechercherStringSexe(leJoueur.EtatCivil.Sexe);

                // 5 to 7 gives 15, 3 or 4 gives 10, and 1 or 2 gives 5, the last two sharing the
                // NOTE reply. 0 and any other value leave _effet and _reponseDuJoueur untouched,
                // though the contract step below still runs.
                switch (_informationsComplementaires)
                {
                    case 5:
                    case 6:
                    case 7:
                        _effet = 15;
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_TEMPSJEU_OUI" + sexe);
                        break;
                    case 3:
                    case 4:
                        _effet = 10;
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_TEMPSJEU_NOTE" + sexe);
                        break;
                    case 1:
                    case 2:
                        _effet = 5;
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_TEMPSJEU_NOTE" + sexe);
                        break;
                }

                // A pending contract between this player and club gets the value as its Promesse
                // and is saved. Otherwise a new ContratJoueurEspoir dated today is saved, with the
                // value in the argument the role handler fills with 0 and 7 where the role handler
                // puts its value.
                ContratJoueur contrat = Contrats_SVC.rechercherContratsPendingsJoueurEquipe(_idJoueur, _idEquipe);
                if (contrat != null)
                {
                    contrat.Promesse = _informationsComplementaires;
                    Contrats_SVC.PersistContratJoueur(contrat);
                }
                else
                {
                    contrat = new ContratJoueurEspoir(_idJoueur, _idEquipe, 0, Partie_Memoire.DateActuelle, 0, 7, 6, _informationsComplementaires, 2, Partie_Memoire.DateActuelle, 0, 2);
                    Contrats_SVC.PersistContratJoueur(contrat);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerEffetSujetConversationTempsJeu"));
            }
        }

        /// <summary>
        /// Scores the role offered, held in _informationsComplementaires. 0 or 1 gives 15, 2 or 3
        /// gives 7, and every other value, including the default 255, gives 3 with the NOTE reply.
        /// </summary>
        private void CalculerEffetSujetConversationRole()
        {
            try
            {
                Joueur leJoueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                String sexe = Design.Design_SVC.RechercherStringSexe(leJoueur.EtatCivil.Sexe);

                switch (_informationsComplementaires)
                {
                    case 0:
                    case 1:
                        _effet = 15;
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_ROLE_OUI" + sexe);
                        break;
                    case 2:
                    case 3:
                        _effet = 7;
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_ROLE_BOF" + sexe);
                        break;
                    default:
                        _effet = 3;
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_ROLE_NOTE" + sexe);
                        break;
                }

                // Mirrors the playing-time handler but writes the value into Statut. A new
                // contract gets it in the argument where that handler passes 7, with 0 where that
                // handler puts its promise.
                ContratJoueur contrat = Contrats_SVC.rechercherContratsPendingsJoueurEquipe(_idJoueur, _idEquipe);
                if (contrat != null)
                {
                    contrat.Statut = _informationsComplementaires;
                    Contrats_SVC.PersistContratJoueur(contrat);
                }
                else
                {
                    contrat = new ContratJoueurEspoir(_idJoueur, _idEquipe, 0, Partie_Memoire.DateActuelle, 0, _informationsComplementaires, 6, 0, 2, Partie_Memoire.DateActuelle, 0, 2);
                    Contrats_SVC.PersistContratJoueur(contrat);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerEffetSujetConversationRole"));
            }
        }

        #endregion
    }
}
