/*
 * Ends a foul. It stops the clock, records a commentary that names the fouler and puts players
 * back in place. It then chooses between free throws and a sideline inbound, updates the hall
 * state and sets the match state to remise en jeu. The constructor does not set
 * JoueurQuiFaitLaFaute, RangEquipeDuJoueurQuiFaitLaFaute or JoueurQuiProvoqueLaFaute. They must be
 * assigned before FaireFinAction, because the commentary and the free-throw action read them. Any
 * exception is logged through Monitoring and leaves the returned action null.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public class Faute : ActionTerminee
    {
        public Int32 JoueurQuiFaitLaFaute { get; set; }
        public Int32 RangEquipeDuJoueurQuiFaitLaFaute { get; set; }
        public Int32 JoueurQuiProvoqueLaFaute { get; set; }
        public bool _fauteApresTirReussi;
        public bool _fauteApresTirRate;
        /// <summary>
        /// Read only when the foul follows a missed shot; it defaults to 0.
        /// </summary>
        private Byte _nbLancersAFaire;

        public Faute(bool isTermine, MatchJoue _parent, bool fauteApresTirReussi, bool fauteApresTirRate, Byte nb_lancers_a_faire = 0)
            : base(isTermine, _parent)
        {
            _fauteApresTirReussi = fauteApresTirReussi;
            _fauteApresTirRate = fauteApresTirRate;
            _nbLancersAFaire = nb_lancers_a_faire;
        }

        public override ActionFuture FaireFinAction()
        {
            // On crée l'action future
            ActionFuture aF = null;
            try
            {
                var _stopperLeDefilementDuTemps = new StopperLeDefilementDuTemps();
                _stopperLeDefilementDuTemps.AppliquerLEvenement(Parent);

                // On ajoute le commentaire
                Parent.Score.AjouterUnCommentaire(GetCommentaire());
                // On gère les positions
                aF = GererPositions();

                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUneFaute(RangEquipeDuJoueurQuiFaitLaFaute, Parent.BallonDuMatch.GetEnCours());

                Parent.EtatDuMatch = MatchJoue.CONSTANTE_REMISE_EN_JEU;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return aF;
        }

        private ActionFuture GererPositions()
        {
            ActionFuture aF = null;
            try
            {
                // On remet les memes positions.
                RemettreLesMemesPositions();

                // Only NombreDeLancerFrancsATirer sets this flag, through ref, and it is passed on
                // to FaireLancersFrancs.
                bool oneAndOneBonus = false;
                Byte nombreDeLancerFrancsATirer = NombreDeLancerFrancsATirer(ref oneAndOneBonus);

                // With free throws the shot clock gets Reset24Secondes. Without them it gets
                // Reset24SecondesApresFaute and a side inbound follows.
                if (nombreDeLancerFrancsATirer > 0)
                {
                    var reset24Secondes = new Reset24Secondes();
                    reset24Secondes.AppliquerLEvenement(Parent);

                    aF = new FaireLancersFrancs(nombreDeLancerFrancsATirer, JoueurQuiProvoqueLaFaute, Parent, oneAndOneBonus);
                }
                else
                {

                    var reset24Secondes = new Reset24SecondesApresFaute();
                    reset24Secondes.AppliquerLEvenement(Parent);

                    aF = new RemiseEnJeuCote(Parent);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return aF;
        }

        /// <summary>
        /// The checks run in priority order. A foul after a made shot gives 1 throw, and a foul
        /// after a missed shot gives the constructor count. Otherwise the result depends on the
        /// defending team's team fouls. The 2-throw threshold is checked first, so it wins when
        /// both thresholds are met. Example with thresholds 7 (one throw) and 10 (two): 5 fouls
        /// gives 0, 8 gives 1 with oneAndOneBonus true, and 10 gives 2.
        /// </summary>
        public Byte NombreDeLancerFrancsATirer(ref bool oneAndOneBonus)
        {
            Byte nombreDeLancerFrancsATirer = 0;
            Int32 nbFautes = Parent.Score.GetFautes(Parent.GetRangEquipeQuiDefend());

            if (_fauteApresTirReussi)
            {
                nombreDeLancerFrancsATirer = 1;
            }
            else if (_fauteApresTirRate)
            {
                nombreDeLancerFrancsATirer = _nbLancersAFaire;
            }
            else if (nbFautes >= Parent.Score.ReglesDuMatch.NombreFautesCollectivesPour2Lancers)
            {
                nombreDeLancerFrancsATirer = 2;
            }
            else if (nbFautes >= Parent.Score.ReglesDuMatch.NombreFautesCollectivesPour1Lancer)
            {
                nombreDeLancerFrancsATirer = 1;
                oneAndOneBonus = true;
            }
            return nombreDeLancerFrancsATirer;
        }

        private void RemettreLesMemesPositions()
        {
            try
            {
                Position_Utils.RemettreToutLeMondeALaMemePosition(1, true, Parent, true, true);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        protected override Commentaire GetCommentaire()
        {
            // JoueurQuiFaitLaFaute is 1-based, hence the -1. Every # in the localized text is
            // replaced by that player's name.
            string texte = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(161, 181)).Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiFaitLaFaute].Joueurs[JoueurQuiFaitLaFaute-1].ObjetJoueur.EtatCivil.Joueur_nom);
            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), (Int32)Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, texte);
        }

    }
}
