using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of a player who is rarely injured, with no linked object, only a value. Code 14.
    /// </summary>
    public class ItemScoutingPeuDeBlessures : ItemScouting {
        public ItemScoutingPeuDeBlessures(int idRapport, byte valeur) : base(idRapport, 14, valeur, 0) {
        }
        public ItemScoutingPeuDeBlessures(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override String CleLoca {
            get { return "SCOUTING_INJURIES_GOOD"; }
        }
    }
}
