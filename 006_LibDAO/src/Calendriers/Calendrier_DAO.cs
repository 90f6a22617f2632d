using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles.Phases;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Journal;
using LibMETIER.Matchs;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_DAO;
using static LibDAO.Requete_DAO<LibDAO.Calendriers.Calendrier_DAO>;

namespace LibDAO.Calendriers
{
	/// <summary>
	/// Le calendrier des matchs (DYN_calendrier), leurs résultats (DYN_resultat) et les séries de playoffs (DYN_playoff_correspondance)
	/// </summary>
	public class Calendrier_DAO
	{
		private const string nomClasse = "Calendrier_DAO";

		/// <summary>Un match qui a un résultat</summary>
		private const string JOUE = " match_id IN (SELECT id_match FROM DYN_resultat) ";
		/// <summary>Un match qui n'a pas encore de résultat</summary>
		private const string NON_JOUE = " match_id NOT IN (SELECT id_match FROM DYN_resultat) ";
		/// <summary>Un match de la saison qui commence le 1er juillet de @annee</summary>
		private const string SAISON = " date >= @debut_saison AND date < @fin_saison ";

		#region OUTILS

		/// <summary>Les bornes de la saison qui commence le 1er juillet de l'année</summary>
		private static SQLiteParameter[] Saison(int annee)
		{
			return new SQLiteParameter[] { P("@debut_saison", Secondes(new DateTime(annee, CompetitionCoupure.MOIS_DEBUT_SAISON, 1))), P("@fin_saison", Secondes(new DateTime(annee + 1, CompetitionCoupure.MOIS_DEBUT_SAISON, 1))) };
		}

		/// <summary>Les bornes du jour de la date</summary>
		private static SQLiteParameter[] Jour(DateTime date)
		{
			return new SQLiteParameter[] { P("@debut_jour", Secondes(date.Date)), P("@fin_jour", Secondes(date.Date.AddDays(1))) };
		}

		private static List<CalendrierMatch> Matchs(string condition, string methode, params SQLiteParameter[] parametres)
		{
			return Lire("SELECT * FROM DYN_calendrier WHERE " + condition + " ORDER BY date, match_id", r => new CalendrierMatch(r), methode, parametres);
		}

		private static List<TupleGameAndResult> MatchsEtResultats(string condition, string methode, params SQLiteParameter[] parametres)
		{
			return Lire("SELECT * FROM DYN_calendrier LEFT JOIN DYN_resultat ON DYN_resultat.id_match = DYN_calendrier.match_id WHERE " + condition + " ORDER BY date, match_id",
				r => new TupleGameAndResult(new CalendrierMatch(r), r.IsDBNull(r.GetOrdinal("id_match")) ? null : new ResultatMatch(r)), methode, parametres);
		}

		private static List<PlayoffsCorrespondance> Correspondances(string condition, string ordre, string methode, params SQLiteParameter[] parametres)
		{
			return Lire("SELECT * FROM DYN_playoff_correspondance WHERE " + condition + " ORDER BY " + ordre, r => new PlayoffsCorrespondance(r), methode, parametres);
		}

		/// <summary>Les victoires [0] et les défaites [1] de l'équipe sur les matchs joués qui remplissent la condition</summary>
		private static int[] VictoiresDefaites(int id_equipe, string condition, string methode, params SQLiteParameter[] parametres)
		{
			List<SQLiteParameter> liste = new List<SQLiteParameter>(parametres) { P("@id_equipe", id_equipe) };
			int[] resultats = new int[2];
			foreach (int[] score in Lire("SELECT equipe_home, home_score, away_score FROM DYN_calendrier, DYN_resultat WHERE DYN_resultat.id_match = DYN_calendrier.match_id AND (equipe_home = @id_equipe OR equipe_away = @id_equipe) AND " + condition,
				r => new int[] { Convert.ToInt32(r["equipe_home"]), Convert.ToInt32(r["home_score"]), Convert.ToInt32(r["away_score"]) }, methode, liste.ToArray()))
			{
				bool aDomicile = score[0] == id_equipe;
				if ((aDomicile && score[1] > score[2]) || (!aDomicile && score[2] > score[1]))
					resultats[0]++;
				else
					resultats[1]++;
			}
			return resultats;
		}

		#endregion

		#region ACQUISITION

		/// <summary>Le match de cet id</summary>
		public CalendrierMatch RechercherMatchFromId(int id_match)
		{
			return Matchs("match_id = @id_match", "RechercherMatchFromId", P("@id_match", id_match)).FirstOrDefault();
		}

		/// <summary>Les matchs de ces ids</summary>
		public List<CalendrierMatch> RechercherMatchsFromId(List<int> ids_matchs)
		{
			List<SQLiteParameter> p = new List<SQLiteParameter>();
			string ids = ParametresIn("m", ids_matchs, (n, v) => p.Add(P(n, v)));
			return Matchs("match_id IN (" + ids + ")", "RechercherMatchsFromId", p.ToArray());
		}

		/// <summary>Les matchs de l'équipe à partir de cette date</summary>
		public List<CalendrierMatch> RechercherMatchAVenirEquipe(DateTime date, int idt)
		{
			return Matchs("date >= @date AND (equipe_home = @idt OR equipe_away = @idt)", "RechercherMatchAVenirEquipe", P("@date", Secondes(date)), P("@idt", idt));
		}

