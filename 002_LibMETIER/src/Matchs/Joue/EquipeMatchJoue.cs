/*
 * Represents one side in a match being played: the roster with its on-court five at ranks 0 to 4,
 * the coach, shirt colours and tactical settings, plus running aggregates. Player lookups
 * translate between player ids, list ranks and defensive posts numbered 1 to 5, and
 * VerifierDefense keeps those posts distinct among the five. Changing TypeDefense calls back into
 * the parent match to recompute which systems the other team may use. Statistics, evaluation and
 * averages are rebuilt by summing over the first NbJoueur players, and most methods report
 * failures to Monitoring instead of propagating them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LibTRANSVERSE;

using UnityEngine;

using LibTRANSVERSE.Helper;

using LibMETIER.Coachs;
using LibMETIER.Equipes;
using LibMETIER.Systemes;
using LibMETIER.Statistiques;
using LibMETIER.Matchs.Joue.Coachs;

namespace LibMETIER.Matchs.Joue
{
    public class EquipeMatchJoue : EquipeMatch 
    {
        public MatchJoue MatchParent;

        /// <summary>
        /// Shirt colours are excluded from serialization and start as white.
        /// </summary>
        [System.NonSerialized]
        Color _couleurMaillot = Color.white;
        [System.NonSerialized]
        Color _couleurMaillot2 = Color.white;

        public Color CouleurMaillot
        {
            get { return _couleurMaillot; }
            set { _couleurMaillot = value; }
        }

        public Color CouleurMaillot2
        {
            get { return _couleurMaillot2; }
            set { _couleurMaillot2 = value; }
        }

        public List<JoueurMatchJoue> Joueurs;

        CoachMatchJoue _objetCoach;

        public CoachMatchJoue Coach
        {
            get { return _objetCoach; }
            set { _objetCoach = value; }
        }

        public int AvanceMax;

        int _type_formation;
        int _pressing;
        int _distanceTirs;
        byte _dureePossession=1;
        byte _typeDefense;

        bool _FaireUneFauteDirectement;
        bool _couperLesContreAttaques;

        public int Type_formation
        {
            get { return _type_formation; }
            set { _type_formation = value; }
        }
        public int Pressing
        {
            get { return _pressing; }
            set { _pressing = value; }
        }
        public int DistanceTirs
        {
            get { return _distanceTirs; }
            set { _distanceTirs = value; }
        }

        public byte DureePossession
        {
            get { return _dureePossession; }
            set { _dureePossession = value; }
        }

        public byte TypeDefense
        {
            get { return _typeDefense; }
            set { _typeDefense = value;
            // The recompute targets the other team. It is skipped while this team is not yet
            // stored in MatchParent.Equipes, so MatchParent and RangEquipe must be set before this
            // setter runs.
            if (MatchParent.Equipes[(int)this.RangEquipe] != null)
                    MatchParent.DeterminerLesSystemesPossibles(Match.GetEquipeAutre(RangEquipe),_typeDefense);
            }
        }

        public bool FaireUneFauteDirectement
        {
            get { return _FaireUneFauteDirectement; }
            set { _FaireUneFauteDirectement = value; }
        }

        public bool CouperLesContreAttaques
        {
            get { return _couperLesContreAttaques; }
            set { _couperLesContreAttaques = value; }
        }

        /// DEBUT : Parametres d efficacite
        /// 
        public double Moyennej;
        public double Moyenne5;

        public ArrayList DernieresAction = new ArrayList();
        public ArrayList ActionQuand = new ArrayList();

        public int DernierChangementDefense;
        public int DernierChangementAgressivite;
        public int PasserToutTerrain;
        public int DernierChangementPossession;

        public int DernierTempsMort;

        public ArrayList DerniersTirsReussis = new ArrayList();

        /// <summary>
        /// Index of this team in MatchParent.Equipes; TypeDefense uses it to find the opposing
        /// team.
        /// </summary>
        public byte RangEquipe;

        public List<Systeme> listeSystemesPossibles;

        /// FIn : parametres d efficacite pour la comprehension des resultats

        public EquipeMatchJoue(Equipe _equipe, Coach _coach, MatchJoue parent)
            : base(_equipe)
        {            
            listeSystemesPossibles = new List<Systeme>();            
            // Joueurs is left unset by this constructor, so a list must be assigned before
            // AjouterJoueur or any method that loops over players is called.
            this.MatchParent = parent;
            // Without a source coach a default CoachMatchJoue is created; in both cases its
            // nervousness is initialised before the team is used.
            this.Coach = _coach != null ? new LibMETIER.Matchs.Joue.Coachs.CoachMatchJoue(_coach, this) : new LibMETIER.Matchs.Joue.Coachs.CoachMatchJoue();
            this.Coach.InitEnervement();
        }

        public override void CalculerStat()
        {
            try
            {
                // Stats is replaced, then the stats of each player below NbJoueur are added.
                // Players without stats are skipped, and an exception leaves only a partial sum.
                this.Stats = new StatistiquesEquipe();

                for (int i = 0; i < NbJoueur; i++)
                {
                    if (this.Joueurs[i].Stats != null)
                        this.AddStat(this.Joueurs[i].Stats);
                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CalculerStat"));
            }
        }

        public override void CalculerEvaluation(bool victoire)
        {
            // Needs Stats from CalculerStat, since nothing here is inside a try block. Each player
            // evaluates itself first, and the team value is the sum of those evaluations.
            this.Stats.Evaluation = 0;

            for (int i = 0; i < NbJoueur; i++)
            {
                this.Joueurs[i].CalculerEvaluation();
                this.Stats.Evaluation += this.Joueurs[i].Stats.Evaluation;

                if (victoire)
                {
                    // On a win, each player's man-of-the-match score is scaled; for example, 10
                    // becomes 17.5.
                    this.Joueurs[i].Stats.valeurHommeDuMatch *= 1.75;
                }

            }
        }

        public void AjouterTir(int posteDuJoueur, int type)
        {
            // Each call appends an entry, so the list grows with every successful shot recorded.
            LastAction lAc = new LastAction(posteDuJoueur, type);
            this.DerniersTirsReussis.Add(lAc);
        }

        public void VerifierDefense(int id_joueur)
        {
            try
            {
                int pj = 0; // pj correspond a  la position du deuxieme joueur qui assurera ce defenseurPoste
                int rang = -1;

                // Verifier qu'il n y a pas deux joueurs en defenseurPoste == id_joueur
                for (int i = 0; i < this.Joueurs.Count; i++)
                {
                    if (this.Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur == id_joueur)
                    {
                        rang = i;
                    }
                }
                if (rang > -1)
                {
                    // Only the five on court are searched for another player sharing the same
                    // post. If none does, pj stays 0.
                    for (int i = 0; i <= 4; i++)
                    {
                        if (i != rang && this.Joueurs[i].DefenseurPoste == this.Joueurs[rang].DefenseurPoste)
                        {
                            pj = i;
                        }
                    }

                    // Verifier que chaque poste est pris et attribuer au joueur de position pj le defenseurPoste vacant
                    int g = 0;
                    int c = 0;
                    int d = 0;
                    int a = 0;
                    int p = 0;

                    for (int i = 0; i <= 4; i++)
                    {
                        if (this.Joueurs[i].DefenseurPoste == 1)
                            g = 1;
                        if (this.Joueurs[i].DefenseurPoste == 2)
                            c = 1;
                        if (this.Joueurs[i].DefenseurPoste == 3)
                            d = 1;
                        if (this.Joueurs[i].DefenseurPoste == 4)
                            a = 1;
                        if (this.Joueurs[i].DefenseurPoste == 5)
                            p = 1;
                    }

                    // The first vacant post, in the order 1 to 5, is chosen. Example: posts
                    // [1,2,2,4,5] with the checked player at rank 1 give pj = 2 and dp = 3, so
                    // rank 2 moves to post 3.
                    int dp = 0;
                    if (g == 0)
                        dp = 1;
                    else if (c == 0)
                        dp = 2;
                    else if (d == 0)
                        dp = 3;
                    else if (a == 0)
                        dp = 4;
                    else if (p == 0)
                        dp = 5;

                    // Nothing changes for a bench player (rank 5 or more) or when every post is
                    // already held.
                    if (rang < 5 && dp != 0)
                        this.Joueurs[pj].DefenseurPoste = dp;
                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("VerifierDefense"));
            }
        }

        public int RechercherRangJoueurAPartirDeLId(int idj)
        {
            int retour = -1;

            try
            {
                // Returns the first rank whose player has this id, or -1 when none of the first
                // NbJoueur players matches.
                for (int j = 0; j < this.NbJoueur && retour == -1; j++)
                    if (this.Joueurs[j].ObjetJoueur.EtatCivil.IdJoueur == idj)
                        retour = j;

            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherRangJoueurAPartirDeLId"));
            }

            return retour;
        }

        public int RechercherIdJoueurAPartirDuRang(int rang)
        {
            int retour = 0;

            try
            {
                // An out-of-range rank is logged and yields 0 rather than an id.
                retour = this.Joueurs[rang].ObjetJoueur.EtatCivil.IdJoueur;
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherIdJoueurAPartirDuRang"));
            }

            return retour;
        }

        public int RechercherRangJoueurQuiDefendSur(int joueur)
        {
            int retour = -1;

            try
            {
                // The argument is compared with DefenseurPoste, so it is a post number. Only ranks
                // 0 to 4 are searched, and -1 means nobody holds that post.
                for (int i = 0; i < 5 && retour == -1; i++)
                    if (this.Joueurs[i].DefenseurPoste == joueur)
                        retour = i;
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherRangJoueurQuiDefendSur"));
            }

            return retour;
        }

        public void AjouterJoueur(JoueurMatchJoue joueur)
        {
            this.Joueurs.Add(joueur);
        }

        public override string ToString()
        {
            // Falls back to the base text when no Equipe is attached.
            if (ObjetEquipe != null)
                return ObjetEquipe.NomCourtEquipe;
            else
                return base.ToString();
        }

        public override void CalculerMoyenne()
        {
            try
            {
                int i = 0;

                Moyennej = 0d;
                Moyenne5 = 0d;

                for (; i < NbJoueur; i++)
                {
                    Moyennej += this.Joueurs[i].ObjetJoueur.Moyenne;

                    if (i < 5)
                        Moyenne5 += this.Joueurs[i].ObjetJoueur.Moyenne;
                }

                // The division is done in double, so with NbJoueur = 0 Moyennej becomes NaN
                // instead of throwing.
                Moyennej /= this.NbJoueur;
                // Moyenne5 always divides by 5, so three players averaging 60 give 180 / 5 = 36.
                Moyenne5 /= 5;
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CalculerMoyenne"));
            }
        }
    }
}
