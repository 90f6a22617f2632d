/*
 * Wraps one Joueur for the length of a single match. It holds that player's match statistics,
 * injury state, expulsion, form, starting-five flag and role, and keeps the player's pathfinder
 * cell in step with its court position. Both constructors copy Joueur.Blesse into the current and
 * the pre-match injury fields, so the two start equal and a change during the match can be
 * compared with the state before it. CalculerEvaluation turns the accumulated Stats into an
 * evaluation and a man-of-the-match value; EquipeMatchSimule calls it for each player before
 * scaling that value on a win. Position tracking runs from VerifierSiLaCaseAChange to
 * ChangerDeCaseSurLePathFinder and then to MatchJoue.MettreAJourLaCaseDunJoueur.
 */
using LibCONSTANTES.Competitions;
using LibCONSTANTES.Joueurs;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Statistiques;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Matchs
{
    public class JoueurMatch : HumainMatch
    {
        /// <summary>
        /// Current injury state, seeded from Joueur.Blesse and changed only through the Blesse
        /// setter.
        /// </summary>
        byte _blesse;
        /// <summary>
        /// Snapshot of the injury state at construction, kept apart from _blesse so the state
        /// before the match stays available.
        /// </summary>
        byte _etatBlessureAvantLeMatch;
        Joueur _joueur;
        /// <summary>
        /// Public field; StatsAffichage returns this same object, and EquipeMatchSimule reads and
        /// sums it directly.
        /// </summary>
        public StatistiquesJoueur Stats;
        bool _isExpulse;
        int _formeJoueur;
        byte _cinqDepart;
        byte _roleDuJoueur;

        /// <summary>
        /// Leaves the role at 0 because no composition is given.
        /// </summary>
        public JoueurMatch(Joueur _j, int id_equipe, int id_competition, int id_phase, byte cinq)
        {
            // Any exception here, such as a null player or EtatCivil, goes to Monitoring and is
            // swallowed, so the object can be left partly built with Stats still null.
            try
            {
                _joueur = _j;
                _cinqDepart = cinq;
                Stats = new StatistiquesJoueur(_j.EtatCivil.IdJoueur, id_equipe, id_competition, id_phase);
                _isExpulse = false;
                _formeJoueur = 0;
                _blesse = _j.Blesse;
                _etatBlessureAvantLeMatch = _j.Blesse;
                _roleDuJoueur = 0;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Same as the other constructor, but takes the role from compo.Role; a null compo throws
        /// only after the earlier fields are set, and that exception is caught below.
        /// </summary>
        public JoueurMatch(Joueur _j, int id_equipe, int id_competition, int id_phase, byte cinq, CompositionEquipe compo)
        {
            try
            {
                _joueur = _j;
                _cinqDepart = cinq;
                Stats = new StatistiquesJoueur(_j.EtatCivil.IdJoueur, id_equipe, id_competition, id_phase);
                _isExpulse = false;
                _formeJoueur = 0;
                _blesse = _j.Blesse;
                _etatBlessureAvantLeMatch = _j.Blesse;
                _roleDuJoueur = compo.Role;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public override string ToString()
        {
            // Gives the player's text plus the foul count, or only the type name when no player is
            // held.
            if (ObjetJoueur != null)
            {
                return ObjetJoueur.ToString() + " - " + Stats.Fautes + "fouls";
            }
            else
            {
                return GetType().ToString();
            }
        }

        public void CalculerEvaluation()
        {
            // Worked example: 20 points, 5+2 rebounds, 3 assists, 1 steal and 1 block give 32; 15
            // shots with 8 made, 4 free throws with 2 made and 3 turnovers take off 7+2+3=12, so
            // Evaluation is 20 and the man-of-the-match value is 20+0.3*20=26. Convert.ToInt16
            // throws OverflowException if the total leaves the Int16 range.
            Stats.Evaluation = Convert.ToInt16((Stats.Points + Stats.RebondsDef + Stats.RebondsOff + Stats.PassesDecisives +
                                  Stats.Interceptions + Stats.Contres) -
                                 ((Stats.TirsTentes - Stats.TirsReussis) + (Stats.LfTentes - Stats.LfReussis) +
                                  Stats.BallesPerdues));

            //valeur pour definir les homme du match => facteur important: points
            Stats.valeurHommeDuMatch = Stats.Evaluation + 0.3 * Stats.Points;
        }

        public void AddStat(StatistiquesJoueur _stats, bool ajouter_minutes = false)
        {
            // Minutes from _stats are added only when ajouter_minutes is true; the merge itself is
            // done by StatistiquesJoueur.AddStats.
            Stats.AddStats(_stats, ajouter_minutes);
        }

        public void AddMinutes(int temps_passe)
        {
            // Adds to the time already recorded; Convert.ToInt16 throws OverflowException if
            // temps_passe is outside the Int16 range.
            Stats.TempsDeJeu += Convert.ToInt16(temps_passe);
        }

        /// <summary>
        /// Does nothing here; a subclass may override it.
        /// </summary>
        public virtual void Initialiser()
        {

        }

        public virtual void InitialiserEspoir()
        {

        }

        public override void ChangerDeCaseSurLePathFinder(MatchJoue parent, Point nouvelle_case)
        {
            try
            {
                // The old cell must be passed before PositionOccupee is overwritten, because the
                // parent needs both the cell being left and the new one.
                parent.MettreAJourLaCaseDunJoueur(PositionOccupee, nouvelle_case, ObjetJoueur.EtatCivil.IdJoueur);
                PositionOccupee = nouvelle_case;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChangerDeCaseSurLePathFinder"));
            }
        }

        public override void VerifierSiLaCaseAChange(MatchJoue parent, Position positionActuelle)
        {
            // Simulated games skip pathfinder bookkeeping altogether.
            if (parent.IsGameSimulated == false)
            {
                Point CaseActuellePathFinder = Position_Utils.GetCasePathFinderFromPosition(positionActuelle);
                // Updates the match only when the cell really changes, not on every small move
                // within the same cell.
                if (CaseActuellePathFinder.X != PositionOccupee.X || CaseActuellePathFinder.Y != PositionOccupee.Y)
                {
                    ChangerDeCaseSurLePathFinder(parent, CaseActuellePathFinder);
                }
            }
        }

        /// <summary>
        /// Propriete: [byte] Blesse (0 : non , 1 : oui) 
        /// </summary>
        public byte Blesse
        {
            get
            {
                return _blesse;
            }
            set
            {
                _blesse = value;
            }
        }

        /// <summary>
        /// Propriete: [byte] EtatBlessureAvantLeMatch (0 : non , 1 : oui) 
        /// </summary>
        public byte EtatBlessureAvantLeMatch
        {
            get
            {
                return _etatBlessureAvantLeMatch;
            }
            set
            {
                _etatBlessureAvantLeMatch = value;
            }
        }

        /// <summary>
        /// Propriete: [Joueur] Objet Joueur
        /// </summary>
        public Joueur ObjetJoueur
        {
            // Read-only; it is set only by the constructors.
            get
            {
                return _joueur;
            }
        }

        /// <summary>
        /// Propriete: [StatistiquesJoueur] Stats Joueur (permet en fait d'afficher ses resultats dans l'écran prévu à cet effet)
        /// </summary>
        public StatistiquesJoueur StatsAffichage
        {
            // Returns the same object as Stats, not a copy.
            get
            {
                return Stats;
            }
        }

        /// <summary>
        /// Propriete: [bool] est expulsé ou non
        /// </summary>
        public bool IsExpulse
        {
            get
            {
                return _isExpulse;
            }
            set
            {
                _isExpulse = value;
            }
        }

        /// <summary>
        /// Propriete: [int] la forme physique qu'a le joueur pour ce match
        /// Parametres: 
        /// 1) forme physique actuelle
        /// </summary>
        public int FormeJoueur
        {
            get
            {
                return _formeJoueur;
            }
            set
            {
                _formeJoueur = value;
            }
        }

        /// <summary>
        /// Propriete: [byte] indique si le joueur fait partie du cinq de départ dans cette rencontre
        /// </summary>
        public byte CinqDepart
        {
            get
            {
                return _cinqDepart;
            }
            set
            {
                _cinqDepart = value;
            }
        }

        /// <summary>
        /// Propriete: [byte] joue le role ou pas dans le 5 majeur
        /// </summary>
        public byte RoleDuJoueur
        {
            get
            {
                return _roleDuJoueur;
            }
            set
            {
                _roleDuJoueur = value;
            }
        }
    }
}