		/// <summary>Le match que l'équipe joue ce jour-là (null si elle ne joue pas)</summary>
		public CalendrierMatch MatchEnFctDuJour(DateTime date, int idt)
		{
			return Matchs("date >= @debut_jour AND date < @fin_jour AND (equipe_home = @idt OR equipe_away = @idt)", "MatchEnFctDuJour", Jour(date).Concat(new[] { P("@idt", idt) }).ToArray()).FirstOrDefault();
		}

		/// <summary>Vrai si l'équipe joue ce jour-là</summary>
		public bool IsMatchEnFctDuJour(DateTime date, int idt)
		{
			return MatchEnFctDuJour(date, idt) != null;
		}

		/// <summary>Les compétitions dans lesquelles ces équipes ont des matchs au calendrier</summary>
		public static List<int> DeterminerLesEquipesDansLesquellesNotreEquipeEstEngagee(List<int> equipes)
		{
			List<SQLiteParameter> p = new List<SQLiteParameter>();
			string ids = ParametresIn("e", equipes, (n, v) => p.Add(P(n, v)));
			return Lire("SELECT DISTINCT id_competition FROM DYN_calendrier WHERE equipe_home IN (" + ids + ") OR equipe_away IN (" + ids + ")", r => Convert.ToInt32(r[0]), "DeterminerLesEquipesDansLesquellesNotreEquipeEstEngagee", p.ToArray());
		}

		/// <summary>Vrai si l'équipe a déjà joué un match de cette phase pendant la saison</summary>
		public static bool EstCeQueLEquipeADejaJoueDansCettePhase(int id_equipe, int annee_debut, int id_competition, int id_phase)
		{
			return LireEntier("SELECT COUNT(*) FROM DYN_calendrier WHERE id_competition = @id_competition AND id_phase = @id_phase AND (equipe_home = @id_equipe OR equipe_away = @id_equipe) AND" + JOUE + "AND" + SAISON,
				"EstCeQueLEquipeADejaJoueDansCettePhase", Saison(annee_debut).Concat(new[] { P("@id_competition", id_competition), P("@id_phase", id_phase), P("@id_equipe", id_equipe) }).ToArray()) > 0;
		}

		/// <summary>Vrai si l'équipe n'a plus de match à jouer dans une autre compétition que celle-ci</summary>
		public static bool EstCeQueLEquipeEstElimineeDesAutresCompetitions(int id_competition, int id_equipe)
		{
			return LireEntier("SELECT COUNT(*) FROM DYN_calendrier WHERE id_competition <> @id_competition AND (equipe_home = @id_equipe OR equipe_away = @id_equipe) AND" + NON_JOUE,
				"EstCeQueLEquipeEstElimineeDesAutresCompetitions", P("@id_competition", id_competition), P("@id_equipe", id_equipe)) == 0;
		}

		/// <summary>1 si le match est un match de playoffs, 0 sinon</summary>
		public static int RechercherCountMatchPlayoffs(int id_match)
		{
			return LireEntier("SELECT COUNT(*) FROM DYN_playoff_correspondance WHERE id_match = @id_match", "RechercherCountMatchPlayoffs", P("@id_match", id_match));
		}

		/// <summary>Le nombre de matchs de playoffs de la phase pour la saison (et la conférence si elle est donnée)</summary>
		public static int RechercherCountMatchPlayoffs(int id_competition, int id_phase, short annee, int id_conference)
		{
			return LireEntier("SELECT COUNT(*) FROM DYN_playoff_correspondance WHERE id_competition = @id_competition AND id_phase = @id_phase AND annee = @annee AND (@id_conference = 0 OR conference = @id_conference)",
				"RechercherCountMatchPlayoffs", P("@id_competition", id_competition), P("@id_phase", id_phase), P("@annee", annee), P("@id_conference", id_conference));
		}

		/// <summary>Le nombre de matchs de playoffs d'un tour de la phase pour la saison</summary>
		public static int RechercherCountMatchPlayoffsParTour(int id_competition, int id_phase, byte tour, short annee, int id_conference)
		{
			return LireEntier("SELECT COUNT(*) FROM DYN_playoff_correspondance WHERE id_competition = @id_competition AND id_phase = @id_phase AND tour = @tour AND annee = @annee AND (@id_conference = 0 OR conference = @id_conference)",
				"RechercherCountMatchPlayoffsParTour", P("@id_competition", id_competition), P("@id_phase", id_phase), P("@tour", tour), P("@annee", annee), P("@id_conference", id_conference));
		}

		/// <summary>La dernière journée de la phase jouée à cette date (0 si aucune)</summary>
		public static int RechercherJourneeActuelleDUnChampionnat(int id_competition, DateTime dateActuelle, int id_phase)
		{
			return LireEntier("SELECT MAX(journee) FROM DYN_calendrier WHERE id_competition = @id_competition AND id_phase = @id_phase AND date <= @date",
				"RechercherJourneeActuelleDUnChampionnat", P("@id_competition", id_competition), P("@id_phase", id_phase), P("@date", Secondes(dateActuelle)));
		}

		/// <summary>La dernière journée de la phase pour la saison</summary>
		public static int RechercherJourneeMaxDUnChampionnat(int id_competition, int id_phase, short annee)
		{
			return LireEntier("SELECT MAX(journee) FROM DYN_calendrier WHERE id_competition = @id_competition AND id_phase = @id_phase AND" + SAISON,
				"RechercherJourneeMaxDUnChampionnat", Saison(annee).Concat(new[] { P("@id_competition", id_competition), P("@id_phase", id_phase) }).ToArray());
		}

