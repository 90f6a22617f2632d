using System;
using System.Data.SQLite;
using System.Linq;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Les notes d'un joueur que l'équipe qui le regarde a découvertes, par groupe : 8 en attaque,
    /// 6 en défense, 6 physiques et 6 mentales
    /// </summary>
    public class AfficherNotes
    {
        public const int NB_ATTAQUE = 8;
        public const int NB_DEFENSE = 6;
        public const int NB_PHYSIQUE = 6;
        public const int NB_MENTAL = 6;

        private int _idJoueur;
        private int _idEquipe;
        private bool[] _attaque;
        private bool[] _defense;
        private bool[] _physique;
        private bool[] _mental;

        /// <summary>
        /// Les notes d'un joueur
        /// </summary>
        /// <param name="tout_afficher">Toutes les notes sont découvertes, ou aucune</param>
        public AfficherNotes(bool tout_afficher)
        {
            _attaque = new bool[NB_ATTAQUE];
            _defense = new bool[NB_DEFENSE];
            _physique = new bool[NB_PHYSIQUE];
            _mental = new bool[NB_MENTAL];
            if (tout_afficher)
            {
                for (int i = 0; i < NB_ATTAQUE; i++) _attaque[i] = true;
                for (int i = 0; i < NB_DEFENSE; i++) _defense[i] = true;
                for (int i = 0; i < NB_PHYSIQUE; i++) _physique[i] = true;
                for (int i = 0; i < NB_MENTAL; i++) _mental[i] = true;
            }
        }

        /// <summary>
        /// Lit les notes découvertes depuis une ligne de DYN_joueur_affichage_notes, chaque groupe
        /// écrit comme une suite de 0 et de 1 (une par note)
        /// </summary>
        public AfficherNotes(SQLiteDataReader r) : this(false)
        {
            try
            {
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _attaque = DepuisTexte(Convert.ToString(r["attaque"]), NB_ATTAQUE);
                _defense = DepuisTexte(Convert.ToString(r["defense"]), NB_DEFENSE);
                _physique = DepuisTexte(Convert.ToString(r["physique"]), NB_PHYSIQUE);
                _mental = DepuisTexte(Convert.ToString(r["mental"]), NB_MENTAL);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>Un groupe de notes écrit comme une suite de 0 et de 1 ("10010110")</summary>
        public static string EnTexte(bool[] notes)
        {
            return new string(notes.Select(u => u ? '1' : '0').ToArray());
        }

        /// <summary>Un groupe de nb notes lu depuis une suite de 0 et de 1 ; ce qui manque n'est pas découvert</summary>
        public static bool[] DepuisTexte(string texte, int nb)
        {
            bool[] notes = new bool[nb];
            for (int i = 0; i < nb && texte != null && i < texte.Length; i++)
                notes[i] = texte[i] == '1';
            return notes;
        }

        /// <summary>Une copie des notes découvertes de chaque groupe</summary>
        public bool[] getAttaque() { return (bool[])_attaque.Clone(); }
        public bool[] getDefense() { return (bool[])_defense.Clone(); }
        public bool[] getPhysique() { return (bool[])_physique.Clone(); }
        public bool[] getMental() { return (bool[])_mental.Clone(); }

        /// <summary>Remplace les notes découvertes de chaque groupe</summary>
        public void UpdateAttributs(bool[] attaque, bool[] defense, bool[] physique, bool[] mental)
        {
            _attaque = (bool[])attaque.Clone();
            _defense = (bool[])defense.Clone();
            _physique = (bool[])physique.Clone();
            _mental = (bool[])mental.Clone();
        }

        /// <summary>Le nombre de notes découvertes d'un groupe</summary>
        public int getCount(bool[] notes) { return notes.Count(u => u); }
        public int getCountAttaque() { return getCount(_attaque); }
        public int getCountDefense() { return getCount(_defense); }
        public int getCountPhysique() { return getCount(_physique); }
        public int getCountMental() { return getCount(_mental); }

        /// <summary>
        /// Le nombre de notes d'un groupe de nb notes que l'on découvre avec cette réputation (de 0
        /// à 10, -1 pour tout voir) : une part de nb proportionnelle à la réputation, arrondie
        /// (réputation 5 sur 8 notes : 4)
        /// </summary>
        private static int NbAfficheFromReput(int reput, int nb)
        {
            if (reput < 0)
                return nb;
            int r = reput > 10 ? 10 : reput;
            return Convert.ToInt32(Math.Round(r * nb / 10.0, MidpointRounding.AwayFromZero));
        }

        public int getNbAfficheAttaqueFromReput(int reput) { return NbAfficheFromReput(reput, NB_ATTAQUE); }
        public int getNbAfficheDefenseFromReput(int reput) { return NbAfficheFromReput(reput, NB_DEFENSE); }
        public int getNbAffichePhysiqueFromReput(int reput) { return NbAfficheFromReput(reput, NB_PHYSIQUE); }
        public int getNbAfficheMentalFromReput(int reput) { return NbAfficheFromReput(reput, NB_MENTAL); }

        /// <summary>
        /// Indique si la note d'une caractéristique est découverte
        /// </summary>
        /// <param name="type_attribut">La caractéristique (ETypeAttribut)</param>
        /// <returns>Vrai si la note se voit</returns>
        public bool GetVisibiliteAttribut(byte type_attribut)
        {
            switch (type_attribut)
            {
                case (byte)ETypeAttribut.Attribut_3_points: return _attaque[0];
                case (byte)ETypeAttribut.Attribut_2_points: return _attaque[1];
                case (byte)ETypeAttribut.Attribut_lancer_franc: return _attaque[2];
                case (byte)ETypeAttribut.Attribut_dribble: return _attaque[3];
                case (byte)ETypeAttribut.Attribut_passe: return _attaque[4];
                case (byte)ETypeAttribut.Attribut_penetration: return _attaque[5];
                case (byte)ETypeAttribut.Attribut_tir_interieur: return _attaque[6];
                case (byte)ETypeAttribut.Attribut_creation_shoot: return _attaque[7];

                case (byte)ETypeAttribut.Attribut_defense_int: return _defense[0];
                case (byte)ETypeAttribut.Attribut_defense_ext: return _defense[1];
                case (byte)ETypeAttribut.Attribut_interception: return _defense[2];
                case (byte)ETypeAttribut.Attribut_rebond_off: return _defense[3];
                case (byte)ETypeAttribut.Attribut_rebond_def: return _defense[4];
                case (byte)ETypeAttribut.Attribut_contre: return _defense[5];

                case (byte)ETypeAttribut.Attribut_vitesse: return _physique[0];
                case (byte)ETypeAttribut.Attribut_endurance: return _physique[1];
                case (byte)ETypeAttribut.Attribut_detente: return _physique[2];
                case (byte)ETypeAttribut.Attribut_puissance: return _physique[3];
                case (byte)ETypeAttribut.Attribut_acc: return _physique[4];
                case (byte)ETypeAttribut.Attribut_explosivite: return _physique[5];

                case (byte)ETypeAttribut.Attribut_collectif: return _mental[0];
                case (byte)ETypeAttribut.Attribut_sang_froid: return _mental[1];
                case (byte)ETypeAttribut.Attribut_placement: return _mental[2];
                case (byte)ETypeAttribut.Attribut_influence: return _mental[3];
                case (byte)ETypeAttribut.Attribut_regularite: return _mental[4];
                case (byte)ETypeAttribut.Attribut_experience: return _mental[5];

                case (byte)ETypeAttribut.MOYENNE: return GetValeurVisible();
            }
            return false;
        }

        /// <summary>
        /// La moyenne et la valeur du joueur ne se voient qu'une fois toutes ses notes découvertes
        /// </summary>
        public bool GetValeurVisible()
        {
            return Array.TrueForAll(_attaque, u => u) && Array.TrueForAll(_defense, u => u)
                && Array.TrueForAll(_physique, u => u) && Array.TrueForAll(_mental, u => u);
        }

        public int IdJoueur
        {
            get { return _idJoueur; }
            set { _idJoueur = value; }
        }

        /// <summary>
        /// L'équipe du joueur, dont dépend ce que les autres équipes en découvrent
        /// </summary>
        public int IdEquipe
        {
            get { return _idEquipe; }
            set { _idEquipe = value; }
        }
    }
}
