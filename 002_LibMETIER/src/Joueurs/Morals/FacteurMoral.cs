/*
 * Holds one morale factor of a player: a typed byte value active over a date range, with an
 * iteration counter and optional links to a competition, player, team, coach, phase or free-text
 * complement. A factor is built either from explicit values or from a SQLite row, where the dates
 * are stored as seconds and converted through DateMetier. InstancierFacteurMoral reads
 * type_facteur from the row and picks the matching subclass, and falls back to the base class for
 * unknown codes. AugmenterIteration and BaisserIteration move the counter within
 * 0..NombreIterationMax, stamp the date and recompute _valeur through the virtual
 * RechercherValeurFromIteration. Subclasses override the localisation keys, the iteration cap, the
 * days per iteration and that value lookup.
 */
using System;
using System.Data.SQLite;
using System.Xml.Serialization;

using LibTRANSVERSE.Helper;
using LibBDD;
using LibLOCA;
using LibMETIER.Dates;
using LibMETIER.Joueurs.Morals.Negatifs;
using LibMETIER.Joueurs.Morals.Positifs;

namespace LibMETIER.Joueurs.Morals
{
    /// <summary>
    /// Facteur moral d'un joueur
    /// </summary>
    public class FacteurMoral
    {
        /// <summary>
        /// Comment un facteur commence : tout neuf, ou repris après une absence (le retour d'une
        /// blessure)
        /// </summary>
        public enum TYPE : byte
        {
            NOUVEAU = 0,
            REPRISE = 1
        }

        // Nom de la classe (utile pour les logs uniquement)
        private const string nomClasse = "FacteurMoral";

        #region Champs

        /// <summary>
        /// Stays 0 after the value constructor until the Id setter assigns one; the reader
        /// constructor takes it from the id column.
        /// </summary>
        protected int _id;
        /// <summary>
        /// FacteurMoralPositif passes 0 here for every positive factor; this class stores the sign
        /// and never interprets it.
        /// </summary>
        protected byte _signeFacteur;
        /// <summary>
        /// Kind code, the same byte that InstancierFacteurMoral switches on: 0 to 14 and 101 to 110
        /// select subclasses, and any other code yields a plain FacteurMoral.
        /// </summary>
        protected byte _typeFacteur;
        protected int _idJoueur;
        /// <summary>
        /// Subclasses often pass 0 or 10 to the base constructor and then overwrite this from an
        /// affinity, an iteration table or a competition phase, so the value given to the base can
        /// be discarded.
        /// </summary>
        protected byte _valeur;
        protected DateTime _dateDebut;
        protected DateTime _dateFin;
        protected DateTime _dateDerniereIteration;
        /// <summary>
        /// Kept within 0..NombreIterationMax only by AugmenterIteration and BaisserIteration; both
        /// constructors store whatever they receive without checking it.
        /// </summary>
        protected byte _iteration;
        /// <summary>
        /// This and the following link ids hold 0 when nothing is linked, as the subclasses pass 0
        /// for the links they do not use.
        /// </summary>
        protected int _idCompetitionAssociee;
        protected int _idJoueurAssocie;
        protected int _idEquipeAssociee;
        protected int _idCoachAssocie;
        /// <summary>
        /// Subclasses pass 255 when no phase is linked; FacteurMoralPositifQualificationPhase
        /// stores the real phase index.
        /// </summary>
        protected byte _indexPhaseAssociee;
        /// <summary>
        /// Free text; FacteurMoralRecompenseIndividuelle stores the reward id here as a string.
        /// </summary>
        protected string _complementAssocie;
        protected DateTime _dateDerniermailEnvoye;


        #endregion

        #region Accesseurs

        /// <summary>
        /// Id de la compétition associée
        /// </summary>
        public int IdCompetitionAssociee
        {
            get
            {
                return _idCompetitionAssociee;
            }
        }

        /// <summary>
        /// Id de l'équipe associée
        /// </summary>
        public int IdEquipeAssociee
        {
            get
            {
                return _idEquipeAssociee;
            }
        }

