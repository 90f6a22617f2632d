/*
 * Sends gameplay and machine telemetry to a metrics server and asks a second endpoint whether the
 * installed game version is current. InitialiserLaSession must run first: it stores the screen
 * resolution and derives the user and session identifiers from the first active network card's
 * address, then sends the session-start and configuration metrics. Every public sender builds a
 * small array of strings and hands it to EnvoyerUneMetric, which serializes it as JSON and posts
 * it with the shared identifiers. The version check builds its own query string and returns the
 * server's reply split on semicolons.
 */
using LibMETIER.Dates;
using LibMEMOIRE.Options;
using LibSVC.Online;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Web.Script.Serialization;

namespace LibSVC.Metrics
{
    /// <summary>
    /// All state is static, so the identifiers set at session start are shared by every later
    /// metric until the next InitialiserLaSession.
    /// </summary>
    public class Metrics_SVC
    {
        #region Attributs (privés)

        /// <summary>
        /// Nom de la classe.
        /// </summary>
        private const string nomClasse = "Metrics_SVC";

        /// <summary>
        /// URL principal des métriques
        /// </summary>
        private static string url_metric { get { return Serveurs.ServeurMetriques + "stats/metrics.php"; } }

        /// <summary>
        /// URL serveur de nos métriques. Permet de valider la version du jeu.
        /// </summary>
        private static string url_server_version { get { return Serveurs.ServeurMetriques + "stats/server_version.php"; } }

        /// <summary>
        /// Query template for metric posts; the #type and #annee placeholders are replaced by
        /// string substitution in EnvoyerUneMetric.
        /// </summary>
        private const string parameters = "type=#type&jeu=BPM#annee";

        /// <summary>
        /// Query template for the version check; each #placeholder is replaced in
        /// EstCeQueLeJeuEstAJour with a value converted to text.
        /// </summary>
        private const string parameters_version = "type=#type&jeu=BPM#annee&idu=#idu&macu=#macu&steamc=#steamc&version=#version&code=#code";

        /// <summary>
        /// ID SESSION METRIQUE
        /// </summary>
        static string ID_SESSION = "";

        /// <summary>
        /// Résolution de l'écran métrique.
        /// </summary>
        static string resolution_ecran = "";

        /// <summary>
        /// Holds the address of the first active network card, sent as id_user with every metric;
        /// stays empty until InitialiserLaSession runs.
        /// </summary>
        static string ID_USER = "";
        #endregion

        #region Types
        /// <summary>
        /// Public action codes, numbered 0 to 4; nothing in this class reads them, so they are
        /// available for callers that interpret RetourServer.
        /// </summary>
        public const byte TYPE_ACTION_AUCUNE = 0;

        public const byte TYPE_ACTION_AFFICHER_MESSAGE = 1;

        public const byte TYPE_ACTION_BLOQUER_JEU_PIRATES = 2;

        public const byte TYPE_ACTION_BLOQUER_JEUX_NON_A_JOUR = 3;

        public const byte TYPE_ACTION_NE_PAS_BLOQUER_PIRATES_MAIS_REMEMBER = 4;
        #endregion

        #region Types
        /// <summary>
        /// Metric type codes placed in the #type slot of the metric URL; each public sender uses
        /// exactly one of them.
        /// </summary>
        const int TYPE_CREATION_PARTIE = 1;
        const int TYPE_VALIDATION_OPTIONS = 2;
        const int TYPE_PASSAGE_PAGES = 3;
        const int TYPE_INIT_SESSION = 4;
        const int TYPE_END_SESSION = 5;
        const int TYPE_CONFIGURATION_SESSION = 6;
        const int TYPE_PASSAGE_PAGES_UNITAIRE = 7;
        const int TYPE_MATCH = 8;
        #endregion 

