using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// L'état civil complet d'un joueur : l'état civil, l'apparence, la renommée, les langues
    /// parlées et le cursus dans chaque compétition
    /// </summary>
    public class JoueurEtatCivilComplet : JoueurEtatCivil
    {
        private byte _retraite;
        private short _poids;
        private byte _couleurPeau;
        private byte _typeCoiffure;
        private byte _couleurCheveux;
        private byte _typeBarbe;
        private byte _renomeeMonde;
        private byte _renomeeNationale;
        private int _idPaysSelectionChoisie;
        private int _idVilleNaissance;
        private List<LangueDeLHumain> _languesParlees;
        private List<JoueurCursus> _cursus;

        public JoueurEtatCivilComplet()
        {
            _joueur_nom = "";
            _joueur_prenom = "";
            _languesParlees = new List<LangueDeLHumain>();
            _cursus = new List<JoueurCursus>();
        }

        /// <summary>
        /// Lit l'état civil depuis une ligne de DYN_joueur
        /// </summary>
        /// <param name="r">La ligne lue</param>
        /// <param name="connev">La connexion, pour lire les langues et le cursus du joueur</param>
        /// <param name="isDatabaseCrypted">Les noms sont compressés dans une base cryptée</param>
        /// <param name="charger_listes">Lire les langues parlées</param>
        /// <param name="charger_cursus">Lire le cursus</param>
        public JoueurEtatCivilComplet(SQLiteDataReader r, SQLiteConnection connev, bool isDatabaseCrypted, bool charger_listes = true, bool charger_cursus = true) : this()
        {
            try
            {
                _joueur_id = Convert.ToInt32(r["joueur_id"]);
                _joueur_nom = Convert.ToString(r["joueur_nom"]);
                _joueur_prenom = Convert.ToString(r["joueur_prenom"]);
                if (isDatabaseCrypted)
                {
                    _joueur_nom = String_Utils.DecompressString(_joueur_nom);
                    _joueur_prenom = String_Utils.DecompressString(_joueur_prenom);
                }
                _jour_naissance = Convert.ToByte(r["jour_naissance"]);
                _mois_naissance = Convert.ToByte(r["mois_naissance"]);
                _annee_naissance = Convert.ToInt16(r["annee_naissance"]);
                _age = Convert.ToByte(r["age"]);
                _taille = Convert.ToInt16(r["taille"]);
                nationalite = Convert.ToInt32(r["nationalite"]);
                nationalite_bis = Convert.ToInt32(r["nationalite_bis"]);
                _sexe = Convert.ToByte(r["sexe"]);
                _equipeId = Convert.ToInt32(r["team_id"]);
                _equipeIdDisposition = Convert.ToInt32(r["team_id_disposition"]);
                _disponibiliteTransfert = Convert.ToByte(r["disponibilite_transfert"]);
                Moyenne = Convert.ToDouble(r["moyenne"]);
                _retraite = Convert.ToByte(r["retraite"]);
                _poids = Convert.ToInt16(r["poids"]);
                _couleurPeau = Convert.ToByte(r["couleur_peau"]);
                _typeCoiffure = Convert.ToByte(r["type_coiffure"]);
                _couleurCheveux = Convert.ToByte(r["couleur_cheveux"]);
                _typeBarbe = Convert.ToByte(r["type_barbe"]);
                _renomeeMonde = Convert.ToByte(r["renomee_monde"]);
                _renomeeNationale = Convert.ToByte(r["renomee_nationale"]);
                _idPaysSelectionChoisie = Convert.ToInt32(r["id_pays_selection_choisie"]);
                _idVilleNaissance = Convert.ToInt32(r["id_ville_naissance"]);
                _numeroActuelEnClub = Convert.ToByte(r["numero_club"]);
                _retraiteInternationale = Convert.ToByte(r["retraite_internationale"]);
                _numeroFavori = Convert.ToByte(r["numero_favori"]);

                if (charger_listes)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_joueur_langue WHERE id_joueur=@id_joueur", connev))
                    {
                        cmd.Parameters.AddWithValue("@id_joueur", _joueur_id);
                        using (SQLiteDataReader lecteur = cmd.ExecuteReader())
                        {
                            while (lecteur.Read())
                            {
                                _languesParlees.Add(new LangueDuJoueur(lecteur));
                            }
                            lecteur.Close();
                        }
                    }
                }

                if (charger_cursus)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM DYN_joueur_cursus WHERE id_joueur=@id_joueur", connev))
                    {
                        cmd.Parameters.AddWithValue("@id_joueur", _joueur_id);
                        using (SQLiteDataReader lecteur = cmd.ExecuteReader())
                        {
                            while (lecteur.Read())
                            {
                                _cursus.Add(new JoueurCursus(lecteur));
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
        /// Calcule l'âge du joueur à la date donnée depuis sa date de naissance
        /// </summary>
        /// <param name="date_actuelle">La date actuelle</param>
        public void CalculerAge(DateTime date_actuelle)
        {
            _age = Utils.CalculAge(_jour_naissance, _mois_naissance, _annee_naissance, date_actuelle);
        }

        /// <summary>
        /// Recherche le cursus du joueur dans une compétition
        /// </summary>
        /// <param name="id_competition">L'identifiant de la compétition</param>
        /// <param name="creer_cursus_si_inexistant">Sans cursus, en créer un (0 année) et l'ajouter au joueur</param>
        /// <returns>Le cursus, ou null s'il n'existe pas et qu'on ne le crée pas</returns>
        public JoueurCursus RechercherLeCursusDuJoueurDansLaCompetition(int id_competition, bool creer_cursus_si_inexistant = true)
        {
            JoueurCursus cursus = _cursus.Find(u => u.IdCompetition == id_competition);
            if (cursus == null && creer_cursus_si_inexistant)
            {
                cursus = new JoueurCursus(_joueur_id, id_competition);
                _cursus.Add(cursus);
            }
            return cursus;
        }

        /// <summary>
        /// Ajoute un cursus au joueur
        /// </summary>
        /// <param name="cursus">Le cursus</param>
        /// <param name="modifier_si_existant">S'il y a déjà un cursus dans cette compétition, le remplacer</param>
        /// <returns>Vrai si le cursus a été ajouté ou a remplacé l'ancien</returns>
        public bool AjouterUnCursus(JoueurCursus cursus, bool modifier_si_existant = true)
        {
            int index = _cursus.FindIndex(u => u.IdCompetition == cursus.IdCompetition);
            if (index == -1)
            {
                _cursus.Add(cursus);
                return true;
            }
            if (modifier_si_existant)
            {
                _cursus[index] = cursus;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Le nom complet du joueur
        /// </summary>
        public override string ToString()
        {
            return NomComplet;
        }

        /// <summary>
        /// 1 si le joueur a pris sa retraite
        /// </summary>
        public byte Retraite
        {
            get { return _retraite; }
            set { _retraite = value; }
        }

        public short Poids
        {
            get { return _poids; }
            set { _poids = value; }
        }

        public byte Couleur_peau
        {
            get { return _couleurPeau; }
            set { _couleurPeau = value; }
        }

        public byte TypeCoiffure
        {
            get { return _typeCoiffure; }
            set { _typeCoiffure = value; }
        }

        public byte CouleurCheveux
        {
            get { return _couleurCheveux; }
            set { _couleurCheveux = value; }
        }

        public byte TypeBarbe
        {
            get { return _typeBarbe; }
            set { _typeBarbe = value; }
        }

        public byte Renomee_monde
        {
            get { return _renomeeMonde; }
            set { _renomeeMonde = value; }
        }

        public byte Renomee_nationale
        {
            get { return _renomeeNationale; }
            set { _renomeeNationale = value; }
        }

        /// <summary>
        /// Le pays dont le joueur a choisi la sélection
        /// </summary>
        public int IdPaysSelectionChoisie
        {
            get { return _idPaysSelectionChoisie; }
            set { _idPaysSelectionChoisie = value; }
        }

        public int IdVilleNaissance
        {
            get { return _idVilleNaissance; }
            set { _idVilleNaissance = value; }
        }

        public List<LangueDeLHumain> LanguesParlees
        {
            get { return _languesParlees; }
        }

        /// <summary>
        /// La sélection nationale pour laquelle le joueur a choisi de jouer (0 tant qu'il n'a pas choisi)
        /// </summary>
        public int EquipeNationaleChoisie { get; set; }

        /// <summary>
        /// La langue que parle le joueur ; absente, une langue encore à apprendre (à 0) quand on
        /// demande de la créer, sinon null. La langue créée n'est pas ajoutée à ses langues.
        /// </summary>
        public LangueDeLHumain RechercherLaLangueParleeParLeJoueur(int id_langue, bool creer_si_non_presente)
        {
            LangueDeLHumain langue = null;
            try
            {
                langue = _languesParlees.Find(u => u.IdLangue == id_langue);
                if (langue == null && creer_si_non_presente)
                {
                    langue = new LangueDuJoueur(_joueur_id, id_langue, 0);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaLangueParleeParLeJoueur"));
            }
            return langue;
        }

        /// <summary>
        /// La langue que le joueur parle au moins à ce niveau d'apprentissage (null sinon)
        /// </summary>
        public LangueDeLHumain RechercherLaLangueParleeParLeJoueur(int id_langue, int apprentissage_minimum)
        {
            return _languesParlees.Find(u => u.IdLangue == id_langue && u.Apprentissage >= apprentissage_minimum);
        }
    }
}
