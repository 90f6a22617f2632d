namespace LibCONSTANTES.Types
{
    /// <summary>
    /// La catégorie d'âge d'une compétition (CategorieAgeCalendrier) : les professionnels d'abord, les espoirs ensuite
    /// </summary>
    public static class InformationPrincipale
    {
        public const byte Principal = 0;
        public const byte Secondaire = 1;
    }
}
