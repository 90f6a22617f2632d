namespace LibMETIER.Equipes.Staffs
{
    /// <summary>
    /// Un membre du staff : l'entraîneur adjoint d'une équipe
    /// </summary>
    public class EntraineurAdjoint
    {
        /// <summary>
        /// L'identifiant du membre du staff
        /// </summary>
        public int IdCoach { get; set; }
    }
}
