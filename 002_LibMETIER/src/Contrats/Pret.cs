using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Contrats
{
    /// <summary>
    /// Un prêt : l'équipe qui émet la proposition emprunte le joueur à l'équipe qui la reçoit
    /// (son club) jusqu'à une date de retour (une ligne de DYN_pret)
    /// </summary>
    [Serializable]
    public class Pret
    {
        private int _id;
        private int _idJoueur;
        private int _idtEmission;
        private int _idtReception;
        private DateTime _date;
        private byte _accepte;

        public Pret()
        {
        }

        public Pret(int id_joueur, int idt_emission, int idt_reception, DateTime date)
        {
            _idJoueur = id_joueur;
            _idtEmission = idt_emission;
            _idtReception = idt_reception;
            _date = date;
        }

        /// <summary>Lit une ligne de DYN_pret</summary>
        public Pret(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _idtEmission = Convert.ToInt32(r["idt_emission"]);
                _idtReception = Convert.ToInt32(r["idt_reception"]);
                _date = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
                _accepte = Convert.ToByte(r["accepte"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>L'id du prêt (0 tant qu'il n'est pas en base)</summary>
        public int Id { get { return _id; } set { _id = value; } }
        public int Id_Joueur { get { return _idJoueur; } set { _idJoueur = value; } }

        /// <summary>L'équipe qui emprunte le joueur</summary>
        public int IdtEmission { get { return _idtEmission; } set { _idtEmission = value; } }

        /// <summary>L'équipe qui prête le joueur, où il revient à la fin du prêt</summary>
        public int IdtReception { get { return _idtReception; } set { _idtReception = value; } }

        /// <summary>La date de fin du prêt, quand le joueur revient dans son club</summary>
        public DateTime Date { get { return _date; } set { _date = value; } }

        /// <summary>0 : proposé, 1 : en cours, 2 : terminé</summary>
        public byte Accepte { get { return _accepte; } set { _accepte = value; } }
    }
}
