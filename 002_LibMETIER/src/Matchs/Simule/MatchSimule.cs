/*
 * Simulates a basketball-style match between two teams. SimulerMatch turns player averages into
 * noisy team strengths, picks the winner and draws both final scores, sometimes with an overtime,
 * then DeterminerLeScoreParQT splits them into periods. TrouverStatPrelim draws each team's target
 * counts of fouls, free throws, turnovers, interceptions and blocks, bending team 1's counts to
 * fit team 0's. StatIndiv sets every player's playing time, builds weighted lists of player
 * indexes from time and attributes, and hands the drawn counts, points, assists, missed shots and
 * rebounds out through AjouterStatistiques, which updates player and team totals together.
 * ScoreHome, ScoreAway, the overtime scores, _regles and _random carry state between these steps,
 * so Equipes must be set, and SimulerMatch and TrouverStatPrelim must run before StatIndiv, which
 * reads the scores and the drawn counts.
 */
using LibCONSTANTES.Constantes;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections;
using System.Linq;

namespace LibMETIER.Matchs.Simule
{
    /// <summary>
    /// A simulated match built on the inherited Match. Every result comes from draws on _random
    /// weighted by player and team ratings, and is written into the two EquipeMatchSimule objects,
    /// their players' stats and the inherited ScoresParQT list.
    /// </summary>
    public class MatchSimule : Match
    {
        public static object _lock = new object();

        #region Membres

        #region Privés

        /// <summary>
        /// The two teams of the match. Throughout the class, index 0 is paired with ScoreHome and
        /// index 1 with ScoreAway, and the opponent of team h is always the other index.
        /// </summary>
        private EquipeMatchSimule[] _equipes;
        /// <summary>
        /// Final scores, overtime included. SimulerMatch sets them and ScoreFinalPerdant may raise
        /// the winner's value directly. DeterminerLeScoreParQT, StatIndiv and FairePoints read them
        /// as the targets their splits and player points must reach.
        /// </summary>
        public int ScoreHome = 0, ScoreAway = 0, HommeDuMatch = 0;
        /// <summary>
        /// Overtime points of each side, left at 0 unless SimulerMatch draws an overtime. Any
        /// nonzero value adds an extra period to ScoresParQT and adds DureeProlongation to the
        /// playing time handed out. These points are kept out of the regulation periods.
        /// </summary>
        private int _scoreHomeProlongations = 0;
        private int _scoreAwayProlongations = 0;
        /// <summary>
        /// Competition rules: NbQuartTemps, QuartTempsDuree, DureeProlongation and Faute_max are
        /// read here. A regulation length (period duration times count) of exactly 40 or exactly 48
        /// minutes selects different score and count formulas below.
        /// </summary>
        private ReglesCompetition _regles;
        private int _paysHote;
        /// <summary>
        /// When true, ScoreFinalPerdant gives extra chances of a narrow losing margin.
        /// </summary>
        public bool Playoff = false;
        /// <summary>
        /// Every random draw in this class comes from this generator, supplied by the caller
        /// through the constructor. Random.Next(min, max) excludes max, so Next(-7, 7) yields -7 to
        /// 6; every range quoted in these comments follows that rule.
        /// </summary>
        public Random _random;

        #endregion
        public bool continuer = true;
        #endregion

        #region Constructeurs
        /// <summary>
        /// Keeps the rules, host country and generator, and passes the calendar entry to the base.
        /// Equipes is not set here. It has to be assigned through the property before any
        /// simulation method runs; otherwise each method throws on the null array and only logs it.
        /// </summary>
        public MatchSimule(Calendrier.CalendrierMatch cm,
            ReglesCompetition regles,
            Random _q, int pays_hote)
            : base(cm)
        {
            _regles = regles;
            _paysHote = pays_hote;
            _scoreHomeProlongations = 0;
            _scoreAwayProlongations = 0;
            // ObjetMatch gets the same calendar entry handed to the base; FaireTempsdeJeu reads
            // its IdPhase.
            ObjetMatch = cm;
            _random = _q;
        }

        #endregion

        #region Méthodes
        /// <summary>
        /// Draws the final score. Each team's strength is summed from weighted player averages plus
        /// noise, and the stronger team wins. ScoreFinalVainc and ScoreFinalPerdant give the two
        /// scores, followed by blowout or overtime adjustments. ecart_interdit is a home-minus-away
        /// difference the result must not equal: when it is hit, the loser loses one more point,
        /// and any value other than 0 rules out overtime. With 0, that same rule breaks ties.
        /// </summary>
        public void SimulerMatch(int ecart_interdit)
        {
            try
            {
                // Strength of each team, summed over its players. Only the final comparison
                // matters: team 1 wins only when strictly above team 0, so exact equality goes to
                // team 0.
                double[] moyennes = new double[2];
                for (int rang = 0; rang <= 1; rang++)
                {
                    moyennes[rang] = 0;
                    double bonus_domicile = 1;
                    double bonus_role = 1;
                    // equipe_qui_joue_a_domicile comes from the base class; the matching team gets
                    // 6 percent more on every player's contribution.
                    if (rang == equipe_qui_joue_a_domicile)
                        bonus_domicile = 1.060;

                    int y = 0;
                    // Depth bonus for the bench, growing with roster size. Six players give 1.01
                    // to 1.05, seven give 1.03 to 1.07, eight give 1.04 to 1.08, nine give 1.05 to
                    // 1.09, and more than nine give 1.06 to 1.10. Five or fewer keep 1, and then
                    // no bench player exists to use it.
                    if (Equipes[rang].NbJoueur == 6)
                        bonus_role = (_random.Next(1, 6) + 100) / 100.0;
                    else if (Equipes[rang].NbJoueur == 7)
                        bonus_role = (_random.Next(3, 8) + 100) / 100.0;
                    else if (Equipes[rang].NbJoueur == 8)
                        bonus_role = (_random.Next(4, 9) + 100) / 100.0;
                    else if (Equipes[rang].NbJoueur == 9)
                        bonus_role = (_random.Next(5, 10) + 100) / 100.0;
                    else if (Equipes[rang].NbJoueur > 9)
                        bonus_role = (_random.Next(6, 11) + 100) / 100.0;

                    // Players are visited in list order, and indexes 0 to 4 count as starters
                    // here, so the order of Joueurs at this moment decides who is treated as a
                    // starter.
                    while (y < Equipes[rang].NbJoueur)
                    {
                        // A weight of 32 for starters and 0 for the bench. A bench player's
                        // contribution is therefore only the -8 to +8 noise times their average,
                        // so it averages near zero.
                        int B = 0;
                        if (y <= 4)
                        {
                            // Starters' averages are summed into Moyenne5 and divided by five
                            // after the loop. The overtime test below compares these starter
                            // means.
                            B = 32; Equipes[rang].Moyenne5 += Equipes[rang].Joueurs[y].JoueurObjetMatch.ObjetJoueur.Moyenne;
                        }

                        // Contribution = (B + noise) / 100 times the player's average. A starter
                        // averaging 60 with a zero draw gives 0.32 × 60 = 19.2, or 20.35 at home
                        // after the 1.06 bonus; with noise, the starter factor ranges from 0.24 to
                        // 0.40.
                        double point = ((((B + _random.Next(-8, 9)) / 100.0) * Equipes[rang].Joueurs[y].JoueurObjetMatch.ObjetJoueur.Moyenne));

                        if (y <= 4)
                        {
                            point *= bonus_domicile;
                            // Competition type 50 adds a further -2 to 2 points per starter.
                            if (CompetitionDuMatch.TypeCompetition == 50)
                                point += _random.Next(-2, 3);
                        }
                        else
                        {
                            // Bench contributions take both the home bonus and the depth bonus.
                            point *= bonus_domicile * bonus_role;
                        }
                        moyennes[rang] += point;
                        
                        y++;
                    }
                    
                    // Always divided by five, whatever the roster size.
                    Equipes[rang].Moyenne5 /= 5.0;
                    // Team-level noise of -4 to +4 points: -3 to 3 plus -1 to 1.
                    moyennes[rang] += _random.Next(-3, 4) + _random.Next(-1, 2);



                    // ecart is this team's Moyennej minus the opponent's; the next line flips it
                    // when rang is 1.
                    double ecart = Equipes[0].Moyennej - Equipes[1].Moyennej;
                    if (rang == 1) ecart = Equipes[1].Moyennej - Equipes[0].Moyennej;
                    // In competition type 50, a team whose Moyennej trails by more than 2.5 gets a
                    // wide -10 to 10 swing, which gives an upset more room.
                    if (CompetitionDuMatch.TypeCompetition == 50 && ecart < -2.5)
                        moyennes[rang] += _random.Next(-10, 11);

                    
                }
                
                // The winning coach's TypeJeu is handed to ScoreFinalVainc.
                int typejeu = 0;
                if (moyennes[1] > moyennes[0])
                {
                    typejeu = Equipes[1].Coach.TypeJeu;




                    // The winner's score comes first. ScoreFinalPerdant subtracts a margin from it
                    // and may itself raise ScoreAway, which is why ScoreAway is assigned before
                    // the call.
                    ScoreAway = ScoreFinalVainc(typejeu);
                    ScoreHome = ScoreFinalPerdant(ScoreAway, 1, 0);


                    // souligner marks a blowout. With a Moyennej lead above 2.5, the winner has an
                    // even chance of 8 to 24 extra points; failing that, with a lead above 2, a
                    // one-in-three chance of 8 to 14. A blowout then takes 3 to 14 points off the
                    // loser.
                    bool souligner = false;
                    //Victoire de l away
                    if (Equipes[1].Moyennej > Equipes[0].Moyennej + 2.5 && _random.Next(0, 2) == 1)
                    {
                        ScoreAway += _random.Next(8, 25);
                        souligner = true;
                    }
                    else if (Equipes[1].Moyennej > Equipes[0].Moyennej + 2 && _random.Next(0, 3) == 1)
                    {
                        ScoreAway += _random.Next(8, 15);
                        souligner = true;
                    }
                    else if (Math.Abs(Equipes[1].Moyenne5 - Equipes[0].Moyenne5) < 1 && _random.Next(0, 25) > 22 && ecart_interdit == 0)
                    {
                        // Overtime requires three things: starters' means within 1 point, a draw
                        // of 23 or 24 out of 0 to 24 (8 percent), and ecart_interdit of 0. The
                        // winner scores 5 to 11 in overtime and the loser 1 to one point less. The
                        // loser's score is rebuilt as the winner's regulation score plus the
                        // loser's overtime points, so regulation ends level. Example: ScoreAway 80
                        // with 9 to 4 in overtime gives 89 to 84 after an 80 to 80 regulation.
                        _scoreAwayProlongations = _random.Next(5, 12);
                        _scoreHomeProlongations = _random.Next(1, _scoreAwayProlongations);
                        ScoreAway += _scoreAwayProlongations;
                        ScoreHome = ScoreAway - _scoreAwayProlongations + _scoreHomeProlongations;
                    }


                    if (souligner)
                        ScoreHome -= _random.Next(3, 15);


                    // Taking one point from the loser moves the difference off the forbidden
                    // value. With ecart_interdit 0, this breaks a tie left by the blowout
                    // subtraction.
                    if ((ScoreHome - ScoreAway) == ecart_interdit)
                        ScoreHome--;
                }
                else
                {
                    // Mirror of the away branch with the roles swapped. The home team also lands
                    // here when both strengths are exactly equal.
                    typejeu = Equipes[0].Coach.TypeJeu;
                    ScoreHome = ScoreFinalVainc(typejeu);
                    ScoreAway = ScoreFinalPerdant(ScoreHome, 0, 1);


                    bool souligner = false;
                    //Victoire du domicile
                    if (Equipes[0].Moyennej > Equipes[1].Moyennej + 2.5 && _random.Next(0, 2) == 1)
                    {
                        ScoreHome += _random.Next(8, 25);
                        souligner = true;
                    }
                    else if (Equipes[0].Moyennej > Equipes[1].Moyennej + 2 && _random.Next(0, 3) == 1)
                    {
                        ScoreHome += _random.Next(8, 15);
                        souligner = true;
                    }
                    else if (Math.Abs(Equipes[1].Moyenne5 - Equipes[0].Moyenne5) < 1 && _random.Next(0, 25) > 22 && ecart_interdit == 0)
                    {
                        // Same overtime rule as the away branch, with the home team as the winner.
                        _scoreHomeProlongations = _random.Next(5, 12);
                        _scoreAwayProlongations = _random.Next(1, _scoreHomeProlongations);
                        ScoreHome += _scoreHomeProlongations;
                        ScoreAway = ScoreHome - _scoreHomeProlongations + _scoreAwayProlongations;
                    }

                    if (souligner)
                        ScoreAway -= _random.Next(3, 15);

                    // Lowering ScoreAway raises the home-minus-away difference by one, away from
                    // the forbidden value.
                    if ((ScoreHome - ScoreAway) == ecart_interdit)
                        ScoreAway--;
                }
                // Period scores are built only after both final scores and both overtime scores
                // are settled, since the split reads all four.
                DeterminerLeScoreParQT();
            }
            catch (Exception e)
            {
                // On any exception, it is logged and the method returns. Scores already assigned
                // are kept, and the period split is skipped.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SimulerMatch"));
                return;
            }
        }

