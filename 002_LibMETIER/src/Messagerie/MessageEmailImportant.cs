/*
 * A MessageEmail subtype with no extra behaviour, built either empty or from a SQLite row through
 * the base.
 */
using System.Data.Common;
using System.Data.SQLite;

namespace LibMETIER.Messagerie
{
    public class MessageEmailImportant : MessageEmail
    {
        public MessageEmailImportant(SQLiteDataReader r): base(r)
        {
        }

        public MessageEmailImportant() : base()
        {
        }
    }
}
