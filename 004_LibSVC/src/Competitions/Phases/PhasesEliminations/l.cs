using System.Collections.Generic;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    /// <summary>
    /// Un groupe d'un tour et ce qui lui appartient (les places du tableau du groupe)
    /// </summary>
    public class l<TGroupe, TListe>
    {
        public l(TGroupe groupe, TListe liste)
        {
            Groupe = groupe;
            Liste = liste;
        }

        public TGroupe Groupe { get; }
        public TListe Liste { get; }
    }
}
