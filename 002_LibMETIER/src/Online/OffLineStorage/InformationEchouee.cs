using System.Runtime.Serialization;

namespace LibMETIER.Online.OffLineStorage
{
    /// <summary>
    /// Une requête au serveur des classements en ligne qui n'a pas pu partir (pas de connexion) :
    /// gardée hors ligne (offlineStorage.pbm, DataContractSerializer) et renvoyée à la connexion suivante
    /// </summary>
    [DataContract]
    public abstract class InformationEchouee
    {
    }
}
