/*
 * Holds one player's entry in a team composition: team, player, playing time, and byte codes for
 * tactic, position and role, plus an optional link to a JoueurMatch. An entry is built either from
 * explicit values or from a SQLite row. Its text output depends on whether the JoueurMatch link
 * has been set.
 */
using System;
using System.Data.SQLite;
using LibMETIER.Matchs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes
{
    /// <summary>
    /// Composition équipe, mise en cache 
    /// </summary>
    public class CompositionEquipe
    {
        private int _id;
        private int _idJoueur;
        private int _idEquipe;
        private int _tempsJeu;
        private byte _tactique;
        private byte _poste;
        private byte _role;
        /// <summary>
        /// Optional link to the match player; neither constructor sets it, so it changes only
        /// through JoueurObjetMatch.
        /// </summary>
        private JoueurMatch _joueurObjetMatch;

        #region PROPRIETES

        /// <summary>
        /// Identifiant
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Identifiant du joueur
        /// </summary>
        public int IdJoueur
        {
            get
            {
                return _idJoueur;
            }

            set
            {
                _idJoueur = value;
            }
        }

        /// <summary>
        /// Identifiant de l'equipe
        /// </summary>
        public int IdEquipe
        {
            get
            {
                return _idEquipe;
            }

            set
            {
                _idEquipe = value;
            }
        }

        /// <summary>
        /// Temps de jeu
        /// </summary>
        public int TempsJeu
        {
            get
            {
                return _tempsJeu;
            }

            set
            {
                _tempsJeu = value;
            }
        }

        /// <summary>
        /// Tactique
        /// </summary>
        public byte Tactique
        {
            get
            {
                return _tactique;
            }

            set
            {
                _tactique = value;
            }
        }

        /// <summary>
        /// Poste
        /// </summary>
        public byte Poste
        {
            get
            {
                return _poste;
            }

            set
            {
                _poste = value;
            }
        }

        /// <summary>
        /// Rôle
        /// </summary>
        public byte Role
        {
            get
            {
                return _role;
            }

            set
            {
                _role = value;
            }
        }

        /// <summary>
        /// Objet référençant le joueur de match
        /// </summary>
        public JoueurMatch JoueurObjetMatch
        {
            get
            {
                return _joueurObjetMatch;
            }

            set
            {
                _joueurObjetMatch = value;
            }
        }
        #endregion
        #region CONSTRUCTEURS


        /// <summary>
        /// Builds an entry from explicit values; Id starts at 0 and the JoueurMatch link at null,
        /// so ToString shows the player id until JoueurObjetMatch is assigned.
        /// </summary>
        public CompositionEquipe(int id_equipe, int id_joueur, int temps_jeu, byte tactique, byte poste, byte role)
        {
            _idEquipe = id_equipe;
            _idJoueur = id_joueur;
            _tempsJeu = temps_jeu;
            _id = 0;
            _tactique = tactique;
            _poste = poste;
            _role = role;
            _joueurObjetMatch = null;
        }

        /// <summary>
        /// Reads the id_equipe, id_joueur, temps_jeu, id, tactique, poste and role columns from the
        /// reader's current row; the JoueurMatch link stays null.
        /// </summary>
        public CompositionEquipe(SQLiteDataReader r)
        {
            // Columns are read in this order. If one is missing or cannot be converted, the
            // exception is logged and that field and every later one keep the default 0, but the
            // object is still created.
            try
            {
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _tempsJeu = Convert.ToInt32(r["temps_jeu"]);
                _id = Convert.ToInt32(r["id"]);
                _tactique = Convert.ToByte(r["tactique"]);
                _poste = Convert.ToByte(r["poste"]);
                _role = Convert.ToByte(r["role"]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #endregion



        #region METHODES


        /// <summary>
        /// Méthode de sortie
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // With a JoueurMatch linked, the text is the position code followed by that object's
            // own text. Otherwise it uses the player id and the full type name, e.g. poste 3 and
            // id 42 give "3 - 42 LibMETIER.Equipes.CompositionEquipe".
            if (this._joueurObjetMatch != null)
            {
                return this._poste + " - " + this._joueurObjetMatch.ToString();
            }
            else
            {
                return this._poste + " - " + this._idJoueur + " " + GetType();
            }
        }

        #endregion
    }
}
