using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of a player who will refuse to play in the competition. ObjetAssocie holds a competition id. Code 95.
    /// </summary>
    public class ItemScoutingNeJoueraPasEnC1 : ItemScouting {
        public ItemScoutingNeJoueraPasEnC1(int idRapport, byte valeur, int id_competition) : base(idRapport, 95, valeur, id_competition) {
        }
        public ItemScoutingNeJoueraPasEnC1(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get { return "SCOUTING_WILL_NOT_PLAY_C1"; }
        }
    }
}
