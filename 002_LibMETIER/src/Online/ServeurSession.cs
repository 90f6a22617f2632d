namespace LibMETIER.Online
{
    /// <summary>
    /// La session de jeu que le serveur des classements ouvre avec une partie (result vaut 1 si elle est ouverte)
    /// </summary>
    public class ServeurSession
    {
        /// <summary>1 : la session est ouverte</summary>
        public int result { get; set; }

        /// <summary>L'identifiant de la session</summary>
        public int id { get; set; }
    }
}
