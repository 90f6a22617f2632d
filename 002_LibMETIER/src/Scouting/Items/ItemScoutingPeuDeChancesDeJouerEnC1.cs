using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note of a player unlikely to accept playing in the competition. ObjetAssocie holds a competition id. Code 98.
    /// </summary>
    public class ItemScoutingPeuDeChancesDeJouerEnC1 : ItemScouting {
        public ItemScoutingPeuDeChancesDeJouerEnC1(int idRapport, byte valeur, int id_competition) : base(idRapport, 98, valeur, id_competition) {
        }
        public ItemScoutingPeuDeChancesDeJouerEnC1(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get { return "SCOUTING_FEW_CHANCES_TO_PLAY_C1"; }
        }
    }
}
