using System;
using LibMETIER.Coachs;
using LibCONSTANTES.Humains;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD.Communs;
using LibMETIER.Humains.Affinites;
using LibMETIER.Joueurs.Morals;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// L'état du joueur : forme, fatigue, les facteurs qui font son moral et ses affinités
    /// </summary>
    public class JoueurEtat
    {
        /// <summary>
        /// Le moral d'un joueur sans aucun facteur
        /// </summary>
        public const double MORAL_NEUTRE = 50;
        public const double MORAL_MIN = 0;
        public const double MORAL_MAX = 100;

        private int _idJoueur;
        private float _forme;
        private float _fatigue;
        private List<FacteurMoral> _listeFacteursMoral;
        private List<Affinite> _listeDAffinites;

        public JoueurEtat()
        {
            _listeFacteursMoral = new List<FacteurMoral>();
            _listeDAffinites = new List<Affinite>();
        }

        /// <summary>
        /// Lit l'état depuis une ligne de DYN_joueur
        /// </summary>
        /// <param name="r">La ligne lue</param>
        /// <param name="connev">La connexion, pour lire les facteurs de moral et les affinités du joueur</param>
        /// <param name="charger_listes">Lire les facteurs de moral et les affinités</param>
        public JoueurEtat(SQLiteDataReader r, SQLiteConnection connev, bool charger_listes = true) : this()
        {
            try
            {
                _idJoueur = Convert.ToInt32(r["joueur_id"]);
                _forme = Convert.ToSingle(r["forme"]);
                _fatigue = Convert.ToSingle(r["fatigue"]);

                if (charger_listes)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_facteur_moral WHERE id_joueur=@id_joueur", connev))
                    {
                        cmd.Parameters.AddWithValue("@id_joueur", _idJoueur);
                        using (SQLiteDataReader lecteur = cmd.ExecuteReader())
                        {
                            while (lecteur.Read())
                            {
                                FacteurMoral facteur = FacteurMoral.InstancierFacteurMoral(lecteur);
                                if (facteur != null)
                                    _listeFacteursMoral.Add(facteur);
                            }
                            lecteur.Close();
                        }
                    }

                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_affinite WHERE id_entite_qui_aime=@id_entite AND type_entite_qui_aime=@type_entite", connev))
                    {
                        cmd.Parameters.AddWithValue("@id_entite", _idJoueur);
                        cmd.Parameters.AddWithValue("@type_entite", (byte)TYPEPERSONNE.JOUEUR);
                        using (SQLiteDataReader lecteur = cmd.ExecuteReader())
                        {
                            while (lecteur.Read())
                            {
                                _listeDAffinites.Add(Affinite.RetournerUneInstanceDAffinite(lecteur));
                            }
                            lecteur.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Le moral du joueur, de 0 à 100 : 50, plus les facteurs positifs (signe 0), moins les
        /// facteurs négatifs (signe 1)
        /// </summary>
        /// <returns>Le moral</returns>
        public double GetMoralJoueur()
        {
            double moral = MORAL_NEUTRE;
            for (int i = 0; i < _listeFacteursMoral.Count; i++)
            {
                if (_listeFacteursMoral[i].SigneFacteur == 0)
                    moral += _listeFacteursMoral[i].ValeurFacteur;
                else
                    moral -= _listeFacteursMoral[i].ValeurFacteur;
            }

            if (moral < MORAL_MIN)
                moral = MORAL_MIN;
            else if (moral > MORAL_MAX)
                moral = MORAL_MAX;

            return moral;
        }

        public int IdJoueur
        {
            get { return _idJoueur; }
            set { _idJoueur = value; }
        }

        /// <summary>
        /// La forme du joueur, de 0 à 100
        /// </summary>
        public float Forme
        {
            get { return _forme; }
            set { _forme = value; }
        }

        /// <summary>
        /// La fatigue du joueur, de 0 à 100
        /// </summary>
        public float Fatigue
        {
            get { return _fatigue; }
            set { _fatigue = value; }
        }

        public List<FacteurMoral> ListeFacteursMoral
        {
            get { return _listeFacteursMoral; }
        }

        /// <summary>
        /// Les affinités que le joueur porte aux autres
        /// </summary>
        public List<Affinite> ListeDAffinites
        {
            get { return _listeDAffinites; }
        }

        /// <summary>
        /// L'affinité du joueur pour ce coach (null s'il n'en a pas)
        /// </summary>
        public Affinite EstCeQueLeJoueurApprecieCeCoach(Coach coach)
        {
            return EstCeQueLeJoueurApprecieCeCoach(coach.IdCoach);
        }

        /// <summary>
        /// L'affinité du joueur pour le coach de cet id (null s'il n'en a pas)
        /// </summary>
        public Affinite EstCeQueLeJoueurApprecieCeCoach(int id_coach)
        {
            return _listeDAffinites.Find(u => u.TypePersonneAimee == Affinites_CONSTANTES.TYPE_PERSONNE_COACH && u.IdPersonneAimee == id_coach);
        }

        /// <summary>
        /// L'affinité du joueur pour cet autre joueur (null s'il n'en a pas)
        /// </summary>
        public Affinite EstCeQueLeJoueurApprecieCeJoueur(Joueur joueur)
        {
            return EstCeQueLeJoueurApprecieCeJoueur(joueur.EtatCivil.IdJoueur);
        }

        /// <summary>
        /// L'affinité du joueur pour le joueur de cet id (null s'il n'en a pas)
        /// </summary>
        public Affinite EstCeQueLeJoueurApprecieCeJoueur(int id_joueur)
        {
            return _listeDAffinites.Find(u => u.TypePersonneAimee == Affinites_CONSTANTES.TYPE_PERSONNE_JOUEUR && u.IdPersonneAimee == id_joueur);
        }
    }
}
