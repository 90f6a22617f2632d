/*
 * Holds one player's ratings as doubles, either loaded from a SQLite row or left at zero, and
 * offers three views of them: one property per rating, an integer "Match" view that floors each
 * value, and a byte index numbering shared by UpdateAttribut, GetAttribut, the two list builders
 * and AttributePlayer. UpdateAttribut is the only member that clamps a note to 1..20 and raises
 * IsModified. The plain setters and the reader constructor store whatever they receive. The four
 * GetMoyenne methods average fixed groups of ratings. DeterminerAttributsFortsJoueur uses the
 * floored potential to decide how many top-rated indexes to keep, and reads ratings back through
 * GetAttribut.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;


using LibCONSTANTES.Joueurs;

using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Some fields are reachable under two property names: cache_potentiel through PotentielDouble
    /// and Attribut_potentiel, and cache_motivation through MotivationDouble and
    /// Attribut_motivation. A write through either name shows in both.
    /// </summary>
    public class JoueurAttributs
    {
        #region Members

        /// <summary>
        /// ID du joueur concernï¿œ.
        /// </summary>
        private int _joueur_id;

        /// <summary>
        /// Entitï¿œ est modifiï¿œ ?
        /// </summary>
        private bool _isModified = false;

        #endregion Members

        #region Attributs

        /// <summary>
        /// Rï¿œsumï¿œ de ses notes.
        /// </summary>
        protected double attribut_3_points = 0;

        protected double attribut_2_points = 0;

        protected double attribut_lancer_franc = 0;

        protected double attribut_defense_int = 0;

        protected double attribut_defense_ext = 0;

        protected double attribut_interception = 0;

        protected double attribut_rebond_def = 0;

        protected double attribut_rebond_off = 0;

        protected double attribut_dribble = 0;

        protected double attribut_passe = 0;

        protected double attribut_penetration = 0;

        protected double attribut_contre = 0;

        protected double attribut_tir_interieur = 0;

        protected double attribut_collectif = 0;

        protected double attribut_sang_froid = 0;

        protected double attribut_placement = 0;

        protected double attribut_influence = 0;

        protected double attribut_vitesse = 0;

        protected double attribut_endurance = 0;

        protected double attribut_detente = 0;

        protected double attribut_puissance = 0;

        /// <summary>
        /// Read from the cache_potentiel column and handled at index 27. Through PotentielMatch it
        /// sets how many strong attributes DeterminerAttributsFortsJoueur keeps.
        /// </summary>
        protected double cache_potentiel = 0;

        /// <summary>
        /// Read from the cache_frequence_blessure column and handled at index 28. It is left out of
        /// every average and out of the training list.
        /// </summary>
        protected double cache_frequence_blessure = 0;

        /// <summary>
        /// Read from the cache_motivation column and handled at index 29. Like the other cache_
        /// values, it takes part in no average.
        /// </summary>
        protected double cache_motivation = 0;

        protected double attribut_experience = 0;

        /// <summary>
        /// Counted in the attack average and handled at index 25, but left out of the training
        /// list.
        /// </summary>
        protected double attribut_creation_shoot = 0;

        /// <summary>
        /// Filled from the attribut_regularite column and exposed as Attribut_regularite and
        /// RegulariteMatch at index 15, so the field name matches neither the column nor the
        /// property.
        /// </summary>
        protected double attribut_cache_regularite = 0;

        protected double attribut_explosivite = 0;

        /// <summary>
        /// Handled at index 21 and counted in the physical average.
        /// </summary>
        protected double attribut_acc = 0;

        #endregion Attributs

        #region Constructors

        /// <summary>
        /// Constructeur ï¿œ partir d'une requï¿œte SQLite.
        /// </summary>
        public JoueurAttributs(SQLiteDataReader r)
        {
            try
            {
                // Values go through the public setters, so no 1..20 clamp applies and IsModified
                // stays false after loading.
                this.Attribut_3_points = Convert.ToDouble(r["attribut_3_points"]);

                Attribut_2_points = Convert.ToDouble(r["attribut_2_points"]);

                Attribut_lancer_franc = Convert.ToDouble(r["attribut_lancer_franc"]);

                Attribut_defense_int = Convert.ToDouble(r["attribut_defense_int"]);

                Attribut_defense_ext = Convert.ToDouble(r["attribut_defense_ext"]);

                Attribut_interception = Convert.ToDouble(r["attribut_interception"]);

                Attribut_rebond_def = Convert.ToDouble(r["attribut_rebond_def"]);

                Attribut_rebond_off = Convert.ToDouble(r["attribut_rebond_off"]);

                Attribut_dribble = Convert.ToDouble(r["attribut_dribble"]);

                Attribut_passe = Convert.ToDouble(r["attribut_passe"]);

                Attribut_penetration = Convert.ToDouble(r["attribut_penetration"]);

                Attribut_contre = Convert.ToDouble(r["attribut_contre"]);

                Attribut_tir_interieur = Convert.ToDouble(r["attribut_tir_interieur"]);

                Attribut_collectif = Convert.ToDouble(r["attribut_collectif"]);

                Attribut_sang_froid = Convert.ToDouble(r["attribut_sang_froid"]);

                Attribut_placement = Convert.ToDouble(r["attribut_placement"]);

                Attribut_influence = Convert.ToDouble(r["attribut_influence"]);

                Attribut_vitesse = Convert.ToDouble(r["attribut_vitesse"]);

                Attribut_endurance = Convert.ToDouble(r["attribut_endurance"]);

                Attribut_detente = Convert.ToDouble(r["attribut_detente"]);

                Attribut_puissance = Convert.ToDouble(r["attribut_puissance"]);

                // The three hidden values come from columns prefixed cache_ and are stored through
                // the Attribut_ properties that wrap the cache_ fields.
                Attribut_potentiel = Convert.ToDouble(r["cache_potentiel"]);

                Attribut_frequence_blessure = Convert.ToDouble(r["cache_frequence_blessure"]);

                Attribut_motivation = Convert.ToDouble(r["cache_motivation"]);

                Attribut_experience = Convert.ToDouble(r["attribut_experience"]);

                Attribut_creation_shoot = Convert.ToDouble(r["attribut_creation_shoot"]);

                // The column attribut_regularite lands in attribut_cache_regularite through this
                // setter.
                Attribut_regularite = Convert.ToDouble(r["attribut_regularite"]);

                Attribut_explosivite = Convert.ToDouble(r["attribut_explosivite"]);

                Attribut_acc = Convert.ToDouble(r["attribut_acc"]);

                // The id is read last, so any earlier failure leaves IdJoueur at 0.
                IdJoueur = Convert.ToInt32(r["joueur_id"]);
            }
            catch (Exception ex)
            {
                // The exception is swallowed here: the constructor still returns an object, so the
                // caller gets no exception for a bad row.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Constructeur vierge, par dï¿œfaut.
        /// </summary>
        public JoueurAttributs()
        {
            // Field initializers already give 0. These assignments repeat it, so a blank object
            // starts with id 0 and every rating at 0, while IsModified stays false.
            this.IdJoueur = 0;

            attribut_3_points = 0;

            attribut_2_points = 0;

            attribut_lancer_franc = 0;

            attribut_defense_int = 0;

            attribut_defense_ext = 0;

            attribut_interception = 0;

            attribut_rebond_def = 0;

            attribut_rebond_off = 0;

            attribut_dribble = 0;

            attribut_passe = 0;

            attribut_penetration = 0;

            attribut_contre = 0;

            attribut_tir_interieur = 0;

            attribut_collectif = 0;

            attribut_sang_froid = 0;

            attribut_placement = 0;

            attribut_influence = 0;

            attribut_vitesse = 0;

            attribut_endurance = 0;

            attribut_detente = 0;

            attribut_puissance = 0;

            cache_potentiel = 0;

            cache_frequence_blessure = 0;

            cache_motivation = 0;

            attribut_experience = 0;

            attribut_creation_shoot = 0;

            attribut_cache_regularite = 0;

            attribut_explosivite = 0;

            attribut_acc = 0;
        }

        #endregion Constructors
        #region Properties

        /// <summary>
        /// ID du joueur concernï¿œ.
        /// </summary>
        public int IdJoueur
        {
            get
            {
                return _joueur_id;
            }
            set
            {
                _joueur_id = value;
            }
        }

        /// <summary>
        /// Entitï¿œ est modifiï¿œ ?
        /// </summary>
        public bool IsModified
        {
            // Among the members shown, only UpdateAttribut sets this to true. The property setters
            // and the constructors leave it untouched, and nothing here resets it to false.
            get
            {
                return _isModified;
            }
            set
            {
                _isModified = value;
            }
        }

        #endregion Properties

        #region Attributs

        /// <summary>
        /// Note double du joueur au potentiel.
        /// </summary>
        public double PotentielDouble
        {
            // Shares storage with Attribut_potentiel and returns the unfloored value, unlike
            // PotentielMatch.
            get
            {
                return cache_potentiel;
            }
            set
            {
                cache_potentiel = value;
            }
        }

        /// <summary>
        /// Note double du joueur ï¿œ la motivation.
        /// </summary>
        public double MotivationDouble
        {
            // Shares storage with Attribut_motivation and returns the unfloored value, unlike
            // MotivationMatch.
            get
            {
                return cache_motivation;
            }
            set
            {
                cache_motivation = value;
            }
        }

        /// <summary>
        /// Valeur des % de 3 facilitï¿œe.
        /// </summary>
        public double Attribut_3_points
        {
            get
            {
                return attribut_3_points;
            }
            // Each rating setter stores the value as given, with no range clamp and no change to
            // IsModified. UpdateAttribut is the path that applies the 1..20 rule and marks the
            // entity modified.
            set
            {
                attribut_3_points = value;
            }
        }

        /// <summary>
        /// Valeur des % de 2 facilitï¿œe.
        /// </summary>
        public double Attribut_2_points
        {
            get
            {
                return attribut_2_points;
            }
            set
            {
                attribut_2_points = value;
            }
        }

        public double Attribut_penetration
        {
            get
            {
                return attribut_penetration;
            }
            set
            {
                attribut_penetration = value;
            }
        }

        public double Attribut_tir_interieur
        {
            get
            {
                return attribut_tir_interieur;
            }
            set
            {
                attribut_tir_interieur = value;
            }
        }

        public double Attribut_lancer_franc
        {
            get
            {
                return attribut_lancer_franc;
            }
            set
            {
                attribut_lancer_franc = value;
            }
        }

        public double Attribut_defense_int
        {
            get
            {
                return attribut_defense_int;
            }
            set
            {
                attribut_defense_int = value;
            }
        }

        public double Attribut_defense_ext
        {
            get
            {
                return attribut_defense_ext;
            }
            set
            {
                attribut_defense_ext = value;
            }
        }

        public double Attribut_interception
        {
            get
            {
                return attribut_interception;
            }
            set
            {
                attribut_interception = value;
            }
        }

        public double Attribut_rebond_def
        {
            get
            {
                return attribut_rebond_def;
            }
            set
            {
                attribut_rebond_def = value;
            }
        }

        public double Attribut_rebond_off
        {
            get
            {
                return attribut_rebond_off;
            }
            set
            {
                attribut_rebond_off = value;
            }
        }

        public double Attribut_dribble
        {
            get
            {
                return attribut_dribble;
            }
            set
            {
                attribut_dribble = value;
            }
        }

        public double Attribut_passe
        {
            get
            {
                return attribut_passe;
            }
            set
            {
                attribut_passe = value;
            }
        }

        public double Attribut_contre
        {
            get
            {
                return attribut_contre;
            }
            set
            {
                attribut_contre = value;
            }
        }

        public double Attribut_collectif
        {
            get
            {
                return attribut_collectif;
            }
            set
            {
                attribut_collectif = value;
            }
        }

        public double Attribut_sang_froid
        {
            get
            {
                return attribut_sang_froid;
            }
            set
            {
                attribut_sang_froid = value;
            }
        }

        public double Attribut_placement
        {
            get
            {
                return attribut_placement;
            }
            set
            {
                attribut_placement = value;
            }
        }

        public double Attribut_influence
        {
            get
            {
                return attribut_influence;
            }
            set
            {
                attribut_influence = value;
            }
        }

        public double Attribut_vitesse
        {
            get
            {
                return attribut_vitesse;
            }
            set
            {
                attribut_vitesse = value;
            }
        }

        public double Attribut_endurance
        {
            get
            {
                return attribut_endurance;
            }
            set
            {
                attribut_endurance = value;
            }
        }

        public double Attribut_detente
        {
            get
            {
                return attribut_detente;
            }
            set
            {
                attribut_detente = value;
            }
        }

        public double Attribut_puissance
        {
            get
            {
                return attribut_puissance;
            }
            set
            {
                attribut_puissance = value;
            }
        }

        /// <summary>
        /// Reads and writes the same cache_potentiel field as PotentielDouble.
        /// </summary>
        public double Attribut_potentiel
        {
            get
            {
                return cache_potentiel;
            }
            set
            {
                cache_potentiel = value;
            }
        }

        public double Attribut_frequence_blessure
        {
            get
            {
                return cache_frequence_blessure;
            }
            set
            {
                cache_frequence_blessure = value;
            }
        }

        /// <summary>
        /// Reads and writes the same cache_motivation field as MotivationDouble.
        /// </summary>
        public double Attribut_motivation
        {
            get
            {
                return cache_motivation;
            }
            set
            {
                cache_motivation = value;
            }
        }

        public double Attribut_experience
        {
            get
            {
                return attribut_experience;
            }
            set
            {
                attribut_experience = value;
            }
        }

        public double Attribut_creation_shoot
        {
            get
            {
                return attribut_creation_shoot;
            }
            set
            {
                attribut_creation_shoot = value;
            }
        }

        /// <summary>
        /// Backed by attribut_cache_regularite, the field UpdateAttribut and GetAttribut reach
        /// through index 15.
        /// </summary>
        public double Attribut_regularite
        {
            get
            {
                return attribut_cache_regularite;
            }
            set
            {
                attribut_cache_regularite = value;
            }
        }

        public double Attribut_explosivite
        {
            get
            {
                return attribut_explosivite;
            }
            set
            {
                attribut_explosivite = value;
            }
        }

        public double Attribut_acc
        {
            get
            {
                return attribut_acc;
            }
            set
            {
                attribut_acc = value;
            }
        }

        /// <summary>
        /// Plain mean of the eight attacking ratings, rounded to one decimal by Math.Round, which
        /// sends exact midpoints to the even digit. For example, eight ratings summing to 100 give
        /// 100 / 8 = 12.5.
        /// </summary>
        public double GetMoyenneAttaque()
        {
            return Math.Round((attribut_creation_shoot + attribut_2_points + attribut_3_points + attribut_lancer_franc + attribut_dribble + attribut_passe
                + attribut_penetration + attribut_tir_interieur) / 8, 1);
        }

        /// <summary>
        /// Both rebound ratings count here, the offensive one included. Six ratings summing to 80
        /// give 13.333…, which rounds to 13.3.
        /// </summary>
        public double GetMoyenneDefense()
        {
            return Math.Round((attribut_defense_ext + attribut_defense_int + attribut_interception + attribut_rebond_def + attribut_rebond_off + attribut_contre)
                / 6, 1);
        }

        /// <summary>
        /// Regularity and experience are averaged with the mental ratings. Potential, injury
        /// frequency and motivation take part in none of the four averages.
        /// </summary>
        public double GetMoyenneMental()
        {
            return Math.Round((attribut_collectif + attribut_sang_froid + attribut_placement + attribut_influence + attribut_cache_regularite
                + attribut_experience) / 6, 1);
        }

        /// <summary>
        /// Averages six physical ratings, acc and explosivite included. A sum of 63 gives 10.5.
        /// </summary>
        public double GetMoyennePhysique()
        {
            return Math.Round((attribut_vitesse + attribut_endurance + attribut_detente + attribut_puissance + attribut_acc + attribut_explosivite) / 6, 1);
        }

        /// <summary>
        /// Valeur de match du jet des 3 points.
        /// </summary>
        public int TroisPtsMatch
        {
            // Each Match property floors the stored double toward negative infinity before
            // converting, so 14.9 gives 14 and -0.5 gives -1. Convert.ToInt32 throws
            // OverflowException for NaN or values beyond the int range; only the unclamped setters
            // or the reader constructor can store such values.
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_3_points));
            }
        }

        /// <summary>
        /// Valeur Match des 2 points.
        /// </summary>
        public int DeuxPtsMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_2_points));
            }
        }

        public int LFMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_lancer_franc));
            }
        }

        public int DefenseIntMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_defense_int));
            }
        }

        public int DefenseExtMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_defense_ext));
            }
        }

        public int InterceptionMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_interception));
            }
        }

        public int RebondDefMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_rebond_def));
            }
        }

        public int RebondOffMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_rebond_off));
            }
        }

        public int DribbleMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_dribble));
            }
        }

        public int PasseMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_passe));
            }
        }

        public int PenetrationMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_penetration));
            }
        }

        public int ContreMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_contre));
            }
        }

        public int TirInterieurMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_tir_interieur));
            }
        }

        public int CollectifMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_collectif));
            }
        }

        public int SangFroidMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_sang_froid));
            }
        }

        public int PlacementMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_placement));
            }
        }

        public int InfluenceMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_influence));
            }
        }

        public int VitesseMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_vitesse));
            }
        }

        public int EnduranceMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_endurance));
            }
        }

        public int DetenteMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_detente));
            }
        }

        public int PuissanceMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_puissance));
            }
        }

        public int ExperienceMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_experience));
            }
        }

        public int CreationMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_creation_shoot));
            }
        }

        public int ExplosiviteMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_explosivite));
            }
        }

        public int AccMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_acc));
            }
        }

        /// <summary>
        /// Note du joueur au potentiel au match.
        /// </summary>
        public int PotentielMatch
        {
            // DeterminerAttributsFortsJoueur divides this floored value by 4. A potential of 15.9
            // therefore counts as 15 there, the same as 12.
            get
            {
                return Convert.ToInt32(Math.Floor(cache_potentiel));
            }
        }

        /// <summary>
        /// Note du joueur à la motivation au match.
        /// </summary>
        public int MotivationMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(cache_motivation));
            }
        }

        /// <summary>
        /// Floors the value behind Attribut_regularite, which is index 15 in the shared numbering.
        /// </summary>
        public int RegulariteMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(attribut_cache_regularite));
            }
        }

        /// <summary>
        /// Floors the injury-frequency value, which is index 28 in the shared numbering.
        /// </summary>
        public int FrequenceBlessureMatch
        {
            get
            {
                return Convert.ToInt32(Math.Floor(cache_frequence_blessure));
            }
        }

        #endregion Attributs

        /// <summary>
        /// Met ï¿œ jour un attribut de joueur.
        /// </summary>
        /// <param name="attribut">Index de l'attribut ï¿œ modifier.</param>
        /// <param name="note">Valeur de l'attribut ï¿œ appliquer sur un joueur.</param>
        public double UpdateAttribut(byte attribut, double note)
        {
            try
            {
                // Clamps before storing: 25 becomes 20, 0.4 becomes 1, and 12.7 is kept as is. NaN
                // fails both comparisons and passes through unchanged.
                if (note > 20)
                    note = 20;
                else
                    if (note < 1)
                        note = 1;

                // This index map must stay in step with GetAttribut and the two list builders.
                // Index 26 and any byte above 29 match no case, so such an index stores nothing.
                switch (attribut)
                {
                    case 0:
                        attribut_placement = note;
                        break;

                    case 1:
                        attribut_defense_int = note;
                        break;

                    case 2:
                        attribut_defense_ext = note;
                        break;

                    case 3:
                        attribut_interception = note;
                        break;

                    case 4:
                        attribut_rebond_off = note;
                        break;

                    case 5:
                        attribut_rebond_def = note;
                        break;

                    case 6:
                        attribut_3_points = note;
                        break;

                    case 7:
                        attribut_2_points = note;
                        break;

                    case 8:
                        attribut_lancer_franc = note;
                        break;

                    case 9:
                        attribut_dribble = note;
                        break;

                    case 10:
                        attribut_passe = note;
                        break;

                    case 11:
                        attribut_penetration = note;
                        break;

                    case 12:
                        attribut_tir_interieur = note;
                        break;

                    case 13:
                        attribut_contre = note;
                        break;

                    case 14:
                        attribut_sang_froid = note;
                        break;

                    case 15:
                        attribut_cache_regularite = note;
                        break;

                    case 16:
                        attribut_collectif = note;
                        break;

                    case 17:
                        attribut_vitesse = note;
                        break;

                    case 18:
                        attribut_endurance = note;
                        break;

                    case 19:
                        attribut_detente = note;
                        break;

                    case 20:
                        attribut_puissance = note;
                        break;

                    case 21:
                        attribut_acc = note;
                        break;

                    case 22:
                        attribut_explosivite = note;
                        break;

                    case 23:
                        attribut_influence = note;
                        break;

                    case 24:
                        attribut_experience = note;
                        break;

                    case 25:
                        attribut_creation_shoot = note;
                        break;

                    case 27:
                        cache_potentiel = note;
                        break;

                    case 28:
                        cache_frequence_blessure = note;
                        break;

                    case 29:
                        cache_motivation = note;
                        break;
                }

                // Reached even when the index matched no case, so an unmapped index still marks
                // the entity modified.
                this.IsModified = true;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Returns the clamped note, so a caller that asked for 25 learns that 20 was stored.
            return note;
        }

        /// <summary>
        /// Reverse of UpdateAttribut's index map, with no clamping. An unmapped index (26, or
        /// anything above 29) yields 0, and DeterminerAttributsFortsJoueur treats that 0 as a real
        /// rating.
        /// </summary>
        public double GetAttribut(byte attribut)
        {
            double retour = 0;

            switch (attribut)
            {
                case 0:
                    retour = attribut_placement;
                    break;

                case 1:
                    retour = attribut_defense_int;
                    break;

                case 2:
                    retour = attribut_defense_ext;
                    break;

                case 3:
                    retour = attribut_interception;
                    break;

                case 4:
                    retour = attribut_rebond_off;
                    break;

                case 5:
                    retour = attribut_rebond_def;
                    break;

                case 6:
                    retour = attribut_3_points;
                    break;

                case 7:
                    retour = attribut_2_points;
                    break;

                case 8:
                    retour = attribut_lancer_franc;
                    break;

                case 9:
                    retour = attribut_dribble;
                    break;

                case 10:
                    retour = attribut_passe;
                    break;

                case 11:
                    retour = attribut_penetration;
                    break;

                case 12:
                    retour = attribut_tir_interieur;
                    break;

                case 13:
                    retour = attribut_contre;
                    break;

                case 14:
                    retour = attribut_sang_froid;
                    break;

                case 15:
                    retour = attribut_cache_regularite;
                    break;

                case 16:
                    retour = attribut_collectif;
                    break;

                case 17:
                    retour = attribut_vitesse;
                    break;

                case 18:
                    retour = attribut_endurance;
                    break;

                case 19:
                    retour = attribut_detente;
                    break;

                case 20:
                    retour = attribut_puissance;
                    break;

                case 21:
                    retour = attribut_acc;
                    break;

                case 22:
                    retour = attribut_explosivite;
                    break;

                case 23:
                    retour = attribut_influence;
                    break;

                case 24:
                    retour = attribut_experience;
                    break;

                case 25:
                    retour = attribut_creation_shoot;
                    break;

                case 27:
                    retour = cache_potentiel;
                    break;

                case 28:
                    retour = cache_frequence_blessure;
                    break;

                case 29:
                    retour = cache_motivation;
                    break;
            }

            return retour;
        }

        /// <summary>
        /// Pairs every mapped index with its current rating in ascending index order: 29 entries,
        /// indexes 0 to 25 then 27 to 29. If building fails, the exception goes to
        /// Monitoring.Exception and an empty list is returned instead.
        /// </summary>
        public List<AttributePlayer> GetToutesLesNotesDuJoueur()
        {
            try
            {
                return new List<AttributePlayer>()
                {
                    new AttributePlayer(0, attribut_placement),
                    new AttributePlayer(1, attribut_defense_int),
                    new AttributePlayer(2, attribut_defense_ext),
                    new AttributePlayer(3, attribut_interception),
                    new AttributePlayer(4, attribut_rebond_off),
                    new AttributePlayer(5, attribut_rebond_def),
                    new AttributePlayer(6, attribut_3_points),
                    new AttributePlayer(7, attribut_2_points),
                    new AttributePlayer(8, attribut_lancer_franc),
                    new AttributePlayer(9, attribut_dribble),
                    new AttributePlayer(10, attribut_passe),
                    new AttributePlayer(11, attribut_penetration),
                    new AttributePlayer(12, attribut_tir_interieur),
                    new AttributePlayer(13, attribut_contre),
                    new AttributePlayer(14, attribut_sang_froid),
                    new AttributePlayer(15, attribut_cache_regularite),
                    new AttributePlayer(16, attribut_collectif),
                    new AttributePlayer(17, attribut_vitesse),
                    new AttributePlayer(18, attribut_endurance),
                    new AttributePlayer(19, attribut_detente),
                    new AttributePlayer(20, attribut_puissance),
                    new AttributePlayer(21, attribut_acc),
                    new AttributePlayer(22, attribut_explosivite),
                    new AttributePlayer(23, attribut_influence),
                    new AttributePlayer(24, attribut_experience),
                    new AttributePlayer(25, attribut_creation_shoot),
                    new AttributePlayer(27, cache_potentiel),
                    new AttributePlayer(28, cache_frequence_blessure),
                    new AttributePlayer(29, cache_motivation)
                };
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return new List<AttributePlayer>();
        }

        /// <summary>
        /// Builds the same pairs restricted to indexes 0 to 24: 25 entries, leaving out
        /// creation_shoot (25) and the three hidden values (27 to 29).
        /// </summary>
        public List<AttributePlayer> GetToutesLesNotesDuJoueurPourEntrainement()
        {
            try
            {
                return new List<AttributePlayer>()
                {
                    new AttributePlayer(0, attribut_placement),
                    new AttributePlayer(1, attribut_defense_int),
                    new AttributePlayer(2, attribut_defense_ext),
                    new AttributePlayer(3, attribut_interception),
                    new AttributePlayer(4, attribut_rebond_off),
                    new AttributePlayer(5, attribut_rebond_def),
                    new AttributePlayer(6, attribut_3_points),
                    new AttributePlayer(7, attribut_2_points),
                    new AttributePlayer(8, attribut_lancer_franc),
                    new AttributePlayer(9, attribut_dribble),
                    new AttributePlayer(10, attribut_passe),
                    new AttributePlayer(11, attribut_penetration),
                    new AttributePlayer(12, attribut_tir_interieur),
                    new AttributePlayer(13, attribut_contre),
                    new AttributePlayer(14, attribut_sang_froid),
                    new AttributePlayer(15, attribut_cache_regularite),
                    new AttributePlayer(16, attribut_collectif),
                    new AttributePlayer(17, attribut_vitesse),
                    new AttributePlayer(18, attribut_endurance),
                    new AttributePlayer(19, attribut_detente),
                    new AttributePlayer(20, attribut_puissance),
                    new AttributePlayer(21, attribut_acc),
                    new AttributePlayer(22, attribut_explosivite),
                    new AttributePlayer(23, attribut_influence),
                    new AttributePlayer(24, attribut_experience),
                };
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return new List<AttributePlayer>();
        }

        /// <summary>
        /// Returns the indexes of the player's best ratings, ordered by index rather than by
        /// rating.
        /// </summary>
        public List<byte> DeterminerAttributsFortsJoueur()
        {
            // The count grows with potential in steps of four: PotentielMatch 0 to 3 keeps 1
            // index, 13 keeps 13 / 4 + 1 = 4, and 20 keeps 6. Integer division truncates toward
            // zero, so only PotentielMatch of -4 or lower gives 0 and skips the loop.
            int nbAttributs = (PotentielMatch / 4) + 1;

            List<byte> retour = new List<byte>();

            if (nbAttributs > 0)
            {
                // Walks index values from 0 up to the count of
                // Joueurs_CONSTANTES.ListeDesAttributs, so the length of that list decides which
                // indexes are considered. Each rating is read through GetAttribut.
                for (byte att = 0; att < Joueurs_CONSTANTES.ListeDesAttributs.Count; att++)
                {
                    // The first nbAttributs indexes are kept without comparing ratings. Later
                    // indexes can only displace them.
                    if (retour.Count < nbAttributs)
                        retour.Add(att);
                    else
                    {
                        double noteAtt = GetAttribut(att);

                        // The loop finds the weakest kept rating, and the new one replaces it only
                        // if it beats it. Ties never replace, so the lower index wins.
                        int indexFaible = 0;
                        for (int indexListe = 1; indexListe < nbAttributs; indexListe++)
                        {
                            if (GetAttribut(retour[indexListe]) < GetAttribut(retour[indexFaible]))
                                indexFaible = indexListe;
                        }

                        // Trace with nbAttributs = 2. Indexes 0 and 1 are kept with ratings 10 and
                        // 5. Index 2, rated 8, finds index 1 weakest and replaces it, giving [0,
                        // 2]. Index 3, also rated 8, then meets a weakest rating of 8 and does not
                        // replace it.
                        if (noteAtt > GetAttribut(retour[indexFaible]))
                            retour[indexFaible] = att;
                    }
                }

                // Sorting puts the indexes in ascending order, so their position no longer shows
                // which rating is highest.
                retour.Sort();
            }

            return retour;
        }
    }

    /// <summary>
    /// Pairs an index from the UpdateAttribut and GetAttribut numbering (Item1) with a rating
    /// (Item2). Both stay settable after construction.
    /// </summary>
    public class AttributePlayer
    {
        public AttributePlayer(byte attribute, double value)
        {
            this.Item1 = attribute;
            this.Item2 = value;
        }

        public byte Item1 { get; set; }

        public double Item2 { get; set; }
    }
}
