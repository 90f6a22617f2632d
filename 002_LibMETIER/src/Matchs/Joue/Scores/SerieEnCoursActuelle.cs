/*
 * Tracks the current scoring run between home (index 0) and away (index 1), meaning the points
 * each side has scored since the run began, and when it began on the parent score's clock.
 * AjouterScore decides whether a new score extends the run or starts a new one. GetSerieEnCours
 * turns the run into localized text with its duration.
 */
#region Using Directives

using System;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs.Joue;
using LibLOCA;

#endregion

namespace LibMETIER.Matchs.Joue.Scores
{
    public class SerieEnCoursActuelle
    {
        #region Variables

        private ScoreMatch  _parent;
        private short       _serieHome;
        private short       _serieAway;
        /// <summary>
        /// Match time at which the run began, in the same units as ScoreMatch.TempsEcoule, which
        /// the display code divides by 60000 as milliseconds.
        /// </summary>
        private int         _debutSerie;

        #endregion

        #region Constructors


        public SerieEnCoursActuelle(ScoreMatch parent)
        {
            _parent     = parent;
            _serieHome  = 0;
            _serieAway  = 0;
            _debutSerie = 0;
        }

        #endregion

        #region Methods

        public void AjouterScore (int index_equipe, short nb_points)
        {
            try
            {
                // The run continues if the scorer already leads it, or if the trailing side's
                // points still leave it behind. Example: at home 4 and away 1, an away score of 2
                // gives 3 - 2 > 0, so the run continues. A score of 3 gives 0, which starts a new
                // run. A tied run, including 0 - 0, always restarts.
                if ((_serieHome > _serieAway && index_equipe == 0) || (_serieAway > _serieHome && index_equipe == 1) || Math.Abs(_serieHome - _serieAway) - nb_points > 0)
                {
                    switch (index_equipe)
                    {
                        case 0:
                            _serieHome += nb_points;
                            break;
                        case 1:
                            _serieAway += nb_points;
                            break;
                    }

                    double distanceNow      = 0;

                    int min = _serieAway;
                    int max = _serieHome;

                    if (_serieAway > _serieHome)
                    {
                        min = _serieHome;
                        max = _serieAway;
                    }

                    distanceNow  = (double)min / (double) max;


                    // A run grown too balanced is restarted. Example: at home 8 and away 4, an
                    // away 2 continues the run to 8 - 6, then min 6 > 5 and 6/8 = 0.75 ≥ 0.4, so
                    // it resets to away 2.
                    if (min > 5 && !(distanceNow < 0.4))
                    {
                        RefaireUneSerie(index_equipe, nb_points);
                    }

                }
                else
                {
                    RefaireUneSerie(index_equipe, nb_points);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Clears both sides, credits only the scorer, and marks the run's start at the current
        /// match time. An index other than 0 or 1 leaves the run at 0 - 0.
        /// </summary>
        private void RefaireUneSerie(int index_equipe, short nb_points)
        {
            _serieHome = 0;
            _serieAway = 0;

            switch (index_equipe)
            {
                case 0:
                    _serieHome += nb_points;
                    break;
                case 1:
                    _serieAway += nb_points;
                    break;
            }

            _debutSerie =  _parent.TempsEcoule;
            

        }

        public string GetSerieEnCours(string nom_home, string nom_away)
        {
            string result = string.Empty;

            try
            {
                // Any tie, including the initial state, shows "0 - 0" without a duration.
                if (_serieHome == _serieAway)
                    result = "0 - 0";
                else
                {
                    int timeEcoule = _parent.TempsEcoule - _debutSerie;

                    // Enforces a one-second minimum, so a run that has just started shows as 0'
                    // 01.
                    if (timeEcoule < 1000)
                        timeEcoule = 1000;
                    int min = Convert.ToInt32(Math.Floor((decimal)(timeEcoule) / 60000));

                    // Example: 65 000 ms gives min 1 and sec 5, and the next lines pad it to "1'
                    // 05".
                    int sec = (timeEcoule - (min * 60000)) / 1000;

                    string temps = string.Empty;
                    if (sec < 10)
                        temps = min + "' 0" + sec;
                    else
                        temps = min + "' " + sec;

                    if (_serieHome > _serieAway)
                    {
                        // The leading side's name and score come first, filling the #team, #s1 and
                        // #time placeholders of the localized template. Any error is logged and an
                        // empty string is returned.
                        result = Localisation.GetStringFromResources("MATCH_SERIE_TIME_EN_COURS").Replace("#team", nom_home).Replace("#s1", (_serieHome + " - " + _serieAway)).Replace("#time", temps);
                    }
                    else
                        result = Localisation.GetStringFromResources("MATCH_SERIE_TIME_EN_COURS").Replace("#team", nom_away).Replace("#s1", (_serieAway + " - " + _serieHome)).Replace("#time", temps);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return result;
        }

        #endregion


    }
}
