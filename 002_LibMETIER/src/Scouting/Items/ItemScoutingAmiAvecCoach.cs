/*
 * Scouting item with type code 19 that stores 0 as its associated object. Every link accessor,
 * IdCoachAssocie included, returns 0, and CleLoca is always SCOUTING_FRIEND_WITH_COACH.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    public class ItemScoutingAmiAvecCoach : ItemScouting {
        public ItemScoutingAmiAvecCoach(int idRapport, byte valeur) : base(idRapport, 19, valeur, 0) {
        }
        public ItemScoutingAmiAvecCoach(SQLiteDataReader r) : base(r) {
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
            get { return "SCOUTING_FRIEND_WITH_COACH"; }
        }
    }
}
