/*
 * Loads and saves team staffs. DYN_staff holds, for each team, the id of the member in each post,
 * and DYN_membre_staff holds the members themselves. Loading a staff reads its post ids first,
 * then fetches each member by id through the generic Lire helper, and an id of zero or less
 * becomes an empty post. Saving writes the post ids and the members separately, and an inserted
 * member receives the id SQLite assigned to its row. Failures are logged with the method name and
 * not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibMETIER.Dates;
using LibMETIER.Equipes.Staffs;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_DAO;
using static LibDAO.Requete_DAO<LibDAO.Equipes.Staffs.Staff_DAO>;

namespace LibDAO.Equipes.Staffs
{
	/// <summary>
	/// Les staffs des équipes (DYN_staff : qui tient chaque poste) et leurs membres, libres ou engagés (DYN_membre_staff)
	/// </summary>
	public class Staff_DAO
	{
		private const string nomClasse = "Staff_DAO";

		#region ACQUISITION

		/// <summary>Recherche le staff d'une équipe et ses membres (null si l'équipe n'a pas de staff)</summary>
		public static Staff RechercheObjetStaffByIdEquipe(int id_equipe, DateTime date_actuelle)
		{
			List<Staff> staffs = RechercherStaffs("SELECT * FROM DYN_staff WHERE id_equipe = @id_equipe", id_equipe, date_actuelle, "RechercheObjetStaffByIdEquipe");
			// Only the first row is kept if the team has several; an empty result, including one
			// left by a logged failure, gives null.
			return staffs.Count > 0 ? staffs[0] : null;
		}

		/// <summary>Recherche les staffs de toutes les équipes et leurs membres</summary>
		public static List<Staff> RechercherTousLesObjetsStaffs(DateTime date_actuelle)
		{
			// The query has no @id_equipe, so the 0 passed here only fills the parameter that
			// RechercherStaffs always binds.
			return RechercherStaffs("SELECT * FROM DYN_staff", 0, date_actuelle, "RechercherTousLesObjetsStaffs");
		}

		public static EntraineurAdjoint RechercherEntraineurAdjointParId(int id, DateTime date_actuelle)
		{
			// The query filters on id alone, so this lambda alone decides which subclass is built
			// from the shared DYN_membre_staff row.
			return RechercherMembre(id, date_actuelle, (r, d) => new EntraineurAdjoint(r, d), "RechercherEntraineurAdjointParId");
		}

		public static PreparateurPhysique RechercherPreparateurPhysiqueParId(int id, DateTime date_actuelle)
		{
			return RechercherMembre(id, date_actuelle, (r, d) => new PreparateurPhysique(r, d), "RechercherPreparateurPhysiqueParId");
		}

		public static Kine RechercherKineParId(int id, DateTime date_actuelle)
		{
			return RechercherMembre(id, date_actuelle, (r, d) => new Kine(r, d), "RechercherKineParId");
		}

		public static Scout RechercherScoutParId(int id, DateTime date_actuelle)
		{
			return RechercherMembre(id, date_actuelle, (r, d) => new Scout(r, d), "RechercherScoutParId");
		}

		private static List<Staff> RechercherStaffs(string requete, int id_equipe, DateTime date_actuelle, string methode)
		{
			List<Staff> staffs = new List<Staff>();
			// Post ids are copied into arrays so that the member lookups run after the reader is
			// disposed. Each array holds [0] team, [1] assistant coach, [2] fitness coach, [3]
			// kine and [4] to [6] scouts 1 to 3.
			List<int[]> postes = new List<int[]>();
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand(requete, sqlDBInfos.Item1))
				{
					// Bound whatever the query is; the all-teams query never refers to it.
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							postes.Add(new int[] { Convert.ToInt32(reader["id_equipe"]), Convert.ToInt32(reader["id_entraineur_adjoint"]), Convert.ToInt32(reader["id_preparateur"]),
								Convert.ToInt32(reader["id_kine"]), Convert.ToInt32(reader["id_scout1"]), Convert.ToInt32(reader["id_scout2"]), Convert.ToInt32(reader["id_scout3"]) });
						}
					}
				}
				// Les membres sont lus sur la même connexion, qui reste ouverte jusqu'à la fin
				foreach (int[] poste in postes)
				{
					Staff staff = new Staff(poste[0]);
					// A post id of 0 or below means the post is empty. For example, {7, 12, 0, 0,
					// 30, -1, 0} gives a staff for team 7 with an assistant coach and one scout,
					// and every other post null. A positive id with no matching member row also
					// gives null.
					staff.Entraineur = poste[1] > 0 ? RechercherEntraineurAdjointParId(poste[1], date_actuelle) : null;
					staff.Preparateur = poste[2] > 0 ? RechercherPreparateurPhysiqueParId(poste[2], date_actuelle) : null;
					staff.KineObjet = poste[3] > 0 ? RechercherKineParId(poste[3], date_actuelle) : null;
					staff.Scout1 = poste[4] > 0 ? RechercherScoutParId(poste[4], date_actuelle) : null;
					staff.Scout2 = poste[5] > 0 ? RechercherScoutParId(poste[5], date_actuelle) : null;
					staff.Scout3 = poste[6] > 0 ? RechercherScoutParId(poste[6], date_actuelle) : null;
					staffs.Add(staff);
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(methode)); }
			return staffs;
		}

		/// <summary>
		/// T is bound to a member subclass, so the caller gets the typed object without a cast.
		/// </summary>
		private static T RechercherMembre<T>(int id, DateTime date_actuelle, Func<SQLiteDataReader, DateTime, T> lire, string methode) where T : MembreStaffEquipe
		{
			// FirstOrDefault yields null when no member has that id; the date is captured in the
			// lambda and given to each row's constructor.
			return Lire("SELECT * FROM DYN_membre_staff WHERE id = @id", r => lire(r, date_actuelle), methode, P("@id", id)).FirstOrDefault();
		}

		#endregion ACQUISITION

		#region EDITION

		/// <summary>Ajoute le staff d'une équipe</summary>
		public static void InsererObjetStaff(Staff staff)
		{
			// INSERT OR REPLACE makes a conflict on a unique key replace the old row instead of
			// failing.
			EcrireStaff("INSERT OR REPLACE INTO DYN_staff (id_equipe, id_entraineur_adjoint, id_preparateur, id_kine, id_scout1, id_scout2, id_scout3) "
				+ "VALUES (@id_equipe, @id_entraineur_adjoint, @id_preparateur, @id_kine, @id_scout1, @id_scout2, @id_scout3)", staff, "InsererObjetStaff");
		}

		/// <summary>Met à jour les postes du staff d'une équipe</summary>
		public static void UpdateObjetStaff(Staff staff)
		{
			// Changes the posts of an existing row only; if the team has no DYN_staff row, nothing
			// is written, unlike InsererObjetStaff.
			EcrireStaff("UPDATE DYN_staff SET id_entraineur_adjoint = @id_entraineur_adjoint, id_preparateur = @id_preparateur, id_kine = @id_kine, "
				+ "id_scout1 = @id_scout1, id_scout2 = @id_scout2, id_scout3 = @id_scout3 WHERE id_equipe = @id_equipe", staff, "UpdateObjetStaff");
		}

		private static void EcrireStaff(string requete, Staff staff, string methode)
		{
			// Both statements use the same seven parameter names, so one binding serves INSERT and
			// UPDATE.
			Executer(requete, methode, P("@id_equipe", staff.IdEquipe), P("@id_entraineur_adjoint", staff.IdEntraineurAdjoint), P("@id_preparateur", staff.IdPreparateur),
				P("@id_kine", staff.IdKine), P("@id_scout1", staff.IdScout1), P("@id_scout2", staff.IdScout2), P("@id_scout3", staff.IdScout3));
		}

		/// <summary>
		/// Every member type goes through InsererMembre, which also fills the Id.
		/// </summary>
		public static void InsererEntraineurAdjoint(EntraineurAdjoint entraineurAdjoint) { InsererMembre(entraineurAdjoint); }

		public static void InsererPreparateurPhysique(PreparateurPhysique preparateurPhysique) { InsererMembre(preparateurPhysique); }

		public static void InsererKine(Kine kine) { InsererMembre(kine); }

		public static void InsererScout(Scout scout) { InsererMembre(scout); }

		/// <summary>
		/// Only the fields set in UpdateMembre change; names, birth date and looks stay as
		/// inserted.
		/// </summary>
		public static void UpdateEntraineurAdjointEquipe(EntraineurAdjoint entraineurAdjoint) { UpdateMembre(entraineurAdjoint); }

		public static void UpdatePreparateurPhysiqueEquipe(PreparateurPhysique preparateurPhysique) { UpdateMembre(preparateurPhysique); }

		public static void UpdateKineEquipe(Kine kine) { UpdateMembre(kine); }

		public static void UpdateScoutEquipe(Scout scout) { UpdateMembre(scout); }

		/// <summary>Le scout revient du pays qu'il observait</summary>
		public static void RetourPaysPourUnScout(int id_scout)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				// -1 is the same value AjouterParametres stores for members who are not scouts.
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_membre_staff SET id_pays_visite = -1 WHERE id = @id", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id", id_scout);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RetourPaysPourUnScout")); }
		}

		/// <summary>Ajoute un membre du staff ; il reçoit son identifiant</summary>
		private static void InsererMembre(MembreStaffEquipe membre)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_membre_staff (type_staff, renommee, id_equipe, salaire_mensuel, date_fin_contrat, id_pays_visite, nom, prenom, "
					+ "jour_naissance, mois_naissance, annee_naissance, nationalite, nationalite_bis, sexe, type_coiffure, couleur_cheveux, couleur_peau, type_barbe) "
					+ "VALUES (@type_staff, @renommee, @id_equipe, @salaire_mensuel, @date_fin_contrat, @id_pays_visite, @nom, @prenom, "
					+ "@jour_naissance, @mois_naissance, @annee_naissance, @nationalite, @nationalite_bis, @sexe, @type_coiffure, @couleur_cheveux, @couleur_peau, @type_barbe)", sqlDBInfos.Item1))
				{
					// The five fields shared with UpdateMembre come from AjouterParametres; the
					// rest are set only once, at insertion.
					AjouterParametres(command, membre);
					command.Parameters.AddWithValue("@type_staff", membre.TypeStaff);
					command.Parameters.AddWithValue("@nom", membre.Nom);
					command.Parameters.AddWithValue("@prenom", membre.Prenom);
					command.Parameters.AddWithValue("@jour_naissance", membre.JourNaissance);
					command.Parameters.AddWithValue("@mois_naissance", membre.MoisNaissance);
					command.Parameters.AddWithValue("@annee_naissance", membre.AnneeNaissance);
					command.Parameters.AddWithValue("@nationalite", membre.NationaliteId);
					command.Parameters.AddWithValue("@nationalite_bis", membre.NationaliteBisId);
					command.Parameters.AddWithValue("@sexe", membre.Sexe);
					command.Parameters.AddWithValue("@type_coiffure", membre.TypeCoiffure);
					command.Parameters.AddWithValue("@couleur_cheveux", membre.CouleurCheveux);
					command.Parameters.AddWithValue("@couleur_peau", membre.CouleurDePeau);
					command.Parameters.AddWithValue("@type_barbe", membre.TypeBarbe);
					command.ExecuteNonQuery();
					// LastInsertRowId is read on the connection that ran the INSERT; it is the
					// row's integer key, narrowed to int.
					membre.Id = Convert.ToInt32(sqlDBInfos.Item1.LastInsertRowId);
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererMembre")); }
		}

		/// <summary>Met à jour l'équipe, le contrat, la renommée et le pays observé d'un membre du staff</summary>
		private static void UpdateMembre(MembreStaffEquipe membre)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_membre_staff SET renommee = @renommee, id_equipe = @id_equipe, salaire_mensuel = @salaire_mensuel, "
					+ "date_fin_contrat = @date_fin_contrat, id_pays_visite = @id_pays_visite WHERE id = @id", sqlDBInfos.Item1))
				{
					AjouterParametres(command, membre);
					// The WHERE uses the member's Id, so a member whose Id matches no row leaves
					// the table unchanged, with no error.
					command.Parameters.AddWithValue("@id", membre.Id);
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateMembre")); }
		}

		private static void AjouterParametres(SQLiteCommand command, MembreStaffEquipe membre)
		{
			command.Parameters.AddWithValue("@renommee", membre.Renommee);
			command.Parameters.AddWithValue("@id_equipe", membre.EquipeId);
			command.Parameters.AddWithValue("@salaire_mensuel", membre.SalaireMensuel);
			// The end-of-contract date is stored as the number returned by
			// DateMetier.RechercherNombreSecondesDansLaDate, not as date text.
			command.Parameters.AddWithValue("@date_fin_contrat", DateMetier.RechercherNombreSecondesDansLaDate(membre.DateFinContrat));
			// Only a Scout has a visited country; every other member type is stored with -1.
			command.Parameters.AddWithValue("@id_pays_visite", membre is Scout ? ((Scout)membre).IdPaysVisite : -1);
		}

		#endregion EDITION
	}
}
