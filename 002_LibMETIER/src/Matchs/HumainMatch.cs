/*
 * Gives each person in a match a per-tick history of where they stand and look, a queue of
 * objectives and a list of completed actions. AjouterPosition appends one EtatHumain per tick and
 * updates CurrentPosition, and the by-tick getters read that history back. Objectives are consumed
 * from the front: TerminerLObjectifEnCours moves the current one into the completed list as an
 * ActionRealisee. SupprimerLesXPremiers trims old states and, in proportion, old actions, so tick
 * indexes restart from the first state kept. Enervement is clamped between EnervementMin and 100.
 */
namespace LibMETIER.Matchs
{
    using global::LibMETIER.Matchs.Joue;
    using global::LibMETIER.Matchs.Joue.PathFinder;
    using global::LibMETIER.Systemes.ElementsSystemes;
    using global::LibTRANSVERSE.Classes;
    using global::LibTRANSVERSE.Helper;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One tick's snapshot: the position, the point being looked at, and the action element linked
    /// to that tick, which may be null.
    /// </summary>
    public class EtatHumain
    {
        public Position PositionOuJeSuis;
        public Position PositionQueJeRegarde;
        public IElementAction ActionAssociee;

        public EtatHumain(Position _position, IElementAction actionAssociee, Position positionARegarder)
        {
            this.PositionOuJeSuis = _position;
            this.ActionAssociee = actionAssociee;
            this.PositionQueJeRegarde = positionARegarder;
        }
    }

    public class HumainMatch
    {
        protected List<EtatHumain> _listeDesEtatDeLaPersonne;
        private object _representation3D;
        protected IPathFinder _pathFinder;
        protected float _coefficientScale;
        /// <summary>
        /// Queue of objectives; index 0 is the one in progress.
        /// </summary>
        protected List<ObjectifARealiser> _listeDesObjectifsARealiser;
        /// <summary>
        /// Completed objectives, oldest first, appended by TerminerLObjectifEnCours.
        /// </summary>
        protected List<ActionRealisee> _listeDesActionsRealisees;
        private double _enervement;
        public double EnervementMin;
        /// <summary>
        /// Starts at (-50, -50) until the first AjouterPosition. AjouterPosition falls back to this
        /// value when it is given a null position.
        /// </summary>
        public Position CurrentPosition = new Position(-50.0, -50.0);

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

        public IPathFinder PathFinderObjet
        {
            get
            {
                return this._pathFinder;
            }
            set
            {
                this._pathFinder = value;
            }
        }

        public float CoefficientScale
        {
            get
            {
                return this._coefficientScale;
            }
            set
            {
                this._coefficientScale = value;
            }
        }

        public Point PositionOccupee
        {
            get;
            set;
        }

        public double Enervement
        {
            get
            {
                return this._enervement;
            }
            set
            {
                // Clamps the value into [EnervementMin, 100], checking the lower bound first. With
                // EnervementMin 10, setting 5 stores 10 and setting 120 stores 100.
                if (value < this.EnervementMin)
                {
                    this._enervement = this.EnervementMin;
                }
                else if (value > 100.0)
                {
                    this._enervement = 100.0;
                }
                else
                {
                    this._enervement = value;
                }
            }
        }

        public HumainMatch()
        {
            this._listeDesEtatDeLaPersonne = new List<EtatHumain>();
            this._listeDesObjectifsARealiser = new List<ObjectifARealiser>();
            this._listeDesActionsRealisees = new List<ActionRealisee>();
            // Goes through the setter, so with the default EnervementMin of 0 the stored value is
            // 0.
            this.Enervement = 0.0;
        }

