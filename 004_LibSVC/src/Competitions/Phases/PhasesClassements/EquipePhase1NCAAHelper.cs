/*
 * Tracks one team's state while its twelve inter-conference days are drawn. It holds a day-indexed
 * list of planned matches, a home/away parity, and three counters, each with a cap, for opponents
 * of lower, higher or similar renown. The constructor sets the caps from the team's national
 * renown and the parity from its position in the caller's draw order. The scheduler then reads and
 * increments the counters and fills the slots as pairings are made.
 */
using System;
using System.Collections.Generic;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using LibMETIER.Equipes.Clubs;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class EquipePhase1NCAAHelper
    {
        int _idEquipe;
        int _idConference;

        /// <summary>
        /// One slot per day, index 0 to 11. A non-null entry holds the match number, the opponent
        /// id, the day and whether this team is at home. Null means the day is still free.
        /// </summary>
        List<Tuple<int, int, int, bool>> _listeMatchsPrevus;

        bool _domicilePremierMatch;
        float _renomeeEquipe;

        int _matchsContreRenomeeInferieure;
        int _maximumContreRenomeeInferieure;

        int _matchsContreRenomeeSuperieure;
        int _maximumContreRenomeeSuperieure;

        int _matchsContreRenomeeEgale;
        int _maximumContreRenomeeEgale;


        public EquipePhase1NCAAHelper(LibMETIER.Equipes.Clubs.EquipeClub equipe, int i)
        {
            try
            {
                this._idEquipe = equipe.IdEquipe;
                this._idConference = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherConferenceIdDepuisEquipeId(equipe.IdEquipe);
                this._listeMatchsPrevus = new List<Tuple<int, int, int, bool>>();

                // Twelve null slots are created up front so the scheduler can index by day and
                // test for null directly. A day outside 0 to 11 would throw.
                for (int compteur = 0; compteur < 12; compteur++)
                {
                    this._listeMatchsPrevus.Add(null);
                }

                // Even draw positions start at home. Together with MatchADomicile, neighbouring
                // teams in the draw therefore alternate: position 0 is at home on days 0, 2, 4 and
                // position 1 on days 1, 3, 5.
                this._domicilePremierMatch = (i % 2 == 0);

                this._renomeeEquipe = equipe.RenomeeNationale;
                this._matchsContreRenomeeEgale = 0;
                this._matchsContreRenomeeInferieure = 0;
                this._matchsContreRenomeeSuperieure = 0;

                // The caps always add up to twelve, one per day. Renown 70 or more allows 6
                // similar and 6 weaker opponents and no stronger one. Renown 40 or less is the
                // mirror image. Anything in between gets 6 similar, 3 weaker and 3 stronger;
                // renown 55 gives 6/3/3.
                if (this._renomeeEquipe >= 70)
                {
                    this._maximumContreRenomeeEgale = 6;
                    this._maximumContreRenomeeInferieure = 6;
                    this._maximumContreRenomeeSuperieure = 0;
                }
                else if (this._renomeeEquipe <= 40)
                {
                    this._maximumContreRenomeeEgale = 6;
                    this._maximumContreRenomeeInferieure = 0;
                    this._maximumContreRenomeeSuperieure = 6;
                }
                else
                {
                    this._maximumContreRenomeeEgale = 6;
                    this._maximumContreRenomeeInferieure = 3;
                    this._maximumContreRenomeeSuperieure = 3;
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged, so a partly built object can remain with a null
                // slot list or zero caps.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }

        }

        public bool MatchADomicile(int journee)
        {
            // True on even days for a team that starts at home and on odd days for one that does
            // not, so every team strictly alternates.
            return (journee % 2 == 0 && _domicilePremierMatch) || (journee % 2 != 0 && !_domicilePremierMatch);
        }

        public List<Tuple<int, int, int, bool>> ListeMatchsPrevus
        {
            get { return _listeMatchsPrevus; }
            set { _listeMatchsPrevus = value; }
        }

        public float RenomeeEquipe
        {
            get { return _renomeeEquipe; }
            set { _renomeeEquipe = value; }
        }

        public int IdEquipe
        {
            get { return _idEquipe; }
        }

        public int MatchsContreRenomeeEgale
        {
            get { return _matchsContreRenomeeEgale; }
            set { _matchsContreRenomeeEgale = value; }
        }

        public int MaximumContreRenomeeEgale
        {
            get { return _maximumContreRenomeeEgale; }
            set { _maximumContreRenomeeEgale = value; }
        }

        public int MaximumContreRenomeeSuperieure
        {
            get { return _maximumContreRenomeeSuperieure; }
            set { _maximumContreRenomeeSuperieure = value; }
        }

        public int MatchsContreRenomeeSuperieure
        {
            get { return _matchsContreRenomeeSuperieure; }
            set { _matchsContreRenomeeSuperieure = value; }
        }

        public int MaximumContreRenomeeInferieure
        {
            get { return _maximumContreRenomeeInferieure; }
            set { _maximumContreRenomeeInferieure = value; }
        }

        public int MatchsContreRenomeeInferieure
        {
            get { return _matchsContreRenomeeInferieure; }
            set { _matchsContreRenomeeInferieure = value; }
        }

        public int IdConference { get => _idConference; set => _idConference = value; }
    }


}
