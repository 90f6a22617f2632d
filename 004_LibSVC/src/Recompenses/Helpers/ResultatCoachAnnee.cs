/*
 * Scores a coach's season for a team. The constructor counts wins and losses from the given match
 * list, stores the payroll, looks up the conference when asked, and fetches the team average.
 * CalculerCoeff must then be called to fill the value read through CoeffCalcul, which stays 0
 * until then. The score is wins minus a third of losses, plus a bonus that grows as the payroll's
 * share of the maximum shrinks, plus a bonus that grows with a larger position_moyenne, all
 * divided by matches played.
 */
using System;
using System.Collections.Generic;
using LibMETIER.Competitions;
using LibTRANSVERSE.Helper;
using Helper = LibTRANSVERSE.Helper;
using LibMETIER.Calendrier;
using LibCONSTANTES.Constantes;
using LibMETIER.Classements;


namespace LibSVC.Recompenses.Helpers
{
    public class ResultatCoachAnnee
    {
        int _idCoach;
        int _idEquipe;
        int _nombreVictoires;
        int _nombreDefaites;
        Double _masseSalariale;
        int _idConference;
        Double _coeff;
        Double _moyenneJoueurs;

        public ResultatCoachAnnee(int id_coach, int id_equipe, Classement classement, Competition competition,
            Boolean charger_conference, Double masse_salariale, List<CalendrierMatch> _matchsCoachs)
        {
            _idCoach = id_coach;
            _idEquipe = id_equipe;
            // Index 0 of the returned array is taken as victories and index 1 as defeats.
            int[] resultats = LibSVC.Calendriers.Calendrier_SVC.RechercherLesResultatsSurLesMatchs(id_equipe, _matchsCoachs);
            _nombreVictoires = resultats[0];
            _nombreDefaites = resultats[1];
            _masseSalariale = masse_salariale;
            // When charger_conference is false, _idConference keeps its default 0, so IdConference
            // returns 0.
            if (charger_conference)
            {
                _idConference = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherConferenceIdDepuisEquipeId(id_equipe);
            }
            _moyenneJoueurs = LibSVC.Equipes.Equipes_SVC.RechercherMoyenneEquipe(id_equipe);
        }

        public void CalculerCoeff(Double masse_salariale_max, int  position_moyenne)
        {
            try
            {
                // The 3d literal forces floating division: 10 wins and 7 losses give 10 - 2.333 =
                // 7.667, not 8.
                _coeff = _nombreVictoires - (_nombreDefaites / 3d);
                if (masse_salariale_max > 0)
                {
                    // For example, a payroll of 45 against a maximum of 100 gives 45%, which falls
                    // in the band worth 2.7.
                    Double pourcentg = (MasseSalarialeEquipe / masse_salariale_max) * 100;

                    _coeff += GetCoeffEnFonctionDelaMasseSalariale(pourcentg);
                }
                else
                {
                    // Without a positive maximum, a share of 1 is used, which lands in the lowest
                    // band and earns the full 4.0 bonus.
                    _coeff += GetCoeffEnFonctionDelaMasseSalariale(1);
                }

                // The total is then divided by matches played, or by 1 when there are none: 7.667
                // + 2.7 + 1.0 (position 6) = 11.367 over 17 matches gives about 0.669.
                _coeff += GetCoeffEnFonctionDelaMoyenne(position_moyenne);

                //Normaliser le coeff pour éviter l'effet basket
                _coeff /= ((NombreMatchsCoach> 0) ?  NombreMatchsCoach : 1);
            }
            catch (Exception e)
            {
                // Any exception is logged with the class and method name, and the method returns,
                // leaving _coeff at whatever partial value it had reached.
                Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(System.Reflection.MethodInfo.GetCurrentMethod().Name));
                return;
            }
        }

        /// <summary>
        /// Bands use exclusive lower bounds: exactly 90 gives 0.4, and only values above 90 give 0.
        /// A value of 10 or less, including a negative one, gives 4.0.
        /// </summary>
        private Double GetCoeffEnFonctionDelaMasseSalariale(Double pourcentage)
        {
            Double coeff_masse_salariale = 0.0 ;
            if (pourcentage > 90)
            {
                coeff_masse_salariale = 0.0;
            }
            else if (pourcentage > 80)
            {
                coeff_masse_salariale = 0.4;
            }
            else if (pourcentage > 70)
            {
                coeff_masse_salariale = 0.9;
            }
            else if (pourcentage > 60)
            {
                coeff_masse_salariale = 1.6;
            }
            else if (pourcentage > 50)
            {
                coeff_masse_salariale = 2.2;
            }
            else if (pourcentage > 40)
            {
                coeff_masse_salariale = 2.7;
            }
            else if (pourcentage > 30)
            {
                coeff_masse_salariale = 3;
            }
            else if (pourcentage > 20)
            {
                coeff_masse_salariale = 3.2;
            }
            else if (pourcentage > 10)
            {
                coeff_masse_salariale = 3.5;
            }
            else
            {
                coeff_masse_salariale = 4.0;
            }
            return coeff_masse_salariale;
        }

        /// <summary>
        /// Bands use inclusive upper bounds: 2 or less, including zero or negatives, gives 0, and
        /// 16 or more gives 3.0.
        /// </summary>
        private Double GetCoeffEnFonctionDelaMoyenne(int position_moyenne)
        {
            Double coeff_position = 0.0;
            if (position_moyenne <= 2)
            {
                coeff_position = 0.0;
            }
            else if (position_moyenne <= 4)
            {
                coeff_position = 0.4;
            }
            else if (position_moyenne <= 8)
            {
                coeff_position = 1;
            }
            else if (position_moyenne <= 12)
            {
                coeff_position = 1.6;
            }
            else if (position_moyenne <= 15)
            {
                coeff_position = 2.2;
            }
            else 
            {
                coeff_position = 3.0;
            }
            return coeff_position;
        }

        public Double CoeffCalcul
        {
            get { return _coeff; }
        }

        public int IdCoach
        {
            get { return _idCoach; }
        }

        public int IdEquipe
        {
            get { return _idEquipe; }
        }

        public int IdConference
        {
            get { return _idConference; }

        }

        /// <summary>
        /// Only wins and losses are counted, so this is the divisor that normalises the
        /// coefficient.
        /// </summary>
        public int NombreMatchsCoach
        {
            get { return _nombreDefaites + _nombreVictoires; }
        }

        /// <summary>
        /// The setter lets callers replace the average fetched in the constructor.
        /// </summary>
        public Double MoyenneJoueurs
        {
            get { return _moyenneJoueurs; }
            set { _moyenneJoueurs = value; }
        }

        public Double MasseSalarialeEquipe
        {
            get { return _masseSalariale; }
        }
    }
}
