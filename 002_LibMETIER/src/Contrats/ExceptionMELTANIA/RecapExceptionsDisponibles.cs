namespace LibMETIER.Contrats.ExceptionMELTANIA
{
    /// <summary>
    /// Ce qu'une équipe de la ligue MELTANIA peut encore signer cette saison : la place qui lui reste
    /// sous le plafond salarial et les exceptions qu'elle n'a pas encore utilisées (Mid-Level, Mini
    /// Mid-Level et Room ne servent qu'une fois par saison)
    /// </summary>
    public class RecapExceptionsDisponibles
    {
        public RecapExceptionsDisponibles(int cap_space, bool mid_level_disponible, bool mini_mid_level_disponible, bool room_disponible)
        {
            CapSpace = cap_space;
            MidLevelDisponible = mid_level_disponible;
            MiniMidLevelDisponible = mini_mid_level_disponible;
            RoomDisponible = room_disponible;
        }

        /// <summary>La place qui reste sous le plafond salarial (négative au-delà)</summary>
        public int CapSpace { get; private set; }

        public bool MidLevelDisponible { get; private set; }
        public bool MiniMidLevelDisponible { get; private set; }
        public bool RoomDisponible { get; private set; }
    }
}
