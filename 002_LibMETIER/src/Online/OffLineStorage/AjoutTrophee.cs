using System.Runtime.Serialization;

namespace LibMETIER.Online.OffLineStorage
{
    /// <summary>
    /// Un trophée (place finale dans une compétition) à envoyer au serveur des classements, pour la
    /// partie en ligne où il a été gagné
    /// </summary>
    [DataContract]
    public class AjoutTrophee : InformationEchouee
    {
        [DataMember] public int id_competition;
        [DataMember] public int id_equipe;
        [DataMember] public int position_equipe;
        [DataMember] public int reputation_competition;
        [DataMember] public int annee;
        [DataMember] public int id_partie;

        public AjoutTrophee(int id_competition, int id_equipe, int position_equipe, int reputation_competition, int annee, int id_partie)
        {
            this.id_competition = id_competition;
            this.id_equipe = id_equipe;
            this.position_equipe = position_equipe;
            this.reputation_competition = reputation_competition;
            this.annee = annee;
            this.id_partie = id_partie;
        }
    }
}
