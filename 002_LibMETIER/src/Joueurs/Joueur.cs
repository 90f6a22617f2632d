using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;
using LibLOCA;


namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Définition d'un joueur
    /// </summary>
    public class Joueur
    {
        /// <summary>
        /// l'état civil du joueur
        /// </summary>
        protected JoueurEtatCivilComplet _etatCivil;
        /// <summary>
        /// les aptitudes
        /// </summary>
        protected JoueurAptitudes _aptitudes;
        /// <summary>
        /// les caractéristiques physiques ou techniques
        /// </summary>
        protected JoueurAttributs _attributs;
        /// <summary>
        /// etat du joueur : forme et forme_courte, moral, point d experience, fatigue, cours ...
        /// </summary>
        protected JoueurEtat _etatDuJoueur;
        /// <summary>
        /// le coefficient des notes suivant les attributs
        /// </summary>
        protected AfficherNotes _AffichageNotes;
        /// <summary>
        /// Le rapport sur le joueur
        /// </summary>
        protected LibMETIER.Scouting.RapportScouting _rapport;
        /// <summary>
        /// Le mental du joueur
        /// </summary>
        protected JoueurMental _mental;
        /// <summary>
        /// Le contrat du joueur
        /// </summary>
        /// <summary>
        /// Le rôle du joueur dans son équipe, tel que son contrat le fixe (ContratJoueur.Statut) :
        /// de la star au joueur sans rôle
        /// </summary>
        public const byte STATUT_STAR = 0;
        public const byte STATUT_TITULAIRE = 1;
        public const byte STATUT_SIXIEME = 2;
        public const byte STATUT_ROTATION = 3;
        public const byte STATUT_REMPLACANT = 4;
        public const byte STATUT_ROOKIE = 5;
        public const byte STATUT_ESPOIR = 6;
        public const byte STATUT_AUCUN = 7;

        private LibMETIER.Joueurs.JoueurContrat _contrat;
        /// <summary>
        /// Statut du joueur dans le champ
        /// </summary>
        protected byte _statut;
        /// <summary>
        /// Indique si le joueur est blessé lors de la précédente feuille de match disputé ou non
        /// </summary>
        private byte blesse;

        /// <summary>
        /// Le nombre d'attributs avec une moyenne
        /// </summary>
        public const byte NOMBRE_ATTRIBUTS_MOYENNE = 26;
        /// <summary>
        /// L'état civil d'un joueur à la retraite (JoueurEtatCivilComplet.Retraite)
        /// </summary>
        public const byte RETRAITE_OUI = LibCONSTANTES.Humains.Retraites_CONSTANTES.EN_RETRAITE;
        /// <summary>
        /// L'état civil d'un joueur en activité
        /// </summary>
        public const byte RETRAITE_NON = LibCONSTANTES.Humains.Retraites_CONSTANTES.NON_RETRAITE;
        /// <summary>
        /// coefficient pour l'affichage des notes, genre on a un 5/20 cala veut dire : coefficient_multiplicateur = 20
        /// </summary>
        public static double COEFFICIENT_MULTIPLICATEUR_DES_NOTES = 1;

        /// <summary>
        /// Révèle la valeur d'une caractéristique ou attribut du joueur
        /// </summary>
        /// <param name="type_attribut">Le type de caractéristique</param>
        /// <returns>Le nom de la colonne de l'attribut</returns>
        public static string Attribut_x(Byte type_attribut)
        {
            // Maps an ETypeAttribut value to its database column name. Any byte not listed in the
            // switch leaves the result as string.Empty.
            string attribut = string.Empty;
            switch (type_attribut)
            {
                case (byte)ETypeAttribut.Attribut_3_points: attribut = "attribut_3_points"; break;
                case (byte)ETypeAttribut.Attribut_2_points: attribut = "attribut_2_points"; break;
                case (byte)ETypeAttribut.Attribut_lancer_franc: attribut = "attribut_lancer_franc"; break;
                case (byte)ETypeAttribut.Attribut_defense_int: attribut = "attribut_defense_int"; break;
                case (byte)ETypeAttribut.Attribut_defense_ext: attribut = "attribut_defense_ext"; break;
                case (byte)ETypeAttribut.Attribut_interception: attribut = "attribut_interception"; break;
                case (byte)ETypeAttribut.Attribut_rebond_def: attribut = "attribut_rebond_def"; break;
                case (byte)ETypeAttribut.Attribut_rebond_off: attribut = "attribut_rebond_off"; break;
                case (byte)ETypeAttribut.Attribut_dribble: attribut = "attribut_dribble"; break;
                case (byte)ETypeAttribut.Attribut_passe: attribut = "attribut_passe"; break;
                case (byte)ETypeAttribut.Attribut_penetration: attribut = "attribut_penetration"; break;
                case (byte)ETypeAttribut.Attribut_contre: attribut = "attribut_contre"; break;
                case (byte)ETypeAttribut.Attribut_tir_interieur: attribut = "attribut_tir_interieur"; break;
                case (byte)ETypeAttribut.Attribut_collectif: attribut = "attribut_collectif"; break;
                case (byte)ETypeAttribut.Attribut_sang_froid: attribut = "attribut_sang_froid"; break;
                case (byte)ETypeAttribut.Attribut_placement: attribut = "attribut_placement"; break;
                case (byte)ETypeAttribut.Attribut_influence: attribut = "attribut_influence"; break;
                case (byte)ETypeAttribut.Attribut_vitesse: attribut = "attribut_vitesse"; break;
                case (byte)ETypeAttribut.Attribut_endurance: attribut = "attribut_endurance"; break;
                case (byte)ETypeAttribut.Attribut_detente: attribut = "attribut_detente"; break;
                case (byte)ETypeAttribut.Attribut_puissance: attribut = "attribut_puissance"; break;
                case (byte)ETypeAttribut.Attribut_experience: attribut = "attribut_experience"; break;
                case (byte)ETypeAttribut.Attribut_creation_shoot: attribut = "attribut_creation_shoot"; break;
                case (byte)ETypeAttribut.Attribut_explosivite: attribut = "attribut_explosivite"; break;
                case (byte)ETypeAttribut.Attribut_acc: attribut = "attribut_acc"; break;
                case (byte)ETypeAttribut.Attribut_regularite: attribut = "attribut_regularite"; break;
                // The last three types map to columns prefixed "cache_", not "attribut_", so
                // callers cannot build these names from the enum label.
                case (byte)ETypeAttribut.Potentiel: attribut = "cache_potentiel"; break;
                case (byte)ETypeAttribut.Blessure: attribut = "cache_frequence_blessure"; break;
                case (byte)ETypeAttribut.Progression: attribut = "cache_motivation"; break;
            }

            return attribut;
        }


        /// <summary>
        /// L'état civil du joueur
        /// </summary>
        public LibMETIER.Joueurs.JoueurEtatCivilComplet EtatCivil
        {
            get { return _etatCivil;  }
            set { _etatCivil = value; }
        }
        /// <summary>
        /// Les aptitudes du joueur
        /// </summary>
        public LibMETIER.Joueurs.JoueurAptitudes Aptitudes
        {
            get {  return _aptitudes;  }
            set { _aptitudes = value;  }
        }
        /// <summary>
        /// Les caractéristiques physiques et athlétiques du joueur
        /// </summary>
        public LibMETIER.Joueurs.JoueurAttributs Attributs
        {
            get { return _attributs;  }
            set { _attributs = value; }
        }
        /// <summary>
        /// L'état du joueur
        /// </summary>
        public LibMETIER.Joueurs.JoueurEtat EtatDuJoueur
        {
            get { return _etatDuJoueur;  }
            set { _etatDuJoueur = value;  }
        }
        /// <summary>
        /// L'affichage des attributs du joueur
        /// </summary>
        public LibMETIER.Joueurs.AfficherNotes AffichageNotes
        {
            get { return _AffichageNotes;  }
            set { _AffichageNotes = value; }
        }
        /// <summary>
        /// La caractéristicue mentale du joueur
        /// </summary>
        public LibMETIER.Joueurs.JoueurMental Mental
        {
            get { return _mental;  }
            set { _mental = value; }
        }
        /// <summary>
        /// Le contrat du joueur
        /// </summary>
        public LibMETIER.Joueurs.JoueurContrat ContratDuJoueur
        {
            get { return _contrat;  }
            set {  _contrat = value; }
        }
        /// <summary>
        /// Le rapport de scouting sur le joueur
        /// </summary>
        public LibMETIER.Scouting.RapportScouting RapportSurLeJoueur
        {
            get {  return _rapport;  }
            set {  _rapport = value; }
        }
        /// <summary>
        /// Le statut du joueur
        /// </summary>
        public byte Statut
        {
            get { return _statut; }
            set { _statut = value; }
        }
        /// <summary>
        /// Le joueur est blessé lors de la précédente feuille de match disputée au non
        /// </summary>
        public byte Blesse
        {
            get { return blesse;  }
            set {  blesse = value; }
        }
        //##########################################################
        //                       APTITUDES
        //##########################################################
        //#####################################################
        //                        3P
        //#####################################################
        /// <summary>
        /// Le Tir a 3 points du joueur
        /// </summary>
        public int TroisPts
        {
            get {
                // This is the pattern for every grade below. A hidden attribute reads as 0. A
                // visible one is the score times COEFFICIENT_MULTIPLICATEUR_DES_NOTES, floored:
                // 14.7 with the default coefficient 1 shows 14, and 0.75 with a coefficient of 20
                // shows 15. _AffichageNotes must be assigned before any of these getters is read.
                return ((_AffichageNotes.GetVisibiliteAttribut((byte) ETypeAttribut.Attribut_3_points)) 
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_3_points * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                        2P
        //#####################################################
        /// <summary>
        /// Le tir a 2 points du joueur
        /// </summary>
        public int DeuxPts
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_2_points))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_2_points * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                        LF
        //#####################################################
        /// <summary>
        /// Le lancer franc du joueur
        /// </summary>
        public int LF
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_lancer_franc))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_lancer_franc * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                     DEFENSE INT
        //#####################################################
        /// <summary>
        /// Les aptitudes intérieurs
        /// </summary>
        public int DefenseInt
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_defense_int))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_defense_int * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //####################################################
        //                  DEFENSE EXT
        //####################################################
        /// <summary>
        /// La défense extérieure du joueur
        /// </summary>
        public int DefenseExt
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_defense_ext))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_defense_ext * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                    INTERCEPTION
        //#####################################################
        /// <summary>
        /// L'aptitude a l'interception
        /// </summary>
        public int Interception
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_interception))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_interception * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                      R DEF
        //#####################################################
        /// <summary>
        /// Le rebond défensif du joueur
        /// </summary>
        public int RebondDef
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_rebond_def))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_rebond_def * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                      R OFF
        //#####################################################
        /// <summary>
        /// Le rebond offensif du joueur
        /// </summary>
        public int RebondOff
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_rebond_off))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_rebond_off * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                      DRIBBLE
        //#####################################################
        /// <summary>
        /// Le dribble du joueur
        /// </summary>
        public int Dribble
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_dribble))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_dribble * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                        PASSE
        //#####################################################
        /// <summary>
        /// La qualité de la passe du joueur
        /// </summary>
        public int Passe
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_passe))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_passe * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                      PENETRATION
        //#####################################################
        /// <summary>
        /// La pénétration du joueur
        /// </summary>
        public int Penetration
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_penetration))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_penetration * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                          CONTRE
        //#####################################################
        /// <summary>
        /// Les contre du joueur
        /// </summary>
        public int Contre
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_contre))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_contre * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                      TIR INTERIEUR
        //#####################################################
        /// <summary>
        /// Le shoot intérieur du joueur
        /// </summary>
        public int TirInterieur
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_tir_interieur))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_tir_interieur* COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }

        //##########################################################
        //                     CARACTERISTIQUES
        //##########################################################

        //#####################################################
        //                       COLLECTIF
        //#####################################################
        /// <summary>
        /// Le collectif du joueur
        /// </summary>
        public int Collectif
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_collectif))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_collectif * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                     SANG FROID
        //#####################################################
        /// <summary>
        /// Le sang-froid du joueur
        /// </summary>
        public int SangFroid
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_sang_froid))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_sang_froid * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                      PLACEMENT
        //#####################################################
        /// <summary>
        /// Le placement du joueur
        /// </summary>
        public int Placement
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_placement))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_placement * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                     INFLUENCE
        //#####################################################
        /// <summary>
        /// L'influence du joueur
        /// </summary>
        public int Influence
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_influence))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_influence * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                       VITESSE
        //#####################################################
        /// <summary>
        /// La vitesse du joueur
        /// </summary>
        public int Vitesse
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_vitesse))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_vitesse * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                     ENDURANCE
        //#####################################################
        /// <summary>
        /// L'endurance du joueur
        /// </summary>
        public int Endurance
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_endurance))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_endurance * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                       DETENTE
        //#####################################################
        /// <summary>
        /// La détente du joueur
        /// </summary>
        public int Detente
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_detente))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_detente * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                     PUISSANCE
        //#####################################################
        /// <summary>
        /// La Puissance du joueur
        /// </summary>
        public int Puissance
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_puissance))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_puissance * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                     EXPERIENCE
        //#####################################################
        /// <summary>
        /// L'expérience du joueur
        /// </summary>
        public int Experience
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_experience))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_experience * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                     CREATION
        //#####################################################
        /// <summary>
        /// La création dde shoot du joueur 
        /// </summary>
        public int Creation
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_creation_shoot))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_creation_shoot * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                     EXPLOSIVITE
        //#####################################################
        /// <summary>
        /// L'Explosivité du joueur
        /// </summary>
        public int Explosivite 
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_explosivite))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_explosivite * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                     ACC
        //#####################################################
        /// <summary>
        /// L'acc du joueur
        /// </summary>
        public int Acc
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_acc))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_acc * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        //#####################################################
        //                     REGULARITE
        //#####################################################
        /// <summary>
        /// La régularité du joueur
        /// </summary>
        public int Regularite
        {
            get
            {
                return ((_AffichageNotes.GetVisibiliteAttribut((byte)ETypeAttribut.Attribut_regularite))
                    ? Convert.ToInt32(Math.Floor(Attributs.Attribut_regularite * COEFFICIENT_MULTIPLICATEUR_DES_NOTES)) : 0);
            }
        }
        /// <summary>
        /// La moyenne du joueur pour l'affichage
        /// </summary>
        public double MoyenneAffichage
        {
            get
            {
                // The displayed average is 0 when the value is hidden. Otherwise it is scaled by
                // the coefficient and rounded to 2 decimals, while Moyenne returns the raw stored
                // average for calculations.
                return (_AffichageNotes.GetValeurVisible()) ? Math.Round((Aptitudes.Moyenne * COEFFICIENT_MULTIPLICATEUR_DES_NOTES), 2) : 0;
            }
        }
        /// <summary>
        /// La moyenne du joueur pour les calculs
        /// </summary>
        public double Moyenne
        {
            get
            {
                return Aptitudes.Moyenne;
            }
        }
        /// <summary>
        /// La valeur du joueur pour l'affichage
        /// </summary>
        public long ValeurAffichage
        {
            get
            {
                // Aptitudes.Valeur is already an int, so the ceiling does not change it. The
                // result is 0 when hidden values are off.
                return (_AffichageNotes.GetValeurVisible()) ? Convert.ToInt32(Math.Ceiling((double)Aptitudes.Valeur)) : 0;
            }
        }
        /// <summary>
        /// La valeur du joueur pour les calculs
        /// </summary>
        public int Valeur
        {
            get
            {
                return Convert.ToInt32(Math.Ceiling((double)Aptitudes.Valeur));
            }
        }

        /// <summary>
        /// On instancie une classe joueur
        /// </summary>
        public Joueur()
        {
            // Neither constructor assigns _AffichageNotes or _rapport. They stay null until set
            // through their properties, so every visible-grade getter depends on AffichageNotes
            // being set first.
            EtatCivil = new JoueurEtatCivilComplet();
            ContratDuJoueur = new JoueurContrat();
            _aptitudes = new JoueurAptitudes();
            _attributs = new JoueurAttributs();
            _mental = new JoueurMental();
            blesse = 0;
            _etatDuJoueur = new JoueurEtat();
            _statut = 0;
        }
        /// <summary>
        /// Instancie un joueur à partir d'un résultat de BDD
        /// </summary>
        /// <param name="r">le résultat de bdd</param>
        /// <param name="date_actuelle">la date actuelle</param>
        /// <param name="isDatabaseCrypted">Indique si la BDD est cryptée ou non</param>
        public Joueur(SQLiteDataReader r, SQLiteConnection connev, DateTime date_actuelle, bool isDatabaseCrypted, bool charger_listes = true, bool charger_cursus = true, bool recalculer_moyenne = true)
        {
            // Any exception below is logged and swallowed, so a failed read leaves a partly built
            // player with the sub-objects created before the failure.
            try
            {
                EtatCivil = new JoueurEtatCivilComplet(r, connev, isDatabaseCrypted, charger_listes, charger_cursus);
                ContratDuJoueur = new JoueurContrat();
                _aptitudes = new JoueurAptitudes(r);
                _attributs = new JoueurAttributs(r);
                // Age must be computed before CalculerMoyenneJoueur, because the value formula
                // reads EtatCivil.Age through CalculCoeffAge.
                _etatCivil.CalculerAge(date_actuelle);
                _mental = new JoueurMental(r);
                blesse = Convert.ToByte(r["blesse"]);
                _etatDuJoueur = new JoueurEtat(r, connev, charger_listes);
                _statut = Convert.ToByte(r["statut"]);

                // When recalculer_moyenne is false, the average and value stay as read from the
                // "moyenne" and "joueur_valeur" columns.
                if (recalculer_moyenne)
                    CalculerMoyenneJoueur(true);
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor")); }
            
        }

        /// <summary>
        /// Permet de calculer la moyenne d'un joueur
        /// </summary>
        public void CalculerMoyenneJoueur(bool calcul_valeur = true)
        {
            try
            {
                // Sums exactly 26 attributes, which must match NOMBRE_ATTRIBUTS_MOYENNE. If an
                // attribute is added here, the constant must change too. If every attribute is 12,
                // the average is 12.
                double somme = _attributs.Attribut_experience + _attributs.Attribut_regularite + _attributs.Attribut_influence + _attributs.Attribut_placement +
                _attributs.Attribut_sang_froid + _attributs.Attribut_collectif + _attributs.Attribut_explosivite + _attributs.Attribut_acc +
                _attributs.Attribut_puissance + _attributs.Attribut_detente + _attributs.Attribut_endurance + _attributs.Attribut_vitesse +
                _attributs.Attribut_contre + _attributs.Attribut_rebond_def + _attributs.Attribut_rebond_off + _attributs.Attribut_interception +
                _attributs.Attribut_defense_ext + _attributs.Attribut_defense_int + _attributs.Attribut_creation_shoot +
                _attributs.Attribut_tir_interieur + _attributs.Attribut_penetration + _attributs.Attribut_passe + _attributs.Attribut_dribble +
                _attributs.Attribut_3_points + _attributs.Attribut_2_points + _attributs.Attribut_lancer_franc;

                // Rounded to 2 decimals before it is stored, so both stored copies hold the same
                // rounded number.
                somme = Math.Round(somme / NOMBRE_ATTRIBUTS_MOYENNE, 2);
                Aptitudes.Moyenne = somme;
                // CalculValeurJoueur reads EtatCivil.Moyenne, not Aptitudes.Moyenne, so this
                // assignment must stay before the value calculation.
                EtatCivil.Moyenne = somme;

                if (calcul_valeur)
                {
                    CalculValeurJoueur(this);
                    // Applied after CalculValeurJoueur has stored its result, so a computed value
                    // of 1,000,000 becomes 520,000. Calling CalculValeurJoueur directly skips this
                    // factor.
                    if (EtatCivil.Sexe == (Byte)ESexe.Femme)
                         Aptitudes.Valeur = Convert.ToInt32(Math.Round((Aptitudes.Valeur * 0.52), 0));
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerMoyenneJoueur")); }
            
        }

        /// <summary>
        /// Permet de changer l'identifiant du joueur
        /// </summary>
        /// <param name="idj">l'id du joueur</param>
        public void SetIdJoueur(int idj)
        {
            try
            {
                // The id is pushed to every sub-object that carries one. AffichageNotes is
                // optional and may be null, so it is guarded.
                EtatCivil.IdJoueur = idj;
                Attributs.IdJoueur = idj;
                Aptitudes.Joueur_id = idj;
                EtatDuJoueur.IdJoueur = idj;
                Mental.IdJoueur = idj;

                if (_AffichageNotes != null)
                {
                    _AffichageNotes.IdJoueur = idj;
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SetIdJoueur")); }
            
        }


        /// <summary>
        /// Permet de rechercher le cursus du joueur dans une compétition donnée
        /// </summary>
        /// <param name="id_competition">L'identifiant de la compétition</param>
        /// <param name="creer_cursus_si_inexistant">Si le cursus n'existe pas, on le crée ou non</param>
        /// <returns>Le cursus du joueur</returns>
        public JoueurCursus RechercherLeCursusDuJoueurDansLaCompetition(int id_competition, bool creer_cursus_si_inexistant = true)
        {
            return _etatCivil.RechercherLeCursusDuJoueurDansLaCompetition(id_competition, creer_cursus_si_inexistant);
        }

        /// <summary>
        /// Permet d'ajouter un cusrus
        /// </summary>
        /// <param name="cursus">Le cursus à ajouter</param>
        /// <param name="modifier_si_existant">S'il existe, on le remplace ou non</param>
        /// <returns>Etat de la transaction</returns>
        public bool AjouterUnCursus(JoueurCursus cursus, bool modifier_si_existant = true)
        {
            return _etatCivil.AjouterUnCursus(cursus, modifier_si_existant); 
        }

        /// <summary>
        /// Permet de représenter un joueur
        /// </summary>
        /// <returns>L'état civil du joueur</returns>
        public override string ToString()
        {
            return EtatCivil.ToString();
        }

        /// <summary>
        /// Permet de récupérer les labels des attributs pour l'affichage
        /// </summary>
        /// <returns>La liste des labels des attributs</returns>
        public static Dictionary<byte, string> RechercherLaLocaDeToutesLesCaracteristiques(bool addAverage)
        {
            //id sont les ETypeAttribut
            Dictionary<Byte, string> Caracteristiques = new Dictionary<Byte, string>();

            // Insertion order sets the display order: mental and physical first, then offence,
            // then defence. Adding a key twice would throw, since Dictionary.Add rejects
            // duplicates.
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_collectif, Localisation.GetStringFromResources("JOUEUR_DETAIL_COLLECTIF"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_sang_froid, Localisation.GetStringFromResources("JOUEUR_DETAIL_SANG"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_placement, Localisation.GetStringFromResources("JOUEUR_DETAIL_PLACEMENT"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_influence, Localisation.GetStringFromResources("JOUEUR_DETAIL_INFLUENCE"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_regularite, Localisation.GetStringFromResources("JOUEUR_DETAIL_REGULARITE"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_experience, Localisation.GetStringFromResources("JOUEUR_DETAIL_EXP"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_vitesse, Localisation.GetStringFromResources("JOUEUR_DETAIL_VITESSE"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_endurance, Localisation.GetStringFromResources("JOUEUR_DETAIL_END"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_detente, Localisation.GetStringFromResources("JOUEUR_DETAIL_DETENTE"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_puissance, Localisation.GetStringFromResources("JOUEUR_DETAIL_PUISSANCE"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_acc, Localisation.GetStringFromResources("JOUEUR_DETAIL_ACC"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_explosivite, Localisation.GetStringFromResources("JOUEUR_DETAIL_EXPLOSIVITE"));

            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_3_points, Localisation.GetStringFromResources("JOUEUR_DETAIL_3P"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_2_points, Localisation.GetStringFromResources("JOUEUR_DETAIL_2P"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_lancer_franc, Localisation.GetStringFromResources("JOUEUR_DETAIL_LF"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_dribble, Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIBBLE"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_passe, Localisation.GetStringFromResources("JOUEUR_DETAIL_PASSE"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_penetration, Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIVE"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_tir_interieur, Localisation.GetStringFromResources("JOUEUR_DETAIL_INT"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_creation_shoot, Localisation.GetStringFromResources("JOUEUR_DETAIL_CREATION"));
            
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_defense_int, Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_INT"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_defense_ext, Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_EXT"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_interception, Localisation.GetStringFromResources("JOUEUR_DETAIL_INTER"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_rebond_off, Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_OFF"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_rebond_def, Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_DEF"));
            Caracteristiques.Add((Byte)ETypeAttribut.Attribut_contre, Localisation.GetStringFromResources("JOUEUR_DETAIL_CONTRE"));

            // The average label is added last and only on request, keyed by ETypeAttribut.MOYENNE.
            if (addAverage == true)
                Caracteristiques.Add((Byte)ETypeAttribut.MOYENNE, Localisation.GetStringFromResources("JOUEUR_DETAIL_MOYENNE"));

            return Caracteristiques;
        }

        /// <summary>
        /// Permet de rechercher la valeur d'un joueur depuis son salaire annuel
        /// </summary>
        /// <param name="salaire">le salaire annuel</param>
        /// <returns>La valeur du joueur</returns>
        public static int RechercherLaValeurDUnJoueurDepuisLeSalaireAnnuel(double salaire)
        {
            // Value is five times the annual salary, capped at int.MaxValue so the conversion
            // cannot overflow. A salary of 200,000 gives 1,000,000.
            if (salaire * 5 < int.MaxValue)
                return Convert.ToInt32(salaire * 5);
            else return int.MaxValue;
        }

        /// <summary>
        /// Permet de rechercher le salaire annuel d'un joueur depuis sa valeur
        /// </summary>
        /// <param name="valeur_du_joueur">La valeur du joueur</param>
        /// <returns>Le salaire annuel estimé</returns>
        public static double RechercherLeSalaireAnnuelEstimeAPartirDeLaValeur(double valeur_du_joueur)
        {
            // The estimated annual salary is one twelfth of the value. This is not the inverse of
            // the factor of 5 above.
            return valeur_du_joueur / 12;
        }

        /// <summary>
        /// Permet de calculer la valeur du joueur
        /// </summary>
        /// <param name="joueur">Le joueur dont on calcul la valeur</param>
        /// <returns></returns>
        public static double CalculValeurJoueur(Joueur joueur)
        {
            // Computes the market value from the average, versatility, height, MELTANIA years and age,
            // stores it in Aptitudes.Valeur and returns it.
            double valeur = 0;
            double moyenne = joueur.EtatCivil.Moyenne;
            byte a_meneur = joueur.Aptitudes.Aptitude_meneur;
            byte a_arriere = joueur.Aptitudes.Aptitude_arriere;
            byte a_ailier = joueur.Aptitudes.Aptitude_ailier;
            byte a_interieur = joueur.Aptitudes.Aptitude_interieur;
            byte a_cinq = joueur.Aptitudes.Aptitude_pivot;
            short taille = joueur.EtatCivil.Taille;
            // The height coefficient is always computed for poste 1, whatever the player's actual
            // best position.
            const byte poste_principale = 1;
            int nb_aptitudes = 0;
            double coefficient_poly = 1;

            // The aptitude getters return bucketed levels, so ">= 80" counts positions whose raw
            // aptitude is at least 80. With no such position, the coefficient stays at 1.
            if (a_meneur >= 80) nb_aptitudes++;
            if (a_arriere >= 80) nb_aptitudes++;
            if (a_ailier >= 80) nb_aptitudes++;
            if (a_interieur >= 80) nb_aptitudes++;
            if (a_cinq >= 80) nb_aptitudes++;

            switch (nb_aptitudes)
            {
                // Versatility bonus: 3 positions at 80 or more multiply the value by 1.03, and all
                // 5 by 1.1.
                case 1: coefficient_poly = 1; break;
                case 2: coefficient_poly = 1.01; break;
                case 3: coefficient_poly = 1.03; break;
                case 4: coefficient_poly = 1.05; break;
                case 5: coefficient_poly = 1.1; break;
            }

            valeur = moyenne;
            // Piecewise curve on the average: linear up to 5, two exponential segments up to 14,
            // then linear. An average of 12 gives about 180,000. An average of 14 gives about
            // 652,000, and 15 gives 830000 × 15 − 10000000 = 2,450,000.
            if (valeur <= 5)
                valeur = (289.47368421 * valeur) + 894.73684211;
            else if (valeur <= 10)
                valeur = 263.58788731 * Math.Exp(0.49597259033 * valeur);
            else if (valeur <= 14)
                valeur = 79.902016489 * Math.Exp(0.64332972994* valeur);
            else valeur = (830000 * valeur) - 10000000;


            // The curve result is then scaled by versatility and height. The height factor is near
            // 1 for typical heights, so it nudges the value rather than replacing it.
            valeur = valeur * coefficient_poly * CalculCoeffTailleSurValeur(taille, poste_principale);
            // Reading the MELTANIA years passes the default creation flag of the cursus lookup, so
            // computing a value can add an MELTANIA cursus to the player.
            valeur = valeur * InfluenceAnneesMELTANIAValeur(joueur.RechercherLeCursusDuJoueurDansLaCompetition((int)ECompetitions.MELTANIA).AnneesEffectuees);
            valeur = valeur * CalculCoeffAge(joueur);


            // The product is treated as an annual salary and turned into a value (× 5, capped).
            // The stored value is therefore five times the product above.
            joueur.Aptitudes.Valeur = RechercherLaValeurDUnJoueurDepuisLeSalaireAnnuel(valeur);
            
            return joueur.Aptitudes.Valeur;
        }

        /// <summary>
        /// Permet de rcherhcer l'influence des annes meltania sur la valeur du joueur
        /// </summary>
        /// <param name="nb_annee_meltania">Le nombre d'années meltania</param>
        /// <returns>Coeff multiplicateur de valeur</returns>
        private static double InfluenceAnneesMELTANIAValeur(byte nb_annee_meltania)
        {
            // Each MELTANIA year adds 1%, capped at 10%: 4 years give 1.04, and 15 years give 1.1.
            double coeff_multiplicateur = (100 + nb_annee_meltania) / 100.0;

            if (coeff_multiplicateur > 1.1)
                coeff_multiplicateur = 1.1;

            return coeff_multiplicateur;
        }

        /// <summary>
        /// Calcul le coefficent de la valeur d'un joueur suivant sa taille en cm
        /// </summary>
        /// <param name="taille"></param>
        /// <returns></returns>
        public static double CalculCoeffTailleSurValeur(int taille, byte poste)
        {
            // The coefficient is exponential in height (cm), divided by 100. For poste Meneur at
            // 190 cm, 53.543 × e^(0.00342 × 190) ≈ 102.6, which gives 1.026. A poste outside the
            // five cases leaves 0, which makes the whole value 0.
            double valeur = 0;

            switch (poste)
            {
                case (byte)EPoste.Meneur:
                    valeur = 53.543476897 * Math.Exp(0.0034219591542 * taille);
                    break;
                case (byte)EPoste.Arriere:
                    valeur = 49.352594793 * Math.Exp(0.0037739889612 * taille);
                    break;
                case (byte)EPoste.Ailier:
                    valeur = 36.520322234 * Math.Exp(0.0052354061447 * taille);
                    break;
                case (byte)EPoste.Interieur:
                    valeur = 25.873775369 * Math.Exp(0.006700788108 * taille);
                    break;
                case (byte)EPoste.Pivot:
                    valeur = 30.264143026 * Math.Exp(0.0059032677290 * taille);
                    break; 
            }

            return valeur/100.0;
        }

        /// <summary>
        /// Calcul l'influence de l'age sur la valeur du joeueur
        /// </summary>
        /// <param name="joueur">le joueur</param>
        /// <returns>Coeff multiplicateur de valeur du joueur</returns>
        public static double CalculCoeffAge(Joueur joueur)
        {
            // Ages 25 to 30 keep a factor of 1.
            double valeur = 1;

            // Under 25, the factor grows with PotentielDouble: under 20 with potential 10, 0.021 ×
            // 10 + 0.7827 ≈ 0.993.
            if (joueur.EtatCivil.Age < 20)
                valeur = 0.021 * joueur.Attributs.PotentielDouble + 0.7827;
            else if (joueur.EtatCivil.Age < 25)
                valeur = 0.0105 * joueur.Attributs.PotentielDouble + 0.8913;
            else if (joueur.EtatCivil.Age > 30)
                valeur = -0.0292 * joueur.EtatCivil.Age + 1.876;

            return valeur;
        }
    }
}
