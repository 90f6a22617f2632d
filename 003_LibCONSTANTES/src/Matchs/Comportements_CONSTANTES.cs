namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Etats du ballon enregistrés à chaque tick, à côté de ceux de Ballon.BallonEtatUID.
    /// </summary>
    public class Comportements_CONSTANTES
    {
        /// <summary>
        /// Le ballon est en l'air, lâché par un tireur.
        /// </summary>
        public const byte COMPORTEMENT_BALLON_AERIEN = 3;
    }
}