        /// <summary>
        /// Id du coach associée
        /// </summary>
        public int IdCoachAssocie
        {
            get
            {
                return _idCoachAssocie;
            }
        }

        /// <summary>
        /// Id du joueur associé (peut-être nul)
        /// </summary>
        public int IdJoueurAssocie
        {
            get
            {
                return _idJoueurAssocie;
            }
        }


        /// <summary>
        /// Type de facteur
        /// </summary>
        public byte TypeFacteur
        {
            get
            {
                return _typeFacteur;
            }
        }

        /// <summary>
        /// Signe du facteur
        /// </summary>
        public byte SigneFacteur
        {
            get
            {
                return _signeFacteur;
            }
        }

        /// <summary>
        /// Complement du facteur (id recompense)
        /// </summary>
        public string ComplementFacteur
        {
            get
            {
                return _complementAssocie;
            }
        }

        /// <summary>
        /// Valeur du facteur
        /// </summary>
        public byte ValeurFacteur
        {
            get
            {
                return _valeur;
            }
            set
            {
                _valeur = value;
            }
        }


        /// <summary>
        /// Iteration du facteur
        /// </summary>
        public byte Iteration
        {
            get
            {
                return _iteration;
            }
        }

        /// <summary>
        /// Date du début du facteur
        /// </summary>
        public DateTime DateDebut
        {
            get
            {
                return _dateDebut;
            }
        }

        /// <summary>
        /// Date de fin du facteur
        /// </summary>
        public DateTime DateFin
        {
            get
            {
                return _dateFin;
            }
            set
            {
                _dateFin = value;
            }
        }

        /// <summary>
        /// Date de derniere iteration du facteur
        /// </summary>
        public DateTime DateDerniereIteration
        {
            get
            {
                return _dateDerniereIteration;
            }
            set
            {
                _dateDerniereIteration = value;
            }
        }

        /// <summary>
        /// Date du derniere mail envoyé
        /// </summary>
        public DateTime DateDernierMail
        {
            get
            {
                return _dateDerniermailEnvoye;
            }
            set
            {
                _dateDerniermailEnvoye = value;
            }
        }

        /// <summary>
        /// Id en BDD
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Joueur
        /// </summary>
        public int IdJoueur
        {
            get
            {
                return _idJoueur;
            }
        }


        /// <summary>
        /// Index de la phase associée
        /// </summary>
        public byte IndexPhaseAssociee
        {
            get
            {
                return _indexPhaseAssociee;
            }
        }


        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public virtual string CleLocalisationNomFacteur
        {
            get
            {
                // Empty key by default; subclasses return their own keys, and
                // FacteurMoralSerieVictoires picks one of two keys depending on whether
                // IdCompetitionAssociee is above 0.
                return "";
            }
        }


        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public virtual string CleLocalisationDescription
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Nombre de jours nécessaires pour supprimer une itération
        /// </summary>
        public virtual int NombreDeJoursPourEnleverUneIteration
        {
            // Subclasses override this, for example 12 days for FacteurMoralPositifTempsJeu and 9
            // days for FacteurMoralSerieVictoires.
            get
            {
                // 7 JOURS PAR DEFAUT
                return 7;
            }
        }

        /// <summary>
        /// Nombre maximal d'itérations pour ce facteur
        /// </summary>
        public virtual byte NombreIterationMax
        {
            // Cap used by AugmenterIteration; FacteurMoralEntrainementSatisfaisant raises it to 15
            // and FacteurMoralPositifTempsJeu to 9.
            get
            {
                // 6 ITERATIONS PAR DEFAUT
                return 6;
            }
        }

        #endregion

