namespace LibMETIER.Equipes.Staffs
{
    /// <summary>
    /// Un membre du staff : le scout, qui observe des joueurs et des pays pour son équipe
    /// </summary>
    public class Scout
    {
        /// <summary>
        /// L'identifiant du membre du staff
        /// </summary>
        public int IdScout { get; set; }
    }
}
