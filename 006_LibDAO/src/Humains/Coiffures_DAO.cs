using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Humains;
using static LibDAO.Requete_Paires_DAO<LibDAO.Humains.Coiffures_DAO>;

namespace LibDAO.Humains
{
	/// <summary>
	/// Les coiffures (STA_coiffure) : pour chacune, le sexe, les couleurs de peau et de cheveux\nqui vont avec, écrites "0;10;20"
	/// </summary>
	public class Coiffures_DAO
	{
		private const string nomClasse = "Coiffures_DAO";

		public static List<Coiffure> RechercherToutesLesCoiffures()
		{
			List<Coiffure> coiffures = new List<Coiffure>();
			Lire("SELECT * FROM STA_coiffure ORDER BY type_coiffure", r => coiffures.Add(new Coiffure(Convert.ToByte(r["type_coiffure"]), Convert.ToByte(r["sexe"]),
				Liste(Convert.ToString(r["couleurs_peau"])), Liste(Convert.ToString(r["couleurs_cheveux"])))));
			return coiffures;
		}

		private static List<byte> Liste(string texte)
		{
			return texte.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(u => Convert.ToByte(u)).ToList();
		}
	}
}
