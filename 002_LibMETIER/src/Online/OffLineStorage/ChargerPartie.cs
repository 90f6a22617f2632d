using System.Runtime.Serialization;

namespace LibMETIER.Online.OffLineStorage
{
    /// <summary>
    /// Le chargement d'une partie (action=start, par son nom) à signaler au serveur des classements
    /// </summary>
    [DataContract]
    public class ChargerPartie : InformationEchouee
    {
        [DataMember] public string nomPartie;
        [DataMember] public string date_start;

        public ChargerPartie(string nom_partie, string date_start)
        {
            nomPartie = nom_partie;
            this.date_start = date_start;
        }
    }
}
