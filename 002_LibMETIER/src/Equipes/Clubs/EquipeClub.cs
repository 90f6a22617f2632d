using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Clubs
{
    /// <summary>
    /// Une équipe de club (une ligne de DYN_equipe)
    /// </summary>
    public class EquipeClub : Equipe
    {
        private int _championnatId;
        private byte _typeRecrutement;

        /// <summary>
        /// Lit une équipe de club
        /// </summary>
        /// <param name="r">La ligne de DYN_equipe</param>
        /// <param name="connev">La connexion</param>
        public EquipeClub(SQLiteDataReader r, SQLiteConnection connev) : base(r, connev)
        {
            try
            {
                id_equipe = Convert.ToInt32(r["id_equipe"]);
                nom_equipe = Convert.ToString(r["nom_equipe"]);
                nom_court_equipe = Convert.ToString(r["nom_court_equipe"]);
                _championnatId = Convert.ToInt32(r["championnat_id"]);
                _typeRecrutement = Convert.ToByte(r["type_recrutement"]);
                InitialisationCohesion(r, connev);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Le championnat où joue l'équipe (0 sans championnat)
        /// </summary>
        public int ChampionnatId
        {
            get { return _championnatId; }
            set { _championnatId = value; }
        }

        /// <summary>
        /// La façon dont le club recrute
        /// </summary>
        public byte TypeRecrutement
        {
            get { return _typeRecrutement; }
            set { _typeRecrutement = value; }
        }
    }
}