        /// <summary>
        /// Splits each side's score into NbQuartTemps entries in ScoresParQT, plus an overtime
        /// entry. Each period starts near a quarter of the full score with -7 to 6 of noise. The
        /// period numbered NbQuartTemps/2 pulls the running total into a 40 to 65 percent band, and
        /// the next period into 68 to 85 percent. The last period takes whatever is left, so the
        /// regulation periods add up exactly to the score minus overtime points.
        /// </summary>
        private void DeterminerLeScoreParQT()
        {
            try
            {
                // A quarter of the final score, whatever NbQuartTemps is; overtime points are
                // still part of ScoreHome here.
                double first_home = ScoreHome / 4.0;
                double first_away = ScoreAway / 4.0;
                int total_home = 0;
                int total_away = 0;
                for (int i = 1; i <= _regles.NbQuartTemps; i++)
                {
                    // Floor of the base plus noise. With ScoreHome 80 the base is 20, so a draw
                    // gives 13 to 26.
                    int qt_home = Convert.ToInt32(Math.Floor(first_home + _random.Next(-7, 7)));
                    int qt_away = Convert.ToInt32(Math.Floor(first_away + _random.Next(-7, 7)));
                    // Example with ScoreHome 80: a first period of 22 and a draw of 32 make 54,
                    // which is at or above 52 (65 percent). This period becomes ceil(50.4 − 22) =
                    // 29, and the half ends at 51.
                    if (i == _regles.NbQuartTemps / 2) //le 2
                    {
                        // These thresholds compare the running total with a fraction of the
                        // full score. The replacement value is computed as a fraction
                        // minus the points already scored, so it sets the running total.
                        if (total_home + qt_home >= ScoreHome * 0.65)
                            qt_home = Convert.ToInt32(Math.Ceiling(ScoreHome * 0.63 - total_home));
                        else if (total_home + qt_home < ScoreHome * 0.40)
                            qt_home = Convert.ToInt32(Math.Ceiling(ScoreHome * 0.43 - total_home));

                        if (total_away + qt_away >= ScoreAway * 0.65)
                            qt_away = Convert.ToInt32(Math.Ceiling(ScoreAway * 0.63 - total_away));
                        else if (total_away + qt_away < ScoreAway * 0.40)
                            qt_away = Convert.ToInt32(Math.Ceiling(ScoreAway * 0.43 - total_away));
                    }
                    else if (i == _regles.NbQuartTemps)  //le 4
                    {
                        // Remainder of the regulation score. This test comes before the
                        // NbQuartTemps/2 + 1 test, so with two periods the second still takes the
                        // remainder. With three periods, the first-half clamp falls on period 1
                        // and the later clamp on period 2.
                        qt_home = ScoreHome - _scoreHomeProlongations - total_home;
                        qt_away = ScoreAway - _scoreAwayProlongations - total_away;
                    }
                    else if (i == (_regles.NbQuartTemps / 2) + 1) //le 3
                    {
                        // With ScoreHome 80, the running total must land in [54.4, 68). Below that
                        // it is reset to 56; at or above, to 67, the ceiling of 66.4 on an integer
                        // total.
                        if (total_home + qt_home >= ScoreHome * 0.85)
                            qt_home = Convert.ToInt32(Math.Ceiling(ScoreHome * 0.83 - total_home));
                        else if (total_home + qt_home < ScoreHome * 0.68)
                            qt_home = Convert.ToInt32(Math.Ceiling(ScoreHome * 0.70 - total_home));

                        if (total_away + qt_away >= ScoreAway * 0.85)
                            qt_away = Convert.ToInt32(Math.Ceiling(ScoreAway * 0.83 - total_away));
                        else if (total_away + qt_away < ScoreAway * 0.68)
                            qt_away = Convert.ToInt32(Math.Ceiling(ScoreAway * 0.70 - total_away));
                    }
                    total_home += qt_home;
                    total_away += qt_away;
                    ScoresParQT.Add(new ScoreQT(i, qt_home, qt_away));
                }

                // The overtime entry is numbered NbQuartTemps + 1 and is added only when an
                // overtime was drawn; both sides then have at least 1 point in it.
                if (_scoreHomeProlongations > 0 || _scoreAwayProlongations > 0)
                {
                    ScoresParQT.Add(new ScoreQT(_regles.NbQuartTemps + 1, _scoreHomeProlongations, _scoreAwayProlongations));
                }
            }
            catch (Exception e)
            {
                // Entries added before an exception stay in ScoresParQT.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DeterminerLeScoreParQT"));
            }
        }

        /// <summary>
        /// Turns the final scores and the drawn team counts into player statistics. Team totals are
        /// reset and playing time is assigned. Then, for each team, three weighted index lists are
        /// built and passed to the Faire methods in a set order. Points come after free throws
        /// because FairePoints tops up to the score from what FaireLF already scored, and
        /// FaireResteFp tops up drawn fouls after FaireLF credited its own.
        /// </summary>
        public void StatIndiv()
        {
            try
            {
                // Fresh team totals are needed because several loops below stop when
                // Equipes[h].Stats reaches a target (Points, TirsTentes, FautesProvoquees); stale
                // totals would end them early. Player stats are not reset here.
                Equipes[0].Stats = new StatistiquesEquipe();
                Equipes[1].Stats = new StatistiquesEquipe();

                // Playing time must exist before the weights, which are all proportional to it.
                // This call also re-sorts each roster.
                FaireTempsdeJeu();

                
                // Home is processed first, and the order matters. FaireFaute on team 0 replaces
                // Equipes[0].NbFaute with the fouls actually given, and team 1's FaireResteFp then
                // reads that count. Team 0's FaireResteFp still sees team 1's drawn count.
                int[] ligne = new int[] { 0, 1 };
                int a;
                for (int r = 0; r < ligne.Length; r++)
                {
                    a = ligne[r];
                    ArrayList _Temps_De_Jeu = new ArrayList();
                    int score = 0;
                    if (a == 0)
                    {
                        score = ScoreHome;
                    }
                    else
                    {
                        score = ScoreAway;
                    }

                    int point_moyen = score / Equipes[a].NbJoueur;

                    int j = 0;
                    // Full game length in milliseconds, overtime included when there was one. Four
                    // 10-minute periods give 2,400,000.
                    double divisor = (double)_regles.QuartTempsDuree * _regles.NbQuartTemps * 60000;
                    if (_scoreHomeProlongations > 0 || _scoreAwayProlongations > 0)
                    {
                        divisor += (double)_regles.DureeProlongation * 60000;
                    }
                    // Proba weighs players by playing time alone, ProbaInt by time and attack, and
                    // _Temps_De_Jeu by time and defense. Each list holds one entry per unit of
                    // weight, so a uniform draw from it picks players in proportion to their
                    // weight.
                    ArrayList Proba = new ArrayList();
                    ArrayList ProbaInt = new ArrayList();
                    while (j < Equipes[a].NbJoueur)
                    {   // les probabilites
                        // Floored percentage of the game played, then doubled. Playing 24 of 40
                        // minutes gives 60, so 120 entries in Proba; a player whose floored
                        // percentage is 0 gets no entries.
                        double TempsDeJeu = Math.Floor(Equipes[a].Joueurs[j].JoueurObjetMatch.Stats.TempsDeJeu / divisor * 100.0);
                        int tempsdejeu = Convert.ToInt32(Math.Round(2.0 * TempsDeJeu, 0));
                        int i = 0;
                        while (i < tempsdejeu)
                        {
                            Proba.Add(j);
                            i++;
                        }


                        double bonus_role = 1, bonus_role2 = 1;
                        // Starters (index below 5 after FaireTempsdeJeu's sort) get 1.30 on attack
                        // and 1.2 on defense. RoleDuJoueur 3 multiplies attack by 1.15 and resets
                        // defense to 1. Role 2 multiplies attack by 0.8 and defense by 1.25. Role
                        // 1 multiplies attack by 1.25 and resets defense to 1.
                        if (j < 5) { bonus_role = 1.30; bonus_role2 = 1.2; }
                        if (Equipes[a].Joueurs[j].JoueurObjetMatch.RoleDuJoueur == 3)
                        { bonus_role *= 1.15; bonus_role2 = 1; }
                        else if (Equipes[a].Joueurs[j].JoueurObjetMatch.RoleDuJoueur == 2)
                        { bonus_role *= 0.8; bonus_role2 *= 1.25; }
                        else if (Equipes[a].Joueurs[j].JoueurObjetMatch.RoleDuJoueur == 1)
                        { bonus_role *= 1.25; bonus_role2 = 1; }

                        // Attack weight example: a starter with none of the listed roles and an
                        // attack mean of 12 gets 1.3 × 12 / 8 = 1.95. At 60 percent of the game,
                        // that is 117 entries in ProbaInt.
                        double attr = bonus_role * Equipes[a].Joueurs[j].JoueurObjetMatch.ObjetJoueur.Attributs.GetMoyenneAttaque() / 8;
                        TempsDeJeu = Math.Floor(Equipes[a].Joueurs[j].JoueurObjetMatch.Stats.TempsDeJeu / divisor * 100.0);
                        tempsdejeu = Convert.ToInt32(Math.Round(attr * TempsDeJeu, 0));
                        i = 0;
                        while (i < tempsdejeu)
                        {
                            ProbaInt.Add(j);
                            i++;
                        }

                        double attrdef = bonus_role2 * Equipes[a].Joueurs[j].JoueurObjetMatch.ObjetJoueur.Attributs.GetMoyenneDefense() / 7;
                        // The defense weight uses 90 percent of the playing time before flooring,
                        // and divides the defense mean by 7.
                        TempsDeJeu = Math.Floor(Equipes[a].Joueurs[j].JoueurObjetMatch.Stats.TempsDeJeu * 0.90 / divisor * 100.0);
                        tempsdejeu = Convert.ToInt32(Math.Round(attrdef * TempsDeJeu, 0));
                        i = 0;
                        while (i < tempsdejeu)
                        {
                            _Temps_De_Jeu.Add(j);
                            i++;
                        }
                        j++;
                    }

                    // Turnovers draw on time alone. Fouls, interceptions and blocks draw on the
                    // defense list. Free throws, the remaining drawn fouls and the scorers draw on
                    // the attack list, and Proba is passed on for missed shots.
                    FaireBP(a, Proba);
                    FaireFaute(a, _Temps_De_Jeu);
                    FaireInt(a, _Temps_De_Jeu);
                    FaireContre(a, _Temps_De_Jeu);
                    FaireLF(a, ProbaInt);
                    FaireResteFp(a, ProbaInt);
                    FairePoints(a, Proba, ProbaInt);
                    
                    // && binds tighter than ||, so this reads as a home win for team 0 or an away
                    // win for team 1. A tie gives false to both.
                    bool bWin = a == 0 && ScoreHome > ScoreAway || a == 1 && ScoreAway > ScoreHome;
                    Equipes[a].CalculerEvaluation(bWin);
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("StatIndiv"));
                return;
            }
        }

