using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of a player not interested in our team, with no linked object, only a value. Code 79.
    /// </summary>
    public class ItemScoutingPasInteresseParNotreEquipe : ItemScouting {
        public ItemScoutingPasInteresseParNotreEquipe(int idRapport, byte valeur) : base(idRapport, 79, valeur, 0) {
        }
        public ItemScoutingPasInteresseParNotreEquipe(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override String CleLoca {
            get { return "SCOUTING_NOT_INTERESTED_IN_OUR_TEAM"; }
        }
    }
}
