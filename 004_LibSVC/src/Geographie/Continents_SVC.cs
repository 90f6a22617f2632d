/*
 * Looks up continents in the shared in-memory list Continents_Memoire.ListeContinents: by id, all
 * of them or only those without child continents, or only those with at least one competition from
 * the national competitions service. Each method catches any exception, reports it to Monitoring
 * with the class and method name, and returns what it had built so far. Nothing is cached or
 * changed, so every call walks the list again.
 */
using LibMEMOIRE.Geographie;
using LibMETIER.Geographie;
using LibSVC.Competitions.Nationales;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;

namespace LibSVC.Geographie
{
    public class Continents_SVC
    {
        /// <summary>
        /// Prefix of the location string passed to Monitoring.Exception in each catch block.
        /// </summary>
        public const string nomClasse = "Continents_SVC";

        /// <summary>
        /// Permet de rechercher un continent grâce à son ID.
        /// </summary>
        /// <param name="id_continent"></param>
        /// <returns></returns>
        public static Continent RechercherContinentParId(int id_continent)
        {
            Continent continent = null;

            try
            {
                var i = 0;
                // The scan stops at the first match, so with duplicate ids the earliest entry in
                // list order wins.
                while (i < Continents_Memoire.ListeContinents.Count && continent == null)
                {
                    if (Continents_Memoire.ListeContinents[i].Id == id_continent)
                    {
                        continent = Continents_Memoire.ListeContinents[i];
                    }
                    i++;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherContinentParId"));
            }

            // Null when no id matches or when the scan threw.
            return continent;
        }

        /// <summary>
        /// Permet de rechercher tous les continents existants dans le jeu.
        /// - parents, détermine s'il retourne tous les continents (true) ou seulement les continents fils (false).
        /// </summary>
        /// <returns></returns>
        public static List<Continent> RechercherTousLesContinents(bool parents)
        {
            List<Continent> s_continents = new List<Continent>();

            try
            {
                for (var i = 0; i < Continents_Memoire.ListeContinents.Count; i++)
                {
                    // With parents true every continent is kept; with false only leaves, so a
                    // continent with two child continents is skipped.
                    if ((parents == true || Continents_Memoire.ListeContinents[i].ContinentsFils.Count == 0))
                    {
                        s_continents.Add(Continents_Memoire.ListeContinents[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesContinents"));
            }

            return s_continents;
        }

        /// <summary>
        /// Permet de rechercher tous les continents qui possèdent au moins une compétition.
        /// </summary>
        /// <returns></returns>
        public static List<Continent> RechercherTousLesContinentsAvecCompetitions()
        {
            List<Continent> s_continents = new List<Continent>();

            try
            {
                for (var i = 0; i < Continents_Memoire.ListeContinents.Count; i++)
                {
                    // One service query per continent; a continent is kept only when the returned
                    // list is non-empty.
                    if (CompetitionsNationales_SVC.RechercherToutesLesCompetitionsDuContinent(Continents_Memoire.ListeContinents[i].Id).Count > 0)
                    {
                        s_continents.Add(Continents_Memoire.ListeContinents[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesContinentsAvecCompetitions"));
            }

            // After an exception this is the partial list built up to the failing continent.
            return s_continents;
        }
    }
}
