namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// Les types des contrats de la ligue MELTANIA (Contrat.MELTANIA_...)
    /// </summary>
    public class TypeContrat
    {
        public const byte MELTANIA_NORMAL_ANCIEN_JOUEUR = 30;
        public const byte MELTANIA_NORMAL_NOUVEAU_JOUEUR = 31;
        public const byte MELTANIA_SUPERSTAR = 32;
        public const byte MELTANIA_ROSE_RULE = 33;
        public const byte MELTANIA_DESIGNATED_PLAYER = 34;
    }
}
