/*
 * Models a coach as a Personne with nine ratings, a renown score, club and national team ids,
 * spoken languages and at most one club and one international contract. A coach is built in one of
 * three ways: from a SQLite row, which also runs two follow-up queries on the same connection for
 * its languages and affinities; with default ratings of 1; or by copying another coach's traits
 * under a new name and birth date. Property setters clamp ratings to 1..20 and renown to 0..100,
 * while the constructors write the fields directly. GetAttributFromType and SetAttributFromType
 * map an eAttributsCoach code to one rating, and Moyenne and Valeur derive summary figures from
 * the ratings.
 */
using LibCONSTANTES.Constantes;
using LibBDD;
using LibLOCA;
using LibMETIER.Contrats;
using LibMETIER.Competitions;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Geographie;
using LibMETIER.Humains.Affinites;
using LibTRANSVERSE.Helper;
using System.Data.Common;
using LibMETIER.Enumerations;

namespace LibMETIER.Coachs
{
    [Serializable]
    public class Coach : Humains.Personne
    {

        #region █████████  ATTRIBUTS  █████████

        /// <summary>
        /// Key used by the language query, the affinity query and new LangueDuCoach instances; only
        /// the row constructor and the IdCoach setter assign it, so the copy constructor leaves it
        /// 0.
        /// </summary>
        private int id_coach;
        /// <summary>
        /// Read from an optional column; a row without a usable value gives 0.
        /// </summary>
        private byte type_jeu;

        /// <summary>
        /// Ratings reached by eAttributsCoach code through GetAttributFromType and
        /// SetAttributFromType; the setters keep them in 1..20, but the row and copy constructors
        /// store values unchecked.
        /// </summary>
        private double attribut_gestion_joueur;
        private double attribut_formation;
        private double attribut_experience;
        private double attribut_tactique;
        private double attribut_entrainement;
        private double attribut_sang_froid;
        private double attribut_sincerite;
        private double attribut_gestion_arbitre;
        private double attribut_patience;

        /// <summary>
        /// Optional column as well, 0 when it cannot be read.
        /// </summary>
        private byte attribut_controle_user;
        /// <summary>
        /// Renown, which GetEtoilesSources turns into a star image path; it is read from the column
        /// spelled "renomee".
        /// </summary>
        private float renommmee;

        /// <summary>
        /// 1 = TRUE
        /// 0 = FALSE
        /// </summary>
        private byte _retraite;
        /// <summary>
        /// Excluded from serialization, and only constructors assign it, so a deserialized coach
        /// holds null here and LanguesParlees then returns null.
        /// </summary>
        [NonSerialized]
        private List<LibMETIER.Geographie.LangueDeLHumain> _languesParlees;
        /// <summary>
        /// Unlike the contracts and languages, both team ids survive serialization.
        /// </summary>
        private int _equipeId;
        private int _equipeNationaleId;
        /// <summary>
        /// Contracts are filled only through SetContrat or the two contract properties; no
        /// constructor sets them.
        /// </summary>
        [NonSerialized]
        private LibMETIER.Contrats.ContratCoachClub _contratClub;
        [NonSerialized]
        private LibMETIER.Contrats.ContratCoachInternational _contratInternational;

        #endregion

        #region █████████  CONSTRUCTEUR-DESTRUCTEUR  █████████

