/*
 * Holds one mailbox email, built either from explicit values or from a SQLite row whose columns
 * are read by name. The eight numeric extras live in one array, _infos, which the Info2 to Info9
 * properties index from 0 to 7. Every constructor leaves that array at length 8, so those
 * properties never fall outside it. The reader constructor first runs the parameterless one, so a
 * column that fails to convert leaves its field at a default rather than null.
 */
using System;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Messagerie
{
    /// <summary>
    /// Un email de la messagerie du joueur : sujet, auteur, type, date, lu ou non, et les
    /// informations que le type d'email affiche (un texte et huit identifiants)
    /// </summary>
    public class MessageEmail
    {
        private int _id;
        private string _sujet;
        private string _auteur;
        private int _typeEmail;
        private DateTime _date;
        /// <summary>
        /// Kept as the byte read from the "lu" column rather than as a bool.
        /// </summary>
        private byte _lu;
        private string _infoComplet;
        /// <summary>
        /// Always eight entries: index 0 is info2 in storage and Info2 here, and index 7 is info9.
        /// </summary>
        private int[] _infos;
        private bool _interaction;

        public MessageEmail()
        {
            _sujet = "";
            _auteur = "";
            _infoComplet = "";
            _infos = new int[8];
        }

        /// <summary>
        /// Parameters info2 to info9 go into _infos in order, so info2 lands at index 0 and info9
        /// at index 7.
        /// </summary>
        public MessageEmail(int id, string sujet, string auteur, int type_email, DateTime date, byte lu, string info_complet,
            int info2, int info3, int info4, int info5, int info6, int info7, int info8, int info9, bool interaction)
        {
            _id = id;
            _sujet = sujet;
            _auteur = auteur;
            _typeEmail = type_email;
            _date = date;
            _lu = lu;
            _infoComplet = info_complet;
            _infos = new int[] { info2, info3, info4, info5, info6, info7, info8, info9 };
            _interaction = interaction;
        }

        /// <summary>
        /// Lit un email, dont la date est en secondes (DateMetier)
        /// </summary>
        public MessageEmail(SQLiteDataReader r) : this()
        {
            // A failure is logged and swallowed, not rethrown. The object still exists, with every
            // field read before the failing column filled in and the rest left at the
            // parameterless constructor's defaults.
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _sujet = Convert.ToString(r["sujet"]);
                _auteur = Convert.ToString(r["auteur"]);
                _typeEmail = Convert.ToInt32(r["type"]);
                _date = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date"]));
                _lu = Convert.ToByte(r["lu"]);
                _infoComplet = Convert.ToString(r["info_complet"]);
                // The column name is built from the index: i = 0 reads "info2" and i = 7 reads
                // "info9". The bound comes from the array length, so exactly eight columns are
                // read.
                for (int i = 0; i < _infos.Length; i++)
                    _infos[i] = Convert.ToInt32(r["info" + (i + 2)]);
                _interaction = Convert.ToBoolean(r["interaction"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Id, Lu, the eight infos and InteractionEffectuee can be changed after loading; the
        /// subject, author, type, date and text are read-only.
        /// </summary>
        public int Id { get { return _id; } set { _id = value; } }
        public string Sujet { get { return _sujet; } }
        public string Auteur { get { return _auteur; } }
        public int TypeEmail { get { return _typeEmail; } }
        public DateTime Date { get { return _date; } }
        /// <summary>
        /// 1 quand l'email a été lu
        /// </summary>
        public byte Lu { get { return _lu; } set { _lu = value; } }
        public string InfoComplet { get { return _infoComplet; } }
        /// <summary>
        /// Les informations 2 à 9 de l'email
        /// </summary>
        public int Info2 { get { return _infos[0]; } set { _infos[0] = value; } }
        public int Info3 { get { return _infos[1]; } set { _infos[1] = value; } }
        public int Info4 { get { return _infos[2]; } set { _infos[2] = value; } }
        public int Info5 { get { return _infos[3]; } set { _infos[3] = value; } }
        public int Info6 { get { return _infos[4]; } set { _infos[4] = value; } }
        public int Info7 { get { return _infos[5]; } set { _infos[5] = value; } }
        public int Info8 { get { return _infos[6]; } set { _infos[6] = value; } }
        public int Info9 { get { return _infos[7]; } set { _infos[7] = value; } }
        /// <summary>
        /// Vrai quand le joueur a répondu à l'email
        /// </summary>
        public bool InteractionEffectuee { get { return _interaction; } set { _interaction = value; } }
    }
}
