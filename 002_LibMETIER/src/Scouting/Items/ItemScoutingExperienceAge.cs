/*
 * Scouting item with type code 13 that links no other object, so every link accessor returns 0 and
 * CleLoca is always SCOUTING_EXPERIENCE_AGE.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    public class ItemScoutingExperienceAge : ItemScouting {
        public ItemScoutingExperienceAge(int idRapport, byte valeur) : base(idRapport, 13, valeur, 0) {
        }
        public ItemScoutingExperienceAge(SQLiteDataReader r) : base(r) {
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
            get { return "SCOUTING_EXPERIENCE_AGE"; }
        }
    }
}
