using System.Data.SQLite;
using System.IO;
using LibBDD;
using LibLOCA;
using Xunit;

namespace Tests
{
    public class BddTests
    {
        [Fact]
        public void UnePartieSauvegardeeSeRechargeEtLaBaseResteIntacte()
        {
            string dossier = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dossier);
            Connexion_Bdd.FOLDER_LOCAL_DATABASE = dossier;
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + Path.Combine(dossier, "BM_database.pbmsave")))
            {
                c.Open();
                new SQLiteCommand("CREATE TABLE t(x)", c).ExecuteNonQuery();
            }

            Connexion_Bdd.MettreString("Carriere");
            SQLiteTransaction trans = Connexion_Bdd.CommencerTransaction();
            new SQLiteCommand("INSERT INTO t VALUES(1)", Connexion_Bdd.getCurrentSQLiteConnection().Item1).ExecuteNonQuery();
            Connexion_Bdd.CommiterTransaction(trans);
            Connexion_Bdd.SauvegarderPartie();

            Connexion_Bdd.MettreString("Carriere");
            DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
            Assert.True(infos.Item2);
            Assert.Equal(1L, new SQLiteCommand("SELECT COUNT(*) FROM t", infos.Item1).ExecuteScalar());
            Assert.False(Connexion_Bdd.getCurrentSQLiteConnection().Item2);
            Connexion_Bdd.resetCurrentSQLiteConnection();
            using (SQLiteConnection b = Connexion_Bdd.ProvisoireDocument("BM_database"))
                Assert.Equal(0L, new SQLiteCommand("SELECT COUNT(*) FROM t", b).ExecuteScalar());
        }

        [Fact]
        public void UneCleSansTexteRevientTelleQuelle()
        {
            Assert.Equal("Default database", Localisation.GetStringFromResources("NEW_GAME_DATABASE_DEFAULT"));
            Assert.Equal("CLE_INCONNUE", Localisation.GetStringFromResources("CLE_INCONNUE"));
        }
    }
}