		/// <summary>Les équipes qui ont joué la phase précédente sans être qualifiées ni jouer la phase</summary>
		public static List<int> RechercherLaListeDesEquipesElimineesDeCeTour(int id_phase, int id_phase_precedente, int id_competition, List<int> equipes_qualifiees)
		{
			List<int> equipes = RechercherLesEquipesDeLaPhase(id_competition, id_phase_precedente);
			List<int> equipesDeLaPhase = RechercherLesEquipesDeLaPhase(id_competition, id_phase);
			return equipes.Where(u => !equipes_qualifiees.Contains(u) && !equipesDeLaPhase.Contains(u)).ToList();
		}

		private static List<int> RechercherLesEquipesDeLaPhase(int id_competition, int id_phase)
		{
			return Lire("SELECT equipe_home FROM DYN_calendrier WHERE id_competition = @id_competition AND id_phase = @id_phase UNION SELECT equipe_away FROM DYN_calendrier WHERE id_competition = @id_competition AND id_phase = @id_phase",
				r => Convert.ToInt32(r[0]), "RechercherLesEquipesDeLaPhase", P("@id_competition", id_competition), P("@id_phase", id_phase));
		}

		/// <summary>Le dernier match joué par l'équipe</summary>
		public static CalendrierMatch RechercherLeDernierMatchJoueParLEquipe(Equipe equipe)
		{
			return Matchs("(equipe_home = @idt OR equipe_away = @idt) AND" + JOUE, "RechercherLeDernierMatchJoueParLEquipe", P("@idt", equipe.IdEquipe)).LastOrDefault();
		}

		/// <summary>Le dernier match joué par l'équipe dans la compétition</summary>
		public static CalendrierMatch RechercherLeDernierMatchJoueParLEquipeDansLaCompetition(Equipe equipe, Competition competition)
		{
			return Matchs("id_competition = @id_competition AND (equipe_home = @idt OR equipe_away = @idt) AND" + JOUE, "RechercherLeDernierMatchJoueParLEquipeDansLaCompetition",
				P("@idt", equipe.IdEquipe), P("@id_competition", competition.Id)).LastOrDefault();
		}

		/// <summary>Le prochain match que l'équipe doit jouer dans la compétition</summary>
		public static CalendrierMatch RechercherLeProchainMatchDeLEquipeDansLaCompetition(Equipe equipe, Competition competition)
		{
			return Matchs("id_competition = @id_competition AND (equipe_home = @idt OR equipe_away = @idt) AND" + NON_JOUE, "RechercherLeProchainMatchDeLEquipeDansLaCompetition",
				P("@idt", equipe.IdEquipe), P("@id_competition", competition.Id)).FirstOrDefault();
		}

		/// <summary>Le nombre de matchs que l'équipe a joués dans la compétition</summary>
		public static int RechercherLeNombreDeMatchsJouesParLEquipe(int id_competition, int id_equipe)
		{
			return LireEntier("SELECT COUNT(*) FROM DYN_calendrier WHERE id_competition = @id_competition AND (equipe_home = @idt OR equipe_away = @idt) AND" + JOUE,
				"RechercherLeNombreDeMatchsJouesParLEquipe", P("@id_competition", id_competition), P("@idt", id_equipe));
		}

		/// <summary>Le nombre de ces matchs qui ont un résultat</summary>
		public static int RechercherLeNombreDeMatchsTermines(List<CalendrierMatch> matchs)
		{
			List<SQLiteParameter> p = new List<SQLiteParameter>();
			string ids = ParametresIn("m", matchs.Select(u => u.IdMatch), (n, v) => p.Add(P(n, v)));
			return LireEntier("SELECT COUNT(*) FROM DYN_resultat WHERE id_match IN (" + ids + ")", "RechercherLeNombreDeMatchsTermines", p.ToArray());
		}

		/// <summary>Le prochain match de l'équipe dans la compétition (id, type et pays)</summary>
		public static CalendrierMatch RechercherLeProchainMatchDeLaCompetition(int id_competition, int pays_id, byte type_competition, int id_equipe)
		{
			return Matchs("id_competition = @id_competition AND pays_id = @pays_id AND type_competition = @type_competition AND (equipe_home = @idt OR equipe_away = @idt) AND" + NON_JOUE, "RechercherLeProchainMatchDeLaCompetition",
				P("@id_competition", id_competition), P("@pays_id", pays_id), P("@type_competition", type_competition), P("@idt", id_equipe)).FirstOrDefault();
		}

		/// <summary>Les matchs joués de la phase pendant la saison, jusqu'à la date, entre deux de ces équipes</summary>
		public static List<CalendrierMatch> RechercherLesConfrontationsEntrePlusieursEquipes(int id_competition, int id_phase, short annee, DateTime date, List<int> equipes)
		{
			List<SQLiteParameter> p = new List<SQLiteParameter>();
			string ids = ParametresIn("e", equipes, (n, v) => p.Add(P(n, v)));
			return Matchs("id_competition = @id_competition AND id_phase = @id_phase AND date <= @date AND equipe_home IN (" + ids + ") AND equipe_away IN (" + ids + ") AND" + JOUE + "AND" + SAISON, "RechercherLesConfrontationsEntrePlusieursEquipes",
				Saison(annee).Concat(new[] { P("@id_competition", id_competition), P("@id_phase", id_phase), P("@date", Secondes(date)) }).Concat(p).ToArray());
		}

