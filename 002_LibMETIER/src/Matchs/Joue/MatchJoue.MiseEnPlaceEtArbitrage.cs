using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Coach;
using LibMETIER.Systemes.ElementsSystemes.Defense.Individuelle;
using LibMETIER.Systemes.ElementsSystemes.Defense.Zone;
using LibMETIER.Systemes.ElementsSystemes.Remplacant;
using LibMETIER.Systemes.ElementsSystemes.Shared;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace LibMETIER.Matchs.Joue
{
    /// <summary>
    /// Classe du match en cours
    /// </summary>
    public partial class MatchJoue : Match
    {
        #region Méthodes publiques pour l'aggregate Match Joué en cours

        /// <summary>
        /// Met en place les positions des joueurs défenseurs en demi terrain
        /// </summary>
        /// <param name="_systemeAMettreEnPlace">Le système a mettre en place sur les deux côtés</param>
        public void MettreEnPlaceLesDefenseurs(Systeme _systemeAMettreEnPlace)
        {
            try
            {
                // Each of the five court players of the defending team gets one defence objective,
                // built from the TypeDefense code and his DefenseurPoste.
                int numeroEquipeQuiDefend = GetRangEquipeQuiDefend();

                for (int indexJoueur = 0; indexJoueur < 5; indexJoueur++)
                {
                    FondamentalDefensif systemeDeDefense = null;
                    switch (Equipes[numeroEquipeQuiDefend].TypeDefense)
                    {
                        case 0:
                            systemeDeDefense = new IndivDemiTerrain
                            {
                                JoueurSurLequelJeDefend = Equipes[numeroEquipeQuiDefend].Joueurs[indexJoueur].DefenseurPoste
                            };
                            break;
                        case 1:
                            systemeDeDefense = new IndivToutTerrain
                            {
                                JoueurSurLequelJeDefend = Equipes[numeroEquipeQuiDefend].Joueurs[indexJoueur].DefenseurPoste
                            };
                            break;
                        case 4:
                            systemeDeDefense = new Zone131
                            {
                                PosteDeDefense = Equipes[numeroEquipeQuiDefend].Joueurs[indexJoueur].DefenseurPoste
                            };
                            break;
                        case 2:
                            systemeDeDefense = new Zone23
                            {
                                PosteDeDefense = Equipes[numeroEquipeQuiDefend].Joueurs[indexJoueur].DefenseurPoste
                            };
                            break;
                        case 3:
                            systemeDeDefense = new Zone32
                            {
                                PosteDeDefense = Equipes[numeroEquipeQuiDefend].Joueurs[indexJoueur].DefenseurPoste
                            };
                            break;
                        case 5:
                            systemeDeDefense = new ZonePress
                            {
                                PosteDeDefense = Equipes[numeroEquipeQuiDefend].Joueurs[indexJoueur].DefenseurPoste
                            };
                            break;
                        // An unknown TypeDefense leaves the element null, and the objective is
                        // still added with nothing to do.
                        default:
                            break;
                    }
                    ObjectifARealiser objectif = new ObjectifARealiser
                    {
                        ElementDESystemeAAccomplir = systemeDeDefense,
                        EstAtteint = false
                    };

                    Equipes[numeroEquipeQuiDefend].Joueurs[indexJoueur].AjouterObjectifARealiser(objectif);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Met en place les positions des joueurs attaquants en demi terrain
        /// <param name="_systemeAMettreEnPlace">Le systeme à mettre en place en attaque</param>
        /// </summary>
        private void MettreEnPlaceLesAttaquants(Systeme _systemeAMettreEnPlace)
        {
            try
            {
                int numeroEquipeQuiAttaque = GetRangEquipeQuiALaBalle();

                // Index 0 of ObjectifsJoueurs holds the coaches' sequence. Index i is for player i
                // - 1.
                List<ObjectifARealiser>[] ObjectifAVenir = _systemeAMettreEnPlace.ListeSequencesSysteme.ObjectifsJoueurs;

                //On ignore la première entrée du tableau qui concerne les coachs
                for (int i = 1; i < ObjectifAVenir.Length; i++)
                {
                    for (int j = 0; j < ObjectifAVenir[i].Count; j++)
                    {
                        ObjectifARealiser objectif = ObjectifAVenir[i][j];
                        // Each objective is a mirrored copy, so the shared system definition is
                        // never changed.
                        Equipes[numeroEquipeQuiAttaque].Joueurs[i - 1].AjouterObjectifARealiser(InverserLesCoordonnees(objectif));
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Inverser des objectifs offensifs pour pouvoir les mettre en place de l'autre côté du terrain
        /// </summary>
        /// <param name="_objectifDeBase">L'objectif de base à inverser</param>
        /// <returns>Un objectif de base inversé</returns>
        private ObjectifARealiser InverserLesCoordonnees(ObjectifARealiser _objectifDeBase)
        {
            ObjectifARealiser nouvel = ObjectifARealiser.GetCopyObjectif(_objectifDeBase);
            try
            {
                // Coordinates are mirrored only when Score.IsDroite is set, and only for offensive
                // moves with or without the ball. Other elements are copied unchanged.
                if (Score.IsDroite)
                {
                    if (nouvel.ElementDESystemeAAccomplir is DeplacementOffensifAvecBallon)
                    {
                        ((DeplacementOffensifAvecBallon)nouvel.ElementDESystemeAAccomplir).PositionAAtteindre =
                            InverserCoordonnees(new Position(((DeplacementOffensifAvecBallon)nouvel.ElementDESystemeAAccomplir).PositionAAtteindre), false);
                    }
                    else if (nouvel.ElementDESystemeAAccomplir is DeplacementOffensifSansBallon)
                    {
                        ((DeplacementOffensifSansBallon)nouvel.ElementDESystemeAAccomplir).PositionAAtteindre =
                            InverserCoordonnees(new Position(((DeplacementOffensifSansBallon)nouvel.ElementDESystemeAAccomplir).PositionAAtteindre), false);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nouvel;
        }

        /// <summary>
        /// Ajout des positions d'attente poue les remplacants en bord de terrain 
        /// </summary>
        public void AjouterUnePositionAuxRemplacants()
        {
            try
            {
                //1ère étape on ajoute aux équipes remplacantes des positions communes partout dans l'historique
                for (int i = 0; i < 2; i++)
                {
                    // Indexes 5 and up are the bench. Each substitute gets a seat by his rank,
                    // mirrored on X for team 1 so the benches face each other.
                    for (int j = 5; j < Equipes[i].NbJoueur; j++)
                    {
                        Position positionDepartRemplacant = Positions_CONSTANTES.GetPositionRemplacantFromRang(j);
                        if (i == 1)
                        {
                            positionDepartRemplacant = InverserCoordonneesX(positionDepartRemplacant, false);
                        }

                        // The arrival point is the seat moved 100 units in Y. It is passed as the
                        // end position of the waiting state.
                        Position positionArriveeRemplacant = new Position(positionDepartRemplacant.X, positionDepartRemplacant.Y + 100d);

                        Equipes[i].Joueurs[j].AjouterPosition(positionDepartRemplacant, positionArriveeRemplacant, new AttendreRemplacant());
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ajout des positions d'attente poue les coachs en bord de terrain 
        /// </summary>
        public void AjouterUnePositionAuxCoachs()
        {
            try
            {
                for (int i = 0; i < 2; i++)
                {
                    // Team 1's coach is placed at the head-coach spot mirrored on X.
                    Position positionDepartCoach = Positions_CONSTANTES.PositionHeadCoach;
                    if (i == 1)
                    {
                        positionDepartCoach = InverserCoordonneesX(positionDepartCoach, false);
                    }

                    Position positionArriveeCoach = new Position(positionDepartCoach.X, positionDepartCoach.Y + 100d);

                    Equipes[i].Coach.IsCoachSittingNow = true;
                    Equipes[i].Coach.SittingPosition = positionDepartCoach;

                    Equipes[i].Coach.AjouterPosition(positionDepartCoach, positionArriveeCoach, new AttendreSansBallonCoachAssis());

                    // The first sitting wait lasts a random 60 to 120 s. It is not strict, so it
                    // can be cut short.
                    Equipes[i].Coach.AjouterObjectifARealiser(new ObjectifARealiser()
                    {
                        ElementDESystemeAAccomplir = new AttendreSansBallonCoachAssis() { AttenteEffectueeEnMs = 0, DureeAttenteEnMs = Aleatoire.Next(60000, 120000), IsAttenteStricte = false },
                        EstAtteint = false
                    });
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Suppression de tous les objectifs suivants aux joueurs
        /// </summary>
        public void SupprimerTousLesObjectifsSuivants(ReqFaitTonBoulotJoueur req, bool supprimer_premier_objectif_concerne, bool supprimer_premier_objectif_autres)
        {
            try
            { 
                for (int i = 0; i < 5; i++)
                {
                    // Players are matched by IdJoueur, so the one concerned gets its own flag for
                    // his first objective, and his four teammates get the other flag.
                    if (req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur == req.Parent.Equipes[(int)req.RangEquipeDuJoueurConcerne].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur)
                    {
                        req.Parent.Equipes[(int)req.RangEquipeDuJoueurConcerne].Joueurs[i].SupprimerLesObjectifsSuivants(supprimer_premier_objectif_concerne);
                    }
                    else
                    {
                        req.Parent.Equipes[(int)req.RangEquipeDuJoueurConcerne].Joueurs[i].SupprimerLesObjectifsSuivants(supprimer_premier_objectif_autres);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Suppression de tous les objectifs suivants aux joueurs
        /// </summary>
        public void SupprimerTousLesObjectifsSuivants(bool supprimer_premier_objectif)
        {
            try
            {
                for (int i = 0; i < 5; i++)
                {
                    // Only the five court players of the team with the ball are cleared.
                    Equipes[(int)GetRangEquipeQuiALaBalle()].Joueurs[i].SupprimerLesObjectifsSuivants(supprimer_premier_objectif);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Méthode qui va gérer le tick en cours et appliquer les evenements en cours
        /// </summary>
        /// <param name="tick_actuel">Le tick actuel dans lequel on se trouve</param>
        public void GererLesEvenements(int tick_actuel)
        {
            try
            {
                //Applique puis efface les evenements du tick en cours
                while (ListeDesEvenements.Count > 0 && ListeDesEvenements[0].TickSurLequelJeMApplique == tick_actuel)
                {
                    // The event is applied before it is removed, so an event that adds events
                    // while being applied still sees itself at index 0.
                    ListeDesEvenements[0].AppliquerLEvenement(this);
                    ListeDesEvenements.RemoveAt(0);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Dans le cas d'une fin de match par fourfait ou mettre en place une position de fin de match
        /// </summary>
        private void DoitOnTerminerLeMatchParForfait()
        {
            // Home is checked first, so if both teams drop below five at once, the forfeit goes
            // against home.
            VerifierSiUneEquipeNePeutPlusJouer(0);
            VerifierSiUneEquipeNePeutPlusJouer(1);
        }

        /// <summary>
        /// Méthode qui va vérifier si le match compte encore assez de joueurs en état de jouer pour terminer le match
        /// </summary>
        /// <param name="equipe_qui_perdrait_le_match"></param>
        private void VerifierSiUneEquipeNePeutPlusJouer(int equipe_qui_perdrait_le_match)
        {
            try
            {
                // The check is skipped once the game is over, state 5 or a forfeit, so the first
                // forfeit found is never overwritten.
                if (EtatDuMatch != 5
                    && EtatDuMatch != CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY
                    && EtatDuMatch != CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME)
                {
                    int nb_joueur_apte_jouer = 0;
                    for (int joueur = 0; joueur < Equipes[equipe_qui_perdrait_le_match].NbJoueur; joueur++)
                    {
                        //si il est expulsé ou blessé on est pas  compte
                        if (Equipes[equipe_qui_perdrait_le_match].Joueurs[joueur] != null
                            && Equipes[equipe_qui_perdrait_le_match].Joueurs[joueur].Stats.Fautes < Score.FauteMax
                            && Equipes[equipe_qui_perdrait_le_match].Joueurs[joueur].Blesse < 2)
                        {
                            nb_joueur_apte_jouer++;
                        }
                    }

                    //si il y a pas assez de joueur valide en état de jouer alors l'équipe concernée perd le match par forfait
                    if (nb_joueur_apte_jouer < 5)
                    {
                        if (equipe_qui_perdrait_le_match == 0)
                        {
                            EtatDuMatch = CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME;
                        }
                        else
                        {
                            EtatDuMatch = CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ajouter un bruitage spécifique au match
        /// </summary>
        /// <param name="encours">Le tick du bruitage</param>
        /// <param name="type">Le type du bruitage</param>
        /// <param name="tag">un tag specifique à certains bruitages</param>
        public void AjouterUnBruitage(int encours, Bruitage.TypeDeBruitage type, object tag = null)
        {
            try
            {
                // Sounds are stored with their tick and played later. Any tag, such as a referee
                // number, travels with them unchanged.
                ListeDesBruitages.Add(new Bruitage
                {
                    TypeDeBruitageAFaire = type,
                    EnCoursDuBruitage = encours,
                    Tag = tag
                });
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Rechercher l'arbitre officiel qui doit s'occuper de la prochaine faute à sifflet
        /// </summary>
        /// <returns></returns>
        public ArbitreMatch RechercherLArbitreQuiVaSiffler(ActionTerminee action_qui_entraine_le_sifflet)
        {
            ArbitreMatch arbitre_trouve = Arbitres[0];
            try
            {
                // This starting distance acts as infinity. A referee 10000 or more units away is
                // never picked, and then Arbitres[0] is returned.
                double distance_max = 10000;

                // The ball is the default spot. Offensive fouls, injuries, fouls and travelling
                // use instead the last position of the player involved.
                Position position_action = BallonDuMatch.GetLastPosition();
                // FauteOffensive is tested before Faute, so a subtype, if it is one, gets its own
                // branch first.
                if(action_qui_entraine_le_sifflet is FauteOffensive)
                {
                    FauteOffensive fo_impliquee = (FauteOffensive)action_qui_entraine_le_sifflet;
                    // JoueurQuiFaitLaFaute is numbered from 1, so 1 is taken off to get the index
                    // in Joueurs.
                    position_action = Equipes[fo_impliquee.RangEquipeDuJoueurQuiFaitLaFaute].Joueurs[fo_impliquee.JoueurQuiFaitLaFaute - 1].GetLastPosition();
                }
                else if (action_qui_entraine_le_sifflet is Blessure)
                {
                    Blessure bless_impliquee = (Blessure)action_qui_entraine_le_sifflet;
                    position_action = Equipes[bless_impliquee.RangEquipeDuJoueurQuiSeBlesse].Joueurs[bless_impliquee.JoueurQuiSeBlesse - 1].GetLastPosition();
                }
                else if (action_qui_entraine_le_sifflet is Faute)
                {
                    Faute f_impliquee = (Faute)action_qui_entraine_le_sifflet;
                    position_action = Equipes[f_impliquee.RangEquipeDuJoueurQuiFaitLaFaute].Joueurs[f_impliquee.JoueurQuiFaitLaFaute - 1].GetLastPosition();
                }
                else if (action_qui_entraine_le_sifflet is Marcher)
                {
                    Marcher m_impliquee = (Marcher)action_qui_entraine_le_sifflet;
                    position_action = Equipes[m_impliquee.RangEquipeDuJoueurQuiPerdLaBalle].Joueurs[m_impliquee.JoueurQuiPerdLaBalle - 1].GetLastPosition();
                }

                for (int arb = 0; arb < Arbitres.Count; arb++)
                {
                    double distance_entre_arbitre_et_ballon = Position.RetourneDistanceEntreDeuxPositions(Arbitres[arb].GetLastPosition(), position_action);
                    // The comparison is strict, so in a tie the first referee in the list wins.
                    if (distance_entre_arbitre_et_ballon < distance_max)
                    {
                        distance_max = distance_entre_arbitre_et_ballon;
                        arbitre_trouve = Arbitres[arb];
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return arbitre_trouve;
        }

        /// <summary>
        /// Rechercher l'arbitre qui est le plus proche de la balle
        /// </summary>
        /// <returns></returns>
        public ArbitreMatch RechercherLArbitreLePlusProcheDeLaBalle()
        {
            ArbitreMatch arbitre_trouve = Arbitres[0];
            try
            {
                double distance_max = 10000;

                Position position_action = BallonDuMatch.GetLastPosition();

                for (int arb = 0; arb < Arbitres.Count; arb++)
                {
                    double distance_entre_arbitre_et_ballon = Position.RetourneDistanceEntreDeuxPositions(Arbitres[arb].GetLastPosition(), position_action);
                    if (distance_entre_arbitre_et_ballon < distance_max)
                    {
                        distance_max = distance_entre_arbitre_et_ballon;
                        arbitre_trouve = Arbitres[arb];
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return arbitre_trouve;
        }

        /// <summary>
        /// Ajouter un coup de sifflet d'un arbitre sur une action donnée en fonction du temps passé sur l'action donnée
        /// </summary>
        /// <param name="arbitre">L'arbitre qui siffle</param>
        /// <param name="encours_sifflet">L'endroit ou le sifflet arrive</param>
        /// <param name="encours_minimum">L'endroit minimum ou la position ou le sifflet doit démarrer</param>
        /// <param name="positionARegarder">Position sur laquelle l'arbitre doit regarder</param>
        public void AjouterUnCoupDeSifflet(ArbitreMatch arbitre, int encours_sifflet, int encours_minimum, Position positionARegarder)
        {
            SifflerArbitre siffler = new SifflerArbitre(new Position(positionARegarder));

            AjouterUnCoupDeSifflet(arbitre, encours_sifflet, encours_minimum, siffler);
        }

        /// <summary>
        /// Ajouter un coup de sifflet de faute d'un arbitre sur une action donnée en fonction du temps passé sur l'action donnée
        /// </summary>
        /// <param name="arbitre">L'arbitre qui siffle</param>
        /// <param name="encours_sifflet">L'endroit ou le sifflet arrive</param>
        /// <param name="encours_minimum">L'endroit minimum ou la position ou le sifflet doit démarrer</param>
        /// <param name="joueurConcerne">Le joueur concerné par la faute</param>
        public void AjouterUnCoupDeSiffletFaute(ArbitreMatch arbitre, int encours_sifflet, int encours_minimum, JoueurMatchJoue joueurConcerne)
        {
            SifflerFauteArbitre siffler = new SifflerFauteArbitre(joueurConcerne);

            AjouterUnCoupDeSifflet(arbitre, encours_sifflet, encours_minimum, siffler);
        }

        /// <summary>
        /// Ajouter un coup de sifflet d'un arbitre sur une action donnée en fonction du temps passé sur l'action donnée
        /// </summary>
        /// <param name="arbitreMatch">L'arbitre qui siffle</param>
        /// <param name="encours_sifflet">L'endroit ou le sifflet arrive</param>
        /// <param name="siffler">Le fondamentaArbitre associé</param>
        private void AjouterUnCoupDeSifflet(ArbitreMatch arbitreMatch, int encours_sifflet, int encours_minimum, FondamentalArbitre siffler)
        {
            try
            {
                int currentEnCours = BallonDuMatch.GetEnCours();

                // The whistle is shown 300 ms of ticks before the tick it sounds on, so the
                // referee's action starts early. For example, with a 50 ms tick this gives 6 ticks
                // of lead.
                int ticksAvantSifflet = Convert.ToInt32(300d / Systemes_CONSTANTES.INTERVAL_TICK);
                // If that lead would start before encours_minimum, the whistle is pushed back so
                // the action starts exactly at encours_minimum and the sound follows
                // ticksAvantSifflet later.
                if (encours_sifflet - ticksAvantSifflet < encours_minimum)
                {
                    encours_sifflet = encours_minimum + ticksAvantSifflet;
                }

                // This is the last tick the whistle action covers: its start plus the time the
                // referee needs from his last position.
                int duree_de_la_faute = encours_sifflet - ticksAvantSifflet + siffler.DureeElementEnTicks(arbitreMatch.GetLastPosition());

                // Every timeline is extended up to the end of the whistle first. Otherwise
                // GetEtatFromTicks below would ask for ticks that do not exist yet.
                if (duree_de_la_faute > currentEnCours)
                {
                    //D'abord rattraper le retard
                    Position_Utils.RemettreToutLeMondeALaMemePosition(duree_de_la_faute - currentEnCours, true, this, true, true);
                }

                // This overwrites the action of states already recorded. It moves no position, so
                // the referee stays where the timeline had him.
                for (int encours = encours_sifflet - ticksAvantSifflet; encours <= duree_de_la_faute; encours++)
                {
                    arbitreMatch.GetEtatFromTicks(encours).ActionAssociee = siffler;
                }
                // The sound is tagged with the referee's number so the right official plays it,
                // and it is placed on the whistle tick rather than the start of the action.
                AjouterUnBruitage(encours_sifflet, Bruitage.TypeDeBruitage.SIFFLET_FAUTE, arbitreMatch.NumeroArbitre);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ajouter un objectif à réaliser au près d'un arbitre
        /// </summary>
        /// <param name="arbitreQuiAnnonce">L'arbitre qui doit accomplir l'objectif</param>
        /// <param name="annonceArbitre">L'objectif à accomplir</param>
        public void AjouterAnnonceArbitre(ArbitreMatch arbitreQuiAnnonce, AnnonceArbitre annonceArbitre)
        {
            try
            {
                // Referee objectives are reset before the new ones are queued, so the trip, the
                // announcement and the return trip are what he does next.
                RemettreAZeroLesObjectifsDesArbitres();

                // A simulated game plays no referee announcements, so no objective is queued for
                // it.
                if (!IsGameSimulated)
                {
                    bool annoncesTableDeMarque = false;
                    
                    if (annonceArbitre.IsAnnonceScoreTable && !IsGameSimulated)
                    {
                        Position positionArbitreCourante = arbitreQuiAnnonce.GetLastPosition();

                        //Aller près de la table de marque pour annoncer le score
                        Position positionTableMarque = new Position(Terrain_CONSTANTES.POSITION_TABLE_DE_MARQUE);
                        // If the referee stands less than 8 units beyond the table in Y, he walks
                        // straight across at his own height. Otherwise he stops 8 units past the
                        // table.
                        if (positionArbitreCourante.Y < positionTableMarque.Y + 8)
                        {
                            //Aller au plus juste si l'arbitre siffle juste au dessus de la table de marque et qu'il est plus haut que celle ci
                            positionTableMarque.Y = positionArbitreCourante.Y;
                        }
                        else
                        {
                            positionTableMarque.Y += 8;
                        }

                        DeplacementSansBallonArbitre dplactableDeMarque = new DeplacementSansBallonArbitre(true)
                        {
                            CanBeDeleted = false,
                            PositionAAtteindre = positionTableMarque,
                            VitesseDeDeplacement = 3
                        };

                        arbitreQuiAnnonce.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = dplactableDeMarque });

                        annoncesTableDeMarque = true;
                    }

                    //ajouter l'objectif
                    arbitreQuiAnnonce.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = annonceArbitre });

                    // After a scoring-table announcement, a return trip is queued. The speed
                    // worked out by PositionALaquelleDoitEtreLArbitre through ref is not used; the
                    // trip always moves at speed 3.
                    if (annoncesTableDeMarque)
                    {
                        byte vitesse = 3;
                        Position positionALaquelleDoitEtreLArbitre = PositionALaquelleDoitEtreLArbitre(arbitreQuiAnnonce, ref vitesse);

                        DeplacementSansBallonArbitre deplactableDeMarque = new DeplacementSansBallonArbitre(true)
                        {
                            CanBeDeleted = false,
                            PositionAAtteindre = positionALaquelleDoitEtreLArbitre,
                            VitesseDeDeplacement = 3
                        };

                        arbitreQuiAnnonce.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = deplactableDeMarque });
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Effectue les annonces en attente des arbitres
        /// </summary>
        /// <param name="egaliser_en_cours">Indique s'il faut egaliser en cours avec les arbitres</param>
        public void EffectuerLesAnnoncesDesArbitres(bool egaliser_en_cours = false)
        {
            try
            {
                if (ActionPrecedente == null)
                {
                    for (int a = 0; a < Arbitres.Count; a++)
                    {
                        ObjectifARealiser objectif = Arbitres[a].GetObjectifARealiserEnCours();
                        // Only referee objectives marked as non-deletable, such as announcements
                        // and trips to the scoring table, are run here. The loop stops at the
                        // first other objective or when the queue is empty.
                        while (objectif != null
                                && (objectif.ElementDESystemeAAccomplir is FondamentalArbitre
                                && !((FondamentalArbitre)objectif.ElementDESystemeAAccomplir).CanBeDeleted))
                        {
                            ReqFaitTonBoulotArbitre req = new ReqFaitTonBoulotArbitre
                            {
                                Parent = this
                            };
                            req.JoueursSurLeTerrain = GetJoueursSurLeTerrain();
                            req.ArbitreConcerne = Arbitres[a];

                            bool objectifAtteints = false;
                            // The objective is run again and again in one call until it reports
                            // itself reached. An objective that is never reached keeps this loop
                            // spinning forever.
                            while (!objectifAtteints)
                            {
                                objectifAtteints = objectif.ElementDESystemeAAccomplir.FaisTonBoulot(req).IsAtteint;
                            }

                            // The objective must be ended before the next is read, or
                            // GetObjectifARealiserEnCours would give back the same one.
                            req.ArbitreConcerne.TerminerLObjectifEnCours();

                            objectif = Arbitres[a].GetObjectifARealiserEnCours();
                        }
                    }

                    // Once the announcements are played out, the referee who went furthest sets
                    // the tick every other timeline is padded up to.
                    if (egaliser_en_cours)
                    {
                        //Déterminer le max en cours
                        int enCoursTrouveMax = 0;
                        Position positionArbitre = null;

                        for (int i = 0; i < Arbitres.Count; i++)
                        {
                            int enCoursTemp = Arbitres[i].GetEnCours();
                            // The comparison is strict, so if no referee is past tick 0,
                            // positionArbitre stays null and the padding below uses a null target
                            // position.
                            if (enCoursTemp > enCoursTrouveMax)
                            {
                                enCoursTrouveMax = enCoursTemp;
                                positionArbitre = Arbitres[i].GetLastPosition();
                            }
                        }

                        //Egaliser avec les encours
                        EgaliserLesEncoursArbitres(enCoursTrouveMax, positionArbitre);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Méthode permettant d'egaliser les encours des arbitres en fonction du plus grand encours avec les autres joueurs
        /// </summary>
        /// <param name="encours_max">Le Plus grand encours actuel</param>
        /// <param name="positionArbitre">La position de l'arbitre associé</param>
        private void EgaliserLesEncoursArbitres(int encours_max, Position positionArbitre)
        {
            try
            {
                bool equipe_jaune = Score.IsDroite; 

                //Pour les joueurs on ajoute pour les équipes respectives une position d'attente avec balle pour l'équipe de départ et sans balle pour l'équipe d'arrivée
                for (int equipe = 0; equipe < 2; equipe++)
                {
                    for (int j = 0; j < Equipes[equipe].NbJoueur; j++)
                    {
                        bool doitAttendre = true;
                        // Every player timeline, bench included, is padded until it reaches
                        // encours_max, so all timelines end on the same tick.
                        while (Equipes[equipe].Joueurs[j].GetEnCours() < encours_max)
                        {
                            //Dans le cas des remplacants on les empeche de bouger
                            if (j > 4)
                            {
                                Position_Utils.RemettreALaMemePosition(Equipes[equipe].Joueurs[j]);
                            }
                            else
                            {
                                // A court player gets one wait-for-announcement state facing the
                                // referee. Later ticks only repeat that last state.
                                if (doitAttendre)
                                {
                                    EtatHumain dernierEtat = Equipes[equipe].Joueurs[j].GetLastEtat();
                                    Equipes[equipe].Joueurs[j].AjouterPosition(Equipes[equipe].Joueurs[j].GetLastPosition(), positionArbitre, new AttendreSansBallonAnnonceArbitre(positionArbitre));
                                    doitAttendre = false;
                                }
                                else
                                {
                                    Position_Utils.RemettreALaMemePosition(Equipes[equipe].Joueurs[j]);
                                }

                            }
                        }
                    }
                }

                //Pour le ballon on rajoute la dernière position connue
                while (BallonDuMatch.GetEnCours() < encours_max)
                {
                    BallonDuMatch.AjouterPosition(BallonDuMatch.GetLastEtat());
                }

                //Pour les arbitres on rajoute une position si besoin sans bouger
                for (int a = 0; a < Arbitres.Count; a++)
                {
                    IElementAction elem = Arbitres[a].GetLastEtat().ActionAssociee;
                    if (Arbitres[a].GetEnCours() < encours_max)
                    {
                        EtatHumain dernierEtat = Arbitres[a].GetLastEtat();
                        IElementAction nouvelleAction = elem;
                        Position positionDArrivee = positionArbitre;
                        // A referee who held the ball keeps it through a wait-with-ball action.
                        // Anyone else waits without it. Both waits are strict.
                        if (elem.DoitPossederLaBalle)
                        {
                            nouvelleAction = new AttendreAvecBallonArbitre(positionArbitre) { IsAttenteStricte = true };
                        }
                        else
                        {
                            nouvelleAction = new AttendreSansBallonArbitre() { IsAttenteStricte = true };
                        }

                        while (Arbitres[a].GetEnCours() < encours_max)
                        {
                            Arbitres[a].AjouterPosition(dernierEtat.PositionOuJeSuis, positionDArrivee, nouvelleAction);
                        }
                    }
                }

                //Pour les coachs on rajoute une position si besoin sans bouger
                for (int e = 0; e < Equipes.Length; e++)
                {
                    IElementAction elem = Equipes[e].Coach.GetLastEtat().ActionAssociee;
                    if (Equipes[e].Coach.GetEnCours() < encours_max)
                    {
                        EtatHumain dernierEtat = Equipes[e].Coach.GetLastEtat();
                        IElementAction nouvelleAction = elem;
                        Position positionDArrivee = positionArbitre;
                        // A coach who is already waiting keeps that same action. Any other coach
                        // starts a new sitting or standing wait that matches IsCoachSittingNow,
                        // lasting 60 to 90 s.
                        if (elem is AttendreSansBallonCoachAssis
                            || elem is AttendreSansBallonCoachDebout)
                        {
                            nouvelleAction = elem;
                        }
                        else
                        {
                            if (Equipes[e].Coach.IsCoachSittingNow)
                            {
                                nouvelleAction = new AttendreSansBallonCoachAssis() { IsAttenteStricte = false, DureeAttenteEnMs = Aleatoire.Next(60000, 90000) };
                            }
                            else
                            {
                                nouvelleAction = new AttendreSansBallonCoachDebout() { IsAttenteStricte = false, DureeAttenteEnMs = Aleatoire.Next(60000, 90000) };
                            }
                        }

                        while (Equipes[e].Coach.GetEnCours() < encours_max)
                        {
                            Equipes[e].Coach.AjouterPosition(dernierEtat.PositionOuJeSuis, positionDArrivee, nouvelleAction);
                        }
                    }
                }
                //Pour le Score rajouter des positions si besoin 
                while (Score.GetEnCoursEtats() < encours_max)
                {
                    //Ajout etat du score similaire
                    Score.AjouterEtatScoreActuel();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "MatchJoue > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion
    }
}
