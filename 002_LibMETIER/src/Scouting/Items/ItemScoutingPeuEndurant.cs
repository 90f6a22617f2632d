using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of a player with poor endurance, with no linked object, only a value. Code 89.
    /// </summary>
    public class ItemScoutingPeuEndurant : ItemScouting {
        public ItemScoutingPeuEndurant(int idRapport, byte valeur) : base(idRapport, 89, valeur, 0) {
        }
        public ItemScoutingPeuEndurant(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override String CleLoca {
            get { return "SCOUTING_ENDURANCE_BAD"; }
        }
    }
}
