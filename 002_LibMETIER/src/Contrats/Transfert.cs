using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Contrats
{
    /// <summary>
    /// Une offre de transfert : l'équipe qui l'émet veut acheter le joueur à l'équipe qui la reçoit,
    /// pour un montant (une ligne de DYN_transfert)
    /// </summary>
    [Serializable]
    public class Transfert
    {
        private int _id;
        private int _idJoueur;
        private int _idtEmission;
        private int _idtReception;
        private int _montant;
        private byte _accepte;
        private DateTime _date;

        public Transfert()
        {
        }

        public Transfert(int id_joueur, int idt_emission, int idt_reception, int montant, DateTime date)
        {
            _idJoueur = id_joueur;
            _idtEmission = idt_emission;
            _idtReception = idt_reception;
            _montant = montant;
            _date = date;
        }

        /// <summary>Lit une ligne de DYN_transfert</summary>
        public Transfert(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _idtEmission = Convert.ToInt32(r["idt_emission"]);
                _idtReception = Convert.ToInt32(r["idt_reception"]);
                _montant = Convert.ToInt32(r["montant"]);
                _accepte = Convert.ToByte(r["accepte"]);
                _date = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Pour trier les offres de la plus forte à la plus faible
        /// </summary>
        public static int TrierTransfertsParMontantDesc(Transfert a, Transfert b)
        {
            return b.Montant.CompareTo(a.Montant);
        }

        /// <summary>L'id de l'offre (0 tant qu'elle n'est pas en base)</summary>
        public int Id { get { return _id; } set { _id = value; } }
        public int Id_Joueur { get { return _idJoueur; } set { _idJoueur = value; } }

        /// <summary>L'équipe qui fait l'offre (l'acheteur)</summary>
        public int Idt_Emission { get { return _idtEmission; } set { _idtEmission = value; } }

        /// <summary>L'équipe qui reçoit l'offre (le club du joueur)</summary>
        public int Idt_Reception { get { return _idtReception; } set { _idtReception = value; } }

        public int Montant { get { return _montant; } set { _montant = value; } }

        /// <summary>
        /// 0 : l'offre attend la réponse du club ; ensuite 1 quand le club l'a acceptée, plus un
        /// à chaque refus du joueur ; à 4 tout est refusé
        /// </summary>
        public byte Accepte { get { return _accepte; } set { _accepte = value; } }

        /// <summary>La date de l'offre</summary>
        public DateTime Date { get { return _date; } set { _date = value; } }

        /// <summary>
        /// Pourquoi le club a refusé l'offre (0 : pas refusée, 1 : montant sous la valeur du
        /// joueur, 2 : pas assez au-dessus) ; pas gardé en base
        /// </summary>
        public byte raison_refus;
    }
}
