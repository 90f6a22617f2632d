using System;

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
