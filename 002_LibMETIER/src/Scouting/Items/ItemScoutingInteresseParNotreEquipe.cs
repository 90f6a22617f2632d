/*
 * Scouting item with type code 5 that stores 0 as its associated object. Every link accessor,
 * IdEquipeAssociee included, returns 0, and CleLoca is always SCOUTING_INTERESTED_IN_OUR_TEAM.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    public class ItemScoutingInteresseParNotreEquipe : ItemScouting {
        public ItemScoutingInteresseParNotreEquipe(int idRapport, byte valeur) : base(idRapport, 5, valeur, 0) {
        }
        public ItemScoutingInteresseParNotreEquipe(SQLiteDataReader r) : base(r) {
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
            get { return "SCOUTING_INTERESTED_IN_OUR_TEAM"; }
        }
    }
}
