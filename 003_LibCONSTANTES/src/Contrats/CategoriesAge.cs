namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// Les catégories d'âge des compétitions (CategorieAgeCalendrier)
    /// </summary>
    public enum CategoriesAge : short
    {
        /// <summary>Les seniors, professionnels</summary>
        AGE_PROFESSIONNEL = 0
    }
}
