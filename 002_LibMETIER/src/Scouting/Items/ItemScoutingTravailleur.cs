using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of a hard-working player, with no linked object, only a value. Code 29.
    /// </summary>
    public class ItemScoutingTravailleur : ItemScouting {
        public ItemScoutingTravailleur(int idRapport, byte valeur) : base(idRapport, 29, valeur, 0) {
        }
        public ItemScoutingTravailleur(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override String CleLoca {
            get { return "SCOUTING_HARD_WORKER"; }
        }
    }
}
