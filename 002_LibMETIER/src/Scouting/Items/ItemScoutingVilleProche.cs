using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note tying a player to a city close to ours. ObjetAssocie holds the city id. Code 26.
    /// </summary>
    public class ItemScoutingVilleProche : ItemScouting {
        public ItemScoutingVilleProche(int idRapport, byte valeur, int id_ville) : base(idRapport, 26, valeur, id_ville) {
        }
        public ItemScoutingVilleProche(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override Int32 IdVilleAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get { return "SCOUTING_CITY_CLOSE"; }
        }
    }
}
