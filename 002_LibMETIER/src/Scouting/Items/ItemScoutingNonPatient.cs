using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of an impatient player. ObjetAssocie holds a competition id. Code 99.
    /// </summary>
    public class ItemScoutingNonPatient : ItemScouting {
        public ItemScoutingNonPatient(int idRapport, byte valeur, int id_competition) : base(idRapport, 99, valeur, id_competition) {
        }
        public ItemScoutingNonPatient(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get { return "SCOUTING_NOT_PATIENT"; }
        }
    }
}
