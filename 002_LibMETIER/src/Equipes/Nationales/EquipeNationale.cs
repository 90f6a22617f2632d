using System;
using System.Data.SQLite;
using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Nationales
{
    /// <summary>
    /// La sélection nationale d'un pays (une ligne de DYN_equipe_nationale)
    /// </summary>
    public class EquipeNationale : Equipe
    {
        /// <summary>
        /// Lit une sélection nationale
        /// </summary>
        /// <param name="r">La ligne de DYN_equipe_nationale</param>
        /// <param name="connev">La connexion</param>
        public EquipeNationale(SQLiteDataReader r, SQLiteConnection connev) : base(r, connev)
        {
            try
            {
                id_equipe = Convert.ToInt32(r["id_equipe"]);
                nom_equipe = Convert.ToString(r["nom_equipe"]);
                nom_court_equipe = Convert.ToString(r["nom_court_equipe"]);
                PaysId = Convert.ToInt32(r["pays_id"]);
                EstEnSelection = Convert.ToBoolean(r["en_selection"]);
                EstCeQueLEffectifEstModifiable = Convert.ToBoolean(r["effectif_modifiable"]);
                IsEquipeActive = Convert.ToBoolean(r["joue"]);
                _sexe = Convert.ToByte(r["sexe"]);
                InitialisationCohesion(r, connev);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Le pays de la sélection
        /// </summary>
        public Pays PaysAssocie { get; set; }

        /// <summary>
        /// La sélection est réunie : ses joueurs sont en sélection
        /// </summary>
        public bool EstEnSelection { get; set; }

        /// <summary>
        /// L'effectif peut encore être changé
        /// </summary>
        public bool EstCeQueLEffectifEstModifiable { get; set; }
    }
}
