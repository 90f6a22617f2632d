/*
 * Stores and loads each club's logo in DYN_logo_equipe, keyed by team id. Saving writes the ids of
 * four image pieces, the colours joined by ';' and the creation date as seconds from DateMetier.
 * Loading reads the row through its own command on the current connection. It then turns each of
 * the four stored ids into a full image with
 * Ressources_Generation_Images_DAO.RechercherRessourceParId, so a loaded logo holds both the ids
 * and the images. Writes go through the Requete_DAO helpers.
 */
using System;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Dates;
using LibMETIER.Images;
using LibTRANSVERSE.Helper;
using static LibDAO.Requete_DAO<LibDAO.Images.Logos_Equipes_DAO>;

namespace LibDAO.Images
{
	/// <summary>
	/// Les logos des clubs (DYN_logo_equipe) : les images et les couleurs qui les composent
	/// </summary>
	public class Logos_Equipes_DAO
	{
		private const string nomClasse = "Logos_Equipes_DAO";

		/// <summary>Enregistre le logo d'un club, créé à cette date (il remplace le précédent)</summary>
		public static void AjouterLogoEquipe(LogoEquipe logo, DateTime date)
		{
			// For each piece, the id of the attached image object wins over the plain id field, so
			// a replaced image is saved with its new id. Colours 3, 12 and 7 are stored as
			// "3;12;7".
			Executer("INSERT OR REPLACE INTO DYN_logo_equipe (id_equipe, id_forme, id_motif, id_outline, id_symbole, couleurs, date) "
				+ "VALUES (@id_equipe, @id_forme, @id_motif, @id_outline, @id_symbole, @couleurs, @date)", "AjouterLogoEquipe",
				new SQLiteParameter("@id_equipe", logo.IdEquipe),
				new SQLiteParameter("@id_forme", logo.Forme != null ? logo.Forme.Id : logo.IdForme),
				new SQLiteParameter("@id_motif", logo.Motif != null ? logo.Motif.Id : logo.IdMotif),
				new SQLiteParameter("@id_outline", logo.Outline != null ? logo.Outline.Id : logo.IdOutline),
				new SQLiteParameter("@id_symbole", logo.Symbole != null ? logo.Symbole.Id : logo.IdSymbole),
				new SQLiteParameter("@couleurs", string.Join(";", logo.Couleurs)),
				new SQLiteParameter("@date", DateMetier.RechercherNombreSecondesDansLaDate(date)));
		}

		/// <summary>Recherche le logo d'un club et ses images (null s'il n'en a pas)</summary>
		public static LogoEquipe RechercherLogoEquipe(int id_equipe)
		{
			LogoEquipe logo = null;
			try
			{
				DatabaseInfos sqlDBInfos = Connexion_Bdd.getCurrentSQLiteConnection();
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_logo_equipe WHERE id_equipe = @id_equipe", sqlDBInfos.Item1))
				{
					command.Parameters.AddWithValue("@id_equipe", id_equipe);
					using (SQLiteDataReader reader = command.ExecuteReader())
					{
						// Only the first matching row is read.
						if (reader.Read())
						{
							logo = new LogoEquipe(reader);
						}
					}
				}
				// The four lookups run only after the reader has been disposed, and only when a
				// row was found. An image id with no matching resource leaves that piece null.
				if (logo != null)
				{
					logo.Forme = Ressources_Generation_Images_DAO.RechercherRessourceParId(logo.IdForme);
					logo.Motif = Ressources_Generation_Images_DAO.RechercherRessourceParId(logo.IdMotif);
					logo.Outline = Ressources_Generation_Images_DAO.RechercherRessourceParId(logo.IdOutline);
					logo.Symbole = Ressources_Generation_Images_DAO.RechercherRessourceParId(logo.IdSymbole);
				}
				// The reset is skipped when an exception is thrown earlier, because control jumps
				// to the catch.
				if (sqlDBInfos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
			}
			catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLogoEquipe")); }
			// After a failure the caller gets null, or a logo whose images were only partly
			// resolved.
			return logo;
		}

		public static void SupprimerLogoEquipe(LogoEquipe logo)
		{
			// Deletes by team id alone. The other fields of the logo are not used.
			Executer("DELETE FROM DYN_logo_equipe WHERE id_equipe = @id_equipe", "SupprimerLogoEquipe", new SQLiteParameter("@id_equipe", logo.IdEquipe));
		}

		public static void SupprimerTousLesLogosEquipes()
		{
			Executer("DELETE FROM DYN_logo_equipe", "SupprimerTousLesLogosEquipes");
		}
	}
}
