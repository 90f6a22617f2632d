using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibMETIER.Simulations;
using System;
using System.Collections.Generic;
using System.Windows;

namespace LibMEMOIRE.IHM
{
    /// <summary>
    /// Classe permettant de stocker les donnes relatives aux IHM
    /// </summary>
    public class IHM_Memoire
    {
        /// <summary>
        /// Type d'affichage de la 3D dans les statistiques des joueurs
        /// </summary>
        public static byte TypeAffichage3D = 1;

        /// <summary>
        /// Type d'affichage des statistiques des joueurs
        /// </summary>
        public static byte TypeAffichageStatistiques = 0;

        /// <summary>
        /// Id du calendrier ayant t modifi
        /// </summary>
        public static int Calendrier_a_change = 0;

        /// <summary>
        /// Id du classement  afficher. Id obtenu via CompetitionClub.Id
        /// </summary>
        public static int Classement_a_change = 0;

        /// <summary>
        /// Id de la ligue  afficher. Id obtenu via LigueJoueur
        /// </summary>
        public static int Ligue_a_change = 0;

        /// <summary>
        /// Permet de connatre lensemble des informations  subir lsecption dans le match
        /// Mis  la place entre des :
        /// ACTIONS
        /// TACTIQUES
        /// </summary>
        public static List<SimulationInformation>[] InformationsSimulees = new List<SimulationInformation>[11];

        /// <summary>
        /// Liste des formes  afficher en overlay
        /// </summary>
        protected static List<Tuple<string, Object>> ControlesAAfficher = new List<Tuple<string, object>>();

        #region ACCESEURS
        /// <summary>
        /// Retourne la liste des contrles  afficher
        /// </summary>
        /// <returns></returns>
        public static List<Tuple<string, Object>> GetControlesAAfficher()
        {
            // Returns the stored list itself, not a copy, so callers see every later change.
            return ControlesAAfficher;
        }

        /// <summary>
        /// Clear la liste des contrles  afficher
        /// </summary>
        /// <returns></returns>
        public static void ClearControlesAAfficher()
        {
            // Runs without the lock taken by AjouterUnControleAAfficher, so it must not overlap an
            // add.
            ControlesAAfficher.Clear();
        }

        /// <summary>
        /// Supprime un lment de la liste des contrles  afficher
        /// </summary>
        /// <returns></returns>
        public static void RemoveControleAAfficher(int index)
        {
            // index must be within the list or RemoveAt throws; this call does not take the lock
            // either.
            ControlesAAfficher.RemoveAt(index);
        }

        /// <summary>
        /// Ajoute un lment de la liste des contrles  afficher
        /// </summary>
        /// <returns></returns>
        public static void AjouterUnControleAAfficher(string item1, object item2)
        {
            // Locks on the list itself, so other code locking the same list is serialised with
            // these adds.
            lock (ControlesAAfficher)
            {
                ControlesAAfficher.Add(new Tuple<string, object>(item1, item2));
            }
        }

        /// <summary>
        /// Permet de connatre l'ensemble des messages  ne pas afficher dans l'interface
        /// </summary>
        public static List<MessageEmail> ListeDesMessagesToleres = new List<MessageEmail>();

        /// <summary>
        /// Sizes use the System.Windows Size type.
        /// </summary>
        public static Size SizeEcran { get; set; }
        public static Size SizeContenu { get; set; }

        public static bool FORCER_TAG_HYPERLINK_AUCUN = false;
        #endregion
    }
}
