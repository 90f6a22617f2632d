using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Level note: a star in the competition. ObjetAssocie holds a competition id. Code 9.
    /// </summary>
    public class ItemScoutingNiveauStar : ItemScouting {
        public ItemScoutingNiveauStar(int idRapport, byte valeur, int id_competition) : base(idRapport, 9, valeur, id_competition) {
        }
        public ItemScoutingNiveauStar(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get { return "SCOUTING_LEVEL_STAR"; }
        }
    }
}