		/// <summary>Pour chacune de ces équipes : { id, points marqués, points encaissés } sur les matchs joués de la phase pendant la saison, jusqu'à la date</summary>
		public static List<int[]> RechercherLesPointsAveragesDesEquipes(int id_competition, int id_phase, short annee, DateTime date, List<int> equipes)
		{
			List<int[]> averages = equipes.Select(u => new int[] { u, 0, 0 }).ToList();
			List<SQLiteParameter> p = new List<SQLiteParameter>();
			string ids = ParametresIn("e", equipes, (n, v) => p.Add(P(n, v)));
			foreach (int[] score in Lire("SELECT equipe_home, equipe_away, home_score, away_score FROM DYN_calendrier, DYN_resultat WHERE DYN_resultat.id_match = DYN_calendrier.match_id AND id_competition = @id_competition AND id_phase = @id_phase AND date <= @date AND (equipe_home IN (" + ids + ") OR equipe_away IN (" + ids + ")) AND" + SAISON,
				r => new int[] { Convert.ToInt32(r["equipe_home"]), Convert.ToInt32(r["equipe_away"]), Convert.ToInt32(r["home_score"]), Convert.ToInt32(r["away_score"]) }, "RechercherLesPointsAveragesDesEquipes",
				Saison(annee).Concat(new[] { P("@id_competition", id_competition), P("@id_phase", id_phase), P("@date", Secondes(date)) }).Concat(p).ToArray()))
			{
				int[] home = averages.FirstOrDefault(u => u[0] == score[0]);
				int[] away = averages.FirstOrDefault(u => u[0] == score[1]);
				if (home != null) { home[1] += score[2]; home[2] += score[3]; }
				if (away != null) { away[1] += score[3]; away[2] += score[2]; }
			}
			return averages;
		}

		/// <summary>Le prochain match à jouer de chacune de ces équipes</summary>
		public static List<CalendrierMatch> RechercherLesProchainsMatchsDesEquipes(List<int> equipes)
		{
			List<CalendrierMatch> aJouer = RechercherTousLesMatchsNonJouesDesEquipes(equipes, DateTime.MinValue);
			return equipes.Select(e => aJouer.FirstOrDefault(u => u.EquipeHome == e || u.EquipeAway == e)).Where(u => u != null).Distinct().ToList();
		}

		/// <summary>Les victoires et défaites de l'équipe sur ses 10 derniers matchs joués de la phase</summary>
		public static int[] RechercherLesResultatsSurLes10DerniersMatchs(int id_equipe, int id_competition, int id_pays, byte type_competition, int id_phase)
		{
			string derniers = "match_id IN (SELECT match_id FROM DYN_calendrier WHERE id_competition = @id_competition AND pays_id = @pays_id AND type_competition = @type_competition AND id_phase = @id_phase AND (equipe_home = @id_equipe OR equipe_away = @id_equipe) AND" + JOUE + "ORDER BY date DESC LIMIT 10)";
			return VictoiresDefaites(id_equipe, derniers, "RechercherLesResultatsSurLes10DerniersMatchs", P("@id_competition", id_competition), P("@pays_id", id_pays), P("@type_competition", type_competition), P("@id_phase", id_phase));
		}

		/// <summary>Les victoires et défaites de l'équipe sur ces matchs</summary>
		public static int[] RechercherLesResultatsSurLesMatchs(int id_equipe, List<CalendrierMatch> matchs)
		{
			List<SQLiteParameter> p = new List<SQLiteParameter>();
			string ids = ParametresIn("m", matchs.Select(u => u.IdMatch), (n, v) => p.Add(P(n, v)));
			return VictoiresDefaites(id_equipe, "match_id IN (" + ids + ")", "RechercherLesResultatsSurLesMatchs", p.ToArray());
		}

		/// <summary>Les matchs que l'équipe joue à l'extérieur entre les deux dates</summary>
		public static List<CalendrierMatch> RechercherMatchExterieurSelonPlage(int id_equipe, DateTime d1, DateTime d2)
		{
			return Matchs("equipe_away = @idt AND date >= @d1 AND date <= @d2", "RechercherMatchExterieurSelonPlage", P("@idt", id_equipe), P("@d1", Secondes(d1)), P("@d2", Secondes(d2)));
		}

		/// <summary>Les matchs d'avant la date qui ne sont pas encore archivés</summary>
		public static List<CalendrierMatch> RechercherMatchNonArchives(DateTime date)
		{
			return Matchs("archives = 0 AND date < @date", "RechercherMatchNonArchives", P("@date", Secondes(date)));
		}

		/// <summary>Les matchs de la compétition de ce match</summary>
		public static List<CalendrierMatch> RechercherMatchParChampionnat(CalendrierMatch cm)
		{
			return Matchs("id_competition = @id_competition AND type_competition = @type_competition AND pays_id = @pays_id", "RechercherMatchParChampionnat",
				P("@id_competition", cm.IdCompetition), P("@type_competition", cm.Type_competition), P("@pays_id", cm.Pays_id));
		}

		/// <summary>Tous les matchs de la compétition, sans les amicaux (type 2) rangés sous son id</summary>
		public static List<CalendrierMatch> RechercherMatchParChampionnat(int id_competition)
		{
			return Matchs("id_competition = @id_competition AND type_competition <> 2", "RechercherMatchParChampionnat", P("@id_competition", id_competition));
		}

