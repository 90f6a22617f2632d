using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of an unsociable player, with no linked object, only a value. Code 100.
    /// </summary>
    public class ItemScoutingNotSociable : ItemScouting {
        public ItemScoutingNotSociable(int idRapport, byte valeur) : base(idRapport, 100, valeur, 0) {
        }
        public ItemScoutingNotSociable(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override String CleLoca {
            get { return "SCOUTING_NOT_SOCIABLE"; }
        }
    }
}
