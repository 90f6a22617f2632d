using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs.Draft
{
    /// <summary>
    /// Comment se déroule la draft d'une compétition (une ligne de STA_draft_informations)
    /// </summary>
    public class DraftInformations
    {
        private int _idCompetition;
        private byte _dateJour;
        private byte _dateMois;
        private byte _nbTours;
        private List<DraftInscriptions> _inscriptionsDetails = new List<DraftInscriptions>();
        private List<DraftTirageAuSort> _tirageAuSortDetails = new List<DraftTirageAuSort>();

        /// <summary>
        /// Lit une ligne de STA_draft_informations
        /// </summary>
        public DraftInformations(SQLiteDataReader r, SQLiteConnection connev)
        {
            try
            {
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _dateJour = Convert.ToByte(r["date_jour"]);
                _dateMois = Convert.ToByte(r["date_mois"]);
                _nbTours = Convert.ToByte(r["nb_tours"]);
                OrdrePhaseClassement = Convert.ToByte(r["ordre_phase_classement"]);
                TypeTriClassement = Convert.ToByte(r["type_tri_classement"]);
                NombreChoixLoterie = Convert.ToInt32(r["nombre_choix_loterie"]);

                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM STA_draft_inscriptions WHERE id_competition=@id ORDER BY id", connev))
                {
                    cmd.Parameters.AddWithValue("@id", _idCompetition);
                    using (SQLiteDataReader lecteur = cmd.ExecuteReader())
                    {
                        while (lecteur.Read())
                            _inscriptionsDetails.Add(new DraftInscriptions(lecteur));
                        lecteur.Close();
                    }
                }
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM STA_draft_tirage_au_sort WHERE id_competition=@id ORDER BY tour, position_classement", connev))
                {
                    cmd.Parameters.AddWithValue("@id", _idCompetition);
                    using (SQLiteDataReader lecteur = cmd.ExecuteReader())
                    {
                        while (lecteur.Read())
                            _tirageAuSortDetails.Add(new DraftTirageAuSort(lecteur));
                        lecteur.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdCompetition { get { return _idCompetition; } }
        /// <summary>
        /// Le jour de la draft
        /// </summary>
        public byte DateJour { get { return _dateJour; } }
        /// <summary>
        /// Le mois de la draft
        /// </summary>
        public byte DateMois { get { return _dateMois; } }
        /// <summary>
        /// Le nombre de tours de la draft
        /// </summary>
        public byte NbTours { get { return _nbTours; } }
        /// <summary>
        /// L'ordre de la phase dont le classement fixe l'ordre des choix
        /// </summary>
        public byte OrdrePhaseClassement { get; }
        /// <summary>
        /// 0 : l'ordre du classement ; 1 : les victoires, puis le classement
        /// </summary>
        public byte TypeTriClassement { get; }
        /// <summary>
        /// Le nombre de choix du premier tour que la loterie tire
        /// </summary>
        public int NombreChoixLoterie { get; }
        /// <summary>
        /// Les règles d'inscription des joueurs
        /// </summary>
        public List<DraftInscriptions> InscriptionsDetails { get { return _inscriptionsDetails; } }
        /// <summary>
        /// La loterie et l'ordre des choix de chaque tour
        /// </summary>
        public List<DraftTirageAuSort> TirageAuSortDetails { get { return _tirageAuSortDetails; } }
    }
}
