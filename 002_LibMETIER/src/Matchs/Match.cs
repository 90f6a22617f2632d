using LibCONSTANTES.Matchs;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace LibMETIER.Matchs
{
    /// <summary>
    /// Base class for a played or simulated match: the fixture, the user's team index, the
    /// competition and the quarter scores.
    /// </summary>
    public abstract class Match
    {
        /// <summary>
        /// Rang des deux équipes du match.
        /// </summary>
        public enum Equipes
        {
            HOME = 0,
            AWAY = 1
        }

        //1) Sur quel match précis porte ce matchjoue
        CalendrierMatch _objetMatch;

        //Pour que l'ia joue selon un planning bien spécifique....
        byte _userId;

        //competition
        Competition _competition;

        //Les scores intermédiares des quart temps
        protected List<ScoreQT> _scoresQT;

        //Informe si le match est joue a domicile du point de vue de l equipe1
        protected int equipe_qui_joue_a_domicile = -1;

        /// <summary>
        /// CONSTRUCTEUR
        /// </summary>
        /// <param name="cm"></param>
        public Match(CalendrierMatch cm)
        {
            _scoresQT = new List<ScoreQT>();
            _objetMatch = cm;
        }

        /// <summary>
        /// Retourne le rang de l'équipe adverse (0 ou 1)
        /// </summary>
        /// <returns></returns>
        public static byte GetEquipeAutre(byte rang_equipe)
        {
            // Any value other than 0, not only 1, maps to 0.
            byte _equipeAdverse = 0;
            if (rang_equipe == 0)
            {
                _equipeAdverse = 1;
            }
            return _equipeAdverse;
        }

        /// <summary>
        /// Retourne si l'equipe n'est pas celle de l'utilisateur 
        /// Attention l'option IA peut-etre à true pour les 2 equipes !
        /// </summary>
        /// <returns></returns>
        public bool IsEquipeIA(byte rang_equipe)
        {
            // Compares a team index (0 or 1) with _userId. When _userId matches neither index,
            // both teams are treated as AI.
            return rang_equipe != this._userId;
        }
        public void AjouterScoreDuQuartTemps(int index_qt, int score_home, int score_away)
        {
            // Quarter scores are appended in call order; index_qt is stored but not checked for
            // duplicates.
            _scoresQT.Add(new ScoreQT(index_qt, score_home, score_away));
        }

        public static bool IsPositionDansDemiTerrainOffensif(ReqFaitTonBoulotJoueur req, int rang_equipe_attaquante, Position _posDeReference, double decaler = 0.0)
        {
            bool _pointeur = false;

            try
            {
                // IsDroite chooses which half is offensive. decaler moves the boundary toward the
                // attacked basket, so a larger value demands a deeper position.
                // rang_equipe_attaquante is not used.
                if (req.Parent.Score.IsDroite)
                {
                    // On the right-hand side the midline itself is not counted (strict >), while
                    // on the left side it is counted (<=).
                    if ((_posDeReference.X - decaler) > Terrain_CONSTANTES.DimensionDemiTerrainLargeur)
                    {
                        _pointeur = true;
                    }
                    else
                    {
                        _pointeur = false;
                    }
                }
                else
                {
                    if ((_posDeReference.X + decaler) <= (Terrain_CONSTANTES.DimensionDemiTerrainLargeur))
                    {
                        _pointeur = true;
                    }
                    else
                    {
                        _pointeur = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception, such as a null req.Parent, the result is false.
                Monitoring.Exception(ex, "Match > " + MethodInfoHelper.GetCurrentMethod("IsPositionDansDemiTerrainOffensif"));
            }

            return _pointeur;
        }
        /// <summary>
        /// permet de retourner les coordonnées de la postion qui ont étés inversées.
        /// par exemple, dans le cas ou les l'équipe qui joue sur la gauche en premiere mi temps, est du meme coté que l'adversaire
        ///        quand il attaque
        /// </summary>
        /// <param name="_position"></param>
        /// <returns></returns>
        public static Position InverserCoordonnees(Position _position, bool balle = false)
        {

            int coefficient = -1;
            double false_border = 0.0;

            double max_x = Terrain_CONSTANTES.DimensionTerrainLargeur - false_border;
            double max_y = Terrain_CONSTANTES.DimensionTerrainHauteur - false_border;

            double y_final = 0.0, x_final = 0.0;
            // Point reflection through the court centre: x' = width - x and y' = height - y.
            // Example on a 28x15 court: (2, 3) becomes (26, 12). Applying it twice gives back the
            // original point. balle is not used.
            x_final = (max_x) + (coefficient * _position.X);
            y_final = (max_y) + (coefficient * (_position.Y));

            return new Position(x_final, y_final);
        }

        /// <summary>
        /// permet de retourner les coordonnées de la postion qui ont étés inversées.
        /// par exemple, dans le cas ou les l'équipe qui joue sur la gauche en premiere mi temps, est du meme coté que l'adversaire
        ///        quand il attaque
        /// </summary>
        /// <param name="_position"></param>
        /// <returns></returns>
        public static Position InverserCoordonneesX(Position _position, bool balle = false)
        {
            int coefficient = -1;

            // Width is rounded to an int before mirroring, so a fractional court width would shift
            // the result. Only X is mirrored; Y is kept.
            int max_x = Convert.ToInt32(Terrain_CONSTANTES.DimensionTerrainLargeur);
            int max_y = Convert.ToInt32(Terrain_CONSTANTES.DimensionTerrainHauteur);

            double y_final = 0.0, x_final = 0.0;
            x_final = (max_x) + (coefficient * _position.X);
            y_final = _position.Y;

            return new Position(x_final, y_final);
        }

        /// <summary>
        /// Propriete: [CalendrierMatch] info sur le  match: avec en plus les scores
        /// </summary>
        public CalendrierMatch ObjetMatch
        {
            get
            {
                return _objetMatch;
            }
            set
            {
                _objetMatch = value;
            }
        }

        /// <summary>
        /// Propriete: [byte] info sur id de l'utilisateur pour js suis l'ia donc js ne dois pas etre pris en compte
        /// </summary>
        public byte UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                _userId = value;
            }
        }

        /// <summary>
        /// Propriete: [Competition] Objet Competition du match en cours
        /// </summary>
        public Competition CompetitionDuMatch
        {
            get
            {
                return _competition;
            }
            set
            {
                _competition = value;
            }
        }

        /// <summary>
        /// Propriete: [int] Informe si le match est joue a domicile du point de vue de l equipe1
        /// </summary>
        public int EquipeQuiJoueADomicile
        {
            get
            {
                return equipe_qui_joue_a_domicile;
            }
            set
            {
                equipe_qui_joue_a_domicile = value;
            }
        }

        /// <summary>
        /// Propriete: [List<ScoreQT>] Les scores intermédiares des quart temps
        /// </summary>
        public List<ScoreQT> ScoresParQT
        {
            get
            {
                return _scoresQT;
            }
        }
    }
}
