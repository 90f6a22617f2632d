using System.Collections.Generic;
using LibMETIER.Entrainements;
using LibMETIER.Joueurs;
using static LibDAO.Requete_Paires_DAO<LibDAO.Entrainements.EntrainementsIndividuels_DAO>;

namespace LibDAO.Entrainements
{
	/// <summary>
	/// Les entraînements individuels des joueurs dans leur équipe (DYN_entrainement_individuel)
	/// </summary>
	public class EntrainementsIndividuels_DAO
	{
		private const string nomClasse = "EntrainementsIndividuels_DAO";

		/// <summary>Le profil que l'entraînement travaille (null s'il n'en travaille pas)</summary>
		public static ProfilJoueur RechercherInformationsProfil(EntrainementIndividuel entrainement)
		{
			return entrainement.IDProfil < 0 ? null : LibDAO.Joueurs.ProfilsJoueur_DAO.RechercherProfilParId(entrainement.IDProfil);
		}

		/// <summary>Donne au joueur cet entraînement individuel (remplace celui qu'il avait dans l'équipe)</summary>
		public static void AjouterEntrainementIndividuelJoueur(EntrainementIndividuel entrainement)
		{
			Executer("INSERT OR REPLACE INTO DYN_entrainement_individuel (id_joueur, id_equipe, type_entrainement_specifique, id_profil, intensite, poste_secondaire, repos) VALUES (@idj, @idt, @type, @id_profil, @intensite, @poste, @repos)",
				Parametres(entrainement));
		}

		/// <summary>Enregistre l'entraînement individuel du joueur</summary>
		public static void ModifierEntrainementIndividuelJoueur(EntrainementIndividuel entrainement)
		{
			Executer("UPDATE DYN_entrainement_individuel SET type_entrainement_specifique = @type, id_profil = @id_profil, intensite = @intensite, poste_secondaire = @poste, repos = @repos WHERE id_joueur = @idj AND id_equipe = @idt",
				Parametres(entrainement));
		}

		/// <summary>L'entraînement individuel du joueur dans l'équipe (null s'il n'en a pas)</summary>
		public static EntrainementIndividuel RechercherEntrainementIndividuelJoueur(int id_joueur, int id_equipe)
		{
			EntrainementIndividuel entrainement = null;
			Lire("SELECT * FROM DYN_entrainement_individuel WHERE id_joueur = @idj AND id_equipe = @idt", r => entrainement = new EntrainementIndividuel(r),
				P("@idj", id_joueur), P("@idt", id_equipe));
			return entrainement;
		}

		/// <summary>Le joueur n'a plus d'entraînement individuel dans l'équipe</summary>
		public static void SupprimerEntrainementIndividuelJoueur(int id_joueur, int id_equipe)
		{
			Executer("DELETE FROM DYN_entrainement_individuel WHERE id_joueur = @idj AND id_equipe = @idt", P("@idj", id_joueur), P("@idt", id_equipe));
		}

		private static KeyValuePair<string, object>[] Parametres(EntrainementIndividuel entrainement)
		{
			return new[]
			{
				P("@idj", entrainement.IdJoueur), P("@idt", entrainement.IdEquipe), P("@type", entrainement.TypeEntrainementSpecifique),
				P("@id_profil", entrainement.IDProfil), P("@intensite", entrainement.Intensite), P("@poste", entrainement.PosteSecondaireTravaille),
				P("@repos", entrainement.EstEnRepos ? 1 : 0)
			};
		}
	}
}
