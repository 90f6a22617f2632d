using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibMETIER.Humains;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Staffs
{
    /// <summary>
    /// Un membre du staff d'une équipe (une ligne de DYN_membre_staff) : son poste, sa renommée et son contrat.
    /// TypeStaff : 1 entraîneur adjoint, 2 préparateur physique, 3 kiné, 4 scout
    /// </summary>
    [Serializable]
    public class MembreStaffEquipe : Personne
    {
        private int _id;
        private byte _typeStaff;
        private byte _renommee;
        private int _equipeId;
        private int _salaireMensuel;
        private DateTime _dateFinContrat;

        /// <summary>
        /// Un nouveau membre du staff, libre tant que equipe_id vaut 0
        /// </summary>
        public MembreStaffEquipe(byte type_staff, byte renommee, int equipe_id, int salaire_mensuel, DateTime date_fin_contrat, string nom, string prenom,
            byte jour_naissance, byte mois_naissance, short annee_naissance, byte age, int nationalite_id, int nationalite_bis_id, byte sexe,
            byte type_coiffure, byte couleur_cheveux, byte couleur_peau, byte type_barbe)
            : base(nom, prenom, jour_naissance, mois_naissance, annee_naissance, age, nationalite_id, nationalite_bis_id, sexe, type_coiffure, couleur_cheveux, couleur_peau, type_barbe)
        {
            _typeStaff = type_staff;
            _renommee = renommee;
            _equipeId = equipe_id;
            _salaireMensuel = salaire_mensuel;
            _dateFinContrat = date_fin_contrat;
        }

        /// <summary>
        /// Lit un membre du staff
        /// </summary>
        /// <param name="r">La ligne de DYN_membre_staff</param>
        /// <param name="date_actuelle">La date de la partie, pour l'âge</param>
        public MembreStaffEquipe(SQLiteDataReader r, DateTime date_actuelle) : base(r, date_actuelle)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _typeStaff = Convert.ToByte(r["type_staff"]);
                _renommee = Convert.ToByte(r["renommee"]);
                _equipeId = Convert.ToInt32(r["id_equipe"]);
                _salaireMensuel = Convert.ToInt32(r["salaire_mensuel"]);
                _dateFinContrat = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_fin_contrat"]));
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// L'identifiant du membre (0 tant qu'il n'est pas en base)
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public byte TypeStaff
        {
            get { return _typeStaff; }
            set { _typeStaff = value; }
        }

        public byte Renommee
        {
            get { return _renommee; }
            set { _renommee = value; }
        }

        /// <summary>
        /// L'équipe qui l'emploie (0 s'il est libre)
        /// </summary>
        public int EquipeId
        {
            get { return _equipeId; }
            set { _equipeId = value; }
        }

        public int SalaireMensuel
        {
            get { return _salaireMensuel; }
            set { _salaireMensuel = value; }
        }

        public DateTime DateFinContrat
        {
            get { return _dateFinContrat; }
            set { _dateFinContrat = value; }
        }
    }
}
