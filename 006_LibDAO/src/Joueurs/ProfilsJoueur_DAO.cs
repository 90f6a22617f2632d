/*
 * Loads player profiles from STA_profil_joueur. Each row's three semicolon-separated attribute
 * columns become byte lists through LireProfil and Liste, and both the full listing and the lookup
 * by id share that row mapping.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibMETIER.Joueurs;
using static LibDAO.Requete_Paires_DAO<LibDAO.Joueurs.ProfilsJoueur_DAO>;

namespace LibDAO.Joueurs
{
	/// <summary>
	/// Les profils de joueurs (STA_profil_joueur) : pour chacun, ses caractéristiques principales,\nsecondaires et tertiaires (ETypeAttribut), écrites "6;7;8"
	/// </summary>
	public class ProfilsJoueur_DAO
	{
		private const string nomClasse = "ProfilsJoueur_DAO";

		public static List<ProfilJoueur> RechercherTousLesProfilsDeJoueur()
		{
			List<ProfilJoueur> profils = new List<ProfilJoueur>();
			Lire("SELECT * FROM STA_profil_joueur ORDER BY id", r => profils.Add(LireProfil(r)));
			return profils;
		}

		/// <summary>Le profil de cet id (null s'il n'existe pas)</summary>
		public static ProfilJoueur RechercherProfilParId(int id_profil)
		{
			ProfilJoueur profil = null;
			// If no row matches, the callback never runs and profil stays null.
			Lire("SELECT * FROM STA_profil_joueur WHERE id = @id", r => profil = LireProfil(r), P("@id", id_profil));
			return profil;
		}

		private static ProfilJoueur LireProfil(SQLiteDataReader r)
		{
			return new ProfilJoueur(Convert.ToInt32(r["id"]), Liste(Convert.ToString(r["attributs_principaux"])), Liste(Convert.ToString(r["attributs_secondaires"])), Liste(Convert.ToString(r["attributs_tertiaires"])));
		}

		private static List<byte> Liste(string texte)
		{
			// Empty pieces are dropped, so "6;;7;" gives [6, 7] and an empty column gives an empty
			// list; a piece that is not a whole number from 0 to 255 makes Convert.ToByte throw.
			return texte.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(u => Convert.ToByte(u)).ToList();
		}
	}
}
