using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibMETIER.Dates;
using LibMETIER.Messagerie;
using static LibDAO.Requete_DAO<LibDAO.Messagerie_DAO>;

namespace LibDAO
{
	/// <summary>
	/// La messagerie du joueur (DYN_email). Le type d'un email dit sa nature : à partir de 10000 il attend une
	/// réponse du joueur et bloque la simulation jusque-là (MessageEmailBloquant), de 5000 à 9999 il est important
	/// et l'arrête tant qu'il n'est pas lu (MessageEmailImportant)
	/// </summary>
	public class Messagerie_DAO
	{
		private const string nomClasse = "Messagerie_DAO";

		public const int TYPE_EMAIL_BLOQUANT = 10000;
		public const int TYPE_EMAIL_IMPORTANT = 5000;

		#region ACQUISITION

		/// <summary>Recherche un email (null s'il n'existe pas)</summary>
		public static MessageEmail RechercherEmailParId(int id)
		{
			return RechercherEmails("id = @id", "RechercherEmailParId", new SQLiteParameter("@id", id)).FirstOrDefault();
		}

		/// <summary>Recherche tous les emails, du plus récent au plus ancien</summary>
		public static List<MessageEmail> RechercherTousLesEmails()
		{
			return RechercherEmails("1 = 1", "RechercherTousLesEmails");
		}

		/// <summary>Recherche les emails d'un type dont la deuxième information vaut info2</summary>
		public static List<MessageEmail> RechercherLesMessagesParTypeEtInfo2(int type, int info2)
		{
			return RechercherEmails("type = @type AND info2 = @info2", "RechercherLesMessagesParTypeEtInfo2", new SQLiteParameter("@type", type), new SQLiteParameter("@info2", info2));
		}

		/// <summary>
		/// Recherche les emails qui arrêtent la simulation : les bloquants sans réponse et/ou les importants non lus
		/// </summary>
		public static List<MessageEmail> RechercherLesMessagesQuiStoppentLaSimulation(bool inclure_bloquants, bool inclure_importants)
		{
			List<string> conditions = new List<string>();
			if (inclure_bloquants)
			{
				conditions.Add("(type >= @bloquant AND interaction = 0)");
			}
			if (inclure_importants)
			{
				conditions.Add("(type >= @important AND type < @bloquant AND lu = 0)");
			}
			if (conditions.Count == 0)
			{
				return new List<MessageEmail>();
			}
			return RechercherEmails(string.Join(" OR ", conditions), "RechercherLesMessagesQuiStoppentLaSimulation",
				new SQLiteParameter("@bloquant", TYPE_EMAIL_BLOQUANT), new SQLiteParameter("@important", TYPE_EMAIL_IMPORTANT));
		}

		/// <summary>Le nombre d'emails bloquants qui attendent une réponse</summary>
		public static int RechercherLeNombreDeMessagesQuiBloquentLaSimulation()
		{
			return RechercherLesMessagesQuiStoppentLaSimulation(true, false).Count;
		}

		private static List<MessageEmail> RechercherEmails(string condition, string methode, params SQLiteParameter[] parametres)
		{
			return Lire("SELECT * FROM DYN_email WHERE " + condition + " ORDER BY date DESC, id DESC", reader =>
			{
				int type = Convert.ToInt32(reader["type"]);
				if (type >= TYPE_EMAIL_BLOQUANT)
				{
					return new MessageEmailBloquant(reader);
				}
				else if (type >= TYPE_EMAIL_IMPORTANT)
				{
					return new MessageEmailImportant(reader);
				}
				else
				{
					return new MessageEmail(reader);
				}
			}, methode, parametres);
		}

		#endregion ACQUISITION

		#region EDITION

