using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LibMEMOIRE.Geographie;
using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;

namespace LibSVC.Geographie
{
    /// <summary>
    /// Les pays, lus dans la liste en mémoire (Pays_Memoire)
    /// </summary>
    public class Pays_SVC
    {
        public const string nomClasse = "Pays_SVC";

        /// <summary>
        /// Recherche un pays (null s'il n'existe pas)
        /// </summary>
        public static Pays RechercherPaysParId(int id_pays)
        {
            Pays pays = null;
            try
            {
                pays = Pays_Memoire.ListePays.FirstOrDefault(u => u.Id == id_pays);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherPaysParId"));
            }
            return pays;
        }

        /// <summary>
        /// Recherche tous les pays, ou seulement les nationalités
        /// </summary>
        public static List<Pays> RechercherTousLesPays(bool uniquement_nationalites)
        {
            List<Pays> liste = new List<Pays>();
            try
            {
                liste = Pays_Memoire.ListePays.Where(u => !uniquement_nationalites || u.EstCeUneNationalite).ToList();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesPays"));
            }
            return liste;
        }

        /// <summary>
        /// Recherche les pays d'un continent, ou seulement ses nationalités
        /// </summary>
        public static List<Pays> RechercherPaysParContinent(int id_continent, bool uniquement_nationalites)
        {
            return RechercherTousLesPays(uniquement_nationalites).Where(u => u.IdContinentParent == id_continent).ToList();
        }

        /// <summary>
        /// Le fichier du drapeau d'un pays, d'après son abréviation
        /// </summary>
        public static string GetDrapeauLink(string abreviation)
        {
            return Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "pays", abreviation + ".png");
        }

        /// <summary>
        /// Le fichier du drapeau d'un pays (vide s'il n'existe pas)
        /// </summary>
        public static string GetDrapeauLink(int id_pays)
        {
            Pays pays = RechercherPaysParId(id_pays);
            return pays != null ? GetDrapeauLink(pays.Abrev) : string.Empty;
        }
    }
}
