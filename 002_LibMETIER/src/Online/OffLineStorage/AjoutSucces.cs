using System.Runtime.Serialization;

namespace LibMETIER.Online.OffLineStorage
{
    /// <summary>
    /// Un succès débloqué à envoyer au serveur des classements (par sa clé)
    /// </summary>
    [DataContract]
    public class AjoutSucces : InformationEchouee
    {
        [DataMember] public string cle_succes;

        public AjoutSucces(string cle_succes)
        {
            this.cle_succes = cle_succes;
        }
    }
}
