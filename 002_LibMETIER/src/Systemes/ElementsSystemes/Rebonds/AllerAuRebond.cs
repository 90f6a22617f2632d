using System;
using CSTransverse = LibTRANSVERSE.Classes;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Rebonds
{
    /// <summary>
    /// Fondamental Aller au rebond (qui est issu de Aider au rebond)
    /// </summary>
    public class AllerAuRebond: FondamentalBasket
    {
        #region Attributs
        /// <summary>
        /// Le nom de la classe
        /// </summary>
        private const String nomClasse = "AllerAuRebond";

        /// <summary>
        /// La position vers laquelle je dois aller
        /// </summary>
        private CSTransverse.Position _positionObjectif;

        /// <summary>
        /// Le panier que je dois regarder
        /// </summary>
        private CSTransverse.Position _positionPanier;

        /// <summary>
        /// La valeur de l'action où on atteind le point
        /// </summary>
        private Int32 _encoursFinCourse;

        /// <summary>
        /// La vitesse de déplacement du joueur
        /// </summary>
        private Byte _vitesseDeDeplacement;

        /// <summary>
        /// Est-ce qu'il est offensif ?
        /// </summary>
        private Boolean _isAttaquant;
        #endregion

        #region Constructeurs
        /// <summary>
        /// Constructs the move for one player. The target point and the speed are only set on the
        /// first call to FaisTonBoulot or FaisTonBoulotRapidement, so until then the objective is
        /// null.
        /// </summary>
        public AllerAuRebond(Boolean isAttaquant, CSTransverse.Position positionPanier)
        {
            this._isAttaquant = isAttaquant;
            this._positionPanier = positionPanier;
        }
        #endregion

        #region Méthodes

        #region Fondamental

        #region Méthodes
        /// <summary>
        /// Méthode qui permet de faire son boulot
        /// </summary>
        /// <param name="reqFaitTonBoulot">La requete transmise au fondamental</param>
        /// <returns>La reponse de l'execution du boulot</returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot reqFaitTonBoulot)
        {
            // On recupere le joueur qui est concerné par la requete
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot; 

            // Cree la reponse
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(reqFaitTonBoulot);

            try
            {
                // On recupere la position du joueur
                CSTransverse.Position positionDuJoueur = req.JoueurConcerne.GetLastPosition();

                // The target is computed once, from where the player stands at the first call.
                // Later iterations keep the same objective even though the player has moved since.
                if (this.NombreIterations == 0)
                {
                    // On determine la position a atteindre
                    DeterminerLaPositionAAtteindre(this._positionPanier, positionDuJoueur, req.Parent.Score.IsDroite);
                }

                // On determine son deplacement
                CSTransverse.Position positionChoisie = Position_Utils.GetPositionDeplacement(req, this._positionObjectif, this._vitesseDeDeplacement, false, false);

                // This is the point the player faces for this step. When the path finder has at
                // least two points left, it is the centre of the second-to-last cell. Otherwise it
                // is a copy of the objective, so the player always faces somewhere.
                CSTransverse.Position positionAPasserDansLeDesesperant = null;

                if (req.JoueurConcerne.PathFinderObjet != null && req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre != null && req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 1)
                    positionAPasserDansLeDesesperant = Position_Utils.RetournerLeCentreDUneCase(req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].X,
                                                                                                        req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].Y);
                else
                    positionAPasserDansLeDesesperant = new LibTRANSVERSE.Classes.Position(this._positionObjectif);

                // on le met a sa nouvelle position
                req.JoueurConcerne.AjouterPosition(positionChoisie, positionAPasserDansLeDesesperant, this);

                // Fatigue is charged for the distance actually covered in this step, not for the
                // distance still left to the objective.
                this.FatiguerLeJoueur(req, LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(positionDuJoueur, positionChoisie));

                ++this.NombreIterations;

                // Within 0.2 of the objective, the tick reached is recorded. GetAnimationAssociee
                // switches from running to waiting after that tick. While the value stays 0, the
                // running animation is shown.
                if (Position_Utils.IsPositionAcceptable(this._positionObjectif, positionChoisie, 0.2))
                {
                    this._encoursFinCourse = req.JoueurConcerne.GetEnCours();
                }   
            }
            catch (Exception E)
            {
                Monitoring.Exception(E, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }

            return rep;
        }

        /// <summary>
        /// Methode qui permet de faire son boulot rapidement
        /// </summary>
        /// <param name="reqFaitTonBoulot">La requete transmise au fondamental</param>
        /// <param name="duree_action_avant">la durée de l'action avant</param>
        /// <param name="duree_de_l_action_en_ticks">La dure de l'action en cele (reponse)</param>
        /// <returns>La reponse réspectant la demande</returns>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref Int32 duree_de_l_action_en_ticks)
        {
            // On recupere le joueur qui est concerné par la requete
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            // Cree la reponse
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(reqFaitTonBoulot);

            try
            {
                // On recupere la position du joueur
                CSTransverse.Position positionDuJoueur = req.JoueurConcerne.GetLastPosition();

                CSTransverse.Position positionRegardee = this._positionPanier;

                // On determine la position a atteindre
                if (NombreIterations == 0)
                {
                    // There is no step-by-step move here. The player is placed on the objective at
                    // once and faces the basket, not a path point.
                    DeterminerLaPositionAAtteindre(this._positionPanier, positionDuJoueur, req.Parent.Score.IsDroite);
                }

                // On le met directement a sa cible
                req.JoueurConcerne.AjouterPosition(this._positionObjectif, positionRegardee, this);

                // Fatigue covers the whole distance to the objective in one charge. Unlike
                // FaisTonBoulot, _encoursFinCourse is never set here.
                this.FatiguerLeJoueur(req, LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(positionDuJoueur, this._positionObjectif));

            }
            catch (Exception E)
            {
                Monitoring.Exception(E, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }

            return rep;
        }

        /// <summary>
        /// Methode qui permet de d'obtenir la position à atteindre
        /// </summary>
        /// <param name="positionPanier">La position du panier à atteindre</param>
        /// <param name="positionActuelleDuJoueur">Bu joueur</param>
        /// <param name="droite">Le sens dans laquelle je regarde</param>
        private void DeterminerLaPositionAAtteindre(CSTransverse.Position positionPanier, CSTransverse.Position positionActuelleDuJoueur, Boolean droite)
        {
            // Shifts the player's position toward the basket, using a 0.8 factor and the attacking
            // side. The exact meaning of the factor depends on DecalerPositionSelonNorme.
            this._positionObjectif = CSTransverse.Position.DecalerPositionSelonNorme(positionActuelleDuJoueur, positionPanier, 0.8, droite);

            // Speed index 4 is the highest index handled by GetAnimationAssociee, which maps it to
            // the fast-run animation.
            this._vitesseDeDeplacement = 4;
        }

        /// <summary>
        /// Méthode qui renvoie l'animation associée à l'action
        /// </summary>
        /// <param name="humain">L'humain concernée</param>
        /// <param name="matchParent">Le match en cours</param>
        /// <param name="match_en_cours">La valeur de l'iteration actuelle</param>
        /// <returns>L'animation associée</returns>
        public override CSTransverse.AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            CSTransverse.AnimationDetails animationChoisie = null;

            float vitesse = 1;

            try
            {
                // The player is still running while no arrival tick has been recorded (0) or the
                // requested tick comes before it. After that, they wait facing the basket.
                if (this._encoursFinCourse == 0 || match_en_cours < this._encoursFinCourse)
                {
                    Double vitesse_calc = Systemes_CONSTANTES.GetVitesseMs(this._vitesseDeDeplacement);

                    // Speed is matched by comparing the value in m/s against each speed index. If
                    // it matches none of them, animationChoisie stays null and the speed stays 1.
                    if (vitesse_calc == Systemes_CONSTANTES.GetVitesseMs(0))
                    {
                        animationChoisie = Representations_CONSTANTES.MarcheSansBallon;
                        // Each divisor scales the animation's playback speed to the movement
                        // speed. For example, with index 4 the rate is GetVitesseMs(4)/6.1.
                        vitesse = (float)vitesse_calc / 1.5f;
                    }
                    else if (vitesse_calc == Systemes_CONSTANTES.GetVitesseMs(1))
                    {
                        animationChoisie = Representations_CONSTANTES.CourseLenteSansBallon;
                        vitesse = (float)vitesse_calc / 2f;
                    }
                    else if (vitesse_calc == Systemes_CONSTANTES.GetVitesseMs(2))
                    {
                        animationChoisie = Representations_CONSTANTES.CourseNormaleSansBallon;
                        vitesse = (float)vitesse_calc / 3.2f;
                    }
                    else if (vitesse_calc == Systemes_CONSTANTES.GetVitesseMs(3))
                    {
                        animationChoisie = Representations_CONSTANTES.CourseNormaleSansBallon;
                        vitesse = (float)vitesse_calc / 4.8f;
                    }
                    else if (vitesse_calc == Systemes_CONSTANTES.GetVitesseMs(4))
                    {
                        animationChoisie = Representations_CONSTANTES.CourseRapideSansBallon;
                        vitesse = (float)vitesse_calc / 6.1f;
                    }
                }
                else
                {
                    // The waiting animation differs for attackers and defenders, following the
                    // flag given to the constructor.
                    if (this._isAttaquant)
                    {
                        animationChoisie = Representations_CONSTANTES.AttendreSansBallon;
                    }
                    else
                    {
                        animationChoisie = Representations_CONSTANTES.AttendreSansBallonDef;
                    }
                }
            }
            catch (Exception E)
            {
                Monitoring.Exception(E, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));

            }

            return new CSTransverse.AnimationToDisplay(animationChoisie, vitesse, this._positionPanier);
        }
        #endregion

        #endregion

        #region Autres methodes

        /// <summary>
        /// Méthode statique qui permet d'envoyer tous les joueurs ( ou coach/arbitre) au rebond
        /// </summary>
        /// <param name="matchParent">Le match en cours</param>
        /// <param name="rangEquipeQuiAttaque">Le rang de l'equipe qui attaque</param>
        /// <param name="rangJoueurQuiTire">Le rang du joueur qui atteint le panier</param>
        /// <param name="nb_cycles_trajectoire_tirs">Le nombre de cycles pendant lequel l'action de trajectoire du tireur a été réalisée</param>
        /// <param name="nb_cycles_apres_trajectoires">Le nombre de cycles pendant lequel l'action post trajectoire a été réalisée</param>
        public static void EnvoyerLesJoueursAuRebond(MatchJoue matchParent, Byte rangEquipeQuiAttaque, Int32 rangJoueurQuiTire, Int32 nb_cycles_trajectoire_tirs, Int32 nb_cycles_apres_trajectoires)
        {
            try
            {
                // The rebound is only prepared when more than 5 cycles separate the shot
                // trajectory from what follows. Otherwise everyone is simply realigned over the
                // trajectory cycles.
                if (nb_cycles_trajectoire_tirs - nb_cycles_apres_trajectoires > 5)
                {
                    Byte rangEquipeQuiNeDefendPas = Match.GetEquipeAutre(rangEquipeQuiAttaque);

                    LibTRANSVERSE.Classes.Position positionCible = matchParent.GetPositionCible(matchParent.Score.IsDroite);

                    // Records which attacking slots (0 to 4) were sent to the basket. Defenders
                    // assigned to those slots then follow them.
                    Boolean[] tableauOuOnAEnvoyeLesDef = new Boolean[5];

                    ObjectifARealiser nouvelObjectif = null;

                    // A single request object is reused for every player. Only JoueurConcerne
                    // changes between calls.
                    ReqFaitTonBoulotJoueur reqQuiVaNous_servir_pour_chaque_boulot = new ReqFaitTonBoulotJoueur();

                    reqQuiVaNous_servir_pour_chaque_boulot.Parent = matchParent;

                    // on parcours les joueurs
                    for (Int32 i = 0; i < 5; i++)
                    {
                        // The shooter gets no new objective.
                        if (i != rangJoueurQuiTire)
                        {
                            LibTRANSVERSE.Classes.Position positionJoueur = matchParent.Equipes[rangEquipeQuiAttaque].Joueurs[i].CurrentPosition;

                            Boolean doitBougerJoueur = false;

                            Double norme = LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(positionJoueur, positionCible);

                            // Slots 1 and 2 move only when between 1.3 and 3.5 from the basket.
                            // Slot 3 moves when between 1.3 and 6. Every other slot moves once
                            // beyond 1.3. A player already within 1.3 waits instead.
                            if (i == 1 || i == 2)
                            {
                                if (norme < 3.5 && norme > 1.3)
                                {
                                    // Si il s'agit des ailiers, on limite la norme maximale (on considere mal le rebond)
                                    doitBougerJoueur = true;
                                }
                            }
                            else if (i == 3)
                            {
                                if (norme < 6 && norme > 1.3)
                                {
                                    // Si il s'agit du trois points large, la norme maximale est plus grande
                                    doitBougerJoueur = true;
                                }
                            }
                            else
                            {
                                if (norme > 1.3)
                                {
                                    // Sinon il est loin du cercle, il doit bouger a tous les coups
                                    doitBougerJoueur = true;
                                }
                            }

                            if (doitBougerJoueur)
                            {
                                tableauOuOnAEnvoyeLesDef[i] = true;
                                AllerAuRebond nouvelleAction = new AllerAuRebond(true, positionCible);
                                nouvelObjectif = new ObjectifARealiser();
                                nouvelObjectif.ElementDESystemeAAccomplir = nouvelleAction;

                                // The objective is inserted at index 0, so it takes priority over
                                // whatever the player was already doing.
                                matchParent.Equipes[rangEquipeQuiAttaque].Joueurs[i].InsererUnObjectif(nouvelObjectif, 0);
                            }
                            else
                            {
                                AttendreLeRebond j = new AttendreLeRebond(true);
                                j.ChoisirLaPositionARegarder(positionCible);
                                nouvelObjectif = new ObjectifARealiser();
                                nouvelObjectif.ElementDESystemeAAccomplir = j;
                                matchParent.Equipes[rangEquipeQuiAttaque].Joueurs[i].InsererUnObjectif(nouvelObjectif, 0);
                            }
                        }
                    }

                    for (Int32 i = 0; i < 5; i++)
                    {
                        Boolean doitBougerJoueur = false;

                        Double norme = LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(matchParent.Equipes[rangEquipeQuiNeDefendPas].Joueurs[i].CurrentPosition, positionCible);

                        // A defender whose assigned slot is valid (0 to 4) and was sent to the
                        // basket follows as soon as they are more than 1 away. This applies even
                        // outside the distance bands used for the attackers.
                        if (matchParent.Equipes[rangEquipeQuiNeDefendPas].Joueurs[i].DefenseurPosteIndex > -1 &&
                            matchParent.Equipes[rangEquipeQuiNeDefendPas].Joueurs[i].DefenseurPosteIndex < 5 &&
                            tableauOuOnAEnvoyeLesDef[matchParent.Equipes[rangEquipeQuiNeDefendPas].Joueurs[i].DefenseurPosteIndex] && norme > 1)
                        {
                            // #### Premier cas : il y a un defenseur associé au joueur adverse que j'ai testé pour envoyer à la ballerine
                            doitBougerJoueur = true;
                        }
                        else
                        {
                            if (i == 1 || i == 2) // Si il s'agit des ailiers, on limite la norme maximale (on considere mal le rebond)
                            {
                                if (norme < 3.5 && norme > 1.3)
                                {   
                                    doitBougerJoueur = true;
                                }
                            }
                            else if (i == 3) // Si il s'agit du trois points large, la norme maximale est plus grande
                            {
                                if (norme < 6 && norme > 1.3)
                                {
                                    doitBougerJoueur = true;
                                }
                            }
                            else
                            {
                                // For defenders in slots 0 and 4 the threshold is 1, looser than
                                // the 1.3 used for attackers.
                                if (norme > 1)
                                {
                                    doitBougerJoueur = true;
                                }
                            }
                        }

                        if (doitBougerJoueur) // si on doit bouger le joueur, on lui demande de se deplacer
                        {
                            AllerAuRebond nouvelleAction = new AllerAuRebond(false, positionCible);
                            nouvelObjectif = new ObjectifARealiser();
                            nouvelObjectif.ElementDESystemeAAccomplir = nouvelleAction;

                            matchParent.Equipes[rangEquipeQuiNeDefendPas].Joueurs[i].InsererUnObjectif(nouvelObjectif, 0);
                        }
                        else // sinon, on l'arrete
                        {
                            AttendreLeRebond j = new AttendreLeRebond(false);
                            j.ChoisirLaPositionARegarder(positionCible);
                            nouvelObjectif = new ObjectifARealiser();
                            nouvelObjectif.ElementDESystemeAAccomplir = j;
                            matchParent.Equipes[rangEquipeQuiNeDefendPas].Joueurs[i].InsererUnObjectif(nouvelObjectif, 0);
                        }
                    }

                    // Aligns everyone for 2 cycles before the simulated steps. The 2 cycles match
                    // the "- 2" in nb_boulots below.
                    Position_Utils.RemettreToutLeMondeALaMemePosition(2, false, matchParent, true, true);

                    // On prévoit le rebond (on fait le calcul)
                    Int32 nb_boulots = nb_cycles_trajectoire_tirs - nb_cycles_apres_trajectoires - 2; 

                    // Defenders are played before attackers in each cycle.
                    Byte[] rangs_calcul = new Byte[2] { rangEquipeQuiNeDefendPas, rangEquipeQuiAttaque }; 

                    // Simulates the rebond cycles in advance. For example, 20 trajectory cycles
                    // and 10 after-cycles give 20 - 10 - 2 = 8 steps. The check above guarantees
                    // at least 4.
                    for (Int32 i = 0; i < nb_boulots; i++)
                    {
                        foreach (Byte rang_e in rangs_calcul)
                        {
                            for (Int32 j = 0; j < matchParent.Equipes[rang_e].NbJoueur; j++)
                            {
                                // Slots 5 and above only have their position repeated, so every
                                // entity gains one state per cycle. The inline note names the
                                // coach.
                                if (j < 5)
                                {
                                    ObjectifARealiser objEnCours = matchParent.Equipes[rang_e].Joueurs[j].GetObjectifARealiserEnCours(); // on recupere l'objectif que doit réaliser le joueur

                                    if (objEnCours != null)
                                    {
                                        if (objEnCours.ElementDESystemeAAccomplir is AllerAuRebond || objEnCours.ElementDESystemeAAccomplir is AttendreLeRebond)
                                        {
                                            // on prepare le fond et le paire pour la requete
                                            reqQuiVaNous_servir_pour_chaque_boulot.JoueurConcerne = matchParent.Equipes[rang_e].Joueurs[j];

                                            // On lance le boulot du fondamental
                                            objEnCours.ElementDESystemeAAccomplir.FaisTonBoulot(reqQuiVaNous_servir_pour_chaque_boulot);
                                        }
                                        else
                                        {
                                            Position_Utils.RemettreALaMemePosition(matchParent.Equipes[rang_e].Joueurs[j]);
                                        }
                                    }
                                    else
                                    {
                                        Position_Utils.RemettreALaMemePosition(matchParent.Equipes[rang_e].Joueurs[j]);
                                    }
                                }
                                else
                                {
                                    Position_Utils.RemettreALaMemePosition(matchParent.Equipes[rang_e].Joueurs[j]); // on doit faire ça pour le coach
                                }
                            }
                        }
                    }

                    // Referees, coaches and score each get nb_boulots + 1 repeats. This keeps
                    // their histories the same length as those of the simulated players.
                    for (Int32 j = 0; j < matchParent.Arbitres.Count; j++) // on doit faire ça pour les arbitres
                    {
                        for (Int32 it_e = 0; it_e < nb_boulots + 1; it_e++)
                        {
                            Position_Utils.RemettreALaMemePosition(matchParent.Arbitres[j]);
                        }
                    }

                    for (Int32 j = 0; j < matchParent.Equipes.Length; j++) // on doit faire ça pour les coachs
                    {
                        for (Int32 it_e = 0; it_e < nb_boulots + 1; it_e++)
                        {
                            Position_Utils.RemettreALaMemePosition(matchParent.Equipes[j].Coach);
                        }
                    }

                    for (Int32 it_e = 0; it_e < nb_boulots + 1; it_e++) // on doit faire ça pour le score
                    {
                        matchParent.Score.AjouterEtatScoreActuel();
                    }

                    foreach (Byte rang_e in rangs_calcul)
                    {
                        for (Int32 j = 0; j < matchParent.Equipes[rang_e].NbJoueur; j++)
                        {
                            if (j < 5)
                            {
                                ObjectifARealiser objEnCours = matchParent.Equipes[rang_e].Joueurs[j].GetObjectifARealiserEnCours(); // on recupere l'objectif que doit réaliser le joueur
                                // A player still running toward the basket stops here: their
                                // objective ends and one waiting state is added in place, facing
                                // the basket.
                                if (objEnCours != null && objEnCours.ElementDESystemeAAccomplir is AllerAuRebond)
                                {
                                    matchParent.Equipes[rang_e].Joueurs[j].TerminerLObjectifEnCours();

                                    AttendreLeRebond j_b= new AttendreLeRebond(rang_e == rangEquipeQuiAttaque);
                                    j_b.ChoisirLaPositionARegarder(positionCible);
                                    matchParent.Equipes[rang_e].Joueurs[j].AjouterPosition(matchParent.Equipes[rang_e].Joueurs[j].CurrentPosition, positionCible, j_b);
                                }
                                else
                                {
                                    Position_Utils.RemettreALaMemePosition(matchParent.Equipes[rang_e].Joueurs[j]);
                                }
                            }
                            else
                            {
                                Position_Utils.RemettreALaMemePosition(matchParent.Equipes[rang_e].Joueurs[j]); // on doit faire ça pour le coach
                            }
                        }
                    }

                    // Final realignment over the after-trajectory cycles minus 2, the 2 already
                    // spent before the simulation.
                    Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles_apres_trajectoires-2, false, matchParent, true, true); // on realigne tout le monde
                }
                else
                {
                    Position_Utils.RemettreToutLeMondeALaMemePosition(nb_cycles_trajectoire_tirs, false, matchParent, true, true); // on realigne tout le monde
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "AllerAuRebond > " + MethodInfoHelper.GetCurrentMethod("EnvoyerLesJoueursAuRebond"));
            }
        }
        #endregion
        #endregion
    }
}
