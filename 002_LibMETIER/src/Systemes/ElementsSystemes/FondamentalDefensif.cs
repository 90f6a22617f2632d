/*
 * Gives defensive system elements their shared base behaviour during a simulated match: a default
 * idle turn, fatigue, animation and speed state, and the bookkeeping for fouls and interceptions.
 * There are two paths. The detailed path (FaireUneFaute, FaireUneInterception) takes the fouled or
 * robbed player as a 1-based rank in the team holding the ball. The quick path (the Rapidement
 * methods) takes the defender as an object, and the request's player is then the attacker. The
 * EstCeQueCeJoueur…Rapidement methods roll the odds, apply the match's bounding coefficients, and
 * then call the matching quick action. Every action method fills rep.ActionPrecedente and returns
 * the same rep it received.
 */
using System;
using System.Xml.Serialization;

using LibTRANSVERSE.Classes;
using LibCONSTANTES.Systemes;
using LibCONSTANTES.Matchs;
using LibTRANSVERSE.Helper;

using LibMETIER.Matchs;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Reqs;
using static LibMETIER.Matchs.Joue.Bruitage;

using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Defense;
using LibMETIER.Systemes.ElementsSystemes.Defense.Individuelle;
using LibMETIER.Systemes.ElementsSystemes.Defense.Zone;
using LibMETIER.Statistiques;

namespace LibMETIER.Systemes.ElementsSystemes
{
    /// <summary>
    /// The XmlInclude attributes let the XML serializer read and write the zone and man-to-man
    /// subclasses through this base type.
    /// </summary>
    [XmlInclude(typeof(DefenseDeZone))]
    [XmlInclude(typeof(DefenseIndividuelle))]
    [System.Xml.Serialization.XmlRootAttribute("FondDef", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes",
        IsNullable = false)]
    public class FondamentalDefensif : FondamentalBasket
    {
        /// <summary>
        /// Both fields are marked XmlIgnore, so they are left out of the serialized XML and keep
        /// their runtime values only.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        protected Boolean IsSimulationLongue;
        [System.Xml.Serialization.XmlIgnore()]
        protected Double _vitesse;

        /// <summary>
        /// Every defensive element reports that its action involves moving.
        /// </summary>
        public override Boolean EstCeQuIlYaUnDeplacementDansLAction
        {
            get { return true; }
        }

        /// <summary>
        /// Defensive elements never require the ball, and FaisTonBoulot relies on this for its
        /// default.
        /// </summary>
        public override Boolean DoitPossederLaBalle
        {
            get { return false; }
        }


        /// <summary>
        /// The base class returns TypesDeDefenses.AUCUNE as an Int32. Subclasses override it to
        /// name their own defence.
        /// </summary>
        public virtual Int32 TypeDeDefense()
        {
            return (Int32)TypesDeDefenses.AUCUNE;
        }




        /// <summary>
        /// PointRegarde, VitesseDAnimation and the stored animation are what GetAnimationAssociee
        /// hands to the display. MettreAJourLAnimationChoisie sets them, and FaisTonBoulot sets
        /// them on the first iteration.
        /// </summary>
        public Position PointRegarde { get; set; }
        public Double VitesseDeDeplacementActuelle { get; set; }
        public Int32 DernierChangementDAnimation { get; set; }
        public Single VitesseDAnimation { get; set; }

        /// <summary>
        /// The setter is only called from CalculerLaVitesseDeDeplacement, which overwrites the
        /// value on each computation.
        /// </summary>
        public Double Vitesse
        {
            get { return _vitesse; }
            set { _vitesse = value; }
        }

        /// <summary>
        /// DernierChangementDAnimation starts at 0, so the first call to
        /// MettreAJourLAnimationChoisie always applies its animation.
        /// </summary>
        public FondamentalDefensif()
        {
            this.DernierChangementDAnimation = 0;
            this.VitesseDeDeplacementActuelle = 0d;
            this.IsSimulationLongue = false;
        }




