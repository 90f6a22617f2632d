/*
 * Keeps the ids of followed players in the shared list Joueurs_Memoire.listeJoueurSuivis, which
 * initialiserListeJoueursSuivis must build from the DYN_Liste table before any other method here
 * reads it. Adding and removing call the DAO first and update memory only after that call returns,
 * so an exception leaves the in-memory list untouched. rechercherTouslesObjetsJoueursSuivis turns
 * the ids back into Joueur objects taken from the loaded players.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibDAO.Joueurs;
using LibLOCA;
using LibMEMOIRE.Joueurs;
using LibMETIER.Joueurs;
using LibSVC.Design;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using UnityEngine;
using Localization = LibLOCA.Localisation;

namespace LibSVC.Joueurs
{
    /// <summary>
    /// Classe de gestion des joueurs genere ou non
    /// </summary>
    public class JoueursSuivis_SVC
    {
        private const String nomClasse = "JoueursSuivis_SVC";

        public static void initialiserListeJoueursSuivis(SQLiteConnection connev)
        {
            try
            {
                // The list is created anew before reading, so a second load replaces the ids
                // instead of appending them, and a failed query still leaves an empty list rather
                // than null.
                Joueurs_Memoire.listeJoueurSuivis = new List<int>();

                using (
                    var command = new SQLiteCommand("SELECT * FROM DYN_Liste", connev))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Joueurs_Memoire.listeJoueurSuivis.Add(Convert.ToInt32(reader["id_joueur"]));
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static List<int> rechercherTouslesJoueursSuivis()
        {
            // Returns the shared list itself, so a caller that edits it changes the followed set
            // in memory without touching the database.
            return Joueurs_Memoire.listeJoueurSuivis;
        }

        public static bool isJoueurSuivi(int idj)
        {
            return Joueurs_Memoire.listeJoueurSuivis.Contains(idj);
        }

        public static Dictionary<byte, string[]> GetLocalizationForShortlistsButton()
        {
            Dictionary<byte, string[]> localizations = new Dictionary<byte, string[]>();
            Design_SVC.RechercherStringSexe(1);

            localizations.Add(1, new string[] { Localization.GetStringFromResources("JOUEUR_DETAIL_SELECTION"), Localization.GetStringFromResources("JOUEUR_DETAIL_MSELECTION")});
            localizations.Add(0, new string[] { Localization.GetStringFromResources("JOUEUR_DETAIL_SELECTION"), Localization.GetStringFromResources("JOUEUR_DETAIL_MSELECTION") });

            return localizations;
        }

        public static void ajouterJoueurSuivi(int idj)
        {
            try
            {
                JoueursSuivis_DAO.AjouterUnJoueurSuivi(idj);
                // The DAO is called whatever the state, but the check keeps a player already
                // followed from appearing twice in memory.
                if(!isJoueurSuivi(idj))
                    Joueurs_Memoire.listeJoueurSuivis.Add(idj);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static void retirerJoueurSuivi(int idj)
        {
            try
            {
                JoueursSuivis_DAO.SupprimerUnJoueurSuivi(idj);
                // Removes only the first matching id and does nothing when the id is absent.
                Joueurs_Memoire.listeJoueurSuivis.Remove(idj);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static List<Joueur> rechercherTouslesObjetsJoueursSuivis()
        {
            List<Joueur> listeObjJoueurSuivi = new List<Joueur>();

            List<int> temp = rechercherTouslesJoueursSuivis();

            // Results follow the order of Joueurs_Memoire.ListeJoueurs, and followed ids with no
            // loaded player are skipped.
            for (int i = 0; i < Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                if (temp.Contains(Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdJoueur))
                    listeObjJoueurSuivi.Add(Joueurs_Memoire.ListeJoueurs[i]);
            }

            return listeObjJoueurSuivi;
        }
    }
}
