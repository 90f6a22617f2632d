/*
 * Scouting item with type code 30 that links no other object, so every link accessor returns 0 and
 * CleLoca is always SCOUTING_DIFFERENCE_AGE.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    public class ItemScoutingDifferenceAge : ItemScouting {
        public ItemScoutingDifferenceAge(int idRapport, byte valeur) : base(idRapport, 30, valeur, 0) {
        }
        public ItemScoutingDifferenceAge(SQLiteDataReader r) : base(r) {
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
            get { return "SCOUTING_DIFFERENCE_AGE"; }
        }
    }
}
