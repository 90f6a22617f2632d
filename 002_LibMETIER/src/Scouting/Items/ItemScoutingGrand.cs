/*
 * Scouting item with type code 6 that stores a competition id and exposes it as
 * IdCompetitionAssociee. Its CleLoca stays SCOUTING_TALL whatever that id is.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    public class ItemScoutingGrand : ItemScouting {
        public ItemScoutingGrand(int idRapport, byte valeur, int id_competition) : base(idRapport, 6, valeur, id_competition) {
        }
        public ItemScoutingGrand(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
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
            get { return "SCOUTING_TALL"; }
        }
    }
}
