using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Unreliable three-point shooting note. ObjetAssocie holds a competition id. A positive id selects the C1 key and 0 selects the plain key. Code 92.
    /// </summary>
    public class ItemScoutingTirA3PtsNonFiable : ItemScouting {
        public ItemScoutingTirA3PtsNonFiable(int idRapport, byte valeur, int id_competition) : base(idRapport, 92, valeur, id_competition) {
        }
        public ItemScoutingTirA3PtsNonFiable(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get {
                if(IdCompetitionAssociee > 0) {
                    return "SCOUTING_SHOOT_3PTS_BAD_C1";
                } else {
                    return "SCOUTING_SHOOT_3PTS_BAD";
                }
            }
        }
    }
}
