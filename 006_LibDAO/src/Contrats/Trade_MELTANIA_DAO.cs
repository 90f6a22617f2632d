/*
 * Saves a MELTANIA trade as one DYN_trade row plus one DYN_trade_element row per element, and
 * reads it back the same way. AjouterTrade picks the trade id itself and writes it into the trade
 * and into each element before inserting them. RechercherTradeParId builds each element with the
 * trade's Idt1. ModifierEtatTrade writes only etat and accepte_idt1.
 */
using System;
using LibBDD;
using LibMETIER.Competitions.MELTANIA;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_Paires_DAO<LibDAO.Contrats.Trade_MELTANIA_DAO>;

namespace LibDAO.Contrats
{
	/// <summary>
	/// Les échanges de joueurs du championnat MELTANIA (DYN_trade) et ce que chaque équipe y donne
	/// (DYN_trade_element)
	/// </summary>
	public class Trade_MELTANIA_DAO
	{
		private const string nomClasse = "Trade_MELTANIA_DAO";

		/// <summary>Enregistre un nouvel échange et ses éléments ; l'échange reçoit son id</summary>
		public static void AjouterTrade(Trade_MELTANIA trade)
		{
			try
			{
				// The next id is the highest id plus one, or 1 on an empty table; with ids up to 7
				// the trade gets 8.
				trade.Id = Convert.ToInt32(Scalaire("SELECT IFNULL(MAX(id), 0) + 1 FROM DYN_trade"));
				Executer("INSERT INTO DYN_trade (id, id_besoin, date, idt1, idt2, idt3, etat, accepte_idt1) VALUES (@id, @id_besoin, @date, @idt1, @idt2, @idt3, @etat, @accepte_idt1)",
					P("@id", trade.Id), P("@id_besoin", trade.IdBesoin), P("@date", DateMetier.RechercherNombreSecondesDansLaDate(trade.Date)),
					P("@idt1", trade.Idt1), P("@idt2", trade.Idt2), P("@idt3", trade.Idt3), P("@etat", trade.Etat), P("@accepte_idt1", trade.Accepte_idt1));
				// Elements are inserted one by one after the trade row; on failure the exception
				// is only logged, so rows already written stay.
				foreach (ElementTrade_MELTANIA element in trade.ListeJoueurs)
				{
					element.IdTrade = trade.Id;
					Executer("INSERT INTO DYN_trade_element (id_trade, idj, id_draft, idt_emet, idt_recep) VALUES (@id, @idj, @id_draft, @idt_emet, @idt_recep)",
						P("@id", trade.Id), P("@idj", element.Idj), P("@id_draft", element.IdDraft), P("@idt_emet", element.IdtEmet), P("@idt_recep", element.IdtRecep));
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		/// <summary>L'échange de cet id avec ses éléments (null s'il n'existe pas)</summary>
		public static Trade_MELTANIA RechercherTradeParId(int id_trade)
		{
			Trade_MELTANIA trade = null;
			Lire("SELECT * FROM DYN_trade WHERE id = @id", r => trade = new Trade_MELTANIA(r), P("@id", id_trade));
			// Elements are read only when the trade row was found, so an unknown id returns null.
			if (trade != null)
				Lire("SELECT * FROM DYN_trade_element WHERE id_trade = @id", r => trade.ListeJoueurs.Add(new ElementTrade_MELTANIA(r, trade.Idt1)), P("@id", id_trade));
			return trade;
		}

		/// <summary>Enregistre l'état de l'échange</summary>
		public static void ModifierEtatTrade(Trade_MELTANIA trade)
		{
			// Only the state changes; the teams and elements stay as they were inserted.
			Executer("UPDATE DYN_trade SET etat = @etat, accepte_idt1 = @accepte_idt1 WHERE id = @id",
				P("@etat", trade.Etat), P("@accepte_idt1", trade.Accepte_idt1), P("@id", trade.Id));
		}
	}
}
