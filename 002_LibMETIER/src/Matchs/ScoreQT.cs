/*
 * Holds the home and away score of one numbered period and round-trips it through a
 * "number,home,away" text. ToString writes that form and the string constructor parses it back.
 * ScoreStr formats the score for display, ordering the two sides by ResultatMatch.type_affichage.
 */
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Matchs
{
    public class ScoreQT
    {
        private int _numeroQT;
        private int _scoreHome;
        private int _scoreAway;

        public ScoreQT(int numero_qt, int score_home, int score_away)
        {
            _numeroQT = numero_qt;
            _scoreHome = score_home;
            _scoreAway = score_away;
        }

        /// <summary>
        /// "2,21,17" gives period 2, home 21, away 17. Any other number of comma-separated parts is
        /// reported through Monitoring and leaves all three values at 0. A non-numeric part makes
        /// Int32.Parse throw.
        /// </summary>
        public ScoreQT(string txt)
        {
            var array = txt.Split(',');
            if (array.Length == 3)
            {
                _numeroQT = Int32.Parse(array[0]);
                _scoreHome = Int32.Parse(array[1]);
                _scoreAway = Int32.Parse(array[2]);
            }
            else
            {
                Monitoring.Exception(null, "missing informations ScoreQT, value is " + txt);
            }
        }

        public override string ToString()
        {
            return _numeroQT + "," + _scoreHome + "," + _scoreAway;
        }

        public int NumeroQT
        {
            get
            {
                return _numeroQT;
            }
        }

        public int ScoreHome
        {
            get
            {
                return _scoreHome;
            }
        }

        public int ScoreAway
        {
            get
            {
                return _scoreAway;
            }
        }

        public string ScoreStr
        {
            get
            {
                string score = string.Empty;
                // A 0-0 score is shown as "-". Display mode 1 puts the away score first, so home
                // 21 and away 17 give "17 - 21". Any other mode gives "21 - 17".
                if (ScoreHome != 0 || ScoreAway != 0)
                {
                    switch (Matchs.ResultatMatch.type_affichage)
                    {
                        case 0:
                        default:
                            score = ScoreHome + " - " + ScoreAway;
                            break;
                        case 1:
                            score = ScoreAway + " - " + ScoreHome;
                            break;
                    }
                }
                else
                {
                    score = "-";
                }

                return score;
            }
        }
    }
}
