using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Contrats;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_Paires_DAO<LibDAO.Contrats.Transfert_DAO>;

namespace LibDAO.Contrats
{
	/// <summary>
	/// Les offres de transfert (DYN_transfert). Une offre est en cours tant que le joueur n'a pas
	/// changé d'équipe ; ensuite elle est validée et reste comme un ancien transfert.
	/// </summary>
	public class Transfert_DAO
	{
		private const string nomClasse = "Transfert_DAO";

		#region ACQUISITION

		/// <summary>Recherche l'offre de transfert de cet id (null s'il n'y en a pas)</summary>
		public static Transfert RechercheObjetTransfertById(int id_transfert)
		{
			return Rechercher("id = @id", P("@id", id_transfert)).FirstOrDefault();
		}

		/// <summary>Recherche les offres en cours pour le joueur qui en sont à cet état</summary>
		public static List<Transfert> RechercheObjetTransfertByIdJoueurEtAccepte(int id_joueur, byte accepte)
		{
			return Rechercher("id_joueur = @id_joueur AND accepte = @accepte AND valide = 0", P("@id_joueur", id_joueur), P("@accepte", accepte));
		}

		/// <summary>Recherche l'offre en cours que cette équipe a faite pour le joueur</summary>
		public static Transfert RechercheTransfertEnCoursByIdjEtEmisParIdt(int id_joueur, int id_equipe)
		{
			return Rechercher("id_joueur = @id_joueur AND idt_emission = @id_equipe AND valide = 0", P("@id_joueur", id_joueur), P("@id_equipe", id_equipe)).FirstOrDefault();
		}

		/// <summary>Recherche l'offre en cours que cette équipe a reçue pour le joueur</summary>
		public static Transfert RechercheTransfertEnCoursByIdjEtRecuParIdt(int id_joueur, int id_equipe)
		{
			return Rechercher("id_joueur = @id_joueur AND idt_reception = @id_equipe AND valide = 0", P("@id_joueur", id_joueur), P("@id_equipe", id_equipe)).FirstOrDefault();
		}

		/// <summary>Recherche les offres en cours que l'équipe a reçues</summary>
		public static List<Transfert> RechercherToutesLesOffresDeTransfertRecuesParLEquipe(int id_equipe)
		{
			return Rechercher("idt_reception = @id_equipe AND valide = 0", P("@id_equipe", id_equipe));
		}

		/// <summary>Recherche les offres en cours que l'équipe a envoyées</summary>
		public static List<Transfert> RechercherToutesLesOffresDeTransfertEnvoyeesParLEquipe(int id_equipe)
		{
			return Rechercher("idt_emission = @id_equipe AND valide = 0", P("@id_equipe", id_equipe));
		}

		#endregion ACQUISITION

		#region EDITION

		/// <summary>Ajoute l'offre si elle n'est pas encore en base (elle prend alors son id), sinon la met à jour</summary>
		public static void UpdateInsertObjetTransfert(Transfert transfert)
		{
			object id = Scalaire(transfert.Id == 0
				? "INSERT INTO DYN_transfert (id_joueur, idt_emission, idt_reception, montant, accepte, date, valide) VALUES (@id_joueur, @idt_emission, @idt_reception, @montant, @accepte, @date, 0); SELECT last_insert_rowid()"
				: "UPDATE DYN_transfert SET id_joueur = @id_joueur, idt_emission = @idt_emission, idt_reception = @idt_reception, montant = @montant, accepte = @accepte, date = @date WHERE id = @id",
				P("@id", transfert.Id), P("@id_joueur", transfert.Id_Joueur), P("@idt_emission", transfert.Idt_Emission), P("@idt_reception", transfert.Idt_Reception),
				P("@montant", transfert.Montant), P("@accepte", transfert.Accepte), P("@date", DateMetier.RechercherNombreSecondesDansLaDate(transfert.Date)));
			if (transfert.Id == 0)
				transfert.Id = Convert.ToInt32(id);
		}

		/// <summary>Valide le transfert : le joueur a changé d'équipe, l'offre devient un ancien transfert</summary>
		public static void ValiderUnTransfert(int id_transfert)
		{
			Executer("UPDATE DYN_transfert SET valide = 1 WHERE id = @id", P("@id", id_transfert));
		}

		#endregion EDITION

		#region SUPPRESSION

		public static void SupprimerTransfertParId(int id_transfert)
		{
			Executer("DELETE FROM DYN_transfert WHERE id = @id", P("@id", id_transfert));
		}

		/// <summary>Supprime toutes les offres en cours pour le joueur ; les anciens transferts restent</summary>
		public static void DeleteAllTransfertExceptAncienByIdJoueur(int id_joueur)
		{
			Executer("DELETE FROM DYN_transfert WHERE id_joueur = @id_joueur AND valide = 0", P("@id_joueur", id_joueur));
		}

		/// <summary>Supprime les offres en cours que cette équipe a faites pour le joueur ; les anciens transferts restent</summary>
		public static void DeleteAllTransfertExceptAncienByIdJoueur(int id_joueur, int id_equipe)
		{
			Executer("DELETE FROM DYN_transfert WHERE id_joueur = @id_joueur AND idt_emission = @id_equipe AND valide = 0", P("@id_joueur", id_joueur), P("@id_equipe", id_equipe));
		}

		/// <summary>Supprime les offres en cours que cette équipe a faites pour le joueur</summary>
		public static void DeleteTranfertByIdJIdtEnCours(int id_joueur, int id_equipe)
		{
			DeleteAllTransfertExceptAncienByIdJoueur(id_joueur, id_equipe);
		}

		#endregion SUPPRESSION

		#region OUTILS

		private static List<Transfert> Rechercher(string condition, params KeyValuePair<string, object>[] parametres)
		{
			List<Transfert> transferts = new List<Transfert>();
			Lire("SELECT * FROM DYN_transfert WHERE " + condition + " ORDER BY id", r => transferts.Add(new Transfert(r)), parametres);
			return transferts;
		}

		#endregion OUTILS
	}
}
