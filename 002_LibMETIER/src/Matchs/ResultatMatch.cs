/*
 * Holds a match result: both scores, the homme_du_match value, each side's largest lead and a list
 * of per-period scores. It is loaded from a SQLite row or built from values, and it formats the
 * score and the period list as strings. The score order in ScoreStr depends on the static
 * type_affichage, which all instances share.
 */
namespace LibMETIER.Matchs
{
    using LibTRANSVERSE.Helper;
    using System;
    using System.Collections.Generic;

    public class ResultatMatch
    {
        /// <summary>
        /// Shared display switch: 1 shows away before home, and any other value shows home first.
        /// </summary>
        public static byte type_affichage;
        /// <summary>
        /// La phase d'un match ou d'un total qui n'en a pas : toutes les phases confondues
        /// </summary>
        public const byte INEXISTANT = 255;
        private int _idMatch;
        private int _scoreHome;
        private int _scoreAway;
        private int _hommeDuMatch;
        private short _avanceMaxHome;
        private short _avanceMaxAway;
        private List<ScoreQT> _scoreParQT;

        /// <summary>
        /// A missing or unconvertible column throws. The exception is logged, and fields not yet
        /// assigned keep their defaults, so _scoreParQT may stay null.
        /// </summary>
        public ResultatMatch(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                this._idMatch = Convert.ToInt32(r["id_match"]);
                this._scoreHome = Convert.ToInt32(r["home_score"]);
                this._scoreAway = Convert.ToInt32(r["away_score"]);
                this._hommeDuMatch = Convert.ToInt32(r["homme_match"]);
                this._avanceMaxHome = Convert.ToInt16(r["avance_max_home"]);
                this._avanceMaxAway = Convert.ToInt16(r["avance_max_away"]);
                this._scoreParQT = new List<ScoreQT>();
                string scoreQTStr = Convert.ToString(r["score_qt"]);
                // score_qt is a ';'-separated list. Empty pieces, such as the one after a trailing
                // ';', are skipped, and each other piece is parsed by the ScoreQT constructor; for
                // example, "a;b;" yields two entries.
                if (scoreQTStr.Length > 0)
                {
                    string[] scores = scoreQTStr.Split(';');
                    for (int i = 0; i < scores.Length; i++)
                    {
                        if (scores[i].Length > 0)
                        {
                            this._scoreParQT.Add(new ScoreQT(scores[i]));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Stores the given list reference, so later changes to scoreQT show through ScoreParQT.
        /// </summary>
        public ResultatMatch(int _matchId, int _scoreHome, int _ScoreAway, int homme_du_match, short avance_max_home, short avance_max_away, List<ScoreQT> scoreQT)
        {
            this._idMatch = _matchId;
            this._scoreHome = _scoreHome;
            this._scoreAway = _ScoreAway;
            this._hommeDuMatch = homme_du_match;
            this._scoreParQT = scoreQT;
            this._avanceMaxHome = avance_max_home;
            this._avanceMaxAway = avance_max_away;
        }

        public string ScoreStr
        {
            get
            {
                string result = string.Empty;
                // Shows "-" when both scores are 0. Home 80 and away 75 gives "80 - 75", or "75 -
                // 80" when type_affichage is 1.
                if (this.ScoreHome != 0 || this.ScoreAway != 0)
                {
                    switch (ResultatMatch.type_affichage)
                    {
                        case 1:
                            result = this.ScoreAway + " - " + this.ScoreHome;
                            break;
                        default:
                            result = this.ScoreHome + " - " + this.ScoreAway;
                            break;
                    }
                }
                else
                {
                    result = "-";
                }
                return result;
            }
        }

        public string ScoreParQTStr
        {
            get
            {
                // A null or empty list gives an empty string. Otherwise each ScoreQT.ToString() is
                // followed by ';', the same layout the reader constructor splits.
                if (this._scoreParQT != null && this._scoreParQT.Count != 0)
                {
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                    for (int i = 0; i < this._scoreParQT.Count; i++)
                    {
                        stringBuilder.Append(this._scoreParQT[i].ToString());
                        stringBuilder.Append(";");
                    }
                    return stringBuilder.ToString();
                }
                return string.Empty;
            }
        }

        public int IdMatch
        {
            get
            {
                return this._idMatch;
            }
            set
            {
                this._idMatch = value;
            }
        }

        public int ScoreHome
        {
            get
            {
                return this._scoreHome;
            }
            set
            {
                this._scoreHome = value;
            }
        }

        public int ScoreAway
        {
            get
            {
                return this._scoreAway;
            }
            set
            {
                this._scoreAway = value;
            }
        }

        public int HommeDuMatch
        {
            get
            {
                return this._hommeDuMatch;
            }
            set
            {
                this._hommeDuMatch = value;
            }
        }

        public List<ScoreQT> ScoreParQT
        {
            get
            {
                // Returns the live list, which may be null after a failed load.
                return this._scoreParQT;
            }
        }

        public short AvanceMaxHome
        {
            get
            {
                return this._avanceMaxHome;
            }
        }

        public short AvanceMaxAway
        {
            get
            {
                return this._avanceMaxAway;
            }
        }
    }
}
