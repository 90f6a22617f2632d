namespace LibSVC.Competitions.Nationales
{
    /// <summary>
    /// Une clé (un continent ...) et la liste de ce qui s'y rattache
    /// </summary>
    public class CleListe<TCle, TListe>
    {
        public CleListe(TCle cle, TListe liste)
        {
            Cle = cle;
            List = liste;
        }

        public TCle Cle { get; }
        public TListe List { get; }
    }
}