		/// <summary>Les matchs d'une journée de la phase pour la saison, jusqu'à la date</summary>
		public static List<CalendrierMatch> RechercherMatchParChampionnat(int id_competition, int journee, int annee_debut, DateTime date, int id_phase)
		{
			return Matchs("id_competition = @id_competition AND journee = @journee AND id_phase = @id_phase AND" + SAISON, "RechercherMatchParChampionnat",
				Saison(annee_debut).Concat(new[] { P("@id_competition", id_competition), P("@journee", journee), P("@id_phase", id_phase) }).ToArray());
		}

		/// <summary>Les matchs d'une journée d'un groupe de la phase pour la saison</summary>
		public static List<CalendrierMatch> RechercherMatchParChampionnat(int id_competition, int journee, int annee_debut, DateTime date, int id_phase, byte groupe)
		{
			return RechercherMatchParChampionnat(id_competition, journee, annee_debut, date, id_phase).Where(u => u.Groupe == groupe).ToList();
		}

		/// <summary>Les matchs de la compétition ce jour-là</summary>
		public static List<CalendrierMatch> RechercherMatchParChampionnatDate(int id_competition, DateTime date)
		{
			return Matchs("id_competition = @id_competition AND date >= @debut_jour AND date < @fin_jour", "RechercherMatchParChampionnatDate", Jour(date).Concat(new[] { P("@id_competition", id_competition) }).ToArray());
		}

		/// <summary>Les matchs du jour ; si une équipe est donnée, sans les siens</summary>
		public static List<CalendrierMatch> RechercherMatchParDate(DateTime date, int id_equipe)
		{
			return Matchs("date >= @debut_jour AND date < @fin_jour AND equipe_home <> @idt AND equipe_away <> @idt", "RechercherMatchParDate", Jour(date).Concat(new[] { P("@idt", id_equipe) }).ToArray());
		}

		/// <summary>Les matchs du jour de ces compétitions ; sans ceux dont les cotes sont déjà calculées si avecCotesCalculees est faux</summary>
		public static List<CalendrierMatch> RechercherMatchParDate(DateTime date, List<Competition> competitions, bool avecCotesCalculees)
		{
			List<SQLiteParameter> p = new List<SQLiteParameter>();
			string ids = ParametresIn("c", competitions.Select(u => u.Id), (n, v) => p.Add(P(n, v)));
			return Matchs("date >= @debut_jour AND date < @fin_jour AND id_competition IN (" + ids + ")" + (avecCotesCalculees ? "" : " AND cote_home = 0 AND cote_away = 0"), "RechercherMatchParDate", Jour(date).Concat(p).ToArray());
		}

		/// <summary>Les matchs de la compétition ce jour-là</summary>
		public static List<CalendrierMatch> RechercherMatchParDateEtCompetition(DateTime date, int id_competition)
		{
			return RechercherMatchParChampionnatDate(id_competition, date);
		}

		/// <summary>Les matchs de l'équipe ce jour-là</summary>
		public static List<CalendrierMatch> RechercherMatchParDateEtEquipe(DateTime date, int id_equipe)
		{
			return Matchs("date >= @debut_jour AND date < @fin_jour AND (equipe_home = @idt OR equipe_away = @idt)", "RechercherMatchParDateEtEquipe", Jour(date).Concat(new[] { P("@idt", id_equipe) }).ToArray());
		}

		/// <summary>Les matchs de l'équipe avant la date</summary>
		public static List<CalendrierMatch> RechercherMatchPasses(int id_equipe, DateTime date)
		{
			return Matchs("date < @date AND (equipe_home = @idt OR equipe_away = @idt)", "RechercherMatchPasses", P("@date", Secondes(date)), P("@idt", id_equipe));
		}

		/// <summary>Les matchs de la compétition avant la date</summary>
		public static List<CalendrierMatch> RechercherMatchPasses(int id_competition, byte type_competition, int pays_id, DateTime date)
		{
			return Matchs("date < @date AND id_competition = @id_competition AND type_competition = @type_competition AND pays_id = @pays_id", "RechercherMatchPasses",
				P("@date", Secondes(date)), P("@id_competition", id_competition), P("@type_competition", type_competition), P("@pays_id", pays_id));
		}

		/// <summary>Les matchs joués par l'équipe</summary>
		public static List<CalendrierMatch> RechercherMatchPassesAyantUnResultat(int id_equipe)
		{
			return Matchs("(equipe_home = @idt OR equipe_away = @idt) AND" + JOUE, "RechercherMatchPassesAyantUnResultat", P("@idt", id_equipe));
		}

		/// <summary>Les matchs d'avant la date où le joueur a une feuille de statistiques</summary>
		public static List<CalendrierMatch> RechercherMatchPassesJoueur(int id_joueur, DateTime date)
		{
			return Matchs("date < @date AND match_id IN (SELECT match_id FROM DYN_stat WHERE id_joueur = @id_joueur)", "RechercherMatchPassesJoueur", P("@date", Secondes(date)), P("@id_joueur", id_joueur));
		}

		/// <summary>La place du match dans sa série de playoffs</summary>
		public static PlayoffsCorrespondance RechercherMatchPlayoffsParId(int id_match)
		{
			return Correspondances("id_match = @id_match", "id_match", "RechercherMatchPlayoffsParId", P("@id_match", id_match)).FirstOrDefault();
		}

		/// <summary>Les matchs de la phase et leurs résultats, archivés ou non</summary>
		public static List<TupleGameAndResult> RechercherMatchSelonCompetition(int id_competition, int id_phase, byte archive)
		{
			return MatchsEtResultats("id_competition = @id_competition AND id_phase = @id_phase AND archives = @archive", "RechercherMatchSelonCompetition",
				P("@id_competition", id_competition), P("@id_phase", id_phase), P("@archive", archive));
		}

