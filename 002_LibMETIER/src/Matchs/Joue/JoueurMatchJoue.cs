using System;
using System.Collections;
using System.Collections.Generic;
using LibCONSTANTES;
using LibLOCA;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Matchs.Joue.PathFinder;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using UnityEngine;

namespace LibMETIER.Matchs.Joue
{
    /// <summary>
    /// Match-time state of one player: form, fatigue, morale, defence settings, shot permissions
    /// and a rolling history of rated actions. The interface is notified of changes.
    /// </summary>
    public class JoueurMatchJoue : JoueurMatch   , System.ComponentModel.INotifyPropertyChanged
    {        
        #region Les variables
        // Propriétés    
        // Equipe associée    
        private EquipeMatchJoue _equipeAssociee ;
        // Maillot    
        public Byte NumeroMaillot ;
        // Dernier changement d'agressivité    
        private int _DernierChangementDAgressivite ;
        // 3 points Autorisé  
        private int _3pts_autorisation ;
        // 2 Points Autorisé  
        private int _2pts_autorisation ;
        // Pénétration Autorisé  
        private int Pene2 ;
        // Tir Intérieur    
        private int _tirInterieur ;
        // Rebond offensif    
        private Byte _offensiveRebound ;
        // Le poste choisi par l'utilisateur    
        private String _poste ;
        // Les variables de jeu    
        private Double _fatigue ;
        private Double _fatigueMax = 100 ;
        private Double _mental ;
        public Double FormeDuJour ;
        // Dernieres actions notees    
        public List<LastActionJoueur> DernieresAction ;
        // Scoring    
        public int TempsTerrain ;
        // Defenseur props    
        private int _defenseurPoste ;
        private int _agressiviteDefensive ;
        // Raisons et valeurs des malus    
        public ArrayList ListeRaisonsMal = new ArrayList();
        public ArrayList ValeurMalusMal = new ArrayList();
        #endregion
        
