using System.Data.SQLite;

namespace LibMETIER.Evenements
{
    /// <summary>
    /// La requête passée à la fonction d'un événement : l'événement et la connexion en cours
    /// </summary>
    public class ReqEvenement
    {
        public IEvenement Evenement { get; set; }

        public SQLiteConnection SQLiteConnection { get; set; }
    }
}
