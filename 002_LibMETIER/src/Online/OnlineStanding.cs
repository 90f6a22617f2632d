namespace LibMETIER.Online
{
    /// <summary>
    /// La place de l'utilisateur dans le classement en ligne, mondial et de son pays, avec la page
    /// du classement où il figure dans chacun
    /// </summary>
    public class OnlineStanding
    {
        /// <summary>Le rang mondial</summary>
        public int rank { get; set; }

        /// <summary>Le rang dans le pays</summary>
        public int rank_country { get; set; }

        /// <summary>Les points au classement</summary>
        public double points { get; set; }

        /// <summary>La page du classement mondial où figure l'utilisateur</summary>
        public int page { get; set; }

        /// <summary>La page du classement de son pays où il figure</summary>
        public int page_country { get; set; }
    }
}
