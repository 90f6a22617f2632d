using System;
using System.Collections.Generic;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibTRANSVERSE.Classes;
using LibCONSTANTES.Matchs;

namespace LibMETIER.Matchs.ActionsFutures
{
    /// <summary>
    /// Classe permettant d'instancier l'événement de remise en jeu en phase offensive.
    /// </summary>
    public class RemiseEnJeuCote : ActionFuture
    {
        /// <summary>
        /// Constructeur par défaut de la classe RemiseEnJeuCote.
        /// </summary>
        /// <param name="_parent">Le match joué au sein duquel l'événement a lieu.</param>
        public RemiseEnJeuCote(MatchJoue _parent)
            : base(_parent)
        { }

        /// <summary>
        /// Méthode permettant de mettre en place l'action future de remise en jeu latérale, c'est à dire de donner au joueur choisi pour la faire,
        /// les objectifs à accomplir pour réaliser cette action. En l'espèce on fait appel à la méthode "InitialiserLaRemiseEnJeu".
        /// </summary>
        public override void MettreEnPlaceLAction()
        {
            try
            {
                Systeme _systemeAAppliquer = Parent.ChercherUnSystemeAAppliquer();
                InitialiserLaRemiseEnJeu(_systemeAAppliquer);
                // The match state is set even when InitialiserLaRemiseEnJeu failed, because that
                // method catches its own exceptions.
                Parent.EtatDuMatch = 0;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("MettreEnPlaceLAction"));
            }
        }

        /// <summary>
        /// Méthode permettant d'affecter à chaque joueur les rôles qu'il devra tenir.
        /// </summary>
        /// <param name="_systemeAAppliquer">Type des systèmes offensifs qui peuvent s'appliquer.</param>
        private void InitialiserLaRemiseEnJeu(Systeme _systemeAAppliquer)
        {
            try
            {
                // All objectives are cleared first. The new ones would otherwise be queued behind
                // stale steps, and the scan for non-deletable objectives would find old ones.
                Parent.RemettreAZeroLesObjectifsDesJoueursEtDesArbitres(); //on réinitialise les objectifs à 0

                //On récupère le bool pour définir l'équipe ayant le point
                bool isDroite = Parent.Score.IsDroite;

                //On récupère la dernière position du ballon
                Position footPosition = Parent.BallonDuMatch.GetLastPosition();

                // These stay null until the branches below assign them.
                ArbitreMatch arbitreQuiFaitLaPasse = null;
                Position positionRemiseEnJeu = null;
                Position positionMeneurRemiseEnjeu = null;
                Position positionArbitreADecale = null;

                // Equality with half the court width counts as past the centre line for both
                // sides. With a width of 28, X = 14 counts as past midcourt whether isDroite is
                // true or false.
                bool isMilieuDeTerrainDepasse = (isDroite && footPosition.X >= Terrain_CONSTANTES.DimensionTerrainLargeur / 2d) || (!isDroite && footPosition.X <= Terrain_CONSTANTES.DimensionTerrainLargeur / 2d);

                if (isMilieuDeTerrainDepasse)
                {
                    positionRemiseEnJeu = new Position(Positions_CONSTANTES.POSITION_REMISE_EN_JEU_COTE);
                    positionMeneurRemiseEnjeu = new Position(Positions_CONSTANTES.POSITION_MENEUR_REMISE_EN_JEU_COTE);
                }
                else //nous devons effectuer la remise en jeu avant la ligne de demi.
                {
                    positionRemiseEnJeu = new Position(Positions_CONSTANTES.POSITION_REMISE_EN_JEU_COTE_AVANT_DEMI_TERRAIN);
                    positionMeneurRemiseEnjeu = new Position(Positions_CONSTANTES.POSITION_MENEUR_REMISE_EN_JEU_COTE_AVANT_DEMI_TERRAIN);
                }

                // Only 2 or 3 referees are handled. With any other count arbitreQuiFaitLaPasse
                // stays null, and the first NumeroArbitre access below throws. The catch then logs
                // it, no objectives are scheduled after the reset, and
                // MettreEnPlaceLaMonteeDeBalle is never reached.
                switch (Parent.Score.ReglesDuMatch.NombreArbitres)
                {
                    case 2: //c'est l'arbitre le plus proche de la position de remise en jeu
                            //cad a une coordonnée Y proche de 0 ou de 20 qui va recevoir la balle
                        if (positionRemiseEnJeu.Y > 10)
                        {
                            arbitreQuiFaitLaPasse = Parent.Arbitres[1];
                        }
                        else
                        {
                            arbitreQuiFaitLaPasse = Parent.Arbitres[0];
                        }

                        if (isMilieuDeTerrainDepasse)
                        {
                            positionArbitreADecale = new Position(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_1);
                        }
                        else
                        {
                            positionArbitreADecale = new Position(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1);
                        }

                        break;
                    case 3:
                        // les arbitres 1, 2 et 3

                        if (positionRemiseEnJeu.Y > 10)
                        {
                            arbitreQuiFaitLaPasse = Parent.Arbitres[1];
                        }
                        else
                        {
                            // With three referees and the throw-in on the low-Y side, the
                            // attacking direction picks referee 0 or referee 2.
                            if (isDroite)
                            {
                                arbitreQuiFaitLaPasse = Parent.Arbitres[0];
                            }
                            else
                            {
                                arbitreQuiFaitLaPasse = Parent.Arbitres[2];
                            }
                        }

                        if (isMilieuDeTerrainDepasse)
                        {
                            positionArbitreADecale = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_1);
                        }
                        else
                        {
                            positionArbitreADecale = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1);
                        }

                        break;
                }

