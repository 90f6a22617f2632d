/*
 * Carries a work request for a coach: the coach taking part in the match and the rank of that
 * coach's team. It lets generic request handling reach the coach through the shared base-class
 * method.
 */
#region Using Directives

using LibMETIER.Matchs.Reqs;
using LibCONSTANTES;
using LibTRANSVERSE;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

#endregion

namespace LibMETIER.Matchs.Joue.Reqs
{
	//-----------------------------
	// LES ENTREES ET SORTIES DE LA CLASSE
	//-----------------------------
    public class ReqFaitTonBoulotCoach : ReqFaitTonBoulot
	{
       #region Variable

        /// <summary>
        /// Holds the rank of the coach's team; nothing in this class reads or checks it.
        /// </summary>
        public byte RangEquipeDuCoachConcerne;

        #endregion

        #region Constructor

		public ReqFaitTonBoulotCoach()
		{}

        #endregion

        #region Methode

        /// <summary>
        /// Gives the base request's generic accessor the coach, which is null until CoachConcerne
        /// is set.
        /// </summary>
        public override HumainMatch retournerPersonneConcernee()
        {
            return CoachConcerne;
        }

        #endregion

        #region Properties

        public LibMETIER.Matchs.Joue.Coachs.CoachMatchJoue CoachConcerne { get; set; }

        #endregion
    }
}
