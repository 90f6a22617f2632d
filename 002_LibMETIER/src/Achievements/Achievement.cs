using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Achievements
{
    /// <summary>
    /// Un succès que le joueur peut débloquer (une ligne de STA_achievement du fichier des succès) : sa clé, son
    /// type, qui dit comment se lisent son nom et sa description, et son icône
    /// </summary>
    public class Achievement
    {
        /// <summary>
        /// Lit un succès
        /// </summary>
        public Achievement(SQLiteDataReader r)
        {
            try
            {
                Cle = Convert.ToString(r["cle"]);
                TypeAchievement = Convert.ToInt32(r["type_achievement"]);
                TypeIcone = Convert.ToInt32(r["type_icone"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public string Cle { get; set; }

        /// <summary>
        /// 0 et 4 : nom et description localisés d'après la clé ; 1 un championnat gagné ; 2 une coupe gagnée ;
        /// 3 un nombre de saisons ou de titres ; 5 nom localisé, description comme le type 3
        /// </summary>
        public int TypeAchievement { get; set; }

        public int TypeIcone { get; set; }
    }
}
