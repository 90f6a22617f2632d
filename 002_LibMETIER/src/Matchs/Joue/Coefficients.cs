/*
 * Biases a two-team match simulation in two ways. First, it turns each team's player ratings into
 * one multiplier for that team's notes. Second, it answers yes/no queries that force or forbid
 * shots, free throws, fouls, steals, blocks, three-pointers and possession lengths, based on the
 * score, the quarter, team stats and random draws. Every query reads the same parent MatchJoue for
 * Equipes, Score and Aleatoire, and team ranks 0 and 1 index both those teams and the per-team
 * arrays here. InitialiserLesCoefficients must run before RetournerLaNoteModifiee, which reads the
 * multipliers it fills. Actions logged through AjouterUneAction feed the recency checks for fouls
 * and blocks, and ExporterLAnalyse writes the rows held in _listeAnalyse to a text file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using LibBDD;
using LibMETIER.Competitions;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Competitions.Clubs;
using LibMETIER.Joueurs;

namespace LibMETIER.Matchs.Joue
{
    /// <summary>
    /// One instance belongs to one MatchJoue. The bool queries start from false. Most of them wrap
    /// their body in try/catch, log any exception through Monitoring.Exception and still return the
    /// value retour held at that point, so a failure usually reads as no forcing and no ban.
    /// UneBlessureEstElleInterdite, RetournerLaNoteModifiee and UnTroisPointsEstIlInterdit have no
    /// handler and let exceptions reach the caller.
    /// </summary>
    public class Coefficients
    {


        #region VARIABLES


        //
        // VARIABLES
        //


        #region private MatchJoue _matchParent;

        private MatchJoue _matchParent;

        #endregion


        #region private double[] moyennesEquipes;

        /// <summary>
        /// Moyennes des 2 équipes, issus de la moyenne entre chaque joueur
        /// </summary>
        private double[] moyennesEquipes;

        #endregion


        #region private double[] coefficientsTricheNotes;

        /// <summary>
        /// Coefficients allowing the match manager to "manipulate" a little bit the notes of a team
        /// </summary>
        private double[] coefficientsTricheNotes;

        #endregion


        #region private JoueurAttributs _attributsMoyens;

        /// <summary>
        /// Les attributs de toue l'effectif
        /// </summary>
        private JoueurAttributs _attributsMoyens;

        #endregion


        #region private List<AnalyseResultatMatch> _listeAnalyse;

        /// <summary>
        /// ExporterLAnalyse writes these rows one per line after a header; the constructor creates
        /// the list empty.
        /// </summary>
        private List<AnalyseResultatMatch> _listeAnalyse;

        #endregion


        #region public List<CoefficientLastAction>[] DernieresActions { get; set; }

        /// <summary>
        /// Coefficients déterminant le temps écoulé entre 2 actions : comme ça on évite que les équipes ne fasse que des fautes
        /// </summary>
        public List<CoefficientLastAction>[] DernieresActions { get; set; }

        #endregion



        #endregion




        #region CONSTRUCTEUR


        //
        // CONSTRUCTEUR
        //


        #region public Coefficients(MatchJoue mj)

        public Coefficients(MatchJoue mj)
        {
            // Kept for the whole life of the object: nearly every query reads Equipes, Score,
            // Aleatoire or ObjetMatch through it.
            _matchParent = mj;

            // Index 0 and 1 are the two team ranks. AjouterUneAction appends in call order, and
            // the foul and block checks scan each list from its end, so the last entry must be the
            // most recent action.
            DernieresActions = new List<CoefficientLastAction>[2] {new List<CoefficientLastAction>(), new List<CoefficientLastAction>()};

            // Starts empty, so calling ExporterLAnalyse right away writes only the header line.
            _listeAnalyse = new List<AnalyseResultatMatch>();
        }

        #endregion


        #endregion




        #region METHODES


        //
        // METHODES
        //


        #region public void AjouterUneAnalyse(byte rang_equipe, double note, string type_tir, double fatigue, double influence_fatigue, double agressivite, double influence_agressivite, double enervement, double coeff_enervement, bool reussite, byte type_def, double pourcentage_debut, double pourcentage_final, double note_initiale)

        public void AjouterUneAnalyse(byte rang_equipe, double note, string type_tir, double fatigue, double influence_fatigue, double agressivite, double influence_agressivite, double enervement, double coeff_enervement, bool reussite, byte type_def, double pourcentage_debut, double pourcentage_final, double note_initiale)
        {
        }

        #endregion


        #region public void ExporterLAnalyse()

        /// <summary>
        /// Writes the header from AnalyseResultatMatch.GetHeaders() and then one ToString() line
        /// per stored analysis into a new file in the current working directory.
        /// </summary>
        public void ExporterLAnalyse()
        {
            // The file name joins day, month, hour, minute and second with no separator: Day 3,
            // Month 4, Hour 10, Minute 5 and Second 7 produce 341057.txt. File.CreateText replaces
            // any file with the same name.
            try
            {
                // Open the test file
                StreamWriter sw = File.CreateText(DateTime.Now.Day + "" + DateTime.Now.Month + "" + DateTime.Now.Hour + "" + DateTime.Now.Minute + "" + DateTime.Now.Second + ".txt");

                sw.WriteLine(AnalyseResultatMatch.GetHeaders());

                for (int i = 0; i < _listeAnalyse.Count; i++)
                {
                    sw.WriteLine(_listeAnalyse[i].ToString());
                }

                // Close flushes the buffered lines to disk; an exception raised before it goes to
                // the catch below and is only logged.
                sw.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(ExporterLAnalyse)));
            }
        }

        #endregion


        #region public void InitialiserLesCoefficients()

        /// <summary>
        /// Initialisé les coefficients du match
        /// </summary>
        public void InitialiserLesCoefficients()
        {
            // All setup happens in CalculerLesMoyennesDesEquipes. Call this once per match before
            // any RetournerLaNoteModifiee, which otherwise finds coefficientsTricheNotes null.
            try
            {
                // Calcule des moyennes des 2 équipes
                CalculerLesMoyennesDesEquipes();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(InitialiserLesCoefficients)));
            }
        }

        #endregion


        #region private void CalculerLesMoyennesDesEquipes()

        /// <summary>
        /// Calculer les moyennes des 2 équipes
        /// </summary>
        private void CalculerLesMoyennesDesEquipes()
        {
            try
            {
                // Both arrays are rebuilt on every call, so running it again recomputes the
                // averages from zero rather than adding to earlier sums.
                moyennesEquipes = new double[2];
                _attributsMoyens = new JoueurAttributs();

                // On calcule les attributs moyens
                coefficientsTricheNotes = new double[2] { 1, 1 }; // On initialise

                Joueur joueur = null;

                // Only the first five entries of each team's Joueurs are read, so each team needs
                // at least five players; moyennesEquipes[i] becomes the plain mean of their
                // Aptitudes.Moyenne.
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        joueur = _matchParent.Equipes[i].Joueurs[j].ObjetJoueur;

                        // La moyenne générale, pour savoir de toute suite si une équipe est plus forte que l'autre
                        moyennesEquipes[i] += joueur.Aptitudes.Moyenne;


                        _attributsMoyens.Attribut_2_points += joueur.Attributs.Attribut_2_points;
                        _attributsMoyens.Attribut_3_points += joueur.Attributs.Attribut_3_points;
                        _attributsMoyens.Attribut_acc += joueur.Attributs.Attribut_acc;
                        _attributsMoyens.Attribut_collectif += joueur.Attributs.Attribut_collectif;
                        _attributsMoyens.Attribut_contre += joueur.Attributs.Attribut_contre;
                        _attributsMoyens.Attribut_creation_shoot += joueur.Attributs.Attribut_creation_shoot;
                        _attributsMoyens.Attribut_defense_ext += joueur.Attributs.Attribut_defense_ext;
                        _attributsMoyens.Attribut_defense_int += joueur.Attributs.Attribut_defense_int;
                        _attributsMoyens.Attribut_detente += joueur.Attributs.Attribut_detente;
                        _attributsMoyens.Attribut_dribble += joueur.Attributs.Attribut_dribble;
                        _attributsMoyens.Attribut_endurance += joueur.Attributs.Attribut_endurance;
                        _attributsMoyens.Attribut_experience += joueur.Attributs.Attribut_experience;
                        _attributsMoyens.Attribut_explosivite += joueur.Attributs.Attribut_explosivite;
                        _attributsMoyens.Attribut_influence += joueur.Attributs.Attribut_influence;
                        _attributsMoyens.Attribut_interception += joueur.Attributs.Attribut_interception;
                        _attributsMoyens.Attribut_lancer_franc += joueur.Attributs.Attribut_lancer_franc;
                        _attributsMoyens.Attribut_passe += joueur.Attributs.Attribut_passe;
                        _attributsMoyens.Attribut_penetration += joueur.Attributs.Attribut_penetration;
                        _attributsMoyens.Attribut_placement += joueur.Attributs.Attribut_placement;
                        _attributsMoyens.Attribut_puissance += joueur.Attributs.Attribut_puissance;
                        _attributsMoyens.Attribut_rebond_def += joueur.Attributs.Attribut_rebond_def;
                        _attributsMoyens.Attribut_rebond_off += joueur.Attributs.Attribut_rebond_off;
                        _attributsMoyens.Attribut_regularite += joueur.Attributs.Attribut_regularite;
                        _attributsMoyens.Attribut_sang_froid += joueur.Attributs.Attribut_sang_froid;
                        _attributsMoyens.Attribut_tir_interieur += joueur.Attributs.Attribut_tir_interieur;
                        _attributsMoyens.Attribut_vitesse += joueur.Attributs.Attribut_vitesse;
                    }


                    _attributsMoyens.Attribut_2_points /= 5;
                    _attributsMoyens.Attribut_3_points /= 5;
                    _attributsMoyens.Attribut_acc /= 5;
                    _attributsMoyens.Attribut_collectif /= 5;
                    _attributsMoyens.Attribut_contre /= 5;
                    _attributsMoyens.Attribut_creation_shoot /= 5;
                    _attributsMoyens.Attribut_defense_ext /= 5;
                    _attributsMoyens.Attribut_defense_int /= 5;
                    _attributsMoyens.Attribut_detente /= 5;
                    _attributsMoyens.Attribut_dribble /= 5;
                    _attributsMoyens.Attribut_endurance /= 5;
                    _attributsMoyens.Attribut_experience /= 5;
                    _attributsMoyens.Attribut_explosivite /= 5;
                    _attributsMoyens.Attribut_influence /= 5;
                    _attributsMoyens.Attribut_interception /= 5;
                    _attributsMoyens.Attribut_lancer_franc /= 5;
                    _attributsMoyens.Attribut_passe /= 5;
                    _attributsMoyens.Attribut_penetration /= 5;
                    _attributsMoyens.Attribut_placement /= 5;
                    _attributsMoyens.Attribut_puissance /= 5;
                    _attributsMoyens.Attribut_rebond_def /= 5;
                    _attributsMoyens.Attribut_rebond_off /= 5;
                    _attributsMoyens.Attribut_regularite /= 5;
                    _attributsMoyens.Attribut_sang_froid /= 5;
                    _attributsMoyens.Attribut_tir_interieur /= 5;
                    _attributsMoyens.Attribut_vitesse /= 5;

                    // Divides the sum of the five ratings by 5: players rated 14, 13, 12, 12 and 9
                    // give 60 / 5 = 12.
                    moyennesEquipes[i] /= 5;
                }

                // En dessous de 12, les joueurs sont vraiment trops mauvais, il faut que les faibles équipes soit castées par les bonnes ! Bonus aux équipes faibles c'est la note de moins de 12 que l'on considère
                double note_considere_comme_correct = 12;

                // Si match MELTANIA, on est un peu plus sévère
                if (LibCONSTANTES.Competitions.Clubs.MELTANIA_CONSTANTES.IDT_EQUIPES.Contains(_matchParent.ObjetMatch.EquipeHome))
                {
                    // The MELTANIA check looks only at the home team. A higher threshold means more
                    // teams count as weak and get scaled.
                    note_considere_comme_correct = 12.5;
                }

                // The branches cover team 0 at or above the threshold (with team 1 below or also
                // above), team 0 below with team 1 above, and both below. In each case the
                // coefficient is the note a team should play at divided by its real average, so
                // RetournerLaNoteModifiee turns a note equal to that average into the target note.
                if (moyennesEquipes[0] >= note_considere_comme_correct)
                {
                    if (moyennesEquipes[1] < note_considere_comme_correct) // On assure les mauvaises équipes ==> ça va plus vite pour elles ==> Elles font moins d'erreurs et marquent plus
                    {
                        // The stronger team 0 keeps its notes; only team 1 is rescaled here, in
                        // practice mostly upward.
                        coefficientsTricheNotes[0] = 1; // On conserve

                        // On diminue fortement l'autre équipe
                        if (Math.Abs(moyennesEquipes[0] - moyennesEquipes[1]) > 2)
                        {
                            // Gap over 2: team 1 is lifted to play at team 0's average minus 2.
                            // Example: 14 against 10 gives (14 - 2) / 10 = 1.2, so a 10 becomes
                            // 12.
                            double n = moyennesEquipes[0] - 2;
                            coefficientsTricheNotes[1] = n / moyennesEquipes[1];
                        }
                        else if (Math.Abs(moyennesEquipes[0] - moyennesEquipes[1]) > 1.1)
                        {
                            // Gap over 1.1 and up to 2: team 1 plays at team 0's average minus
                            // 1.1. Example: 12.5 against 11 gives 11.4 / 11 ≈ 1.036.
                            double n = moyennesEquipes[0] - 1.1;
                            coefficientsTricheNotes[1] = n / moyennesEquipes[1];
                        }
                        else
                        {
                            // Gap of 1.1 or less: the target is the threshold minus the gap, which
                            // can push team 1 below 1. Example with threshold 12: 12.2 against
                            // 11.5 gives (12 - 0.7) / 11.5 ≈ 0.983.
                            coefficientsTricheNotes[1] = (note_considere_comme_correct - (moyennesEquipes[0] - moyennesEquipes[1])) / moyennesEquipes[1];
                        }
                    }
                    else
                    {
                        // Both teams at or above the threshold: the weaker one is lifted toward
                        // the stronger with the same 2 and 1.1 steps, and a gap of 1.1 or less
                        // leaves both at 1.
                        if (moyennesEquipes[0] > moyennesEquipes[1]) // On assure la plus forte légèrement
                        {
                            if (Math.Abs(moyennesEquipes[0] - moyennesEquipes[1]) > 2)
                            {
                                double n = moyennesEquipes[0] - 2;
                                // Example: 15 against 12.5 gives (15 - 2) / 12.5 = 1.04 for team
                                // 1.
                                coefficientsTricheNotes[1] = n / moyennesEquipes[1];
                                coefficientsTricheNotes[0] = 1;
                            }
                            else if (Math.Abs(moyennesEquipes[0] - moyennesEquipes[1]) > 1.1)
                            {
                                double n = moyennesEquipes[0] - 1.1;
                                coefficientsTricheNotes[1] = n / moyennesEquipes[1];
                                coefficientsTricheNotes[0] = 1;
                            }
                            else
                            {
                                coefficientsTricheNotes[0] = 1;
                                coefficientsTricheNotes[1] = 1;
                                // On ne touche rien du tout
                            }
                        }
                        else
                        {
                            // Equal averages land in this branch with a gap of 0 and keep both
                            // coefficients at 1.
                            if (Math.Abs(moyennesEquipes[1] - moyennesEquipes[0]) > 2)
                            {
                                double n = moyennesEquipes[1] - 2;
                                // Mirror of the branch above with team 0 as the weaker side: 13
                                // against 16 gives (16 - 2) / 13 ≈ 1.077 for team 0.
                                coefficientsTricheNotes[0] = n / moyennesEquipes[0];
                                coefficientsTricheNotes[1] = 1;
                            }
                            else if (Math.Abs(moyennesEquipes[1] - moyennesEquipes[0]) > 1.1)
                            {
                                double n = moyennesEquipes[1] - 1.1;
                                coefficientsTricheNotes[0] = n / moyennesEquipes[0];
                                coefficientsTricheNotes[1] = 1;
                            }
                            else
                            {
                                coefficientsTricheNotes[1] = 1;
                                coefficientsTricheNotes[0] = 1;
                            }
                        }
                    }
                }
                else if (moyennesEquipes[0] < note_considere_comme_correct && moyennesEquipes[1] >= note_considere_comme_correct)
                {
                    // Mirror of the first case: team 1 is the strong side and keeps 1, and team 0
                    // is scaled with the same 2 and 1.1 steps.
                    coefficientsTricheNotes[1] = 1; // On conserve

                    // On diminue fortement l'autre équipe
                    if (Math.Abs(moyennesEquipes[1] - moyennesEquipes[0]) > 2)
                    {
                        double n = moyennesEquipes[1] - 2;
                        coefficientsTricheNotes[0] = n / moyennesEquipes[0];
                    }
                    else if (Math.Abs(moyennesEquipes[1] - moyennesEquipes[0]) > 1.1)
                    {
                        double n = moyennesEquipes[1] - 1.1;
                        coefficientsTricheNotes[0] = n / moyennesEquipes[0];
                    }
                    else
                    {
                        // Example with threshold 12: team 1 at 12.4 and team 0 at 11.8 give (12 -
                        // 0.6) / 11.8 ≈ 0.966.
                        coefficientsTricheNotes[0] = (note_considere_comme_correct - (moyennesEquipes[1] - moyennesEquipes[0])) / moyennesEquipes[0];
                    }
                }
                else
                {
                    // Reaching this else means both averages are under the threshold, so this test
                    // holds. Both teams are then lifted, the stronger one to the threshold itself.
                    if (moyennesEquipes[0] < note_considere_comme_correct && moyennesEquipes[1] < note_considere_comme_correct) // Chacun ses problèmes
                    {
                        if (moyennesEquipes[0] > moyennesEquipes[1]) // Chacun ses problèmes
                        {
                            // A gap over 1 keeps the order but sets the gap to exactly 1. With
                            // threshold 12, averages of 11 and 9 give 12 / 11 ≈ 1.091 for team 0
                            // and 11 / 9 ≈ 1.222 for team 1, that is, notes of 12 and 11.
                            if (Math.Abs(moyennesEquipes[0] - moyennesEquipes[1]) > 1)
                            {
                                double n = note_considere_comme_correct - 1;

                                coefficientsTricheNotes[1] = n / moyennesEquipes[1];
                                coefficientsTricheNotes[0] = note_considere_comme_correct / moyennesEquipes[0];
                            }
                            else
                            {
                                // A gap of 1 or less keeps the real gap: 11 against 10.5 gives 12
                                // / 11 for team 0 and 11.5 / 10.5 ≈ 1.095 for team 1.
                                coefficientsTricheNotes[0] = note_considere_comme_correct / moyennesEquipes[0];
                                coefficientsTricheNotes[1] = (note_considere_comme_correct - (moyennesEquipes[0] - moyennesEquipes[1])) / moyennesEquipes[1];
                            }
                        }
                        else
                        {
                            // Also taken when both averages are equal: the gap is then 0 and both
                            // teams are scaled to exactly the threshold.
                            if (Math.Abs(moyennesEquipes[1] - moyennesEquipes[0]) > 1)
                            {
                                double n = note_considere_comme_correct - 1;

                                coefficientsTricheNotes[0] = n / moyennesEquipes[0];
                                coefficientsTricheNotes[1] = note_considere_comme_correct / moyennesEquipes[1];
                            }
                            else
                            {
                                coefficientsTricheNotes[0] = (note_considere_comme_correct - (moyennesEquipes[1] - moyennesEquipes[0])) / moyennesEquipes[0];
                                coefficientsTricheNotes[1] = note_considere_comme_correct / moyennesEquipes[1];
                            }
                        }
                    }
                }

                // Facteur aléatoire ==> pour avantager ou désavantager l'une des équipes ==> car si notes perdants == notes gagnants ==> pas de surprise possible ==> joueurs au rendement <== Les gros jouent moins bien qu'ils sont sur. Pareil pour les mauvais
                if (_matchParent.Aleatoire.Next(0, 4) == 1)
                {
                    // Next(0, 4) returns 0 to 3. One call in four multiplies team 0's coefficient
                    // by 1.04, and the rest multiply it by 1.02 in the else branch. Team 1's
                    // coefficient is never changed here, so team 0 always ends at least 2% above
                    // the value chosen above: a coefficient of 1 becomes 1.04 or 1.02.
                    coefficientsTricheNotes[0] = coefficientsTricheNotes[0] * 1.04;
                }
                else
                {
                    coefficientsTricheNotes[0] = coefficientsTricheNotes[0] * 1.02;
                }
            }
            catch (Exception ex)
            {
                // The method stops at the failing step, so coefficientsTricheNotes keeps whatever
                // was assigned before the exception.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(CalculerLesMoyennesDesEquipes)));
            }
        }

        #endregion


        #region public bool UneBlessureEstElleInterdite(byte rangEquipeDuJoueurConcerne)

        /// <summary>
        /// Counts every player of the team, not just five, whose Blesse is anything other than
        /// JoueurBlesse.NON. One injured player returns false; a second makes it true. There is no
        /// handler, so a rank outside the team array throws to the caller.
        /// </summary>
        public bool UneBlessureEstElleInterdite(byte rangEquipeDuJoueurConcerne)
        {
            int nbBlesses = 0;

            for (int i = 0; i < _matchParent.Equipes[rangEquipeDuJoueurConcerne].NbJoueur; i++)
            {
                if (_matchParent.Equipes[rangEquipeDuJoueurConcerne].Joueurs[i].Blesse != JoueurBlesse.NON)
                {
                    nbBlesses++;
                }
            }

            return nbBlesses >= 2;
        }

        #endregion


        #region public double RetournerLaNoteModifiee(int rang_equipe, double note)

        /// <summary>
        /// No bounds or null handling: requires InitialiserLesCoefficients first and a rank of 0 or
        /// 1. Example: coefficient 1.224 and note 10 give 12.24.
        /// </summary>
        public double RetournerLaNoteModifiee(int rang_equipe, double note)
        {
            return coefficientsTricheNotes[rang_equipe] * note;
        }

        #endregion



        #region public void AjouterUneAction(int rangEquipe, int tempsEcoule, CoefficientLastActionType _typeAction)

        /// <summary>
        /// The times stored here are later compared with Score.TempsEcoule by the foul and block
        /// checks, so they must use the same clock and unit.
        /// </summary>
        public void AjouterUneAction(int rangEquipe, int tempsEcoule, CoefficientLastActionType _typeAction)
        {
            try
            {
                // A rank other than 0 or 1 throws inside the try and is only logged, so the action
                // is not recorded.
                DernieresActions[rangEquipe].Add(new CoefficientLastAction(tempsEcoule, _typeAction));
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(AjouterUneAction)));
            }
        }

        #endregion



        #region public bool UnTirReussiEstIlNecessaire(ReqFaitTonBoulotJoueur req)

        /// <summary>
        /// Decides whether the shot in the request should be forced in. Three triggers are tried in
        /// order, and a success then passes a fatigue and morale filter that can cancel it; the
        /// result stays false if nothing triggers.
        /// </summary>
        public bool UnTirReussiEstIlNecessaire(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req)
        {
            bool retour = false;

            try
            {
                // First trigger: after the first quarter, a team hitting 30% or less of its
                // two-pointers gets a coin flip, since Next(0, 2) returns 0 or 1.
                if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats._Pourcentage2pts <= 30 && req.Parent.Score.QuartTempsActuel > 1 && _matchParent.Aleatoire.Next(0, 2) == 1)
                {
                    retour = true;
                }
                else
                {
                    // Soit on rattrape, soit on sécurise
                    int point_diff = req.Parent.Score.GetPoints(req.RangEquipeDuJoueurConcerne) - req.Parent.Score.GetPoints(Match.GetEquipeAutre(req.RangEquipeDuJoueurConcerne));

                    // Second trigger: point_diff is the team's own score minus the other team's,
                    // so it is negative when trailing. A deficit of more than 14, 20, 25 or 30
                    // points in quarters 1 to 4 gives a coin flip; for example, 50 to 66 in
                    // quarter 1 gives -16. Only the branch for the current quarter can match.
                    if (req.Parent.Score.QuartTempsActuel == 1 && point_diff < -14 && _matchParent.Aleatoire.Next(0, 2) == 1) { retour = true; }
                    else if (req.Parent.Score.QuartTempsActuel == 2 && point_diff < -20 && _matchParent.Aleatoire.Next(0, 2) == 1) { retour = true; }
                    else if (req.Parent.Score.QuartTempsActuel == 3 && point_diff < -25 && _matchParent.Aleatoire.Next(0, 2) == 1) { retour = true; }
                    else if (req.Parent.Score.QuartTempsActuel == 4 && point_diff < -30 && _matchParent.Aleatoire.Next(0, 2) == 1) { retour = true; }

                    if (!retour)
                    {
                        // Derniere minute, si pas encore bcp de points, on tire
                        int bonusProlongation = 0;
                        // Adds 8 to the points target whenever the match's competition id equals
                        // Competition.Championnat_MELTANIA_ID, whatever the period.
                        if(_matchParent.ObjetMatch.IdCompetition == Competition.Championnat_MELTANIA_ID)
                        {
                            bonusProlongation = 8; // En prolongations, on sera moins pressé de tirer
                        }

                        int lee = 0;
                        // The targets grow through the game: 20 points in quarter 2, 35 in quarter
                        // 3 and 50 in quarter 4. Quarter 1, and any other number, leaves lee at 0,
                        // which turns this trigger off.
                        switch (_matchParent.Score.QuartTempsActuel)
	                    {
                            case 2:
                                lee = 20;
                                break;
                            case 3:
                                lee = 35;
                                break;
                            case 4:
                                lee = 50;
                                break;
                            default:
                                break;
	                    }

                        if (lee > 0)
                        {
                            lee += bonusProlongation;
                       
                            int pts = req.Parent.Score.GetPoints(req.RangEquipeDuJoueurConcerne);

                            // Third trigger: with QuartTempsTime under 70000 and the team short of
                            // lee, one draw in three succeeds. Example: quarter 3 in that
                            // competition gives 35 + 8 = 43, so a team on 30 points qualifies.
                            if (req.Parent.Score.QuartTempsTime < 70000 && pts < lee && req.Parent.Aleatoire.Next(0, 3) == 1)
                            {
                                retour = true;
                            }
                        }
                    }
                }

                // Fatigue filter. When a draw in one else-if fails, the next else-if makes its own
                // draw, so the odds stack. Fatigue under 20 always cancels, 30 cancels with chance
                // 1/2 + 1/2 × 1/3 = 2/3, 50 with 1/3, and 55 or more never cancels.
                if (retour)
                {
                    // Correspondance avec la fatigue & le moral
                    if (req.JoueurConcerne.Fatigue < 20)
                    {
                        retour = false;
                    }
                    else if (req.JoueurConcerne.Fatigue < 40 && req.Parent.Aleatoire.Next(0, 2) == 1)
                    {
                        retour = false;
                    }
                    else if (req.JoueurConcerne.Fatigue < 55 && req.Parent.Aleatoire.Next(0, 3) == 1)
                    {
                        retour = false;
                    }

                    // The morale filter runs only if fatigue kept the shot. Morale under 10 always
                    // cancels, 20 cancels with chance 1/2 + 1/2 × 1/4 = 5/8, and 45 or more never
                    // cancels.
                    if (retour)
                    {
                        if (req.JoueurConcerne.Moral < 10)
                        {
                            retour = false;
                        }
                        else if (req.JoueurConcerne.Moral < 30 && req.Parent.Aleatoire.Next(0, 2) == 1)
                        {
                            retour = false;
                        }
                        else if (req.JoueurConcerne.Moral < 45 && req.Parent.Aleatoire.Next(0, 4) == 1)
                        {
                            retour = false;
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(UnTirReussiEstIlNecessaire)));
            }

            // Returns false when an exception was logged before retour was set; otherwise returns
            // the filtered decision.
            return retour;
        }

        #endregion


        #region public bool UnTirRateEstIlNecessaire(ReqFaitTonBoulotJoueur req)

        /// <summary>
        /// Forces a miss only for a team above 70% on two-pointers after the first quarter, on a
        /// coin flip, and only when the shooter has Moral under 90 or Fatigue under 50. A player
        /// with 95 morale and 60 fatigue is never forced to miss.
        /// </summary>
        public bool UnTirRateEstIlNecessaire(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req)
        {
            bool retour = false;

            try
            {
                if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats._Pourcentage2pts > 70 && req.Parent.Score.QuartTempsActuel > 1 && req.Parent.Aleatoire.Next(0, 2) == 1)
                {
                    if (req.JoueurConcerne.Moral < 90 || req.JoueurConcerne.Fatigue < 50)
                    { // Uniquement quand les joueurs sont fatigués ou moins motivés
                        retour = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(UnTirRateEstIlNecessaire)));
            }

            return retour;
        }

        #endregion


        #region public bool UnLfReussiEstIlNecessaire(MatchJoue _parent, int rang_equipe_tireur)

        /// <summary>
        /// No random draw: a team at 50% or worse on free throws after at least 10 attempts
        /// (LfTentes over 9) always gets the next one forced in. Reads the passed _parent rather
        /// than the stored match.
        /// </summary>
        public bool UnLfReussiEstIlNecessaire(MatchJoue _parent, int rang_equipe_tireur)
        {
            bool retour = false;

            try
            {
                if (_parent.Equipes[rang_equipe_tireur].Stats._PourcentageLf <= 50 && _parent.Equipes[rang_equipe_tireur].Stats.LfTentes > 9)
                {
                    retour = true;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(UnLfReussiEstIlNecessaire)));
            }

            return retour;
        }

        #endregion


        #region public bool UnLfRateEstIlNecessaire(MatchJoue _parent, int rang_equipe_tireur)

        /// <summary>
        /// Forces a free-throw miss only above 95% after at least 16 attempts, and then only on a
        /// coin flip drawn from the stored match's Aleatoire.
        /// </summary>
        public bool UnLfRateEstIlNecessaire(MatchJoue _parent, int rang_equipe_tireur)
        {
            bool retour = false;

            try
            {
                if (_parent.Equipes[rang_equipe_tireur].Stats._PourcentageLf > 95 && _parent.Equipes[rang_equipe_tireur].Stats.LfTentes > 15 && _matchParent.Aleatoire.Next(0, 2) == 1)
                {
                    retour = true;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(UnLfRateEstIlNecessaire)));
            }

            return retour;
        }

        #endregion



        #region public bool UneFauteEstElleNecessaire(ReqFaitTonBoulotJoueur req)

        /// <summary>
        /// Asks a team to foul while it has few fouls in the period. FauteMax equal to 6 raises
        /// both limits by one.
        /// </summary>
        public bool UneFauteEstElleNecessaire(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req)
        {
            bool retour = false;

            try
            {
                int boost = 0;
                if (req.Parent.Score.FauteMax == 6)
                {
                    boost = 1;
                }

                // Checked in order: QuartTempsTime under 120000 with fewer than 2 + boost fouls,
                // otherwise under 240000 with fewer than 1 + boost. Example with FauteMax 5: at
                // 100000, one foul qualifies; at 200000, only zero fouls does.
                if (req.Parent.Score.QuartTempsTime < 120000 && req.Parent.Score.GetFautes(req.RangEquipeDuJoueurConcerne) < 2 + boost)
                {
                    retour = true;
                }
                else if (req.Parent.Score.QuartTempsTime < 240000 && req.Parent.Score.GetFautes(req.RangEquipeDuJoueurConcerne) < 1 + boost)
                {
                    retour = true;
                }
                
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(UneFauteEstElleNecessaire)));
            }

            return retour;
        }

        #endregion


        #region public bool UneFauteEstElleInterdite(ReqFaitTonBoulotJoueur req)

        /// <summary>
        /// Bans a foul when the team's foul count passes a per-quarter cap, or when the team fouled
        /// very recently. A player with Fatigue under 15 lifts either ban.
        /// </summary>
        public bool UneFauteEstElleInterdite(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req)
        {
            bool retour = false;

            try
            {
                int boost = 0;
                if (req.Parent.Score.FauteMax == 6)
                {
                    boost = 1;
                }

                // The caps are 7, 7, 8 and 9 for quarters 1 to 4, plus 1 when FauteMax is 6, and
                // the ban needs more fouls than the cap. For example, 10 fouls in quarter 3 with
                // FauteMax 6 (cap 9) is a ban.
                if (req.Parent.Score.QuartTempsActuel == 1 && req.Parent.Score.GetFautes(req.RangEquipeDuJoueurConcerne) > 7 + boost)
                {
                    retour = true;
                }
                else if (req.Parent.Score.QuartTempsActuel == 2 && req.Parent.Score.GetFautes(req.RangEquipeDuJoueurConcerne) > 7 + boost)
                {
                    retour = true;
                }
                else if (req.Parent.Score.QuartTempsActuel == 3 && req.Parent.Score.GetFautes(req.RangEquipeDuJoueurConcerne) > 8 + boost)
                {
                    retour = true;
                }
                else if (req.Parent.Score.QuartTempsActuel == 4 && req.Parent.Score.GetFautes(req.RangEquipeDuJoueurConcerne) > 9 + boost)
                {
                    retour = true;
                }
                else // Pas assez de fautes ==> les équipes ne font que des fautes
                {
                    // 0 stands for no foul found. The scan from the newest action therefore stops
                    // at the first FAUTE with a non-zero time, and a foul logged at time 0 counts
                    // as none.
                    int dernier_temps_de_jeu = 0;

                    if (DernieresActions[req.RangEquipeDuJoueurConcerne].Count > 0)
                    {
                        for (int i = DernieresActions[req.RangEquipeDuJoueurConcerne].Count - 1; i >= 0 && dernier_temps_de_jeu == 0; i--)
                        {
                            if (DernieresActions[req.RangEquipeDuJoueurConcerne][i].Type == CoefficientLastActionType.FAUTE){
                                dernier_temps_de_jeu = DernieresActions[req.RangEquipeDuJoueurConcerne][i].TempsEcoule;
                            }
                        }
                    }

                    // Example: with the last foul at 300000 and TempsEcoule at 320000, the gap is
                    // 20000, under 25000, so a ban. At 330000 the gap is 30000 and a coin flip
                    // decides; from a gap of 40000 on there is no ban.
                    if (dernier_temps_de_jeu > 0 && req.Parent.Score.TempsEcoule - dernier_temps_de_jeu < 25000) { retour = true; } // Faute dans les 25 dernières secondes ==> pas de nouvelle faute
                    else if (dernier_temps_de_jeu > 0 && req.Parent.Score.TempsEcoule - dernier_temps_de_jeu < 40000 && req.Parent.Aleatoire.Next(0, 2) == 1) { retour = true; } // Faute dans les 40 dernières secondes ==> une chance sur deux
                }

                // This lift applies to quarter-cap bans as well as recency bans.
                if (retour)
                {
                    // Correspondance avec la fatigue & le moral
                    if(req.JoueurConcerne.Fatigue < 15) {
                        retour = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(UneFauteEstElleInterdite)));
            }

            return retour;
        }

        #endregion




        #region public bool UneInterceptionEstElleNecessaire(ReqFaitTonBoulotJoueur req)

        public bool UneInterceptionEstElleNecessaire(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req)
        {
            bool retour = false;

            try
            {
                if (req.Parent.Score.QuartTempsActuel == 1 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 2)) { }
                else if (req.Parent.Score.QuartTempsActuel == 2 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 4)) { }
                else if (req.Parent.Score.QuartTempsActuel == 3 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 6)) { }
                else if (req.Parent.Score.QuartTempsActuel == 4 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 8)) { }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(UneInterceptionEstElleNecessaire)));
            }

            return retour;
        }

        #endregion


        #region public bool UneInterceptionEstElleInterdite(ReqFaitTonBoulotJoueur req)

        /// <summary>
        /// Bans a steal once the team's cumulative Interceptions exceed 5, 10, 15 or 20 in quarters
        /// 1 to 4; other quarter numbers never ban. Example: 11 steals in quarter 2 is a ban, 10 is
        /// not.
        /// </summary>
        public bool UneInterceptionEstElleInterdite(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req)
        {
            bool retour = false;

            try
            {
                if (req.Parent.Score.QuartTempsActuel == 1 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 5)) { retour = true; }
                else if (req.Parent.Score.QuartTempsActuel == 2 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 10)) { retour = true; }
                else if (req.Parent.Score.QuartTempsActuel == 3 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 15)) { retour = true; }
                else if (req.Parent.Score.QuartTempsActuel == 4 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 20)) { retour = true; }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(UneInterceptionEstElleInterdite)));
            }

            return retour;
        }

        #endregion




        #region public bool UnContreEstIlNecessaire(ReqFaitTonBoulotJoueur req)

        /// <summary>
        /// May force a block for a team with few blocks and none for a long time. Only a team at or
        /// under the quarter's count (2, 3, 4 and 4 for quarters 1 to 4) gets past these branches;
        /// a team above it matches a branch that leaves false.
        /// </summary>
        public bool UnContreEstIlNecessaire(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req)
        {
            bool retour = false;

            try
            {
                if (req.Parent.Score.QuartTempsActuel == 1 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 2)) { }
                else if (req.Parent.Score.QuartTempsActuel == 2 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 3)) { }
                else if (req.Parent.Score.QuartTempsActuel == 3 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 4)) { }
                else if (req.Parent.Score.QuartTempsActuel == 4 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 4)) { }
                else
                {
                    // Holds the time of the newest CONTRE in the team's action list, or 0 when
                    // there is none, so with no block yet the test compares the total elapsed
                    // time.
                    int dernier_contre = 0;

                    if (DernieresActions[req.RangEquipeDuJoueurConcerne].Count > 0)
                    {
                        for (int i = DernieresActions[req.RangEquipeDuJoueurConcerne].Count - 1; i >= 0 && dernier_contre == 0; i--)
                        {
                            if (DernieresActions[req.RangEquipeDuJoueurConcerne][i].Type == CoefficientLastActionType.CONTRE)
                            {
                                dernier_contre = DernieresActions[req.RangEquipeDuJoueurConcerne][i].TempsEcoule;
                            }
                        }
                    }

                    // Example: with no block yet and TempsEcoule at 400000, the time exceeds
                    // 350000, and Next(0, 20) returning 15 gives a 1 in 20 chance.
                    if (dernier_contre >= 0 && req.Parent.Score.TempsEcoule - dernier_contre > 350000)
                    { // Sinon on teste
                        if (req.Parent.Aleatoire.Next(0, 20) == 15) { retour = true; } // Pas de contre depuis 350 sec
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(UnContreEstIlNecessaire)));
            }

            return retour;
        }

        #endregion


        #region public bool UnContreEstIlInterdit(ReqFaitTonBoulotJoueur req)

        /// <summary>
        /// Bans a block once cumulative Contres exceed 3, 5, 7 or 9 in quarters 1 to 4; other
        /// quarter numbers never ban.
        /// </summary>
        public bool UnContreEstIlInterdit(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req)
        {
            bool retour = false;

            try
            {
                if (req.Parent.Score.QuartTempsActuel == 1 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 3)) { retour = true; }
                else if (req.Parent.Score.QuartTempsActuel == 2 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 5)) { retour = true; }
                else if (req.Parent.Score.QuartTempsActuel == 3 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 7)) { retour = true; }
                else if (req.Parent.Score.QuartTempsActuel == 4 && (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 9)) { retour = true; }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(UnContreEstIlInterdit)));
            }

            return retour;
        }

        #endregion


        #region public bool UnTroisPointsEstIlInterdit(byte rang_equipe)

        /// <summary>
        /// Bans a three-pointer after more than 10, 17, 26 or 35 attempts in quarters 1 to 4, on
        /// draws of 1 in 3, 1 in 3, 1 in 2 and 1 in 3. Other quarters never ban, and there is no
        /// handler, so exceptions reach the caller.
        /// </summary>
        public bool UnTroisPointsEstIlInterdit(byte rang_equipe)
        {
            bool retour = false;

            switch (_matchParent.Score.QuartTempsActuel)
            {
                case 1:
                    retour = _matchParent.Equipes[rang_equipe].Stats.TroisPtsTente > 10 && _matchParent.Aleatoire.Next(0, 3) == 1;
                    break;
                case 2:
                    retour = _matchParent.Equipes[rang_equipe].Stats.TroisPtsTente > 17 && _matchParent.Aleatoire.Next(0, 3) == 1;
                    break;
                case 3:
                    retour = _matchParent.Equipes[rang_equipe].Stats.TroisPtsTente > 26 && _matchParent.Aleatoire.Next(0, 2) == 1;
                    break;
                case 4:
                    retour = _matchParent.Equipes[rang_equipe].Stats.TroisPtsTente > 35 && _matchParent.Aleatoire.Next(0, 3) == 1;
                    break;
            }

            return retour;
        }

        #endregion




        #region public bool UnePossessionLongueEstElleNecessaire(byte rang_equipe)

        /// <summary>
        /// Asks for a long possession when the team has already shot more than its share of
        /// TirsMaximum. The share follows the current period as a fraction of NombreDeQuartsTemps,
        /// and QuartTempsTime compared with QuartTempsDureeMax picks the time window.
        /// </summary>
        public bool UnePossessionLongueEstElleNecessaire(byte rang_equipe)
        {
            bool retour = false;

            try
            {
                double nombre_tirs_ideal = _matchParent.Score.InfosSurLesTirs.TirsMaximum;
                int nb_tirs_actuel = _matchParent.Equipes[rang_equipe].Stats.TirsTentes;

                // These are integer divisions. With 4 periods, quarter 1 takes 1/4 of the maximum,
                // quarter 2 half and quarter 3 three quarters. Quarter 4, or any period matching
                // none, sets 0, which turns the check off. Example: TirsMaximum 80 in quarter 2
                // gives 40.
                if (_matchParent.Score.QuartTempsActuel == _matchParent.Score.NombreDeQuartsTemps / 4)
                {
                    nombre_tirs_ideal = nombre_tirs_ideal / 4;
                }
                else if (_matchParent.Score.QuartTempsActuel == _matchParent.Score.NombreDeQuartsTemps / 2)
                {
                    nombre_tirs_ideal = nombre_tirs_ideal / 2;
                }
                else if (_matchParent.Score.QuartTempsActuel == (_matchParent.Score.NombreDeQuartsTemps * 3) / 4)
                {
                    nombre_tirs_ideal = (nombre_tirs_ideal * 3) / 4;
                }
                else
                {
                    nombre_tirs_ideal = 0;
                }

                if (nombre_tirs_ideal > 0)
                {
                    // With QuartTempsDureeMax 10, the full share applies before 150000, half the
                    // share applies from 300000 on, and nothing is asked in between. Example: with
                    // a share of 40, 45 shots before 150000 asks for a long possession; after
                    // 300000 the bar drops to 20.
                    if (_matchParent.Score.QuartTempsTime < _matchParent.Score.QuartTempsDureeMax * 15000)
                    {
                        if (nb_tirs_actuel > nombre_tirs_ideal)
                        {
                            retour = true;
                        }
                    }
                    else if (_matchParent.Score.QuartTempsTime >= _matchParent.Score.QuartTempsDureeMax * 30000)
                    { // Seconde mi-temps ==> moins de tirs
                        nombre_tirs_ideal = nombre_tirs_ideal / 2;
                        if (nb_tirs_actuel > nombre_tirs_ideal)
                        {
                            retour = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(UnePossessionLongueEstElleNecessaire)));
            }

            return retour;
        }

        #endregion


        #region public bool UnePossessionCourteEstElleNecessaire(byte rang_equipe)

        /// <summary>
        /// Mirror of the long-possession check using TirsMinimum: it asks for a short possession
        /// when the team has shot fewer times than its share so far.
        /// </summary>
        public bool UnePossessionCourteEstElleNecessaire(byte rang_equipe)
        {
            bool retour = false;

            try
            {
                double nombre_tirs_ideal = _matchParent.Score.InfosSurLesTirs.TirsMinimum;
                int nb_tirs_actuel = _matchParent.Equipes[rang_equipe].Stats.TirsTentes;

                if (_matchParent.Score.QuartTempsActuel == _matchParent.Score.NombreDeQuartsTemps / 4)
                {
                    nombre_tirs_ideal = nombre_tirs_ideal / 4;
                }
                else if (_matchParent.Score.QuartTempsActuel == _matchParent.Score.NombreDeQuartsTemps / 2)
                {
                    nombre_tirs_ideal = nombre_tirs_ideal / 2;
                }
                else if (_matchParent.Score.QuartTempsActuel == (_matchParent.Score.NombreDeQuartsTemps * 3) / 4)
                {
                    nombre_tirs_ideal = (nombre_tirs_ideal * 3) / 4;
                }
                else
                {
                    nombre_tirs_ideal = 0;
                }

                if (nombre_tirs_ideal > 0)
                {
                    // Unlike the long check, the halved share applies from 15000 ×
                    // QuartTempsDureeMax up to 30000 × QuartTempsDureeMax, and nothing is asked
                    // after that. Example with TirsMinimum 60 in quarter 2 and QuartTempsDureeMax
                    // 10: the share is 30, so 25 shots before 150000 asks for a short possession,
                    // and between 150000 and 300000 the bar is 15.
                    if (_matchParent.Score.QuartTempsTime < _matchParent.Score.QuartTempsDureeMax * 15000)
                    {
                        if (nb_tirs_actuel < nombre_tirs_ideal)
                        {
                            retour = true;
                        }
                    }
                    else if (_matchParent.Score.QuartTempsTime < _matchParent.Score.QuartTempsDureeMax * 30000)
                    { // Seconde mi-temps ==> moins de tirs
                        nombre_tirs_ideal = nombre_tirs_ideal / 2;
                        if (nb_tirs_actuel < nombre_tirs_ideal)
                        {
                            retour = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(UnePossessionCourteEstElleNecessaire)));
            }

            return retour;
        }

        #endregion



        #endregion
    }
}
