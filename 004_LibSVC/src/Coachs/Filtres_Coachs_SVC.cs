using System.Collections.Generic;
using LibMETIER.Coachs;

namespace LibSVC.Coachs
{
    /// <summary>
    /// Les filtres de la recherche des coachs, comme ceux des joueurs et des équipes
    /// </summary>
    public class Filtres_Coachs_SVC
    {
        /// <summary>
        /// Les coachs dont le nom ou le prénom contient chacun des mots cherchés (sans accents ni
        /// majuscules) ; sans mot, tous
        /// </summary>
        public static List<Coach> TrierSelonNom(string[] nom, List<Coach> coachs)
        {
            List<Coach> resultat = new List<Coach>();
            for (int i = 0; i < coachs.Count; i++)
            {
                bool ok = true;
                for (int j = 0; j < nom.Length && ok; j++)
                {
                    string mot = LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(nom[j].ToLower());
                    ok = LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(coachs[i].Nom.ToLower()).Contains(mot)
                        || LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(coachs[i].Prenom.ToLower()).Contains(mot);
                }
                if (ok)
                    resultat.Add(coachs[i]);
            }
            return resultat;
        }
    }
}
