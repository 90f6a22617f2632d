using System;
using System.Data.SQLite;

namespace LibMETIER.Equipes.Staffs
{
    /// <summary>
    /// Membre du staff : un préparateur physique (TypeStaff 2)
    /// </summary>
    [Serializable]
    public class PreparateurPhysique : MembreStaffEquipe
    {
        /// <summary>
        /// Un nouveau membre, libre tant que equipe_id vaut 0
        /// </summary>
        public PreparateurPhysique(byte renommee, int equipe_id, int salaire_mensuel, DateTime date_fin_contrat, string nom, string prenom,
            byte jour_naissance, byte mois_naissance, short annee_naissance, byte age, int nationalite_id, int nationalite_bis_id, byte sexe,
            byte type_coiffure, byte couleur_cheveux, byte couleur_peau, byte type_barbe)
            : base(2, renommee, equipe_id, salaire_mensuel, date_fin_contrat, nom, prenom, jour_naissance, mois_naissance, annee_naissance, age,
                  nationalite_id, nationalite_bis_id, sexe, type_coiffure, couleur_cheveux, couleur_peau, type_barbe)
        {
        }

        /// <summary>
        /// Lit le membre
        /// </summary>
        /// <param name="r">La ligne de DYN_membre_staff</param>
        /// <param name="date_actuelle">La date de la partie</param>
        public PreparateurPhysique(SQLiteDataReader r, DateTime date_actuelle) : base(r, date_actuelle)
        {
        }

        public int IdPreparateur
        {
            get { return Id; }
        }
    }
}
