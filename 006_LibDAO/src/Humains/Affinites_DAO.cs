/*
 * Reads, inserts, updates and deletes affinity rows in DYN_affinite through the shared Lire and
 * Executer helpers. A row is identified by four values: the id and type of the entity that likes,
 * and the id and type of the entity that is liked. CLE matches those four values. Parametres binds
 * them together with the kind and value of the affinity. Update and delete therefore reach exactly
 * the rows whose key equals the object's key. The read methods turn each row handed to their
 * callback into an Affinite.
 */
using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Humains;
using LibMETIER.Humains.Affinites;
using static LibDAO.Requete_Paires_DAO<LibDAO.Humains.Affinites_DAO>;

namespace LibDAO.Humains
{
	/// <summary>
	/// Les affinités entre les personnes, les villes et les équipes (DYN_affinite) : une ligne par\nentité qui aime et entité aimée
	/// </summary>
	public class Affinites_DAO
	{
		private const string nomClasse = "Affinites_DAO";

		/// <summary>
		/// The kind and the value of the affinity are not part of this match. An update can
		/// therefore change them and still find the same row.
		/// </summary>
		private const string CLE = "id_entite_qui_aime = @qui AND type_entite_qui_aime = @type_qui AND id_entite_aimee = @aimee AND type_entite_aimee = @type_aimee";

		/// <summary>Toutes les affinités, chacune de sa sorte</summary>
		public static List<Affinite> RechercherToutesLesAffinites()
		{
			List<Affinite> affinites = new List<Affinite>();
			Lire("SELECT * FROM DYN_affinite", r => affinites.Add(Affinite.RetournerUneInstanceDAffinite(r)));
			return affinites;
		}

		/// <summary>Les affinités des joueurs et des coachs pour ce joueur</summary>
		public static List<Affinite> RechercherToutesLesPersonnesQuiAimentCeJoueur(int id_joueur)
		{
			List<Affinite> affinites = new List<Affinite>();
			// The liked entity must be this player with the player type. The entity that likes
			// must be a player or a coach. @type is used for both checks. Rows where a city or a
			// team likes the player are left out.
			Lire("SELECT * FROM DYN_affinite WHERE id_entite_aimee = @id_joueur AND type_entite_aimee = @type AND type_entite_qui_aime IN (@type, @type_coach)",
				r => affinites.Add(Affinite.RetournerUneInstanceDAffinite(r)),
				P("@id_joueur", id_joueur), P("@type", Affinites_CONSTANTES.TYPE_PERSONNE_JOUEUR), P("@type_coach", Affinites_CONSTANTES.TYPE_PERSONNE_COACH));
			return affinites;
		}

		public static void AjouterUneAffinite(Affinite affinite)
		{
			// The six columns take the six values from Parametres, in the same order.
			Executer("INSERT INTO DYN_affinite (id_entite_qui_aime, type_entite_qui_aime, id_entite_aimee, type_entite_aimee, type_affinite, valeur_affinite)" +
				" VALUES (@qui, @type_qui, @aimee, @type_aimee, @type_affinite, @valeur)", Parametres(affinite));
		}

		/// <summary>Enregistre la sorte et la valeur de l'affinité</summary>
		public static void PersisterUneAffinite(Affinite affinite)
		{
			// If no row has these four key values, nothing is changed and no row is created.
			// AjouterUneAffinite must have stored the row first.
			Executer("UPDATE DYN_affinite SET type_affinite = @type_affinite, valeur_affinite = @valeur WHERE " + CLE, Parametres(affinite));
		}

		public static void SupprimerUneAffinite(Affinite affinite)
		{
			// Every row with these four key values is deleted together.
			Executer("DELETE FROM DYN_affinite WHERE " + CLE, Parametres(affinite));
		}

		private static KeyValuePair<string, object>[] Parametres(Affinite a)
		{
			// Insert, update and delete all use this one array. Its parameter names must stay in
			// step with CLE and with the INSERT column list.
			return new[] { P("@qui", a.IdPersonneQuiAime), P("@type_qui", a.TypePersonneQuiAime), P("@aimee", a.IdPersonneAimee), P("@type_aimee", a.TypePersonneAimee),
				P("@type_affinite", a.TypeAffinite), P("@valeur", a.ValeurAffinite) };
		}
	}
}
