using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Regularity note, with no linked object, only a value. Code 8.
    /// </summary>
    public class ItemScoutingRegulier : ItemScouting {
        public ItemScoutingRegulier(int idRapport, byte valeur) : base(idRapport, 8, valeur, 0) {
        }
        public ItemScoutingRegulier(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override String CleLoca {
            get { return "SCOUTING_REGULAR"; }
        }
    }
}
