/*
 * Keeps each player's morale factors, form and fatigue up to date, and turns morale into text and
 * an image. AjouterMoralJoueur is the hub: the competition, team-change, coach and training
 * handlers build a FacteurMoral for each player and pass it there. There it is either merged into
 * a matching factor or stored, both through Moral_DAO and in the player's in-memory
 * ListeFacteursMoral, so the store and the list change together. Form and fatigue are recomputed
 * after training, matches, rest and each day, then written back through Joueurs_DAO or Moral_DAO,
 * while EvaluerEvolutionFatigueEtFormeSurUnMois runs the same formulas on local copies as a
 * four-week forecast and saves nothing. The game date, the user's team ids and the random
 * generator all come from Partie_Memoire, and most public methods catch and log any exception, so
 * a failure part-way leaves the earlier updates in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

using LibBDD;
using LibDAO.Joueurs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Joueurs.Morals;
using LibMETIER.Joueurs.Morals.Negatifs;
using LibMETIER.Joueurs.Morals.Positifs;
using LibMETIER.Simulations;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Design;
using LibSVC.Messageries;
using LibSVC.Simulations;
using LibTRANSVERSE.Helper;
using LibMETIER.Coachs;
using LibMETIER.Humains.Affinites;
using LibMETIER.Competitions;
using LibSVC.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Entrainements;
using LibSVC.Equipes.Staffs;
using LibSVC.Entrainements;
using UnityEngine;
using LibSVC.Equipes;
using LibSVC.Contrats;
using LibMETIER;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Staffs;
using LibCONSTANTES.Equipes;
using ArgumentException = System.ArgumentException;

namespace LibSVC.Joueurs
{
    /// <summary>
    /// Every member is static except GetMoralStr, so callers use the class directly and all state
    /// lives in the players, Partie_Memoire, the DAOs and the two public counters below.
    /// </summary>
    public class EtatJoueurs_SVC
    {
        #region FIELDS

        /// <summary>
        /// Prefix used in every Monitoring.Exception message written by this class, followed by the
        /// failing method's name.
        /// </summary>
        const string nomClasse = "Moral_SVC";

        /// <summary>
        /// Incremented in ModifierFormeEtFatigueApresEntrainement only when the injury draw selects
        /// the first duration table; nothing in this class reads or resets it.
        /// </summary>
        public static int nombreBlessuresGravesMois;

        /// <summary>
        /// Incremented in ModifierFormeEtFatigueApresEntrainement for injuries drawn from either of
        /// the other two duration tables; nothing in this class reads or resets it.
        /// </summary>
        public static int nombreBlessuresMois;

        #endregion

        #region METHODS

        /// <summary>
        /// Adds a morale factor to a player, or merges it into an equal one already held. Two
        /// factors are equal when type, associated player, team, competition and complement all
        /// match. The returned object is the one actually kept, which is the existing factor after
        /// a merge. Callers that go on to read or change the factor must therefore use the return
        /// value, as EvaluerSatisfactionJoueurApresEntrainement does.
        /// </summary>
        public static FacteurMoral AjouterMoralJoueur( Joueur joueur, FacteurMoral facteur_moral )
        {
            try
            {
                // Only the first match is taken, so the list is expected to hold at most one
                // factor per key; fields outside the key, such as the coach id, play no part in
                // the match.
                var _FacteurExistant = joueur.EtatDuJoueur.ListeFacteursMoral.Where( u =>
                    u.TypeFacteur == facteur_moral.TypeFacteur && u.IdJoueurAssocie == facteur_moral.IdJoueurAssocie &&
                    u.IdEquipeAssociee == facteur_moral.IdEquipeAssociee && u.IdCompetitionAssociee == facteur_moral.IdCompetitionAssociee
                    && u.ComplementFacteur == facteur_moral.ComplementFacteur).FirstOrDefault();
                if ( _FacteurExistant != null )
                {
                    // A merge moves the end date to the incoming factor's, so a repeated event
                    // extends the factor's life instead of creating a second one.
                    _FacteurExistant.DateFin = facteur_moral.DateFin;
                    // The loop runs Iteration + 1 times: an incoming factor with Iteration 0 adds
                    // one step to the existing one, and one with Iteration 2 adds three.
                    for ( int i = 0; i <= facteur_moral.Iteration; i++ )
                    {
                        _FacteurExistant.AugmenterIteration( Partie_Memoire.DateActuelle, joueur );
                    }
                    // Only the merged factor is saved; the incoming object is dropped and is
                    // neither stored nor added to the list.
                    Moral_DAO.PersisterFacteurMoral( _FacteurExistant );
                    return _FacteurExistant;
                }
                else
                {
                    // The new factor is saved before it joins the player's in-memory list.
                    Moral_DAO.PersisterFacteurMoral( facteur_moral );
                    joueur.EtatDuJoueur.ListeFacteursMoral.Add( facteur_moral );
                    return facteur_moral;
                }


            }
            catch ( Exception e )
            {
                // After logging, control falls through to return the incoming factor, which may
                // then be in neither the store nor the list.
                Monitoring.Exception( e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod( nameof( AjouterMoralJoueur ) )}" );
            }

            return facteur_moral;
        }

        /// <summary>
        /// Saves the factor only; the player's in-memory list is left as it is, so this suits
        /// factors that are already in that list.
        /// </summary>
        public static void PersisterFacteurMoral( FacteurMoral facteur )
        {
            Moral_DAO.PersisterFacteurMoral( facteur );
        }

        /// <summary>
        /// Deletes from the store only; any player list holding the factor keeps it, so use the
        /// overload taking a Joueur to keep both in step.
        /// </summary>
        public static void SupprimerFacteurMoral( FacteurMoral facteur )
        {
            Moral_DAO.SupprimerFacteurMoral( facteur );
        }

        /// <summary>
        /// Deletes the factor from the store, then drops that same instance from the player's list.
        /// </summary>
        public static void SupprimerFacteurMoral( FacteurMoral facteur, Joueur joueur )
        {
            Moral_DAO.SupprimerFacteurMoral( facteur );
            joueur.EtatDuJoueur.ListeFacteursMoral.Remove( facteur );
        }

        /// <summary>
        /// An empty list does nothing, with no DAO call. In-memory removal matches by Id, so list
        /// entries with the same Id as a given factor are removed even when they are different
        /// objects.
        /// </summary>
        public static void SupprimerFacteursMoral( List<FacteurMoral> facteurs, Joueur joueur )
        {
            if ( facteurs.Count > 0 )
            {
                Moral_DAO.SupprimerFacteursMoral( facteurs );
                joueur.EtatDuJoueur.ListeFacteursMoral.RemoveAll( u => facteurs.Find( v => v.Id == u.Id ) != null );
            }
        }

        /// <summary>
        /// Straight pass-through to Moral_DAO; the result does not involve any player's in-memory
        /// list.
        /// </summary>
        public static List<FacteurMoral> RechercherTousLesFacteurs()
        {
            return Moral_DAO.RechercherTousLesFacteurs();
        }

        /// <summary>
        /// Loads the player by id, then uses the Joueur overload.
        /// </summary>
        public static double GetMoralJoueur( int id_joueur )
        {
            return GetMoralJoueur( Joueurs_SVC.RechercherJoueurParId( id_joueur ) );
        }

        /// <summary>
        /// The value itself is worked out by the player's EtatDuJoueur from its factor list.
        /// </summary>
        public static double GetMoralJoueur( Joueur jou )
        {
            return jou.EtatDuJoueur.GetMoralJoueur();
        }

        /// <summary>
        /// Daily morale upkeep. Factors past their end date are deleted, and every other factor
        /// whose decay delay has run out loses one iteration.
        /// </summary>
        public static void RecupererMoralQuotidien( Joueur joueur )
        {
            try
            {
                // A factor is expired only when DateFin is strictly before the current date, so
                // one ending today survives one more day.
                var _ListeFacteursAEliminer = joueur.EtatDuJoueur.ListeFacteursMoral.Where( u => u.DateFin < Partie_Memoire.DateActuelle ).ToList();
                for ( int i = 0; i < _ListeFacteursAEliminer.Count; i++ )
                {
                    Moral_DAO.SupprimerFacteurMoral( _ListeFacteursAEliminer[i] );
                }
                // Uses the same predicate as the selection above, so the list loses exactly the
                // factors just deleted from the store.
                joueur.EtatDuJoueur.ListeFacteursMoral.RemoveAll( u => u.DateFin < Partie_Memoire.DateActuelle );
                // Example: last iteration on day 1 with 5 days per step gives day 6, which is
                // before day 7, so the factor decays on day 7 and not on day 6. Factors already at
                // 0 iterations are left alone and disappear only through DateFin.
                _ListeFacteursAEliminer = joueur.EtatDuJoueur.ListeFacteursMoral
                    .Where( u => u.Iteration > 0 && u.DateDerniereIteration.AddDays( u.NombreDeJoursPourEnleverUneIteration ) < Partie_Memoire.DateActuelle ).ToList();
                for ( int i = 0; i < _ListeFacteursAEliminer.Count; i++ )
                {
                    // Each qualifying factor drops by a single step per call and is saved right
                    // away.
                    _ListeFacteursAEliminer[i].BaisserIteration( Partie_Memoire.DateActuelle, joueur );
                    Moral_DAO.PersisterFacteurMoral( _ListeFacteursAEliminer[i] );
                }


            }
            catch ( Exception e )
            {
                // An exception stops the pass; deletions and decays already done stay in place.
                Monitoring.Exception( e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod( nameof( RecupererMoralQuotidien ) )}" );
            }
        }

        /// <summary>
        /// Gives every player on the team a collective reward factor tied to the competition id.
        /// Unlike the handlers below, it does not check the team id first. Because
        /// AjouterMoralJoueur merges equal factors, a second call for the same competition adds
        /// iterations instead of a new factor.
        /// </summary>
        public static void AjouterLeMoralAuxJoueursDeLEquipeApresVictoireCompetition(int id_equipe, Competition competition)
        {
            try
            {
                var _Equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);

                for (var i = 0; i < _Equipe.ListeJoueurs.Count; i++)
                {
                    // ListeJoueurs holds ids, so each player is loaded before their factor list is
                    // read or changed.
                    var _Joueur = Joueurs_SVC.RechercherJoueurParId(_Equipe.ListeJoueurs[i]);
                    FacteurMoral _MoralCollectif = new FacteurMoralRecompenseCollective(_Joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, competition.Id, 10);

                    AjouterMoralJoueur(_Joueur, _MoralCollectif);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod(nameof(AjouterLeMoralAuxJoueursDeLEquipeApresVictoireCompetition))}");
            }
        }

        /// <summary>
        /// Adds the lost-final factor to each player of the team, with the competition and phase
        /// passed in. A team id of 0 or less does nothing.
        /// </summary>
        public static void AjouterDeceptionDefaiteEnFinale(int id_equipe, int id_competition, byte phase)
        {
            try
            {
                if (id_equipe > 0)
                {
                    var _Equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);

                    for (var i = 0; i < _Equipe.ListeJoueurs.Count; i++)
                    {
                        var _Joueur = Joueurs_SVC.RechercherJoueurParId(_Equipe.ListeJoueurs[i]);
                        FacteurMoral _MoralCollectif = new FacteurMoralFinalePerdue(_Joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, id_competition, phase, 17);

                        AjouterMoralJoueur(_Joueur, _MoralCollectif);
                    }
                }
                
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod(nameof(AjouterDeceptionDefaiteEnFinale))}");
            }
        }

        /// <summary>
        /// Adds the elimination factor to each player of the team for the given competition and
        /// phase. A team id of 0 or less does nothing.
        /// </summary>
        public static void AjouterLaDeceptionEliminationDeLEquipe(int id_equipe, Competition competition, byte phase)
        {
            try
            {
                if (id_equipe > 0)
                {
                    var _Equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);

                    for (var i = 0; i < _Equipe.ListeJoueurs.Count; i++)
                    {
                        var _Joueur = Joueurs_SVC.RechercherJoueurParId(_Equipe.ListeJoueurs[i]);
                        FacteurMoral _MoralCollectif = new FacteurMoralElimination(_Joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, competition, phase);

                        AjouterMoralJoueur(_Joueur, _MoralCollectif);
                    }
                }
                
            }
            catch (Exception e)
                {
                Monitoring.Exception(e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod(nameof(AjouterLaDeceptionEliminationDeLEquipe))}");
            }
        }

        /// <summary>
        /// Adds the qualification factor to each player of the team, passing the phase's Ordre. A
        /// team id of 0 or less does nothing.
        /// </summary>
        public static void AjouterLaSatisfactionApresQualificationDeLEquipe(Competition competition, PhaseCompetition phase, int id_equipe)
        {
            try
            {
                if (id_equipe > 0)
                {
                    var _Equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);

                    for (var i = 0; i < _Equipe.ListeJoueurs.Count; i++)
                    {
                        var _Joueur = Joueurs_SVC.RechercherJoueurParId(_Equipe.ListeJoueurs[i]);
                        FacteurMoral _MoralCollectif =
                            new FacteurMoralPositifQualificationPhase(_Joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, competition, phase.Ordre);

                        AjouterMoralJoueur(_Joueur, _MoralCollectif);
                    }
                }
                
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod(nameof(AjouterLaSatisfactionApresQualificationDeLEquipe))}");
            }
        }

        /// <summary>
        /// Returns a training satisfaction score: the sum of the factors with sign 0 and type 107,
        /// minus the sum of those with sign 1 and type 7 scaled by a motivation coefficient.
        /// </summary>
        public static double GetSatisfactionEntrainementJoueur( Joueur joueur )
        {
            var _TotalPoints = 0d;
            // Divides by 20d, so the arithmetic is floating-point: motivation 0 gives 1.5, 10
            // gives 1.0 and 20 gives 0.5, so the more motivated a player, the less the second sum
            // counts.
            var _Coefficient = ( 1.5 - joueur.Attributs.Attribut_motivation / 20d );

            var _PointsViolets = joueur.EtatDuJoueur.ListeFacteursMoral.Where( u => u.SigneFacteur == 0 && u.TypeFacteur == 107 ).Sum( u => u.ValeurFacteur );
            var _PointsRouges = joueur.EtatDuJoueur.ListeFacteursMoral.Where( u => u.SigneFacteur == 1 && u.TypeFacteur == 7 ).Sum( u => u.ValeurFacteur );

            // Example: first sum 6, second sum 4, motivation 10 gives 6 − 4 × 1.0 = 2; at
            // motivation 20 it gives 6 − 2 = 4.
            _TotalPoints += _PointsViolets - _PointsRouges * _Coefficient;

            return _TotalPoints;
        }

        /// <summary>
        /// Maps the score onto 1 to 5: below −10 gives 1, −10 up to but not including −4 gives 2,
        /// −4 up to but not including 4 gives 3, 4 to 10 gives 4, above 10 gives 5.
        /// </summary>
        public static byte GetConstanteSatisfactionEntrainementJoueur( Joueur joueur )
        {
            var _ScoreSatisfaction = GetSatisfactionEntrainementJoueur( joueur );

            if ( _ScoreSatisfaction < -10 )
            {
                return 1;
            }

            if ( _ScoreSatisfaction < -4 )
            {
                return 2;
            }

            if ( _ScoreSatisfaction < 4 )
            {
                return 3;
            }

            // This is the one inclusive bound: a score of exactly 10 still gives 4, whereas
            // exactly −10 and exactly −4 fall into the higher bucket.
            if ( _ScoreSatisfaction <= 10 )
            {
                return 4;
            }

            return 5;
        }

        /// <summary>
        /// Sorts a day's training into heavy, light or neutral and moves the player's training
        /// factors one way or the other. Heavy training first wears down a satisfying-training
        /// factor, and only adds a too-hard one when none is left; light training does the reverse;
        /// neutral training erodes whichever one exists. Working on a secondary position the player
        /// is weak at can add a further negative factor.
        /// </summary>
        public static void EvaluerSatisfactionJoueurApresEntrainement(Joueur joueur, Entrainement entrainement, EntrainementIndividuel entrainementIndividuel)
        {
            try
            {
                var _FacteurMoral = (FacteurMoral) null;


                // The matches found for yesterday and tomorrow are those of
                // Partie_Memoire.Equipe_id, not necessarily the player's team or the training's
                // team.
                var _Match = Calendrier_SVC.RechercherMatchParDate(Partie_Memoire.DateActuelle.AddDays(-1)).Where(u => u.EquipeAway == Partie_Memoire.Equipe_id || u.EquipeHome == Partie_Memoire.Equipe_id).FirstOrDefault();
                var _NextMatch = Calendrier_SVC.RechercherMatchParDate(Partie_Memoire.DateActuelle.AddDays(1)).Where(u => u.EquipeAway == Partie_Memoire.Equipe_id || u.EquipeHome == Partie_Memoire.Equipe_id).FirstOrDefault();
                
                // Counts hours only from parts whose intensity is above 2. Team hours are counted
                // when the team intensity qualifies, and the training's individual hours when the
                // player's individual intensity does.
                var _NbreHeures = 0;
                if (entrainement.Intensite > 2)
                    _NbreHeures += entrainement.NombreHeureEquipe;
                if (entrainementIndividuel != null && entrainementIndividuel.Intensite > 2)
                    _NbreHeures += entrainement.NombreHeureIndividuel;

                // Example: team intensity 3 with 3 team hours, plus individual intensity 3 with 1
                // individual hour, gives 4 counted hours, so the day is heavy even though the
                // total is only 4.
                if ( entrainement.NombreHeureTotal > 5 || _NbreHeures >= 4 )
                {
                    var _TrainingEnjoy =
                        joueur.EtatDuJoueur.ListeFacteursMoral.Where( u => u is FacteurMoralEntrainementSatisfaisant ).FirstOrDefault();
                    // A satisfying factor above 1 iteration loses two steps at once; one at 1 or
                    // below is removed outright below.
                    if ( _TrainingEnjoy != null && _TrainingEnjoy.Iteration > 1 )
                    {
                        _TrainingEnjoy.BaisserIteration( Partie_Memoire.DateActuelle, joueur );
                        _TrainingEnjoy.BaisserIteration( Partie_Memoire.DateActuelle, joueur );
                        PersisterFacteurMoral( _TrainingEnjoy );
                    }
                    else if ( _TrainingEnjoy != null )
                    {
                        SupprimerFacteurMoral( _TrainingEnjoy, joueur );
                    }
                    else
                    {
                        // A too-hard factor is only created when no satisfying factor existed. It
                        // is merged through AjouterMoralJoueur, and the returned, possibly
                        // existing, factor is kept for the checks below.
                        _FacteurMoral = new FacteurMoralEntrainementTropDur(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur);
                        _FacteurMoral = AjouterMoralJoueur(joueur, _FacteurMoral);

                        // A message is sent only once the factor has reached its maximum
                        // iterations and the training belongs to the user's club or national team.
                        if (_FacteurMoral.Iteration == _FacteurMoral.NombreIterationMax &&
                            (entrainement.IDEquipe == Partie_Memoire.Equipe_id ||
                             entrainement.IDEquipe == Partie_Memoire.EquipeNationaleId))
                        {
                            // Throttles the message to one per 45 days: DateDernierMail must be
                            // more than 45 days before today, and it is reset and saved right
                            // after sending.
                            if (_FacteurMoral.DateDernierMail < Partie_Memoire.DateActuelle.AddDays(-45))
                            {
                                var _SuffixeSexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, joueur.EtatCivil.NomComplet, LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_130" + _SuffixeSexe).Replace("#j1", joueur.EtatCivil.NomCourt), 130, string.Empty, joueur.EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0, 0);
                                _FacteurMoral.DateDernierMail = Partie_Memoire.DateActuelle;
                                PersisterFacteurMoral(_FacteurMoral);
                            }
                        }
                    }
                }
                else if ( entrainement.NombreHeureTotal < 3 && entrainement.Intensite != 4 && (_NextMatch == null ||  (_NextMatch != null && entrainement.NombreHeuresVeilleMatch == 0 )) && (_Match == null || (_Match != null && entrainement.NombreHeuresLendemainMatch == 0 )))
                {
                    // Light training means under 3 total hours, intensity other than 4, no
                    // eve-of-match hours when a match is tomorrow, and no day-after hours when
                    // there was a match yesterday. It mirrors the heavy branch: a too-hard factor
                    // above 1 iteration loses two steps, is removed otherwise, and a satisfying
                    // factor is added only when no too-hard one exists.
                    var _TrainingTooHard =
                        joueur.EtatDuJoueur.ListeFacteursMoral.Where( u => u is FacteurMoralEntrainementTropDur ).FirstOrDefault();
                    if ( _TrainingTooHard != null && _TrainingTooHard.Iteration > 1 )
                    {
                        _TrainingTooHard.BaisserIteration( Partie_Memoire.DateActuelle, joueur );
                        _TrainingTooHard.BaisserIteration( Partie_Memoire.DateActuelle, joueur );
                        PersisterFacteurMoral( _TrainingTooHard );
                    }
                    else if ( _TrainingTooHard != null )
                    {
                        SupprimerFacteurMoral( _TrainingTooHard, joueur );
                    }
                    else
                    {
                        _FacteurMoral = new FacteurMoralEntrainementSatisfaisant(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur);
                        AjouterMoralJoueur(joueur, _FacteurMoral);
                    }
                }
                else
                {
                    // Neutral training removes a single step, and the threshold here is above 0
                    // rather than above 1, so a factor at 0 iterations is removed.
                    var _TrainingEnjoy =
                        joueur.EtatDuJoueur.ListeFacteursMoral.Where( u => u is FacteurMoralEntrainementSatisfaisant ).FirstOrDefault();
                    if ( _TrainingEnjoy != null && _TrainingEnjoy.Iteration > 0 )
                    {
                        _TrainingEnjoy.BaisserIteration( Partie_Memoire.DateActuelle, joueur );
                        PersisterFacteurMoral( _TrainingEnjoy );
                    }
                    else if ( _TrainingEnjoy != null )
                    {
                        SupprimerFacteurMoral( _TrainingEnjoy, joueur );
                    }
                    else
                    {
                        // Only when no satisfying factor exists is the too-hard factor eroded, by
                        // one step or by removal.
                        var _TrainingTooHard = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralEntrainementTropDur).FirstOrDefault();
                        _TrainingEnjoy = _TrainingTooHard;
                        if ( _TrainingTooHard != null && _TrainingEnjoy.Iteration > 0 )
                        {
                            _TrainingEnjoy.BaisserIteration( Partie_Memoire.DateActuelle, joueur );
                            PersisterFacteurMoral( _TrainingEnjoy );
                        }
                        else if ( _TrainingEnjoy != null )
                        {
                            SupprimerFacteurMoral( _TrainingEnjoy, joueur );
                        }
                    }
                }

                // Runs after and independently of the heavy, light or neutral handling, and only
                // when a secondary position is being worked.
                if ( entrainementIndividuel != null && entrainementIndividuel.PosteSecondaireTravaille != 0 )
                {
                    var _UnFacteurNegatifAEteActive = false;
                    // Values 1 to 5 each check one or two aptitudes against 60, strictly below;
                    // any other value leaves the flag false and adds nothing.
                    switch ( entrainementIndividuel.PosteSecondaireTravaille )
                    {
                        case 1:
                            _UnFacteurNegatifAEteActive = joueur.Aptitudes.Aptitude_arriere < 60;
                            break;
                        case 2:
                            _UnFacteurNegatifAEteActive =
                                joueur.Aptitudes.Aptitude_ailier < 60 && joueur.Aptitudes.Aptitude_meneur < 60;
                            break;
                        case 3:
                            _UnFacteurNegatifAEteActive = joueur.Aptitudes.Aptitude_arriere < 60 &&
                                                         joueur.Aptitudes.Aptitude_interieur < 60;
                            break;
                        case 4:
                            _UnFacteurNegatifAEteActive = joueur.Aptitudes.Aptitude_ailier < 60 && joueur.Aptitudes.Aptitude_pivot < 60;
                            break;
                        case 5:
                            _UnFacteurNegatifAEteActive = joueur.Aptitudes.Aptitude_interieur < 60;
                            break;
                    }

                    // The negative factor goes through AjouterMoralJoueur, so repeated sessions
                    // stack iterations on one factor.
                    if ( _UnFacteurNegatifAEteActive )
                    {
                        var _FacteurMoralPoste = (FacteurMoral)new FacteurMoralNegatifEntrainementInadapte(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur);
                        AjouterMoralJoueur( joueur, _FacteurMoralPoste );
                    }
                }
            }
            catch ( Exception e )
            {
                Monitoring.Exception( e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod( nameof( EvaluerSatisfactionJoueurApresEntrainement ) )}" );
            }
        }

        /// <summary>
        /// Forecasts form and fatigue over four weeks of the given training plan. Only local copies
        /// change and nothing is saved. It returns eight numbers, two for each week: form, then 100
        /// − fatigue, each taken after the week's seventh day.
        /// </summary>
        public static List<int> EvaluerEvolutionFatigueEtFormeSurUnMois(Joueur joueur, Equipe equipe, Entrainement entrainement, EntrainementIndividuel entrainementIndividuel)
        {
            var _List = new List<int>();
            try
            {
                // Local copies; the player's stored form and fatigue are never written by this
                // method.
                var _Forme = joueur.EtatDuJoueur.Forme;
                var _Fatigue = joueur.EtatDuJoueur.Fatigue;

                // Loads the team's upcoming matches once; the daily checks then search this list
                // in memory.
                var _ListMatch = Calendrier_SVC.RechercherLesProchainsMatchsDesEquipes(new List<int>{equipe.IdEquipe});
                CalendrierMatch _MatchHier = null, _MatchAjd = null, _MatchDemain = null;
                var _Staff = equipe.StaffObjet;
                var _CoefficientEfficaciteKine = 1f;
                var _CoefficientEfficacitePrepa = 1f;

                var _EntrainementIndividuel = (byte)0;
                if (entrainementIndividuel != null)
                    _EntrainementIndividuel = entrainementIndividuel.Intensite;

                if (_Staff != null)
                {
                    // Without staff both coefficients stay at 1. With staff, the coefficient for 3
                    // feeds the fatigue formula and the one for 2 feeds the form formula.
                    _CoefficientEfficaciteKine = Staff_SVC.EvaluerNiveauEfficaciteStaff(3, _Staff);
                    _CoefficientEfficacitePrepa = Staff_SVC.EvaluerNiveauEfficaciteStaff(2, _Staff);
                }

                // Each day's offset from today is i × 7 + j, so i = 1, j = 2 is 9 days ahead and
                // the first simulated day is today.
                for (var i = 0; i < 4; i++)
                {
                    for (var j = 0; j < 7; j++)
                    {
                        if ( Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer( joueur, equipe, true ) )
                        {
                            // An unavailable player, or one whose individual plan is rest, keeps
                            // that day's values unchanged.
                            if (entrainementIndividuel == null || (entrainementIndividuel != null && !entrainementIndividuel.EstEnRepos))
                            {
                                var current_date = Partie_Memoire.DateActuelle.AddDays(i * 7 + j);
                                // Matches are compared by calendar day, month and year only, so
                                // the time of a match does not matter.
                                _MatchAjd = _ListMatch.Where(u =>
                                {
                                    return (u.DateDuMatch.Day == current_date.Day) && (u.DateDuMatch.Month == current_date.Month) && (u.DateDuMatch.Year == current_date.Year);
                                }).FirstOrDefault();

                                _MatchDemain = _ListMatch.Where(u =>
                                {
                                    return (u.DateDuMatch.Day == current_date.AddDays(1).Day) && (u.DateDuMatch.Month == current_date.AddDays(1).Month) && (u.DateDuMatch.Year == current_date.AddDays(1).Year);
                                }).FirstOrDefault();

                                _MatchHier = _ListMatch.Where(u =>
                                {
                                    return (u.DateDuMatch.Day == current_date.AddDays(-1).Day) && (u.DateDuMatch.Month == current_date.AddDays(-1).Month) && (u.DateDuMatch.Year == current_date.AddDays(-1).Year);
                                }).FirstOrDefault();

                                
                                // A match day leaves form and fatigue unchanged in this forecast.
                                if (_MatchAjd == null)
                                {
                                    // On holiday, the plan is applied only when it is marked as a
                                    // holiday training; otherwise the day counts as rest.
                                    if (!equipe.EstEnVacances || entrainement.EntrainementVacances)
                                    {
                                        // A plan with 0 total hours is treated as a rest day.
                                        if (entrainement.NombreHeureTotal != 0)
                                        {
                                            // Works on a copy so the hour adjustments below do not
                                            // change the caller's plan.
                                            var entrainementSave = new Entrainement(entrainement);
                                            if ((_MatchHier != null && entrainementSave.NombreHeuresLendemainMatch != 0) || (_MatchDemain != null && entrainementSave.NombreHeuresVeilleMatch != 0))
                                            {
                                                var _NbrHeures = 0;
                                                // When both apply, the day-after-match hours win
                                                // over the eve-of-match hours.
                                                if (_MatchHier != null && entrainement.NombreHeuresLendemainMatch != 0)
                                                {
                                                    _NbrHeures = entrainementSave.NombreHeuresLendemainMatch;
                                                    entrainementSave.NombreHeureTotal = entrainement.NombreHeuresLendemainMatch;
                                                }
                                                else
                                                {
                                                    _NbrHeures = entrainementSave.NombreHeuresVeilleMatch;
                                                    entrainementSave.NombreHeureTotal = entrainement.NombreHeuresVeilleMatch;
                                                }
                                                // Takes the special hours off the copy's team and
                                                // individual hours in turn. A team hour goes on even
                                                // steps while team hours remain, or whenever
                                                // individual hours are 0. Example: 2 team, 2
                                                // individual, 2 hours gives team 1 and individual 1.
                                                for (var k = 0; k < _NbrHeures; k++)
                                                {
                                                    if (k % 2 == 0 && entrainementSave.NombreHeureEquipe != 0 || entrainementSave.NombreHeureIndividuel == 0)
                                                        entrainementSave.NombreHeureEquipe--;
                                                    else
                                                        entrainementSave.NombreHeureIndividuel--;
                                                }

                                                // For example, fatigue 50 with 3 hours loses (−2.5 +
                                                // 11) × 3 / 6 = 4.25 and becomes 45.75.
                                                var _Fatigue2 = _Fatigue - (-0.05f * _Fatigue + 11) * _NbrHeures / 6;
                                                // Form loses 2 points per 6 hours: 3 hours cost 1
                                                // point, and 2 hours cost 2/3 of a point.
                                                var _Forme2 = _Forme - 2f*_NbrHeures / 6;
                                                _Forme = _Forme2 < 0 ? 0 : _Forme2;
                                                _Fatigue = _Fatigue2 < 0 ? 0 : _Fatigue2;
                                            }

                                            // The training formulas then run on the adjusted copy,
                                            // after the special hours' recovery above.
                                            var _ValeurForme = CalculValeurFormeApresEntrainement(_Forme, equipe, entrainementSave, _CoefficientEfficacitePrepa, _EntrainementIndividuel);
                                            var _ValeurFatigue = CalculValeurFatigueApresEntrainement(_Fatigue, equipe, entrainementSave, _CoefficientEfficaciteKine, _EntrainementIndividuel);

                                            // Results are capped at 100 only; the training
                                            // formulas never lower either value.
                                            _Forme = _ValeurForme > 100 ? 100 : _ValeurForme;
                                            _Fatigue = _ValeurFatigue > 100 ? 100 : _ValeurFatigue;
                                            _MatchHier = _MatchAjd;
                                            _MatchHier = _MatchDemain;
                                            _MatchDemain = Calendrier_SVC.RechercherMatchParDate(Partie_Memoire.DateActuelle.AddDays(i * 7 + j + 1)).Where(u => u.EquipeHome == equipe.IdEquipe || u.EquipeAway == equipe.IdEquipe).FirstOrDefault();
                                        }
                                        else
                                        {
                                            // A rest day uses 1.05 × fatigue − 11, so fatigue 50
                                            // becomes 41.5, and anything below about 10.48 is
                                            // floored to 0; form loses 2 points, down to a floor
                                            // of 0.
                                            var _Fatigue2 = 1.05f*_Fatigue - 11;
                                            var _Forme2 = _Forme - 2;
                                            _Forme = _Forme2 < 0 ? 0 : _Forme2;
                                            _Fatigue = _Fatigue2 < 0 ? 0 : _Fatigue2;
                                        }
                                    }
                                    else
                                    {
                                        var _Fatigue2 = 1.05f*_Fatigue - 11;
                                        var _Forme2 = _Forme - 2;
                                        _Forme = _Forme2 < 0 ? 0 : _Forme2;
                                        _Fatigue = _Fatigue2 < 0 ? 0 : _Fatigue2;
                                    }
                                }                                
                            }
                        }
                    }
                    // Convert.ToInt32 on a float rounds to the nearest integer, ties to even: form
                    // 45.75 gives 46, fatigue 45.75 gives 100 − 45.75 = 54.25 and so 54.
                    _List.Add(Convert.ToInt32(_Forme));
                    _List.Add(Convert.ToInt32(100 - _Fatigue));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod(nameof(EvaluerEvolutionFatigueEtFormeSurUnMois))}");
            }
            // If an exception occurs, the weeks already appended are returned, so the list can be
            // shorter than eight.
            return _List;
        }

        /// <summary>
        /// Applies the fatigue-only recovery to every player id listed on the given club team.
        /// </summary>
        public static void ModifierFatigueApresRepos(EquipeClub equipeEspoir, int nombreHeures)
        {
            foreach (var idj in equipeEspoir.ListeJoueurs)
            {
                ModifierFatigueJoueurApresRepos( Joueurs_SVC.RechercherJoueurParId( idj ), nombreHeures );
            }
        }

        public static void ModifierFatigueJoueurApresRepos( Joueur joueur, int nombreHeures )
        {
            // This subtracts a recovery amount scaled by hours. Fatigue 50 with 6 hours gives
            // 50 − 10.5 = 39.5, and with 3 hours it gives 44.75. Negative results are clamped to 0.
            var _ValeurFatigue = joueur.EtatDuJoueur.Fatigue - Convert.ToSingle( ( -0.05f * joueur.EtatDuJoueur.Fatigue + 13 ) * nombreHeures / 6 );
            joueur.EtatDuJoueur.Fatigue = _ValeurFatigue < 0 ? 0 : _ValeurFatigue;
            // Only fatigue is saved here; form is untouched, unlike
            // ModifierFormeEtFatigueJoueurApresRepos.
            Joueurs_DAO.ModifierFatigueDuJoueur(joueur.EtatCivil.IdJoueur, joueur.EtatDuJoueur.Fatigue);
        }

        /// <summary>
        /// Called when a player leaves a team. The player's own arrival and departure friend
        /// factors are cleared first. Then every player on the old team whose affinity with the
        /// leaving player is above 60 gets a departure factor tied to that player's id.
        /// </summary>
        public static void GererLaSatisfactionDuJoueurQuiQuitteSonEquipe( Joueur joueur, Equipe ancienne_equipe )
        {
            try
            {
                SupprimerFacteursMoral(
                    joueur.EtatDuJoueur.ListeFacteursMoral.Where( u => u is FacteurMoralArriveeAmi || u is FacteurMoralDepartAmi ).ToList(),
                    joueur );

                for ( int i = 0; i < ancienne_equipe.ListeJoueurs.Count; i++ )
                {
                    // Affinity is read from each listed player's side and must be strictly above
                    // 60; a value of exactly 60 or no affinity at all adds nothing.
                    var _Soyeux = Joueurs_SVC.RechercherJoueurParId( ancienne_equipe.ListeJoueurs[i] );
                    var _Affinite = _Soyeux.EtatDuJoueur.EstCeQueLeJoueurApprecieCeJoueur( joueur );
                    if ( _Affinite != null && _Affinite.ValeurAffinite > 60 )
                    {
                        FacteurMoralDepartAmi _FacteurMoralAmi = new FacteurMoralDepartAmi(_Soyeux.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0,
                            joueur.EtatCivil.IdJoueur, _Affinite);
                        AjouterMoralJoueur(_Soyeux, _FacteurMoralAmi);
                    }
                }
            }
            catch ( Exception e )
            {
                Monitoring.Exception( e,
                    $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod( nameof(GererLaSatisfactionDuJoueurQuiQuitteSonEquipe) )}" );
            }
        }

        /// <summary>
        /// Mirror of the leaving case for a player joining a team. The player's own friend factors
        /// are cleared, and every listed player with affinity above 60 gets an arrival factor tied
        /// to the newcomer.
        /// </summary>
        public static void GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe( Joueur joueur, Equipe nouvelle_equipe )
        {
            try
            {
                SupprimerFacteursMoral(
                    joueur.EtatDuJoueur.ListeFacteursMoral.Where( u => u is FacteurMoralArriveeAmi || u is FacteurMoralDepartAmi ).ToList(),
                    joueur );
                for ( int i = 0; i < nouvelle_equipe.ListeJoueurs.Count; i++ )
                {
                    var _Soyeux = Joueurs_SVC.RechercherJoueurParId( nouvelle_equipe.ListeJoueurs[i] );
                    var _Affinite = _Soyeux.EtatDuJoueur.EstCeQueLeJoueurApprecieCeJoueur( joueur );
                    if ( _Affinite != null && _Affinite.ValeurAffinite > 60 )
                    {
                        FacteurMoralArriveeAmi _FacteurMoralAmi = new FacteurMoralArriveeAmi(_Soyeux.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0,
                            joueur.EtatCivil.IdJoueur, _Affinite);
                        AjouterMoralJoueur(_Soyeux, _FacteurMoralAmi);
                    }
                }
            }
            catch ( Exception e )
            {
                Monitoring.Exception( e,
                    $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod( nameof(GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe) )}" );
            }
        }

        /// <summary>
        /// Gives each player on the coach's old team with affinity above 60 for the coach a
        /// departure factor tied to the coach's id.
        /// </summary>
        public static void GererLaSatisfactionQuandCoachQuiQuitteSonEquipe( Coach coach, Equipe ancienne_equipe )
        {
            try
            {
                for ( int i = 0; i < ancienne_equipe.ListeJoueurs.Count; i++ )
                {
                    var _Soyeux = Joueurs_SVC.RechercherJoueurParId( ancienne_equipe.ListeJoueurs[i] );
                    var _Affinite = _Soyeux.EtatDuJoueur.EstCeQueLeJoueurApprecieCeCoach( coach );
                    if ( _Affinite != null && _Affinite.ValeurAffinite > 60 )
                    {
                        FacteurMoralDepartCoachApprecie _FacteurMoralCoach = new FacteurMoralDepartCoachApprecie(_Soyeux.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0,
                            coach.IdCoach, _Affinite);
                        AjouterMoralJoueur(_Soyeux, _FacteurMoralCoach);
                    }
                }
            }
            catch ( Exception e )
            {
                Monitoring.Exception( e,
                    $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod( nameof(GererLaSatisfactionQuandCoachQuiQuitteSonEquipe) )}" );
            }
        }

        /// <summary>
        /// For each player on the coach's new team, any departure factor tied to this coach is
        /// removed. A player whose affinity for the coach is above 60 then gets an arrival factor.
        /// </summary>
        public static void GererLaSatisfactionQuandCoachArriveDansUneNouvelleEquipe( Coach coach, Equipe nouvelle_equipe )
        {
            try
            {
                for ( int i = 0; i < nouvelle_equipe.ListeJoueurs.Count; i++ )
                {
                    var _Soyeux = Joueurs_SVC.RechercherJoueurParId( nouvelle_equipe.ListeJoueurs[i] );
                    // Only the first departure factor for this coach is found and removed per
                    // player.
                    var _FacteurMoralDepart = _Soyeux.EtatDuJoueur.ListeFacteursMoral.Where( u =>
                        u is FacteurMoralDepartCoachApprecie && u.IdCoachAssocie == coach.IdCoach ).FirstOrDefault();
                    if ( _FacteurMoralDepart != null ) SupprimerFacteurMoral( _FacteurMoralDepart, _Soyeux );
                    var _Affinite = _Soyeux.EtatDuJoueur.EstCeQueLeJoueurApprecieCeCoach( coach );
                    if ( _Affinite != null && _Affinite.ValeurAffinite > 60 )
                    {
                        FacteurMoralArriveeCoachApprecie _FacteurMoralCoach = new FacteurMoralArriveeCoachApprecie(_Soyeux.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0,
                            coach.IdCoach, _Affinite);
                        AjouterMoralJoueur(_Soyeux, _FacteurMoralCoach);
                    }
                }
            }
            catch ( Exception e )
            {
                Monitoring.Exception( e,
                    $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod( nameof(GererLaSatisfactionQuandCoachArriveDansUneNouvelleEquipe) )}" );
            }
        }

        /// <summary>
        /// A renewal only removes departure factors tied to this coach, taking the first one per
        /// player; it adds nothing.
        /// </summary>
        public static void GererLaSatisfactionQuandCoachRenouvelle( Coach coach, Equipe nouvelle_equipe )
        {
            try
            {
                for ( int i = 0; i < nouvelle_equipe.ListeJoueurs.Count; i++ )
                {
                    var _Joueur = Joueurs_SVC.RechercherJoueurParId( nouvelle_equipe.ListeJoueurs[i] );
                    var _FacteurMoralDepart = _Joueur.EtatDuJoueur.ListeFacteursMoral.Where( u =>
                        u is FacteurMoralDepartCoachApprecie && u.IdCoachAssocie == coach.IdCoach ).FirstOrDefault();
                    if ( _FacteurMoralDepart != null ) SupprimerFacteurMoral( _FacteurMoralDepart, _Joueur );
                }
            }
            catch ( Exception e )
            {
                Monitoring.Exception( e,
                    $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod( nameof(GererLaSatisfactionQuandCoachRenouvelle) )}" );
            }
        }

        /// <summary>
        /// Applies a training day to a team. Each available player's form and, from 3 hours,
        /// fatigue are updated and saved. An injury roll is made, and players with a short session
        /// get a rest top-up. Unavailable players with a non-zero Blesse get six hours of rest
        /// instead.
        /// </summary>
        public static void ModifierFormeEtFatigueApresEntrainement( Equipe equipe, Entrainement entrainement )
        {
            try
            {
                var _Staff = equipe.StaffObjet;
                var _CoefficientEfficaciteKine = 1f;
                var _CoefficientEfficacitePrepa = 1f;
                // The injury rolls use the game's shared generator, so they take part in its
                // random sequence.
                var _Rnd = Partie_Memoire.random;

                if ( _Staff != null )
                {
                    _CoefficientEfficaciteKine = Staff_SVC.EvaluerNiveauEfficaciteStaff( 3, _Staff );
                    _CoefficientEfficacitePrepa = Staff_SVC.EvaluerNiveauEfficaciteStaff( 2, _Staff );
                }

                // Iterating a copy of the id list keeps the loop going if calls inside it change
                // the team's list.
                foreach ( int idj in new List<int>( equipe.ListeJoueurs ) )
                {
                    Joueur _Joueur = Joueurs_SVC.RechercherJoueurParId( idj );
                    if ( Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer( _Joueur, equipe, true ) )
                    {
                        // −1 means the player has no individual plan in this training.
                        int indice_entr_ind_joueur = Entrainement_SVC.ChercherEntrainementIndividuelJoueurParID( idj, entrainement );
                        if( indice_entr_ind_joueur == -1 ||
                            ( indice_entr_ind_joueur != -1 && !entrainement.EntrainementsIndividuels[indice_entr_ind_joueur].EstEnRepos ) )
                        {
                            // Without an individual plan the team intensity stands in as the
                            // individual intensity, while the individual hours still come from the
                            // training.
                            var _EntrainementIndividuel =
                                indice_entr_ind_joueur == -1 ? entrainement.Intensite : entrainement.EntrainementsIndividuels[indice_entr_ind_joueur].Intensite;

                            // Fatigue changes only for sessions of 3 hours or more; form is always
                            // recomputed.
                            if ( entrainement.NombreHeureTotal >= 3 )
                            {
                                var _ValeurFatigue = CalculValeurFatigueApresEntrainement( _Joueur.EtatDuJoueur.Fatigue, equipe, entrainement,
                                    _CoefficientEfficaciteKine, _EntrainementIndividuel );
                                _Joueur.EtatDuJoueur.Fatigue = _ValeurFatigue > 100 ? 100 : _ValeurFatigue;
                            }

                            var _ValeurForme = CalculValeurFormeApresEntrainement( _Joueur.EtatDuJoueur.Forme, equipe, entrainement,
                                _CoefficientEfficacitePrepa, _EntrainementIndividuel );
                            _Joueur.EtatDuJoueur.Forme = _ValeurForme > 100 ? 100 : _ValeurForme;

                            // Both values are saved together, even when fatigue was left
                            // unchanged.
                            Joueurs_DAO.ModifierFormeEtFatigueDuJoueur( _Joueur.EtatCivil.IdJoueur, _Joueur.EtatDuJoueur.Forme,
                                _Joueur.EtatDuJoueur.Fatigue );
                        }

                        // The chance is compared with a draw in 0 to 100, so it acts as a
                        // percentage; every available player is rolled, including one resting on
                        // an individual plan.
                        var _ChanceDeBlessure = Blessures_SVC.EvaluerChancesDeBlessureApresEntrainement(
                            _Joueur, entrainement, indice_entr_ind_joueur );
                        var _RndBlessure = _Rnd.NextDouble() * 100;
                        if ( _RndBlessure < _ChanceDeBlessure )

                        {
                            // Next(0, 18) gives 0 to 17: 10 selects the first table (1 in 18), 15
                            // to 17 the second (3 in 18), and the remaining 14 values the third.
                            _RndBlessure = _Rnd.Next( 0, 18 );
                            int[] _Duree;
                            if ( _RndBlessure == 10 )
                            {
                                _Duree = new[]
                                {
                                    21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 15, 15, 15, 17, 18, 18, 18, 19, 19, 20, 20,
                                    22, 22, 23, 25, 25, 25, 26, 26, 28, 28, 30, 30, 30, 30, 30, 30, 30, 30,
                                    30, 30, 30, 30, 30, 40, 40, 40, 40, 30, 35, 35, 35, 35, 35, 40, 50,
                                    50, 50, 60, 60, 60, 60, 70, 90, 100, 120, 140, 150, 200, 220,
                                    260, 280, 350
                                };
                                nombreBlessuresGravesMois++;
                            }
                            else if ( _RndBlessure >= 15 )
                            {
                                _Duree = new[]
                                {
                                    14, 14, 14, 14, 14, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21,
                                    15, 15, 15, 15, 15, 16, 16, 16, 16, 16, 17, 17, 17, 18, 18, 18, 19, 19, 20,
                                    20, 22, 22, 23, 25, 25, 25, 26, 26, 28, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30,
                                    30, 30, 30, 30, 40, 40, 40, 40, 30, 35, 35, 35, 35, 35, 40, 50,
                                    50, 50, 60, 60, 60, 60
                                };
                                nombreBlessuresMois++;
                            }
                            else
                            {
                                _Duree = new[]
                                {
                                    1, 1, 1, 1, 1, 3, 7, 7, 7, 7, 7, 7, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 2, 2, 2,
                                    3, 3, 3, 3, 4, 5, 5, 5, 5, 6, 6, 6, 6, 7, 7, 7, 7, 7, 14, 14, 14, 14, 14, 14, 14, 14,
                                    14, 14, 14, 14, 7, 7, 7, 7, 7, 9, 9, 9, 10, 10, 10, 10, 11, 12, 12,
                                    13, 13, 14, 14, 15, 15, 15, 15, 15, 15, 16, 16, 16, 16, 16, 17, 17, 17, 18, 18, 18,
                                    19, 19, 19, 20, 20
                                };
                                nombreBlessuresMois++;
                            }

                            // One entry is picked uniformly, so a value repeated in a table is
                            // proportionally more likely.
                            int _DureeEnJours = _Duree[_Rnd.Next( 0, _Duree.Length )];
                            // Durations of 45 days or more are scaled by the staff influence
                            // factor and rounded. Example: 120 days at 0.8 gives 96, which stays
                            // below 100 and so leaves attributes unchanged.
                            if ( _DureeEnJours >= 45)
                            {
                                _DureeEnJours = Convert.ToInt32(Staff_SVC.RechercherInfluenceDuKineSurLesBlessures(equipe.StaffObjet) * _DureeEnJours);
                                if (_DureeEnJours >= 100)
                                { 
                                    Joueurs_SVC.ModifierAttributsJoueurApresGrosseBlessure(_Joueur);
                                 }
                            }

                            // The injury record is built from the final duration, then the morale
                            // factors are added, the history entry is written and the player's
                            // injury state is updated, in that order.
                            var blessure = Blessures_SVC.RetournerUneblessure( _DureeEnJours );
                            Blessures_SVC.AjouterFacteurMoralRepetitionBlessure(_Joueur);
                            Blessures_SVC.AjouterFacteurMoralGrosseBlessure(_Joueur, blessure, _DureeEnJours);
                            var blessure_historique = Blessures_SVC.AjouterBlessureHistorique( _Joueur, Partie_Memoire.DateActuelle, _DureeEnJours, blessure );
                            // Injuries of 10 days or more set state 2; shorter ones set 1.
                            Blessures_SVC.UpdateBlessureJoueur(_Joueur, _DureeEnJours >= 10 ? (byte) 2 : (byte) 1);

                            // Precedence gives (player's team is the user's team and above 0) or
                            // (the training team is the user's national team); only this case
                            // sends the email and the type 10 information.
                            if ( _Joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id && (_Joueur.EtatCivil.IdEquipe > 0) || equipe.IdEquipe == Partie_Memoire.EquipeNationaleId)
                            {

                                string mail, sujet;

                                mail = Localisation.GetStringFromResources("EMAIL_PREPARATEUR");
                                sujet = Localisation.GetStringFromResources("SUJET_BLESSURE").Replace("#j1", _Joueur.EtatCivil.Joueur_nom);

                                Messagerie_SVC.envoyerEmail( Partie_Memoire.DateActuelle, mail, sujet, 5001, _Joueur.EtatCivil.IdJoueur, blessure.id, _DureeEnJours, equipe.IdEquipe, 0, 0, 0, 0, 0 );
                                SimulationInformations_SVC.AjouterInformation(
                                    new SimulationInformation( _Joueur, blessure_historique, (byte) 10 ) );
                            }
                            else if ( _DureeEnJours > 45 && _Joueur.EtatCivil.IdEquipe == equipe.IdEquipe
                                      && Contrats_SVC.RechercherContratJoueurEnCours( _Joueur.EtatCivil.IdJoueur ) != null )
                            {
                                // Otherwise an injury over 45 days, on a player who belongs to
                                // this team and has a current contract, triggers a search for a
                                // temporary replacement.
                                BesoinJoueurEquipe_SVC.RechercherUnPigisteMedical( _Joueur, _DureeEnJours );
                            }
                            else if ( equipe is EquipeClub && ( (EquipeClub)equipe ).ChampionnatId > 0 )
                            {
                                // For other club teams, injuries over 14 days are reported in the
                                // user's league. In other leagues they are reported only when the
                                // championship is playable and the injury lasts over 30 days.
                                var id_ligue = ( (EquipeClub)equipe ).ChampionnatId;
                                if ( id_ligue == Partie_Memoire.LigueJoueur && _DureeEnJours > 14)
                                {
                                    SimulationInformations_SVC.AjouterInformation(
                                        new SimulationInformation( _Joueur, blessure_historique, (byte) 9 ) );
                                }
                                else if ( Competitions_SVC.EstCeQueLeChampionnatEstJouable( id_ligue ) && _DureeEnJours > 30)
                                {
                                    // The type is 4, or 6 when the history entry's DureeBlessure
                                    // is above 42.
                                    SimulationInformations_SVC.AjouterInformation(
                                        new SimulationInformation( _Joueur, blessure_historique, (byte)( 4 + (blessure_historique.DureeBlessure > 42 ? 2 : 0) ) ) );
                                }
                            }
                            else if ( equipe is EquipeNationale && _DureeEnJours >= 14 )
                            {
                                // National-team injuries of 14 days or more are reported as type
                                // 6, or 8 when the history entry's duration is above 42.
                                SimulationInformations_SVC.AjouterInformation(
                                    new SimulationInformation( _Joueur, blessure_historique, (byte)( 6 + (blessure_historique.DureeBlessure > 42 ? 2 : 0) ) ) );
                            }

                            // This runs whatever branch was taken above: a national team other
                            // than the user's replaces the injured player.
                            if ( equipe is EquipeNationale && equipe.IdEquipe != Partie_Memoire.EquipeNationaleId )
                            {
                                EquipesNationales_SVC.RemplacerUnJoueurSuiteAUneBlessure( _Joueur, equipe );
                            }

                            // Any player with a club, the user's included, also produces a league
                            // news item with the injury details.
                            if ( _Joueur.EtatCivil.IdEquipe > 0 )
                            {
                                var _IdLigue = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe( _Joueur.EtatCivil.IdEquipe );
                                string message = Localisation.GetStringFromResources("SUJET_BLESSURE").Replace("#j1", _Joueur.EtatCivil.NomCourt);
                                InformationsChampionnat_SVC.envoyerInformationLigue( Partie_Memoire.DateActuelle, _IdLigue, message,
                                8, _Joueur.EtatCivil.IdJoueur, _Joueur.EtatCivil.IdEquipe, blessure.id, _DureeEnJours, 0, 0, 0, 0, 0, "");
                            }
                        }
                        // Short sessions are topped up with rest for the remaining hours of a
                        // six-hour day: 3 hours gives 3 rest hours and 0 gives 6. This runs for
                        // every available player, injured or resting included.
                        if (entrainement.NombreHeureTotal <= 3)
                            ModifierFormeEtFatigueJoueurApresRepos(_Joueur, 6 - entrainement.NombreHeureTotal);
                    }
                    else if ( _Joueur.Blesse != 0 )
                    {
                        // An unavailable player with a non-zero Blesse gets a full six hours of
                        // rest; one with Blesse 0 is left unchanged.
                        ModifierFormeEtFatigueJoueurApresRepos(_Joueur, 6);
                    }
                }
            }
            catch ( Exception e )
            {
                Monitoring.Exception( e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod( nameof(ModifierFormeEtFatigueApresEntrainement) )}" );
            }
        }

        /// <summary>
        /// Raises a player's fatigue and form after a match in proportion to playing time, caps
        /// both at 100 and saves them.
        /// </summary>
        public static void ModifierFormeEtFatigueJoueurApresMatch( Equipe equipe, StatistiquesJoueur statistiques )
        {
            try
            {
                var _Joueur = Joueurs_SVC.RechercherJoueurParId(statistiques.IdJoueur);
                var _Ajout = 0f;
                // Only playing time strictly above 600000 counts; at or below it nothing is added,
                // though the values are still saved.
                if (statistiques.TempsDeJeu > 600000)
                {
                    _Ajout = statistiques.TempsDeJeu / 1200000f;
                }

                // Example: 1200000 gives 1, so fatigue rises by 8 and form by 6; 900000 gives
                // 0.75, so +6 and +4.5. Just above the threshold the addition jumps from 0 to
                // about 0.5.
                var _Fatigue = _Joueur.EtatDuJoueur.Fatigue + 8 * _Ajout;
                var _Forme = _Joueur.EtatDuJoueur.Forme + 6 * _Ajout;
                _Joueur.EtatDuJoueur.Fatigue = _Fatigue > 100 ? 100 : _Fatigue;
                _Joueur.EtatDuJoueur.Forme = _Forme > 100 ? 100 : _Forme;

                Joueurs_DAO.ModifierFormeEtFatigueDuJoueur( _Joueur.EtatCivil.IdJoueur, _Joueur.EtatDuJoueur.Forme, _Joueur.EtatDuJoueur.Fatigue );
            }
            catch ( Exception e )
            {
                Monitoring.Exception( e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod( nameof(ModifierFormeEtFatigueJoueurApresMatch) )}" );
            }
        }

        /// <summary>
        /// Calcul de la fatigue après entrainement modèle avec efficacité du kiné ( v2 )
        /// </summary>
        private static float CalculValeurFatigueApresEntrainement(float fatigue, Equipe equipe, Entrainement entrainement, float coefficientKine, byte intensiteEntrainementIndividuel)
        {
            // Grows exponentially with intensity and team hours. Example: intensity 3 and 2 team
            // hours give 0.35 × e^1.05 × 0.3 × e^0.8, about 1.00 × 0.67 = 0.67.
            var _ComposanteIntensite = Convert.ToSingle( 0.35 * Math.Exp( 0.35 * entrainement.Intensite )  * ( 0.3 * Math.Exp( 0.4 * entrainement.NombreHeureEquipe ) )  );

            // With intensity 0 and 0 individual hours this is still 0.35 × 0.3 = 0.105, so the
            // individual part is never zero.
            var _ComposanteIntensiteIndividuel = Convert.ToSingle(0.35 * Math.Exp(0.35 * intensiteEntrainementIndividuel) * (0.3 * Math.Exp(0.4 * entrainement.NombreHeureIndividuel)));

            // The sum is scaled by 2 − coefficient: 1 keeps it, 1.5 halves it and 0.5 makes it 1.5
            // times as large. With the example above and coefficient 1, fatigue 40 becomes about
            // 40.77.
            return fatigue + ( _ComposanteIntensite + _ComposanteIntensiteIndividuel ) * ( 2 - coefficientKine );
        }

        /// <summary>
        /// Calcul de la forme après entrainement modèle avec efficacité du prépa ( v2 )
        /// </summary>
        private static float CalculValeurFormeApresEntrainement(float forme, Equipe equipe, Entrainement entrainement, float coefficientPreparateur, byte intensiteEntrainementIndividuel)
        {
            // Uses the same intensity terms as fatigue, each multiplied by 7.5 − 0.95 × ln(form),
            // so low form gains more. Form 1 gives 7.5, 50 about 3.78 and 100 about 3.13; zero or
            // negative form is treated as 1.
            var _ComposanteIntensite = Convert.ToSingle( 0.35 * Math.Exp( 0.35 * entrainement.Intensite ) * ( 0.3 * Math.Exp( 0.4 * entrainement.NombreHeureEquipe ) ) ) * Convert.ToSingle(-0.95 * Math.Log(forme > 0 ? forme : 1) + 7.5);
            var _ComposanteIntensiteIndividuel = Convert.ToSingle(0.35 * Math.Exp(0.35 * intensiteEntrainementIndividuel) * (0.3 * Math.Exp(0.4 * entrainement.NombreHeureIndividuel)) ) * Convert.ToSingle(-0.95 * Math.Log(forme > 0 ? forme : 1) + 7.5);

            // The gain is scaled directly by the coefficient. Example: the 0.67 + 0.105 terms at
            // form 50 and coefficient 1 add about 2.93.
            return forme + ( _ComposanteIntensite + _ComposanteIntensiteIndividuel ) * coefficientPreparateur;
        }

        /// <summary>
        /// Daily drift, applied to one of two cases. A player with no team (IdEquipe 0) has form
        /// pulled toward 50. A player with a team loses one point of fatigue. Anything changed is
        /// saved.
        /// </summary>
        public static void GestionQuotidienneFatigueJoueur( Joueur joueur )
        {
            try
            {
                var _Fatigue = 0f;
                var _ValeurFatigue = 0f;
                var _Forme = 0f;
                var _ValeurForme = 0f;
                var _ComposanteIntensite = 0f;
                var _ModifierForme = false;
                var _ModifierFatigue = false;
                // A player without a team at exactly 50 form is left alone, and one with a team at
                // 0 fatigue is too.
                if ( joueur.EtatCivil.IdEquipe == 0 && joueur.EtatDuJoueur.Forme != 50 )
                {
                    if ( joueur.EtatDuJoueur.Forme > 50 )
                    {
                        // Above 50, form drops by 2 but never below 50: 51 becomes 50 and 60
                        // becomes 58.
                        _Forme = joueur.EtatDuJoueur.Forme - 2;
                        _ValeurForme = _Forme < 50 ? 50 : _Forme;
                        joueur.EtatDuJoueur.Forme = _ValeurForme;
                        _ModifierForme = true;
                    }
                    else if ( joueur.Blesse != 0 )
                    {
                        // Below 50 with a non-zero Blesse, form rises by a constant of about 0.49
                        // per day (0.35 × e^0.35 × 0.3 × e^1.2), capped at 50; with Blesse 0 it
                        // stays put.
                        _ComposanteIntensite = Convert.ToSingle( 0.35 * Math.Exp( 0.35 ) * ( 0.3 * Math.Exp( 0.4 * 3 ) ) );
                        _Forme = joueur.EtatDuJoueur.Forme + _ComposanteIntensite;
                        _ValeurForme = _Forme > 50 ? 50 : _Forme;
                        joueur.EtatDuJoueur.Forme = _ValeurForme;
                        _ModifierForme = true;
                    }
                }
                else if ( joueur.EtatCivil.IdEquipe != 0 && joueur.EtatDuJoueur.Fatigue != 0 )
                {
                    // Players on a team lose one point of fatigue per day, floored at 0: 0.5
                    // becomes 0.
                    _Fatigue = joueur.EtatDuJoueur.Fatigue - 1;
                    _ValeurFatigue = (_Fatigue) < 0 ? 0 : _Fatigue;
                    joueur.EtatDuJoueur.Fatigue = _ValeurFatigue;
                    _ModifierFatigue = true;
                }

                if ( _ModifierFatigue || _ModifierForme )
                {
                    // The DAO writes both values, so the unchanged one is read back from the
                    // player. Note the argument order: fatigue, then form.
                    if ( !_ModifierFatigue ) _ValeurFatigue = joueur.EtatDuJoueur.Fatigue;
                    if ( !_ModifierForme ) _ValeurForme = joueur.EtatDuJoueur.Forme;
                    Moral_DAO.ModifierFormeEtFatigueJoueur( joueur.EtatCivil.IdJoueur, _ValeurFatigue, _ValeurForme );
                }
            }
            catch ( Exception e )
            {
                Monitoring.Exception( e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod( nameof(GestionQuotidienneFatigueJoueur) )}" );
            }
        }

        /// <summary>
        /// Applies ModifierFormeEtFatigueJoueurApresRepos with the same hours to every player id
        /// listed on the team.
        /// </summary>
        public static void ModifierFormeEtFatigueApresRepos( Equipe equipe, int nombreHeures )
        {
            try
            {
                foreach ( int idj in equipe.ListeJoueurs )
                {
                    ModifierFormeEtFatigueJoueurApresRepos( Joueurs_SVC.RechercherJoueurParId( idj ), nombreHeures );
                }
            }
            catch ( Exception e )
            {
                Monitoring.Exception( e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod( nameof(ModifierFormeEtFatigueApresRepos) )}" );
            }
        }

        public static void ModifierFormeEtFatigueJoueurApresRepos( Joueur joueur, int nombreHeures )
        {
            try
            {
                // Form loses 2 points per 6 rest hours: 3 hours cost 1, and 2 hours cost 2/3 of a
                // point.
                var _ValeurForme = joueur.EtatDuJoueur.Forme - 2f * nombreHeures / 6;
                // Recovery shrinks as fatigue rises: fatigue 80 with 6 hours gives (−4 + 11) = 7
                // and so 73, and with 4 hours about 75.33.
                var _ValeurFatigue = joueur.EtatDuJoueur.Fatigue -
                                     Convert.ToSingle( ( -0.05f * joueur.EtatDuJoueur.Fatigue + 11 ) * nombreHeures / 6 );
                joueur.EtatDuJoueur.Forme = _ValeurForme < 0 ? 0 : _ValeurForme;
                joueur.EtatDuJoueur.Fatigue = _ValeurFatigue < 0 ? 0 : _ValeurFatigue;
                // Both values are floored at 0 before saving; neither can rise here.
                Joueurs_DAO.ModifierFormeEtFatigueDuJoueur(joueur.EtatCivil.IdJoueur, joueur.EtatDuJoueur.Forme, joueur.EtatDuJoueur.Fatigue);
            }
            catch ( Exception e )
            {
                Monitoring.Exception( e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod( nameof(ModifierFormeEtFatigueJoueurApresRepos) )}" );
            }
        }

        /// <summary>
        /// Sets every player's form on the team to one value, clamped to 0 to 100: −5 becomes 0 and
        /// 130 becomes 100.
        /// </summary>
        public static void ModifierFormeEquipeParValeur( Equipe equipe, float forme )
        {
            forme = forme < 0 ? 0 : forme > 100 ? 100 : forme;
            foreach (var j in Joueurs_SVC.RechercherJoueursEquipe(equipe.IdEquipe))
            {
                j.EtatDuJoueur.Forme = forme;
            }

            // The store is updated once for the whole team after the in-memory players are
            // changed.
            Moral_DAO.ModifierFormeEquipe( equipe, forme );
        }

        /// <summary>
        /// Same as ModifierFormeEquipeParValeur but for fatigue, with the same clamping and one
        /// team-wide save.
        /// </summary>
        public static void ModifierFatigueEquipeParValeur( Equipe equipe, float fatigue )
        {
            fatigue = fatigue < 0 ? 0 : fatigue > 100 ? 100 : fatigue;
            foreach (var j in Joueurs_SVC.RechercherJoueursEquipe(equipe.IdEquipe))
            {
                j.EtatDuJoueur.Fatigue = fatigue;
            }

            Moral_DAO.ModifierFatigueEquipe( equipe, fatigue );
        }

        /// <summary>
        /// Rounds with Math.Round's default to-even rule, so 72.5 gives "72 %" and 73.5 gives "74
        /// %"; unlike the rest of the class, this is an instance method.
        /// </summary>
        public string GetMoralStr( int idj )
        {
            return Math.Round( GetMoralJoueur( idj ), 0 ) + " %";
        }

        public static string RechercherLeMoralDuJoueurSousFormeDeTexte(int id_joueur)
        {
            // Loads the player, then uses the Joueur overload.
            return RechercherLeMoralDuJoueurSousFormeDeTexte( Joueurs_SVC.RechercherJoueurParId( id_joueur ) );
        }

        /// <summary>
        /// Picks a localized text key by morale band, with a suffix chosen by the player's sex.
        /// Bounds are strict, so morale 90 gives the "_80" key and 85 also gives "_80"; 10 or less
        /// gives "_0".
        /// </summary>
        public static string RechercherLeMoralDuJoueurSousFormeDeTexte(Joueur joueur)
        {
            var _Texte = string.Empty;
            var _Suffixe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
            // Morale is looked up again by id rather than from the given player object.
            var _Moral = GetMoralJoueur(joueur.EtatCivil.IdJoueur);
            if (_Moral > 90)
            {
                _Texte = Localisation.GetStringFromResources("MORAL_HUMAIN_90" + _Suffixe);
            }
            else if (_Moral > 80)
            {
                _Texte = Localisation.GetStringFromResources("MORAL_HUMAIN_80" + _Suffixe);
            }
            else if (_Moral > 70)
            {
                _Texte = Localisation.GetStringFromResources("MORAL_HUMAIN_70" + _Suffixe);
            }
            else if (_Moral > 60)
            {
                _Texte = Localisation.GetStringFromResources("MORAL_HUMAIN_60" + _Suffixe);
            }
            else if (_Moral > 50)
            {
                _Texte = Localisation.GetStringFromResources("MORAL_HUMAIN_50" + _Suffixe);
            }
            else if (_Moral > 40)
            {
                _Texte = Localisation.GetStringFromResources("MORAL_HUMAIN_40" + _Suffixe);
            }
            else if (_Moral > 30)
            {
                _Texte = Localisation.GetStringFromResources("MORAL_HUMAIN_30" + _Suffixe);
            }
            else if (_Moral > 20)
            {
                _Texte = Localisation.GetStringFromResources("MORAL_HUMAIN_20" + _Suffixe); 
            }
            else if (_Moral > 10)
            {
                _Texte = Localisation.GetStringFromResources("MORAL_HUMAIN_10" + _Suffixe);
            }
            else
            {
                _Texte = Localisation.GetStringFromResources("MORAL_HUMAIN_0" + _Suffixe);
            }

            return _Texte;
        }


        /// <summary>
        /// Loads the player, then uses the Joueur overload.
        /// </summary>
        public static Texture2D RechercherLIMageDuMoralDuJoueur(int id_joueur)
        {
            return RechercherLIMageDuMoralDuJoueur(Joueurs_SVC.RechercherJoueurParId(id_joueur));
        }

        /// <summary>
        /// Picks the morale image by band. The file number is one band above the text key: morale
        /// 85 gives "90.png", above 90 gives "100.png", and 10 or less gives "10.png".
        /// </summary>
        public static Texture2D RechercherLIMageDuMoralDuJoueur(Joueur joueur)
        {
            // The folder part ends with a slash, so the file name appended below lands inside the
            // Moods folder.
            string img = System.IO.Path.Combine(LibTRANSVERSE.Helper.Utils.RechercherLePathDeLApplication(), "images", "decor", @"Moods/");
            var _Moral = GetMoralJoueur(joueur);
            if (_Moral > 90)
            {
                img+="100.png";
            }
            else if (_Moral > 80)
            {
                img += "90.png";
            }
            else if (_Moral > 70)
            {
                img += "80.png";
            }
            else if (_Moral > 60)
            {
                img += "70.png";
            }
            else if (_Moral > 50)
            {
                img += "60.png";
            }
            else if (_Moral > 40)
            {
                img += "50.png";
            }
            else if (_Moral > 30)
            {
                img += "40.png";
            }
            else if (_Moral > 20)
            {
                img += "30.png";
            }
            else if (_Moral > 10)
            {
                img += "20.png";
            }
            else
            {
                img += "10.png";
            }

            return LibTRANSVERSE.Helper.ImageExtensions.LoadImage(img);
        }
        #endregion
    }
}