		/// <summary>Les matchs de l'équipe dans la phase et leurs résultats, archivés ou non</summary>
		public static List<TupleGameAndResult> RechercherMatchSelonCompetitionEquipe(int id_equipe, int id_competition, int id_phase, byte archive)
		{
			return MatchsEtResultats("id_competition = @id_competition AND id_phase = @id_phase AND archives = @archive AND (equipe_home = @idt OR equipe_away = @idt)", "RechercherMatchSelonCompetitionEquipe",
				P("@id_competition", id_competition), P("@id_phase", id_phase), P("@archive", archive), P("@idt", id_equipe));
		}

		/// <summary>Les matchs de la compétition entre les deux dates, sans les amicaux (type 2)</summary>
		public static List<CalendrierMatch> RechercherMatchSelonPlage(int id_competition, DateTime d1, DateTime d2)
		{
			return Matchs("id_competition = @id_competition AND type_competition <> 2 AND date >= @d1 AND date <= @d2", "RechercherMatchSelonPlage", P("@id_competition", id_competition), P("@d1", Secondes(d1)), P("@d2", Secondes(d2)));
		}

		/// <summary>Les matchs de l'équipe entre les deux dates</summary>
		public static List<CalendrierMatch> RechercherMatchSelonPlageEquipe(DateTime d1, DateTime d2, int id_equipe)
		{
			return Matchs("(equipe_home = @idt OR equipe_away = @idt) AND date >= @d1 AND date <= @d2", "RechercherMatchSelonPlageEquipe", P("@idt", id_equipe), P("@d1", Secondes(d1)), P("@d2", Secondes(d2)));
		}

		/// <summary>Les matchs de playoffs d'un tour de la phase pour la saison (et la conférence si elle est donnée)</summary>
		public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsEnFonctionDuTour(int id_competition, byte tour, short annee, int id_conference, int id_phase)
		{
			return Correspondances("id_competition = @id_competition AND tour = @tour AND annee = @annee AND id_phase = @id_phase AND (@id_conference = 0 OR conference = @id_conference)", "index_match, match_nb", "RechercherMatchsPlayoffsEnFonctionDuTour",
				P("@id_competition", id_competition), P("@tour", tour), P("@annee", annee), P("@id_phase", id_phase), P("@id_conference", id_conference));
		}

		/// <summary>Les matchs d'une série de playoffs</summary>
		public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsEnFonctionDuTourEtDeLaSerie(byte tour, int id_phase, byte index_match, int id_competition, short annee, int id_conference)
		{
			return RechercherMatchsPlayoffsEnFonctionDuTour(id_competition, tour, annee, id_conference, id_phase).Where(u => u.IndexMatch == index_match).ToList();
		}

		/// <summary>Les matchs de playoffs de la phase pour la saison, par tour</summary>
		public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsTriesParTour(int id_competition, int id_phase, short annee)
		{
			return Correspondances("id_competition = @id_competition AND id_phase = @id_phase AND annee = @annee", "tour, index_match, match_nb", "RechercherMatchsPlayoffsTriesParTour",
				P("@id_competition", id_competition), P("@id_phase", id_phase), P("@annee", annee));
		}

		/// <summary>Les matchs de playoffs d'une conférence et d'un groupe de la phase pour la saison, par tour</summary>
		public static List<PlayoffsCorrespondance> RechercherMatchsPlayoffsTriesParTour(int id_competition, int id_phase, short annee, int conference, int id_groupe)
		{
			return RechercherMatchsPlayoffsTriesParTour(id_competition, id_phase, annee).Where(u => u.Conference == conference && u.Groupe == id_groupe).ToList();
		}

		/// <summary>Le nombre de victoires de l'équipe dans la compétition pour la saison, sans les amicaux (type 2)</summary>
		public static int RechercherNombreDeVictoiresDeLEquipeDansLaCompetition(int id_equipe, int id_competition, short annee_debut)
		{
			return VictoiresDefaites(id_equipe, "id_competition = @id_competition AND type_competition <> 2 AND" + SAISON, "RechercherNombreDeVictoiresDeLEquipeDansLaCompetition", Saison(annee_debut).Concat(new[] { P("@id_competition", id_competition) }).ToArray())[0];
		}

		/// <summary>Le nombre de défaites de l'équipe dans la compétition pour la saison, sans les amicaux (type 2)</summary>
		public static int RechercherNombreDeDefaitesDeLEquipeDansLaCompetition(int id_equipe, int id_competition, short annee_debut)
		{
			return VictoiresDefaites(id_equipe, "id_competition = @id_competition AND type_competition <> 2 AND" + SAISON, "RechercherNombreDeDefaitesDeLEquipeDansLaCompetition", Saison(annee_debut).Concat(new[] { P("@id_competition", id_competition) }).ToArray())[1];
		}

		/// <summary>Le prochain match de l'équipe à partir de la date</summary>
		public static CalendrierMatch RechercherProchainMatchEquipe(int id_equipe, DateTime date)
		{
			return Matchs("date >= @date AND (equipe_home = @idt OR equipe_away = @idt)", "RechercherProchainMatchEquipe", P("@date", Secondes(date)), P("@idt", id_equipe)).FirstOrDefault();
		}

