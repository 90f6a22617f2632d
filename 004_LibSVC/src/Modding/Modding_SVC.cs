/*
 * Finds, loads and prepares local mods, each stored as a subfolder of the Mods folder under the
 * documents path. RechercherTousLesModsLocaux and RechercherLeModParDefaut both go through
 * ChargerItemFromPath, which reads mod_info.xml via RechercherModDepuisXml and falls back to the
 * folder name. CopierLeModParDefautDansMesDocuments builds the Default mod from the application's
 * database and image folders. It rebuilds that mod when the mod's database checksum no longer
 * matches the source. DeterminerLesTagsDuMod sets an item's tags from which known subfolders hold
 * files, and GetItemsFromIntPtr turns an unmanaged array into a list.
 */
namespace LibSVC.Modding
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;

    using LibBDD;
    using LibCONSTANTES.Options;
    using LibLOCA;
    using LibMETIER.Modding;
    using LibTRANSVERSE.Helper;

    using UnityEngine;

    public class Modding_SVC
    {
        private const string nomClasse = "Modding_SVC";

        /// <summary>
        /// Scans each direct subfolder of Mods, and the Mods folder must exist, since
        /// GetDirectories throws otherwise and nothing here catches it. By default the Default mod
        /// is left out and mods without a Database.pbmsave are kept; the two flags reverse these
        /// choices.
        /// </summary>
        public static List<ItemWorkshop> RechercherTousLesModsLocaux(bool inclure_default_mod = false, bool inclure_uniquement_mods_avec_db = false)
        {
            var liste = new List<ItemWorkshop>();

            var pathLocalModding = Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Mods");

            var listeDossiers = Directory.GetDirectories(pathLocalModding);

            for (var i = 0; i < listeDossiers.Length; i++)
            {
                var item = ChargerItemFromPath(listeDossiers[i]);

                var pathDatabase = Path.Combine(listeDossiers[i], "Database.pbmsave");

                // The Default folder's title is replaced by a localised string when loaded, so
                // the test compares with that string.
                if (inclure_default_mod || item.m_szTitle != Localisation.GetStringFromResources("MODDING_DEFAULT_MOD"))
                {
                    if (!inclure_uniquement_mods_avec_db || File.Exists(pathDatabase))
                    {
                        // Drops any entry whose title came out empty.
                        if (item.m_szTitle.Length > 0)
                        {
                            liste.Add(item);
                        }
                    }
                }
            }

            return liste;
        }

        /// <summary>
        /// Builds an item for one mod folder in three steps whose order matters: the XML first,
        /// then the folder-name fallback, then the Default substitution. The last step can
        /// therefore match either an XML title of Default or a folder named Default.
        /// </summary>
        private static ItemWorkshop ChargerItemFromPath(string pathMod)
        {
            var itemWorkshop = default(ItemWorkshop);

            var pathModInfoXml = Path.Combine(pathMod, "mod_info.xml");
            if (File.Exists(pathModInfoXml))
            {
                itemWorkshop = RechercherModDepuisXml(pathModInfoXml);
                // The content folder is taken from the real path, whatever the XML holds, so later
                // file lookups use the folder on disk.
                itemWorkshop.m_szContentFolder = pathMod;
            }

            // A missing or unreadable XML, or one with no title, yields a fresh item titled with
            // the folder name. For example, Mods/MyLeague gives the title MyLeague, and any other
            // fields read from the XML are discarded.
            if (itemWorkshop.m_szTitle == null || itemWorkshop.m_szTitle.Length == 0)
            {
                var DI = new DirectoryInfo(pathMod);
                var nomDossier = DI.Name;

                itemWorkshop = new ItemWorkshop(ItemWorkshop.EVisibility.TypeVisibilite.Public, nomDossier, string.Empty, pathMod, string.Empty, new string[0]);
            }

            if (itemWorkshop.m_szTitle == "Default")
            {
                // Only the Default mod gets its preview set here, and the preview is left
                // unchanged when preview.png is absent.
                var path_image_preview = Path.Combine(itemWorkshop.m_szContentFolder, "preview.png");

                if (File.Exists(path_image_preview))
                {
                    itemWorkshop.m_szPreviewFile = path_image_preview;
                }

                itemWorkshop.m_szTitle = Localisation.GetStringFromResources("MODDING_DEFAULT_MOD");
                itemWorkshop.m_szDescription = Localisation.GetStringFromResources("MODDING_DEFAULT_MOD_DESCRIPTION");
            }

            return itemWorkshop;
        }

        public static ItemWorkshop RechercherLeModParDefaut()
        {
            // Loads the Default folder the same way as any other mod, so the returned title and
            // description are the localised ones.
            return ChargerItemFromPath(Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Mods", "Default"));
        }

        /// <summary>
        /// Returns the default ItemWorkshop value when the file is missing or deserialisation
        /// fails. Exceptions are logged through Monitoring and not rethrown, so callers must test
        /// the result instead.
        /// </summary>
        public static ItemWorkshop RechercherModDepuisXml(string path)
        {
            ItemWorkshop mod_info = default(ItemWorkshop);

            try
            {
                if (!File.Exists(path))
                {
                    return mod_info;
                }

                if (File.Exists(path))
                {
                    using (StreamReader stream = new StreamReader(path))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(ItemWorkshop));
                        mod_info = (ItemWorkshop)serializer.Deserialize(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Systemes_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }

            return mod_info;
        }

        /// <summary>
        /// Reads iNbItems consecutive structures starting at items, and a count of zero or less
        /// gives an empty list. If marshalling throws, the items read so far are returned.
        /// </summary>
        public static List<ItemWorkshop> GetItemsFromIntPtr(IntPtr items, int iNbItems)
        {
            List<ItemWorkshop> listeItems = new List<ItemWorkshop>();
            try
            {
                int sizeStructure = Marshal.SizeOf(typeof(ItemWorkshop));

                IntPtr ptrActuel = items;

                for (int i = 0; i < iNbItems; i++)
                {
                    listeItems.Add((ItemWorkshop)Marshal.PtrToStructure(ptrActuel, typeof(ItemWorkshop)));

                    // Advances by the marshalled size of one structure. With a size of 48 bytes,
                    // item 0 is read at items, item 1 at items + 48 and item 2 at items + 96.
                    ptrActuel = (IntPtr)((long)(IntPtr)ptrActuel + sizeStructure);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Modding_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }

            return listeItems;
        }

        /// <summary>
        /// Makes Documents/Mods/Default hold the bundled database and images. The worker may be
        /// null, and progress is reported through it only on the full-copy path, converted into the
        /// range minPercentage to maxPercentage.
        /// </summary>
        public static void CopierLeModParDefautDansMesDocuments(BackgroundWorker worker, double minPercentage, double maxPercentage)
        {
            try
            {
                var path_mods = Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Mods");
                var path_mod_default = Path.Combine(path_mods, "Default");
                var pathDatabase = Path.Combine(path_mod_default, "Database.pbmsave");

                Debug.Log("DEBUGPATH - pathMods:" + path_mods);
                Debug.Log("DEBUGPATH - pathModParDefaut:" + path_mod_default);
                Debug.Log("DEBUGPATH - pathDatabase:" + pathDatabase);

                // The folder is created before any copy, so if a later copy throws, the partial
                // folder stays. Later calls then take the else branch, which checks only the
                // database.
                if (!Directory.Exists(path_mod_default))
                {
                    Directory.CreateDirectory(path_mod_default);
                    Files.GrantAccess(path_mod_default);

                    var path_player_faces = Path.Combine(path_mod_default, "player_faces");
                    var path_coach_faces = Path.Combine(path_mod_default, "coach_faces");
                    var path_team_logos = Path.Combine(path_mod_default, "team_logos");
                    var path_league_logos = Path.Combine(path_mod_default, "league_logos");
                    var path_flags = Path.Combine(path_mod_default, "flags");

                    var fichier_preview_source = Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "modding", "preview.png");
                    if (File.Exists(fichier_preview_source))
                    {
                        File.Copy(fichier_preview_source, Path.Combine(path_mod_default, "preview.png"));
                    }

                    // --> Je copie ma database dans le mod par défaut
                    string pathDatabaseSource = Path.Combine(Connexion_Bdd.FOLDER_LOCAL_DATABASE, "BM_database.pbmsave");

                    // File.Copy without overwrite cannot meet an existing file here because the
                    // folder was just created.
                    File.Copy(pathDatabaseSource, pathDatabase);

                    if (worker != null)
                    {
                        // Progress goes 20, 40, 60, 80, 90 and then 100 after each copy step, each
                        // value converted into the caller's range.
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(20, minPercentage, maxPercentage));
                    }

                    // --> Je copie les photos des joueurs dans le dossier du Mod BM
                    var pathPlayerFacesSource = Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "photos");
                    Files.CopyFilesFromDirectory(pathPlayerFacesSource, path_player_faces);

                    if (worker != null)
                    {
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(40, minPercentage, maxPercentage));
                    }

                    // --> Je copie les photos des coaches dans le dossier du Mod BM
                    var pathCoachFacesSource = Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "faces_coach");
                    Files.CopyFilesFromDirectory(pathCoachFacesSource, path_coach_faces);

                    if (worker != null)
                    {
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(60, minPercentage, maxPercentage));
                    }

                    // Je copie les fichiers des logos des clubs
                    var pathClubLogosSource = Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "logos", "Clubs");
                    Files.CopyFilesFromDirectory(pathClubLogosSource, path_team_logos, true);

                    if (worker != null)
                    {
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(80, minPercentage, maxPercentage));
                    }

                    var pathLeagueLogosSource = Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "logos", "Ligues");
                    Files.CopyFilesFromDirectory(pathLeagueLogosSource, path_league_logos, true);

                    if (worker != null)
                    {
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(90, minPercentage, maxPercentage));
                    }

                    var pathFlagsSource = Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "pays");
                    Files.CopyFilesFromDirectory(pathFlagsSource, path_flags, true);

                    if (worker != null)
                    {
                        worker.ReportProgress(Utils.ConvertPercentageForLoading(100, minPercentage, maxPercentage));
                    }
                }
                else
                {
                    // --> Si il n'y a pas de Database dans le Mod par défaut, je copie la Database source dans le mod par défaut
                    // --> Si il y a une Database, je m'assure que c'est bien la même que la Database source, sinon je recrée le "Mod par défaut"
                    var pathDatabaseSource = Path.Combine(Connexion_Bdd.FOLDER_LOCAL_DATABASE, "BM_database.pbmsave");

                    if (!File.Exists(pathDatabase))
                    {
                        File.Copy(pathDatabaseSource, pathDatabase);
                    }
                    else
                    {
                        // Compares checksums of the two database files, so any change in the
                        // bundled database's content triggers a rebuild.
                        byte[] sourceContent = Utils.CalculateChecksum(pathDatabaseSource);
                        byte[] destContent = Utils.CalculateChecksum(pathDatabase);

                        if (!sourceContent.SequenceEqual<byte>(destContent))
                        {
                            // Deleting the whole folder sends the recursive call into the
                            // full-copy branch, so the rebuilt Default mod also gets fresh images.
                            // That call copies once and returns without comparing checksums again.
                            Directory.Delete(path_mod_default, true);

                            // -> Je lance la procédure de recopie
                            CopierLeModParDefautDansMesDocuments(worker, minPercentage, maxPercentage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Modding_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        // Permet de capter les tags des mod (ex: modification De Database, modification des faces des joueurs, enlever les photos, etc)
        public static void DeterminerLesTagsDuMod(ref ItemWorkshop _item)
        {
            try
            {
                List<string> tags = new List<string>();

                // Lists every file at any depth for the subfolder tags, while the Database tag
                // uses only the top-level listing.
                string[] files = Directory.GetFiles(_item.m_szContentFolder, "*.*", SearchOption.AllDirectories);

                if (files.Length > 0)
                {
                    string[] listDirectories = Directory.GetFiles(_item.m_szContentFolder, "*.*", SearchOption.TopDirectoryOnly);

                    for (int j = 0; j < files.Length; j++)
                    {
                        // Separators are turned into forward slashes both here and in each prefix
                        // below, so StartsWith compares like with like. For example,
                        // C:\Mods\X\player_faces\a.png becomes C:/Mods/X/player_faces/a.png and
                        // matches the prefix C:/Mods/X/player_faces.
                        files[j] = files[j].Replace("\\", "/");
                    }

                    // 1) Database
                    if (listDirectories.Where(u => Path.GetFileName(u) == "Database.pbmsave").Count() > 0)
                    {
                        tags.Add("Database");
                    }

                    // 2) Faces joueurs
                    var pathFaces = Path.Combine(_item.m_szContentFolder, "player_faces").Replace("\\", "/");
                    // A subfolder counts only if it holds at least one file somewhere below it, so
                    // an empty player_faces folder adds no tag.
                    if (files.Where(u => u.StartsWith(pathFaces)).Count() > 0)
                    {
                        tags.Add("Player Faces");
                    }

                    // 3) Faces coaches
                    var pathFacesCoach = Path.Combine(_item.m_szContentFolder, "coach_faces").Replace("\\", "/");
                    if (files.Where(u => u.StartsWith(pathFacesCoach)).Count() > 0)
                    {
                        tags.Add("Coach Faces");
                    }

                    // 4) Logos clubs
                    var pathTeamLogos = Path.Combine(_item.m_szContentFolder, "team_logos").Replace("\\", "/");
                    if (files.Where(u => u.StartsWith(pathTeamLogos)).Count() > 0)
                    {
                        tags.Add("Team Logos");
                    }

                    // 5) Logos Ligues
                    var pathLeagueLogos = Path.Combine(_item.m_szContentFolder, "league_logos").Replace("\\", "/");
                    if (files.Where(u => u.StartsWith(pathLeagueLogos)).Count() > 0)
                    {
                        tags.Add("League Logos");
                    }

                    // 6) Drapeaux des nations
                    var pathFlags = Path.Combine(_item.m_szContentFolder, "flags").Replace("\\", "/");
                    if (files.Where(u => u.StartsWith(pathFlags)).Count() > 0)
                    {
                        tags.Add("Flags");
                    }
                }

                _item.SetTags(tags);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Modding_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
