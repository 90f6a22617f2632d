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
        /// Vrai si la version laisse diriger une sélection nationale : la version simplifiée, pas
        /// l'édition DM_6_U17
        /// </summary>
        public bool IsSelectionNationaleJouables
        {
            get { return TypeVersion != Activations_CONSTANTES.TYPE_VERSION.DM_6_U17; }
        }

        /// <summary>
        /// Les autorisations d'une version du jeu
        /// </summary>
        public static VersionDuJeu RechercherVersionDuJeuFromType(Activations_CONSTANTES.TYPE_VERSION type)
        {
            return new VersionDuJeu(type);
        }
    }
}
