namespace LibMETIER.Online
{
    /// <summary>
    /// Une partie (carrière) enregistrée sur le serveur des classements : les résultats et trophées
    /// envoyés y sont rattachés par son identifiant
    /// </summary>
    public class ServerPartie
    {
        /// <summary>L'identifiant de la partie sur le serveur</summary>
        public int id { get; set; }

        /// <summary>Le nom de la partie</summary>
        public string nom_partie { get; set; }
    }
}
