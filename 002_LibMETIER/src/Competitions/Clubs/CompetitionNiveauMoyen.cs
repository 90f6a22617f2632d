using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    /// <summary>
    /// Le niveau des joueurs d'une compétition selon sa réputation et son sexe : les bornes de
    /// moyenne des stars, des bons joueurs, des remplaçants et des mauvais joueurs, le nombre de
    /// joueurs par équipe et leur taille moyenne (une ligne de STA_competition_niveau_moyen)
    /// </summary>
    public class CompetitionNiveauMoyen
    {
        public CompetitionNiveauMoyen(SQLiteDataReader r)
        {
            try
            {
                Reputation = Convert.ToInt32(r["reputation"]);
                Sexe = Convert.ToByte(r["sexe"]);
                Min_star = Convert.ToDouble(r["min_star"]);
                Max_star = Convert.ToDouble(r["max_star"]);
                Min_bon = Convert.ToDouble(r["min_bon"]);
                Max_bon = Convert.ToDouble(r["max_bon"]);
                Min_remplacant = Convert.ToDouble(r["min_remplacant"]);
                Max_remplacant = Convert.ToDouble(r["max_remplacant"]);
                Min_Mauvais = Convert.ToDouble(r["min_mauvais"]);
                Max_mauvais = Convert.ToDouble(r["max_mauvais"]);
                NbJoueur = Convert.ToInt32(r["nb_joueur"]);
                TailleMoyenne = Convert.ToByte(r["taille_moyenne"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Reputation { get; }
        public byte Sexe { get; }
        public double Min_star { get; }
        public double Max_star { get; }
        public double Min_bon { get; }
        public double Max_bon { get; }
        public double Min_remplacant { get; }
        public double Max_remplacant { get; }
        public double Min_Mauvais { get; }
        public double Max_mauvais { get; }
        /// <summary>
        /// Le nombre de joueurs d'une équipe de ce niveau
        /// </summary>
        public int NbJoueur { get; }
        public byte TailleMoyenne { get; }
    }
}
