namespace LibMETIER.Online
{
    /// <summary>
    /// Un champ refusé d'une inscription en ligne ("PBMce03a" pseudo invalide, "PBMce03b" pseudo pris,
    /// "PBMce03d" email invalide, "PBMce03e" email pris)
    /// </summary>
    public class ServeurErreur
    {
        /// <summary>Le code du refus</summary>
        public string code { get; set; }

        /// <summary>Le message du serveur</summary>
        public string message { get; set; }
    }
}
