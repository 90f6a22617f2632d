using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Level note: an end-of-bench player in the competition. ObjetAssocie holds a competition id. Code 82.
    /// </summary>
    public class ItemScoutingNiveauBoutDuBanc : ItemScouting {
        public ItemScoutingNiveauBoutDuBanc(int idRapport, byte valeur, int id_competition) : base(idRapport, 82, valeur, id_competition) {
        }
        public ItemScoutingNiveauBoutDuBanc(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get { return "SCOUTING_LEVEL_BENCH"; }
        }
    }
}
