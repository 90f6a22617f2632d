namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Codes du type de défense d'une équipe en match (TypeDefense).
    /// </summary>
    public class EquipeMatch_CONSTANTES
    {
        public const byte SYSTEME_DEFENSE_INDIVIDUELLE = 0;
        public const byte SYSTEME_DEFENSE_MIX = 1;
        public const byte SYSTEME_DEFENSE_ZONE23 = 2;
        public const byte SYSTEME_DEFENSE_ZONE32 = 3;
        public const byte SYSTEME_DEFENSE_ZONE131 = 4;
        public const byte SYSTEME_DEFENSE_PRESSING = 5;
    }
}