        /// <summary>
        /// Only player requests are handled; any other request type gets null. On the first
        /// iteration (NombreIterations == 0), the player is set to the no-ball waiting pose and
        /// faces the target returned by GetPositionCible for the side opposite Score.IsDroite. The
        /// returned response carries the same player but sets no action.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot reqFaitTonBoulot)
        {
            if (reqFaitTonBoulot is ReqFaitTonBoulotJoueur)
            {
                if (NombreIterations == 0)
                {
                    this._AnimationChoisie = Representations_CONSTANTES.AttendreSansBallonDef;
                    this.PointRegarde = reqFaitTonBoulot.Parent.GetPositionCible(!reqFaitTonBoulot.Parent.Score.IsDroite);
                }
                return new RepFaitTonBoulotJoueur(((ReqFaitTonBoulotJoueur)reqFaitTonBoulot).JoueurConcerne);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The request is cast directly, so a request that is not a ReqFaitTonBoulotJoueur throws
        /// InvalidCastException here instead of returning null as FaisTonBoulot does.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, Int32 duree_action_avant, ref Int32 duree_de_l_action_en_ticks)
        {
            return new RepFaitTonBoulotJoueur(((ReqFaitTonBoulotJoueur)reqFaitTonBoulot).JoueurConcerne);
        }


        /// <summary>
        /// By default the defender goes to its last known position, so it does not move until a
        /// subclass overrides this.
        /// </summary>
        protected virtual Position DeplaceMoiPourDefendre(ReqFaitTonBoulotJoueur req)
        {
            return req.JoueurConcerne.GetLastPosition();
        }

        protected virtual Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            return req.JoueurConcerne.GetLastPosition();
        }



        /// <summary>
        /// Records a foul by the defending player in req on the attacker whose 1-based rank, in the
        /// team holding the ball, is JoueurSurLequelJeFaisFaute. The foul goes into statistics, the
        /// whistle, referee announcements, the log and both players' last actions. Any exception is
        /// sent to Monitoring and the partly updated rep is still returned.
        /// </summary>
        public RepFaitTonBoulotJoueur FaireUneFaute(Int32 JoueurSurLequelJeFaisFaute, ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            try
            {
                Byte rangEquipe = req.Parent.GetRangEquipeQuiDefend();
                Int32 numJoueurQuiFaitLaFaute = 0;
                // Scans the first five players of the defending team for the fouler's id and
                // stores rank i + 1, so the first match wins. If no player matches, the rank stays
                // 0.
                for (Int32 i = 0; i < 5 && numJoueurQuiFaitLaFaute == 0; i++)
                    if (req.Parent.Equipes[rangEquipe].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur == req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur)
                        numJoueurQuiFaitLaFaute = i + 1;


                Faute action_faute = new Faute(false, req.Parent, false, false, 0)
                {
                    JoueurQuiFaitLaFaute = numJoueurQuiFaitLaFaute,
                    JoueurQuiProvoqueLaFaute = JoueurSurLequelJeFaisFaute,
                    RangEquipeDuJoueurQuiFaitLaFaute = rangEquipe
                };
                // The attacker's FautesProvoquees statistic reads its id at index
                // JoueurSurLequelJeFaisFaute - 1, which is why that argument must be 1-based and
                // at least 1.
                StatistiquesPendings st4 = new StatistiquesPendings()
                {
                    IdJoueur = req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].RechercherIdJoueurAPartirDuRang(JoueurSurLequelJeFaisFaute - 1),
                    RangEquipe = req.Parent.GetRangEquipeQuiALaBalle(),
                    Stats = new StatistiquesJoueur(0) { FautesProvoquees = 1 }
                };
                action_faute.StatsPendings.Add(st4);
                StatistiquesPendings st5 = new StatistiquesPendings()
                {
                    IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                    RangEquipe = rangEquipe,
                    Stats = new StatistiquesJoueur(0) { Fautes = 1 }
                };
                action_faute.StatsPendings.Add(st5);
                // ActionPrecedente must be set before AjouterLesStatistiques is called through it,
                // so the pending statistics added above are applied to this foul.
                rep.ActionPrecedente = action_faute;
                rep.ActionPrecedente.AjouterLesStatistiques();

                ArbitreMatch arbitre = req.Parent.RechercherLArbitreQuiVaSiffler(action_faute);
                // The foul whistle is placed on ball index GetEnCours() - 1, passed as both of the
                // first two index arguments.
                req.Parent.AjouterUnCoupDeSiffletFaute(arbitre, req.Parent.BallonDuMatch.GetEnCours() - 1, req.Parent.BallonDuMatch.GetEnCours() - 1, req.JoueurConcerne);

                Boolean isFauteTechnique = false;
                // NombreDeLancerFrancsATirer returns the number of free throws and sets
                // isFauteTechnique through the ref argument.
                Byte NombreDeLancersFRancs = action_faute.NombreDeLancerFrancsATirer(ref isFauteTechnique);
                Byte typeDeLancerFRanc = (Byte)TypeLancerFrancsArbitre.NORMALEMENT_REUSSI_REUSSI;
                // alea is drawn from 0 to 99. Values 81–99 (19 values) give MANQUE, 61–80 (20
                // values) give NORMALEMENT_REUSSI_RATE, and 0–60 (61 values) keep
                // NORMALEMENT_REUSSI_REUSSI. For example, 70 gives NORMALEMENT_REUSSI_RATE.
                Int32 alea = req.Parent.Aleatoire.Next(0, 100);
                if (alea > 80)
                    typeDeLancerFRanc = (Byte)TypeLancerFrancsArbitre.MANQUE;
                else if (alea > 60)
                    typeDeLancerFRanc = (Byte)TypeLancerFrancsArbitre.NORMALEMENT_REUSSI_RATE;

                // Two announcements are queued with the same arguments except the fifth boolean:
                // false first, then true.
                req.Parent.AjouterAnnonceArbitre( 
                    arbitre, 
                    new AnnoncerFauteDefensiveArbitre(req.JoueurConcerne, req.RangEquipeDuJoueurConcerne, NombreDeLancersFRancs, isFauteTechnique, false, typeDeLancerFRanc));

                req.Parent.AjouterAnnonceArbitre( 
                    arbitre, 
                    new AnnoncerFauteDefensiveArbitre(req.JoueurConcerne, req.RangEquipeDuJoueurConcerne, NombreDeLancersFRancs, isFauteTechnique, true, typeDeLancerFRanc));


                req.Parent.AjouterLogAction(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[rangEquipe].ObjetEquipe.IdEquipe, (int)LogType.COEQUIPIER_EXPERIENCE, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());

                // The player in req gets FAUTE_SOUFFERTE, and the attacker at index
                // JoueurSurLequelJeFaisFaute - 1 of the ball-holding team gets FAUTE_PROVOQUEE,
                // both at the current elapsed time.
                req.JoueurConcerne.AjouterDerniereAction((Int32)DerniereActionType.FAUTE_SOUFFERTE, req.Parent.Score.TempsEcoule);
                req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].Joueurs[JoueurSurLequelJeFaisFaute - 1].AjouterDerniereAction((Int32)DerniereActionType.FAUTE_PROVOQUEE, req.Parent.Score.TempsEcoule);
                req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.FAUTE);
                // When the defending team is controlled by the AI, FaireLesChangementsDeLIA runs
                // right after the foul.
                if (req.Parent.IsEquipeIA(rangEquipe))
                    req.Parent.FaireLesChangementsDeLIA();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() +  " > " +  MethodInfoHelper.GetCurrentMethod("FaireUneFaute"));
            }
            return rep;
        }

        /// <summary>
        /// Quick-simulation foul: defenseur commits it, and req.JoueurConcerne, the attacker,
        /// provokes it. Ranks are found by id instead of being passed in. This path records the
        /// action, statistics, log line, last actions and coefficient, but queues no whistle or
        /// announcement.
        /// </summary>
        public RepFaitTonBoulotJoueur FaireUneFauteRapidement(JoueurMatchJoue defenseur, ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            try
            {
                // If the attacker's current objective is a FaireUneFaute element, it is ended
                // first so the attacker does not keep working toward it after the foul.
                ObjectifARealiser objectif = req.JoueurConcerne.GetObjectifARealiserEnCours();
                if (objectif != null && objectif.ElementDESystemeAAccomplir is FaireUneFaute)
                    req.JoueurConcerne.TerminerLObjectifEnCours();

                // In the quick path, the request belongs to the attacker, so the defending team is
                // the request's opposing team.
                Byte rangEquipeDefenseur = req.RangEquipeAdverse;

                // RechercherRangJoueurAPartirDeLId gives a 0-based rank, and + 1 converts it to
                // the 1-based numbering that Faute expects.
                Int32 numJoueurQuiFaitLaFaute = req.Parent.Equipes[rangEquipeDefenseur].RechercherRangJoueurAPartirDeLId(defenseur.ObjetJoueur.EtatCivil.IdJoueur) + 1;
                Int32 numJoueurQuiProvoqueLaFaute = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur) + 1;



                Faute action_faute = new Faute(false, req.Parent, false, false, 0)
                {
                    JoueurQuiFaitLaFaute = numJoueurQuiFaitLaFaute,
                    JoueurQuiProvoqueLaFaute = numJoueurQuiProvoqueLaFaute,
                    RangEquipeDuJoueurQuiFaitLaFaute = rangEquipeDefenseur
                };
                StatistiquesPendings st4 = new StatistiquesPendings()
                {
                    IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                    RangEquipe = req.RangEquipeDuJoueurConcerne,
                    Stats = new StatistiquesJoueur(0) { FautesProvoquees = 1 }
                };
                action_faute.StatsPendings.Add(st4);
                StatistiquesPendings st5 = new StatistiquesPendings()
                {
                    IdJoueur = defenseur.ObjetJoueur.EtatCivil.IdJoueur,
                    RangEquipe = rangEquipeDefenseur,
                    Stats = new StatistiquesJoueur(0) { Fautes = 1 }
                };
                action_faute.StatsPendings.Add(st5);
                rep.ActionPrecedente = action_faute;
                rep.ActionPrecedente.AjouterLesStatistiques();


                // The log line names the defender who fouls, with the defending team's id.
                req.Parent.AjouterLogAction(defenseur.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[rangEquipeDefenseur].ObjetEquipe.IdEquipe, (int)LogType.COEQUIPIER_EXPERIENCE, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());


                Boolean isFauteTechnique = false;
                // The free throw count is computed here in the same way as the detailed path, with
                // isFauteTechnique set through ref.
                Byte NombreDeLancersFRancs = action_faute.NombreDeLancerFrancsATirer(ref isFauteTechnique);


                // defenseur gets FAUTE_SOUFFERTE and the attacker gets FAUTE_PROVOQUEE. The
                // bounding coefficients record the foul against the defending team's rank.
                defenseur.AjouterDerniereAction((Int32)DerniereActionType.FAUTE_SOUFFERTE, req.Parent.Score.TempsEcoule);
                req.JoueurConcerne.AjouterDerniereAction((Int32)DerniereActionType.FAUTE_PROVOQUEE, req.Parent.Score.TempsEcoule);
                req.Parent.CoefficientsPourBorner.AjouterUneAction(rangEquipeDefenseur, req.Parent.Score.TempsEcoule, CoefficientLastActionType.FAUTE);
                if (req.Parent.IsEquipeIA(rangEquipeDefenseur))
                    req.Parent.FaireLesChangementsDeLIA();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex,this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("FaireUneFauteRapidement"));
            }

            return rep;
        }

        /// <summary>
        /// Hook for subclasses that decide whether to foul during a detailed turn. The base version
        /// returns rep unchanged.
        /// </summary>
        protected virtual RepFaitTonBoulotJoueur EstCeQueJeFaisUneFaute(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            return rep;
        }



        /// <summary>
        /// Records an interception by the defender in req against the ball carrier, who is given as
        /// a 1-based rank in the team holding the ball. The steps are a sound effect, a lost-ball
        /// statistic, a log entry and lower morale for the carrier, then an interception statistic
        /// and higher morale for the defender.
        /// </summary>
        public RepFaitTonBoulotJoueur FaireUneInterception(Int32 JoueurSurLequelJeFaisUneInterception, ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            try
            {
                Byte rangEquipe = req.Parent.GetRangEquipeQuiDefend();
                Int32 numJoueurQuiIntercepte = 0;
                // Same scan as in FaireUneFaute: the first of the five defending players whose id
                // matches gives rank i + 1, and the rank stays 0 if none matches.
                for (Int32 i = 0; i < 5 && numJoueurQuiIntercepte == 0; i++)
                    if (req.Parent.Equipes[rangEquipe].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur == req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur)
                        numJoueurQuiIntercepte = i + 1;


                Interception action_interception = new Interception(false, req.Parent)
                {
                    JoueurQuiIntercepte = numJoueurQuiIntercepte,
                    JoueurQuiPerdLaBalle = JoueurSurLequelJeFaisUneInterception,
                    RangEquipeDuJoueurQuiIntercepte = rangEquipe
                };
                // The interception sound is attached to ball index GetEnCours() - 1.
                req.Parent.AjouterUnBruitage(req.Parent.BallonDuMatch.GetEnCours() - 1, TypeDeBruitage.INTERCEPTION, null);

                StatistiquesPendings st4 = new StatistiquesPendings()
                {
                    IdJoueur = req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].RechercherIdJoueurAPartirDuRang(JoueurSurLequelJeFaisUneInterception - 1),
                    RangEquipe = req.Parent.GetRangEquipeQuiALaBalle(),
                    Stats = new StatistiquesJoueur(0) { BallesPerdues = 1 }
                };
                action_interception.StatsPendings.Add(st4);

                // GetRangEquipeQuiALaBalle is still called here and below, so it must keep
                // returning the attacking team until this method ends. ActionPrecedente is only
                // set on the last line.
                req.Parent.AjouterLogAction(
                    req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].RechercherIdJoueurAPartirDuRang(JoueurSurLequelJeFaisUneInterception - 1),
                    req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].ObjetEquipe.IdEquipe,
                    (int)LogType.BALLE_PERDUE, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());
                req.Parent.AjouterLogAction(req.Parent.Equipes[rangEquipe].RechercherIdJoueurAPartirDuRang(numJoueurQuiIntercepte - 1),
                    req.Parent.Equipes[rangEquipe].ObjetEquipe.IdEquipe,
                    (int)LogType.BALLE_INTERCEPTEE, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());

                // The ball carrier is found by index JoueurSurLequelJeFaisUneInterception - 1 and
                // loses morale for BallePerdue under the ball-holding team's rank.
                MoralDown(req.Parent, req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].Joueurs[JoueurSurLequelJeFaisUneInterception - 1], ActionMoralMatch.BallePerdue, req.Parent.GetRangEquipeQuiALaBalle());

                StatistiquesPendings st5 = new StatistiquesPendings()
                {
                    IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                    RangEquipe = rangEquipe,
                    Stats = new StatistiquesJoueur(0) { Interceptions = 1 }
                };
                action_interception.StatsPendings.Add(st5);
                MoralUp(req.Parent, req.JoueurConcerne, ActionMoralMatch.Interception, req.RangEquipeDuJoueurConcerne);
                req.JoueurConcerne.AjouterDerniereAction((Int32)DerniereActionType.INTERCEPTION, req.Parent.Score.TempsEcoule);
                req.Parent.Equipes[req.Parent.GetRangEquipeQuiALaBalle()].Joueurs[JoueurSurLequelJeFaisUneInterception - 1].AjouterDerniereAction((Int32)DerniereActionType.BALLE_PERDUE, req.Parent.Score.TempsEcoule);
                // Here the coefficient is recorded with the rank of req's player, who is the
                // intercepting defender in this path.
                req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.INTERCEPTION);
                // ActionPrecedente is assigned last, so if an earlier step throws, rep keeps
                // whatever action it already had.
                rep.ActionPrecedente = action_interception;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("FaireUneInterception"));
            }
            return rep;
        }

        /// <summary>
        /// Quick-simulation interception: defenseur steals the ball from req.JoueurConcerne. Both
        /// 1-based ranks are looked up by id in their own teams.
        /// </summary>
        public RepFaitTonBoulotJoueur FaireUneInterceptionRapidement(JoueurMatchJoue defenseur, ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            try
            {
                Byte rangEquipeDefenseur = req.RangEquipeAdverse;

                Int32 numJoueurQuiIntercepte = req.Parent.Equipes[rangEquipeDefenseur].RechercherRangJoueurAPartirDeLId(defenseur.ObjetJoueur.EtatCivil.IdJoueur) + 1;
                Int32 numJoueurQuiPerdLaBalle = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur) + 1;


                Interception action_interception = new Interception(false, req.Parent)
                {
                    JoueurQuiIntercepte = numJoueurQuiIntercepte,
                    JoueurQuiPerdLaBalle = numJoueurQuiPerdLaBalle,
                    RangEquipeDuJoueurQuiIntercepte = rangEquipeDefenseur
                };
                StatistiquesPendings st4 = new StatistiquesPendings()
                {
                    IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur,
                    RangEquipe = req.RangEquipeDuJoueurConcerne,
                    Stats = new StatistiquesJoueur(0) { BallesPerdues = 1 }
                };
                action_interception.StatsPendings.Add(st4);
                MoralDown(req.Parent, req.JoueurConcerne, ActionMoralMatch.BallePerdue, req.RangEquipeDuJoueurConcerne); // Descente de moral pour le joueur qui a perdu la balle
                StatistiquesPendings st5 = new StatistiquesPendings()
                {
                    IdJoueur = defenseur.ObjetJoueur.EtatCivil.IdJoueur,
                    RangEquipe = rangEquipeDefenseur,
                    Stats = new StatistiquesJoueur(0) { Interceptions = 1 }
                };
                action_interception.StatsPendings.Add(st5); // Ajout d'une stat d'interception à l'intercepteur

                req.Parent.AjouterLogAction(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].ObjetEquipe.IdEquipe,
                    (int)LogType.BALLE_PERDUE, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());
                req.Parent.AjouterLogAction(defenseur.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[rangEquipeDefenseur].ObjetEquipe.IdEquipe,
                    (int)LogType.BALLE_INTERCEPTEE, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());

                // The intercepter's morale is raised with his own team's rank, as in the detailed
                // path, so his teammates share it.
                MoralUp(req.Parent, defenseur, ActionMoralMatch.Interception, rangEquipeDefenseur);
                defenseur.AjouterDerniereAction((Int32)DerniereActionType.INTERCEPTION, req.Parent.Score.TempsEcoule);
                req.JoueurConcerne.AjouterDerniereAction((Int32)DerniereActionType.BALLE_PERDUE, req.Parent.Score.TempsEcoule);
                // The coefficient is recorded with req.RangEquipeDuJoueurConcerne, which in this
                // path is the team that lost the ball.
                req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.INTERCEPTION);
                rep.ActionPrecedente = action_interception;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("FaireUneInterceptionRapidement"));
            }
            return rep;
        }

        /// <summary>
        /// Hook for subclasses that decide whether to intercept during a detailed turn. The base
        /// version returns rep unchanged.
        /// </summary>
        protected virtual RepFaitTonBoulotJoueur EstCeQueJeFaisUneInterception(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            return rep;
        }



        /// <summary>
        /// Adds a per-call fatigue change to the player. The base is -0.0022, which is multiplied
        /// by the endurance influence, the form coefficient, the aggressiveness influence and a
        /// factor for the team's defence type. normeDeDeplacement does not enter the formula.
        /// </summary>
        protected override void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, Double normeDeDeplacement)
        {
            Double fatigue_seconde = 1d;
            Double coefficientPrestationEquipe = 1d;
            Double fatigue_peut_importe = 1d;
            Double fatigue = -22.0E-4;

            // The form coefficient is linear in Forme. Forme 0 gives 1.217, and Forme 100 gives
            // 1.217 - 0.27 = 0.947, so better form lowers the change.
            Double coefficientForme = -27.0E-4 * req.JoueurConcerne.ObjetJoueur.EtatDuJoueur.Forme + 1.217d;

            fatigue_peut_importe = this.InfluenceEndurance(req.JoueurConcerne.ObjetJoueur.Attributs.Attribut_endurance);
            fatigue *= fatigue_peut_importe * coefficientForme;

            // The defence type selects the multiplier: 1 → 1.15, 3 → 0.9, 4 → 1.05, 5 → 1.20, and
            // 0 and 2 → 1. Any other value keeps the default 1.
            switch (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].TypeDefense)
            {
                case 0: { fatigue_seconde = 1d; break; }
                case 1: { fatigue_seconde = 1.15d; break; }
                case 2: { fatigue_seconde = 1d; break; }
                case 3: { fatigue_seconde = 0.9d; break; }
                case 4: { fatigue_seconde = 1.05d; break; }
                case 5: { fatigue_seconde = 1.20d; break; }
            }
            fatigue_peut_importe = this.InfluenceAgressivite(req.JoueurConcerne.AgressiviteDefensive);
            fatigue *= fatigue_peut_importe * fatigue_seconde;

            req.JoueurConcerne.Fatigue += fatigue;
        }

        /// <summary>
        /// Empty hook that subclasses can override to move the defender closer before a foul.
        /// </summary>
        protected virtual void RapprocheMoiPourFaireFaute(ReqFaitTonBoulotJoueur req)
        {
        }
        /// <summary>
        /// Changes the animation at most once every 10 iterations. With the last change at
        /// iteration 5, a call at iteration 15 is ignored (15 - 5 = 10 is not &gt; 10) and a call
        /// at 16 applies. A change recorded at iteration 0 leaves the marker at 0, so calls keep
        /// applying until a change lands on a later iteration.
        /// </summary>
        protected void MettreAJourLAnimationChoisie(AnimationDetails _anim, Position OrientationDuJoueur, Double _vitesseAnimation = 1d)
        {
            if (this.DernierChangementDAnimation == 0 || this.NombreIterations - this.DernierChangementDAnimation > 10)
            {
                this._AnimationChoisie = _anim;
                this.PointRegarde = OrientationDuJoueur;
                this.DernierChangementDAnimation = this.NombreIterations;
                // The speed is clamped to 0.4–1.5 before storing, so 0.2 becomes 0.4 and 2.0
                // becomes 1.5.
                if (_vitesseAnimation < 0.4) _vitesseAnimation = 0.4;
                else if (_vitesseAnimation > 1.5) _vitesseAnimation = 1.5;
                this.VitesseDAnimation = (Single)_vitesseAnimation;
            }
        }


        /// <summary>
        /// The parameters are not used. The display gets the animation, speed and facing point
        /// already stored on this element.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, Int32 match_en_cours)
        {
            return new AnimationToDisplay(_AnimationChoisie, VitesseDAnimation, PointRegarde);
        }

        /// <summary>
        /// Measures from the player's last recorded position to the next position.
        /// </summary>
        protected Double CalculerLaVitesseDeDeplacement(ReqFaitTonBoulotJoueur req, Position prochainePosition)
        {
            return this.CalculerLaVitesseDeDeplacement(req.JoueurConcerne.GetLastPosition(), prochainePosition);
        }
        protected Double CalculerLaVitesseDeDeplacement(Position positionActuelle, Position prochainePosition)
        {
            Double distance = Position.RetourneDistanceEntreDeuxPositions(positionActuelle, prochainePosition);
            // Distance covered in one tick, divided by the tick length in seconds, gives distance
            // per second. With a 100 ms tick, 0.5 units per tick becomes 5 units per second. The
            // result is also stored in Vitesse.
            this.Vitesse = distance / ((Double)Systemes_CONSTANTES.INTERVAL_TICK / 1000d);
            return this.Vitesse;
        }




        /// <summary>
        /// Quick-simulation foul check for defenseur_concerne against req's attacker. It can only
        /// fire while the clock runs, and either the defending team is set to foul directly, or the
        /// shot clock window and court half both match. The chance comes from aggressiveness,
        /// experience, fatigue and element length. Bounding coefficients can then force or forbid
        /// the foul.
        /// </summary>
        public RepFaitTonBoulotJoueur EstCeQueCeJoueurFaitUneFauteRapidement(JoueurMatchJoue defenseur_concerne, ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep, Double duree_action_avant_en_ms, Int32 duree_element_en_ticks)
        {
            try
            {
                // Converts the element length from ticks to milliseconds so it can be compared
                // with Horloge24.
                Double duree_element_en_ms = ((Double)duree_element_en_ticks * (Double)Systemes_CONSTANTES.INTERVAL_TICK);
                Byte rangEquipeDefenseur = req.RangEquipeAdverse;

                // Without a direct-foul order, Horloge24 minus the time already spent must be over
                // 2000 before the element and under 18000 after it. For example, with 21000 left
                // before the element, the element must last more than 3000 ms.
                if (req.Parent.Score.IsTempsDefileActuellement && ((req.Parent.Equipes[rangEquipeDefenseur].FaireUneFauteDirectement) || ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms > 2000d) &&
                    ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms - duree_element_en_ms) < 18000d))))
                {

                    Boolean fauteDirecte = req.Parent.Equipes[rangEquipeDefenseur].FaireUneFauteDirectement;
                    Boolean droite = req.Parent.Score.IsDroite;
                    Position posJ = req.JoueurConcerne.CurrentPosition;
                    // && binds tighter than ||, so this reads: direct foul, or attacking right
                    // with the attacker past mid-court in X, or attacking left with the attacker
                    // before mid-court.
                    if (fauteDirecte || (droite && posJ.X > Terrain_CONSTANTES.DimensionTerrainLargeur / 2d || !droite && posJ.X < Terrain_CONSTANTES.DimensionTerrainLargeur / 2d))
                    {
                        // Chance d'effectuer une faute
                        Int32 agressiviteDeBase = defenseur_concerne.AgressiviteDefensive;
                        Int32 experienceFautePerso = defenseur_concerne.ObjetJoueur.Attributs.ExperienceMatch;
                        Double fatigueDeDefenseur = defenseur_concerne.Fatigue;
                        // Longer elements get proportionally more chances: 60 per tick.
                        Double cste_temps = 60d * (Double)duree_element_en_ticks;
                        // Fatigue, experience and aggressiveness each pass through a fourth-degree
                        // polynomial. At 0, they give 2.82279904, 2.05328818 and 0.114551549.
                        Double caracteristiqueFatigue = 2.15418377E-08 * fatigueDeDefenseur * fatigueDeDefenseur * fatigueDeDefenseur * fatigueDeDefenseur - 3.39536842E-06 * fatigueDeDefenseur * fatigueDeDefenseur * fatigueDeDefenseur + 0.000178369437 * fatigueDeDefenseur * fatigueDeDefenseur - 0.0236014374 * fatigueDeDefenseur + 2.82279904;
                        Double caracteristiqueExpFaute = -2.60540949E-05 * experienceFautePerso * experienceFautePerso * experienceFautePerso * experienceFautePerso + 0.00112988862 * experienceFautePerso * experienceFautePerso * experienceFautePerso - 0.0128308779 * experienceFautePerso * experienceFautePerso - 0.0517658269 * experienceFautePerso + 2.05328818;
                        Double caracteristiqueAgressivite = 6.62218169E-08 * agressiviteDeBase * agressiviteDeBase * agressiviteDeBase * agressiviteDeBase - 1.50984001E-05 * agressiviteDeBase * agressiviteDeBase * agressiviteDeBase + 0.0011066645 * agressiviteDeBase * agressiviteDeBase - 0.0120164327 * agressiviteDeBase + 0.114551549;
                        Double coefPossessionDeLaBalle = 1d;
                        // If the attacker's current objective does not need the ball, the chance
                        // is halved on 4 of the 5 values from Next(0, 5), which are every value
                        // except 1. The objective must not be null here.
                        if (!req.JoueurConcerne.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.DoitPossederLaBalle && req.Parent.Aleatoire.Next(0, 5) != 1) coefPossessionDeLaBalle = 0.5d;
                        
                        // The product of the factors is passed to
                        // GetReussiteFromPourcentage100000, which makes the random draw.
                        Boolean uneFauteEstPossible =

                            req.Parent.GetReussiteFromPourcentage100000(1d * cste_temps * caracteristiqueAgressivite * caracteristiqueExpFaute * caracteristiqueFatigue * coefPossessionDeLaBalle);





                        // Correction pour borner
                        ReqFaitTonBoulotJoueur reqDefenseur = new ReqFaitTonBoulotJoueur { Parent = req.Parent, JoueurConcerne = defenseur_concerne, RangEquipeDuJoueurConcerne = rangEquipeDefenseur, RangEquipeAdverse = req.RangEquipeDuJoueurConcerne };
                        // The request is rebuilt from the defender's side, with the teams swapped,
                        // because the bounding checks judge the player who would commit the foul.
                        // A required foul is checked first, so it wins over a forbidden one.
                        if (req.Parent.CoefficientsPourBorner.UneFauteEstElleNecessaire(reqDefenseur))
                            uneFauteEstPossible = true;
                        else if (req.Parent.CoefficientsPourBorner.UneFauteEstElleInterdite(reqDefenseur))
                            uneFauteEstPossible = false;

                        // A direct-foul order commits the foul even when the bounding coefficients
                        // forbid it.
                        if (uneFauteEstPossible || fauteDirecte)
                        {
                            rep = this.FaireUneFauteRapidement(defenseur_concerne, req, rep);
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueCeJoueurFaitUneFauteRapidement"));
            }

            return rep;
        }

        /// <summary>
        /// Quick-simulation interception check. It uses the same clock test as the foul check but
        /// with an upper bound of 21000. The chance comes from aggressiveness, the interception
        /// attribute and element length. This method has no try/catch, so exceptions reach the
        /// caller.
        /// </summary>
        public RepFaitTonBoulotJoueur EstCeQueCeJoueurFaitUneInterceptionRapidement(JoueurMatchJoue defenseur_concerne, ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep, Double duree_action_avant_en_ms, Int32 duree_element_en_ticks)
        {
            Double duree_element_en_ms = (Double)Systemes_CONSTANTES.INTERVAL_TICK * (Double)duree_element_en_ticks;
            if (req.Parent.Score.IsTempsDefileActuellement && ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms > 2000d) &&
                ((req.Parent.Score.Horloge24 - duree_action_avant_en_ms - duree_element_en_ms) < 21000d)))
            {

                Int32 agressiviteDeBase = defenseur_concerne.AgressiviteDefensive;
                Int32 interceptionsPersonnelles = defenseur_concerne.ObjetJoueur.Attributs.InterceptionMatch;
                // Each tick of the element adds 50 to the chance factor.
                Double cste_temps = 50d * (Double)duree_element_en_ticks;
                // Both attributes pass through fourth-degree polynomials. At 0, interceptions give
                // 0.273213364 and aggressiveness gives 0.185531614.
                Double caracteristiqueInterceptions = 1.19151962E-05 * interceptionsPersonnelles * interceptionsPersonnelles * interceptionsPersonnelles * interceptionsPersonnelles - 0.000219971709 * interceptionsPersonnelles * interceptionsPersonnelles * interceptionsPersonnelles + 0.00110429554 * interceptionsPersonnelles * interceptionsPersonnelles + 0.0600307129 * interceptionsPersonnelles + 0.273213364;
                Double caracteristiqueAgressivite = 4.34089119E-08 * agressiviteDeBase * agressiviteDeBase * agressiviteDeBase * agressiviteDeBase - 2.24895365E-06 * agressiviteDeBase * agressiviteDeBase * agressiviteDeBase + 5.4297635E-05 * agressiviteDeBase * agressiviteDeBase + 0.0079055768 * agressiviteDeBase + 0.185531614;
                // Full-court press defences (ZonePress or IndivToutTerrain, including their
                // subclasses) get a 1.02 multiplier.
                Boolean is_Zp_ou_Individuelle_Tt_Terrain = (this is LibMETIER.Systemes.ElementsSystemes.Defense.Zone.ZonePress) || (this is LibMETIER.Systemes.ElementsSystemes.Defense.Individuelle.IndivToutTerrain);
                Double coefZP = 1d;
                if (is_Zp_ou_Individuelle_Tt_Terrain) coefZP = 1.02d;
                Double pourcentage100000 = cste_temps * caracteristiqueAgressivite * caracteristiqueInterceptions * coefZP;
                // Unlike the foul check, the bounding checks below receive the original request,
                // and a required interception is checked before a forbidden one.
                Boolean uneInterceptionEstPossible = req.Parent.GetReussiteFromPourcentage100000(pourcentage100000);
                // On corrige pour borner
                if (req.Parent.CoefficientsPourBorner.UneInterceptionEstElleNecessaire(req))
                    uneInterceptionEstPossible = true;
                else if (req.Parent.CoefficientsPourBorner.UneInterceptionEstElleInterdite(req))
                    uneInterceptionEstPossible = false;

                if (uneInterceptionEstPossible)
                    rep = this.FaireUneInterceptionRapidement(defenseur_concerne, req, rep);
            }


            return rep;
        }
    }
}
