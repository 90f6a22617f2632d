/*
 * Runs the end-of-season promotions and relegations for club championships. For every country it
 * walks each ladder of championships (gender crossed with principal or secondary), in division
 * order. For each championship, promotions are applied first and relegations second. Teams are
 * picked from the standings according to the championship's promotion and relegation rules. Moving
 * a team also affects its reserve team, players, staff and satisfaction, and, when it is the human
 * player's team, the shared Partie_Memoire league and the coach's contract. Once every ladder has
 * been processed, any championship left with fewer teams than before is refilled with random teams
 * that belong to no championship.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LibCONSTANTES;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using LibMEMOIRE;
using LibDAO;
using LibDAO.Objectifs;
using LibBDD;
using LibMETIER;
using LibSVC;
using System.Web.Script.Serialization;
using LibMETIER.Competitions;
using System.Web.UI;
using LibLOCA;
using LibMETIER.Competitions.Regles;
using LibSVC.Competitions;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Objectifs;
using LibSVC.Equipes.Staffs;
using LibSVC.Coachs;
using LibMETIER.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Objectifs;

namespace LibSVC.Competitions.Regles
{
    /// <summary>
    /// Holds no state of its own; every member is static, and the single constant only prefixes the
    /// Monitoring log entries.
    /// </summary>
    public class MonteesDescentes_SVC
    {
        const string nomClasse = "MonteesDescentes_SVC";
        /// <summary>
        /// Rechercher dans la competition pour la durée de la phase, toutes les equipes qui ont été relégué et si besoin aussi, celle qui ont été promue
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="phase"></param>
        /// <returns></returns>
        public static List<CompetitionRelegationPromotion> RechercherToutesLesEquipesRelegueesEtPromuesDeLaPhase(int id_competition, byte phase)
        {
            // Loads the competition by id and hands it to the overload below, which does the
            // filtering.
            return RechercherToutesLesEquipesRelegueesEtPromuesDeLaPhase(Competitions_SVC.RechercherCompetitionParId(id_competition), phase);
        }
        /// <summary>
        /// Rechercher dans la competition pour la durée de la phase, toutes les equipes qui ont été relégué et si besoin aussi, celle qui ont été promue
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="phase"></param>
        /// <returns></returns>
        public static List<CompetitionRelegationPromotion> RechercherToutesLesEquipesRelegueesEtPromuesDeLaPhase(Competition competition, byte phase)
        {
            // Reads the rules already loaded on the competition and keeps those of either type,
            // promotion or relegation, whose OrdrePhase equals phase. The result is an empty list
            // when none match.
            return competition.Regles.ListeRelegationsPromotions.Where(u => u.OrdrePhase == phase).ToList();
        }

        /// <summary>
        /// Retourne la competition associé à la competition actuelle si elle rentre dans le cadre d'une montée descente
        /// </summary>
        /// <param name="competition_actuelle"></param>
        /// <param name="objet_relegation_promotion"></param>
        /// <returns></returns>
        public static Competition RechercherLaCompetitionAssociee(Competition competition_actuelle, CompetitionRelegationPromotion objet_relegation_promotion)
        {
            // Stays null when the rule has no explicit target and either the competition is not a
            // club competition or the rule type is neither Descente nor Promotion. Callers treat
            // null as having no destination.
            Competition competition_a_retourner = null;

            // An explicit target competition set on the rule takes precedence over the
            // neighbouring divisions.
            if (objet_relegation_promotion.IdCompetitionFuture > 0)
            {
                competition_a_retourner = Competitions_SVC.RechercherCompetitionParId(objet_relegation_promotion.IdCompetitionFuture);
            }
            else
            {
                if (competition_actuelle is LibMETIER.Competitions.Clubs.CompetitionClub)
                {
                    LibMETIER.Competitions.Clubs.CompetitionClub competition_club = (LibMETIER.Competitions.Clubs.CompetitionClub)competition_actuelle;
                    // Descente resolves to the division directly below the current championship,
                    // and Promotion to the division directly above; both are looked up from the
                    // current competition's id.
                    switch (objet_relegation_promotion.Type)
                    {
                        case LibCONSTANTES.Types.CompetitionMonteeDescente.Descente:
                            competition_a_retourner = Clubs.CompetitionsClubs_SVC.RechercherChampionnatDivisionInferieure(competition_actuelle.Id);
                            break;
                        case LibCONSTANTES.Types.CompetitionMonteeDescente.Promotion:
                            competition_a_retourner = Clubs.CompetitionsClubs_SVC.RechercherChampionnatDivisionSuperieure(competition_actuelle.Id);
                            break;
                        default:
                            break;
                    }

                }
            }

            return competition_a_retourner;
        }

	/// <summary>
	/// Entry point for all club championships. It first snapshots each championship's size, then
	/// applies every move, then refills the championships that shrank. Any exception escaping a
	/// step ends the whole run, but moves already written stay in place.
	/// </summary>
	public static void EffectuerLesMonteesDescentesPourToutesLesCompetitionsClubs()
	{
	    try
	    {
        	// Season start year whose final standings decide the moves; it is passed down
        	// unchanged to each championship.
        	short actualYear = Calculs.GetAnneeDebut();

		var pays_a_faire = Clubs.CompetitionsClubs_SVC.RechercherLesPaysAvecAuMoinsUnChampionnat();

		// Pairs each championship with its team count taken before any move of its ladder, so that
		// the refill pass can bring it back to that size.
		List<Tuple<CompetitionClub, int>> tous_les_clubs_sous_groupe_division_apres_regles = new List<Tuple<CompetitionClub, int>>();

		foreach (var p in pays_a_faire)
		{
		    // Both genders and both principal and secondary competitions are covered, so each
		    // country has up to four ladders.
		    foreach (var genre in new List<byte>() { LibCONSTANTES.Types.Genre.Masculin, LibCONSTANTES.Types.Genre.Feminin })
		    {
			foreach (var principal in new List<byte>() { LibCONSTANTES.Types.InformationPrincipale.Principal, LibCONSTANTES.Types.InformationPrincipale.Secondaire })
			{
			    // Ascending Division order means a championship is processed after the one
			    // directly above it in the same ladder.
			    var liste__div = Clubs.CompetitionsClubs_SVC.RechercherLesChampionnatsDuPays(p.Id, principal, genre).OrderBy(u => u.Division).ToList();

			    // Number of championships in this ladder; it is passed along as nbDivision.
			    var division_de_la_plus_inferieur = liste__div.Count;

			    // The whole ladder is snapshotted before any of its championships is processed, so
			    // the counts reflect the sizes before the moves.
			    foreach (var c in liste__div)
			    {
				tous_les_clubs_sous_groupe_division_apres_regles.Add(new Tuple<CompetitionClub, int>(c, c.ListEquipes.Count));
			    }

			    foreach (var competition in liste__div)
				EffectuerLesMonteesDescenteDeLaCompetitionClub(competition, division_de_la_plus_inferieur, actualYear);
			}
		    }
		}

		// Refill pass: it runs once all countries are done, so the counts below include every
		// promotion and relegation already applied.
		for (int cpt_tous_les_clubs_sous_groupe_division = 0; cpt_tous_les_clubs_sous_groupe_division < tous_les_clubs_sous_groupe_division_apres_regles.Count; cpt_tous_les_clubs_sous_groupe_division++)
		{
		    int numeroDeLaBoucleWhile = 0;
		    int nbEquipeWhile = tous_les_clubs_sous_groupe_division_apres_regles[cpt_tous_les_clubs_sous_groupe_division].Item2;

		    // Repeats while the in-memory team list is smaller than the snapshot.
		    // numeroDeLaBoucleWhile grows only when no candidate is found, so the loop stops after
		    // 10 empty searches. For example, a snapshot of 18 against a current count of 16 needs
		    // two successful additions, provided each one shows up in ListEquipes.
		    while (tous_les_clubs_sous_groupe_division_apres_regles[cpt_tous_les_clubs_sous_groupe_division].Item1.ListEquipes.Count < nbEquipeWhile && numeroDeLaBoucleWhile < 10)
		    {
			/// en cas de deficite de club on rajoute des club qui sont pas dans le championnat
			var categorieAge = tous_les_clubs_sous_groupe_division_apres_regles[cpt_tous_les_clubs_sous_groupe_division].Item1.CategorieAgeCalendrier;
			// Candidates are active teams with the championship's country, sex and age category
			// and a ChampionnatId of 0, meaning they belong to no championship. Ordering by a new
			// Guid each time picks one of them at random.
			var equipe = Equipes.EquipesClubs_SVC.RechercherToutesLesEquipesDuPays(tous_les_clubs_sous_groupe_division_apres_regles[cpt_tous_les_clubs_sous_groupe_division].Item1.ChampionnatPays, tous_les_clubs_sous_groupe_division_apres_regles[cpt_tous_les_clubs_sous_groupe_division].Item1.Sexe, categorieAge).Where(u => u.ChampionnatId == 0 && u.IsEquipeActive).OrderBy(u => Guid.NewGuid()).FirstOrDefault();

			if (equipe != null)
			{
			    // The candidate's departure competition is 0, so PromouvoirUneEquipe creates its
			    // staff whenever the target championship is playable.
			    PromouvoirUneEquipe(equipe, tous_les_clubs_sous_groupe_division_apres_regles[cpt_tous_les_clubs_sous_groupe_division].Item1);
			}
			else
			    numeroDeLaBoucleWhile++;
		    }
		}
	    }
	    catch (Exception ex)
	    {
		// Logs the exception and swallows it; nothing after the failing point runs.
		Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
	    }
	}
        /// <summary>
        /// Handles one championship: it selects the teams going up and then the teams going down,
        /// and applies each list in turn. Exceptions are logged here, so a failure does not stop
        /// the other championships.
        /// </summary>
        private static void EffectuerLesMonteesDescenteDeLaCompetitionClub(CompetitionClub competition , int nbDivision, short annee)
        {
            int CompetitionId = competition.Id;

            int division = competition.Division;

            int nbEquipeDansLeChamp = competition.ListEquipes.Count;

            // si le pays est jouable cela veut dire qu'il n'y aura pas d'impact sur les coachs, sinon on doit licencier le coach et il faut toutes les equipes
            bool championnat_jouable = LibSVC.Competitions.Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionId);

            try
            {
                // Final standings for the given year. Both the promotion and the relegation
                // selections below read this same list, fetched before any team is moved.
                List<LibMETIER.Classements.ClassementFinal> _listeClassementsFinaux = Classements.Classements_SVC.RechercherClassementFinalDepuisCompetition(competition.Id, annee);

                // Promotions are finalised before relegations are selected, so moves made by the
                // promotion step are already written when the relegation step runs.
                if (competition.Regles.RechercherPromotions().Count > 0)
                {
                    List<Tuple<int, CompetitionRelegationPromotion>> EquipesQuiMontent = RechercherLesEquipesPromuesOuReleguees(competition, LibCONSTANTES.Types.CompetitionMonteeDescente.Promotion, _listeClassementsFinaux, championnat_jouable, annee);

                    //List des equipes qui montent
                    FinaliserLesPromotionsDeLaCompetition(competition, EquipesQuiMontent);
                }

                if (competition.Regles.RechercherRelegations().Count > 0)
                {
                    List<Tuple<int, CompetitionRelegationPromotion>> EquipesReleguees = new List<Tuple<int, CompetitionRelegationPromotion>>();

                    // Relegated teams are picked with the same standings and playability flag as
                    // the promotions above.
                    EquipesReleguees = RechercherLesEquipesPromuesOuReleguees(competition, LibCONSTANTES.Types.CompetitionMonteeDescente.Descente, _listeClassementsFinaux, championnat_jouable, annee);
                    FinaliserLesRelegationsDeLaCompetition(competition, annee, EquipesReleguees);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Turns each rule of the given type into at most one team id, paired with the rule that
        /// chose it. When a rule's target position is empty, already taken or refused by the rules,
        /// the search moves on to the next offset until one is accepted or it gives up. On an
        /// exception it returns the teams found so far.
        /// </summary>
        public static List<Tuple<int, CompetitionRelegationPromotion>> RechercherLesEquipesPromuesOuReleguees(CompetitionClub competition, byte type, List<LibMETIER.Classements.ClassementFinal> _listeClassementsFinaux, bool championnatJouable, short annee)
        {
            List<Tuple<int, CompetitionRelegationPromotion>> return_list = new List<Tuple<int, CompetitionRelegationPromotion>>();
            try
            {
                // Rules are handled from the highest OrdrePhase down to the lowest, and each one
                // adds at most one team.
                List<CompetitionRelegationPromotion> CompetitionRelegations = competition.Regles.ListeRelegationsPromotions.Where(u => u.Type == type).OrderByDescending(u => u.OrdrePhase).ToList();

                for (int cpt_regle_relegueation = 0; cpt_regle_relegueation < CompetitionRelegations.Count; cpt_regle_relegueation++)
                {
                    // Rules on the regular ranking, or any rule of an unplayable championship,
                    // read the final standings; all other rules read the table of their own phase.
                    if (CompetitionRelegations[cpt_regle_relegueation].OrdrePhase == LibCONSTANTES.Types.TypeClassement.ClassementRegulier || !championnatJouable)
                    {
                        // on a cette situation en trop peu d'equipe par pays
                        int idEquipe = 0;
                        bool continuer = true;
                        int bouclage = 0;

                        // Outer loop: it retries with the next offset until a team is accepted or
                        // the inner search gives up.
                        while (continuer == true)
                        {
                            idEquipe = 0;
                            // Inner loop: it walks offsets until a standing with a team id is
                            // found, and stops at 1500 as a hard cap.
                            while (idEquipe == 0 && bouclage < 1500)
                            {
                                // The rule maps the table size and the current offset to a
                                // position. For example, with 18 entries, offset 0 may give the
                                // bottom place and offset 1 the place above it, as
                                // RechercherPosition decides.
                                int position_a_chercher = CompetitionRelegations[cpt_regle_relegueation].RechercherPosition(_listeClassementsFinaux.Count, bouclage);
                                var requete = _listeClassementsFinaux.Where(u => u.Position == position_a_chercher).FirstOrDefault();
                                if (requete != null)
                                    idEquipe = requete.IdEquipe;

                                if (idEquipe == 0)
                                {
                                    bouclage++;

                                    continuer = true;

                                    // The search gives up past 1000 offsets or once the position
                                    // exceeds the table size. Setting bouclage to 2000 ends the
                                    // inner loop, and clearing continuer ends the outer one.
                                    if (bouclage > 1000 || position_a_chercher > _listeClassementsFinaux.Count)
                                    {
                                        continuer = false;
                                        bouclage = 2000;
                                    }
                                }
                            }

                            // A team is kept only if it is not already chosen by an earlier rule
                            // and the rules allow it to move in this direction. Otherwise the
                            // offset advances and the search continues.
                            if (idEquipe > 0 && return_list.Where(u => u.Item1 == idEquipe).Count() == 0 && competition.Regles.EstCeQueLEquipePeutMonterOuDescendre(idEquipe, type))
                            {
                                continuer = false;

                                return_list.Add(new Tuple<int, CompetitionRelegationPromotion>(idEquipe, CompetitionRelegations[cpt_regle_relegueation]));
                            }
                            else
                                bouclage++;
                        }
                    }
                    else
                    {
                        //on recupere la phase de ladite competition pour recuperer son classement mais si c'est un classement regulier l'id de la phase est -2 et affecte tout le champ competition
                        var phasedestination = competition.Regles.RechercherPhaseDepuisIndex(CompetitionRelegations[cpt_regle_relegueation].OrdrePhase);
                        // A phase index that resolves to no phase leaves this rule without a team.
                        if (phasedestination != null)
                        {
                            //cela veut dire que c'est que ça n'est pas une loca car on met o si on veut que ca soit la totalité de la phase selon la conférence et le groupe
                            List<LibMETIER.Classements.Classement> _ClassementsPhaseDestination = phasedestination.RechercherLeClassementDeLaPhase(CompetitionRelegations[cpt_regle_relegueation].IdConference, CompetitionRelegations[cpt_regle_relegueation].Groupe);

                            // on a cette situation en trop peu d'equipe par pays
                            int idEquipe = 0;
                            bool continuer = true;
                            int bouclage = 0;

                            // Same search as in the final-standings branch, run over the phase
                            // table filtered by the rule's conference and group.
                            while (continuer == true)
                            {
                                idEquipe = 0;
                                while (idEquipe == 0 && bouclage < 1500)
                                {
                                    int position_a_chercher = CompetitionRelegations[cpt_regle_relegueation].RechercherPosition(_ClassementsPhaseDestination.Count, bouclage);
                                    var requete = _ClassementsPhaseDestination.Where(u => u.Position == position_a_chercher).FirstOrDefault();
                                    if (requete != null)
                                        idEquipe = requete.IdEquipe;

                                    if (idEquipe == 0)
                                    {
                                        bouclage++;

                                        continuer = true;

                                        // The cut-off is compared with the size of the phase
                                        // table the positions are looked up in.
                                        if (bouclage > 1000 || position_a_chercher > _ClassementsPhaseDestination.Count)
                                        {
                                            continuer = false;
                                            bouclage = 2000;
                                        }
                                    }
                                }

                                // Applies the same acceptance test as above, so a team chosen by
                                // an earlier rule cannot be chosen twice.
                                if (idEquipe > 0 && return_list.Where(u => u.Item1 == idEquipe).Count() == 0 && competition.Regles.EstCeQueLEquipePeutMonterOuDescendre(idEquipe, type))
                                {
                                    continuer = false;

                                    return_list.Add(new Tuple<int, CompetitionRelegationPromotion>(idEquipe, CompetitionRelegations[cpt_regle_relegueation]));
                                }
                                else
                                    bouclage++;
                            }
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // The list may be shorter than the number of rules when some searches gave up or an
            // exception occurred.
            return return_list;
        }


        /// <summary>
        /// Applies each relegation: it moves the team, releases its players, settles the coach or
        /// staff, lowers the team's renown and detaches its reserve team. It returns how many teams
        /// were processed before any exception.
        /// </summary>
        private static int FinaliserLesRelegationsDeLaCompetition(CompetitionClub competition, short annee, List<Tuple<int, CompetitionRelegationPromotion>> EquipesReleguees)
        {
            int nb_releguees = 0;

            try
            {
                for (int cpt_releguees = 0; cpt_releguees < EquipesReleguees.Count; cpt_releguees++)
                {
                    // A null target is not skipped: the team is still moved, to competition 0.
                    var competition_descente = RechercherLaCompetitionAssociee(competition, EquipesReleguees[cpt_releguees].Item2);

                    int idEquipe = EquipesReleguees[cpt_releguees].Item1;

                    // An id of 0 stands for no championship.
                    int id_competition_a_associee = competition_descente == null ? 0 : competition_descente.Id;

                    if (idEquipe > 0)
                    {
                        // Arguments are the team, then the new competition, then the competition
                        // it leaves.
                        Equipes.EquipesClubs_SVC.ModifierChampionnatEquipeClub(idEquipe, id_competition_a_associee, competition.Id);

                        //on libere tous les joueurs via une fonction bdd
                        Joueurs.Joueurs_SVC.LibererJoueursApresRelegation(idEquipe);

                        // ~~~~~~~~~~~~~~~~~~~~~~~~~~~~ coach careers ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~
                        if (idEquipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id && idEquipe > 0)
                        {
                            // For the human player's team, the shared league follows the team. The
                            // coach is dismissed when the team ends up in no championship or in an
                            // unplayable one.
                            LibMEMOIRE.Partie.Partie_Memoire.LigueJoueur = id_competition_a_associee;
                            if (id_competition_a_associee == 0 || !LibSVC.Competitions.Competitions_SVC.EstCeQueLeChampionnatEstJouable(id_competition_a_associee))
                            {
                                var coach_career = Coachs_SVC.RechercherCoachParId(LibMEMOIRE.Partie.Partie_Memoire.Coach_id);
                                // on vejnt de relegueur l'equipe department il faut le licencier sinon il va pas y avoir de saison
                                Contrats_SVC.LicencierCoach(coach_career, idEquipe, 0);
                            }
                        }
                        else if (id_competition_a_associee > 0 && !LibSVC.Competitions.Competitions_SVC.EstCeQueLeChampionnatEstJouable(id_competition_a_associee))
                        {
                            // on a relegue l equipe department il faut skip la saison
                            LibSVC.Equipes.Staffs.Staff_SVC.LibererTousLesMembresDuStaff(Equipes.Equipes_SVC.RechercherEquipeParId(idEquipe));
                        }

                        // pour les objectifs on reduit la renommée de 2 pts donc on recherche sa satisfaction
                        Satisfaction satisfaction_equipe = Satisfaction_SVC.RechercherSatisfactionDUneEquipe(idEquipe);

                        // Lowers both the championship renown and the world renown by 2 and saves
                        // the result; for example, 30 becomes 28. No lower bound is applied here.
                        if (satisfaction_equipe != null)
                        {
                            satisfaction_equipe.Renommee_champ -= 2;
                            satisfaction_equipe.Renommee_mondiale -= 2;

                            Satisfaction_DAO.UpdateUneSatisfaction(satisfaction_equipe);
                        }

                        // Counted before the reserve team is handled, so the early continue below
                        // still counts this team.
                        nb_releguees++;

                        // si une equipe est releguée elle perd automatiquement son equipe espoir
                        LibMETIER.Equipes.Clubs.EquipeClub equipeReservesAssociee = null;

                        // A relegated club's reserve team is taken out of its championship by
                        // being moved to competition 0.
                        var equipeReservesAssociee1 = Equipes.EquipesClubs_SVC.RechercherEquipeEspoirAssociee(idEquipe);

			equipeReservesAssociee = equipeReservesAssociee1;

                        if (equipeReservesAssociee != null && equipeReservesAssociee.ChampionnatId > 0)
                        {
                            Equipes.EquipesClubs_SVC.ModifierChampionnatEquipeClub(equipeReservesAssociee.IdEquipe, 0, equipeReservesAssociee.ChampionnatId);

                            // When the reserve team is the human player's team, it moves to the
                            // reserve championship linked to the new senior championship, if that
                            // championship exists and is playable.
                            if (equipeReservesAssociee.IdEquipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
                            {
                                int id_competition_espoirs_associee = 0;
                                if (id_competition_a_associee != 0)
                                {
				    // A result of 0 means no reserve championship is linked.
				    var valeur = Clubs.CompetitionsClubs_SVC.RechercherIdCompetitionEspoirAssociee(id_competition_a_associee);

				    id_competition_espoirs_associee = valeur;
                                    if (valeur != 0 && LibSVC.Competitions.Competitions_SVC.EstCeQueLeChampionnatEstJouable(id_competition_espoirs_associee))
                                    {
                                        Equipes.EquipesClubs_SVC.ModifierChampionnatEquipeClub(equipeReservesAssociee.IdEquipe, id_competition_espoirs_associee, 0);
                                        LibMEMOIRE.Partie.Partie_Memoire.LigueJoueur = id_competition_espoirs_associee;
                                        // Skips the coach dismissal below, because the player's
                                        // reserve team still has a playable championship.
                                        continue;
                                    }
                                }

                                // Reached when no playable reserve championship was found; the
                                // coach's contract with the reserve team ends. The last argument
                                // is 1 here and 0 for the senior team above.
                                var coach_career = Coachs_SVC.RechercherCoachParId(LibMEMOIRE.Partie.Partie_Memoire.Coach_id);
                                Contrats_SVC.LicencierCoach(coach_career, equipeReservesAssociee.IdEquipe, 1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return nb_releguees;
        }

        /// <summary>
        /// Applies each selected promotion, skipping any entry with a zero team id or no
        /// destination; skipped teams stay where they are. It returns the number of teams promoted
        /// before any exception.
        /// </summary>
        private static int FinaliserLesPromotionsDeLaCompetition(CompetitionClub competition, List<Tuple<int, CompetitionRelegationPromotion>> EquipesPromues)
        {
            int nb_promues = 0;

            try
            {
                for (int cpt_promu = 0; cpt_promu < EquipesPromues.Count; cpt_promu++)
                {
                    var endroit_promotion = RechercherLaCompetitionAssociee(competition, EquipesPromues[cpt_promu].Item2);

                    int idEquipe = EquipesPromues[cpt_promu].Item1;

                    if (idEquipe != 0 && endroit_promotion != null)
                    {
                        // The team is reloaded by id, so PromouvoirUneEquipe works on its stored
                        // championship rather than on the standings entry.
                        PromouvoirUneEquipe(Equipes.EquipesClubs_SVC.RechercherEquipeParId(idEquipe), endroit_promotion);

                        nb_promues++;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return nb_promues;
        }

        /// <summary>
        /// Moves a team into the given competition, creating its staff when it comes from no
        /// championship or an unplayable one and arrives in a playable one. It then updates the
        /// team by reputation and takes its reserve team out of its championship.
        /// </summary>
        private static void PromouvoirUneEquipe(LibMETIER.Equipes.Clubs.EquipeClub equipeQuiMonte, Competition competitionSuperieure)
        {
            try
            {
                // The shared league of the human player follows the team before the move is
                // written.
                if (equipeQuiMonte.IdEquipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
                {
                    LibMEMOIRE.Partie.Partie_Memoire.LigueJoueur = competitionSuperieure.Id;
                }

                // on recupere l id de sa competition pour regarder si elle était jouable on aura besoin juste ce pres apres
                int id_competition_departure = equipeQuiMonte.ChampionnatId;

                // On modifie son championnat et division de première division pour la deuxième
                if (id_competition_departure == 0 || !LibSVC.Competitions.Competitions_SVC.EstCeQueLeChampionnatEstJouable(id_competition_departure))
                {
                    // on regarde si la competition superieure est jouable pour cree un staff
                    if (LibSVC.Competitions.Competitions_SVC.EstCeQueLeChampionnatEstJouable(competitionSuperieure.Id))
                    {
                        // on a promue l equipe department il faut juste creer les staff et les joueurs
                        Staff_SVC.CreerLeStaffDUneEquipe(equipeQuiMonte);
                    }
                }

                // The departure id was read before this call, so the staff check above looks at
                // where the team came from.
                Equipes.EquipesClubs_SVC.ModifierChampionnatEquipeClub(equipeQuiMonte.IdEquipe, competitionSuperieure.Id, id_competition_departure);

                // Runs after the move, so the update by reputation sees the team in its new
                // championship.
                Joueurs.AfficherNotes_SVC.UpdateEquipeSelonReputation(equipeQuiMonte.IdEquipe);

                // on recherche ses equipes reserves s'il en dispose
                LibMETIER.Equipes.Clubs.EquipeClub equipeReservesAssociee = null;
                var equipeReservesAssociee1 = Equipes.EquipesClubs_SVC.RechercherEquipeEspoirAssociee(equipeQuiMonte.IdEquipe);
                equipeReservesAssociee = equipeReservesAssociee1;
                // A reserve team already outside any championship, with ChampionnatId 0, is left
                // unchanged.
                if (equipeReservesAssociee != null && equipeReservesAssociee.ChampionnatId > 0)
                {
                    Equipes.EquipesClubs_SVC.ModifierChampionnatEquipeClub(equipeReservesAssociee.IdEquipe, 0, equipeReservesAssociee.ChampionnatId);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
