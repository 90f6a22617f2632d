/*
 * A coach's language record: both constructors pass type byte 1, so the reader constructor reads
 * the id_coach column.
 */
using System.Data.SQLite;
using LibTRANSVERSE.Helper;
using LibCONSTANTES;

namespace LibMETIER.Geographie
{
    public class LangueDuCoach : LangueDeLHumain
    {
      
        public LangueDuCoach(SQLiteDataReader r) : base(r, (byte)1)
        {
 
        }

        public LangueDuCoach(int id_coach, int id_langue, float apprentissage)
            : base(id_coach, id_langue, apprentissage, (byte)1)
        {
            
        }

    }
}
