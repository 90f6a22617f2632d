/*
 * Filters a list of competitions by search terms, keeping a competition only when every term is
 * found inside its name, its abbreviation or its organizer's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using LibTRANSVERSE.Helper;
using LibBDD;
using System.Data.SQLite;
using LibMETIER.Competitions;

namespace LibSVC.Competitions
{
    public class Filtres_Competitions_SVC
    {
        private const string nomClasse = "Filtres_Competitions_SVC";

        public static List<Competition> TrierSelonNom(String[] nom, List<Competition> amj)
        {
            List<Competition> camj = new List<Competition>();
            try {
                // The input order is kept, and an empty term array keeps every competition. E.g.
                // the terms "cup" and "north" keep "North Cup" but drop "South Cup", since "north"
                // matches none of its three fields.
                for (int i = 0; i < amj.Count; i++)
                {
                    int j = 0;
                    bool aTrier = true;
                    while (j < nom.Length)
                    {
                        // The fields and the terms are lowercased and stripped of diacritics.
                        if ((!String_Utils.RemoveDiacritics(amj[i].NomCompetition.ToLower()).Contains(String_Utils.RemoveDiacritics(nom[j].ToLower()))) &&
                            (!String_Utils.RemoveDiacritics(amj[i].AbrevChamp.ToLower()).Contains(String_Utils.RemoveDiacritics(nom[j].ToLower()))) && 
                            (!String_Utils.RemoveDiacritics(amj[i].NomOrganisateur.ToLower()).Contains(String_Utils.RemoveDiacritics(nom[j].ToLower()))))
                        {
                            aTrier = false;
                        }
                        j++;
                    }
                    if (aTrier)
                        camj.Add(amj[i]);
                }
            }
            catch (Exception ex) {
                // On an exception, such as a null field, the competitions kept so far are
                // returned.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("TrierSelonNom"));
            }
            return camj;
        }
    }
}
