namespace LibMETIER.Joueurs.Blessures
{
    /// <summary>
    /// Un type de blessure que peut subir un joueur
    /// </summary>
    public class Blessure
    {
        /// <summary>
        /// L'identifiant de la blessure
        /// </summary>
        public int id { get; set; }
    }
}
