using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Humains
{
    /// <summary>
    /// Le désir d'un joueur de prendre sa retraite à la fin de la saison (une ligne de DYN_retraite) :
    /// définitif (Retraites_CONSTANTES.TYPE_RETRAITE_DEFINITIF) ou hésitant
    /// </summary>
    public class Retraite
    {
        private int _idJoueur;
        private byte _choixRetraite;

        public Retraite(int id_joueur, byte choix_retraite)
        {
            _idJoueur = id_joueur;
            _choixRetraite = choix_retraite;
        }

        /// <summary>Lit une ligne de DYN_retraite</summary>
        public Retraite(SQLiteDataReader r)
        {
            try
            {
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _choixRetraite = Convert.ToByte(r["type_retraite"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdJoueur { get { return _idJoueur; } }

        /// <summary>1 : le joueur s'arrête ; 2 : il hésite, la fin de saison décidera</summary>
        public byte ChoixRetraite { get { return _choixRetraite; } }
    }
}
