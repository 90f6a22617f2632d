/*
 * Scouting item with type code 3 whose associated object is another player's id, exposed through
 * IdJoueurAssocie while the other link accessors return 0.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    public class ItemScoutingAmiAvec : ItemScouting {
        public ItemScoutingAmiAvec(int idRapport, byte valeur, int id_joueur_ami) : base(idRapport, 3, valeur, id_joueur_ami) { 
        }
        public ItemScoutingAmiAvec(SQLiteDataReader r) : base(r) {
        }
        public override Int32 IdCompetitionAssociee {
            get { return 0; }
        }
        /// <summary>
        /// Returns the id_joueur_ami given to the constructor, or objet_associe when the item was
        /// loaded from a row.
        /// </summary>
        public override Int32 IdJoueurAssocie {
            get { return ObjetAssocie; }
        }
        public override Int32 IdCoachAssocie {
            get { return 0; }
        }
        public override Int32 IdEquipeAssociee {
            get { return 0; }
        }

        public override String CleLoca {
            get { return "SCOUTING_FRIEND_WITH"; }
        }
    }
}
