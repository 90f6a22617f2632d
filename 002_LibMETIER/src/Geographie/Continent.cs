/*
 * Models a node in a tree of continents. Each node keeps the ids of its own countries and a list
 * of child nodes, and IdContinentParent records the parent's id. Nodes are built directly or from
 * a database row and then filled through AjouterPays and AjouterContinent. RetournerLaListeDesPays
 * then walks the tree depth-first to gather every country id at or below a node.
 */
using System;
using System.Data.SQLite;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;
using LibCONSTANTES;
using LibLOCA;

namespace LibMETIER.Geographie
{
    /// <summary>
    /// Classe faisant gérant les continents / sous continents et supports
    /// </summary>
    public class Continent
    {
        #region Variables
        private int _id;
        private int _idContinentParent;
        private string _nom;
        /// <summary>
        /// Holds country ids only, not Pays objects; AjouterPays fills it.
        /// </summary>
        private List<int> _pays;
        /// <summary>
        /// The tree is held by these child references; IdContinentParent only records the parent's
        /// id and is not used to navigate.
        /// </summary>
        private List<Continent> _continentsFils;
        #endregion Variables

        #region Publiques

        #region Getters/Setters

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                this._id = value;
            }
        }

        public int IdContinentParent
        {
            get
            {
                return _idContinentParent;
            }
            set
            {
                this._idContinentParent = value;
            }
        }

        public string Nom
        {
            get
            {
                return this._nom;
            }
            set
            {
                this._nom = value;
            }
        }

        public List<int> Pays
        {
            get
            {
                return this._pays;
            }
            set
            {
                this._pays = value;
            }
        }

        public List<Continent> ContinentsFils
        {
            get
            {
                return this._continentsFils;
            }
            set
            {
                this._continentsFils = value;
            }
        }

        #endregion Getters/Setters

        #region Constructeurs

        /// <summary>
        /// Création d'un continent
        /// </summary>
        public Continent(int id, string nom, int id_continent_parent)
        {
            _id = id;
            _nom = nom;
            _idContinentParent = id_continent_parent;
            // Both lists start empty so that AjouterPays and AjouterContinent can be called
            // straight after construction.
            _pays = new List<int>();
            _continentsFils = new List<Continent>();
        }

        /// <summary>
        /// Création d'un continent à partir d'une ligne de la DB
        /// </summary>
        /// <param name="reader">Datareader de SQLite</param>
        public Continent(SQLiteDataReader reader)
        {
            // Errors are logged and swallowed. If a read fails, every field assigned after it
            // keeps its default, and the two lists then stay null.
            try
            {
                _id = Convert.ToInt32(reader["id"]);
                _idContinentParent = Convert.ToInt32(reader["id_continent_parent"]);
                // The name is not read from the row but looked up in resources under CONTINENT_
                // followed by the id, e.g. id 3 gives the key CONTINENT_3.
                _nom = Localisation.GetStringFromResources("CONTINENT_" + _id);
                _pays = new List<int>();
                _continentsFils = new List<Continent>();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #endregion Constructeurs

        #region Méthodes

        public void AjouterPays(Pays pays)
        {
            // Only the country's Id is stored, and adding the same country twice records it twice.
            this._pays.Add(pays.Id);
        }
        /// <summary>
        /// Ajoute un continent fils
        /// </summary>
        /// <param name="continent">Continent à ajouter</param>
        public void AjouterContinent(Continent continent)
        {
            this._continentsFils.Add(continent);
        }

        /// <summary>
        /// Retourne la liste des ID de tous les pays du continent (même le sous-continent)
        /// </summary>
        /// <returns>Liste d'Id</returns>
        public List<int> RetournerLaListeDesPays()
        {
            // Starting from a copy lets the caller change the result without touching this node's
            // own list.
            List<int> liste = new List<int>(this._pays);
            try
            {
                for (int i = 0; i < this._continentsFils.Count; i++)
                {
                    // The recursion appends each child's whole subtree after this node's own ids,
                    // e.g. own ids [1,2] and one child holding [5] give [1,2,5]. Ids repeated
                    // across nodes are kept.
                    liste.AddRange(this._continentsFils[i].RetournerLaListeDesPays());
                }
            }
            catch (Exception e)
            {
                // On error the ids gathered so far are still returned.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLaListeDesPays"));
            }
            return liste;
        }

        #endregion Méthodes

        #endregion Publiques
    }
}
