using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Tactiques
{
    /// <summary>
    /// La tactique individuelle d'un joueur dans une équipe (une ligne de DYN_tactique_joueur)
    /// </summary>
    public class TactiqueJoueur
    {
        public TactiqueJoueur(int id_joueur, int id_equipe)
        {
            IdJoueur = id_joueur;
            IdEquipe = id_equipe;
        }

        /// <summary>
        /// Lit la tactique d'un joueur
        /// </summary>
        public TactiqueJoueur(SQLiteDataReader r)
        {
            try
            {
                IdJoueur = Convert.ToInt32(r["id_joueur"]);
                IdEquipe = Convert.ToInt32(r["id_equipe"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdJoueur { get; set; }

        public int IdEquipe { get; set; }
    }
}
