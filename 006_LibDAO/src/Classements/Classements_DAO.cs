/*
 * Reads and updates the phase standings tables (classic, group, conference) and the final
 * standings, building each SQL statement from the shared WHERE fragments LIGNE (one team's row)
 * and PHASE (all rows of a phase for a season). Ligne and Phase supply the matching named
 * parameters, and callers append extra ones for any condition added after the fragment. Writes go
 * through Executer, row reads through Lire with a mapping lambda, and single values through
 * LireEntier, each labelled with the calling method's name. Win and loss updates only increment an
 * existing row, so PersisterClassement must insert that row first. Positions and history are
 * written by separate calls. Average points scored and conceded are computed in C# from the
 * calendar joined to the results.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using static LibDAO.Requete_DAO;
using static LibDAO.Requete_DAO<LibDAO.Classements.Classements_DAO>;

namespace LibDAO.Classements
{
	/// <summary>
	/// Les classements des phases, classiques (DYN_classement_classique), par poules (DYN_classement_poule)
	/// ou par conférences (DYN_classement_conference), et les classements finaux (DYN_classement_final)
	/// </summary>
	public class Classements_DAO
	{
		private const string nomClasse = "Classements_DAO";

		/// <summary>
		/// These table names are concatenated into the SQL text by AjouterUnResultat, because
		/// SQLite parameters bind only values, not identifiers. Keeping them as constants limits
		/// the built statement to one of three known tables.
		/// </summary>
		private const string CLASSIQUE = "DYN_classement_classique";
		private const string POULE = "DYN_classement_poule";
		private const string CONFERENCE = "DYN_classement_conference";
		/// <summary>La ligne d'une équipe dans le classement d'une phase pour une saison</summary>
		private const string LIGNE = " id_competition = @id_competition AND id_equipe = @id_equipe AND id_phase = @id_phase AND annee = @annee ";
		/// <summary>Les lignes du classement d'une phase pour une saison</summary>
		private const string PHASE = " id_competition = @id_competition AND id_phase = @id_phase AND annee = @annee ";

		#region OUTILS

		/// <summary>
		/// The names here must match the placeholders in LIGNE exactly. The argument order
		/// (competition, team, phase, year) differs from several public callers, which pass annee
		/// before id_phase.
		/// </summary>
		private static SQLiteParameter[] Ligne(int id_competition, int id_equipe, int id_phase, short annee)
		{
			return new SQLiteParameter[] { P("@id_competition", id_competition), P("@id_equipe", id_equipe), P("@id_phase", id_phase), P("@annee", annee) };
		}

		private static SQLiteParameter[] Phase(int id_competition, int id_phase, short annee, params SQLiteParameter[] autres)
		{
			return new SQLiteParameter[] { P("@id_competition", id_competition), P("@id_phase", id_phase), P("@annee", annee) }.Concat(autres).ToArray();
		}

		/// <summary>Ajoute une victoire (avec ses points) ou une défaite à l'équipe dans le classement de la phase</summary>
		private static void AjouterUnResultat(string table, bool victoire, int id_equipe, Competition competition, short annee, int id_phase, string methode)
		{
			// A loss can still earn points if the rules give a non-zero NombrePointsDefaite. For
			// example, with rules of 2 for a win and 1 for a loss, a win moves victoires from 5 to
			// 6 and points from 11 to 13, while a loss adds 1 point.
			byte points = victoire ? competition.Regles.NombrePointsVictoire : competition.Regles.NombrePointsDefaite;
			// The counters are incremented in SQL relative to the stored values, so concurrent or
			// repeated calls accumulate. If no row matches LIGNE, the UPDATE affects zero rows and
			// the result is simply not recorded.
			Executer("UPDATE " + table + " SET " + (victoire ? "victoires = victoires + 1" : "defaites = defaites + 1") + ", points = points + @points WHERE" + LIGNE, methode,
				Ligne(competition.Id, id_equipe, id_phase, annee).Concat(new[] { P("@points", points) }).ToArray());
		}

		/// <summary>Les équipes déjà classées, puis celles du classement de la phase qui ne le sont pas encore, dans l'ordre donné</summary>
		private static List<int> AjouterLesEquipesNonIncluses(List<int> classement, string requete, string methode, params SQLiteParameter[] parametres)
		{
			// The copy leaves the caller's list untouched and keeps the already-ranked teams, in
			// their given order, at the front.
			List<int> retour = new List<int>(classement);
			// Newcomers keep the order of the query's ORDER BY. For example, classement [7, 3]
			// with a query yielding [3, 5, 7, 9] returns [7, 3, 5, 9].
			retour.AddRange(Lire(requete, r => Convert.ToInt32(r[0]), methode, parametres).Where(u => !classement.Contains(u)));
			return retour;
		}

		/// <summary>Les points marqués [0] et encaissés [1] en moyenne par l'équipe sur les matchs joués de la phase</summary>
		private static double[] PointsParMatch(int id_competition, int id_equipe, int id_phase, string methode)
		{
			// Only matches that have a row in DYN_resultat are counted, whether the team played
			// home or away. Each row carries the home team id and both scores, so the side can be
			// told apart afterwards.
			List<int[]> scores = Lire("SELECT equipe_home, home_score, away_score FROM DYN_calendrier, DYN_resultat WHERE DYN_resultat.id_match = DYN_calendrier.match_id AND id_competition = @id_competition AND id_phase = @id_phase AND (equipe_home = @id_equipe OR equipe_away = @id_equipe)",
				r => new int[] { Convert.ToInt32(r[0]), Convert.ToInt32(r[1]), Convert.ToInt32(r[2]) }, methode, P("@id_competition", id_competition), P("@id_phase", id_phase), P("@id_equipe", id_equipe));
			// Enumerable.Average throws on an empty sequence, so a team with no played match gets
			// zeros instead.
			if (scores.Count == 0)
				return new double[] { 0, 0 };
			// The home score counts as scored when the team was home, otherwise the away score
			// does, and the reverse for conceded. For example, home 80-70 and away 90-65 (the team
			// scored 90) give scored (80+90)/2 = 85 and conceded (70+65)/2 = 67.5.
			return new double[] { scores.Average(u => u[0] == id_equipe ? u[1] : u[2]), scores.Average(u => u[0] == id_equipe ? u[2] : u[1]) };
		}

		#endregion

		#region PERSISTANCE

		/// <summary>Ajoute la ligne d'une équipe au classement de son type</summary>
		public static void PersisterClassement(Classement classement)
		{
			// These parameters are shared by the three phase tables; the final-standings branch
			// ignores them and builds its own set.
			SQLiteParameter[] communs = new SQLiteParameter[] { P("@id_competition", classement.IdCompetition), P("@id_phase", classement.IdPhase), P("@annee", classement.Annee), P("@id_equipe", classement.IdEquipe),
				P("@victoires", classement.Victoires), P("@defaites", classement.Defaites), P("@points", classement.Points), P("@etats_historique", classement.EtatsHistoriqueString) };
			// The type tests run in order and the first match wins. Any object that is not a
			// final, conference or group standing is written to the classic table with its
			// Position.
			if (classement is ClassementFinal final)
				Executer("INSERT INTO DYN_classement_final (id_competition, id_equipe, position, annee, phase_elimination) VALUES (@id_competition, @id_equipe, @position, @annee, @phase_elimination)", "PersisterClassement",
					P("@id_competition", final.IdCompetition), P("@id_equipe", final.IdEquipe), P("@position", final.Position), P("@annee", final.Annee), P("@phase_elimination", final.PhaseElimination));
			else if (classement is ClassementConference conference)
				Executer("INSERT INTO DYN_classement_conference (id_competition, id_phase, annee, id_equipe, position_division, position_conference, conference, division, victoires, defaites, points, etats_historique) VALUES (@id_competition, @id_phase, @annee, @id_equipe, @position_division, @position_conference, @conference, @division, @victoires, @defaites, @points, @etats_historique)",
					"PersisterClassement", communs.Concat(new[] { P("@position_division", conference.PositionDivision), P("@position_conference", conference.PositionConference), P("@conference", conference.Conference), P("@division", conference.Division) }).ToArray());
			else if (classement is ClassementPoule poule)
				Executer("INSERT INTO DYN_classement_poule (id_competition, id_phase, annee, id_equipe, groupe, position, victoires, defaites, points, etats_historique) VALUES (@id_competition, @id_phase, @annee, @id_equipe, @groupe, @position, @victoires, @defaites, @points, @etats_historique)",
					"PersisterClassement", communs.Concat(new[] { P("@groupe", poule.Groupe), P("@position", poule.Position) }).ToArray());
			else
				Executer("INSERT INTO DYN_classement_classique (id_competition, id_phase, annee, id_equipe, position, victoires, defaites, points, etats_historique) VALUES (@id_competition, @id_phase, @annee, @id_equipe, @position, @victoires, @defaites, @points, @etats_historique)",
					"PersisterClassement", communs.Concat(new[] { P("@position", classement.Position) }).ToArray());
		}

		/// <summary>
		/// The classic variants take (annee, id_phase), while the group and conference ones take
		/// (id_phase, annee). All of them forward to AjouterUnResultat, whose own order is annee
		/// then id_phase.
		/// </summary>
		public static void UpdateClassementVictoireClassique(int id_equipe, Competition competition, short annee, int id_phase)
		{
			AjouterUnResultat(CLASSIQUE, true, id_equipe, competition, annee, id_phase, "UpdateClassementVictoireClassique");
		}

		public static void UpdateClassementDefaiteClassique(int id_equipe, Competition competition, short annee, int id_phase)
		{
			AjouterUnResultat(CLASSIQUE, false, id_equipe, competition, annee, id_phase, "UpdateClassementDefaiteClassique");
		}

		/// <summary>
		/// The group table shares the LIGNE key with the others, so the team's groupe plays no part
		/// in finding the row to update.
		/// </summary>
		public static void UpdateClassementVictoirePoules(int id_equipe, Competition competition, int id_phase, short annee)
		{
			AjouterUnResultat(POULE, true, id_equipe, competition, annee, id_phase, "UpdateClassementVictoirePoules");
		}

		public static void UpdateClassementDefaitePoules(int id_equipe, Competition competition, int id_phase, short annee)
		{
			AjouterUnResultat(POULE, false, id_equipe, competition, annee, id_phase, "UpdateClassementDefaitePoules");
		}

		public static void UpdateClassementVictoireConferences(int id_equipe, Competition competition, int id_phase, short annee)
		{
			AjouterUnResultat(CONFERENCE, true, id_equipe, competition, annee, id_phase, "UpdateClassementVictoireConferences");
		}

		public static void UpdateClassementDefaiteConferences(int id_equipe, Competition competition, int id_phase, short annee)
		{
			AjouterUnResultat(CONFERENCE, false, id_equipe, competition, annee, id_phase, "UpdateClassementDefaiteConferences");
		}

		/// <summary>La position de l'équipe et son historique au classement classique</summary>
		public static void UpdatePositionClassique(int id_competition, int id_equipe, byte position, short annee, int id_phase, string etats_historique)
		{
			// Position and history string are replaced together as given by the caller; nothing is
			// recomputed here.
			Executer("UPDATE DYN_classement_classique SET position = @position, etats_historique = @etats_historique WHERE" + LIGNE, "UpdatePositionClassique",
				Ligne(id_competition, id_equipe, id_phase, annee).Concat(new[] { P("@position", position), P("@etats_historique", etats_historique) }).ToArray());
		}

		/// <summary>La position de l'équipe et son historique dans sa poule</summary>
		public static void UpdatePositionPoules(int id_competition, int id_equipe, int id_phase, byte position, short annee, string etats_historique)
		{
			Executer("UPDATE DYN_classement_poule SET position = @position, etats_historique = @etats_historique WHERE" + LIGNE, "UpdatePositionPoules",
				Ligne(id_competition, id_equipe, id_phase, annee).Concat(new[] { P("@position", position), P("@etats_historique", etats_historique) }).ToArray());
		}

		/// <summary>La position de l'équipe et son historique dans sa conférence</summary>
		public static void UpdatePositionConferences(int id_competition, int id_equipe, int id_phase, byte position, short annee, string etats_historique)
		{
			// The generic @position is written to position_conference only. position_division is
			// left as it is and is set separately by UpdatePositionDivisionConferences.
			Executer("UPDATE DYN_classement_conference SET position_conference = @position, etats_historique = @etats_historique WHERE" + LIGNE, "UpdatePositionConferences",
				Ligne(id_competition, id_equipe, id_phase, annee).Concat(new[] { P("@position", position), P("@etats_historique", etats_historique) }).ToArray());
		}

		/// <summary>La position de l'équipe dans sa division</summary>
		public static void UpdatePositionDivisionConferences(int id_competition, int id_equipe, int id_phase, byte position, short annee)
		{
			// Only the division rank changes. Conference rank and history are untouched.
			Executer("UPDATE DYN_classement_conference SET position_division = @position WHERE" + LIGNE, "UpdatePositionDivisionConferences",
				Ligne(id_competition, id_equipe, id_phase, annee).Concat(new[] { P("@position", position) }).ToArray());
		}

		/// <summary>Supprime le classement final de la compétition pour la saison</summary>
		public static void SupprimerClassementFinal(int id_competition, short annee)
		{
			// All teams' final rows for that competition and season are removed together, before a
			// new final standing is inserted through PersisterClassement.
			Executer("DELETE FROM DYN_classement_final WHERE id_competition = @id_competition AND annee = @annee", "SupprimerClassementFinal", P("@id_competition", id_competition), P("@annee", annee));
		}

		#endregion

		#region CLASSIQUE

		public static ClassementClassique RechercherClassementClassique(int id_competition, int id_equipe, int id_phase, short annee)
		{
			// FirstOrDefault yields null when the team has no row for this phase and season.
			return Lire("SELECT * FROM DYN_classement_classique WHERE" + LIGNE, r => new ClassementClassique(r), "RechercherClassementClassique", Ligne(id_competition, id_equipe, id_phase, annee)).FirstOrDefault();
		}

		public static ClassementClassique RechercherClassementClassiqueDepuisPosition(int id_competition, short position, int id_phase, short annee)
		{
			// PHASE ends with a space, so "AND position" joins cleanly. The same holds for the
			// "WHERE" + LIGNE concatenations, since both fragments start with a space.
			return Lire("SELECT * FROM DYN_classement_classique WHERE" + PHASE + "AND position = @position", r => new ClassementClassique(r), "RechercherClassementClassiqueDepuisPosition",
				Phase(id_competition, id_phase, annee, P("@position", position))).FirstOrDefault();
		}

		/// <summary>Le classement classique de la phase, par position</summary>
		public static List<ClassementClassique> RechercherLesClassementsClassiques(int id_competition, short annee, int id_phase)
		{
			// Rows come back in stored position order, so the list is only as ordered as the last
			// position update left it.
			return Lire("SELECT * FROM DYN_classement_classique WHERE" + PHASE + "ORDER BY position", r => new ClassementClassique(r), "RechercherLesClassementsClassiques", Phase(id_competition, id_phase, annee));
		}

		/// <summary>L'équipe à cette position (0 si aucune)</summary>
		public static int RechercherEquipeParPositionClassique(int id_competition, short position, short annee, int id_phase)
		{
			return LireEntier("SELECT id_equipe FROM DYN_classement_classique WHERE" + PHASE + "AND position = @position", "RechercherEquipeParPositionClassique", Phase(id_competition, id_phase, annee, P("@position", position)));
		}

		public static short RechercherPositionClassique(int id_competition, int id_equipe, short annee, int id_phase)
		{
			// The position is read as an integer and narrowed to short.
			return (short)LireEntier("SELECT position FROM DYN_classement_classique WHERE" + LIGNE, "RechercherPositionClassique", Ligne(id_competition, id_equipe, id_phase, annee));
		}

		public static int RechercherNombreVictoiresClassique(int id_competition, int id_equipe, short annee, int id_phase)
		{
			return LireEntier("SELECT victoires FROM DYN_classement_classique WHERE" + LIGNE, "RechercherNombreVictoiresClassique", Ligne(id_competition, id_equipe, id_phase, annee));
		}

		public static int RechercherNombreDefaitesClassique(int id_competition, int id_equipe, short annee, int id_phase)
		{
			return LireEntier("SELECT defaites FROM DYN_classement_classique WHERE" + LIGNE, "RechercherNombreDefaitesClassique", Ligne(id_competition, id_equipe, id_phase, annee));
		}

		/// <summary>Le classement déjà fait, suivi des équipes du classement classique de la phase qui n'y sont pas, par position</summary>
		public static List<int> RechercherToutesLesEquipesNonIncluesClassique(int id_competition, short annee, List<int> classement, int id_phase)
		{
			// Teams not yet in classement are appended in their current classic position order.
			return AjouterLesEquipesNonIncluses(classement, "SELECT id_equipe FROM DYN_classement_classique WHERE" + PHASE + "ORDER BY position", "RechercherToutesLesEquipesNonIncluesClassique", Phase(id_competition, id_phase, annee));
		}

		#endregion

		#region POULES

		public static ClassementPoule RechercherClassementPoule(int id_competition, int id_equipe, int id_phase, short annee)
		{
			// Returns null when no group row exists for the team in this phase and season.
			return Lire("SELECT * FROM DYN_classement_poule WHERE" + LIGNE, r => new ClassementPoule(r), "RechercherClassementPoule", Ligne(id_competition, id_equipe, id_phase, annee)).FirstOrDefault();
		}

		/// <summary>Le classement d'une poule, par position</summary>
		public static List<ClassementPoule> RechercherLesClassementsPoules(int id_competition, short annee, byte groupe, int id_phase)
		{
			// The groupe condition is added after PHASE, and its parameter is appended last by
			// Phase.
			return Lire("SELECT * FROM DYN_classement_poule WHERE" + PHASE + "AND groupe = @groupe ORDER BY position", r => new ClassementPoule(r), "RechercherLesClassementsPoules", Phase(id_competition, id_phase, annee, P("@groupe", groupe)));
		}

		/// <summary>Les classements de toutes les poules de la phase pour la saison, par poule et position</summary>
		public static List<ClassementPoule> RechercherTousLesClassementsDeLaPhasePoules(PhaseCompetition phase, short annee)
		{
			// The competition and phase ids are taken from the phase object itself. Ordering by
			// groupe then position keeps each group's rows together.
			return Lire("SELECT * FROM DYN_classement_poule WHERE" + PHASE + "ORDER BY groupe, position", r => new ClassementPoule(r), "RechercherTousLesClassementsDeLaPhasePoules", Phase(phase.IdCompetition, phase.Id, annee));
		}

		/// <summary>L'équipe à cette position de la poule (0 si aucune)</summary>
		public static int RechercherEquipeIdEnFonctionDuClassementPoule(int id_competition, byte groupe, byte position, short annee, int id_phase)
		{
			// This only forwards to RechercherEquipeParPositionPoule: position and groupe swap
			// places between the two signatures, and the byte position widens to short.
			return RechercherEquipeParPositionPoule(id_competition, position, groupe, annee, id_phase);
		}

		/// <summary>L'équipe à cette position de la poule (0 si aucune)</summary>
		public static int RechercherEquipeParPositionPoule(int id_competition, short position, byte groupe, short annee, int id_phase)
		{
			return LireEntier("SELECT id_equipe FROM DYN_classement_poule WHERE" + PHASE + "AND groupe = @groupe AND position = @position", "RechercherEquipeParPositionPoule",
				Phase(id_competition, id_phase, annee, P("@groupe", groupe), P("@position", position)));
		}

		public static byte RechercherLeGroupeDUneEquipeClassementPoule(int id_competition, short annee, int id_equipe, int id_phase)
		{
			// The stored group number is narrowed to byte.
			return (byte)LireEntier("SELECT groupe FROM DYN_classement_poule WHERE" + LIGNE, "RechercherLeGroupeDUneEquipeClassementPoule", Ligne(id_competition, id_equipe, id_phase, annee));
		}

		/// <summary>Le nombre de poules de la phase pour la saison</summary>
		public static byte RechercherLeNombreDeGroupeDelaCompetition(int id_competition, int id_phase, short annee)
		{
			// Only groups that have at least one row in this phase are counted. For example, rows
			// in groups 1, 1, 2 and 3 give 3.
			return (byte)LireEntier("SELECT COUNT(DISTINCT groupe) FROM DYN_classement_poule WHERE" + PHASE, "RechercherLeNombreDeGroupeDelaCompetition", Phase(id_competition, id_phase, annee));
		}

		public static short RechercherPositionPoule(int id_equipe, int id_competition, short annee, int id_phase)
		{
			return (short)LireEntier("SELECT position FROM DYN_classement_poule WHERE" + LIGNE, "RechercherPositionPoule", Ligne(id_competition, id_equipe, id_phase, annee));
		}

		public static int RechercherNombreVictoiresPoules(int id_competition, int id_equipe, short annee, int id_phase)
		{
			return LireEntier("SELECT victoires FROM DYN_classement_poule WHERE" + LIGNE, "RechercherNombreVictoiresPoules", Ligne(id_competition, id_equipe, id_phase, annee));
		}

		public static int RechercherNombreDefaitesPoules(int id_competition, int id_equipe, short annee, int id_phase)
		{
			return LireEntier("SELECT defaites FROM DYN_classement_poule WHERE" + LIGNE, "RechercherNombreDefaitesPoules", Ligne(id_competition, id_equipe, id_phase, annee));
		}

		#endregion

		#region CONFERENCES

		public static ClassementConference RechercherClassementConference(int id_competition, int id_equipe, int id_phase, short annee)
		{
			return Lire("SELECT * FROM DYN_classement_conference WHERE" + LIGNE, r => new ClassementConference(r), "RechercherClassementConference", Ligne(id_competition, id_equipe, id_phase, annee)).FirstOrDefault();
		}

		/// <summary>Le classement d'une conférence (de toutes pour -1), par position dans la conférence</summary>
		public static List<ClassementConference> RechercherLesClassementsConferencesOrderByPositionConfAsc(int id_competition, short annee, int conference, int id_phase)
		{
			// When @conference is -1, the first test is true and the conference filter drops out.
			// Sorting by position_conference before conference then interleaves conferences: first
			// place of conference 1, first place of conference 2, then second place of conference
			// 1, and so on.
			return Lire("SELECT * FROM DYN_classement_conference WHERE" + PHASE + "AND (@conference = -1 OR conference = @conference) ORDER BY position_conference, conference", r => new ClassementConference(r), "RechercherLesClassementsConferencesOrderByPositionConfAsc",
				Phase(id_competition, id_phase, annee, P("@conference", conference)));
		}

		/// <summary>Le classement d'une division, par position dans la division</summary>
		public static List<ClassementConference> RechercherLesClassementsConferencesOrderByPositionDivAsc(int id_competition, short annee, int division, int id_phase)
		{
			// Rows are sorted by position_division, so this depends on
			// UpdatePositionDivisionConferences having been applied.
			return Lire("SELECT * FROM DYN_classement_conference WHERE" + PHASE + "AND division = @division ORDER BY position_division", r => new ClassementConference(r), "RechercherLesClassementsConferencesOrderByPositionDivAsc",
				Phase(id_competition, id_phase, annee, P("@division", division)));
		}

		/// <summary>Les classements de toutes les conférences de la phase pour la saison</summary>
		public static List<ClassementConference> RechercherTousLesClassementsDeLaPhaseConferences(PhaseCompetition phase, short annee)
		{
			// Each conference's rows are grouped together in conference rank order.
			return Lire("SELECT * FROM DYN_classement_conference WHERE" + PHASE + "ORDER BY conference, position_conference", r => new ClassementConference(r), "RechercherTousLesClassementsDeLaPhaseConferences", Phase(phase.IdCompetition, phase.Id, annee));
		}

		/// <summary>L'équipe à cette position de la conférence (0 si aucune)</summary>
		public static int RechercherEquipeParPositionConference(int id_competition, short position, short annee, int id_phase, int id_conference)
		{
			// The conference id is matched against the conference column, and the position against
			// position_conference, not position_division.
			return LireEntier("SELECT id_equipe FROM DYN_classement_conference WHERE" + PHASE + "AND conference = @conference AND position_conference = @position", "RechercherEquipeParPositionConference",
				Phase(id_competition, id_phase, annee, P("@conference", id_conference), P("@position", position)));
		}

		/// <summary>La position de l'équipe dans sa conférence</summary>
		public static short RechercherPositionConference(int id_equipe, int id_competition, short annee, int id_phase)
		{
			// Returns the conference rank; the division rank is not read here.
			return (short)LireEntier("SELECT position_conference FROM DYN_classement_conference WHERE" + LIGNE, "RechercherPositionConference", Ligne(id_competition, id_equipe, id_phase, annee));
		}

		public static int RechercherNombreVictoiresConferences(int id_competition, int id_equipe, short annee, int id_phase)
		{
			return LireEntier("SELECT victoires FROM DYN_classement_conference WHERE" + LIGNE, "RechercherNombreVictoiresConferences", Ligne(id_competition, id_equipe, id_phase, annee));
		}

		public static int RechercherNombreDefaitesConferences(int id_competition, int id_equipe, short annee, int id_phase)
		{
			return LireEntier("SELECT defaites FROM DYN_classement_conference WHERE" + LIGNE, "RechercherNombreDefaitesConferences", Ligne(id_competition, id_equipe, id_phase, annee));
		}

		/// <summary>Le classement déjà fait, suivi des équipes de la phase qui n'y sont pas, de la meilleure part de victoires à la moins bonne</summary>
		public static List<int> RechercherToutesLesEquipesNonIncluesConference(int id_competition, short annee, List<int> classement, int id_phase)
		{
			// The CAST avoids integer division, and SQLite's two-argument MAX keeps the divisor at
			// least 1, so a team with no games has a ratio of 0. For example, 6-2 and 3-1 both
			// give 0.75; the tie goes to more wins (6), then to the lower position_conference.
			return AjouterLesEquipesNonIncluses(classement, "SELECT id_equipe FROM DYN_classement_conference WHERE" + PHASE + "ORDER BY CAST(victoires AS REAL) / MAX(victoires + defaites, 1) DESC, victoires DESC, position_conference",
				"RechercherToutesLesEquipesNonIncluesConference", Phase(id_competition, id_phase, annee));
		}

		#endregion

		#region FINAL

		/// <summary>Le classement final de la compétition pour la saison, par position</summary>
		public static List<ClassementFinal> RechercherClassementFinal(int id_competition, short annee)
		{
			// Every finishing place of that competition and season, in position order.
			return Lire("SELECT * FROM DYN_classement_final WHERE id_competition = @id_competition AND annee = @annee ORDER BY position", r => new ClassementFinal(r), "RechercherClassementFinal", P("@id_competition", id_competition), P("@annee", annee));
		}

		/// <summary>La place finale de l'équipe dans la compétition pour la saison (0 si elle n'est pas classée)</summary>
		public static short RechercherClassementFinalDepuisEquipeId(int id_equipe, int id_competition, short annee)
		{
			// The final position is read as an integer and narrowed to short.
			return (short)LireEntier("SELECT position FROM DYN_classement_final WHERE id_competition = @id_competition AND id_equipe = @id_equipe AND annee = @annee", "RechercherClassementFinalDepuisEquipeId",
				P("@id_competition", id_competition), P("@id_equipe", id_equipe), P("@annee", annee));
		}

		/// <summary>Les équipes qui ont fini à cette place d'une compétition pour la saison</summary>
		public static List<int> RechercherClassementFinalParPositionEtAnnee(int position, int annee)
		{
			// The filter has no id_competition, so the list gathers the teams at this place in
			// every competition for that year.
			return Lire("SELECT id_equipe FROM DYN_classement_final WHERE position = @position AND annee = @annee", r => Convert.ToInt32(r[0]), "RechercherClassementFinalParPositionEtAnnee", P("@position", position), P("@annee", annee));
		}

		/// <summary>L'équipe qui a fini à cette place (0 si aucune)</summary>
		public static int RechercherEquipeParPositionFinal(int id_competition, byte position, short annee)
		{
			// The competition, position and year must all match a single row of the final
			// standings.
			return LireEntier("SELECT id_equipe FROM DYN_classement_final WHERE id_competition = @id_competition AND position = @position AND annee = @annee", "RechercherEquipeParPositionFinal",
				P("@id_competition", id_competition), P("@position", position), P("@annee", annee));
		}

		#endregion

		#region POINTS

		public static double[] RechercherLesPointsMarquesEtEncaissesParUneEquipeParMatch(int id_competition, int id_equipe, int id_phase)
		{
			// Both averages come from one query and one pass over the scores.
			return PointsParMatch(id_competition, id_equipe, id_phase, "RechercherLesPointsMarquesEtEncaissesParUneEquipeParMatch");
		}

		public static double RechercherLesPointsMarquesParUneEquipeParMatch(int id_competition, int id_equipe, int id_phase)
		{
			// This runs the full query and keeps only the scored average. Calling it together with
			// the conceded variant runs the query twice, whereas the array version above does it
			// once.
			return PointsParMatch(id_competition, id_equipe, id_phase, "RechercherLesPointsMarquesParUneEquipeParMatch")[0];
		}

		public static double RechercherLesPointsEncaissesParUneEquipeParMatch(int id_competition, int id_equipe, int id_phase)
		{
			// The conceded average is element 1 of the array built by PointsParMatch.
			return PointsParMatch(id_competition, id_equipe, id_phase, "RechercherLesPointsEncaissesParUneEquipeParMatch")[1];
		}

		#endregion
	}
}
