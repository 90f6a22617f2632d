/*
 * Works out recruitment-window rules for club competitions: it reads dated recruitment periods
 * through PeriodesRecrutement_DAO, checks whether a team may sign, offer or renew a contract in
 * the period in force, finds when trades, signings or renewals next open, and builds a localized
 * description of a period's limits. Theoretical periods are templates whose dates are rule strings
 * ("day;month" or match-based). GenererLesPeriodesDeRecrutementTheoriquesManquantes creates
 * default templates, and GenererLesPeriodesDeRecrutementExactes turns templates into dated periods
 * through GetDateFromRules, anchored at Partie_Memoire.DateActuelle. Dated periods come only from
 * templates, so a competition without templates gets none until the template pass has run. Limit
 * checks count the team's contracts already signed between a period's DateDebutSignature and
 * DateFin through Contrats_DAO.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibCONSTANTES;
using LibCONSTANTES.Contrats;
using LibDAO.Contrats;
using LibMEMOIRE.Partie;
using LibSVC.Calendriers;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibMETIER;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibDAO.Competitions.Regles;
using LibSVC.Design;
using LibTRANSVERSE.Helper;
using LibLOCA;
using System.Globalization;

namespace LibSVC.Competitions.Regles
{
	public class PeriodesRecrutement_SVC
	{
		/// <summary>
		/// Prefix of the location text passed to Monitoring.Exception by every catch block below.
		/// </summary>
		private const string nomClasse = "PeriodesRecrutement_SVC";

		public static List<PeriodeRecrutement> RechercherLesPeriodesDeRecrutementDeLaCompetition(
			int id_competition
		){
			return PeriodesRecrutement_DAO.RechercherLesPeriodesDeRecrutement(
				id_competition
			);	
		}	

		public static List<PeriodeRecrutement> RechercherLesPeriodesDeRecrutementQuiDebutentAujourdhui(
		){
			// Matches on the in-game date held in Partie_Memoire, not the system clock.
			return PeriodesRecrutement_DAO.RechercherLesPeriodesDeRecrutementQuiDebutentACetteDate(
				Partie_Memoire.DateActuelle
			);	
		}	


		/// <summary>
		/// Returns how many players of one contract type a period admits, using 255 for "no limit".
		/// A type listed in TypesDeContratsSansLimites, or any type when the period has no per-type
		/// dictionary, gets 255. Once a dictionary exists, a type absent from it gets 0, so it
		/// cannot be signed at all. Example: with dictionary {3:2} and no unlimited types, type 3
		/// yields 2 and type 5 yields 0.
		/// </summary>
		public static int RechercherLeNombreDeJoueursAutorisePourCeTypeDeContrat(
			PeriodeRecrutement periode, byte type_contrat
		){
			int nb = 255;

			if(
				periode.TypesDeContratsSansLimites != null &&
				periode.TypesDeContratsSansLimites.Contains(type_contrat)
			){
				nb = 255;
			}
			else
			if(
				periode.LimitesContratsPossibles == null
			){
				nb = 255;
			}
			else
			if(
				!periode.LimitesContratsPossibles.ContainsKey(
					type_contrat
				)
			){
				nb = 0;
			}
			else
			{
				nb = periode.LimitesContratsPossibles[type_contrat];
			}

			return nb;
		}

		public static byte EstCeQueLEquipePeutFaireSignerCeContrat(
			EquipeClub equipe,
			Joueur joueur, 
			ContratJoueur contrat
		){
			if(equipe.ChampionnatId == 0)
				return 0;
			
			if(contrat.TypeContrat == Contrats_CONSTANTES.CONTRAT_PIGISTE_MEDICAL)
			{
				if(Contrats_DAO.RechercherLePigisteMedicalDeCeJoueur(((ContratJoueurPigisteMedical)contrat).IdJoueurBlesse) != null)
				{
					return 1;
				}
			}
			
			// The period is chosen by the contract's start date, not by today's date, so a
			// contract starting in a later window is judged against that window's rules.
			PeriodeRecrutement periode = Competitions_SVC.RechercherCompetitionParId(
				equipe.ChampionnatId
			).Regles.RechercherPeriodeEnCours(contrat.DateDebutContrat);

			if(periode == null)
			{
				return 0;
			}
			
			// Checked before any count: the team being the player's current club means this is a
			// renewal, and Renouvellement == 1 forbids renewals in this window.
			if(
				equipe.IdEquipe == joueur.EtatCivil.IdEquipe && periode.Renouvellement == 1
			){
				return 4;
			}
			else
			if(
				periode.LimitesNbJoueurs != 255 &&
				Contrats_DAO.RechercherLeNombreDeContratsDejaSignes(
					equipe.IdEquipe,
					periode.DateDebutSignature,
					periode.DateFin,
					Contrats_CONSTANTES.TOUT_TYPE_CONTRAT
				) >= periode.LimitesNbJoueurs
			){
				if(
					periode.TypesDeContratsSansLimites == null ||
					!periode.TypesDeContratsSansLimites.Contains(contrat.TypeContrat)
				)
					return 2;
			}
			
			if(
				periode.LimitesContratsPossibles != null &&
				!periode.TypesDeContratsSansLimites.Contains(contrat.TypeContrat)
			){
				// Once a per-type dictionary exists, a type missing from it cannot be signed in
				// this window.
				if(!periode.LimitesContratsPossibles.ContainsKey(contrat.TypeContrat))
					return 3;

                byte limite = periode.LimitesContratsPossibles[contrat.TypeContrat];

                // Example: limit 1 for this type and one contract of the same type already signed
                // in the window gives 1 >= 1, so code 3 is returned.
                if (limite != Contrats_CONSTANTES.TOUT_TYPE_CONTRAT)
				{
					if(
						Contrats_DAO.RechercherLeNombreDeContratsDejaSignes(
							equipe.IdEquipe,
							periode.DateDebutSignature,
							periode.DateFin,
							contrat.TypeContrat
						) >= limite
					){
						return 3;
					}
				}
			}
			
			return 0;
		}

		/// <summary>
		/// Answers whether an offer can be sent at all, before any contract type is known, so
		/// unlike EstCeQueLEquipePeutFaireSignerCeContrat it counts no per-type signings. No
		/// championship or no period means no restriction; a renewal-blocked own player or a
		/// reached overall count means no offer.
		/// </summary>
		public static bool EstCeQueJePeuxEnvoyerUnContratACeJoueur(
			Joueur joueur, 
			PeriodeRecrutement periode,
			EquipeClub monEquipe
		){
			if(monEquipe.ChampionnatId == 0)
				return true;
			
			if(periode == null)
				return true;

			if(
				monEquipe.IdEquipe == joueur.EtatCivil.IdEquipe &&
				periode.Renouvellement == 1
			){
				return false;
			}
			else
			if(
				periode.LimitesNbJoueurs != 255 &&
				Contrats_DAO.RechercherLeNombreDeContratsDejaSignes(
					monEquipe.IdEquipe,
					periode.DateDebutSignature,
					periode.DateFin,
					Contrats_CONSTANTES.TOUT_TYPE_CONTRAT
				) >= periode.LimitesNbJoueurs
			){
				return false;
			}
			
			// With no per-type dictionary, or with at least one exempt type, some contract remains
			// possible, so the offer is allowed.
			if(
				periode.LimitesContratsPossibles == null ||
				periode.TypesDeContratsSansLimites.Count > 0
			)
				return true;
			
			// Otherwise an offer is allowed only if the overall limit equals TOUT_TYPE_CONTRAT or
			// at least one contract type keeps a positive per-type limit; a period whose per-type
			// limits are all zero admits no contract.
			if(
				(
					periode.LimitesNbJoueurs == Contrats_CONSTANTES.TOUT_TYPE_CONTRAT ||
					(
						periode.TypesDeContratsSansLimites != null &&
						periode.TypesDeContratsSansLimites.Count > 0
					) ||
					(
						periode.LimitesContratsPossibles != null &&
						periode.LimitesContratsPossibles.Where(
							u => u.Value > 0
						).Count() > 0
					)
				)
			){
				return true;
			}
		
			return false;	
		}
			

		/// <summary>
		/// Returns the start of signing for the current trade window. Failing that, it returns the
		/// first window whose Trades is not 1, moved one year ahead if that window has already
		/// ended. With no such window, or no competition, it returns today.
		/// </summary>
		public static DateTime RechercherQuandLesTradesSerontAutorises(
			Competition competition
		){
			if(competition != null)
			{
				// Where picks by list order, so "first" here and below means the first stored
				// window, not the one with the earliest date.
				PeriodeRecrutement periode = competition.Regles.ListePeriodesRecrutement.Where(
					u => u.DateDebutSignature <= Partie_Memoire.DateActuelle && u.DateFin > Partie_Memoire.DateActuelle && u.Trades != 1
				).FirstOrDefault();

				
				if(periode != null)
					return periode.DateDebutSignature;
				
				
				periode = competition.Regles.ListePeriodesRecrutement.Where(
					u => u.Trades != 1
				).FirstOrDefault();

				if(periode != null)
				{
					if(periode.DateFin < Partie_Memoire.DateActuelle)
						return periode.DateDebutSignature.AddYears(1);
					
					return periode.DateDebutSignature;
				}
				else
				{
					return Partie_Memoire.DateActuelle;
				}
			}

			return Partie_Memoire.DateActuelle;
		}


		/// <summary>
		/// Returns when contract negotiations can start for this team. A window counts as open when
		/// its overall limit equals TOUT_TYPE_CONTRAT, it has an exempt contract type, or some
		/// per-type limit is positive. The first such window in force today is used if the team is
		/// still under its overall count; the returned negotiation start may already be past, which
		/// lets the caller treat signings as allowed now.
		/// </summary>
		public static DateTime RechercherQuandLesSignaturesSerontAutorisees(
			Competition competition, EquipeClub equipe
		){
			if(competition != null)
			{
				// Recherche de la période de signature date debut <= date actuelle < date fin
				PeriodeRecrutement periode = competition.Regles.ListePeriodesRecrutement.Where(
					u => u.DateDebutSignature <= Partie_Memoire.DateActuelle && u.DateFin > Partie_Memoire.DateActuelle && (
						u.LimitesNbJoueurs == Contrats_CONSTANTES.TOUT_TYPE_CONTRAT || 
						(u.TypesDeContratsSansLimites != null && u.TypesDeContratsSansLimites.Count > 0) ||
						(u.LimitesContratsPossibles != null && u.LimitesContratsPossibles.Where(v => v.Value > 0).Count() > 0)
					)
				).FirstOrDefault();

				if(periode != null)
				{
					if(periode.DateFin > Partie_Memoire.DateActuelle)
					{
						// The team's signings of every type in this window are counted; once they
						// reach LimitesNbJoueurs the window is skipped and the search moves to the
						// next opening below.
						int nb = Contrats_DAO.RechercherLeNombreDeContratsDejaSignes(
							equipe.IdEquipe, periode.DateDebutSignature, periode.DateFin, Contrats_CONSTANTES.TOUT_TYPE_CONTRAT						
						);
						
						if(periode.LimitesNbJoueurs == Contrats_CONSTANTES.TOUT_TYPE_CONTRAT || nb < periode.LimitesNbJoueurs)
						{
							return periode.DateDebutNegociations;
						}
					}
					else
					{
						return periode.DateDebutNegociations;
					}
				}
				
				// Falls back to the first open window in list order whatever its dates; if it has
				// already ended, its negotiation start is moved one year ahead to point at the
				// next season's occurrence.
				periode = competition.Regles.ListePeriodesRecrutement.Where(
					u => u.LimitesNbJoueurs == Contrats_CONSTANTES.TOUT_TYPE_CONTRAT || 
						(u.TypesDeContratsSansLimites != null && u.TypesDeContratsSansLimites.Count > 0) ||
						(u.LimitesContratsPossibles != null && u.LimitesContratsPossibles.Where(v => v.Value > 0).Count() > 0)
				).FirstOrDefault();
				
				if(periode != null)
				{
					if(periode.DateFin < Partie_Memoire.DateActuelle)
						return periode.DateDebutNegociations.AddYears(1);
					
					return periode.DateDebutNegociations;
				}
				else
				{
					// No window ever opens, so today is returned as the earliest date.
					return Partie_Memoire.DateActuelle;
				}
			}
			
			return Partie_Memoire.DateActuelle;
		}


		/// <summary>
		/// Returns the negotiation start of the first window that allows renewals (Renouvellement
		/// == 0), preferring one whose signature phase covers today; a window found only by the
		/// fallback and already ended is shifted one year ahead. No competition or no such window
		/// gives today.
		/// </summary>
		public static DateTime RechercherQuandLesRenouvellementsSerontAutorises(
			Competition competition
		){
			if(competition != null)
			{
				PeriodeRecrutement periode = competition.Regles.ListePeriodesRecrutement.Where(
					u => u.DateDebutSignature <= Partie_Memoire.DateActuelle && u.DateFin > Partie_Memoire.DateActuelle && u.Renouvellement == 0
				).FirstOrDefault();
				
				if(periode != null)
					return periode.DateDebutNegociations;
				
				periode = competition.Regles.ListePeriodesRecrutement.Where(
					u => u.Renouvellement == 0
				).FirstOrDefault();
				
				if(periode != null)
				{
					if(periode.DateFin < Partie_Memoire.DateActuelle)
						return periode.DateDebutNegociations.AddYears(1);
					
					return periode.DateDebutNegociations;
				}
				else
				{
					return Partie_Memoire.DateActuelle;
				}
			
			}
			
			return Partie_Memoire.DateActuelle;
		}




		/// <summary>
		/// A period with Renouvellement == 1 blocks renewals; no period or Renouvellement == 0
		/// allows them.
		/// </summary>
		public static bool EstCeQueJePeuxRenouvelerCeJoueur(
			Joueur _joueur, 
			PeriodeRecrutement periode
		){
			// aucune restriction
			if(periode == null)
				return true;

			// pas de restriction en terme de renouvellement possible avant le contrat
			if(periode.Renouvellement == 0)
				return true;
			
			return false;
		}

		/// <summary>
		/// Builds the display text of a period in a fixed order: the optional date range from
		/// negotiation start ("#d1") to end ("#d2") in the current culture's short date format
		/// followed by a colon, then the limit text for period types 0, 10, 11 and 12, then ",
		/// "-prefixed notes for blocked renewals and blocked trades. Other period types get no
		/// limit text, only the notes.
		/// </summary>
		public static string RechercherLaDescriptionDeLaPeriode(PeriodeRecrutement periodeRecrutement, bool afficher_dates = true)
		{
			StringBuilder retour = new StringBuilder();
			
			if(afficher_dates)
			{
				retour.Append(
					Localisation.GetStringFromResources(
						"RECRUIT_DATES_STR"
					).Replace(
						"#d2", periodeRecrutement.DateFin.ToString("d", CultureInfo.CurrentCulture)
					).Replace(
						"#d1", periodeRecrutement.DateDebutNegociations.ToString("d", CultureInfo.CurrentCulture)
					) + Localisation.GetColon()
				);
			}

			// Suffix added to resource keys below to pick the variant matching the competition's
			// sex; without a positive IdCompetition it stays empty and the base keys are used.
			string femme = (periodeRecrutement.IdCompetition > 0 ? Design_SVC.RechercherStringSexe(
					Competitions_SVC.RechercherCompetitionParId(periodeRecrutement.IdCompetition).Sexe
				) : string.Empty
			);
			
			// types de périodes
			switch(periodeRecrutement.TypePeriode)
			{
				case 0:
				case 10:
				case 11:
				case 12:
				
				
					// si pas de contraintes au nb de joueurs
					if(
						periodeRecrutement.LimitesNbJoueurs == Contrats_CONSTANTES.TOUT_TYPE_CONTRAT
					)
					{
						// pas d'autre limite
						if(periodeRecrutement.LimitesContratsPossibles == null)
						{
							// Only a period with no overall limit and no per-type dictionary is
							// described as fully unlimited; any other combination goes through
							// AjouterLesLimites.
							retour.Append(Localisation.GetStringFromResources("RECRUIT_NO_LIMIT"));
						}
						else
						{
							// autres limites
							AjouterLesLimites(
								ref retour, 
								femme,
								periodeRecrutement
							);
						}
					}
					// il y a des limites
					else
					{
						AjouterLesLimites(
							ref retour, 
							femme, 
							periodeRecrutement
						);
					}
					break;
					
			}
			
			// renouvellements impossibles avant la date de début de contrat
			// CONTRACT_LIMIT_RENEW_NOT_POSSIBLE
			switch(periodeRecrutement.Renouvellement)
			{
				case 1:
					retour.Append(", " + Localisation.GetStringFromResources("CONTRACT_LIMIT_RENEW_NOT_POSSIBLE"));
					break;
			}
				
			// les trades ne sont pas possibles pendant cette période
			// CONTRACT_LIMIT_TRADES
			switch(periodeRecrutement.Trades)
			{
				case 1:
					retour.Append(", " + Localisation.GetStringFromResources("CONTRACT_LIMIT_TRADES"));
					break;
			}
			
			return retour.ToString();
		}

		/// <summary>
		/// Appends the limit clauses in three parts: the exempt contract types followed by the "no
		/// limit" label, then the overall count, then the per-type counts grouped by value. Each
		/// count is written as the single-player text for 1, the "no limit" text for 255, or the
		/// "#nb" text with the number for any other value.
		/// </summary>
		private static void AjouterLesLimites(
			ref StringBuilder retour, 
			string femme,
			PeriodeRecrutement periodeRecrutement
		){
			if(periodeRecrutement.TypesDeContratsSansLimites != null)
			{
				for(int i = 0; i < periodeRecrutement.TypesDeContratsSansLimites.Count; i++)
				{
					retour.Append(
						( i > 0 ? ", " : "") + Contrats_SVC.RechercherLeNomDuTypeDeContrat(
							periodeRecrutement.TypesDeContratsSansLimites[i]
						)
					);
				}
			}

			if(
				periodeRecrutement.TypesDeContratsSansLimites != null &&
				periodeRecrutement.TypesDeContratsSansLimites.Count > 0
			){
				// With exempt types listed, the overall count is introduced by the
				// CONTRACT_LIMIT_OTHER label and a colon, and is left out entirely when it equals
				// TOUT_TYPE_CONTRAT.
				retour.Append(" " + Localisation.GetStringFromResources("RECRUIT_TYPE_CONTRACT_NO_LIMIT") + ", ");
			
				if(
					periodeRecrutement.LimitesNbJoueurs != Contrats_CONSTANTES.TOUT_TYPE_CONTRAT
				){
					retour.Append(Localisation.GetStringFromResources("CONTRACT_LIMIT_OTHER"));
					
					if(periodeRecrutement.LimitesNbJoueurs == 1)
					{
						retour.Append(
							Localisation.GetColon() + Localisation.GetStringFromResources(
								"CONTRACT_LIMIT_1" + femme
							)
						);
					}
					else
					if(periodeRecrutement.LimitesNbJoueurs == 255)
					{
						retour.Append(
							Localisation.GetColon() + Localisation.GetStringFromResources(
								"RECRUIT_TYPE_CONTRACT_NO_LIMIT"
							)
						);
					}
					else
					{
						retour.Append(
							Localisation.GetColon() + Localisation.GetStringFromResources(
								"CONTRACT_LIMIT_X" + femme
							).Replace(
								"#nb", periodeRecrutement.LimitesNbJoueurs.ToString()
							)
						);
					}
				}
			}
			else
			{
				// Without exempt types the overall count is written first with no label or colon,
				// whatever its value.
				if(periodeRecrutement.LimitesNbJoueurs == 1)
				{
					retour.Append(
						Localisation.GetStringFromResources(
							"CONTRACT_LIMIT_1" + femme
						)
					);
				}
				else
				if(periodeRecrutement.LimitesNbJoueurs == 255)
				{
					retour.Append(
						Localisation.GetStringFromResources(
							"RECRUIT_TYPE_CONTRACT_NO_LIMIT"
						)
					);
				}
				else
				{
					retour.Append(
						Localisation.GetStringFromResources(
							"CONTRACT_LIMIT_X" + femme
						).Replace(
							"#nb", periodeRecrutement.LimitesNbJoueurs.ToString()
						)
					);
				}
			}
			
			if(
				periodeRecrutement.LimitesContratsPossibles != null &&
				periodeRecrutement.LimitesContratsPossibles.Count > 0
			){
				// Per-type limits are put in parentheses only when exempt types were listed before
				// them, so they read as a detail of the "other" clause.
				if(periodeRecrutement.TypesDeContratsSansLimites.Count > 0)
					retour.Append(" (");
					
				// Groups the per-type limits by their value into GroupeLimitesContrats items and
				// sorts them by NbJoueurs, largest first. Example: {A:2, B:2, C:1} renders as "A,
				// B: <text for 2>; C: <text for 1>".
				List<GroupeLimitesContrats<byte, List<KeyValuePair<byte, byte>>>> liste = periodeRecrutement.LimitesContratsPossibles.GroupBy(
					u => u.Value
				).Select(
					u => new GroupeLimitesContrats<byte, List<KeyValuePair<byte, byte>>>(u.Key, u.ToList())
				).OrderByDescending(
					u => u.NbJoueurs
				).ToList();


				for(int i = 0; i < liste.Count; i++)
				{
					for(int j = 0; j < liste[i].Liste.Count; j++)
					{
						retour.Append(
							( j > 0 ? ", " : "") + Contrats_SVC.RechercherLeNomDuTypeDeContrat(
								liste[i].Liste[j].Key
							)
						);
					}
					
					if(liste[i].NbJoueurs == 1)
					{
						retour.Append(
							Localisation.GetColon() + Localisation.GetStringFromResources(
								"CONTRACT_LIMIT_1" + femme
							)
						);
					}
					else
						if(liste[i].NbJoueurs == 255)
					{
						retour.Append(
							Localisation.GetColon() + Localisation.GetStringFromResources(
								"RECRUIT_TYPE_CONTRACT_NO_LIMIT"
							)
						);
					}
					else
					{
						retour.Append(
							Localisation.GetColon() + Localisation.GetStringFromResources(
								"CONTRACT_LIMIT_X" + femme
							).Replace(
								"#nb", liste[i].NbJoueurs.ToString()
							)
						);
					}

					// Groups are separated by "; " while type names inside a group are separated
					// by ", ", and no separator follows the last group.
					if(i < liste.Count - 1)
					{
						retour.Append("; ");
					}
				}

				if(periodeRecrutement.TypesDeContratsSansLimites.Count > 0)
					retour.Append(")");
			}
		}

		/// <summary>
		/// Every competition's periods are written inside one database transaction; the
		/// per-competition method catches and logs its own exceptions, so a failing competition
		/// does not stop the commit of the others.
		/// </summary>
		public static void GenererLesPeriodesDeRecrutementExactes()
		{
			SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

			List<CompetitionClub> liste_competitions = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(
				false
			);
			
			for(int i = 0; i < liste_competitions.Count; i ++)
			{
				GenererLesPeriodesDeRecrutementExactesPourLaCompetition(liste_competitions[i]);
			}
			
			Connexion_Bdd.CommiterTransaction(transaction);
		}
		
		/// <summary>
		/// Dates are anchored at the current in-game date. A competition with no dated periods yet
		/// gets one set built from its templates at today plus a second set one year later; a
		/// competition that already has dated periods has each one's dates recomputed from its
		/// matching template and saved again, then gets one new set a year ahead. New periods are
		/// added to the in-memory rules and persisted.
		/// </summary>
		private static void GenererLesPeriodesDeRecrutementExactesPourLaCompetition(
			Competition competition
		){
			try
			{
				DateTime date_debut_saison = Partie_Memoire.DateActuelle;
				
				List<PeriodeRecrutement> liste_exactes = new List<PeriodeRecrutement>();
				
				if(competition.Regles.ListePeriodesRecrutement.Count == 0)
				{
					for(int i = 0; i < competition.Regles.ListePeriodesRecrutementTheoriques.Count; i++)
					{
						DateTime date_debut_negociations = GetDateFromRules(
							competition.Regles.ListePeriodesRecrutementTheoriques[i].TypeDateDebutNegociations, 
							competition.Regles.ListePeriodesRecrutementTheoriques[i].DateDebutNegociations, 
							competition,
							date_debut_saison
						);
						
						DateTime date_debut_signature = GetDateFromRules(
							competition.Regles.ListePeriodesRecrutementTheoriques[i].TypeDateDebutSignature,
							competition.Regles.ListePeriodesRecrutementTheoriques[i].DateDebutSignature,
							competition,
							date_debut_saison
						);
						
						DateTime date_fin = GetDateFromRules(
							competition.Regles.ListePeriodesRecrutementTheoriques[i].TypeDateFin,
							competition.Regles.ListePeriodesRecrutementTheoriques[i].DateFin,
							competition,
							date_debut_saison
						);
						
						// The tenth argument is always passed as 255 for generated periods; every
						// other value is copied from the template.
						PeriodeRecrutement tmp = new PeriodeRecrutement(
							competition.Id, 
							competition.Regles.ListePeriodesRecrutementTheoriques[i].Id,
							date_debut_negociations,
							date_debut_signature,
							date_fin,
							competition.Regles.ListePeriodesRecrutementTheoriques[i].LimitesContratsPossibles,
							competition.Regles.ListePeriodesRecrutementTheoriques[i].TypesDeContratsSansLimites,
							competition.Regles.ListePeriodesRecrutementTheoriques[i].LimitesNbJoueurs,
							competition.Regles.ListePeriodesRecrutementTheoriques[i].Renouvellement,
							(byte)255,
							competition.Regles.ListePeriodesRecrutementTheoriques[i].Trades,
							competition.Regles.ListePeriodesRecrutementTheoriques[i].TypePeriode
						);
						
						liste_exactes.Add(tmp);
					}
					
					// Moves the anchor one season ahead so the loop after this branch builds the
					// following season's set instead of duplicating this one.
					date_debut_saison = date_debut_saison.AddYears(1);
				}
				else
				{
					for(int i = 0; i < competition.Regles.ListePeriodesRecrutement.Count; i++)
					{
						// An existing dated period is linked to its template through
						// IdPeriodeTheorique; a period whose template no longer exists keeps its
						// stored dates and is not saved again.
						LibMETIER.Competitions.Regles.PeriodeRecrutementTheorique periodeRecrutementTheoriqueTmp = competition.Regles.ListePeriodesRecrutementTheoriques.Where(
							u => u.Id == competition.Regles.ListePeriodesRecrutement[i].IdPeriodeTheorique
						).FirstOrDefault();
						
						if(periodeRecrutementTheoriqueTmp != null)
						{
							competition.Regles.ListePeriodesRecrutement[i].DateDebutNegociations = GetDateFromRules(
								periodeRecrutementTheoriqueTmp.TypeDateDebutNegociations, 
								periodeRecrutementTheoriqueTmp.DateDebutNegociations, 
								competition, 
								date_debut_saison
							);

							competition.Regles.ListePeriodesRecrutement[i].DateDebutSignature = GetDateFromRules(
								periodeRecrutementTheoriqueTmp.TypeDateDebutSignature, 
								periodeRecrutementTheoriqueTmp.DateDebutSignature, 
								competition,
								date_debut_saison
							);

							competition.Regles.ListePeriodesRecrutement[i].DateFin = GetDateFromRules(
								periodeRecrutementTheoriqueTmp.TypeDateFin, 
								periodeRecrutementTheoriqueTmp.DateFin, 
								competition,
								date_debut_saison
							);

							PeriodesRecrutement_DAO.PeristerPeriodeRecrutement(
								competition.Regles.ListePeriodesRecrutement[i]
							);
						}
					}
					date_debut_saison = date_debut_saison.AddYears(1);
				}

				// Runs after either branch, so each call adds one more season of dated periods
				// built from the templates at the advanced anchor.
				for(int i = 0; i < competition.Regles.ListePeriodesRecrutementTheoriques.Count; i++)
				{
					DateTime date_debut_negociations = GetDateFromRules(
						competition.Regles.ListePeriodesRecrutementTheoriques[i].TypeDateDebutNegociations, 
						competition.Regles.ListePeriodesRecrutementTheoriques[i].DateDebutNegociations, 
						competition,
						date_debut_saison
					);
					
					DateTime date_debut_signature = GetDateFromRules(
						competition.Regles.ListePeriodesRecrutementTheoriques[i].TypeDateDebutSignature,
						competition.Regles.ListePeriodesRecrutementTheoriques[i].DateDebutSignature,
						competition,
						date_debut_saison
					);
					
					DateTime date_fin = GetDateFromRules(
						competition.Regles.ListePeriodesRecrutementTheoriques[i].TypeDateFin,
						competition.Regles.ListePeriodesRecrutementTheoriques[i].DateFin,
						competition,
						date_debut_saison
					);
					
					PeriodeRecrutement tmp = new PeriodeRecrutement(
						competition.Id, 
						competition.Regles.ListePeriodesRecrutementTheoriques[i].Id,
						date_debut_negociations,
						date_debut_signature,
						date_fin,
						competition.Regles.ListePeriodesRecrutementTheoriques[i].LimitesContratsPossibles,
						competition.Regles.ListePeriodesRecrutementTheoriques[i].TypesDeContratsSansLimites,
						competition.Regles.ListePeriodesRecrutementTheoriques[i].LimitesNbJoueurs,
						competition.Regles.ListePeriodesRecrutementTheoriques[i].Renouvellement,
						(byte)255,
						competition.Regles.ListePeriodesRecrutementTheoriques[i].Trades,
						competition.Regles.ListePeriodesRecrutementTheoriques[i].TypePeriode
					);
					
					liste_exactes.Add(tmp);
				}

				// Added to the in-memory list as well as saved, so later lookups on this
				// Competition instance see the new periods without reloading.
				for(int i = 0; i < liste_exactes.Count; i++)
				{
					competition.Regles.ListePeriodesRecrutement.Add(liste_exactes[i]);
					PeriodesRecrutement_DAO.PeristerPeriodeRecrutement(
						liste_exactes[i]
					);
				}
			}
			catch(Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		/// <summary>
		/// Turns a template date rule into a concrete date; any rule that cannot be resolved, and
		/// any exception, falls back to date_debut_saison. Fixed rules read "day;month"; match
		/// rules read three integers passed in order to the calendar lookup and as a day offset.
		/// </summary>
		private static DateTime GetDateFromRules(byte type_date, string dateRules, Competition competition, DateTime date_debut_saison)
		{
			try
			{
				switch(type_date)
				{
					case Contrats_CONSTANTES.PERIODE_DATE_FIXE:
						string[] arr = dateRules.Split(';');
						if(arr.Length == 2)
						{
							int jour = 0; 
							int mois = 0;
							
							if(int.TryParse(arr[0], out jour) && int.TryParse(arr[1], out mois))
							{
								// Keeps the anchor's year and time of day. A day and month earlier
								// in the year than the anchor are moved to the following year, so
								// the result is never before date_debut_saison. An impossible date
								// such as day 31 in a 30-day month makes the constructor throw;
								// the catch logs it and the anchor is returned.
								DateTime tmp = new DateTime(date_debut_saison.Year, mois, jour, date_debut_saison.Hour, date_debut_saison.Minute, date_debut_saison.Second);
								
								if(tmp < date_debut_saison)
									tmp = tmp.AddYears(1);
								
								return tmp;
							}
						}
						break;
					case Contrats_CONSTANTES.PERIODE_DATE_RESULTAT_MATCH_TOUR:
						string[] arr2 = dateRules.Split(';');
						if(arr2.Length == 3)
						{
							int nb_mois = 0;
							int tour = 0; 
							int nb_jours = 0;
							
							if(
								int.TryParse(arr2[0], out tour) && 
								int.TryParse(arr2[1], out nb_mois) &&
								int.TryParse(arr2[2], out nb_jours)
							){
								// Of the matches returned for this competition, the latest
								// DateDuMatch is used; with no match the rule falls through to the
								// anchor date.
								CalendrierMatch match = Calendriers.Calendrier_SVC.RechercherMatchParChampionnat(
									competition.Id, 
									tour,
									nb_mois
								).OrderByDescending(
										u => u.DateDuMatch
								).FirstOrDefault();
							
								if(match != null)
								{
									// Example: rule "x;y;3" gives the latest match's date plus 3
									// days.
									return match.DateDuMatch.AddDays(
										nb_jours
									);
								}
							}
						}
						break;
					case Contrats_CONSTANTES.PERIODE_DATE_PLUS_TOT_MOINS_QUELQUES_JOURS:
						string[] arr3 = dateRules.Split(';');
						if(arr3.Length == 3)
						{
							int nb_mois = 0;
							int tour = 0; 
							int nb_jours = 0;
							
							if(int.TryParse(arr3[0], out tour) && int.TryParse(arr3[1], out nb_mois) &&
								int.TryParse(arr3[2], out nb_jours)
							){
								CalendrierMatch match = Calendriers.Calendrier_SVC.RechercherMatchParChampionnat(
									competition.Id, 
									tour, 
									nb_mois
								).OrderByDescending(
										u => u.DateDuMatch
								).FirstOrDefault();
							
								if(match != null)
								{
									// The same lookup as the previous case, but the day count is
									// subtracted, giving a date that many days before the latest
									// match.
									return match.DateDuMatch.AddDays(
										-nb_jours
									);
								}
							}
						}
						break;
				}
			}
			catch(Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
			
			return date_debut_saison;
		}

		public static void GenererLesPeriodesDeRecrutementTheoriquesManquantes()
		{
			try
			{
				List<CompetitionClub> liste_competitions = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(
					false
				);
				
				for(int i = 0; i < liste_competitions.Count; i ++)
				{
					GenererLesPeriodesDeRecrutementTheoriesManquantesPourLaCompetition(liste_competitions[i]);
				}
			}
			catch(Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}
		
		/// <summary>
		/// Creates default templates only when the competition has none and it is tied to a country
		/// championship or has a nationality for national players, with CategorieAgeCalendrier
		/// equal to 0. A summer window and a winter window are built, added to the in-memory rules
		/// and persisted; a competition that already has templates is left untouched.
		/// </summary>
		public static void GenererLesPeriodesDeRecrutementTheoriesManquantesPourLaCompetition(
			Competition competition
		){
			try
			{
				// si c'est un championnat et qu'il n'y a pas de période de recrutement, on crée les périodes de base 
				// estivale et hivernale
				// ou si la compétition a une nationalité pour joueur national 
				if(competition.Regles.ListePeriodesRecrutementTheoriques.Count == 0)
				{
					if(
						( competition.ChampionnatPays > 0 || competition.Regles.NationaliteJoueursNationaux > 0) && 
						competition.CategorieAgeCalendrier == 0
					){
						// Date rules are written as "day;month" strings, the layout
						// GetDateFromRules reads for its fixed-date case. The summer window runs
						// from the summer start date to the winter end date, with no per-type
						// dictionary, no exempt types and an overall limit of TOUT_TYPE_CONTRAT.
						LibMETIER.Competitions.Regles.PeriodeRecrutementTheorique periodeEstivale = new LibMETIER.Competitions.Regles.PeriodeRecrutementTheorique(
							competition.Id,
							0,
							(
								Contrats_CONSTANTES.DateDebutRecrutementEstival.Day + ";" + 
								Contrats_CONSTANTES.DateDebutRecrutementEstival.Month
							),
							0,
							(
								Contrats_CONSTANTES.DateDebutRecrutementEstival.Day + ";" + 
								Contrats_CONSTANTES.DateDebutRecrutementEstival.Month
							),
							0,
							(
								Contrats_CONSTANTES.DateFinRecrutementHivernal.Day + ";" + 
								Contrats_CONSTANTES.DateFinRecrutementHivernal.Month
							),
							null,
							new List<byte>(),
							Contrats_CONSTANTES.TOUT_TYPE_CONTRAT,
							0, // renouvellement
							255, // trades
							0,
							0
						);

						List<byte> types_contrats_autorises = new List<byte>();
						if(competition.Regles.DureeMinPigistesMedicauxEnSemaines != Contrats_CONSTANTES.TOUT_TYPE_CONTRAT && competition.Regles.DureeMinPigistesMedicauxEnSemaines > 0)
						{
							types_contrats_autorises.Add(Contrats_CONSTANTES.CONTRAT_PIGISTE_MEDICAL);
						}
						// The winter window opens at the winter start date, ends on "30;6" and
						// allows 2 signings overall besides any exempt type.
						LibMETIER.Competitions.Regles.PeriodeRecrutementTheorique periodeHivernale = new LibMETIER.Competitions.Regles.PeriodeRecrutementTheorique(
							competition.Id,
							0,
							(
								Contrats_CONSTANTES.DateDebutRecrutementHivernal.Day + ";" + 
								Contrats_CONSTANTES.DateDebutRecrutementHivernal.Month
							),
							0,
							(
								Contrats_CONSTANTES.DateDebutRecrutementHivernal.Day + ";" + 
								Contrats_CONSTANTES.DateDebutRecrutementHivernal.Month
							),
							0,
							"30;6",
							null,
							types_contrats_autorises,
							2,
							0, // renouvellement
							255, // trades
							0,
							0
						);		
						
						List<LibMETIER.Competitions.Regles.PeriodeRecrutementTheorique> liste = new List<LibMETIER.Competitions.Regles.PeriodeRecrutementTheorique>()
						{
							periodeEstivale,
							periodeHivernale
						};

						for(int i = 0; i < liste.Count; i++)
						{
							competition.Regles.ListePeriodesRecrutementTheoriques.Add(liste[i]);
							PeriodesRecrutement_DAO.PeristerPeriodeRecrutement(
								liste[i]
							);
						}
					}
				}

			}
			catch(Exception ex)
			{
				Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}
	}
}
