using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Unreliable shooting note. ObjetAssocie holds a competition id. A positive id selects the C1 key and 0 selects the plain key. Code 94.
    /// </summary>
    public class ItemScoutingTirNonFiable : ItemScouting {
        public ItemScoutingTirNonFiable(int idRapport, byte valeur, int id_competition) : base(idRapport, 94, valeur, id_competition) {
        }
        public ItemScoutingTirNonFiable(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get {
                if(IdCompetitionAssociee > 0) {
                    return "SCOUTING_SHOOT_BAD_C1";
                } else {
                    return "SCOUTING_SHOOT_BAD";
                }
            }
        }
    }
}