        public virtual Position GetPositionFromTicks(int tick)
        {
            Position result = null;
            try
            {
                // An out-of-range tick throws inside the try. The exception is logged and null is
                // returned, so callers must handle null.
                result = new Position(this._listeDesEtatDeLaPersonne[tick].PositionOuJeSuis);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(GetPositionFromTicks)));
            }
            return result;
        }

        public virtual EtatHumain GetEtatFromTicks(int tick)
        {
            // Unlike GetPositionFromTicks, a tick past the end yields a placeholder state rather
            // than null. The placeholder uses fixed negative coordinates and a new
            // FondamentalBasket.
            if (this._listeDesEtatDeLaPersonne.Count > tick)
            {
                return this._listeDesEtatDeLaPersonne[tick];
            }
            return new EtatHumain(new Position(-30.0, -30.0), new FondamentalBasket(), new Position(-30.0, 30.0));
        }

        public virtual EtatHumain GetLastEtat()
        {
            // An empty history returns a new placeholder state, which is not added to the list.
            if (this._listeDesEtatDeLaPersonne.Count > 0)
            {
                return this._listeDesEtatDeLaPersonne[this._listeDesEtatDeLaPersonne.Count - 1];
            }
            return new EtatHumain(new Position(-30.0, -30.0), new FondamentalBasket(), new Position(-30.0, -30.0));
        }

        public virtual void AjouterPosition(Position positionActuelle, Position _positionQueJeRegarde, IElementAction actionAssociee = null)
        {
            // A null position repeats the last position, so the person stays in place for this
            // tick. Before any state exists, that is the initial CurrentPosition.
            if (positionActuelle == null)
            {
                positionActuelle = new Position(this.GetLastPosition());
            }
            this._listeDesEtatDeLaPersonne.Add(new EtatHumain(positionActuelle, actionAssociee, _positionQueJeRegarde));
            this.CurrentPosition = positionActuelle;
        }

        public virtual void AjouterPosition(EtatHumain etat)
        {
            // The stored state gets new Position objects built from etat's positions, while
            // CurrentPosition takes etat.PositionOuJeSuis itself.
            this._listeDesEtatDeLaPersonne.Add(new EtatHumain(new Position(etat.PositionOuJeSuis), etat.ActionAssociee, new Position(etat.PositionQueJeRegarde)));
            this.CurrentPosition = etat.PositionOuJeSuis;
        }

        public virtual Position GetLastPosition()
        {
            return this.CurrentPosition;
        }

        public virtual void InitEnervement()
        {
            this.Enervement = 0.0;
        }

        public virtual int GetEnCours()
        {
            return this._listeDesEtatDeLaPersonne.Count;
        }

        public virtual void SupprimerLesXPremiers(int nombreASupprimer)
        {
            try
            {
                if (nombreASupprimer > this._listeDesEtatDeLaPersonne.Count)
                {
                    nombreASupprimer = this._listeDesEtatDeLaPersonne.Count;
                }
                // Clears each removed state's action link and nulls the state before RemoveRange.
                for (int i = 0; i < nombreASupprimer && i < this._listeDesEtatDeLaPersonne.Count; i++)
                {
                    this._listeDesEtatDeLaPersonne[i].ActionAssociee = null;
                    this._listeDesEtatDeLaPersonne[i] = null;
                }
                if (this._listeDesEtatDeLaPersonne.Count > 0)
                {
                    // Computed before RemoveRange, while Count still includes the states being
                    // removed; for example, removing 90 of 100 gives 90. The Count > 0 check
                    // avoids dividing by zero. A negative count makes RemoveRange throw, and the
                    // exception is logged.
                    int pourcentage = nombreASupprimer * 100 / this._listeDesEtatDeLaPersonne.Count;
                    // nombreASupprimer is capped at Count above, so a larger request purges every
                    // state.
                    this._listeDesEtatDeLaPersonne.RemoveRange(0, nombreASupprimer);
                    // Partial purges remove at most 85% of the completed actions; only a full
                    // purge (100) removes them all. With 20 actions, 90% becomes 85% and removes
                    // 17 (20 * 85 / 100), while 50% removes 10.
                    if (pourcentage > 85 && pourcentage != 100)
                    {
                        pourcentage = 85;
                    }
                    // Integer arithmetic rounds down: removing 1 state of 3 gives 33%, and 2
                    // actions * 33 / 100 is 0, so no action is removed.
                    int nbActionsASupprimer = this._listeDesActionsRealisees.Count * pourcentage / 100;
                    if (nbActionsASupprimer > 0)
                    {
                        for (int j = 0; j < nbActionsASupprimer; j++)
                        {
                            this._listeDesActionsRealisees[j].ElementSysteme = null;
                            this._listeDesActionsRealisees[j] = null;
                        }
                        this._listeDesActionsRealisees.RemoveRange(0, nbActionsASupprimer);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(SupprimerLesXPremiers)));
            }
        }

        /// <summary>
        /// Both methods are empty hooks in this class, left for subclasses to fill.
        /// </summary>
        public virtual void ChangerDeCaseSurLePathFinder(MatchJoue parent, Point nouvelle_case)
        {
        }

        public virtual void VerifierSiLaCaseAChange(MatchJoue parent, Position positionActuelle)
        {
        }

        public virtual ObjectifARealiser GetObjectifARealiserEnCours()
        {
            // Index 0 is the current objective. When none is queued, a new empty objective is
            // returned and is not stored in the queue.
            if (this._listeDesObjectifsARealiser.Count > 0)
            {
                return this._listeDesObjectifsARealiser[0];
            }
            return new ObjectifARealiser
            {
                ElementDESystemeAAccomplir = null,
                EstAtteint = false
            };
        }

        public int RechercherCountObjectifs()
        {
            return this._listeDesObjectifsARealiser.Count;
        }

        public List<ObjectifARealiser> RechercherTousLesObjectifsARealiser()
        {
            // Returns the live list, so any change the caller makes alters this person's queue.
            return this._listeDesObjectifsARealiser;
        }

        public void TerminerLObjectifEnCours()
        {
            // Does nothing when the queue is empty. Otherwise the current objective's element is
            // recorded as an ActionRealisee before it leaves the queue, and the next objective
            // becomes current.
            if (this._listeDesObjectifsARealiser.Count > 0)
            {
                ObjectifARealiser objectif = this._listeDesObjectifsARealiser[0];
                ActionRealisee item = new ActionRealisee
                {
                    ElementSysteme = objectif.ElementDESystemeAAccomplir
                };
                this._listeDesActionsRealisees.Add(item);
                this._listeDesObjectifsARealiser.RemoveAt(0);
            }
        }

        public void EnleverTousLesObjectifs()
        {
            this._listeDesObjectifsARealiser.Clear();
        }

        public void AjouterObjectifARealiser(ObjectifARealiser objectifARealiser)
        {
            this._listeDesObjectifsARealiser.Add(objectifARealiser);
        }

        internal void InsererUnObjectif(ObjectifARealiser oar, int position = 0)
        {
            // With the default position 0, the inserted objective becomes the current one, ahead
            // of the rest.
            this._listeDesObjectifsARealiser.Insert(position, oar);
        }

        public virtual ActionRealisee GetDerniereActionRealisee()
        {
            // Returns null when no action has been completed; GetAvantDerniereActionRealisee needs
            // at least two.
            if (this._listeDesActionsRealisees.Count > 0)
            {
                return this._listeDesActionsRealisees[this._listeDesActionsRealisees.Count - 1];
            }
            return null;
        }

        public virtual ActionRealisee GetAvantDerniereActionRealisee()
        {
            if (this._listeDesActionsRealisees.Count > 1)
            {
                return this._listeDesActionsRealisees[this._listeDesActionsRealisees.Count - 2];
            }
            return null;
        }

        public int RechercherLeNombreDActionRealisee()
        {
            return this._listeDesActionsRealisees.Count;
        }

        public ActionRealisee GetActionRealiseeFromRang(int i)
        {
            // Index 0 is the oldest completed action still kept after purges; an index past the
            // end returns null.
            if (this._listeDesActionsRealisees.Count > i)
            {
                return this._listeDesActionsRealisees[i];
            }
            return null;
        }
    }
}
