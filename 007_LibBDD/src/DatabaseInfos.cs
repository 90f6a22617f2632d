using System;
using System.Data.SQLite;

namespace LibBDD
{
    /// <summary>
    /// Connexion a la partie en cours (Item1) et si l'appelant doit la fermer (Item2)
    /// </summary>
    public class DatabaseInfos : Tuple<SQLiteConnection, bool>
    {
        public DatabaseInfos(SQLiteConnection connexion, bool aFermer) : base(connexion, aFermer)
        {
        }
    }
}
