using LibCONSTANTES.Matchs;

namespace LibMETIER.Systemes.ElementsSystemes.Coach
{
    /// <summary>
    /// Le coach attend debout devant son banc, pendant la durée donnée.
    /// </summary>
    public class AttendreSansBallonCoachDebout : AttendreSansBallonCoachAssis
    {
        public override int ValeurInteger => 181;

        public AttendreSansBallonCoachDebout()
        {
            _AnimationChoisie = Representations_CONSTANTES.AttendreSansBallon;
        }

        public override string ToString()
        {
            return "coach waits standing";
        }
    }
}
