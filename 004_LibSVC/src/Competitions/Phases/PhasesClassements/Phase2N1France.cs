/*
 * Gives a pool phase its total number of matchdays, computed from the bracket list, and leaves all
 * other behaviour to PhasePoules.
 */
using LibDAO.Competitions;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Clubs;
using System.Data.SQLite;
using LibLOCA;
using LibTRANSVERSE.Helper;
using System;
using LibMETIER.Calendrier;
using LibMETIER.Equipes.Clubs;
using LibSVC.Calendriers;
using LibMETIER.Evenements;
using LibSVC.Evenements;
using LibMETIER.Joueurs;
using LibSVC.Joueurs;
using LibDAO.Calendriers;
using LibSVC.Equipes;
using LibMETIER.Equipes;
using LibMEMOIRE.Partie;
using System.Linq;
using LibDAO.Competitions.Clubs;
using LibSVC.Competitions.Clubs;
using LibMETIER.Classements;
using static LibCONSTANTES.Calendriers.Calendrier_CONSTANTES;
using LibCONSTANTES.Competitions;

namespace LibSVC.Competitions.Phases.PhasesClassements {
    public class Phase2N1France : PhasePoules {
        private int _nombreConference = 2;
        public Phase2N1France(SQLiteDataReader r) : base(r) { }

        /// <summary>
        /// Counts the brackets at match index 1, subtracts one and multiplies by _nombreMatchs: 8
        /// such brackets with _nombreMatchs of 2 give (8 - 1) × 2 = 14 matchdays.
        /// </summary>
        public override int RechercherLeNombreDeJourneesTotalesDansLaPhase() {
            return (this._listeBrackets.Where(u => u.IndexMatch == 1).Count() - 1) * this._nombreMatchs;
        }
    }
}
