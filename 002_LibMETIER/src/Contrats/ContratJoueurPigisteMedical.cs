using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Contrats
{
    /// <summary>
    /// Le contrat d'un pigiste médical : un joueur engagé pour remplacer un joueur blessé de
    /// l'équipe, aux conditions du contrat de ce dernier
    /// </summary>
    [Serializable]
    public class ContratJoueurPigisteMedical : ContratJoueur
    {
        private int _idJoueurBlesse;

        public ContratJoueurPigisteMedical()
        {
            _typeContrat = PIGISTE_MEDICAL;
        }

        /// <summary>Lit une ligne de DYN_contrat</summary>
        public ContratJoueurPigisteMedical(SQLiteDataReader r)
            : base(r)
        {
            try
            {
                _idJoueurBlesse = Convert.ToInt32(r["id_joueur_blesse"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>Le joueur blessé que le pigiste remplace</summary>
        public int IdJoueurBlesse { get { return _idJoueurBlesse; } set { _idJoueurBlesse = value; } }
    }
}
