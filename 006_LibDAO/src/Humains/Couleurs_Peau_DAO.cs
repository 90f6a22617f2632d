using System;
using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibMETIER.Humains;
using static LibDAO.Requete_Paires_DAO<LibDAO.Humains.Couleurs_Peau_DAO>;

namespace LibDAO.Humains
{
	/// <summary>
	/// La part de chaque couleur de peau parmi les gens d'un pays (STA_pays_couleur_peau)
	/// </summary>
	public class Couleurs_Peau_DAO
	{
		private const string nomClasse = "Couleurs_Peau_DAO";

		/// <summary>Le poids de chaque couleur de peau chez les gens du pays</summary>
		public static RepartitionCouleurPeau RechercherToutesLesCouleursDePeauPossiblesPourLaNationalite(int id_pays)
		{
			Dictionary<byte, int> poids = new Dictionary<byte, int>();
			Lire("SELECT couleur_peau, poids FROM STA_pays_couleur_peau WHERE id_pays = @id_pays", r => poids[Convert.ToByte(r["couleur_peau"])] = Convert.ToInt32(r["poids"]), P("@id_pays", id_pays));
			return new RepartitionCouleurPeau(id_pays, poids);
		}
	}
}
