using LibMETIER.Matchs.Joue;

namespace LibMETIER.Matchs.Evenements
{
    public class Event
    {
        /// <summary>
        /// Tick sur lequel doit être appliqué l'évènement
        /// </summary>
        public int TickSurLequelJeMApplique
        {
            get;
            set;
        }

        /// <summary>
        /// Base does nothing, so overrides may call it in any order; the tick property is not
        /// checked here.
        /// </summary>
        public virtual void AppliquerLEvenement(MatchJoue match)
        {

        }
    }
}
