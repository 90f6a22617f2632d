using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Reliable shooting note. ObjetAssocie holds a competition id. A positive id selects the C1 key and 0 selects the plain key. Code 21.
    /// </summary>
    public class ItemScoutingShootFiable : ItemScouting {
        public ItemScoutingShootFiable(int idRapport, byte valeur, int id_competition) : base(idRapport, 21, valeur, id_competition) {
        }
        public ItemScoutingShootFiable(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get {
                if(IdCompetitionAssociee > 0) {
                    return "SCOUTING_SHOOT_GOOD_C1";
                } else {
                    return "SCOUTING_SHOOT_GOOD";
                }
            }
        }
    }
}
