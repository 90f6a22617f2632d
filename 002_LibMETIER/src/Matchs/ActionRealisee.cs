/*
 * Records one completed action as the system element it carried out.
 */
namespace LibMETIER.Matchs
{
    using global::LibMETIER.Systemes.ElementsSystemes;
    using System;

    [Serializable]
    public class ActionRealisee
    {
        public FondamentalBasket ElementSysteme;
    }
}
