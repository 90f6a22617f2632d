using System;
using CSTransverse = LibTRANSVERSE.Classes;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes.Rebonds;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Defense
{
    /// <summary>
    /// Représente le fondamental Faire la faute sur un joueur
    /// </summary>
    public class FaireUneFaute : FondamentalDefensif
    {
        #region Attributs
        /// <summary>
        /// L'id du joueur sur lequel j'effectue la faute
        /// </summary>
        private Int32 _idJoueurSurLequelOnFaitFaute;

        /// <summary>
        /// Le rang de l'equipe du joueur sur lequel j'effectue la faute
        /// </summary>
        private Byte _rangEquipeDuJoueurSurLequelOnFaitFaute;

        /// <summary>
        /// La valeur de l'action où on atteind le point
        /// </summary>
        private Int32 _enCoursFinCourse;
        #endregion

        #region Accesseurs
        /// <summary>
        /// Permet de savoir s'il y'a un déplacement dans l'action
        /// </summary>
        public override Boolean EstCeQuIlYaUnDeplacementDansLAction
        {
            get { return true; }
        }

        /// <summary>
        /// Indique si on doit posséder la balle pour réaliser l'action
        /// </summary>
        public override Boolean DoitPossederLaBalle
        {
            get { return false; }
        }
        #endregion

        #region Constructeurs

        /// <summary>
        /// Constructeur de fondamental de faire la faute sur un joueur
        /// </summary>
        /// <param name="id_joueur_sur_lequel_on_fait_faute">L'id du joueur sur lequel on fait une faute</param>
        /// <param name="rang_equipe_du_joueur_sur_qui_on_fait_faute">Le rang de l'equipe du joueur sur lequel on fait une faute</param>
        public FaireUneFaute(Int32 id_joueur_sur_lequel_on_fait_faute, Byte rang_equipe_du_joueur_sur_qui_on_fait_faute)
        {
            this._idJoueurSurLequelOnFaitFaute = id_joueur_sur_lequel_on_fait_faute;

            this._rangEquipeDuJoueurSurLequelOnFaitFaute = rang_equipe_du_joueur_sur_qui_on_fait_faute;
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
            // Any request other than a player request returns null without acting.
            if (reqFaitTonBoulot is ReqFaitTonBoulotJoueur)
            {
                // On recupere le joueur qui est concerné par la requete
                ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;

                // Cree la reponse
                RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(reqFaitTonBoulot);

                try
                {
                    // On recupere la position du joueur
                    CSTransverse.Position positionDuJoueur = req.JoueurConcerne.GetLastPosition();

                    // Si j'ai deja une position ( en general je suis arrete par le joueur que je defends), je reste la
                    if (req.Parent.ActionPrecedente != null)
                        req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                    else
                    {
                        // je choisis l'animation
                        if (this.NombreIterations == 0)
                        {
                            this._AnimationChoisie = Representations_CONSTANTES.AttendreSansBallonDef;

                            // The player's rank is looked up from their id. Only ranks 0 to 4
                            // count as a player on court.
                            Int32 rangJoueurConcerne = reqFaitTonBoulot.Parent.Equipes[this._rangEquipeDuJoueurSurLequelOnFaitFaute].RechercherRangJoueurAPartirDeLId(this._idJoueurSurLequelOnFaitFaute);

                            // Cas degence (sert a rien car on teste le cas avant) : si le joueur n'existe pas ou si le joueur n'existe plus, on fait que regarder le panier
                            if (rangJoueurConcerne > 4 || rangJoueurConcerne < 0)
                            {
                                this.PointRegarde = reqFaitTonBoulot.Parent.GetPositionCible(!reqFaitTonBoulot.Parent.Score.IsDroite);
                                rep.IsAtteint = true;
                            }
                        }

                        // je choisis la vitesse
                        this._vitesse = Systemes_CONSTANTES.GetVitesseMs(4); 

                        // je vais en direction du panier
                        CSTransverse.Position positionDestination = DeplaceMoiPourDefendre(req);

                        // Null means the target player was not found on court. The defender stays
                        // put and the step counts as reached.
                        if (positionDestination == null) // non, joueur inexistant
                        {
                            positionDestination = req.JoueurConcerne.GetLastPosition();
                            rep.IsAtteint = true;

                        }
                        else if (Position_Utils.IsPositionAcceptable(positionDestination, req.JoueurConcerne.GetLastPosition(), 0.2))// distance - 0.2, ok a l'arrete , je suis arrive au destin
                        {
                            rep.IsAtteint = true;

                        }
                        else if(CSTransverse.Position.RetourneDistanceEntreDeuxPositions(positionDestination, req.JoueurConcerne.GetLastPosition()) < 1.2) // si la distance est faible, je note la fin de course selon le ballon
                        {
                            this._enCoursFinCourse = req.Parent.BallonDuMatch.GetEnCours();
                        }

                        // J'effectue le déplacement
                        CSTransverse.Position nouvellePosition = Position_Utils.GetPositionDeplacement(req, positionDestination, (Byte)3, true, false); // le vitess de 3 sinon capé a la marche

                        req.JoueurConcerne.AjouterPosition(nouvellePosition, positionDestination, this); // on effectue le changement de position

                        ++this.NombreIterations; 

                        // je declenche la fatigue
                        this.FatiguerLeJoueur(req, LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(positionDuJoueur, positionDestination));

                        // je teste si je suis a la position
                        if (rep.IsAtteint)
                        {
                            // The rank is checked again before the foul, since the foul call takes
                            // rank + 1. For example, slot 2 is passed as 3.
                            Int32 rangJoueurConcerne = reqFaitTonBoulot.Parent.Equipes[this._rangEquipeDuJoueurSurLequelOnFaitFaute].RechercherRangJoueurAPartirDeLId(this._idJoueurSurLequelOnFaitFaute);

                            if (rangJoueurConcerne >= 0 && rangJoueurConcerne <= 4)
                            {
                                // If the player arrived without passing through the 1.2 band, the
                                // end-of-run tick is set now, so the waiting animation can take
                                // over.
                                if (this._enCoursFinCourse == 0)
                                {
                                    this._enCoursFinCourse = req.Parent.BallonDuMatch.GetEnCours();
                                }

                                rep = this.FaireUneFaute(rangJoueurConcerne + 1, req, rep);
                            }
                        }
                    }
                }
                catch (Exception E)
                {
                    Monitoring.Exception(E, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
                }

                return rep;
            }
            return null;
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
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulotRapidement(reqFaitTonBoulot, duree_action_avant, ref duree_de_l_action_en_ticks);

            try
            {
                // On recupere la position du joueur
                CSTransverse.Position positionDuJoueur = req.JoueurConcerne.GetLastPosition();

               // Si j'ai deja une position ( en general je suis arrete par le joueur que je defends), je reste la
                if (req.Parent.ActionPrecedente == null)
                {
                    // je vais en direction du panier
                    CSTransverse.Position positionDestination = DeplaceMoiPourDefendreRapidement(req);
                    // The quick path always counts as reached. If the player is not found, the
                    // destination is null.
                    rep.IsAtteint = true;

                    req.JoueurConcerne.AjouterPosition(positionDestination, positionDestination, this); // on effectue le changement de position


                    // je declenche la fatigue
                    this.FatiguerLeJoueur(req, LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(positionDuJoueur, positionDestination));


                    // je teste si je suis a la position

                    Int32 rangJoueurConcerne = reqFaitTonBoulot.Parent.Equipes[this._rangEquipeDuJoueurSurLequelOnFaitFaute].RechercherRangJoueurAPartirDeLId(this._idJoueurSurLequelOnFaitFaute);

                    // The quick foul is called only when the rank falls within 0 to 4, as in
                    // FaisTonBoulot.
                    if (rangJoueurConcerne >= 0 && rangJoueurConcerne <= 4)
                    {
                        // FaireUneFauteRapidement takes the request of the player who is fouled.
                        ReqFaitTonBoulotJoueur reqAttaquant = new ReqFaitTonBoulotJoueur { Parent = req.Parent, JoueurConcerne = req.Parent.Equipes[this._rangEquipeDuJoueurSurLequelOnFaitFaute].Joueurs[rangJoueurConcerne], RangEquipeDuJoueurConcerne = this._rangEquipeDuJoueurSurLequelOnFaitFaute, RangEquipeAdverse = req.RangEquipeDuJoueurConcerne };
                        rep = FaireUneFauteRapidement(req.JoueurConcerne, reqAttaquant, rep);
                    }

                }
            }
            catch (Exception E)
            {
                Monitoring.Exception(E, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }

            return rep;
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

            // On recupere l'etat de l'humain a ce moment
            EtatHumain etatDeLHumain = humain.GetEtatFromTicks(match_en_cours);

            CSTransverse.Position positionRegardee = etatDeLHumain.PositionQueJeRegarde;

            // Runs while no arrival tick is set or before it is reached. After that, waits facing
            // the side determined by the Y coordinate.
            if (match_en_cours < this._enCoursFinCourse || this._enCoursFinCourse == 0)
            {
                // il est encore en train de courir
                animationChoisie = Representations_CONSTANTES.CourseRapideSansBallon;
                // The animation rate is the speed at index 4 divided by 4.8.
                vitesse = (float)this._vitesse / 4.8f;
            }
            else
            {
                vitesse = 1;

                // il attend selon le cote du terrain ou il se trouve
                if (etatDeLHumain.PositionOuJeSuis.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                {
                    animationChoisie = Representations_CONSTANTES.AttendreSansBallonDefenseExterieureDroite;
                }
                else
                {
                    animationChoisie = Representations_CONSTANTES.AttendreSansBallonDefenseExterieureGauche;
                }
            }

            return new CSTransverse.AnimationToDisplay(animationChoisie, vitesse, positionRegardee);
        }

        #endregion

        #region Methodes internes

        /// <summary>
        /// Méthode qui permet de d'obtenir la position en direction de la le joueur que je defends
        /// </summary>
        /// <param name="req">La requete du joueur</param>
        /// <returns>La position choisie</returns>
        protected override CSTransverse.Position DeplaceMoiPourDefendre(ReqFaitTonBoulotJoueur req)
        {
            Boolean droite = req.Parent.Score.IsDroite;

            Int32 rangJoueurConcerne = req.Parent.Equipes[this._rangEquipeDuJoueurSurLequelOnFaitFaute].RechercherRangJoueurAPartirDeLId(this._idJoueurSurLequelOnFaitFaute) ;

            // Si le joueur n'existe pas ,on le fait se deplacer (sert a rien mais en cas de degance on est la)
            if (rangJoueurConcerne < 0 || rangJoueurConcerne > 4)
            {
                // Null signals that the target is off court. The caller then keeps the defender in
                // place.
                return null;
            }

            // The target is a point between the basket and the fouled player, using a factor of
            // 0.7333333333333334 passed to DecalerPositionSelonNorme.
            return CSTransverse.Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(droite), req.Parent.Equipes[this._rangEquipeDuJoueurSurLequelOnFaitFaute].Joueurs[rangJoueurConcerne].GetLastPosition(), 0.7333333333333334, droite);
        }

        /// <summary>
        /// Methode qui permet de d'obtenir la position en direction du joueur que je defends de maniere rapide
        /// </summary>
        /// <param name="req">La requete du joueur</param>
        /// <returns>La position choisie</returns>
        protected override CSTransverse.Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            Boolean droite = req.Parent.Score.IsDroite;

            Int32 rangJoueurConcerne = req.Parent.Equipes[this._rangEquipeDuJoueurSurLequelOnFaitFaute].RechercherRangJoueurAPartirDeLId(this._idJoueurSurLequelOnFaitFaute);

            // Si le joueur n'existe pas ,on le fait se deplacer (sert a rien mais en cas de degance on est la)
            if (rangJoueurConcerne < 0 || rangJoueurConcerne > 4)
            {
                return null;
            }

            return CSTransverse.Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(droite), req.Parent.Equipes[this._rangEquipeDuJoueurSurLequelOnFaitFaute].Joueurs[rangJoueurConcerne].GetLastPosition(), 0.7333333333333334, droite);
        }

        /// <summary>
        /// Méthode statique qui permet d'appliquer de la Fatigue au joueur qui vient de bouger
        /// </summary>
        /// <param name="req">la requete</param>
        /// <param name="normeDeDeplacement">la norme du deplacement</param>
        protected override void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, Double normeDeDeplacement)
        {
            // All factors start at 1, so a defense type that is not listed in the switch adds no
            // team penalty.
            Double influence_equipe = 1;
            Double influence_agressivite = 1;
            Double influence_endurance = 1;

            // On calcule la fatigue de base en fonction du boulot effectué comme ça les joueurs ne sont pas tous au max
            Double fatigueInfluence = -0.0022;
            // Form scales the cost linearly. For example, form 80 gives -0.0027*80 + 1.217 =
            // 1.001, and a higher form lowers the factor.
            Double influence_forme = -0.0027 * req.JoueurConcerne.ObjetJoueur.EtatDuJoueur.Forme + 1.217;

            // Un joueur qui a beaucoup d'endurance est peu lésé par la fatigue
            influence_endurance = InfluenceEndurance(req.JoueurConcerne.ObjetJoueur.Attributs.Attribut_endurance);
            // The base is negative, so Fatigue decreases. The distance moved (normeDeDeplacement)
            // plays no part in the amount.
            fatigueInfluence = fatigueInfluence * influence_endurance * influence_forme;

            // Multiplier per defense type: RENTRE 1.15, BOX 1.2, ZONE 1.05, MANCHEALABRETELLE 0.9,
            // and the others 1.
            switch (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].TypeDefense)// selon la defense qui joue, on rajoute de la fatigue pour les joueurs
            {
                case Defense_CONSTANTES.COURT:
                    {
                        influence_equipe = 1;
                        break;
                    }
                case Defense_CONSTANTES.RENTRE:
                    {
                        influence_equipe = 1.15;
                        break;
                    }
                case Defense_CONSTANTES.DEMIRENTRE:
                    {
                        influence_equipe = 1;
                        break;
                    }
                case Defense_CONSTANTES.MANCHEALABRETELLE:
                    {
                        influence_equipe = 0.9;
                        break;
                    }
                case Defense_CONSTANTES.ZONE:
                    {
                        influence_equipe = 1.05;
                        break;
                    }
                case Defense_CONSTANTES.BOX:
                    {
                        influence_equipe = 1.2;
                        break;
                    }
            }

            influence_agressivite = InfluenceAgressivite(req.JoueurConcerne.AgressiviteDefensive); // on calcule l'influence sur la fatigue de l'agressivité du joueur

            fatigueInfluence = fatigueInfluence * influence_agressivite * influence_equipe;

            // A fixed amount is applied on each call, whatever the distance. For example, with
            // endurance, form, aggressiveness and team all at 1, Fatigue changes by -0.0022.
            req.JoueurConcerne.Fatigue = req.JoueurConcerne.Fatigue + fatigueInfluence; // en dernier, on applique !
        }
        #endregion

        #endregion

        #endregion
    }
}