        /// <summary>
        /// Constructeur par défaut pour la lecture fichier
        /// </summary>
        /// <param name="r">SQLiteDataReader</param>
        /// <param name="connev"></param>
        /// <param name="date_actuelle"></param>
        /// <param name="isDatabaseCrypted"></param>
        public Coach(SQLiteDataReader r, SQLiteConnection connev, DateTime date_actuelle, bool isDatabaseCrypted)
            : base(r, date_actuelle)
        {


            // Any exception in this block is logged and swallowed, so the coach is still created
            // with whatever fields were filled before the failure; a failed column read before the
            // language list is created leaves that list null.
            try
            {


                id_coach = Convert.ToInt32(r["id_coach"]);

                // barrage pour les anciennes DB -> on fixe les nouveaux champs system
                try
                {
                    // A failure reading or converting this column falls back to 0 instead of
                    // reaching the outer catch.
                    type_jeu = Convert.ToByte(r["type_jeu"]);
                }
                catch
                {
                    type_jeu = 0;
                }
                try
                {
                    attribut_controle_user = Convert.ToByte(r["attribut_controle_user"]);
                }
                catch
                {
                    attribut_controle_user = 0;
                }


                // From here every column is required: a missing or null value throws and jumps to
                // the outer catch, skipping all later fields and both queries.
                _equipeId = Convert.ToInt32(r["equipe_id"]);
                EquipeNationaleId = Convert.ToInt32(r["equipe_nationale_id"]);
                // Ratings are converted through float and widened to double, then stored in the
                // fields directly, so out-of-range values from the database are kept without
                // clamping.
                attribut_gestion_joueur = Convert.ToSingle(r["attribut_gestion_joueur"]);
                attribut_formation = Convert.ToSingle(r["attribut_formation"]);
                attribut_experience = Convert.ToSingle(r["attribut_experience"]);
                attribut_tactique = Convert.ToSingle(r["attribut_tactique"]);
                attribut_entrainement = Convert.ToSingle(r["attribut_entrainement"]);

                attribut_sincerite = Convert.ToSingle(r["attribut_sincerite"]);
                attribut_gestion_arbitre = Convert.ToSingle(r["attribut_gestion_arbitre"]);
                attribut_patience = Convert.ToSingle(r["attribut_patience"]);
                attribut_sang_froid = Convert.ToSingle(r["attribut_sang_froid"]);

                // Stored directly as well, so the 0..100 clamp of Renomee does not apply here.
                renommmee = Convert.ToSingle(r["renomee"]);
                _retraite = Convert.ToByte(r["retraite"]);

                if (isDatabaseCrypted)
                {
                    // Nom and Prenom were already set by the base constructor from the same row;
                    // here they are replaced by their decompressed form.
                    Nom = LibTRANSVERSE.Helper.String_Utils.DecompressString(Nom);
                    Prenom = LibTRANSVERSE.Helper.String_Utils.DecompressString(Prenom);
                }





                // instancier la liste des langues parlées
                _languesParlees = new List<LibMETIER.Geographie.LangueDeLHumain>();
                // Filters on IdCoach, so this must stay after id_coach is read; the command runs
                // on connev while r is still open on the current row.
                using (// RECHERCHE DES LANGUES PARLÉES PAR LE COACH
                   SQLiteCommand commandeDesLanguesParlees = new SQLiteCommand("SELECT * FROM DYN_coach_langue WHERE id_coach=@id_coach", connev))
                {
                    commandeDesLanguesParlees.Parameters.AddWithValue("@id_coach", IdCoach);
                    using (SQLiteDataReader lecteur = commandeDesLanguesParlees.ExecuteReader())
                    {
                        while (lecteur.Read())
                        {
                            _languesParlees.Add(
                                new LangueDuCoach(lecteur)
                            );
                        } // Fin du while
                        lecteur.Close();
                    } // Fin du using lecteur
                }// Fin du using

                // Replaces ListeDAffinites with the rows where this coach is the entity that
                // likes, filtered on its id and the entity type value 2;
                // Affinite.RetournerUneInstanceDAffinite builds one instance per row.
                ListeDAffinites = new List<Affinite>();
                using (SQLiteCommand commandeDesAffinites = new SQLiteCommand(
                    "SELECT * FROM DYN_affinite WHERE id_entite_qui_aime=@id_entite AND type_entite_qui_aime=@type_entite", connev))
                {
                    commandeDesAffinites.Parameters.AddWithValue("@id_entite", IdCoach);
                    commandeDesAffinites.Parameters.AddWithValue("@type_entite", (byte)2);
                    using (SQLiteDataReader lecteur = commandeDesAffinites.ExecuteReader())
                    {
                        while (lecteur.Read())
                        {
                            ListeDAffinites.Add(Affinite.RetournerUneInstanceDAffinite(lecteur));
                        } // Fin du while
                        lecteur.Close();
                    } // Fin du using lecteur
                }// Fin du using

            }
            catch (Exception ex)
            {
                // The method label passed here is ".ctor", so the log names the constructor.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }


        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public Coach()
        {
            // Uses the localized STAFF_ENTRAINEUR resource as a placeholder name and puts every
            // rating at the lower bound 1; renown, team ids, retirement flag and type stay 0, and
            // no contract exists.
            this.Prenom = "";
            this.Nom = Localisation.GetStringFromResources("STAFF_ENTRAINEUR");
            attribut_tactique = 1;
            attribut_entrainement = 1;
            attribut_experience = 1;
            attribut_formation = 1;
            attribut_gestion_joueur = 1;
            attribut_sang_froid = 1;
            attribut_sincerite = 1;
            attribut_gestion_arbitre = 1;
            attribut_patience = 1;
            _languesParlees = new List<LangueDeLHumain>();

        }


        /// <summary>
        /// Constructeur avec nationalité
        /// </summary>
        public Coach(int nationalite)
            :
            base(nationalite)
        {
            // Same defaults as the parameterless constructor, with the nationality handed to the
            // base Personne.
            this.Prenom = "";
            this.Nom = Localisation.GetStringFromResources("STAFF_ENTRAINEUR");
            attribut_tactique = 1;
            attribut_entrainement = 1;
            attribut_experience = 1;
            attribut_formation = 1;
            attribut_gestion_joueur = 1;
            attribut_sang_froid = 1;
            attribut_sincerite = 1;
            attribut_gestion_arbitre = 1;
            attribut_patience = 1;
            _languesParlees = new List<LangueDeLHumain>();


        }

        /// <summary>
        /// Constructeur par copie
        /// </summary>
        public Coach(Coach coach, string nom, string prenom, DateTime dateNaissance, byte age, int idEquipe, int idEquipeNationale)
            : base(nom, prenom, Convert.ToByte(dateNaissance.Day), Convert.ToByte(dateNaissance.Month), Convert.ToInt16(dateNaissance.Year), age, coach.NationaliteId,
                    coach.NationaliteBisId, coach.Sexe, coach.TypeCoiffure, coach.CouleurCheveux, coach.CouleurDePeau, coach.TypeBarbe)
        {

            // The base constructor receives the birth date split into byte day, byte month and
            // short year; appearance and nationalities come from coach, name and age from the
            // arguments.
            _equipeId = idEquipe;
            _equipeNationaleId = idEquipeNationale;
            // Takes the source coach's list object itself, so adding or removing a language on
            // either coach changes both.
            _languesParlees = coach.LanguesParlees;
            _retraite = coach.Retraite;
            // Ratings and renown are copied field by field without the setters' clamping; id_coach
            // and both contracts are not copied and stay 0 and null.
            attribut_tactique = coach.attribut_tactique;
            attribut_controle_user = coach.attribut_controle_user;
            attribut_entrainement = coach.attribut_entrainement;
            attribut_experience = coach.attribut_experience;
            attribut_formation = coach.attribut_formation;
            attribut_gestion_joueur = coach.attribut_gestion_joueur;
            attribut_sang_froid = coach.attribut_sang_froid;
            attribut_sincerite = coach.attribut_sincerite;
            attribut_gestion_arbitre = coach.attribut_gestion_arbitre;
            attribut_patience = coach.attribut_patience;
            renommmee = coach.renommmee;
            type_jeu = coach.type_jeu;

        }
        #endregion

        #region █████████  METHODES  █████████

        /// <summary>
        /// Met à jour l'identifiant de l'équipe en cours du coach; cette méthode est appelée depuis l'équipe notamment lors d'un transfert
        /// </summary>
        /// <param name="id_equipe">ID de la nouvelle équipe</param>
        /// <returns >N/A</returns>
        public void UpdateTeamIdClub(int id_equipe)
        {
            try
            {

                // Same effect as setting EquipeId; the club contract is left unchanged.
                _equipeId = id_equipe;


            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UpdateTeamIdClub"));
            }
        }

        /// <summary>
        /// Met à jour l'identifiant de l'équipe en cours du coach; cette méthode est appelée depuis l'équipe notamment lors d'un transfert
        /// </summary>
        /// <param name="id_equipe">ID de la nouvelle équipe</param>
        /// <returns >N/A</returns>
        public void UpdateTeamIdNationale(int id_equipe)
        {
            try
            {
                // Same effect as setting EquipeNationaleId; the international contract is left
                // unchanged.
                _equipeNationaleId = id_equipe;

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UpdateTeamIdNationale"));
            }
        }

        /// <summary>
        /// retourne le chemin des sources de la renomee sous forme d'étoile
        /// </summary>
        /// <returns></returns>
        public string GetEtoilesSources()
        {
            // Passes the renown value, which stays within 0..100 when it has been set through
            // Renomee, and returns whatever path Utils.GetPathNbEtoilePourcentage builds from it.
            return Utils.GetPathNbEtoilePourcentage(this.Renomee);
        }

        /// <summary>
        /// Méthode qui renvoie la valeur de l'attribut en fonction du type en paramètre
        /// </summary>
        public double GetAttributFromType(byte type)
        {

            // Stays 0.0 when type matches no case, a value that no rating set through its property
            // can hold, since those are at least 1.
            double retour = 0.0;
            switch (type)
            {
                case (byte)eAttributsCoach.Experience:

                    retour = attribut_experience;
                    break;

                case (byte)eAttributsCoach.Formation:

                    retour = attribut_formation;

                    break;
                case (byte)eAttributsCoach.Tactique:

                    retour = attribut_tactique;
                    break;
                case (byte)eAttributsCoach.SangFroid:

                    retour = attribut_sang_froid;
                    break;
                case (byte)eAttributsCoach.GestionJoueur:

                    retour = attribut_gestion_joueur;
                    break;
                case (byte)eAttributsCoach.Sincerite:

                    retour = attribut_sincerite;
                    break;
                case (byte)eAttributsCoach.GestionArbitre:

                    retour = attribut_gestion_arbitre;
                    break;
                case (byte)eAttributsCoach.Patience:

                    retour = attribut_patience;
                    break;
                case (byte)eAttributsCoach.Entrainement:

                    retour = attribut_entrainement;
                    break;


            }
            // retour
            return retour;
        }

        /// <summary>
        /// Méthode qui modifie la valeur de l'attribut en fonction du type en paramètre
        /// </summary>
        public void SetAttributFromType(byte type, double nouvelle_note)
        {


            // A type matching no case is ignored and every rating keeps its value. Example: a note
            // of 25 for Tactique stores 20, and -3 stores 1.
            switch (type)
            {
                case (byte)eAttributsCoach.Experience:

                    // Every case goes through its property, so the rating stays within 1..20.
                    AttributExperience = nouvelle_note;
                    break;

                case (byte)eAttributsCoach.Formation:

                    AttributFormation = nouvelle_note;

                    break;
                case (byte)eAttributsCoach.Tactique:

                    AttributTactique = nouvelle_note;
                    break;
                case (byte)eAttributsCoach.SangFroid:

                    Attribut_sang_froid = nouvelle_note;
                    break;
                case (byte)eAttributsCoach.GestionJoueur:

                    AttributGestionJoueur = nouvelle_note;
                    break;
                case (byte)eAttributsCoach.Entrainement:

                    AttributEntrainement = nouvelle_note;
                    break;
                case (byte)eAttributsCoach.Sincerite:

                    AttributSincerite = nouvelle_note;
                    break;
                case (byte)eAttributsCoach.GestionArbitre:

                    AttributGestionArbitre = nouvelle_note;
                    break;
                case (byte)eAttributsCoach.Patience:

                    AttributPatience = nouvelle_note;
                    break;
            }
        }

        /// <summary>
        /// Recherche le contrat en fonction du type en paramètre
        /// </summary>
        /// <param name="type_contrat"></param>
        /// <returns></returns>
        public ContratCoach RechercherContratFromType(byte type_contrat)
        {
            // Any value other than International, unknown ones included, yields the club contract;
            // either result is null until a contract has been set.
            switch (type_contrat)
            {
                case (byte)eTypeCompetition.Club:
                    return this._contratClub;

                case (byte)eTypeCompetition.International:
                    return this._contratInternational;

                default:
                    return this._contratClub;
            }


        }

        public void SetContrat(ContratCoach cc)
        {
            // Dispatches on the runtime type: a club contract replaces _contratClub, an
            // international one replaces _contratInternational, and null or any other ContratCoach
            // subtype changes nothing. Both contracts can be held at the same time.
            if (cc is ContratCoachClub)
            {
                _contratClub = cc as ContratCoachClub;
            }
            else if(cc is ContratCoachInternational)
            {
                _contratInternational = cc as ContratCoachInternational;
            }
        }


        /// <summary>
        /// Méthode qui retourne l'instance de la langue possédée par le coach
        /// </summary>
        /// <param name="id_langue">id langue recherchée</param>
        /// <param name="creer_si_non_presente">Permet de créer l'instance si pas présente</param>
        /// <returns></returns>
        public LangueDeLHumain RechercherLaLangueParleeParLaPersonne(int id_langue, bool creer_si_non_presente)
        {

            LibMETIER.Geographie.LangueDeLHumain langue = null;
            try
            {
                // Matches on IdLangue; if several entries share the id, Find returns the first
                // one.
                langue = LanguesParlees.Find(u => u.IdLangue == id_langue);
                if (langue == null && creer_si_non_presente)
                {
                    // The new LangueDuCoach is returned but not added to LanguesParlees, so a
                    // caller wanting to keep it must add it; each call without a match builds a
                    // fresh instance.
                    langue = new LangueDuCoach(IdCoach, id_langue, 0);
                }
            }
            catch (Exception ex)
            {
                // Reached for example when LanguesParlees is null after deserialization, in which
                // case the method returns null.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLaLangueParleeParLaPersonne"));
            }
            return langue;
        }
        #endregion


        #region █████████  ACCESSEURS  █████████
        public int IdCoach
        {
            get { return id_coach; }
            set { id_coach = value; }
        }

        public byte TypeJeu
        {
            get { return type_jeu; }
            set { type_jeu = value; }
        }

        /// <summary>
        /// Each rating setter stores the value and then clamps it to 1..20: 20.5 becomes 20, 0.4
        /// becomes 1, and 7.3 stays 7.3.
        /// </summary>
        public double AttributGestionJoueur
        {
            get { return attribut_gestion_joueur; }
            set
            {
                attribut_gestion_joueur = value;
                if (attribut_gestion_joueur > 20)
                {
                    attribut_gestion_joueur = 20;
                }
                // ---------------
                else if (attribut_gestion_joueur < 1)
                {
                    attribut_gestion_joueur = 1;
                }
            }
        }

        public double AttributFormation
        {
            get { return attribut_formation; }
            set
            {
                attribut_formation = value;

                if (attribut_formation > 20)
                {
                    attribut_formation = 20;
                }
                // ---------------
                else if (attribut_formation < 1)
                {
                    attribut_formation = 1;
                }
            }
        }

        public double AttributExperience
        {
            get { return attribut_experience; }
            set
            {
                attribut_experience = value;
                if (attribut_experience > 20)
                {
                    attribut_experience = 20;
                }
                // ---------------
                else if (attribut_experience < 1)
                {
                    attribut_experience = 1;
                }
            }
        }

        public double AttributTactique
        {
            get { return attribut_tactique; }
            set
            {
                attribut_tactique = value;
                if (attribut_tactique > 20)
                {
                    attribut_tactique = 20;
                }
                // ---------------
                else if (attribut_tactique < 1)
                {
                    attribut_tactique = 1;
                }
            }
        }

        public double AttributEntrainement
        {
            get { return attribut_entrainement; }
            set
            {
                attribut_entrainement = value;
                if (attribut_entrainement > 20)
                {
                    attribut_entrainement = 20;
                }
                // ---------------
                else if (attribut_entrainement < 1)
                {
                    attribut_entrainement = 1;
                }
            }
        }

        /// <summary>
        /// Clamped to 1..20 like the other ratings; the SangFroid case of SetAttributFromType
        /// writes through it.
        /// </summary>
        public double Attribut_sang_froid
        {
            get { return attribut_sang_froid; }
            set
            {
                attribut_sang_froid = value;
                if (attribut_sang_froid > 20)
                {
                    attribut_sang_froid = 20;
                }
                // ---------------
                else if (attribut_sang_froid < 1)
                {
                    attribut_sang_froid = 1;
                }
            }
        }

        public double AttributSincerite
        {
            get { return attribut_sincerite; }
            set
            {
                attribut_sincerite = value;
                if (attribut_sincerite > 20)
                {
                    attribut_sincerite = 20;
                }
                // ---------------
                else if (attribut_sincerite < 1)
                {
                    attribut_sincerite = 1;
                }
            }
        }

        public double AttributGestionArbitre
        {
            get { return attribut_gestion_arbitre; }
            set
            {
                attribut_gestion_arbitre = value;
                if (attribut_gestion_arbitre > 20)
                {
                    attribut_gestion_arbitre = 20;
                }
                // ---------------
                else if (attribut_gestion_arbitre < 1)
                {
                    attribut_gestion_arbitre = 1;
                }
            }
        }

        public double AttributPatience
        {
            get { return attribut_patience; }
            set
            {
                attribut_patience = value;
                if (attribut_patience > 20)
                {
                    attribut_patience = 20;
                }
                // ---------------
                else if (attribut_patience < 1)
                {
                    attribut_patience = 1;
                }
            }
        }


        /// <summary>
        /// Stored as given, with no range check unlike the ratings.
        /// </summary>
        public byte Attribut_controle_user
        {
            get { return attribut_controle_user; }
            set { attribut_controle_user = value; }
        }

        /// <summary>
        /// Clamped to 0..100: 130 stores 100 and -5 stores 0.
        /// </summary>
        public float Renomee
        {
            get { return renommmee; }
            set
            {
                renommmee = value;

                if (renommmee > 100)
                {
                    renommmee = 100;
                }
                // ---------------
                else if (renommmee < 0)
                {
                    renommmee = 0;
                }
            }
        }

        /// <summary>
        /// Plain storage with no check that the team exists.
        /// </summary>
        public int EquipeId
        {
            get
            {
                return _equipeId;
            }
            set
            {
                _equipeId = value;
            }
        }

        public int EquipeNationaleId
        {
            get
            {
                return _equipeNationaleId;
            }
            set
            {
                _equipeNationaleId = value;
            }
        }

        /// <summary>
        /// Assigning these bypasses SetContrat's type dispatch but writes the same fields.
        /// </summary>
        public ContratCoachClub ContratClub
        {
            get
            {
                return _contratClub;
            }
            set
            {
                _contratClub = value;
            }
        }

        public ContratCoachInternational ContratInternational
        {
            get
            {
                return _contratInternational;
            }
            set
            {
                _contratInternational = value;
            }
        }

        /// <summary>
        /// Stored as given; nothing here restricts it to 0 or 1.
        /// </summary>
        public byte Retraite
        {
            get
            {
                return _retraite;
            }
            set
            {
                _retraite = value;
            }
        }

        /// <summary>
        /// Mean of six ratings, leaving out sincerity, referee handling and patience. Example: 12,
        /// 10, 14, 8, 11 and 5 sum to 60, giving 10.
        /// </summary>
        public double Moyenne
        {
            get
            {
                return (attribut_tactique + attribut_entrainement + attribut_experience + attribut_formation + attribut_gestion_joueur + attribut_sang_froid) / 6;
            }
        }

        /// <summary>
        /// Combines the mean of eight ratings, all except experience, with a multiplier that
        /// depends on experience alone.
        /// </summary>
        public double Valeur
        {
            get
            {
                double moyenneCaracteristique = (attribut_tactique + attribut_entrainement + attribut_formation + attribut_gestion_joueur + attribut_sang_froid + attribut_sincerite+ attribut_gestion_arbitre+ attribut_patience) / 8;
                // For a mean within 1..20 the log term lies between -21.268 and about -10.18; a
                // mean of 10 gives 8.52 × 1 - 21.268 ≈ -12.75, which the floor below raises to
                // 1000.
                double valeurMoyenneCaracteristique = 8.51985026 * Math.Log10(moyenneCaracteristique) - 21.268;

                if (valeurMoyenneCaracteristique < 1000)
                    valeurMoyenneCaracteristique = 1000;

                // en fonction de l'experience on enlève des points ou on ajoute des points;
                double variationLiéeAlExperience = -0.0002 * Math.Pow(attribut_experience, 3) + 0.0165 * Math.Pow(attribut_experience, 2) - 0.0876 * attribut_experience + 1.1274;

                // The cubic in experience is clamped to 1..3: experience 1 gives about 1.056, 10
                // gives about 1.701, and 20 gives about 4.375, which is cut to 3.
                if (variationLiéeAlExperience < 1)
                    variationLiéeAlExperience = 1;
                if (variationLiéeAlExperience > 3)
                    variationLiéeAlExperience = 3;


                // Example: with ratings in 1..20 and experience 10, the result is 1000 × 1.7014 ≈
                // 1701.4.
                return valeurMoyenneCaracteristique * variationLiéeAlExperience;

            }
        }
        /// <summary>
        /// Hands out the internal list itself, so callers can add or remove languages directly; a
        /// coach made by the copy constructor shares the same list.
        /// </summary>
        public List<LibMETIER.Geographie.LangueDeLHumain> LanguesParlees
        {
            get
            {
                return _languesParlees;
            }
        }
        #endregion
    }
}
