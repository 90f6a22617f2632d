using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Equipes;


namespace LibSVC.Equipes
{
    public class Filtres_Equipes_SVC
    {
        #region FIELD MEMBER
        private const string nomClasse = "Filtres_Equipes_SVC";
		#endregion

		#region METHODS
		/// <summary>
		/// Trie une liste d'équipe selon plusieurs mots clé.
		/// </summary>
		/// <param name="nom"></param>
		/// <param name="amj"></param>
		/// <returns></returns>
		public static List<Equipe> TrierSelonNom(string[] nom, List<Equipe> amj)
		{
			int i = 0;
			try
			{
				List<Equipe> maliste = new List<Equipe>();
				for (i = 0; i < amj.Count; i++)
				{
					Int32 j = 0;
					Boolean retenu = true;
					for (j = 0; j < nom.Length; j++)
					{
						// A team is kept only if every keyword appears in its short name or its
						// full name, both sides lowercased and without accents. An empty keyword
						// array keeps every team.
						if (!LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(amj[i].NomCourtEquipe.ToLower()).Contains(LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(nom[j].ToLower()))
							&& !LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(amj[i].NomEquipe.ToLower()).Contains(LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(nom[j].ToLower())))
						{
							retenu = false;
						}
					}

					if (retenu)
					{
						maliste.Add(amj[i]);
					}
				}

				return maliste;
			}
			catch (Exception e)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("TrierSelonNom"));
				// Any exception, including a null list, is logged and gives null instead of an
				// empty list.
				return null;
			}
		}
        #endregion
    }
}
