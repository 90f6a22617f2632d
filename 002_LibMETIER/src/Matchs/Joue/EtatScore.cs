/*
 * Snapshot of the scoreboard at one moment of a played match: points, clock values, period, team
 * fouls, ball possession and crowd state.
 */
using System;
using LibCONSTANTES.Matchs;

namespace LibMETIER.Matchs.Joue
{
    public class EtatScore
    {
        public int TempsRestantDansLeQuartTemps { get; set; }
        public int TempsRestantSurLes24Secondes { get; set; }
        public int[] Scores { get; set; }
        public int TempsEcoule { get; set; }
        public int QuartTempsActuel { get; set; }
        public int FauteHome { get; set; }
        public int FauteAway { get; set; }
        public Byte RangEquipeQuiPossedeLaBalle { get; set; }
        public Byte EtatPublic { get; set; }

        public EtatScore(int score_home, int score_away)
        {
            // Index 0 holds the home score and index 1 the away score, which GetPointsHome and
            // GetPointsAway read back.
            Scores = new int[] { score_home, score_away };
        }

        public int GetPointsHome()
        {
            return Scores[0];
        }

        public int GetPointsAway()
        {
            return Scores[1];
        }
    }
}
