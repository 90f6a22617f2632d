using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Unreliable drive note. ObjetAssocie holds a competition id. A positive id selects the C1 key and 0 selects the plain key. Code 91.
    /// </summary>
    public class ItemScoutingPenetrationNonFiable : ItemScouting {
        public ItemScoutingPenetrationNonFiable(int idRapport, byte valeur, int id_competition) : base(idRapport, 91, valeur, id_competition) {
        }
        public ItemScoutingPenetrationNonFiable(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get {
                if(IdCompetitionAssociee > 0) {
                    return "SCOUTING_DRIVE_BAD_C1";
                } else {
                    return "SCOUTING_DRIVE_BAD";
                }
            }
        }
    }
}
