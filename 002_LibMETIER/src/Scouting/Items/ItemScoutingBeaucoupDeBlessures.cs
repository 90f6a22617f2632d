/*
 * Scouting item with type code 85 that links no other object, so every link accessor returns 0 and
 * CleLoca is always SCOUTING_INJURIES_BAD.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    public class ItemScoutingBeaucoupDeBlessures : ItemScouting {
        /// <summary>
        /// Passes 0 as the associated object; only the report id and valeur vary.
        /// </summary>
        public ItemScoutingBeaucoupDeBlessures(int idRapport, byte valeur) : base(idRapport, 85, valeur, 0) {
        }
        public ItemScoutingBeaucoupDeBlessures(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override Int32 IdJoueurAssocie {
            get { return 0; }
        }
        public override Int32 IdCoachAssocie {
            get { return 0; }
        }
        public override Int32 IdEquipeAssociee {
            get { return 0; }
        }

        public override String CleLoca {
            get { return "SCOUTING_INJURIES_BAD"; }
        }
    }
}
