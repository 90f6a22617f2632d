namespace LibMETIER.Online
{
    /// <summary>
    /// La réponse JSON du serveur des classements à la requête ranking : result vaut 1 et datas porte
    /// la place de l'utilisateur
    /// </summary>
    public class ServeurAnswerStandings
    {
        /// <summary>1 : la requête a réussi</summary>
        public int result { get; set; }

        /// <summary>Le code de l'erreur quand result n'est pas 1</summary>
        public string code { get; set; }

        /// <summary>La place de l'utilisateur</summary>
        public OnlineStanding datas { get; set; }
    }
}
