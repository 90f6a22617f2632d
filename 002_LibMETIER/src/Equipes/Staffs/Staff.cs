namespace LibMETIER.Equipes.Staffs
{
    /// <summary>
    /// Le staff d'une équipe : entraîneur, adjoint, kiné, préparateur et scouts
    /// </summary>
    public class Staff
    {
        private int _idEquipe;

        /// <summary>
        /// Le staff d'une équipe
        /// </summary>
        /// <param name="id_equipe">L'identifiant de l'équipe</param>
        public Staff(int id_equipe)
        {
            _idEquipe = id_equipe;
        }

        public int IdEquipe
        {
            get { return _idEquipe; }
        }
    }
}
