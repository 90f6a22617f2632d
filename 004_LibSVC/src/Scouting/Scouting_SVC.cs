/*
 * Builds scouting reports on players and runs the scouting missions that produce them, on top of
 * Scouting_DAO and other services. An observation set up by FaireUneObservation or
 * EnvoyerUnScoutDansUnPays is stored as a game event. When that event fires,
 * Nouveau_rapport_observation or Nouveau_rapport_observation_pays builds the reports;
 * FaireUnRapportCompletDuJoueur builds one straight away. Every report goes through
 * CreerUnRapport, which blurs each real rating with random error in AvancerLeRapportDUnScout and
 * GetNoteMental, then lets DeterminerLesItemsDuRapport turn blurred and real ratings into scored
 * items. All methods read shared game state from Partie_Memoire (current date, user's club and
 * national team ids, random generator), and those with a try block log exceptions to Monitoring
 * and return instead of rethrowing.
 */
using LibBDD;
using LibLOCA;
using LibMETIER.Contrats;
using LibMETIER.Contrats.RaisonsRefus;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Staffs;
using LibMEMOIRE.Partie;
using LibSVC.Contrats.ContratChoix;
using LibSVC.Entrainements;
using LibSVC.Equipes;
using LibSVC.Equipes.Staffs;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace LibSVC.Scouting
{
	/// <summary>
	/// Every member is static and the class keeps no mutable state of its own, so all context comes
	/// from Partie_Memoire and the arguments passed in.
	/// </summary>
	public class Scouting_SVC
	{
		#region Variables privées
		/// <summary>
		/// Put in front of the method name in every Monitoring.Exception message, so logged errors
		/// show which scouting method failed.
		/// </summary>
		private const String nomClasse = "Scouting_SVC";
		#endregion
		#region Méthodes publiques

		/// <summary>
		/// Rechercher le rapport d'un joueur quel qu'il soit  
		/// </summary>
		/// <param name="id_joueur">le joueur à rechercher</param>
		/// <returns></returns>
		public static LibMETIER.Scouting.RapportScouting RechercherLeRapportDunJoueur(int id_joueur)
		{
			// One-argument lookup that does not filter by team; RechercherLeRapportsSurUnJoueur is
			// the variant that also passes a team id to the DAO.
			return LibDAO.Scouting.Scouting_DAO.RechercherLeRapportDunJoueur(id_joueur);
		}

        public static List<LibMETIER.Scouting.ScoutingJoueur> RechercherLesRapportsEnCoursDUnJoueur(int id_joueur)
        {
            // Takes the current game date from Partie_Memoire itself, unlike
            // RechercherTousLesRapportsEnCoursPourUnScout, which expects the caller to supply the
            // reference date.
            return LibDAO.Scouting.Scouting_DAO.RechercherTousLesRapportsEnCoursPourUnJoueur(id_joueur, Partie_Memoire.DateActuelle);
        }

		public static LibMETIER.Scouting.RapportScouting RechercherLeRapportsSurUnJoueur(int id_joueur, int id_equipe)
		{
			return LibDAO.Scouting.Scouting_DAO.RechercherLeRapportDunJoueur(id_joueur, id_equipe);
		}

		public static Dictionary<int, LibMETIER.Scouting.RapportScouting> RechercherTousLesRapportsParJoueur()
		{
			return LibDAO.Scouting.Scouting_DAO.RechercherTousLesRapportsParJoueur();
		}

		/// <summary>
		/// Rechercher le nombre de rapports en cours pour un scout donné
		/// </summary>
		/// <param name="id_scout"></param>
		/// <returns></returns>
		public static int RechercherLeNombreDeRapportsPourUnScout(int id_scout, DateTime dateActuelle)
		{
			// The caller supplies the date that decides which reports still count as in progress,
			// so the same scout can be checked against a date other than today.
			return LibDAO.Scouting.Scouting_DAO.RechercherLeNombreDeRapportsEnCoursPourUnScout(id_scout, dateActuelle);
		}

		public static bool VerifierSiUnJoueurEstScoute(int idJoueur, DateTime dateActuelle)
		{
			return LibDAO.Scouting.Scouting_DAO.VerifierSiUnJoueurEstScoute(idJoueur,dateActuelle);
		}


		public static LibMETIER.Scouting.ScoutingPays RechercherUneOperationDeScoutingDansUnPays(int idOperation)
		{
			return LibDAO.Scouting.Scouting_DAO.RechercherUneOperationDeScoutingDansUnPays(idOperation); 
		}

		public static LibMETIER.Scouting.ScoutingPays RechercherUneOperationDeScoutingDansUnPaysEnCoursSelonIdScout(int idScout)
		{
			return LibDAO.Scouting.Scouting_DAO.RechercherUneOperationDeScoutingDansUnPaysEnCoursSelonIdScout(idScout);
		}

		public static List<LibMETIER.Scouting.ScoutingJoueur> RechercherTousLesRapportsEnCoursPourUnScout(int id_scout, DateTime date_actuelle)
		{
			return LibDAO.Scouting.Scouting_DAO.RechercherTousLesRapportsEnCoursPourUnScout(id_scout, date_actuelle);
		}

		/// <summary>
		/// Retourner les pays scoutés par plusieurs scouts
		/// </summary>
		/// <param name="idScoutsSelectionnes"></param>
		/// <returns></returns>
		public static List<LibMETIER.Geographie.Pays> RechercherPaysScoutesParDesScouts(List<int> idScoutsSelectionnes)
		{
			return LibDAO.Scouting.Scouting_DAO.RechercherPaysScoutesParDesScouts(idScoutsSelectionnes);	
		}

		/// <summary>
		/// Retourner les rapports liés à des pays pour un scout
		/// </summary>
		/// <param name="idScout"></param>
		/// <param name="listePays"></param>
		/// <returns></returns>
		public static List<LibMETIER.Scouting.RapportScouting> RechercherTousLesRapportsLiesADesPaysPourUnScout(int idScout, List<int> listePays)
		{
			return LibDAO.Scouting.Scouting_DAO.RechercherTousLesRapportsLiesADesPaysPourUnScout(idScout, listePays);
		}

		/// <summary>
		/// Evaluer le cout du déplacement vers un pays
		/// </summary>
		/// <param name="villeDepart"></param>
		/// <param name="villeArrivee"></param>
		/// <param name="dateDebut"></param>
		/// <param name="dateFin"></param>
		/// <returns></returns>
		public static double EvaluerCoutDepartDansUnPays(LibMETIER.Geographie.Ville villeDepart, LibMETIER.Geographie.Ville villeArrivee, DateTime dateDebut, DateTime dateFin)
		{
			// Stays 0 and only adds a neutral term to the sum returned below.
			double infos = 0;

			//Calculer le total d'indemnités journalières
			TimeSpan periode = dateFin - dateDebut;
			// TimeSpan.Days counts whole days only, so a partial day is dropped before the
			// 40-per-day allowance is applied; if dateFin is earlier than dateDebut this term goes
			// negative.
			int totalIndemnitesJour = periode.Days * 40;

			// Lodging is charged 1000 per full 30-day block, and the cast truncates the remainder.
			// Example: 1 January to 31 March is 89 days, so 89 / 30 = 2.96 becomes 2 and lodging
			// costs 2000, while the daily allowance is 89 * 40 = 3560.
			int totalJoursLogements = 1000 * (int)(periode.TotalDays / 30);

			// The distance between the two cities is divided by 8 and then doubled for the trip.
			// Example: a distance of 800 gives 800 / 8 * 2 = 200, so the 89-day trip above costs
			// 3560 + 2000 + 200 = 5760 in total.
			double totalKmLigne = LibSVC.Geographie.Villes_SVC.RechercherLaDistanceEntreDeuxVilles(villeDepart, villeArrivee) / 8 * 2;
			return (infos + totalIndemnitesJour + totalJoursLogements + totalKmLigne);
		}

		/// <summary>
		/// Scouter tous les joueurs de mon équipe
		/// </summary>
		public static void ScouterLesJoueursDeMesEquipes()
		{

			// The commit is reached only when the whole loop finishes; an exception raised here is
			// logged and the method returns without reaching CommiterTransaction.
			// FaireUnRapportCompletDuJoueur catches its own errors, so one failing player does not
			// stop the loop.
			try
			{
				SQLiteTransaction transaction_sqlite = Connexion_Bdd.CommencerTransaction();
				// Players from the club, its associated teams and the national side are gathered
				// into one list with no deduplication, so a player reached through two teams gets
				// a report each time.
				List<LibMETIER.Joueurs.Joueur> joueurs = new List<LibMETIER.Joueurs.Joueur>();

				//mon équipe
                if (Partie_Memoire.Equipe_id > 0)
                {
                    var equipe = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                    // First the user's club roster, then the roster of every team listed in its
                    // EquipesAssociees.
                    joueurs.AddRange(Joueurs_SVC.RechercherJoueursEquipe(Partie_Memoire.Equipe_id));
					for (int i = 0; i < equipe.EquipesAssociees.Count; i++)
					{
						joueurs.AddRange(Joueurs_SVC.RechercherJoueursEquipe(equipe.EquipesAssociees[i].IdEquipe));
					}
                }

				//mon equipe nationnale
                if (Partie_Memoire.EquipeNationaleId > 0)
                {
                    // Same gathering for the national team, done only when the user also manages
                    // one (EquipeNationaleId above 0).
                    var equipe = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId);
                    joueurs.AddRange(Joueurs_SVC.RechercherJoueursEquipe(Partie_Memoire.EquipeNationaleId));
					for (int i = 0; i < equipe.EquipesAssociees.Count; i++)
					{
						joueurs.AddRange(Joueurs_SVC.RechercherJoueursEquipe(equipe.EquipesAssociees[i].IdEquipe));
					}
                }

                //Pour chacun des joueurs
                for (int i = 0; i < joueurs.Count; i++)
				{
					//on fait un rapport
					FaireUnRapportCompletDuJoueur(joueurs[i], true, null, true,false,true);
				}
				LibBDD.Connexion_Bdd.CommiterTransaction(transaction_sqlite);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ScouterLesJoueursDeMesEquipes"));
			}
		}

		public static void ScouterLesMeilleursJoueursDuMonde()
		{
			try
			{
				// Two id lists from the DAO, the first asked for 150 players with second argument
				// 0 and the second for 75 with argument 1, are concatenated into up to 225 ids.
				// These reads run before the transaction begins.
				List<int> lesIdJoueur = LibDAO.Joueurs.Joueurs_DAO.RechercherLesMeilleursJoueurs(150, 0);
				lesIdJoueur.AddRange(LibDAO.Joueurs.Joueurs_DAO.RechercherLesMeilleursJoueurs(75, 1));

				SQLiteTransaction transaction_sqlite = Connexion_Bdd.CommencerTransaction();
	
				//Pour chacun des joueurs
				for (int i = 0; i < lesIdJoueur.Count; i++)
				{
					//on fait un rapport
                    FaireUnRapportCompletDuJoueur(Joueurs_SVC.RechercherJoueurParId(lesIdJoueur[i]), true, null,true);
				}

				LibBDD.Connexion_Bdd.CommiterTransaction(transaction_sqlite);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ScouterLesMeilleursJoueursDuMonde"));
			}
		}
		
		/// <summary>
		/// Recherche si un joueur donnée est scouté par le joueur actuel
		/// </summary>
		/// <param name="joueur"></param>
		public static void ScouterUnJoueurSiNecessaire(LibMETIER.Joueurs.Joueur joueur)
		{
			//si le joueur appartient à une équipe
			if (joueur.EtatCivil.IdEquipe > 0)
			{
				// The player must belong to the user's club or to one of its associated teams.
				// When Equipe_id is 0 the first test cannot match a positive IdEquipe and the
				// second is skipped by its guard, so nothing is scouted.
				if (joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id || (Partie_Memoire.Equipe_id > 0 && Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).EquipesAssociees.Where(u => u.IdEquipe == joueur.EtatCivil.IdEquipe).Count() > 0))
				{
					LibMETIER.Scouting.RapportScouting rs = joueur.RapportSurLeJoueur;
					// A new report is made when none exists or when the last one is strictly more
					// than 30 days old. Example: a report dated day 1 is renewed on day 32 (31
					// days), but not on day 31, which is exactly 30 days.
					if (rs == null || Partie_Memoire.DateActuelle - rs.DateRapport > TimeSpan.FromDays(30))
					{
						//si le dernier rapport est vieux de plus d'un mois
                        FaireUnRapportCompletDuJoueur(joueur, true, null, true);
					}
				}
			}

		}
		
		/// <summary>
		/// Envoyer un scout dans un pays
		/// </summary>
		/// <param name="scout"></param>
		/// <param name="pays"></param>
		/// <param name="duree"></param>
		public static void EnvoyerUnScoutDansUnPays( Scout scout, LibMETIER.Geographie.Pays pays, int duree,
													int ageMinimum, int ageMaximum, int sexe,
													bool rechercheAilier, bool rechercheArriere, bool rechercheInterieur, bool rechercheMeneur, bool recherchePivot,
													bool exclureFaibles, bool exclureForts, byte AgentsLibres, byte statutJoueurs)
		{
			try
			{
				// The mission end is the current date cut to midnight plus duree months. Example:
				// 15 March at 14:00 with duree 3 ends on 15 June at 00:00, while DateDebut below
				// keeps the full current date and time.
				DateTime dateActuelle = Partie_Memoire.DateActuelle;
				DateTime dateFin = new DateTime(dateActuelle.Year, dateActuelle.Month, dateActuelle.Day).AddMonths(duree);

				// On place le scout à un nouvel endroit
				scout.IdPaysVisite = pays.Id;
				// The scout's new location is written to the database before the mission itself is
				// recorded.
				LibDAO.Equipes.Staffs.Staff_DAO.UpdateScoutEquipe(scout);

				//On enregistre la mission du scout
				LibMETIER.Scouting.ScoutingPays recherche = new LibMETIER.Scouting.ScoutingPays();
				// Convert.ToByte throws OverflowException for values outside 0..255, which sends
				// control to the catch block before the mission is inserted.
				recherche.AgeMaximum = Convert.ToByte(ageMaximum);
				recherche.AgeMinimum = Convert.ToByte(ageMinimum);
				recherche.DateDebut = Partie_Memoire.DateActuelle;
				recherche.DateFin = dateFin;
				recherche.ExclureJoueursFaibles = exclureFaibles;
				recherche.ExclureJoueursForts = exclureForts;
				recherche.AgentsLibres = AgentsLibres;
				recherche.StatutJoueurs = statutJoueurs;
				recherche.PaysId = pays.Id;
				recherche.RechercheAilier = rechercheAilier;
				recherche.RechercheArriere = rechercheArriere;
				recherche.RechercheInterieur = rechercheInterieur;
				recherche.RechercheMeneur = rechercheMeneur;
				recherche.RecherchePivot = recherchePivot;
				recherche.ScoutId = scout.Id;
				recherche.Sexe = Convert.ToByte(sexe);

				//on insère la recherche de joueurs
				LibDAO.Scouting.Scouting_DAO.InsererUneObservationPourUnPays(recherche);

				//On ajoute l'évenement de fin de scout
				Evenements_SVC.AjouterEvenement(0, dateFin, new LibSVC.Evenements.FinDePeriodeDeScout(), scout.IdScout, recherche.Id);

				//on enregistre les rapports mensuels
				for (int i = 1; i <= duree; i++)
				{
					// One monthly-report event per month, counted from today at midnight. Example:
					// duree 3 schedules reports at +1, +2 and +3 months, so the last one falls on
					// the same date as the end event; duree 0 schedules none.
					DateTime dateEvenement = new DateTime(dateActuelle.Year, dateActuelle.Month, dateActuelle.Day).AddMonths(i);
					Evenements_SVC.AjouterEvenement(0, dateEvenement, new LibSVC.Evenements.NouveauRapportObservationPays(), scout.IdScout, recherche.Id);
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EnvoyerUnScoutDansUnPays"));
			}
		}

#endregion
		#region Méthodes privées
		/// <summary>
		/// Méthode appelée par tous les évènements de scouting individuels
		/// Un joueur a été observé
		/// </summary>
		/// <param name="idj"></param>
		/// <param name="scout"></param>
		/// <param name="id_equipe"></param>
		public static void FaireUneObservation(int idj,Scout scout,int id_equipe)
		{
			try
			{
				// The whole observation is skipped for a retired player (Retraite not 0).
				LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idj);
				if (joueur.EtatCivil.Retraite == 0)
				{
                    Joueurs_SVC.RechercherJoueurParId(idj);
					//On enregistre l'évènement
					DateTime dateDebut = Partie_Memoire.DateActuelle;
					DateTime dateFin = Partie_Memoire.DateActuelle;
					// Random.Next excludes its upper bound, so the observation lasts 8 to 14 days.
					int random = Partie_Memoire.random.Next(8, 15);
					dateFin = dateFin.AddDays(random);

					// The report event is keyed by the player id and scout.Id, the same pair
					// TerminerUnRapportSurUnJoueur uses to delete "nouveau_rapport_observation"
					// events, and it stores the end moment as seconds from DateMetier.
					Evenements_SVC.AjouterEvenement(0, dateFin.Day, dateFin.Month, dateFin.Year, new LibSVC.Evenements.NouveauRapportObservation(), joueur.EtatCivil.IdJoueur, scout.Id, 0, DateMetier.RechercherNombreSecondesDansLaDate(dateFin), 0, 0, 0, 0, 0, "");

					//On insère l'observation dans la table
					LibMETIER.Scouting.ScoutingJoueur sj = new LibMETIER.Scouting.ScoutingJoueur();
					sj.JoueurId = idj;
					sj.ScoutId = scout.Id;
					sj.DateDebut = dateDebut;
					sj.DateFin = dateFin;
					// The observation row spans today to the random end date, so it counts as in
					// progress for RechercherTousLesRapportsEnCoursPourUnScout until then.
					InsererUneObservationPourUnJoueur(sj);
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FaireUneObservation"));
			}
		}

		/// <summary>
		/// Observer un joueur
		/// </summary>
		/// <param name="idj">L'identifiant du joueur</param>
		/// <param name="idScout">L'identifiant du scout</param>
		/// <param name="type">Les données remontées par le scout</param>
		/// <param name="dateFin">La date de fin de l'observation</param>
		/// <param name="prov"></param>
		public static void Nouveau_rapport_observation(int idj, int idScout, int type, int dateFin, int prov)
		{
			try
			{
				LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idj);
				Scout scout = Staff_SVC.RechercherScoutParId(idScout);

				// e stays null when the user has no club; AvancerLeRapportDUnScout then leaves the
				// city, money and team-renown interests unset.
				LibMETIER.Equipes.Clubs.EquipeClub e = null;
                if (Partie_Memoire.Equipe_id > 0)
                {
                    e = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                }

				//Créer le rapport scouting
				LibMETIER.Scouting.RapportScouting rapport = RechercherLeRapportDunJoueur(idj);
				if (rapport == null)
				{
					rapport = new LibMETIER.Scouting.RapportScouting();
					rapport.IdJoueur = idj;
					rapport.IdScout = scout.Id;
					rapport.IdEquipe = joueur.EtatCivil.IdEquipe;
					rapport.IdPays = 0;
				}

				// The scout's renown is mapped to the table index that every variation array in
				// AvancerLeRapportDUnScout and GetNoteMental is read with.
				byte IndexRenommeeScout = LibCONSTANTES.Equipes.Staff_CONSTANTES.RechercherIndexRenommeeEnFonctionDeLaRenommee(scout.Renommee);
				int nbRapports = rapport.Nb;
				// Both flags false: the random errors stay active and notes are released only
				// through the renown-based factor, and only when the user manages a club.
				bool isRapportAutomatiqueUserEquipeIdNotZero = false;
				bool libererToutesLesNotes = false;
				CreerUnRapport(rapport, e, joueur, IndexRenommeeScout, nbRapports, isRapportAutomatiqueUserEquipeIdNotZero, libererToutesLesNotes);
				// The report is dated with the moment stored in the event (seconds converted back
				// to a date), not with the moment the handler runs.
				rapport.DateRapport = DateMetier.RechercherDateDepuisSecondes(dateFin);

				//on persiste le résultat
				PersisterUnRapportDObservation(rapport);

				//on termine le rapport du scout
				//On met à jour le status du rapport de scouting
				TerminerUnRapportSurUnJoueur(rapport.IdJoueur, rapport.IdScout, (Partie_Memoire.Equipe_id > 0));

				//On met à jour le rapport du joueur
				joueur.RapportSurLeJoueur = rapport;

			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Nouveau_rapport_observation"));
			}
		}

		/// <summary>
		/// Méthode utilisée pour faire un rapport complet rapidement
		/// </summary>
		/// <param name="joueur"></param>
		/// <param name="estCeUnRapportAutomatique"></param>
		/// <param name="notre_equipe_est_une_selection">Si le rapport est fait par le staff de la sélection</param>
		public static void FaireUnRapportCompletDuJoueur(LibMETIER.Joueurs.Joueur joueur, bool estCeUnRapportAutomatique, LibMETIER.Scouting.RapportScouting rapport = null, bool persist_rapport = true, bool deactivate_errors=false, bool libererToutesLesNotes=false, bool notre_equipe_est_une_selection=false)
		{
			try
			{
				// -1 and 255 mark "no scout found yet". idScout stays -1 whenever no scout is
				// found, including when the coach's renown is used; 255 triggers the club-staff
				// lookup and then the default renown of 20.
				int idScout = -1;
				byte rennomeeScouting = 255;

				LibMETIER.Equipes.Clubs.EquipeClub equipe = null;

				//le staff de la sélection
				if (estCeUnRapportAutomatique & notre_equipe_est_une_selection && Partie_Memoire.EquipeNationaleId > 0)
				{
					LibMETIER.Equipes.Staffs.Staff staffSelection = Staff_SVC.RechercherLeStaffDUneEquipe(Partie_Memoire.EquipeNationaleId);
					if (staffSelection != null)
					{
						//On recherche le meilleur scout
						LibMETIER.Equipes.Staffs.Scout s = staffSelection.GetMeilleurScout();
						// The best scout's renown and id are used; without a scout, the renown of
						// the staff's Entraineur is taken when IdEntraineurAdjoint is set, and the
						// id stays -1.
						if (s != null)
						{
							rennomeeScouting = s.Renommee;
							idScout = s.IdScout;
						}
						else if (staffSelection.IdEntraineurAdjoint > 0)
						{
							rennomeeScouting = staffSelection.Entraineur.Renommee;
						}
					}
				}

				// The club staff is searched only when the national staff gave no renown. equipe
				// is set only in this branch, so a report that used the national staff gets a null
				// team and no interest ratings.
				if (rennomeeScouting == 255 && Partie_Memoire.Equipe_id > 0)
				{
					equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
					LibMETIER.Equipes.Staffs.Staff staff = Staff_SVC.RechercherLeStaffDUneEquipe(Partie_Memoire.Equipe_id);
					if (staff != null)
					{
						//On recherche le meilleur scout
						LibMETIER.Equipes.Staffs.Scout s = staff.GetMeilleurScout();
						if (s != null)
						{
							rennomeeScouting = s.Renommee;
							idScout = s.IdScout;
						}
						else if (staff.IdEntraineurAdjoint > 0)
						{
							rennomeeScouting = staff.Entraineur.Renommee;
						}
					}
				}

				if (rennomeeScouting == 255)
				{
					// With no usable staff at all, the renown falls back to 20 before being turned
					// into an index.
					rennomeeScouting = 20;
				}

				//On insère l'observation dans la table
				LibMETIER.Scouting.ScoutingJoueur sj = new LibMETIER.Scouting.ScoutingJoueur();
				sj.JoueurId = joueur.EtatCivil.IdJoueur;
				sj.ScoutId = idScout;
				sj.DateDebut = Partie_Memoire.DateActuelle;
				sj.DateFin = Partie_Memoire.DateActuelle;
				InsererUneObservationPourUnJoueur(sj);

				// Only a newly created report asks the DAO for the number of reports already made
				// on the player; a report passed in keeps its own Nb and other fields.
				if (rapport == null)
				{
					rapport = new LibMETIER.Scouting.RapportScouting();
					rapport.IdJoueur = joueur.EtatCivil.IdJoueur;
					rapport.IdScout = idScout;
					rapport.IdEquipe = joueur.EtatCivil.IdEquipe;
					rapport.IdPays = 0;
					rapport.DateRapport = Partie_Memoire.DateActuelle;
					rapport.Nb = LibDAO.Scouting.Scouting_DAO.RechercherLeNombreDeRapportsFaitsSurUnJoueur(joueur.EtatCivil.IdJoueur);
				}
				rapport.IsRapportAutomatique = estCeUnRapportAutomatique;

				byte IndexRenommeeScout = LibCONSTANTES.Equipes.Staff_CONSTANTES.RechercherIndexRenommeeEnFonctionDeLaRenommee(rennomeeScouting);
				int nbRapports = rapport.Nb;

				// deactivate_errors is passed in the slot CreerUnRapport forwards to
				// AvancerLeRapportDUnScout, where it shrinks or removes the random error on
				// ratings.
				CreerUnRapport(rapport, equipe, joueur, IndexRenommeeScout, nbRapports, deactivate_errors, libererToutesLesNotes);

				//on persiste le résultat
				if (persist_rapport)
				{
					PersisterUnRapportDObservation(rapport);

					//On met à jour le rapport du joueur
					joueur.RapportSurLeJoueur = rapport;
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FaireUnRapportCompletDuJoueur"));
			}
		}
		

		
		/// <summary>
		/// Créer le rapport sur un joueur
		/// </summary>
		/// <param name="rapport"></param>
		/// <param name="equipe"></param>
		/// <param name="joueur"></param>
		/// <param name="indexRenommee"></param>
		/// <param name="nb_rapports_faits"></param>
		private static void CreerUnRapport(LibMETIER.Scouting.RapportScouting rapport, LibMETIER.Equipes.Clubs.EquipeClub equipe, LibMETIER.Joueurs.Joueur joueur, byte indexRenommee, int nb_rapports_faits,bool deactivate_errors, bool libererToutesLesNotes)
		{
			try
			{
				// le rapport suit le joueur dans son équipe d'aujourd'hui
				rapport.IdEquipe = joueur.EtatCivil.IdEquipe;
				//avancer le rapport pour chaque type de joueur
				for (int type = 0; type <= 13; type++)
				{
					// All fourteen rating types are refreshed before the items are worked out,
					// because DeterminerLesItemsDuRapport reads the blurred NiveauJoueur,
					// Potentiel and mental notes that this loop writes.
					AvancerLeRapportDUnScout(rapport, equipe,  joueur, indexRenommee,nb_rapports_faits, type, deactivate_errors);
				}

				//déterminer les items du rapport
				rapport.Items.Clear();
				DeterminerLesItemsDuRapport(rapport, joueur);

				//libérer les notes
				if (Partie_Memoire.Equipe_id > 0 | libererToutesLesNotes)
				{
					int facteur = 1;
					// The factor depends on the renown index: 1→3, 2→4, 3→5, 4 and 5→6, any other
					// index→2, then multiplied by 4. Example: index 3 gives 5 * 4 = 20 and index 0
					// gives 8; full release overrides this with 100.
					switch (indexRenommee)
					{
						case 1: facteur = 3; break;
						case 2: facteur = 4; break;
						case 3: facteur = 5; break;
						case 4: facteur = 6; break;
						case 5: facteur = 6; break;
						default: facteur = 2; break;
					}
					facteur *= 4;

					if (libererToutesLesNotes)
					{
						facteur = 100;
					}

					Joueurs.AfficherNotes_SVC.LibererNotes(joueur.AffichageNotes, facteur);
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CreerUnRapport"));
			}
		}

		/// <summary>
		/// Avancer le rapport d'un scout
		/// </summary>
		/// <param name="rapport"></param>
		/// <param name="equipe"></param>
		/// <param name="joueur"></param>
		/// <param name="indexRenommeeScout"></param>
		/// <param name="typeDonnee"></param>
		private static void AvancerLeRapportDUnScout(LibMETIER.Scouting.RapportScouting rapport, LibMETIER.Equipes.Clubs.EquipeClub equipe, LibMETIER.Joueurs.Joueur joueur, byte indexRenommeeScout,int nbRapportsFaitsSurCeJoueur, int typeDonnee,bool deactivate_errors)
		{
			// Each case blurs one rating with the same pattern: pick a variation table from the
			// number of earlier reports, read it at the renown index, add a random error, clamp
			// the result and write it to the report.
			switch (typeDonnee)
			{
				//salaire estimé
				case 1:
					{
						// Skipped when EquipesClubs_SVC.EquipeAppartenantAuChampMELTANIA returns
						// true for the user's team, in which case rapport.Salaire keeps its
						// previous value.
						if (!LibSVC.Equipes.EquipesClubs_SVC.EquipeAppartenantAuChampMELTANIA(Partie_Memoire.Equipe_id))
						{
							// The estimate is rounded to a whole amount first. Here Random.Next is
							// called without +1, so the upper bound is excluded. Example: an
							// estimate of 100000 at index 2 becomes a value from 75000 to 124999.
							int salaire_estime = Convert.ToInt32(Math.Round(joueur.Aptitudes.SalaireAnnuelEstime, 0));

							int[] salaires = new int[] { 0, 30000, 25000, 20000, 10000, 5000 };
							// The index returned for the scout's renown selects a slot in this
							// table, so it must stay between 0 and 5 or the lookup throws. Slot 0
							// holds no error, and each later slot holds a smaller error than the
							// one before. The estimate is clamped at 0 and written to the report.
							salaire_estime += Partie_Memoire.random.Next(-salaires[indexRenommeeScout], salaires[indexRenommeeScout]);
							if (salaire_estime <= 0)
							{
								salaire_estime = 0;
							}
							rapport.Salaire = salaire_estime;
						}
						break;
					}
				//Potentiel
				case 0:
					{
						int potentiel = joueur.Attributs.PotentielMatch;

						int[] variations = new int[0];
						// Four tiers by number of earlier reports: 10 or more gives no error, 5 to
						// 9 the small table, 3 to 4 the middle table, fewer than 3 the widest.
						// deactivate_errors only lowers potential to the middle table, while the
						// other ratings drop to zero error.
						if (nbRapportsFaitsSurCeJoueur >= 10)
							variations = new int[6];
						else if (nbRapportsFaitsSurCeJoueur >= 5)
						{
                            variations = new int[] { 0,2,1,1,0,0};
						}
						else if (nbRapportsFaitsSurCeJoueur >= 3 | deactivate_errors)
						{
                            variations = new int[] { 0,5,4,3,2,1};
						}
						else
						{
							variations = new int[] { 0, 15, 10, 8, 6, 4 };
						}

						int new_potentiel = potentiel;
						// The rating is scaled by 5 before the random error is added and divided
						// by 5 afterwards, so the error moves it by a fraction of a point. For
						// example, potential 14 with a variation of 15 gives 70 plus a value from
						// -15 to 15, so 55..85, and integer division by 5 yields 11..17.
						// As for the other ratings, +1 makes the upper bound of Random.Next
						// inclusive.
						new_potentiel = (new_potentiel * 5) + Partie_Memoire.random.Next(-variations[indexRenommeeScout], variations[indexRenommeeScout] + 1);
						new_potentiel /= 5;

						// The blurred potential is clamped to 1..20; a result of 0 or below
						// becomes 1, not 0.
						if (new_potentiel <= 0)
							new_potentiel = 1;
						else if (new_potentiel > 20)
							new_potentiel = 20;

						rapport.Potentiel = new_potentiel;
						break;
					}
				//Niveau de forme actuel
				case 6:
					{
						int[] variations = new int[0];
						// No error after 5 reports or when errors are deactivated; the middle
						// table after 3. Below 3 reports, a player whose Moyenne is above 12 gets
						// the narrower table.
						if (nbRapportsFaitsSurCeJoueur >= 5 | deactivate_errors)
						{
							variations = new int[6];
						}
						else if (nbRapportsFaitsSurCeJoueur >= 3)
						{
							variations = new int[] { 0, 5, 4, 3, 2, 1 };
						}
						else
						{
							//On vérifie si le joueur a un bon niveau
							variations = joueur.EtatCivil.Moyenne > 12 ? new int[] { 0, 5, 4, 3, 2, 1 } : new int[] { 0, 8, 6, 5, 4, 2 };
						}

						double niveau = joueur.EtatCivil.Moyenne;
						// The level stays a double, so dividing by 5 keeps fractions. Example:
						// Moyenne 11.4 at index 1 with the wide table gives 57 plus -8..8, so
						// 49..65, and the report shows 9.8 to 13.0.
						niveau = (niveau * 5) + Partie_Memoire.random.Next(-variations[indexRenommeeScout], variations[indexRenommeeScout] + 1);
						niveau /= 5;

						// The level is clamped to 1..20, with any result at or below 0 set to 1.
						if (niveau <= 0)
							niveau = 1;
						else if (niveau > 20)
							niveau = 20;

						rapport.NiveauJoueur = Convert.ToSingle(niveau);

						break;
					}
				//Frequence de blessures
				case 2:
					{
						int[] variations = new int[0];
						int note_reelle = joueur.Attributs.FrequenceBlessureMatch;

						// Injury frequency uses the widest tables in this switch. Example: real
						// note 10 at index 1 with fewer than 3 reports gives 50 plus -20..20, so
						// 30..70, and integer division by 5 yields 6..14.
						if (nbRapportsFaitsSurCeJoueur >= 5 | deactivate_errors)
						{
							variations = new int[6];
						}
						else if (nbRapportsFaitsSurCeJoueur >= 3)
						{
							variations = new int[] { 0, 10, 7, 5, 3, 2 };
						}
						else
						{
							variations = new int[] { 0, 20, 17, 12, 7, 4 };
						}

						int valeur = note_reelle;
						valeur = (valeur * 5) + Partie_Memoire.random.Next(-variations[indexRenommeeScout], variations[indexRenommeeScout] + 1);
						valeur /= 5;

						// A low real note can go negative before clamping (note 1 gives 5 - 20 =
						// -15, divided by 5 is -3), which is why any result at or below 0 becomes
						// 1.
						if (valeur <= 0)
							valeur = 1;
						else if (valeur > 20)
							valeur = 20;

						rapport.FrequenceBlessure = valeur;

						break;
					}
				//Intérêt pour la ville
				case 3:
					{
						//Si le rapport est pour une réponse à l'offre du scout, on fait les intérêts du joueur
						if (equipe != null)
						{
							if (equipe.TypeRecrutement == 2)
							{
								byte notereelle = joueur.Mental.InteretPourVille;
								rapport.InteretVille = notereelle;
							}
						}
						break;
					}
				//Intérêt pour l'argent
				case 4:
					{
						//Si le rapport est pour une réponse à l'offre du scout, on fait les intérêts du joueur
						if (equipe != null)
						{
							if (equipe.TypeRecrutement == 2)
							{
								byte notereelle = joueur.Mental.InteretPourArgent;
								rapport.InteretArgent = notereelle;
							}
						}
						break;
					}
				//Intérêt pour la renommée de l'équipe
				case 5:
					{
						//Si le rapport est pour une réponse à l'offre du scout, on fait les intérêts du joueur
						if (equipe != null)
						{
							if (equipe.TypeRecrutement == 2)
							{
								byte notereelle = joueur.Mental.InteretPourRenommeeEquipe;
								rapport.InteretRenomee = notereelle;
							}
						}
						break;
					}

				case 7:
					{
						// The seven mental notes all go through GetNoteMental, so they share one
						// set of variation tables.
						rapport.MentalTravail = GetNoteMental(joueur.Mental.Travail, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
						break;
					}
				case 8:
					{
						rapport.MentalComprehension = GetNoteMental(joueur.Mental.Comprehension, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
						break;
					}
				case 9:
					{
						rapport.MentalConfiance = GetNoteMental(joueur.Mental.Confiance, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
						break;
					}
				case 10:
					{
						rapport.MentalSociabilite = GetNoteMental(joueur.Mental.Sociabilite, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
						break;
					}
				case 11:
					{
						rapport.MentalBesoinSocial = GetNoteMental(joueur.Mental.BesoinSociabilite, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
						break;
					}
				case 12:
					{
						rapport.MentalPatience = GetNoteMental(joueur.Mental.Patience, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
						break;
					}
				case 13:
					{
						rapport.MentalDiplomatie = GetNoteMental(joueur.Mental.Diplomatie, indexRenommeeScout, nbRapportsFaitsSurCeJoueur, deactivate_errors);
						break;
					}
			}
		}

		/// <summary>
		/// Works like the integer ratings but on a float, so dividing by 5 keeps fractions, and
		/// Convert.ToByte then rounds to the nearest value, with ties going to the even number.
		/// Example: note 13 at index 2 with fewer than 3 reports gives 65 plus -6..6, so 11.8 to
		/// 14.2, stored as 12..14.
		/// </summary>
		private static Byte GetNoteMental(float note, byte indexRenommeeScout, int nbRapportsFaitsSurCeJoueur, bool deactivate_errors)
		{
			int[] variations = new int[0];
			// No error after 5 reports or when errors are deactivated, the middle table after 3,
			// the wide table otherwise.
			if (nbRapportsFaitsSurCeJoueur >= 5 | deactivate_errors)
			{
				variations = new int[6];
			}
			else if (nbRapportsFaitsSurCeJoueur >= 3)
			{
				variations = new int[] { 0, 5, 4, 3, 2, 1 };
			}
			else
			{
				variations = new int[] { 0, 8, 6, 5, 4, 2 };
			}

			note = (note * 5) + Partie_Memoire.random.Next(-variations[indexRenommeeScout], variations[indexRenommeeScout] + 1);
			note /= 5;

			if (note <= 0)
				note = 1;
			else if (note > 20)
				note = 20;
		
			return Convert.ToByte(note);
		}
		/// <summary>
		/// Déterminer tous les items du rapport scouting fait sur un joueur
		/// </summary>
		/// <param name="rapport"></param>
		/// <param name="joueur"></param>
		private static void DeterminerLesItemsDuRapport(LibMETIER.Scouting.RapportScouting rapport, LibMETIER.Joueurs.Joueur joueur)
		{
			try
			{
                LibMETIER.Competitions.Clubs.CompetitionNiveauMoyen cns_club = null;
                LibMETIER.Competitions.Competition competition = null;
                LibMETIER.Equipes.Clubs.EquipeClub equipe = null;

                // Items are built only for a user who manages a club; the competition and its
                // level thresholds exist only when that club has a championship.
                if (Partie_Memoire.Equipe_id > 0)
                {
                    //On recherche l'équipe
                    equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

                    //On recherche les données du championnat
                    if (equipe.ChampionnatId > 0)
                    {
                        competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId);
                        cns_club = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(competition);
                    }
                }

				//Fiabilité
				if (cns_club != null && equipe != null && equipe.Sexe == joueur.EtatCivil.Sexe)
				{
					// The main aptitude code picks the height tolerance and the defensive
					// attribute further down; codes 1 to 5 are the ones the switch on it handles.
					byte aptitudep = joueur.Aptitudes.GetAptitudePrincipale();
					int varSize = 5;
					double avgTaille = 0;
					double avgMoyenneAtt = 0;
					int nbPlayersInCompetition = 0;
					var nbPionsPerplayer = 0;
					//on recherche l'attribut qui pose le problème
					List<LibMETIER.Joueurs.TupleAverageAttribute> listAttrWhereHeHaveBestScores = LibDAO.Joueurs.Joueurs_DAO.RechercherLaMoyenneDesJoueurs(new List<byte>() { 1, 2, 3, 4, 5 }, competition.Id, out avgMoyenneAtt,out nbPionsPerplayer);
					// Averages for players sharing the player's main aptitude; lavg feeds the
					// defence, penetration and shooting comparisons, avgTaille the height check,
					// and nbPlayersInCompetition decides whether those averages are trusted.
					List<LibMETIER.Joueurs.TupleAverageAttribute> lavg = LibDAO.Joueurs.Joueurs_DAO.RechercherLaMoyenneDesJoueurs(new List<byte>() { aptitudep }, competition.Id, out avgTaille, out nbPlayersInCompetition);
					// The user's club roster, used by the language check near the end.
					List<LibMETIER.Joueurs.Joueur> lj = Joueurs_SVC.RechercherJoueursEquipe(equipe);
					// Set for main aptitude 4 or 5 in the switch below, where it also narrows the
					// height tolerance to 3.
					bool _3FirstLetterIsC = false;

						//Niveau du joueur par rapport à la compétition
						if (rapport.NiveauJoueur < cns_club.Min_Mauvais)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNiveauMauvais(rapport.Id, 0, competition.Id));
						}
						else if (rapport.NiveauJoueur < cns_club.Min_remplacant)
						{
							byte varNiveau = 10;
							// The bench item scores 20 above the middle of the bad band, else 10.
							// Example: Min_Mauvais 6 and Max_mauvais 9 give a midpoint of 7.5, so
							// a level of 8 scores 20.
							if (rapport.NiveauJoueur > cns_club.Min_Mauvais + (cns_club.Max_mauvais - cns_club.Min_Mauvais) / 2.0)
								varNiveau = 20;
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNiveauBoutDuBanc(rapport.Id, varNiveau, competition.Id));
						}
						else if (rapport.NiveauJoueur < cns_club.Max_bon && rapport.NiveauJoueur >= cns_club.Min_bon)
						{
							byte varNiveau = 50;
							if (rapport.NiveauJoueur > cns_club.Min_bon + (cns_club.Max_bon - cns_club.Min_bon) / 2.0)
								varNiveau = 60;
							else
								varNiveau = 50;
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNiveauBon(rapport.Id, varNiveau, competition.Id));
						}
						else if (rapport.NiveauJoueur >= cns_club.Min_star)
						{
							// Example with Min_star 14 and Max_star 16: a level of 17.5 scores
							// 100, 16.5 scores 90, 15.5 (above the 15 midpoint) scores 80, and
							// 14.5 scores 70.
							byte varNiveau = 70;
							if (rapport.NiveauJoueur > cns_club.Max_star + 1)
								varNiveau = 100;
							else if (rapport.NiveauJoueur > cns_club.Max_star)
								varNiveau = 90;
							else if (rapport.NiveauJoueur > cns_club.Min_star + (cns_club.Max_star - cns_club.Min_star) / 2.0)
								varNiveau = 80;
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNiveauStar(rapport.Id, varNiveau, competition.Id));
						}

						//Régularité
						if (joueur.Attributs.Attribut_regularite <= 5)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingIrregulier(rapport.Id, Convert.ToByte(joueur.Attributs.RegulariteMatch * 9)));
						}
						else if (joueur.Attributs.Attribut_regularite > cns_club.Max_star + 2)
						{
							byte varRegularite = 60;
							switch (joueur.Attributs.RegulariteMatch)
							{
								case 20: varRegularite = 90; break;
								case 19: varRegularite = 85; break;
								case 18: varRegularite = 80; break;
								case 17: varRegularite = 75; break;
								case 16: varRegularite = 70; break;
								default: varRegularite = 60; break;
							}
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingRegulier(rapport.Id, varRegularite));
						}

						//Postes
						int nbPostes = joueur.Aptitudes.Poste.Where(u => u >= 80).Count();
						if (nbPostes <= 1)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingUnSeulPoste(rapport.Id, 20));
						}
						else
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPeutJouerPlusieursPostes(rapport.Id, Convert.ToByte(50 + nbPostes * 10)));
						}

						//Blessures
						if (joueur.Attributs.FrequenceBlessureMatch <= 5)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPeuDeBlessures(rapport.Id, Convert.ToByte(70 + joueur.Attributs.FrequenceBlessureMatch * 5)));
						}
						else if (joueur.Attributs.FrequenceBlessureMatch >= 15)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBeaucoupDeBlessures(rapport.Id, Convert.ToByte(10 + (20 - joueur.Attributs.FrequenceBlessureMatch) * 5)));
						}

						//Expérience
						if (joueur.Attributs.ExperienceMatch <= 5)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingInexperimente(rapport.Id, 30));
						}
						else if (joueur.Attributs.ExperienceMatch >= 10 && joueur.EtatCivil.Age <= 20)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingExperienceAge(rapport.Id, 80));
						}
						else if (joueur.Attributs.ExperienceMatch >= 13 && joueur.EtatCivil.Age <= 22)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingExperienceAge(rapport.Id, 80));
						}
						else if (joueur.Attributs.ExperienceMatch >= 15 && joueur.EtatCivil.Age <= 24)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingExperienceAge(rapport.Id, 80));
						}
						else if (joueur.Attributs.ExperienceMatch >= 17)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingExperience(rapport.Id, 80));
						}

						//Jeu collectif
						if (joueur.Attributs.CollectifMatch >= 17)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingCollectif(rapport.Id, 70));
						}
						else if (joueur.Attributs.CollectifMatch <= 7 && aptitudep == 1)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNonCollectif(rapport.Id, 30));
						}
						else if (joueur.Attributs.CollectifMatch <= 3)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNonCollectif(rapport.Id, 40));
						}

						//Ecart de taille toléré selon le poste principal
						switch (aptitudep)
						{
							case 1: varSize = 5; break;
							case 2: varSize = 5; break;
							case 3: varSize = 4; break;
							case 4: varSize = 3; _3FirstLetterIsC = true; break;
							case 5: varSize = 3; _3FirstLetterIsC = true; break;
						}

						//fiabilité des LF
						if (joueur.Attributs.Attribut_lancer_franc >= 16)
						{
							int scoreLfFinal = 65 + (joueur.Attributs.LFMatch - 16) * 5;
							if (scoreLfFinal > 100)
								scoreLfFinal = 100;
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingFortAuxLfs(rapport.Id, Convert.ToByte(scoreLfFinal), 0));
						}
						else if (joueur.Attributs.Attribut_lancer_franc <= 5)
						{
							int scoreLfFinal = joueur.Attributs.LFMatch * 5;
							if (scoreLfFinal > 25)
								scoreLfFinal = 25;
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingFaibleAuxLFs(rapport.Id, Convert.ToByte(scoreLfFinal), 0));
						}
						//comparaison avec le lf de la compétition
						else if (nbPionsPerplayer > 70)
						{
							// The competition average for attribute 8 is read only when more than
							// 70 players stand behind the averages.
							double averageLf = listAttrWhereHeHaveBestScores.Where(u => u.Item1 == 8).FirstOrDefault().Item2;

							// Within 2 points of the average no item is added. Example: average 11
							// and a player at 14 give 50 + 3 * 5 = 65, capped at 85; a player at 8
							// gives 45 - 15 = 30, with a floor of 20.
							if (joueur.Attributs.Attribut_lancer_franc >= averageLf + 2)
							{
								double scoreLfFinal = 50 + ((joueur.Attributs.LFMatch - averageLf) * 5);
								if (scoreLfFinal > 85)
									scoreLfFinal = 85;
								rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingFortAuxLfs(rapport.Id, Convert.ToByte(scoreLfFinal),competition.Id));
							}
							else if (joueur.Attributs.Attribut_lancer_franc <= averageLf - 2)
							{
								double scoreLfFinal = 45 - ((averageLf - joueur.Attributs.LFMatch) * 5);
								if (scoreLfFinal < 20)
									scoreLfFinal = 20;

								rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingFaibleAuxLFs(rapport.Id, Convert.ToByte(scoreLfFinal),competition.Id));
							}
						}

						//Défenseurs
						double defenseur = joueur.Attributs.GetAttribut((byte)(_3FirstLetterIsC ? 1 : 2));
						if (defenseur >= 17)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonDefenseur(rapport.Id,90,0));
						}
						else if (defenseur <= 3)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMauvaisDefenseur(rapport.Id, 10, 0));
						}
						else if (nbPlayersInCompetition >= 20)
						{
							// The league average of the attribute the player is judged on:
							// attribute 1 for positions 4 and 5, attribute 2 otherwise.
							double averageDefInt = lavg.Where(u => u.Item1 == 1).FirstOrDefault().Item2;
							double averageDefExt = lavg.Where(u => u.Item1 == 2).FirstOrDefault().Item2;
							double averageDefFinal = _3FirstLetterIsC ? averageDefInt : averageDefExt;

							if (defenseur >= averageDefFinal + 2)
							{
								// Example: average 10 and a defender at 13 give 60 + 3 * 5 = 75,
								// capped at 85; a defender at 6 gives 45 - 4 * 5 = 25 on the weak
								// side, with a floor of 20.
								double varDef2 = 60 + ((defenseur - averageDefFinal) * 5);
								if (varDef2 > 85)
									varDef2 = 85;
								rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonDefenseur(rapport.Id, Convert.ToByte(varDef2),competition.Id));
							}
							else if (defenseur <= averageDefFinal - 2)
							{
								double varDef2 = 45 - ((averageDefFinal - defenseur) * 5);
								if (varDef2 < 20)
									varDef2 = 20;
								rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMauvaisDefenseur(rapport.Id, Convert.ToByte(varDef2),competition.Id));
							}
						}
						else if (defenseur >= cns_club.Max_bon + 2)
						{
							// Fallback when too few players back the average. Example: Max_bon 12
							// and a defender at 15 (at least 14) give 60 + 3 * 5 = 75.
							double varDef2 = 60 + ((defenseur - cns_club.Max_bon) * 5);
							if (varDef2 > 85)
								varDef2 = 85;
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonDefenseur(rapport.Id, Convert.ToByte(varDef2), competition.Id));
						}
						else if (defenseur <= cns_club.Min_bon - 2)
						{
							double varDef2 = 45 - ((cns_club.Min_bon - defenseur) * 5);
							if (varDef2 < 20)
								varDef2 = 20;
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMauvaisDefenseur(rapport.Id, Convert.ToByte(varDef2), competition.Id));
						}

						// The both-sides defender item needs both match ratings at 15 or more
						// (competition id 0), or both at least Max_bon + 2 (competition id set).
						if (joueur.Attributs.DefenseExtMatch >= 15 && joueur.Attributs.DefenseIntMatch >= 15)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingDefenseurInterieurEtExterieur(rapport.Id, 85, 0));
						}
						else if (joueur.Attributs.DefenseIntMatch >= cns_club.Max_bon + 2 && joueur.Attributs.DefenseExtMatch >= cns_club.Max_bon + 2)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingDefenseurInterieurEtExterieur(rapport.Id, 85,competition.Id));
						}

						//Endurance
						if (joueur.Attributs.EnduranceMatch >= 14)
						{
							int scoreEnduFinal = 50 + ((20 - (int)joueur.Attributs.EnduranceMatch) * 5);
							if (scoreEnduFinal > 100)
								scoreEnduFinal = 100;

							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTresEndurant(rapport.Id, Convert.ToByte(scoreEnduFinal)));
						}
						else if (joueur.Attributs.EnduranceMatch <= 5)
						{
							int scoreEnduFinal = 40 - ((5 - (int)joueur.Attributs.EnduranceMatch) * 5);
							if (scoreEnduFinal < 0)
								scoreEnduFinal = 0;

							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPeuEndurant(rapport.Id, Convert.ToByte(scoreEnduFinal)));
						}

						bool isInterieur = false;

						#region Interieurs
						// Runs for players with an interior or pivot aptitude of 80 or more, using
						// a separate average query for aptitude codes 4 and 5; setting isInterieur
						// at the end keeps the perimeter rebound check from running for them.
						if (joueur.Aptitudes.Aptitude_interieur >= 80 || joueur.Aptitudes.Aptitude_pivot >= 80)
						{
							double avgTaille1 = 0;
							int nbPlayersInCompetition1 = 0;

							//on recherche les moyennes des intérieurs
							List<LibMETIER.Joueurs.TupleAverageAttribute> lavg1 = LibDAO.Joueurs.Joueurs_DAO.RechercherLaMoyenneDesJoueurs(new List<byte>() { 4, 5 }, competition.Id, out avgTaille1,out nbPlayersInCompetition1);

							//fiabilité des lancés intérieurs
							if (joueur.Attributs.TirInterieurMatch >= 16)
							{
								// Example: an interior shooting rating of 18 scores 65 + 10 = 75,
								// and a rating of 3 scores 15. Against the competition (attribute
								// 12, at least 35 players), an average of 10 and a rating of 13
								// give 65 + 15 = 80.
								int scoreTirInterieurFinal = 65 + ((int)joueur.Attributs.TirInterieurMatch - 16) * 5;
								if (scoreTirInterieurFinal > 100)
									scoreTirInterieurFinal = 100;
								rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirInterieurFiable(rapport.Id, Convert.ToByte(scoreTirInterieurFinal), 0));
							}
							else if (joueur.Attributs.TirInterieurMatch <= 4)
							{
								int scoreTirInterieurFinal = (int)(joueur.Attributs.TirInterieurMatch * 5);
								if (scoreTirInterieurFinal > 25)
									scoreTirInterieurFinal = 25;
								rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirInterieurNonFiable(rapport.Id, Convert.ToByte(scoreTirInterieurFinal), 0));
							}
							//comparaison avec le tir intérieur des intérieurs de la compétition
							else if (nbPlayersInCompetition1 >= 35)
							{
								double avgTirI = lavg1.Where(u => u.Item1 == (byte)12).FirstOrDefault().Item2;
								if (joueur.Attributs.TirInterieurMatch >= avgTirI + 2)
								{
									double scoreTirInterieurFinal = 65 + ((joueur.Attributs.TirInterieurMatch - avgTirI) * 5);
									if (scoreTirInterieurFinal > 85)
										scoreTirInterieurFinal = 85;
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirInterieurFiable(rapport.Id, Convert.ToByte(scoreTirInterieurFinal),competition.Id));
								}
								else if (joueur.Attributs.TirInterieurMatch <= avgTirI - 2)
								{
									double scoreTirInterieurFinal = 45 - ((avgTirI - joueur.Attributs.TirInterieurMatch) * 5);
									if (scoreTirInterieurFinal < 20)
										scoreTirInterieurFinal = 20;
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirInterieurNonFiable(rapport.Id, Convert.ToByte(scoreTirInterieurFinal),competition.Id));
								}
							}
							double avgRebRebond = lavg1.Where(u => u.Item1 == 5).FirstOrDefault().Item2;
							double avgRebTaille = lavg1.Where(u => u.Item1 == 4).FirstOrDefault().Item2;
							// Rebounding blends the two attributes with weights 1 and 0.5 and
							// divides by 1.5. The player uses defensive and offensive rebounds,
							// and the competition figure uses attribute codes 5 and 4. Example:
							// defence 14 and offence 10 give 19 / 1.5 ≈ 12.67.
							double avgRebondAutres = ((avgRebRebond) + (avgRebTaille * 0.5)) / 1.5;
							double jRebAtt = (joueur.Attributs.Attribut_rebond_def + (joueur.Attributs.Attribut_rebond_off * 0.5)) / 1.5;
							//Fiabilité des rebonds
							if (jRebAtt >= 16)
							{
								double scoreRebonds = (65 + ((double)jRebAtt - 16) * 5);
								if (scoreRebonds > 100)
									scoreRebonds = 100;
								rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonRebondeur(rapport.Id, Convert.ToByte(scoreRebonds), 0));
							}
							else if (jRebAtt <= 4)
							{
								double scoreRebonds = 0 + ((double)jRebAtt * 5);
								if (scoreRebonds > 25)
									scoreRebonds = 25;
								rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMauvaisRebondeur(rapport.Id, Convert.ToByte(scoreRebonds), 0));
							}
							//comparaison avec le rebond des intérieurs de la compétition
							else if (nbPlayersInCompetition1 >= 40)
							{
								// This comparison needs at least 40 interior players, more than
								// the 35 required for shooting. Example: a competition blend of
								// 9.33 and a player at 12.67 (at least 11.33) give 65 + 3.33 * 5 ≈
								// 81.7, which Convert.ToByte rounds to 82.
								if (jRebAtt >= avgRebondAutres + 2)
								{
									double scoreRebonds = 65 + ((jRebAtt - avgRebondAutres) * 5);
									if (scoreRebonds > 85)
										scoreRebonds = 85;
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonRebondeur(rapport.Id, Convert.ToByte(scoreRebonds),competition.Id));
								}
								else if (jRebAtt <= avgRebondAutres - 2)
								{
									double scoreRebonds = 45 - ((avgRebondAutres - jRebAtt) * 5);
									if (scoreRebonds < 20)
										scoreRebonds = 20;
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMauvaisRebondeur(rapport.Id, Convert.ToByte(scoreRebonds),competition.Id));
								}
							}
							isInterieur = true;
						}
						#endregion

						#region Penetration
						//Pénétration
						if (joueur.Aptitudes.Aptitude_meneur >= 80 || joueur.Aptitudes.Aptitude_arriere >= 80 || joueur.Aptitudes.Aptitude_ailier >= 80)
						{
							int nbMatchs = 0;
							double avgTaillePene11 = lavg.Where(u => u.Item1 == 11).FirstOrDefault().Item2;

							// Example: penetration 18 scores 65 + 2 * 5 = 75, capped at 100;
							// penetration 3 scores 15, capped at 25.
							if (joueur.Attributs.Attribut_penetration >= 16)
							{
								double scorePene = 65 + (joueur.Attributs.Attribut_penetration - 16) * 5;
								if (scorePene > 100)
									scorePene = 100;
								rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingDriveFiable(rapport.Id, Convert.ToByte(scorePene), 0));
								isInterieur = true;
							}
							else if (joueur.Attributs.Attribut_penetration <= 4)
							{
								double scorePene = 0 + (joueur.Attributs.Attribut_penetration) * 5;
								if (scorePene > 25)
									scorePene = 25;
								rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPenetrationNonFiable(rapport.Id, Convert.ToByte(scorePene), 0));
								isInterieur = true;
							}
							else if (nbMatchs >= 60)
							{
								if (joueur.Attributs.Attribut_penetration >= avgTaillePene11 + 2)
								{
									double scorePene = 65 + ((joueur.Attributs.Attribut_penetration - avgTaillePene11) * 5);
									if (scorePene > 85)
										scorePene = 85;
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingDriveFiable(rapport.Id, Convert.ToByte(scorePene),competition.Id));
									isInterieur = true;
								}
								else if (joueur.Attributs.Attribut_penetration <= avgTaillePene11 - 2)
								{
									double scorePene = 45 - ((avgTaillePene11 - joueur.Attributs.Attribut_penetration) * 5);
									if (scorePene < 20)
										scorePene = 20;
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPenetrationNonFiable(rapport.Id, Convert.ToByte(scorePene),competition.Id));
									isInterieur = true;
								}
							}
							//Fiabilité des rebonds
							if (!isInterieur)
							{
								double avgRebBondAutres1 = ((joueur.Attributs.Attribut_rebond_def + (joueur.Attributs.Attribut_rebond_off * 0.5)) / 1.5);
								if (avgRebBondAutres1 >= 16)
								{
									double scoreRebonds = 65 + ((avgRebBondAutres1 - 16) * 5);
									if (scoreRebonds > 100)
										scoreRebonds = 100;
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonRebondeur(rapport.Id, Convert.ToByte(scoreRebonds), 0));
								}
								else if (avgRebBondAutres1 <= 4)
								{
									double scoreRebonds = 0 + (avgRebBondAutres1 * 5);
									if (scoreRebonds > 25)
										scoreRebonds = 25;
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMauvaisRebondeur(rapport.Id, Convert.ToByte(scoreRebonds), 0));
								}
							}
						}
						#endregion

						#region Tirs
						// The combined shooting score is the mean of the 3-point and 2-point
						// attributes; for example 18 and 16 give 17, which scores 65 + 5 = 70 when
						// both are at 16 or more.
						double scoreShoot = (joueur.Attributs.Attribut_3_points + joueur.Attributs.Attribut_2_points) / 2;
						if (joueur.Attributs.Attribut_3_points >= 16 && joueur.Attributs.Attribut_2_points >= 16)
						{
							double scoreShootFinal = 65 + ((scoreShoot - 16) * 5);
							if (scoreShootFinal > 100)
								scoreShootFinal = 100;
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingShootFiable(rapport.Id, Convert.ToByte(scoreShootFinal), 0));
						}
						else if (joueur.Attributs.Attribut_3_points <= 5 && joueur.Attributs.Attribut_2_points <= 5)
						{
							double scoreShootFinal = 0 + (scoreShoot * 5);
							if (scoreShootFinal > 25)
								scoreShootFinal = 25;
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirNonFiable(rapport.Id, Convert.ToByte(scoreShootFinal), 0));
						}
						//comparaison avec le shoot de la note
						else
						{
							double avgShoot3Pts = lavg.Where(u => u.Item1 == (byte)6).FirstOrDefault().Item2;
							double avgShoot2Pts = lavg.Where(u => u.Item1 == (byte)7).FirstOrDefault().Item2;
							double avgShootAutres = (avgShoot3Pts + avgShoot2Pts) / 2;

							// The combined comparison needs at least 20 players, both single
							// attributes on the same side of their averages, and a mean at least 2
							// from the average. Example: averages of 10 and 10 with a player at 13
							// and 13 give 65 + 15 = 80.
							if (nbPlayersInCompetition >= 20 && joueur.Attributs.Attribut_3_points >= avgShoot3Pts && joueur.Attributs.Attribut_2_points >= avgShoot2Pts && scoreShoot >= avgShootAutres + 2)
							{
								double scoreShootFinal = 65 + ((scoreShoot - avgShootAutres) * 5);
								if (scoreShootFinal > 85)
									scoreShootFinal = 85;
								rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingShootFiable(rapport.Id, Convert.ToByte(scoreShootFinal),competition.Id));
							}
							else if (nbPlayersInCompetition >= 20 && joueur.Attributs.Attribut_3_points <= avgShoot3Pts && joueur.Attributs.Attribut_2_points <= avgShoot2Pts && scoreShoot <= avgShootAutres - 2)
							{
								double scoreShootFinal = 45 - ((avgShootAutres - scoreShoot) * 5);
								if (scoreShootFinal < 20)
									scoreShootFinal = 20;
								rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirNonFiable(rapport.Id, Convert.ToByte(scoreShootFinal),competition.Id));
							}
							else
							{
								//plusieurs cas de figure se présentent là pour le fait de dire si le mec shoote de 3 pts et de meeoyenne juste
								//Fiabilité des tirs de loin
								if (joueur.Attributs.Attribut_3_points >= 16)
								{
									double scoreShootFinal = 65 + ((joueur.Attributs.Attribut_3_points - 16) * 5);
									if (scoreShootFinal > 100)
										scoreShootFinal = 100;
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingShoot3PtsFiable(rapport.Id, Convert.ToByte(scoreShootFinal), 0));
								}
								else if (joueur.Attributs.Attribut_3_points <= 4)
								{
									// The weak 3-point score is built from scoreShoot, the mean of
									// both attributes, not from the 3-point attribute alone, and
									// is capped at 25.
									double scoreShootFinal = 0 + (scoreShoot * 5);
									if (scoreShootFinal > 25)
										scoreShootFinal = 25;
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirA3PtsNonFiable(rapport.Id, Convert.ToByte(scoreShootFinal), 0));
								}
								//comparaison avec le shoot de la note
								else if (nbPlayersInCompetition >= 60)
								{
									if (joueur.Attributs.Attribut_3_points >= avgShoot3Pts + 2)
									{
										double scoreShootFinal = 65 + ((joueur.Attributs.Attribut_3_points - avgShoot3Pts) * 5);
										if (scoreShootFinal > 85)
											scoreShootFinal = 85;
										rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingShoot3PtsFiable(rapport.Id, Convert.ToByte(scoreShootFinal),competition.Id));
										isInterieur = true;
									}
									else if (joueur.Attributs.Attribut_3_points <= avgShoot3Pts - 2)
									{
										double scoreShootFinal = 45 - ((avgShoot3Pts - joueur.Attributs.Attribut_3_points) * 5);
										if (scoreShootFinal < 20)
											scoreShootFinal = 20;
										rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirA3PtsNonFiable(rapport.Id, Convert.ToByte(scoreShootFinal),competition.Id));
										isInterieur = true;
									}
								}
								//Fiabilité des tirs de mid-distance
								if (joueur.Attributs.Attribut_2_points >= 16)
								{
									double scoreShootFinal = 65 + ((joueur.Attributs.Attribut_2_points - 16) * 5);
									if (scoreShootFinal > 100)
										scoreShootFinal = 100;
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingShootMiDistanceFiable(rapport.Id, Convert.ToByte(scoreShootFinal), 0));
								}
								else if (joueur.Attributs.Attribut_2_points <= 4)
								{
									// The weak mid-range score likewise uses the combined mean
									// scoreShoot, capped at 25.
									double scoreShootFinal = 0 + (scoreShoot * 5);
									if (scoreShootFinal > 25)
										scoreShootFinal = 25;
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirMiDistanceNonFiable(rapport.Id, Convert.ToByte(scoreShootFinal), 0));
								}
								//comparaison avec le shoot de la note
								else if (nbPlayersInCompetition >= 60)
								{
									if (joueur.Attributs.Attribut_2_points >= avgShoot2Pts + 2)
									{
										double scoreShootFinal = 65 + ((joueur.Attributs.Attribut_2_points - avgShoot2Pts) * 5);
										if (scoreShootFinal > 85)
											scoreShootFinal = 85;
										rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingShootMiDistanceFiable(rapport.Id, Convert.ToByte(scoreShootFinal),competition.Id));
										isInterieur = true;
									}
									else if (joueur.Attributs.Attribut_2_points <= avgShoot2Pts - 2)
									{
										double scoreShootFinal = 45 - ((avgShoot2Pts - joueur.Attributs.Attribut_2_points) * 5);
										if (scoreShootFinal < 20)
											scoreShootFinal = 20;
										rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTirMiDistanceNonFiable(rapport.Id, Convert.ToByte(scoreShootFinal),competition.Id));
										isInterieur = true;
									}
								}
								// MentalPatience, MentalSociabilite and MentalTravail are the
								// blurred mental notes that this report has just set.
								if (rapport.MentalPatience <= 4)
								{
									// The impatience item is checked only in this innermost
									// branch, so players who matched a combined shooting case
									// never get it. Example: patience 3 scores 15.
									double scoreShootFinal = rapport.MentalPatience * 5;
									if (scoreShootFinal > 25)
										scoreShootFinal = 25;
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNonPatient(rapport.Id, Convert.ToByte(scoreShootFinal), 0));
								}
							}
						}
						#endregion
						//Mental sociabilité
						if (rapport.MentalSociabilite >= 16)
						{
							double scoreSoc = 65 + ((rapport.MentalSociabilite - 16) * 5);
							if (scoreSoc > 100)
								scoreSoc = 100;
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingSociable(rapport.Id, Convert.ToByte(scoreSoc)));
						}
						else if (rapport.MentalSociabilite <= 4)
						{
							double scoreSoc = (rapport.MentalSociabilite) * 5;
							if (scoreSoc > 25)
								scoreSoc = 25;
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNotSociable(rapport.Id, Convert.ToByte(scoreSoc)));
						}

						//Mental travail
						if (rapport.MentalTravail >= 16)
						{
							double scoreSoc = 65 + ((rapport.MentalTravail - 16) * 5);
							if (scoreSoc > 100)
								scoreSoc = 100;
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTravailleur(rapport.Id, Convert.ToByte(scoreSoc)));
						}

						// Counts the club's players whose age is within 4 years of the player's,
						// inclusive. With sociability at 10 or below and fewer than 4 such players
						// the item scores 5 per player, so at most 15.
						int nbPlayersEcart = Joueurs_SVC.RechercherJoueursEquipe(equipe).Where(u => Math.Abs(u.EtatCivil.Age - joueur.EtatCivil.Age) <= 4).Count();
						if (rapport.MentalSociabilite <= 10 && nbPlayersEcart < 4)
						{
							double scoreSoc = (nbPlayersEcart) * 5;
							if (scoreSoc > 25)
								scoreSoc = 25;
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingDifferenceAge(rapport.Id, Convert.ToByte(scoreSoc)));
						}

					//comparaison des tailles
					if (joueur.EtatCivil.Taille - avgTaille >= varSize)
					{
						double taille = 70 + ((joueur.EtatCivil.Taille - avgTaille) * 5);
						if (taille >= 100)
							taille = 100;
						rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingGrand(rapport.Id, Convert.ToByte(taille),competition.Id));
					}
					else if (avgTaille - joueur.EtatCivil.Taille >= varSize)
					{
						double taille = 45 - ((avgTaille - joueur.EtatCivil.Taille) * 5);
						if (taille <= 0)
							taille = 0;
						rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPetit(rapport.Id, Convert.ToByte(taille),competition.Id));
					}

					//amis
					LibMETIER.Humains.Affinites.Affinite aff = joueur.EtatDuJoueur.EstCeQueLeJoueurApprecieCeCoach(Partie_Memoire.Coach_id);

					//si ils sont amis
					if (aff != null && aff.ValeurAffinite >= 50)
					{
						rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingAmiAvecCoach(rapport.Id, aff.ValeurAffinite));
					}


					//rajouter les amis du joueur
					List<LibMETIER.Humains.Affinites.Affinite> relations = joueur.EtatDuJoueur.ListeDAffinites.Where(u => u.TypePersonneAimee == 1 && u.ValeurAffinite >= 50 && equipe.ListeJoueurs.Contains(u.IdPersonneAimee)).ToList();
					for (int j = 0; j < relations.Count; j++)
					{
						rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingAmiAvec(rapport.Id, relations[j].ValeurAffinite, relations[j].IdPersonneAimee));
					}

					//motivés pour progresser
					if(joueur.EtatCivil.Age<30)
					{
						if (rapport.Potentiel >= 17)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingTresGrosPotentiel(rapport.Id, 100));
						}
						else if (rapport.Potentiel >= 14)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingBonPotentiel(rapport.Id, 80));
						}
					}

					if(joueur.EtatCivil.Age>=30)
					{
						// Example: age 33 gives 40 - 21 = 19; age 36 gives -2, raised to 0.
						int varAge=40-((joueur.EtatCivil.Age-30)*7);
						if(varAge<0)
						{
							varAge=0;
						}
						rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingRegressionAVenir(rapport.Id, Convert.ToByte(varAge)));
					}

					//pourra pas dépasser son maximum
					double potentielalmenotreetoile = LibSVC.Entrainements.Entrainement_SVC.RechercherLeNiveauMaxEstimeDuJoueur(joueur, rapport);

					// For players under 30 whose estimated maximum is less than 0.8 above the
					// blurred level. Example: a maximum of 15.5 against a level of 15.0 (gap 0.5)
					// scores 30; a gap of -0.5 scores 20, and one below -1 scores 10.
					if (potentielalmenotreetoile - rapport.NiveauJoueur < 0.8 && joueur.EtatCivil.Age < 30)
					{
						double ecart = potentielalmenotreetoile - rapport.NiveauJoueur;

						byte varPot = 30;
						if (ecart < -1)
							varPot = 10;
						else if (ecart < 0)
							varPot = 20;
						else
							varPot = 30;

						rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingMaxPotentiel(rapport.Id, varPot));
					}

					//on regarde si le joueur a progressé récemment
					List<LibMETIER.Joueurs.ProgressionJoueur> lprog = Progression_Joueur_SVC.RechercherLaProgressionDUnJoueur(joueur.EtatCivil.IdJoueur).Where(u => u.TypeCaracteristique == 255 && Partie_Memoire.DateActuelle - u.Date < TimeSpan.FromDays(155)).OrderByDescending(u => u.Date).ToList();
					if (lprog.Count > 0)
					{
						double valeurPrecedente = lprog[lprog.Count - 1].Valeur;
						//on compare avec le classement actuel
						if (joueur.EtatCivil.Moyenne - valeurPrecedente >= 0.3)
						{
							//a progressé
							byte val = 75;
							if (joueur.EtatCivil.Moyenne - valeurPrecedente >= 1)
							{
								val = 100;
							}
							else if (joueur.EtatCivil.Moyenne - valeurPrecedente >= 0.5)
							{
								val = 85;
							}
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingAProgresseRecemment(rapport.Id, val));
						}
						else if (valeurPrecedente - joueur.EtatCivil.Moyenne >= 0.15)
						{
							//a regressé
							byte val = 30;
							if (valeurPrecedente - joueur.EtatCivil.Moyenne >= 1)
							{
								val = 0;
							}
							else if (valeurPrecedente - joueur.EtatCivil.Moyenne >= 0.5)
							{
								val = 10;
							}
							else if (valeurPrecedente - joueur.EtatCivil.Moyenne >= 0.3)
							{
								val = 20;
							}
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingARegresseDernierement(rapport.Id, val));
						}
					}

					//langues : aucun joueur de l'équipe ne parle une langue du joueur
					List<LibMETIER.Geographie.LangueDeLHumain> _languesParlees = joueur.EtatCivil.LanguesParlees.Where(u => u.Apprentissage >= 70).ToList();
					if (_languesParlees.Count == 0 || lj.Where(u => u.EtatCivil.LanguesParlees.Where(v => v.Apprentissage >= 70 && _languesParlees.Count(w => w.IdLangue == v.IdLangue) > 0).Count() > 0).Count() == 0)
					{
						rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingLanguage(rapport.Id, 20));
					}

					//refus de jouer car ne jouera pas en C1 ou peu de chances de jouer en C1
					LibSVC.Contrats.ContratChoix.ContratChoix contrat = LibSVC.Contrats.Contrats_SVC.SimulerLEnvoiDUnContrat(joueur, equipe);
					if (contrat != null)
					{
						var aucuneChance = contrat.RaisonsDuRefus.Where(u => u is RefusDeJouerDansCetteCompetitionAucuneChance).FirstOrDefault();
						if (aucuneChance != null)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingNeJoueraPasEnC1(rapport.Id, 0, ((RefusDeJouerDansCetteCompetitionAucuneChance)aucuneChance).IdCompetition));
						}
						else if ((aucuneChance = contrat.RaisonsDuRefus.Where(u => u is RefusDeJouerDansCetteCompetitionPeuDeChances).FirstOrDefault()) != null)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPeuDeChancesDeJouerEnC1(rapport.Id, 0, ((RefusDeJouerDansCetteCompetitionPeuDeChances)aucuneChance).IdCompetition));
						}
						else if(contrat.InteretPourEquipe<=7)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingPasInteresseParNotreEquipe(rapport.Id, 0));
						}
						else if(contrat.InteretPourEquipe>=85)
						{
							rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingInteresseParNotreEquipe(rapport.Id, Convert.ToByte(contrat.InteretPourEquipe)));
						}
					}

					//rapport sur la ville
					if (equipe.IdVille > 0)
					{
						List<LibMETIER.Geographie.Ville> lesV = Joueurs_SVC.RechercherLesVillesApprecieesParLeJoueur(joueur);

						if (lesV.Count > 0)
						{
							if(lesV.Count(u=>u.Id==equipe.IdVille)==1)
							{
								rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingVille(rapport.Id, 75, equipe.IdVille));
							}
							else
							{
								LibMETIER.Geographie.Ville villeEquipe = LibSVC.Geographie.Villes_SVC.RechercherVilleParId(equipe.IdVille);

								List<VilleDistance<LibMETIER.Geographie.Ville,double>> lsv = lesV.
								Select(u=>new VilleDistance<LibMETIER.Geographie.Ville,double>(u,LibSVC.Geographie.Villes_SVC.RechercherLaDistanceEntreDeuxVilles(u, villeEquipe))).
								OrderBy(u => u.Distance).ToList();

								if (lsv.Count > 0 && lsv[0].Distance <= 80)
								{
									//on lui indique que c'est une des villes qu'il apprécie le plus
									rapport.Items.Add(new LibMETIER.Scouting.Items.ItemScoutingVilleProche(rapport.Id, 75, lsv[0].VilleObjet.Id));
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("DeterminerLesItemsDuRapport"));
			}
		}
		/// <summary>
		/// Rapport sur le scout dans un pays pour un scout basé à l'étranger
		/// </summary>
		/// <param name="idRecherche"></param>
		public static void Nouveau_rapport_observation_pays(int idRecherche)
		{
			try
			{
				// Loads the mission, its scout at today's date, the league competitions of the
				// scouted country and the scout's own championship, all of which the DAO uses to
				// choose the matching player ids.
				LibMETIER.Scouting.ScoutingPays recherche = LibDAO.Scouting.Scouting_DAO.RechercherUneOperationDeScoutingDansUnPays(idRecherche);
				Scout scout = LibDAO.Equipes.Staffs.Staff_DAO.RechercherScoutParId(recherche.ScoutId, Partie_Memoire.DateActuelle);
				List<LibMETIER.Competitions.Clubs.CompetitionClub> lcomps = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false).Where(u => u.ChampionnatPays == recherche.PaysId).ToList();
				LibMETIER.Competitions.Clubs.CompetitionClub championnatEquipeDuScout = LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatFromIdDeLEquipe(scout.EquipeId);
				//On recherche tous les joueurs pouvant correspondre à la recherche
				List<int> listeJoueurs = LibDAO.Scouting.Scouting_DAO.RechercherListeJoueursScoutes(recherche, lcomps, scout, championnatEquipeDuScout,Partie_Memoire.DateActuelle);

				List<LibMETIER.Scouting.RapportScouting> llesrapports = new List<LibMETIER.Scouting.RapportScouting>();
				//On fait les rapports sur les joueurs..

				foreach (int idj in listeJoueurs)
				{
					LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idj);
					//Créer le rapport scouting
					LibMETIER.Scouting.RapportScouting rapport = new LibMETIER.Scouting.RapportScouting(); 
					// IdPays marks these reports as coming from a country mission, unlike the
					// single-player reports, which keep IdPays at 0.
					rapport.IdJoueur = idj;
					rapport.IdScout = scout.IdScout;
					rapport.IdEquipe = joueur.EtatCivil.IdEquipe;
					rapport.IdPays = recherche.PaysId;
					rapport.DateRapport = Partie_Memoire.DateActuelle;
					rapport.Nb = LibDAO.Scouting.Scouting_DAO.RechercherLeNombreDeRapportsFaitsSurUnJoueur(joueur.EtatCivil.IdJoueur);
					// The report is not automatic, not persisted and releases all notes.
					// FaireUnRapportCompletDuJoueur takes its renown from the staff lookup, not
					// from this mission's scout, but the report keeps the IdScout set here.
					FaireUnRapportCompletDuJoueur(joueur,false, rapport,false, false, true);
	
					llesrapports.Add(rapport);
					joueur.RapportSurLeJoueur = rapport;
				}

				// All reports from this pass are written in one batch call after the loop.
				LibDAO.Scouting.Scouting_DAO.InsererDesRapportsDobservations(llesrapports);

				//On envoie une notification à l'utilisateur du succes de la recherche
				string origine = scout.NomComplet;
				// Message code 131 when players were found and 132 when none were; in both, #sc1
				// in the text is replaced by the scout's full name.
				if (listeJoueurs.Count > 0)
				{
					string contenu = LibLOCA.Localisation.GetStringFromResources("MESSAGE_SUJET_131").Replace("#sc1", scout.NomComplet);
					Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, origine, contenu, 131, 0, scout.Id, recherche.Id);
				}
				else
				{
					string contenu = LibLOCA.Localisation.GetStringFromResources("MESSAGE_SUJET_132").Replace("#sc1", scout.NomComplet);
					Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, origine, contenu, 132, 0, scout.Id, recherche.Id);
				}

			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Nouveau_rapport_observation_pays"));
			}
		}

		/// <summary>
		/// Fin de la période d'observation d'un scout dans un pays
		/// </summary>
		/// <param name="idScout"></param>
		/// <param name="idOperation"></param>
		public static void FinDePeriodeDeScoutSurUnpays(int idScout, int idOperation)
		{
			try
			{
				LibDAO.Equipes.Staffs.Staff_DAO.RetourPaysPourUnScout(idScout);
				//On met à jour le scout
				LibMETIER.Equipes.Staffs.Staff staff = Equipes_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).StaffObjet;
				Scout scout = null;
				// The scout is looked up among the three scout slots of the user's club staff,
				// matching by Id.
				if (staff.Scout1 != null && staff.Scout1.Id == idScout)
				{
					scout = staff.Scout1;
				}
				else if (staff.Scout2 != null && staff.Scout2.Id == idScout)
				{
					scout = staff.Scout2;
				}
				else if (staff.Scout3 != null && staff.Scout3.Id == idScout)
				{
					scout = staff.Scout3;
				}

				// -1 is the value this class writes to IdPaysVisite when a scout comes back from a
				// country, also used by TerminerLesTravauxDUnScout.
				scout.IdPaysVisite = -1;
				Staff_SVC.UpdateScoutEquipe(scout);

				//On met à jour le rapport scouting
				TerminerUnRapportSurUnPays(idOperation);

				//On enlève les évènements qui ont pour origine ce pays
				LibSVC.Evenements.Evenement.supprimerEvenementsParArgId2EtFonction("nouveau_rapport_observation_pays", idOperation);

				
				//Notification par mail de la fin de la rechercher de joueurs
				string origine = scout.NomComplet;
                string contenu = LibLOCA.Localisation.GetStringFromResources("MESSAGE_SUJET_133").Replace("#sc1", scout.NomComplet);
				// Message code 133 reports the end of the mission, with the scout id and mission
				// id attached.
				Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, origine, contenu, 133, 0, idScout, idOperation);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FinDePeriodeDeScoutSurUnpays"));
			}
		}
		/// <summary>
		/// Rapport sur un espoir
		/// </summary>
		/// <param name="connev"></param>
		/// <param name="ide"></param>
		public static void Rapport_Fin_espoir(SQLiteConnection connev, int ide)
		{
			
			try
			{
                string sujet = LibLOCA.Localisation.GetStringFromResources("TITRE_SCOUT");

				string contenu = LibLOCA.Localisation.GetStringFromResources("ESPOIR_FIN_RAPPORT");

				//On envoie un mail expliquant la fin du rapport
				LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sujet, contenu, 13, ide);

				//on met à jour le rapport scouting comme quoi c'est un rapport fini
				using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_rapport_espoir SET fini=1 WHERE id_espoir=@ide", connev)) { cmd.Parameters.AddWithValue("@ide", ide); cmd.ExecuteNonQuery(); }
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Rapport_Fin_espoir"));
			}
		}

		/// <summary>
		/// Supprimer les rapports de scouts liés au joueur
		/// </summary>
		/// <param name="id_joueur"></param>
		/// <param name="id_equipe"></param>
		public static void SupprimerLesRapportsDUnJoueur(int id_joueur, int id_equipe)
		{
			LibDAO.Scouting.Scouting_DAO.SupprimerLesRapportsDUnJoueur(id_joueur, id_equipe);
		}
		/// <summary>
		/// Terminer les travaux d'un scout
		/// </summary>
		/// <param name="scout"></param>
		public static void TerminerLesTravauxDUnScout(Scout scout)
		{
			try
			{
				// In-progress player observations are closed first, without messages, before the
				// scout's location is reset in memory and in the database.
				TerminerTousLesRapportsDuScout(scout);
				scout.IdPaysVisite = -1;
				LibDAO.Equipes.Staffs.Staff_DAO.RetourPaysPourUnScout(scout.Id);
				// Pending country-report and end-of-mission events are removed by their first
				// argument, the scout's Id.
				LibSVC.Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("nouveau_rapport_observation_pays", scout.Id);
				LibSVC.Evenements.Evenement.supprimerEvenementsParArgIdEtFonction("fin_periode_scout", scout.Id);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("TerminerLesTravauxDUnScout"));
			}
		}
		/// <summary>
		/// Termine tous les rapports en cours d'un scout
		/// </summary>
		/// <param name="scout"></param>
		private static void TerminerTousLesRapportsDuScout(LibMETIER.Equipes.Staffs.Scout scout)
		{
			try
			{
                List<LibMETIER.Scouting.ScoutingJoueur> lesRs = RechercherTousLesRapportsEnCoursPourUnScout(scout.Id, Partie_Memoire.DateActuelle);
				for (int i = 0; i < lesRs.Count; i++)
				{
					// Passes false so that no completion message is sent for each report closed
					// this way.
					TerminerUnRapportSurUnJoueur(lesRs[i].JoueurId, lesRs[i].ScoutId,false);
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("TerminerTousLesRapportsDuScout"));
			}
		}
		/// <summary>
		/// Supprimer le rapport scouting terminé d'un avancement de partie
		/// </summary>
		/// <param name="idrapport"></param>
		public static void TerminerUnRapportSurUnPays(int idrapport)
		{
			LibDAO.Scouting.Scouting_DAO.TerminerUnRapportSurUnpays(idrapport);
		}

		/// <summary>
		/// Supprimer le rapport scouting terminé d'un avancement de partie
		/// </summary>
		/// <param name="rapport"></param>
		/// <param name="envoyer_message"></param>
		public static void TerminerUnRapportSurUnJoueur(LibMETIER.Scouting.ScoutingJoueur rapport,bool envoyer_message)
		{
			// Convenience overload that unpacks the observation's player and scout ids.
			TerminerUnRapportSurUnJoueur(rapport.JoueurId,rapport.ScoutId,envoyer_message);
		}

		public static void TerminerUnRapportSurUnJoueur(int idJoueur, int idScout,bool envoyer_message)
		{
			try
			{
				//On supprime l'évènement d'observation du joueur
				LibSVC.Evenements.Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("nouveau_rapport_observation", idJoueur, idScout);

				//On supprime l'évènement de fin de rapport
				LibSVC.Evenements.Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("fin_rapport_observation", idJoueur, idScout);

                if (envoyer_message)
				{
					LibMETIER.Joueurs.Joueur j = Joueurs_SVC.RechercherJoueurParId(idJoueur);

					// Callers can pass idScout -1 (set by FaireUnRapportCompletDuJoueur when no
					// scout was found); the sender is then the generic scout title instead of the
					// scout's name and role.
					Scout s = idScout > 0 ? Staff_SVC.RechercherScoutParId(idScout) : null;
					string strsexe = LibSVC.Design.Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);

					string fonction = s!=null ? s.NomComplet + " (" + Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(s) + ")"  : LibLOCA.Localisation.GetStringFromResources("TITRE_SCOUT");
					// The resource key ends with the string for the player's sex, and #j1 is
					// replaced by the player's short name.
					string message = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_6" + strsexe).Replace("#j1", j.EtatCivil.NomCourt);

					Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, fonction, message, 6, 0, idJoueur);
				}

				// The report date is updated for every call, whether or not a message was sent.
				LibDAO.Scouting.Scouting_DAO.UpdateDateRapportJoueur(idScout, idJoueur, Partie_Memoire.DateActuelle);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("TerminerUnRapportSurUnJoueur"));
			}
		}

		public static void PersisterUnRapportDObservation(LibMETIER.Scouting.RapportScouting rs)
		{
			// Persists a finished report; Nouveau_rapport_observation and
			// FaireUnRapportCompletDuJoueur call it after CreerUnRapport has filled the report.
			LibDAO.Scouting.Scouting_DAO.PersisterUnRapportDObservation(rs);
		}

		public static void InsererUneObservationPourUnJoueur(LibMETIER.Scouting.ScoutingJoueur observation)
		{
			// Stores a single-player observation row, which is what
			// RechercherTousLesRapportsEnCoursPourUnScout later lists while the row counts as in
			// progress.
			LibDAO.Scouting.Scouting_DAO.InsererUneObservationPourUnJoueur(observation);
		}

		public static void InsererUneObservationPourUnPays(LibMETIER.Scouting.ScoutingPays observation)
		{
			// Stores a country mission; EnvoyerUnScoutDansUnPays calls the DAO directly rather
			// than going through this wrapper.
			LibDAO.Scouting.Scouting_DAO.InsererUneObservationPourUnPays(observation);
		}
		
#endregion
	}
}
