namespace LibMETIER.Online
{
    /// <summary>
    /// L'utilisateur connecté au serveur des classements en ligne : son identifiant et le jeton qui
    /// accompagnent chacune de ses requêtes
    /// </summary>
    public class UserOnlineStanding
    {
        /// <summary>L'identifiant de l'utilisateur sur le serveur</summary>
        public int id { get; set; }

        /// <summary>Le jeton de la connexion</summary>
        public string token { get; set; }

        /// <summary>Le pseudo de l'utilisateur</summary>
        public string pseudo { get; set; }

        /// <summary>Le pays de l'utilisateur</summary>
        public int country { get; set; }
    }
}