        /// <summary>
        /// Draws each team's target counts of fouls, free throws, turnovers, interceptions and
        /// blocks for StatIndiv to distribute. Team 0's counts are drawn freely. Team 1's are then
        /// bent against them: its fouls stay at least half of team 0's free throws, and half its
        /// free throws stay at most team 0's fouls. So team 0 must be drawn first, as the loop
        /// does.
        /// </summary>
        public void TrouverStatPrelim()
        {
            try
            {
                for (int i = 0; i <= 1; i++)
                {
                    if (i == 0)
                    {
                        Equipes[i].NbFaute = TrouverNbFaute(Equipes[i].Coach.TypeJeu);
                        Equipes[i].NbLf = TrouverNbLF(Equipes[i].Coach.TypeJeu);
                        Equipes[i].NbBP = TrouverNbBP(Equipes[i].Coach.TypeJeu);
                        Equipes[i].NbInt = TrouverNbInt(Equipes[i].Coach.TypeJeu);
                        Equipes[i].NbContre = TrouverNbContre(Equipes[i].Coach.TypeJeu);
                    }
                    else
                    {
                        Equipes[i].NbFaute = TrouverNbFaute(Equipes[i].Coach.TypeJeu);
                        while (Equipes[i].NbFaute < (Equipes[0].NbLf / 2))
                        {
                            Equipes[i].NbFaute += _random.Next(5, 10);
                        }

                        Equipes[i].NbLf = TrouverNbLF(Equipes[i].Coach.TypeJeu);
                        while ((Equipes[i].NbLf / 2) > Equipes[0].NbFaute)
                        {
                            Equipes[i].NbLf -= _random.Next(4, 8);
                        }
                        Equipes[i].NbBP = TrouverNbBP(Equipes[i].Coach.TypeJeu);
                        Equipes[i].NbInt = TrouverNbInt(Equipes[i].Coach.TypeJeu);

                        if (Equipes[i].NbInt >= Equipes[0].NbBP)
                            Equipes[i].NbInt = Equipes[0].NbBP + _random.Next(-10, -3);
                        if (Equipes[i].NbBP <= Equipes[0].NbInt)
                            Equipes[i].NbBP = Equipes[0].NbInt + _random.Next(5, 12);

                        Equipes[i].NbContre = TrouverNbContre(Equipes[i].Coach.TypeJeu);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverStatPrelim"));
                return;
            }
        }

        /// <summary>
        /// Winner's score: 68 to 86 plus -6 to 6, so 62 to 92. A 48-minute game scales it by 1.26
        /// and rounds, so 80 becomes 101 and the range becomes 78 to 116.
        /// </summary>
        private int ScoreFinalVainc(int typejeu)
        {
            int score = 0;
            try
            {
                score = (_random.Next(68, 87) + _random.Next(-6, 7));
                if (_regles.QuartTempsDuree * _regles.NbQuartTemps == 48)
                    score = Convert.ToInt32(Math.Round(score * 1.26));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ScoreFinalVainc"));
                return score;
            }
            return score;
        }

        /// <summary>
        /// Returns the loser's score as the winner's score minus a margin drawn from the Moyennej
        /// gap. For the widest margins it also adds points to the winner, writing them straight
        /// into ScoreHome or ScoreAway as chosen by ranggagnant. The variable minute holds that
        /// margin in points.
        /// </summary>
        private int ScoreFinalPerdant(int scoregagnant, int ranggagnant, int rangperdant)
        {
            int score = 0;
            try
            {

                // A regulation of exactly 40 minutes uses a margin step of 5 and a gap factor of
                // 15 to 34. Any other length uses a step of 6 and a factor of 15 to 44.
                if (_regles.QuartTempsDuree * _regles.NbQuartTemps == 40)
                {
                    double ecart = (Equipes[ranggagnant].Moyennej - Equipes[rangperdant].Moyennej);

                    // A positive gap pushes the percentage above 1. Gap 0.5 with factor 20 gives
                    // 1.10, ceiling 2, so a margin of 10. A gap of −4 with factor 30 gives −0.2,
                    // ceiling 0, so a margin of 0, which the next test turns into 1.
                    double pourcentage = (100 + (ecart * _random.Next(15, 35))) / 100;

                    int minute = 5 * Convert.ToInt32(Math.Ceiling(pourcentage));

                    // At or below 0, the margin becomes 1. Below 10, which can only be 5 here,
                    // there is an even chance of a close 1 to 5, plus a two-in-three second chance
                    // in playoffs. Otherwise, outside playoffs or on a coin flip in them, 0 to 9
                    // is added, and with a gap above 1.2 a one-in-three chance adds 1 to 14 more;
                    // if neither applies, the margin stays. From 10 to 20, it moves by -2 to 4.
                    if (minute <= 0)
                        minute = 1;
                    else if (minute < 10)
                    {
                        if (_random.Next(0, 4) < 2 || (Playoff && _random.Next(0, 3) < 2))
                            minute = _random.Next(1, 6);
                        else if (Playoff == false || _random.Next(0, 2) == 1)
                        {
                            minute += _random.Next(0, 10);
                            if (ecart > 1.2 && _random.Next(0, 3) == 1)
                                minute += _random.Next(1, 15);
                        }
                    }
                    else if (minute <= 20)
                        minute += _random.Next(-2, 5);
                    else if (minute <= 30)
                    {
                        // From 21 to 30, the margin is redrawn as 16 to 24, and the winner gains 5
                        // to 9, written back to the winner's score field.
                        minute = _random.Next(16, 25);
                        scoregagnant += _random.Next(5, 10);
                        if (ranggagnant == 0)
                            ScoreHome = scoregagnant;
                        else
                            ScoreAway = scoregagnant;
                    }
                    else if (minute > 30)
                    {
                        // Above 30, the margin becomes 25 to 35 and the winner gains 8 to 12.
                        minute = _random.Next(25, 36);
                        scoregagnant += _random.Next(8, 13);
                        if (ranggagnant == 0)
                            ScoreHome = scoregagnant;
                        else
                            ScoreAway = scoregagnant;
                    }


                    // Every path leaves a margin of at least 1, so the loser starts at least one
                    // point behind the winner's score, raised or not.
                    score = scoregagnant - minute;
                }
                else
                {
                    double ecart = (Equipes[ranggagnant].Moyennej - Equipes[rangperdant].Moyennej);

                    double pourcentage = (100 + (ecart * _random.Next(15, 45))) / 100;

                    // Same ladder with a step of 6. Gap 1 with factor 44 gives 1.44, ceiling 2, so
                    // a margin of 12.
                    int minute = 6 * Convert.ToInt32(Math.Ceiling(pourcentage));

                    if (minute <= 0)
                        minute = 1;
                    else if (minute < 10)
                    {
                        if (_random.Next(0, 4) < 2 || (Playoff && _random.Next(0, 3) < 2))
                            minute = _random.Next(1, 6);
                        else if (Playoff == false || _random.Next(0, 2) == 1)
                        {
                            minute += _random.Next(0, 10);
                            if (ecart > 1.2 && _random.Next(0, 3) == 1)
                                minute += _random.Next(1, 15);
                        }
                    }
                    else if (minute <= 20)
                        minute += _random.Next(-2, 5);
                    else if (minute <= 30)
                    {
                        minute = _random.Next(16, 25);
                        scoregagnant += _random.Next(5, 10);
                        if (ranggagnant == 0)
                            ScoreHome = scoregagnant;
                        else
                            ScoreAway = scoregagnant;
                    }
                    else if (minute > 30)
                    {
                        minute = _random.Next(25, 36);
                        scoregagnant += _random.Next(8, 13);
                        if (ranggagnant == 0)
                            ScoreHome = scoregagnant;
                        else
                            ScoreAway = scoregagnant;
                    }


                    score = scoregagnant - minute;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ScoreFinalPerdant"));
                return score;
            }
            return score;
        }

        /// <summary>
        /// Assigns each player's TempsDeJeu in milliseconds so that each team's total equals five
        /// players times the game length. A five-man roster plays the whole game. Larger rosters
        /// get minutes from each player's average relative to the team mean, scaled by starter and
        /// role bonuses. These minutes are then capped by form, trimmed in early club phases,
        /// cleaned by VerifierMinutes and nudged at random until the sum is exact. The method also
        /// re-sorts each roster, which fixes the starter indexes used by StatIndiv and FairePoints.
        /// </summary>
        private void FaireTempsdeJeu()
        {
            try
            {
                // The phase is looked up only for a positive IdPhase; a null phase turns off the
                // club trimming below.
                LibMETIER.Competitions.Phases.PhaseCompetition phase = (ObjetMatch.IdPhase > 0) ? CompetitionDuMatch.Regles.RechercherPhaseDepuisId(ObjetMatch.IdPhase, true) : null;
                // Baseline minutes for an average player: 20, or 26 when regulation is 48 minutes.
                int mnj = 20;
                int duree_jeu = _regles.QuartTempsDuree * _regles.NbQuartTemps;
                int duree_jeu_avec_pro = duree_jeu + ((_scoreHomeProlongations > 0 || _scoreAwayProlongations > 0) ? _regles.DureeProlongation : 0);
                // Five players are on court at all times, so a 40-minute game gives 200
                // player-minutes, or 12,000,000 ms, to share.
                int duree_a_avoir_totale = duree_jeu_avec_pro * 5;

                if (_regles.NbQuartTemps * _regles.QuartTempsDuree == 48)
                    mnj = 26;

                // One player's ceiling: the whole game, overtime included.
                int maxms = duree_jeu_avec_pro * 60000;
                int maxms_all = duree_a_avoir_totale * 60000;

                for (int rang_equipe = 0; rang_equipe < 2; rang_equipe++)
                {
                    // Mean and mean absolute deviation of the players' Moyenne, taken before the
                    // sort below.
                    double[] infos = CalculerMoyenneComposition(this._equipes[rang_equipe].Joueurs);
                    double moyenne = infos[0];
                    double ecart = infos[1];

                    // With exactly five players, everyone plays maxms, which already sums to
                    // maxms_all. Only the sort below follows for that team. TempsJeu is set as
                    // well.
                    if (_equipes[rang_equipe].Joueurs.Count == 5)
                    {
                        _equipes[rang_equipe].Joueurs[0].JoueurObjetMatch.Stats.TempsDeJeu = maxms;
                        _equipes[rang_equipe].Joueurs[1].JoueurObjetMatch.Stats.TempsDeJeu = maxms;
                        _equipes[rang_equipe].Joueurs[2].JoueurObjetMatch.Stats.TempsDeJeu = maxms;
                        _equipes[rang_equipe].Joueurs[3].JoueurObjetMatch.Stats.TempsDeJeu = maxms;
                        _equipes[rang_equipe].Joueurs[4].JoueurObjetMatch.Stats.TempsDeJeu = maxms;

                        _equipes[rang_equipe].Joueurs[0].TempsJeu = maxms;
                        _equipes[rang_equipe].Joueurs[1].TempsJeu = maxms;
                        _equipes[rang_equipe].Joueurs[2].TempsJeu = maxms;
                        _equipes[rang_equipe].Joueurs[3].TempsJeu = maxms;
                        _equipes[rang_equipe].Joueurs[4].TempsJeu = maxms;
                    }

                    // The roster is sorted on EtatCivil.Moyenne, highest first. From here, indexes
                    // 0 to 4 are the starters for the bonuses below and for StatIndiv and
                    // FairePoints; SimulerMatch ran on the earlier order.
                    _equipes[rang_equipe].Joueurs = _equipes[rang_equipe].Joueurs.OrderByDescending(u => u.JoueurObjetMatch.ObjetJoueur.EtatCivil.Moyenne).ToList();


                    if (_equipes[rang_equipe].Joueurs.Count > 5)
                    {
                        //on calcule des pourcentages
                        for (int rang_joueur = 0; rang_joueur < _equipes[rang_equipe].Joueurs.Count; rang_joueur++)
                        {
                            // Poste 7 players are left out of this pass and keep the time they
                            // already hold, which still counts in the team total.
                            if (_equipes[rang_equipe].Joueurs[rang_joueur].Poste != 7)//minin calculé après
                            {
                                double bonus = 1;

                                // The starting bonus is 1.4 for the first five and 0.6 for the
                                // rest. Role 3 replaces it with 1, role 2 with 0.8, and role 1
                                // multiplies it by 1.2.
                                if (rang_joueur < 5)
                                    bonus = 1.4;
                                else
                                    bonus = 0.6;

                                if (_equipes[rang_equipe].Joueurs[rang_joueur].Role == 3)
                                    bonus = 1;
                                else if (_equipes[rang_equipe].Joueurs[rang_joueur].Role == 2)
                                    bonus = 0.8;
                                else if (_equipes[rang_equipe].Joueurs[rang_joueur].Role == 1)
                                    bonus *= 1.2;


                                // A TempsJeu of 0 means no preset time, so minutes come from the
                                // player's share of the team mean. Example: mnj 20, an average of
                                // 66 against a mean of 60, and a third player with no role give 20
                                // × 1.1 × 1.4 = 30.8 minutes, or 1,848,000 ms.
                                if (_equipes[rang_equipe].Joueurs[rang_joueur].TempsJeu == 0)
                                {
                                    // Players more than one mean deviation above the team mean get
                                    // a further 10 to 25 percent.
                                    if (_equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Moyenne - moyenne > ecart) //les plus forts
                                    {
                                        bonus = bonus * (100 + _random.Next(10, 26)) / 100;
                                    }

                                    double POuRCENTAGEDE_TDP = _equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Moyenne / moyenne * bonus;
                                    double temps = Math.Round(mnj * POuRCENTAGEDE_TDP, 2);

                                    _equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TempsDeJeu = Convert.ToInt32(Math.Round(temps * 60000, 0));
                                }
                                else
                                {
                                    // A preset TempsJeu is kept in minutes, with -9 to 8 minutes
                                    // of noise (-3 to 3 plus -6 to 5).
                                    double temps = (_equipes[rang_equipe].Joueurs[rang_joueur].TempsJeu / 60000.0) + _random.Next(-3, 4) + _random.Next(-6, 6);
                                    _equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TempsDeJeu = Convert.ToInt32(Math.Round(temps * 60000, 0));
                                }




                                //forme
                                if (_equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TempsDeJeu > 1200000 && _equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.EtatDuJoueur.Forme < 80)
                                {
                                    // A player over 20 minutes with Forme under 80 is capped at
                                    // 0.2069 × Forme + 10.259 minutes, give or take 3. Forme 50
                                    // gives about 20.6, so a cap of 17.6 to 23.6 minutes, applied
                                    // only if it is lower than the current time.
                                    int nouveausms = Convert.ToInt32(Math.Round(((0.2069 * _equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.EtatDuJoueur.Forme) +
                                        10.259 + _random.Next(-3, 4)) * 60000, 0));
                                    if (nouveausms < _equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TempsDeJeu)
                                        _equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TempsDeJeu = nouveausms;

                                }


                                // In club competitions, during the phase whose Ordre is 0, players
                                // near the full game are trimmed. At 90 percent of maxms or more,
                                // the factor is 0.90 to 1.00; at 80 percent or more, it is 0.95 to
                                // 1.00. The championship whose id is tested uses wider ranges,
                                // from 0.78 and 0.90 upward.
                                if (CompetitionDuMatch is LibMETIER.Competitions.Clubs.CompetitionClub)
                                {
                                    if (phase != null && phase.Ordre == 0)
                                    {
                                        if (_equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TempsDeJeu >= 0.90 * maxms)
                                        {
                                            double ptemps = 1;
                                            if (CompetitionDuMatch.Id == Competition.Championnat_MELTANIA_ID)
                                                ptemps = _random.Next(78, 101) / 100.0;
                                            else
                                                ptemps = _random.Next(90, 101) / 100.0;

                                            _equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TempsDeJeu = Convert.ToInt32(Math.Round(ptemps * _equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TempsDeJeu));
                                        }
                                        else if (_equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TempsDeJeu >= 0.8 * maxms)
                                        {
                                            double ptemps = 1;
                                            if (CompetitionDuMatch.Id == Competition.Championnat_MELTANIA_ID)
                                                ptemps = _random.Next(90, 101) / 100.0;
                                            else
                                                ptemps = _random.Next(95, 101) / 100.0;

                                            _equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TempsDeJeu = Convert.ToInt32(Math.Round(ptemps * _equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TempsDeJeu));
                                        }
                                    }
                                }
                            }
                        }

                        // Clean-up before balancing: times under 20 seconds become 0, and nobody
                        // keeps the full game.
                        VerifierMinutes(_equipes[rang_equipe].Joueurs, maxms);




                        // Runs until the team total equals maxms_all exactly. Each pass picks a
                        // random player. If that first pick is Poste 7, or the removal would leave
                        // them under 20 seconds, the pass changes nothing and the loop draws
                        // again.
                        while (CompterMinutesJouees(_equipes[rang_equipe].Joueurs) != maxms_all)
                        {
                            int diff = CompterMinutesJouees(_equipes[rang_equipe].Joueurs);

                            // r2 is the shortfall; it is negative when too much time has been
                            // handed out.
                            int r2 = maxms_all - diff;

                            if (diff > maxms_all)
                            {
                                //on enlève
                                int aleaa = _random.Next(0, _equipes[rang_equipe].Joueurs.Count);
                                if (_equipes[rang_equipe].Joueurs[aleaa].Poste != 7)//pas de minin
                                {
                                    // An excess under 80 seconds is removed in one go from the
                                    // chosen player, if they keep at least 20 seconds. A larger
                                    // excess is removed 80 seconds at a time.
                                    if (r2 > -80000)
                                    {
                                        if (_equipes[rang_equipe].Joueurs[aleaa].JoueurObjetMatch.Stats.TempsDeJeu + r2 >= 20000)
                                            _equipes[rang_equipe].Joueurs[aleaa].JoueurObjetMatch.Stats.TempsDeJeu += r2;
                                    }
                                    else
                                    {
                                        if (_equipes[rang_equipe].Joueurs[aleaa].JoueurObjetMatch.Stats.TempsDeJeu - 80000 >= 20000)
                                            _equipes[rang_equipe].Joueurs[aleaa].JoueurObjetMatch.Stats.TempsDeJeu -= 80000;
                                    }
                                }
                            }
                            else if (diff < maxms_all)
                            {
                                //on ajoute
                                int aleaa = _random.Next(0, _equipes[rang_equipe].Joueurs.Count);
                                if (_equipes[rang_equipe].Joueurs[aleaa].Poste != 7)//pas de minin
                                {
                                    // A shortfall under 150 seconds is added in one go; larger
                                    // ones are added 150 seconds at a time. Up to 50 redraws look
                                    // for a player with room for the amount, and the result is
                                    // capped at maxms. Any part lost to the cap is made up on
                                    // later passes.
                                    if (r2 < 150000)
                                    {
                                        int max = 0;
                                        while (_equipes[rang_equipe].Joueurs[aleaa].JoueurObjetMatch.Stats.TempsDeJeu + r2 > maxms && max < 50)
                                        {
                                            aleaa = _random.Next(0, _equipes[rang_equipe].Joueurs.Count);
                                            max++;
                                        }

                                        _equipes[rang_equipe].Joueurs[aleaa].JoueurObjetMatch.Stats.TempsDeJeu += r2;
                                        if (_equipes[rang_equipe].Joueurs[aleaa].JoueurObjetMatch.Stats.TempsDeJeu > maxms)
                                            _equipes[rang_equipe].Joueurs[aleaa].JoueurObjetMatch.Stats.TempsDeJeu = maxms;
                                    }
                                    else
                                    {
                                        int max = 0;
                                        while (_equipes[rang_equipe].Joueurs[aleaa].JoueurObjetMatch.Stats.TempsDeJeu + 150000 > maxms && max < 50)
                                        {
                                            aleaa = _random.Next(0, _equipes[rang_equipe].Joueurs.Count);
                                            max++;
                                        }

                                        _equipes[rang_equipe].Joueurs[aleaa].JoueurObjetMatch.Stats.TempsDeJeu += 150000;
                                        if (_equipes[rang_equipe].Joueurs[aleaa].JoueurObjetMatch.Stats.TempsDeJeu > maxms)
                                            _equipes[rang_equipe].Joueurs[aleaa].JoueurObjetMatch.Stats.TempsDeJeu = maxms;

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireTempsdeJeu"));
                return;
            }
        }

        /// <summary>
        /// Returns {mean, mean absolute deviation} of the players' Moyenne. Players at 50, 60 and
        /// 70 give a mean of 60 and deviations of 10, 0 and 10, so 6.67. An empty list divides 0 by
        /// 0 and yields NaN in both slots.
        /// </summary>
        private double[] CalculerMoyenneComposition(System.Collections.Generic.List<CompositionEquipe> _composition)
        {
            double[] infos = new double[2];
            infos[0] = 0;
            infos[1] = 0;

            try
            {
                int j = 0;
                double moyenne = 0;
                while (j < _composition.Count)
                {
                    moyenne += _composition[j].JoueurObjetMatch.ObjetJoueur.Moyenne;

                    j++;
                }
                moyenne /= _composition.Count;


                j = 0;
                double ecart = 0;
                while (j < _composition.Count)
                {
                    double ej = Math.Abs(_composition[j].JoueurObjetMatch.ObjetJoueur.Moyenne - moyenne);

                    ecart += ej;

                    j++;
                }
                ecart /= _composition.Count;

                infos[0] = moyenne;
                infos[1] = ecart;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerMoyenneComposition"));
                return infos;
            }

            return infos;
        }

        /// <summary>
        /// Snaps times under 20 seconds to 0 and clips times above max_ms_joueur. It then lowers
        /// anyone at the maximum by 0 to 79 whole seconds, so after this call nobody plays the full
        /// game. The balancing loop in FaireTempsdeJeu may still raise someone back to the cap.
        /// </summary>
        private void VerifierMinutes(System.Collections.Generic.List<CompositionEquipe> _compositions, int max_ms_joueur)
        {
            try
            {
                for (int j = 0; j < _compositions.Count; j++)
                {
                    //que les joueurs aient au moins 20s ou 0 seconde
                    if (_compositions[j].JoueurObjetMatch.Stats.TempsDeJeu < 20000) // moins de vingt secondes
                        _compositions[j].JoueurObjetMatch.Stats.TempsDeJeu = 0;
                    else if (_compositions[j].JoueurObjetMatch.Stats.TempsDeJeu > max_ms_joueur) //plus de temps que possible
                        _compositions[j].JoueurObjetMatch.Stats.TempsDeJeu = max_ms_joueur;

                    if (_compositions[j].JoueurObjetMatch.Stats.TempsDeJeu >= max_ms_joueur)
                        _compositions[j].JoueurObjetMatch.Stats.TempsDeJeu = max_ms_joueur - _random.Next(0, 80) * 1000;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("VerifierMinutes"));
                return;
            }
        }

        /// <summary>
        /// Team total of TempsDeJeu in milliseconds, counting every player including Poste 7. On an
        /// exception it logs and returns 0.
        /// </summary>
        private int CompterMinutesJouees(System.Collections.Generic.List<CompositionEquipe> _compositions)
        {
            try
            {
                return _compositions.Sum(u => u.JoueurObjetMatch.Stats.TempsDeJeu);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CompterMinutesJouees"));
                return 0;
            }
        }

        //stats indiv


        private void FaireBP(int h, ArrayList Proba)
        {
            // Hands out the team's NbBP turnovers one at a time to players drawn from Proba, so
            // each player is picked in proportion to playing time. The same one-turnover stat
            // object is passed on every call. On an empty list, Next(0, 0) returns 0 and indexing
            // throws; the exception is logged and nothing is credited.
            try
            {


                int i = 0;
                StatistiquesJoueur bp = new StatistiquesJoueur(0);
                bp.BallesPerdues = 1;

                while (i < Equipes[h].NbBP)
                {
                    int aleatoire = _random.Next(0, Proba.Count);
                    AjouterStatistiques(bp, h, (int)Proba[aleatoire], true);

                    i++;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireBP"));
                return;
            }
        }

        private void FaireFaute(int h, ArrayList Proba)
        {
            try
            {


                // Draws fouls from the defense-weighted list. A draw counts only if the player is
                // under Faute_max and a one-in-three roll succeeds. Every other draw adds to
                // limite, and after 50 of them the loop stops short of NbFaute.
                int i = 0;
                StatistiquesJoueur faute = new StatistiquesJoueur(0);
                faute.Fautes = 1;

                int max = 50;
                int limite = 0;
                while (i < Equipes[h].NbFaute && limite < max)
                {
                    int aleatoire = _random.Next(0, Proba.Count);

                    if (Equipes[h].Joueurs[Convert.ToInt32(Proba[aleatoire])].JoueurObjetMatch.Stats.Fautes < _regles.Faute_max && _random.Next(0, 3) == 1)
                    {
                        AjouterStatistiques(faute, h, Convert.ToInt32(Proba[aleatoire]), true);
                        i++;
                    }
                    else
                        limite++;
                }

                // NbFaute is replaced by the fouls actually given, which can be fewer than drawn.
                // The other team's FaireResteFp reads this value as the number of fouls it drew.
                Equipes[h].NbFaute = Equipes[h].Stats.Fautes;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireFaute"));
                return;
            }
        }

        private void FaireInt(int h, ArrayList Proba)
        {
            try
            {


                // Draws interceptions from the defense list until NbInt are credited. Acceptance
                // grows with InterceptionMatch: above 15 an even chance comes first, above 13 a
                // three-in-five chance, and above 10 a two-in-five chance. Any player still has a
                // two-in-seven chance, so the loop keeps going until the count is met. A zero or
                // negative NbInt credits none.
                int i = 0;

                StatistiquesJoueur interc = new StatistiquesJoueur(0);
                interc.Interceptions = 1;

                while (i < Equipes[h].NbInt)
                {
                    int aleatoire = _random.Next(0, Proba.Count);

                    if ((Equipes[h].Joueurs[Convert.ToInt32(Proba[aleatoire])].JoueurObjetMatch.ObjetJoueur.Attributs.InterceptionMatch > 15 && _random.Next(0, 2) == 0) ||
                        (Equipes[h].Joueurs[Convert.ToInt32(Proba[aleatoire])].JoueurObjetMatch.ObjetJoueur.Attributs.InterceptionMatch > 13 && _random.Next(0, 5) <= 2) ||
                        (Equipes[h].Joueurs[Convert.ToInt32(Proba[aleatoire])].JoueurObjetMatch.ObjetJoueur.Attributs.InterceptionMatch > 10 && _random.Next(0, 5) <= 1) ||
                        (_random.Next(0, 7) <= 1))
                    {
                        AjouterStatistiques(interc, h, (int)Proba[aleatoire], true);
                        i++;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireInt"));
                return;
            }
        }

        private void FaireContre(int h, ArrayList Proba)
        {
            try
            {


                // Same scheme for blocks. ContreMatch above 15 is always accepted, above 13 with
                // two chances in three, and above 10 two in five; otherwise the chance is two in
                // seven.
                int i = 0;
                StatistiquesJoueur bp = new StatistiquesJoueur(0);
                bp.Contres = 1;

                while (i < Equipes[h].NbContre)
                {
                    int aleatoire = _random.Next(0, Proba.Count);

                    if ((Equipes[h].Joueurs[Convert.ToInt32(Proba[aleatoire])].JoueurObjetMatch.ObjetJoueur.Attributs.ContreMatch > 15) ||
                        (Equipes[h].Joueurs[Convert.ToInt32(Proba[aleatoire])].JoueurObjetMatch.ObjetJoueur.Attributs.ContreMatch > 13 && _random.Next(0, 3) <= 1) ||
                        (Equipes[h].Joueurs[Convert.ToInt32(Proba[aleatoire])].JoueurObjetMatch.ObjetJoueur.Attributs.ContreMatch > 10 && _random.Next(0, 5) <= 1) ||
                        (_random.Next(0, 7) <= 1))
                    {
                        AjouterStatistiques(bp, h, Convert.ToInt32(Proba[aleatoire]), true);
                        i++;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireContre"));
                return;
            }
        }

        private void FaireLF(int h, ArrayList Proba)
        {
            try
            {


                // i counts free-throw attempts up to NbLf. Each player drawn from the attack list
                // first gets one drawn foul. Seven times in nine, they shoot two free throws.
                // Otherwise they score a basket, worth 2 points 18 times in 20 and 3 otherwise,
                // and shoot one extra free throw. Since a pair adds two to i, the total can end
                // one above NbLf.
                int i = 0;
                StatistiquesJoueur fp = new StatistiquesJoueur(0);
                fp.FautesProvoquees = 1; //ces lf sont forcément accordé à des fautes "provoquées"

                StatistiquesJoueur reussite = new StatistiquesJoueur(0);
                reussite.LfReussis = 1;
                reussite.LfTentes = 1;
                reussite.Points = 1;

                StatistiquesJoueur ratage = new StatistiquesJoueur(0);
                ratage.LfReussis = 0;
                ratage.LfTentes = 1;

                while (i < Equipes[h].NbLf)
                {
                    int aleatoire = _random.Next(0, Proba.Count);


                    AjouterStatistiques(fp, h, Convert.ToInt32(Proba[aleatoire]), true);



                    if (_random.Next(0, 9) < 7) //lf (2)
                    {
                        for (int k = 1; k <= 2; k++)//2 fois
                        {
                            if (EstCeQueLeLancerEstReussi(Equipes[h].Joueurs[Convert.ToInt32(Proba[aleatoire])].JoueurObjetMatch.ObjetJoueur.Attributs.LFMatch))
                            {
                                AjouterStatistiques(reussite, h, Convert.ToInt32(Proba[aleatoire]), true);
                                i++;
                            }
                            else
                            {
                                AjouterStatistiques(ratage, h, Convert.ToInt32(Proba[aleatoire]), true);
                                i++;
                            }
                        }
                    }
                    else //panier dans la lucarne (1) ou 3 pts (pas possible que le ratage soit en flagrant)
                    {
                        if (_random.Next(0, 20) < 18) //dans la luc
                        {
                            StatistiquesJoueur pointpanierdanslaluacarne = new StatistiquesJoueur(0);
                            pointpanierdanslaluacarne.Points = 2;
                            pointpanierdanslaluacarne.TirsReussis = 1;
                            pointpanierdanslaluacarne.TirsTentes = 1;

                            AjouterStatistiques(pointpanierdanslaluacarne, h, Convert.ToInt32(Proba[aleatoire]), true);
                        }
                        else //3 points
                        {
                            StatistiquesJoueur _3pts = new StatistiquesJoueur(0);
                            _3pts.Points = 3;
                            _3pts.TirsReussis = 1;
                            _3pts.TirsTentes = 1;

                            _3pts.TroisPtsReussi = 1;
                            _3pts.TroisPtsTente = 1;

                            AjouterStatistiques(_3pts, h, (int)Proba[aleatoire], true);
                        }

                        if (EstCeQueLeLancerEstReussi(Equipes[h].Joueurs[Convert.ToInt32(Proba[aleatoire])].JoueurObjetMatch.ObjetJoueur.Attributs.LFMatch))
                        {
                            AjouterStatistiques(reussite, h, Convert.ToInt32(Proba[aleatoire]), true);
                            i++;
                        }
                        else
                        {
                            AjouterStatistiques(ratage, h, Convert.ToInt32(Proba[aleatoire]), true);
                            i++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireLF"));
                return;
            }
        }

        /// <summary>
        /// Success chance comes from a cubic in the free-throw rating. Rating 10 gives 69.6, and 98
        /// percent of that is 68.2, so a roll of 0 to 100 succeeds on 0 to 68: 69 chances in 101.
        /// Rating 0 gives 39.9, or 40 chances in 101.
        /// </summary>
        private bool EstCeQueLeLancerEstReussi(double note)
        {
            double MoyenneMatch = (0.000220267013 * (note * note * note)) - (0.0124066269 * (note * note)) + (3.07229128 * note) + 39.9356037;

            return _random.Next(0, 101) <= MoyenneMatch * 0.98;
        }

        private void FaireResteFp(int h, ArrayList Proba)
        {
            try
            {


                // Drawn fouls already credited by FaireLF. The loop then credits the rest, until
                // the team's drawn fouls reach the opposing team's NbFaute.
                int fp = Equipes[h].Stats.FautesProvoquees;
                int diff;

                // The opponent's NbFaute. For team 0, this is team 1's drawn count; for team 1, it
                // is team 0's count after FaireFaute replaced it with the fouls actually given. If
                // FaireLF already credited as many or more, diff is not positive and nothing is
                // added.
                if (h == 0)
                    diff = Equipes[1].NbFaute - fp;
                else
                    diff = Equipes[0].NbFaute - fp;

                StatistiquesJoueur statfp = new StatistiquesJoueur(0);
                statfp.FautesProvoquees = 1;

                while (diff > 0)
                {
                    // Extra drawn fouls go to players from the attack list, one per draw.
                    int aleatoire = _random.Next(0, Proba.Count);
                    AjouterStatistiques(statfp, h, Convert.ToInt32(Proba[aleatoire]), true);

                    diff--;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireResteFp"));
                return;
            }
        }

        private void FairePoints(int h, ArrayList Proba_Temps_De_Jeu, ArrayList ProbaTirs)
        {
            // Credits made baskets from the attack list until the team's points, free-throw points
            // included, reach its final score, adding an assist to most baskets. It then passes
            // the rebound weights to FaireRebond for the misses. ProbaRAtt holds this team's
            // defensive-rebound weights, RProbaDef the opponent's offensive-rebound weights, and
            // ProbaPasse this team's passing weights.
            try
            {


                ArrayList RProbaDef = new ArrayList();
                ArrayList ProbaRAtt = new ArrayList();
                ArrayList ProbaPasse = new ArrayList();

                int scoreparquipe = 0;
                //que les probs de rebonds def pour l'equipe qui a les balles

                //on cherche aussi les mecs qui ont fait des passes

                int h2 = 0;
                if (h == 0)
                {
                    scoreparquipe = ScoreHome;
                    h2 = 1;
                }
                else
                {
                    scoreparquipe = ScoreAway;
                    h2 = 0;
                }


                int i = 0;
                // Regulation length in milliseconds. Unlike the divisor in StatIndiv, overtime is
                // not added here.
                double limmax = (double)_regles.QuartTempsDuree * _regles.NbQuartTemps * 60000;

                try
                {
                    while (i < Equipes[h].NbJoueur)
                    {
                        // Starters weigh 1.50 on rebounds and 1.40 on passing; others weigh 1 and
                        // 1.20. Only the first aptitude at 80 or more counts, tested in the order
                        // meneur, arriere, ailier, pivot, interieur. For example, meneur scales
                        // passing by 3.20 and rebounds by 0.85, and pivot scales rebounds by 1.30
                        // and passing by 0.8.
                        double bonus_pos1 = 1;
                        double bonus_pos2 = 1.20;
                        if (i < 5) { bonus_pos1 = 1.50; bonus_pos2 = 1.40; }

                        if (Equipes[h].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Aptitudes.Aptitude_meneur >= 80)
                        { bonus_pos1 *= 0.85; bonus_pos2 *= 3.20; }
                        else if (Equipes[h].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Aptitudes.Aptitude_arriere >= 80)
                        { bonus_pos1 *= 0.90; bonus_pos2 *= 2; }
                        else if (Equipes[h].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Aptitudes.Aptitude_ailier >= 80)
                        { bonus_pos2 *= 1.20; }
                        else if (Equipes[h].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Aptitudes.Aptitude_pivot >= 80)
                        { bonus_pos1 *= 1.30; bonus_pos2 *= 0.8; }
                        else if (Equipes[h].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Aptitudes.Aptitude_interieur >= 80)
                        { bonus_pos1 *= 1.20; bonus_pos2 *= 1; }

                        // Defensive rebound weight example: a starting pivot gets 1.5 × 1.3 =
                        // 1.95. With RebondDefMatch 15, dividing by 5 gives 5.85, and at 75
                        // percent of regulation that is 439 entries.
                        double attr = bonus_pos1 * Equipes[h].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Attributs.RebondDefMatch / 5;
                        double TempsDeJeu = Math.Floor(Equipes[h].Joueurs[i].JoueurObjetMatch.Stats.TempsDeJeu / limmax * 100.0);
                        int tempsdejeu = Convert.ToInt32(Math.Round(attr * TempsDeJeu, 0));
                        int j = 0;
                        while (j < tempsdejeu)
                        {
                            ProbaRAtt.Add(i);
                            j++;
                        }

                        // The passing weight multiplies PasseMatch / 7 by CollectifMatch / 7. A
                        // bench meneur with both at 14 gets 1.2 × 3.2 × 2 × 2 = 15.36, or 768
                        // entries at 50 percent of regulation.
                        double attr2 = bonus_pos2 * Equipes[h].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Attributs.PasseMatch / 7 * Equipes[h].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Attributs.CollectifMatch / 7;
                        TempsDeJeu = Math.Floor(Equipes[h].Joueurs[i].JoueurObjetMatch.Stats.TempsDeJeu / limmax * 100.0);
                        tempsdejeu = Convert.ToInt32(Math.Round(attr2 * TempsDeJeu, 0));
                        j = 0;
                        while (j < tempsdejeu)
                        {
                            ProbaPasse.Add(i);
                            j++;
                        }


                        i++;
                    }

                    //je me met à l'autre equipe qui a pas les balles
                    i = 0;
                    // The opponent's offensive-rebound weights, indexed in the opponent's roster.
                    // Pivots (×1.8) and interieurs (×1.4) are favored, and starters start at 1.40.
                    while (i < Equipes[h2].NbJoueur)
                    {
                        double bonus_pos1 = 1;
                        if (i < 5) { bonus_pos1 = 1.40; }
                        if (Equipes[h2].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Aptitudes.Aptitude_meneur >= 80)
                        { bonus_pos1 *= 0.85; }
                        else if (Equipes[h2].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Aptitudes.Aptitude_arriere >= 80)
                        { bonus_pos1 *= 0.95; }
                        else if (Equipes[h2].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Aptitudes.Aptitude_ailier >= 80)
                        { bonus_pos1 *= 1.20; }
                        else if (Equipes[h2].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Aptitudes.Aptitude_pivot >= 80)
                        { bonus_pos1 *= 1.8; }
                        else if (Equipes[h2].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Aptitudes.Aptitude_interieur >= 80)
                        { bonus_pos1 *= 1.4; }




                        double attr = bonus_pos1 * Equipes[h2].Joueurs[i].JoueurObjetMatch.ObjetJoueur.Attributs.RebondOffMatch / 5;
                        double TempsDeJeu = Math.Floor(Equipes[h2].Joueurs[i].JoueurObjetMatch.Stats.TempsDeJeu / limmax * 100.0);
                        int tempsdejeu = Convert.ToInt32(Math.Round(attr * TempsDeJeu, 0));
                        int j = 0;
                        while (j < tempsdejeu)
                        {
                            RProbaDef.Add(i);
                            j++;
                        }
                        i++;
                    }
                }
                catch (Exception e)
                {
                    // A failure while building the weights is logged, and the lists keep what they
                    // had. The fallback step below fills any list left empty.
                    Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FairePoints"));
                }

                //verif des arrays
                RProbaDef = VerifierProbas(h, RProbaDef);
                // Empty lists get fixed fallback weights, so the draws below always find an entry.
                ProbaRAtt = VerifierProbas(h, ProbaRAtt);
                ProbaPasse = VerifierProbasPD(h, ProbaPasse);

                // The target is the final score. FaireLF's points already count toward it, since
                // AjouterStatistiques feeds the team totals.
                while (Equipes[h].Stats.Points < scoreparquipe)
                {
                    int aleatoire = _random.Next(0, ProbaTirs.Count);
                    int rang_joueur = (int)ProbaTirs[aleatoire];

                    // With exactly 4 left, the basket is a two so that another two can close it.
                    // With 3 left a three closes it, and with 2 left a two does.
                    if (scoreparquipe - Equipes[h].Stats.Points == 4)
                    {
                        StatistiquesJoueur _2pts = new StatistiquesJoueur(0);
                        _2pts.Points = 2;
                        _2pts.TirsTentes = 1;
                        _2pts.TirsReussis = 1;

                        _2pts.TroisPtsTente = 0;
                        _2pts.TroisPtsReussi = 0;

                        AjouterStatistiques(_2pts, h, rang_joueur, true);
                    }
                    else if (scoreparquipe - Equipes[h].Stats.Points == 3)
                    {
                        // Up to 20 redraws look for a shooter with TroisPtsMatch of at least 10;
                        // after that, the last pick takes the three anyway.
                        int tRs = 0;
                        while (Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch < 10 && tRs < 20)
                        {
                            aleatoire = _random.Next(0, ProbaTirs.Count);
                            rang_joueur = (int)ProbaTirs[aleatoire];
                            tRs++;
                        }

                        StatistiquesJoueur _3pts = new StatistiquesJoueur(0);
                        _3pts.Points = 3;
                        _3pts.TirsTentes = 1;
                        _3pts.TirsReussis = 1;
                        _3pts.TroisPtsTente = 1;
                        _3pts.TroisPtsReussi = 1;
                        AjouterStatistiques(_3pts, h, rang_joueur, true);
                    }
                    else if (scoreparquipe - Equipes[h].Stats.Points == 2)
                    {
                        StatistiquesJoueur _2pts = new StatistiquesJoueur(0);
                        _2pts.Points = 2;
                        _2pts.TirsTentes = 1;
                        _2pts.TirsReussis = 1;
                        AjouterStatistiques(_2pts, h, rang_joueur, true);
                    }
                    else
                    {
                        // Otherwise the shot type depends on the shooter. Shooters strong both
                        // inside and outside get a three-point chance of 5 in 12. Inside-only
                        // shooters get 2 in 11, and only when r3t holds. Outside-only shooters get
                        // 6 in 15, and the rest get 2 in 12 with r3t.
                        if ((Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TirInterieurMatch > 10 ||
                            Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.PenetrationMatch > 10 ||
                            Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.DeuxPtsMatch > 10) &&
                            Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch > 10)
                        {
                            if (_random.Next(0, 12) <= 4) //Un joueur en 3pts sur 3
                            {
                                // A chosen three stays a three only while the player has fewer
                                // than 3 three-point attempts or a TroisPtsMatch of 14 or more;
                                // otherwise it becomes a two.
                                if (Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TroisPtsTente < 3 || Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch >= 14)
                                {
                                    StatistiquesJoueur _3pts = new StatistiquesJoueur(0);
                                    _3pts.Points = 3;
                                    _3pts.TirsTentes = 1;
                                    _3pts.TirsReussis = 1;
                                    _3pts.TroisPtsTente = 1;
                                    _3pts.TroisPtsReussi = 1;
                                    AjouterStatistiques(_3pts, h, rang_joueur, true);
                                }
                                else
                                {
                                    StatistiquesJoueur _2pts = new StatistiquesJoueur(0);
                                    _2pts.Points = 2;
                                    _2pts.TirsTentes = 1;
                                    _2pts.TirsReussis = 1;
                                    AjouterStatistiques(_2pts, h, rang_joueur, true);
                                }
                            }
                            else
                            {
                                StatistiquesJoueur _2pts = new StatistiquesJoueur(0);
                                _2pts.Points = 2;
                                _2pts.TirsTentes = 1;
                                _2pts.TirsReussis = 1;
                                AjouterStatistiques(_2pts, h, rang_joueur, true);
                            }
                        }
                        else if (Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TirInterieurMatch > 10 ||
                                     Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.PenetrationMatch > 10 ||
                                     Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.DeuxPtsMatch > 10)
                        {
                            int r3 = _random.Next(0, 11);
                            // r3t holds when TroisPtsMatch is above 10, the main aptitude is 3 or
                            // less, or a one-in-ten roll succeeds.
                            bool r3t = Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch > 10 ||
                                Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Aptitudes.GetAptitudePrincipale() <= 3 ||
                                _random.Next(0, 10) == 1;

                            if (r3 <= 1 && r3t)
                            {
                                if (Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TroisPtsTente < 3 || Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch >= 14)
                                {
                                    StatistiquesJoueur _3pts = new StatistiquesJoueur(0);
                                    _3pts.Points = 3;
                                    _3pts.TirsTentes = 1;
                                    _3pts.TirsReussis = 1;
                                    _3pts.TroisPtsTente = 1;
                                    _3pts.TroisPtsReussi = 1;
                                    AjouterStatistiques(_3pts, h, rang_joueur, true);
                                }
                                else
                                {
                                    StatistiquesJoueur _2pts = new StatistiquesJoueur(0);
                                    _2pts.Points = 2;
                                    _2pts.TirsTentes = 1;
                                    _2pts.TirsReussis = 1;
                                    AjouterStatistiques(_2pts, h, rang_joueur, true);
                                }
                            }
                            else
                            {
                                StatistiquesJoueur _2pts = new StatistiquesJoueur(0);
                                _2pts.Points = 2;
                                _2pts.TirsTentes = 1;
                                _2pts.TirsReussis = 1;
                                AjouterStatistiques(_2pts, h, rang_joueur, true);
                            }
                        }
                        else if (Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch > 10)
                        {
                            if (_random.Next(0, 15) <= 5) //Un joueur en 3pts sur 3
                            {
                                if (Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TroisPtsTente < 3 || Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch >= 14)
                                {
                                    StatistiquesJoueur _3pts = new StatistiquesJoueur(0);
                                    _3pts.Points = 3;
                                    _3pts.TirsTentes = 1;
                                    _3pts.TirsReussis = 1;
                                    _3pts.TroisPtsTente = 1;
                                    _3pts.TroisPtsReussi = 1;
                                    AjouterStatistiques(_3pts, h, rang_joueur, true);
                                }
                                else
                                {
                                    StatistiquesJoueur _2pts = new StatistiquesJoueur(0);
                                    _2pts.Points = 2;
                                    _2pts.TirsTentes = 1;
                                    _2pts.TirsReussis = 1;
                                    AjouterStatistiques(_2pts, h, rang_joueur, true);
                                }
                            }
                            else
                            {
                                StatistiquesJoueur _2pts = new StatistiquesJoueur(0);
                                _2pts.Points = 2;
                                _2pts.TirsTentes = 1;
                                _2pts.TirsReussis = 1;
                                AjouterStatistiques(_2pts, h, rang_joueur, true);
                            }
                        }
                        else
                        {
                            int r3 = _random.Next(0, 12);
                            bool r3t = Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch > 10 ||
                                Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Aptitudes.GetAptitudePrincipale() <= 3 ||
                                _random.Next(0, 10) == 1;

                            if (r3 <= 1 && r3t)
                            {
                                if (Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.Stats.TroisPtsTente < 3 || Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch >= 14)
                                {
                                    StatistiquesJoueur _3pts = new StatistiquesJoueur(0);
                                    _3pts.Points = 3;
                                    _3pts.TirsTentes = 1;
                                    _3pts.TirsReussis = 1;
                                    _3pts.TroisPtsTente = 1;
                                    _3pts.TroisPtsReussi = 1;
                                    AjouterStatistiques(_3pts, h, rang_joueur, true);
                                }
                                else
                                {
                                    StatistiquesJoueur _2pts = new StatistiquesJoueur(0);
                                    _2pts.Points = 2;
                                    _2pts.TirsTentes = 1;
                                    _2pts.TirsReussis = 1;
                                    AjouterStatistiques(_2pts, h, rang_joueur, true);
                                }
                            }
                            else
                            {
                                StatistiquesJoueur _2pts = new StatistiquesJoueur(0);
                                _2pts.Points = 2;
                                _2pts.TirsTentes = 1;
                                _2pts.TirsReussis = 1;
                                AjouterStatistiques(_2pts, h, rang_joueur, true);
                            }
                        }
                    }


                    //faire la passe decisive
                    int comptpd = 0;
                    // An assist goes with 5 baskets in 7, drawn from the passing list. If the
                    // passer drawn is the scorer, they are redrawn up to 15 times; once the loop
                    // reaches 15, no assist is given.
                    if (_random.Next(0, 7) <= 4)
                    {
                        aleatoire = _random.Next(0, ProbaPasse.Count);
                        while ((int)ProbaPasse[aleatoire] == rang_joueur && comptpd < 15)
                        {
                            aleatoire = _random.Next(0, ProbaPasse.Count);
                            comptpd++;
                        }

                        if (comptpd < 15)
                        {
                            StatistiquesJoueur passed = new StatistiquesJoueur(0);
                            passed.PassesDecisives = 1;

                            AjouterStatistiques(passed, h, (int)ProbaPasse[aleatoire], true);
                        }
                    }
                }

                // Misses and rebounds come last, because their count depends on the shots this
                // method just added.
                FaireRebond(h, Proba_Temps_De_Jeu, ProbaRAtt, RProbaDef);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FairePoints"));
                return;
            }
        }

        /// <summary>
        /// Fallback when a rebound list is empty: 25 entries weighted 1, 2, 3, 7 and 12 toward
        /// indexes 0 to 4, so the fifth player takes almost half. The roster that the list indexes
        /// needs at least five players.
        /// </summary>
        private ArrayList VerifierProbas(int h, ArrayList ProbaRebond)
        {
            if (ProbaRebond.Count == 0)
            {
                ProbaRebond.Add(0);
                ProbaRebond.Add(1);
                ProbaRebond.Add(1);
                ProbaRebond.Add(2);
                ProbaRebond.Add(2);
                ProbaRebond.Add(2);
                ProbaRebond.Add(3);
                ProbaRebond.Add(3);
                ProbaRebond.Add(3);
                ProbaRebond.Add(3);
                ProbaRebond.Add(3);
                ProbaRebond.Add(3);
                ProbaRebond.Add(3);
                ProbaRebond.Add(4);
                ProbaRebond.Add(4);
                ProbaRebond.Add(4);
                ProbaRebond.Add(4);
                ProbaRebond.Add(4);
                ProbaRebond.Add(4);
                ProbaRebond.Add(4);
                ProbaRebond.Add(4);
                ProbaRebond.Add(4);
                ProbaRebond.Add(4);
                ProbaRebond.Add(4);
                ProbaRebond.Add(4);
            }

            return ProbaRebond;
        }

        /// <summary>
        /// Passing fallback, with the reverse tilt: 28 entries weighted 12, 7, 4, 3 and 2 toward
        /// indexes 0 to 4, so the first player gets most assists.
        /// </summary>
        private ArrayList VerifierProbasPD(int h, ArrayList ProbaRebond)
        {
            if (ProbaRebond.Count == 0)
            {
                ProbaRebond.Add(0);
                ProbaRebond.Add(0);
                ProbaRebond.Add(0);
                ProbaRebond.Add(0);
                ProbaRebond.Add(0);
                ProbaRebond.Add(0);
                ProbaRebond.Add(0);
                ProbaRebond.Add(0);
                ProbaRebond.Add(0);
                ProbaRebond.Add(0);
                ProbaRebond.Add(0);
                ProbaRebond.Add(0);

                ProbaRebond.Add(1);
                ProbaRebond.Add(1);
                ProbaRebond.Add(1);
                ProbaRebond.Add(1);
                ProbaRebond.Add(1);
                ProbaRebond.Add(1);
                ProbaRebond.Add(1);

                ProbaRebond.Add(2);
                ProbaRebond.Add(2);
                ProbaRebond.Add(2);
                ProbaRebond.Add(2);
                ProbaRebond.Add(3);
                ProbaRebond.Add(3);
                ProbaRebond.Add(3);

                ProbaRebond.Add(4);
                ProbaRebond.Add(4);
            }
            return ProbaRebond;
        }

        /// <summary>
        /// Adds missed shots for team h until its attempts reach a drawn total, labelling some as
        /// missed threes up to a team cap. After most misses it gives a rebound, either defensive
        /// to team h from ProbaRebondDef or offensive to the opponent from ProbaRebondOff.
        /// </summary>
        private void FaireRebond(int h, ArrayList Proba, ArrayList ProbaRebondDef, ArrayList ProbaRebondOff)
        {
            int aleatoire = 0;
            int a = 0, rang_joueur = 0;

            try
            {


                // a is the opponent, who receives the offensive rebounds below.
                if (h == 0)
                {
                    a = 1;

                }
                else
                {
                    a = 0;
                }

                // The attempt target is twice the attempts already made, plus -9 to 10 of noise,
                // then 0 to 9 more. With 30 made shots it lands between 51 and 79, leaving 21 to
                // 49 misses to add.
                int score = _random.Next(-7, 7) + _random.Next(-2, 5) + Equipes[h].Stats.TirsTentes * 2;
                // Three-point attempt cap: 38 percent of the target before the extra 0 to 9, plus
                // -3 to 3. A base of 60 gives 23, so a cap of 20 to 26. In a 48-minute game, the
                // cap is recomputed from the target after that target has been raised by 5
                // percent.
                int scora = Convert.ToInt32(Math.Round(score * 0.38, 0)) + _random.Next(-3, 4);

                score += _random.Next(0, 10);
                if (_regles.QuartTempsDuree * _regles.NbQuartTemps == 48)
                {
                    score = Convert.ToInt32(Math.Round(score * 1.05, 0));
                    scora = Convert.ToInt32(Math.Round(score * 0.38, 0)) + _random.Next(-3, 4);
                }


                // Each pass adds one attempt without points, so TirsTentes rises by one per pass
                // unless the assignment throws.
                while (Equipes[h].Stats.TirsTentes < score)
                {


                    aleatoire = _random.Next(0, Proba.Count);
                    try
                    {
                        rang_joueur = (int)Proba[aleatoire];
                        bool r3t = Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch > 10 ||
                                Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Aptitudes.GetAptitudePrincipale() <= 3 ||
                                _random.Next(0, 10) == 1;

                        // Strong outside shooters, with TroisPtsMatch above 12, miss a three while
                        // the team is under the cap; so do those above 7 on an even roll with r3t.
                        // Past the cap, the miss counts as a two.
                        if (Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch > 12 ||
                            (_random.Next(0, 4) < 2 && r3t && Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch > 7))
                        {
                            if (Equipes[h].Stats.TroisPtsTente < scora)
                            {
                                StatistiquesJoueur statref32 = new StatistiquesJoueur(0);
                                statref32.Points = 0;
                                statref32.TirsTentes = 1;
                                statref32.TirsReussis = 0;

                                statref32.TroisPtsTente = 1;
                                statref32.TroisPtsReussi = 0;

                                AjouterStatistiques(statref32, h, rang_joueur, true);
                            }
                            else
                            {
                                StatistiquesJoueur statref32 = new StatistiquesJoueur(0);
                                statref32.Points = 0;
                                statref32.TirsTentes = 1;
                                statref32.TirsReussis = 0;
                                AjouterStatistiques(statref32, h, rang_joueur, true);
                            }
                        }
                        else
                        {
                            // Otherwise, a shooter strong both inside and outside, or outside
                            // only, misses a three while the team is under the cap.
                            if ((Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TirInterieurMatch > 10 ||
                                     Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.PenetrationMatch > 10 ||
                                     Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.DeuxPtsMatch > 10) &&
                                     Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch > 10)
                            {
                                if (Equipes[h].Stats.TroisPtsTente < scora)
                                {
                                    StatistiquesJoueur statref32 = new StatistiquesJoueur(0);
                                    statref32.Points = 0;
                                    statref32.TirsTentes = 1;
                                    statref32.TirsReussis = 0;

                                    statref32.TroisPtsTente = 1;
                                    statref32.TroisPtsReussi = 0;

                                    AjouterStatistiques(statref32, h, rang_joueur, true);
                                }
                                else
                                {
                                    StatistiquesJoueur statref32 = new StatistiquesJoueur(0);
                                    statref32.Points = 0;
                                    statref32.TirsTentes = 1;
                                    statref32.TirsReussis = 0;
                                    AjouterStatistiques(statref32, h, rang_joueur, true);
                                }
                            }
                            else if (Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch < 10 &&
                                     (Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TirInterieurMatch > 10 ||
                                     Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.PenetrationMatch > 10 ||
                                     Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.DeuxPtsMatch > 10))
                            {
                                // An inside shooter weak from outside takes a three only with r3t
                                // recomputed, whose roll now succeeds one time in 20.
                                r3t = Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch > 10 ||
                            Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Aptitudes.GetAptitudePrincipale() <= 3 ||
                            _random.Next(0, 20) == 1;

                                if (Equipes[h].Stats.TroisPtsTente < scora && r3t)
                                {
                                    StatistiquesJoueur statref32 = new StatistiquesJoueur(0);
                                    statref32.Points = 0;
                                    statref32.TirsTentes = 1;
                                    statref32.TirsReussis = 0;

                                    statref32.TroisPtsTente = 1;
                                    statref32.TroisPtsReussi = 0;

                                    AjouterStatistiques(statref32, h, rang_joueur, true);
                                }
                                else
                                {
                                    StatistiquesJoueur statref32 = new StatistiquesJoueur(0);
                                    statref32.Points = 0;
                                    statref32.TirsTentes = 1;
                                    statref32.TirsReussis = 0;
                                    AjouterStatistiques(statref32, h, rang_joueur, true);
                                }
                            }
                            else if (Equipes[h].Joueurs[rang_joueur].JoueurObjetMatch.ObjetJoueur.Attributs.TroisPtsMatch > 10)
                            {
                                if (Equipes[h].Stats.TroisPtsTente < scora)
                                {
                                    StatistiquesJoueur statref32 = new StatistiquesJoueur(0);
                                    statref32.Points = 0;
                                    statref32.TirsTentes = 1;
                                    statref32.TirsReussis = 0;

                                    statref32.TroisPtsTente = 1;
                                    statref32.TroisPtsReussi = 0;

                                    AjouterStatistiques(statref32, h, rang_joueur, true);
                                }
                                else
                                {
                                    StatistiquesJoueur statref32 = new StatistiquesJoueur(0);
                                    statref32.Points = 0;
                                    statref32.TirsTentes = 1;
                                    statref32.TirsReussis = 0;
                                    AjouterStatistiques(statref32, h, rang_joueur, true);
                                }
                            }
                            else
                            {
                                // Everyone else takes a three only on 2 rolls in 11, under the cap
                                // and with the first r3t.
                                if ((_random.Next(0, 11) <= 1 && Equipes[h].Stats.TroisPtsTente < scora) && r3t)
                                {
                                    StatistiquesJoueur statref32 = new StatistiquesJoueur(0);
                                    statref32.Points = 0;
                                    statref32.TirsTentes = 1;
                                    statref32.TirsReussis = 0;

                                    statref32.TroisPtsTente = 1;
                                    statref32.TroisPtsReussi = 0;

                                    AjouterStatistiques(statref32, h, rang_joueur, true);
                                }
                                else
                                {
                                    StatistiquesJoueur statref32 = new StatistiquesJoueur(0);
                                    statref32.Points = 0;
                                    statref32.TirsTentes = 1;
                                    statref32.TirsReussis = 0;
                                    AjouterStatistiques(statref32, h, rang_joueur, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireRebond"));
                    }

                    // A rebound follows 27 misses in 30. Of those, 4 in 17 are offensive rebounds
                    // for the opponent and the rest are defensive rebounds for team h.
                    int r = _random.Next(0, 17);
                    if (_random.Next(0, 30) < 27)
                    {
                        if (r <= 3)
                        {
                            try
                            {
                                aleatoire = _random.Next(0, ProbaRebondOff.Count);
                                StatistiquesJoueur statref = new StatistiquesJoueur(0);
                                statref.RebondsOff = 1;
                                // The offensive-rebound list indexes the opponent's roster, so the
                                // credit goes to team a.
                                AjouterStatistiques(statref, a, (int)ProbaRebondOff[aleatoire], true);
                            }
                            catch (Exception e)
                            {
                                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireRebond"));
                            }
                        }
                        else
                        {
                            try
                            {
                                aleatoire = _random.Next(0, ProbaRebondDef.Count);
                                StatistiquesJoueur statref = new StatistiquesJoueur(0);
                                statref.RebondsDef = 1;



                                AjouterStatistiques(statref, h, (int)ProbaRebondDef[aleatoire], true);
                            }
                            catch (Exception e)
                            {
                                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireRebond"));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaireRebond"));
                return;
            }
        }

        /// <summary>
        /// Adds one stat bundle to a player and, when stats_equipes is true, to the team as well.
        /// Every call in this class passes true, which keeps team totals in step with player
        /// totals; the loops that stop on Equipes[h].Stats depend on that.
        /// </summary>
        private void AjouterStatistiques(StatistiquesJoueur _stats, int rang_equipe, int rang_joueur, bool stats_equipes)
        {
            try
            {
                Equipes[rang_equipe].Joueurs[rang_joueur].JoueurObjetMatch.AddStat(_stats, false);

                if (stats_equipes)
                    Equipes[rang_equipe].AddStat(_stats);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterStatistiques"));
                return;
            }
        }

        #endregion

        #region Nombre de points

        /// <summary>
        /// Foul count: 18 to 29 plus -3 to 3, so 15 to 32.
        /// </summary>
        private int TrouverNbFaute(int typejeu)
        {
            int Nb = 0;
            try
            {
                Nb = _random.Next(18, 30) + _random.Next(-3, 4);
                if (_regles.QuartTempsDuree * _regles.NbQuartTemps == 48)
                    Nb = Convert.ToInt32(Math.Round(Nb * 1.00));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverNbFaute"));
                return Nb;
            }
            return Nb;
        }

        /// <summary>
        /// Free-throw count: 10 to 27, scaled by 1.15 in a 48-minute game, so 20 becomes 23. There
        /// is no try block here, so an exception reaches TrouverStatPrelim and is logged there.
        /// </summary>
        private int TrouverNbLF(int typejeu)
        {
            int Nb = 0;


            Nb = _random.Next(13, 25) + _random.Next(-3, 4);
            if (_regles.QuartTempsDuree * _regles.NbQuartTemps == 48)
                Nb = Convert.ToInt32(Math.Round(Nb * 1.15));


            return Nb;
        }

        /// <summary>
        /// Turnovers: 10 to 19 plus -3 to 3, so 7 to 22.
        /// </summary>
        private int TrouverNbBP(int typejeu)
        {
            int Nb = 0;
            try
            {


                Nb = _random.Next(10, 20) + _random.Next(-3, 4);
                if (_regles.QuartTempsDuree * _regles.NbQuartTemps == 48)
                    Nb = Convert.ToInt32(Math.Round(Nb * 1.00));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverNbBP"));
                return Nb;
            }
            return Nb;
        }

        /// <summary>
        /// Interceptions: 4 to 12 plus -2 to 2, so 2 to 14.
        /// </summary>
        private int TrouverNbInt(int typejeu)
        {
            int Nb = 0;
            try
            {


                Nb = _random.Next(4, 13) + _random.Next(-2, 3);
                if (_regles.QuartTempsDuree * _regles.NbQuartTemps == 48)
                    Nb = Convert.ToInt32(Math.Round(Nb * 1.00));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverNbInt"));
                return Nb;
            }
            return Nb;
        }

        /// <summary>
        /// Blocks: 1 to 4 plus -1 to 1, so 0 to 5. A 48-minute game multiplies by 2.30 and rounds,
        /// so 4 becomes 9.
        /// </summary>
        private int TrouverNbContre(int typejeu)
        {
            int Nb = 0;
            try
            {


                Nb = _random.Next(1, 5) + _random.Next(-1, 2);
                if (_regles.QuartTempsDuree * _regles.NbQuartTemps == 48)
                    Nb = Convert.ToInt32(Math.Round(Nb * 2.30));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverNbContre"));
                return Nb;
            }
            return Nb;
        }


        #endregion

        #region Accesseurs

        /// <summary>
        /// Replacing the rules changes every duration, period count and foul limit used by later
        /// calls.
        /// </summary>
        public ReglesCompetition Regles
        {
            get { return _regles; }
            set { _regles = value; }
        }

        /// <summary>
        /// The two-team array read by every simulation method. It must be set before SimulerMatch,
        /// since the constructor leaves it null.
        /// </summary>
        public EquipeMatchSimule[] Equipes
        {
            get { return _equipes; }
            set { _equipes = value; }
        }

        #endregion
    }
}
