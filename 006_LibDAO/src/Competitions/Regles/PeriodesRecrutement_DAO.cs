/*
 * Reads and saves recruitment periods in two tables: the dated periods of a season and the
 * theoretical ones that the rules describe. Both saves follow one pattern: an Id of 0 means the
 * row is new and is inserted, and any other Id is updated. The trailing SELECT makes Executer
 * return the id, which is written back into the object, so a new object knows its row afterwards.
 * The dated version converts its dates with Secondes, while the theoretical one stores its date
 * fields as they are, beside their type columns. Both turn the contract lists into column values
 * with the PeriodeRecrutement conversion helpers.
 */
using System;
using System.Collections.Generic;
using LibMETIER.Competitions.Regles;
using static LibDAO.Requete_DAO;

namespace LibDAO.Competitions.Regles
{
	/// <summary>
	/// Les périodes de recrutement des compétitions : datées pour la saison (DYN_periode_recrutement)
	/// ou telles que les règles les décrivent (STA_competition_periodes_recrutement)
	/// </summary>
	public class PeriodesRecrutement_DAO
	{
		/// <summary>
		/// Tags each call to the Requete_DAO helpers, together with the method name.
		/// </summary>
		private const string nomClasse = "PeriodesRecrutement_DAO";

		/// <summary>Les périodes de recrutement de la compétition, dans l'ordre où elles débutent</summary>
		public static List<PeriodeRecrutement> RechercherLesPeriodesDeRecrutement(int id_competition)
		{
			// Periods that open at the same instant come back in id order, so the order is the
			// same at every read.
			return Lire("SELECT * FROM DYN_periode_recrutement WHERE id_competition = @id_competition ORDER BY date_debut_negociations, id", r => new PeriodeRecrutement(r), nomClasse, "RechercherLesPeriodesDeRecrutement",
				P("@id_competition", id_competition));
		}

		/// <summary>Les périodes de recrutement de la compétition telles que ses règles les décrivent</summary>
		public static List<PeriodeRecrutementTheorique> RechercherLesPeriodesDeRecrutementTheoriques(int id_competition)
		{
			// Ordered by id only, unlike the dated periods.
			return Lire("SELECT * FROM STA_competition_periodes_recrutement WHERE id_competition = @id_competition ORDER BY id", r => new PeriodeRecrutementTheorique(r), nomClasse, "RechercherLesPeriodesDeRecrutementTheoriques",
				P("@id_competition", id_competition));
		}

		/// <summary>Les périodes de recrutement dont les négociations s'ouvrent ce jour-là</summary>
		public static List<PeriodeRecrutement> RechercherLesPeriodesDeRecrutementQuiDebutentACetteDate(DateTime date)
		{
			// The window runs from midnight of the given day, included, to the next midnight,
			// excluded, and date.Date drops the time of day from the argument. For a date at
			// 14:30, a period opening at 00:00 or 23:59 that day matches, but one opening at 00:00
			// the next day does not.
			return Lire("SELECT * FROM DYN_periode_recrutement WHERE date_debut_negociations >= @debut AND date_debut_negociations < @fin ORDER BY id", r => new PeriodeRecrutement(r), nomClasse, "RechercherLesPeriodesDeRecrutementQuiDebutentACetteDate",
				P("@debut", Secondes(date.Date)), P("@fin", Secondes(date.Date.AddDays(1))));
		}

