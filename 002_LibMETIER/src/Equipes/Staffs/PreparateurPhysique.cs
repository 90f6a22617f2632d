namespace LibMETIER.Equipes.Staffs
{
    /// <summary>
    /// Un membre du staff : le préparateur physique d'une équipe
    /// </summary>
    public class PreparateurPhysique
    {
        /// <summary>
        /// L'identifiant du membre du staff
        /// </summary>
        public int IdPreparateur { get; set; }
    }
}
