namespace LibMETIER.Evenements
{
    /// <summary>
    /// Ce que fait un événement le jour venu ; Nom est le nom enregistré avec l'événement
    /// </summary>
    public abstract class FonctionEvenement
    {
        /// <summary>
        /// Le nom de la fonction, tel qu'il est enregistré dans DYN_evenement
        /// </summary>
        public string Nom { get; set; }

        /// <summary>
        /// Lance la fonction pour l'événement de la requête
        /// </summary>
        public abstract RepEvenement Start(ReqEvenement req);
    }
}
