namespace LibSVC.Partie
{
    /// <summary>
    /// Un groupe d'éléments mis ensemble, par exemple les événements du jour qui ont la même fonction
    /// </summary>
    public class ListeGroupee<T>
    {
        public T Liste { get; set; }

        public ListeGroupee(T liste)
        {
            Liste = liste;
        }
    }
}
