/*
 * Models individual awards given to a coach or a player. The abstract base keeps the team,
 * competition, year, month, match day, award type, periodicity, conference, group and phase, and
 * the coach and player subclasses add the person's id. Each subclass can be built from explicit
 * values, or from a SQLite row: the base reads the shared columns, then the subclass reads
 * id_coach or id_joueur. It can also be built from a tuple of person id, award type, conference
 * and group plus the competition context; that path always sets the award id to 0.
 * TuplePlayerAwardsCount pairs a player id with a trophy count.
 */
using LibMETIER.Competitions;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Data.Common;
using System.Data.SQLite;

namespace LibMETIER.Recompenses
{
    /// <summary>
    /// Item1 is the player id and Item2 the number of trophies.
    /// </summary>
    public class TuplePlayerAwardsCount
    {
        public TuplePlayerAwardsCount(int idPlayer, int nbTrophies)
        {
            Item1 = idPlayer;
            Item2 = nbTrophies;
        }

        public int Item1 { get; set; }
        public int Item2 { get; set; }
    }

    public abstract class RecompenseIndividuelle
    {
        private int id;
        private int id_equipe;
        private int id_competition;

        private byte mois;
        private short annee;
        private byte journee;

        private byte type_recompense;
        private byte periodicite;

        private int _idConference;
        private int _groupe;

        private int _idPhase;
        

