/*
 * Links a person to a language with a learning level. The person may be a player, a coach or an
 * arbitre. In the reader constructor a type byte picks the id column: 0 reads id_joueur, 1 reads
 * id_coach and 2 reads id_arbitre. ProgressionDeLaLangue raises the learning level in shrinking
 * steps up to 95. LangueDuJoueur and LangueDuCoach fix the type byte through their base
 * constructor calls.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Geographie
{
    public class LangueDeLHumain
    {
        private int _id;
        private int _idHumain;

        /// <summary>
        /// Holds the same value as the type byte chosen at construction.
        /// </summary>
        private Byte _typeHumain;
        private int _idLangue;
        /// <summary>
        /// Learning level; ProgressionDeLaLangue never pushes it above 95.
        /// </summary>
        private float _apprentissage;

        public LangueDeLHumain(int id_humain, int id_langue, float apprentissage, byte type_humain)
        {
            // The id is 0 here, while every reader path sets it to 1.
            this._id = 0;
            this._idHumain = id_humain;
            this._idLangue = id_langue;
            this._apprentissage = apprentissage;
            this._typeHumain = type_humain;
        }

        public LangueDeLHumain(SQLiteDataReader r, byte type)
        {
            // Any type other than 0, 1 or 2 returns without reading, so every field stays at its
            // default of 0.
            switch (type)
            {
                //Un joueur
                case 0:
                    this.ChargerJoueur(r);
                    break;
                case 1:
                    this.ChargerCoachs(r);
                    break;
                case 2:
                    this.ChargerArbitres(r);
                    break;
                default:
                    return;
            }
        }

        private void ChargerJoueur(SQLiteDataReader r)
        {
            try
            {
                // The id is set to the constant 1 rather than read from the row; the coach and
                // arbitre loaders do the same.
                this._id = 1;
                this._idHumain = Convert.ToInt32(r["id_joueur"]); ;
                this._idLangue = Convert.ToInt32(r["id_langue"]);
                this._typeHumain = 0;
                this._apprentissage = Convert.ToSingle(r["apprentissage"]);
            }
            catch (Exception e)
            {
                // A read failure is logged and swallowed, so fields after the failing column keep
                // their defaults.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChargerJoueur"));
            } 
        }

        private void ChargerCoachs(SQLiteDataReader r)
        {
            try
            {
                this._id = 1;
                this._idHumain = Convert.ToInt32(r["id_coach"]); ;
                this._idLangue = Convert.ToInt32(r["id_langue"]);
                this._typeHumain = 1;
                this._apprentissage = Convert.ToSingle(r["apprentissage"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChargerCoachs"));
            }
        }

        private void ChargerArbitres(SQLiteDataReader r)
        {
            try
            {
                this._id = 1;
                this._idHumain = Convert.ToInt32(r["id_arbitre"]); ;
                this._idLangue = Convert.ToInt32(r["id_langue"]);
                this._typeHumain = 2;
                this._apprentissage = Convert.ToSingle(r["apprentissage"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChargerArbitres"));
            }
        }
        /// <summary>
        /// Progression de la langue après l'utilisation de la langue.
        /// </summary>
        /// <param name="moral">champ 'moral' de la table 'joueur'.</param>
        /// <remarks>
        /// Cette méthode fait augmenter le champ 'apprentissage'
        /// </remarks>
        public void ProgressionDeLaLangue(Double moral)
        {
            // Nothing happens at or above 95. Below that, the step is 6.61 × e^(−0.014 × level):
            // level 0 gives 6.61, level 50 about 3.28 and level 90 about 1.88. The step is added
            // and the total capped at 95, e.g. 93.5 + 1.79 gives 95.
            if (this._apprentissage < 95)
            {
                //Formule un peu à l'arrache
                double pourcentage_progression = 6.61 * Math.Exp(-.014 * this._apprentissage);

                // The upper clamp only acts when the level is negative, e.g. level −50 gives about
                // 13.3, which is cut to 9.
                if (pourcentage_progression < 0)
                {
                    pourcentage_progression = 0;
                }
                else if (pourcentage_progression > 9)
                {
                    pourcentage_progression = 9;
                }

                this._apprentissage += (Single)pourcentage_progression;
                if (this._apprentissage > 95)
                {
                    this._apprentissage = 95;
                }
            }
        }

        #region Getter Setter

        public int IdHumain
        {
            get
            {
                return this._idHumain;
            }
            set
            {
                this._idHumain = value;
            }
        }

        public int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        public byte TypeHumain
        {
            get
            {
                return this._typeHumain;
            }
            set
            {
                this._typeHumain = value;
            }
        }

        public int IdLangue
        {
            get
            {
                return this._idLangue;
            }
            set
            {
                this._idLangue = value;
            }
        }

        public float Apprentissage
        {
            get
            {
                return this._apprentissage;
            }
            set
            {
                this._apprentissage = value;
            }
        }
        #endregion
    }
}
