using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Images;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibSVC.Competitions.Clubs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Equipes
{
	public class Equipes_SVC
	{

		#region FIELD MEMBER
		private const string nomClasse = "Equipes_SVC";
		#endregion

		#region METHODS

		/// <summary>
		/// Méthode permettant de savoir si on contrôle cette équipe
		/// </summary>
		/// <param name="_equipe"></param>
		/// <returns></returns>
		public static Boolean EstCeQueJeControleCetteEquipe(Equipe _equipe)
		{
			// Checks both ids the player controls, so either the club or the national team counts.
			return (Partie_Memoire.Equipe_id == _equipe.IdEquipe || Partie_Memoire.EquipeNationaleId == _equipe.IdEquipe);
		}

		/// <summary>
		/// Méthode permettant de savoir si on contrôle cette équipe
		/// </summary>
		/// <param name="id_equipe"></param>
		/// <returns></returns>
		public static Boolean EstCeQueJeControleCetteEquipe(int id_equipe)
		{
			return (Partie_Memoire.Equipe_id == id_equipe || Partie_Memoire.EquipeNationaleId == id_equipe);
		}


		/// <summary>
		/// Retourne le nom de l'équipe pour englober les intitulés comme rx Barcelone 2
		/// </summary>
		/// <param name="idt"></param>
		/// <returns></returns>
		public static String RechercherNomCourtEquipe(Int32 idt)
		{
			return RechercherEquipeParId(idt).NomCourtEquipe;
		}

		/// <summary>
		/// Retourne le sexe d'une équipe à partir de son id
		/// </summary>
		/// <param name="idt"></param>
		/// <returns></returns>
		public static Byte RechercherSexeEquipe(Int32 idt)
		{
			return RechercherEquipeParId(idt).Sexe;
		}

		/// <summary>
		/// Recherche une équipe de club ou une équipe nationale suivant son Id.
		/// </summary>
		/// <param name="id_equipe"></param>
		/// <returns></returns>
		public static Equipe RechercherEquipeParId(Int32 id_equipe)
		{
			Equipe eq = null;
			try
			{
				// Ids below 50000 are club teams; all others are national teams.
				// RechercherTousLesJoueursDeLEquipeEtDeLEquipeEspoir uses the same split.
				if(id_equipe < 50000)
				{
					eq = EquipesClubs_SVC.RechercherEquipeParId(id_equipe);
				}
				else
				{
					eq = EquipesNationales_SVC.RechercherEquipeNationaleParId(id_equipe);
				}
			}
			catch(Exception e)
			{
				Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherEquipeParId"));
			}
			// Returns null if the lookup throws. Callers that read a property directly, such as
			// RechercherNomCourtEquipe, then fail on null.
			return eq;
		}

        /// <summary>
        /// Méthode permettant de recupérer la moyenne totale d'une équipe
        /// </summary>
        /// <param name="idt"></param>
        /// <returns></returns>
        public static Double RechercherMoyenneEquipe(Int32 idt)
        {
            double total = 0;
            List<int> lJoueur = Joueurs.Joueurs_SVC.RechercherJoueursIdEquipe(idt);
            for (int i = 0; i < lJoueur.Count; i++)
            {
                // This converts the list to an array on every pass. Each player's average is
                // summed, then divided by the number of players.
                total = total + Joueurs.Joueurs_SVC.RechercherJoueurMoyenne(lJoueur.ToArray()[i]);
            }
            // A team with no players averages 0 rather than dividing by zero.
            if (lJoueur.Count > 0)
            {
                total = total / (double)lJoueur.Count;
            }
            return total;
        }

        /// <summary>
        /// Calcul du nombre de clubs dans une compétiton
        /// dont la moyenne est meilleure que l'équipe en param
        /// </summary>
        /// <param name="id_eq"></param>
        /// <param name="id_champ"></param>
        /// <returns></returns>
        public static int RechercherCountMeilleurMoyenne(int id_eq, int id_champ)
        {
            int nb_moins = 0;
            List<Int32> lTeams = CompetitionsClubs_SVC.RechercherCompetitionParId(id_champ).ListEquipes;
            double moy1 = RechercherMoyenneEquipe(id_eq);
            for (int i = 0; i < lTeams.Count; i++)
            {
                // Only strictly higher averages are counted, so ties and the team itself are not
                // counted.
                if (moy1 < RechercherMoyenneEquipe(lTeams[i]))
                    nb_moins++;
            }

            return nb_moins;
        }

		/// <summary>
		/// Recherche toutes les équipes actives d'un sexe donné
		/// </summary>
		/// <param name="sexe"></param>
		/// <returns></returns>
		public static List<Equipe> RechercherToutesLesEquipes(Byte sexe, Boolean isActive = true, Boolean jouable = false)
		{
			List<Equipe> resultat = new List<Equipe>();

			try
			{
				resultat = new List<Equipe>();
				resultat.AddRange(EquipesClubs_SVC.RechercherToutesLesEquipes(sexe, isActive, jouable));
				resultat.AddRange(EquipesNationales_SVC.RechercherToutesLesEquipesNationales(sexe, isActive));
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherToutesLesEquipes"));
			}

			return resultat;
		}

		/// <summary>
		/// Retourne si une équipe est jouable
		/// </summary>
		/// <param name="equipe"></param>
		/// <returns></returns>
		public static Boolean EstCeQuUneEquipeEstJouable(Equipe equipe)
		{
			Boolean estCeQuelaCompetitionEstActive = false;

			if (equipe is EquipeNationale)
			{
				estCeQuelaCompetitionEstActive = true;
			}
			else if (equipe is EquipeClub && ((EquipeClub)equipe).ChampionnatId > 0)
			{
				estCeQuelaCompetitionEstActive = Competitions.Competitions_SVC.EstCeQueLeChampionnatEstJouable(((EquipeClub)equipe).ChampionnatId);
			}

			return estCeQuelaCompetitionEstActive;
		}

		/// <summary>
		/// Recherche toutes les équipes actives correspondant aux mots clés
		/// </summary>
		public static List<Equipe> RechercherToutesLesEquipes(String[] mots)
		{
			// Sexe 100 is passed through unchanged to the club and national lookups.
			List<Equipe> resultat = RechercherToutesLesEquipes(100, true, false);
			// Filtre les equipes
			resultat = Filtres_Equipes_SVC.TrierSelonNom(mots, resultat);
			return resultat;
		}

		/// <summary>
		/// Retourne vrai si deux equipes sont rivales.
		/// </summary>
		/// <param name="teamA"></param>
		/// <param name="teamB"></param>
		/// <returns></returns>
		public static Boolean RivaliteEntreEquipe(Int32 teamA, Int32 teamB)
		{
			Boolean rivaux = false;

			Equipe equipe = Equipes_SVC.RechercherEquipeParId(teamA);
			if (equipe.Ennemie1 == teamB)
				rivaux = true;
			else if (equipe.Ennemie2 == teamB)
				rivaux = true;

			return rivaux;
		}

		/// <summary>
		/// Retourne la série en cours
		/// Si < 0 il s'agit d'une série de défaites, sinon série de victoires
		/// </summary>
		/// <param name="id_champ"></param>
		/// <param name="id_equipe"></param>
		/// <param name="type_competition"></param>
		/// <returns></returns>
		public static int SerieEnCours(int id_champ, int id_equipe, byte type_competition, int pays_id)
		{
			return LibDAO.Equipes.Equipe_DAO.SerieEnCours(id_champ, id_equipe, type_competition, pays_id);
		}

		/// <summary>
		/// Methode permettant de retourner la liste des joueurs de l'equipe et de son equipe espoir (si elle existe)
		/// </summary>
		/// <param name="id_equipe"></param>
		/// <returns></returns>
		public static List<Joueur> RechercherTousLesJoueursDeLEquipeEtDeLEquipeEspoir(int id_equipe)
		{
			List<Joueur> joueurs = new List<Joueur>();

			if (id_equipe > 0)
			{
				joueurs = Joueurs.Joueurs_SVC.RechercherJoueursEquipe(id_equipe);

				/*
				 * On recupere et ajoute les joueurs relatifs a l'equipe espoir
				 * */
				if (id_equipe < 50000)
				{
					// Only clubs have youth and reserve squads; national team ids skip this step.
					EquipesClubs_SVC.CompleterLesJoueursAvecLesEspoirsEtLesReserves(joueurs, EquipesClubs_SVC.RechercherEquipeParId(id_equipe));
				}
			}

			return joueurs;
		}

		/// <summary>
		///     Methode permettant de recuperer les joueurs n'ayant pas les types de statuts pour jouer
		/// </summary>
		/// <param name="equipe"></param>
		public static List<Joueur> RechercherLesJoueursIndisponiblesPourJouer(Equipe equipe)
		{
			List<Joueur> joueursIndisponibles = Equipes_SVC.RechercherTousLesJoueursDeLEquipeEtDeLEquipeEspoir(equipe.IdEquipe).Where(u => !LibSVC.Joueurs.Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(u, equipe, true)).ToList();

			return joueursIndisponibles;
		}



		/// <summary>
		/// Recherche tous les IDs des équipes
		/// </summary>
		/// <returns></returns>
		public static List<Int32> RecupererTousLesIdEquipes()
		{
			List<Int32> resultat = new List<Int32>();

			resultat.AddRange(EquipesClubs_SVC.RechercherToutesLesEquipesId(true, false));
			resultat.AddRange(EquipesNationales_SVC.RechercherToutesLesEquipesId(true));

			return resultat;
		}

		/// <summary>
		/// Retourne si une équipe est en vacances.
		/// </summary>
		/// <param name="id_equipe"></param>
		/// <returns></returns>
		public static Boolean EstCeQuUneEquipeEstEnVacances(Int32 id_equipe)
		{
			return RechercherEquipeParId(id_equipe).EstEnVacances;
		}

		/// <summary>
		/// Retourne une liste contenant les couleurs domicile et extérieur de l'equipe
		/// </summary>
		/// <param name="equipe"></param>
		/// <returns></returns>
		public static List<Int32> RechercherCouleursEquipe(Equipe equipe)
		{
			return new List<int>()
			{
				equipe.CouleurHome, equipe.CouleurAway
			};
		}


		/// <summary>
		/// Methode permettant de retourner l'abvrégé du logo d'une équipe
		/// </summary>
		/// <param name="id_equipe"></param>
		/// <param name="bdd"></param>
		/// <returns></returns>
		public static String RechercherAbrevLogoEquipe(int id_equipe, Boolean bdd)
		{
			// bdd true reads the abbreviation from the club table, even for a national team id.
			if (bdd)
				return LibDAO.Equipes.Clubs.EquipeClub_DAO.RechercherAbrevLogo(id_equipe);
			else
				return RechercherEquipeParId(id_equipe).AbrevLogo;
		}

		public static string GetLinkLogo(string abrev_logo)
		{
			// CHEMIN PATH MODDING
			string path_logo = Path.Combine(Partie_Memoire.PATH_FOLDER_MODDING, "team_logos", abrev_logo + ".png");

			// GESTION DU MODDING
			if (Partie_Memoire.PATH_FOLDER_MODDING.Length > 0 && File.Exists(path_logo))
			{
				return path_logo;
			}

			List<RessourceGenerationImage> l_gestion_images = LibSVC.Images.RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType((int)RessourceGenerationImage.TypeDeRessourceGenerationImage.LOGO_EQUIPE);
			if (l_gestion_images.Count > 0)
			{
				return l_gestion_images[0].RechercherLeCheminDeLImage();
			}

			return "";
		}

		/// <summary>
		/// Methode permettant de retourner le lien du logo d'une équipe a partir de son id
		/// </summary>
		/// <param name="id_equipe"></param>
		public static string GetLinkLogo(int id_equipe)
		{
			return GetLinkLogo(RechercherEquipeParId(id_equipe));
		}

		/// <summary>
		/// Methode permettant de retourner le lien du logo d'une équipe a partir de l'objet
		/// </summary>
		/// <param name="equ"></param>
		public static string GetLinkLogo(Equipe equ)
		{
			string path = "";

			// Anything other than an EquipeClub, including null, goes to the flag branch. A null
			// team then throws when its country id is read.
			if (equ is EquipeClub)
			{
				return GetLinkLogo(equ.AbrevLogo);
			}
			else // Equipe Nationale
			{
				path = LibSVC.Geographie.Pays_SVC.GetDrapeauLink(equ.PaysId);
			}

			return path;
		}

		/// <summary>
		/// Fonction permettant de récuperer le bilan de l'equipe selon les matchs déjà joué
		/// </summary>
		/// <param name="id_competition"></param>
		/// <param name="id_equipe"></param>
		/// <param name="id_phase"></param>
		/// <returns></returns>
		public static string GetBilanEquipe(int id_competition, int id_equipe, int id_phase)
		{
			string bilan = string.Empty;

			try
			{
				// Competition ayant démarrée
				if (id_competition > 0)
				{
					var type_phase_competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(id_competition).Regles.RechercherPhaseDepuisId(id_phase, true);

					// Phase trouvée
					if (type_phase_competition != null)
					{
						int nb_victoire = 0, nb_defaite = 0;

						// All three ranking types produce "(wins - losses)" from the current
						// starting year. Any other type, a missing phase or a competition id of 0
						// or less leaves the text empty.
						switch (type_phase_competition.TypeClassement)
						{
							case (byte)TYPE_CLASSEMENT.PAR_CONFERENCE:
								bilan = string.Empty;
								nb_victoire = LibDAO.Classements.Classements_DAO.RechercherNombreVictoiresConferences(id_competition, id_equipe, Calculs.GetAnneeDebut(), id_phase);
								nb_defaite = LibDAO.Classements.Classements_DAO.RechercherNombreDefaitesConferences(id_competition, id_equipe, Calculs.GetAnneeDebut(), id_phase);

								bilan = "(" + nb_victoire + " - " + nb_defaite + ")";
								break;
							case (byte)TYPE_CLASSEMENT.PAR_POULE:
								bilan = string.Empty;
								nb_victoire = LibDAO.Classements.Classements_DAO.RechercherNombreVictoiresPoules(id_competition, id_equipe, Calculs.GetAnneeDebut(), id_phase); ;
								nb_defaite = LibDAO.Classements.Classements_DAO.RechercherNombreDefaitesPoules(id_competition, id_equipe, Calculs.GetAnneeDebut(), id_phase);

								bilan = "(" + nb_victoire + " - " + nb_defaite + ")";
								break;
							case (byte)TYPE_CLASSEMENT.CLASSIQUE:
								bilan = string.Empty;
								nb_victoire = LibDAO.Classements.Classements_DAO.RechercherNombreVictoiresClassique(id_competition, id_equipe, Calculs.GetAnneeDebut(), id_phase);
								nb_defaite = LibDAO.Classements.Classements_DAO.RechercherNombreDefaitesClassique(id_competition, id_equipe, Calculs.GetAnneeDebut(), id_phase);

								bilan = "(" + nb_victoire + " - " + nb_defaite + ")";

								break;
						}
					}
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GetBilanEquipe"));
			}

			return bilan;
		}

		/// <summary>
		/// Retourne le libellé de la série en cours d'une équipe dans une compétition
		/// </summary>
		/// <param name="equipe"></param>
		/// <param name="id_competition"></param>
		/// <param name="type_competition"></param>
		/// <param name="pays_id"></param>
		/// <returns></returns>
		public static String RechercherSerieEnCoursString(Equipe equipe, Int32 id_competition, Byte type_competition, Int32 pays_id)
		{
			String serieString = String.Empty;

			try
			{
				// An index of -1 means the team has no stats for this competition, so the text
				// stays empty.
				Int32 indexSerie = equipe.RechercherStatParIdCompetition(id_competition);
				if (indexSerie > -1)
				{
					// on jour dans le stats complémentaires
					StatistiqueComplementaireEquipe stat = equipe.StatsComplementaires[indexSerie];

					Int32 compteurSerie = System.Math.Abs(stat.Serie);
					if (compteurSerie != 0)
					{
						// The count comes first, followed by the singular or plural label: for
						// example, -3 gives "3 " followed by the plural-defeat label.
						serieString += compteurSerie + " ";
						if (stat.Serie < 0)
						{
							if (compteurSerie == 1)
								serieString += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_DEFAITE");
							else
								serieString += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_DEFAITES");
						}
						// Si seerie positive, c'est des VICTOIRES
						else
						{
							if (compteurSerie == 1)
								serieString += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_VICTOIRE");
							else
								serieString += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_VICTOIRES");
						}
					}
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherSerieEnCoursString"));
			}

			return serieString;
		}

		/// <summary>
		/// Retourne le libellé correspondant à une série
		/// </summary>
		/// <param name="serie"></param>
		/// <returns></returns>
		public static String RechercherSerieEnCoursString(Int32 serie)
		{
			String serieString = String.Empty;

			try
			{
				// Si egal 0, c'est qu'il n'y a pas de séries
				if (serie != 0)
				{
					// Calcul du nombre de fois concerné
					Int32 compteurSerie = System.Math.Abs(serie);
					if (compteurSerie != 0)
					{
						serieString += compteurSerie + " ";
						if (serie < 0)
						{
							if (compteurSerie == 1)
								serieString += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_DEFAITE");
							else
								serieString += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_DEFAITES");
						}
						// Si seerie positive, c'est des VICTOIRES
						else
						{
							if (compteurSerie == 1)
								serieString += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_VICTOIRE");
							else
								serieString += LibLOCA.Localisation.GetStringFromResources("STAT_SERIE_EN_COURS_VICTOIRES");
						}
					}
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherSerieEnCoursString"));
			}

			return serieString;
		}



		/// <summary>
		/// Retourne la série en cours d'une équipe dans une compétition
		/// </summary>
		/// <param name="equipe"></param>
		/// <param name="id_competition"></param>
		/// <returns></returns>
		public static Int32 RechercherSerieEnCours(Equipe equipe, Int32 id_competition)
		{
			Int32 serie = 0;
			try
			{
				Int32 indexSerie = equipe.RechercherStatParIdCompetition(id_competition);
				if (indexSerie > -1)
				{
					// on jour dans le stats complémentaires
					Int32 serieEnCours = equipe.StatsComplementaires[indexSerie].Serie;
					if (serieEnCours != 0)
					{
						serie = serieEnCours;
					}
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherSerieEnCours"));
			}

			return serie;
		}

		/// <summary>
		/// Retourne le libellé de la série en cours d'une équipe parmi toutes les compétitions confondues
		/// </summary>
		/// <param name="equipe"></param>
		/// <returns></returns>
		public static String RechercherSerieEnCoursToutesCompetitionsConfonduesString(Equipe equipe)
		{
			String serieString = String.Empty;

			try
			{
				// Serie Actuelle
				Int32 serieActuelle = RechercherSerieToutesCompetitionsConfonduesEnCours(equipe);

				// Si 0, on met rien, sinon on continue
				if (serieActuelle != 0)
				{
					// Calcul du nombre de fois concerné
					Int32 compteurSerie = System.Math.Abs(serieActuelle);

					if (serieActuelle < 0)
					{
						if (compteurSerie == 1)
							serieString += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_DEFAITE");
						else
							serieString += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_DEFAITES").Replace("#nb", compteurSerie.ToString());
					}
					// Si serie positive, c'est des VICTOIRES
					else
					{
						if (compteurSerie == 1)
							serieString += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_VICTOIRE");
						else
							serieString += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_VICTOIRES").Replace("#nb", compteurSerie.ToString());
					}
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherSerieEnCoursToutesCompetitionsConfonduesString"));
			}

			return serieString;
		}

		/// <summary>
		/// Retourne le libellé d'une série parmi toutes les compétitions confondues
		/// </summary>
		/// <param name="serie"></param>
		/// <returns></returns>
		public static String RechercherSerieEnCoursToutesCompetitionsConfonduesString(Int32 serie)
		{
			String serieString = String.Empty;

			try
			{
				// Si 0, on met rien, sinon on continue
				if (serie != 0)
				{
					// Calcul du nombre de fois concerné
					Int32 compteurSerie = System.Math.Abs(serie);

					if (serie < 0)
					{
						if (compteurSerie == 1)
							serieString += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_DEFAITE");
						else
							serieString += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_DEFAITES").Replace("#nb", compteurSerie.ToString());
					}
					// Si serie positive, c'est des VICTOIRES
					else
					{
						if (compteurSerie == 1)
							serieString += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_VICTOIRE");
						else
							serieString += LibLOCA.Localisation.GetStringFromResources("SERIE_EQUIPE_TOUTES_COMPETITIONS_VICTOIRES").Replace("#nb", compteurSerie.ToString());
					}
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherSerieEnCoursToutesCompetitionsConfonduesString"));
			}

			return serieString;
		}

		/// <summary>
		/// Retourne la série en cours d'une équipe parmi toutes les compétitions confondues
		/// Si < 0 il s'agit d'une série de défaites, sinon série de victoires
		/// </summary>
		/// <param name="equipe"></param>
		/// <returns></returns>
		public static Int32 RechercherSerieToutesCompetitionsConfonduesEnCours(Equipe equipe)
		{
			Int32 serie = 0;
			try
			{
				List<CalendrierMatch> matchsPasses = LibDAO.Calendriers.Calendrier_DAO.RechercherMatchPassesAyantUnResultat(equipe.IdEquipe);

				int serieCompetition = 0;

				// Résultat du premier match
				if (matchsPasses.Count > 0)
				{
					ResultatMatch resultat = Calendriers.Calendrier_SVC.RechercherResultatCompletMatch(matchsPasses[0].IdMatch);

					if (matchsPasses[0].EquipeHome == equipe.IdEquipe)
					{
						if (resultat.ScoreHome > resultat.ScoreAway)
						{
							serieCompetition++;
						}
						else
						{
							serieCompetition--;
						}
					}
					else
					{
						if (resultat.ScoreAway > resultat.ScoreHome)
						{
							serieCompetition++;
						}
						else
						{
							serieCompetition--;
						}
					}
				}

				// On ajoute a la serie actuelle depuis le debut de lancement du jeu
				Boolean continuerSerie = false;
				// The loop stops at the first result that goes the other way. For example, W W L W
				// gives +2.
				for (int i = 1; i < matchsPasses.Count && !continuerSerie; i++)
				{
					Int32 serieMatchActuel = 0;

					ResultatMatch resultat = Calendriers.Calendrier_SVC.RechercherResultatCompletMatch(matchsPasses[i].IdMatch);

					if (matchsPasses[i].EquipeHome == equipe.IdEquipe)
					{
						if (resultat.ScoreHome > resultat.ScoreAway)
						{
							serieMatchActuel++;
						}
						else
						{
							serieMatchActuel--;
						}
					}
					else
					{
						if (resultat.ScoreAway > resultat.ScoreHome)
						{
							serieMatchActuel++;
						}
						else
						{
							serieMatchActuel--;
						}
					}

					// Si le sens de la serie match n'est pas le meme, on stop le compte
					if (serieCompetition < 0 && serieMatchActuel < 0)
						serieCompetition--;
					else if (serieCompetition > 0 && serieMatchActuel > 0)
						serieCompetition++;
					else
						continuerSerie = true;
				}

				serie = serieCompetition;
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherSerieToutesCompetitionsConfonduesEnCours"));
			}

			return serie;
		}

		/// <summary>
		/// Retourne la position dans la compétition actuelle, sinon le résultat final pour les coupes si la coupe est finie
		/// </summary>
		/// <param name="equipe"></param>
		/// <param name="competition"></param>
		/// <returns></returns>
		public static String RechercherSituationDeLEquipe(Equipe equipe, LibMETIER.Competitions.Competition competition, Boolean afficher_nom_phase = true)
		{
			TupleSituationTeamInCompetition informations = null;

			// Nouvelle méthode avec prise en compte de l'équipe dans le tuple pour avoir de la place dans le classement final
			informations = RechercherLaSituationDUneEquipeDansLaCompetition(equipe, competition, afficher_nom_phase);

			// On retourne directement la chaine
			if (informations != null && informations.Item1 != null)
				return informations.Item2;
			else
				return "";
		}

		/// <summary>
		/// Deuxième méthode qui renvoi un tuple indiquant la compétition où on trouve la situation de l'équipe ainsi que le texte permettant de l'afficher
		/// en détail.
		/// </summary>
		/// <param name="equipe"></param>
		/// <param name="competition"></param>
		/// <returns></returns>
		public static TupleSituationTeamInCompetition RechercherLaSituationDUneEquipeDansLaCompetition(Equipe equipe, Competition competition, Boolean afficher_nom_phase = true)
		{
			TupleSituationTeamInCompetition situationFinal = null;

			try
			{
				// On recherche le nom de la compétition
				byte indexPhase = Competitions.Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id);

				string situation = "";

				short anneeRechercherClassement = Calculs.GetAnneeDebut();

				// Competition terminée
				if (indexPhase == (byte)NiveauClassementFinal.ApresJouerTousLesMatchs)
				{
					situation += LibLOCA.Localisation.GetStringFromResources("COMPETITION_TERMINEE");

					// On recherche le classement final de la compétition
					// On va vérifier si le classement final de la compétition est bien présent pour l'année en cours
					List<ClassementFinal> classementFinal = Classements.Classements_SVC.RechercherClassementFinalDepuisCompetition(competition.Id, anneeRechercherClassement);

					// Si on a bien un classement final
					if (classementFinal.Count > 0)
					{
						situation += ", " + LibLOCA.Localisation.GetStringFromResources("SOUS_MENU_CLASSEMENT") + " ";
						if (classementFinal.Where(u => u.IdEquipe == equipe.IdEquipe).FirstOrDefault() != null)
						{
							Int32 positionDansClassement = classementFinal.Where(u => u.IdEquipe == equipe.IdEquipe).FirstOrDefault().Position;
							situation += positionDansClassement + " / " + classementFinal.Count;
						}
					}
					else // Sinon on prend la situation depuis la position dans la dernière phase
					{
						var derniereDeLaCompetition = competition.Regles.RechercherPhaseDepuisIndex((byte)(competition.Regles.ListePhases.Count - 1));
						TupleSituationTeamInCompetition tupleSituation = null;
						if (derniereDeLaCompetition != null)
						{
							tupleSituation = derniereDeLaCompetition.RetournerLaSituationDeLEquipe(equipe, anneeRechercherClassement, false, false);
						}
						situation += tupleSituation != null ? ", " + tupleSituation.Item2 : "";
					}

					// On test si la chaine situation n'est pas vide
					if (situation.Length > 0)
					{
						situationFinal = new TupleSituationTeamInCompetition(competition, situation);
					}
				}
				else
				{
					PhaseCompetition phaseCompet = competition.Regles.RechercherPhaseDepuisIndex(indexPhase);

					if (phaseCompet != null)
					{
						situationFinal = phaseCompet.RetournerLaSituationDeLEquipe(equipe, anneeRechercherClassement, false, afficher_nom_phase);
					}
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLaSituationDUneEquipeDansLaCompetition"));
			}

			return situationFinal;
		}

        // Preparation de forme pour les  equipes non jouables
		public static void PreparationFormeEquipesNonJouables()
        {
			// The forms for all non-playable clubs are set to 100 inside one transaction. It is
			// committed even after a logged exception, so the changes made before the failure are
			// kept.
			System.Data.SQLite.SQLiteTransaction transaction = LibBDD.Connexion_Bdd.CommencerTransaction();
			try
			{
				foreach (EquipeClub equipe in EquipesClubs_SVC.RechercherToutesLesEquipesNonJouables(100, true))
				{
					LibSVC.Joueurs.EtatJoueurs_SVC.ModifierFormeEquipeParValeur(equipe, 100);
				}
			}
			catch (Exception e)
			{
				Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PreparationFormeEquipesNonJouables"));
			}
			LibBDD.Connexion_Bdd.CommiterTransaction(transaction);
		}

		#endregion
	}
}