                // All the constants above describe one side of the court. They are mirrored on X
                // only when the team with the ball plays towards the other side, and the three
                // positions must be mirrored together.
                if (isDroite)
                {
                    positionRemiseEnJeu = Match.InverserCoordonneesX(positionRemiseEnJeu, false);
                    positionMeneurRemiseEnjeu = Match.InverserCoordonneesX(positionMeneurRemiseEnjeu, false);
                    positionArbitreADecale = Match.InverserCoordonneesX(positionArbitreADecale, false);
                }

                //Récupération du rang de l'équipe qui doit mettre la balle en jeu.
                byte rangEquipeQuiALaBalle = Parent.GetRangEquipeQuiALaBalle();

                // Each pass and its reception are paired through the same GUID.
                // guidPassePourJoueur links the player-to-player pass with the reception by
                // Joueurs[0]. guidPassePourArbitre links the referee's pass with the reception by
                // Joueurs[3].
                string guidPassePourJoueur = Guid.NewGuid().ToString();
                string guidPassePourArbitre = Guid.NewGuid().ToString();

                List<ObjectifARealiser> objectifsAAttendreParArb = new List<ObjectifARealiser>();

                //On recherche tous les objectifs restant aux autres arbitres afin d'attendre la fin de leur action,
                //comme cela on sera certain que tout sera dégagé devant l'arbitre faisant la remise en jeu
                for (int i = 0; i < Parent.Arbitres.Count; i++)
                {
                    // Referees are matched by NumeroArbitre, not by list index. The one making the
                    // throw-in is never made to wait on itself.
                    if (Parent.Arbitres[i].NumeroArbitre != arbitreQuiFaitLaPasse.NumeroArbitre)
                    {
                        //Récupération de tous les objectifs d'un arbitre
                        List<ObjectifARealiser> tousObjectifs = Parent.Arbitres[i].RechercherTousLesObjectifsARealiser();
                        // The scan runs backwards and keeps the last objective whose CanBeDeleted
                        // is false. If every objective is deletable, nothing is kept for that
                        // referee. The cast throws if an objective is not a FondamentalArbitre.
                        ObjectifARealiser objarb = null;
                        //On prend l'objectif qui ne doit pas être supprimé
                        for (int j = tousObjectifs.Count - 1; j >= 0 && objarb == null; j--)
                            if (!((FondamentalArbitre)tousObjectifs[j].ElementDESystemeAAccomplir).CanBeDeleted)
                                objarb = tousObjectifs[j];

                        // Only referees with a non-deletable objective add a wait step for the
                        // throw-in referee further down.
                        if (objarb != null)
                            objectifsAAttendreParArb.Add(objarb);
                    }
                }

