using System;

namespace LibMETIER.Evenements
{
    /// <summary>
    /// Un événement daté de la partie : à sa date, sa fonction est lancée avec ses arguments
    /// (Arg_id à Arg_id9 entiers, Arg_id10 texte). Chaque événement sait s'enregistrer (Persist).
    /// </summary>
    public abstract class IEvenement
    {
        public int Id { get; set; }
        public byte Date_jour { get; set; }
        public byte Date_mois { get; set; }
        public short Date_annee { get; set; }
        public FonctionEvenement Fonction { get; set; }
        public int Arg_id { get; set; }
        public int Arg_id2 { get; set; }
        public int Arg_id3 { get; set; }
        public int Arg_id4 { get; set; }
        public int Arg_id5 { get; set; }
        public int Arg_id6 { get; set; }
        public int Arg_id7 { get; set; }
        public int Arg_id8 { get; set; }
        public int Arg_id9 { get; set; }
        public string Arg_id10 { get; set; }

        /// <summary>
        /// La date de l'événement, faite de son jour, son mois et son année
        /// </summary>
        public DateTime Date
        {
            get { return new DateTime(Date_annee, Date_mois, Date_jour); }
            set
            {
                Date_jour = (byte)value.Day;
                Date_mois = (byte)value.Month;
                Date_annee = (short)value.Year;
            }
        }

        protected IEvenement()
        {
        }

        protected IEvenement(int _id, byte _date_jour, byte _date_mois, short _date_annee, FonctionEvenement _fonction, int _arg_id, int _arg_id2,
            int _arg_id3, int _arg_id4, int _arg_id5, int _arg_id6, int _arg_id7, int _arg_id8, int _arg_id9, string _arg_id10)
        {
            Id = _id;
            Date_jour = _date_jour;
            Date_mois = _date_mois;
            Date_annee = _date_annee;
            Fonction = _fonction;
            Arg_id = _arg_id;
            Arg_id2 = _arg_id2;
            Arg_id3 = _arg_id3;
            Arg_id4 = _arg_id4;
            Arg_id5 = _arg_id5;
            Arg_id6 = _arg_id6;
            Arg_id7 = _arg_id7;
            Arg_id8 = _arg_id8;
            Arg_id9 = _arg_id9;
            Arg_id10 = _arg_id10;
        }

        /// <summary>
        /// Enregistre l'événement : l'ajoute s'il n'a pas encore d'identifiant, sinon le met à jour
        /// </summary>
        public abstract void Persist();
    }
}
