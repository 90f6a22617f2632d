namespace LibMETIER.Equipes.Staffs
{
    /// <summary>
    /// Un membre du staff : le kiné d'une équipe
    /// </summary>
    public class Kine
    {
        /// <summary>
        /// L'identifiant du membre du staff
        /// </summary>
        public int IdKine { get; set; }
    }
}
