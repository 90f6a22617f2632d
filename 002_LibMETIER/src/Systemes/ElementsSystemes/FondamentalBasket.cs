using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Evenements;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Reqs;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes
{
    /// <summary>
    /// Base des éléments de système : ce qu'un joueur, un arbitre ou un coach fait tick après tick
    /// pour atteindre un objectif. Elle prépare la réponse au travail demandé, joue les évènements
    /// du début et de la fin de l'action, et calcule la fatigue et le moral que l'action coûte ou
    /// rapporte.
    /// </summary>
    [XmlRoot("FondamentalBasket", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    [XmlInclude(typeof(FondamentalOffensif))]
    public class FondamentalBasket : IElementAction, IElementJeuUtiliseParBaseDeTempsHumaine
    {
        private const string nomClasse = "FondamentalBasket";

        /// <summary>
        /// Vrai une fois les évènements du début de l'action appliqués, pour ne pas les rejouer au
        /// tick suivant.
        /// </summary>
        private bool _evenementsDuDebutAppliques;

        /// <summary>
        /// Vrai une fois les évènements de la fin de l'action appliqués.
        /// </summary>
        private bool _evenementsDeLaFinAppliques;

        /// <summary>
        /// Moral gagné (ou perdu) par le joueur qui fait l'action ; ses coéquipiers sur le terrain
        /// en prennent le quart.
        /// </summary>
        private static readonly Dictionary<ActionMoralMatch, double> MORAL_PAR_ACTION = new Dictionary<ActionMoralMatch, double>
        {
            { ActionMoralMatch.Tir2PtsReussi, 2.0 },
            { ActionMoralMatch.Tir3PtsReussi, 3.0 },
            { ActionMoralMatch.PenetrationReussi, 2.5 },
            { ActionMoralMatch.Penetration3ptsReussi, 3.5 },
            { ActionMoralMatch.Contre, 3.0 },
            { ActionMoralMatch.Interception, 3.0 },
            { ActionMoralMatch.TirContre, 3.0 },
            { ActionMoralMatch.BallePerdue, 3.0 }
        };

        /// <summary>
        /// Moral vers lequel revient un remplaçant assis sur le banc.
        /// </summary>
        private const double MORAL_EQUILIBRE = 55;

        /// <summary>
        /// Evènements appliqués au match au premier travail de l'action (arrêt du chronomètre...).
        /// </summary>
        [XmlIgnore]
        public List<Event> EvenementsAFaireAuDebutDeLAction { get; set; }

        /// <summary>
        /// Evènements appliqués au match quand l'action est terminée (remise à zéro des 24
        /// secondes...).
        /// </summary>
        [XmlIgnore]
        public List<Event> EvenementsAFaireALaFinDeLAction { get; set; }

        /// <summary>
        /// Faux quand l'action ne doit donner lieu à aucun commentaire.
        /// </summary>
        [XmlIgnore]
        public bool UnCommentaireEstIlPossible { get; set; }

        /// <summary>
        /// Identifiant du type d'élément ; chaque élément donne le sien.
        /// </summary>
        [XmlIgnore]
        public virtual int ValeurInteger
        {
            get { return 0; }
        }

        public FondamentalBasket()
        {
            this.EvenementsAFaireAuDebutDeLAction = new List<Event>();
            this.EvenementsAFaireALaFinDeLAction = new List<Event>();
            this.UnCommentaireEstIlPossible = true;
        }

        #region Travail

        /// <summary>
        /// Prépare la réponse qui correspond à la requête (joueur, arbitre ou coach) et, au premier
        /// appel, applique les évènements du début de l'action. Les éléments y ajoutent leur
        /// travail.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot reqFaitTonBoulot)
        {
            RepFaitTonBoulot rep = null;
            try
            {
                if (reqFaitTonBoulot is ReqFaitTonBoulotJoueur)
                {
                    rep = new RepFaitTonBoulotJoueur(((ReqFaitTonBoulotJoueur)reqFaitTonBoulot).JoueurConcerne);
                }
                else if (reqFaitTonBoulot is ReqFaitTonBoulotArbitre)
                {
                    rep = new RepFaitTonBoulotArbitre(((ReqFaitTonBoulotArbitre)reqFaitTonBoulot).ArbitreConcerne);
                }
                else if (reqFaitTonBoulot is ReqFaitTonBoulotCoach)
                {
                    rep = new RepFaitTonBoulotCoach(((ReqFaitTonBoulotCoach)reqFaitTonBoulot).CoachConcerne);
                }

                if (!this._evenementsDuDebutAppliques && reqFaitTonBoulot != null && reqFaitTonBoulot.Parent != null)
                {
                    this._evenementsDuDebutAppliques = true;
                    AppliquerLesEvenements(this.EvenementsAFaireAuDebutDeLAction, reqFaitTonBoulot.Parent);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return rep;
        }

        /// <summary>
        /// Version rapide, pour les matchs simulés : un élément qui n'en a pas d'autre se termine
        /// en une fois, sans changer la durée annoncée.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            RepFaitTonBoulot rep = FaisTonBoulot(reqFaitTonBoulot);
            if (rep != null)
            {
                rep.IsAtteint = true;
                AppliquerLesEvenementsDeFinDeBoulot(reqFaitTonBoulot);
            }
            return rep;
        }

        /// <summary>
        /// Applique une fois les évènements de la fin de l'action, quand l'objectif est atteint.
        /// </summary>
        public void AppliquerLesEvenementsDeFinDeBoulot(ReqFaitTonBoulot req)
        {
            try
            {
                if (!this._evenementsDeLaFinAppliques && req != null && req.Parent != null)
                {
                    this._evenementsDeLaFinAppliques = true;
                    AppliquerLesEvenements(this.EvenementsAFaireALaFinDeLAction, req.Parent);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private static void AppliquerLesEvenements(List<Event> evenements, MatchJoue match)
        {
            if (evenements != null)
            {
                for (int i = 0; i < evenements.Count; i++)
                {
                    evenements[i].AppliquerLEvenement(match);
                }
            }
        }

        /// <summary>
        /// Commentaire de l'action pour le joueur qui a le ballon ; vide quand l'élément n'en a pas.
        /// </summary>
        public virtual string GetCommentaire(ReqCommentaire req)
        {
            return string.Empty;
        }

        /// <summary>
        /// Copie de l'élément, pour qu'un système partagé ne soit jamais modifié par un match ; les
        /// évènements ne sont pas encore appliqués dans la copie.
        /// </summary>
        public virtual FondamentalBasket Clone()
        {
            FondamentalBasket copie = (FondamentalBasket)this.MemberwiseClone();
            copie._evenementsDuDebutAppliques = false;
            copie._evenementsDeLaFinAppliques = false;
            return copie;
        }

        /// <summary>
        /// Les positions, tick après tick, d'un déplacement en ligne droite de la norme donnée par
        /// tick, de la position de départ (exclue) jusqu'à l'arrivée (incluse).
        /// </summary>
        protected static List<double>[] PositionsEnLigneDroite(Position depart, Position arrivee, double norme)
        {
            List<double>[] positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();
            int nombreDeTicks = NombreDeTicksEnLigneDroite(depart, arrivee, norme);
            for (int i = 1; i <= nombreDeTicks; i++)
            {
                positions[0].Add(depart.X + (arrivee.X - depart.X) * i / nombreDeTicks);
                positions[1].Add(depart.Y + (arrivee.Y - depart.Y) * i / nombreDeTicks);
            }
            return positions;
        }

        /// <summary>
        /// Nombre de ticks d'un déplacement en ligne droite, arrondi au tick supérieur.
        /// </summary>
        protected static int NombreDeTicksEnLigneDroite(Position depart, Position arrivee, double norme)
        {
            return Convert.ToInt32(Math.Ceiling(Position.RetourneDistanceEntreDeuxPositions(depart, arrivee) / norme));
        }

        #endregion

        #region Fatigue

        /// <summary>
        /// Fatigue du déplacement d'un tick (la norme est la distance parcourue, négative quand rien
        /// n'est mesuré) : une perte de base de 0.0022 selon l'endurance et la vitesse.
        /// </summary>
        protected virtual void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, double normeDeDeplacement)
        {
            double fatigue = -0.0022 * InfluenceEndurance(req.JoueurConcerne.ObjetJoueur.Attributs.Attribut_endurance);
            if (normeDeDeplacement >= 0)
            {
                fatigue *= InfluenceVitesse(normeDeDeplacement);
            }
            else
            {
                fatigue *= 0.3;
            }
            req.JoueurConcerne.Fatigue += fatigue;
        }

        /// <summary>
        /// Coefficient de fatigue selon l'endurance, note sur 20 : 1.5 sans endurance, 0.6 à 20.
        /// </summary>
        protected double InfluenceEndurance(double endurance)
        {
            return 1.5 - 0.045 * Math.Max(0d, Math.Min(20d, endurance));
        }

        /// <summary>
        /// Coefficient de fatigue selon la distance parcourue en un tick : 0.4 à l'arrêt, 2.4 au
        /// sprint.
        /// </summary>
        protected double InfluenceVitesse(double normeDeDeplacement)
        {
            return 0.4 + 2.0 * normeDeDeplacement / Systemes_CONSTANTES.GetNormeDeplacement(Systemes_CONSTANTES.DEPLACEMENT_RAPIDE);
        }

        /// <summary>
        /// Coefficient de fatigue selon l'agressivité défensive (de 50 à 100) : 0.8 à 50, 1.3 à 100.
        /// </summary>
        protected double InfluenceAgressivite(int agressivite)
        {
            return 0.3 + agressivite / 100d;
        }

        #endregion

        #region Moral

        /// <summary>
        /// Le joueur gagne le moral de l'action, ses coéquipiers sur le terrain le quart.
        /// </summary>
        protected void MoralUp(MatchJoue match, JoueurMatchJoue joueur, ActionMoralMatch action, int rang_equipe)
        {
            ChangerLeMoral(match, joueur, MORAL_PAR_ACTION[action], rang_equipe);
        }

        /// <summary>
        /// Le joueur perd le moral de l'action, ses coéquipiers sur le terrain le quart.
        /// </summary>
        protected void MoralDown(MatchJoue match, JoueurMatchJoue joueur, ActionMoralMatch action, int rang_equipe)
        {
            ChangerLeMoral(match, joueur, -MORAL_PAR_ACTION[action], rang_equipe);
        }

        private void ChangerLeMoral(MatchJoue match, JoueurMatchJoue joueur, double valeur, int rang_equipe)
        {
            try
            {
                joueur.Moral += valeur;
                List<JoueurMatchJoue> coequipiers = match.GetJoueursSurLeTerrain(rang_equipe, joueur);
                for (int i = 0; i < coequipiers.Count; i++)
                {
                    coequipiers[i].Moral += valeur / 4d;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Sur le banc, le moral d'un remplaçant revient doucement vers l'équilibre.
        /// </summary>
        protected void MoralRemplacant(JoueurMatchJoue joueur)
        {
            if (joueur.Moral > MORAL_EQUILIBRE)
            {
                joueur.Moral = Math.Max(MORAL_EQUILIBRE, joueur.Moral - 0.002);
            }
            else if (joueur.Moral < MORAL_EQUILIBRE)
            {
                joueur.Moral = Math.Min(MORAL_EQUILIBRE, joueur.Moral + 0.002);
            }
        }

        #endregion
    }
}