        #region Constructeur et Initialisation
        /// <summary>
        /// EquipeAssociee must be assigned before Fatigue, because the Fatigue setter reads
        /// _equipeAssociee.MatchParent to decide whether to notify. A player built with cinq equal
        /// to 0 starts on the bench.
        /// </summary>
        public JoueurMatchJoue(Joueur objet_joueur, Byte cinq , EquipeMatchJoue _parent , CalendrierMatch game , CompositionEquipe compo)
            : base(objet_joueur, _parent.ObjetEquipe.IdEquipe, game.IdCompetition, game.IdPhase, cinq, compo)
        {

            try
            {
                // on met a jour son equipe associe   
                EquipeAssociee = _parent;
                // _fatigueMax is still 100 at this point, so this stores 100. Initialiser then
                // recalculates the ceiling and replaces this value through CalculerFatigueMax.
                Fatigue = 100;
                Moral = 65;
                NumeroMaillot = 0;                                
                DernieresAction = new List<LastActionJoueur>();      
                _DernierChangementDAgressivite = 0;      
                _IsActuellementRemplacant = cinq == 0 ? true : false;
                _offensiveRebound = 0;
                Initialiser();
            }
            catch(Exception ex ) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + objet_joueur.EtatCivil.IdJoueur + " > " + objet_joueur.EtatCivil.IdEquipe + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod()); }
        } //Fin Constructeur
        
        /// <summary>
        /// Modification prise en compte des stats de départ
        /// </summary>
        public override void Initialiser()
        {
            try
            {
                //On initialise les éléments de forme, d'opposition et de fatigue
                FormeDuJour = 0;
                //On prépare un nouveau générateur aléatoire
                System.Random predictif = new System.Random(Guid.NewGuid().GetHashCode());
                //La forme du joueur évolue alors en fonction de celle-ci
                FormeDuJour = ((ObjetJoueur.EtatDuJoueur.Forme * 0.12) + predictif.Next(-2, 5));
                // FormeJoueur keeps the stored form rounded to a whole number. FormeDuJour is the
                // separate 0–20 match value.
                FormeJoueur = Convert.ToInt32(Math.Round(ObjetJoueur.EtatDuJoueur.Forme, 0));

                //Vu les changements sur la fatigue et l'état physique, il faut impacter la fatigue.
                CalculerFatigueMax();

                // Calcul le moral en fonction de l'etat du joueur
                CalculerMoralInitial();

                //L'influence de la RÉGULARITÉ sur la FORME est plus réduite qu'auparavant
                int bonus = ObjetJoueur.Attributs.RegulariteMatch / 2;


                try
                {
                    // The bounds shift with RegulariteMatch / 20, and each bound also moves by a
                    // separate random -1, 0 or 1. Random.Next excludes its upper bound. For
                    // example, RegulariteMatch 60 gives 3, so with no jitter the roll is from -1
                    // to 8 inclusive. Even with the widest jitter the lower bound stays below the
                    // upper one.
                    int RealDice = predictif.Next(-4 + Convert.ToInt32(Math.Round(Convert.ToDouble(ObjetJoueur.Attributs.RegulariteMatch / 20), 0)) + predictif.Next(-1, 2), 6 + Convert.ToInt32(Math.Round(Convert.ToDouble(ObjetJoueur.Attributs.RegulariteMatch / 20), 0)) + predictif.Next(-1, 2));
                    FormeDuJour +=RealDice;
                    //S'il est très peu en forme, un écart de plus de 2 diminue encore la forme
                    if (RealDice <= -3 && predictif.Next(0, 18) == 2)
                        FormeDuJour += predictif.Next(-3, 0);
                    //S'il est très forme, un écart de plus de 2 augmente encore de 1 point
                    if (RealDice >= 3 && predictif.Next(0, 18) == 2)
                        FormeDuJour += predictif.Next(1, 4);
                    //S'il est très peu en forme, il peut se relever grâce à la régularité
                    if (FormeDuJour < 6)
                        FormeDuJour += predictif.Next(-1, 6);
                    //Plus il est en forme, plus il risque de passer au-dessus des 15
                    else if (FormeDuJour > 15)
                        FormeDuJour += predictif.Next(-5, 3);
                    //Au-dessus de 15, la forme varie encore
                    if (FormeDuJour > 15)
                        FormeDuJour += predictif.Next(-2, 3);
                    //S'il est peu en forme, il peut encore gagner un peu
                    else if (FormeDuJour < 7.5) FormeDuJour += predictif.Next(0, 3);
                    // The final daily form is always kept between 0 and 20, whatever the rolls
                    // above produced.
                    if (FormeDuJour < 0)
                        FormeDuJour = 0;
                    if (FormeDuJour > 20)
                        FormeDuJour = 20;
                }
                catch
                {
                    // If anything in the roll fails, the player gets a neutral mid-range form of
                    // 10 instead of whatever partial value was reached.
                    FormeDuJour = 10;
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }//Fin void : Initialiser
        #endregion
        
        #region Outils
        public void DefinirLesTirsPossibles(MatchJoue matchParent)
        {

        }        
        /// <summary>
        /// Young players get a flat form from 8 to 11 inclusive, and their stored form is set to
        /// 100.
        /// </summary>
        public override void InitialiserEspoir()
        {
            try
            {
                //On initialise les éléments de forme, d'opposition et de fatigue
                FormeDuJour = 0;
                //On prépare un nouveau générateur aléatoire
                System.Random predictif = new System.Random(Guid.NewGuid().GetHashCode());
                //La forme du joueur évolue alors en fonction de celle-ci
                FormeDuJour = predictif.Next(8,12);


                FormeJoueur = 100;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Initialise la fatigue max d'un joueur
        /// </summary>
        private void CalculerFatigueMax()
        {
            // A higher carried-over fatigue lowers the in-match ceiling in steps, from 100 down to
            // 63 at 80 or above. The Fatigue setter clamps to this ceiling, so the ceiling must be
            // set before the assignment below.
            if (ObjetJoueur.EtatDuJoueur.Fatigue < 10)
                _fatigueMax = 100;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 20)
                _fatigueMax = 95;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 30)
                _fatigueMax = 90;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 40)
                _fatigueMax = 87;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 50)
                _fatigueMax = 83;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 60)
                _fatigueMax = 78;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 70)
                _fatigueMax = 73;
            else if (ObjetJoueur.EtatDuJoueur.Fatigue < 80)
                _fatigueMax = 68;
            else
                _fatigueMax = 63;
            // The player starts the match at his own ceiling, not at a fixed 100.
            Fatigue = _fatigueMax;
        }

        private void CalculerMoralInitial()
        {
            try
            {
                Double _moral_joueur = ObjetJoueur.EtatDuJoueur.GetMoralJoueur();

                // The stored morale is first bucketed to a starting value between 40 and 75.
                if (_moral_joueur > 90)
                    Moral = 75;
                else if (_moral_joueur > 80)
                    Moral = 70;
                else if (_moral_joueur > 65)
                    Moral = 65;
                else if (_moral_joueur > 55)
                    Moral = 60;
                else if (_moral_joueur > 45)
                    Moral = 55;
                else if (_moral_joueur > 35)
                    Moral = 50;
                else if (_moral_joueur > 20)
                    Moral = 45;
                else
                    Moral = 40;

         
                        // Confidence scales the bucketed morale. Confiance 10 gives 0.989 (65
                        // becomes about 64.3), and Confiance 20 gives 1.304 (65 becomes about
                        // 84.8, then clamped to 75).
                        Double CoefConfiance = 0.0315 * ObjetJoueur.Mental.Confiance + 0.674;
       
                        Moral = Moral * CoefConfiance;

                        // Starting morale is kept between 35 and 75, which is narrower than the
                        // 1–100 range the Moral setter allows later.
                        if (Moral > 75)
                            Moral = 75;
                        else if (Moral < 35)
                            Moral = 35;
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion
        
        /// <summary>
        /// Recupere l'objectif en cours dans le fil d'exécution 
        /// </summary>
        /// <returns>Objectif en cours</returns>
        public override ObjectifARealiser GetObjectifARealiserEnCours()
        {
            // When no objective is queued, a fresh 10000 ms wait-without-ball objective is
            // returned. It is never added to the list, so every call builds a new one.
            if (_listeDesObjectifsARealiser.Count > 0)
                return _listeDesObjectifsARealiser[0];
            else
                return new ObjectifARealiser
                {
                    ElementDESystemeAAccomplir = new LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreSansBallon
                    {
                        AttenteEffectueeEnMs = 0,
                        DureeAttenteEnMs = 10000
                    },
                    EstAtteint = false
                };            
        }// void Fin GetObjectifARealiserEnCours
        /// <summary>
        /// Recuperation de la dernière action effectuée par le joueur
        /// </summary>
        /// <returns>Action en cours</returns>
        public override ActionRealisee GetDerniereActionRealisee()
        {
            // An empty history yields a placeholder wait action instead of failing, so callers
            // never receive null.
            if(_listeDesActionsRealisees.Count > 0)
                return _listeDesActionsRealisees[_listeDesActionsRealisees.Count - 1];
            else
                return new ActionRealisee
                {
                    ElementSysteme = new LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreSansBallon()
                };            
        }// void Fin GetDerniereActionRealisee
        /// <summary>
        /// Recuperation de l'avant dernière action effectuée par le joueur
        /// </summary>
        /// <returns>Action en cours</returns>
        public override ActionRealisee GetAvantDerniereActionRealisee()
        {
            // Fewer than two actions also yields the wait placeholder.
            if(_listeDesActionsRealisees.Count > 1)
                return _listeDesActionsRealisees[_listeDesActionsRealisees.Count - 2];
            else
                return new ActionRealisee
                {
                    ElementSysteme = new LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreSansBallon()
                };
        }// Fin void GetAvantDerniereActionRealisee
        /// <summary>
        /// Soccuper du pathfinder pour se deplacer
        /// </summary>
        /// <param name="req">Requete du joueur</param>
        /// <param name="_positionAAtteindre">Position a atteindre</param>
        /// <param name="defenseur">Est ce que le joueur defend ?</param>
        /// <param name="PuisJeAllerDehors">Est ce que le joueur va dehors ?</param>
        public void SOCCuperDuPathFinder(ReqFaitTonBoulotJoueur req, Position _positionAAtteindre, Boolean defenseur, Boolean PuisJeAllerDehors)
        {
            try
            {

                // The path is only recomputed when there is no finder yet or a refresh has been
                // flagged. Otherwise the existing path is kept across calls.
                if (_pathFinder == null || _pathFinder.RafraichissementAFaire)
                {
                    _pathFinder = new PathFinderFast(req.Parent, PathFinderFast.TypeHumain.Player);
                    _pathFinder.FindPath(Position_Utils.GetCasePathFinderFromPosition(req.JoueurConcerne.GetLastPosition()), Position_Utils.GetCasePathFinderFromPosition(_positionAAtteindre));
                    // Any search still running on the requesting player's pathfinder object is
                    // stopped once the new path has been computed.
                    if (req.JoueurConcerne.PathFinderObjet != null)
                        req.JoueurConcerne.PathFinderObjet.FindPathStop();

                    // Stamping the elapsed match time and clearing the flag stops the path being
                    // rebuilt on every call until a refresh is requested again.
                    _pathFinder.DernierRafraichissement = req.Parent.Score.TempsEcoule;
                    _pathFinder.RafraichissementAFaire = false;
                }


            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + ">" + PuisJeAllerDehors + "-" + defenseur + "-" + _positionAAtteindre + "- > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Ajouter une nouvelle action comptant dans la note du joueur
        /// </summary>
        /// <param name="valeur">Valeur de l'action</param>
        /// <param name="time">Temps de l'action</param>
        public void AjouterDerniereAction(Int32 valeur , Int32 time)
        {
            DernieresAction.Add(new LastActionJoueur(valeur, time));

            // Only actions within 240000 of the newest time are kept. For example, at time 300000,
            // entries before 60000 are dropped. An entry exactly 240000 old stays. The action just
            // added has a gap of 0, so it is never removed.
            while (DernieresAction.Count > 0 && ( time - DernieresAction[0].TempsEcoule ) > 240000)
            {
                DernieresAction.RemoveAt(0);
            }
        } // void Fin AjouterDerniereAction
        /// <summary>
        /// Changer l'aggressivité défensive du joueur
        /// </summary>
        /// <param name="ajout">Agressivité a ajouter</param>
        /// <param name="temps_ecoule_actuel">Temps actuel du match</param>
        /// <param name="agressivite_complete">Est ce que l'agressivité est complète ?</param>
        /// <param name="forcer">Forcer la mise a jour defensive à être effectuer ?</param>
        public void ChangerDAgressivite(Int32 ajout, Int32 temps_ecoule_actuel, Boolean agressivite_complete, Boolean forcer = false)
        {
            // Changer les variable d'agressivité si : on force / temps depuis dernier changement
            if (forcer || temps_ecoule_actuel - _DernierChangementDAgressivite > 120000)
            {
                // Si l'agressivité est complette : on la met à la valeur (Index du changement)
                if (agressivite_complete)
                    SetAgressiviteDefensive = ajout;
                // Sinon on ajoute la valeur (Reactivité)
                else SetAgressiviteDefensive += ajout;
                // Mémoriser la date du dernier changement
                _DernierChangementDAgressivite = temps_ecoule_actuel;
            }
        }// void Fin ChangerDAgressivite
        /// <summary>
        /// On supprime les eventuels objectifs futurs
        /// </summary>
        /// <param name="supprimer_premier_objectif">On supprime le premier objectif ?</param>
        public void SupprimerLesObjectifsSuivants(Boolean supprimer_premier_objectif)
        {
            // Tant qu'il reste des objectifs, supprimer le deuxième
            while ( _listeDesObjectifsARealiser.Count > 1  )
            {
                // Removing index 1 repeatedly keeps the current objective at index 0 and drops
                // everything queued after it.
                _listeDesObjectifsARealiser.RemoveAt(1);
            }// Fin While
            // Si besoin, supprimer le premier objectif
            if (supprimer_premier_objectif && _listeDesObjectifsARealiser.Count > 0)
                _listeDesObjectifsARealiser.RemoveAt(0);
        } // void Fin SupprimerLesObjectifsSuivants   
        #region Override ToString
        public override string ToString()
        {
            if (ObjetJoueur != null)
            {
                // Shows the player, the chosen position and the foul count. The type name is used
                // when no player is attached.
                return ObjetJoueur.ToString() + " - " + _poste + " - " + Stats.Fautes + "fouls";
            }
            else
                return GetType().ToString();
        }
        #endregion
        
        #region Commentaire Joueur
        public String GetCommentsPlayer(String femme)
        {
            // Checks run in priority order: anger above 50 wins over low morale, then fatigue,
            // then mild irritation. An empty string means there is nothing to say.
            if (Enervement > 50)
            {
                // femme is appended to the resource key, so each comment needs a matching key for
                // every suffix that is passed in.
                return Localisation.GetStringFromResources("GAME_COMMENTS_MAD" + femme);
            }else if (Moral < 21)
            {
                return Localisation.GetStringFromResources("GAME_COMMENTS_DEMOTIVATED" + femme);
            }else if (Fatigue < 30)
            {
                return Localisation.GetStringFromResources("GAME_COMMENTS_EXHAUSTED" + femme);
            }else if (Fatigue < 60)
            {
                return Localisation.GetStringFromResources("GAME_COMMENTS_TIRED" + femme);
            }
            else if (Enervement > 20)
            {
                return Localisation.GetStringFromResources("GAME_COMMENTS_IRRITATED" + femme);
            }
            return String.Empty;
        }
        #endregion
        
        #region Les Props !
        public EquipeMatchJoue EquipeAssociee
        {
            get { return _equipeAssociee ; }
            set { _equipeAssociee = value ; }
        }
        //End EquipeAssociee Prop
        public Int32 DefenseurPoste
        {
            get { return _defenseurPoste ; }
            // Both the position and its index are notified, because the index is derived from the
            // position.
            set { if(value != _defenseurPoste){ _defenseurPoste = value ; OnPropertyChanged("DefenseurPoste") ; OnPropertyChanged("DefenseurPosteIndex") ; } }
        }
        //End DefenseurPoste Prop
        public Int32 DefenseurPosteIndex
        {
            get { return DefenseurPoste - 1 ; }
            // This is the zero-based view of DefenseurPoste, so index 0 means position 1. Negative
            // values and unchanged values are ignored. Every accepted change asks the team to
            // recheck its defence for this player.
            set { if(value > -1 && value != ( DefenseurPoste - 1)){ DefenseurPoste = value + 1 ; EquipeAssociee.VerifierDefense(ObjetJoueur.EtatCivil.IdJoueur) ; OnPropertyChanged("DefenseurPoste"); OnPropertyChanged("DefenseurPosteIndex") ; } }
        }
        //End DefenseurPosteIndex Prop
        public Int32 AgressiviteDefensive
        {
            get { return _agressiviteDefensive ; }
        }
        private Int32 SetAgressiviteDefensive
        {
            get { return _agressiviteDefensive ; }
            set {
                // Defensive aggressiveness is always held between 50 and 100. Both absolute and
                // additive changes go through this clamp.
                _agressiviteDefensive = value;
                if (_agressiviteDefensive > 100)
                    _agressiviteDefensive = 100;
                else if (_agressiviteDefensive < 50)
                    _agressiviteDefensive = 50;
                }
        }
        //End AgressiviteDefensive Prop    
        public String Poste
        {
            get {return _poste ; }
            set { _poste = value ; }
        }        
        public Int32 Maillot
        {
            get {return NumeroMaillot;}
        }        
        public Double PressingValue
        {
            get { return _agressiviteDefensive ; }
            // The rounded value is forced in as an absolute value with time 0. This resets the
            // last-change time to 0, so the next unforced change is accepted once the match time
            // passes 120000.
            set { Int32 _value = Convert.ToInt32(Math.Round(value, 0)) ; ChangerDAgressivite(_value, 0, true , true) ; }
        }       
        /// <summary>
        /// Fatigue en % avec symbole pour l'affichage dans l'utilisateur
        /// </summary>
        public String FatigueStr
        {
            get { return Math.Round(_fatigue, 0) + "%" ; }
        }       
        /// <summary>
        /// Moral en % avec symbole pour l'affichage dans l'utilisateur
        /// </summary>
        public String MoralStr
        {
            get { return Math.Round(_mental, 0) + "%"; }
        }        
        /// <summary>
        /// Fatigue du joueur en % actuelle
        /// </summary>
        public Double Fatigue
        {
            get { return _fatigue ; }
            set {
                if (_fatigue != value)
                {                
                    // Fatigue stays between 1 and the per-match ceiling. Equal values return
                    // early, so no notification is sent.
                    if (value < 1)
                        _fatigue = 1;
                    else if (value > _fatigueMax)
                        _fatigue = _fatigueMax;
                    else _fatigue = value;
                    // Uniquement si on est en mode NON SIMULATION
                    if(!_equipeAssociee.MatchParent.IsGameSimulated)
                    {
                        OnPropertyChanged("Fatigue");
                        OnPropertyChanged("FatigueStr");
                        OnPropertyChanged("Brush_Fatigue");
                    }
                }
            }
        }// Fin Double Fatigue Prop       
        /// <summary>
        /// Moral du joueur actuelle
        /// </summary>
        public Double Moral
        {
            get { return _mental ; }
            set { if(_mental != value)
                {
                    // Morale stays between 1 and 100. Unlike fatigue, it notifies even in
                    // simulated games.
                    if (value > 100)
                        _mental = 100;
                    else if (value < 1)
                        _mental = 1;
                    else _mental = value;
                    OnPropertyChanged("Moral");
                    OnPropertyChanged("MoralStr");
                    OnPropertyChanged("Brush_Moral");
                }
                }
        }//Fin Double Mental Prop
        /// <summary>
        /// Prop boolean 3 points
        /// </summary>
        public Boolean TroisPtsAutorisation
        {
            // Each flag is stored as 1 or 0. Any other stored value reads as not allowed.
            get { return ( _3pts_autorisation == 1 ) ; }
            set { if(value)
                { _3pts_autorisation = 1 ; }
                else
                { _3pts_autorisation = 0 ; } }
        }
        /// <summary>
        /// Prop boolean 2 points
        /// </summary>
        public Boolean DeuxptsAutorisation
        {
            get { return ( _2pts_autorisation == 1 ) ; }
            set { if(value)
                { _2pts_autorisation = 1 ; }
                else
                { _2pts_autorisation = 0 ; } }
        }
        /// <summary>
        /// Prop boolean penetration
        /// </summary>
        public Boolean PenetrationAutorisation
        {
            get { return ( Pene2 == 1 ) ; }
            set { if(value)
                { Pene2 = 1 ; }
                else
                { Pene2 = 0 ; } }
        }
        /// <summary>
        /// Prop boolean tir intérieur
        /// </summary>
        public Boolean TirInterieurAutorisation
        {
            get { return ( _tirInterieur == 1 ) ; }
            set { if(value)
                { _tirInterieur = 1 ; }
                else
                { _tirInterieur = 0 ; } }
        }
        
        /// <summary>
        /// On rafraîchit le nom de l'équipe (dynamique)
        /// </summary>
        private String _equipe;
        public String Equipe
        {
            get { return _equipe; }
            set
            {
                _equipe = value;
            }
        }
        /// <summary>
        /// Est ce que le joueur est actuellement remplacant ?
        /// </summary>        
        public Boolean IsActuellementRemplacant
        {
            get { return _IsActuellementRemplacant ; }
            set { _IsActuellementRemplacant = value;  OnPropertyChanged("IsActuellementSurLeTerrain") ; }
        }
        private Boolean _IsActuellementRemplacant = true ;

        /// <summary>
        /// Est ce que le joueur est actuellement sur le terrain ?
        /// </summary>        
        public Boolean IsActuellementSurLeTerrain
        {
            get { return ! _IsActuellementRemplacant ; }            
        }
   
	#region Changements COULEURS FATIGUES & MORAL

        public Color Brush_Fatigue
        {
            get
            {
                // Fatigue and morale are turned into a 0–1 fraction before the colour lookup. For
                // example, 63 fatigue becomes 0.63.
                return Couleurs.RechercherCouleurDepuisPourcentage(Fatigue / 100);                
            }
        }
        public Color Brush_Moral
        {
            get
            {
                return Couleurs.RechercherCouleurDepuisPourcentage(Moral / 100);                
            }
        }
        #endregion
        #region Règularite
        /// <summary>
        /// Couleur Att Règularite
        /// </summary>
        public Color Brush_Regularite
        {
            get
            {
                return ColorNote(ObjetJoueur.Regularite);
            }
        }
        #endregion
        #region Autre
        public Color ColorNote(Int32 note)
        {
            // Every attribute colour uses the same note scale, based on
            // Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES.
            return Couleurs.GetCouleurFromNote(note, Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES);         
        }
        #endregion
        #region Tir Extérieur
        /// <summary>
        /// Couleur 3 points
        /// </summary>
        public Color BrushTroisPts
        {
            get
            {
                return ColorNote(ObjetJoueur.TroisPts);
            }
        }
        #endregion
        #region Tir Int
        /// <summary>
        /// Couleur 2 pts
        /// </summary>
        public Color Brush_DeuxPts
        {
            get
            {
                return ColorNote(ObjetJoueur.DeuxPts);
            }
        }
        /// <summary>
        /// Couleur Tir int
        /// </summary>
        public Color Brush_Tint
        {
            get
            {
                return ColorNote(ObjetJoueur.TirInterieur);
            }
        }
        #endregion
        #region Tir Libre
        /// <summary>
        /// Couleur Lf
        /// </summary>
        public Color Brush_LF
        {
            get
            {
                return ColorNote(ObjetJoueur.LF);
            }
        }
        #endregion
        #region Défense Int
        /// <summary>
        /// Couleur Dint
        /// </summary>
        public Color Brush_Dint
        {
            get
            {
                return ColorNote(ObjetJoueur.DefenseInt);
            }
        }
        #endregion
        #region Défense Extérieur
        /// <summary>
        /// Couleur Dext
        /// </summary>
        public Color Brush_Dext
        {
            get
            {
                return ColorNote(ObjetJoueur.DefenseExt);
            }
        }
        #endregion
        #region Interception
        /// <summary>
        /// Couleur Int
        /// </summary>
        public Color Brush_Int
        {
            get
            {
                return ColorNote(ObjetJoueur.Interception);
            }
        }
        #endregion
        #region Rebond Défensif
        /// <summary>
        /// Couleur Rdef
        /// </summary>
        public Color Brush_Rdef
        {
            get
            {
                return ColorNote(ObjetJoueur.RebondDef);
            }
        }
        #endregion
        #region Rebond Offensif
        /// <summary>
        /// Couleur Roff
        /// </summary>
        public Color Brush_Roff
        {
            get
            {
                return ColorNote(ObjetJoueur.RebondOff);
            }
        }
        #endregion
        #region Dribble & Passe
        /// <summary>
        /// Couleur Dribble
        /// </summary>
        public Color Brush_Dri
        {
            get
            {
                return ColorNote(ObjetJoueur.Dribble);
            }
        }
        /// <summary>
        /// Couleur Passe
        /// </summary>
        public Color Brush_Passe
        {
            get
            {
                return ColorNote(ObjetJoueur.Passe);
            }
        }
        #endregion
        #region Pénétration
        /// <summary>
        /// Couleur Pene
        /// </summary>
        public Color Brush_Penetration
        {
            get
            {
                return ColorNote(ObjetJoueur.Penetration);
            }
        }
        #endregion
        #region Contre
        /// <summary>
        /// Couleur Contre
        /// </summary>
        public Color Brush_Contre
        {
            get
            {
                return ColorNote(ObjetJoueur.Contre);
            }
        }
        #endregion
  
        /// <summary>
        /// Couleur Collectif
        /// </summary>
        public Color Brush_Collectif
        {
            get
            {
                return ColorNote(ObjetJoueur.Collectif);
            }
        }
        #region Sang Froid
        /// <summary>
        /// Couleur SF
        /// </summary>
        public Color Brush_Sf
        {
            get
            {
                return ColorNote(ObjetJoueur.SangFroid);
            }
        }
        #endregion
        #region Placement
        /// <summary>
        /// Couleur Placement
        /// </summary>
        public Color Brush_Placement
        {
            get
            {
                return ColorNote(ObjetJoueur.Placement);
            }
        }
        #endregion
        #region Influence
        /// <summary>
        /// Couleur Inf
        /// </summary>
        public Color Brush_Inf
        {
            get
            {
                return ColorNote(ObjetJoueur.Influence);
            }
        }
        #endregion
        #region Vitesse
        /// <summary>
        /// Couleur Vitesse
        /// </summary>
        public Color Brush_Vitesse
        {
            get
            {
                return ColorNote(ObjetJoueur.Vitesse);
            }
        }
        #endregion
        #region Endurance
        /// <summary>
        /// Couleur End
        /// </summary>
        public Color Brush_End
        {
            get
            {                
                return ColorNote(ObjetJoueur.Endurance);
            }
        }
        #endregion
        #region Détente
        /// <summary>
        /// Couleur Det
        /// </summary>
        public Color Brush_Det
        {
            get
            {
                return ColorNote(ObjetJoueur.Detente);
            }
        }
        #endregion
        #region Puissance
        /// <summary>
        /// Couleur Puis
        /// </summary>
        public Color Brush_Puis
        {
            get
            {
                return ColorNote(ObjetJoueur.Puissance);
            }
        }
        #endregion
        #region Expérience
        /// <summary>
        /// Couleur Experience
        /// </summary>
        public Color Brush_Experience
        {
            get
            {
                return ColorNote(ObjetJoueur.Experience);
            }
        }
        #endregion
        #region Création
        /// <summary>
        /// Couleur Creation
        /// </summary>
        public Color Brush_Creation
        {
            get
            {
                return ColorNote(ObjetJoueur.Creation);
            }
        }
        #endregion
        #region Explosivité
        /// <summary>
        /// Couleur Explosivité
        /// </summary>
        public Color Brush_Explosivite
        {
            get
            {
                return ColorNote(ObjetJoueur.Explosivite);
            }
        }
        #endregion
        #region Accélération
        /// <summary>
        /// Couleur Acceleration
        /// </summary>
        public Color Brush_Acc
        {
            get
            {
                return ColorNote(ObjetJoueur.Acc);
            }
        }
        #endregion     
        #endregion
        
        #region Notification & INotifyPropertyChanged
        /// <summary>
        /// Evenement de notification Réaction
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Déclencher la notification du changement de réaction
        /// </summary>
        protected void OnPropertyChanged(String name)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot raise a null reference.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
        #endregion
    } // class JoueurMatchJoue
    /// <summary>
    /// A rated action and the match time it happened at. The time is used to age entries out of the
    /// rolling window.
    /// </summary>
    public class LastActionJoueur
    {
        #region Props
        /// <summary>
        /// Valeur de l'action
        /// </summary>
        public Int32 Valeur { get; set; }
        /// <summary>
        /// Dernier temps ecoule de l'action
        /// </summary>
        public Int32 TempsEcoule { get; set; }
        #endregion
        #region Constructeur
        public LastActionJoueur(Int32 valeur, Int32 time)
        {
            Valeur = valeur;
            TempsEcoule = time;
        }
        #endregion
    }
} // Fin Namespace LibMETIER.Matchs.Joue
