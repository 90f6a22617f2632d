/*
 * Holds a player's civil details: name, birth date, age, height, sex, two nationality ids, team
 * ids, shirt numbers, transfer and international-retirement flags, plus a stored average. Each
 * property reads or writes its own field with no check, with three exceptions. DateNaissance
 * assembles or splits the three birth fields, and NomCourt and NomComplet build text from the two
 * name fields. Nothing here derives Age or Moyenne from other data; whatever sets them decides
 * their values.
 */
using System;
using System.Collections.Generic;

namespace LibMETIER.Joueurs
{
    public class JoueurEtatCivil
    {
        #region Members

        protected int _joueur_id;

        protected string _joueur_nom;
        protected string _joueur_prenom;

        /// <summary>
        /// Day, month and year are kept in separate fields that DateNaissance reads together; each
        /// can also be set on its own through its property.
        /// </summary>
        protected byte _jour_naissance;

        protected byte _mois_naissance;

        protected short _annee_naissance;

        /// <summary>
        /// Stored independently of the birth fields and never recomputed from them here.
        /// </summary>
        protected byte _age;

        protected short _taille;

        protected int nationalite;

        protected int nationalite_bis;

        protected byte _sexe;

        protected int _equipeId;

        protected int _equipeIdDisposition;

        protected byte _disponibiliteTransfert;
        protected byte _numeroActuelEnClub;
        protected byte _retraiteInternationale;
        /// <summary>
        /// Starts at byte.MaxValue rather than the default 0, so a new object has no favourite
        /// number until one is assigned.
        /// </summary>
        protected byte _numeroFavori = byte.MaxValue;

        #endregion Members

        #region Andere

        /// <summary>
        /// Liste des couleurs de peau disponibles.
        /// </summary>
        public static List<byte> couleursDePeau = new List<byte>() { 0, 10, 20, 30, 40, 50, 60 };

        #endregion Andere

        private double _moyenne;

        #region Propriétés

        /// <summary>
        /// Leaves every other field at its default. DateNaissance cannot be read until the birth
        /// fields are set, and NomCourt needs a first name.
        /// </summary>
        public JoueurEtatCivil()
        { }

        public short Taille
        {
            get
            {
                return _taille;
            }

            set
            {
                _taille = value;
            }
        }

        public int Nationalite
        {
            get
            {
                return nationalite;
            }

            set
            {
                nationalite = value;
            }
        }

        public int Nationalite_bis
        {
            get
            {
                return nationalite_bis;
            }

            set
            {
                nationalite_bis = value;
            }
        }

        public byte Sexe
        {
            get
            {
                return _sexe;
            }

            set
            {
                _sexe = value;
            }
        }

        public int IdEquipe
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

        public int IdEquipeDisposition
        {
            get
            {
                return _equipeIdDisposition;
            }

            set
            {
                _equipeIdDisposition = value;
            }
        }

        public double Moyenne
        {
            get
            {
                return _moyenne;
            }

            set
            {
                _moyenne = value;
            }
        }

        public byte Age
        {
            get
            {
                return _age;
            }

            set
            {
                _age = value;
            }
        }

        public DateTime DateNaissance
        {
            get
            {
                // new DateTime throws ArgumentOutOfRangeException when the stored fields do not
                // form a valid date, including the all-zero state of a new object.
                return new DateTime(_annee_naissance, _mois_naissance, _jour_naissance);
            }

            set
            {
                // Splits the date into the three fields and drops the time of day. The conversions
                // cannot overflow, since DateTime years run from 1 to 9999.
                _annee_naissance = Convert.ToInt16(value.Year);
                _mois_naissance = Convert.ToByte(value.Month);
                _jour_naissance = Convert.ToByte(value.Day);
            }
        }

        public short AnneeNaissance
        {
            get
            {
                return _annee_naissance;
            }

            set
            {
                _annee_naissance = value;
            }
        }

        public byte MoisNaissance
        {
            get
            {
                return _mois_naissance;
            }

            set
            {
                _mois_naissance = value;
            }
        }

        public byte JourNaissance
        {
            get
            {
                return _jour_naissance;
            }

            set
            {
                _jour_naissance = value;
            }
        }

        /// <summary>
        /// Initiale du prénom, suivi du nom de famille.
        /// </summary>
        public string NomCourt
        {
            get
            {
                // Substring(0, 1) throws when the first name is empty or null. With first name Abc
                // and last name Xyz the result is A.Xyz, with no space after the dot.
                return string.Format("{0}.{1}", _joueur_prenom.Substring(0, 1), _joueur_nom);
            }
        }

        /// <summary>
        /// Prénom, suivi du nom de famille.
        /// </summary>
        public string NomComplet
        {
            get
            {
                // string.Format renders a null name part as empty text, so this property does not
                // throw where NomCourt would.
                return string.Format("{0} {1}", _joueur_prenom, _joueur_nom);
            }
        }

        /// <summary>
        /// Prénom
        /// </summary>
        public string Joueur_prenom
        {
            get
            {
                return _joueur_prenom;
            }

            set
            {
                _joueur_prenom = value;
            }
        }

        /// <summary>
        /// Nom de famille.
        /// </summary>
        public string Joueur_nom
        {
            get
            {
                return _joueur_nom;
            }

            set
            {
                _joueur_nom = value;
            }
        }

        /// <summary>
        /// ID unique du joueur.
        /// </summary>
        public int IdJoueur
        {
            get
            {
                return _joueur_id;
            }

            set
            {
                _joueur_id = value;
            }
        }

        /// <summary>
        /// Recupere le flag transfert.
        /// </summary>
        public byte DisponibiliteTransfert
        {
            get
            {
                return _disponibiliteTransfert;
            }

            set
            {
                _disponibiliteTransfert = value;
            }
        }

        #endregion Propriétés

        /// <summary>
        /// Le numéro de maillot du joueur dans son club (0 tant qu'il n'en a pas)
        /// </summary>
        public byte NumeroActuelEnClub
        {
            get { return _numeroActuelEnClub; }
            set { _numeroActuelEnClub = value; }
        }

        /// <summary>
        /// Le numéro de maillot que le joueur préfère, qu'on lui donne s'il est libre dans son club
        /// (255 : aucun)
        /// </summary>
        public byte NumeroFavori
        {
            get { return _numeroFavori; }
            set { _numeroFavori = value; }
        }

        /// <summary>
        /// 1 quand le joueur a pris sa retraite internationale : il ne joue plus en sélection
        /// </summary>
        public byte RetraiteInternationale
        {
            get { return _retraiteInternationale; }
            set { _retraiteInternationale = value; }
        }
    }
}
