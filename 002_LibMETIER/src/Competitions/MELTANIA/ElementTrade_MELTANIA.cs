using System;
using System.Data.SQLite;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.MELTANIA
{
    /// <summary>
    /// Ce qu'une équipe donne à une autre dans un échange (une ligne de DYN_trade_element) : un
    /// joueur (Idj) ou un choix de draft (IdDraft, EstChoix 1)
    /// </summary>
    public class ElementTrade_MELTANIA
    {
        public ElementTrade_MELTANIA(int id_trade, int idj, int id_draft, int idt_emet, int idt_recep, int idt1)
        {
            IdTrade = id_trade;
            Idj = idj;
            IdDraft = id_draft;
            IdtEmet = idt_emet;
            IdtRecep = idt_recep;
            Idt1 = idt1;
        }

        /// <summary>L'élément lu dans une ligne de DYN_trade_element</summary>
        public ElementTrade_MELTANIA(SQLiteDataReader r, int idt1) : this(0, 0, 0, 0, 0, idt1)
        {
            try
            {
                IdTrade = Convert.ToInt32(r["id_trade"]);
                Idj = Convert.ToInt32(r["idj"]);
                IdDraft = Convert.ToInt32(r["id_draft"]);
                IdtEmet = Convert.ToInt32(r["idt_emet"]);
                IdtRecep = Convert.ToInt32(r["idt_recep"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdTrade { get; set; }

        /// <summary>Le joueur échangé, 0 pour un choix de draft</summary>
        public int Idj { get; set; }

        /// <summary>Le choix de draft échangé (DraftPick.id), 0 pour un joueur</summary>
        public int IdDraft { get; set; }

        /// <summary>L'équipe qui donne</summary>
        public int IdtEmet { get; set; }

        /// <summary>L'équipe qui reçoit</summary>
        public int IdtRecep { get; set; }

        /// <summary>L'équipe d'où vient l'élément (celle qui le donne)</summary>
        public int IdtOrigine { get { return IdtEmet; } }

        /// <summary>L'équipe qui propose l'échange</summary>
        public int Idt1 { get; set; }

        /// <summary>1 pour un choix de draft, 0 pour un joueur</summary>
        public byte EstChoix { get { return (byte)(IdDraft > 0 ? 1 : 0); } }

        /// <summary>Le joueur échangé, quand le service l'a retrouvé</summary>
        public Joueur Joueur { get; set; }
    }
}
