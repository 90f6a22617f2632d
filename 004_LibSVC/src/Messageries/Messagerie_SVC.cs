/*
 * Runs the game's mailbox service. Most static methods pass searches, updates and deletions
 * straight to Messagerie_DAO, and a few hold real logic. envoyerEmail first stores a message
 * through a fresh DAO instance. It then builds an in-memory MessageEmail so that
 * AvertirLUtilisateurDansLaSimulation can raise a simulation notice for qualifying types. A shared
 * list, IHM_Memoire.ListeDesMessagesToleres, records which messages the user has tolerated, and
 * the count of messages still needing attention excludes them. The routines that send match,
 * contract and recruitment messages read the current club, national team and date from
 * Partie_Memoire, and they log every exception to Monitoring instead of passing it to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Messagerie;
using LibMETIER.Simulations;
using LibSVC.Messageries;
using LibSVC.Joueurs;
using LibSVC.Simulations;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibSVC.Contrats;
using LibDAO;
using LibSVC.Calendriers;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibMETIER.Equipes.Nationales;
using LibSVC.Competitions.Phases;
using LibMETIER.Equipes;
using LibSVC.Design;
using LibSVC.Equipes.Staffs;
using LibMETIER.IHM;
using LibMEMOIRE.IHM;
using LibBDD;
using LibCONSTANTES.Calendriers;
using LibMEMOIRE;
using LibMETIER.Competitions.MELTANIA;
using LibSVC.Competitions.Clubs;

namespace LibSVC.Messageries
{
	public partial class Messagerie_SVC
	{
		private const string nomClasse = "Messagerie_SVC";

		public static MessageEmail RechercherEmailParId(int id)
		{
			return Messagerie_DAO.RechercherEmailParId(id);
		}

		public static List<MessageEmail> RechercherTousLesEmails()
		{
			return Messagerie_DAO.RechercherTousLesEmails();
		}

		/// <summary>
		/// Loads the whole list from the DAO and counts it in memory, so it costs as much as the
		/// overload below that returns the list.
		/// </summary>
		public static int RechercherLeNombreDeMessagesQuiStoppentLaSimulation(bool inclure_bloquants, bool inclure_importants)
		{
			return Messagerie_DAO.RechercherLesMessagesQuiStoppentLaSimulation(inclure_bloquants, inclure_importants).Count;
		}

		public static List<MessageEmail> RechercherLesMessagesQuiStoppentLaSimulation(bool inclure_bloquants, bool inclure_importants)
		{
			return Messagerie_DAO.RechercherLesMessagesQuiStoppentLaSimulation(inclure_bloquants, inclure_importants);
		}

		/// <summary>
		/// Uses a separate DAO query that returns the count directly and takes no
		/// bloquant/important flags.
		/// </summary>
		public static int RechercherLeNombreDeMessagesQuiBloquentLaSimulation()
		{
			return Messagerie_DAO.RechercherLeNombreDeMessagesQuiBloquentLaSimulation();
		}

		public static List<MessageEmail> RechercherLesMessagesParTypeEtInfo2(int type, int info2)
		{
			return Messagerie_DAO.RechercherLesMessagesParTypeEtInfo2(type, info2);
		}

		/// <summary>
		/// Counts the messages that still block progress. A MessageEmailImportant counts while Lu
		/// is 0, and a MessageEmailBloquant counts while InteractionEffectuee is false. Either kind
		/// is skipped if its Id is in the tolerated list. Example: an unread important message with
		/// Id 4 that is tolerated, an unread important message with Id 5, and a bloquant with Id 6
		/// whose interaction is done give 1.
		/// </summary>
		public static int RechercherLeNombreDeMessagesNonToleres(List<MessageEmail> _messagesActuels)
		{
			int nombre = 0;
			for (int i = 0; i < _messagesActuels.Count; i++)
			{
				if ((_messagesActuels[i].Lu == 0 && _messagesActuels[i] is MessageEmailImportant) || (!_messagesActuels[i].InteractionEffectuee && _messagesActuels[i] is MessageEmailBloquant))
				{
					// Count runs immediately inside the iteration, so the captured index i still
					// points at the current message. The match is by Id only, and each message is
					// scanned against the whole tolerated list.
					if (IHM_Memoire.ListeDesMessagesToleres.Count((MessageEmail u) => u.Id == _messagesActuels[i].Id) == 0)
					{
						nombre++;
					}
				}
			}
			return nombre;
		}

		/// <summary>
		/// Makes the tolerated list follow the current messages. The add runs first and the prune
		/// second; the entries just added come from list, so the prune keeps them.
		/// </summary>
		public static void AjouterDeNouveauxMessagesToleres(List<MessageEmail> list)
		{
			// Only MessageEmailImportant items are added, and only when no tolerated entry has the
			// same Id. Bloquant messages never enter the list here.
			IHM_Memoire.ListeDesMessagesToleres.AddRange(list.Where((MessageEmail u) => u is MessageEmailImportant && IHM_Memoire.ListeDesMessagesToleres.Count((MessageEmail v) => v.Id == u.Id) == 0));
			// Drops tolerated entries whose Id is absent from list. Example: tolerated {1,2} and
			// list {2, 3 important, 4 not important} gives {1,2,3} after the add and {2,3} after
			// the prune.
			IHM_Memoire.ListeDesMessagesToleres.RemoveAll((MessageEmail u) => list.Count((MessageEmail v) => v.Id == u.Id) == 0);
		}

		public static void NePlusTolererUnMessage(MessageEmail me2)
		{
			// Removes by Id, so any object with the same Id works. An Id that is not present
			// changes nothing.
			IHM_Memoire.ListeDesMessagesToleres.RemoveAll((MessageEmail u) => u.Id == me2.Id);
		}

		/// <summary>
		/// Integer overload. info_complet is stored as its decimal text. The type is narrowed to
		/// short for the DAO, so it must fit in −32768..32767.
		/// </summary>
		public static void envoyerEmail(DateTime date, string auteur, string sujet, int type, int info_complet, int info2 = 0, int info3 = 0, int info4 = 0, int info5 = 0, int info6 = 0, int info7 = 0, int info8 = 0, int info9 = 0)
		{
			// This object exists only for the notice. It has Id 0 and Lu 0, because the stored
			// row's id is never read back.
			MessageEmail message = new MessageEmail(0, sujet, auteur, type, date, 0, info_complet.ToString(), info2, info3, info4, info5, info6, info7, info8, info9, false);
			Messagerie_DAO messagerie_DAO = new Messagerie_DAO();
			// The DAO write comes before the notice, so if the write throws, no notice is raised.
			messagerie_DAO.envoyerEmail(date, auteur, sujet, (short)type, info_complet + string.Empty, info2, info3, info4, info5, info6, info7, info8, info9);
			AvertirLUtilisateurDansLaSimulation(message);
		}

		/// <summary>
		/// String overload. It is used for composite payloads such as the series/unavailable-player
		/// string or comma-separated player ids.
		/// </summary>
		public static void envoyerEmail(DateTime date, string auteur, string sujet, int type, string info_complet, int info2 = 0, int info3 = 0, int info4 = 0, int info5 = 0, int info6 = 0, int info7 = 0, int info8 = 0, int info9 = 0)
		{
			MessageEmail message = new MessageEmail(0, sujet, auteur, type, date, 0, info_complet, info2, info3, info4, info5, info6, info7, info8, info9, false);
			Messagerie_DAO messagerie_DAO = new Messagerie_DAO();
			messagerie_DAO.envoyerEmail(date, auteur, sujet, (short)type, info_complet, info2, info3, info4, info5, info6, info7, info8, info9);
			AvertirLUtilisateurDansLaSimulation(message);
		}

		private static void AvertirLUtilisateurDansLaSimulation(MessageEmail email)
		{
			// Two ranges raise a simulation notice: any type from 10000 up except 10002, and any
			// type from 5000 to 9999 except 5001 and 5002. Everything below 5000 is left out.
			if ((email.TypeEmail >= Messagerie_DAO.TYPE_EMAIL_BLOQUANT && email.TypeEmail != 10002) || (email.TypeEmail >= Messagerie_DAO.TYPE_EMAIL_IMPORTANT && email.TypeEmail < Messagerie_DAO.TYPE_EMAIL_BLOQUANT && email.TypeEmail != 5001 && email.TypeEmail != 5002))
			{
				SimulationInformations_SVC.AjouterInformation(new SimulationInformation(email, 10));
			}
		}

		public static void UpdateLuEmail(int id, byte valeur)
		{
			Messagerie_DAO messagerie_DAO = new Messagerie_DAO();
			messagerie_DAO.UpdateLuEmail(id, valeur);
		}

		public static void UpdateInteractionEmail(int id, bool valeur)
		{
			Messagerie_DAO messagerie_DAO = new Messagerie_DAO();
			messagerie_DAO.UpdateInteractionEmail(id, valeur);
		}

		public static void UpdateArgsEmail(MessageEmail message)
		{
			Messagerie_DAO.UpdateArgsEmail(message);
		}

		public static void supprimerMails(DateTime dateTime)
		{
			// The DAO gets a cutoff 60 days before the given date. For example, 1 March in a
			// non-leap year becomes 31 December. How that cutoff is compared is left to the DAO.
			dateTime = dateTime.AddDays(-60.0);
			Messagerie_DAO messagerie_DAO = new Messagerie_DAO();
			messagerie_DAO.supprimerEmails(dateTime);
		}

		public static void SupprimerEmailsParType(int type)
		{
			Messagerie_DAO.SupprimerEmailsParType(type);
		}

		public static void SupprimerEmailParId(int id)
		{
			Messagerie_DAO.SupprimerEmailParId(id);
		}

		/// <summary>
		/// Same as the single-argument overload, but the deletion is also narrowed by the
		/// info_comple text.
		/// </summary>
		public static void SupprimerEmailsParType(int type, string info_comple)
		{
			Messagerie_DAO.SupprimerEmailsParType(type, info_comple);
		}

		public static void SupprimerTousLesMessagesNonBloquants()
		{
			try
			{
				// Loads every email, keeps those that are not MessageEmailBloquant, and hands that
				// list to the DAO in one call. A failure is logged and the caller is not told.
				Messagerie_DAO.SupprimerEmails(RechercherTousLesEmails().Where((MessageEmail u) => !(u is MessageEmailBloquant)).ToList());
			}
			catch (Exception exception)
			{
				Monitoring.Exception(exception, "Messagerie_SVC > " + MethodInfoHelper.GetCurrentMethod("SupprimerTousLesMessagesNonBloquants"));
			}
		}

		/// <summary>
		/// Checks the club first and the national team second, and sends one message per team that
		/// has a match on the current date. On a day when both play, two messages go out. An
		/// exception in the club lookup also skips the national-team part, because both share one
		/// try block.
		/// </summary>
		public static void EnvoyerUnMessageAvantLeMatch()
		{
			try
			{
				if (Partie_Memoire.Equipe_id > 0)
				{
					CalendrierMatch calendrierMatch = Calendrier_SVC.MatchEnFctDuJour(Partie_Memoire.DateActuelle, Partie_Memoire.Equipe_id);
					if (calendrierMatch != null)
					{
						EnvoyerUnMessageAvantLeMatch(Partie_Memoire.Equipe_id, calendrierMatch);
					}
				}
				// The early return skips only the national-team part; the club part has already
				// run.
				if (Partie_Memoire.EquipeNationaleId <= 0)
				{
					return;
				}
				CalendrierMatch matchEquipeNationale = Calendrier_SVC.MatchEnFctDuJour(Partie_Memoire.DateActuelle, Partie_Memoire.EquipeNationaleId);
				if (matchEquipeNationale != null)
				{
					EnvoyerUnMessageAvantLeMatch(Partie_Memoire.EquipeNationaleId, matchEquipeNationale);
				}
			}
			catch (Exception exception)
			{
				Monitoring.Exception(exception, "Messagerie_SVC > " + MethodInfoHelper.GetCurrentMethod("EnvoyerUnMessageAvantLeMatch"));
			}
		}

		/// <summary>
		/// Only matches with IdCompetition above 0 produce a message. If the competition lookup
		/// returns null, the NullReferenceException is caught and logged here.
		/// </summary>
		private static void EnvoyerUnMessageAvantLeMatch(int id_equipe, CalendrierMatch match_a_jouer)
		{
			try
			{
				if (match_a_jouer.IdCompetition > 0)
				{
					Competition competition = Competitions_SVC.RechercherCompetitionParId(match_a_jouer.IdCompetition);
					PhaseCompetition phaseCompetition = competition.Regles.RechercherPhaseDepuisId(match_a_jouer.IdPhase, true);
					// When either quoted odd is still 0, the odds are calculated from both teams
					// and the competition before the message is built.
					if (match_a_jouer.CoteHome == 0f || match_a_jouer.CoteAway == 0f)
					{
						Calendrier_SVC.calculerLesCotesDuMatch(match_a_jouer, Equipes_SVC.RechercherEquipeParId(match_a_jouer.EquipeHome), Equipes_SVC.RechercherEquipeParId(match_a_jouer.EquipeAway), competition);
					}
					// A phase that is neither PhaseClassement nor PhaseElimination sends nothing.
					if (phaseCompetition is PhaseClassement)
					{
						PhaseClassement phaseClassement = (PhaseClassement)phaseCompetition;
						EnvoyerUnMessageAvantLeMatchSelonPhase(competition, phaseClassement, id_equipe, match_a_jouer);
					}
					else if (phaseCompetition is PhaseElimination)
					{
						PhaseElimination phaseElimination = (PhaseElimination)phaseCompetition;
						EnvoyerUnMessageAvantLeMatchSelonPhase(competition, phaseElimination, id_equipe, match_a_jouer);
					}
				}
			}
			catch (Exception exception)
			{
				Monitoring.Exception(exception, "Messagerie_SVC > " + MethodInfoHelper.GetCurrentMethod("EnvoyerUnMessageAvantLeMatch"));
			}
		}

		/// <summary>
		/// Knockout-phase message of type 124. Its fields are: info2 = match id, info3 = team id,
		/// info4–info7 = the four situation values, and info8 and info9 = 0.
		/// </summary>
		private static void EnvoyerUnMessageAvantLeMatchSelonPhase(Competition competition, PhaseElimination phaseElimination, int id_equipe, CalendrierMatch match_a_jouer)
		{
			try
			{
				Equipe eq1 = Equipes_SVC.RechercherEquipeParId(id_equipe);
				// The opponent is whichever side is not id_equipe. Example: home 12, away 30 and
				// id_equipe 12 make team 30 the opponent. When no opponent is found, nothing is
				// sent.
				Equipe equipe = ((match_a_jouer.EquipeHome != id_equipe) ? Equipes_SVC.RechercherEquipeParId(match_a_jouer.EquipeHome) : Equipes_SVC.RechercherEquipeParId(match_a_jouer.EquipeAway));
				if (equipe != null)
				{
					int type = 124;
					string from = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
					string sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_124").Replace("#t1", equipe.NomCourtEquipe);
					string info_complet = string.Empty;
					int id_match = match_a_jouer.IdMatch;
					int id_equipe2 = id_equipe;
					int var_perso = 0;
					int var_perso_lvl = 0;
					int var_perso2 = 0;
					int var_perso_lvl2 = 0;
					int var_perso3 = 0;
					int var_perso4 = 0;
					// The situation array is read by position, so it must hold at least four
					// values for an elimination phase.
					int[] situation = Phases_SVC.RechercherLaSituationDUneEquipeAvantUnMatch(competition, eq1, phaseElimination, match_a_jouer);
					var_perso = situation[0];
					var_perso_lvl = situation[1];
					var_perso2 = situation[2];
					var_perso_lvl2 = situation[3];
					if (type > 0)
					{
						// Passes the two teams back in the match's home/away order, whichever side
						// the player's team is on.
						info_complet = RechercherLesSeriesEtJoueursIndisponibles(competition, phaseElimination, (match_a_jouer.EquipeHome == id_equipe) ? eq1 : equipe, (match_a_jouer.EquipeAway == id_equipe) ? eq1 : equipe, match_a_jouer);
						envoyerEmail(Partie_Memoire.DateActuelle, from, sujet, type, info_complet, id_match, id_equipe2, var_perso, var_perso_lvl, var_perso2, var_perso_lvl2, var_perso3, var_perso4);
					}
				}
			}
			catch (Exception exception)
			{
				Monitoring.Exception(exception, "Messagerie_SVC > " + MethodInfoHelper.GetCurrentMethod("EnvoyerUnMessageAvantLeMatchSelonPhase"));
			}
		}

		/// <summary>
		/// Ranking-phase message of type 125. It reuses the SUJET_MESSAGE_124 subject and copies
		/// only the first two situation values, so info6 and info7 stay 0.
		/// </summary>
		private static void EnvoyerUnMessageAvantLeMatchSelonPhase(Competition competition, PhaseClassement phaseClassement, int id_equipe, CalendrierMatch match_a_jouer)
		{
			try
			{
				Equipe eq1 = Equipes_SVC.RechercherEquipeParId(id_equipe);
				Equipe equipe = ((match_a_jouer.EquipeHome != id_equipe) ? Equipes_SVC.RechercherEquipeParId(match_a_jouer.EquipeHome) : Equipes_SVC.RechercherEquipeParId(match_a_jouer.EquipeAway));
				if (equipe != null)
				{
					int type = 125;
					string from = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
					string sujet = Localisation.GetStringFromResources("SUJET_MESSAGE_124").Replace("#t1", equipe.NomCourtEquipe);
					string info_complet = string.Empty;
					int id_match = match_a_jouer.IdMatch;
					int id_equipe2 = id_equipe;
					int var_perso = 0;
					int var_perso_lvl = 0;
					int var_perso2 = 0;
					int var_perso_lvl2 = 0;
					int var_perso3 = 0;
					int var_perso4 = 0;
					int[] situation = Phases_SVC.RechercherLaSituationDUneEquipeAvantUnMatch(competition, eq1, phaseClassement, match_a_jouer);
					var_perso = situation[0];
					var_perso_lvl = situation[1];
					if (type > 0)
					{
						info_complet = RechercherLesSeriesEtJoueursIndisponibles(competition, phaseClassement, (match_a_jouer.EquipeHome == id_equipe) ? eq1 : equipe, (match_a_jouer.EquipeAway == id_equipe) ? eq1 : equipe, match_a_jouer);
						envoyerEmail(Partie_Memoire.DateActuelle, from, sujet, type, info_complet, id_match, id_equipe2, var_perso, var_perso_lvl, var_perso2, var_perso_lvl2, var_perso3, var_perso4);
					}
				}
			}
			catch (Exception exception)
			{
				Monitoring.Exception(exception, "Messagerie_SVC > " + MethodInfoHelper.GetCurrentMethod("EnvoyerUnMessageAvantLeMatchSelonPhase"));
			}
		}

		/// <summary>
		/// Builds "seriesHome,globalHome,seriesAway,globalAway|" followed by home entries, then
		/// "|", then away entries, with no trailing separator. Each entry is "playerId,b,injuryId;"
		/// or "playerId,s,nationalTeamId;". Example: "3,5,1,2|17,b,42;|8,s,4;".
		/// </summary>
		private static string RechercherLesSeriesEtJoueursIndisponibles(Competition competition, PhaseCompetition phase, Equipe equipe_home, Equipe equipe_away, CalendrierMatch match_a_jouer)
		{
			string result = string.Empty;
			try
			{
				int serieHome = Equipes_SVC.RechercherSerieEnCours(equipe_home, competition.Id);
				int serieAway = Equipes_SVC.RechercherSerieEnCours(equipe_away, competition.Id);
				int serieGlobaleHome = Equipes_SVC.RechercherSerieToutesCompetitionsConfonduesEnCours(equipe_home);
				int serieGlobaleAway = Equipes_SVC.RechercherSerieToutesCompetitionsConfonduesEnCours(equipe_away);
				result = serieHome + "," + serieGlobaleHome + "," + serieAway + "," + serieGlobaleAway + "|";
				List<Joueur> list = Equipes_SVC.RechercherLesJoueursIndisponiblesPourJouer(equipe_home);
				for (int i = 0; i < list.Count; i++)
				{
					// An injury takes precedence: an injured player is never checked for national
					// selection. An unavailable player who is neither injured nor selected is left
					// out.
					if (list[i].Blesse != 0)
					{
						BlessureHistorique blessureHistorique = Blessures_SVC.RechercherDerniereBlessureDuJoueur(((JoueurEtatCivil)list[i].EtatCivil).IdJoueur);
						result = result + ((JoueurEtatCivil)list[i].EtatCivil).IdJoueur + ",b," + blessureHistorique.IdBlessure + ";";
						continue;
					}
					if (Joueurs_SVC.EstCeQueLeJoueurEstEnSelection(((JoueurEtatCivil)list[i].EtatCivil).IdJoueur))
					{
						EquipeNationale equipeNationale = EquipesNationales_SVC.RechercherEquipeNationaleParId(list[i].EtatCivil.EquipeNationaleChoisie);
						result = result + ((JoueurEtatCivil)list[i].EtatCivil).IdJoueur + ",s," + equipeNationale.IdEquipe + ";";
					}
				}
				result += "|";
				list = Equipes_SVC.RechercherLesJoueursIndisponiblesPourJouer(equipe_away);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].Blesse != 0)
					{
						BlessureHistorique blessureHistorique = Blessures_SVC.RechercherDerniereBlessureDuJoueur(((JoueurEtatCivil)list[i].EtatCivil).IdJoueur);
						result = result + ((JoueurEtatCivil)list[i].EtatCivil).IdJoueur + ",b," + blessureHistorique.IdBlessure + ";";
						continue;
					}
					if (Joueurs_SVC.EstCeQueLeJoueurEstEnSelection(((JoueurEtatCivil)list[i].EtatCivil).IdJoueur))
					{
						EquipeNationale equipeNationale = EquipesNationales_SVC.RechercherEquipeNationaleParId(list[i].EtatCivil.EquipeNationaleChoisie);
						result = result + ((JoueurEtatCivil)list[i].EtatCivil).IdJoueur + ",s," + equipeNationale.IdEquipe + ";";
					}
				}
			}
			catch (Exception exception)
			{
				// Because result grows step by step, a failure partway through returns the part
				// already built rather than an empty string.
				Monitoring.Exception(exception, "Messagerie_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherLesSeriesEtJoueursIndisponibles"));
			}
			return result;
		}

		/// <summary>
		/// Works for the player's club only. It first looks for players whose contracts are ending.
		/// Only if there are none does it check, during the first seven days of June or July, for
		/// youngsters reaching the end of their cursus or youth years. The staff end-of-contract
		/// check runs afterwards in either case.
		/// </summary>
		public static void EnvoyerUnMessagePourLesJoueursFinissants()
		{
			try
			{
				if (Partie_Memoire.Equipe_id > 0)
				{
					List<Joueur> list = null;
					List<ContratJoueur> contratsFinissants = null;
					EquipeClub equipeClub = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
					// The value 30 is passed as the window to the contract search and is also
					// stored as info3 of the type 5018 message.
					if ((contratsFinissants = Contrats_SVC.RechercherContratsJoueursFinissants(Partie_Memoire.Equipe_id, Partie_Memoire.DateActuelle, 30)).Count > 0)
					{
						string sexe = Design_SVC.RechercherStringSexe(equipeClub.Sexe);
						// Here the _1 key is used for a single contract and the _0 key for
						// several, the reverse of the 118 keys below.
						envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), ((contratsFinissants.Count == 1) ? Localisation.GetStringFromResources("TITRE_MESSAGE_116_1" + sexe) : Localisation.GetStringFromResources("TITRE_MESSAGE_116_0" + sexe)), 5018, 0, Partie_Memoire.Equipe_id, 30, 0, 0, 0, 0, 0, 0);
					}
					else if ((Partie_Memoire.DateActuelle.Month == 7 && Partie_Memoire.DateActuelle.Day <= 7) || (Partie_Memoire.DateActuelle.Month == 6 && Partie_Memoire.DateActuelle.Day <= 7))
					{
						bool aUnCursus = false;
						// The cursus rule comes from the club's championship rules. A club with no
						// championship falls through to the recruitment-type branches.
						if (equipeClub.ChampionnatId > 0)
						{
							aUnCursus = Competitions_SVC.RechercherCompetitionParId(equipeClub.ChampionnatId).Regles.AUnCursus;
						}
						if (aUnCursus)
						{
							list = Cursus_SVC.RechercherLesJoueursDeLEquipeEnFinDeCursus(equipeClub);
							if (list != null && list.Count > 0)
							{
								string idsJoueurs = string.Empty;
								// Joins the player ids with commas, for example 7, 9, 12 into
								// "7,9,12". The same pattern repeats in the branches below.
								for (int i = 0; i < list.Count; i++)
								{
									if (i > 0)
									{
										idsJoueurs += ",";
									}
									idsJoueurs += ((JoueurEtatCivil)list[i].EtatCivil).IdJoueur;
								}
								string sexe = Design_SVC.RechercherStringSexe(equipeClub.Sexe);
								envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), ((list.Count == 1) ? Localisation.GetStringFromResources("TITRE_MESSAGE_118_0" + sexe) : Localisation.GetStringFromResources("TITRE_MESSAGE_118_1" + sexe)), 118, idsJoueurs, Partie_Memoire.Equipe_id, equipeClub.ChampionnatId, 0, 0, 0, 0, 0, 0);
							}
						}
						else if (equipeClub.TypeRecrutement == 2 && equipeClub.IdEquipeAssociee > 0)
						{
							list = Espoirs_SVC.RechercherLesJoueursEspoirsDansLeurDerniereAnnee(equipeClub, false);
							if (list.Count > 0)
							{
								string idsJoueurs = string.Empty;
								for (int j = 0; j < list.Count; j++)
								{
									if (j > 0)
									{
										idsJoueurs += ",";
									}
									idsJoueurs += ((JoueurEtatCivil)list[j].EtatCivil).IdJoueur;
								}
								string sexe = Design_SVC.RechercherStringSexe(equipeClub.Sexe);
								envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), ((list.Count == 1) ? Localisation.GetStringFromResources("TITRE_MESSAGE_118_2" + sexe) : Localisation.GetStringFromResources("TITRE_MESSAGE_118_3" + sexe)), 118, idsJoueurs, Partie_Memoire.Equipe_id, equipeClub.ChampionnatId, 0, 0, 0, 0, 0, 0);
							}
							EquipeClub equipeCategorieInferieure = EquipesClubs_SVC.RechercherLEquipeDeCategorieDAgeEnDessous(equipeClub);
							if (equipeCategorieInferieure != null)
							{
								List<Joueur> espoirsCategorieInferieure = Espoirs_SVC.RechercherLesJoueursEspoirsDansLeurDerniereAnnee(equipeCategorieInferieure, false);
								if (espoirsCategorieInferieure.Count > 0)
								{
									string idsJoueurs = string.Empty;
									for (int k = 0; k < espoirsCategorieInferieure.Count; k++)
									{
										if (k > 0)
										{
											idsJoueurs += ",";
										}
										idsJoueurs += ((JoueurEtatCivil)espoirsCategorieInferieure[k].EtatCivil).IdJoueur;
									}
									string sexe = Design_SVC.RechercherStringSexe(equipeClub.Sexe);
									// info2 carries the club and info3 the lower-category team, so
									// the reader can tell which squad the ids belong to.
									envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("TITRE_MESSAGE_5027" + sexe), 5027, idsJoueurs, equipeClub.IdEquipe, equipeCategorieInferieure.IdEquipe, 0, 0, 0, 0, 0, 0);
								}
							}
						}
						else
						{
							// Otherwise every associated team with TypeAssociation 1 whose own
							// TypeRecrutement is 2 gets its own 118 message. In that message info2
							// is the associated team's id, and the sex wording comes from the main
							// club.
							List<EquipeAssociee> equipesAssociees = ((IEnumerable<EquipeAssociee>)equipeClub.EquipesAssociees).Where((EquipeAssociee u) => u.TypeAssociation == 1).ToList();
							for (int l = 0; l < equipesAssociees.Count; l++)
							{
								EquipeClub equipeAssociee = EquipesClubs_SVC.RechercherEquipeParId(equipesAssociees[l].IdEquipe);
								if (equipeAssociee.TypeRecrutement != 2)
								{
									continue;
								}
								list = Espoirs_SVC.RechercherLesJoueursEspoirsDansLeurDerniereAnnee(equipeAssociee, prendre_en_compte_les_autres_equipes: true);
								if (list.Count > 0)
								{
									string idsJoueurs = string.Empty;
									for (int m = 0; m < list.Count; m++)
									{
										if (m > 0)
										{
											idsJoueurs += ",";
										}
										idsJoueurs += ((JoueurEtatCivil)list[m].EtatCivil).IdJoueur;
									}
									string sexe = Design_SVC.RechercherStringSexe(equipeClub.Sexe);
									envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), ((list.Count == 1) ? Localisation.GetStringFromResources("TITRE_MESSAGE_118_6" + sexe) : Localisation.GetStringFromResources("TITRE_MESSAGE_118_7" + sexe)), 118, idsJoueurs, equipeAssociee.IdEquipe, equipeClub.ChampionnatId, 0, 0, 0, 0, 0, 0);
								}
							}
						}
					}
					// Runs after the branches above whether or not they sent anything. It is
					// skipped only if an earlier step threw.
					Staff_SVC.EnvoyerUnMessagePourLesMembresDuStaffQuiArriventEnFinDeContrat(equipeClub.StaffObjet, 30);
				}
			}
			catch (Exception exception)
			{
				Monitoring.Exception(exception, "Messagerie_SVC > " + MethodInfoHelper.GetCurrentMethod("EnvoyerUnMessagePourLesJoueursFinissants"));
			}
		}

		/// <summary>Les messages envoyés par un évènement prévu d'avance (leur type)</summary>
		public enum MessagesPrevus
		{
			/// <summary>Les travaux de la salle sont finis (SUJET_MESSAGE_139)</summary>
			fin_des_travaux = 139
		}

		/// <summary>Type du message du dirigeant : la période de recrutement du championnat se termine (important)</summary>
		public const int TYPE_MESSAGE_FIN_PERIODE_RECRUTEMENT = 5040;

		/// <summary>Jours avant la fin de la période de recrutement où le dirigeant prévient (et le dernier jour)</summary>
		public const int JOURS_AVANT_FIN_PERIODE_RECRUTEMENT = 7;

		/// <summary>
		/// Chaque jour : si la période de recrutement du championnat de mon club se termine dans une
		/// semaine, ou aujourd'hui, le dirigeant l'écrit (info2 = équipe, info3 = championnat,
		/// info4 = période, info5 = jours restants)
		/// </summary>
		public static void EnvoyerUnMessagePourLesFinsDePeriodeDeRecrutement()
		{
			try
			{
				if (Partie_Memoire.Equipe_id <= 0) return;
				EquipeClub equipeClub = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
				if (equipeClub == null || equipeClub.ChampionnatId <= 0) return;
				Competition championnat = Competitions_SVC.RechercherCompetitionParId(equipeClub.ChampionnatId);
				var periode = championnat?.Regles?.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
				if (periode == null) return;
				// Only the dates are subtracted, so the time of day cannot shift the count.
				// Example: DateFin 15 August and today 8 August give 7.
				int joursRestants = (periode.DateFin.Date - Partie_Memoire.DateActuelle.Date).Days;
				// Fires only on exactly 7 days before and on the last day. With DateFin 15 August,
				// 10 August gives 5 and sends nothing, so the routine depends on being called
				// every simulated day.
				if (joursRestants != JOURS_AVANT_FIN_PERIODE_RECRUTEMENT && joursRestants != 0) return;
				// Reaching this point means championnat is not null, because a null championnat
				// makes periode null and the method has already returned. #nb takes the remaining
				// days and #c1 the championship name.
				string sujet = Localisation.GetStringFromResources("TITRE_MESSAGE_FIN_PERIODE_RECRUTEMENT_" + (joursRestants == 0 ? "0" : "1"))
					.Replace("#nb", joursRestants.ToString()).Replace("#c1", championnat.NomCompetition);
				// The integer overload stores 0 as info_complet. info4 holds the period id and
				// info5 the remaining days, which is 7 or 0.
				envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), sujet, TYPE_MESSAGE_FIN_PERIODE_RECRUTEMENT, 0, equipeClub.IdEquipe, equipeClub.ChampionnatId, periode.Id, joursRestants);
			}
			catch (Exception exception)
			{
				Monitoring.Exception(exception, "Messagerie_SVC > " + MethodInfoHelper.GetCurrentMethod("EnvoyerUnMessagePourLesFinsDePeriodeDeRecrutement"));
			}
		}

		/// <summary>
		/// Prefers the player's career inside the club's championship. It falls back to the general
		/// career when the club has no championship or that search returns null or an empty list.
		/// </summary>
		public static List<Sentence> RechercherDescriptionCarriereJoueurLorsSignature(Joueur joueur, EquipeClub equipe, DateTime date_max)
		{
			List<Sentence> list = null;
			if (equipe.ChampionnatId > 0)
			{
				list = RechercherDescriptionCarriereJoueurDansCompetition(joueur, equipe.ChampionnatId, date_max, equipe.IdEquipe);
			}
			if (list == null || list.Count == 0)
			{
				list = RechercherDescriptionCarriereJoueur(joueur, date_max);
			}
			return list;
		}
	}
}
