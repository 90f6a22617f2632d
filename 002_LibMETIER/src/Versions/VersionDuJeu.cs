using LibCONSTANTES.Parties;

namespace LibMETIER.Versions
{
    /// <summary>
    /// Ce qu'autorise une version du jeu
    /// </summary>
    public class VersionDuJeu
    {
        public VersionDuJeu(Activations_CONSTANTES.TYPE_VERSION type)
        {
            TypeVersion = type;
        }

        /// <summary>
        /// La version
        /// </summary>
        public Activations_CONSTANTES.TYPE_VERSION TypeVersion { get; }

        /// <summary>
        /// Les autorisations d'une version du jeu
        /// </summary>
        public static VersionDuJeu RechercherVersionDuJeuFromType(Activations_CONSTANTES.TYPE_VERSION type)
        {
            return new VersionDuJeu(type);
        }
    }
}
