using System;
using System.Data.SQLite;
using System.IO;
using LibBDD;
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

        public static object Valeur(string sql)
        {
            return new SQLiteCommand(sql, Connexion_Bdd.getCurrentSQLiteConnection().Item1).ExecuteScalar();
        }
    }
}
