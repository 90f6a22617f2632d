using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of a player who can play several positions, with no linked object, only a value. Code 1.
    /// </summary>
    public class ItemScoutingPeutJouerPlusieursPostes : ItemScouting {
        public ItemScoutingPeutJouerPlusieursPostes(int idRapport, byte valeur) : base(idRapport, 1, valeur, 0) {
        }
        public ItemScoutingPeutJouerPlusieursPostes(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override String CleLoca {
            get { return "SCOUTING_SEVERAL_POSITIONS"; }
        }
    }
}
