/*
 * Holds one competition's reward settings for the day, week, month and year. The settings come
 * either from defaults or from a SQLite row, and are then exposed read-only, since no member
 * changes a field after construction. Each reward kind is a byte type field; some kinds also have
 * a count field or a localisation key string. The AuMoinsUne… and NombreDe… properties look only
 * at whether type fields are non-zero, so count fields never change their result. A last region
 * returns fixed type codes that do not depend on the instance.
 */
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Competitions.Regles
{
    /// <summary>
    /// There are three ways to build an instance: plain defaults, defaults plus a competition id,
    /// or a database row. The row constructor does not chain to the default one, so it does not
    /// inherit its defaults.
    /// </summary>
    public class CompetitionInformationsRecompenses
    {
        //lit la base de donnée
        //le tableau de donnée de récompense annuelle, qui possède aussi type recompense journée et 5 du mois
        private int _id;
        private int _idCompetition;
        /// <summary>
        /// The parameterless constructor sets this to 255. OrdrePhaseGenererRecompensesAnnuelles
        /// returns it unchanged, and nothing in this class reads it otherwise.
        /// </summary>
        private byte _ordre_phase_generer_recompenses_annuelles;

        //Type de récompense pour racheter un mvp de journée
        private byte _type_recompense_mvp_journee;
        //Types de récompense fournies aux 5 de la journée
        private byte _type_5_a_generer_journee;
        //Nombre des cinq par récompenses
        private byte _nombre_5_a_generer_journee;

        //Types de récompense pour racheter un mvp semaine
        private byte _type_recompense_mvp_semaine;
        //Types de récompense fournies aux 5 de la semaine
        private byte _type_5_a_generer_semaine;
        //Nombre des cinq par récompenses
        private byte _nombre_5_a_generer_semaine;

        //types de recompense pour racheter un mvp du mois
        private byte _type_recompense_mvp_mois;
        //Types de récompense fournies aux 5 du mois
        private byte _type_5_a_generer_mois;
        //Nombre des cinq par récompenses
        private byte _nombre_5_a_generer_mois;

        //types de recompense pour racheter un jeune du mois
        private byte _type_recompense_jeune_mois;
        /// <summary>
        /// Localisation keys are string.Empty after the default constructor. They stay null if the
        /// row constructor fails before reaching their column.
        /// </summary>
        private string _cle_loca_jeune_mois;

        //Types de récompense pour racheter le mvp de l'année
        private byte _type_recompense_mvp_annee;
        private string _cle_loca_mvp_annee;

        //Types de récompense fournies aux 5 de l'année
        private byte _type_5_a_generer_annee;
        //Nombre des cinq par récompenses
        private byte _nombre_5_a_generer_annee;

        //Types de récompense fournies aux 5 jeunes de l'année
        private byte _type_5_jeune_a_generer_annee;
        //Nombre des cinq jeunes par récompenses
        private byte _nombre_5_jeune_a_generer_annee;

        //Types de récompense pour racheter le jeune de l'année
        private byte _type_recompense_jeune_annee;
        private string _cle_loca_jeune_annee;

        //age maximum du jeune
        private byte _age_maximum_jeune;
        //mode de choix du jeune
        private byte _type_choix_jeune;

        //Types de récompense pour racheter le 6eme homme de l'année
        private byte _type_recompense_6_eme_homme;
        private string _cle_loca_6_eme_homme_annee;

        //Types de récompense pour racheter le défenseur de l'année
        private byte _type_recompense_defenseur_annee;
        private string _cle_loca_defenseur_annee;
        
        //Types de récompense pour racheter le joueur avec la meilleure progression
        private byte _type_recompense_meilleure_progression_annee;
        private string _cle_loca_recompense_meilleure_progression;

        //types de recommpense pour racheter le coach annee
        private byte _type_recompense_coach_annee;
        private string _cle_loca_coach_annee;

        /// <summary>
        /// With these defaults the derived counters give: journée 2 (both type fields are 1),
        /// semaine 0, mois 1 (only the MVP type is non-zero), and annuelles 6 (every yearly type
        /// except the two "5" types). _id stays 0.
        /// </summary>
        public CompetitionInformationsRecompenses()
        {
            _id = 0;
            _idCompetition = 0;

            _ordre_phase_generer_recompenses_annuelles = (byte)255;
            _type_recompense_mvp_journee = (byte)1;
            _type_5_a_generer_journee = (byte)1;
            _nombre_5_a_generer_journee = (byte)1;

            _type_recompense_mvp_semaine = (byte)0;
            _type_5_a_generer_semaine = (byte)0;
            _nombre_5_a_generer_semaine = (byte)0;

            _type_recompense_mvp_mois = (byte)1;
            _type_5_a_generer_mois = (byte)0;
            _nombre_5_a_generer_mois = (byte)1;

            _type_recompense_mvp_annee = (byte)1;
            _cle_loca_mvp_annee = string.Empty;
            _type_5_a_generer_annee = (byte)0;
            _nombre_5_a_generer_annee = (byte)1;

            _type_5_jeune_a_generer_annee = (byte)0;
            _nombre_5_jeune_a_generer_annee = (byte)0;

            _type_recompense_jeune_annee = (byte)1;
            _cle_loca_jeune_annee = string.Empty;

            _type_recompense_jeune_mois = (byte)0;
            _cle_loca_jeune_mois = string.Empty;
            // Sets the default age limit to 23. TypeChoixJeune starts at 0, which makes
            // TypeRecompenseJeuneAnnee return 2 and TypeRecompenseJeuneMois return 58.
            _age_maximum_jeune = 23;
            _type_choix_jeune = 0;

            _type_recompense_6_eme_homme = (byte)1;
            _cle_loca_6_eme_homme_annee = string.Empty;

            _type_recompense_defenseur_annee = (byte)1;
            _cle_loca_defenseur_annee = string.Empty;

            _type_recompense_meilleure_progression_annee = (byte)1;
            _cle_loca_recompense_meilleure_progression = string.Empty;

            _type_recompense_coach_annee = (byte)1;
            _cle_loca_coach_annee = string.Empty;

        }
        /// <summary>
        /// this() runs first and fills every default, then only the competition id is replaced; _id
        /// remains 0.
        /// </summary>
        public CompetitionInformationsRecompenses(int id_competition) : this()
        {
            _idCompetition = id_competition;
        }

        /// <summary>
        /// Every listed column must exist in the row. If any read or conversion throws, the
        /// remaining fields keep CLR defaults (0 for numbers, null for strings), not the
        /// parameterless constructor's values.
        /// </summary>
        public CompetitionInformationsRecompenses(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                // Convert.ToInt32 and Convert.ToByte throw on values outside their range (for a
                // byte, 0 to 255). That skips every later assignment and jumps to the catch.
                _id = System.Convert.ToInt32(r["id"]);
                _idCompetition = System.Convert.ToInt32(r["id_competition"]);
                _ordre_phase_generer_recompenses_annuelles = System.Convert.ToByte(r["ordre_phase_generer_recompenses_annuelles"]);

                _type_recompense_mvp_journee = System.Convert.ToByte(r["type_recompense_mvp_journee"]);
                _type_5_a_generer_journee = System.Convert.ToByte(r["type_5_a_generer_journee"]);
                _nombre_5_a_generer_journee = System.Convert.ToByte(r["nombre_5_a_generer_journee"]);

                _type_recompense_mvp_semaine = System.Convert.ToByte(r["type_recompense_mvp_semaine"]);
                _type_5_a_generer_semaine = System.Convert.ToByte(r["type_5_a_generer_semaine"]);
                _nombre_5_a_generer_semaine = System.Convert.ToByte(r["nombre_5_a_generer_semaine"]);

                _type_recompense_mvp_mois = System.Convert.ToByte(r["type_recompense_mvp_mois"]);
                _type_5_a_generer_mois = System.Convert.ToByte(r["type_5_a_generer_mois"]);
                _nombre_5_a_generer_mois = System.Convert.ToByte(r["nombre_5_a_generer_mois"]);

                _type_recompense_mvp_annee = System.Convert.ToByte(r["type_recompense_mvp_annee"]);
                _cle_loca_mvp_annee = System.Convert.ToString(r["cle_loca_mvp_annee"]);
                _type_5_a_generer_annee = System.Convert.ToByte(r["type_5_a_generer_annee"]);
                _nombre_5_a_generer_annee = System.Convert.ToByte(r["nombre_5_a_generer_annee"]);

                _type_5_jeune_a_generer_annee = System.Convert.ToByte(r["type_5_jeune_a_generer_annee"]);
                _nombre_5_jeune_a_generer_annee = System.Convert.ToByte(r["nombre_5_jeune_a_generer_annee"]);

                _type_recompense_jeune_annee = System.Convert.ToByte(r["type_recompense_jeune_annee"]);
                _cle_loca_jeune_annee = System.Convert.ToString(r["cle_loca_jeune_annee"]);

                _type_recompense_jeune_mois = System.Convert.ToByte(r["type_recompense_jeune_mois"]);
                _cle_loca_jeune_mois = System.Convert.ToString(r["cle_loca_jeune_mois"]);

                _age_maximum_jeune = System.Convert.ToByte(r["age_maximum_jeune"]);
                _type_choix_jeune = System.Convert.ToByte(r["type_choix_jeune"]);

                _type_recompense_6_eme_homme = System.Convert.ToByte(r["type_recompense_6_eme_homme"]);
                _cle_loca_6_eme_homme_annee = System.Convert.ToString(r["cle_loca_6_eme_homme_annee"]);

                _type_recompense_defenseur_annee = System.Convert.ToByte(r["type_recompense_defenseur_annee"]);
                _cle_loca_defenseur_annee = System.Convert.ToString(r["cle_loca_defenseur_annee"]);

                _type_recompense_meilleure_progression_annee = System.Convert.ToByte(r["type_recompense_meilleure_progression_annee"]);
                _cle_loca_recompense_meilleure_progression = System.Convert.ToString(r["cle_loca_recompense_meilleure_progression"]);

                _type_recompense_coach_annee = System.Convert.ToByte(r["type_recompense_coach_annee"]);
                _cle_loca_coach_annee = System.Convert.ToString(r["cle_loca_coach_annee"]);
            }
            catch (Exception e)
            {
                // The exception is logged with the type name and ".ctor" and is not rethrown, so
                // the caller always receives an object, possibly partly filled.
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #region Getters / Setters

        public int IdCompetition
        {
            get { return _idCompetition; }
        }

        /// <summary>
        /// True when either daily type field is non-zero; Nombre5AGenererJournee plays no part.
        /// With the defaults (1 and 1) this is true.
        /// </summary>
        public bool AuMoinsUneRecompenseJourneeAGenerer
        {
            get
            {
                return _type_5_a_generer_journee != 0 || _type_recompense_mvp_journee != 0;
            }
        }

        public byte OrdrePhaseGenererRecompensesAnnuelles { get { return _ordre_phase_generer_recompenses_annuelles; } }
        /// <summary>
        /// These TypeRepartition… getters return the configured per-competition fields. They are
        /// separate from the fixed TypeRecompense… values in the constantes region, despite the
        /// similar names.
        /// </summary>
        public byte TypeRepartitionMVPJournee { get { return _type_recompense_mvp_journee; } }
        public byte TypeRepartitionMVPSemaine { get { return _type_recompense_mvp_semaine; } }
        public byte TypeRepartitionMVPMois { get { return _type_recompense_mvp_mois; } }
        public byte TypeRepartitionMVPJeuneMois { get { return _type_recompense_jeune_mois; } }
        public byte TypeRepartitionMVPAnnee { get { return _type_recompense_mvp_annee; } }
        public byte TypeRepartitionMVPJeuneAnnee { get { return _type_recompense_jeune_annee; } }
        public bool AuMoinsUneRecompenseSemaineAGenerer
        {
            get { return _type_5_a_generer_semaine != 0 || _type_recompense_mvp_semaine != 0; }
        }
        /// <summary>
        /// Unlike the day and week checks, which test two fields, the month check also counts the
        /// young-player-of-the-month type.
        /// </summary>
        public bool AuMoinsUneRecompenseMoisAGenerer
        {
            get
            {
                return _type_5_a_generer_mois != 0
                    || _type_recompense_mvp_mois != 0
                    || _type_recompense_jeune_mois != 0;
            }
        }

        public byte Type5AGenererJournee { get { return _type_5_a_generer_journee; } }
        public byte Nombre5AGenererJournee { get { return _nombre_5_a_generer_journee; } }

        public byte Type5AGenererSemaine { get { return _type_5_a_generer_semaine; } }
        public byte Nombre5AGenererSemaine { get { return _nombre_5_a_generer_semaine; } }

        public byte Type5AGenererMois { get { return _type_5_a_generer_mois; } }
        public byte Nombre5AGenererMois { get { return _nombre_5_a_generer_mois; } }

        public byte Type5AGenererAnnee { get { return _type_5_a_generer_annee; } }
        public byte Nombre5AGenererAnnee { get { return _nombre_5_a_generer_annee; } }

        public byte Type5JeuneAGenererAnnee { get { return _type_5_jeune_a_generer_annee; } }
        public byte Nombre5JeuneAGenererAnnee { get { return _nombre_5_jeune_a_generer_annee; } }

        public byte TypeChoixJeune { get { return _type_choix_jeune; } }
        public byte AgeMaxJeune { get { return _age_maximum_jeune; } }

        public byte TypeRepartition6emeHommeAnnee { get { return _type_recompense_6_eme_homme; } }
        public byte TypeRepartitionDefenseurAnnee { get { return _type_recompense_defenseur_annee; } }
        public byte TypeRepartitionMeilleureProgression { get { return _type_recompense_meilleure_progression_annee; } }
        public byte TypeRepartitionCoachAnnee { get { return _type_recompense_coach_annee; } }
        public string CleLocaMVPAnnee { get { return _cle_loca_mvp_annee; } }
        public string CleLocaJeuneMois { get { return _cle_loca_jeune_mois; } }
        public string CleLocaJeuneAnnee { get { return _cle_loca_jeune_annee; } }
        public string CleLocaDefenseurAnnee { get { return _cle_loca_defenseur_annee; } }
        public string CleLocaCoachAnnee { get { return _cle_loca_coach_annee; } }
        public string CleLoca6emeHommeAnnee { get { return _cle_loca_6_eme_homme_annee; } }
        public string CleLocaMeilleureProgression { get { return _cle_loca_recompense_meilleure_progression; } }

        /// <summary>
        /// Adds 1 for each non-zero daily type field, so the result is 0 to 2. Example: type_5 = 3
        /// and mvp = 0 gives 1.
        /// </summary>
        public int NombreDeRecompensesJournees
        {
            get
            {
                return (_type_5_a_generer_journee != 0 ? 1 : 0)
                            + (_type_recompense_mvp_journee != 0 ? 1 : 0);
            }
        }
        /// <summary>
        /// Same rule for the week, 0 to 2. The defaults set both fields to 0, so a default instance
        /// returns 0.
        /// </summary>
        public int NombreDeRecompensesSemaines
        {
            get
            {
                return (_type_5_a_generer_semaine != 0 ? 1 : 0)
                            + (_type_recompense_mvp_semaine != 0 ? 1 : 0);
            }
        }
        /// <summary>
        /// Three month fields are counted, so the range is 0 to 3. Defaults give 1, since only the
        /// MVP type is set.
        /// </summary>
        public int NombreDeRecompensesMois
        {
            get
            {
                return (_type_5_a_generer_mois != 0 ? 1 : 0)
                            + (_type_recompense_mvp_mois != 0 ? 1 : 0)
                            + (_type_recompense_jeune_mois != 0 ? 1 : 0);

            }
        }
        /// <summary>
        /// Counts the eight yearly type fields that are non-zero, giving 0 to 8. With defaults the
        /// two "5" types are 0 and the other six are 1, so the result is 6.
        /// </summary>
        public int NombreDeRecompensesAnnuelles
        {
            get
            {
                return (_type_5_a_generer_annee != 0 ? 1 : 0)
                    + (_type_5_jeune_a_generer_annee != 0 ? 1 : 0)
                    + (_type_recompense_6_eme_homme != 0 ? 1 : 0)
                    + (_type_recompense_coach_annee != 0 ? 1 : 0)
                    + (_type_recompense_defenseur_annee != 0 ? 1 : 0)
                    + (_type_recompense_jeune_annee != 0 ? 1 : 0)
                    + (_type_recompense_meilleure_progression_annee != 0 ? 1 : 0)
                    + (_type_recompense_mvp_annee != 0 ? 1 : 0);
            }
        }

        #endregion
        #region constantes

        /// <summary>
        /// Derived from TypeChoixJeune, not from _type_recompense_jeune_annee (exposed as
        /// TypeRepartitionMVPJeuneAnnee). 0 gives 2, 1 gives 1, and any other value falls through
        /// to 0.
        /// </summary>
        public byte TypeRecompenseJeuneAnnee
        {
            get
            {
                switch (TypeChoixJeune)
                {
                    case 0:
                        return (byte)2;
                    case 1:
                        return (byte)1;
                }
                return (byte)0;
            }
        }

        /// <summary>
        /// Same switch on TypeChoixJeune: 0 gives 58, 1 gives 57, and anything else gives 0.
        /// </summary>
        public byte TypeRecompenseJeuneMois
        {
            get
            {
                switch (TypeChoixJeune)
                {
                    case 0:
                        return (byte)58;
                    case 1:
                        return (byte)57;
                }
                return (byte)0;
            }
        }
        /// <summary>
        /// These return the same fixed values for every instance, whatever was loaded from the
        /// database.
        /// </summary>
        public byte TypeRecompenseMVPJournee { get { return (byte)76; } }
        public byte TypeRecompenseMVPSemaine { get { return (byte)88; } }
        public byte TypeRecompenseMVPMois { get { return (byte)53; } }
        public byte TypeRecompenseMVPPhase { get { return (byte)100; } }
        public byte TypeRecompenseMVPAnnee { get { return (byte)0; } }

        public byte TypeRecompense6EmeHommeAnnee { get { return (byte)5; } }
        public byte TypeRecompenseDefenseurAnnee { get { return (byte)6; } }
        public byte TypeRecompenseCoachAnnee { get { return (byte)150; } }
        #endregion
    }
}
