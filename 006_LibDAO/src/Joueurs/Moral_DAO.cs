/*
 * Reads and writes morale factors in DYN_facteur_moral and the form and fatigue columns of
 * DYN_joueur, using the query helpers Lire, Scalaire, Executer and P imported from
 * Requete_Paires_DAO<Moral_DAO>. A factor's Id decides whether it is inserted or updated. An
 * insert writes the new row id back into the object, so later persist or delete calls reach the
 * same row. Form and fatigue are written either for one player or for every player row that shares
 * a team id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Joueurs.Morals;
using static LibDAO.Requete_Paires_DAO<LibDAO.Joueurs.Moral_DAO>;

namespace LibDAO.Joueurs
{
	/// <summary>
	/// Le moral des joueurs : ses facteurs (DYN_facteur_moral), et la forme et la fatigue des\njoueurs d'une équipe (DYN_joueur)
	/// </summary>
	public class Moral_DAO
	{
		private const string nomClasse = "Moral_DAO";

		/// <summary>Tous les facteurs de moral, chacun de sa sorte</summary>
		public static List<FacteurMoral> RechercherTousLesFacteurs()
		{
			List<FacteurMoral> facteurs = new List<FacteurMoral>();
			// Each row is built by FacteurMoral.InstancierFacteurMoral and appended in id order;
			// an empty table gives an empty list.
			Lire("SELECT * FROM DYN_facteur_moral ORDER BY id", r => facteurs.Add(FacteurMoral.InstancierFacteurMoral(r)));
			return facteurs;
		}

		/// <summary>Ajoute le facteur s'il n'est pas encore en base (il prend alors son id), sinon le met à jour</summary>
		public static void PersisterFacteurMoral(FacteurMoral facteur)
		{
			// One parameter set serves both statements: the insert ignores @id and the update uses
			// it in its WHERE clause. Each date is stored as a seconds count from DateMetier, and
			// a null complement is stored as an empty string.
			KeyValuePair<string, object>[] valeurs = { P("@id", facteur.Id), P("@id_joueur", facteur.IdJoueur), P("@signe", facteur.SigneFacteur), P("@type", facteur.TypeFacteur),
				P("@valeur", facteur.ValeurFacteur), P("@iteration", facteur.Iteration), P("@date_debut", DateMetier.RechercherNombreSecondesDansLaDate(facteur.DateDebut)),
				P("@date_derniere_iteration", DateMetier.RechercherNombreSecondesDansLaDate(facteur.DateDerniereIteration)), P("@date_fin", DateMetier.RechercherNombreSecondesDansLaDate(facteur.DateFin)),
				P("@date_dernier_mail", DateMetier.RechercherNombreSecondesDansLaDate(facteur.DateDernierMail)), P("@competition", facteur.IdCompetitionAssociee),
				P("@equipe", facteur.IdEquipeAssociee), P("@joueur", facteur.IdJoueurAssocie), P("@coach", facteur.IdCoachAssocie), P("@complement", facteur.ComplementFacteur ?? ""),
				P("@phase", facteur.IndexPhaseAssociee) };
			// Id 0 marks a factor that is not yet stored. Example: a new factor with Id 0 is
			// inserted; if SQLite gives it row id 12, facteur.Id becomes 12 and the next call
			// updates row 12.
			if (facteur.Id == 0)
			{
				// The insert and SELECT last_insert_rowid() run as one scalar command, so the
				// value returned is the id of the row just inserted.
				facteur.Id = Convert.ToInt32(Scalaire("INSERT INTO DYN_facteur_moral (id_joueur, signe_facteur, type_facteur, valeur, iteration, date_debut, date_derniere_iteration, date_fin," +
					" date_dernier_mail, id_competition_associee, id_equipe_associee, id_joueur_associe, id_coach_associe, complement_associe, index_phase_associee)" +
					" VALUES (@id_joueur, @signe, @type, @valeur, @iteration, @date_debut, @date_derniere_iteration, @date_fin, @date_dernier_mail, @competition, @equipe, @joueur, @coach, @complement, @phase);" +
					" SELECT last_insert_rowid()", valeurs));
			}
			else
			{
				// Every column is overwritten from the object; an Id that matches no row changes
				// nothing.
				Executer("UPDATE DYN_facteur_moral SET id_joueur = @id_joueur, signe_facteur = @signe, type_facteur = @type, valeur = @valeur, iteration = @iteration, date_debut = @date_debut," +
					" date_derniere_iteration = @date_derniere_iteration, date_fin = @date_fin, date_dernier_mail = @date_dernier_mail, id_competition_associee = @competition," +
					" id_equipe_associee = @equipe, id_joueur_associe = @joueur, id_coach_associe = @coach, complement_associe = @complement, index_phase_associee = @phase WHERE id = @id", valeurs);
			}
		}

		public static void SupprimerFacteurMoral(FacteurMoral facteur)
		{
			Executer("DELETE FROM DYN_facteur_moral WHERE id = @id", P("@id", facteur.Id));
		}

		/// <summary>
		/// Issues one DELETE per factor, in list order; an empty list does nothing.
		/// </summary>
		public static void SupprimerFacteursMoral(List<FacteurMoral> facteurs)
		{
			foreach (FacteurMoral facteur in facteurs)
				SupprimerFacteurMoral(facteur);
		}

		public static void ModifierFormeEtFatigueJoueur(int id_joueur, double fatigue, double forme)
		{
			// Parameters are matched by name, so the order in which they are passed does not
			// matter.
			Executer("UPDATE DYN_joueur SET forme = @forme, fatigue = @fatigue WHERE joueur_id = @id_joueur", P("@id_joueur", id_joueur), P("@forme", forme), P("@fatigue", fatigue));
		}

		/// <summary>Tous les joueurs de l'équipe prennent cette forme</summary>
		public static void ModifierFormeEquipe(Equipe equipe, double forme)
		{
			// Applies to every DYN_joueur row with this team_id, whatever each player's current
			// form.
			Executer("UPDATE DYN_joueur SET forme = @forme WHERE team_id = @id_equipe", P("@id_equipe", equipe.IdEquipe), P("@forme", forme));
		}

		/// <summary>Tous les joueurs de l'équipe prennent cette fatigue</summary>
		public static void ModifierFatigueEquipe(Equipe equipe, double fatigue)
		{
			Executer("UPDATE DYN_joueur SET fatigue = @fatigue WHERE team_id = @id_equipe", P("@id_equipe", equipe.IdEquipe), P("@fatigue", fatigue));
		}
	}
}
