/*
 * Holds a player's mental profile: character, loyalty, graded qualities and how much money, club
 * renown and city matter to him. It is built either empty, to be filled through its setters, or
 * from one database row through a SQLiteDataReader. The list of teams' interests is never read
 * from that row; it starts empty and is supplied afterwards through ListeInterets.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Le mental du joueur : caractère, qualités notées de 1 à 20 et ce qui l'intéresse dans un
    /// club (argent, renommée de l'équipe, ville), de 0 à 5
    /// </summary>
    public class JoueurMental
    {
        /// <summary>
        /// Read from the column "joueur_id", whereas the interest and manifestation rows use
        /// "id_joueur".
        /// </summary>
        private int _idJoueur;
        private byte _caractereComportement;
        private byte _loyaute;
        private int _travail;
        private int _comprehension;
        private int _confiance;
        private int _sociabilite;
        private int _besoinSociabilite;
        private int _patience;
        private int _diplomatie;
        private byte _interetPourArgent;
        private byte _interetPourRenommeeEquipe;
        private byte _interetPourVille;
        /// <summary>
        /// Initialised here so that both constructors yield an empty, non-null list; the setter can
        /// still replace it with any list, null included.
        /// </summary>
        private List<JoueurInteret> _listeInterets = new List<JoueurInteret>();

        /// <summary>
        /// Leaves every quality and IdJoueur at 0; callers fill them through the properties.
        /// </summary>
        public JoueurMental()
        {
        }

        /// <summary>
        /// Lit le mental depuis une ligne de DYN_joueur
        /// </summary>
        public JoueurMental(SQLiteDataReader r)
        {
            // A missing column or an unconvertible value stops reading at that field. Fields read
            // before it keep their values, later ones stay 0, and the object is still returned
            // after the error is logged.
            try
            {
                _idJoueur = Convert.ToInt32(r["joueur_id"]);
                _caractereComportement = Convert.ToByte(r["caractere_comportement"]);
                _loyaute = Convert.ToByte(r["loyaute"]);
                _travail = Convert.ToInt32(r["travail"]);
                _comprehension = Convert.ToInt32(r["comprehension"]);
                _confiance = Convert.ToInt32(r["confiance"]);
                _sociabilite = Convert.ToInt32(r["sociabilite"]);
                _besoinSociabilite = Convert.ToInt32(r["besoin_sociabilite"]);
                _patience = Convert.ToInt32(r["patience"]);
                _diplomatie = Convert.ToInt32(r["diplomatie"]);
                // Convert.ToByte throws OverflowException for values outside 0–255, so a bad
                // interest value ends up in the catch below.
                _interetPourArgent = Convert.ToByte(r["interet_argent"]);
                _interetPourRenommeeEquipe = Convert.ToByte(r["interet_renommee_equipe"]);
                _interetPourVille = Convert.ToByte(r["interet_ville"]);
            }
            catch (Exception ex)
            {
                // The context is the runtime type name followed by the method name.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdJoueur { get { return _idJoueur; } set { _idJoueur = value; } }

        /// <summary>
        /// L'intérêt de chaque équipe qui s'intéresse au joueur
        /// </summary>
        public List<JoueurInteret> ListeInterets { get { return _listeInterets; } set { _listeInterets = value; } }
        public byte Caractere_comportement { get { return _caractereComportement; } set { _caractereComportement = value; } }
        public byte Loyaute { get { return _loyaute; } set { _loyaute = value; } }
        public int Travail { get { return _travail; } set { _travail = value; } }
        public int Comprehension { get { return _comprehension; } set { _comprehension = value; } }
        public int Confiance { get { return _confiance; } set { _confiance = value; } }
        public int Sociabilite { get { return _sociabilite; } set { _sociabilite = value; } }
        public int BesoinSociabilite { get { return _besoinSociabilite; } set { _besoinSociabilite = value; } }
        public int Patience { get { return _patience; } set { _patience = value; } }
        public int Diplomatie { get { return _diplomatie; } set { _diplomatie = value; } }
        public byte InteretPourArgent { get { return _interetPourArgent; } set { _interetPourArgent = value; } }
        public byte InteretPourRenommeeEquipe { get { return _interetPourRenommeeEquipe; } set { _interetPourRenommeeEquipe = value; } }
        public byte InteretPourVille { get { return _interetPourVille; } set { _interetPourVille = value; } }
    }
}
