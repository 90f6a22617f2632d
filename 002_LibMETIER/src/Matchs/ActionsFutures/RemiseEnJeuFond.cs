using LibCONSTANTES.Matchs;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace LibMETIER.Matchs.ActionsFutures
{
    /// <summary>
    /// 
    /// Lors d'une remise en jeu, il se passe des choses. il reste trois arbitres. Un arbitre quitte son poste pour faire un panier marqué. Deux arbitres restent.
    /// Même chose quand il n'y a que deux arbitres en tout. Le joueur qui a passé le ballon à l'arbitre ne retourne pas en défense. Il reste sur la remontée de balle et fait son 1c1. 
    /// 
    /// Pour gérer ces spécificités j'ai besoin de la position des joueurs+arbitres. 
    /// 
    /// Du coup, au lieu de faire des definitions d'objectif pour chaque entité, il faut que je fasse de grosses definitions à plusieurs. Je pourrais faire les trois définitions d'objectifs sur le meneur pour chaque 
    /// rôle de chaque arbitre.
    /// 
    /// « A » 
    /// 
    /// L'idée est de limiter le temps perdu à ne rien faire lors des remises en balle pour pouvoir gérer ce pb de 24/24. Il y a deux types de perte d'efficacité:
    ///  Aller vers un point de passage avec une position finale variable (se déplacer pour orienter la balle en fonction de l'attaque). Ne pas utiliser des déplacements comme ça dans le jeu.
    //   Aller vers une case fixe. 
    /// On utilise le deuxième réflexe.
    /// 
    /// L'idée est d'envoyer toutes les définitions en une fois avant le serve. 
    /// 
    /// On ne corrige pas l'imprécision.
    /// On impose un temps d'action pour chaque iteration.
    /// Si on dépasse le temps imposé, on passe à l'action suivante.
    /// 
    /// Du coup, ds la définition d'objectif on doit utiliser :
    /// 
    ///     - Attente avec ballon
    ///     - Passe 
    ///     - Réception de passe 
    ///     - Déplacement offensif avec ballon
    ///     - Déplacement offensif sans ballon
    ///     - Attente sans ballon
    ///     - Attente avec ballon
    ///     - Déplacement offensif avec ballon 
    ///     - Passe
    /// 
    /// Pour chaque répertorier les actions elles pourraient échouer pour chaque joueur.
    ///     
    /// 
    /// « B » 
    /// Pour gérer le temps qui se déroule j'ai des événements.  
    ///   et un compteur qui décrémente. Mon problème c'est que le match tourne pas tout seul. Il dépend du mode de jeu. Si l'IA attend le tps que joue 
    ///   soit terminé, on se retrouve dans l'éventualité où l'IA propose une action qui n'aboutit pas dans les temps imparti. 
    /// 
    /// 
    /// Pour gérer le rebond, rien ne dit que le joueur est au plus proche du rebond sur le ballon. déjà il faut couvrir son joueur. 
    /// 
    /// Pour le moment je laisse le positionnement auto des joueurs.  Et je commence par finir les remises en jeu.
    /// </summary>
    public class RemiseEnJeuFond : ActionFuture
    {

        public RemiseEnJeuFond(MatchJoue _parent) : base(_parent) { }

        /// <summary>
        /// On va récupérer les infos pour définir un sysaapp et les actions à jouer dans l'ODJ.
        /// Dans sysapp on cherche les joueurs qui sont libres, les placer au poste demandé par le sysaapp,
        /// chercher les joueurs qui sont en défense.
        /// On cherche les arbitres qui un sont libre. On leur envoie tout de suite l'ordre de se mettre 
        /// dans les panier marqué. On parle pas aux autres car il doit déjà avoir un odj en place.
        /// Si on est en retro les arbitres en position 2, 3, 4 sont physiques si on est en face les arbitres physiques sont en position 0, ( 2 ), 3.
        /// Les 2 sont en 0 si il n'y en a que deux en tout. 
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            try
            {
                // Picks the set play first so the inbound objectives and the ball bring-up below
                // all build on the same system.
                Systeme systemeAAppliquer = Parent.ChercherUnSystemeAAppliquer();
                

                InitialiserLaRemiseEnJeu(systemeAAppliquer);

                // Reset only after every objective is queued, so the match loop never runs on a
                // half-built inbound sequence.
                Parent.EtatDuMatch = 0;

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("MettreEnPlaceLAction"));
            }
        }

        /// <summary>
        ///  pour le moment, je part sur une remontée de balle avec passe à un joueur, (j'ai pas envi d'être vénère)
        /// </summary>
        /// <param name="_systemeAAppliquer"></param>
        private void InitialiserLaRemiseEnJeu(Systeme _systemeAAppliquer)
        {
            try
            {
                // All queues are cleared first; every objective below is appended in order, so
                // stale objectives would run before them.
                this.Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres();
                bool isDroite = Parent.Score.IsDroite;
                Position positionInitMeneurRemiseEnJeu = Parent.BallonDuMatch.GetLastPosition();

                ArbitreMatch arbitreQuiRemetEnBalle = null;
                Position position_panier_marque = new Position(LibCONSTANTES.Matchs.Positions_CONSTANTES.POSITION_REMISE_EN_JEU_PANIER_MARQUE);
                Position position_meneur = new Position(Positions_CONSTANTES.POSITION_MENEUR_REMISE_EN_JEU_PANIER_MARQUE);
                Position position_arbitre_a_atteindre = null;
                // on récupere l'arbitre dans le bon fond selon le nombre d'arbitre, l'equipe en possession, le cote (rtl/ltr)
                byte nb_arbitres = this.Parent.Score.ReglesDuMatch.NombreArbitres;
                // Only 2 or 3 referees are handled; any other count leaves arbitreQuiRemetEnBalle
                // null and the NumeroArbitre read below throws, ending in the catch.
                switch (nb_arbitres)
                {
                    // les arbitres se mettent dans les croisements
                    case 2:
                        if (isDroite)
                        {
                            // on va chercher l'arbitre 0 (le propre le premier)
                            arbitreQuiRemetEnBalle = Parent.Arbitres[0];
                            position_arbitre_a_atteindre = new Position(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_FOND_DROITE_0);
                        }

                        else
                        {
                            arbitreQuiRemetEnBalle = Parent.Arbitres[1];
                            // The left side reuses the right-side constant mirrored, so each spot
                            // is defined once per side pair.
                            position_arbitre_a_atteindre = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_FOND_DROITE_0, false);

                        }
                        break;
                    case 3:
                        if (isDroite)
                        {
                            // on va chercher l'arbitre 0 (le propre le premier)
                            arbitreQuiRemetEnBalle = Parent.Arbitres[0];
                            position_arbitre_a_atteindre = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_0);
                        }
                        else
                        {
                            arbitreQuiRemetEnBalle = Parent.Arbitres[2];
                            position_arbitre_a_atteindre = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_0, false);
                        }
                        break;
                }

                // Court positions are stored for the right side; mirroring here keeps the player
                // and referee targets on the same baseline.
                if (!isDroite)
                {
                    position_panier_marque = Match.InverserCoordonnees(position_panier_marque, false);
                    position_meneur = Match.InverserCoordonnees(position_meneur, false);
                }

                byte rang_equipe_a_la_balle = this.Parent.GetRangEquipeQuiALaBalle();

                // Each pass is paired by a shared guid between the sender's Passe and the
                // receiver's Reception; the two guids keep the referee-to-player and
                // player-to-middle passes from matching each other.
                string guidPasse = System.Guid.NewGuid().ToString();
                string guidPasseArbitre = System.Guid.NewGuid().ToString();

                // on va chercher les objectifs actifs des joueurs et arbitres qui sont pas arbitre A
                List<ObjectifARealiser> objectifARealiserAActiverPourLOccasion = new List<ObjectifARealiser>();
                for (int i = 0; i < Parent.Arbitres.Count; i++)
                {
                    // Every other referee contributes its last non-deletable objective, which the
                    // inbounding referee then waits on, so the inbound starts only once the others
                    // are in place.
                    if (Parent.Arbitres[i].NumeroArbitre != arbitreQuiRemetEnBalle.NumeroArbitre)
                    {
                        // on recupere le dernier objectif qui n'est pas deletable, on le débloc en etat final, on lui colle en etat initial 
                        List<ObjectifARealiser> toutLesObjectifsDeLarbitres = Parent.Arbitres[i].RechercherTousLesObjectifsARealiser();
                        ObjectifARealiser objectifAkkumeleArbitre = null;
                        // Scans from the end, so the most recent non-deletable objective wins; a
                        // referee with none adds nothing to wait on.
                        for (int j = toutLesObjectifsDeLarbitres.Count - 1; j >= 0 && objectifAkkumeleArbitre == null; j--)
                        {
                            if (!((FondamentalArbitre)toutLesObjectifsDeLarbitres[j].ElementDESystemeAAccomplir).CanBeDeleted)
                            {
                                objectifAkkumeleArbitre = toutLesObjectifsDeLarbitres[j];
                            }
                        }
                        if (objectifAkkumeleArbitre != null)
                        {
                            objectifARealiserAActiverPourLOccasion.Add(objectifAkkumeleArbitre);
                        }
                    }
                }

                // Built here but queued later on player 3; the referee's wait below points to this
                // same instance, so both must stay the same object.
                ObjectifARealiser remiseEnBalle = new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new DeplacementOffensifSansBallon()
                    {
                        UnCommentaireEstIlPossible = false,
                        PositionAAtteindre = position_panier_marque,
                        PuisJeAllerDehors = true,
                        VitesseDeDeplacement = 4,
                    },
                    EstAtteint = false,
                };

                // Simulated games skip the referee hand-off entirely and the player just carries
                // the ball to the spot.
                if (!this.Parent.IsGameSimulated)
                {
                    bool hasSetPositionInObjectif = false;

                    // on doit choper la position de la remise en balle ds l'objectif de l'arbitre pour la MAJ. Si c'est 
                    // un des arbitres 3, 4 je recupere le precedent objectif de depl sans ballon pour la maj.
                    if (arbitreQuiRemetEnBalle.RechercherCountObjectifs() > 0)
                    {
                        // The referee's latest objective, when it is a move, gets its target
                        // redirected instead of adding a second move.
                        ObjectifARealiser objectifTmp = arbitreQuiRemetEnBalle.RechercherTousLesObjectifsARealiser()[arbitreQuiRemetEnBalle.RechercherCountObjectifs() - 1];
                        if (objectifTmp.ElementDESystemeAAccomplir is DeplacementSansBallonArbitre)
                        {
                            ((DeplacementSansBallonArbitre)objectifTmp.ElementDESystemeAAccomplir).PositionAAtteindre = position_arbitre_a_atteindre;
                            hasSetPositionInObjectif = true;
                        }

                        string guidPasseJoueurs = System.Guid.NewGuid().ToString();
                        // on ajoute les definitions d'états au premier objectif du meneur en défense, on le met en attente stricte du comptage par défaut il execute la remontée de balle
                        Parent.Equipes[rang_equipe_a_la_balle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new AttendreAvecBallon() { IsAttenteStricte = true, DureeAttenteEnMs = 2500 + Parent.Aleatoire.Next(0, 500), ObjectifAAttendre = objectifTmp },
                            EstAtteint = false,
                        });

                        Parent.Equipes[rang_equipe_a_la_balle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new AttendreAvecBallon() { IsAttenteStricte = true, DureeAttenteEnMs = 200 },
                            EstAtteint = false,
                        });

                        Parent.Equipes[rang_equipe_a_la_balle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new PasseAArbitre() { GuidPasse = guidPasseJoueurs, DestinatairePasseNumeroArbitre = arbitreQuiRemetEnBalle.NumeroArbitre, TypePasse = 2 },
                            EstAtteint = false,
                        });

                        // A 20 s strict wait that cannot be deleted keeps the referee parked until
                        // the player's pass arrives.
                        arbitreQuiRemetEnBalle.AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new AttendreSansBallonArbitre() { UnCommentaireEstIlPossible= false, CanBeDeleted = false, IsAttenteStricte = true, DureeAttenteEnMs = 20000 },
                            EstAtteint = false,
                        });

                        // l'arbitre reçoit la passe du joueur
                        arbitreQuiRemetEnBalle.AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new ReceptionPasseJoueur()
                            {
                                ExpediteurPasse = 4,
                                GuidPasse = guidPasseJoueurs,
                                TypePasse = 2,
                            },
                            EstAtteint = false,
                        });
                    }

                    // Only when no existing move was redirected does the referee get a fresh move
                    // to its baseline spot.
                    if (!hasSetPositionInObjectif)
                    {
                        // on donne l'objectif generique donné à tous les arbitres. on décale le joueur en fonction des besoins.
                        arbitreQuiRemetEnBalle.AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new DeplacementAvecBallonArbitre(true)
                            {
                                UnCommentaireEstIlPossible = false,
                                PositionAAtteindre = position_arbitre_a_atteindre,
                                VitesseDeDeplacement = 3,
                            },
                            EstAtteint = false,
                        });

                    }

                    // One strict wait per other referee, so the pass waits until all of them have
                    // reached their objective.
                    for(int i =0; i < objectifARealiserAActiverPourLOccasion.Count; i++)
                    {
                        arbitreQuiRemetEnBalle.AjouterObjectifARealiser( new ObjectifARealiser() { 
                            ElementDESystemeAAccomplir = new AttendreAvecBallonArbitre(position_panier_marque) {
                                UnCommentaireEstIlPossible=false,
                                IsAttenteStricte=true,
                                ObjectifAAttendre = objectifARealiserAActiverPourLOccasion[i],

                            },
                            EstAtteint = false,
                        });
                    }
                    // on attend que le joueur ait atteint sa position de remise en balle.
                    arbitreQuiRemetEnBalle.AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreAvecBallonArbitre(position_panier_marque)
                        {
                            UnCommentaireEstIlPossible= false,

                            ObjectifAAttendre = remiseEnBalle,

                        },
                        EstAtteint = false,
                    });
                    // JE DUPLIQUE LA POSITION POUR AVOIR UN DEFAUT DE CASE

                    arbitreQuiRemetEnBalle.AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreAvecBallonArbitre(position_panier_marque)
                        {
                            UnCommentaireEstIlPossible = false,
                            IsAttenteStricte = true,
                            DureeAttenteEnMs = 300,

                        },
                        EstAtteint = false,
                    });

                    // l'arbitre passe le ballon au joueur.
                    arbitreQuiRemetEnBalle.AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new PasseAUnJoueur()
                        {
                            UnCommentaireEstIlPossible= false,
                            GuidPasse = guidPasseArbitre,
                            DestinatairePasse = 4,
                            TypePasse = 2,
                            RangEquipeDestinatairePasse = rang_equipe_a_la_balle,
                        },
                        EstAtteint = false,
                    });

                    // arbitre s'arrete de bouger
                    arbitreQuiRemetEnBalle.AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreSansBallonArbitre() { UnCommentaireEstIlPossible = false, IsAttenteStricte = true, DureeAttenteEnMs = 2000 },
                        EstAtteint = false,
                    });

                }
                // cas particulier du simugame, les objectifs arbitres et joueurs sont différents, plus court. 
                if (!this.Parent.IsGameSimulated)
                {
                    // Player 3 walks to the baseline spot, then a long strict wait (25000 to 25499
                    // ms) that the referee's pass is meant to end.
                    Parent.Equipes[rang_equipe_a_la_balle].Joueurs[3].AjouterObjectifARealiser(remiseEnBalle);

                    Parent.Equipes[rang_equipe_a_la_balle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreSansBallon()
                        {
                            AttenteEffectueeEnMs = 0,
                            IsAttenteStricte = true,

                            DureeAttenteEnMs = 25000 + Parent.Aleatoire.Next(0, 500),
                        },
                        EstAtteint = false,
                    }) ;
                    // on recoit la balle des mains de l'arbitre.
                    Parent.Equipes[rang_equipe_a_la_balle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new ReceptionPasseArbitre()
                        {
                            NumberoExpediteurPasse = arbitreQuiRemetEnBalle.NumeroArbitre,
                            GuidPasse = guidPasseArbitre,
                            TypePasse = 2,
                        },
                        EstAtteint = false,
                    });
                }
                else
                {
                    // In simulation the player goes straight to the spot with the ball; no referee
                    // pass is queued.
                    Parent.Equipes[rang_equipe_a_la_balle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new DeplacementOffensifAvecBallon()
                        {
                            UnCommentaireEstIlPossible = false,
                            PositionAAtteindre = position_panier_marque,
                            PuisJeAllerDehors = true,
                            VitesseDeDeplacement = 4,
                        },
                        EstAtteint = false,
                    });
                }
                // le joueur attend un peu en place. 
                Parent.Equipes[rang_equipe_a_la_balle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new AttendreAvecBallon()
                    {
                        AttenteEffectueeEnMs = 0,

                        IsAttenteStricte = true,

                        DureeAttenteEnMs = 250 + Parent.Aleatoire.Next(0, 500),
                    },
                    EstAtteint = false,
                });


                // le joueur files la balle sur le milieu
                Parent.Equipes[rang_equipe_a_la_balle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new Passe()
                    {
                        GuidPasse = guidPasse,
                        DestinatairePasse = 1,
                        TypePasse = 0,
                    },
                    EstAtteint = false,
                });

                // on ajoute les objectifs pour la remontée du meneur (son joueur)
                // les joueurs courrent tous vers leur panier.
                // le meneur lance l'etat qui stop le défilement du temps : deplacement sans ballon en montant. 
                Parent.Equipes[rang_equipe_a_la_balle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new DeplacementOffensifSansBallon()
                    {
                        IsMonteeDeBalle = true,
                        EvenementsAFaireAuDebutDeLAction = new List<Event>() { new StopperLeDefilementDuTemps() },
                        PositionAAtteindre = position_meneur,
                        PuisJeAllerDehors = false,
                        VitesseDeDeplacement = 3,
                    },
                    EstAtteint = false,
                });

                // A strict 10000 to 10799 ms wait for the inbound pass from player 3.
                Parent.Equipes[rang_equipe_a_la_balle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new AttendreSansBallon()
                    {
                        IsMonteeDeBalle = true,
                        AttenteEffectueeEnMs = 0,

                        IsAttenteStricte = true,

                        DureeAttenteEnMs = 10000 + Parent.Aleatoire.Next(0, 800),
                    },
                    EstAtteint = false,
                });

                // Reception ends the inbound: the shot clock resets and time runs again, undoing
                // the stop above.
                Parent.Equipes[rang_equipe_a_la_balle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new ReceptionPasse()
                    {
                        IsMonteeDeBalle = true,
                        TypePasse = 0,
                        GuidPasse = guidPasse,
                        EvenementsAFaireALaFinDeLAction= new List<Event>() { new Reset24Secondes(), new RemettreTempsADefiler() },
                        NombreIterations = 0,
                        ExpediteurPasse = 4,
                    },
                    EstAtteint = false,
                });

                // Other referees only get baseline positions when the game is not simulated,
                // matching the skipped hand-off above.
                if (!this.Parent.IsGameSimulated)
                {
                    AjouterLesObjectifsAuxArbitres(arbitreQuiRemetEnBalle, isDroite);
                }

                // Set after the inbound objectives so the bring-up play is queued behind them.
                Parent.MettreEnPlaceLaMonteeDeBalle(_systemeAAppliquer);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserLaRemiseEnJeu"));
            }
        }

        /// <summary>
        /// Donne aux arbitres qui ne font pas la passe leur position de remise en jeu de fond.
        /// </summary>
        /// <param name="arbitreQuiFaitLaPasse"></param>
        /// <param name="isDroite"></param>
        private void AjouterLesObjectifsAuxArbitres(ArbitreMatch arbitreQuiFaitLaPasse, bool isDroite)
        {
            try
            {

                for (int i = 0; i < Parent.Arbitres.Count; i++)
                {
                    if (Parent.Arbitres[i].NumeroArbitre != arbitreQuiFaitLaPasse.NumeroArbitre)
                    {
                        Position position_a_atteindre_desactive = null;

                        // Any referee count other than 2 or 3 leaves the target null and still
                        // queues the move.
                        switch (Parent.Score.ReglesDuMatch.NombreArbitres)
                        {
                            case 2:
                                {
                                    if (isDroite)
                                    {
                                        position_a_atteindre_desactive = new Position(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_FOND_DROITE_1);
                                    }
                                    else
                                    {
                                        position_a_atteindre_desactive = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_FOND_DROITE_1, false);
                                    }
                                }
                                break;
                            case 3:
                                {
                                    if (isDroite)
                                    {
                                        if (Parent.Arbitres[i].NumeroArbitre == 0)
                                        {
                                            position_a_atteindre_desactive = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_0);
                                        }
                                        else if (Parent.Arbitres[i].NumeroArbitre == 1)
                                        {
                                            position_a_atteindre_desactive = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_1);
                                        }
                                        else if (Parent.Arbitres[i].NumeroArbitre == 2)
                                        {
                                            position_a_atteindre_desactive = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_2);
                                        }
                                    }
                                    else
                                    {
                                        if (Parent.Arbitres[i].NumeroArbitre == 0)
                                        {
                                            // For 3 referees on the left, the numbers swap ends:
                                            // referee 0 takes the mirrored spot of referee 2 and
                                            // the reverse, while 1 keeps its own.
                                            position_a_atteindre_desactive = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_2, false);
                                        }
                                        else if (Parent.Arbitres[i].NumeroArbitre == 1)
                                        {
                                            position_a_atteindre_desactive = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_1, false);
                                        }
                                        else if (Parent.Arbitres[i].NumeroArbitre == 2)
                                        {
                                            position_a_atteindre_desactive = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_FOND_DROITE_0, false);
                                        }
                                    }

                                }
                                break;
                        }
                        Parent.Arbitres[i].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new DeplacementSansBallonArbitre(false)
                            {
                                UnCommentaireEstIlPossible = false,
                                PositionAAtteindre = position_a_atteindre_desactive,
                                VitesseDeDeplacement = 3,
                            },
                            EstAtteint = false,
                        });
                    }
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLesObjectifsAuxArbitres"));
            }

        }
    }
}
