namespace LibSVC.Scouting
{
    /// <summary>
    /// Une ville et sa distance à une autre, pour ranger les villes de la plus proche à la plus loin
    /// </summary>
    public class VilleDistance<TVille, TDistance>
    {
        public VilleDistance(TVille ville, TDistance distance)
        {
            VilleObjet = ville;
            Distance = distance;
        }

        public TVille VilleObjet { get; private set; }

        public TDistance Distance { get; private set; }
    }
}
