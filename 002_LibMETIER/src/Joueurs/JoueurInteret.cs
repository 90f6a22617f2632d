using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// L'intérêt d'une équipe pour un joueur : ce qu'il vaut, combien de fois l'équipe l'a approché
    /// ou lui a proposé un contrat, jusqu'à quand il dure (une ligne de DYN_joueur_interet)
    /// </summary>
    [Serializable]
    public class JoueurInteret
    {
        private int _id;
        private int _idJoueur;
        private int _idEquipe;
        private byte _statut;
        private int _valeurInteret;
        private int _nombreApprochesEquipe;
        private int _nombrePropositionsContrat;
        private DateTime _dateFin;

        public JoueurInteret(int id_joueur, int id_equipe, byte statut, int valeur_interet, DateTime date_fin)
        {
            _idJoueur = id_joueur;
            _idEquipe = id_equipe;
            _statut = statut;
            _valeurInteret = valeur_interet;
            _dateFin = date_fin;
        }

        /// <summary>Lit une ligne de DYN_joueur_interet</summary>
        public JoueurInteret(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _statut = Convert.ToByte(r["statut"]);
                _valeurInteret = Convert.ToInt32(r["valeur_interet"]);
                _nombreApprochesEquipe = Convert.ToInt32(r["nombre_approches_equipe"]);
                _nombrePropositionsContrat = Convert.ToInt32(r["nombre_propositions_contrat"]);
                _dateFin = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_fin"]));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>L'id de l'intérêt (0 tant qu'il n'est pas en base)</summary>
        public int Id { get { return _id; } set { _id = value; } }
        public int IdJoueur { get { return _idJoueur; } }
        public int IdEquipe { get { return _idEquipe; } }
        public byte Statut { get { return _statut; } set { _statut = value; } }

        /// <summary>Ce que vaut l'intérêt : chaque manifestation de l'équipe y ajoute son effet</summary>
        public int ValeurInteret { get { return _valeurInteret; } set { _valeurInteret = value; } }

        public int NombreApprochesEquipe { get { return _nombreApprochesEquipe; } set { _nombreApprochesEquipe = value; } }
        public int NombrePropositionsContrat { get { return _nombrePropositionsContrat; } set { _nombrePropositionsContrat = value; } }

        /// <summary>La date après laquelle l'intérêt disparaît</summary>
        public DateTime DateFin { get { return _dateFin; } set { _dateFin = value; } }
    }
}
