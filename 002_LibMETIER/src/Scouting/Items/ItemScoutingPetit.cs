/*
 * Builds one scouting remark kind: new remarks pass their kind and competition id to ItemScouting,
 * while rows read from SQLite go straight to the base constructor.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Height note: small. ObjetAssocie holds a competition id. Code 88.
    /// </summary>
    public class ItemScoutingPetit : ItemScouting {
        public ItemScoutingPetit(int idRapport, byte valeur, int id_competition) : base(idRapport, 88, valeur, id_competition) {
        }
        public ItemScoutingPetit(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            // Returns the stored linked object unchanged.
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            // The key stays fixed whatever the competition id, unlike the shooting notes, which
            // switch to a C1 key for a positive id.
            get { return "SCOUTING_SMALL"; }
        }
    }
}
