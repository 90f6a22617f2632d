/*
 * Saves and loads the two settings objects held in Options_Memoire as BinaryFormatter files in a
 * Parameters subfolder of the documents directory: Params goes to parameters.pbm and OptionsDuJeu
 * to options.pbm. Each loader first writes a default file if none exists and then deserializes it.
 * On an unexpected failure it deletes the file and rebuilds defaults, so the in-memory object is
 * left usable. ChargerLesParametres returns true when it had to write a fresh file. The class also
 * builds the paths of a language log file in the documents folder and in the application folder.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

using LibTRANSVERSE.Helper;
using LibCONSTANTES.Options;
using LibMEMOIRE.Options;

namespace LibSVC.Options
{
    public class Options_SVC
    {
        private const string nomClasse = "Options_SVC";

        public static bool IsDEBUG;

        /// <summary>
        /// Gets the lien fichier parameter.
        /// </summary>
        /// <returns>The lien fichier parameter.</returns>
        public static string GetLienFichierParam()
        {
            // All three documents-folder paths share the Parameters subfolder. Path.Combine does
            // not create that folder, so it must already exist before a FileStream opens one of
            // these paths.
            return Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Parameters", "parameters.pbm");
        }

        public static string GetLienFichierOptions()
        {
            return Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Parameters", "options.pbm");
        }

        public static string GetLienFichierLangue()
        {
            return Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Parameters", "log_langue.txt");
        }

        public static string GetLienFichierLangueLocal()
        {
            // Same file name as GetLienFichierLangue, but placed in the application's own folder.
            return Path.Combine(Utils.RechercherLePathDeLApplication(), "log_langue.txt");
        }

        /// <summary>
        /// Create parameter file.
        /// </summary>
        public static void CreerFichierParametre()
        {
            try
            {
                // FileMode.Create truncates an existing file or creates a new one. Whatever is
                // currently in Options_Memoire.Params is written, so callers must assign Params
                // first.
                FileStream fs = new FileStream(GetLienFichierParam(), FileMode.Create);
                BinaryFormatter formatter = new BinaryFormatter();
                // A SerializationException is only logged through Unity's Debug.Log, and the
                // stream is still closed. Errors raised while opening the file go to the outer
                // catch instead.
                try { formatter.Serialize(fs, Options_Memoire.Params); }
                catch (System.Runtime.Serialization.SerializationException e)
                { Debug.Log("Failed to serialize Parameters. Reason: " + e.Message); }
                finally { fs.Close(); }
                formatter = null;
                fs = null;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, $"Options_SVC > {MethodInfoHelper.GetCurrentMethod("CreerFichierParametre")}");
            }
        }

        /// <summary>
        /// Charger the parameters.
        /// </summary>
        public static bool ChargerLesParametres()
        {
            // Set to true on either path that writes a default file: the missing-file branch or
            // the recovery in the catch block.
            bool fichierCree = false;
            try
            {
                string dossier = GetLienFichierParam();

                // When the file is missing, a default Parameters object is serialized and then
                // read back below, so Params always ends up as the deserialized copy.
                if (!File.Exists(dossier))
                {
                    Options_Memoire.Params = new LibMEMOIRE.Options.Parameters();
                    CreerFichierParametre();
                    fichierCree = true;
                }

                FileStream fs = new FileStream(dossier, FileMode.Open);
                // A SerializationException is caught and logged only, which leaves Params as it
                // was before this call. Other errors, such as a failed cast to Parameters, reach
                // the outer catch.
                try { BinaryFormatter formatter = new BinaryFormatter(); Options_Memoire.Params = (Parameters)formatter.Deserialize(fs); }
                catch (System.Runtime.Serialization.SerializationException e)
                { Debug.Log("Failed to deserialize. Reason: " + e.Message); }
                finally { fs.Close(); }
                // Pushes the loaded values into Unity and the currency settings. The recovery path
                // below calls only LoadCurrency.
                Options_Memoire.Params.LoadParametersToUnity();
                Options_Memoire.Params.LoadCurrency();
                // Leurs setters portent l'échelle des notes et l'ordre des matchs là où le jeu les lit
                Options_Memoire.Params.TYPE_ECHELLE_NOTES = Options_Memoire.Params.TYPE_ECHELLE_NOTES;
                Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS = Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS;
                // A deserialized object can carry a null shortcut list. An empty list is
                // substituted so that later code can iterate over it.
                if (Options_Memoire.Params.CustomShorcuts == null)
                {
                    Options_Memoire.Params.CustomShorcuts = new System.Collections.Generic.List<System.Tuple<LibMETIER.IHM.ShortcutType, System.Collections.Generic.HashSet<KeyCode>>>();
                }
                fs = null;
            }
            catch (Exception ex)
            {
                // Recovery path: the file is deleted and rewritten with defaults first.
                // TYPE_RESOLUTION_ACTUELLE = -1 and rapport_erreur = true are set after that
                // write, so they exist only in memory until the next save.
                Options_Memoire.Params = new LibMEMOIRE.Options.Parameters();
                // File.Delete does not throw when the file is absent, but an exception thrown here
                // escapes the method because it sits inside the catch.
                File.Delete(GetLienFichierParam());
                CreerFichierParametre();
                fichierCree = true;
                Options_Memoire.Params.TYPE_RESOLUTION_ACTUELLE = -1;
                Options_Memoire.Params.rapport_erreur = true;
                Options_Memoire.Params.LoadCurrency();
                Monitoring.Exception(ex, $"Options_SVC > {MethodInfoHelper.GetCurrentMethod("ChargerLesParametres")}");
            }
            return fichierCree;
        }

        /// <summary>
        /// Charger the options.
        /// </summary>
        public static void ChargerLesOptions()
        {
            try
            {
                // CreerFichierOptions both assigns a default OptionsDuJeu and writes it to disk.
                if (!File.Exists(GetLienFichierOptions()))
                {
                    CreerFichierOptions();
                }

                // This second check matters because the creation step logs its errors instead of
                // throwing. If the file still does not exist, OptionsDuJeu keeps the default
                // object set during creation.
                if (File.Exists(GetLienFichierOptions()))
                {
                    using (Stream stream = File.Open(GetLienFichierOptions(), FileMode.Open))
                    {
                        BinaryFormatter binaryFormatter = new BinaryFormatter();
                        Options_Memoire.OptionsDuJeu = (LibMETIER.Options.OptionsJeu)binaryFormatter.Deserialize(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                // Order matters: the broken file is removed, a default file is written, then a new
                // default object is placed in memory.
                File.Delete(GetLienFichierOptions());
                CreerFichierOptions();
                Options_Memoire.OptionsDuJeu = new LibMETIER.Options.OptionsJeu();
                Monitoring.Exception(ex, $"Options_SVC > {MethodInfoHelper.GetCurrentMethod("ChargerLesOptions")}");
            }
        }

        /// <summary>
        /// Creates the fichier options.
        /// </summary>
        private static void CreerFichierOptions()
        {
            try
            {
                // The in-memory object is replaced first because SauvegarderOptions serializes
                // whatever OptionsDuJeu currently holds.
                Options_Memoire.OptionsDuJeu = new LibMETIER.Options.OptionsJeu();
                SauvegarderOptions();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, $"Options_SVC > {MethodInfoHelper.GetCurrentMethod("CreerFichierOptions")}");
            }
        }

        /// <summary>
        /// Saves the options.
        /// </summary>
        public static void SauvegarderOptions()
        {
            try
            {
                try
                {
                    // FileMode.Create overwrites any existing options file, and the using block
                    // closes the stream even when serialization throws.
                    using (Stream stream = File.Open(GetLienFichierOptions(), FileMode.Create))
                    {
                        BinaryFormatter binaryFormatter = new BinaryFormatter();
                        binaryFormatter.Serialize(stream, Options_Memoire.OptionsDuJeu);
                    }
                }
                catch (IOException e)
                {
                    // IOException is caught here, and any other exception, including serialization
                    // errors, falls through to the outer catch. Both log the same label.
                    Monitoring.Exception(e, $"Options_SVC > {MethodInfoHelper.GetCurrentMethod("SauvegarderOptions")}");
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, $"Options_SVC > {MethodInfoHelper.GetCurrentMethod("SauvegarderOptions")}");
            }
        }
    }
}
