namespace LibMETIER.Evenements
{
    /// <summary>
    /// Ce que fait un événement à sa date ; son nom est celui qui est enregistré avec l'événement
    /// </summary>
    public abstract class FonctionEvenement
    {
        public string Nom { get; set; }

        /// <summary>
        /// Lance la fonction avec l'événement de la requête
        /// </summary>
        public abstract RepEvenement Start(ReqEvenement req);
    }
}