        #region Méthodes

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="signe_facteur"></param>
        /// <param name="type_facteur"></param>
        /// <param name="valeur"></param>
        /// <param name="date_debut"></param>
        /// <param name="date_fin"></param>
        /// <param name="iteration"></param>
        /// <param name="id_competition_associee"></param>
        /// <param name="id_joueur_associe"></param>
        /// <param name="id_equipe_associee"></param>
        /// <param name="id_coach_associe"></param>
        /// <param name="index_phase_associee"></param>
        /// <param name="id_autre_associe"></param>
        public FacteurMoral(int id_joueur, byte signe_facteur, byte type_facteur, byte valeur, DateTime date_debut, DateTime date_fin, byte iteration, int id_competition_associee, int id_joueur_associe, int id_equipe_associee, int id_coach_associe, byte index_phase_associee, string id_autre_associe)
        {
            // A factor built from values has no database id yet; callers assign one through the Id
            // setter.
            _id = 0;

            _idJoueur = id_joueur;
            _signeFacteur = signe_facteur;
            _idCoachAssocie = id_coach_associe;

            _typeFacteur = type_facteur;


            _valeur = valeur;

            _dateDebut = date_debut;
            _dateFin = date_fin;

            _iteration = iteration;

            _idCompetitionAssociee = id_competition_associee;
            _idEquipeAssociee = id_equipe_associee;
            _idJoueurAssocie = id_joueur_associe;

            _complementAssocie = id_autre_associe;

            _indexPhaseAssociee = index_phase_associee;

            // The iteration clock starts at the factor's start date, so the first iteration is
            // measured from there.
            _dateDerniereIteration = date_debut;

            // Placed 200 days before the start date, so the last mail date is always earlier than
            // the start.
            _dateDerniermailEnvoye = date_debut.AddDays(-200);
        }

