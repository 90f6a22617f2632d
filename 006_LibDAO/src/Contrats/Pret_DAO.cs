using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Contrats;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_Paires_DAO<LibDAO.Contrats.Pret_DAO>;

namespace LibDAO.Contrats
{
	/// <summary>
	/// Les prêts de joueurs (DYN_pret) : proposés (accepte 0), en cours (1) ou terminés (2). Les
	/// prêts qui ont eu lieu restent comme anciens prêts.
	/// </summary>
	public class Pret_DAO
	{
		private const string nomClasse = "Pret_DAO";

		private const byte PROPOSE = 0;
		private const byte EN_COURS = 1;

		#region ACQUISITION

		/// <summary>Recherche le prêt de cet id (null s'il n'y en a pas)</summary>
		public static Pret RecherchePretById(int id_pret)
		{
			return Rechercher("id = @id", P("@id", id_pret)).FirstOrDefault();
		}

		/// <summary>Recherche le prêt en cours du joueur (null s'il n'est pas prêté)</summary>
		public static Pret RecherchePretEnCours(int id_joueur)
		{
			return Rechercher("id_joueur = @id_joueur AND accepte = " + EN_COURS, P("@id_joueur", id_joueur)).FirstOrDefault();
		}

		/// <summary>Recherche le prêt en cours du joueur entre lui et cette équipe, qui le prête ou l'emprunte (null s'il n'y en a pas)</summary>
		public static Pret RecherchePretEnCours(int id_joueur, int id_equipe)
		{
			return Rechercher("id_joueur = @id_joueur AND (idt_emission = @id_equipe OR idt_reception = @id_equipe) AND accepte = " + EN_COURS, P("@id_joueur", id_joueur), P("@id_equipe", id_equipe)).FirstOrDefault();
		}

		/// <summary>Recherche la proposition de prêt que cette équipe a faite pour le joueur</summary>
		public static Pret RecherchePropositionPretFaitParEquipe(int id_joueur, int id_equipe)
		{
			return Rechercher("id_joueur = @id_joueur AND idt_emission = @id_equipe AND accepte = " + PROPOSE, P("@id_joueur", id_joueur), P("@id_equipe", id_equipe)).FirstOrDefault();
		}

		/// <summary>Recherche la proposition de prêt que cette équipe a reçue pour le joueur</summary>
		public static Pret RecherchePropositionPretRecueParEquipe(int id_joueur, int id_equipe)
		{
			return Rechercher("id_joueur = @id_joueur AND idt_reception = @id_equipe AND accepte = " + PROPOSE, P("@id_joueur", id_joueur), P("@id_equipe", id_equipe)).FirstOrDefault();
		}

		/// <summary>Recherche les propositions de prêt que l'équipe a reçues</summary>
		public static List<Pret> RechercherToutesLesOffresDePretRecues(int id_equipe)
		{
			return Rechercher("idt_reception = @id_equipe AND accepte = " + PROPOSE, P("@id_equipe", id_equipe));
		}

		/// <summary>Recherche les propositions de prêt que l'équipe a envoyées</summary>
		public static List<Pret> RechercherToutesLesOffresDePretEnvoyees(int id_equipe)
		{
			return Rechercher("idt_emission = @id_equipe AND accepte = " + PROPOSE, P("@id_equipe", id_equipe));
		}

		/// <summary>Recherche toutes les propositions de prêt faites pour le joueur</summary>
		public static List<Pret> RechercheToutesPropositionsDePretByIdJoueur(int id_joueur)
		{
			return Rechercher("id_joueur = @id_joueur AND accepte = " + PROPOSE, P("@id_joueur", id_joueur));
		}

		#endregion ACQUISITION

		#region EDITION

		/// <summary>Ajoute le prêt s'il n'est pas encore en base (il prend alors son id), sinon le met à jour</summary>
		public static void InsertOrupdate(Pret pret)
		{
			object id = Scalaire(pret.Id == 0
				? "INSERT INTO DYN_pret (id_joueur, idt_emission, idt_reception, date, accepte) VALUES (@id_joueur, @idt_emission, @idt_reception, @date, @accepte); SELECT last_insert_rowid()"
				: "UPDATE DYN_pret SET id_joueur = @id_joueur, idt_emission = @idt_emission, idt_reception = @idt_reception, date = @date, accepte = @accepte WHERE id = @id",
				P("@id", pret.Id), P("@id_joueur", pret.Id_Joueur), P("@idt_emission", pret.IdtEmission), P("@idt_reception", pret.IdtReception),
				P("@date", DateMetier.RechercherNombreSecondesDansLaDate(pret.Date)), P("@accepte", pret.Accepte));
			if (pret.Id == 0)
				pret.Id = Convert.ToInt32(id);
		}

		#endregion EDITION

		#region SUPPRESSION

		public static void SupprimerPret(int id_pret)
		{
			Executer("DELETE FROM DYN_pret WHERE id = @id", P("@id", id_pret));
		}

		/// <summary>Supprime toutes les propositions de prêt pour le joueur ; les prêts qui ont eu lieu restent</summary>
		public static void DeleteAllPretExceptAncienByIdJoueur(int id_joueur)
		{
			Executer("DELETE FROM DYN_pret WHERE id_joueur = @id_joueur AND accepte = " + PROPOSE, P("@id_joueur", id_joueur));
		}

		/// <summary>Supprime les propositions de prêt que cette équipe a faites pour le joueur ; les prêts qui ont eu lieu restent</summary>
		public static void DeleteAllPretExceptAncienByIdJoueur(int id_joueur, int id_equipe)
		{
			Executer("DELETE FROM DYN_pret WHERE id_joueur = @id_joueur AND idt_emission = @id_equipe AND accepte = " + PROPOSE, P("@id_joueur", id_joueur), P("@id_equipe", id_equipe));
		}

		#endregion SUPPRESSION

		#region OUTILS

		private static List<Pret> Rechercher(string condition, params KeyValuePair<string, object>[] parametres)
		{
			List<Pret> prets = new List<Pret>();
			Lire("SELECT * FROM DYN_pret WHERE " + condition + " ORDER BY id", r => prets.Add(new Pret(r)), parametres);
			return prets;
		}

		#endregion OUTILS
	}
}
