using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Clubs
{
    /// <summary>
    /// Une transaction bancaire d'un club (une ligne de DYN_banque) : une recette (prix positif) ou une
    /// dépense (prix négatif), d'un type de Banque_CONSTANTES, payée ou non (fait)
    /// </summary>
    public class Banque
    {
        /// <summary>
        /// Une transaction
        /// </summary>
        /// <param name="complement">L'objet de la transaction selon son type : le joueur, le membre du staff, le match ...</param>
        public Banque(int id_equipe, byte type, int prix, byte jour, byte mois, short annee, bool fait, int complement)
        {
            IdEquipe = id_equipe;
            Type = type;
            Prix = prix;
            Jour = jour;
            Mois = mois;
            Annee = annee;
            Fait = fait;
            Complement = complement;
        }

        /// <summary>
        /// Lit une transaction
        /// </summary>
        /// <param name="r">La ligne de DYN_banque</param>
        public Banque(SQLiteDataReader r)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                IdEquipe = Convert.ToInt32(r["id_equipe"]);
                Type = Convert.ToByte(r["type"]);
                Prix = Convert.ToInt32(r["prix"]);
                Jour = Convert.ToByte(r["jour"]);
                Mois = Convert.ToByte(r["mois"]);
                Annee = Convert.ToInt16(r["annee"]);
                Fait = Convert.ToBoolean(r["fait"]);
                Complement = Convert.ToInt32(r["complement"]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; set; }

        public int IdEquipe { get; set; }

        public byte Type { get; set; }

        public int Prix { get; set; }

        public byte Jour { get; set; }

        public byte Mois { get; set; }

        public short Annee { get; set; }

        /// <summary>
        /// La transaction est-elle réglée
        /// </summary>
        public bool Fait { get; set; }

        public int Complement { get; set; }
    }
}
