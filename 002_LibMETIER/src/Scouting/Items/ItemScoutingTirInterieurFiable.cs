using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Reliable inside shooting note. ObjetAssocie holds a competition id. A positive id selects the C1 key and 0 selects the plain key. Code 24.
    /// </summary>
    public class ItemScoutingTirInterieurFiable : ItemScouting {
        public ItemScoutingTirInterieurFiable(int idRapport, byte valeur, int id_competition) : base(idRapport, 24, valeur, id_competition) {
        }
        public ItemScoutingTirInterieurFiable(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get {
                if(IdCompetitionAssociee > 0) {
                    return "SCOUTING_INSIDE_SHOT_GOOD_C1";
                } else {
                    return "SCOUTING_INSIDE_SHOT_GOOD";
                }
            }
        }
    }
}
