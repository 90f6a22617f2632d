using System.Collections.Generic;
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
        /// Les championnats que la version laisse jouer, par identifiant ; null : tous (aucune des
        /// versions connues ne limite les championnats, une édition qui le fait les donne ici)
        /// </summary>
        public HashSet<int> CompetitionsJouables { get; set; }

        /// <summary>
        /// Vrai si la version laisse diriger une équipe dans cette compétition (sinon elle n'est que simulée)
        /// </summary>
        public bool EstCeQueCetteCompetitionEstJouable(int id_competition)
        {
            return CompetitionsJouables == null || CompetitionsJouables.Contains(id_competition);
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
