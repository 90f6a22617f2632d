/*
 * Adds up how many seconds a match spent at each playback speed and in each display mode, and
 * counts simulated quarters. A caller reports a change by passing the mode being left. The method
 * then stamps the current time and credits the time since the previous stamp to that old mode.
 * Speed and display keep separate stamps, so a change of one never shifts the interval of the
 * other. Each stamp starts at zero, so the first call of each method only records a starting
 * point.
 */
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Matchs.Joue
{
    public class MetricMatch
    {
        int _time3D;
        int _time2D;
        int _timeX1;
        int _timeX2;
        int _timeX4;
        int _timePause;
        int _nbQuarterSimulated;
        // stock les timestamps pour différencier chaque heure. 
        int _timestampDernierChangementVitesse; 
        int _timestampDernierChangementAffichage;

        public MetricMatch()
        {
            _nbQuarterSimulated = 0;
            _time2D = 0;
            _time3D = 0;
            _timePause = 0;
            _timeX1 = 0;
            _timeX2 = 0;
            _timeX4 = 0;
            _timestampDernierChangementAffichage = 0;
            _timestampDernierChangementVitesse = 0;
        }

        /// <summary>
        /// Passing true sets the count straight to 100 instead of counting; otherwise each call
        /// adds one quarter.
        /// </summary>
        public void SimulerLeResteDuQT(bool match_entier = false)
        {
            if (match_entier)
            {
                _nbQuarterSimulated = 100;
            }
            else
            {
                _nbQuarterSimulated++;
            }
        }

        public void ChangementDeVitesse(int ancienne_vitesse)
        {
            try
            {
                // The previous stamp is read before it is overwritten, because the duration needs
                // both values.
                int secondesAncienChangementDeVitesse = this._timestampDernierChangementVitesse;  
                this._timestampDernierChangementVitesse = DateMetier.RechercherNombreSecondesDansLaDate(DateTime.Now);

                // A zero stamp means there was no earlier change, so nothing is credited. For
                // example, with stamps 0 then 3600 the first call only sets the baseline, and a
                // next call at 3690 adds 90 seconds.
                if (secondesAncienChangementDeVitesse > 0)
                {
                    int duree_en_sec = _timestampDernierChangementVitesse - secondesAncienChangementDeVitesse;
                    // Speed 0 is credited to the pause total, and speeds 1, 2 and 4 to their own
                    // totals. Any other value loses its interval, even though the stamp still
                    // moves forward.
                    switch (ancienne_vitesse)
                    {
                        case 0:
                            this._timePause += duree_en_sec;
                            break;
                        case 1:
                            this._timeX1 += duree_en_sec;
                            break;
                        case 2:
                            this._timeX2 += duree_en_sec;
                            break;
                        case 4:
                            this._timeX4 += duree_en_sec;
                            break;
                    } 
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChangementDeVitesse"));
            }
   

        }

        public void ChangementDAffichage(int ancien_mode)
        {
            try
            {
                int secondesAncienChangementAffichage = this._timestampDernierChangementAffichage;
                this._timestampDernierChangementAffichage = DateMetier.RechercherNombreSecondesDansLaDate(DateTime.Now);

                // This follows the same rule as for speed: the first display change only sets the
                // baseline.
                if( secondesAncienChangementAffichage > 0)
                {
                    int duree_en_sec = this._timestampDernierChangementAffichage - secondesAncienChangementAffichage;
                    // Mode 0 goes to Time2D and mode 1 to Time3D. Any other mode loses its
                    // interval.
                    switch (ancien_mode)
                    {
                        case 0:
                            this._time2D += duree_en_sec;
                            break;
                        case 1:
                            this._time3D += duree_en_sec;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChangementDAffichage"));
            }

        }

        /// <summary>
        /// These setters let totals be restored or reset directly, without going through the stamp
        /// logic.
        /// </summary>
        public int Time3D { get => _time3D; set => _time3D = value; }
        public int Time2D { get => _time2D; set => _time2D = value; }
        public int TimeX1 { get => _timeX1; set => _timeX1 = value; }
        public int TimeX2 { get => _timeX2; set => _timeX2 = value; }
        public int TimeX4 { get => _timeX4; set => _timeX4 = value; }
        public int TimePause { get => _timePause; set => _timePause = value; }
        public int NbQuarterSimulated { get => _nbQuarterSimulated; set => _nbQuarterSimulated = value; }
    }
}
