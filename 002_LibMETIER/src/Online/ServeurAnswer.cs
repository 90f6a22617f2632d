namespace LibMETIER.Online
{
    /// <summary>
    /// La réponse JSON du serveur des classements en ligne à une requête (login, subscribe, resetpass,
    /// game, success) : result vaut 1 quand elle a réussi, sinon code dit pourquoi ("PBMce02" mauvais
    /// identifiants, "PBMce03" inscription refusée avec le détail dans errors, "PBMce04" email inconnu)
    /// </summary>
    public class ServeurAnswer
    {
        /// <summary>1 : la requête a réussi</summary>
        public int result { get; set; }

        /// <summary>Le code de l'erreur quand result n'est pas 1</summary>
        public string code { get; set; }

        /// <summary>Le détail d'une inscription refusée, un code par champ refusé</summary>
        public ServeurErreur[] errors { get; set; }

        /// <summary>L'utilisateur connecté (login)</summary>
        public UserOnlineStanding user { get; set; }

        /// <summary>La session de jeu ouverte avec une partie créée</summary>
        public ServeurSession session { get; set; }

        /// <summary>La partie créée ou chargée</summary>
        public ServerPartie partie { get; set; }
    }
}
