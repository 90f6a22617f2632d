/*
 * Runs the monthly bank pass that charges each club's budget for the month just ended, and
 * provides helpers to record, query and label bank transactions. FaireBanque loads every club and
 * starts from its current budget. It adds the total of last month's unpaid transactions through
 * factureDuMoisPrecedentImpayé. It then subtracts training-centre, salary, housing,
 * administrative, operating, tax, travel and staff costs. Only the club run by the player gets
 * itemised transactions through addTransaction, a monthly budget row and summary emails, while
 * every club that completes without error gets its new budget saved. RechercherLeNomDuType turns a
 * stored transaction into a display label from its Type and Complement.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Competitions.Clubs;
using LibCONSTANTES.Equipes;
using LibDAO.Equipes.Clubs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Joueurs;
using LibSVC.Coachs;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Equipes.Staffs;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;

namespace LibSVC.Equipes.Clubs
{
    /// <summary>
    /// Stateless service: every member is static and works through the DAO and other service
    /// classes, so callers need no instance.
    /// </summary>
    public class Banque_SVC
    {
        #region FIELD

        private const string nomClasse = "Banque_SVC";

        #endregion

        #region METHODE

        #region FAIRE BANQUE

        /// <summary>
        /// FaireBanque
        /// Faire les mouvements de la banque en début de mois
        /// </summary>
        public static void FaireBanque()
        {
            // One transaction wraps the whole monthly pass for every club. An exception on one club
            // is logged and that club is skipped; the other clubs are still charged and the pass
            // is committed.
            SQLiteTransaction queryTransaction = Connexion_Bdd.CommencerTransaction();

            try
            {
                // The club list is fetched once, before the loop, and each club is then handled in
                // list order inside the shared transaction.
                List<EquipeClub> ListeClubs = EquipesClubs_SVC.RechercherToutesLesEquipes(100, true, true);
                // dateAct is the current game date moved back one month, so a pass run in March
                // looks at February's invoices and away matches. AddMonths clamps the day, so the
                // 31st becomes the last day of a shorter month.
                DateTime dateAct = Partie_Memoire.DateActuelle.AddMonths(-1);

                // Each club gets its own try block, so a failure leaves that club's budget
                // unchanged and the loop goes on with the next one.
                for (int i = 0; i < ListeClubs.Count; i++)
                {
                    try
                    {
                        // The new balance starts from Budget_actuel, and every later step adds to
                        // or subtracts from this running value.
                        Budget budget = Budget_DAO.RechercheObjetBudgetByIdEquipe(ListeClubs[i].IdEquipe);
                        int nouvelleValeur = budget.Budget_actuel;

                        // comp stays null when ChampionnatId is 0 or less, and every
                        // reputation-scaled cost below then falls back to its lowest-rate branch.
                        Competition comp = null; 
                        if (ListeClubs[i].ChampionnatId > 0)
                            comp = Competitions_SVC.RechercherCompetitionParId(ListeClubs[i].ChampionnatId);
                        //Verification de la facture du mois précédent du club
                        nouvelleValeur += factureDuMoisPrecedentImpayé(ListeClubs[i].IdEquipe, (byte)(dateAct.Month), (short)(dateAct.Year));

                        //RETIRE L'ARGENT POUR LE PAIEMENT DES PROFESSEURS
                        int profProPercu = 0;
                        // The training-centre cost applies only when CategorieAgeCalendrier is 0
                        // and the club has at least one associated team of TypeAssociation 1;
                        // otherwise profProPercu stays 0.
                        if (ListeClubs[i].CategorieAgeCalendrier == 0)
                        {
                            if (ListeClubs[i].EquipesAssociees.Where(u => u.TypeAssociation == 1).Count() > 0)
                            {
                                if (comp != null)
                                {
                                    // The monthly cost is one twelfth of Centre_formation, scaled by
                                    // competition reputation: more than 70 pays the full amount, 50 to
                                    // 70 pays 75%, 31 to 49 pays 50%, 30 or less pays 30%, and a club
                                    // with no competition pays 25%. For example, 120000 at reputation
                                    // 60 gives 120000 * 0.75 / 12 = 7500.
                                    if (comp.Reputation > 70)
                                        profProPercu = (Convert.ToInt32(Math.Round(Convert.ToDouble(budget.Centre_formation / 12.0))));
                                    else if (comp.Reputation > 49)
                                        profProPercu = (Convert.ToInt32(Math.Round(Convert.ToDouble(((budget.Centre_formation * (0.75)) / 12)))));
                                    else if (comp.Reputation > 30)
                                        profProPercu = (Convert.ToInt32(Math.Round(Convert.ToDouble(((budget.Centre_formation * (0.5)) / 12)))));
                                    else
                                        profProPercu = (Convert.ToInt32(Math.Round(Convert.ToDouble(((budget.Centre_formation * (0.3)) / 12)))));
                                }
                                else
                                    profProPercu = (Convert.ToInt32(Math.Round(Convert.ToDouble(((budget.Centre_formation * (0.25)) / 12)))));
                            }
                        }
                        // Math.Round here uses .NET's default banker's rounding, so a monthly
                        // share ending in exactly .5 rounds to the nearest even integer.
                        nouvelleValeur -= profProPercu;

                        //RETIRE L'ARGENT POUR LE PAIEMENT DES JOUEURS ET DU COACH
                        int totalSalaire = 0;
                        // Salaries are only looked up when the club has players or a coach. The
                        // last argument is true only for the player's own club, so that lookup can
                        // treat it differently.
                        if (ListeClubs[i].ListeJoueurs.Count > 0 || ListeClubs[i].CoachId != 0)
                        {   
                            // totalSalaire is kept apart from nouvelleValeur because it is later
                            // tested to decide whether the salary email is sent and is passed into
                            // the summary email.
                            totalSalaire = Budgets_SVC.RechercherSalaireParEquipe(ListeClubs[i].IdEquipe, true, ListeClubs[i].IdEquipe == Partie_Memoire.Equipe_id);
                            nouvelleValeur -= totalSalaire;
                        }

                        // verif frais de logement
                        int totalLogement = 0;
                        // Housing is summed player by player from the current contract. A player
                        // with no current contract, or with a contract that is not a
                        // ContratJoueurSimple, adds nothing.
                        for (int ij = 0; ij < ListeClubs[i].ListeJoueurs.Count; ij++)
                        {
                            ContratJoueur c2 = Contrats_SVC.RechercherContratJoueurEnCours(ListeClubs[i].ListeJoueurs[ij]);
                            if (c2 != null)
                            {
                                if (c2 is ContratJoueurSimple)
                                {
                                    if (((ContratJoueurSimple)c2).Logement == true)//logement fournit par club
                                    {
                                        // PayerLeLogement supplies the amount for each contract
                                        // whose Logement flag is true, and those amounts are
                                        // summed into totalLogement.
                                        totalLogement += Contrats_SVC.PayerLeLogement((ContratJoueurSimple)c2);
                                    }
                                }
                            }
                        }
                        nouvelleValeur -= totalLogement;

                        // CHARGES
                        int chargesStaff = 0;
                        // Branch order matters: the Meltania and NCAA championships are checked
                        // before the age category, and the age category before reputation. A
                        // non-professional club in one of those two championships therefore pays
                        // that championship's rate.
                        if (ListeClubs[i].ChampionnatId == Competition.Championnat_MELTANIA_ID)
                            chargesStaff = (int)(Math.Round((budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF_MELTANIA / 12f)));
                        else if (ListeClubs[i].ChampionnatId == CompetitionConstantes.COMPETITION_NCAA)
                            chargesStaff = (int)(Math.Round((budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF_NCAA / 12f)));
                        else if (ListeClubs[i].CategorieAgeCalendrier != 0)
                            chargesStaff = (int)(Math.Round((budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF_NON_PRO / 12f)));
                        else if (comp != null)
                        {
                            // Reputation tiers use strict comparisons: above 70 pays the full
                            // administrative rate, 50 to 70 pays 90%, 31 to 49 pays 60% and 30 or
                            // less pays 45%. With no competition the rate is 25%. All results are
                            // the yearly amount divided by 12.
                            if (comp.Reputation > 70)//niveau 1 d'equipe entre 100 et 71
                                chargesStaff = (int)(Math.Round((budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF / 12f)));
                            else if (comp.Reputation > 49)//niveau 2 d'equipe entre 70 et 50
                                chargesStaff = (int)(Math.Round((budget.Budget_init * (Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF * 0.9) / 12d)));
                            else if (comp.Reputation > 30)//niveau 3 d'equipe entre 49 et 30
                                chargesStaff = (int)(Math.Round((budget.Budget_init * (Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF * 0.6) / 12d)));
                            else //niveau 4 d'equipe en dessous de 30 de rep
                                chargesStaff = (int)(Math.Round((budget.Budget_init * (Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF * 0.45) / 12d)));
                        }
                        else
                            chargesStaff = (int)(Math.Round(budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF * 0.25 / 12d));

                        //FRAIS DE FONCTIONNEMENT, imposition et taxe
                        int IT = 0;
                        int fonctionnementClub = 0;
                        // In the Meltania championship, IT is a fixed monthly constant rather than
                        // a share of Budget_init. Every other club pays the same annual tax rate
                        // on Budget_init divided by 12.
                        if (ListeClubs[i].ChampionnatId == Competition.Championnat_MELTANIA_ID)
                        {
                            IT = Banque_CONSTANTES.FRAIS_MENSUEL_IMPOT_TAXE_CHARGE_MELTANIA;
                            fonctionnementClub = (int)(Math.Round((budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB_MELTANIA / 12f)));
                        }
                        else if (ListeClubs[i].ChampionnatId == CompetitionConstantes.COMPETITION_NCAA)
                        {
                            IT = (int)(Math.Round((budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_IMPOT_TAXE_CHARGE / 12f)));
                            fonctionnementClub = (int)(Math.Round((budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB_NCAA / 12f)));
                        }
                        else
                        {
                            IT = (int)(Math.Round((budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_IMPOT_TAXE_CHARGE / 12f)));
                            if (comp != null)
                            {
                                // Operating costs follow the same reputation cut-offs as the
                                // administrative charges, but at 100%, 85%, 65% and 45%, and at
                                // 25% when there is no competition.
                                if (comp.Reputation > 70)//niveau 1 d'equipe entre 100 et 71
                                    fonctionnementClub = (int)(Math.Round((budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB / 12f)));
                                else if (comp.Reputation > 49)//niveau 2 d'equipe entre 70 et 50
                                    fonctionnementClub = (int)(Math.Round(budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB * 0.85 / 12d));
                                else if (comp.Reputation > 30)//niveau 3 d'equipe entre 49 et 30
                                    fonctionnementClub = (int)(Math.Round(budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB * 0.65 / 12d));
                                else //niveau 4 d'equipe en dessous de 30 de rep
                                    fonctionnementClub = (int)(Math.Round(budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB * 0.45 / 12d));
                            }
                            else
                                fonctionnementClub = (int)(Math.Round(budget.Budget_init * Banque_CONSTANTES.FRAIS_ANNUEL_FONCTIONNEMENT_CLUB * 0.25 / 12d));
                        }
                        // The administrative charges, operating costs and tax are subtracted
                        // together. They are still recorded separately for the player's club
                        // below.
                        nouvelleValeur -= (chargesStaff + fonctionnementClub + IT);

                        //FRAIS DE DEPLACEMENT
                        int[] nbMatch = Calendrier_SVC.nbMatchExterieurMensuel(ListeClubs[i].IdEquipe, ListeClubs[i].ChampionnatId, dateAct, Partie_Memoire.DateActuelle);
                        int fraisDeplacement = 0;
                        // Meltania clubs pay 12000 for each match in the first count and nothing
                        // for the second. Other clubs pay 2000 and 8400 per match, so 3 and 1
                        // matches cost 3 * 2000 + 8400 = 14400.
                        if (ListeClubs[i].ChampionnatId == Competition.Championnat_MELTANIA_ID)
                        {
                            fraisDeplacement = 12000 * nbMatch[0];
                        }
                        else
                        {
                            fraisDeplacement = 2000 * nbMatch[0] + 8400 * nbMatch[1];
                        }
                        nouvelleValeur -= fraisDeplacement;

                        //SALAIRE DU STAFF
                        int salaireAnnuelDuStaff = (int)(Math.Round(Staff_SVC.RechercherSalaireAnnuelDuStaff(ListeClubs[i], ListeClubs[i].IdEquipe == Partie_Memoire.Equipe_id) / 12d, 0));
                        nouvelleValeur -= salaireAnnuelDuStaff;

                        // On paie
                        if (Partie_Memoire.Equipe_id == ListeClubs[i].IdEquipe)
                        {
                            // On ajoute les transactions
                            addTransaction(ListeClubs[i].IdEquipe, (byte)8, Partie_Memoire.DateActuelle, -(fraisDeplacement), true);
                            // Each charge is written as a negative amount under its own type code.
                            // The DateTime overload skips zero amounts, so a club with no
                            // training-centre cost gets no record for it.
                            addTransaction(ListeClubs[i].IdEquipe, (byte)9, Partie_Memoire.DateActuelle, -(IT), true);
                            addTransaction(ListeClubs[i].IdEquipe, (byte)6, Partie_Memoire.DateActuelle, -(chargesStaff), true);
                            addTransaction(ListeClubs[i].IdEquipe, (byte)7, Partie_Memoire.DateActuelle, -(fonctionnementClub), true);
                            addTransaction(ListeClubs[i].IdEquipe, (byte)5, Partie_Memoire.DateActuelle, -(profProPercu), true);

                            // The monthly budget row stores the final nouvelleValeur, after all
                            // charges and after last month's unpaid invoices have been added.
                            Budgets_SVC.InsertionBudgetMensuel(ListeClubs[i].IdEquipe, Partie_Memoire.DateActuelle, nouvelleValeur);

                            // The salary notice with template 24 is sent only when totalSalaire is
                            // positive. The summary email with template 95 is always sent to the
                            // player's club.
                            if (totalSalaire > 0)
                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("MESSAGE_ADMIN"), Localisation.GetStringFromResources("TITRE_SALAIRE"), 24, 0, ListeClubs[i].IdEquipe);

                            // The eight amounts are passed in a fixed order: salaries, staff,
                            // administrative charges, operating costs, tax, travel, training
                            // centre and housing. The message template depends on this order.
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("MESSAGE_ADMIN"), Localisation.GetStringFromResources("SUJET_MESSAGE_95"), 95, 0, totalSalaire, salaireAnnuelDuStaff, chargesStaff, fonctionnementClub, IT, fraisDeplacement, profProPercu, totalLogement);
                        }

                        // The balance is saved for every club that reaches this point. It can go
                        // negative, because none of the steps above checks the sign.
                        budget.Budget_actuel = nouvelleValeur;
                        Budgets_SVC.MiseAJourDYNEquipeETDYNBudget(ListeClubs[i], budget);
                    }
                    catch (Exception ex)
                    {
                        // A failing club is logged under this method's name and skipped. Charges
                        // already computed for it are lost, but records already added for the
                        // player's club stay in the open transaction.
                        Monitoring.Exception(ex, "Banque_SVC > " + MethodInfoHelper.GetCurrentMethod("FaireBanque"));
                    }
                }
            }
            catch (Exception ex)
            {
                // This outer catch covers failures outside the per-club loop, such as the club
                // list lookup. The commit below still runs even when nothing was written.
                Monitoring.Exception(ex, "Banque_SVC > " + MethodInfoHelper.GetCurrentMethod("FaireBanque"));
            }

            // On commit la query
            Connexion_Bdd.CommiterTransaction(queryTransaction);
        }
        #endregion
        #region TRANSACTION
        /// <summary>
        /// addTransaction
        /// Crée une transaction pour un equipe
        /// </summary>
        public static void addTransaction(int id_equipe, byte type, byte jour, byte mois, short annee, int prix, bool fait, int complement = 0)
        {
            // Unlike the DateTime overload, this one writes the record even when prix is 0.
            Banque b = new Banque(id_equipe, type, prix, jour, mois, annee, fait, complement);
            Banque_DAO.addTransactionBancaire(b);
        }

        public static void addTransaction(int id_equipe, byte type, DateTime date, int prix, bool fait, int complement = 0)
        {
            // Zero amounts are skipped, so callers can pass every computed charge without checking
            // it first.
            if (prix != 0)
            {
                // The date is split into day, month and year bytes and a short, which is the form
                // the Banque constructor stores.
                Banque b = new Banque(id_equipe, type, prix, (byte)date.Day, (byte)date.Month, (short)date.Year, fait, complement);
                Banque_DAO.addTransactionBancaire(b);
            }
        }

        /// <summary>
        /// RechercherToutesLesTransactionsDUneEquipe
        /// Recherche toutes les transactions d'un equipe
        /// </summary>
        /// <param name="id_equipe">L'equipe</param>
        public static List<Banque> RechercherToutesLesTransactionsDUneEquipe(int id_equipe)
        {
            // These query methods pass their arguments straight to Banque_DAO, so filtering and
            // ordering are decided there.
            return Banque_DAO.RechercheToutesTransactionsBancairesByIdEquipe(id_equipe);
        }

        /// <summary>
        /// RechercheTransactionsBancairesMensuelByIdEquipe
        /// Recherche toutes les transactions d'un equipe pour un mois
        /// </summary>
        public static List<Banque> RechercheTransactionsBancairesMensuelByIdEquipe(int id_equipe, byte month, short annee)
        {
            return Banque_DAO.RechercheTransactionsBancairesMensuelByIdEquipe(id_equipe, month, annee);
        }
        /// <summary>
        /// This lookup takes a month but no year, unlike
        /// RechercheTransactionsBancairesMensuelByIdEquipe.
        /// </summary>
        public static List<Banque> RechercheTransactionsBancairesMensuelPositiveByIdEquipe(int id_equipe, byte month, bool isPositif)
        {
            return Banque_DAO.RechercheTransactionsBancairesMensuelPositiveByIdEquipe(id_equipe, month, isPositif);
        }
        /// <summary>
        /// The isPositif flag is passed to the DAO method whose name says "Positives", so that
        /// method handles both signs.
        /// </summary>
        public static List<Banque> RechercheToutesTransactionsBancairesPositivesOuNegatifByIdEquipe(int id_equipe, bool isPositif)
        {
            return Banque_DAO.RechercheToutesTransactionsBancairesPositivesByIdEquipe(id_equipe, isPositif);
        }
        /// <summary>
        /// Builds the display label for one transaction. For most named types, Complement holds the
        /// id of the related staff member, coach, player or match, and the label is built from that
        /// record.
        /// </summary>
        public static string RechercherLeNomDuType(Banque banque, bool inclureComplement = true)
        {
            string nomduType = string.Empty;

            // Type codes that are not listed here fall through to the default case, so new plain
            // types need only a resource string.
            switch (banque.Type)
            {
                // For the staff cases (19 to 24), the second argument of
                // RechercherMembreStaffParId differs per case, and the member's job title is
                // appended in brackets after the name.
                case 21:
                    MembreStaffEquipe assistCoach = Staff_SVC.RechercherMembreStaffParId(banque.Complement, 3);
                    nomduType = Localisation.GetStringFromResources("FINANCE_NOM") + " " + assistCoach.NomComplet + " (" + Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(assistCoach) + ")";
                    break;
                case 20:
                    MembreStaffEquipe auxMedic = Staff_SVC.RechercherMembreStaffParId(banque.Complement, 1);
                    nomduType = Localisation.GetStringFromResources("FINANCE_NOM") + " " + auxMedic.NomComplet + " (" + Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(auxMedic) + ")";
                    break;
                case 19:
                    MembreStaffEquipe auxSport = Staff_SVC.RechercherMembreStaffParId(banque.Complement, 2);
                    nomduType = Localisation.GetStringFromResources("FINANCE_NOM") + " " + auxSport.NomComplet + " (" + Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(auxSport) + ")";
                    break;
                case 22:
                    MembreStaffEquipe managGene = Staff_SVC.RechercherMembreStaffParId(banque.Complement, 10);
                    nomduType = Localisation.GetStringFromResources("FINANCE_NOM") + " " + managGene.NomComplet + " (" + Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(managGene) + ")";
                    break;
                case 23:
                    MembreStaffEquipe managMark = Staff_SVC.RechercherMembreStaffParId(banque.Complement, 11);
                    nomduType = Localisation.GetStringFromResources("FINANCE_NOM") + " " + managMark.NomComplet + " (" + Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(managMark) + ")";
                    break;
                case 24:
                    MembreStaffEquipe dgAdv = Staff_SVC.RechercherMembreStaffParId(banque.Complement, 12);
                    nomduType = Localisation.GetStringFromResources("FINANCE_NOM") + " " + dgAdv.NomComplet + " (" + Staff_SVC.RechercherLaFonctionDUnMembreDuStaff(dgAdv) + ")";
                    break;
                case 18:

                    // For type 18, Complement is a coach id, and the label is the finance prefix
                    // followed by the coach's full name.
                    Coach coach = Coachs_SVC.RechercherCoachParId(banque.Complement);
                    nomduType = Localisation.GetStringFromResources("FINANCE_NOM") + " " + coach.NomComplet;
                    break;

                case 3:
                    // Types 3, 33 and 34 all read Complement as a player id. They differ only in
                    // the resource label placed before the player's full name.
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(banque.Complement);
                    nomduType = Localisation.GetStringFromResources("FINANCE_NOM") + " " + joueur.EtatCivil.NomComplet;
                    break;

                case 30:
                    // Match-related types read Complement as a match id. When inclureComplement is
                    // true, they append the match date in the current culture's short format, the
                    // versus label and the away team's short name.
                    CalendrierMatch matchBoutique = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    nomduType = Localisation.GetStringFromResources("SALLE_ENTRETIEN_BOUTIQUES");
                    if (inclureComplement)
                        nomduType += ", " + matchBoutique.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(matchBoutique.EquipeAway).NomCourtEquipe;
                    break;

                case 28:
                    CalendrierMatch animBoutique = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    nomduType = Localisation.GetStringFromResources("FINANCE_COUT_ANIMATIONS");
                    if (inclureComplement)
                        nomduType += ", " + animBoutique.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(animBoutique.EquipeAway).NomCourtEquipe;
                    break;

                case 29:
                    CalendrierMatch matchEBu = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    nomduType = Localisation.GetStringFromResources("SALLE_ENTRETIEN_BUVETTES");
                    if (inclureComplement)
                        nomduType += ", " + matchEBu.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(matchEBu.EquipeAway).NomCourtEquipe;
                    break;

                case 13:
                    CalendrierMatch match = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    nomduType = Localisation.GetStringFromResources("SALLE_PLACE_VENDUE");
                    if (inclureComplement)
                        nomduType += ", " + match.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(match.EquipeAway).NomCourtEquipe;
                    break;

                case 26:
                    CalendrierMatch matchRBoutique = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    nomduType = Localisation.GetStringFromResources("FINANCE_RECETTES_BOUTIQUES");
                    if (inclureComplement)
                        nomduType += ", " + matchRBoutique.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(matchRBoutique.EquipeAway).NomCourtEquipe;
                    break;

                case 27:
                    CalendrierMatch matchBu = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    nomduType = Localisation.GetStringFromResources("FINANCE_RECETTES_BUVETTES");
                    if (inclureComplement)
                        nomduType += ", " + matchBu.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(matchBu.EquipeAway).NomCourtEquipe;
                    break;

                case 25:
                    CalendrierMatch matchImpl = Calendrier_SVC.RechercherMatchParId(banque.Complement);
                    nomduType = Localisation.GetStringFromResources("SALLE_ENTRETIEN_SALLE");
                    if (inclureComplement)
                        nomduType += ", " + matchImpl.DateDuMatch.ToString("d", CultureInfo.CurrentCulture) + " " + Localisation.GetStringFromResources("CALENDRIER_VERSUS") + " " + Equipes_SVC.RechercherEquipeParId(matchImpl.EquipeAway).NomCourtEquipe;
                    break;

                case 33:
                    Joueur j = Joueurs_SVC.RechercherJoueurParId(banque.Complement);
                    nomduType = Localisation.GetStringFromResources("LABEL_VOITURE") + " " + j.EtatCivil.NomComplet;
                    break;

                case 34:
                    Joueur j2 = Joueurs_SVC.RechercherJoueurParId(banque.Complement);
                    nomduType = Localisation.GetStringFromResources("LABEL_LOGEMENT") + " " + j2.EtatCivil.NomComplet;
                    break;


                default:
                    // Any other type is looked up by building a resource key, so type 9 reads the
                    // string "FINANCE_9".
                    nomduType = Localisation.GetStringFromResources("FINANCE_" + banque.Type);
                    break;
            }

            return nomduType;
        }
        #endregion
        #region OTHER
        /// <summary>
        /// A partir d'un id equipe et d'une date
        /// Modifie les transactions d'un mois non validées
        /// Renvoie le montant total des factures non encore payées à l'équipe
        /// </summary>
        public static int factureDuMoisPrecedentImpayé(int id_eq, byte mois, short annee)
        {
            int montantSommeFacture = 0;
            // Only transactions whose Fait flag is false are kept, even though the DAO query is
            // already the unpaid-transactions lookup for that month.
            List<Banque> transactions = Banque_DAO.RechercheTransactionsBancairesMensuelNonPayeeByIdEquipe(id_eq, mois, annee).Where(u => u.Fait == false).ToList();
            for (int i = 0; i < transactions.Count(); i++)
            {
                // Prix keeps its sign, so income adds to the total and costs reduce it.
                // FaireBanque adds this total straight onto the club's balance.
                montantSommeFacture += transactions[i].Prix;
            }
            // Validation runs after the sum is taken from the list already fetched. The returned
            // amount is therefore the total of the transactions found before this call.
            Banque_DAO.ValidationTransactionBancaireDuMoisByEquipe(id_eq, (byte)mois, annee);
            return montantSommeFacture;
        }
        #endregion
        #endregion
    }
}
