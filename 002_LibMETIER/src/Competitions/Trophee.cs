/*
 * Records one team's final placing, with its coach, in one season of a competition. It is either
 * read from a stored row or built before saving. Both constructors fill get-only properties, so a
 * trophy cannot change after it is created.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions
{
    /// <summary>
    /// Un trophée : la place d'une équipe et de son coach à la fin d'une saison d'une compétition
    /// (une ligne de DYN_trophee)
    /// </summary>
    public class Trophee
    {
        /// <summary>
        /// This constructor takes no id, so Id stays 0 for a trophy that has not been read back
        /// from storage.
        /// </summary>
        public Trophee(int id_equipe, int pays_id, int id_competition, short saison_debut, short saison_fin, byte position, int id_coach)
        {
            IdEquipe = id_equipe;
            PaysId = pays_id;
            IdCompetition = id_competition;
            SaisonDebut = saison_debut;
            SaisonFin = saison_fin;
            Position = position;
            IdCoach = id_coach;
        }

        public Trophee(SQLiteDataReader r)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                IdEquipe = Convert.ToInt32(r["id_equipe"]);
                PaysId = Convert.ToInt32(r["pays_id"]);
                // The competition id comes from the id_championnat column.
                IdCompetition = Convert.ToInt32(r["id_championnat"]);
                SaisonDebut = Convert.ToInt16(r["saison_debut"]);
                SaisonFin = Convert.ToInt16(r["saison_fin"]);
                Position = Convert.ToByte(r["position"]);
                IdCoach = Convert.ToInt32(r["id_coach"]);
            }
            catch (Exception e)
            {
                // On a read failure the error is logged and the remaining properties keep their
                // defaults, because get-only properties can be set only inside a constructor.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; }
        public int IdEquipe { get; }
        public int PaysId { get; }
        public int IdCompetition { get; }
        public short SaisonDebut { get; }
        public short SaisonFin { get; }
        /// <summary>
        /// La place finale (1 pour le vainqueur)
        /// </summary>
        public byte Position { get; }
        public int IdCoach { get; }
    }
}
