/*
 * Drives the computer-side coaching decisions of a simulated match and keeps the path-finding
 * grids up to date as players and referees move. Each AI helper works out the team's score gap
 * (own points minus the opponent's) and compares it and the clock values in Score against fixed
 * thresholds. From that it lowers player aggressiveness, switches the defence type, picks
 * DureePossession or requests a timeout, and several helpers throttle themselves with timestamps
 * kept on the team. InitializePathFinders must run before any move update, because it computes the
 * court bounds in cells and builds the player grid, the referee grid and the per-cell player lists
 * that the MettreAJourLaCase methods then maintain. Most methods catch exceptions and report them
 * to Monitoring instead of throwing, so a failure can leave a partial update and a default result.
 */
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Joue.PathFinder;
using LibMETIER.Matchs.Joue.Scores;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
namespace LibMETIER.Matchs.Joue
{
    public partial class MatchJoue : Match
    {
        #region Gestion IA

        /// <summary>
        /// Works in two passes over the first five players of team index_equipe (0 reads the home
        /// score and fouls, 1 the away ones): a team-wide pass when the game is lopsided and team
        /// fouls pile up, then a per-player pass on each player's own foul count against elapsed
        /// time.
        /// </summary>
        private void ChangerAgressiviteQuandTropFautes(byte index_equipe, int agressivite)
        {
            try
            {
                int nbre_faute_equipe = 0;
                if (index_equipe == 0)
                {
                    nbre_faute_equipe = Score.FauteHome;
                }
                else
                {
                    nbre_faute_equipe = Score.FauteAway;
                }

                // The gap is seen from this team's side: positive when leading, negative when
                // trailing.
                int _Ecart = 0;
                if (index_equipe == 0)
                {
                    _Ecart = Score.GetPointsHome() - Score.GetPointsAway();
                }
                else
                {
                    _Ecart = Score.GetPointsAway() - Score.GetPointsHome();
                }

                // Si on mène de trop ou qu'on memène pas assez, on envoie les niaiseux sur le terrain
                if (_Ecart > 6 || _Ecart < -8)
                {
                    // This runs only before the fourth quarter. The three checks are independent
                    // rather than else-if, so a team on five or more fouls can receive up to three
                    // -10 changes in one call; Next(0, 4) == 0 is a 1 in 4 chance, Next(0, 5) 1 in
                    // 5 and Next(0, 3) 1 in 3.
                    if (Score.QuartTempsActuel < 4)
                    {
                        if (nbre_faute_equipe >= 3 && Score.QuartTempsTime > 400000 && Aleatoire.Next(0, 4) == 0)
                        {
                            for (int i = 0; i < 5; i++)
                            {
                                this.Equipes[index_equipe].Joueurs[i].ChangerDAgressivite(-10, Score.TempsEcoule, false, false);
                            }
                        }
                        if (nbre_faute_equipe >= 4 && Score.QuartTempsTime > 312000 && Aleatoire.Next(0, 5) == 0)
                        {
                            for (int i = 0; i < 5; i++)
                            {
                                this.Equipes[index_equipe].Joueurs[i].ChangerDAgressivite(-10, Score.TempsEcoule, false, false);
                            }
                        }
                        if (nbre_faute_equipe >= 5 && Score.QuartTempsTime > 252000 && Aleatoire.Next(0, 3) == 0)
                        {
                            for (int i = 0; i < 5; i++)
                            {
                                this.Equipes[index_equipe].Joueurs[i].ChangerDAgressivite(-10, Score.TempsEcoule, false, false);
                            }
                        }
                    }
                }

                //Si joueur a 1, 2, 3, 4 faute, on baisse son agressivité
                for (int i = 0; i < 5; i++)
                {
                    // FauteMax - 5 shifts both the foul rungs and the deadlines. Example with
                    // FauteMax 6: minFauteQuart is 1, so a player on 2 fouls drops to agressivite
                    // - 10 only while TempsEcoule is at most 420000 plus a jitter of -30000 to
                    // 89999.
                    int minFauteQuart = Score.FauteMax - 5;

                    int nbre_Faute_Joueur = this.Equipes[index_equipe].Joueurs[i].Stats.Fautes;

                    // The else-if chain matches at most one rung per player, with deadlines of
                    // 120000, 600000, 1200000 and 1800000 before the shift. Early fouls therefore
                    // trigger the drop, while the same count later in the game does not, and other
                    // counts leave the player unchanged.
                    if (nbre_Faute_Joueur == 1 + minFauteQuart && Score.TempsEcoule <= 120000 + (300000 * minFauteQuart) + Aleatoire.Next(-30000, 90000))
                    {
                        // Unlike the team-wide pass, these calls pass a value derived from
                        // agressivite instead of the fixed -10, and true as the third argument.
                        this.Equipes[index_equipe].Joueurs[i].ChangerDAgressivite(agressivite - 10, Score.TempsEcoule, true, false);
                    }
                    else if (nbre_Faute_Joueur == minFauteQuart + 2 && Score.TempsEcoule <= 600000 + (300000 * minFauteQuart) + Aleatoire.Next(-90000, 90000))
                    {
                        this.Equipes[index_equipe].Joueurs[i].ChangerDAgressivite(agressivite - 10, Score.TempsEcoule, true, false);
                    }
                    else if (nbre_Faute_Joueur == minFauteQuart + 3 && Score.TempsEcoule <= 1200000 + (300000 * minFauteQuart) + Aleatoire.Next(-90000, 90000))
                    {
                        // From three fouls above the base, the target widens to agressivite - 15.
                        this.Equipes[index_equipe].Joueurs[i].ChangerDAgressivite(agressivite - 15, Score.TempsEcoule, true, false);
                    }
                    else if (nbre_Faute_Joueur == minFauteQuart + 4 && Score.TempsEcoule <= 1800000 + (300000 * minFauteQuart) + Aleatoire.Next(-90000, 90000))
                    {
                        this.Equipes[index_equipe].Joueurs[i].ChangerDAgressivite(agressivite - 15, Score.TempsEcoule, true, false);
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Moves TypeDefense between paired values: 0 and 1, 4 and 5, and 2 or 3 towards 5.
        /// PasserToutTerrain stores the TempsEcoule of the last switch or evaluation.
        /// </summary>
        private void PasserToutTerrainIA(byte index_equipe)
        {
            try
            {
                int typeDefenseActuel = this.Equipes[index_equipe].TypeDefense;

                // On 1 or 5, the team falls back to 0 or 4 once it trails by fewer than five and
                // TempsEcoule is at most 2100000. This leg has no throttle.
                if (typeDefenseActuel == 1 || typeDefenseActuel == 5)
                {
                    int _ecart_2 = 0;
                    if (index_equipe == 0)
                    {
                        _ecart_2 = Score.GetPointsHome() - Score.GetPointsAway();
                    }
                    else
                    {
                        _ecart_2 = Score.GetPointsAway() - Score.GetPointsHome();
                    }

                    if (_ecart_2 > -5 && Score.TempsEcoule <= 2100000)
                    {
                        if (typeDefenseActuel == 1)
                        {
                            this.Equipes[index_equipe].TypeDefense = 0;
                            this.Equipes[index_equipe].PasserToutTerrain = Score.TempsEcoule;

                        }
                        else
                        {
                            this.Equipes[index_equipe].TypeDefense = 4;
                            this.Equipes[index_equipe].PasserToutTerrain = Score.TempsEcoule;
                        }
                    }
                }
                else
                {
                    // Any other type is re-evaluated only after more than 55000 ms since
                    // PasserToutTerrain, which is reset at the end of this block whether or not a
                    // switch happened.
                    if (Score.TempsEcoule - this.Equipes[index_equipe].PasserToutTerrain > 55000)
                    {

                        int _ecart_3 = 0;
                        if (index_equipe == 0)
                        {
                            _ecart_3 = Score.GetPointsHome() - Score.GetPointsAway();
                        }
                        else
                        {
                            _ecart_3 = Score.GetPointsAway() - Score.GetPointsHome();
                        }

                        // First trigger: trailing by six or more late in the game. The start moves
                        // by 480000 per foul above five in FauteMax, giving 2310000 with FauteMax
                        // 5 and 2790000 with FauteMax 6.
                        if (_ecart_3 < -5 && Score.TempsEcoule >= 2310000 + ((Score.FauteMax - 5) * 480000))
                        {
                            // Next(8, 12) yields 8 to 11, so the switch chance is 3/4 when
                            // Coach.TypeJeu is at most 1, 2/4 when it is 2, and 1/4 otherwise
                            // (only 11).
                            int hasard = Aleatoire.Next(8, 12);

                            if ((hasard >= 9 && this.Equipes[index_equipe].Coach.TypeJeu <= 1) || (hasard >= 10 && this.Equipes[index_equipe].Coach.TypeJeu == 2) || hasard == 11)
                            {

                                // 0 maps to 1, and 4, 2 or 3 map to 5; teams already on 1 or 5
                                // never reach this branch.
                                if (typeDefenseActuel == 0)
                                {
                                    this.Equipes[index_equipe].TypeDefense = 1;
                                }
                                else if (typeDefenseActuel == 4 || typeDefenseActuel == 2 || typeDefenseActuel == 3)
                                {
                                    this.Equipes[index_equipe].TypeDefense = 5;
                                }
                            }
                        }
                        else if (_ecart_3 < -9)
                        {
                            // Second trigger, at any time: trailing by ten or more. Next(0, 12)
                            // yields 0 to 11, giving a 3/12 chance for TypeJeu at most 1 and 2/12
                            // for TypeJeu 2.
                            int hasard = Aleatoire.Next(0, 12);

                            if ((hasard >= 9 && this.Equipes[index_equipe].Coach.TypeJeu <= 1) || (hasard >= 10 && this.Equipes[index_equipe].Coach.TypeJeu == 2) || hasard == 15)
                            {

                                if (typeDefenseActuel == 0)
                                {
                                    this.Equipes[index_equipe].TypeDefense = 1;
                                }
                                else if (typeDefenseActuel == 4 || typeDefenseActuel == 2 || typeDefenseActuel == 3)
                                {
                                    this.Equipes[index_equipe].TypeDefense = 5;
                                }
                            }
                        }

                        this.Equipes[index_equipe].PasserToutTerrain = Score.TempsEcoule;
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

        }

        /// <summary>
        /// From the third quarter on, re-picks DureePossession at most once per 60000 ms. A lead of
        /// 15 or more gives 2 and a gap from -3 to 14 gives 1, while trailing teams get 0 once the
        /// clock passes a limit that comes earlier the larger the deficit.
        /// </summary>
        private void DureePossessionIA(byte index_equipe)
        {
            try
            {
                if (Score.TempsEcoule - this.Equipes[index_equipe].DernierChangementPossession > 60000) // 60 Secondes
                {
                    int _ecart_3 = 0;
                    if (index_equipe == 0)
                    {
                        _ecart_3 = Score.GetPointsHome() - Score.GetPointsAway();
                    }
                    else
                    {
                        _ecart_3 = Score.GetPointsAway() - Score.GetPointsHome();
                    }

                    if (Score.QuartTempsActuel > 2)
                    {
                        if (_ecart_3 > 14)
                        {
                            this.Equipes[index_equipe].DureePossession = 2;
                        }
                        else if (_ecart_3 > 7)
                        {
                            this.Equipes[index_equipe].DureePossession = 1;
                        }
                        else if (_ecart_3 > -4)
                        {
                            this.Equipes[index_equipe].DureePossession = 1;
                        }
                        else if (_ecart_3 > -10)
                        {
                            // Trailing by 4 to 9: the value becomes 0 from TempsEcoule 2310000 on,
                            // otherwise 1.
                            if (Score.TempsEcoule >= 2310000)
                            { this.Equipes[index_equipe].DureePossession = 0; }
                            else
                            { this.Equipes[index_equipe].DureePossession = 1; }
                        }
                        else if (_ecart_3 > -20)
                        {
                            // Example: a gap of -12 misses the rung above because -12 is not above
                            // -10, and it lands here. At TempsEcoule 2000000, past 1980000,
                            // DureePossession becomes 0; at 1900000 it would be 1.
                            if (Score.TempsEcoule >= 1980000)
                            { this.Equipes[index_equipe].DureePossession = 0; }
                            else
                            { this.Equipes[index_equipe].DureePossession = 1; }
                        }
                        else
                        {
                            this.Equipes[index_equipe].DureePossession = 0;
                        }
                        // The stamp is refreshed only when a decision is made, so the first call
                        // in the third quarter decides at once.
                        this.Equipes[index_equipe].DernierChangementPossession = Score.TempsEcoule;
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Asks for a timeout by writing index_equipe into Score.TempsMortDemande when the opponent
        /// dominates the recent successes, behind clock and remaining-timeout gates.
        /// </summary>
        private void TempsMortIA(byte index_equipe)
        {
            try
            {
                // The gate needs QuartTempsTime under 516000 and either more than 180000 ms since
                // DernierTempsMort or, in the second quarter or from the fourth on with
                // QuartTempsTime under 150000, just over 30000 ms. Example: quarter 4,
                // QuartTempsTime 100000, last timeout 40000 ms ago opens it.
                if (Score.QuartTempsTime < 516000 && (Score.TempsEcoule - this.Equipes[index_equipe].DernierTempsMort > 180000 || ((Score.QuartTempsActuel == 2 || Score.QuartTempsActuel >= 4) && (Score.QuartTempsTime < 150000 && Score.TempsEcoule - this.Equipes[index_equipe].DernierTempsMort > 30000))))
                {
                    int tempsMortRestant = 0;
                    if (index_equipe == 0)
                    {
                        tempsMortRestant = Score.TempsmortHome;
                    }
                    else
                    {
                        tempsMortRestant = Score.TempsmortAway;
                    }

                    // With Count above 8, min is at least 1, so the window of the last eight
                    // entries, Count - 8 to Count - 1, stays in range.
                    if (tempsMortRestant > 0 && Score.EquipeReussi.Count > 8)
                    {
                        int max = Score.EquipeReussi.Count - 1;
                        int min = Score.EquipeReussi.Count - 8;
                        int nbreReussi = 0;


                        // Counts, among the last eight successes, those of the other team.
                        for (int i = max; i >= min; i--)
                        {
                            if (Convert.ToByte(Score.EquipeReussi[i]) == Match.GetEquipeAutre(index_equipe))
                            {
                                nbreReussi++;
                            }
                        }

                        int _Ecart = 0;
                        if (index_equipe == 0)
                        {
                            _Ecart = Score.GetPointsHome() - Score.GetPointsAway();
                        }
                        else
                        {
                            _Ecart = Score.GetPointsAway() - Score.GetPointsHome();
                        }

                        // A request is only placed while the value is 15, and a team index already
                        // written is not overwritten here. Six or more opponent successes out of
                        // eight request outright; five need a 1 in 6 draw and a deficit of 5 or
                        // more; four need a 1 in 6 draw and a deficit of 7 or more.
                        if (Score.TempsMortDemande == 15)
                        {
                            if (nbreReussi > 5)
                            {
                                Score.TempsMortDemande = index_equipe;
                            }
                            else if (nbreReussi == 5)
                            {
                                if (Aleatoire.Next(0, 6) == 0 && _Ecart < -4)
                                {
                                    Score.TempsMortDemande = index_equipe;
                                }
                            }
                            else if (nbreReussi == 4 && Aleatoire.Next(0, 6) == 0 && _Ecart < -6)
                            {
                                Score.TempsMortDemande = index_equipe;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        public void ActionIAPendantTempsMort()
        {

        }
        #endregion

        #region PathFinders

        /// <summary>
        /// Order matters: the terrain and middle-band bounds are set first because
        /// InitializePathFinderPlayer reads them while building the player grid, and both
        /// MettreAJourLaCase methods read them on every move.
        /// </summary>
        public void InitializePathFinders()
        {
            // Au début de la partie, on calcule les positions X et Y qui delimitent le terrain de jeux en grille path finder
            try
            {
                Point point_terrain_min = Position_Utils.GetCasePathFinderFromPosition(0, 0);
                this._xMinTerrain = point_terrain_min.X;
                this._yMinTerrain = point_terrain_min.Y;
                Point point_terrain_max = Position_Utils.GetCasePathFinderFromPosition(Terrain_CONSTANTES.DimensionTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur);
                this._xMaxTerrain = point_terrain_max.X;
                this._yMaxTerrain = point_terrain_max.Y;

                // The band covers the cell columns from _xMinMilieuTerrain up to but not including
                // _xMaxMilieuTerrain, just around half the court width.
                Point point_xmin_milieu_terrain = Position_Utils.GetCasePathFinderFromPosition((Terrain_CONSTANTES.DimensionTerrainLargeur / 2) - 1, 0);
                this._xMinMilieuTerrain = point_xmin_milieu_terrain.X;
                Point point_xmax_milieu_terrain = Position_Utils.GetCasePathFinderFromPosition((Terrain_CONSTANTES.DimensionTerrainLargeur / 2) + 1, 0);
                this._xMaxMilieuTerrain = point_xmax_milieu_terrain.X;

                // Each grid gets its own new array from InitialiserGrillePathFinder. The occupancy
                // lists below match the player grid cell for cell, letting
                // MettreAJourLaCaseDunJoueur tell whether a cell is still occupied after someone
                // leaves.
                this.grillePathFinderPlayers = InitializePathFinderPlayer(InitialiserGrillePathFinder(), false);
                this.grillePathFinderReferees = InitializePathFinderReferee(InitialiserGrillePathFinder(), false);

                this.grillePositionsDesJoueurs = new List<int>[this.grillePathFinderPlayers.GetLength(0), this.grillePathFinderPlayers.GetLength(1)];
                for (int i = 0; i < this.grillePositionsDesJoueurs.GetLength(0); i++)
                {
                    for (int j = 0; j < this.grillePositionsDesJoueurs.GetLength(1); j++)
                    {
                        this.grillePositionsDesJoueurs[i, j] = new List<int>();
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds a square grid of one-unit cells covering the court plus three cells of margin on
        /// each side, which matches the -3 offset in the Initialize methods. Each side is rounded
        /// up to a power of two and the larger is used for both; for example, width 26 and height
        /// 14 give 32 and 20, rounded to 32 and 32.
        /// </summary>
        public static byte[,] InitialiserGrillePathFinder()
        {
            double _x = Terrain_CONSTANTES.DimensionTerrainLargeur + 6;
            double _y = Terrain_CONSTANTES.DimensionTerrainHauteur + 6;

            int _colMaxX = GetNextPowerOfTwo(Convert.ToInt32(Math.Ceiling(_x / 1d)));
            int _colMaxY = GetNextPowerOfTwo(Convert.ToInt32(Math.Ceiling(_y / 1d)));

            int _max = _colMaxX > _colMaxY ? _colMaxX : _colMaxY;

            return new byte[_max, _max];
        }


        /// <summary>
        /// Subtracts one, smears the highest set bit into every lower bit, then adds one. Example:
        /// 34 becomes 33 (100001), smears to 111111 = 63 and returns 64; an exact power such as 32
        /// returns 32; 0 returns 0; inputs above 2^30 wrap to int.MinValue.
        /// </summary>
        private static int GetNextPowerOfTwo(int x)
        {
            x--;
            x |= x >> 1; // handle 2 bit numbers
            x |= x >> 2; // handle 4 bit numbers
            x |= x >> 4; // handle 8 bit numbers
            x |= x >> 8; // handle 16 bit numbers
            x |= x >> 16; // handle 32 bit numbers
            x++;

            return x;
        }


        public static double tempsPassePartie1 = 0;
        public static double tempsPassePartie2 = 0;
        public static double tempsPassePartie3 = 0;
        public static Stopwatch mesure = new Stopwatch();
        /// <summary>
        /// These static totals are shared by every MatchJoue in the process. The ratio of
        /// tempsPasseDansLaCase to nombreAppelsPasseDansLaCase is the mean time in milliseconds per
        /// MettreAJourLaCaseDunJoueur call.
        /// </summary>
        public static double tempsPasseDansLaCase = 0;
        public static int nombreAppelsPasseDansLaCase = 0;
        static Stopwatch timerTempsCase = new Stopwatch();
        /// <summary>
        /// Moves id_joueur between grid cells in both the occupancy lists and the byte grid, then
        /// flags on-court players whose path crosses the newly blocked cell. An out-of-range point
        /// throws, is logged, and the remaining steps are skipped.
        /// </summary>
        public void MettreAJourLaCaseDunJoueur(Point oldPosition, Point newPosition, int id_joueur)
        {
            try
            {
                timerTempsCase.Reset();
                timerTempsCase.Start();


                // avant de mettre à jour la case qu'il vient de quitter, on vérifie qu'il n'y a pas un autre joueur sur la même case
                this.grillePositionsDesJoueurs[oldPosition.X, oldPosition.Y].Remove(id_joueur);

                if (this.grillePositionsDesJoueurs[oldPosition.X, oldPosition.Y].Count > 0) // il y a encore un joueur sur l'ancienne case, on la laisse bloquée
                {
                    this.grillePathFinderPlayers[oldPosition.X, oldPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_JOUEUR;
                }
                else
                {
                    // la case n'appartient pas à un joueur, on vérifie s'il doit sortir du terrain
                    if (oldPosition.X < this._xMinTerrain || oldPosition.X > this._xMaxTerrain || oldPosition.Y < this._yMinTerrain || oldPosition.Y > this._yMaxTerrain)
                    {
                        // A freed cell is reset from the bounds set in InitializePathFinders:
                        // outside the terrain rectangle it becomes a limit cell, inside the middle
                        // band a return-to-zone cell, and otherwise a plain cell.
                        this.grillePathFinderPlayers[oldPosition.X, oldPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_LIMITE_TERRAIN;
                    }
                    else
                    {
                        // si hors zone de terrain de jeu, on autorise les mouvements permettant de revenir en zone de jeu
                        if (oldPosition.X >= this._xMinMilieuTerrain && oldPosition.X < this._xMaxMilieuTerrain && oldPosition.Y >= this._yMinTerrain && oldPosition.Y <= this._yMaxTerrain)
                        {
                            this.grillePathFinderPlayers[oldPosition.X, oldPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_LIMITE_RETOUR_EN_ZONE;
                        }
                        else
                        {
                            this.grillePathFinderPlayers[oldPosition.X, oldPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE;
                        }
                    }
                }

                // This is written after the old cell is restored, so when oldPosition equals
                // newPosition the cell ends blocked and the id is re-added below, leaving the
                // state as it was.
                this.grillePathFinderPlayers[newPosition.X, newPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_JOUEUR;

                // Only the first five players of each team are checked. A path is marked for
                // refresh when the current objective involves movement and one of its
                // ListeDesPointsASuivre points equals the new cell; a player without an objective
                // or PathFinderObjet is skipped.
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        ObjectifARealiser objective = this.Equipes[i].Joueurs[j].GetObjectifARealiserEnCours();
                        if (objective != null)
                        {
                            if (objective.ElementDESystemeAAccomplir.EstCeQuIlYaUnDeplacementDansLAction && this.Equipes[i].Joueurs[j].PathFinderObjet != null)
                            {
                                if (this.Equipes[i].Joueurs[j].PathFinderObjet.ListeDesPointsASuivre.Where(u => u.X == newPosition.X && u.Y == newPosition.Y).Count() > 0)
                                {
                                    this.Equipes[i].Joueurs[j].PathFinderObjet.RafraichissementAFaire = true;
                                }
                            }
                        }
                    }
                }


                this.grillePositionsDesJoueurs[newPosition.X, newPosition.Y].Add(id_joueur);

                timerTempsCase.Stop();
                tempsPasseDansLaCase += timerTempsCase.Elapsed.TotalMilliseconds;
                nombreAppelsPasseDansLaCase++;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// The referee version keeps no occupancy list. It resets the old cell to the outside or
        /// inside referee value by comparing its indices with the terrain bounds, then marks the
        /// new cell as a referee cell.
        /// </summary>
        public void MettreAJourLaCaseDunArbitre(Point oldPosition, Point newPosition, byte numero_arbitre)
        {
            try
            {
                if (oldPosition.X < this._xMinTerrain || oldPosition.X > this._xMaxTerrain || oldPosition.Y < this._yMinTerrain || oldPosition.Y > this._yMaxTerrain)
                {
                    this.grillePathFinderReferees[oldPosition.X, oldPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_DEHORS_ARBITRE;
                }
                else
                {
                    this.grillePathFinderReferees[oldPosition.X, oldPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_DEDANS_ARBITRE;
                }

                this.grillePathFinderReferees[newPosition.X, newPosition.Y] = PathFinder_CONSTANTES.VALEUR_CASE_ARBITRE;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Fills grille in place and returns the same array. A cell index maps to the court
        /// coordinate of its centre, index - 3 + 0.5, so index 0 is -2.5 and index 3 is 0.5.
        /// Centres outside 0..width by 0..height get the outside value, the rest the inside value,
        /// and PuisJeAllerDansLeTerrain true marks every visited cell as outside.
        /// </summary>
        public byte[,] InitializePathFinderReferee(byte[,] grille, bool PuisJeAllerDansLeTerrain)
        {

            try
            {
                int nbreCaseX = grille.GetUpperBound(0); // X
                int nbreCaseY = grille.GetUpperBound(1); // Y

                double xmax = Terrain_CONSTANTES.DimensionTerrainLargeur;
                double ymax = Terrain_CONSTANTES.DimensionTerrainHauteur;

                double xPosition = 0;
                double yPosition = 0;

                for (int x = 0; x < nbreCaseX; x++)
                {
                    for (int y = 0; y < nbreCaseY; y++)
                    {
                        xPosition = (1 * x) - 3 + 0.5;
                        yPosition = (1 * y) - 3 + 0.5;

                        if (PuisJeAllerDansLeTerrain || xPosition < 0 || xPosition > xmax || yPosition < 0 || yPosition > ymax)
                        {
                            grille[x, y] = PathFinder_CONSTANTES.VALEUR_CASE_DEHORS_ARBITRE;
                        }
                        else
                        {
                            grille[x, y] = PathFinder_CONSTANTES.VALEUR_CASE_DEDANS_ARBITRE;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "MatchJoue > " + MethodInfoHelper.GetCurrentMethod());
            }

            return grille;
        }

        /// <summary>
        /// Uses the same in-place fill and cell-centre mapping as the referee grid. With
        /// PuisJeAllerDehors false, cells outside the court become limit cells and skip the band
        /// test through continue. Every other cell is checked against the middle-band fields set by
        /// InitializePathFinders.
        /// </summary>
        public byte[,] InitializePathFinderPlayer(byte[,] grille, bool PuisJeAllerDehors)
        {
            try
            {
                int nbreCaseX = grille.GetUpperBound(0); // X
                int nbreCaseY = grille.GetUpperBound(1); // Y

                double xmax = Terrain_CONSTANTES.DimensionTerrainLargeur;
                double ymax = Terrain_CONSTANTES.DimensionTerrainHauteur;

                double xPosition = 0;
                double yPosition = 0;

                for (int x = 0; x < nbreCaseX; x++)
                {
                    for (int y = 0; y < nbreCaseY; y++)
                    {
                        xPosition = (1 * x) - 3 + 0.5;
                        yPosition = (1 * y) - 3 + 0.5;

                        // ceci est pour définir les tiles à priori, s'il faut aller en dehors du terrain de jeux, manuellement
                        // les joueurs qui sortent du terrain sont bloqués
                        if (!PuisJeAllerDehors)
                        {
                            if (xPosition < 0 || xPosition > xmax || yPosition < 0 || yPosition > ymax)
                            {
                                grille[x, y] = PathFinder_CONSTANTES.VALEUR_CASE_LIMITE_TERRAIN;
                                continue;
                            }
                        }

                        // si hors zone de terrain de jeu, on autorise les mouvements permettant de revenir en zone de jeu
                        if (x >= this._xMinMilieuTerrain && x < this._xMaxMilieuTerrain && y >= this._yMinTerrain && yPosition <= this._yMaxTerrain)
                        {
                            grille[x, y] = PathFinder_CONSTANTES.VALEUR_CASE_LIMITE_RETOUR_EN_ZONE;
                        }
                        else
                        {
                            grille[x, y] = PathFinder_CONSTANTES.VALEUR_CASE;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "MatchJoue > " + MethodInfoHelper.GetCurrentMethod());
            }

            return grille;
        }


        /// <summary>
        /// remplacants widens the loop from the first five players to NbJoueur, and arbitres adds
        /// the referees. Each is handed this match and its GetLastPosition().
        /// </summary>
        public void RafraichirToutesLesPositionsDuPathFinder(bool remplacants, bool arbitres)
        {
            try
            {
                for (int i = 0; i < 2; i++)
                {
                    int maxJoueur = 0;
                    if (remplacants)
                    {
                        maxJoueur = this.Equipes[i].NbJoueur;
                    }
                    else
                    {
                        maxJoueur = 5;
                    }

                    for (int j = 0; j < maxJoueur; j++)
                    {
                        this.Equipes[i].Joueurs[j].VerifierSiLaCaseAChange(this, this.Equipes[i].Joueurs[j].GetLastPosition());
                    }
                }

                if (arbitres)
                {
                    for (int k = 0; k < this.Arbitres.Count; k++)
                    {
                        this.Arbitres[k].VerifierSiLaCaseAChange(this, this.Arbitres[k].GetLastPosition());
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

        }

        #endregion

        #region GettersAndSetters

        public List<DetailTir> DetailsDesTirs
        {
            get
            {
                return this._detailsDesTirs;
            }
        }

        /// <summary>
        /// true gives the right target and false the left one; the distance tests below measure
        /// from this point.
        /// </summary>
        public Position GetPositionCible(bool isDroite)
        {
            if (isDroite)
            {
                return this._positionCibleDroite;
            }
            return this._positionCibleGauche;
        }

        public Position GetPositionCibleFondCercle(bool droite)
        {
            return Cible.GetPositionCibleFondCercle(droite);
        }

        public Position GetPositionCibleDebutCercle(bool droite)
        {
            return Cible.GetPositionCibleDebutCercle(droite);
        }

        #endregion


        /// <summary>
        /// Inside means strictly closer than 3.5 to the chosen target.
        /// </summary>
        public bool EstCeQueLeJoueurEstALInterieur(Position _posActuelleDuJoueur, bool droite)
        {
            double _distance_entre_joueur_et_cible = Position.RetourneDistanceEntreDeuxPositions(_posActuelleDuJoueur, this.GetPositionCible(droite));
            return (_distance_entre_joueur_et_cible < 3.5);
        }

        /// <summary>
        /// The comparison is strict, so a shot exactly at _distanceTirs3pts is not counted as a
        /// three.
        /// </summary>
        public bool IsTirA3pts(Position _joueurPosition, bool droite)
        {
            return Position.RetourneDistanceEntreDeuxPositions(_joueurPosition, this.GetPositionCible(droite)) > this._distanceTirs3pts;
        }

        /// <summary>
        /// The tests are independent, so a position closer than both _distanceTirsInterieurs and
        /// _distanceTirsSousLeCercle satisfies both.
        /// </summary>
        public bool IsTirInterieur(Position _joueurPosition, bool droite)
        {
            return Position.RetourneDistanceEntreDeuxPositions(_joueurPosition, this.GetPositionCible(droite)) < this._distanceTirsInterieurs;
        }

        public bool IsTirSousLeCercle(Position _joueurPosition, bool droite)
        {
            return Position.RetourneDistanceEntreDeuxPositions(_joueurPosition, this.GetPositionCible(droite)) < this._distanceTirsSousLeCercle;
        }

        private delegate void PathFinderDebugDelegate(int parentX, int parentY, int x, int y, PathFinderNodeType type, int totalCost, int cost);

        public List<ArbitreMatch> Arbitres
        {
            get
            {
                return this._arbitres;
            }
        }

        public List<LogAction> LogActions
        {
            get
            {
                return this._logsActions;
            }
        }

        /// <summary>
        /// Every append also raises NewStatsHaveBeenAdded.
        /// </summary>
        public void AjouterLogAction(int id_joueur, int id_equipe, byte type_action, int temps_ecoule_ms, int score_home, int score_away)
        {
            this._logsActions.Add(new LogAction(id_joueur, id_equipe, type_action, temps_ecoule_ms, score_home, score_away));
            this.NewStatsHaveBeenAdded = true;
        }



        #region random
        /// <summary>
        /// Draws 0 to 100 inclusive (101 outcomes) and succeeds when the draw is at most
        /// pourcentage. Example: 50 succeeds on 51 outcomes, about 50.5%, and 0 still succeeds on a
        /// draw of 0, about 1%. 100 always succeeds and a negative value never does.
        /// </summary>
        public bool GetReussiteFromPourcentage(double pourcentage)
        {
            bool reussi = false;
            try
            {
                reussi = Aleatoire.Next(0, 101) <= pourcentage;

            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return reussi;
        }

        /// <summary>
        /// Same rule over 0 to 100000 inclusive: 2500 succeeds on 2501 of 100001 outcomes, about
        /// 2.5%.
        /// </summary>
        public bool GetReussiteFromPourcentage100000(double pourcentage)
        {
            bool reussi = false;
            try
            {
                reussi = Aleatoire.Next(0, 100001) <= pourcentage;

            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return reussi;
        }

        #endregion

        #region DEBUG


        private void DebugMatch(string log, string ctx)
        {
        }

        /// <summary>
        /// Clears Score.Changement only for a team that IsEquipeIA reports as not AI; an AI team
        /// keeps its list.
        /// </summary>
        public void ResetLesChangements()
        {
            try
            {
                if (!IsEquipeIA(0))
                {
                    this.Score.Changement[0].Clear();
                }
                if (!IsEquipeIA(1))
                {
                    this.Score.Changement[1].Clear();
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

        }

        #endregion


    }
}
