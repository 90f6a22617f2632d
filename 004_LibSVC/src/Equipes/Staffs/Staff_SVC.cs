/*
 * Manages each team's staff. A Staff object holds one assistant coach (Entraineur), one physical
 * trainer (Preparateur), one physio (KineObjet) and three scout slots, and each member carries a
 * team id, a monthly salary and a contract end date. Free members live in pools in Staffs_Memoire:
 * GenererHumainsPourLeStaff fills them, the recruitment pickers draw and remove from them, and
 * LibererMembreDuStaff puts members back. Changes are saved through Staff_DAO, and
 * UpdateObjetStaff or InsererObjetStaff also put the Staff back on the team cached by Equipes_SVC.
 * The code reads the current date, the shared Random and the player's team ids from
 * Partie_Memoire, and switches on a staff type code: 1 assistant, 2 trainer, 3 physio, 4 and 10 to
 * 12 scouts. Most methods that change state catch any exception and only log it through
 * Monitoring.
 */
using LibCONSTANTES.Equipes;
using LibCONSTANTES.Humains;
using LibDAO.Equipes.Staffs;
using LibDAO.Humains;
using LibDAO.Joueurs;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Geographie;
using LibMETIER.Humains;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes.Clubs;
using LibSVC.Geographie;
using LibSVC.Messageries;
using LibSVC.Scouting;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace LibSVC.Equipes.Staffs
{
    /// <summary>
    /// Static service with no instance state; everything it changes lives in Partie_Memoire,
    /// Staffs_Memoire, the team objects returned by Equipes_SVC and the database behind Staff_DAO.
    /// </summary>
    public class Staff_SVC
    {
        #region Attributs

        /// <summary>
        /// Prefix for the Monitoring labels; each catch block adds the current method name to it.
        /// </summary>
        private const string nomClasse = "Staff_SVC";

        /// <summary>
        /// Yearly cost of a physio per level, indexed 0 to 5. Index 0 means nobody is hired, and
        /// CreerLeStaffDUneEquipe climbs one index at a time while the budget allows. The monthly
        /// salary is this price divided by 12, so level 2 pays 50000 / 12 = 4166.
        /// </summary>
        private static int[] PrixKine = new int[6] { 0, 30000, 50000, 75000, 100000, 140000 };

        /// <summary>
        /// Same 0 to 5 level scale for physical trainers. Level 3 costs 90000 a year, which becomes
        /// a monthly salary of 7500.
        /// </summary>
        private static int[] PrixPreparateurPhysique = new int[6] { 0, 30000, 60000, 90000, 120000, 150000 };

        /// <summary>
        /// Scout price scale. Only the Scout1 slot is priced when a staff is created, and a failed
        /// raise on this table is what ends the creation loop early.
        /// </summary>
        private static int[] PrixScouts = new int[6] { 0, 30000, 55000, 90000, 120000, 150000 };

        private static int[] PrixMedecin = new int[6] { 0, 30000, 75000, 100000, 170000, 250000 };

        /// <summary>
        /// Assistant coach scale. Level 1 is the cheapest entry of all tables (24000 a year, 2000 a
        /// month), and the assistant is the first role the creation loop tries to afford on each
        /// round.
        /// </summary>
        private static int[] PrixEntraineurAdjoint = new int[6] { 0, 24000, 50000, 100000, 150000, 200000 };

        #endregion Attributs

        #region Service

        /// <summary>
        /// Permet de rechercher le salaire annuel du staff
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        public static double RechercherSalaireAnnuelDuStaff(Equipe equipe, bool ajouter_banque = false)
        {
            // Monthly salaries of the occupied slots are summed, and the total is annualised only
            // at the end. With an assistant at 2000 and a physio at 4166 the method returns 6166 *
            // 12 = 73992.
            double salaireAnnuelTotal = 0;

            // A team without a Staff object returns 0 and books no bank transaction.
            Staff objetStaff = equipe.StaffObjet;
            if (objetStaff != null)
            {
                // Each of the six slots is tested on its own, so empty slots add nothing and book
                // nothing.
                if (objetStaff.Entraineur != null)
                {
                    salaireAnnuelTotal += objetStaff.Entraineur.SalaireMensuel;
                    // When ajouter_banque is true, each member present also books a bank
                    // transaction for minus one monthly salary, dated today. Every role uses its
                    // own transaction code: 20, 19, 21, then 22 to 24 for the three scout slots.
                    if (ajouter_banque) Banque_SVC.addTransaction(equipe.IdEquipe, 20, Partie_Memoire.DateActuelle, -objetStaff.Entraineur.SalaireMensuel, true, objetStaff.Entraineur.Id);
                }
                if (objetStaff.Preparateur != null)
                {
                    salaireAnnuelTotal += objetStaff.Preparateur.SalaireMensuel;
                    if (ajouter_banque) Banque_SVC.addTransaction(equipe.IdEquipe, 19, Partie_Memoire.DateActuelle, -objetStaff.Preparateur.SalaireMensuel, true, objetStaff.Preparateur.Id);
                }
                if (objetStaff.KineObjet != null)
                {
                    salaireAnnuelTotal += objetStaff.KineObjet.SalaireMensuel;
                    if (ajouter_banque) Banque_SVC.addTransaction(equipe.IdEquipe, 21, Partie_Memoire.DateActuelle, -objetStaff.KineObjet.SalaireMensuel, true, objetStaff.KineObjet.Id);
                }
                if (objetStaff.Scout1 != null)
                {
                    salaireAnnuelTotal += objetStaff.Scout1.SalaireMensuel;
                    if (ajouter_banque) Banque_SVC.addTransaction(equipe.IdEquipe, 22, Partie_Memoire.DateActuelle, -objetStaff.Scout1.SalaireMensuel, true, objetStaff.Scout1.Id);
                }
                if (objetStaff.Scout2 != null)
                {
                    salaireAnnuelTotal += objetStaff.Scout2.SalaireMensuel;
                    if (ajouter_banque) Banque_SVC.addTransaction(equipe.IdEquipe, 23, Partie_Memoire.DateActuelle, -objetStaff.Scout2.SalaireMensuel, true, objetStaff.Scout2.Id);
                }
                if (objetStaff.Scout3 != null)
                {
                    salaireAnnuelTotal += objetStaff.Scout3.SalaireMensuel;
                    if (ajouter_banque) Banque_SVC.addTransaction(equipe.IdEquipe, 24, Partie_Memoire.DateActuelle, -objetStaff.Scout3.SalaireMensuel, true, objetStaff.Scout3.Id);
                }
            }

            // The bank bookings above cover a single month, while the returned figure covers
            // twelve. Every call with ajouter_banque set to true books one more month of payroll.
            salaireAnnuelTotal = salaireAnnuelTotal * 12;

            return salaireAnnuelTotal;
        }

        /// <summary>
        /// Draws an assistant coach at random from the free pool among those whose renommee lies
        /// within 10 of the wish, both bounds included.
        /// </summary>
        public static EntraineurAdjoint RechercherEntraineurAdjointLibreEnFonctionDeLaRenommeePourRecrutement(byte renommee_souhaitee)
        {
            // renommee_souhaitee is promoted to int before the subtraction, so a wish of 5 gives
            // the window -5 to 15 with no byte wrap-around. Sorting on a fresh Guid for each item
            // shuffles the matches before the first one is taken.
            EntraineurAdjoint entraineurAdjoint = Staffs_Memoire.ListeEntraineursAdjointsLibres
                .Where(u => u.Renommee >= renommee_souhaitee - 10 && u.Renommee <= renommee_souhaitee + 10)
                .OrderBy(u => Guid.NewGuid())
                .FirstOrDefault();

            // The chosen coach leaves the free pool at once, so a later call cannot hand out the
            // same person. The method returns null when nobody lies in the window, and the pool is
            // then left untouched.
            if (entraineurAdjoint != null) { Staffs_Memoire.RetirerEntraineurAdjointLibre(entraineurAdjoint); }

            return entraineurAdjoint;
        }

        /// <summary>
        /// Permet de rechercher le staff d'une équipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static Staff RechercherLeStaffDUneEquipe(int id_equipe)
        {
            Debug.WriteLine("Staff_SVC > RechercherLeStaffDUneEquipe");

            // Reads the staff from the database for the current game date instead of the
            // StaffObjet cached on the team.
            return Staff_DAO.RechercheObjetStaffByIdEquipe(id_equipe, Partie_Memoire.DateActuelle);
        }

        /// <summary>
        /// Permet de rechercher tous les objets Staff
        /// </summary>
        /// <returns></returns>
        public static List<Staff> RechercherTousLesObjetsStaffs()
        {
            Debug.WriteLine("Staff_SVC > RechercherTousLesObjetsStaffs");

            // The same date-bound database read, this time for the staffs of all teams.
            return Staff_DAO.RechercherTousLesObjetsStaffs(Partie_Memoire.DateActuelle);
        }

        public static MembreStaffEquipe RechercherMembreStaffParId(int id_staff, byte type_staff)
        {
            Debug.WriteLine("Staff_SVC > RechercherMembreStaffParId");

            MembreStaffEquipe membre = null;
            // Type codes: 1 assistant coach, 2 physical trainer, 3 physio, and 4, 10, 11 and 12
            // all mean a scout. The scout codes are the slot codes that FaireSignerUnMembreDuStaff
            // uses for Scout1 to Scout3.
            switch (type_staff)
            {
                //EntraineurAdjoint
                case 1:
                    membre = Staff_DAO.RechercherEntraineurAdjointParId(id_staff, Partie_Memoire.DateActuelle);
                    break;

                //Monitrice
                case 3:
                    membre = Staff_DAO.RechercherKineParId(id_staff, Partie_Memoire.DateActuelle);
                    break;

                //PreparateurPhysique
                case 2:
                    membre = Staff_DAO.RechercherPreparateurPhysiqueParId(id_staff, Partie_Memoire.DateActuelle);
                    break;

                //Scouts
                case 4:
                case 10:
                case 11:
                case 12:
                    // All four scout codes fetch by the same scout id, so the slot code does not
                    // change which scout is returned.
                    membre = Staff_DAO.RechercherScoutParId(id_staff, Partie_Memoire.DateActuelle);
                    break;

                // Any other code leaves membre null, so callers must expect a null result.
                default:
                    break;
            }

            return membre;
        }

        /// <summary>
        /// Permet de rechercher la fonction d'un membre du staff
        /// </summary>
        /// <param name="membre"></param>
        /// <returns></returns>
        public static string RechercherLaFonctionDUnMembreDuStaff(MembreStaffEquipe membre)
        {
            Debug.WriteLine("Staff_SVC > RechercherLaFonctionDUnMembreDuStaff");

            string fonction = string.Empty;
            // The resource key is the role prefix followed by a suffix that depends on sex and
            // comes from Design_SVC. membre must not be null, because its Sexe is read before the
            // switch.
            string suffix = Design.Design_SVC.RechercherStringSexe(membre.Sexe);
            string prefix = string.Empty;

            switch (membre.TypeStaff)
            {
                //EntraineurAdjoint
                case 1:
                    prefix = "STAFF_ENTRAINEUR";
                    break;
                //Monitrice
                case 3:
                    prefix = "STAFF_KINE";
                    break;
                //PreparateurPhysique
                case 2:
                    prefix = "STAFF_PREPARATEUR";
                    break;
                //Scouts
                case 4:
                case 10:
                case 11:
                case 12:
                    prefix = "TITRE_SCOUT";
                    break;

                // An unknown TypeStaff leaves prefix empty, and the localisation lookup then uses
                // the suffix alone as its key.
                default:
                    break;
            }

            fonction = LibLOCA.Localisation.GetStringFromResources(prefix + suffix);

            return fonction;
        }

        /// <summary>
        /// Permet de mettre à jour l'objet Staff
        /// </summary>
        /// <param name="staff"></param>
        public static void UpdateObjetStaff(Staff staff)
        {
            Debug.WriteLine("Staff_SVC > UpdateObjetStaff");

            //On remontre les scouts pour ne pas qu'il y ai de case vide
            if (staff.Scout1 == null && staff.Scout2 != null)
            {
                staff.Scout1 = staff.Scout2;
                staff.Scout2 = null;
            }
            // Three passes are enough to close every gap. With slots empty, empty, C, the first
            // pass does nothing, the second moves C to Scout2 and the third moves it to Scout1.
            // With empty, B, C, the first pass moves B up and the second moves C up.
            if (staff.Scout2 == null && staff.Scout3 != null)
            {
                staff.Scout2 = staff.Scout3;
                staff.Scout3 = null;
            }
            if (staff.Scout1 == null && staff.Scout2 != null)
            {
                staff.Scout1 = staff.Scout2;
                staff.Scout2 = null;
            }

            //On met à jour le staff en BDD
            Staff_DAO.UpdateObjetStaff(staff);
            // After the save, the same object is set on the team found by Id_equipe, so in-memory
            // reads see the compacted slots. The team must be found for this assignment to
            // succeed.
            Equipes_SVC.RechercherEquipeParId(staff.Id_equipe).StaffObjet = staff;
        }

        /// <summary>
        /// permet de creer le staff d'une equipe
        /// </summary>
        /// <param name="equipeClub"></param>
        public static void CreerLeStaffDUneEquipe(EquipeClub equipeClub)
        {
            Debug.WriteLine("Staff_SVC > CreerLeStaffDUneEquipe");

            try
            {
                // Only roles whose id on the staff is still 0 are planned and filled, so calling
                // this on a partly staffed team tops it up without replacing anyone.
                int id_equipe = equipeClub.IdEquipe;
                // creation_staff decides at the end between a first insert of the Staff row and an
                // update of the existing one.
                bool creation_staff = false;

                //Si le staff n'existe pas on le créé
                if (equipeClub.StaffObjet == null)
                {
                    creation_staff = true;
                    equipeClub.StaffObjet = new Staff(equipeClub.IdEquipe);
                }

                // creation_souhaitee becomes 1 to end the loop when the scout slot can no longer
                // be raised. compteur walks the roles 1 to 4 in turn.
                int creation_souhaitee = 0; //on commence à la première ligne
                int compteur = 1; //on va lancer la boucle à 1

                // These hold the level reached for each role, where 0 means nobody is hired. Each
                // is an index into its price table and never goes above 5.
                int scout1_renommee = 0;
                int entraineur_adjoint_renommee = 0;
                int preparateur_physique_renommee = 0;
                int kine_renommee = 0;

                //on va chercher l'enveloppe allouée pour le staff définie pour le club
                double enveloppe = (12 + Partie_Memoire.random.Next(-2, 2)) * equipeClub.MasseSalariale / 100;

                //si on est en sélection on prend l'enveloppe de la division
                if (equipeClub.CategorieAgeCalendrier != 0)
                {
                    // National or age-category teams get the whole MasseSalariale as their staff
                    // budget, not a share of it.
                    enveloppe = equipeClub.MasseSalariale;
                }

                //on converti l'enveloppe en Long petite précision inutile
                Int64 enveloppe_staff = Convert.ToInt64(Math.Round(enveloppe, 0));

                // The budget drawn above is 10 to 13 percent of MasseSalariale, because
                // Random.Next(-2, 2) returns -2 to 1. With a MasseSalariale of 1000000 and a draw
                // of -2, it comes to 100000. total_depenses tracks the cost of the planned levels
                // against that budget.
                int total_depenses = 0;

                // There are at most 20 turns, which is five full rounds over the four roles, one
                // per price level. When the staff already has a Scout1, creation_souhaitee is
                // never set and all 20 turns run.
                for (int i = 0; creation_souhaitee == 0 && i < 20; i++)
                {
                    //Si on a dépassé les 4 : on repart au début
                    if (compteur > 4)
                    {
                        // Wraps compteur from 5 back to 1, so the roles repeat in the order
                        // assistant, trainer, physio, scout.
                        compteur -= 4;
                    }

                    switch (compteur)
                    {
                        // On traite les entraineurs adjoints
                        case 1:
                            // A role that already has a member keeps it, and its turn is spent
                            // doing nothing.
                            if (equipeClub.StaffObjet.IdEntraineurAdjoint == 0)
                            {
                                // A role rises one level only if the price of the next level still
                                // fits. total_depenses adds the full price of each new level, so a
                                // role raised to level 2 has used its level-1 and level-2 prices
                                // together.
                                if (entraineur_adjoint_renommee < 5 && PrixEntraineurAdjoint[entraineur_adjoint_renommee + 1] + total_depenses <= enveloppe_staff)
                                {
                                    entraineur_adjoint_renommee += 1;
                                    total_depenses += PrixEntraineurAdjoint[entraineur_adjoint_renommee];
                                }
                            }
                            break;

                        // On traite les preparateurs physiques
                        case 2:
                            // The physical trainer follows the same one-step rule against
                            // PrixPreparateurPhysique.
                            if (equipeClub.StaffObjet.IdPreparateur == 0)
                            {
                                if (preparateur_physique_renommee < 5 && PrixPreparateurPhysique[preparateur_physique_renommee + 1] + total_depenses <= enveloppe_staff)
                                {
                                    preparateur_physique_renommee += 1;
                                    total_depenses += PrixPreparateurPhysique[preparateur_physique_renommee];
                                }
                            }
                            break;

                        // On traite les kines
                        case 3:
                            // The physio follows the same one-step rule against PrixKine.
                            if (equipeClub.StaffObjet.IdKine == 0)
                            {
                                if (kine_renommee < 5 && PrixKine[kine_renommee + 1] + total_depenses <= enveloppe_staff)
                                {
                                    kine_renommee += 1;
                                    total_depenses += PrixKine[kine_renommee];
                                }
                            }
                            break;

                        // On traite les scouts
                        case 4:
                            // Trace with a budget of 100000: the assistant takes level 1 (24000),
                            // the trainer level 1 (total 54000) and the physio level 1 (total
                            // 84000). The scout then needs 30000 more, 114000 exceeds the budget,
                            // and the loop stops with no scout planned.
                            if (equipeClub.StaffObjet.IdScout1 == 0 && scout1_renommee < 5 && PrixScouts[scout1_renommee + 1] + total_depenses <= enveloppe_staff)
                            {
                                scout1_renommee += 1;
                                total_depenses += PrixScouts[scout1_renommee];
                            }
                            else if (equipeClub.StaffObjet.IdScout1 == 0)
                            {
                                // The loop ends on the first scout turn that cannot rise, even
                                // when other roles could still afford another level.
                                creation_souhaitee = 1; //on arrête la boucle
                            }
                            break;

                        default:
                            break;
                    }
                    compteur += 1;
                }

                //Si le scout1 est >0 on en fait un scout car les autres scouts son faits en 2 temsp et à des moments différents
                if (scout1_renommee > 0)
                {
                    // The level is turned into a target renommee by Staff_CONSTANTES, and a free
                    // scout within 10 of it is taken from the pool. When none exists, the slot is
                    // set to null.
                    equipeClub.StaffObjet.Scout1 = RechercherScoutLibreEnFonctionDeLaRenommeePourRecrutement(Staff_CONSTANTES.RechercherRenomeeEnFonctionNiveau(scout1_renommee));
                    if (equipeClub.StaffObjet.Scout1 != null)
                    {
                        equipeClub.StaffObjet.Scout1.EquipeId = equipeClub.IdEquipe;
                        // Random.Next(1, 3) returns 1 or 2, so contracts last one or two years
                        // from the current game date.
                        equipeClub.StaffObjet.Scout1.DateFinContrat = Partie_Memoire.DateActuelle.AddYears(Partie_Memoire.random.Next(1, 3));
                        // This is integer division, so a level-2 scout earns 55000 / 12 = 4583 a
                        // month.
                        equipeClub.StaffObjet.Scout1.SalaireMensuel = PrixScouts[scout1_renommee] / 12;

                        // The member row is saved with its team id and salary before the Staff row
                        // is inserted or updated below.
                        Staff_DAO.UpdateScoutEquipe(equipeClub.StaffObjet.Scout1);
                    }
                }

                //Si l'entraineurAdjoint est >0 on en fait un entraineurAdjoint car les autres entraineurAdjoints son faits en 2 temsp et à des moments différents
                if (entraineur_adjoint_renommee > 0)
                {
                    // The assistant coach is hired the same way. If no free coach is in range,
                    // Entraineur is set to null.
                    equipeClub.StaffObjet.Entraineur = RechercherEntraineurAdjointLibreEnFonctionDeLaRenommeePourRecrutement(Staff_CONSTANTES.RechercherRenomeeEnFonctionNiveau(entraineur_adjoint_renommee));
                    if (equipeClub.StaffObjet.Entraineur != null)
                    {
                        equipeClub.StaffObjet.Entraineur.EquipeId = equipeClub.IdEquipe;
                        equipeClub.StaffObjet.Entraineur.DateFinContrat = Partie_Memoire.DateActuelle.AddYears(Partie_Memoire.random.Next(1, 3));
                        // Level 1 gives 24000 / 12 = 2000 a month.
                        equipeClub.StaffObjet.Entraineur.SalaireMensuel = PrixEntraineurAdjoint[entraineur_adjoint_renommee] / 12;

                        Staff_DAO.UpdateEntraineurAdjointEquipe(equipeClub.StaffObjet.Entraineur);
                    }
                }

                //Si le preparateur_physique_renommee est >0 on en fait un preparateur_physique_renommee car les autres preparateurs_physique_renommee son faits en 2 temsp et à des moments différents
                if (preparateur_physique_renommee > 0)
                {
                    // The physical trainer is hired the same way, with the same null result when
                    // nobody is free in range.
                    equipeClub.StaffObjet.Preparateur = RechercherPreparateurPhysiqueLibreEnFonctionDeLaRenommeePourRecrutement(Staff_CONSTANTES.RechercherRenomeeEnFonctionNiveau(preparateur_physique_renommee));
                    if (equipeClub.StaffObjet.Preparateur != null)
                    {
                        equipeClub.StaffObjet.Preparateur.EquipeId = equipeClub.IdEquipe;
                        equipeClub.StaffObjet.Preparateur.DateFinContrat = Partie_Memoire.DateActuelle.AddYears(Partie_Memoire.random.Next(1, 3));
                        // Level 1 gives 30000 / 12 = 2500 a month.
                        equipeClub.StaffObjet.Preparateur.SalaireMensuel = PrixPreparateurPhysique[preparateur_physique_renommee] / 12;

                        Staff_DAO.UpdatePreparateurPhysiqueEquipe(equipeClub.StaffObjet.Preparateur);
                    }
                }

                //Si le kine_renommee est >0 on en fait un kine_renommee car les autres kines_renommees son faits en 2 temsp et à des moments différents
                if (kine_renommee > 0)
                {
                    // The physio comes last, drawn from the physio pool with the same ±10 window.
                    equipeClub.StaffObjet.KineObjet = RechercherKineLibreEnFonctionDeLaRenommeePourRecrutement(Staff_CONSTANTES.RechercherRenomeeEnFonctionNiveau(kine_renommee));
                    if (equipeClub.StaffObjet.KineObjet != null)
                    {
                        equipeClub.StaffObjet.KineObjet.EquipeId = equipeClub.IdEquipe;
                        equipeClub.StaffObjet.KineObjet.DateFinContrat = Partie_Memoire.DateActuelle.AddYears(Partie_Memoire.random.Next(1, 3));
                        // Level 4 gives 100000 / 12 = 8333 a month.
                        equipeClub.StaffObjet.KineObjet.SalaireMensuel = PrixKine[kine_renommee] / 12;

                        Staff_DAO.UpdateKineEquipe(equipeClub.StaffObjet.KineObjet);
                    }
                }

                //Si c'est une création de staff on insére en première fois
                if (creation_staff)
                {
                    // A new Staff is inserted and attached to the team.
                    InsererObjetStaff(equipeClub.StaffObjet);
                }
                else
                {
                    // An existing Staff goes through UpdateObjetStaff, which also compacts the
                    // scouts and refreshes the team cache.
                    Staff_SVC.UpdateObjetStaff(equipeClub.StaffObjet);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and not rethrown, and members already saved above are not
                // rolled back.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet d'insérer un objet Staff
        /// </summary>
        /// <param name="staff"></param>
        private static void InsererObjetStaff(Staff staff)
        {
            Debug.WriteLine("Staff_SVC > InsererObjetStaff");

            // Writes the Staff row first, then sets the object on the team found by Id_equipe.
            // Within this class, only CreerLeStaffDUneEquipe calls it.
            Staff_DAO.InsererObjetStaff(staff);
            Equipes_SVC.RechercherEquipeParId(staff.Id_equipe).StaffObjet = staff;
        }

        /// <summary>
        /// Permet de renouveler le staff
        /// </summary>
        public static void RenouvelerStaff()
        {
            Debug.WriteLine("Staff_SVC > RenouvelerStaff");

            Random random = Partie_Memoire.random;
            try
            {
                // On récupére la liste des équipes en sélection et père
                List<EquipeClub> listEquipes = EquipesClubs_SVC.RechercherToutesLesEquipes(100, true, true);
                //On retire notre équipe de cette liste
                listEquipes.RemoveAll(u => u.IdEquipe == Partie_Memoire.Equipe_id);

                // On traite chaque club présent dans la liste
                for (int i = 0; i < listEquipes.Count; i++)
                {
                    // Each listed team, with the player's own team removed by the RemoveAll above,
                    // gets one extra year on every staff contract.
                    RenouvelerTousLesMembresDuStaff(listEquipes[i]);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Collects the members whose contract ends within nombre_jours days and sends one message,
        /// code 5017, about all of them to the staff's team.
        /// </summary>
        public static void EnvoyerUnMessagePourLesMembresDuStaffQuiArriventEnFinDeContrat(Staff staff, int nombre_jours)
        {
            Debug.WriteLine("Staff_SVC > EnvoyerUnMessagePourLesMembresDuStaffQuiArriventEnFinDeContrat");

            try
            {
                if (staff != null)
                {
                    // liste has the form id-type joined by semicolons, for example 12-1;40-10 for
                    // an assistant coach and the first scout. Each id comes from the role's own id
                    // property.
                    string liste = string.Empty;
                    int total_staff = 0;
                    double moyenne_jours = 0;
                    if (staff.Entraineur != null)
                    {
                        // TotalDays is fractional, and moyenne_jours always equals jours at this
                        // point. A member therefore qualifies when 0 < jours <= nombre_jours: with
                        // nombre_jours at 30, a contract ending in 12 days counts and one already
                        // past does not.
                        double jours = (staff.Entraineur.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays;
                        moyenne_jours = jours;
                        if (jours <= nombre_jours && moyenne_jours > 0)
                        {
                            liste += (total_staff > 0 ? ";" : "") + staff.Entraineur.IdCoach + "-" + staff.Entraineur.TypeStaff;
                            total_staff++;
                        }
                    }
                    if (staff.Preparateur != null)
                    {
                        double jours = (staff.Preparateur.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays;
                        moyenne_jours = jours;
                        if (jours <= nombre_jours && moyenne_jours > 0)
                        {
                            liste += (total_staff > 0 ? ";" : "") + staff.Preparateur.IdPreparateur + "-" + staff.Preparateur.TypeStaff;
                            total_staff++;
                        }
                    }
                    if (staff.KineObjet != null)
                    {
                        double jours = (staff.KineObjet.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays;
                        moyenne_jours = jours;
                        if (jours <= nombre_jours && moyenne_jours > 0)
                        {
                            liste += (total_staff > 0 ? ";" : "") + staff.KineObjet.IdKine + "-" + staff.KineObjet.TypeStaff;
                            total_staff++;
                        }
                    }
                    if (staff.Scout1 != null)
                    {
                        double jours = (staff.Scout1.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays;
                        moyenne_jours = jours;
                        if (jours <= nombre_jours && moyenne_jours > 0)
                        {
                            liste += (total_staff > 0 ? ";" : "") + staff.Scout1.IdScout + "-" + staff.Scout1.TypeStaff;
                            total_staff++;
                        }
                    }
                    if (staff.Scout2 != null)
                    {
                        double jours = (staff.Scout2.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays;
                        moyenne_jours = jours;
                        if (jours <= nombre_jours && moyenne_jours > 0)
                        {
                            liste += (total_staff > 0 ? ";" : "") + staff.Scout2.IdScout + "-" + staff.Scout2.TypeStaff;
                            total_staff++;
                        }
                    }
                    if (staff.Scout3 != null)
                    {
                        double jours = (staff.Scout3.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays;
                        moyenne_jours = jours;
                        if (jours <= nombre_jours && moyenne_jours > 0)
                        {
                            liste += (total_staff > 0 ? ";" : "") + staff.Scout3.IdScout + "-" + staff.Scout3.TypeStaff;
                            total_staff++;
                        }
                    }

                    // Nothing is sent when no member qualifies. nombre_jours goes into the
                    // message, and the recipient is the team in staff.Id_equipe.
                    if (total_staff > 0)
                    {
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT"), LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_5017"), 5017, liste, staff.Id_equipe, nombre_jours, 0, 0, 0, 0, 0, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Pushes each present member's contract end one year past its current end, not past today,
        /// and saves each member. The Staff row is not rewritten, because no slot changes.
        /// </summary>
        private static void RenouvelerTousLesMembresDuStaff(EquipeClub equipe)
        {
            Debug.WriteLine("Staff_SVC > RenouvelerTousLesMembresDuStaff");

            try
            {
                // Teams without a Staff object are skipped.
                if (equipe.StaffObjet != null)
                {
                    if (equipe.StaffObjet.Entraineur != null)
                    {
                        // AddYears on the stored end keeps the same day and month.
                        equipe.StaffObjet.Entraineur.DateFinContrat = equipe.StaffObjet.Entraineur.DateFinContrat.AddYears(1);
                        UpdateEntraineurAdjointEquipe(equipe.StaffObjet.Entraineur);
                    }
                    if (equipe.StaffObjet.Preparateur != null)
                    {
                        equipe.StaffObjet.Preparateur.DateFinContrat = equipe.StaffObjet.Preparateur.DateFinContrat.AddYears(1);
                        UpdatePreparateurPhysiqueEquipe(equipe.StaffObjet.Preparateur);
                    }
                    if (equipe.StaffObjet.KineObjet != null)
                    {
                        equipe.StaffObjet.KineObjet.DateFinContrat = equipe.StaffObjet.KineObjet.DateFinContrat.AddYears(1);
                        UpdateKineEquipe(equipe.StaffObjet.KineObjet);
                    }
                    if (equipe.StaffObjet.Scout1 != null)
                    {
                        equipe.StaffObjet.Scout1.DateFinContrat = equipe.StaffObjet.Scout1.DateFinContrat.AddYears(1);
                        UpdateScoutEquipe(equipe.StaffObjet.Scout1);
                    }
                    if (equipe.StaffObjet.Scout2 != null)
                    {
                        equipe.StaffObjet.Scout2.DateFinContrat = equipe.StaffObjet.Scout2.DateFinContrat.AddYears(1);
                        UpdateScoutEquipe(equipe.StaffObjet.Scout2);
                    }
                    if (equipe.StaffObjet.Scout3 != null)
                    {
                        equipe.StaffObjet.Scout3.DateFinContrat = equipe.StaffObjet.Scout3.DateFinContrat.AddYears(1);
                        UpdateScoutEquipe(equipe.StaffObjet.Scout3);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Puts a member on the team given by its EquipeId, which the caller must set before the
        /// call. Both the member row and the Staff are saved.
        /// </summary>
        public static void FaireSignerUnMembreDuStaff(MembreStaffEquipe membreStaffEquipe, byte type_staff)
        {
            Debug.WriteLine("Staff_SVC > FaireSignerUnMembreDuStaff");

            try
            {
                // The team is found through the member's EquipeId, not through a parameter.
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(membreStaffEquipe.EquipeId);

                // type_staff must match the runtime class of membreStaffEquipe, or the cast throws
                // and the catch only logs it. Scouts are placed by slot code 10, 11 or 12. Code 4
                // places no one, but UpdateObjetStaff still runs.
                switch (type_staff)
                {
                    //EntraineurAdjoint
                    case 1:
                        equipe.StaffObjet.Entraineur = (EntraineurAdjoint)membreStaffEquipe;
                        Staff_DAO.UpdateEntraineurAdjointEquipe((EntraineurAdjoint)membreStaffEquipe);
                        break;

                    //Monitrice
                    case 3:
                        equipe.StaffObjet.KineObjet = (Kine)membreStaffEquipe;
                        Staff_DAO.UpdateKineEquipe((Kine)membreStaffEquipe);
                        break;

                    //PreparateurPhysique
                    case 2:
                        equipe.StaffObjet.Preparateur = (PreparateurPhysique)membreStaffEquipe;
                        Staff_DAO.UpdatePreparateurPhysiqueEquipe((PreparateurPhysique)membreStaffEquipe);
                        break;

                    //Scouts
                    case 10:
                        equipe.StaffObjet.Scout1 = (Scout)membreStaffEquipe;
                        Staff_DAO.UpdateScoutEquipe((Scout)membreStaffEquipe);
                        break;

                    case 11:
                        equipe.StaffObjet.Scout2 = (Scout)membreStaffEquipe;
                        Staff_DAO.UpdateScoutEquipe((Scout)membreStaffEquipe);
                        break;

                    case 12:
                        equipe.StaffObjet.Scout3 = (Scout)membreStaffEquipe;
                        Staff_DAO.UpdateScoutEquipe((Scout)membreStaffEquipe);
                        break;

                    default:
                        break;
                }
                // Scout compaction runs here, so signing into code 12 while Scout1 and Scout2 are
                // empty ends up in Scout1.
                UpdateObjetStaff(equipe.StaffObjet);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Releases every member whose contract end falls on or before the current game date.
        /// </summary>
        public static void VerifierLaFinDeContratDesMembresDuStaff(Equipe equipe)
        {
            Debug.WriteLine("Staff_SVC > VerifierLaFinDeContratDesMembresDuStaff");

            try
            {
                if (equipe.StaffObjet != null)
                {
                    // modif counts the releases, so the Staff row is rewritten only when at least
                    // one slot was emptied.
                    int modif = 0;

                    if (equipe.StaffObjet.Entraineur != null && equipe.StaffObjet.Entraineur.DateFinContrat <= Partie_Memoire.DateActuelle)
                    {
                        // LibererMembreDuStaff must run before the slot is cleared. It reads the
                        // member's EquipeId to decide on the message, then resets it to 0.
                        LibererMembreDuStaff(equipe.StaffObjet.Entraineur);
                        equipe.StaffObjet.Entraineur = null;
                        modif += 1;
                    }
                    if (equipe.StaffObjet.Preparateur != null && equipe.StaffObjet.Preparateur.DateFinContrat <= Partie_Memoire.DateActuelle)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Preparateur);
                        equipe.StaffObjet.Preparateur = null;
                        modif += 1;
                    }
                    if (equipe.StaffObjet.KineObjet != null && equipe.StaffObjet.KineObjet.DateFinContrat <= Partie_Memoire.DateActuelle)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.KineObjet);
                        equipe.StaffObjet.KineObjet = null;
                        modif += 1;
                    }
                    if (equipe.StaffObjet.Scout1 != null && equipe.StaffObjet.Scout1.DateFinContrat <= Partie_Memoire.DateActuelle)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Scout1);
                        equipe.StaffObjet.Scout1 = null;
                        modif += 1;
                    }
                    if (equipe.StaffObjet.Scout2 != null && equipe.StaffObjet.Scout2.DateFinContrat <= Partie_Memoire.DateActuelle)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Scout2);
                        equipe.StaffObjet.Scout2 = null;
                        modif += 1;
                    }
                    if (equipe.StaffObjet.Scout3 != null && equipe.StaffObjet.Scout3.DateFinContrat <= Partie_Memoire.DateActuelle)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Scout3);
                        equipe.StaffObjet.Scout3 = null;
                        modif += 1;
                    }

                    //Si on a une modification dans le staff on ajuste
                    if (modif > 0)
                    {
                        // Rewriting the Staff also compacts the remaining scouts, so with an
                        // expired Scout1, Scout2 moves up.
                        Staff_SVC.UpdateObjetStaff(equipe.StaffObjet);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Detaches a member from its team, saves it and returns it to the matching free pool. When
        /// is_fin_contrat is true and the former team is the player's club or national team, it
        /// also sends message 5016.
        /// </summary>
        public static void LibererMembreDuStaff(MembreStaffEquipe membreStaff, bool is_fin_contrat = true)
        {
            Debug.WriteLine("Staff_SVC > LibererMembreDuStaff");

            try
            {
                // The team id is kept before the reset, because the notification test below needs
                // the former team.
                int id_equipe = membreStaff.EquipeId;
                // While in the pool, a freed member carries team 0 and a salary of 0.
                membreStaff.EquipeId = 0;
                membreStaff.SalaireMensuel = 0;

                // The switch casts by TypeStaff, so the object's runtime class must match its
                // code. An unknown code skips the save and the pooling, but the message below can
                // still go out.
                switch (membreStaff.TypeStaff)
                {
                    //EntraineurAdjoint
                    case 1:
                        Staff_DAO.UpdateEntraineurAdjointEquipe((EntraineurAdjoint)membreStaff);
                        // Returning the coach to the free pool makes it available to
                        // RechercherEntraineurAdjointLibreEnFonctionDeLaRenommeePourRecrutement
                        // again.
                        Staffs_Memoire.AjouterEntraineurAdjointLibre((EntraineurAdjoint)membreStaff);
                        break;

                    //Monitrice
                    case 3:
                        Staff_DAO.UpdateKineEquipe((Kine)membreStaff);
                        Staffs_Memoire.AjouterKineLibre((Kine)membreStaff);
                        break;

                    //PreparateurPhysique
                    case 2:
                        Staff_DAO.UpdatePreparateurPhysiqueEquipe((PreparateurPhysique)membreStaff);
                        Staffs_Memoire.AjouterPreparateurPhysiqueLibre((PreparateurPhysique)membreStaff);
                        break;

                    //Scouts
                    case 4:
                    case 10:
                    case 11:
                    case 12:
                        Staff_DAO.UpdateScoutEquipe((Scout)membreStaff);
                        Staffs_Memoire.AjouterScoutLibre((Scout)membreStaff);
                        // A freed scout also ends its current scouting work through Scouting_SVC,
                        // after being saved and pooled.
                        Scouting_SVC.TerminerLesTravauxDUnScout((Scout)membreStaff);
                        break;

                    default:
                        break;
                }

                //Si on libère un staff de notre équipe ou de notre équipe nationale, on le prévient
                if (is_fin_contrat)
                {
                    // Only the player's club or national team is notified, and passing
                    // is_fin_contrat as false silences the message for both.
                    if (id_equipe == Partie_Memoire.Equipe_id || id_equipe == Partie_Memoire.EquipeNationaleId)
                    {
                        string suffix = Design.Design_SVC.RechercherStringSexe(membreStaff.Sexe);
                        // The subject is the 5016 title for the member's sex, with #s1 replaced by
                        // the full name. The member's id and type code are passed as message
                        // parameters.
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT"), LibLOCA.Localisation.GetStringFromResources("TITRE_MESSAGE_5016" + suffix).Replace("#s1", membreStaff.NomComplet), 5016, 0, membreStaff.Id, membreStaff.TypeStaff, 0, 0, 0, 0, 0, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Works like the contract-end check without the date test. Every present member is
        /// released with is_fin_contrat left at true, so the player's teams get one message per
        /// member.
        /// </summary>
        public static void LibererTousLesMembresDuStaff(Equipe equipe)
        {
            Debug.WriteLine("Staff_SVC > LibererTousLesMembresDuStaff");

            try
            {
                if (equipe.StaffObjet != null)
                {
                    int modif = 0;

                    if (equipe.StaffObjet.Entraineur != null)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Entraineur);
                        equipe.StaffObjet.Entraineur = null;
                        modif += 1;
                    }
                    if (equipe.StaffObjet.Preparateur != null)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Preparateur);
                        equipe.StaffObjet.Preparateur = null;
                        modif += 1;
                    }
                    if (equipe.StaffObjet.KineObjet != null)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.KineObjet);
                        equipe.StaffObjet.KineObjet = null;
                        modif += 1;
                    }
                    if (equipe.StaffObjet.Scout1 != null)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Scout1);
                        equipe.StaffObjet.Scout1 = null;
                        modif += 1;
                    }
                    if (equipe.StaffObjet.Scout2 != null)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Scout2);
                        equipe.StaffObjet.Scout2 = null;
                        modif += 1;
                    }
                    if (equipe.StaffObjet.Scout3 != null)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Scout3);
                        equipe.StaffObjet.Scout3 = null;
                        modif += 1;
                    }

                    //Si on a une modification dans le staff on ajuste
                    if (modif > 0)
                    {
                        // The final UpdateObjetStaff saves a Staff with every slot cleared and
                        // sets it back on the team.
                        Staff_SVC.UpdateObjetStaff(equipe.StaffObjet);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet de calculer l'efficacité du staff
        /// </summary>
        /// <param name="typeStaff"></param>
        /// <param name="staff"></param>
        /// <returns></returns>
        public static float EvaluerNiveauEfficaciteStaff(int typeStaff, Staff staff)
        {
            Debug.WriteLine("Staff_SVC > EvaluerNiveauEfficaciteStaff");

            // renommee stays 0 for an empty slot or for any type other than 1, 2 or 3, which keeps
            // the neutral multiplier of 1. staff itself must not be null for types 1 to 3.
            float renommee = 0;
            float efficacite = 1;
            //On fait une case pour chaque type de staff
            switch (typeStaff)
            {
                //EntraineurAdjoint
                case 1:
                    // The assistant's renommee is used as is. A value of 0 here counts the same as
                    // having nobody.
                    renommee = staff.Entraineur == null ? 0 : staff.Entraineur.Renommee;
                    break;

                // Kine
                case 3:
                    renommee = staff.KineObjet == null ? 0 : staff.KineObjet.Renommee;
                    break;

                //PreparateurPhysique
                case 2:
                    renommee = staff.Preparateur == null ? 0 : staff.Preparateur.Renommee;
                    break;

                default:
                    break;
            }
            //Si on a un staff compétent on a un bonus sinon on aura rien !!!
            if (renommee > 0)
            {
                //Plus le staff est affûté et plus le bonus sera gros
                if (renommee <= 20)
                {
                    // Bands: up to 20 gives 1.02, up to 40 gives 1.05, up to 60 gives 1.08, up to
                    // 80 gives 1.11, and above that 1.15. A renommee of 45 falls in the third band
                    // and returns 1.08.
                    efficacite = 1.02f;
                }
                else if (renommee <= 40)
                {
                    efficacite = 1.05f;
                }
                else if (renommee <= 60)
                {
                    efficacite = 1.08f;
                }
                else if (renommee <= 80)
                {
                    efficacite = 1.11f;
                }
                else
                {
                    efficacite = 1.15f;
                }
            }

            return efficacite;
        }

        #endregion Service

        #region Scouts

        /// <summary>
        /// Returns the pool held in Staffs_Memoire without filtering; the recruitment pickers
        /// remove entries from this same pool.
        /// </summary>
        public static List<Scout> RechercherTousLesScoutsLibres()
        {
            Debug.WriteLine("Staff_SVC > RechercherTousLesScoutsLibres");

            return Staffs_Memoire.ListeScoutsLibres;
        }

        /// <summary>
        /// Permet de rechercher un scout libre en fonction de la renommée pour un recrutement
        /// </summary>
        /// <param name="renommee_souhaitee"></param>
        /// <returns></returns>
        public static Scout RechercherScoutLibreEnFonctionDeLaRenommeePourRecrutement(byte renommee_souhaitee)
        {
            // Uses the same ±10 random pick as for assistant coaches. A wish of 50 accepts a
            // renommee from 40 to 60 inclusive.
            Scout scout = Staffs_Memoire.ListeScoutsLibres
                .Where(u => u.Renommee >= renommee_souhaitee - 10 && u.Renommee <= renommee_souhaitee + 10)
                .OrderBy(u => Guid.NewGuid())
                .FirstOrDefault();

            // Taking the scout out of the pool keeps two teams from recruiting the same person.
            if (scout != null) { Staffs_Memoire.RetirerScoutLibre(scout); }

            return scout;
        }

        /// <summary>
        /// Permet de rechercher un scout par son id scout
        /// </summary>
        /// <param name="id_scout"></param>
        /// <returns></returns>
        public static Scout RechercherScoutParId(int id_scout)
        {
            Debug.WriteLine("Staff_SVC > RechercherScoutParId");

            // Reads the scout from the database for the current game date, not from the pool.
            return Staff_DAO.RechercherScoutParId(id_scout, Partie_Memoire.DateActuelle);
        }

        public static void UpdateScoutEquipe(Scout scout)
        {
            Debug.WriteLine("Staff_SVC > UpdateScoutEquipe");

            // A thin wrapper; RenouvelerTousLesMembresDuStaff saves through these wrappers, while
            // most other methods call Staff_DAO directly.
            Staff_DAO.UpdateScoutEquipe(scout);
        }

        #endregion Scouts

        #region Entraineurs adjoints

        /// <summary>
        /// Permet de rechercher tous les entraineurs adjoints libres
        /// </summary>
        /// <returns></returns>
        public static List<EntraineurAdjoint> RechercherTousLesEntraineursAdjointsLibres()
        {
            Debug.WriteLine("Staff_SVC > RechercherTousLesEntraineursAdjointsLibres");

            // Returns the free assistant coach pool from Staffs_Memoire without filtering.
            return Staffs_Memoire.ListeEntraineursAdjointsLibres;
        }

        public static void UpdateEntraineurAdjointEquipe(EntraineurAdjoint entraineurAdjoint)
        {
            Debug.WriteLine("Staff_SVC > UpdateEntraineurAdjointEquipe");

            Staff_DAO.UpdateEntraineurAdjointEquipe(entraineurAdjoint);
        }

        #endregion Entraineurs adjoints

        #region Kines

        /// <summary>
        /// Permet de rechercher un kine libre en fonction de la renommée pour un recrutement
        /// </summary>
        /// <param name="renommee_souhaitee"></param>
        /// <returns></returns>
        public static Kine RechercherKineLibreEnFonctionDeLaRenommeePourRecrutement(byte renommee_souhaitee)
        {
            // Picks a physio with the same ±10 shuffled filter, so a wish of 95 accepts a renommee
            // from 85 to 105.
            Kine kine = Staffs_Memoire.ListeKinesLibres
                .Where(u => u.Renommee >= renommee_souhaitee - 10 && u.Renommee <= renommee_souhaitee + 10)
                .OrderBy(u => Guid.NewGuid())
                .FirstOrDefault();

            // The chosen physio leaves the pool, and null comes back when no physio is in range.
            if (kine != null) { Staffs_Memoire.RetirerKineLibre(kine); }

            return kine;
        }

        /// <summary>
        /// Permet de rechercher tous les kines libres
        /// </summary>
        /// <returns></returns>
        public static List<Kine> RechercherTousLesKinesLibres()
        {
            Debug.WriteLine("Staff_SVC > fetchAllFreeKine");

            return Staffs_Memoire.ListeKinesLibres;
        }

        public static void UpdateKineEquipe(Kine kine)
        {
            Debug.WriteLine("Staff_SVC > UpdateKineEquipe");

            Staff_DAO.UpdateKineEquipe(kine);
        }

        internal static float RechercherInfluenceDuKineSurLesBlessures(Staff staff)
        {
            Debug.WriteLine("Staff_SVC > RechercherInfluenceDuKineSurLesBlessures");

            // Returns a factor that falls as the physio's renommee rises. With no staff or no
            // physio it stays 1. A renommee of 70 falls in the 61 to 80 band and gives 0.87.
            float efficacite = 1;
            if (staff != null && staff.KineObjet != null)
            {
                if (staff.KineObjet.Renommee <= 20)
                {
                    // The lowest band, a renommee up to 20, trims the factor by 3 percent. The
                    // steps that follow go down to 0.84 for renommee 81 to 100.
                    efficacite = 0.97f;
                }
                else if (staff.KineObjet.Renommee <= 40)
                {
                    efficacite = 0.94f;
                }
                else if (staff.KineObjet.Renommee <= 60)
                {
                    efficacite = 0.90f;
                }
                else if (staff.KineObjet.Renommee <= 80)
                {
                    efficacite = 0.87f;
                }
                else if (staff.KineObjet.Renommee <= 100)
                {
                    efficacite = 0.84f;
                }
            }
            // A renommee above 100 matches no band and returns 1.
            return efficacite;
        }

        #endregion Kines

        #region Preparateurs physiques

        /// <summary>
        /// Permet de rechercher tous les preparateurs physiques libres
        /// </summary>
        /// <returns></returns>
        public static List<PreparateurPhysique> RechercherTousLesPreparateursPhysiquesLibres()
        {
            Debug.WriteLine("Staff_SVC > RechercherTousLesPreparateursPhysiquesLibres");

            // Returns the free physical trainer pool without filtering;
            // RechercherPreparateurPhysiqueLibreEnFonctionDeLaRenommeePourRecrutement removes from
            // it.
            return Staffs_Memoire.ListePreparateursPhysiqueLibres;
        }

        /// <summary>
        /// Permet de rechercher un preparateur physique libre en fonction de la renommée pour un recrutement
        /// </summary>
        /// <param name="renommee_souhaitee"></param>
        /// <returns></returns>
        public static PreparateurPhysique RechercherPreparateurPhysiqueLibreEnFonctionDeLaRenommeePourRecrutement(byte renommee_souhaitee)
        {
            // The same shuffled ±10 window, applied to free physical trainers.
            PreparateurPhysique preparateurPhysique = Staffs_Memoire.ListePreparateursPhysiqueLibres
                .Where(u => u.Renommee >= renommee_souhaitee - 10 && u.Renommee <= renommee_souhaitee + 10)
                .OrderBy(u => Guid.NewGuid())
                .FirstOrDefault();

            // The trainer is taken out of the pool only when one was found.
            if (preparateurPhysique != null) { Staffs_Memoire.RetirerPreparateurPhysiqueLibre(preparateurPhysique); }

            return preparateurPhysique;
        }

        public static void UpdatePreparateurPhysiqueEquipe(PreparateurPhysique preparateurPhysique)
        {
            Debug.WriteLine("Staff_SVC > UpdatePreparateurPhysiqueEquipe");

            Staff_DAO.UpdatePreparateurPhysiqueEquipe(preparateurPhysique);
        }

        #endregion Preparateurs physiques

        #region Staffs

        /// <summary>
        /// Fills the four free pools, sizing each country's output on the number of teams in its
        /// club competitions. A country counts only when ChampionnatPays is above 0, and its team
        /// counts are summed across all its competitions.
        /// </summary>
        public static void GenererHumainsPourLeStaff()
        {
            Debug.WriteLine("Staff_SVC > GenererHumainsPourLeStaff");

            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // On récupère la liste des pays avec compétitions présente dans la partie
                var listePaysAvecCompetitions = (
                    from u in CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false)
                    where u.ChampionnatPays > 0
                    group u by u.ChampionnatPays into g
                    select new { PaysObjet = Pays_SVC.RechercherPaysParId(g.Key), NombreEquipes = g.Sum(v => v.ListEquipes.Count) }
                    ).ToList();

                // On récupère la liste des coiffures
                List<Coiffure> coiffures = Coiffures_DAO.RechercherToutesLesCoiffures();

                // These counters only feed the debug line after the loop.
                int nb_scouts = 0;
                int nb_entraineurs = 0;
                int nb_preparateurs = 0;
                int nb_kines = 0;

                // [BOUCLE] sur la liste des pays avec compétitions
                for (int i = 0; i < listePaysAvecCompetitions.Count; i++)
                {
                    // Name lists come from the first entry of PaysQuiComposent. The second
                    // argument, 1 or 0, selects between two name sets, and each generator uses the
                    // two sets for its two sexes.
                    List<string> noms_masculin_a = Joueurs_DAO.rechercherListeNomAuHasard(listePaysAvecCompetitions[i].PaysObjet.PaysQuiComposent[0], 1);
                    List<string> prenoms_masculin_b = Joueurs_DAO.rechercherListePrenomAuHasard(listePaysAvecCompetitions[i].PaysObjet.PaysQuiComposent[0], 1);
                    List<string> noms_feminin_a = Joueurs_DAO.rechercherListeNomAuHasard(listePaysAvecCompetitions[i].PaysObjet.PaysQuiComposent[0], 0);
                    List<string> prenoms_feminin_b = Joueurs_DAO.rechercherListePrenomAuHasard(listePaysAvecCompetitions[i].PaysObjet.PaysQuiComposent[0], 0);

                    // A country is skipped, with a debug line, when either list fetched with 0 is
                    // empty, so it gets no staff at all.
                    if (noms_feminin_a.Count > 0 && prenoms_feminin_b.Count > 0)
                    {
                        // On génère les scouts
                        GenererScouts(2 * listePaysAvecCompetitions[i].NombreEquipes, noms_feminin_a, prenoms_feminin_b, noms_masculin_a, prenoms_masculin_b, listePaysAvecCompetitions[i].PaysObjet, coiffures);
                        // With N teams, the generators receive 2N for scouts and N for each other
                        // role. Their loops run from 0 to the count inclusive, so they create 2N +
                        // 1 scouts and N + 1 of each other role. For 10 teams that means 21 scouts
                        // and 11 of each other role.
                        nb_scouts += 3 * listePaysAvecCompetitions[i].NombreEquipes;

                        // On génère les entraineurs adjoints
                        GenererEntraineursAdjoints(listePaysAvecCompetitions[i].NombreEquipes, noms_feminin_a, prenoms_feminin_b, noms_masculin_a, prenoms_masculin_b, listePaysAvecCompetitions[i].PaysObjet, coiffures);
                        nb_entraineurs += 2 * listePaysAvecCompetitions[i].NombreEquipes;

                        // On génère les preparateurs physiques
                        GenererPreparateursPhysique(listePaysAvecCompetitions[i].NombreEquipes, noms_feminin_a, prenoms_feminin_b, noms_masculin_a, prenoms_masculin_b, listePaysAvecCompetitions[i].PaysObjet, coiffures);
                        nb_preparateurs += 2 * listePaysAvecCompetitions[i].NombreEquipes;

                        // On génère les kines
                        GenererKines(listePaysAvecCompetitions[i].NombreEquipes, noms_feminin_a, prenoms_feminin_b, noms_masculin_a, prenoms_masculin_b, listePaysAvecCompetitions[i].PaysObjet, coiffures);
                        nb_kines += 2 * listePaysAvecCompetitions[i].NombreEquipes;
                    }
                    else
                    {
                        Debug.WriteLine("Staff_SVC > GenererHumainsPourLeStaff : Aucun joueur trouvé pour le pays n°" + listePaysAvecCompetitions[i].PaysObjet.Id);
                    }
                }

                // Reports the accumulated counters once, after all countries have been processed.
                Debug.WriteLine("Staff_SVC > GenererHumainsPourLeStaff : Humains généré ; nombre de scouts = " + nb_scouts + " ; nombre d'entraineurs adjoints = " + nb_entraineurs + " ; nombre de preparateurs physiques = " + nb_preparateurs + " ; nombre de kines = " + nb_kines);

                stopwatch.Stop();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Creates free scouts for one country. Each scout is saved to the database and then added
        /// to the pool, and the other three generators follow the same steps for their own type.
        /// </summary>
        private static void GenererScouts(int nb_scouts_par_pays, List<string> noms_masc, List<string> prenoms_masc, List<string> noms_fem, List<string> prenoms_fem, Pays pays, List<Coiffure> _coiffures)
        {
            try
            {
                // Pour chaque pays on créée le bon nombre de scouts
                for (int i = 0; i <= nb_scouts_par_pays; i++)
                {
                    // sexe becomes 1 with a probability of 2 in 10 when both prenoms_fem and
                    // noms_fem are non-empty, and stays 0 otherwise.
                    byte sexe = 0;
                    if (Partie_Memoire.random.Next(0, 10) < 2 && prenoms_fem.Count > 0 && noms_fem.Count > 0)
                    {
                        sexe = 1;
                    }
                    // Picks a random hairstyle of the same sexe. If there is none, the result is
                    // null, the colour lookup below throws, and the catch ends this call with
                    // fewer members created.
                    Coiffure coiffureAssocie = _coiffures
                        .Where(u => u.Sexe == sexe)
                        .OrderBy(u => Guid.NewGuid())
                        .FirstOrDefault();

                    // On récupère les noms au hasard
                    string nom = string.Empty;
                    string prenom = string.Empty;
                    if (sexe == 0)
                    {
                        // Random.Next(0, Count) stays within the list, but an empty list for the
                        // chosen sex would throw here and end the call through the catch.
                        nom = noms_masc[Partie_Memoire.random.Next(0, noms_masc.Count)];
                        prenom = prenoms_masc[Partie_Memoire.random.Next(0, prenoms_masc.Count)];
                    }
                    else
                    {
                        nom = noms_fem[Partie_Memoire.random.Next(0, noms_fem.Count)];
                        prenom = prenoms_fem[Partie_Memoire.random.Next(0, prenoms_fem.Count)];
                    }
                    // Hair and skin colours are drawn from the allowed lists of the chosen
                    // hairstyle.
                    byte couleur_cheveux = coiffureAssocie.ListeCouleursCheveuxPossibles[Partie_Memoire.random.Next(0, coiffureAssocie.ListeCouleursCheveuxPossibles.Count)];
                    byte couleur_peau = coiffureAssocie.ListeCouleursPeauPossibles[Partie_Memoire.random.Next(0, coiffureAssocie.ListeCouleursPeauPossibles.Count)];
                    // Only sexe 0 gets a beard, drawn by Coiffures_CONSTANTES with the shared
                    // Random. Sexe 1 always gets 0.
                    byte barbe = sexe == 1 ? (byte)0 : Coiffures_CONSTANTES.RechercherBarbeAuHasard(Partie_Memoire.random);

                    // On créé le scout
                    Scout scout = new Scout(
                        (byte)Partie_Memoire.random.Next(1, 101),
                        0,
                        0,
                        DateTime.Now.AddYears(-30),
                        nom,
                        prenom,
                        (byte)Partie_Memoire.random.Next(1, 29),
                        (byte)Partie_Memoire.random.Next(1, 13),
                        (short)(Partie_Memoire.DateActuelle.Year - (Partie_Memoire.random.Next(30, 45))),
                        0,
                        pays.Id,
                        0,
                        sexe,
                        coiffureAssocie.TypeCoiffure,
                        couleur_cheveux,
                        couleur_peau,
                        barbe);

                    // On le sauvegarde en base et en mémoire
                    Staff_DAO.InsererScout(scout);
                    // The constructor draws a first value from 1 to 100, two values from 1 to 28
                    // and from 1 to 12, and a year 30 to 44 years before the current game year.
                    // The database insert comes before the pool add, so pooled scouts already have
                    // a saved row.
                    Staffs_Memoire.AjouterScoutLibre(scout);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Runs the same generation steps as GenererScouts, producing assistant coaches.
        /// </summary>
        private static void GenererEntraineursAdjoints(int nb_entraineurs, List<string> noms_masc, List<string> prenoms_masc, List<string> noms_fem, List<string> prenoms_fem, Pays pays, List<Coiffure> _coiffures)
        {
            try
            {
                // Pour chaque pays on créée le bon nombre d'entraineurs
                for (int i = 0; i <= nb_entraineurs; i++)
                {
                    byte sexe = 0;
                    // With non-empty lists for the second sex, about one generated member in five
                    // gets sexe 1.
                    if (Partie_Memoire.random.Next(0, 10) < 2 && prenoms_fem.Count > 0 && noms_fem.Count > 0)
                    {
                        sexe = 1;
                    }
                    Coiffure coiffureAssocie = _coiffures
                        .Where(u => u.Sexe == sexe)
                        .OrderBy(u => Guid.NewGuid())
                        .FirstOrDefault();

                    // On récupère les noms au hasard
                    string nom = string.Empty;
                    string prenom = string.Empty;
                    if (sexe == 0)
                    {
                        nom = noms_masc[Partie_Memoire.random.Next(0, noms_masc.Count)];
                        prenom = prenoms_masc[Partie_Memoire.random.Next(0, prenoms_masc.Count)];
                    }
                    else
                    {
                        nom = noms_fem[Partie_Memoire.random.Next(0, noms_fem.Count)];
                        prenom = prenoms_fem[Partie_Memoire.random.Next(0, prenoms_fem.Count)];
                    }
                    byte couleur_cheveux = coiffureAssocie.ListeCouleursCheveuxPossibles[Partie_Memoire.random.Next(0, coiffureAssocie.ListeCouleursCheveuxPossibles.Count)];
                    byte couleur_peau = coiffureAssocie.ListeCouleursPeauPossibles[Partie_Memoire.random.Next(0, coiffureAssocie.ListeCouleursPeauPossibles.Count)];
                    byte barbe = sexe == 1 ? (byte)0 : Coiffures_CONSTANTES.RechercherBarbeAuHasard(Partie_Memoire.random);

                    // On créé l'entraineurAdjoint
                    EntraineurAdjoint entraineurAdjoint = new EntraineurAdjoint(
                        (byte)Partie_Memoire.random.Next(1, 101),
                        0,
                        0,
                        DateTime.Now.AddYears(-30),
                        nom,
                        prenom,
                        (byte)Partie_Memoire.random.Next(1, 29),
                        (byte)Partie_Memoire.random.Next(1, 13),
                        (short)(Partie_Memoire.DateActuelle.Year - (Partie_Memoire.random.Next(30, 45))),
                        0,
                        pays.Id,
                        0,
                        sexe,
                        coiffureAssocie.TypeCoiffure,
                        couleur_cheveux,
                        couleur_peau,
                        barbe);

                    // On le sauvegarde en base et en mémoire
                    Staff_DAO.InsererEntraineurAdjoint(entraineurAdjoint);
                    // Saved first, then pooled so
                    // RechercherEntraineurAdjointLibreEnFonctionDeLaRenommeePourRecrutement can
                    // draw it.
                    Staffs_Memoire.AjouterEntraineurAdjointLibre(entraineurAdjoint);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Runs the same generation steps, producing physical trainers for one country.
        /// </summary>
        private static void GenererPreparateursPhysique(int nb_preparateurs, List<string> noms_masc, List<string> prenoms_masc, List<string> noms_fem, List<string> prenoms_fem, Pays pays, List<Coiffure> _coiffures)
        {
            try
            {
                // Pour chaque pays on créée le bon nombre de preparateurs physique
                for (int i = 0; i <= nb_preparateurs; i++)
                {
                    byte sexe = 0;
                    if (Partie_Memoire.random.Next(0, 10) < 2 && prenoms_fem.Count > 0 && noms_fem.Count > 0)
                    {
                        sexe = 1;
                    }
                    Coiffure coiffureAssocie = _coiffures
                        .Where(u => u.Sexe == sexe)
                        .OrderBy(u => Guid.NewGuid())
                        .FirstOrDefault();

                    // On récupère les noms au hasard
                    string nom = string.Empty;
                    string prenom = string.Empty;
                    if (sexe == 0)
                    {
                        nom = noms_masc[Partie_Memoire.random.Next(0, noms_masc.Count)];
                        prenom = prenoms_masc[Partie_Memoire.random.Next(0, prenoms_masc.Count)];
                    }
                    else
                    {
                        nom = noms_fem[Partie_Memoire.random.Next(0, noms_fem.Count)];
                        prenom = prenoms_fem[Partie_Memoire.random.Next(0, prenoms_fem.Count)];
                    }
                    byte couleur_cheveux = coiffureAssocie.ListeCouleursCheveuxPossibles[Partie_Memoire.random.Next(0, coiffureAssocie.ListeCouleursCheveuxPossibles.Count)];
                    byte couleur_peau = coiffureAssocie.ListeCouleursPeauPossibles[Partie_Memoire.random.Next(0, coiffureAssocie.ListeCouleursPeauPossibles.Count)];
                    byte barbe = sexe == 1 ? (byte)0 : Coiffures_CONSTANTES.RechercherBarbeAuHasard(Partie_Memoire.random);

                    // On créé le preparateurPhysique
                    PreparateurPhysique preparateurPhysique = new PreparateurPhysique(
                        (byte)Partie_Memoire.random.Next(1, 101),
                        0,
                        0,
                        DateTime.Now.AddYears(-30),
                        nom,
                        prenom,
                        (byte)Partie_Memoire.random.Next(1, 29),
                        (byte)Partie_Memoire.random.Next(1, 13),
                        (short)(Partie_Memoire.DateActuelle.Year - (Partie_Memoire.random.Next(30, 45))),
                        0,
                        pays.Id,
                        0,
                        sexe,
                        coiffureAssocie.TypeCoiffure,
                        couleur_cheveux,
                        couleur_peau,
                        barbe);

                    // On le sauvegarde en base et en mémoire
                    Staff_DAO.InsererPreparateurPhysique(preparateurPhysique);
                    // Each trainer joins the pool used by
                    // RechercherPreparateurPhysiqueLibreEnFonctionDeLaRenommeePourRecrutement.
                    Staffs_Memoire.AjouterPreparateurPhysiqueLibre(preparateurPhysique);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Runs the same generation steps, producing physios for one country.
        /// </summary>
        private static void GenererKines(int nb_kines, List<string> noms_masc, List<string> prenoms_masc, List<string> noms_fem, List<string> prenoms_fem, Pays pays, List<Coiffure> _coiffures)
        {
            try
            {
                // Pour chaque pays on créée le bon nombre de kines
                for (int i = 0; i <= nb_kines; i++)
                {
                    byte sexe = 0;
                    if (Partie_Memoire.random.Next(0, 10) < 2 && prenoms_fem.Count > 0 && noms_fem.Count > 0)
                    {
                        sexe = 1;
                    }
                    Coiffure coiffureAssocie = _coiffures
                        .Where(u => u.Sexe == sexe)
                        .OrderBy(u => Guid.NewGuid())
                        .FirstOrDefault();

                    // On récupère les noms au hasard
                    string nom = string.Empty;
                    string prenom = string.Empty;
                    if (sexe == 0)
                    {
                        nom = noms_masc[Partie_Memoire.random.Next(0, noms_masc.Count)];
                        prenom = prenoms_masc[Partie_Memoire.random.Next(0, prenoms_masc.Count)];
                    }
                    else
                    {
                        nom = noms_fem[Partie_Memoire.random.Next(0, noms_fem.Count)];
                        prenom = prenoms_fem[Partie_Memoire.random.Next(0, prenoms_fem.Count)];
                    }
                    byte couleur_cheveux = coiffureAssocie.ListeCouleursCheveuxPossibles[Partie_Memoire.random.Next(0, coiffureAssocie.ListeCouleursCheveuxPossibles.Count)];
                    byte couleur_peau = coiffureAssocie.ListeCouleursPeauPossibles[Partie_Memoire.random.Next(0, coiffureAssocie.ListeCouleursPeauPossibles.Count)];
                    byte barbe = sexe == 1 ? (byte)0 : Coiffures_CONSTANTES.RechercherBarbeAuHasard(Partie_Memoire.random);

                    // On créé le kine
                    Kine kine = new Kine(
                        (byte)Partie_Memoire.random.Next(1, 101),
                        0,
                        0,
                        DateTime.Now.AddYears(-30),
                        nom,
                        prenom,
                        (byte)Partie_Memoire.random.Next(1, 29),
                        (byte)Partie_Memoire.random.Next(1, 13),
                        (short)(Partie_Memoire.DateActuelle.Year - (Partie_Memoire.random.Next(30, 45))),
                        0,
                        pays.Id,
                        0,
                        sexe,
                        coiffureAssocie.TypeCoiffure,
                        couleur_cheveux,
                        couleur_peau,
                        barbe);

                    // On le sauvegarde en base et en mémoire
                    Staff_DAO.InsererKine(kine);
                    // Each physio joins the pool read by
                    // RechercherKineLibreEnFonctionDeLaRenommeePourRecrutement and
                    // RechercherTousLesKinesLibres.
                    Staffs_Memoire.AjouterKineLibre(kine);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion Staffs
    }
}
