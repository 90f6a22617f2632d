/*
 * Scouting item with type code 78 that links no other object, so every link accessor returns 0 and
 * CleLoca is always SCOUTING_POTENTIAL_MAX.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    public class ItemScoutingMaxPotentiel : ItemScouting {
        public ItemScoutingMaxPotentiel(int idRapport, byte valeur) : base(idRapport, 78, valeur, 0) {
        }
        public ItemScoutingMaxPotentiel(SQLiteDataReader r) : base(r) {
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
            get { return "SCOUTING_POTENTIAL_MAX"; }
        }
    }
}
