using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Level note: not good enough for the competition. ObjetAssocie holds a competition id. Code 83.
    /// </summary>
    public class ItemScoutingNiveauMauvais : ItemScouting {
        public ItemScoutingNiveauMauvais(int idRapport, byte valeur, int id_competition) : base(idRapport, 83, valeur, id_competition) {
        }
        public ItemScoutingNiveauMauvais(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get { return "SCOUTING_LEVEL_BAD"; }
        }
    }
}
