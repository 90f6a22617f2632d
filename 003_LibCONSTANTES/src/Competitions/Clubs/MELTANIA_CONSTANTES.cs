using System.Collections.Generic;

namespace LibCONSTANTES.Competitions.Clubs
{
    /// <summary>
    /// Constantes de la ligue fermée MELTANIA (compétition 44).
    /// </summary>
    public class MELTANIA_CONSTANTES
    {
        /// <summary>
        /// Identifiants des équipes de la ligue, renseignés au chargement d'une partie.
        /// </summary>
        public static List<int> IDT_EQUIPES = new List<int>();
    }
}
