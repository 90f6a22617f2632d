
/*
 * Pairs a player's position slot with a shot type; both values are set by the constructor and can
 * be changed afterwards.
 */
namespace LibMETIER.Matchs
{
    internal class LastAction
    {
        public int JoueurPoste { get; set; }
        public int TypeTir { get; set; }

        public LastAction(int _joueurPoste, int type)
        {
            JoueurPoste = _joueurPoste;
            TypeTir = type;
        }
    }
}
