// Stand-in for the game's metrics and version server (stats/metrics.php, stats/server_version.php), which
// cannot be reached from here: it listens on this machine, keeps in memory the metrics it is sent, and answers
// the version check with the action the client must take: 2 (block the game) for a copy that reports itself
// cracked, 0 (nothing to do) otherwise. Any other address answers 200 with an empty body, as the connection
// check (a HEAD request) expects.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace MetricsServer
{
    public class ServeurMetriques
    {
        private readonly HttpListener ecoute = new HttpListener();

        public ServeurMetriques(string prefixe)
        {
            ecoute.Prefixes.Add(prefixe);
        }

        /// <summary>Les métriques reçues : le type de la requête et ses valeurs</summary>
        public List<KeyValuePair<string, NameValueCollection>> MetriquesRecues { get; } = new List<KeyValuePair<string, NameValueCollection>>();

        public void Demarrer()
        {
            ecoute.Start();
            new Thread(Ecouter) { IsBackground = true }.Start();
        }

        public void Arreter()
        {
            ecoute.Stop();
        }

        private void Ecouter()
        {
            while (ecoute.IsListening)
            {
                HttpListenerContext contexte;
                try { contexte = ecoute.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                string reponse = string.Empty;
                string chemin = contexte.Request.Url.AbsolutePath;
                if (chemin.EndsWith("server_version.php"))
                {
                    bool pirate = string.Equals(contexte.Request.QueryString["steamc"], "True", StringComparison.OrdinalIgnoreCase);
                    reponse = pirate ? "2" : "0";
                }
                else if (chemin.EndsWith("metrics.php") && contexte.Request.HttpMethod == "POST")
                {
                    using (StreamReader lecteur = new StreamReader(contexte.Request.InputStream, Encoding.UTF8))
                    {
                        NameValueCollection valeurs = HttpUtility.ParseQueryString(lecteur.ReadToEnd());
                        lock (MetriquesRecues)
                        {
                            MetriquesRecues.Add(new KeyValuePair<string, NameValueCollection>(contexte.Request.QueryString["type"], valeurs));
                        }
                    }
                }
                byte[] octets = Encoding.UTF8.GetBytes(reponse);
                contexte.Response.StatusCode = 200;
                contexte.Response.ContentLength64 = octets.Length;
                contexte.Response.OutputStream.Write(octets, 0, octets.Length);
                contexte.Response.Close();
            }
        }

        public static void Main(string[] args)
        {
            ServeurMetriques serveur = new ServeurMetriques(args.Length > 0 ? args[0] : "http://localhost:8732/");
            serveur.Demarrer();
            Console.WriteLine("Metrics server stand-in listening; press Enter to stop.");
            Console.ReadLine();
            serveur.Arreter();
        }
    }
}