        /// <summary>
        /// Contructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoral(SQLiteDataReader r)
        {
            // If any column is missing, null or out of range (for example a value above 255 given
            // to Convert.ToByte), the exception is logged and swallowed. Fields read before the
            // failure stay set, and the rest keep their defaults (0, null, DateTime.MinValue).
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _signeFacteur = Convert.ToByte(r["signe_facteur"]);
         

                _typeFacteur = Convert.ToByte(r["type_facteur"]);
                _valeur = Convert.ToByte(r["valeur"]);

              
                // Dates are stored as integer seconds, and Convert.ToInt32 throws when the stored
                // number is outside the int range.
                _dateDebut = (DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_debut"])));
                _dateDerniereIteration = (DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_derniere_iteration"])));
                _dateFin = (DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_fin"])));

                _iteration = Convert.ToByte(r["iteration"]);

                _idCompetitionAssociee = Convert.ToInt32(r["id_competition_associee"]);
                _idEquipeAssociee = Convert.ToInt32(r["id_equipe_associee"]);
                _idJoueurAssocie = Convert.ToInt32(r["id_joueur_associe"]);

                _idCoachAssocie = Convert.ToInt32(r["id_coach_associe"]);

                _complementAssocie = Convert.ToString(r["complement_associe"]);
                _indexPhaseAssociee = Convert.ToByte(r["index_phase_associee"]);

                _dateDerniermailEnvoye = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_dernier_mail"]));

            }
            catch (Exception e)
            {
                // GetType() gives the runtime subclass name, so the log shows which factor kind
                // failed to load.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Augmenter itération
        /// </summary>
        /// <param name="date"></param>
        /// <param name="joueur"></param>
        public virtual void AugmenterIteration(DateTime date, Joueur joueur)
        {
            // The increment stops at the cap: with the default cap of 6 and an iteration of 6, the
            // iteration stays at 6.
            if (_iteration < NombreIterationMax)
                _iteration++;

            // The date and the value are refreshed even when the cap blocked the increment.
            _dateDerniereIteration = date;
            // Virtual call into the subclass table. For example, with FacteurMoralSerieVictoires
            // going from iteration 4 to 5, the value goes from 7 to 10.
            _valeur = RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Baisser itération
        /// </summary>
        /// <param name="date"></param>
        /// <param name="joueur"></param>
        public virtual void BaisserIteration(DateTime date, Joueur joueur)
        {
            // Guard against byte underflow: decrementing from 0 would wrap to 255.
            if (_iteration > 0)
                _iteration--;

            _dateDerniereIteration = date;
            _valeur = RechercherValeurFromIteration(joueur);
        }


        /// <summary>
        /// Recherche de la valeur depuis l'itération
        /// </summary>
        /// <param name="joueur"></param>
        /// <returns></returns>
        protected virtual byte RechercherValeurFromIteration(Joueur joueur)
        {
            // The base lookup keeps the current value, so a factor without an override keeps a
            // constant value whatever its iteration is.
            return _valeur;
        }
        #endregion

        #region Méthodes static

        /// <summary>
        /// Instancier un facteur moral
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static FacteurMoral InstancierFacteurMoral(SQLiteDataReader r)
        {
            // Stays null if reading type_facteur or a subclass constructor throws outside its own
            // catch, so callers must handle a null return.
            FacteurMoral facteur_moral = null;

            try
            {
                // The switch reads the same type_facteur column that the chosen constructor reads
                // again from r.
                switch (Convert.ToByte(r["type_facteur"]))
                {
                    // FACTEURS NEGATIFS
                    case 0: facteur_moral = new FacteurMoralDepartAmi(r); break;
                    case 1: facteur_moral = new FacteurMoralMauvaisPoste(r); break;
                    case 2: facteur_moral = new FacteurMoralNegatifTempsDeJeu(r); break;
                    case 3: facteur_moral = new FacteurMoralIntegration(r); break;
                    case 4: facteur_moral = new FacteurMoralRoleNonRespecte(r); break;
                    case 5: facteur_moral = new FacteurMoralDiminutionRole(r); break;
                    case 6: facteur_moral = new FacteurMoralRepetitionBlessures(r); break;
                    case 7: facteur_moral = new FacteurMoralEntrainementTropDur(r); break;
                    case 8: facteur_moral = new FacteurMoralSerieMauvaisMatchs(r); break;
                    case 9: facteur_moral = new FacteurMoralSerieDefaites(r); break;
                    case 10: facteur_moral = new FacteurMoralFinalePerdue(r); break;
                    case 11: facteur_moral = new FacteurMoralElimination(r); break;

                    // FACTEURS POSITIFS
                    case 101: facteur_moral = new FacteurMoralArriveeAmi(r); break;
                    case 102: facteur_moral = new FacteurMoralRecompenseIndividuelle(r); break;
                    case 103: facteur_moral = new FacteurMoralRecompenseCollective(r); break;
                    case 104: facteur_moral = new FacteurMoralSerieBonsMatchs(r); break;
                    case 105: facteur_moral = new FacteurMoralSerieVictoires(r); break;
                    case 106: facteur_moral = new FacteurMoralPositifTempsJeu(r); break;
                    case 107: facteur_moral = new FacteurMoralEntrainementSatisfaisant(r); break;
                    case 108: facteur_moral = new FacteurMoralArriveeCoachApprecie(r); break;
                    // Codes 12, 13 and 14 are listed among the positive factors but build the
                    // negative classes FacteurMoralDepartCoachApprecie,
                    // FacteurMoralNegatifGrosseBlessure and
                    // FacteurMoralNegatifEntrainementInadapte.
                    case 12: facteur_moral = new FacteurMoralDepartCoachApprecie(r); break;
                    case 13: facteur_moral = new FacteurMoralNegatifGrosseBlessure(r); break;
                    case 14: facteur_moral = new FacteurMoralNegatifEntrainementInadapte(r); break;
                    case 109: facteur_moral = new FacteurMoralPositifAugmentationRole(r); break;
                    case 110: facteur_moral = new FacteurMoralPositifQualificationPhase(r); break;

                    // FACTEUR INCONNU
                    default: facteur_moral = new FacteurMoral(r); break;
                }
            }
            catch (Exception e)
            {
                // The method is static and has no instance to call GetType() on, so the class name
                // is written literally.
                Monitoring.Exception(e, "FacteurMoral > " + MethodInfoHelper.GetCurrentMethod());
            }

            return facteur_moral;
        }
        #endregion
    }
}
