using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Level note: a good player in the competition. ObjetAssocie holds a competition id. Code 10.
    /// </summary>
    public class ItemScoutingNiveauBon : ItemScouting {
        public ItemScoutingNiveauBon(int idRapport, byte valeur, int id_competition) : base(idRapport, 10, valeur, id_competition) {
        }
        public ItemScoutingNiveauBon(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get { return "SCOUTING_LEVEL_GOOD"; }
        }
    }
}
