using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibMETIER.Equipes.Clubs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs.ManifestationInterets
{
    /// <summary>
    /// Une démarche d'une équipe envers un joueur qui l'intéresse (un appel, une invitation, une
    /// visite) : ce qu'elle coûte, le temps qu'elle prend, son effet sur l'intérêt du joueur (une
    /// ligne de DYN_manifestation_interet une fois faite)
    /// </summary>
    public class ManifestationInteret
    {
        protected int _id;
        protected int _idJoueur;
        protected int _idEquipe;
        protected DateTime _dateAction;
        protected byte _typeManifestation;
        protected byte _dureeEnHeures;
        protected int _cout;
        protected byte _orientationSujetConversation;
        protected byte _informationsComplementaires;
        protected short _effet;
        protected string _reponseDuJoueur;

        /// <param name="type_manifestation">la sorte de démarche (3 appel, 5 visite du coach, 6 visite des infrastructures)</param>
        /// <param name="duree_en_heures">le temps que la démarche prend sur la semaine</param>
        /// <param name="cout">ce que la démarche coûte au club</param>
        public ManifestationInteret(int id_joueur, int id_equipe, DateTime date, byte type_manifestation, byte duree_en_heures, int cout, byte sujet_conversation, byte information_complementaire)
        {
            _idJoueur = id_joueur;
            _idEquipe = id_equipe;
            _dateAction = date;
            _typeManifestation = type_manifestation;
            _dureeEnHeures = duree_en_heures;
            _cout = cout;
            _orientationSujetConversation = sujet_conversation;
            _informationsComplementaires = information_complementaire;
            _reponseDuJoueur = "";
        }

        /// <summary>Lit une ligne de DYN_manifestation_interet : une démarche déjà faite</summary>
        public ManifestationInteret(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _dateAction = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_action"]));
                _typeManifestation = Convert.ToByte(r["type_manifestation"]);
                _dureeEnHeures = Convert.ToByte(r["duree_heures"]);
                _cout = Convert.ToInt32(r["cout"]);
                _orientationSujetConversation = Convert.ToByte(r["sujet_conversation"]);
                _informationsComplementaires = Convert.ToByte(r["information_complementaire"]);
                _effet = Convert.ToInt16(r["effet"]);
                _reponseDuJoueur = "";
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// L'effet de la démarche quand l'équipe est dirigée par le joueur humain. Une démarche lue
        /// en base a déjà eu son effet, calculé quand elle a été faite : il reste tel quel.
        /// </summary>
        public virtual void CalculerEffetManifestationInteret()
        {
        }

        /// <summary>
        /// L'effet de la démarche quand l'équipe est dirigée par l'ordinateur : l'influence de la
        /// renommée du club, que chaque sorte de démarche module
        /// </summary>
        public virtual void SimulerLEffetDeLaManifestation(EquipeClub equipe)
        {
            _effet = RechercherInfluenceDeLaRenommee(equipe);
        }

        /// <summary>
        /// Ce que la renommée du club (sur 100) ajoute à l'effet : 4 au-delà de 80, 3 au-delà de 60,
        /// 2 au-delà de 40, 1 au-delà de 20, sinon rien
        /// </summary>
        protected short RechercherInfluenceDeLaRenommee(EquipeClub equipe)
        {
            float renommee = equipe.Renomee;
            if (renommee > 80) return 4;
            if (renommee > 60) return 3;
            if (renommee > 40) return 2;
            if (renommee > 20) return 1;
            return 0;
        }

        public int Id { get { return _id; } set { _id = value; } }
        public int IdJoueur { get { return _idJoueur; } }
        public int IdEquipe { get { return _idEquipe; } }
        public DateTime DateAction { get { return _dateAction; } }
        public byte TypeManifestation { get { return _typeManifestation; } }

        /// <summary>Le temps que la démarche prend sur les heures de la semaine</summary>
        public byte DureeEnHeures { get { return _dureeEnHeures; } }

        public int CoutEnEuros { get { return _cout; } }
        public byte OrientationSujetConversation { get { return _orientationSujetConversation; } }
        public byte InformationsComplementaires { get { return _informationsComplementaires; } }

        /// <summary>Ce que la démarche ajoute (ou retire) à l'intérêt du joueur</summary>
        public short Effet { get { return _effet; } }

        /// <summary>Ce que le joueur a répondu</summary>
        public string ReponseDuJoueur { get { return _reponseDuJoueur; } }
    }
}