        public RecompenseIndividuelle(int id, int id_equipe, int id_competition, short annee, byte mois, byte journee, byte type_recompense, byte periodicite, int id_conference, int groupe, int id_phase)
        {
            this.id = id;
            this.id_equipe = id_equipe;
            this.id_competition = id_competition;
            this.annee = annee;
            this.mois = mois;
            this.journee = journee;
            this.type_recompense = type_recompense;
            this.periodicite = periodicite;
            _groupe = groupe;
            _idConference = id_conference;
            _idPhase = id_phase;

     

        }
        /// <summary>
        /// Columns are read in this order, and any failure is reported through Monitoring and
        /// swallowed. A bad annee value therefore leaves id_equipe and id_competition set, while
        /// every later field stays 0. Convert on a DBNull column throws, so a NULL value ends up in
        /// the catch as well.
        /// </summary>
        public RecompenseIndividuelle(SQLiteDataReader r)
        {
            try
            {
                id_equipe = Convert.ToInt32(r["id_equipe"]);
                id_competition = Convert.ToInt32(r["id_competition"]);

                annee = Convert.ToInt16(r["annee"]);
                mois = Convert.ToByte(r["mois"]);
                journee = Convert.ToByte(r["journee"]);

                type_recompense = Convert.ToByte(r["type_recompense"]);
                periodicite = Convert.ToByte(r["periodicite"]);

                id = Convert.ToInt32(r["id"]);
                _idConference = Convert.ToInt32(r["id_conference"]);
                _groupe = Convert.ToInt32(r["groupe"]);
                _idPhase = Convert.ToInt32(r["id_phase"]);

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        public byte Periodicite
        {
            get { return periodicite; }
            set { periodicite = value; }
        }
        public int Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        public int Id_equipe
        {
            get
            {
                return id_equipe;
            }

            set
            {
                id_equipe = value;
            }
        }

        public int Id_competition
        {
            get
            {
                return id_competition;
            }

            set
            {
                id_competition = value;
            }
        }

        public byte Mois
        {
            get
            {
                return mois;
            }

            set
            {
                mois = value;
            }
        }

        public short Annee
        {
            get
            {
                return annee;
            }

            set
            {
                annee = value;
            }
        }

        public byte Journee
        {
            get
            {
                return journee;
            }

            set
            {
                journee = value;
            }
        }

        public byte Type_recompense
        {
            get
            {
                return type_recompense;
            }

            set
            {
                type_recompense = value;
            }
        }

        /// <summary>
        /// Conference, group and phase have no setters, so only the constructors assign them.
        /// </summary>
        public int IdConference
        {
            get
            {
                return _idConference;
            }
        }

        public int Groupe
        {
            get
            {
                return _groupe;
            }
        }

        public int IdPhase
        {
            get
            {
                return _idPhase;
            }
        }
    }

    public class RecompenseIndividuelleCoach : RecompenseIndividuelle
    {
        private int id_coach;

        public int Id_Coach
        {
            get
            {
                return id_coach;
            }

            set
            {
                id_coach = value;
            }
        }

        /// <summary>
        /// The parameter order is id, id_coach, id_equipe, id_competition. The player constructor
        /// swaps competition and team, though both pass them to the base in its own order.
        /// </summary>
        public RecompenseIndividuelleCoach(
            int id,
            int id_coach,
            int id_equipe,
            int id_competition,

        short annee,
            byte mois,
            byte journee,

        byte type_recompense,
            byte periodicite,
            int id_conference,
            int groupe,
            int id_phase
            ) : base(id, id_equipe, id_competition, annee, mois, journee, type_recompense, periodicite, id_conference, groupe, id_phase)
        {
            this.id_coach = id_coach;
        }
        /// <summary>
        /// Runs after the base has read the shared columns. A failure reading id_coach is not
        /// caught here, so it reaches the caller.
        /// </summary>
        public RecompenseIndividuelleCoach(SQLiteDataReader r) : base(r)
        {
            id_coach = Convert.ToInt32(r["id_coach"]);
        }
        /// <summary>
        /// Item2, Item3 and Item4 of the tuple become award type, conference and group. annee and
        /// mois arrive as int and are cast; in an unchecked context, out-of-range values wrap, so a
        /// mois of 300 becomes 44.
        /// </summary>
        public RecompenseIndividuelleCoach(TupleIndivAwardCoach t, int id_competition, int id_equipe, int annee, int mois, byte journee, byte periodicite, int id_phase) : base(0
                , id_equipe
                , id_competition
                , (short)annee
                , (byte)mois
                , journee
                , t.Item2
                , periodicite
                , t.Item3
                , t.Item4, id_phase
                )
        {

            id_coach = t.Item1;
        }
    }
    /// <summary>
    /// Item1 is the coach id, Item2 the award type, Item3 the conference and Item4 the group, in
    /// the order RecompenseIndividuelleCoach reads them.
    /// </summary>
    public class TupleIndivAwardCoach
    {
        public TupleIndivAwardCoach(int id_coach, byte type_award, int id_conference, int groupe)
        {
            Item1 = id_coach;
            Item2 = type_award;
            Item3 = id_conference;
            Item4 = groupe;
        }

        public int Item1 { get; set; }
        public byte Item2 { get; set; }
        public int Item3 { get; set; }
        public int Item4 { get; set; }
    }

    public class RecompenseIndividuelleJoueur : RecompenseIndividuelle
    {
        private int id_joueur;

        /// <summary>
        /// Here id_competition comes before id_equipe, the reverse of the coach constructor.
        /// </summary>
        public RecompenseIndividuelleJoueur(
            int id,
            int id_joueur,
            int id_competition,
            int id_equipe,

           short annee,
            byte mois,
            byte journee,

          byte type_recompense,
            byte periodicite,
            int id_conference,
            int groupe,
            int id_phase

            ) : base(id, id_equipe, id_competition, annee, mois, journee, type_recompense, periodicite, id_conference, groupe, id_phase)
        {
            this.id_joueur = id_joueur;
        }
        /// <summary>
        /// Unlike the base, a failure reading id_joueur is not caught, so it reaches the caller.
        /// </summary>
        public RecompenseIndividuelleJoueur(SQLiteDataReader r) : base(r)
        {
            id_joueur = Convert.ToInt32(r["id_joueur"]);
        }
        /// <summary>
        /// Same tuple mapping and int casts as the coach version, with Item1 as the player id.
        /// </summary>
        public RecompenseIndividuelleJoueur(TupleIndivAwardPlayer t, int id_competition, int id_equipe, int annee, int mois, byte journee, byte periodicite, int id_phase) : base(0
                , id_equipe
                , id_competition
                , (short)annee
                , (byte)mois
                , journee
                , t.Item2
                , periodicite
                , t.Item3
                , t.Item4, id_phase)
        {
            id_joueur = t.Item1;
        }

        public int Id_joueur
        {
            get
            {
                return id_joueur;
            }

            set
            {
                id_joueur = value;
            }
        }
    }
    /// <summary>
    /// Item1 is the player id, Item2 the award type, Item3 the conference and Item4 the group, in
    /// the order RecompenseIndividuelleJoueur reads them.
    /// </summary>
    public class TupleIndivAwardPlayer
    {
        public TupleIndivAwardPlayer(int id_player, byte type_award, int id_conference, int groupe)
        {
            Item1 = id_player;
            Item2 = type_award;
            Item3 = id_conference;
            Item4 = groupe;
        }

        public int Item1 { get; set; }
        public byte Item2 { get; set; }
        public int Item3 { get; set; }
        public int Item4 { get; set; }
    }
}
