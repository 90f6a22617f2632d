/*
 * Simulates one ball carrier driving to the basket and finishing with a layup or dunk, and gives
 * the match engine the durations, estimated paths and animations it needs for that drive. On the
 * first iteration, InitialiserLaPenetration picks a randomised finishing point near the basket
 * target. It then chooses a dunk, a short layup or a long layup from the distance and the player's
 * profile, or, when the player is too close, replaces the drive with a move followed by a shot.
 * FaisTonBoulot advances the player tick by tick and switches to finishing speed near the target,
 * while FaisTonBoulotRapidement jumps straight to the finishing point. Both end in TenterUnTir,
 * which settles block, make or miss through TenterLeContre, ReussirLeContre and ReussirLeTir, and
 * records pending statistics, logs and assists. The layup type, the chosen animations and the tick
 * where the run ends are shared fields that GetAnimationAssociee reads afterwards to choose what
 * to display.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibMETIER.Matchs;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs.Joue;
using LibMETIER.Statistiques;
using LibTRANSVERSE;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes.Players;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    /// <summary>
    /// XmlSerializer writes this class under this root name; members marked XmlIgnore are left out,
    /// while the public read/write PositionAAtteindre and IsContreAttaque take part.
    /// </summary>
    [XmlRoot("Penetration", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class Penetration : FondamentalOffensif
    {
        /// <summary>
        /// Finish kind set by InitialiserLaPenetration: 0 for a short layup, 1 for a dunk, 2 for a
        /// long layup. It selects the animation start distance and finishing speed in
        /// FaisTonBoulot, and in ReussirLeTir the value 1 takes the dunk percentage ladder while
        /// every other value takes the layup branch.
        /// </summary>
        [XmlIgnore]
        public byte _typeLayup;

        /// <summary>
        /// Holds -1 until the player first comes within the animation start distance; from then on
        /// it holds the player's tick from GetEnCours at that moment, marking where the approach
        /// run ends and the finishing animation begins for GetAnimationAssociee.
        /// </summary>
        [XmlIgnore]
        private Int32 _finEnCoursCourseAvant;

        /// <summary>
        /// Together with _hasDefenderFallen, this gates the knockdown search in FaisTonBoulot;
        /// InitialiserLaPenetration sets it to false at the start of each drive.
        /// </summary>
        [XmlIgnore]
        bool _estCeQuUnDefenseurVaTomber;
            /// <summary>
            /// Run-with-ball animation paired with a playback speed equal to the speed-level-3
            /// velocity divided by 4.8; GetAnimationAssociee shows it until the finishing tick is
            /// reached.
            /// </summary>
            private TupleSaveAnimationDrive _AnimationAvant;

            /// <summary>
            /// Speed handed to GetPositionDeplacement each tick; it starts at the level-3 speed and
            /// is switched once to the layup type's penetration speed when the finishing phase
            /// begins.
            /// </summary>
            [XmlIgnore]
            private double _vitesseActuelle;

            /// <summary>
            /// Ticks counted since the finishing phase began; the drive ends once this exceeds the
            /// tick count derived from the chosen animation's Item2.
            /// </summary>
            [XmlIgnore]
            int NbIterationsLayup;
            /// <summary>
            /// Becomes true after FaireTomberUnDefenseur queues a fall, so at most one defender is
            /// knocked down per drive.
            /// </summary>
            private bool _hasDefenderFallen;

        /// <summary>
        /// Constant true: this element moves the player.
        /// </summary>
        public override bool EstCeQuIlYaUnDeplacementDansLAction
        {
            get { return true; }
        }

        /// <summary>
        /// Constant true: the player must hold the ball to run this element.
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get { return true; }
        }

            /// <summary>
            /// Fast-break flag: InitialiserLaPenetration then disables commentary, the finish
            /// forces a comment, and ReussirLeTir raises the layup percentage.
            /// </summary>
            public Boolean IsContreAttaque { get; set; }

        public override int ValeurInteger
        {
            get { return 6; }
        }

        /// <summary>
        /// Finishing point of the drive, set randomly by InitialiserLaPenetration or
        /// PositionsEstimees and then possibly moved for a dunk; it is serialised under the element
        /// name given here.
        /// </summary>
        [XmlElement("paa753")]
        public Position PositionAAtteindre { get; set; }

        public Penetration()
        {
            // -1 means the finishing phase has not started; both FaisTonBoulot and
            // GetAnimationAssociee test for this value.
            _finEnCoursCourseAvant = -1;
            NbIterationsLayup = 0;
            IsContreAttaque = false;
            _hasDefenderFallen = false;
        }

        /// <summary>
        /// Fonctione principale dun CurrentJoueurs.
        /// </summary>
        /// <param name="requete">Requete</param>
        /// <returns>Reponse conforme.</returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // The cast sits outside the try block, so a request that is not a
            // ReqFaitTonBoulotJoueur raises InvalidCastException to the caller instead of being
            // logged.
            var req = (ReqFaitTonBoulotJoueur)requete;
            // The response starts as the one built by the base class and is cast to the
            // player-level response that TenterUnTir fills in.
            var rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            // Inside, the skip test short-circuits: the offensive-foul check runs, and replaces
            // rep with its result, only when the action is not skipped and no previous action
            // exists yet. Any exception is logged and whatever response exists at that point is
            // returned.
            try
            {
                //On défini la position en cours.
                var position_en_cours = req.JoueurConcerne.GetLastPosition();

                //Si je suis la première it, on initialise mes paramètres.
                if (NombreIterations == 0)
                    InitialiserLaPenetration(req);

                //On vérifie si l'action doit être ignorée, si une action précédente existe déjà ou s'il y a faute offensive.
                if (NePasEffectuerLAction || req.Parent.ActionPrecedente != null || ((rep = EstCeQueJeFaisUneFauteOffensive(req, rep, 0.0, 1)).ActionPrecedente != null))
                {
                    //Si tel est le cas, j'ajoute uniquement la dernière position pour chaque élément, histoire de ne pas afficher un joueur à -1, 0.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                    // The ball is placed relative to the carrier's last position with the same
                    // height and flags as in the moving branch, so it stays in hand while the
                    // drive does nothing.
                    req.Parent.BallonDuMatch.AjouterPosition(
                        Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite), 0.7, (byte)0, false, req.JoueurConcerne.Representation3D);
                }
                else
                {
                    //On définit si je suis à gauche ou à droite de l'objectif à attendre.
                    var EstCeQueJeSuisAdroite = req.Parent.Score.IsDroite;

                    //On calcule la position du joueur en fonction de sa vitesse
                    var positionJoueur = Position_Utils.GetPositionDeplacement(req, PositionAAtteindre, _vitesseActuelle, false, false);
                    // Finishing-phase switch, run only once because it is guarded by -1: the first
                    // time this tick's position is nearer the target than the start distance for
                    // _typeLayup, the speed becomes the type's penetration speed and the current
                    // tick is stored. The new speed applies from the next tick, because this
                    // tick's position is already computed.
                    if (_finEnCoursCourseAvant == -1)
                    {
                        if (Position.RetourneDistanceEntreDeuxPositions(positionJoueur, PositionAAtteindre) < Representations_CONSTANTES.GetDistanceDepartAnimFromType(_typeLayup))
                        {
                            _vitesseActuelle = Representations_CONSTANTES.GetVitessePenetration(_typeLayup);
                            _finEnCoursCourseAvant = req.JoueurConcerne.GetEnCours();
                        }
                    }

                    // Records the new position with the basket target as the facing point and this
                    // element as its source.
                    req.JoueurConcerne.AjouterPosition(positionJoueur, req.Parent.GetPositionCible(EstCeQueJeSuisAdroite), this);

                    //On récupère la position du ballon en fonction de la position du joueur.
                    var positionBallon = Ballon.GetPositionBalleFromJoueur(positionJoueur, EstCeQueJeSuisAdroite);

                    //Si une animation est choisie, on place le ballon selon le tir.
                    if (_AnimationChoisie != null)
                        positionBallon = Representations_CONSTANTES.GetPositionBalleFromTir(_AnimationChoisie, positionJoueur, PositionAAtteindre, req.JoueurConcerne.CoefficientScale);

                    //On ajoute la position du ballon.
                    req.Parent.BallonDuMatch.AjouterPosition(positionBallon, 0.7, (byte)0, false, req.JoueurConcerne.Representation3D);

                    //On fatigue le joueur
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(position_en_cours, positionJoueur));

                    //on augmente nbIterations pour indiquer qu'une action a été jouée
                    NombreIterations++;
                    // The defender search runs each tick only while the flag is on and nobody has
                    // fallen yet.
                    if (_estCeQuUnDefenseurVaTomber && !_hasDefenderFallen)
                        EstCeQuOnFaitTomberUnDefenseur(req, positionJoueur);

                    // Finishing ticks are counted only after the switch stored a tick, so
                    // NbIterationsLayup measures time spent in the finishing animation.
                    if (_finEnCoursCourseAvant > -1)
                        NbIterationsLayup++;

                    //Si nous sommes arrivés, on défini le fait que l'ont atteint l'objectif.
                    if ((_finEnCoursCourseAvant > -1 && NbIterationsLayup > Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2)) || 
                        ((Position_Utils.IsPositionAcceptable(PositionAAtteindre, positionJoueur, 0.2) && req.Parent.ActionPrecedente == null)
                        || ((ChangerDObjectifSurLaProchaineAction(req, rep, 0.0, 1)))))
                    {
                        // The finish fires when the animation's frames have elapsed, when the
                        // player is within 0.2 of the target with no previous action, or when
                        // ChangerDObjectifSurLaProchaineAction reports the clock is nearly out.
                        // That last call is reached only when the first two tests fail, and it
                        // queues a Tir as a side effect. A fast break always forces a comment on
                        // the finish.
                        if (IsContreAttaque)
                        {
                            UnCommentaireEstIlPossible = true;
                            ForcerCommentaire = true;
                        }
                        // The shot is resolved before the objective is marked reached, so rep
                        // already carries the block, make or miss action when the end events
                        // apply.
                        TenterUnTir(req, ref rep);
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception ex)
            {
                // The log entry names the runtime type and the method, which tells subclasses
                // apart.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }

            // Returned even after an exception, so the caller always gets a response object.
            return rep;
        }
        /// <summary>
        /// This function make a defender fall
        /// </summary>
        /// <param name="req"></param>
        /// <param name="position"></param>
        private void EstCeQuOnFaitTomberUnDefenseur(ReqFaitTonBoulotJoueur req, Position position)
        {
            // Finds the nearest of the first five opposing players by last position and knocks
            // them down only when they are closer than 1.4. For example, distances 2.0, 1.1 and
            // 3.5 select the second player at 1.1, who falls.
            try
            {
                // Starting from MaxValue guarantees the first player checked becomes the
                // candidate.
                Double distanceMinimum = Double.MaxValue;
                JoueurMatchJoue joueurLePlusProche = null;
                for (int i = 0; i < 5; i++)
                {
                    Double distance = Position.RetourneDistanceEntreDeuxPositions(position, req.Parent.Equipes[req.RangEquipeAdverse].Joueurs[i].GetLastPosition());
                    if (distance < distanceMinimum)
                    {
                        joueurLePlusProche = req.Parent.Equipes[req.RangEquipeAdverse].Joueurs[i];
                        distanceMinimum = distance;
                    }
                }
                // When no opponent is within 1.4, nothing is queued and _hasDefenderFallen stays
                // false, so the search repeats on the next tick.
                if (distanceMinimum < 1.4d) 
                    FaireTomberUnDefenseur(req, joueurLePlusProche);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQuOnFaitTomberUnDefenseur"));
            }
        }
        /// <summary>
        /// Essai d'ajout d'un objectif afin de gérer le fait qu'un défenseur fall
        /// </summary>
        /// <param name="req"></param>
        /// <param name="joueurQuiTombe"></param>
        private void FaireTomberUnDefenseur(ReqFaitTonBoulotJoueur req, JoueurMatchJoue joueurQuiTombe)
        {
            try
            {
                // Both objectives are inserted at index 0, so FallToTheGround, inserted second,
                // runs first and WaitLaying follows. The lying wait lasts a random 1000 to 2499
                // ms, because Next excludes its upper bound.
                joueurQuiTombe.InsererUnObjectif(new ObjectifARealiser
                {
                    EstAtteint = false,
                    ElementDESystemeAAccomplir = new WaitLaying
                    {
                        DureeAttenteEnMs = req.Parent.Aleatoire.Next(1000, 2500)
                    }
                }, 0);
                joueurQuiTombe.InsererUnObjectif(new ObjectifARealiser
                {
                    EstAtteint = false,
                    ElementDESystemeAAccomplir = new FallToTheGround()
                }, 0);
                // Set only after both inserts succeed; if an insert throws, the flag stays false
                // and another attempt can happen on a later tick.
                _hasDefenderFallen = true;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireTomberUnDefenseur"));
            }
        }
        /// <summary>
        /// Fonctione principale dun CurrentJoueurs.
        /// </summary>
        /// <param name="reqFaitTonBoulot">Requete</param>
        /// <returns>Reponse conforme.</returns>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, Int32 duree_action_avant, ref Int32 duree_de_l_action_en_ticks)
        {
            // Fast version of the drive: the player is placed at the finish point in one step, and
            // the total duration in ticks is returned through duree_de_l_action_en_ticks.
            var req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            // The response is built through base.FaisTonBoulot, as in the tick-by-tick version.
            var rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {
                //On définit la duree avant en ms
                var duree_action_avant_en_ms = duree_action_avant * Systemes_CONSTANTES.INTERVAL_TICK;

                //On défini la position en cours.
                var position_en_cours = req.JoueurConcerne.GetLastPosition();

                //Si je suis la première it, on initialise mes paramètres.
                if (NombreIterations == 0)
                {
                    // Initialisation must come first because it sets PositionAAtteindre, which the
                    // duration is then measured against.
                    InitialiserLaPenetration(req);
                    // The duration is the ceiling of the distance to the finish point divided by
                    // the level-3 movement norm; see DureeElementEnTicks.
                    duree_de_l_action_en_ticks = DureeElementEnTicks(position_en_cours);
                }
                //On vérifie si l'action doit être ignorée, si une action précédente existe déjà ou s'il y a faute offensive.
                if (NePasEffectuerLAction || req.Parent.ActionPrecedente != null || ((rep = EstCeQueJeFaisUneFauteOffensive(req, rep, duree_action_avant_en_ms, duree_de_l_action_en_ticks)).ActionPrecedente != null))
                {

                    // When the offensive-foul check produced an action, the drive is cut short at
                    // a random point: Next(1, d + 1) gives 1 to d ticks, so d = 8 yields between 1
                    // and 8.
                    if (rep.ActionPrecedente != null && duree_de_l_action_en_ticks > 1)
                        duree_de_l_action_en_ticks = req.Parent.Aleatoire.Next(1, duree_de_l_action_en_ticks + 1);

                    // Only the ball is positioned here, next to the player's last position; unlike
                    // FaisTonBoulot, no player position is added in this branch.
                    req.Parent.BallonDuMatch.AjouterPosition(
                        Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite), 0.7, (byte)0, false, req.JoueurConcerne.Representation3D);
                }
                //On gère le déplacement
                else
                {
                    //On définit si je suis à gauche ou à droite de l'objectif à attendre.
                    var EstCeQueJeSuisAdroite = req.Parent.Score.IsDroite;

                    // The player jumps straight to the finish point and faces that same point,
                    // since the fast path has no intermediate ticks.
                    var positionJoueur = PositionAAtteindre;
                    req.JoueurConcerne.AjouterPosition(positionJoueur, positionJoueur, this);

                    var positionBallon = Ballon.GetPositionBalleFromJoueur(positionJoueur, EstCeQueJeSuisAdroite);
                    req.Parent.BallonDuMatch.AjouterPosition(positionBallon, 0.7, (byte)0, false, req.JoueurConcerne.Representation3D);

                    //On fatigue le joueur
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(position_en_cours, positionJoueur));

                    //Si nous sommes arrivés, on défini le fait que l'ont atteint l'objectif.
                    bool InstInterdit = false;
                    // ChangerDObjectifSurLaProchaineAction is called only when a previous action
                    // exists at this point; its true result both lets the shot proceed and sets
                    // InstInterdit, which triggers the duration trim below.
                    if (req.Parent.ActionPrecedente == null || ((InstInterdit = ChangerDObjectifSurLaProchaineAction(req, rep, duree_action_avant_en_ms, duree_de_l_action_en_ticks))))
                    {
                        if (IsContreAttaque)
                        {
                            UnCommentaireEstIlPossible = true;
                            ForcerCommentaire = true;
                        }
                        if (InstInterdit)
                        {
                            // The current action's length in ms is the tick count times
                            // INTERVAL_TICK, converted to Int32.
                            var duree_action_actuelle_en_ms = Convert.ToInt32(Systemes_CONSTANTES.INTERVAL_TICK * duree_de_l_action_en_ticks);
                            //On vérifie si nous ne somme pas dans le tps format rapidement.
                            if ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms - duree_action_actuelle_en_ms) < 1200)
                            {
                                // The duration is trimmed so the action ends 1200 ms before the
                                // shot clock runs out. For example, with Horloge24 at 4000 and
                                // 1800 ms of earlier actions, 1000 ms remain, divided by
                                // INTERVAL_TICK. The quarter clock is checked only when the shot
                                // clock is not short.
                                duree_de_l_action_en_ticks = Convert.ToInt32(((req.Parent.Score.Horloge24 - duree_action_avant_en_ms) - 1200) / Systemes_CONSTANTES.INTERVAL_TICK);
                            }
                            else
                                if ((req.Parent.Score.QuartTempsTime - duree_action_avant_en_ms - duree_action_actuelle_en_ms) < 1200)
                                    duree_de_l_action_en_ticks = Convert.ToInt32(((req.Parent.Score.QuartTempsTime - duree_action_avant_en_ms) - 1200) / Systemes_CONSTANTES.INTERVAL_TICK);
                            // The trim can give zero or less, for example a clock of 2000 after
                            // 1500 ms of earlier actions leaves 500 - 1200 = -700; the action is
                            // then kept at a single tick.
                            if (duree_de_l_action_en_ticks <= 0)
                                duree_de_l_action_en_ticks = 1;
                        }
                        // Shot, reached flag and end events run in the same order as in
                        // FaisTonBoulot.
                        TenterUnTir(req, ref rep);
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged like the other methods; duree_de_l_action_en_ticks keeps whatever value
                // it had when the exception occurred.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }
            return rep;
        }

        /// <summary>
        /// Sets up the whole drive: it resets the knockdown flag, draws a random finishing point
        /// near the basket target, and from the distance and the player's profile chooses a dunk, a
        /// short layup, a long layup or a handoff to a move-then-shoot sequence.
        /// </summary>
        private void InitialiserLaPenetration(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                // Reset on every initialisation, so a reused or cloned instance starts without a
                // pending knockdown.
                _estCeQuUnDefenseurVaTomber = false;
                //On définit si je suis à gauche ou à droite de l'objectif à attendre.
                var EstCeQueJeSuisAdroite = req.Parent.Score.IsDroite;

                //On récupère les informations de la cible actuelle.
                var positionCible = req.Parent.GetPositionCible(EstCeQueJeSuisAdroite);

                // The odd names stand as written: coordMinimal carries the X coordinate and
                // abscisse carries the Y coordinate of the target.
                var coordMinimal = positionCible.X;
                var abscisse = positionCible.Y;

                //On définit le coef aléatoire.
                if (EstCeQueJeSuisAdroite)
                {
                    // On the right side X moves by -1.80 to -0.51 and Y by -1.50 to 1.49, because
                    // Next excludes its upper bound and the result is divided by 100.
                    coordMinimal += req.Parent.Aleatoire.Next(-180, -50) / 100.0;
                    abscisse += req.Parent.Aleatoire.Next(-150, 150) / 100.0;
                }
                else
                {
                    // On the left side X moves by +0.60 to +1.79, mirroring the right-side offset
                    // across the target's X, and Y uses the same -1.50 to 1.49 range.
                    coordMinimal += req.Parent.Aleatoire.Next(60, 180) / 100.0;
                    abscisse += req.Parent.Aleatoire.Next(-150, 150) / 100.0;
                }
                // This random point is the layup target; a dunk replaces it just below.
                PositionAAtteindre = new Position(coordMinimal, abscisse);

                // Approach speed for level 3; FaisTonBoulot raises it to the finishing speed
                // later.
                _vitesseActuelle = Systemes_CONSTANTES.GetVitesseMs(3);
                var posjoueur = req.JoueurConcerne.GetLastPosition();
                // The distance is measured to the basket target, not to the random point, plus
                // 0.10. The branches below compare this value with 1.13, 2.4 and 3.358.
                var distance = Position.RetourneDistanceEntreDeuxPositions(posjoueur, positionCible) + 0.10;
                // Dunk eligibility. For Sexe 0: taller than 205 with Next(0,7) <= 2 (3 chances in
                // 7), or 196 to 205 with a 1-in-6 draw, or DetenteMatch above 15 with a 1-in-6
                // draw. For Sexe 1: DetenteMatch above 14, taller than 196, and a 1-in-6 draw.
                // Because of short-circuiting, the number of draws taken from the shared Aleatoire
                // varies with the player.
                var peutDunker = (req.JoueurConcerne.ObjetJoueur.EtatCivil.Sexe == 0
                    && ((req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 205
                    && req.Parent.Aleatoire.Next(0, 7) <= 2) ||
                    (req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille <= 205 && req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 195 && req.Parent.Aleatoire.Next(0, 6) == 1) ||
                    ((req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 15) && (req.Parent.Aleatoire.Next(0, 6) == 1))))
                    ||
                    (req.JoueurConcerne.ObjetJoueur.EtatCivil.Sexe == 1
                    && (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 14) && (req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 196)
                    && req.Parent.Aleatoire.Next(0, 6) == 1);
                // A dunk needs both eligibility and a distance of at least 1.13. The target is
                // recomputed from the player and basket positions with a norm of -1.13, and every
                // branch of the animation choice selects Dunk1.
                if (distance >= 1.130 && peutDunker)
                {
                    PositionAAtteindre = Position.DecalerPositionSelonNorme(posjoueur, positionCible, -1.13, EstCeQueJeSuisAdroite);
                    _typeLayup = 1;
                    // The approach animation is the same for all three drive types; only the
                    // finishing animation differs.
                    _AnimationAvant = new TupleSaveAnimationDrive(Representations_CONSTANTES.CourseRapideAvecBallon_R, (float)Systemes_CONSTANTES.GetVitesseMs(3) / 4.8f);
                    if (PositionAAtteindre.Y > positionCible.Y && EstCeQueJeSuisAdroite)
                        _AnimationChoisie = Representations_CONSTANTES.Dunk1;
                    else
                        if (PositionAAtteindre.Y > positionCible.Y && !EstCeQueJeSuisAdroite)
                            _AnimationChoisie = Representations_CONSTANTES.Dunk1;
                        else
                            if (PositionAAtteindre.Y < positionCible.Y && EstCeQueJeSuisAdroite)
                                _AnimationChoisie = Representations_CONSTANTES.Dunk1;
                            else
                                _AnimationChoisie = Representations_CONSTANTES.Dunk1;
                }
                else if (distance < 2.4)
                {
                    // Reached by a non-eligible player closer than 2.4, or by an eligible one
                    // closer than 1.13; for example, an eligible player at 1.0 lands here and the
                    // drive is replaced.
                    EnleverPenetrationDuJoueur(req);
                }
                else if (distance < 3.358)
                {
                    // For 2.4 <= distance < 3.358, a short layup is chosen. The hand follows the
                    // side: right side with the target above the basket's Y gives
                    // LayUpDroiteCourt1, left side and above gives Gauche, right side and below
                    // gives Gauche, and every other case, including equal Y, gives Droite.
                    _typeLayup = 0;
                    _AnimationAvant = new TupleSaveAnimationDrive(Representations_CONSTANTES.CourseRapideAvecBallon_R, (float)Systemes_CONSTANTES.GetVitesseMs(3) / 4.8f);
                    if (PositionAAtteindre.Y > positionCible.Y && EstCeQueJeSuisAdroite)
                        _AnimationChoisie = Representations_CONSTANTES.LayUpDroiteCourt1;
                    else
                        if (PositionAAtteindre.Y > positionCible.Y && !EstCeQueJeSuisAdroite)
                            _AnimationChoisie = Representations_CONSTANTES.LayUpGaucheCourt1;
                        else
                            if (PositionAAtteindre.Y < positionCible.Y && EstCeQueJeSuisAdroite)
                                _AnimationChoisie = Representations_CONSTANTES.LayUpGaucheCourt1;
                            else
                                _AnimationChoisie = Representations_CONSTANTES.LayUpDroiteCourt1;
                }
                else
                {
                    // At 3.358 or more, without a dunk, a long layup is chosen, using the same
                    // side-and-height table as the short layup.
                    _typeLayup = 2;
                    _AnimationAvant = new TupleSaveAnimationDrive(Representations_CONSTANTES.CourseRapideAvecBallon_R, (float)Systemes_CONSTANTES.GetVitesseMs(3) / 4.8f);

                    if (PositionAAtteindre.Y > positionCible.Y && EstCeQueJeSuisAdroite)
                        _AnimationChoisie = Representations_CONSTANTES.LayUpDroiteLong1;
                    else
                        if (PositionAAtteindre.Y > positionCible.Y && !EstCeQueJeSuisAdroite)
                            _AnimationChoisie = Representations_CONSTANTES.LayUpGaucheLong1;
                        else
                            if (PositionAAtteindre.Y < positionCible.Y && EstCeQueJeSuisAdroite)
                                _AnimationChoisie = Representations_CONSTANTES.LayUpGaucheLong1;
                            else
                                _AnimationChoisie = Representations_CONSTANTES.LayUpDroiteLong1;
                }
                // A fast break starts silent; FaisTonBoulot turns commentary back on and forces it
                // at the finish.
                if (IsContreAttaque) UnCommentaireEstIlPossible = false;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserLaPenetration"));
            }
        }

        /// <summary>
        /// Replaces a drive that starts too close. It ends the current objective, queues a
        /// ball-carrying move at speed level 3 to PositionAAtteindre that may not leave the court,
        /// then queues a shot. Setting NePasEffectuerLAction makes this drive's remaining ticks
        /// only hold the player and ball in place.
        /// </summary>
        private void EnleverPenetrationDuJoueur(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                //on supprime les obj en cours pour que le dernier objectif du joueur soit le tir
                DeplacementOffensifAvecBallon dep = new DeplacementOffensifAvecBallon
                {
                    VitesseDeDeplacement = 3,
                    PositionAAtteindre = PositionAAtteindre,
                    PuisJeAllerDehors = false,
                };
                // The shot is created before the queue is changed, so both objectives are ready
                // once the current one ends; they are added move first, then shot.
                Tir tir = new Tir();

                //on reset la queue d'objectif des joueurs 
                req.JoueurConcerne.TerminerLObjectifEnCours();
                // on ajoute le déplacement offensif
                req.JoueurConcerne.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = dep });
                // on ajoute le tir 
                req.JoueurConcerne.AjouterObjectifARealiser(new ObjectifARealiser() { ElementDESystemeAAccomplir = tir });
                //On dis que regénère pas de nouvelle cible, ni de nouveau déplacements.
                NePasEffectuerLAction = true;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EnleverPenetrationDuJoueur"));

            }
        }

        /// <summary>
        /// Resolves the shot: a block is tested first, then make or miss. Each outcome stores its
        /// action in reponse.ActionPrecedente before adding pending stats, because those stats are
        /// attached to that action.
        /// </summary>
        private void TenterUnTir(ReqFaitTonBoulotJoueur req, ref RepFaitTonBoulotJoueur reponse)
        {
            try
            {
                // a3pts is 0 or 1 and serves both as the three-point flag and as the bonus in
                // Points = 2 + a3pts.
                Int32 a3pts = 0;
                Int32 rangJoueurQuiContre = 0;
                //On détermine si le tir est à 2 pts ou 3 points.
                if (req.Parent.IsTirA3pts(req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite))
                    a3pts += 1;

                //On teste si il y a contre.
                if ((rangJoueurQuiContre = TenterLeContre(req, ref reponse)) > 0)
                {
                    // The blocker's team rank comes from the request, while TenterLeContre picks
                    // the blocker among players of GetRangEquipeQuiDefend.
                    Int32 rangEquipeAdverse = req.RangEquipeAdverse;

                    // A blocked shot counts as an attempt with no make and no points, and as a
                    // three-point attempt when shot from beyond the arc.
                    StatistiquesJoueur stat = new StatistiquesJoueur(0);
                    stat.TirsTentes = 1;
                    stat.TirsReussis = 0;
                    if (a3pts > 0)
                    {
                        stat.TroisPtsReussi = 0;
                        stat.TroisPtsTente = 1;
                    }
                    stat.Points = 0;
                    reponse.ActionPrecedente = new Matchs.ActionsPrecedentes.TirContre(false, null) { JoueurQuiFaitLeContre = rangJoueurQuiContre, RangEquipeDuJoueurQuiFaitLeContre = rangEquipeAdverse };
                    //Moral du joueur attaquant
                    MoralDown(req.Parent, req.JoueurConcerne, ActionMoralMatch.TirContre, req.RangEquipeDuJoueurConcerne);
                    //on envoie stats des tirs
                    reponse.ActionPrecedente.AjouterStatPending(
                          new StatistiquesPendings { IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = req.RangEquipeDuJoueurConcerne, Stats = stat });

                    //On donne des stats pour le joueur qui contre
                    StatistiquesJoueur statContre = new StatistiquesJoueur(0);
                    statContre.Contres = 1;
                    // TenterLeContre returns a 1-based rank with 0 meaning no block, hence the -1
                    // for the list index.
                    var joueurQuiContre = req.Parent.Equipes[rangEquipeAdverse].Joueurs[rangJoueurQuiContre - 1];
                    //Moral du joueur qui contre
                    MoralUp(req.Parent, joueurQuiContre, ActionMoralMatch.Contre, rangEquipeAdverse);
                    //on envoie les stats de contre pour le joueur qui contre
                    reponse.ActionPrecedente.AjouterStatPending(
                        new StatistiquesPendings { IdJoueur = joueurQuiContre.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = rangEquipeAdverse, Stats = statContre });

                    // Ajout des logs actions du contre
                    // log action du contreur
                    req.Parent.AjouterLogAction(joueurQuiContre.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[rangEquipeAdverse].ObjetEquipe.IdEquipe, 16, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());
                    // on log l'action chez le contré
                    req.Parent.AjouterLogAction(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].ObjetEquipe.IdEquipe, 17, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());

                    // evaluation du coefficient du match pour le contre attaque
                    req.Parent.CoefficientsPourBorner.AjouterUneAction(rangEquipeAdverse, req.Parent.Score.TempsEcoule, CoefficientLastActionType.CONTRE);
                }
                else if (ReussirLeTir(req))
                {
                    // A made shot counts one attempt and one make, plus a three-point make and
                    // attempt when a3pts is 1, giving 2 or 3 points.
                    StatistiquesJoueur stat = new StatistiquesJoueur(0);
                    stat.TirsTentes = 1;
                    stat.TirsReussis = 1;
                    if (a3pts > 0)
                    {
                        stat.TroisPtsReussi = 1;
                        stat.TroisPtsTente = 1;
                    }
                    stat.Points = Convert.ToInt16(2 + a3pts);
                    reponse.ActionPrecedente = new Matchs.ActionsPrecedentes.TirReussi(false, req.Parent);
                    //Moral du joueur offensif
                    MoralUp(req.Parent, req.JoueurConcerne, a3pts == 1 ? ActionMoralMatch.Penetration3ptsReussi : ActionMoralMatch.PenetrationReussi, req.RangEquipeDuJoueurConcerne);
                    reponse.ActionPrecedente.AjouterStatPending(
                          new StatistiquesPendings { IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = req.RangEquipeDuJoueurConcerne, Stats = stat });
                    // The assist lookup has to follow the TirReussi assignment, because it
                    // attaches its stat to reponse.ActionPrecedente.
                    AjouterLaPasseDecisive(req, ref reponse);
                    // on met à jour le score du match
                    // on met l'equipe qui vient de scorer dans la liste des score uniquement pour le current ScenarioEvenements
                    req.Parent.Score.EquipeReussi.Add(req.RangEquipeDuJoueurConcerne);
                    // The shooter's team rank is converted to 1-based before being passed to
                    // AjouterTir.
                    req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].AjouterTir(
                        req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur) + 1, 2); // on ajoute le tir dans la liste des tirs tentés

                    // evaluation du coefficient du match pour le tir reussi
                    req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.PANIER_REUSSI);
                }
                else
                {
                    // A missed shot records an attempt with no make and no points, plus a
                    // three-point attempt when applicable.
                    StatistiquesJoueur stat = new StatistiquesJoueur(0);
                    stat.TirsTentes = 1;
                    stat.TirsReussis = 0;
                    if (a3pts > 0)
                    {
                        stat.TroisPtsReussi = 0;
                        stat.TroisPtsTente = 1;
                    }
                    stat.Points = 0;
                    reponse.ActionPrecedente = new Matchs.ActionsPrecedentes.TirRate(false, null);
                    //Moral du joueur offensif
                    MoralDown(req.Parent, req.JoueurConcerne, ActionMoralMatch.Tir3PtsReussi, req.RangEquipeDuJoueurConcerne);
                    reponse.ActionPrecedente.AjouterStatPending(
                        new StatistiquesPendings { IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = req.RangEquipeDuJoueurConcerne, Stats = stat });

                    // evaluation du coefficient du match pour le tir raté
                    req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.PANIER_RATE);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TenterUnTir"));
            }
        }

        /// <summary>
        /// ToString.
        /// </summary>
        /// <returns>ToString.</returns>
        public override String ToString()
        {
            // Localised display name of the element.
            return Localisation.GetStringFromResources("NEWSYS_6");
        }

        /// <summary>
        /// Récupère les postions estimées de l'élement.
        /// </summary>
        /// <param name="_positionInitiale">position initial du joueur.</param>
        /// <returns>Liste en deux dimentions des positions.</returns>
        public override List<Double>[] PositionsEstimees(Position _positionInitiale)
        {
            // Builds the estimated path as two parallel lists, X values in index 0 and Y values in
            // index 1, one point per tick. If an exception occurs, the lists returned hold only
            // the points added so far.
            var positions = new List<Double>[2] { new List<Double>(), new List<Double>() };
            try
            {
                // A separate Random seeded from the clock is used here, not the match's Aleatoire,
                // so estimates do not consume match draws; the Ticks value is truncated to int by
                // the cast.
                Random ale = new Random((int)DateTime.Now.Ticks);
                // The estimate aims at the basket target for the false side and overwrites
                // PositionAAtteindre with a point 0 to 0.14 away in X and -0.10 to 0.09 in Y.
                var posDeTir = Cible.GetPositionCible(false);
                //***********************************************************************
                var coordMinimal = posDeTir.X + ale.Next(0, 15) / 100.0;
                var abscisse = posDeTir.Y + ale.Next(-10, 10) / 100.0;
                PositionAAtteindre = new Position(coordMinimal, abscisse);
                //***********************************************************************
                var cursorTick = DureeElementEnTicks(_positionInitiale);
                //Je récupère la position principale
                //On extrait les informations de l'élement principal.
                var coordPrincipaleX = _positionInitiale.X;
                // The tick count is measured against the new PositionAAtteindre before stepping
                // begins.
                var coordPrincipaleY = _positionInitiale.Y;
                var vitesseMS = Systemes_CONSTANTES.GetNormeDeplacement(3);
                //************
                //Faire un tableau de boulot, utilisant la formule de la droite y = ax + b 
                var inY = abscisse - coordPrincipaleY;
                // The path follows the line y = ax + b through the start point; when either
                // difference is zero the slope is 0, and a zero X difference is handled separately
                // as a vertical move.
                var inX = coordMinimal - coordPrincipaleX;
                double coefA;
                if (inY != 0 && inX != 0)
                    coefA = inY / inX;
                else
                    coefA = 0;
                var coefB = coordPrincipaleY - coefA * coordPrincipaleX;

                //This part is using the f(x) = ax + b (easy peasy lemon squeezy)
                Double x = 0;
                Double y = 0;
                Double doitResterPour1Sec = 0;
                Double doitResterPour1Sec2 = 0;
                Double pas = 1 + coefA * coefA;
                pas = Math.Sqrt(pas);
                // The X step is v divided by the square root of 1 + a², so each step is v long
                // along the line. For example, a = 0.75 gives a factor of 1.25, so X moves 0.8v
                // and Y moves 0.6v per step.
                pas = vitesseMS / pas;
                for (Int32 i = 1; i <= cursorTick; ++i)
                {
                    // The first step starts from the initial position; each later step continues
                    // from the previous point.
                    if (i == 1)
                    {
                        doitResterPour1Sec = coordPrincipaleX;
                        doitResterPour1Sec2 = coordPrincipaleY;
                    }
                    else
                    {
                        doitResterPour1Sec = x;
                        doitResterPour1Sec2 = y;
                    }
                    // When the target lies left of the start, X decreases; the inX == 0 branch
                    // moves only along Y, up or down toward the target.
                    if (coordMinimal < coordPrincipaleX)
                    {
                        x = doitResterPour1Sec - pas;
                        y = coefA * x + coefB;
                    }
                    else if (inX == 0)
                    {
                        x = doitResterPour1Sec;
                        if (abscisse > coordPrincipaleY)
                            y = doitResterPour1Sec2 + pas;
                        else
                            y = doitResterPour1Sec2 - pas;
                    }
                    else
                    {
                        x = doitResterPour1Sec + pas;
                        y = coefA * x + coefB;
                    }
                    positions[0].Add(x);
                    positions[1].Add(y);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return positions;
        }
        /// <summary>
        /// Récupère le nb de ticks necéssaire pour finir l'élement.
        /// </summary>
        /// <param name="_positionInitiale">position initial du joueur.</param>
        /// <returns>nb de tick.</returns>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {

            // Ticks needed to reach PositionAAtteindre at the level-3 norm, rounded up: a distance
            // of 5 with a norm of 0.4 gives 12.5, which becomes 13. Without a target the result is
            // 1.
            if (PositionAAtteindre != null)
            {
                //Je récupère la position principale
                //On extrait les informations de l'élement principal.
                var vitesse_normale_en_ms_en_match = Systemes_CONSTANTES.GetNormeDeplacement(3);
                var coordX = PositionAAtteindre.X;
                var coordY = PositionAAtteindre.Y;
                var coordPrincipaleX = _positionInitiale.X;
                var coordPrincipaleY = _positionInitiale.Y;
                var coordX2 = (coordX - coordPrincipaleX) * (coordX - coordPrincipaleX);
                var coordY2 = (coordY - coordPrincipaleY) * (coordY - coordPrincipaleY);
                return Convert.ToInt32(Math.Ceiling((Math.Sqrt(coordX2 + coordY2) / (vitesse_normale_en_ms_en_match))));
            }
            else
                return 1;
        }

        /// <summary>
        /// Clone la classe.
        /// </summary>
        /// <returns>Cloned class.</returns>
        public override FondamentalBasket Clone()
        {
            // MemberwiseClone makes a shallow copy, so the clone shares the PositionAAtteindre,
            // _AnimationAvant and _AnimationChoisie objects while the numeric fields and flags are
            // copied.
            return (Penetration)this.MemberwiseClone();
        }

        /// <summary>
        /// Récupère le commentaire de l'action.
        /// </summary>
        /// <param name="req">Parametres du commentaire</param>
        /// <returns>Commentaire</returns>
        public override string GetCommentaire(ReqCommentaire req)
        {
            // Next(61, 71) picks a key from COMMENT_61 to COMMENT_70, and every # in the text is
            // replaced with the player's name.
            return Localisation.GetStringFromResources("COMMENT_" + req.Parent.Aleatoire.Next(61, 71)).Replace("#", req.JoueurConcerne.ObjetJoueur.EtatCivil.Joueur_nom);
        }

        /// <summary>
        /// Credits an assist to the passer when the shooter's last action was a pass reception, or
        /// when it was a ball move or ball wait shorter than 45 iterations that directly followed a
        /// reception.
        /// </summary>
        private void AjouterLaPasseDecisive(ReqFaitTonBoulotJoueur req, ref RepFaitTonBoulotJoueur rep)
        {
            try
            {
                ActionRealisee arPasse = null;
                Int32 id = 0;
                // on verifie si on a une passe avant notre passe, si il y a un dribble avant alors on n'ajoute pas de PD
                
                if ((arPasse = req.JoueurConcerne.GetDerniereActionRealisee()).ElementSysteme is ReceptionPasse)
                {
                    // ExpediteurPasse is a 1-based rank, so it is lowered by one before the id
                    // lookup.
                    id = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherIdJoueurAPartirDuRang(((ReceptionPasse)arPasse.ElementSysteme).ExpediteurPasse - 1);
                }
                else if ((arPasse = req.JoueurConcerne.GetDerniereActionRealisee()).ElementSysteme is DeplacementOffensifAvecBallon ||
                    (arPasse = req.JoueurConcerne.GetDerniereActionRealisee()).ElementSysteme is AttendreAvecBallon)
                {
                    // A long dribble or hold of 45 iterations or more breaks the link with the
                    // earlier pass, so no assist is given.
                    if (arPasse.ElementSysteme.NombreIterations < 45)
                    {
                        if ((arPasse = req.JoueurConcerne.GetAvantDerniereActionRealisee()).ElementSysteme is ReceptionPasse)
                        {
                            id = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherIdJoueurAPartirDuRang(((ReceptionPasse)arPasse.ElementSysteme).ExpediteurPasse - 1);
                        }
                    }
                }
                // An id of 0 means no passer was found, and nothing is recorded.
                if (id > 0)// on a l'id du joueur qui a effectué la passe
                {
                    // on ajoute la passe decisive
                    StatistiquesJoueur stat = new StatistiquesJoueur(0);
                    stat.PassesDecisives = 1;
                    rep.ActionPrecedente.AjouterStatPending(
                        new StatistiquesPendings() { IdJoueur = id, RangEquipe = req.RangEquipeDuJoueurConcerne, Stats = stat });
                    // on log l'action de la passe decisive
                    req.Parent.AjouterLogAction(id, req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].ObjetEquipe.IdEquipe,
                        20, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLaPasseDecisive"));
            }
        }
        /// <summary>
        /// Permet de teste le contre du défenseur.
        /// </summary>
        /// <param name="req"></param>
        /// <param name="reponse"></param>
        /// <returns>Réussi ou non.</returns>
        private Int32 TenterLeContre(ReqFaitTonBoulotJoueur req, ref RepFaitTonBoulotJoueur reponse)
        {
            // Returns the 1-based rank of the first defender within 3.0 whose block roll succeeds,
            // or 0 if none does. Defenders roll in rank order and the loop stops at the first
            // success, so lower ranks get the first chance.
            Int32 retour = 0;
            try
            {
                var posJoueurTireur = req.JoueurConcerne.GetLastPosition();
                var IdRangJoueurQuiDefend = req.Parent.GetRangEquipeQuiDefend();

                //Pour chaque joueur de l'équipe qui défend on regarde si il y en a un qui a une certaine distance avec le tireur et il teste sa chance de contrer le tir  
                for (Int32 i = 0; i < 5 && retour == 0; ++i)
                {
                    var posJoueurPotentielContreur = req.Parent.Equipes[IdRangJoueurQuiDefend].Joueurs[i].GetLastPosition();
                    var distanceTireurPotentielContreurQ = Position.RetourneDistanceEntreDeuxPositions(posJoueurTireur, posJoueurPotentielContreur);

                    // s'il est suffisament près pour ce faire bloquer on le teste
                    if (distanceTireurPotentielContreurQ < 3.0 && ReussirLeContre(req, req.Parent.Equipes[IdRangJoueurQuiDefend].Joueurs[i]) == true)
                        retour = i + 1;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TenterLeContre"));
            }
            return retour;
        }
        /// <summary>
        /// Permet de récupérer le rang du défenseur ou effectuer le contrôle du contre.
        /// </summary>
        /// <param name="req">Requete du défenseur.</param>
        /// <param name="joueur">Joueur mis en paramètre.</param>
        /// <returns>Bool pour savoir si le contre est réussi ou non.</returns>
        private Boolean ReussirLeContre(ReqFaitTonBoulotJoueur req, JoueurMatchJoue joueur)
        {
            // The block chance is a quartic in the blocker's adjusted rating, times a height
            // factor clamped to [0.1, 1.6], times 0.96. For example, rating 10 gives about 1.628,
            // and a defender 10 cm taller gives a factor of about 1.18 against 1.006 at equal
            // height.
            Boolean retour = false;
            try
            {
                //On initialise la variable retour.
                retour = false;

                //Récupération de la note modifiée.
                var noteJoueur = req.Parent.CoefficientsPourBorner.RetournerLaNoteModifiee(req.Parent.GetRangEquipeQuiALaBalle(), joueur.ObjetJoueur.Attributs.ContreMatch);

                // The rating is adjusted by RetournerLaNoteModifiee with the rank of the team
                // holding the ball, not the blocker's team.
                double probabiliteDeContre = (-2.70967941E-05 * noteJoueur * noteJoueur * noteJoueur * noteJoueur) + (0.000287419983 * noteJoueur * noteJoueur * noteJoueur) + (0.0197949012 * noteJoueur * noteJoueur) - (0.0587925037 * noteJoueur) + 0.219588493;
                //Récupération diff taille
                Int32 diffTaille = joueur.ObjetJoueur.EtatCivil.Taille - req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille;

                //Récupération du coef.
                Double coef = (2.16817496E-08 * diffTaille * diffTaille * diffTaille * diffTaille)
                              - (2.01048951E-06 * diffTaille * diffTaille * diffTaille)
                              - (0.000135446661 * diffTaille * diffTaille)
                              + (0.0189822677 * diffTaille) + 1.00604689;




                //cas extremes.
                if (coef < 0.1)
                    coef = 0.1;
                else
                    if (coef > 1.6)
                        coef = 1.6;

                // After the roll, the match-balancing coefficients can override it: a required
                // block forces true and is checked first, and a forbidden block forces false only
                // when no block is required.
                retour = req.Parent.GetReussiteFromPourcentage(probabiliteDeContre * coef * 0.96);
                if (req.Parent.CoefficientsPourBorner.UnContreEstIlNecessaire(req) == true)
                    retour = true;
                else
                    if (req.Parent.CoefficientsPourBorner.UnContreEstIlInterdit(req) == true)
                        retour = false;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ReussirLeContre"));
            }
            return retour;
        }
        /// <summary>
        /// Permet de savoir si le tir est réussi ou non.
        /// </summary>
        /// <param name="req"></param>
        /// <returns>bool qui dit si t bon.</returns>
        private Boolean ReussirLeTir(ReqFaitTonBoulotJoueur req)
        {
            // The make chance is a product of factors: defence type, base percentage from the
            // adjusted drive rating (or the dunk ladder), fatigue, the defender's aggressiveness
            // and the shooter's irritation. That product is rolled, logged for analysis, and can
            // then be overridden.
            Boolean retour = false;
            try
            {
                Double fatigueTireur = req.JoueurConcerne.Fatigue;
                Double pourcentageFatigueRestantChezLeTireur = 1;


                //On récupère le rang des deux équipes.
                byte IdRangEquipeOffensive = req.RangEquipeDuJoueurConcerne;
                byte IdRangEquipeDefensive = req.RangEquipeAdverse;

                //GESTION DU TYPEDEFENSE
                Byte typeDefense = req.Parent.Equipes[IdRangEquipeDefensive].TypeDefense;

                // The defence type scales the chance: types 2, 4 and 5 give 0.9, type 3 gives
                // 0.96, and types 0, 1 or any other value keep 1.
                switch (typeDefense)
                {
                    case 4:
                        {
                            pourcentageFatigueRestantChezLeTireur = 0.9;
                            break;
                        }
                    case 3:
                        {
                            pourcentageFatigueRestantChezLeTireur = 0.96;
                            break;
                        }
                    case 2:
                        {
                            pourcentageFatigueRestantChezLeTireur = 0.9;
                            break;
                        }
                    case 5:
                        {
                            pourcentageFatigueRestantChezLeTireur = 0.9;
                            break;
                        }
                    case 1:
                        {
                            pourcentageFatigueRestantChezLeTireur = 1;
                            break;
                        }
                    case 0:
                        {
                            pourcentageFatigueRestantChezLeTireur = 1;
                            break;
                        }
                }


                //On récupère la note du JoueurConcerne.
                Double notePenetration = req.JoueurConcerne.ObjetJoueur.Attributs.PenetrationMatch;

                // The adjusted rating feeds a quartic whose value is 41.26 at a rating of 0.
                Double noteModifiee = req.Parent.CoefficientsPourBorner.RetournerLaNoteModifiee(IdRangEquipeOffensive, notePenetration);

                //Récupération du pourcentage.
                Double vLancerNormal = (0.00055774208 * noteModifiee * noteModifiee * noteModifiee * noteModifiee)
                                            - 0.0292180538 * noteModifiee * noteModifiee * noteModifiee
                                            + 0.571859882 * noteModifiee * noteModifiee - 1.30482164 * noteModifiee + 41.2614809;

                // Dunk ladder, first match wins. DetenteMatch 16 and height 205 gives 110; 12 and
                // 215 gives 105; 12 and 195 gives 95; 12 and 185 gives 85; anyone 180 or shorter
                // gets 80.
                switch (_typeLayup)
                {
                    case 1://DUNK
                        {
                            if (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 15 && req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 200)
                                vLancerNormal = 110;
                            else
                                if (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 10 && req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 210)
                                {
                                    vLancerNormal = 105;
                                }
                                else
                                    if (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 10 && req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 190)
                                    {
                                        vLancerNormal = 95;
                                    }
                                    else
                                        if (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 10 && req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 180)
                                        {
                                            vLancerNormal = 85;
                                        }
                                        else
                                            if (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 15 && req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 190)
                                            {
                                                vLancerNormal = 90;
                                            }
                                            else
                                                if (req.JoueurConcerne.ObjetJoueur.Attributs.DetenteMatch > 15 && req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille > 180)
                                                {
                                                    vLancerNormal = 95;
                                                }
                                                else
                                                {
                                                    vLancerNormal = 80;
                                                }


                            break;
                        }
                    // Every non-dunk type lands here. A fast break doubles a base under 40 and
                    // raises anything else to 85: a base of 35 becomes 70, a base of 50 becomes
                    // 85.
                    default://LAYUP
                        {
                            if (IsContreAttaque == true)
                            {
                                if (vLancerNormal < 40)
                                    vLancerNormal *= 2;
                                else
                                    vLancerNormal = 85;
                            }
                            break;
                        }
                }
                //Récupération de la baisse de pourcentage en une itération.
                Double coefFatigue = (7.32312624E-10 * fatigueTireur * fatigueTireur * fatigueTireur * fatigueTireur) + (1.35956491E-06 * fatigueTireur * fatigueTireur * fatigueTireur) - (0.000328067265 * fatigueTireur * fatigueTireur) + (0.0289579421 * fatigueTireur) - 0.0402827541;

                // Stays at 1 when no defender is found, so a missing defender neither helps nor
                // hurts the shot.
                Double coefAgressivite = 1;

                //Récupération du défenseur.
                Int32 rangJoueurDuTeamOffensive = req.Parent.Equipes[IdRangEquipeOffensive].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur);
                // GetRangDuDefenseur receives the shooter's 0-based rank from
                // RechercherRangJoueurAPartirDeLId.
                var rangDefenseur = GetRangDuDefenseur(req, typeDefense, rangJoueurDuTeamOffensive);

                //Si il il défend, on récupère son agressivité et son coef comparée aux fautes.
                Int32 vAgressiviteDefense = 0;
                if (rangDefenseur > -1)
                {
                    // The aggressiveness quartic is 1.005 at aggressiveness 0.
                    vAgressiviteDefense = req.Parent.Equipes[IdRangEquipeDefensive].Joueurs[rangDefenseur].AgressiviteDefensive;
                    coefAgressivite = (-2.17281568E-09 * vAgressiviteDefense * vAgressiviteDefense * vAgressiviteDefense * vAgressiviteDefense)
                                              + (2.55681349E-07 * vAgressiviteDefense * vAgressiviteDefense * vAgressiviteDefense)
                                              + (5.0200618E-06 * vAgressiviteDefense * vAgressiviteDefense)
                                              - (0.00385056749 * vAgressiviteDefense) + 1.0050353;
                }

                // Irritation reduces the chance linearly: 0 gives 1.0262 and 50 gives 0.9312.
                Double coefEnervement = -0.0019 * req.JoueurConcerne.Enervement + 1.0262;

                // For example, at fatigue 100 the fatigue factor is about 1.008, so a base of 50
                // with no defender, no irritation and man-to-man defence gives about 50 × 1.008 ×
                // 1.0262 ≈ 51.7.
                Double pourcentageReussite = pourcentageFatigueRestantChezLeTireur * vLancerNormal * coefFatigue * coefAgressivite * coefEnervement;

                retour = req.Parent.GetReussiteFromPourcentage(pourcentageReussite);
                // The analysis entry records the rolled result before any override is applied.
                req.Parent.CoefficientsPourBorner.AjouterUneAnalyse(IdRangEquipeOffensive, noteModifiee, "Drive", fatigueTireur, coefFatigue, vAgressiviteDefense, coefAgressivite, req.JoueurConcerne.Enervement, coefEnervement, retour, typeDefense, vLancerNormal, pourcentageReussite, notePenetration);

                // As with blocks, a required make is checked first and a required miss only when
                // no make is required.
                if (req.Parent.CoefficientsPourBorner.UnTirReussiEstIlNecessaire(req) == true)
                    retour = true;
                else
                    if (req.Parent.CoefficientsPourBorner.UnTirRateEstIlNecessaire(req) == true)
                        retour = false;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ReussirLeTir"));
            }
            return retour;
        }
        /// <summary>
        /// Finds the defender facing the shooter. Types 0 and 1 use the matchup assigned to the
        /// shooter's 1-based rank. Types 2 to 5 take the nearest of the five defenders within 200.
        /// Any other type returns -1, and ReussirLeTir then treats the shot as undefended.
        /// </summary>
        private Int32 GetRangDuDefenseur(ReqFaitTonBoulotJoueur req, Byte type_defense, int joueurActuel)
        {

            Int32 retour = -1;
            try
            {
                switch (type_defense)
                {
                    case 0:
                    case 1:
                        {
                            retour = req.Parent.Equipes[req.Parent.GetRangEquipeQuiDefend()].RechercherRangJoueurQuiDefendSur(joueurActuel + 1);

                            break;
                        }
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        {
                            var positionDeJoueur = req.JoueurConcerne.GetLastPosition();
                            // Starting from 200 means a defender farther than that is never
                            // chosen, and the result stays -1.
                            Double distanceMini = 200;
                            Int32 rangDefenseur = -1;
                            var rangEquipe = req.Parent.GetRangEquipeQuiDefend();

                            for (Int32 i = 0; i < 5; ++i)
                            {
                                var positionJoueurEnTrainDeDefendre = req.Parent.Equipes[rangEquipe].Joueurs[i].GetLastPosition();
                                var distance = Position.RetourneDistanceEntreDeuxPositions(positionJoueurEnTrainDeDefendre, positionDeJoueur);
                                if (distance < distanceMini)
                                {
                                    distanceMini = distance;
                                    rangDefenseur = i;
                                }
                            }

                            retour = rangDefenseur;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetRangDuDefenseur"));
            }
            return retour;
        }


        /// <summary>
        /// Change l'objectif pour le split rapidement.
        /// </summary>
        /// <param name="req">Requete CurrentJoueurs.</param>
        /// <param name="rep">Reponse CurrentJoueurs.</param>
        /// <param name="duree_action_avant_en_ms">Duree avant CurrentJoueurs.</param>
        /// <param name="duree_element_actuel_en_ticks">Duree actuel.</param>
        /// <returns>ObjectifSHAngeable?</returns>
        public override bool ChangerDObjectifSurLaProchaineAction(ReqFaitTonBoulotJoueur req, RepFaitTonBoulot rep, double duree_action_avant_en_ms, Int32 duree_element_actuel_en_ticks)
        {
            // Returns true and replaces the rest of the player's plan with a shot when, while the
            // clock is running, the quarter clock or the shot clock minus the previous and current
            // actions' time would drop below 1200 ms. For example, a shot clock of 3000 with 1000
            // ms before and 900 ms now leaves 1100, which is under 1200.
            Boolean retour = false;
            try
            {
                //On défini la durée actuelle.
                var duree_action_actuelle_en_ms = Systemes_CONSTANTES.INTERVAL_TICK * duree_element_actuel_en_ticks;

                //On vérifie si nous ne somme pas dans le tps format rapidement.
                if (req.Parent.Score.IsTempsDefileActuellement)
                {
                    // Either clock running short is enough; when the clock is stopped, this method
                    // always returns false.
                    if (((req.Parent.Score.QuartTempsTime - duree_action_avant_en_ms - duree_action_actuelle_en_ms) < 1200)
                        || ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms - duree_action_actuelle_en_ms) < 1200))
                    {
                        //On supprime les instructions
                        req.Parent.SupprimerTousLesObjectifsSuivants(req, false, true);

                        //On ajoute le tir.
                        var tir = new Tir { UnCommentaireEstIlPossible = true };
                        var objectif = new ObjectifARealiser { ElementDESystemeAAccomplir = tir, EstAtteint = false };
                        // Following objectives are removed first, so the queued shot becomes the
                        // player's next objective.
                        req.JoueurConcerne.AjouterObjectifARealiser(objectif);
                        retour = true;

                    }
                }


            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChangerDObjectifSurLaProchaineAction"));
            }
            return retour;
        }
        /// <summary>
        /// Picks the animation for the given tick: the approach run until the stored finishing
        /// tick, then the chosen finish for its Item2 + Item3 frames converted to ticks, then
        /// AttendreSansBallon. The final position is always PositionAAtteindre.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(LibMETIER.Matchs.HumainMatch humain, LibMETIER.Matchs.Joue.MatchJoue matchParent, Int32 match_en_cours)
        {
            AnimationDetails animation = null;
            float vitesse = 1;
            Position pFinal = PositionAAtteindre;
            if (_AnimationAvant != null)
            {
                // While the finishing tick is unset (-1) or still ahead of match_en_cours, the run
                // animation plays at its own stored speed.
                if (_finEnCoursCourseAvant == -1 || _finEnCoursCourseAvant > match_en_cours)
                {
                    animation = _AnimationAvant.Item1;
                    vitesse = _AnimationAvant.Item2;
                }
                else
                {
                    // Once more ticks have passed than the finish animation lasts, the player is
                    // shown waiting without the ball.
                    if (_finEnCoursCourseAvant > -1 && (_finEnCoursCourseAvant + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2 + _AnimationChoisie.Item3)) < match_en_cours)
                    {
                        animation = Representations_CONSTANTES.AttendreSansBallon;
                        vitesse = 1;
                    }
                    else
                    {
                        animation = _AnimationChoisie;
                        vitesse = 1;
                    }
                }
            }
            else
            {
                // Without an approach animation, the finish plays from the start until its frames
                // run out, and then the wait animation follows.
                if (_finEnCoursCourseAvant > -1 && (_finEnCoursCourseAvant + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2 +_AnimationChoisie.Item3)) < match_en_cours)
                {
                    animation = Representations_CONSTANTES.AttendreSansBallon;
                    vitesse = 1;
                }
                else
                {
                    animation = _AnimationChoisie;
                    vitesse = 1;
                }
            }
            return new AnimationToDisplay(animation, vitesse, pFinal);
        }
    }
}
