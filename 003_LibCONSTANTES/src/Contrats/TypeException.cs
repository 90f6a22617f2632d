namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// Les exceptions au plafond salarial de la ligue MELTANIA sous lesquelles un contrat se signe
    /// </summary>
    public class TypeException
    {
        /// <summary>Aucune exception : le salaire doit tenir sous le plafond</summary>
        public const byte PERSONNE = 1;
    }
}
