using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Reliable three-point shooting note. ObjetAssocie holds a competition id. A positive id selects the C1 key and 0 selects the plain key. Code 22.
    /// </summary>
    public class ItemScoutingShoot3PtsFiable : ItemScouting {
        public ItemScoutingShoot3PtsFiable(int idRapport, byte valeur, int id_competition) : base(idRapport, 22, valeur, id_competition) {
        }
        public ItemScoutingShoot3PtsFiable(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get {
                if(IdCompetitionAssociee > 0) {
                    return "SCOUTING_SHOOT_3PTS_GOOD_C1";
                } else {
                    return "SCOUTING_SHOOT_3PTS_GOOD";
                }
            }
        }
    }
}
