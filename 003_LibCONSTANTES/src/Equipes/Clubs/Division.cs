namespace LibCONSTANTES.Equipes.Clubs
{
    /// <summary>
    /// Les constantes des divisions où jouent les clubs
    /// </summary>
    public class Division
    {
        /// <summary>
        /// Les catégories d'âge d'une compétition (CategorieAgeCalendrier ; 0 : les professionnels)
        /// </summary>
        public enum CategorieAge
        {
            /// <summary>Les jeunes (les compétitions d'espoirs)</summary>
            U18 = 1
        }
    }
}
