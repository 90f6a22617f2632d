using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    /// <summary>
    /// Un choix de draft : l'équipe qui le détient (idt), celle à qui il a été donné au départ
    /// (idt_initiale), son tour, son année, sa place fixée par la loterie et le joueur choisi
    /// (une ligne de DYN_draft_pick)
    /// </summary>
    public class DraftPick
    {
        public int id;
        public int idt;
        public int tour;
        public int annee;
        /// <summary>La place du choix dans son tour, 0 tant que la loterie ne l'a pas fixée</summary>
        public int position;
        public int idt_initiale;
        /// <summary>Le joueur choisi, 0 tant que la draft n'a pas eu lieu</summary>
        public int joueur_choisi;
        public int id_championnat;

        public DraftPick(int id, int idt, int tour, int annee, int position, int idt_initiale, int joueur_choisi, int id_championnat)
        {
            this.id = id;
            this.idt = idt;
            this.tour = tour;
            this.annee = annee;
            this.position = position;
            this.idt_initiale = idt_initiale;
            this.joueur_choisi = joueur_choisi;
            this.id_championnat = id_championnat;
        }

        public DraftPick(SQLiteDataReader r)
        {
            try
            {
                id = Convert.ToInt32(r["id"]);
                idt = Convert.ToInt32(r["idt"]);
                tour = Convert.ToInt32(r["tour"]);
                annee = Convert.ToInt32(r["annee"]);
                position = Convert.ToInt32(r["position"]);
                idt_initiale = Convert.ToInt32(r["idt_initiale"]);
                joueur_choisi = Convert.ToInt32(r["joueur_choisi"]);
                id_championnat = Convert.ToInt32(r["id_championnat"]);
                IdtTransfert = Convert.ToInt32(r["idt_transfert"]);
                IdtOrigineJoueur = Convert.ToInt32(r["idt_origine_joueur"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// L'équipe où le joueur choisi est transféré
        /// </summary>
        public int IdtTransfert { get; set; }
        /// <summary>
        /// L'équipe où jouait le joueur choisi
        /// </summary>
        public int IdtOrigineJoueur { get; set; }
    }
}