		/// <summary>Enregistre la période datée : elle prend l'id que la base lui donne, ou est mise à jour si elle en a déjà un</summary>
		public static void PeristerPeriodeRecrutement(PeriodeRecrutement periode)
		{
			// The SET list of the UPDATE branch; each name must match a parameter passed to
			// Executer below.
			string colonnes = "id_competition = @id_competition, id_periode_theorique = @id_periode_theorique, type_periode = @type_periode, date_debut_negociations = @date_debut_negociations, date_debut_signature = @date_debut_signature, date_fin = @date_fin, limites_contrats_possibles = @limites_contrats_possibles, limites_nb_joueurs = @limites_nb_joueurs, limites_contrats_sans_limites = @limites_contrats_sans_limites, renouvellement_autorise = @renouvellement_autorise, trades_autorises = @trades_autorises, limite_nb_joueurs_effectif = @limite_nb_joueurs_effectif";
			// An Id of 0 means the period was never stored. An Id that matches no row updates
			// nothing, yet SELECT @id still returns it, so Id keeps its value with no row behind
			// it.
			string requete = periode.Id == 0
				? "INSERT INTO DYN_periode_recrutement (id_competition, id_periode_theorique, type_periode, date_debut_negociations, date_debut_signature, date_fin, limites_contrats_possibles, limites_nb_joueurs, limites_contrats_sans_limites, renouvellement_autorise, trades_autorises, limite_nb_joueurs_effectif) VALUES (@id_competition, @id_periode_theorique, @type_periode, @date_debut_negociations, @date_debut_signature, @date_fin, @limites_contrats_possibles, @limites_nb_joueurs, @limites_contrats_sans_limites, @renouvellement_autorise, @trades_autorises, @limite_nb_joueurs_effectif); SELECT last_insert_rowid();"
				: "UPDATE DYN_periode_recrutement SET " + colonnes + " WHERE id = @id; SELECT @id;";
			// The @id parameter is passed in both cases, and only the UPDATE refers to it. Dates
			// go through Secondes, and the contract limits go through the PeriodeRecrutement
			// parse-back helpers.
			periode.Id = Executer(requete, nomClasse, "PeristerPeriodeRecrutement", P("@id", periode.Id), P("@id_competition", periode.IdCompetition), P("@id_periode_theorique", periode.IdPeriodeTheorique),
				P("@type_periode", periode.TypePeriode), P("@date_debut_negociations", Secondes(periode.DateDebutNegociations)), P("@date_debut_signature", Secondes(periode.DateDebutSignature)), P("@date_fin", Secondes(periode.DateFin)),
				P("@limites_contrats_possibles", PeriodeRecrutement.ParseBackContratsPossibles(periode.LimitesContratsPossibles)), P("@limites_nb_joueurs", periode.LimitesNbJoueurs),
				P("@limites_contrats_sans_limites", PeriodeRecrutement.ParseContratsSansLimitesBack(periode.TypesDeContratsSansLimites)), P("@renouvellement_autorise", periode.Renouvellement),
				P("@trades_autorises", periode.Trades), P("@limite_nb_joueurs_effectif", periode.LimiteNbJoueursEffectif));
		}

		/// <summary>Enregistre la période telle que les règles la décrivent : elle prend l'id que la base lui donne, ou est mise à jour si elle en a déjà un</summary>
		public static void PeristerPeriodeRecrutement(PeriodeRecrutementTheorique periode)
		{
			// The same insert-or-update choice on Id as for the dated period, here on the rules
			// table.
			string requete = periode.Id == 0
				? "INSERT INTO STA_competition_periodes_recrutement (id_competition, type_date_debut_negociations, date_debut_negociations, type_date_debut_signature, date_debut_signature, type_date_fin, date_fin, limites_contrats_possibles, limites_contrats_sans_limites, limites_nb_joueurs, renouvellement_autorise, trades_autorises, type_periode) VALUES (@id_competition, @type_date_debut_negociations, @date_debut_negociations, @type_date_debut_signature, @date_debut_signature, @type_date_fin, @date_fin, @limites_contrats_possibles, @limites_contrats_sans_limites, @limites_nb_joueurs, @renouvellement_autorise, @trades_autorises, @type_periode); SELECT last_insert_rowid();"
				: "UPDATE STA_competition_periodes_recrutement SET id_competition = @id_competition, type_date_debut_negociations = @type_date_debut_negociations, date_debut_negociations = @date_debut_negociations, type_date_debut_signature = @type_date_debut_signature, date_debut_signature = @date_debut_signature, type_date_fin = @type_date_fin, date_fin = @date_fin, limites_contrats_possibles = @limites_contrats_possibles, limites_contrats_sans_limites = @limites_contrats_sans_limites, limites_nb_joueurs = @limites_nb_joueurs, renouvellement_autorise = @renouvellement_autorise, trades_autorises = @trades_autorises, type_periode = @type_periode WHERE id = @id; SELECT @id;";
			// Unlike the dated period, the date fields go in without Secondes, each next to its
			// type column. The contract lists use the same PeriodeRecrutement helpers.
			periode.Id = Executer(requete, nomClasse, "PeristerPeriodeRecrutement", P("@id", periode.Id), P("@id_competition", periode.IdCompetition),
				P("@type_date_debut_negociations", periode.TypeDateDebutNegociations), P("@date_debut_negociations", periode.DateDebutNegociations),
				P("@type_date_debut_signature", periode.TypeDateDebutSignature), P("@date_debut_signature", periode.DateDebutSignature), P("@type_date_fin", periode.TypeDateFin), P("@date_fin", periode.DateFin),
				P("@limites_contrats_possibles", PeriodeRecrutement.ParseBackContratsPossibles(periode.LimitesContratsPossibles)), P("@limites_contrats_sans_limites", PeriodeRecrutement.ParseContratsSansLimitesBack(periode.TypesDeContratsSansLimites)),
				P("@limites_nb_joueurs", periode.LimitesNbJoueurs), P("@renouvellement_autorise", periode.Renouvellement), P("@trades_autorises", periode.Trades), P("@type_periode", periode.TypePeriode));
		}
	}
}
