using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of a player whose age means he will soon regress, with no linked object, only a value. Code 80.
    /// </summary>
    public class ItemScoutingRegressionAVenir : ItemScouting {
        public ItemScoutingRegressionAVenir(int idRapport, byte valeur) : base(idRapport, 80, valeur, 0) {
        }
        public ItemScoutingRegressionAVenir(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override String CleLoca {
            get { return "SCOUTING_REGRESSION_TO_COME"; }
        }
    }
}
