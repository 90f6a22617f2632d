using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of a sociable player, with no linked object, only a value. Code 28.
    /// </summary>
    public class ItemScoutingSociable : ItemScouting {
        public ItemScoutingSociable(int idRapport, byte valeur) : base(idRapport, 28, valeur, 0) {
        }
        public ItemScoutingSociable(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override String CleLoca {
            get { return "SCOUTING_SOCIABLE"; }
        }
    }
}
