// Stand-in for the game's online standings server (api/login, api/subscribe, api/resetpass, api/game,
// api/success, api/ranking, getBPM.php), which cannot be reached from here. It listens on this machine and
// keeps everything in memory: accounts (a token each, given at login), careers with the results and trophies
// sent for them, and a ranking by points (3 a win, 1 a loss, 10 a trophy won, 2 a success). It answers in the
// JSON the client reads (result 1 on success, else the client's error codes PBMce02, PBMce03 with its details,
// PBMce04). Any other address answers 200 with an empty body, as the connection check (a HEAD request) expects.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace OnlineServer
{
    public class ServeurClassements
    {
        /// <summary>Un compte</summary>
        public class Compte
        {
            public int Id;
            public string Pseudo;
            public string MotDePasse;
            public string Email;
            public int Pays;
            public string Jeton;
            public int Points;
        }

        /// <summary>Une carrière d'un compte</summary>
        public class Carriere
        {
            public int Id;
            public int IdCompte;
            public string Nom;
            public List<NameValueCollection> Matchs = new List<NameValueCollection>();
            public List<NameValueCollection> Trophees = new List<NameValueCollection>();
            public bool SessionOuverte;
        }

        /// <summary>Taille d'une page du classement</summary>
        public const int LIGNES_PAR_PAGE = 50;

        private readonly HttpListener ecoute = new HttpListener();
        private readonly JavaScriptSerializer json = new JavaScriptSerializer();
        private readonly object verrou = new object();

        public List<Compte> Comptes { get; } = new List<Compte>();
        public List<Carriere> Carrieres { get; } = new List<Carriere>();
        public List<string> SuccesRecus { get; } = new List<string>();

        public ServeurClassements(string prefixe)
        {
            ecoute.Prefixes.Add(prefixe);
        }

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
                string reponse;
                lock (verrou)
                {
                    reponse = Repondre(contexte.Request.Url.AbsolutePath, contexte.Request.QueryString);
                }
                byte[] octets = Encoding.UTF8.GetBytes(reponse);
                contexte.Response.StatusCode = 200;
                contexte.Response.ContentLength64 = octets.Length;
                if (contexte.Request.HttpMethod != "HEAD")
                {
                    contexte.Response.OutputStream.Write(octets, 0, octets.Length);
                }
                contexte.Response.Close();
            }
        }

        /// <summary>La réponse à une adresse et ses paramètres</summary>
        public string Repondre(string chemin, NameValueCollection q)
        {
            chemin = chemin.TrimEnd('/');
            if (chemin.EndsWith("api/login")) return Connexion(q);
            if (chemin.EndsWith("api/subscribe")) return Inscription(q);
            if (chemin.EndsWith("api/resetpass")) return MotDePassePerdu(q);
            if (chemin.EndsWith("getBPM.php")) return PageDuClassement(q);
            if (!chemin.Contains("api/")) return string.Empty;

            Compte compte = Comptes.FirstOrDefault(c => c.Id.ToString() == q["id"] && c.Jeton != null && c.Jeton == q["token"]);
            if (compte == null) return Echec("PBMce01");
            if (chemin.EndsWith("api/game")) return Partie(compte, q);
            if (chemin.EndsWith("api/success"))
            {
                SuccesRecus.Add(q["cle_succes"]);
                compte.Points += 2;
                return Reussite(null);
            }
            if (chemin.EndsWith("api/ranking"))
            {
                return json.Serialize(new Dictionary<string, object> { { "result", 1 }, { "datas", Place(compte) } });
            }
            return Echec("PBMce00");
        }

        private string Connexion(NameValueCollection q)
        {
            Compte compte = Comptes.FirstOrDefault(c => c.Pseudo == q["pseudo"] && c.MotDePasse == q["pass"]);
            if (compte == null) return Echec("PBMce02");
            compte.Jeton = Guid.NewGuid().ToString("N");
            return Reussite(new Dictionary<string, object> { { "user", new Dictionary<string, object> { { "id", compte.Id }, { "token", compte.Jeton }, { "pseudo", compte.Pseudo }, { "country", compte.Pays } } } });
        }

        private string Inscription(NameValueCollection q)
        {
            string pseudo = q["pseudo"] ?? string.Empty;
            string email = q["email"] ?? string.Empty;
            List<object> erreurs = new List<object>();
            if (pseudo.Length < 3 || pseudo.Length > 20 || !pseudo.All(char.IsLetterOrDigit)) erreurs.Add(Erreur("PBMce03a"));
            else if (Comptes.Any(c => c.Pseudo == pseudo)) erreurs.Add(Erreur("PBMce03b"));
            int arobase = email.IndexOf('@');
            if (arobase < 1 || email.IndexOf('.', arobase) < 0) erreurs.Add(Erreur("PBMce03d"));
            else if (Comptes.Any(c => string.Equals(c.Email, email, StringComparison.OrdinalIgnoreCase))) erreurs.Add(Erreur("PBMce03e"));
            if (erreurs.Count > 0)
            {
                return json.Serialize(new Dictionary<string, object> { { "result", 0 }, { "code", "PBMce03" }, { "errors", erreurs } });
            }
            int pays;
            int.TryParse(q["country"], out pays);
            Comptes.Add(new Compte { Id = Comptes.Count + 1, Pseudo = pseudo, MotDePasse = q["pass"], Email = email, Pays = pays });
            return Reussite(null);
        }

        private string MotDePassePerdu(NameValueCollection q)
        {
            return Comptes.Any(c => string.Equals(c.Email, q["email"], StringComparison.OrdinalIgnoreCase)) ? Reussite(null) : Echec("PBMce04");
        }

        private string Partie(Compte compte, NameValueCollection q)
        {
            switch (q["action"])
            {
                case "create":
                    {
                        Carriere carriere = new Carriere { Id = Carrieres.Count + 1, IdCompte = compte.Id, Nom = q["nom_partie"], SessionOuverte = true };
                        Carrieres.Add(carriere);
                        return Reussite(new Dictionary<string, object> { { "session", new Dictionary<string, object> { { "result", 1 }, { "id", carriere.Id } } }, { "partie", DecrireCarriere(carriere) } });
                    }
                case "start":
                    {
                        Carriere carriere = q["by_name"] == "1"
                            ? Carrieres.LastOrDefault(c => c.IdCompte == compte.Id && c.Nom == q["id_partie"])
                            : Carrieres.FirstOrDefault(c => c.IdCompte == compte.Id && c.Id.ToString() == q["id_partie"]);
                        if (carriere == null) return Echec("PBMce05");
                        carriere.SessionOuverte = true;
                        return Reussite(new Dictionary<string, object> { { "partie", DecrireCarriere(carriere) } });
                    }
                case "end":
                    foreach (Carriere carriere in Carrieres.Where(c => c.IdCompte == compte.Id)) carriere.SessionOuverte = false;
                    return Reussite(null);
                case "match":
                    {
                        Carriere carriere = Carrieres.FirstOrDefault(c => c.IdCompte == compte.Id && c.Id.ToString() == q["id_partie"]);
                        if (carriere == null) return Echec("PBMce05");
                        carriere.Matchs.Add(new NameValueCollection(q));
                        int pour, contre;
                        int.TryParse(q["score_equipe_joueur"], out pour);
                        int.TryParse(q["score_equipe_autre"], out contre);
                        compte.Points += pour > contre ? 3 : 1;
                        return Reussite(null);
                    }
                case "trophy":
                    {
                        Carriere carriere = Carrieres.FirstOrDefault(c => c.IdCompte == compte.Id && c.Id.ToString() == q["id_partie"]);
                        if (carriere == null) return Echec("PBMce05");
                        carriere.Trophees.Add(new NameValueCollection(q));
                        if (q["position_equipe"] == "1") compte.Points += 10;
                        return Reussite(null);
                    }
            }
            return Echec("PBMce00");
        }

        /// <summary>La place d'un compte : rang mondial et dans son pays, points, pages</summary>
        private Dictionary<string, object> Place(Compte compte)
        {
            int rang = Classement(Comptes).IndexOf(compte) + 1;
            int rangPays = Classement(Comptes.Where(c => c.Pays == compte.Pays)).IndexOf(compte) + 1;
            return new Dictionary<string, object> { { "rank", rang }, { "rank_country", rangPays }, { "points", compte.Points },
                { "page", (rang - 1) / LIGNES_PAR_PAGE + 1 }, { "page_country", (rangPays - 1) / LIGNES_PAR_PAGE + 1 } };
        }

        private static List<Compte> Classement(IEnumerable<Compte> comptes)
        {
            return comptes.OrderByDescending(c => c.Points).ThenBy(c => c.Id).ToList();
        }

        /// <summary>Une page du classement (mondial, ou du pays du compte avec countryr=1), en HTML</summary>
        private string PageDuClassement(NameValueCollection q)
        {
            Compte compte = Comptes.FirstOrDefault(c => c.Id.ToString() == q["idr"] && c.Jeton != null && c.Jeton == q["tokenr"]);
            if (compte == null) return "<html><body></body></html>";
            List<Compte> classement = Classement(q["countryr"] == "1" ? Comptes.Where(c => c.Pays == compte.Pays) : Comptes);
            int page;
            if (!int.TryParse(q["pager"], out page) || page < 1) page = 1;
            StringBuilder html = new StringBuilder("<html><body><table>");
            for (int i = (page - 1) * LIGNES_PAR_PAGE; i < Math.Min(classement.Count, page * LIGNES_PAR_PAGE); i++)
            {
                html.Append("<tr><td>").Append(i + 1).Append("</td><td>").Append(System.Web.HttpUtility.HtmlEncode(classement[i].Pseudo)).Append("</td><td>").Append(classement[i].Points).Append("</td></tr>");
            }
            return html.Append("</table></body></html>").ToString();
        }

        private static Dictionary<string, object> DecrireCarriere(Carriere carriere)
        {
            return new Dictionary<string, object> { { "id", carriere.Id }, { "nom_partie", carriere.Nom } };
        }

        private static Dictionary<string, object> Erreur(string code)
        {
            return new Dictionary<string, object> { { "code", code } };
        }

        private string Reussite(Dictionary<string, object> contenu)
        {
            Dictionary<string, object> reponse = new Dictionary<string, object> { { "result", 1 } };
            if (contenu != null) foreach (var kv in contenu) reponse[kv.Key] = kv.Value;
            return json.Serialize(reponse);
        }

        private string Echec(string code)
        {
            return json.Serialize(new Dictionary<string, object> { { "result", 0 }, { "code", code } });
        }

        public static void Main(string[] args)
        {
            ServeurClassements serveur = new ServeurClassements(args.Length > 0 ? args[0] : "http://localhost:8731/");
            serveur.Demarrer();
            Console.WriteLine("Online standings server stand-in listening; press Enter to stop.");
            Console.ReadLine();
            serveur.Arreter();
        }
    }
}
