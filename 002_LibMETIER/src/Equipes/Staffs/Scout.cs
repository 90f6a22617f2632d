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

        /// <summary>
        /// La renommée du scout, de 0 à 100 : plus elle est grande, meilleurs sont les joueurs qu'il trouve
        /// </summary>
        public byte Renommee { get; set; }
    }
}
