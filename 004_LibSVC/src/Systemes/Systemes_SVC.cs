/*
 * Manages the "Tactics" play files kept under the user's documents folder and the objects loaded
 * from them. InitialiserLeDossierDesSystemes sets the two folder paths in Systemes_CONSTANTES, so
 * it must run before any lookup. It also copies bundled XML plays that are missing from the main
 * folder. The lookup methods take names and metadata from Systemes_DAO, deserialize each matching
 * XML file into a Systeme, and copy Protection and IdSysteme from the DAO row.
 * ChargerTouslesSystemes fills Systemes_MEMOIRE with the loaded ones. Most methods log exceptions
 * through Monitoring and return whatever they built so far.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using LibCONSTANTES.Options;
using LibCONSTANTES.Systemes;
using LibDAO.Systemes;
using LibMEMOIRE.Systemes;
using LibMETIER.Systemes;
using LibMETIER.Systemes.ElementsSystemes.Defense;
using LibMETIER.Systemes.ElementsSystemes.Defense.Zone;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibSVC.Systemes
{
    public class Systemes_SVC
    {
        #region Constantes

        private const string nomClasse = "Systemes_SVC";

        #endregion

        #region Publique
        public static void InitialiserLeDossierDesSystemes(BackgroundWorker worker, double minPercentage, double maxPercentage)
        {
            try
            {
                // Both paths are assigned here and read by every other file method, so calling
                // anything else first leaves them unset.
                Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL = Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Tactics");
                Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM = Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Tactics", "custom");

                String dossierPath = Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL;

                if (!Directory.Exists(dossierPath))
                {
                    Directory.CreateDirectory(dossierPath);
                    // Access is granted only when a folder is newly created here; both folders get
                    // it again after copying.
                    Files.GrantAccess(dossierPath);
                }

                dossierPath = Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM;

                if (!Directory.Exists(dossierPath))
                {
                    Directory.CreateDirectory(dossierPath);
                    Files.GrantAccess(dossierPath);
                }

                // Copying runs after both folders exist, because it writes into the main folder.
                VerifierLaPresenceDesSystemes(worker, minPercentage, maxPercentage);

                dossierPath = Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL;
                Files.GrantAccess(dossierPath);

                dossierPath = Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM;
                Files.GrantAccess(dossierPath);

            }
            catch (Exception ex)
            {
                // Failures are logged, not rethrown, so startup continues even without the
                // folders.
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("InitialiserLeDossierDesSystemes"));
            }
        }
        /// <summary>
        /// Copies every bundled "Includes/plays" XML file whose name is missing from the main
        /// Tactics folder and reports progress per source file; existing files are never
        /// overwritten.
        /// </summary>
        static void VerifierLaPresenceDesSystemes(BackgroundWorker worker, double minPercentage, double maxPercentage)
        {
            try
            {
                //Verification de la presence des fichiers dans le dossier
                var dossierPathSource = Path.Combine(Utils.RechercherLePathDeLApplication(), "Includes/plays");
                // The +1 skips the separator after the folder, so the substring below is the bare
                // file name: for source folder "C:\App\Includes/plays", the file "...plays\t.xml"
                // gives "t.xml".
                int prefixSource = dossierPathSource.Length + 1;
                int prefixDest = Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL.Length + 1;

                String[] filesSource;
                String[] filesDest;
                List<String> filesDestTraitees = new List<String>();

                filesSource = Directory.GetFiles(dossierPathSource, "*.xml");
                filesDest = Directory.GetFiles(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL, "*.xml");

                for (Int32 j = 0; j < filesDest.Length; j++)
                {
                    filesDestTraitees.Add(filesDest[j].Substring(prefixDest, filesDest[j].Length - prefixDest));
                }

                for (Int32 i = 0; i < filesSource.Length; i++)
                {
                    //Verif du fichier
                    var nomFichier = filesSource[i].Substring(prefixSource, filesSource[i].Length - prefixSource);
                    // List.Contains compares names case-sensitively, so a file differing only in
                    // case is copied anyway.
                    if (!filesDestTraitees.Contains(nomFichier))
                    {
                        //On copie les files qui sont dans le dossier Include mais pas dans le dossier du jeu directement dans le dossier du joueur
                        var destinationPath = Path.Combine(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL, nomFichier);
                        File.Copy(filesSource[i], destinationPath);
                        // Adding the copied name keeps the list matching what is now on disk.
                        filesDestTraitees.Add(nomFichier);
                    }

                    if (worker != null)
                    {
                        // Integer percentage of files already handled: with 4 files this gives 0,
                        // 25, 50 and 75, never 100. With no source files the loop never runs, so
                        // there is no division by zero.
                        worker.ReportProgress(LibTRANSVERSE.Helper.Utils.ConvertPercentageForLoading((Int32)((i * 100) / filesSource.Length), minPercentage, maxPercentage));
                    }
                }

            }
            catch (Exception ex)
            {
                // A missing bundled folder makes Directory.GetFiles throw, which ends up here with
                // nothing copied.
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("VerifierLaPresenceDesSystemes"));
            }
        }
        static public void ChargerTouslesSystemes()
        {
            try
            {
                // The list is replaced before loading, so a failure leaves an empty or partial
                // list in memory.
                Systemes_MEMOIRE.SystemesEnMemoire = new List<Systeme>();

                List<Systeme> listSysteme = RechercherTousLesObjetsSystemes();
                for (Int32 i = 0; i < listSysteme.Count; i++)
                {
                    // Only non-null systems with JoueurQuiTire above zero are kept in memory.
                    if (listSysteme[i] != null && listSysteme[i].JoueurQuiTire > 0)
                    {
                        Systemes_MEMOIRE.SystemesEnMemoire.Add(listSysteme[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("ChargerTouslesSystemes"));
            }
        }

        /// <summary>
        /// Looks for "&lt;nom_fichier&gt;.xml" in the main folder first and then in the custom
        /// folder, so a main-folder file wins when both exist.
        /// </summary>
        static public Systeme RechercherSystemeFromXML(String nom_fichier)
        {
            Systeme systemeTrouve = null;
            try
            {
                // Starts with an empty Systeme, so a missing file or failed deserialization
                // returns a blank object rather than null.
                systemeTrouve = new Systeme();

                var dossierPath = Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL;
                var filePath = Path.Combine(dossierPath, nom_fichier + ".xml");
                if (!File.Exists(filePath))
                {
                    dossierPath = Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM;
                    filePath = Path.Combine(dossierPath, nom_fichier + ".xml");
                }

                if (File.Exists(filePath))
                {
                    using (StreamReader reader = new StreamReader(filePath))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(Systeme));

                        systemeTrouve = (Systeme)serializer.Deserialize(reader);
                        // FinaliserLeChargementDuSysteme runs right after deserialization; if it
                        // throws, the object is returned without NomFichier set.
                        systemeTrouve.FinaliserLeChargementDuSysteme();
                    }
                    // NomFichier holds the name without ".xml", which SupprimerSysteme relies on
                    // to rebuild the path.
                    systemeTrouve.NomFichier = nom_fichier;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherSystemeFromXML"));
            }

            return systemeTrouve;
        }

        /// <summary>
        /// Returns custom-folder systems whose Nom is not already known to the DAO, skipping any
        /// file named "base".
        /// </summary>
        static public List<Systeme> RechercherLesSystemesAImporter()
        {
            List<Systeme> listSystemeAImporter = new List<Systeme>();

            try
            {
                String[] fichiers = Directory.GetFiles(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM, "*.xml");

                List<Systeme> listeSystemes = RechercherTousLesSystemes();

                for (Int32 i = 0; i < fichiers.Length; i++)
                {
                    // Backslashes are normalized so the split works on both separator styles; the
                    // last part is the file name.
                    var parts = fichiers[i].Replace('\\', '/').Split('/');

                    // Only the text before the first dot is used, so "my.play.xml" is looked up as
                    // "my".
                    String[] nomSysteme = parts[parts.Length - 1].Split('.');

                    if (nomSysteme[0] != "base")
                    {
                        // This lookup checks the main folder first, so a same-named file there is
                        // loaded instead of the custom one.
                        Systeme systeme = RechercherSystemeFromXML(nomSysteme[0]);

                        // Names are compared exactly; a system whose file is missing loads as a
                        // blank object with whatever default Nom Systeme has.
                        if (listeSystemes.Count(u => u.Nom == systeme.Nom) == 0)
                        {
                            listSystemeAImporter.Add(systeme);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherLesSystemesAImporter"));
            }

            return listSystemeAImporter;
        }



        static public List<Systeme> RechercherTousLesSystemes()
        {
            return new Systemes_DAO().RechercherTousLesSystemes();
        }

        /// <summary>
        /// The byte selects one protection level: RecherchesTouslesObjetsSystemesEditables passes
        /// 0, and RecherchesTouslesObjetsSystemesVisualisables combines 0 and 1.
        /// </summary>
        static public List<Systeme> RechercherTousLesSystemes(Byte protection)
        {
            return new Systemes_DAO().RechercherTousLesSystemes(protection);
        }

        /// <summary>
        /// Rechercher tous les systemes puis les charger depuis leur fichier xml
        /// </summary>
        /// <returns></returns>
        static public List<Systeme> RechercherTousLesObjetsSystemes()
        {
            List<Systeme> listSysteme = new List<Systeme>();

            try
            {
                List<Systeme> listeTousSystemes = RechercherTousLesSystemes();

                for (int i = 0; i < listeTousSystemes.Count; i++)
                {
                    // The XML file is located by the DAO's Nom, not by NomFichier.
                    Systeme systemeTemp = RechercherSystemeFromXML(listeTousSystemes[i].Nom);

                    // Protection and IdSysteme come from the DAO row and overwrite whatever the
                    // XML held.
                    systemeTemp.Protection = listeTousSystemes[i].Protection;
                    systemeTemp.IdSysteme = listeTousSystemes[i].IdSysteme;

                    listSysteme.Add(systemeTemp);
                }

            }
            catch (Exception ex)
            {
                // An exception at any row stops the loop, and the systems loaded so far are
                // returned.
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesObjetsSystemes"));
            }

            return listSysteme;
        }

        /// <summary>
        /// recherche uniquement les systemes qu'on peut modifier
        /// </summary>
        /// <returns></returns>
        static public List<Systeme> RecherchesTouslesObjetsSystemesEditables()
        {
            List<Systeme> listSysteme = new List<Systeme>();
            try
            {
                List<Systeme> listeTousSystemes = RechercherTousLesSystemes(0);

                for (int i = 0; i < listeTousSystemes.Count; i++)
                {
                    Systeme systemeTemp = RechercherSystemeFromXML(listeTousSystemes[i].Nom);

                    systemeTemp.Protection = listeTousSystemes[i].Protection;
                    systemeTemp.IdSysteme = listeTousSystemes[i].IdSysteme;

                    listSysteme.Add(systemeTemp);
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("RecherchesTouslesObjetsSystemesEditables"));
            }

            return listSysteme;
        }

        /// <summary>
        /// recherche les systemes qu'on peut visualiser
        /// </summary>
        /// <returns></returns>
        static public List<Systeme> RecherchesTouslesObjetsSystemesVisualisables()
        {
            List<Systeme> listSysteme = new List<Systeme>();
            try
            {
                List<Systeme> listeTousSystemes = RechercherTousLesSystemes(0);
                // Level 1 rows follow level 0 rows, and the output keeps that order.
                listeTousSystemes.AddRange(RechercherTousLesSystemes(1));

                for (int i = 0; i < listeTousSystemes.Count; i++)
                {
                    Systeme systemeTemp = RechercherSystemeFromXML(listeTousSystemes[i].Nom);

                    systemeTemp.Protection = listeTousSystemes[i].Protection;
                    systemeTemp.IdSysteme = listeTousSystemes[i].IdSysteme;

                    listSysteme.Add(systemeTemp);
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("RecherchesTouslesObjetsSystemesVisualisables"));
            }
            return listSysteme;
        }


        static public void PersisterUnSysteme(Systeme _systeme)
        {
            new Systemes_DAO().PersisterUnSysteme(_systeme);
        }

        static public Position Zone_2_3(int poste, double Xb, double Yb)
        {
            Zone23 zoneMethode = new Zone23();

            // Each zone helper wraps the ball coordinates in a Position and asks its zone class
            // for the estimated spot of the given poste, always passing false.
            return zoneMethode.PositionEstimee(new Position(Xb, Yb), poste, false);
        }

        static public Position Zone_3_2(int poste, double Xb, double Yb)
        {
            Zone32 zoneMethode = new Zone32();

            return zoneMethode.PositionEstimee(new Position(Xb, Yb), poste, false);
        }

        static public Position ZonePress(int poste, double Xb, double Yb)
        {
            // Uses the same Zone131 class as Zone_1_3_1, so both methods return identical
            // positions.
            Zone131 zoneMethode = new Zone131();

            return zoneMethode.PositionEstimee(new Position(Xb, Yb), poste, false);
        }
        static public Position Zone_1_3_1(int poste, double Xb, double Yb)
        {
            Zone131 zoneMethode = new Zone131();

            return zoneMethode.PositionEstimee(new Position(Xb, Yb), poste, false);
        }
        static public void SupprimerSysteme(Systeme systeme)
        {
            try
            {
                // Only systems with Protection 0 have their XML file deleted; the DAO removal
                // below runs for every protection level.
                if (systeme.Protection == 0)
                {
                    // Same lookup order as RechercherSystemeFromXML: main folder first, then
                    // custom.
                    string filePath = Path.Combine(Path.GetFullPath(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL), systeme.NomFichier + ".xml");
                    if (!File.Exists(filePath))
                    {
                        filePath = Path.Combine(Path.GetFullPath(Systemes_CONSTANTES.DOSSIER_SYSTEMES_LOCAL_CUSTOM), systeme.NomFichier + ".xml");
                    }
                    if (File.Exists(filePath))
                    {
                        try
                        {
                            Int32 iCompteur = 0;
                            // Waits while the file is locked, up to five one-second sleeps, then
                            // attempts deletion anyway; the calling thread blocks the whole time.
                            while (File.Exists(filePath) && Files.IsFileLocked(new FileInfo(filePath)) && iCompteur < 5)
                            {
                                Thread.Sleep(TimeSpan.FromSeconds(1));
                                iCompteur++;
                            }
                            File.Delete(filePath);
                        }
                        catch (Exception ex)
                        {
                            // A failed file deletion is logged here so that the DAO removal still
                            // runs.
                            Monitoring.Exception(ex, "Probleme lors de la suppression du systeme xml");
                        }
                    }
                }

                // Runs even when no XML file was found, removing the stored entry regardless.
                Systemes_DAO.SupprimerUnSysteme(systeme);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod("SupprimerSysteme"));
            }
        }

        #endregion


    }
}
