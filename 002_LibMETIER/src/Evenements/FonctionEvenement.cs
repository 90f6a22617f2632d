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

        /// <summary>
        /// Deux fonctions sont les mêmes quand elles portent le même nom : les événements du jour se
        /// regroupent ainsi par fonction
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is FonctionEvenement autre && autre.Nom == Nom;
        }

        public override int GetHashCode()
        {
            return Nom == null ? 0 : Nom.GetHashCode();
        }
    }
}