        #region Driven
        /// <summary>
        /// Méthode d'initialisation de la session
        /// </summary>
        public static void InitialiserLaSession(string reso_ecran, string userID)
        {
            try
            {
                resolution_ecran = reso_ecran;
                // Takes the address of the first interface whose status is Up; with no such
                // interface the result is null, and ID_USER becomes null.
                string macAddresses = (from nic in NetworkInterface.GetAllNetworkInterfaces() where nic.OperationalStatus == OperationalStatus.Up select nic.GetPhysicalAddress().ToString()).FirstOrDefault();
                // The session-start payload holds the card address, the caller's user id and the
                // Steam cracked flag as text, serialized as a three-element JSON array.
                string[] addInfo = new string[] { macAddresses, userID, LibMEMOIRE.Steam.Steam_Memoire.IsJeuSteamCrackedInitialized.ToString() };
                ID_USER = macAddresses;
                // The session id joins the card address to the current seconds count with no
                // separator, e.g. address "0A1B2C3D4E5F" and 1234 seconds give "0A1B2C3D4E5F1234".
                ID_SESSION = macAddresses + DateMetier.RechercherNombreSecondesDansLaDate(DateTime.Now);
                // The identifiers must be set before this call, because EnvoyerUneMetric reads
                // them when it builds the post.
                EnvoyerUneMetric(TYPE_INIT_SESSION, addInfo, true, true);
                // Sends the hardware and locale snapshot right after the session-start metric,
                // reusing the resolution just stored.
                EnvoyerUneMetricSurLaConfiguration(resolution_ecran);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(InitialiserLaSession)));
            }
        }

        /// <summary>
        /// Filled only by VerifierQueLeJeuEstAJour; on any failure it becomes an array of ten null
        /// entries rather than null.
        /// </summary>
        public static string[] RetourServer = null;

        public const byte TYPE_REQUETE_SERVER_MAJ = 1;

        /// <summary>
        /// Stores the version-check reply in RetourServer so callers can read it later instead of
        /// keeping the return value.
        /// </summary>
        public static void VerifierQueLeJeuEstAJour(int version, string userID)
        {
            RetourServer = EstCeQueLeJeuEstAJour(version, userID);
        }

        /// <summary>
        /// Méthode qui permet d'envoyer METRIQUE que le jeu est à jour.
        /// </summary>
        /// <returns></returns>
        public static string[] EstCeQueLeJeuEstAJour(int version, string userID)
        {
            try
            {
                try
                {
                    // The request is sent only when the connectivity check against the version URL
                    // succeeds; otherwise ten null entries are returned.
                    if (ConnexionInternet_SVC.VerifierConnexion(url_server_version))
                    {
                        using (WebClient wc = new WebClient())
                        {
                            #region Récupération des informations
                            // Computed the same way as in InitialiserLaSession, so the reported
                            // address matches ID_USER.
                            string macAddresses = (from nic in NetworkInterface.GetAllNetworkInterfaces() where nic.OperationalStatus == OperationalStatus.Up select nic.GetPhysicalAddress().ToString()).FirstOrDefault();

                            //METRIC CHECK SUM
                            string checksum = string.Empty;
                            // The checksum covers only steam_api.dll in the application folder;
                            // when the file is absent the code parameter is sent empty.
                            string PathSteamAPI = Utils.RechercherLePathDeLApplication() + "/steam_api.dll";
                            if (File.Exists(PathSteamAPI))
                            {
                                byte[] steam_api_checkSum = Utils.CalculateChecksum(PathSteamAPI);
                                // Appends each byte as a decimal number with no separator, so
                                // bytes {12, 0, 255} give "120255"; the text length varies with
                                // the byte values.
                                for (int i = 0; i < steam_api_checkSum.Length; i++)
                                {
                                    checksum += steam_api_checkSum[i];
                                }
                            }

                            #endregion

                            // Each value is concatenated with "" to turn it into text; the boolean
                            // becomes "True" or "False". The values are not URL-encoded.
                            Uri uri = new Uri(url_server_version 
                           + "?"
                           + parameters_version
                                .Replace("#type",     "" + TYPE_REQUETE_SERVER_MAJ)
                                .Replace("#annee",    "" + 2019)
                                .Replace("#idu",      "" + userID)
                                .Replace("#steamc",   "" + LibMEMOIRE.Steam.Steam_Memoire.IsJeuSteamCrackedInitialized)
                                .Replace("#macu",     "" + macAddresses)
                                .Replace("#version",  "" + version)
                                .Replace("#code",     "" + checksum));

                            // This is a blocking download, so the caller waits for the server
                            // reply.
                            string webRetour = wc.DownloadString(uri);

                            if (webRetour.Length>0)
                            {
                                // A reply "3;message" yields {"3", "message"}; the element count
                                // follows the number of semicolons in the reply.
                                return webRetour.Split(';').ToArray();
                            }
                            // An empty reply is mapped to the same ten null entries used for every
                            // failure, so callers can test the first element in every case.
                            return new string[10];
                        }
                    }

                    return new string[10];
                }
                catch (WebException webErr)
                {
                    // Reads the error response body and discards it; the method still returns ten
                    // null entries.
                    using (StreamReader httpResponseStream = new StreamReader(webErr.Response.GetResponseStream()))
                    {
                        string webText = httpResponseStream.ReadToEnd();
                    }
                    return new string[10];
                }
            }
            catch (Exception e)
            {
                // Any other exception, including one raised inside the WebException handler, is
                // logged here and also gives ten null entries.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(EstCeQueLeJeuEstAJour)));
                return new string[10];
            }
        }

        /// <summary>
        /// Méthode de fin de la session
        /// </summary>
        public static void TerminerLaSession()
        {
            try
            {
                // The end-of-session payload is an empty string, which the JSON serializer sends
                // as an empty quoted string.
                EnvoyerUneMetric(TYPE_END_SESSION, "");
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(TerminerLaSession)));
            }
        }

        private static void EnvoyerUneMetricSurLaConfiguration(string reso_ecran)
        {
            try
            {
                // The configuration payload has nine fixed positions; the third is the literal
                // "64" and the sixth is always empty, and the rest come from the OS, Unity's
                // SystemInfo and the installed UI culture.
                string[] addInfo = new string[] {
                    Environment.OSVersion.ToString(),
                    reso_ecran,
                    "64",
                    Metrics_SVC.GetNameCPU(),
                    Metrics_SVC.GetNameGPU(),
                    "",
                    UnityEngine.SystemInfo.processorCount.ToString(),
                    System.Globalization.CultureInfo.InstalledUICulture.Name,
                    LibMEMOIRE.Steam.Steam_Memoire.IsJeuSteamCrackedInitialized.ToString()};
                EnvoyerUneMetric(TYPE_CONFIGURATION_SESSION, addInfo);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(EnvoyerUneMetricSurLaConfiguration)));
            }
        }

        /// <summary>
        /// Méthode d'envoi de la métrique d'un match
        /// </summary>
        public static void EnvoyerUneMetricSurUnMatch(LibMETIER.Matchs.Joue.MetricMatch infoMatch = null)
        {
            try
            {
                // Without match data, eight zeros are sent, so the server always receives the same
                // array length.
                string[] addInfo = new string[] {"0", "0", "0", "0", "0", "0", "0", "0"};
                if (infoMatch != null)
                {
                     // A leading "1" marks real match data, followed by the seven timing and count
                     // fields in the order shown by the index comments.
                     addInfo = new string[] { "1",//0
                                                  infoMatch.Time2D.ToString(),//1
                                                  infoMatch.Time3D.ToString(),//2
                                                  infoMatch.TimeX1.ToString(),//3
                                                  infoMatch.TimeX2.ToString(),//4
                                                  infoMatch.TimeX4.ToString(),//5
                                                  infoMatch.TimePause.ToString(),//6
                                                  infoMatch.NbQuarterSimulated.ToString()};//7
                }

                EnvoyerUneMetric(TYPE_MATCH, addInfo);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(EnvoyerUneMetricSurUnMatch)));
            }
        }

        /// <summary>
        /// Méthode d'envoi de la métrique de création de partie
        /// </summary>
        public static void EnvoyerUneMetricALaCreationDePartie(int id_equipe, bool creation, int id_championnat, int id_pays, string nom_bdd_initiale)
        {
            try
            {
                // The creation flag is sent as "1" or "0" through Convert.ToInt32 rather than as a
                // boolean word.
                string[] addInfo = new string[] {id_equipe.ToString(), Convert.ToInt32(creation).ToString(),
                id_championnat.ToString(),
                id_pays.ToString(),
                nom_bdd_initiale};
                EnvoyerUneMetric(TYPE_CREATION_PARTIE, addInfo);
            }
            catch (Exception e)
            {
                // Unlike most senders here, this one writes failures to the console instead of the
                // Monitoring log.
                System.Console.WriteLine(nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(EnvoyerUneMetricALaCreationDePartie)) + " > " + e.Message);
            }
        }

        /// <summary>
        /// Méthode d'envoi de la métrique de validation des options
        /// </summary>
        public static void EnvoyerUneMetricApresValidationDesOptions(
            int reso,
            int fenetre,
            byte trade,
            int monnaie,
            byte resolution3D,
            string resolution_ecran)
        {
            try
            {
                // Combines the five option values with the OS version, the UI culture and the
                // screen resolution passed in, not the one stored at session start.
                string[] addInfo = new string[] {reso.ToString(),
                    fenetre.ToString(),
                    trade.ToString(),
                    monnaie.ToString(),
                    resolution3D.ToString(),
                    Environment.OSVersion.ToString(),
                    System.Globalization.CultureInfo.InstalledUICulture.Name,
                    resolution_ecran
                };

                EnvoyerUneMetric(TYPE_VALIDATION_OPTIONS, addInfo);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(EnvoyerUneMetricApresValidationDesOptions)) + " > " + e.Message);
            }
        }

        /// <summary>
        /// Méthode d'envoi de la métrique d'un changement de page
        /// </summary>
        public static void EnvoyerUneMetricSurUnChangementDePageManuel(string page)
        {
            try
            {
                string addInfo = page;
                // A single string is passed, so the data field is a JSON string rather than an
                // array.
                EnvoyerUneMetric(TYPE_PASSAGE_PAGES_UNITAIRE, addInfo);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(EnvoyerUneMetricSurUnChangementDePageManuel)));
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Méthode d'envoi d'une métrique au serveur
        /// </summary>
        private static byte[] EnvoyerUneMetric(int type, object data, bool isAsync = true, bool isInit = false)
        {
            // Empty array returned whenever nothing is sent synchronously, including when
            // reporting is switched off.
            byte[] response = new byte[0];
            try
            {
                // Metrics are sent only when the error-report option is enabled; otherwise the
                // method does nothing.
                if (LibMEMOIRE.Options.Options_Memoire.Params.rapport_erreur)
                {
                    try
                    {
                        using (WebClient wc = new WebClient())
                        {
                            NameValueCollection parametres = new NameValueCollection();
                            // Any object is accepted and serialized to JSON, so arrays become JSON
                            // arrays and plain strings become JSON strings.
                            parametres.Add("data", new JavaScriptSerializer().Serialize(data));
                            // The timestamp is taken at send time and is separate from the seconds
                            // count fixed in ID_SESSION.
                            parametres.Add("timestamp", DateMetier.RechercherNombreSecondesDansLaDate(DateTime.Now) + "");
                            parametres.Add("id_session", ID_SESSION);
                            parametres.Add("id_user", ID_USER);

                            Uri uri = new Uri(url_metric + "?"
                                + parameters.Replace("#type", "" + type).Replace("#annee", "" + 2019));

                            // All calls in this class use the asynchronous path, so their result
                            // is the empty array; only the synchronous branch fills response with
                            // the server's bytes.
                            if (isAsync)
                                wc.UploadValuesAsync(uri, "POST", parametres);
                            else
                                response = wc.UploadValues(uri, "POST", parametres);
                        }
                    }
                    catch (WebException webErr)
                    {
                        // Reads the HTTP error body and logs it through Unity's error log instead
                        // of rethrowing.
                        using (StreamReader httpResponseStream = new StreamReader(webErr.Response.GetResponseStream()))
                        {
                            string httpResponse = httpResponseStream.ReadToEnd();
                            UnityEngine.Debug.LogError("pb envoyer metrics :" + httpResponse);

                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Catches failures outside the web call, such as reading the options, so a metric
                // send never throws to the caller.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(EnvoyerUneMetric)) + " > " + e.Message);
            }

            return response;
        }

        private static void wc_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
        }
        #endregion 

        #region UtilitaireVersEnvoiDesMetric
        /// <summary>
        /// Returns the graphics adapter name reported by Unity; used as the fifth configuration
        /// field.
        /// </summary>
        public static string GetNameGPU()
        {
            return UnityEngine.SystemInfo.graphicsDeviceName;
        }

        public static string GetNameCPU()
        {
            // Joins the processor type and frequency with a space, e.g. type "CPU X" at 3600 gives
            // "CPU X 3600".
            return UnityEngine.SystemInfo.processorType + " " + UnityEngine.SystemInfo.processorFrequency;
        }
        #endregion 
    }
}
