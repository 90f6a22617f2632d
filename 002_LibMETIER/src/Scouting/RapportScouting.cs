using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibMETIER.Scouting.Items;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Scouting
{
    /// <summary>
    /// Le rapport d'un scout sur un joueur pour une équipe : le niveau et le potentiel estimés,
    /// ce qui intéresse le joueur, son mental, et les remarques (items) du scout
    /// (une ligne de DYN_rapport_observer)
    /// </summary>
    public class RapportScouting
    {
        public RapportScouting()
        {
            Items = new List<ItemScouting>();
        }

        /// <summary>
        /// Lit une ligne de DYN_rapport_observer, dont la date est en secondes (DateMetier) ; les
        /// items se lisent à part
        /// </summary>
        public RapportScouting(SQLiteDataReader r) : this()
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                IdScout = Convert.ToInt32(r["scout_id"]);
                IdJoueur = Convert.ToInt32(r["joueur_id"]);
                IdEquipe = Convert.ToInt32(r["equipe_id"]);
                IdPays = Convert.ToInt32(r["pays_id"]);
                Nb = Convert.ToInt32(r["nb"]);
                DateRapport = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
                NiveauJoueur = Convert.ToSingle(r["niveau"]);
                Potentiel = Convert.ToSingle(r["potentiel"]);
                FrequenceBlessure = Convert.ToSingle(r["frequence_blessure"]);
                Salaire = Convert.ToInt32(r["salaire"]);
                InteretVille = Convert.ToInt32(r["interet_vie"]);
                InteretArgent = Convert.ToInt32(r["interet_argent"]);
                InteretRenomee = Convert.ToInt32(r["interet_renomee"]);
                IsRapportAutomatique = Convert.ToBoolean(r["isRapportAutomatique"]);
                MentalTravail = Convert.ToInt32(r["mental_travail"]);
                MentalComprehension = Convert.ToInt32(r["mental_comprehension"]);
                MentalConfiance = Convert.ToInt32(r["mental_confiance"]);
                MentalSociabilite = Convert.ToInt32(r["mental_sociabilite"]);
                MentalBesoinSocial = Convert.ToInt32(r["mental_besoin_social"]);
                MentalPatience = Convert.ToInt32(r["mental_patience"]);
                MentalDiplomatie = Convert.ToInt32(r["mental_diplomatie"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; set; }
        public int IdScout { get; set; }
        public int IdJoueur { get; set; }
        /// <summary>
        /// L'équipe pour qui le rapport est écrit
        /// </summary>
        public int IdEquipe { get; set; }
        public int IdPays { get; set; }
        /// <summary>
        /// Le nombre d'observations du joueur
        /// </summary>
        public int Nb { get; set; }
        public DateTime DateRapport { get; set; }
        public float NiveauJoueur { get; set; }
        public float Potentiel { get; set; }
        public float FrequenceBlessure { get; set; }
        public int Salaire { get; set; }
        public int InteretVille { get; set; }
        public int InteretArgent { get; set; }
        public int InteretRenomee { get; set; }
        public bool IsRapportAutomatique { get; set; }
        public int MentalTravail { get; set; }
        public int MentalComprehension { get; set; }
        public int MentalConfiance { get; set; }
        public int MentalSociabilite { get; set; }
        public int MentalBesoinSocial { get; set; }
        public int MentalPatience { get; set; }
        public int MentalDiplomatie { get; set; }
        /// <summary>
        /// Les remarques du scout
        /// </summary>
        public List<ItemScouting> Items { get; set; }
    }
}
