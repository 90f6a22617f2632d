/*
 * Scouting item with type code 11 that links no other object, so every link accessor returns 0 and
 * CleLoca is always SCOUTING_PROGRESSION_LAST_MONTHS.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    public class ItemScoutingAProgresseRecemment : ItemScouting {
        /// <summary>
        /// Passes 0 as the associated object, so only the report id and valeur vary.
        /// </summary>
        public ItemScoutingAProgresseRecemment(int idRapport, byte valeur) : base(idRapport, 11, valeur, 0) {
        }
        public ItemScoutingAProgresseRecemment(SQLiteDataReader r) : base(r) {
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
            get { return "SCOUTING_PROGRESSION_LAST_MONTHS"; }
        }
    }
}