		/// <summary>Envoie un email au joueur : il arrive non lu et sans réponse</summary>
		public void envoyerEmail(DateTime date, string auteur, string sujet, short type, string info_complet, int info2, int info3, int info4, int info5, int info6, int info7, int info8 = 0, int info9 = 0)
		{
			Executer("INSERT INTO DYN_email (sujet, auteur, type, date, lu, info_complet, info2, info3, info4, info5, info6, info7, info8, info9, interaction) "
				+ "VALUES (@sujet, @auteur, @type, @date, 0, @info_complet, @info2, @info3, @info4, @info5, @info6, @info7, @info8, @info9, 0)", "envoyerEmail",
				new SQLiteParameter("@sujet", sujet), new SQLiteParameter("@auteur", auteur), new SQLiteParameter("@type", type),
				new SQLiteParameter("@date", DateMetier.RechercherNombreSecondesDansLaDate(date)), new SQLiteParameter("@info_complet", info_complet),
				new SQLiteParameter("@info2", info2), new SQLiteParameter("@info3", info3), new SQLiteParameter("@info4", info4), new SQLiteParameter("@info5", info5),
				new SQLiteParameter("@info6", info6), new SQLiteParameter("@info7", info7), new SQLiteParameter("@info8", info8), new SQLiteParameter("@info9", info9));
		}

		/// <summary>Marque un email lu (1) ou non lu (0)</summary>
		public void UpdateLuEmail(int id, byte valeur)
		{
			Executer("UPDATE DYN_email SET lu = @lu WHERE id = @id", "UpdateLuEmail", new SQLiteParameter("@id", id), new SQLiteParameter("@lu", valeur));
		}

		/// <summary>Marque la réponse du joueur à un email</summary>
		public void UpdateInteractionEmail(int id, bool valeur)
		{
			Executer("UPDATE DYN_email SET interaction = @interaction WHERE id = @id", "UpdateInteractionEmail", new SQLiteParameter("@id", id), new SQLiteParameter("@interaction", valeur));
		}

		/// <summary>Réécrit les informations d'un email</summary>
		public static void UpdateArgsEmail(MessageEmail message)
		{
			Executer("UPDATE DYN_email SET info_complet = @info_complet, info2 = @info2, info3 = @info3, info4 = @info4, info5 = @info5, info6 = @info6, "
				+ "info7 = @info7, info8 = @info8, info9 = @info9 WHERE id = @id", "UpdateArgsEmail",
				new SQLiteParameter("@id", message.Id), new SQLiteParameter("@info_complet", message.InfoComplet),
				new SQLiteParameter("@info2", message.Info2), new SQLiteParameter("@info3", message.Info3), new SQLiteParameter("@info4", message.Info4),
				new SQLiteParameter("@info5", message.Info5), new SQLiteParameter("@info6", message.Info6), new SQLiteParameter("@info7", message.Info7),
				new SQLiteParameter("@info8", message.Info8), new SQLiteParameter("@info9", message.Info9));
		}

		/// <summary>Supprime les emails arrivés avant une date</summary>
		public void supprimerEmails(DateTime date)
		{
			Executer("DELETE FROM DYN_email WHERE date < @date", "supprimerEmails", new SQLiteParameter("@date", DateMetier.RechercherNombreSecondesDansLaDate(date)));
		}

		/// <summary>Supprime des emails</summary>
		public static void SupprimerEmails(List<MessageEmail> emails)
		{
			if (emails.Count > 0)
			{
				List<SQLiteParameter> p = new List<SQLiteParameter>();
				Executer("DELETE FROM DYN_email WHERE id IN (" + Requete_DAO.ParametresIn("id", emails.Select(u => u.Id), (n, v) => p.Add(new SQLiteParameter(n, v))) + ")", "SupprimerEmails", p.ToArray());
			}
		}

		public static void SupprimerEmailParId(int id)
		{
			Executer("DELETE FROM DYN_email WHERE id = @id", "SupprimerEmailParId", new SQLiteParameter("@id", id));
		}

		public static void SupprimerEmailsParType(int type)
		{
			Executer("DELETE FROM DYN_email WHERE type = @type", "SupprimerEmailsParType", new SQLiteParameter("@type", type));
		}

		/// <summary>Supprime les emails d'un type dont le texte d'information vaut info_complet</summary>
		public static void SupprimerEmailsParType(int type, string info_complet)
		{
			Executer("DELETE FROM DYN_email WHERE type = @type AND info_complet = @info_complet", "SupprimerEmailsParType",
				new SQLiteParameter("@type", type), new SQLiteParameter("@info_complet", info_complet));
		}

		#endregion EDITION
	}
}
