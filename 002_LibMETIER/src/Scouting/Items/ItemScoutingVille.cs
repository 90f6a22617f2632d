using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    /// <summary>
    /// Note tying a player to a city. ObjetAssocie holds the city id. Code 7.
    /// </summary>
    public class ItemScoutingVille : ItemScouting {
        public ItemScoutingVille(int idRapport, byte valeur, int id_ville) : base(idRapport, 7, valeur, id_ville) {
        }
        public ItemScoutingVille(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        public override Int32 IdVilleAssociee {
            get { return ObjetAssocie; }
        }
        public override String CleLoca {
            get { return "SCOUTING_CITY"; }
        }
    }
}
