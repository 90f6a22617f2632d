using System.Runtime.Serialization;

namespace LibMETIER.Online.OffLineStorage
{
    /// <summary>
    /// La fin d'une session de jeu (action=end) à signaler au serveur des classements
    /// </summary>
    [DataContract]
    public class FinSession : InformationEchouee
    {
        [DataMember] public string date_end;

        public FinSession(string date_end)
        {
            this.date_end = date_end;
        }
    }
}
