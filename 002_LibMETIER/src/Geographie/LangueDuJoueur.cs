/*
 * A player's language record: both constructors pass type byte 0, so the reader constructor reads
 * the id_joueur column.
 */
using System.Data.SQLite;
using LibTRANSVERSE.Helper;
using LibCONSTANTES;

namespace LibMETIER.Geographie
{
    public class LangueDuJoueur : LangueDeLHumain
    {

        public LangueDuJoueur(SQLiteDataReader r)
            : base(r, (byte)0)
        {
 
        }

        public LangueDuJoueur(int id_joueur, int id_langue, float apprentissage)
            : base(id_joueur, id_langue, apprentissage, (byte)0)
        {
            
        }

    }
}