                //On définit la position que prendra l'arbitre lorsqu'il aura la balle et le déplacement pour l'atteindre
                DeplacementOffensifSansBallon depArb = new DeplacementOffensifSansBallon()
                {
                    UnCommentaireEstIlPossible = false,
                    PositionAAtteindre = positionRemiseEnJeu,
                    PuisJeAllerDehors = true,
                    VitesseDeDeplacement = 3
                };

                //On crée l'objectif en liant l'objectif de l'arbitre défini ci-dessus
                ObjectifARealiser ObjDeplArb = new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = depArb,
                    EstAtteint = false
                };

                //On ne doit pas exécuter toutes ses actions si nous sommes en simulation
                if (!Parent.IsGameSimulated)
                {
                    // This is set when the referee's last pending objective is already a move that
                    // gets retargeted. In that case no second move with the ball is queued.
                    bool dejaDeplacementTerminaisonTente = false;

                    // The long pass from Joueurs[3] to the referee is scheduled only when the
                    // referee still has objectives. Otherwise the referee goes straight to its
                    // move and waits.
                    if (arbitreQuiFaitLaPasse.RechercherCountObjectifs() > 0)
                    {
                        // Only the last queued objective is inspected. Joueurs[3] waits on this
                        // same instance before handing the ball over.
                        ObjectifARealiser rechercherActionForCestTower = arbitreQuiFaitLaPasse.RechercherTousLesObjectifsARealiser()[arbitreQuiFaitLaPasse.RechercherCountObjectifs() - 1];
                        if (rechercherActionForCestTower.ElementDESystemeAAccomplir is DeplacementSansBallonArbitre)
                        {
                            ((DeplacementSansBallonArbitre)rechercherActionForCestTower.ElementDESystemeAAccomplir).PositionAAtteindre = positionArbitreADecale;
                            // The first wait queued for Joueurs[3] lasts 2500 to 2999 ms, because
                            // the upper bound of Next is exclusive. It also ends on the referee's
                            // last objective.
                            dejaDeplacementTerminaisonTente = true;
                        }

                        //on fait en sorte que ce joueur attende un peu avant de faire la passe pour donner le temps aux autres arbitres de rallier les bonnes positions.
                        string guidPasseLongueDistance = Guid.NewGuid().ToString();

                        //on fait en sorte que le joueur attende que l'arbitre arrive aux bonnes coordonnées
                        Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new AttendreAvecBallon()
                            {
                                IsAttenteStricte = true,
                                DureeAttenteEnMs = 2500 + Parent.Aleatoire.Next(0, 500),
                                ObjectifAAttendre = rechercherActionForCestTower
                            },
                            EstAtteint = false
                        });

                        // A fixed 200 ms pause follows between the referee reaching position and
                        // the long pass being thrown.
                        Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new AttendreAvecBallon()
                            {
                                IsAttenteStricte = true,
                                DureeAttenteEnMs = 200
                            },
                            EstAtteint = false
                        });

                        //on fait faire à ce joueur une passe longue distance à L'ARBITRE.
                        Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new PasseAArbitre()
                            {
                                GuidPasse = guidPasseLongueDistance,
                                DestinatairePasseNumeroArbitre = arbitreQuiFaitLaPasse.NumeroArbitre,
                                TypePasse = 2
                            },
                            EstAtteint = false
                        });

                        //on fait réceptionner à l'arbitre la passe longue distance qu'on lui envoie  
                        arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new AttendreSansBallonArbitre
                            {
                                UnCommentaireEstIlPossible = false,
                                CanBeDeleted = false,
                                IsAttenteStricte = true,
                                DureeAttenteEnMs = 20000
                            },
                            EstAtteint = false
                        });

                        // The GUID and TypePasse here must match the PasseAArbitre queued for
                        // Joueurs[3] just above, or the reception is never paired.
                        arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new ReceptionPasseJoueur
                            {
                                ExpediteurPasse = 4,
                                GuidPasse = guidPasseLongueDistance,
                                TypePasse = 2
                            },
                            EstAtteint = false
                        });
                    }

                    //L'objectif se charge du déplacement seulement si l'arbitre qui fait la remise en jeu n'a pas déja
                    if (!dejaDeplacementTerminaisonTente)
                    {
                        //on fait se déplacer l'arbitre qui fait la remise en jeu
                        arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new DeplacementAvecBallonArbitre(true)
                            {
                                UnCommentaireEstIlPossible = false,
                                PositionAAtteindre = positionArbitreADecale,
                                VitesseDeDeplacement = 3
                            },
                            EstAtteint = false
                        });
                    }

                    //Attente pour que tous les arbitres soient bien ralliés au nouveau terrain
                    for (int i = 0; i < objectifsAAttendreParArb.Count; i++)
                    {
                        // One strict wait is added per collected objective of the other referees,
                        // so the throw-in happens only once they have all finished their last
                        // fixed step.
                        arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new AttendreAvecBallonArbitre(positionRemiseEnJeu)
                            {
                                UnCommentaireEstIlPossible = false,
                                IsAttenteStricte = true,
                                ObjectifAAttendre = objectifsAAttendreParArb[i]
                            },
                            EstAtteint = false
                        });
                    }

                    //On attend la fin de l'objectif de l'arbitre qui doit partir en déplacement pour effectuer la terminaison
                    arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreAvecBallonArbitre(positionRemiseEnJeu)
                        {
                            UnCommentaireEstIlPossible = false,
                            IsAttenteStricte = true,
                            ObjectifAAttendre = ObjDeplArb
                        },
                        EstAtteint = false
                    });

                    //on est certain que ce joueur a attendu la mise en place des arbitres
                    arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreAvecBallonArbitre(positionRemiseEnJeu)
                        {
                            UnCommentaireEstIlPossible = false,
                            IsAttenteStricte = true,
                            DureeAttenteEnMs = 300
                        },
                        EstAtteint = false
                    });

                    //on fait effectuer la passe que l'arbitre reçoit au joueur
                    arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new PasseAUnJoueur()
                        {
                            UnCommentaireEstIlPossible = false,
                            GuidPasse = guidPassePourArbitre,
                            DestinatairePasse = 4,
                            TypePasse = 2,
                            RangEquipeDestinatairePasse = rangEquipeQuiALaBalle
                        },
                        EstAtteint = false
                    });

                    // This 2000 ms wait without the ball follows the pass to Joueurs[3].
                    arbitreQuiFaitLaPasse.AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreSansBallonArbitre
                        {
                            UnCommentaireEstIlPossible = false,
                            IsAttenteStricte = true,
                            DureeAttenteEnMs = 2000
                        },
                        EstAtteint = false
                    });
                }

                //On commence à écrire les objectifs du joueur qui doit recevoir la balle après la remise en jeu de l'arbitre

                if (!Parent.IsGameSimulated)
                {
                    // The same ObjDeplArb instance goes both here and into the referee's wait
                    // step. Replacing it with a new object would leave the referee waiting on an
                    // objective nobody performs.
                    Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(ObjDeplArb);

                    // This wait lasts 250 to 749 ms before Joueurs[3] waits to receive the
                    // referee's pass.
                    Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreSansBallon
                        {
                            AttenteEffectueeEnMs = 0,
                            IsAttenteStricte = true,
                            DureeAttenteEnMs = 250 + Parent.Aleatoire.Next(0, 500)
                        },
                        EstAtteint = false
                    });

                    //on fait en sorte qu'il attende la remise en jeu de l'arbitre
                    Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new ReceptionPasseArbitre
                        {
                            NumberoExpediteurPasse = arbitreQuiFaitLaPasse.NumeroArbitre,
                            GuidPasse = guidPassePourArbitre,
                            TypePasse = 2
                        },
                        EstAtteint = false
                    });
                }
                else
                {
                    // In simulation no referee steps are scheduled. Joueurs[3] carries the ball
                    // itself to the throw-in spot and may go out of bounds to get there.
                    Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new DeplacementOffensifAvecBallon()
                        {
                            UnCommentaireEstIlPossible = false,
                            PositionAAtteindre = positionRemiseEnJeu,
                            PuisJeAllerDehors = true,
                            VitesseDeDeplacement = 3
                        },
                        EstAtteint = false
                    });
                }

                //puis on fait attendre le temps de l'aléatoire
                Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new AttendreAvecBallon()
                    {
                        AttenteEffectueeEnMs = 0,
                        IsAttenteStricte = true,
                        DureeAttenteEnMs = 250 + Parent.Aleatoire.Next(0, 500)
                    },
                    EstAtteint = false
                });

                //on fait déclencher la passe au joueur
                Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[3].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new Passe()
                    {
                        GuidPasse = guidPassePourJoueur,
                        DestinatairePasse = 1,
                        TypePasse = 0
                    },
                    EstAtteint = false
                });

                //Les objectifs du joueur qui va recevoir la passe

                //on fait en sorte que le joueur 1 se déplace jusqu'au point de liaison 
                Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new DeplacementOffensifSansBallon()
                    {
                        IsMonteeDeBalle = true,
                        EvenementsAFaireAuDebutDeLAction = new List<Event>
                        {
                            new StopperLeDefilementDuTemps(){}
                        },
                        PositionAAtteindre = positionMeneurRemiseEnjeu,
                        PuisJeAllerDehors = false,
                        VitesseDeDeplacement = 3
                    },
                    EstAtteint = false
                });

                //on fait en sorte que le joueur 1 attende le temps de l'aléatoire
                Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new AttendreSansBallon()
                    {
                        IsMonteeDeBalle = true,
                        AttenteEffectueeEnMs = 0,
                        IsAttenteStricte = true,
                        DureeAttenteEnMs = 10000 + Parent.Aleatoire.Next(0, 800)
                    },
                    EstAtteint = false
                });

                //on fait en sorte que le joueur 1 se prepare à recevoir la passe
                Parent.Equipes[rangEquipeQuiALaBalle].Joueurs[0].AjouterObjectifARealiser(new ObjectifARealiser()
                {
                    ElementDESystemeAAccomplir = new ReceptionPasse()
                    {
                        IsMonteeDeBalle = true,
                        TypePasse = 0,
                        GuidPasse = guidPassePourJoueur,
                        EvenementsAFaireALaFinDeLAction = new List<Event>
                        {
                            new Reset24Secondes(){},
                            new RemettreTempsADefiler(){}
                        },
                        NombreIterations = 0,
                        ExpediteurPasse = 4
                    },
                    EstAtteint = false
                });

                // The other referees move only outside simulation, matching the skipped referee
                // block above.
                if (!Parent.IsGameSimulated)
                {
                    //On va écrire tous les objectifs des arbitres qui ne font pas la remise en jeu
                    AjouterLesObjectifsAuxArbitres(arbitreQuiFaitLaPasse, isMilieuDeTerrainDepasse, isDroite);
                }

                // The ball-up is set up last, after every throw-in objective is queued. This way
                // those objectives sit ahead of the ball-up in the queues.
                Parent.MettreEnPlaceLaMonteeDeBalle(_systemeAAppliquer);
            }
            catch (Exception e)
            {
                // Any exception is only logged. Objectives queued before the failure stay in
                // place, and MettreEnPlaceLAction still sets EtatDuMatch afterwards.
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("InitialiserLaRemiseEnJeu"));
            }
        }

        /// <summary>
        /// Méthode permettant d'attribuer au nom et pour chaque arbitre qui n'est pas en charge de la remise en jeu les objectifs qu'il doit atteindre.
        /// </summary>
        /// <param name="arbitreQuiFaitLaPasse">L'arbitre qui procède à la remise en jeu.</param>
        /// <param name="milieu_terrain_depasse">Indique si la remise en jeu a lieu au-delà du milieu de terrain.</param>
        /// <param name="isDroite">Indique si les coordonnées doivent être inversées.</param>
        private void AjouterLesObjectifsAuxArbitres(ArbitreMatch arbitreQuiFaitLaPasse, bool milieu_terrain_depasse, bool isDroite)
        {
            try
            {

                // Only referees other than the one making the throw-in get a move here, and each
                // gets exactly one.
                for (int i = 0; i < Parent.Arbitres.Count; i++)
                {
                    //tous les arbitres dont le numéro est différent de l'arbitre qui fait la remise en jeu doivent effectuer un déplacement
                    if (Parent.Arbitres[i].NumeroArbitre != arbitreQuiFaitLaPasse.NumeroArbitre)
                    {
                        // The position stays null if the referee count is neither 2 nor 3, or if a
                        // three-referee number is outside 0 to 2. The move is then queued with a
                        // null target.
                        Position positionAAtteindre = null;
                        switch (Parent.Score.ReglesDuMatch.NombreArbitres)
                        {
                            // With two referees, the single other referee takes the side-0
                            // position, mirrored when isDroite is true.
                            case 2:
                                if (isDroite)
                                {
                                    if (milieu_terrain_depasse)
                                    {
                                        positionAAtteindre = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_1, false);
                                    }
                                    else
                                    {
                                        positionAAtteindre = Match.InverserCoordonnees(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1, false);
                                    }
                                }
                                else
                                {
                                    if (milieu_terrain_depasse)
                                    {
                                        positionAAtteindre = new Position(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_0);
                                    }
                                    else
                                    {
                                        positionAAtteindre = new Position(Arbitres_CONSTANTES.POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_0);
                                    }
                                }

                                break;
                            case 3://les arbitres 1, 2 et 3
                                if (isDroite)
                                {
                                    // With three referees each referee number maps to its own
                                    // constant. When isDroite is true the mirrored targets swap 0
                                    // and 2 compared with the unmirrored branch.
                                    if (Parent.Arbitres[i].NumeroArbitre == 0)
                                    {
                                        if (milieu_terrain_depasse)
                                        {
                                            positionAAtteindre = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_2, false);
                                        }
                                        else
                                        {
                                            positionAAtteindre = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_2, false);
                                        }
                                    }
                                    else if (Parent.Arbitres[i].NumeroArbitre == 1)
                                    {
                                        if (milieu_terrain_depasse)
                                        {
                                            positionAAtteindre = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_1, false);
                                        }
                                        else
                                        {
                                            positionAAtteindre = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1, false);
                                        }
                                    }
                                    else if (Parent.Arbitres[i].NumeroArbitre == 2)
                                    {
                                        if (milieu_terrain_depasse)
                                        {
                                            positionAAtteindre = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_0, false);
                                        }
                                        else
                                        {
                                            positionAAtteindre = Match.InverserCoordonneesX(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_0, false);
                                        }
                                    }
                                }
                                else
                                {
                                    if (Parent.Arbitres[i].NumeroArbitre == 0)
                                    {
                                        if (milieu_terrain_depasse)
                                        {
                                            positionAAtteindre = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_0);
                                        }
                                        else
                                        {
                                            positionAAtteindre = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_0);
                                        }
                                    }
                                    else if (Parent.Arbitres[i].NumeroArbitre == 1)
                                    {
                                        if (milieu_terrain_depasse)
                                        {
                                            positionAAtteindre = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_1);
                                        }
                                        else
                                        {
                                            positionAAtteindre = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1);
                                        }
                                    }
                                    else if (Parent.Arbitres[i].NumeroArbitre == 2)
                                    {
                                        if (milieu_terrain_depasse)
                                        {
                                            positionAAtteindre = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_2);
                                        }
                                        else
                                        {
                                            positionAAtteindre = new Position(Arbitres_CONSTANTES.POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_2);
                                        }
                                    }
                                }
                                break;
                        }

                        //On affecte à l'arbitre sa position à atteindre en liant le déplacement qu'il cherche à effectuer et l'objectif à atteindre
                        Parent.Arbitres[i].AjouterObjectifARealiser(new ObjectifARealiser()
                        {
                            ElementDESystemeAAccomplir = new DeplacementSansBallonArbitre(false)
                            {
                                UnCommentaireEstIlPossible = false,
                                PositionAAtteindre = positionAAtteindre,
                                VitesseDeDeplacement = 3
                            },
                            EstAtteint = false
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterLesObjectifsAuxArbitres"));
            }
        }
    }
}