		/// <summary>Les résultats des matchs de la compétition entre les deux dates</summary>
		public static List<JournalResultat> RechercherResultatsMatchs(int id_competition, DateTime dateDebut, DateTime dateFin)
		{
			return Lire("SELECT * FROM DYN_calendrier, DYN_resultat WHERE DYN_resultat.id_match = DYN_calendrier.match_id AND id_competition = @id_competition AND date >= @d1 AND date <= @d2 ORDER BY date",
				r => new JournalResultat(r), "RechercherResultatsMatchs", P("@id_competition", id_competition), P("@d1", Secondes(dateDebut)), P("@d2", Secondes(dateFin)));
		}

		/// <summary>Les victoires et défaites de l'équipe à domicile dans la phase</summary>
		public static int[] RechercherResultatsMatchsADomicile(int id_competition, int id_equipe, int id_phase)
		{
			return VictoiresDefaites(id_equipe, "equipe_home = @id_equipe AND id_competition = @id_competition AND id_phase = @id_phase", "RechercherResultatsMatchsADomicile", P("@id_competition", id_competition), P("@id_phase", id_phase));
		}

		/// <summary>Les victoires et défaites de l'équipe à l'extérieur dans la phase</summary>
		public static int[] RechercherResultatsMatchsALExterieur(int id_competition, int id_equipe, int id_phase)
		{
			return VictoiresDefaites(id_equipe, "equipe_away = @id_equipe AND id_competition = @id_competition AND id_phase = @id_phase", "RechercherResultatsMatchsALExterieur", P("@id_competition", id_competition), P("@id_phase", id_phase));
		}

		/// <summary>Les victoires et défaites de l'équipe dans la phase contre les équipes de la conférence</summary>
		public static int[] RechercherResultatsMatchsConference(int id_competition, int id_equipe, int id_phase, int conference)
		{
			string adversaires = "(SELECT id_equipe FROM DYN_equipe WHERE championnat_id = @id_competition AND conference = @conference)";
			return VictoiresDefaites(id_equipe, "id_competition = @id_competition AND id_phase = @id_phase AND equipe_home IN " + adversaires + " AND equipe_away IN " + adversaires, "RechercherResultatsMatchsConference",
				P("@id_competition", id_competition), P("@id_phase", id_phase), P("@conference", conference));
		}

		/// <summary>Les victoires et défaites de l'équipe dans la phase contre les équipes de la division</summary>
		public static int[] RechercherResultatsMatchsDivision(int id_competition, int id_equipe, int id_phase, short division)
		{
			string adversaires = "(SELECT id_equipe FROM DYN_equipe WHERE championnat_id = @id_competition AND division = @division)";
			return VictoiresDefaites(id_equipe, "id_competition = @id_competition AND id_phase = @id_phase AND equipe_home IN " + adversaires + " AND equipe_away IN " + adversaires, "RechercherResultatsMatchsDivision",
				P("@id_competition", id_competition), P("@id_phase", id_phase), P("@division", division));
		}

		/// <summary>Les victoires et défaites de l'équipe sur tous ses matchs joués</summary>
		public static int[] RechercherResultatsMatchsSurLaSaison(int id_equipe)
		{
			return VictoiresDefaites(id_equipe, "1 = 1", "RechercherResultatsMatchsSurLaSaison");
		}

		/// <summary>Les matchs joués de la compétition et leurs résultats</summary>
		public static List<TupleGameAndResult> RechercherTousLesMatchsFinisDUneCompetition(int id_competition)
		{
			return MatchsEtResultats("id_competition = @id_competition AND" + JOUE, "RechercherTousLesMatchsFinisDUneCompetition", P("@id_competition", id_competition));
		}

		/// <summary>Les matchs joués de l'équipe pendant la saison</summary>
		public static List<CalendrierMatch> RechercherTousLesMatchsFinisDUneEquipe(int id_equipe, short annee)
		{
			return Matchs("(equipe_home = @idt OR equipe_away = @idt) AND" + JOUE + "AND" + SAISON, "RechercherTousLesMatchsFinisDUneEquipe", Saison(annee).Concat(new[] { P("@idt", id_equipe) }).ToArray());
		}

		/// <summary>Les matchs pas encore joués de ces équipes à partir de la date</summary>
		public static List<CalendrierMatch> RechercherTousLesMatchsNonJouesDesEquipes(List<int> equipes, DateTime date)
		{
			List<SQLiteParameter> p = new List<SQLiteParameter>() { P("@date", Secondes(date)) };
			string ids = ParametresIn("e", equipes, (n, v) => p.Add(P(n, v)));
			return Matchs("date >= @date AND (equipe_home IN (" + ids + ") OR equipe_away IN (" + ids + ")) AND" + NON_JOUE, "RechercherTousLesMatchsNonJouesDesEquipes", p.ToArray());
		}

		/// <summary>Les équipes qui ont des matchs dans la phase pendant la saison</summary>
		public static List<int> RechercherToutesLesEquipesDUnePhaseAElimination(PhaseCompetition phase, short annee)
		{
			SQLiteParameter[] parametres = Saison(annee).Concat(new[] { P("@id_competition", phase.IdCompetition), P("@id_phase", phase.Id) }).ToArray();
			return Lire("SELECT equipe_home FROM DYN_calendrier WHERE id_competition = @id_competition AND id_phase = @id_phase AND" + SAISON + "UNION SELECT equipe_away FROM DYN_calendrier WHERE id_competition = @id_competition AND id_phase = @id_phase AND" + SAISON,
				r => Convert.ToInt32(r[0]), "RechercherToutesLesEquipesDUnePhaseAElimination", parametres);
		}

