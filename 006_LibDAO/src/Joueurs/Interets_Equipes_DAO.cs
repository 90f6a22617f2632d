/*
 * Manages two tables: team interest in players (DYN_joueur_interet) and the actions the user's
 * team took toward a player (DYN_manifestation_interet). Interest reads go through
 * RechercherInterets, which wraps a WHERE condition in a SELECT ordered by id. The list overload
 * builds its IN list with Requete_DAO.ParametresIn. Saving an interest inserts it and writes back
 * the new rowid when Id is 0, and updates it otherwise. Actions are always inserted, and they also
 * store the week and year so the weekly hours can be summed. Dates are stored as seconds from
 * DateMetier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Dates;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.ManifestationInterets;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_Paires_DAO<LibDAO.Joueurs.Interets_Equipes_DAO>;

namespace LibDAO.Joueurs
{
	/// <summary>
	/// L'intérêt des équipes pour les joueurs (DYN_joueur_interet) et les démarches que l'équipe de\nl'utilisateur a faites envers eux (DYN_manifestation_interet)
	/// </summary>
	public class Interets_Equipes_DAO
	{
		private const string nomClasse = "Interets_Equipes_DAO";

		#region INTERETS

		public static List<JoueurInteret> RechercherTousLesInteretsDUnJoueur(int id_joueur)
		{
			return RechercherInterets("id_joueur = @id_joueur", P("@id_joueur", id_joueur));
		}

		public static List<JoueurInteret> RechercherTousLesInterets()
		{
			// The condition is always true, so the shared helper's WHERE stays valid and every row
			// is returned.
			return RechercherInterets("1 = 1");
		}

		/// <summary>Les intérêts de ces équipes</summary>
		public static List<JoueurInteret> RechercherTousLesInterets(List<EquipeClub> equipes)
		{
			// A null or empty team list returns an empty list without running a query.
			if (equipes == null || equipes.Count == 0)
				return new List<JoueurInteret>();
			List<KeyValuePair<string, object>> p = new List<KeyValuePair<string, object>>();
			// Team ids are deduplicated, so teams 4, 4 and 9 give two parameters. ParametresIn
			// fills p through its callback. C# evaluates arguments left to right, so p is complete
			// before p.ToArray() runs.
			return RechercherInterets("id_equipe IN (" + Requete_DAO.ParametresIn("e", equipes.Select(u => u.IdEquipe).Distinct(), (n, v) => p.Add(P(n, v))) + ")", p.ToArray());
		}

		/// <summary>Les intérêts de toutes les équipes, rangés par joueur</summary>
		public static Dictionary<int, List<JoueurInteret>> RechercherTousLesInteretsParJoueur()
		{
			// Each player's list keeps the id order of the query. Players with no interest get no
			// key.
			return RechercherTousLesInterets().GroupBy(u => u.IdJoueur).ToDictionary(u => u.Key, u => u.ToList());
		}

		/// <summary>Ajoute l'intérêt s'il n'est pas encore en base (il prend alors son id), sinon le met à jour</summary>
		public static void PersisterInteretJoueur(JoueurInteret interet)
		{
			// The insert and the update share this array. The insert simply leaves @id unused.
			KeyValuePair<string, object>[] valeurs = { P("@id", interet.Id), P("@id_joueur", interet.IdJoueur), P("@id_equipe", interet.IdEquipe), P("@statut", interet.Statut),
				P("@valeur", interet.ValeurInteret), P("@approches", interet.NombreApprochesEquipe), P("@propositions", interet.NombrePropositionsContrat),
				P("@date_fin", DateMetier.RechercherNombreSecondesDansLaDate(interet.DateFin)) };
			// An Id of 0 marks an interest that is not yet in the table.
			if (interet.Id == 0)
			{
				// The insert and last_insert_rowid() run as one command, so the new id is read
				// back. If the scalar were null, Convert.ToInt32 would give 0, and the next save
				// would insert again.
				interet.Id = Convert.ToInt32(Scalaire("INSERT INTO DYN_joueur_interet (id_joueur, id_equipe, statut, valeur_interet, nombre_approches_equipe, nombre_propositions_contrat, date_fin)" +
					" VALUES (@id_joueur, @id_equipe, @statut, @valeur, @approches, @propositions, @date_fin); SELECT last_insert_rowid()", valeurs));
			}
			else
			{
				// Every column is rewritten, including the player and the team.
				Executer("UPDATE DYN_joueur_interet SET id_joueur = @id_joueur, id_equipe = @id_equipe, statut = @statut, valeur_interet = @valeur, nombre_approches_equipe = @approches," +
					" nombre_propositions_contrat = @propositions, date_fin = @date_fin WHERE id = @id", valeurs);
			}
		}

		/// <summary>Supprime les intérêts dont la date de fin est passée (avant ce jour)</summary>
		public static void SupprimerLesInteretsDontLaDateEstTerminee(DateTime date)
		{
			// The comparison is strict, so an interest whose end equals the given date's seconds
			// is kept.
			Executer("DELETE FROM DYN_joueur_interet WHERE date_fin < @date", P("@date", DateMetier.RechercherNombreSecondesDansLaDate(date)));
		}

		#endregion INTERETS

		#region MANIFESTATIONS

		/// <summary>Les démarches que l'équipe a faites envers le joueur</summary>
		public static List<ManifestationInteret> RechercherLesManifestationsDInteretEffectueesACeJoueur(int id_joueur, int id_equipe)
		{
			List<ManifestationInteret> manifestations = new List<ManifestationInteret>();
			// Actions come back from oldest to newest.
			Lire("SELECT * FROM DYN_manifestation_interet WHERE id_joueur = @id_joueur AND id_equipe = @id_equipe ORDER BY date_action", r => manifestations.Add(new ManifestationInteret(r)),
				P("@id_joueur", id_joueur), P("@id_equipe", id_equipe));
			return manifestations;
		}

		/// <summary>Enregistre la démarche, avec la semaine et l'année de sa date</summary>
		public static void PersisterManifestationInteret(ManifestationInteret manifestation)
		{
			// Every call inserts a new row, even when the action already has an Id, and the Id is
			// then overwritten with the new rowid. The week comes from Date_Utils.GetWeekNumber
			// and the year from DateAction.Year. RechercherLeNombreDHEuresUtiliseesCetteSemaine
			// filters on these two columns, so its caller must compute the week the same way.
			manifestation.Id = Convert.ToInt32(Scalaire("INSERT INTO DYN_manifestation_interet (id_joueur, id_equipe, date_action, semaine, annee, type_manifestation, duree_heures, cout," +
				" sujet_conversation, information_complementaire, effet) VALUES (@id_joueur, @id_equipe, @date, @semaine, @annee, @type, @duree, @cout, @sujet, @information, @effet); SELECT last_insert_rowid()",
				P("@id_joueur", manifestation.IdJoueur), P("@id_equipe", manifestation.IdEquipe), P("@date", DateMetier.RechercherNombreSecondesDansLaDate(manifestation.DateAction)),
				P("@semaine", Date_Utils.GetWeekNumber(manifestation.DateAction)), P("@annee", manifestation.DateAction.Year), P("@type", manifestation.TypeManifestation),
				P("@duree", manifestation.DureeEnHeures), P("@cout", manifestation.CoutEnEuros), P("@sujet", manifestation.OrientationSujetConversation),
				P("@information", manifestation.InformationsComplementaires), P("@effet", manifestation.Effet)));
		}

		/// <summary>Les heures que les démarches ont prises cette semaine de cette année</summary>
		public static int RechercherLeNombreDHEuresUtiliseesCetteSemaine(int semaine, int annee)
		{
			// COALESCE turns the empty-week NULL into 0. The total covers all players and all
			// teams that have rows for that week.
			return Convert.ToInt32(Scalaire("SELECT COALESCE(SUM(duree_heures), 0) FROM DYN_manifestation_interet WHERE semaine = @semaine AND annee = @annee", P("@semaine", semaine), P("@annee", annee)));
		}

		#endregion MANIFESTATIONS

		private static List<JoueurInteret> RechercherInterets(string condition, params KeyValuePair<string, object>[] parametres)
		{
			List<JoueurInteret> interets = new List<JoueurInteret>();
			// The condition is pasted into the SQL. Values come only through parametres.
			Lire("SELECT * FROM DYN_joueur_interet WHERE " + condition + " ORDER BY id", r => interets.Add(new JoueurInteret(r)), parametres);
			return interets;
		}
	}
}
