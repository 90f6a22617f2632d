namespace LibMETIER.Contrats
{
    /// <summary>
    /// Ce qui fait naître un besoin d'équipe (BesoinJoueurEquipe.Status), repris comme statut du contrat proposé
    /// </summary>
    public static class EnumBesoinEquipeStatus
    {
        /// <summary>Un titulaire manque</summary>
        public const byte TITULAIRE_INDISPONIBLE = 0;
        /// <summary>L'effectif est trop court</summary>
        public const byte BESOIN_RECRUTEMENT = 1;
        /// <summary>L'équipe veut se renforcer</summary>
        public const byte BESOIN_RENFORT = 2;
        /// <summary>Un remplaçant manque</summary>
        public const byte REMPLACANT_INDISPONIBLE = 3;
        /// <summary>Un blessé revient bientôt : un joueur pour le temps de son retour</summary>
        public const byte RETOUR_BLESSE = 4;
    }
}
