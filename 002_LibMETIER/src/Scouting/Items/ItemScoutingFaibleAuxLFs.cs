/*
 * Scouting item with type code 76 whose associated object is a competition id, exposed as
 * IdCompetitionAssociee while the other link accessors return 0.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    public class ItemScoutingFaibleAuxLFs : ItemScouting {
        public ItemScoutingFaibleAuxLFs(int idRapport, byte valeur, int id_competition) : base(idRapport, 76, valeur, id_competition) {
        }
        public ItemScoutingFaibleAuxLFs(SQLiteDataReader r) : base(r) {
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
        /// <summary>
        /// Picks the key from the link. A positive competition id, such as 5, gives
        /// SCOUTING_FREETHROW_BAD_C1; 0 or a negative id gives SCOUTING_FREETHROW.
        /// </summary>
        public override String CleLoca {
            get {
                if(IdCompetitionAssociee > 0) {
                    return "SCOUTING_FREETHROW_BAD_C1";
                } else {
                    return "SCOUTING_FREETHROW";
                }
            }
        }

    }
}
