using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of a player who plays one position only, with no linked object, only a value. Code 75.
    /// </summary>
    public class ItemScoutingUnSeulPoste : ItemScouting {
        public ItemScoutingUnSeulPoste(int idRapport, byte valeur) : base(idRapport, 75, valeur, 0) {
        }
        public ItemScoutingUnSeulPoste(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override String CleLoca {
            get { return "SCOUTING_ONE_POSITION"; }
        }
    }
}
