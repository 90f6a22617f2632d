using System.Data.SQLite;

namespace LibMETIER.Evenements
{
    /// <summary>
    /// La requête passée à la fonction d'un événement : l'événement et la connexion de la partie
    /// </summary>
    public class ReqEvenement
    {
        public SQLiteConnection SQLiteConnection { get; set; }
        public IEvenement Evenement { get; set; }
    }
}
