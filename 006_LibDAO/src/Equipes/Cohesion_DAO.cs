using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibCONSTANTES.Equipes;
using LibTRANSVERSE.Helper;

namespace LibDAO.Equipes
{
	/// <summary>
	/// La cohésion des équipes : attaque, défense individuelle, défense de zone, sur la ligne de l'équipe
	/// (DYN_equipe pour un club, DYN_equipe_nationale pour une sélection)
	/// </summary>
	public class Cohesion_DAO
	{
		private const string nomClasse = "Cohesion_DAO";

		private static readonly string[] colonnes = { "cohesion_attaque", "cohesion_defense_individuelle", "cohesion_defense_zone" };

		/// <summary>L'équipe a-t-elle ses trois valeurs de cohésion</summary>
		public static bool VerifierSiEquipeADejaDesValeursDeCohesion(int id_equipe)
		{
			bool existe = false;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM (SELECT cohesion_attaque, cohesion_defense_individuelle, cohesion_defense_zone FROM DYN_equipe WHERE id_equipe = @id_equipe "
					+ "UNION ALL SELECT cohesion_attaque, cohesion_defense_individuelle, cohesion_defense_zone FROM DYN_equipe_nationale WHERE id_equipe = @id_equipe) "
					+ "WHERE cohesion_attaque IS NOT NULL AND cohesion_defense_individuelle IS NOT NULL AND cohesion_defense_zone IS NOT NULL", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					existe = Convert.ToInt32(command.ExecuteScalar()) > 0;
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("VerifierSiEquipeADejaDesValeursDeCohesion")); }
			return existe;
		}

		/// <summary>Donne à l'équipe ses trois valeurs de cohésion : attaque, défense individuelle, défense de zone</summary>
		public static void AjouterValeursCohesion(int id_equipe, List<Single> valeurs)
		{
			ModifierValeurCohesionEquipe(id_equipe, valeurs);
		}

		/// <summary>Change les trois valeurs de cohésion de l'équipe : attaque, défense individuelle, défense de zone</summary>
		public static void ModifierValeurCohesionEquipe(int id_equipe, List<Single> valeurs)
		{
			Modifier(id_equipe, string.Join(", ", colonnes[0] + " = @v0", colonnes[1] + " = @v1", colonnes[2] + " = @v2"), valeurs, "ModifierValeurCohesionEquipe");
		}

		/// <summary>Change une valeur de cohésion de l'équipe selon son type (Cohesion_CONSTANTES) ; le type 0 les change toutes</summary>
		public static void ModifierValeurCohesionEquipeSelonType(int id_equipe, byte type_cohesion, Single valeur)
		{
			string affectation = type_cohesion == Cohesion_CONSTANTES.TYPE_COHESION_TOUTES
				? string.Join(", ", colonnes[0] + " = @v0", colonnes[1] + " = @v0", colonnes[2] + " = @v0")
				: colonnes[type_cohesion - 1] + " = @v0";
			Modifier(id_equipe, affectation, new List<Single>() { valeur }, "ModifierValeurCohesionEquipeSelonType");
		}

		private static void Modifier(int id_equipe, string affectation, List<Single> valeurs, string methode)
		{
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_equipe SET " + affectation + " WHERE id_equipe = @id_equipe; "
					+ "UPDATE DYN_equipe_nationale SET " + affectation + " WHERE id_equipe = @id_equipe", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					for (int i = 0; i < valeurs.Count; i++)
					{
						command.Parameters.AddWithValue("@v" + i, valeurs[i]);
					}
					command.ExecuteNonQuery();
				}
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(methode)); }
		}
	}
}
