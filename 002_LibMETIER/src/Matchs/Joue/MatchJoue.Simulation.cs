/*
 * Drives the tick-by-tick simulation of a played match and the helpers it relies on. SimulerUnTick
 * first checks for expelled or injured court players and runs substitutions. It then loops: the
 * previous action is handled, a time-out or the pending future action may run, and on a quiet tick
 * one of two paths follows. Either every player, referee and coach works one tick with commentary,
 * or, for simulated matches, objectives are advanced in bulk and the clock jumps by their total
 * ticks. The methods share the match's Score (possession, clocks, comments), ActionPrecedente,
 * _actionFuture and the EtatDuMatch code, which each step reads and writes. Around this sit
 * weighted pick lists for shooters and last passes, jersey colour checks, morale calming, and
 * lookups of who holds the ball, live or from recorded states.
 */
using LibCONSTANTES.Joueurs.Aptitudes;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Competitions;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Joue.Coachs;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Statistiques;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Rebonds;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LibMETIER.Matchs.Joue
{
    public partial class MatchJoue : Match
    {
        /// <summary>
        /// Builds team rang_equipe's weighted pick list for the last pass. Each court player index
        /// i (0 to 4) is added once per unit of influence, three times per unit of passing and five
        /// times per unit of collective play. A player with influence 4, passing 2 and collective 3
        /// fills 4 + 6 + 15 = 25 slots. Entries are 0-based ranks, unlike the shooter list.
        /// </summary>
        void CalculerProbabiliteDernierePasse( byte rang_equipe )
        {
            probabilitesDernierePasse[ rang_equipe ] = new List<int>();
            for( int i = 0; i < 5; i++ )
            {
                double att = this.Equipes[ rang_equipe ].Joueurs[ i ].ObjetJoueur.Attributs.Attribut_influence;
                // The loop bound is a double, so a fractional value rounds up in slots: 2.5 gives
                // entries for u = 0, 1 and 2.
                for( int u = 0; u < att; u++ )
                {
                    probabilitesDernierePasse[ rang_equipe ].Add( i );
                }
                att = this.Equipes[ rang_equipe ].Joueurs[ i ].ObjetJoueur.Attributs.Attribut_passe * 3;
                for( int u = 0; u < att; u++ )
                {
                    probabilitesDernierePasse[ rang_equipe ].Add( i );
                }
                att = this.Equipes[ rang_equipe ].Joueurs[ i ].ObjetJoueur.Attributs.Attribut_collectif * 5;
                for( int u = 0; u < att; u++ )
                {
                    probabilitesDernierePasse[ rang_equipe ].Add( i );
                }
            }
            // Ordering by fresh GUIDs shuffles the list, so slots no longer sit grouped by player;
            // a uniform index pick stays weighted either way.
            probabilitesDernierePasse[ rang_equipe ] = probabilitesDernierePasse[ rang_equipe ].OrderBy( u => Guid.NewGuid() ).ToList();
        }

        /// <summary>
        /// Builds the shooter pick list for team rang_equipe with 1-based ranks (i + 1), which
        /// ChercherLeJoueurQuiVaTirer and JoueurAutoriseATirer undo with "- 1". Each call replaces
        /// the previous list.
        /// </summary>
        void CalculerProbabiliteTirer( byte rang_equipe )
        {
            probabilitesJoueurQuiTire[ rang_equipe ] = new List<int>();
            for( int i = 0; i < 5; i++ )
            {
                // The weight is ten times the aptitude average minus 60, floored at 10. An average
                // of 8 gives 20; an average of 6 gives 0 and is raised to 10.
                double att = ( ( this.Equipes[ rang_equipe ].Joueurs[ i ].ObjetJoueur.Aptitudes.Moyenne ) * 10 ) - 60;
                if( att < 10 )
                {
                    att = 10;
                }
                // Next( -5, 15 ) draws from -5 to 14, so after the floor each player still gets at
                // least 5 slots and at most weight + 14. The draw is made anew each time the list
                // is rebuilt.
                att += Aleatoire.Next( -5, 15 );
                for( int u = 0; u < att; u++ )
                {
                    probabilitesJoueurQuiTire[ rang_equipe ].Add( i + 1 );
                }
            }
        }

        /// <summary>
        /// Returns the 1-based rank of the chosen shooter in the team with the ball, or 0 if
        /// anything throws. Callers that index with ret_val - 1 therefore depend on a successful
        /// pick.
        /// </summary>
        int ChercherLeJoueurQuiVaTirer()
        {
            int ret_val = 0;
            try
            {
                byte rang_equipe = GetRangEquipeQuiALaBalle();

                // The list is built lazily: it is computed only when missing or empty, and is
                // otherwise reused for later shots by that team.
                if( probabilitesJoueurQuiTire[ rang_equipe ] == null || probabilitesJoueurQuiTire[ rang_equipe ].Count == 0 )
                {
                    CalculerProbabiliteTirer( rang_equipe );
                }
                // Each slot is drawn uniformly, so a player's chance equals their share of slots:
                // 20 slots out of 80 gives one in four.
                ret_val = probabilitesJoueurQuiTire[ rang_equipe ][ Aleatoire.Next( 0, probabilitesJoueurQuiTire[ rang_equipe ].Count ) ];
                // With a one-in-two chance, a first pick who is neither a center nor an internal
                // player is replaced by a second uniform draw. That draw may land on anyone, the
                // same player included. Inside players always keep their first pick.
                if( Aleatoire.Next( 0, 2 ) == 1 && ( this.Equipes[ rang_equipe ].Joueurs[ ret_val - 1 ].RoleDuJoueur != RoleJoueur.CenterPosition ) && ( this.Equipes[ rang_equipe ].Joueurs[ ret_val - 1 ].RoleDuJoueur != RoleJoueur.InternalPosition ) )
                {
                    ret_val = probabilitesJoueurQuiTire[ rang_equipe ][ Aleatoire.Next( 0, probabilitesJoueurQuiTire[ rang_equipe ].Count ) ];
                }
            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
            return ret_val;
        }

        /// <summary>
        /// Checks the shooter's per-player permission against how the system ends. End type 0 uses
        /// the three-point flag, 1 the two-point flag, 2 the penetration flag and 3 the inside-shot
        /// flag; any other end type returns false. systeme.JoueurQuiTire is a 1-based rank.
        /// </summary>
        bool JoueurAutoriseATirer( Systeme systeme, int rang_equipe )
        {
            bool ret_val = false;
            JoueurMatchJoue j = this.Equipes[ rang_equipe ].Joueurs[ systeme.JoueurQuiTire - 1 ];
            switch( systeme.TypeDeFinDuSysteme )
            {
                case 0:
                    if( j.TroisPtsAutorisation )
                    {
                        ret_val = true;
                    }
                    break;
                case 1:
                    if( j.DeuxptsAutorisation )
                    {
                        ret_val = true;
                    }
                    break;
                case 2:
                    if( j.PenetrationAutorisation )
                    {
                        ret_val = true;
                    }
                    break;
                case 3:
                    if( j.TirInterieurAutorisation )
                    {
                        ret_val = true;
                    }
                    break;
                default:
                    break;
            }

            return ret_val;
        }

        /// <summary>
        /// Picks a system for the attacking team, shaped by the defending team's defence type.
        /// Returns null if the lookup throws.
        /// </summary>
        public Systeme ChercherUnSystemeAAppliquer()
        {
            Systeme ret_val = null;
            try
            {
                //on choisit un systeme en fonction de l'horloge des 24 secondes et du temps qui reste pour faire ce quart-temps
                int horloge = this.Score.Horloge24;
                // The usable time is the smaller of the shot clock and the quarter time left. With
                // 14 on the shot clock and 9 left in the quarter, 9 is passed on.
                if( this.Score.QuartTempsTime < horloge )
                {
                    horloge = this.Score.QuartTempsTime;
                }
                ret_val = ChercherSystemeEnFonctionDuTempsDeLaDefense( horloge, this.Equipes[ GetRangEquipeQuiDefend() ].TypeDefense );
            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
            return ret_val;
        }

        public byte GetRangEquipeQuiALaBalle()
        {
            return this.Score.EquipeQuiPossedeLaBalle;
        }

        /// <summary>
        /// The defending team is always the other rank from Score.EquipeQuiPossedeLaBalle, so both
        /// getters change together whenever possession changes.
        /// </summary>
        public byte GetRangEquipeQuiDefend()
        {
            return Match.GetEquipeAutre( this.Score.EquipeQuiPossedeLaBalle );
        }

        /// <summary>
        /// Returns false as soon as any of the five court players of either team has reached
        /// Score.FauteMax fouls. The "&amp;&amp; ret" in both loop conditions stops the scan at the
        /// first hit. If the scan throws, the value found so far is returned.
        /// </summary>
        bool VerifierExpulses()
        {
            bool ret = true;
            try
            {
                for( int j = 0; j < 2 && ret; j++ )
                {
                    for( int i = 0; i < 5 && ret; i++ )
                    {
                        if( this.Equipes[ j ].Joueurs[ i ].Stats.Fautes >= this.Score.FauteMax )
                        {
                            ret = false;
                        }
                    }
                }
            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
            return ret;
        }

        /// <summary>
        /// Same scan as VerifierExpulses, but a player counts as unable to continue when Blesse is
        /// 2 or more; lower values leave the match running.
        /// </summary>
        bool VerifierBlesses()
        {
            bool ret = true;
            try
            {
                for( int j = 0; j < 2 && ret; j++ )
                {
                    for( int i = 0; i < 5 && ret; i++ )
                    {
                        if( this.Equipes[ j ].Joueurs[ i ].Blesse >= 2 )
                        {
                            ret = false;
                        }
                    }
                }
            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
            return ret;
        }

        /// <summary>
        /// Adds a stat line to the player found by id_joueur and, when stats_equipes is true, to
        /// the team totals as well. Team evaluation is recomputed only for a displayed match, so
        /// simulated matches skip that work on every stat.
        /// </summary>
        public void AjouterStatistiques( StatistiquesJoueur _stats, int rang_equipe, int id_joueur, bool stats_equipes )
        {
            try
            {
                this.Equipes[ rang_equipe ].Joueurs[ this.Equipes[ rang_equipe ].RechercherRangJoueurAPartirDeLId( id_joueur ) ].AddStat( _stats );
                if( stats_equipes )
                {
                    this.Equipes[ rang_equipe ].AddStat( _stats );
                    if( !IsGameSimulated )
                    {
                        Equipes[ rang_equipe ].CalculerEvaluation( false );

                    }

                }
            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
        }

        /// <summary>
        /// Resolves jersey clashes in steps. First team 1 switches to its second jersey, then team
        /// 0 switches too, then team 1 switches back to its first jersey against team 0's second.
        /// Only if all three pairings look alike are both teams forced to blue and red, with white
        /// second jerseys.
        /// </summary>
        public void VerifierMaillot()
        {
            try
            {
                //maillot de l'equipe a l'exterieur
                Color coulmaillot_ext1;
                Color coulmaillot_ext2;

                //on verifie si tout est ok concernant les maillots
                if( CheckIf2ColorsAreSimilar( Equipes[ 0 ].CouleurMaillot, Equipes[ 1 ].CouleurMaillot ) )
                {
                    //on doit echanger les maillots
                    var temp = Equipes[ 1 ].CouleurMaillot;
                    Equipes[ 1 ].CouleurMaillot = Equipes[ 1 ].CouleurMaillot2;
                    Equipes[ 1 ].CouleurMaillot2 = temp;

                    if( CheckIf2ColorsAreSimilar( Equipes[ 0 ].CouleurMaillot, Equipes[ 1 ].CouleurMaillot ) )
                    {
                        //on doit echanger les maillots
                        var temp2 = Equipes[ 0 ].CouleurMaillot;
                        Equipes[ 0 ].CouleurMaillot = Equipes[ 0 ].CouleurMaillot2;
                        Equipes[ 0 ].CouleurMaillot2 = temp2;

                        if( CheckIf2ColorsAreSimilar( Equipes[ 0 ].CouleurMaillot, Equipes[ 1 ].CouleurMaillot ) )
                        {
                            //on doit echanger les maillots
                            var temp3 = Equipes[ 1 ].CouleurMaillot;
                            Equipes[ 1 ].CouleurMaillot = Equipes[ 1 ].CouleurMaillot2;
                            Equipes[ 1 ].CouleurMaillot2 = temp3;

                            if( CheckIf2ColorsAreSimilar( Equipes[ 0 ].CouleurMaillot, Equipes[ 1 ].CouleurMaillot ) )
                            {
                                //on doit echanger les maillots
                                Equipes[ 0 ].CouleurMaillot = Color.blue;
                                Equipes[ 1 ].CouleurMaillot = Color.red;
                                Equipes[ 0 ].CouleurMaillot2 = Color.white;
                                Equipes[ 1 ].CouleurMaillot2 = Color.white;
                            }
                        }
                    }
                }

                // Referees start with their default pair and keep it unless a team's current
                // jersey looks like the first default colour.
                coulmaillot_ext1 = Arbitres_CONSTANTES.CouleurMaillot1;
                coulmaillot_ext2 = Arbitres_CONSTANTES.CouleurMaillot2;

                //on verifie si la couleur de maillot exterieure de l'equipe ne soit pas la meme que celle des arbitres
                if( CheckIf2ColorsAreSimilar( Equipes[ 0 ].CouleurMaillot, coulmaillot_ext1 ) || CheckIf2ColorsAreSimilar( Equipes[ 1 ].CouleurMaillot, coulmaillot_ext1 ) )
                {
                    //dans ce cas, on verifie si les arbitres ont un autre maillot qui est bon
                    if( CheckIf2ColorsAreSimilar( Equipes[ 0 ].CouleurMaillot, Arbitres_CONSTANTES.CouleurMaillotAlternatif1 ) || CheckIf2ColorsAreSimilar( Equipes[ 1 ].CouleurMaillot, Arbitres_CONSTANTES.CouleurMaillotAlternatif1 ) )
                    {
                        //on echange les couleurs
                        coulmaillot_ext1 = Arbitres_CONSTANTES.CouleurMaillot2;
                        // If the alternative colour also clashes with a team, the two default
                        // colours are swapped, so the second default is worn as the main one.
                        // Otherwise the alternative pair is used.
                        coulmaillot_ext2 = Arbitres_CONSTANTES.CouleurMaillot1;
                    }
                    else
                    {
                        coulmaillot_ext1 = Arbitres_CONSTANTES.CouleurMaillotAlternatif1;
                        coulmaillot_ext2 = Arbitres_CONSTANTES.CouleurMaillotAlternatif2;
                    }
                }

                //on applique les couleurs aux arbitres
                for( int i = 0; i < Arbitres.Count; i++ )
                {
                    // Every referee in Arbitres gets the same pair.
                    Arbitres[ i ].CouleurMaillot = coulmaillot_ext1;
                    Arbitres[ i ].CouleurMaillot2 = coulmaillot_ext2;
                }
            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
        }

        /// <summary>
        /// Compares perceived brightness only, weighting Unity's 0 to 1 channels 0.3 for red, 0.59
        /// for green and 0.11 for blue; hue plays no part.
        /// </summary>
        bool CheckIf2ColorsAreSimilar( Color color1, Color color2 )
        {
            double colorA1 = ( ( 0.11 * color1.b ) + ( 0.59 * color1.g ) + ( 0.3 * color1.r ) );
            double colorA2 = ( ( 0.11 * color2.b ) + ( 0.59 * color2.g ) + ( 0.3 * color2.r ) );

            var diff = Math.Abs( colorA1 - colorA2 );

            // The difference is scaled to roughly a 0 to 100 range and must stay under 35, which
            // means a brightness gap under about 0.351. Pure red (0.3) against pure green (0.59)
            // differs by 0.29, about 28.9, so they count as similar. Black against white gives
            // about 99.6, so they do not.
            return ( diff * 255 ) * 100 / 256 < 35;
        }

        public void GererChangements()
        {
            try
            {
                // Substitutions are delegated to a fresh FaireLesChangements bound to this match
                // on each call.
                FaireLesChangements faco = new FaireLesChangements( this );
                faco.SOccuperDesChangements();
            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
        }

        /// <summary>
        /// Applies the calming step to every listed player of both teams, not only the five on
        /// court.
        /// </summary>
        public void RetourMoralALEquilibre( float coefficient = 1 )
        {
            for( int i = 0; i < 2; i++ )
            {
                for( int u = 0; u < Equipes[ i ].NbJoueur; u++ )
                {
                    RetourMoralALEquilibreJoueur( Equipes[ i ].Joueurs[ u ], coefficient );
                }
                this.RetourMoralALEquilibreCoach( Equipes[ i ].Coach, coefficient );
            }
        }

        public void RetourMoralALEquilibreJoueur( JoueurMatchJoue joueur, float coefficient = 1 )
        {
            try
            {
                // Players with no recorded action are left unchanged. Calming only starts once the
                // last recorded action is more than 70000 units of Score.TempsEcoule old.
                if( joueur.DernieresAction.Count > 0 )
                {
                    LastActionJoueur last_pert = joueur.DernieresAction.Last();
                    if( last_pert != null )
                    {
                        if( this.Score.TempsEcoule - last_pert.TempsEcoule > 70000 )
                        {
                            //on amene le joueur a un retour au calme
                            if( joueur.Moral > 55 )
                            {
                                // Morale moves toward 55 by 1.4 times the coefficient and is
                                // clamped at 55, so it never overshoots. With coefficient 1, a
                                // morale of 56 becomes 54.6 and is set back to 55. Morale at
                                // exactly 55 stays put.
                                joueur.Moral -= ( 1.4 * coefficient );
                                if( joueur.Moral < 55 )
                                {
                                    joueur.Moral = 55;
                                }
                            }
                            else
                            {
                                if( joueur.Moral < 55 )
                                {
                                    joueur.Moral += ( 1.4 * coefficient );
                                    if( joueur.Moral > 55 )
                                    {
                                        joueur.Moral = 55;
                                    }
                                }
                            }

                            //on fait redescendre l'enervement aussi
                            if( joueur.Enervement > joueur.EnervementMin )
                            {
                                // Irritation drops by the coefficient on each call, as long as it
                                // is above EnervementMin before the step.
                                joueur.Enervement -= 1 * coefficient;
                            }
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                Monitoring.Exception( ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
        }

        public void RetourMoralALEquilibreCoach( CoachMatchJoue coach, float coefficient = 1 )
        {
        }

        /// <summary>
        /// A time-out is due when Score.TempsMortDemande holds anything other than 15 and one of
        /// two conditions holds. Either the requesting team has the ball while the match state is
        /// 6, or the state is 2, whichever team asked.
        /// </summary>
        public bool TempsMortAFaire()
        {
            return this.Score.TempsMortDemande != 15 && ( ( ( this.Score.TempsMortDemande == this.Score.EquipeQuiPossedeLaBalle ) && this.EtatDuMatch == 6 ) || this.EtatDuMatch == 2 );
        }

        /// <summary>
        /// One simulation step. nb_ticks_a_simuler bounds how many quiet ticks the inner loop may
        /// run before control returns to the caller.
        /// </summary>
        public void SimulerUnTick( int nb_ticks_a_simuler, bool isSimulationLongue = false )
        {
            this._estCeUneSimulationLongue = isSimulationLongue;
            MesureDuTemps.Start();
            int etat = 0;
            try
            {
                this.DesChangementsOntIlsEteEffectues = false;
                bool match_continue = true;
                // Expulsions are checked before injuries. Substitutions are attempted, and the
                // match only goes on if the same check passes afterwards; otherwise the forfeit
                // check runs.
                if( !VerifierExpulses() )
                {
                    etat = 3;
                    this.EtatDuMatch = etat;
                    GererChangements();
                    match_continue = VerifierExpulses();
                }
                else
                {
                    if( !VerifierBlesses() )
                    {
                        etat = 4;
                        this.EtatDuMatch = etat;
                        GererChangements();
                        match_continue = VerifierBlesses();
                    }
                }

                if( match_continue )
                {
                    //remettre match a 0
                    if( etat != 4 && etat != 3 )
                    {
                        etat = 0;
                    }
                    this.EtatDuMatch = etat;

                    // The loop runs up to nb_ticks_a_simuler + 1 passes, because i is tested with
                    // <= before being incremented. With 1, the second pass still runs if
                    // ActionPrecedente is null. Any pass after the first also needs
                    // ActionPrecedente to be null, and the loop stops once EtatDuMatch leaves 0.
                    for( int i = 0; ( etat == 0 ) && ( ( ( ActionPrecedente == null ) || ( i == 0 ) ) && ( i <= nb_ticks_a_simuler ) ); etat = this.EtatDuMatch )
                    {
                        i++;
                        // The previous action is handled first; its return code decides what else
                        // runs in this pass.
                        int etat_sub_class_action = this.SimulerUnTickGererActionPrecedente( isSimulationLongue );
                        //si c'est un temps mort
                        if( TempsMortAFaire() && !( ( _actionFuture is FaireLancersFrancs ) ) )
                        {
                            // A due time-out overrides that code unless free throws are pending.
                            // Substitutions are made, a TempsMort becomes the previous action, and
                            // code 7 skips the future action.
                            GererChangements();
                            ActionPrecedente = new TempsMort( false, this );
                            etat_sub_class_action = 7;
                        }
                        else if( etat_sub_class_action == 2 )
                        {
                            // Code 2 from the previous action also triggers substitutions. The
                            // future action can still run afterwards if no change was actually
                            // made.
                            GererChangements();
                        }
                        //on doit faire un check car l'action precedente peut amener à une retour d'action
                        if( etat_sub_class_action != 3 && etat_sub_class_action != 4 && etat_sub_class_action != 1 && etat_sub_class_action != 7 && !this.DesChangementsOntIlsEteEffectues )
                        {
                            // The pending future action runs only when the code is not 1, 3, 4 or
                            // 7 and no substitution happened this tick. Its effect is then read
                            // back from EtatDuMatch.
                            this.SimulerUnTickGererActionFuture();
                            etat_sub_class_action = this.EtatDuMatch;
                        }

                        if( etat_sub_class_action == 0 )
                        {
                            // A displayed match does the full per-tick work in order: comments,
                            // pass synchronisation, each player, the referees, the coaches, and
                            // then the clock advances by one tick. A simulated match does the
                            // players' work in bulk and moves the clock by the returned tick count
                            // times INTERVAL_TICK in a single step.
                            if( !IsGameSimulated )
                            {
                                this.SimulerUnTickGererLesCommentaires( isSimulationLongue );

                                this.SimulerUnTickSynchroniserLesPasses();

                                this.SimulerUnTickFaireTravaillerTousLesJoueurs();

                                this.SimulerUnTickFaireTravaillerLesArbitres();
                                this.SimulerUnTickFaireTravaillerLesCoachs();

                                etat = this.SimulerUnTickGererLeTemps();
                            }
                            else
                            {
                                //on verifie dans chaque joueur ce qu'il ferait sur ce tick afin d'accelerer les calculs
                                int no_tick_total = SimulerUnTickFaireTravaillerTousLesJoueursEnAccelere();
                                //on gere le temps
                                etat = this.SimulerUnTickGererLeTemps( System.Convert.ToInt32( no_tick_total * Systemes_CONSTANTES.INTERVAL_TICK ) );
                            }
                            // On both paths, SimulerUnTickRetour receives the clock's state before
                            // the result is stored as the match state.
                            etat = this.SimulerUnTickRetour( etat );

                            this.EtatDuMatch = etat;
                        }
                        else
                        {
                            // A non-zero code from the previous or future action is stored as the
                            // match state, which ends the loop through its update step.
                            this.EtatDuMatch = etat_sub_class_action;
                        }
                    }
                    // After the loop, all time-lines are checked against the ball's and realigned
                    // if needed.
                    this.VerifierEncours();
                }
                else
                {
                    DoitOnTerminerLeMatchParForfait();
                }
                MesureDuTemps.Stop();
            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " >  " + MethodInfoHelper.GetCurrentMethod() );
            }
        }

        /// <summary>
        /// Repeats single ticks until the match state is 5 or one of the two forfeit states, or
        /// until a future action is waiting, so the caller regains control at the next decision
        /// point.
        /// </summary>
        public void SimulerUneAction()
        {
            bool match_continue = true;
            while( match_continue )
            {
                this.SimulerUnTick( 1, false );
                match_continue = this.EtatDuMatch != 5 && this.EtatDuMatch != CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY && this.EtatDuMatch != CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME;
                if( match_continue && this.ActionFuture != null )
                {
                    match_continue = false;
                }
            }
        }

        /// <returns>le nombre de ticks cumulés, correspond au temps que devra attendre l'ordre que l'on accelere</returns>
        int SimulerUnTickFaireTravaillerTousLesJoueursEnAccelere()
        {
            // Advances every court player's current objectives in bulk and returns how many ticks
            // the clock should move. Each outer pass handles the attacking team first, then the
            // defence. It repeats while an attacking player still has objectives, and stops once a
            // previous action appears.
            int no_tick_total = 0;
            try
            {
                bool doit_faire_une_monteedeballe = false;

                /*        
                 * on refait un tour de chaque joueur afin de terminer leur objectif en cours.
                 * */

                // on determine quelle equipe a la balle
                ReqFaitTonBoulotJoueur req_parametre = new ReqFaitTonBoulotJoueur
                {
                    Parent = this
                };
                byte rang_equipe_qui_a_la_balle = this.Score.EquipeQuiPossedeLaBalle;
                // Putting the team with the ball first means its objectives are advanced before
                // the defending team's in every pass.
                int[] tableau_continue = new int[ 2 ] { rang_equipe_qui_a_la_balle, Match.GetEquipeAutre( rang_equipe_qui_a_la_balle ) };
                bool continue_a_travailler = true;
                int nb_iterations = 0;
                while( continue_a_travailler )
                {
                    continue_a_travailler = false;
                    ObjectifARealiser objectif_pour_la_fin_gestion_temps = null;
                    JoueurMatchJoue joueur_objectif_pour_la_fin_gestion_temps = null;
                    JoueurMatchJoue joueur_act = null;
                    ObjectifARealiser objectif = null;
                    int no_tick = 0;



                    int temps_a_enlever_si_joueur_mort = 0;
                    // Whether the clock runs is read once per pass, before any objective in that
                    // pass is processed.
                    bool is_tps_defile = this.Score.IsTempsDefileActuellement;
                    for( int rg = 0; rg < tableau_continue.Length; rg++ )
                    {
                        int rg_eq = tableau_continue[ rg ];
                        req_parametre.RangEquipeDuJoueurConcerne = this.Equipes[ rg_eq ].RangEquipe;
                        req_parametre.RangEquipeAdverse = Match.GetEquipeAutre( req_parametre.RangEquipeDuJoueurConcerne );
                        // The scan stops at the first empty slot, so players after a null are not
                        // processed.
                        for( int i = 0; i < 5 && this.Equipes[ rg_eq ].Joueurs[ i ] != null; i++ )
                        {
                            joueur_act = this.Equipes[ rg_eq ].Joueurs[ i ];
                            if( joueur_act.RechercherCountObjectifs() > 0 )
                            {
                                objectif = joueur_act.GetObjectifARealiserEnCours();
                                req_parametre.JoueurConcerne = joueur_act;

                                /*si l'objectif EST un tir, alors on met l'objectif de coté pour pouvoir l'executer après les autres
                                 * le but est d'être sûr que l'objectf de tir sera bien traité apres car il decide si le match est fini ou non.
                                 * Avant, on le faisait sur l'objectif de lancerfranc, mais c'etait limite et entraient dans certains cas en erreurs.
                                 * id penetration pour corriger le bug lancer de balle avant le penetration
                                 * */
                                if( rg_eq == rang_equipe_qui_a_la_balle )
                                {
                                    if( ( ( objectif.ElementDESystemeAAccomplir is Tir ) || ( objectif.ElementDESystemeAAccomplir is Penetration ) ) )
                                    {
                                        objectif_pour_la_fin_gestion_temps = objectif;
                                        joueur_objectif_pour_la_fin_gestion_temps = joueur_act;
                                    }
                                    else
                                    {
                                        // Each non-shot attacking objective gets its duration from
                                        // the player's current position. FaisTonBoulotRapidement
                                        // may change that value through ref, and the final value
                                        // is the one used below.
                                        int temp = objectif.ElementDESystemeAAccomplir.DureeElementEnTicks( req_parametre.JoueurConcerne.CurrentPosition );
                                        bool wasnull = ActionPrecedente == null;
                                        this.SimulerUnTickGererLaFinDuBoulot( objectif.ElementDESystemeAAccomplir.FaisTonBoulotRapidement( req_parametre, no_tick_total, ref temp ), objectif );
                                        // If this objective is the one that created
                                        // ActionPrecedente, its duration is kept apart and later
                                        // used for the clock instead of no_tick.
                                        if( ( wasnull && ActionPrecedente != null ) )
                                        {
                                            temps_a_enlever_si_joueur_mort = temp;
                                        }

                                        // Only ball-holding elements set no_tick, and each one
                                        // overwrites the last, so a pass counts the last ball
                                        // handler rather than a sum. A 4-tick pass followed by a
                                        // 6-tick deferred shot adds 6.
                                        if( objectif.ElementDESystemeAAccomplir.DoitPossederLaBalle )
                                        {
                                            no_tick = temp;
                                        }
                                    }
                                }
                                else
                                {
                                    // Defensive objectives start from a zero duration and never
                                    // feed the clock count.
                                    int temp = 0;
                                    this.SimulerUnTickGererLaFinDuBoulot( objectif.ElementDESystemeAAccomplir.FaisTonBoulotRapidement( req_parametre, no_tick_total, ref temp ), objectif );
                                }

                                // Reached objectives are closed. A finished ball bring-up is
                                // remembered so the system can be set up after the loop.
                                if( objectif.EstAtteint )
                                {
                                    if( objectif.ElementDESystemeAAccomplir is FondamentalOffensif )
                                    {
                                        if( ( (FondamentalOffensif)objectif.ElementDESystemeAAccomplir ).IsMonteeDeBalle )
                                        {
                                            doit_faire_une_monteedeballe = true;
                                        }
                                    }

                                    joueur_act.TerminerLObjectifEnCours();
                                }



                                // Only attacking players with objectives left keep the outer loop
                                // going; remaining defensive objectives do not.
                                if( rg_eq == rang_equipe_qui_a_la_balle )
                                {
                                    if( joueur_act.RechercherCountObjectifs() > 0 )
                                    {
                                        continue_a_travailler = true;
                                    }
                                }
                            }
                        }
                    }

                    if( objectif_pour_la_fin_gestion_temps != null )
                    {
                        // The duration is taken from the shooter's last position, then the request
                        // is pointed at the shooter. The team rank is reset too, because the inner
                        // loop may have left it on the defending team.
                        int temp = objectif_pour_la_fin_gestion_temps.ElementDESystemeAAccomplir.DureeElementEnTicks( joueur_objectif_pour_la_fin_gestion_temps.GetLastPosition() );
                        req_parametre.JoueurConcerne = joueur_objectif_pour_la_fin_gestion_temps;
                        req_parametre.RangEquipeDuJoueurConcerne = rang_equipe_qui_a_la_balle;

                        // The outcome is handed over with the deferred shot objective.
                        this.SimulerUnTickGererLaFinDuBoulot( objectif_pour_la_fin_gestion_temps.ElementDESystemeAAccomplir.FaisTonBoulotRapidement( req_parametre, no_tick_total, ref temp ), objectif_pour_la_fin_gestion_temps );
                        // The deferred shot's duration replaces no_tick for this pass.
                        no_tick = temp;
                        if( objectif_pour_la_fin_gestion_temps.EstAtteint )
                        {
                            joueur_objectif_pour_la_fin_gestion_temps.TerminerLObjectifEnCours();
                        }
                    }

                    //don't count time if the action is automatic such as time outs or substitutions
                    if( is_tps_defile )
                    {
                        // When the clock is stopped nothing is added. Otherwise the duration tied
                        // to the newly created previous action takes priority over no_tick.
                        if( temps_a_enlever_si_joueur_mort > 0 )
                        {
                            no_tick_total += temps_a_enlever_si_joueur_mort;
                        }
                        else
                        {
                            no_tick_total += no_tick;
                        }
                    }

                    // A previous action ends the bulk loop even if objectives remain, so the next
                    // tick deals with it first.
                    if( ActionPrecedente != null )
                    {
                        continue_a_travailler = false;
                    }

                    nb_iterations++;

                }
                if( doit_faire_une_monteedeballe )
                {
                    //on verifie ici si aucun des joueur ne travaille un montee de balle (rebond), si c'est le cas on ne met pas le systeme en place.
                    bool est_ce_qu_il_faut_on_repositionner_les_joueurs = true;
                    byte rg_eq = GetRangEquipeQuiALaBalle();
                    for( int i = 0; i < 5 && est_ce_qu_il_faut_on_repositionner_les_joueurs; i++ )
                    {
                        // GetObjectifARealiserEnCours never returns null: a player with no
                        // objective left gets a fresh wait objective, which is not a bring-up, so
                        // the objective needs no null check here.
                        FondamentalBasket j = this.Equipes[ rg_eq ].Joueurs[ i ].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;
                        if( j != null && j is FondamentalOffensif && ( (FondamentalOffensif)j ).IsMonteeDeBalle )
                        {
                            est_ce_qu_il_faut_on_repositionner_les_joueurs = false;
                        }
                    }

                    if( est_ce_qu_il_faut_on_repositionner_les_joueurs )
                    {
                        this.MettreEnPlaceLeSysteme();
                    }
                }

            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
            return no_tick_total;
        }

        /// <summary>
        /// Runs a pending future action at most once: it is cleared right after setup, the display
        /// is flagged for refresh, and time-lines are realigned.
        /// </summary>
        void SimulerUnTickGererActionFuture()
        {
            try
            {
                if( this._actionFuture != null )
                {
                    this._actionFuture.MettreEnPlaceLAction();
                    this._actionFuture = null;
                    this.MajDeLIHM = true;
                    this.VerifierEncours();
                }
            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
        }

        /// <summary>
        /// SimulerUnTick passes its long-simulation flag here, so long simulations produce no
        /// comments. For the team with the ball, a ball-holding objective may comment on its first
        /// iteration or when ForcerCommentaire is set.
        /// </summary>
        void SimulerUnTickGererLesCommentaires( bool NePasAfficherLesCommentaires )
        {
            try
            {
                /*on cherche le joueur qui a la balle pour pouvoir lui faire choisir un commentaire en fonction de son resultat*/
                if( !NePasAfficherLesCommentaires )
                {
                    byte rg_eq = GetRangEquipeQuiALaBalle();
                    for( int i = 0; i < 5 && this.Equipes[ rg_eq ].Joueurs[ i ] != null; i++ )
                    {
                        ObjectifARealiser objectif = this.Equipes[ rg_eq ].Joueurs[ i ].GetObjectifARealiserEnCours();
                        if( objectif != null )
                        {
                            if( objectif.ElementDESystemeAAccomplir.DoitPossederLaBalle )
                            {
                                if( objectif.ElementDESystemeAAccomplir.NombreIterations == 0 || objectif.ElementDESystemeAAccomplir.ForcerCommentaire )
                                {
                                    if( objectif.ElementDESystemeAAccomplir.UnCommentaireEstIlPossible )
                                    {
                                        ReqCommentaire req = new ReqCommentaire
                                        {
                                            JoueurConcerne = this.Equipes[ rg_eq ].Joueurs[ i ],
                                            Parent = this,
                                            RangEquipeDuJoueurConcerne = rg_eq
                                        };
                                        var s = objectif.ElementDESystemeAAccomplir.GetCommentaire( req );
                                        // Empty texts, and a text equal to the last stored
                                        // comment, are skipped, so the same line is not posted
                                        // twice in a row.
                                        if( s.Length > 0 && s != this.Score.GetLastCommentaire().TexteDuCommentaire )
                                        {
                                            this.Score.AjouterUnCommentaire( new Commentaire( BallonDuMatch.GetEnCours(),
                                                rg_eq,
                                                this.Score.TempsEcoule,
                                                s ) );
                                        }
                                        // The force flag is cleared whenever a comment was
                                        // possible, even if the text was skipped, so a forced
                                        // comment is attempted only once.
                                        objectif.ElementDESystemeAAccomplir.ForcerCommentaire = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
        }

        /// <summary>
        /// Advances the clocks only while time is running, and temps_a_enlever 0 means one
        /// INTERVAL_TICK. A step that would cross the end of the quarter or the shot clock is cut
        /// to that end, and the matching previous action is set.
        /// </summary>
        int SimulerUnTickGererLeTemps( int temps_a_enlever = 0 )
        {
            int etat = 0;
            try
            {
                //on fait passer le temps - mais seulement si le temps est défilé
                if( this.Score.IsTempsDefileActuellement )
                {
                    int qt = this.Score.GetTempsRestantQuartTemps();
                    int vingt_4 = this.Score.GetTempsRestant24Secondes();
                    if( temps_a_enlever == 0 )
                    {

                        temps_a_enlever = System.Convert.ToInt32( Systemes_CONSTANTES.INTERVAL_TICK );
                    }
                    ActionTerminee act = null;

                    // If both clocks would run out in the same step, the end of the quarter wins.
                    // With 300 left in the quarter, 200 on the shot clock and a step of 500, the
                    // quarter ends and 300 is removed. With 5000 left in the quarter instead, the
                    // shot clock ends and 200 is removed. Because the tests are strict, an exactly
                    // equal value triggers no end.
                    if( qt < temps_a_enlever && vingt_4 < temps_a_enlever )
                    {
                        temps_a_enlever = qt;
                        AjouterUnBruitage( BallonDuMatch.GetEnCours() - 1, Bruitage.TypeDeBruitage.FIN_QUARTTEMPS );
                        //on ajoute le quart temps
                        act = new FinQuartTemps( false, this );
                    }
                    else if( vingt_4 < temps_a_enlever )
                    {
                        temps_a_enlever = vingt_4;
                        //on ajoute le 24 secondes
                        act = new Fin24Secondes( false, this );
                    }
                    else if( temps_a_enlever > qt )
                    {
                        temps_a_enlever = qt;
                        AjouterUnBruitage( BallonDuMatch.GetEnCours() - 1, Bruitage.TypeDeBruitage.FIN_QUARTTEMPS );
                        //on ajoute le quart temps
                        act = new FinQuartTemps( false, this );
                    }
                    else
                    {
                        etat = 0;
                    }

                    // Players' time advances by the same clipped amount as the score clock.
                    this.Score.FairePasserLeTemps( temps_a_enlever );
                    this.TempsJoueurs( temps_a_enlever );

                    if( act != null )
                    {
                        this.ActionPrecedente = act;
                    }
                }
                // A score snapshot is recorded on every call, including when the clock is stopped.
                this.Score.AjouterEtatScoreActuel();

                this.VerifierEncours();
            }

            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
            // The returned state is 0 on every path; the clock's events are passed on through
            // ActionPrecedente instead.
            return etat;
        }



        /// <summary>
        /// Returns the 0-based rank of the first attacking player whose current objective is a pass
        /// or needs the ball, or -1 if none does.
        /// </summary>
        public int GetRangDuJoueurQuiALaBalle()
        {
            int joueur_a_la_balle = -1;
            try
            {
                byte rg_eq = GetRangEquipeQuiALaBalle();
                for( int i = 0; i < 5 && joueur_a_la_balle == -1; i++ )
                {
                    ObjectifARealiser objectif = null;
                    if( ( objectif = this.Equipes[ rg_eq ].Joueurs[ i ].GetObjectifARealiserEnCours() ) != null )
                    {
                        if( objectif.ElementDESystemeAAccomplir is Passe || objectif.ElementDESystemeAAccomplir.DoitPossederLaBalle )
                        {
                            joueur_a_la_balle = i;
                        }
                    }
                }

            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
            return joueur_a_la_balle;
        }

        /// <summary>
        /// Works like GetRangDuJoueurQuiALaBalle, but pass receptions, rebounds and shots are
        /// skipped, and a Passe only counts if it needs the ball; only the remaining ball-holding
        /// elements count.
        /// </summary>
        public int GetRangDuJoueurQuiALaBallePourInterception()
        {
            int joueur_a_la_balle = -1;
            try
            {
                int rg_eq = GetRangEquipeQuiALaBalle();
                for( int i = 0; i < 5 && joueur_a_la_balle == -1; i++ )
                {
                    ObjectifARealiser objectif = null;
                    objectif = this.Equipes[ rg_eq ].Joueurs[ i ].GetObjectifARealiserEnCours();
                    if( objectif != null )
                    {
                        if( objectif.ElementDESystemeAAccomplir.DoitPossederLaBalle )
                        {
                            if( !( objectif.ElementDESystemeAAccomplir is ReceptionPasse ) && !( objectif.ElementDESystemeAAccomplir is PrendreLeRebond ) && !( objectif.ElementDESystemeAAccomplir is Tir ) )
                            {
                                joueur_a_la_balle = i;
                            }
                        }
                    }
                }
            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
            return joueur_a_la_balle;
        }

        /// <summary>
        /// Looks up the ball holder in recorded history. Possession and each player's element come
        /// from the states stored for tick match_en_cours, not from the live objectives.
        /// </summary>
        public int GetRangDuJoueurQuiALaBalle( int match_en_cours )
        {
            int joueur_a_la_balle = -1;
            try
            {
                byte rg_eq = this.Score.GetEtatScoreFromTick( match_en_cours ).RangEquipeQuiPossedeLaBalle;
                for( int i = 0; i < 5 && joueur_a_la_balle == -1; i++ )
                {
                    FondamentalBasket objectif = null;
                    if( ( objectif = (FondamentalBasket)this.Equipes[ rg_eq ].Joueurs[ i ].GetEtatFromTicks( match_en_cours ).ActionAssociee ) != null )
                    {
                        if( objectif is Passe || objectif.DoitPossederLaBalle )
                        {
                            joueur_a_la_balle = i;
                        }
                    }
                }

            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
            return joueur_a_la_balle;
        }
        /// <summary>
        /// Retourne le rang de l'arbitre qui a la balle
        /// </summary>
        public int GetRangDeLArbitreQuiALaBalle( int match_en_cours )
        {
            // Same history lookup for the referees. Here a PasseAUnJoueur element or any
            // ball-holding element counts, and -1 means no referee has the ball.
            int qui_a_la_balle = -1;
            try
            {
                for( int i = 0; i < Arbitres.Count && qui_a_la_balle == -1; i++ )
                {
                    FondamentalBasket objectif = null;
                    if( ( objectif = (FondamentalBasket)this.Arbitres[ i ].GetEtatFromTicks( match_en_cours ).ActionAssociee ) != null )
                    {
                        if( objectif is PasseAUnJoueur || objectif.DoitPossederLaBalle )
                        {
                            qui_a_la_balle = i;
                        }
                    }
                }

            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
            return qui_a_la_balle;
        }

        /// <summary>
        /// Runs only for displayed matches. Every listed player, each coach, the score's state list
        /// and every referee must sit on the same "en cours" value as the ball. A single mismatch
        /// triggers EgaliserLesEncours.
        /// </summary>
        public void VerifierEncours()
        {
            try
            {
                if( !IsGameSimulated )
                {
                    int anomalie_count = 0;
                    int[][] encours_joueurs = new int[ 2 ][] { new int[ this.Equipes[ 0 ].NbJoueur ], new int[ this.Equipes[ 1 ].NbJoueur ] };

                    int[] encours_coach = new int[ 2 ];
                    int[] encours_arbitres = new int[ Arbitres.Count ];
                    int en_cours_ballon = this.BallonDuMatch.GetEnCours();
                    for( int k = 0; k < 2; k++ )
                    {
                        for( int i = 0; i < this.Equipes[ k ].NbJoueur; i++ )
                        {
                            if( ( encours_joueurs[ k ][ i ] = this.Equipes[ k ].Joueurs[ i ].GetEnCours() ) != en_cours_ballon )
                            {
                                anomalie_count++;
                            }
                        }
                        if( ( encours_coach[ k ] = this.Equipes[ k ].Coach.GetEnCours() ) != en_cours_ballon )
                        {
                            anomalie_count++;
                        }
                    }
                    if( this.Score.GetEnCoursEtats() != en_cours_ballon )
                    {
                        anomalie_count++;
                    }
                    for( int i = 0; i < Arbitres.Count; i++ )
                    {
                        if( ( encours_arbitres[ i ] = this.Arbitres[ i ].GetEnCours() ) != en_cours_ballon )
                        {
                            anomalie_count++;
                        }
                    }
                    if( anomalie_count > 0 )
                    {
                        EgaliserLesEncours();
                    }
                }
            }
            catch( Exception exc )
            {
                Monitoring.Exception( exc, GetType() + " > " + MethodInfoHelper.GetCurrentMethod() );
            }
        }
    }
}
