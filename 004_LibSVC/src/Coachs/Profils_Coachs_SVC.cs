using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LibCONSTANTES.Options;
using LibMETIER.Coachs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Coachs
{
    /// <summary>
    /// Les profils des coachs que l'utilisateur a créés, gardés hors des parties (dans ses documents)
    /// pour les reprendre dans une nouvelle carrière : une ligne par coach, le plus récent d'abord
    /// </summary>
    public class Profils_Coachs_SVC
    {
        private const string nomClasse = "Profils_Coachs_SVC";

        /// <summary>Le fichier des profils</summary>
        public static string FichierProfils
        {
            get { return Path.Combine(Options_CONSTANTES.dossierMesDocuments, "profils_coachs.txt"); }
        }

        /// <summary>
        /// Garde le profil du coach : son nom, sa naissance, son sexe, sa nationalité et son
        /// apparence ; il remplace le profil du même prénom et nom
        /// </summary>
        public static void SaveProfile(Coach coach)
        {
            try
            {
                string ligne = string.Join("\t", new object[] { coach.Prenom, coach.Nom, coach.JourNaissance, coach.MoisNaissance, coach.AnneeNaissance,
                    coach.Sexe, coach.NationaliteId, coach.TypeBarbe, coach.TypeCoiffure, coach.CouleurCheveux, coach.CouleurDePeau });
                string debut = coach.Prenom + "\t" + coach.Nom + "\t";

                List<string> lignes = File.Exists(FichierProfils) ? File.ReadAllLines(FichierProfils).ToList() : new List<string>();
                lignes.RemoveAll(u => u.StartsWith(debut));
                lignes.Insert(0, ligne);

                Directory.CreateDirectory(Path.GetDirectoryName(FichierProfils));
                File.WriteAllLines(FichierProfils, lignes);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
