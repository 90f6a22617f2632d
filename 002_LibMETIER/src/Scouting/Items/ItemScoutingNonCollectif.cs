using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of a selfish player, with no linked object, only a value. Code 84.
    /// </summary>
    public class ItemScoutingNonCollectif : ItemScouting {
        public ItemScoutingNonCollectif(int idRapport, byte valeur) : base(idRapport, 84, valeur, 0) {
        }
        public ItemScoutingNonCollectif(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override String CleLoca {
            get { return "SCOUTING_NOT_COLLECTIF"; }
        }
    }
}
