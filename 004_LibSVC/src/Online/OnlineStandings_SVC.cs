/*
 * Sends a player's account actions and game events to a ranking server as HTTP GET query strings,
 * and turns the JSON replies into result codes or standings. Each public entry point builds a URL
 * from _urlAPI and checks connectivity. It then calls the server either blocking (ReadHTMLPage) or
 * with BeginGetResponse, and both paths route the reply text by TYPE_REQUETE to a matching Fin
 * handler. The handler deserializes the answer, updates the shared static state (IsConnected,
 * _user, _currentPartie) or invokes a stored callback. Game events that cannot be sent are queued
 * as InformationEchouee objects, saved to an offline file with DataContractSerializer, and
 * replayed after a successful login. The queue only exists once InitialiserLesClassementsEnLigne
 * has run; until then, additions are ignored.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using System.Net;
using System.Globalization;
using System.Text;
using LibMETIER.Online;
using LibMETIER.Online.OffLineStorage;
using System.Web.Script.Serialization;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibMEMOIRE.Partie;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Simule;
using LibMETIER.Competitions;
using LibCONSTANTES.Options;
namespace LibSVC.Online
{
	/// <summary>
	/// Every member is static, so the process has one login, one current game and one pending
	/// queue. Replies from the non-blocking path arrive on a thread-pool thread and read and write
	/// these same fields.
	/// </summary>
	public class OnlineStandings_SVC
	{
		/// <summary>
		/// UNKNOWN_ERROR covers empty or unreadable replies, unrecognised server codes and
		/// exceptions; only the server code PBMce02 yields WRONG_LOGIN_PASS.
		/// </summary>
		public enum TYPE_ERREUR_CONNEXION
		{
			SUCCESS,
			NO_CONNECTION,
			UNKNOWN_ERROR,
			WRONG_LOGIN_PASS
		}

		/// <summary>
		/// The values other than SUCCESS, NO_CONNECTION and UNKNOWN_ERROR come from the sub-error
		/// codes listed inside a PBMce03 answer; see FinRequeteInscription.
		/// </summary>
		public enum TYPE_ERREUR_INSCRIPTION
		{
			SUCCESS,
			EXISTING_USERNAME,
			EXISTING_EMAIL,
			NO_CONNECTION,
			UNKNOWN_ERROR,
			INVALID_NICKNAME,
			INVALID_EMAIL
		}

		public enum TYPE_ERREUR_RESET_PASSWORD
		{
			SUCCESS,
			WRONG_EMAIL,
			NO_CONNECTION,
			UNKNOWN_ERROR
		}

		/// <summary>
		/// The game-event handlers (FinCreationPartie and the others below) return these values,
		/// but both dispatchers ignore the return, so their only visible effect is on
		/// _currentPartie.
		/// </summary>
		public enum TYPE_CREATION_PARTIE
		{
			SUCCESS,
			UNKNOWN_ERROR
		}

		public enum TYPE_CHARGER_PARTIE
		{
			SUCCESS,
			UNKNOWN_ERROR
		}

		public enum TYPE_TERMINER_SESSION
		{
			SUCCESS,
			UNKNOWN_ERROR
		}

		public enum TYPE_RESULTAT_MATCH
		{
			SUCCESS,
			UNKNOWN_ERROR
		}

		public enum TYPE_AJOUT_TROPHEE
		{
			SUCCESS,
			UNKNOWN_ERROR
		}

		public enum TYPE_AJOUT_SUCCES
		{
			SUCCESS,
			UNKNOWN_ERROR
		}

		/// <summary>
		/// Chooses which Fin handler receives the reply text in ReadStreamFromResponse,
		/// AppelerLeServeurNonAsync and TerminerLaRequeteSansReponse.
		/// </summary>
		public enum TYPE_REQUETE
		{
			CONNEXION,
			INSCRIPTION,
			RESET_PASS,
			DEBUT_SESSION,
			FIN_SESSION,
			CREER_PARTIE,
			CHARGER_PARTIE,
			AJOUT_RESULTAT_MATCH,
			AJOUT_SUCCES,
			AJOUT_TROPHEE,
			GET_RANKING
		}

		/// <summary>
		/// The callbacks are stored in static fields so a handler that runs later, possibly on
		/// another thread, can report the outcome. A second request of the same kind replaces the
		/// stored callback before the first reply arrives.
		/// </summary>
		public delegate void CallBackConnexion(TYPE_ERREUR_CONNEXION retour);
		public delegate void CallBackRegister(TYPE_ERREUR_INSCRIPTION retour);
		public delegate void CallBackResetPassWord(TYPE_ERREUR_RESET_PASSWORD retour);

		/// <summary>L'API du serveur des classements en ligne (réglage Serveurs.ServeurClassements, cette machine par défaut)</summary>
		private static string _urlAPI { get { return Serveurs.ServeurClassements + "api/"; } }
		/// <summary>
		/// Set only by a successful login reply. Each game call requires it together with
		/// IsConnected, and its id and token go into every URL. A failed login leaves the previous
		/// value in place.
		/// </summary>
		private static UserOnlineStanding _user = null;
		/// <summary>
		/// The server game that match and trophy uploads attach to. A successful create or load
		/// reply sets it; TerminerSession and initialisation clear it.
		/// </summary>
		private static ServerPartie _currentPartie = null;
		/// <summary>
		/// Reset to false at the start of each login and password-reset request; only a login reply
		/// with result 1 sets it back to true. While false, game events are queued instead of sent.
		/// </summary>
		public static bool IsConnected = false;
		/// <summary>
		/// Filled by InitialiserLesClassementsEnLigne. SauvegarderLesInformationsEchouees writes to
		/// this path, so saving before initialisation uses an empty path.
		/// </summary>
		private static string _fileOffLineStorage = "";
		private const string nomClasse = "OnlineStandings_SVC";
		public static CallBackConnexion _callBackConnection;
		private static CallBackResetPassWord _callBackResetPassword;
		private static CallBackRegister _callBackRegister;
		public delegate void RafraichissementEnCours(string operation);
		public delegate void RafraichissementTermine();
		private static RafraichissementEnCours _callbackRafraichissement;
		private static RafraichissementTermine _callbackRafraichissementTermine;
		/// <summary>
		/// Null until InitialiserLesClassementsEnLigne. AjouterInformationEchouee silently drops
		/// items while it is null.
		/// </summary>
		private static List<InformationEchouee> _informationsEchouees = null;
		private static JavaScriptSerializer serializer = new JavaScriptSerializer();
		private static WebClient client = new WebClient();
		private static CallBackClassement _callBackClassement;
		public delegate void CallBackClassement(OnlineStanding classement);
		/// <summary>
		/// DataContractSerializer must know each concrete subclass in order to read or write a
		/// List&lt;InformationEchouee&gt;. A new queued event type has to be listed here, or saving
		/// and loading it throws.
		/// </summary>
		private static readonly Type[] _typesStockageHorsLigne = new Type[] { typeof(AjoutResultatMatch), typeof(AjoutSucces), typeof(AjoutTrophee), typeof(ChargerPartie), typeof(CreationPartie), typeof(FinSession) };

		/// <summary>
		/// Stores the callback first, because FinRequeteConnexion reports through the field rather
		/// than the parameter. With isAsync false, the whole request, the replay of queued events
		/// and the callback all complete before this method returns. With no connection, the
		/// callback fires at once and nothing is sent.
		/// </summary>
		public static void ConnecterLUtilisateur(string pseudo, string password, CallBackConnexion callback, bool isAsync = false)
		{
			try
			{
				//VERIFIER INTERNET
				_callBackConnection = callback;

				// Clears the logged-in flag before the reply, so game events raised while a login
				// is pending or after it fails are queued rather than sent with the old token.
				IsConnected = false;
				string url = _urlAPI + "login/?pseudo=" + pseudo + "&pass=" + password + "&v=" + 2019;

				if (ConnexionInternet_SVC.VerifierConnexion(Serveurs.ServeurClassements))
				{
					if (isAsync)
					{
						AppelerLeServeur(url, TYPE_REQUETE.CONNEXION);
					}
					else
					{
						AppelerLeServeurNonAsync(url, TYPE_REQUETE.CONNEXION);
					}
				}
				else
				{
					// Reported through the parameter directly, since no request, and therefore no
					// handler, will run.
					callback(TYPE_ERREUR_CONNEXION.NO_CONNECTION);
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ConnecterLUtilisateur"));
				callback(TYPE_ERREUR_CONNEXION.UNKNOWN_ERROR);
			}
		}

		/// <summary>
		/// Receives the raw reply from either dispatcher, or null when the request failed. An empty
		/// or null reply gives UNKNOWN_ERROR; result 1 gives SUCCESS; otherwise the code field is
		/// mapped. The stored callback always fires at the end, even after an exception, in which
		/// case it receives UNKNOWN_ERROR unless SUCCESS was already set.
		/// </summary>
		private static void FinRequeteConnexion(string retour_requete)
		{
			TYPE_ERREUR_CONNEXION retour = TYPE_ERREUR_CONNEXION.UNKNOWN_ERROR;
			try
			{
				if (retour_requete == null || retour_requete.Length == 0)
				{
					retour = TYPE_ERREUR_CONNEXION.UNKNOWN_ERROR;
				}
				else
				{
					ServeurAnswer rep = serializer.Deserialize<ServeurAnswer>(retour_requete);
					if (rep != null && rep.result == 1)
					{
						retour = TYPE_ERREUR_CONNEXION.SUCCESS;
						// IsConnected and _user are set together, because every game method checks
						// both before building a URL from the user's id and token.
						IsConnected = true;
						_user = rep.user;
					}
					else if (rep != null)
					{
						switch (rep.code)
						{
							case "PBMce02":
							retour = TYPE_ERREUR_CONNEXION.WRONG_LOGIN_PASS;
							break;
							default:
							retour = TYPE_ERREUR_CONNEXION.UNKNOWN_ERROR;
							break;
						}
					}
					else
					{
						retour = TYPE_ERREUR_CONNEXION.UNKNOWN_ERROR;
					}
				}
				// The queue is replayed before the callback fires, and each replay is a blocking
				// request, so the caller is told of the login only after every queued event has
				// been retried.
				if (retour == TYPE_ERREUR_CONNEXION.SUCCESS)
				{
					EnvoyerLesInformationsEchouees();
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinRequeteConnexion"));
			}
			if (_callBackConnection != null)
			{
				_callBackConnection(retour);
			}
		}

		/// <summary>
		/// Also clears IsConnected, so asking for a reset stops game uploads until the next
		/// successful login, even though _user is kept. Always uses the blocking call.
		/// </summary>
		public static void ResetPassword(string email, CallBackResetPassWord callback)
		{
			try
			{
				_callBackResetPassword = callback;

				IsConnected = false;
				string url = _urlAPI + "resetpass/?email=" + email;

				if (ConnexionInternet_SVC.VerifierConnexion(Serveurs.ServeurClassements))
				{
					AppelerLeServeurNonAsync(url, TYPE_REQUETE.RESET_PASS);
				}
				else
				{
					callback(TYPE_ERREUR_RESET_PASSWORD.NO_CONNECTION);
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ResetPassword"));
				callback(TYPE_ERREUR_RESET_PASSWORD.UNKNOWN_ERROR);
			}
		}

		/// <summary>
		/// Same shape as the login handler: result 1 gives SUCCESS, code PBMce04 gives WRONG_EMAIL,
		/// and anything else, including an exception, gives UNKNOWN_ERROR.
		/// </summary>
		private static void FinRequeteResetPass(string retour_requete)
		{
			TYPE_ERREUR_RESET_PASSWORD retour = TYPE_ERREUR_RESET_PASSWORD.UNKNOWN_ERROR;
			try
			{
				if (retour_requete == null || retour_requete.Length == 0)
				{
					retour = TYPE_ERREUR_RESET_PASSWORD.UNKNOWN_ERROR;
				}
				else
				{
					ServeurAnswer rep = serializer.Deserialize<ServeurAnswer>(retour_requete);
					if (rep != null && rep.result == 1)
					{
						retour = TYPE_ERREUR_RESET_PASSWORD.SUCCESS;
					}
					else if (rep != null)
					{
						switch (rep.code)
						{
							case "PBMce04":
							retour = TYPE_ERREUR_RESET_PASSWORD.WRONG_EMAIL;break;
							default:
							retour = TYPE_ERREUR_RESET_PASSWORD.UNKNOWN_ERROR;
							break;
						}
					}
					else
					{
						retour = TYPE_ERREUR_RESET_PASSWORD.UNKNOWN_ERROR;
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinRequeteResetPass"));
			}
			if (_callBackResetPassword != null)
			{
				_callBackResetPassword(retour);
			}
		}

		/// <summary>
		/// Always blocking, so the callback has fired by the time this returns. A successful
		/// registration does not log the user in; _user and IsConnected are unchanged.
		/// </summary>
		public static void InscrireLUtilisateur(string pseudo, string mdp, string email, int id_pays, CallBackRegister callback)
		{
			try
			{
				_callBackRegister = callback;

				string url = _urlAPI + "subscribe/?pseudo=" + pseudo + "&pass=" + mdp + "&email=" + email + "&country=" + id_pays;

				if (ConnexionInternet_SVC.VerifierConnexion(Serveurs.ServeurClassements))
				{
					AppelerLeServeurNonAsync(url, TYPE_REQUETE.INSCRIPTION);
				}
				else
				{
					callback(TYPE_ERREUR_INSCRIPTION.NO_CONNECTION);
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InscrireLUtilisateur"));
				callback(TYPE_ERREUR_INSCRIPTION.UNKNOWN_ERROR);
			}
		}

		/// <summary>
		/// For code PBMce03, the errors array is scanned until the first recognised sub-code. For
		/// example, errors [PBMce03b, PBMce03e] give EXISTING_USERNAME, because the loop stops
		/// after the first match. PBMce03 with a null errors array keeps the initial UNKNOWN_ERROR.
		/// </summary>
		private static void FinRequeteInscription(string retour_requete)
		{
			TYPE_ERREUR_INSCRIPTION retour = TYPE_ERREUR_INSCRIPTION.UNKNOWN_ERROR;
			try
			{
				if (retour_requete == null || retour_requete.Length == 0)
				{
					retour = TYPE_ERREUR_INSCRIPTION.UNKNOWN_ERROR;
				}
				else
				{
					ServeurAnswer rep = serializer.Deserialize<ServeurAnswer>(retour_requete);
					if (rep != null && rep.result == 1)
					{
						retour = TYPE_ERREUR_INSCRIPTION.SUCCESS;
					}
					else if (rep != null)
					{
						switch (rep.code)
						{
							case "PBMce03":
							if (rep.errors != null)
							{
								retour = TYPE_ERREUR_INSCRIPTION.SUCCESS;
								// The loop condition uses SUCCESS as a marker meaning nothing has
								// been recognised yet, so the first matching code ends the scan.
								for (int i = 0; i < rep.errors.Length && retour == TYPE_ERREUR_INSCRIPTION.SUCCESS; i++)
								{
									switch (rep.errors[i].code)
									{
										case "PBMce03a":retour = TYPE_ERREUR_INSCRIPTION.INVALID_NICKNAME;break;
										case "PBMce03b":retour = TYPE_ERREUR_INSCRIPTION.EXISTING_USERNAME;break;
										case "PBMce03e":retour = TYPE_ERREUR_INSCRIPTION.EXISTING_EMAIL;break;
										case "PBMce03d":retour = TYPE_ERREUR_INSCRIPTION.INVALID_EMAIL;break;
									}
								}
								// No listed sub-code matched, so the marker is turned back into
								// UNKNOWN_ERROR rather than reporting a successful registration.
								if (retour == TYPE_ERREUR_INSCRIPTION.SUCCESS)
								{
									retour = TYPE_ERREUR_INSCRIPTION.UNKNOWN_ERROR;
								}
							}
							break;
							default:
							retour = TYPE_ERREUR_INSCRIPTION.UNKNOWN_ERROR;
							break;
						}
					}
					else
					{
						retour = TYPE_ERREUR_INSCRIPTION.UNKNOWN_ERROR;
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinRequeteInscription"));
			}
			if (_callBackRegister != null)
			{
				_callBackRegister(retour);
			}
		}

		/// <summary>
		/// The default start time is filled in before the connectivity branch, so a queued
		/// CreationPartie keeps the moment it was requested rather than the moment it is replayed.
		/// The time is local, formatted as year-month-day hours:minutes:seconds.
		/// </summary>
		public static void CreerUnePartie(bool async, string nomPartie, int id_equipe_club, int id_championnat, int id_equipe_nationale, string date_start = "")
		{
			try
			{
				if (date_start.Length == 0)
				{
					date_start = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				}
				if (ConnexionInternet_SVC.VerifierConnexion(Serveurs.ServeurClassements) && IsConnected && _user != null)
				{
					string url = _urlAPI + "game/?action=create&id=" + _user.id + "&token=" + _user.token + "&date_start=" + date_start + "&id_equipe_club=" + id_equipe_club + "&id_equipe_nationale=" + id_equipe_nationale + "&id_championnat=" + id_championnat + "&nom_partie=" + nomPartie + "&annee_jeu=" + 2019 + "&v=" + 2019;
					if (async)
					{
						AppelerLeServeur(url, TYPE_REQUETE.CREER_PARTIE);
					}
					else
					{
						AppelerLeServeurNonAsync(url, TYPE_REQUETE.CREER_PARTIE);
					}
				}
				else
				{
					// Stored with all its arguments and resent with async false on the next flush.
					// The reply then sets _currentPartie, which later queued matches in the same
					// flush rely on.
					AjouterInformationEchouee(new CreationPartie(nomPartie, id_equipe_club, id_championnat, id_equipe_nationale, date_start));
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerUnePartie"));
			}
		}

		/// <summary>
		/// Success needs three things: result 1 on the outer answer, result 1 on its nested
		/// session, and a non-null partie. Only then does it become the current game.
		/// </summary>
		private static TYPE_CREATION_PARTIE FinCreationPartie(string retour)
		{
			TYPE_CREATION_PARTIE resRetour = TYPE_CREATION_PARTIE.UNKNOWN_ERROR;
			try
			{
				if (retour == null || retour.Length == 0)
				{
					resRetour = TYPE_CREATION_PARTIE.UNKNOWN_ERROR;
				}
				else
				{

					ServeurAnswer rep = serializer.Deserialize<ServeurAnswer>(retour);
					if (rep.result == 1 && rep.session != null && rep.session.result == 1 && rep.partie != null)
					{
						resRetour = TYPE_CREATION_PARTIE.SUCCESS;
						_currentPartie = rep.partie;
					}
					else
					{
						resRetour = TYPE_CREATION_PARTIE.UNKNOWN_ERROR;
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinCreationPartie"));
			}
			return resRetour;
		}

		/// <summary>
		/// Sends the game name with by_name=1 in place of a numeric id. The raw reply text is
		/// returned only on the blocking path. The method returns an empty string when called with
		/// async true or when the request is queued.
		/// </summary>
		public static string ChargerUnePartie(bool async, string nomPartie, string date_start = "")
		{
			string retour = string.Empty;
			try
			{
				if (date_start.Length == 0)
				{
					date_start = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				}
				if (ConnexionInternet_SVC.VerifierConnexion(Serveurs.ServeurClassements) && IsConnected && _user != null)
				{
					string url = _urlAPI + "game/?action=start&id=" + _user.id + "&token=" + _user.token + "&date_start=" + date_start + "&by_name=1&id_partie=" + nomPartie + "&v=" + 2019;
					if (async)
					{
						AppelerLeServeur(url, TYPE_REQUETE.CHARGER_PARTIE);
					}
					else
					{
						retour = AppelerLeServeurNonAsync(url, TYPE_REQUETE.CHARGER_PARTIE);
					}
				}
				else
				{
					AjouterInformationEchouee(new ChargerPartie(nomPartie, date_start));
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChargerUnePartie"));
			}
			return retour;
		}

		/// <summary>
		/// Unlike creation, no nested session result is checked; result 1 with a partie is enough
		/// to make it the current game.
		/// </summary>
		private static TYPE_CHARGER_PARTIE FinChargerPartie(string retour)
		{
			TYPE_CHARGER_PARTIE resRetour = TYPE_CHARGER_PARTIE.UNKNOWN_ERROR;
			try
			{
				if (retour == null || retour.Length == 0)
				{
					resRetour = TYPE_CHARGER_PARTIE.UNKNOWN_ERROR;
				}
				else
				{
					ServeurAnswer rep = serializer.Deserialize<ServeurAnswer>(retour);
					if (rep.result == 1 && rep.partie != null)
					{
						resRetour = TYPE_CHARGER_PARTIE.SUCCESS;
						_currentPartie = rep.partie;
					}
					else
					{
						resRetour = TYPE_CHARGER_PARTIE.UNKNOWN_ERROR;
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinChargerPartie"));
			}
			return resRetour;
		}

		public static void DemarrerSession()
		{
		}

		/// <summary>
		/// Clears the current game before anything else, even if the request is then queued or
		/// fails. After that, online match and trophy calls without a replayed game id send nothing
		/// until a game is created or loaded again.
		/// </summary>
		public static string TerminerSession(bool async, string date_end = "")
		{
			_currentPartie = null;
			string retour = string.Empty;
			try
			{
				if (date_end.Length == 0)
				{
					date_end = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				}
				if (ConnexionInternet_SVC.VerifierConnexion(Serveurs.ServeurClassements) && IsConnected && _user != null)
				{
					string url = _urlAPI + "game/?action=end&id=" + _user.id + "&token=" + _user.token + "&date_end=" + date_end + "&v=" + 2019;
					if (async)
					{
						AppelerLeServeur(url, TYPE_REQUETE.FIN_SESSION);
					}
					else
					{
						retour = AppelerLeServeurNonAsync(url, TYPE_REQUETE.FIN_SESSION);
					}
				}
				else
				{
					// Queued with the end time already resolved, so the replay reports the
					// original moment.
					AjouterInformationEchouee(new FinSession(date_end));
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("TerminerSession"));
			}
			return retour;
		}

		/// <summary>
		/// Only result 1 counts as success; the reply does not change any state.
		/// </summary>
		private static TYPE_TERMINER_SESSION FinTerminerSession(string retour)
		{
			TYPE_TERMINER_SESSION resRetour = TYPE_TERMINER_SESSION.UNKNOWN_ERROR;
			try
			{
				if (retour == null || retour.Length == 0)
				{
					resRetour = TYPE_TERMINER_SESSION.UNKNOWN_ERROR;
				}
				else
				{
					ServeurAnswer rep = serializer.Deserialize<ServeurAnswer>(retour);
					if (rep.result == 1)
					{
						resRetour = TYPE_TERMINER_SESSION.SUCCESS;
					}
					else
					{
						resRetour = TYPE_TERMINER_SESSION.UNKNOWN_ERROR;
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinTerminerSession"));
			}
			return resRetour;
		}

		/// <summary>
		/// Nothing is sent when UserId is 10. Otherwise, the result is posted only when the user's
		/// Moyennej minus the opponent's is below 3. For example, 75 against 73 gives 2 and is
		/// sent, while 80 against 76 gives 4 and is dropped. Index 0 takes the home points as its
		/// own score, and any other index takes the away points.
		/// </summary>
		public static void AjouterUnMatch(MatchJoue match)
		{
			try
			{
				byte gameUserId = match.UserId;
				if (gameUserId != 10)
				{
					byte gameUserIdAutre = Match.GetEquipeAutre(gameUserId);
					if (match.Equipes[gameUserId].Moyennej - match.Equipes[gameUserIdAutre].Moyennej < 3)
					{
						AjouterUnMatch(true, false, match.ObjetMatch.IdMatch, match.Equipes[gameUserId].ObjetEquipe.IdEquipe, match.Equipes[gameUserIdAutre].ObjetEquipe.IdEquipe, gameUserId == match.EquipeQuiJoueADomicile, match.Equipes[gameUserIdAutre].Moyennej, match.Equipes[gameUserId].Moyennej, Convert.ToInt32(match.Equipes[gameUserIdAutre].ObjetEquipe.Renomee), Convert.ToInt32(match.Equipes[gameUserId].ObjetEquipe.Renomee), gameUserId == 0 ? match.Score.GetPointsAway() : match.Score.GetPointsHome(), gameUserId == 0 ? match.Score.GetPointsHome() : match.Score.GetPointsAway(), match.CompetitionDuMatch.Id);
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnMatch"));
			}
		}

		/// <summary>
		/// Same rules as the played-match overload, but flagged as simulated, with scores taken
		/// from ScoreHome and ScoreAway.
		/// </summary>
		public static void AjouterUnMatch(MatchSimule match)
		{
			try
			{
				byte gameUserId = match.UserId;
				if (gameUserId != 10)
				{
					byte gameUserIdAutre = Match.GetEquipeAutre(gameUserId);
					if (match.Equipes[gameUserId].Moyennej - match.Equipes[gameUserIdAutre].Moyennej < 3)
					{
						AjouterUnMatch(true, true, match.ObjetMatch.IdMatch, match.Equipes[gameUserId].ObjetEquipe.IdEquipe, match.Equipes[gameUserIdAutre].ObjetEquipe.IdEquipe, gameUserId == match.EquipeQuiJoueADomicile, match.Equipes[gameUserIdAutre].Moyennej, match.Equipes[gameUserId].Moyennej, Convert.ToInt32(match.Equipes[gameUserIdAutre].ObjetEquipe.Renomee), Convert.ToInt32(match.Equipes[gameUserId].ObjetEquipe.Renomee), gameUserId == 0 ? match.ScoreAway : match.ScoreHome, gameUserId == 0 ? match.ScoreHome : match.ScoreAway, match.CompetitionDuMatch.Id);
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnMatch"));
			}
		}

		/// <summary>
		/// Three outcomes. Online and logged in with a current game: the match is sent. Online and
		/// logged in without a current game: nothing is sent or queued. Otherwise: the match is
		/// queued. Note that the parameter order puts the opponent's values before the user's for
		/// the average, renown and score.
		/// </summary>
		private static void AjouterUnMatch(bool async, bool isSimule, int id_match, int id_equipe_joueur, int id_equipe_autre, bool is_equipe_joueur_a_domicile, double moyenne_equipe_autre, double moyenne_equipe_joueur, int renommee_equipe_autre, int renommee_equipe_joueur, int score_equipe_autre, int score_equipe_joueur, int id_competition)
		{
			try
			{
				if (ConnexionInternet_SVC.VerifierConnexion(Serveurs.ServeurClassements) && IsConnected && _user != null)
				{
					if (_currentPartie != null)
					{
						// The averages use the invariant culture so the decimal separator is
						// always a dot. For example, 72.5 is sent as "72.5" rather than "72,5"
						// under a French culture.
						string url = _urlAPI + "game/?action=match&id=" + _user.id + "&token=" + _user.token + "&id_partie=" + _currentPartie.id + "&id_equipe_joueur=" + id_equipe_joueur + "&id_equipe_autre=" + id_equipe_autre + "&is_equipe_joueur_a_domicile=" + (is_equipe_joueur_a_domicile ? "1" : "0") + "&moyenne_equipe_autre=" + moyenne_equipe_autre.ToString(CultureInfo.InvariantCulture) + "&moyenne_equipe_joueur=" + moyenne_equipe_joueur.ToString(CultureInfo.InvariantCulture) + "&renomee_equipe_autre=" + renommee_equipe_autre + "&renomee_equipe_joueur=" + renommee_equipe_joueur + "&is_match_simule=" + (isSimule ? "1" : "0") + "&score_equipe_autre=" + score_equipe_autre + "&score_equipe_joueur=" + score_equipe_joueur + "&id_match=" + id_match + "&id_competition=" + id_competition + "&v=" + 2019;
						if (async)
						{
							AppelerLeServeur(url, TYPE_REQUETE.AJOUT_RESULTAT_MATCH);
						}
						else
						{
							AppelerLeServeurNonAsync(url, TYPE_REQUETE.AJOUT_RESULTAT_MATCH);
						}
					}
				}
				else
				{
					AjouterInformationEchouee(new AjoutResultatMatch(isSimule, id_match, id_equipe_joueur, id_equipe_autre, is_equipe_joueur_a_domicile, moyenne_equipe_autre, moyenne_equipe_joueur, renommee_equipe_autre, renommee_equipe_joueur, score_equipe_autre, score_equipe_joueur, id_competition));
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnMatch"));
			}
		}

		/// <summary>
		/// Only result 1 counts as success; the reply changes no state.
		/// </summary>
		private static TYPE_RESULTAT_MATCH FinAjoutResultatMatch(string retour)
		{
			TYPE_RESULTAT_MATCH resRetour = TYPE_RESULTAT_MATCH.UNKNOWN_ERROR;
			try
			{
				if (retour == null || retour.Length == 0)
				{
					resRetour = TYPE_RESULTAT_MATCH.UNKNOWN_ERROR;
				}
				else
				{
					ServeurAnswer rep = serializer.Deserialize<ServeurAnswer>(retour);
					if (rep.result == 1)
					{
						resRetour = TYPE_RESULTAT_MATCH.SUCCESS;
					}
					else
					{
						resRetour = TYPE_RESULTAT_MATCH.UNKNOWN_ERROR;
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinAjoutResultatMatch"));
			}
			return resRetour;
		}

		/// <summary>
		/// Trophies with a competition id of zero or below are skipped. Reputation is looked up
		/// from the competition, and the season is the year of Partie_Memoire.DateActuelle.
		/// </summary>
		public static void AjouterUnTrophee(Trophee trophee)
		{
			try
			{
				if (trophee.IdCompetition > 0)
				{
					AjouterUnTrophee(true, trophee.IdCompetition, trophee.IdEquipe, (int)trophee.Position, Competitions.Competitions_SVC.RechercherCompetitionParId(trophee.IdCompetition).Reputation, Partie_Memoire.DateActuelle.Year);
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnTrophee"));
			}
		}

		/// <summary>
		/// A positive id_partie, which comes from a replayed queue entry, overrides _currentPartie,
		/// so a trophy queued during one game is posted to that game. When offline, a trophy is
		/// queued only if a current game exists, and that game's id is stored with it; otherwise it
		/// is dropped.
		/// </summary>
		private static void AjouterUnTrophee(bool async, int id_competition, int id_equipe, int position_equipe, int reputation_competition, int annee, int id_partie = 0)
		{
			try
			{
				if (ConnexionInternet_SVC.VerifierConnexion(Serveurs.ServeurClassements) && IsConnected && _user != null)
				{
					if (_currentPartie != null || id_partie > 0)
					{
						string url = _urlAPI + "game/?action=trophy&id=" + _user.id + "&token=" + _user.token + "&id_partie=" + (id_partie > 0 ? id_partie : _currentPartie.id) + "&id_competition=" + id_competition + "&id_equipe=" + id_equipe + "&position_equipe=" + position_equipe + "&reputation_competition=" + reputation_competition + "&saison=" + annee + "&v=" + 2019;
						if (async)
						{
							AppelerLeServeur(url, TYPE_REQUETE.AJOUT_TROPHEE);
						}
						else
						{
							AppelerLeServeurNonAsync(url, TYPE_REQUETE.AJOUT_TROPHEE);
						}
					}
				}
				else if (_currentPartie != null)
				{
					AjouterInformationEchouee(new AjoutTrophee(id_competition, id_equipe, position_equipe, reputation_competition, annee, _currentPartie.id));
				}

			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnTrophee"));
			}
		}

		/// <summary>
		/// Only result 1 counts as success; the reply changes no state.
		/// </summary>
		private static TYPE_AJOUT_TROPHEE FinAjoutTrophee(string retour)
		{
			TYPE_AJOUT_TROPHEE resRetour = TYPE_AJOUT_TROPHEE.UNKNOWN_ERROR;
			try
			{
				if (retour == null || retour.Length == 0)
				{
					resRetour = TYPE_AJOUT_TROPHEE.UNKNOWN_ERROR;
				}
				else
				{
					ServeurAnswer rep = serializer.Deserialize<ServeurAnswer>(retour);
					if (rep.result == 1)
					{
						resRetour = TYPE_AJOUT_TROPHEE.SUCCESS;
					}
					else
					{
						resRetour = TYPE_AJOUT_TROPHEE.UNKNOWN_ERROR;
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinAjoutTrophee"));
			}
			return resRetour;
		}

		/// <summary>
		/// Unlike matches and trophies, no current game is needed, so achievements are queued
		/// whenever the user is offline or logged out.
		/// </summary>
		public static void AjouterUnSucces(bool async, string cle_succes)
		{
			try
			{
				if (ConnexionInternet_SVC.VerifierConnexion(Serveurs.ServeurClassements) && IsConnected && _user != null)
				{
					string url = _urlAPI + "success/?action=trophy&id=" + _user.id + "&token=" + _user.token + "&cle_succes=" + cle_succes + "&v=" + 2019;
					if (async)
					{
						AppelerLeServeur(url, TYPE_REQUETE.AJOUT_SUCCES);
					}
					else
					{
						AppelerLeServeurNonAsync(url, TYPE_REQUETE.AJOUT_SUCCES);
					}
				}
				else
				{
					AjouterInformationEchouee(new AjoutSucces(cle_succes));
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnSucces"));
			}
		}

		/// <summary>
		/// Only result 1 counts as success; the reply changes no state.
		/// </summary>
		private static TYPE_AJOUT_SUCCES FinAjoutSucces(string retour)
		{
			TYPE_AJOUT_SUCCES resRetour = TYPE_AJOUT_SUCCES.UNKNOWN_ERROR;
			try
			{
				if (retour == null || retour.Length == 0)
				{
					resRetour = TYPE_AJOUT_SUCCES.UNKNOWN_ERROR;
				}
				else
				{
					ServeurAnswer rep = serializer.Deserialize<ServeurAnswer>(retour);
					if (rep.result == 1)
					{
						resRetour = TYPE_AJOUT_SUCCES.SUCCESS;
					}
					else
					{
						resRetour = TYPE_AJOUT_SUCCES.UNKNOWN_ERROR;
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinAjoutSucces"));
			}
			return resRetour;
		}

		/// <summary>
		/// Replays queued events in their original order using blocking calls, with the progress
		/// callbacks around the batch. Order matters: a queued creation or load sets _currentPartie
		/// before the matches queued after it are sent. On any exception, the whole queue is
		/// discarded.
		/// </summary>
		public static void EnvoyerLesInformationsEchouees()
		{
			try
			{
				if (_informationsEchouees.Count > 0 && ConnexionInternet_SVC.VerifierConnexion(Serveurs.ServeurClassements))
				{
					if (_callbackRafraichissement != null)
					{
						_callbackRafraichissement(Localisation.GetStringFromResources("ONLINE_RAFRAICHISSEMENT_ENCOURS"));
					}
					// The queue is copied and emptied before replaying, because a replay that
					// still cannot be sent calls AjouterInformationEchouee and re-adds itself.
					// Iterating the live list would then pick up entries appended during the loop.
					List<InformationEchouee> informations = new List<InformationEchouee>(_informationsEchouees);
					_informationsEchouees.Clear();
					for (int i = 0; i < informations.Count; i++)
					{
						EnvoyerInformationEchouee(informations[i]);
					}
					if (_callbackRafraichissementTermine != null)
					{
						_callbackRafraichissementTermine();
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerLesInformationsEchouees"));
				_informationsEchouees.Clear();
			}
		}

		/// <summary>
		/// Dispatches on the runtime type and calls the matching method with async false. An object
		/// of any other type is ignored.
		/// </summary>
		private static void EnvoyerInformationEchouee(InformationEchouee informationEchouee)
		{
			try
			{
				if (informationEchouee is AjoutResultatMatch)
				{
					AjoutResultatMatch match = (AjoutResultatMatch)informationEchouee;
					AjouterUnMatch(false, match.isSimule, match.id_match, match.id_equipe_joueur, match.id_equipe_autre, match.is_equipe_joueur_a_domicile, match.moyenne_equipe_autre, match.moyenne_equipe_joueur, match.renommee_equipe_autre, match.renommee_equipe_joueur, match.score_equipe_autre, match.score_equipe_joueur, match.id_competition);
				}
				else if (informationEchouee is AjoutSucces)
				{
					AjoutSucces ajoutSucces = (AjoutSucces)informationEchouee;
					AjouterUnSucces(false, ajoutSucces.cle_succes);
				}
				else if (informationEchouee is AjoutTrophee)
				{
					AjoutTrophee ajoutTrophee = (AjoutTrophee)informationEchouee;
					AjouterUnTrophee(false, ajoutTrophee.id_competition, ajoutTrophee.id_equipe, ajoutTrophee.position_equipe, ajoutTrophee.reputation_competition, ajoutTrophee.annee, ajoutTrophee.id_partie);
				}
				else if (informationEchouee is ChargerPartie)
				{
					ChargerPartie chargerPartie = (ChargerPartie)informationEchouee;
					ChargerUnePartie(false, chargerPartie.nomPartie, chargerPartie.date_start);
				}
				else if (informationEchouee is CreationPartie)
				{
					CreationPartie creation = (CreationPartie)informationEchouee;
					CreerUnePartie(false, creation._nomPartie, creation._idEquipeClub, creation._idChampionnat, creation._idEquipeNationale, creation.date_start);
				}
				else if (informationEchouee is FinSession)
				{
					FinSession finSession = (FinSession)informationEchouee;
					TerminerSession(false, finSession.date_end);
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerInformationEchouee"));
			}
		}

		/// <summary>
		/// Does nothing before initialisation, because the list is still null.
		/// </summary>
		public static void AjouterInformationEchouee(InformationEchouee information)
		{
			if (_informationsEchouees != null)
			{
				_informationsEchouees.Add(information);
			}
		}

		/// <summary>
		/// Starts with an empty queue, then replaces it with the saved file if one exists. An
		/// IOException is ignored; any other failure, such as an unreadable file, is logged by the
		/// outer catch. In both cases ReadObject throws before the assignment, so the empty queue
		/// remains.
		/// </summary>
		public static void InitialiserLesClassementsEnLigne(RafraichissementEnCours callback, RafraichissementTermine callback_fin)
		{
			try
			{
				_callbackRafraichissement = callback;
				_callbackRafraichissementTermine = callback_fin;
				_informationsEchouees = new List<InformationEchouee>();
				_currentPartie = null;
				_fileOffLineStorage = Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Parameters", "offlineStorage.pbm");
				try
				{
					if (File.Exists(_fileOffLineStorage))
					{
						using (Stream stream = File.Open(_fileOffLineStorage, FileMode.Open))
						{
							DataContractSerializer serializerStockage = new DataContractSerializer(typeof(List<InformationEchouee>), _typesStockageHorsLigne);
							_informationsEchouees = (List<InformationEchouee>)serializerStockage.ReadObject(stream);
						}
					}
				}
				catch (IOException)
				{
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserLesClassementsEnLigne"));
			}
		}

		/// <summary>
		/// When the queue holds more than 250 items, the 50 oldest are dropped, once per call. For
		/// example, 260 becomes 210 and 400 becomes 350. FileMode.Create truncates the file, so
		/// after a successful flush an empty list is written.
		/// </summary>
		public static void SauvegarderLesInformationsEchouees()
		{
			try
			{
				if (_informationsEchouees != null)
				{
					if (_informationsEchouees.Count > 250)
					{
						_informationsEchouees.RemoveRange(0, 50);
					}
					try
					{
						using (Stream stream = File.Open(_fileOffLineStorage, FileMode.Create))
						{
							DataContractSerializer serializerStockage = new DataContractSerializer(typeof(List<InformationEchouee>), _typesStockageHorsLigne);

							serializerStockage.WriteObject(stream, _informationsEchouees);
						}
					}
					catch (IOException ex)
					{
						LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SauvegarderLesInformationsEchouees"));
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SauvegarderLesInformationsEchouees"));
			}
		}

		/// <summary>
		/// Always non-blocking. When offline or logged out, the callback is stored but not called
		/// by this method.
		/// </summary>
		public static void GetClassement(CallBackClassement callback)
		{
			try
			{

				_callBackClassement = callback;
				if (ConnexionInternet_SVC.VerifierConnexion(Serveurs.ServeurClassements) && IsConnected && _user != null)
				{
					AppelerLeServeur(_urlAPI + "ranking/?id=" + _user.id + "&token=" + _user.token + "&v=" + 2019, TYPE_REQUETE.GET_RANKING);
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GetClassement"));
			}
		}

		/// <summary>
		/// The reply uses the standings answer shape. The callback receives null for an empty
		/// reply, a non-1 result, missing data or an exception.
		/// </summary>
		private static void FinGetClassement(string retour_requete)
		{
			OnlineStanding retour = null;
			try
			{
				if (retour_requete == null || retour_requete.Length == 0)
				{
					retour = null;
				}
				else
				{
					ServeurAnswerStandings rep = serializer.Deserialize<ServeurAnswerStandings>(retour_requete);
					if (rep != null && rep.result == 1 && rep.datas != null)
					{
						retour = rep.datas;
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinGetClassement"));
			}
			if (_callBackClassement != null)
			{
				_callBackClassement(retour);
			}
		}

		/// <summary>
		/// Returns an empty string when logged out. Otherwise, the page number comes from the
		/// national or the overall field of the standings, and the national link also carries
		/// countryr=1.
		/// </summary>
		public static string GetLinkClassement(OnlineStanding classement, bool is_national)
		{
			if (_user == null || !IsConnected)
				return string.Empty;

			return Serveurs.ServeurClassements + @"getBPM.php?type=rank&lang=FR&v=" + 2019 + @"&idr=" + _user.id + @"&tokenr=" + _user.token + @"&pager=" + (is_national ? classement.page_country : classement.page) + (is_national ? @"&countryr=1" : "") + @"&v=" + 2019;
		}

		/// <summary>
		/// Appelle le serveur sans attendre : sa réponse va, à son arrivée, à la fin de requête de son type
		/// (ReadStreamFromResponse) ; sans réponse, la fin de requête reçoit null
		/// </summary>
		private static void AppelerLeServeur(string url, TYPE_REQUETE type)
		{
			try
			{
				HttpWebRequest requete = (HttpWebRequest)WebRequest.Create(url);
				// This lambda runs on a thread-pool thread, so the Fin handler and any caller
				// callback it triggers run there too.
				requete.BeginGetResponse(resultat =>
				{
					try
					{
						using (WebResponse reponse = requete.EndGetResponse(resultat))
						{
							ReadStreamFromResponse(reponse, type);
						}
					}
					catch (WebException)
					{
						// Only the four request types that have callers waiting are notified;
						// game-event failures end here without being queued again.
						TerminerLaRequeteSansReponse(type);
					}
				}, null);
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AppelerLeServeur"));
			}
		}

		/// <summary>La fin de requête d'un appel sans réponse du serveur</summary>
		private static void TerminerLaRequeteSansReponse(TYPE_REQUETE type)
		{
			// Game-event types have no callback and no state change on failure, so no case is
			// needed for them.
			switch (type)
			{
				case TYPE_REQUETE.CONNEXION: FinRequeteConnexion(null); break;
				case TYPE_REQUETE.INSCRIPTION: FinRequeteInscription(null); break;
				case TYPE_REQUETE.RESET_PASS: FinRequeteResetPass(null); break;
				case TYPE_REQUETE.GET_RANKING: FinGetClassement(null); break;
			}
		}

		/// <summary>
		/// Blocking GET that reads the whole body with the system default encoding. GetResponse
		/// throws WebException for an HTTP error status or a network failure, and
		/// AppelerLeServeurNonAsync relies on that to run its failure branch.
		/// </summary>
		public static string ReadHTMLPage(string url)
		{
			using (HttpWebResponse res = (HttpWebResponse)((HttpWebRequest)HttpWebRequest.Create(url)).GetResponse())
			{
				using (Stream stream = res.GetResponseStream())
				{
					return new StreamReader(stream, Encoding.Default).ReadToEnd();
				}
			}
		}

		/// <summary>
		/// Decodes the body with StreamReader's default UTF-8 handling, then hands the text to the
		/// handler for its type. An exception here is logged and null is returned, and no handler
		/// is called.
		/// </summary>
		private static string ReadStreamFromResponse(WebResponse response, OnlineStandings_SVC.TYPE_REQUETE type)
		{
			try
			{
				using (Stream responseStream = response.GetResponseStream())
				{
					using (StreamReader sr = new StreamReader(responseStream))
					{
						// Read the stream.
						string resultat_requete = sr.ReadToEnd();
						// On envoi le résultat à l'event de fin du type de requete effectué sur le serveur pour retourner la bonne info ensuite aux callbacks
						switch (type)
						{
							case OnlineStandings_SVC.TYPE_REQUETE.CONNEXION:
							FinRequeteConnexion(resultat_requete);
							break;
							case OnlineStandings_SVC.TYPE_REQUETE.INSCRIPTION:
							FinRequeteInscription(resultat_requete);
							break;
							case OnlineStandings_SVC.TYPE_REQUETE.RESET_PASS:
							FinRequeteResetPass(resultat_requete);
							break;
							case OnlineStandings_SVC.TYPE_REQUETE.CREER_PARTIE:
							FinCreationPartie(resultat_requete);
							break;
							case OnlineStandings_SVC.TYPE_REQUETE.AJOUT_RESULTAT_MATCH:
							FinAjoutResultatMatch(resultat_requete);
							break;
							case OnlineStandings_SVC.TYPE_REQUETE.FIN_SESSION:
							FinTerminerSession(resultat_requete);
							break;
							case OnlineStandings_SVC.TYPE_REQUETE.AJOUT_TROPHEE:
							FinAjoutTrophee(resultat_requete);
							break;
							case OnlineStandings_SVC.TYPE_REQUETE.AJOUT_SUCCES:
							FinAjoutSucces(resultat_requete);
							break;
							case OnlineStandings_SVC.TYPE_REQUETE.CHARGER_PARTIE:
							FinChargerPartie(resultat_requete);
							break;
							case OnlineStandings_SVC.TYPE_REQUETE.GET_RANKING:
							FinGetClassement(resultat_requete);
							break;
						}
						return resultat_requete;
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ReadStreamFromResponse"));
			}
			return null;
		}

		/// <summary>
		/// Runs the request and its handler before returning, which is why callbacks fire
		/// synchronously on this path. Returns the raw reply, or an empty string when the request
		/// failed.
		/// </summary>
		private static string AppelerLeServeurNonAsync(string url, OnlineStandings_SVC.TYPE_REQUETE type)
		{
			string resultat_requete = "";
			try
			{
				try
				{
					resultat_requete = ReadHTMLPage(url);
					// On envoi le résultat à l'event de fin du type de requete effectué sur le serveur pour retourner la bonne info ensuite aux callbacks
					switch (type)
					{
						case OnlineStandings_SVC.TYPE_REQUETE.CONNEXION:
						FinRequeteConnexion(resultat_requete);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.INSCRIPTION:
						FinRequeteInscription(resultat_requete);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.RESET_PASS:
						FinRequeteResetPass(resultat_requete);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.CREER_PARTIE:
						FinCreationPartie(resultat_requete);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.AJOUT_RESULTAT_MATCH:
						FinAjoutResultatMatch(resultat_requete);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.FIN_SESSION:
						FinTerminerSession(resultat_requete);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.AJOUT_TROPHEE:
						FinAjoutTrophee(resultat_requete);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.AJOUT_SUCCES:
						FinAjoutSucces(resultat_requete);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.CHARGER_PARTIE:
						FinChargerPartie(resultat_requete);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.GET_RANKING:
						FinGetClassement(resultat_requete);
						break;
					}
				}
				catch (WebException wex)
				{
					if (wex.Response != null)
					{
						using (var reader = new StreamReader(wex.Response.GetResponseStream()))
						{
							string empNameMsg = reader.ReadToEnd();
						}
					}
					// On failure, every request type gets its handler with null, so login,
					// registration and reset callbacks receive UNKNOWN_ERROR and the standings
					// callback receives null.
					switch (type)
					{
						case OnlineStandings_SVC.TYPE_REQUETE.CONNEXION:
						FinRequeteConnexion(null);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.INSCRIPTION:
						FinRequeteInscription(null);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.RESET_PASS:
						FinRequeteResetPass(null);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.CREER_PARTIE:
						FinCreationPartie(null);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.AJOUT_RESULTAT_MATCH:
						FinAjoutResultatMatch(null);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.FIN_SESSION:
						FinTerminerSession(null);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.AJOUT_TROPHEE:
						FinAjoutTrophee(null);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.AJOUT_SUCCES:
						FinAjoutSucces(null);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.CHARGER_PARTIE:
						FinChargerPartie(null);
						break;
						case OnlineStandings_SVC.TYPE_REQUETE.GET_RANKING:
						FinGetClassement(null);
						break;
					}
				}

			}
			catch (Exception ex)
			{
				// Exceptions other than WebException, including ones thrown by a handler, are only
				// logged here. The failure branch above does not run for them.
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AppelerLeServeurNonAsync") + " > " + ex.Message);
			}
			return resultat_requete;
		}

		/// <summary>
		/// Returns the user from the last successful login; a later failed login does not clear it,
		/// so check IsConnected as well.
		/// </summary>
		public static UserOnlineStanding GetUser()
		{
			return _user;
		}


	}
}
