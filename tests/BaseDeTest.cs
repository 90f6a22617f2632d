using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Jeu;
using LibBDD;
using LibMEMOIRE.Partie;
using Xunit;

// Connexion_Bdd holds the current game in statics: tests that open a game must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A game for a test: a base database made from the schema in a new folder, opened as the current game
    /// </summary>
    public static class BaseDeTest
    {
        /// <summary>Creates the base, runs the given SQL on it (the test's rows), and opens the game "Test" from it</summary>
        public static string CreerPartie(string donnees = "")
        {
            string dossier = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dossier);
            Connexion_Bdd.FOLDER_LOCAL_DATABASE = dossier;
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + Path.Combine(dossier, Connexion_Bdd.BASE_PAR_DEFAUT + ".pbmsave")))
            {
                c.Open();
                new SQLiteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")) + donnees, c).ExecuteNonQuery();
            }
            Connexion_Bdd.MettreString("Test");
            return dossier;
        }

        /// <summary>
        /// Une ligne complète dans une table de la partie : les colonnes données prennent leur valeur,
        /// les autres 0 (ou un texte vide ; la clé, si elle n'est pas donnée, se numérote), comme une ligne que le jeu aurait écrite
        /// </summary>
        public static void Ligne(string table, params object[] colonnesEtValeurs)
        {
            SQLiteConnection connexion = Connexion_Bdd.getCurrentSQLiteConnection().Item1;
            Dictionary<string, object> valeurs = new Dictionary<string, object>();
            using (SQLiteCommand pragma = new SQLiteCommand("PRAGMA table_info(" + table + ")", connexion))
            using (SQLiteDataReader r = pragma.ExecuteReader())
            {
                while (r.Read())
                {
                    if (Convert.ToInt32(r["pk"]) == 0)
                        valeurs[Convert.ToString(r["name"])] = Convert.ToString(r["type"]).ToUpperInvariant().Contains("TEXT") ? (object)"" : 0;
                }
            }
            for (int i = 0; i < colonnesEtValeurs.Length; i += 2)
            {
                valeurs[(string)colonnesEtValeurs[i]] = colonnesEtValeurs[i + 1];
            }
            using (SQLiteCommand insertion = new SQLiteCommand("INSERT INTO " + table + " (" + string.Join(", ", valeurs.Keys) + ") VALUES ("
                + string.Join(", ", valeurs.Keys.Select(c => "@" + c)) + ")", connexion))
            {
                foreach (var v in valeurs) insertion.Parameters.AddWithValue("@" + v.Key, v.Value);
                insertion.ExecuteNonQuery();
            }
        }

        public static object Valeur(string sql)
        {
            return new SQLiteCommand(sql, Connexion_Bdd.getCurrentSQLiteConnection().Item1).ExecuteScalar();
        }

        /// <summary>An address on this machine where nothing listens yet</summary>
        public static string AdresseLibre()
        {
            TcpListener port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string adresse = "http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            return adresse;
        }

        /// <summary>Les jours passent, comme le programme les joue, jusqu'au jour donné compris</summary>
        public static void JouerJusquAu(DateTime jour)
        {
            while (Partie_Memoire.DateActuelle.Date <= jour)
                Program.JouerUnJour();
        }

        /// <summary>Le nombre que rend une requête sur la partie ouverte</summary>
        public static long Nombre(string sql)
        {
            return Convert.ToInt64(Valeur(sql));
        }
    }
}
