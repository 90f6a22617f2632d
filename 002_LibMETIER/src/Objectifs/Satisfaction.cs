using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Objectifs
{
    /// <summary>
    /// La satisfaction autour d'une équipe : celle de ses dirigeants et celle de ses supporters
    /// (notes de 0 à 20, 10 quand rien ne s'est encore passé), et sa renommée dans son championnat
    /// et dans le monde, qui passent dans l'équipe à la fin de la saison
    /// </summary>
    public class Satisfaction
    {
        /// <summary>
        /// La note la plus haute d'une satisfaction
        /// </summary>
        public const double NOTE_MAX = 20;

        /// <summary>
        /// La note d'une satisfaction neutre
        /// </summary>
        public const double NOTE_NEUTRE = 10;

        public int Id_equipe { get; set; }
        public double Satisfaction_dirigeant { get; set; }
        public double Satisfaction_supporter { get; set; }
        public float Renommee_champ { get; set; }
        public float Renommee_mondiale { get; set; }

        public Satisfaction(int id_equipe, double satisfaction_dirigeant, double satisfaction_supporter, float renommee_champ, float renommee_mondiale)
        {
            Id_equipe = id_equipe;
            Satisfaction_dirigeant = satisfaction_dirigeant;
            Satisfaction_supporter = satisfaction_supporter;
            Renommee_champ = renommee_champ;
            Renommee_mondiale = renommee_mondiale;
        }

        /// <summary>
        /// Lit une ligne de DYN_satisfaction
        /// </summary>
        public Satisfaction(SQLiteDataReader r)
        {
            try
            {
                Id_equipe = Convert.ToInt32(r["id_equipe"]);
                Satisfaction_dirigeant = Convert.ToDouble(r["satisfaction_dirigeant"]);
                Satisfaction_supporter = Convert.ToDouble(r["satisfaction_supporter"]);
                Renommee_champ = Convert.ToSingle(r["renommee_champ"]);
                Renommee_mondiale = Convert.ToSingle(r["renommee_mondiale"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Une note ramenée entre 0 et NOTE_MAX
        /// </summary>
        public static double Borner(double note)
        {
            return Math.Max(0, Math.Min(NOTE_MAX, note));
        }
    }
}
