/*
 * Drives the referee while it throws a pass to a player. The referee stays in place and adds one
 * state per tick until the ball's travel time to the receiver has passed. The first FaisTonBoulot
 * call records the referee's start position, the receiver's position, the attack side and the
 * throw animation. DureeElementEnTicks turns the distance between the two matching ball positions
 * into the tick count that ends the element. GetAnimationAssociee uses a tick bound set on that
 * same first call to switch from the throw animation to the waiting one.
 */
#region

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using Math = System.Math;

#endregion

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    [XmlRoot("PasseLFAUnJoueur", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class PasseAUnJoueur : FondamentalArbitre
    {
        #region attributs

        /// <summary>
        /// Last match tick that still shows the throw animation. It stays -1 until the first
        /// FaisTonBoulot call sets it, and until then GetAnimationAssociee keeps showing the throw.
        /// </summary>
        [XmlIgnore] private int EnCoursMaxAnimation;

        /// <summary>
        /// XmlSerializer writes only public members, so this value is read and written through the
        /// TypePasse property.
        /// </summary>
        [XmlElement("typePasse")] private byte _typePasse;

        #endregion

        #region constructeurs

        public PasseAUnJoueur()
        {
            EnCoursMaxAnimation = -1;
        }

        #endregion

        #region proprietes

        public override bool DoitPossederLaBalle => false;

        public override int ValeurInteger => 160;

        /// <summary>
        /// Player number within the team, counted from 1: GetPositionDestinatairePasse subtracts 1
        /// to index Joueurs.
        /// </summary>
        [XmlElement("dp753")] public int DestinatairePasse { get; set; }

        /// <summary>
        /// Index into req.Parent.Equipes of the receiver's team.
        /// </summary>
        [XmlElement("dpa753")] public byte RangEquipeDestinatairePasse { get; set; }

        [XmlElement("pdp753")] public Position PositionDestinatairePasse { get; set; }

        /// <summary>
        /// Not serialized. It is filled on the first FaisTonBoulot call, and DureeElementEnTicks
        /// measures the pass from it.
        /// </summary>
        [XmlIgnore] private Position _PositionInitiale { get; set; }

        [XmlIgnore] private bool AttaqueADroite { get; set; }

        /// <summary>
        ///     Getter GuidPasse
        ///     Cet attribut me permet d'identifier l'action associée lors de la sérialisation.
        /// </summary>
        [XmlElement("gnhjkl0")]
        public string GuidPasse { get; set; }

        public byte TypePasse
        {
            get => _typePasse;
            set => _typePasse = value;
        }

        #endregion

        #region methodes

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // The cast sits outside the try block, so a request of another type throws
            // InvalidCastException to the caller.
            var req = (ReqFaitTonBoulotArbitre) requete;
            var retour = (RepFaitTonBoulotArbitre) base.FaisTonBoulot(req);

            try
            {
                // Set-up runs once, on the first call. Later calls reuse the captured positions,
                // so a receiver who moves afterwards doesn't change the duration.
                if (NombreIterations == 0)
                {
                    _PositionInitiale = req.ArbitreConcerne.GetLastPosition();
                    // On cherche la position du joueur visé
                    PositionDestinatairePasse = GetPositionDestinatairePasse(req);
                    AttaqueADroite = req.Parent.Score.IsDroite;
                    ChoisirLAnimation(req);

                    // Example: ball tick 100 and Item2 + Item3 worth 6 ticks give 105.
                    // GetAnimationAssociee then switches to waiting from tick 106.
                    EnCoursMaxAnimation = req.Parent.BallonDuMatch.GetEnCours() - 1 +
                                          Representations_CONSTANTES.GetNombreDeTicksFromNbImages(
                                              _AnimationChoisie.Item2 + _AnimationChoisie.Item3);
                }

                // While a previous action is pending, the referee repeats its last state and
                // NombreIterations doesn't advance, so the pass is held rather than shortened.
                if (req.Parent.ActionPrecedente != null)
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                else
                {
                    var dernier = req.ArbitreConcerne.GetLastEtat();
                    req.ArbitreConcerne.AjouterPosition(dernier.PositionOuJeSuis, dernier.PositionQueJeRegarde, this);

                    NombreIterations++;
                    // The duration is recomputed each tick from the stored positions. A zero
                    // distance gives 0, so the first counted tick already ends the element.
                    if (NombreIterations >= DureeElementEnTicks(_PositionInitiale))
                    {
                        retour.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }


            return retour;
        }

        private Position GetPositionDestinatairePasse(ReqFaitTonBoulotArbitre req)
        {
            // An index out of range throws here. FaisTonBoulot catches and logs it, and the rest
            // of the set-up is skipped for that call.
            return req.Parent.Equipes[RangEquipeDestinatairePasse].Joueurs[DestinatairePasse - 1].GetLastPosition();
        }

        public override string ToString()
        {
            return Localisation.GetStringFromResources("NEWSYS_3");
        }


        /// <summary>
        /// Computes the straight-line distance on X and Y between the ball positions derived from
        /// the start and receiver positions. It gets a speed for the pass type and that distance,
        /// converts it to metres per tick and rounds up. Example: 7 m at 0.5 m per tick gives 14
        /// ticks, while 7.2 m gives 14.4 and so 15.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            double xdest = 0;
            double ydest = 0;
            xdest = Ballon.GetPositionBalleFromJoueur(PositionDestinatairePasse, AttaqueADroite).X;
            ydest = Ballon.GetPositionBalleFromJoueur(PositionDestinatairePasse, AttaqueADroite).Y;

            var xInit = Ballon.GetPositionBalleFromJoueur(_positionInitiale, AttaqueADroite).X;
            var yInit = Ballon.GetPositionBalleFromJoueur(_positionInitiale, AttaqueADroite).Y;

            double xDeltaCarre = (xdest - xInit) * (xdest - xInit);
            double yDeltaCarre = (ydest - yInit) * (ydest - yInit);

            var dist = Math.Sqrt(xDeltaCarre + yDeltaCarre);
            var vitesse_passe = Systemes_CONSTANTES.GetVitessePasseBalleFromType(
                _typePasse, dist);

            var vitesse = Systemes_CONSTANTES.GetMetresParTicks(
                vitesse_passe);

            return Convert.ToInt32(Math.Ceiling(dist / vitesse));
        }


        /// <summary>
        ///     Bon, là je suis presque sûr que cela ne sert à rien. En tout cas s'il
        ///     faut faire une IA un peu plus intelligente, ne pas sélectionner une passe qui reviendrait
        ///     en arrière, alors il faudrait modifier la méthode suivante.
        /// </summary>
        /// <param name="_positionInitiale"></param>
        /// <returns></returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // Slot 0 holds X values and slot 1 holds Y values: duree + 1 copies of the start
            // point, covering tick 0 through the last tick.
            var retour = new List<double>[2];
            retour[0] = new List<double>();
            retour[1] = new List<double>();
            var duree = DureeElementEnTicks(_positionInitiale);

            // Pour le moment on considère que le joueur restera sur place
            for (var i = 0; i <= duree; i++)
            {
                retour[0].Add(_positionInitiale.X);
                retour[1].Add(_positionInitiale.Y);
            }

            return retour;
        }

        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is shallow, so reference-type members are shared with the copy.
            return (PasseAUnJoueur) MemberwiseClone();
        }

        /// <summary>
        ///     Accès à l'animation associée au boulot de l'arbitre
        /// </summary>
        /// <param name="humain"></param>
        /// <param name="matchParent"></param>
        /// <param name="match_en_cours"></param>
        /// <returns></returns>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent,
            int match_en_cours)
        {
            // Both branches face PositionDestinatairePasse at scale 1. The waiting animation takes
            // over only once EnCoursMaxAnimation is set and the match tick has gone past it.
            return EnCoursMaxAnimation != -1 && EnCoursMaxAnimation < match_en_cours
                ? new AnimationToDisplay(Arbitres_CONSTANTES.AttendreSansBallon, 1,
                    PositionDestinatairePasse)
                : new AnimationToDisplay(_AnimationChoisie, 1, PositionDestinatairePasse);
        }


        private void ChoisirLAnimation(ReqFaitTonBoulotArbitre req)
        {
            try
            {
                // A pass type outside these three cases leaves _AnimationChoisie as it was.
                switch (_typePasse)
                {
                    case (byte) Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseLobee:
                        _AnimationChoisie = Arbitres_CONSTANTES.PasseLobee;
                        break;
                    case (byte) Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseNormale:
                        _AnimationChoisie = Arbitres_CONSTANTES.PasseDirecte;
                        break;
                    case (byte) Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseATerre:
                        _AnimationChoisie = Arbitres_CONSTANTES.PasseATerre;
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirLAnimation"));
            }
        }

        #endregion
    }
}
