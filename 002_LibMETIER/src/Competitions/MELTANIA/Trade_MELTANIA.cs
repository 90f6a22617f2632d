using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.MELTANIA
{
    /// <summary>
    /// Un échange de joueurs entre équipes du championnat MELTANIA (une ligne de DYN_trade et ses
    /// éléments dans DYN_trade_element) : l'équipe qui le propose (Idt1), celle à qui elle le
    /// propose (Idt2), une troisième parfois (Idt3), et les joueurs et choix de draft que chacune
    /// donne à une autre
    /// </summary>
    public class Trade_MELTANIA
    {
        public Trade_MELTANIA()
        {
            ListeJoueurs = new List<ElementTrade_MELTANIA>();
        }

        /// <summary>L'échange lu dans une ligne de DYN_trade (ses éléments à ajouter)</summary>
        public Trade_MELTANIA(SQLiteDataReader r) : this()
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                IdBesoin = Convert.ToInt32(r["id_besoin"]);
                Date = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
                Idt1 = Convert.ToInt32(r["idt1"]);
                Idt2 = Convert.ToInt32(r["idt2"]);
                Idt3 = Convert.ToInt32(r["idt3"]);
                Etat = Convert.ToByte(r["etat"]);
                Accepte_idt1 = Convert.ToByte(r["accepte_idt1"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; set; }

        /// <summary>
        /// Le besoin en joueur de l'équipe auquel l'échange répond
        /// </summary>
        public int IdBesoin { get; set; }

        /// <summary>Le jour où l'échange est proposé</summary>
        public DateTime Date { get; set; }

        /// <summary>L'équipe qui propose l'échange</summary>
        public int Idt1 { get; set; }

        /// <summary>L'équipe à qui l'échange est proposé</summary>
        public int Idt2 { get; set; }

        /// <summary>La troisième équipe d'un échange à trois, 0 sinon</summary>
        public int Idt3 { get; set; }

        /// <summary>L'état de l'échange (EnumTrade_MELTANIA)</summary>
        public byte Etat { get; set; }

        /// <summary>Où en est l'équipe qui propose l'échange</summary>
        public byte Accepte_idt1 { get; set; }

        /// <summary>Les joueurs et choix de draft échangés</summary>
        public List<ElementTrade_MELTANIA> ListeJoueurs { get; set; }

        /// <summary>L'équipe idt_emet donne le joueur idj à l'équipe idt_recep</summary>
        public void AjouterJoueur(int idj, int idt_emet, int idt_recep)
        {
            ListeJoueurs.Add(new ElementTrade_MELTANIA(Id, idj, 0, idt_emet, idt_recep, Idt1));
        }

        /// <summary>L'équipe idt_emet donne le choix de draft id_draft à l'équipe idt_recep</summary>
        public void AjouterDraft(int id_draft, int idt_emet, int idt_recep)
        {
            ListeJoueurs.Add(new ElementTrade_MELTANIA(Id, 0, id_draft, idt_emet, idt_recep, Idt1));
        }
    }
}
