using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using LibTRANSVERSE.Helper;

namespace LibBDD
{
    /// <summary>
    /// Connexion a la partie en cours : un fichier SQLite (.pbmsave) de FOLDER_LOCAL_DATABASE.
    /// La partie se joue sur une copie de travail, que SauvegarderPartie ecrit dans son fichier.
    /// Chaque thread a sa connexion courante ; celui qui l'ouvre la ferme.
    /// </summary>
    public class Connexion_Bdd
    {
        private const string nomClasse = "Connexion_Bdd";

        /// <summary>
        /// Base de donnees d'origine d'une nouvelle partie
        /// </summary>
        public const string BASE_PAR_DEFAUT = "BM_database";

        /// <summary>
        /// Dossier des bases de donnees et des parties
        /// </summary>
        public static string FOLDER_LOCAL_DATABASE = Path.Combine(Utils.RechercherLePathDeLApplication(), "Database");

        private static string fichierPartie;
        private static string fichierDeTravail;

        [ThreadStatic] private static SQLiteConnection connexionCourante;
        [ThreadStatic] private static int niveauTransaction;
        [ThreadStatic] private static bool ouverteParLaTransaction;

        /// <summary>
        /// Les textes de la partie en cours sont-ils stockes compresses
        /// </summary>
        public static bool IsOpenDatabaseCrypted { get; private set; }

        private static string CheminDeLaPartie(string nomPartie)
        {
            return Path.Combine(FOLDER_LOCAL_DATABASE, nomPartie + ".pbmsave");
        }

        private static SQLiteConnection Ouvrir(string fichier)
        {
            SQLiteConnection connexion = new SQLiteConnection("Data Source=" + fichier);
            connexion.Open();
            return connexion;
        }

        /// <summary>
        /// Choisit la partie en cours ; une partie qui n'existe pas encore part de la base par defaut
        /// </summary>
        public static void MettreString(string nomPartie)
        {
            resetCurrentSQLiteConnection();
            fichierPartie = CheminDeLaPartie(nomPartie);
            fichierDeTravail = Path.GetTempFileName();
            File.Copy(File.Exists(fichierPartie) ? fichierPartie : CheminDeLaPartie(BASE_PAR_DEFAUT), fichierDeTravail, true);
            using (SQLiteConnection connexion = Ouvrir(fichierDeTravail))
            {
                IsOpenDatabaseCrypted = IsDatabaseCrypted(connexion);
            }
        }

        /// <summary>
        /// Connexion du thread a la partie en cours, ouverte si besoin : Item2 dit si l'appelant l'a ouverte et doit la fermer
        /// </summary>
        public static DatabaseInfos getCurrentSQLiteConnection()
        {
            if (connexionCourante != null && connexionCourante.State == ConnectionState.Open)
            {
                return new DatabaseInfos(connexionCourante, false);
            }
            connexionCourante = Ouvrir(fichierDeTravail);
            return new DatabaseInfos(connexionCourante, true);
        }

        /// <summary>
        /// Ferme la connexion du thread
        /// </summary>
        public static void resetCurrentSQLiteConnection()
        {
            if (connexionCourante != null)
            {
                connexionCourante.Close();
                connexionCourante = null;
            }
        }

        public static SQLiteTransaction CommencerTransaction()
        {
            DatabaseInfos infos = getCurrentSQLiteConnection();
            if (niveauTransaction == 0)
            {
                ouverteParLaTransaction = infos.Item2;
            }
            niveauTransaction++;
            return infos.Item1.BeginTransaction();
        }

        public static void CommiterTransaction(SQLiteTransaction transaction)
        {
            try
            {
                transaction.Commit();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            TerminerTransaction();
        }

        public static void AnnulerTransaction(SQLiteTransaction transaction)
        {
            try
            {
                transaction.Rollback();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            TerminerTransaction();
        }

        private static void TerminerTransaction()
        {
            niveauTransaction--;
            if (niveauTransaction == 0 && ouverteParLaTransaction)
            {
                ouverteParLaTransaction = false;
                resetCurrentSQLiteConnection();
            }
        }

        /// <summary>
        /// Ecrit la copie de travail dans le fichier de la partie
        /// </summary>
        public static void SauvegarderPartie()
        {
            try
            {
                using (SQLiteConnection source = Ouvrir(fichierDeTravail))
                using (SQLiteConnection destination = Ouvrir(fichierPartie))
                {
                    source.BackupDatabase(destination, "main", "main", -1, null, 0);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ouvre une partie sauvegardee pour la lire, sans en faire la partie en cours
        /// </summary>
        public static SQLiteConnection ProvisoireDocument(string nomPartie)
        {
            // Une partie absente n'est pas créée vide (elle paraîtrait dans la liste des parties)
            return Ouvrir(CheminDeLaPartie(nomPartie) + ";FailIfMissing=True");
        }

        /// <summary>
        /// Une base dont les textes sont stockes compresses porte la version 1
        /// </summary>
        public static bool IsDatabaseCrypted(SQLiteConnection connexion)
        {
            using (SQLiteCommand command = new SQLiteCommand("PRAGMA user_version", connexion))
            {
                return Convert.ToInt32(command.ExecuteScalar()) == 1;
            }
        }
    }
}
