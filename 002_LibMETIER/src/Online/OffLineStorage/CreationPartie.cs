using System.Runtime.Serialization;

namespace LibMETIER.Online.OffLineStorage
{
    /// <summary>
    /// La création d'une partie (action=create : son nom, le club, le championnat, la sélection) à
    /// signaler au serveur des classements
    /// </summary>
    [DataContract]
    public class CreationPartie : InformationEchouee
    {
        [DataMember] public string _nomPartie;
        [DataMember] public int _idEquipeClub;
        [DataMember] public int _idChampionnat;
        [DataMember] public int _idEquipeNationale;
        [DataMember] public string date_start;

        public CreationPartie(string nom_partie, int id_equipe_club, int id_championnat, int id_equipe_nationale, string date_start)
        {
            _nomPartie = nom_partie;
            _idEquipeClub = id_equipe_club;
            _idChampionnat = id_championnat;
            _idEquipeNationale = id_equipe_nationale;
            this.date_start = date_start;
        }
    }
}
