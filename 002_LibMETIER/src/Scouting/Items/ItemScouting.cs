/*
 * Base for one item of a scouting report. Each item holds a report id, a numeric type code, a byte
 * value and one associated object id, and has virtual accessors that subclasses override to say
 * which kind of id that object is, plus the CleLoca key string. Subclass constructors pass their
 * own fixed type code to the first constructor. A stored row goes through GetItemScoutingFromType,
 * which reads type_item, picks the matching subclass and hands it the same reader so the second
 * constructor copies the row.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Scouting.Items {
    public abstract class ItemScouting {

        /// <summary>
        /// Row identifier; items built from arguments start at 0 until a caller assigns Id.
        /// </summary>
        private int _id;
        private int _idRapport;
        /// <summary>
        /// Written to and read from the type_item column. GetItemScoutingFromType switches on it,
        /// so each subclass's fixed code must match its case there or stored items come back as the
        /// wrong class or null.
        /// </summary>
        private byte _typeItem;
        private byte _valeur;
        /// <summary>
        /// One generic id whose meaning depends on the subclass. The shown subclasses expose it
        /// through IdJoueurAssocie or IdCompetitionAssociee, or pass 0 when they link nothing.
        /// </summary>
        private int _objetAssocie;

        /// <summary>
        /// Called by subclass constructors, each of which supplies its own type_item constant; Id
        /// starts at 0.
        /// </summary>
        public ItemScouting(int idRapport, byte type_item, byte valeur, int objetAssocie) {
            _id = 0;
            _typeItem = type_item;
            _idRapport = idRapport;
            _valeur = valeur;
            _objetAssocie = objetAssocie;
        }

        /// <summary>
        /// Copies the row the reader is currently on, which must have id, id_rapport,
        /// objet_associe, valeur and type_item columns. Convert throws on DBNull, and
        /// Convert.ToByte throws OverflowException when valeur or type_item is outside 0..255, so
        /// such a row does not load.
        /// </summary>
        public ItemScouting(SQLiteDataReader r) {
            _id = Convert.ToInt32(r["id"]);
            _idRapport = Convert.ToInt32(r["id_rapport"]);
            _objetAssocie = Convert.ToInt32(r["objet_associe"]);
            _valeur = Convert.ToByte(r["valeur"]);
            _typeItem = Convert.ToByte(r["type_item"]);
        }

        public Int32 Id {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// IdRapport can be changed after construction, while TypeItem, Valeur and ObjetAssocie
        /// below are fixed once the item is built.
        /// </summary>
        public Int32 IdRapport {
            get { return _idRapport; }
            set { _idRapport = value; }
        }

        public byte TypeItem {
            get { return _typeItem; }
        }

        public byte Valeur {
            get { return _valeur; }
        }

        public int ObjetAssocie {
            get { return _objetAssocie; }
        }

        /// <summary>
        /// The link accessors default to 0, meaning no link of that kind. A subclass returns
        /// ObjetAssocie from the one accessor that matches what it stores; for example
        /// ItemScoutingAmiAvec does so from IdJoueurAssocie.
        /// </summary>
        public virtual int IdCompetitionAssociee {
            get { return 0; }
        }

        public virtual int IdJoueurAssocie {
            get { return 0;}
        }

        public virtual int IdCoachAssocie {
            get { return 0; }
        }

        public virtual int IdEquipeAssociee {
            get { return 0; }
        }

        public virtual int IdVilleAssociee {
            get { return 0; }
        }

        /// <summary>
        /// The base gives String.Empty. Subclasses return either a fixed key or one of two keys
        /// chosen by whether IdCompetitionAssociee is positive.
        /// </summary>
        public virtual String CleLoca {
            get { return String.Empty; }
        }

        /// <summary>
        /// Factory for stored rows. Callers must handle a null result, which comes back for any
        /// code without a case, such as 0 or 31. Example: a row with type_item 17 yields an
        /// ItemScoutingBonDefenseur whose IdCompetitionAssociee is that row's objet_associe. The
        /// cases are not in numeric order, but in a switch the order has no effect.
        /// </summary>
        public static ItemScouting GetItemScoutingFromType(SQLiteDataReader r) {
            ItemScouting item = null;

            // Convert.ToByte throws before any case is tried if type_item is DBNull or above 255.
            switch (Convert.ToByte(r["type_item"])) {
                case 1:
                    item = new ItemScoutingPeutJouerPlusieursPostes(r);
                    break;
                case 3:
                    item = new ItemScoutingAmiAvec(r);
                    break;
                case 2:
                    item = new ItemScoutingBonPotentiel(r);
                    break;
                case 4:
                    item = new ItemScoutingTresGrosPotentiel(r);
                    break;
                case 5:
                    item = new ItemScoutingInteresseParNotreEquipe(r);
                    break;
                case 6:
                    item = new ItemScoutingGrand(r);
                    break;
                case 7:
                    item = new ItemScoutingVille(r);
                    break;
                case 26:
                    item = new ItemScoutingVilleProche(r);
                    break;
                case 8:
                    item = new ItemScoutingRegulier(r);
                    break;
                case 9:
                    item = new ItemScoutingNiveauStar(r);
                    break;
                case 10:
                    item = new ItemScoutingNiveauBon(r);
                    break;
                case 11:
                    item = new ItemScoutingAProgresseRecemment(r);
                    break;
                case 12:
                    item = new ItemScoutingExperience(r);
                    break;
                case 13:
                    item = new ItemScoutingExperienceAge(r);
                    break;
                case 14:
                    item = new ItemScoutingPeuDeBlessures(r);
                    break;
                case 15:
                    item = new ItemScoutingTresEndurant(r);
                    break;
                case 16:
                    item = new ItemScoutingBonRebondeur(r);
                    break;
                case 17:
                    item = new ItemScoutingBonDefenseur(r);
                    break;
                case 18:
                    item = new ItemScoutingDefenseurInterieurEtExterieur(r);
                    break;
                case 19:
                    item = new ItemScoutingAmiAvecCoach(r);
                    break;
                case 20:
                    item = new ItemScoutingCollectif(r);
                    break;
                case 21:
                    item = new ItemScoutingShootFiable(r);
                    break;
                case 22:
                    item = new ItemScoutingShoot3PtsFiable(r);
                    break;
                case 23:
                    item = new ItemScoutingShootMiDistanceFiable(r);
                    break;
                case 24:
                    item = new ItemScoutingTirInterieurFiable(r);
                    break;
                case 25:
                    item = new ItemScoutingDriveFiable(r);
                    break;
                case 27:
                    item = new ItemScoutingFortAuxLfs(r);
                    break;
                case 75:
                    item = new ItemScoutingUnSeulPoste(r);
                    break;
                case 76:
                    item = new ItemScoutingFaibleAuxLFs(r);
                    break;
                case 77:
                    item = new ItemScoutingLanguage(r);
                    break;
                case 78:
                    item = new ItemScoutingMaxPotentiel(r);
                    break;
                case 79:
                    item = new ItemScoutingPasInteresseParNotreEquipe(r);
                    break;
                case 80:
                    item = new ItemScoutingRegressionAVenir(r);
                    break;
                case 81:
                    item = new ItemScoutingARegresseDernierement(r);
                    break;
                case 82:
                    item = new ItemScoutingNiveauBoutDuBanc(r);
                    break;
                case 83:
                    item = new ItemScoutingNiveauMauvais(r);
                    break;
                case 84:
                    item = new ItemScoutingNonCollectif(r);
                    break;
                case 85:
                    item = new ItemScoutingBeaucoupDeBlessures(r);
                    break;
                case 86:
                    item = new ItemScoutingMauvaisDefenseur(r);
                    break;
                case 87:
                    item = new ItemScoutingIrregulier(r);
                    break;
                case 88:
                    item = new ItemScoutingPetit(r);
                    break;
                case 89:
                    item = new ItemScoutingPeuEndurant(r);
                    break;
                case 90:
                    item = new ItemScoutingTirInterieurNonFiable(r);
                    break;
                case 91:
                    item = new ItemScoutingPenetrationNonFiable(r);
                    break;
                case 92:
                    item = new ItemScoutingTirA3PtsNonFiable(r);
                    break;
                case 93:
                    item = new ItemScoutingTirMiDistanceNonFiable(r);
                    break;
                case 94:
                    item = new ItemScoutingTirNonFiable(r);
                    break;
                case 95:
                    item = new ItemScoutingNeJoueraPasEnC1(r);
                    break;
                case 96:
                    item = new ItemScoutingMauvaisRebondeur(r);
                    break;
                case 97:
                    item = new ItemScoutingInexperimente(r);
                    break;
                case 98:
                    item = new ItemScoutingPeuDeChancesDeJouerEnC1(r); 
                    break;
                case 99:
                    item = new ItemScoutingNonPatient(r);
                    break;
                case 100:
                    item = new ItemScoutingNotSociable(r);
                    break;
                case 28:
                    item = new ItemScoutingSociable(r);
                    break;
                case 29:
                    item = new ItemScoutingTravailleur(r);
                    break;
                case 30:
                    item = new ItemScoutingDifferenceAge(r);
                    break;
            }

            // Still null here when no case matched.
            return item;
        }
    }
}
