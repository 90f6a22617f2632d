using System.Collections.Generic;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    /// <summary>
    /// Un groupe d'un tour et ce qui lui appartient (les places du tableau du groupe)
    /// </summary>
    public class GroupeBrackets<TGroupe, TListe>
    {
        public GroupeBrackets(TGroupe groupe, TListe liste)
        {
            Groupe = groupe;
            Liste = liste;
        }

        public TGroupe Groupe { get; }
        public TListe Liste { get; }
    }
}
