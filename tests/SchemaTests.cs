using System;
using System.Data.SQLite;
using System.IO;
using LibBDD;
using Xunit;

// Connexion_Bdd holds the current game in statics: tests that open a game must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class SchemaTests
    {
        [Fact]
        public void UneBaseCreeeDuSchemaSOuvreEnPartieEtSesParametresSeLisent()
        {
            BaseDeTest.CreerPartie("INSERT INTO DYN_param_partie VALUES(1, 0, 5, 1, 0, '', '');");
            DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
            Assert.False(Connexion_Bdd.IsOpenDatabaseCrypted);
            // The query and the columns of Charger_SVC.ChargerParametresPartie
            using (SQLiteDataReader r = new SQLiteCommand("SELECT * FROM DYN_param_partie", infos.Item1).ExecuteReader())
            {
                Assert.True(r.Read());
                Assert.Equal(5, Convert.ToByte(r["frequence_auto_save"]));
                Assert.True(Convert.ToBoolean(r["avoid_club_offers"]));
                Assert.Equal("", Convert.ToString(r["id_mod_associe"]));
            }
            // The country of a national team, as Charger_SVC reads it: "id" must name DYN_pays.id alone
            Assert.Null(new SQLiteCommand("SELECT DYN_pays.* FROM DYN_equipe_nationale, DYN_pays ON id=pays_id WHERE id_equipe=1", infos.Item1).ExecuteScalar());
            Connexion_Bdd.resetCurrentSQLiteConnection();
        }
    }
}
