using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Unreliable mid-range shooting note. ObjetAssocie holds a competition id. A positive id selects the C1 key and 0 selects the plain key. Code 93.
    /// </summary>
    public class ItemScoutingTirMiDistanceNonFiable : ItemScouting {
        public ItemScoutingTirMiDistanceNonFiable(int idRapport, byte valeur, int id_competition) : base(idRapport, 93, valeur, id_competition) {
        }
        public ItemScoutingTirMiDistanceNonFiable(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get {
                if(IdCompetitionAssociee > 0) {
                    return "SCOUTING_SHOOT_MID_BAD_C1";
                } else {
                    return "SCOUTING_SHOOT_MID_BAD";
                }
            }
        }
    }
}
