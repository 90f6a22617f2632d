using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of a player with great endurance, with no linked object, only a value. Code 15.
    /// </summary>
    public class ItemScoutingTresEndurant : ItemScouting {
        public ItemScoutingTresEndurant(int idRapport, byte valeur) : base(idRapport, 15, valeur, 0) {
        }
        public ItemScoutingTresEndurant(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override String CleLoca {
            get { return "SCOUTING_ENDURANCE_GOOD"; }
        }
    }
}