		/// <summary>L'équipe qui a gagné le match (0 s'il n'est pas joué)</summary>
		public static int RechercherVainqueurMatchFromId(int id_match)
		{
			return LireEntier("SELECT CASE WHEN home_score > away_score THEN equipe_home ELSE equipe_away END FROM DYN_calendrier, DYN_resultat WHERE DYN_resultat.id_match = DYN_calendrier.match_id AND match_id = @id_match",
				"RechercherVainqueurMatchFromId", P("@id_match", id_match));
		}

		#endregion

		#region PERSISTANCE

		/// <summary>Ajoute le match au calendrier (il prend l'id que la base lui donne), ou le met à jour s'il y est déjà</summary>
		public static void PersisterUnMatch(CalendrierMatch match)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				string requete = match.IdMatch == 0
					? "INSERT INTO DYN_calendrier (date, equipe_home, equipe_away, id_competition, id_salle, pays_id, type_competition, journee, id_phase, cote_home, cote_away, archives, groupe) VALUES (@date, @equipe_home, @equipe_away, @id_competition, @id_salle, @pays_id, @type_competition, @journee, @id_phase, @cote_home, @cote_away, @archives, @groupe); SELECT last_insert_rowid();"
					: "UPDATE DYN_calendrier SET date = @date, equipe_home = @equipe_home, equipe_away = @equipe_away, id_competition = @id_competition, id_salle = @id_salle, pays_id = @pays_id, type_competition = @type_competition, journee = @journee, id_phase = @id_phase, cote_home = @cote_home, cote_away = @cote_away, archives = @archives, groupe = @groupe WHERE match_id = @match_id; SELECT @match_id;";
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@match_id", match.IdMatch);
					command.Parameters.AddWithValue("@date", Secondes(match.DateDuMatch));
					command.Parameters.AddWithValue("@equipe_home", match.EquipeHome);
					command.Parameters.AddWithValue("@equipe_away", match.EquipeAway);
					command.Parameters.AddWithValue("@id_competition", match.IdCompetition);
					command.Parameters.AddWithValue("@id_salle", match.IdSalle);
					command.Parameters.AddWithValue("@pays_id", match.Pays_id);
					command.Parameters.AddWithValue("@type_competition", match.Type_competition);
					command.Parameters.AddWithValue("@journee", match.Journee);
					command.Parameters.AddWithValue("@id_phase", match.IdPhase);
					command.Parameters.AddWithValue("@cote_home", match.CoteHome);
					command.Parameters.AddWithValue("@cote_away", match.CoteAway);
					command.Parameters.AddWithValue("@archives", match.Archives);
					command.Parameters.AddWithValue("@groupe", match.Groupe);
					match.IdMatch = Convert.ToInt32(command.ExecuteScalar());
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, $"{nomClasse} > " + MethodInfoHelper.GetCurrentMethod("PersisterUnMatch")); }
		}

		/// <summary>Enregistre la place d'un match dans sa série de playoffs</summary>
		public static void PersisterCorrespondancePlayoffs(PlayoffsCorrespondance correspondance)
		{
			Executer("INSERT INTO DYN_playoff_correspondance (id_match, id_competition, id_phase, annee, tour, index_match, conference, groupe, match_nb) VALUES (@id_match, @id_competition, @id_phase, @annee, @tour, @index_match, @conference, @groupe, @match_nb)",
				"PersisterCorrespondancePlayoffs", P("@id_match", correspondance.IdMatch), P("@id_competition", correspondance.IdCompetition), P("@id_phase", correspondance.IdPhase), P("@annee", correspondance.Annee),
				P("@tour", correspondance.Tour), P("@index_match", correspondance.IndexMatch), P("@conference", correspondance.Conference), P("@groupe", correspondance.Groupe), P("@match_nb", correspondance.MatchNb));
		}

		#endregion

		#region SUPPRESSION

		/// <summary>Supprime toutes les séries de playoffs</summary>
		public static void SupprimerCorrespondancePlayoffs()
		{
			Executer("DELETE FROM DYN_playoff_correspondance", "SupprimerCorrespondancePlayoffs");
		}

		/// <summary>Supprime la place du match dans sa série de playoffs</summary>
		public static void SupprimerCorrespondancePlayoffs(int id_competition, int id_match)
		{
			Executer("DELETE FROM DYN_playoff_correspondance WHERE id_competition = @id_competition AND id_match = @id_match", "SupprimerCorrespondancePlayoffs", P("@id_competition", id_competition), P("@id_match", id_match));
		}

		/// <summary>Supprime tous les résultats</summary>
		public static void SupprimerLesResultats()
		{
			Executer("DELETE FROM DYN_resultat", "SupprimerLesResultats");
		}

		/// <summary>Supprime les matchs d'avant la date</summary>
		public static void SupprimerTousLesMatchsAnterieurs(DateTime date)
		{
			Executer("DELETE FROM DYN_calendrier WHERE date < @date", "SupprimerTousLesMatchsAnterieurs", P("@date", Secondes(date)));
		}

		/// <summary>Supprime le match du calendrier</summary>
		public static void SupprimerUnMatch(int id_match)
		{
			Executer("DELETE FROM DYN_calendrier WHERE match_id = @id_match", "SupprimerUnMatch", P("@id_match", id_match));
		}

		#endregion
	}
}
