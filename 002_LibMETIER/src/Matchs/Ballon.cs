/*
 * Records the ball's state tick by tick during a match. Each AjouterPosition call appends one
 * EtatBalle, and the getters read that history back either by tick index or from its last entry.
 * The possessing JoueurMatchJoue and a 3D representation object are kept alongside.
 * SupprimerLesXPremiers drops the oldest entries, after which tick indexes count from the first
 * entry still kept.
 */
namespace LibMETIER.Matchs
{
    using global::LibMETIER.Matchs.Joue;
    using global::LibTRANSVERSE.Classes;
    using global::LibTRANSVERSE.Helper;
    using System;
    using System.Collections.Generic;

    public class Ballon
    {
        private const string nomClasse = "Ballon";

        /// <summary>
        /// Largeur du ballon quand il n'est dans aucune main.
        /// </summary>
        public const double DEFAULT_TAILLE_BALLON = 0.7;

        /// <summary>
        /// Etats du ballon enregistrés à chaque tick (EtatBalle.EtatDeLaBalle), à côté du ballon en
        /// l'air de Comportements_CONSTANTES.
        /// </summary>
        public static class BallonEtatUID
        {
            public const byte eSansAction = 0;
            public const byte eDeplacementAvecBallon = 1;
            public const byte eDeplacementSansBallon = 2;
            public const byte eAuSol = 4;
        }

        /// <summary>
        /// Types de passe (TypePasse des passes et des réceptions).
        /// </summary>
        public enum ClassDataContractBasketEnumTypePasseBallon : byte
        {
            PasseNormale = 0,
            PasseLobee = 1,
            PasseATerre = 2
        }
        private object _representation3D;

        public JoueurMatchJoue JoueurQuiPossedeLaBalle { get; set; }

        /// <summary>
        /// History in tick order; index 0 is the oldest entry still kept.
        /// </summary>
        private List<EtatBalle> _ListeDesEtats { get; set; }

        public object Representation3D
        {
            get
            {
                return this._representation3D;
            }
            set
            {
                this._representation3D = value;
            }
        }

        public Ballon()
        {
            this._ListeDesEtats = new List<EtatBalle>();
        }

        public static Position GetPositionBalleFromJoueur(Position _positionJoueur, bool droite)
        {
            return _positionJoueur;
        }

        /// <summary>
        /// Appends exactly one entry, so GetEnCours grows by one per call.
        /// </summary>
        public void AjouterPosition(Position position, double largeur_balle, byte etat, bool isGameplayBallVisible, object representation3DQuiALaBalle)
        {
            this._ListeDesEtats.Add(new EtatBalle(position, etat, largeur_balle, isGameplayBallVisible, representation3DQuiALaBalle));
        }

        public void AjouterPosition(EtatBalle eb)
        {
            // Builds a new EtatBalle from eb's fields, so the stored entry is a separate object
            // from the caller's eb.
            this._ListeDesEtats.Add(new EtatBalle(eb.PositionDeLaBalle, eb.EtatDeLaBalle, eb.LargeurBalle, eb.IsGameplayBallVisible, eb.Representation3DQuiALaBalle));
        }

        public Position GetPositionFromTicks(int key)
        {
            // A key past the end returns a new Position(-50.0, -50.0) instead of throwing. The
            // other by-tick getters index the list directly and throw when the key is out of
            // range.
            if (this._ListeDesEtats.Count > key)
            {
                return this._ListeDesEtats[key].PositionDeLaBalle;
            }
            return new Position(-50.0, -50.0);
        }

        public double GetLargeurBalleFromTicks(int key)
        {
            return this._ListeDesEtats[key].LargeurBalle;
        }

        public EtatBalle GetEtatBalleFromTicks(int key)
        {
            return this._ListeDesEtats[key];
        }

        /// <summary>
        /// GetLastPosition, GetLastLargeurBalle, GetLastAction and GetLastEtat all read index Count
        /// - 1, so each needs at least one recorded state.
        /// </summary>
        public Position GetLastPosition()
        {
            return this._ListeDesEtats[this._ListeDesEtats.Count - 1].PositionDeLaBalle;
        }

        public double GetLastLargeurBalle()
        {
            return this._ListeDesEtats[this._ListeDesEtats.Count - 1].LargeurBalle;
        }

        public int GetEnCours()
        {
            return this._ListeDesEtats.Count;
        }

        public byte GetLastAction()
        {
            return this._ListeDesEtats[this._ListeDesEtats.Count - 1].EtatDeLaBalle;
        }

        public EtatBalle GetLastEtat()
        {
            return this._ListeDesEtats[this._ListeDesEtats.Count - 1];
        }

        /// <summary>
        /// When nombreASupprimer exceeds Count, all recorded entries are removed.
        /// </summary>
        public virtual void SupprimerLesXPremiers(int nombreASupprimer)
        {
            try
            {
                // Entries are nulled before RemoveRange. A negative count skips the loop but makes
                // RemoveRange throw; the exception is logged and the list is left unchanged.
                for (int i = 0; i < nombreASupprimer && i < this._ListeDesEtats.Count; i++)
                {
                    this._ListeDesEtats[i] = null;
                }
                this._ListeDesEtats.RemoveRange(0, Math.Min(nombreASupprimer, this._ListeDesEtats.Count));
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesXPremiers"));
            }
        }
    }
}
