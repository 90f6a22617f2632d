using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of a very high potential, with no linked object, only a value. Code 4.
    /// </summary>
    public class ItemScoutingTresGrosPotentiel : ItemScouting {
        public ItemScoutingTresGrosPotentiel(int idRapport, byte valeur) : base(idRapport, 4, valeur, 0) {
        }
        public ItemScoutingTresGrosPotentiel(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override String CleLoca {
            get { return "SCOUTING_HUGE_POTENTIAL"; }
        }
    }
}
