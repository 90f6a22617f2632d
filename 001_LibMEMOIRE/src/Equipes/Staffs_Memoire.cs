using System.Collections.Generic;
using LibMETIER.Equipes.Staffs;

namespace LibMEMOIRE.Equipes
{
    /// <summary>
    /// Permet de stocker toutes les listes des staffs prsents dans le jeu, ou tout du moins en mmoire
    /// </summary>
    public class Staffs_Memoire
    {
        /// <summary>
        /// Liste des scouts libres
        /// </summary>
        public static List<Scout> ListeScoutsLibres;

        /// <summary>
        /// Liste es adjoints libres sur le march des transferts
        /// </summary>
        public static List<EntraineurAdjoint> ListeEntraineursAdjointsLibres;

        /// <summary>
        /// Liste des prparateurs physiques
        /// </summary>
        public static List<PreparateurPhysique> ListePreparateursPhysiqueLibres;

        /// <summary>
        /// Liste des kins
        /// </summary>
        public static List<Kine> ListeKinesLibres;

        #region METHODES
        /// <summary>
        /// Permet d'ajouter un scout en mmoire
        /// </summary>
        /// <param name="scout">Scout  ajouter</param>
        public static void AjouterScoutLibre(Scout scout)
        {
            // No duplicate check, so the same scout can be listed twice.
            ListeScoutsLibres.Add(scout);
        }

        /// <summary>
        /// Permet de retirer un scout en mmoire
        /// </summary>
        /// <param name="scout">Scout  enlever</param>
        public static void RetirerScoutLibre(Scout scout)
        {
            // Matches on IdScout, not on the reference, and removes every entry with that id,
            // duplicates included; an absent id is a no-op.
            ListeScoutsLibres.RemoveAll(u => u.IdScout == scout.IdScout);
        }

        /// <summary>
        /// Permet d'ajouter un adjoint en mmoire
        /// </summary>
        /// <param name="adjoint">Adjoint  ajouter</param>
        public static void AjouterEntraineurAdjointLibre(EntraineurAdjoint adjoint)
        {
            // No duplicate check; the same assistant can be listed twice.
            ListeEntraineursAdjointsLibres.Add(adjoint);
        }

        /// <summary>
        /// Permet de retirer un adjoint en mmoire
        /// </summary>
        /// <param name="adjoint">Adjoint  enlever</param>
        public static void RetirerEntraineurAdjointLibre(EntraineurAdjoint adjoint)
        {
            // Matches on IdCoach and removes every entry with that id; an absent id is a no-op.
            ListeEntraineursAdjointsLibres.RemoveAll(u => u.IdCoach == adjoint.IdCoach);
        }

        /// <summary>
        /// Permet d'ajouter un preparateur en mmoire
        /// </summary>
        /// <param name="preparateur">Preparateur  ajouter</param>
        public static void AjouterPreparateurPhysiqueLibre(PreparateurPhysique preparateur)
        {
            // No duplicate check; the same trainer can be listed twice.
            ListePreparateursPhysiqueLibres.Add(preparateur);
        }

        /// <summary>
        /// Permet de retirer un preparateur en mmoire
        /// </summary>
        /// <param name="preparateur">Preparateur  enlever</param>
        public static void RetirerPreparateurPhysiqueLibre(PreparateurPhysique preparateur)
        {
            // Matches on IdPreparateur and removes all entries with that id; an absent id changes
            // nothing.
            ListePreparateursPhysiqueLibres.RemoveAll(u => u.IdPreparateur == preparateur.IdPreparateur);
        }

        /// <summary>
        /// Permet d'ajouter un kine en mmoire
        /// </summary>
        /// <param name="kine">Kine  ajouter</param>
        public static void AjouterKineLibre(Kine kine)
        {
            // No duplicate check; the same physio can be listed twice.
            ListeKinesLibres.Add(kine);
        }

        /// <summary>
        /// Permet de retirer un kine en mmoire
        /// </summary>
        /// <param name="kine">Kine  enlever</param>
        public static void RetirerKineLibre(Kine kine)
        {
            // Matches on IdKine and removes every entry with that id; an absent id changes
            // nothing.
            ListeKinesLibres.RemoveAll(u => u.IdKine == kine.IdKine);
        }
        #endregion
    }
}
