using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO.Joueurs;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Joueurs
{
    /// <summary>
    ///     Classe de service des profils de joueurs
    /// </summary>
    public class ProfilsJoueur_SVC
    {
        private const String nomClasse = "ProfilsJoueur_SVC";

        /// <summary>
        ///     Rechercher tous les profils à partir de Profil_Joueur
        /// </summary>
        /// <returns></returns>
        public static List<ProfilJoueur> RechercherTousLesProfilsDeJoueur()
        {
           return ProfilsJoueur_DAO.RechercherTousLesProfilsDeJoueur();
        }

        /// <summary>
        /// Rechercher le profil d'après l'id
        /// </summary>
        /// <param name="id_profil"></param>
        /// <returns></returns>
        public static ProfilJoueur RechercherProfilParId(int id_profil)
        {
            return ProfilsJoueur_DAO.RechercherProfilParId(id_profil);
        }

        /// <summary>
        ///     Rechercher le profil d'un joueur en comparant ses notes
        ///     Rechercher les 2 premières notes pour un profil trouvé dans Profil_Correspond pour ce joueur
        ///     Si pas trouvé rechercher les 3èmes et les 4èmes
        ///     Si pas trouvé alors rechercher les 5èmes et 6èmes
        /// </summary>
        /// <returns></returns>
        public static List<ProfilJoueur> RechercherLeProfilDuJoueur(List<ProfilJoueur> _listeProfils,
            Joueur joueur)
        {
            List<ProfilJoueur> listeProfilsTrouves = new List<ProfilJoueur>();

            try
            {
                // Notes are sorted highest first, so offset cpt*2 compares pairs of notes: the top
                // 2, then 3rd and 4th, then 5th and 6th.
                List<AttributePlayer> listeNotesDuJoueur =
                    joueur.Attributs.GetToutesLesNotesDuJoueur()
                        .OrderByDescending(u => u.Item2).ToList();

                // The loop stops at the first pair that matches any profile, and all profiles
                // matching that pair are returned. If none of the three pairs match, or an
                // exception is logged, the list is empty.
                for (int cpt = 0; cpt < 3 && listeProfilsTrouves.Count == 0; cpt++)
                {
                    //Recherche dans les profils
                    for (int i = 0; i < _listeProfils.Count; i++)
                        if (_listeProfils[i].EstCeQueLeJoueurEstDeCeProfil(listeNotesDuJoueur, cpt*2))
                        {
                            listeProfilsTrouves.Add(_listeProfils[i]);
                        }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return listeProfilsTrouves;
        }
    }
}
