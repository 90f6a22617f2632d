/*
 * Carries the outcome of one of the user's matches as a data contract. Every public field marked
 * DataMember is written and read by its name, so the field names form the stored and sent shape.
 * Renaming one would stop entries already stored from filling it.
 */
using System.Runtime.Serialization;

namespace LibMETIER.Online.OffLineStorage
{
    /// <summary>
    /// Le résultat d'un match de l'utilisateur à envoyer au serveur des classements (action=match)
    /// </summary>
    [DataContract]
    public class AjoutResultatMatch : InformationEchouee
    {
        /// <summary>
        /// The only field whose name differs from its constructor parameter (is_simule).
        /// </summary>
        [DataMember] public bool isSimule;
        [DataMember] public int id_match;
        [DataMember] public int id_equipe_joueur;
        [DataMember] public int id_equipe_autre;
        [DataMember] public bool is_equipe_joueur_a_domicile;
        [DataMember] public double moyenne_equipe_autre;
        [DataMember] public double moyenne_equipe_joueur;
        [DataMember] public int renommee_equipe_autre;
        [DataMember] public int renommee_equipe_joueur;
        [DataMember] public int score_equipe_autre;
        [DataMember] public int score_equipe_joueur;
        [DataMember] public int id_competition;

        public AjoutResultatMatch(bool is_simule, int id_match, int id_equipe_joueur, int id_equipe_autre, bool is_equipe_joueur_a_domicile, double moyenne_equipe_autre, double moyenne_equipe_joueur,
            int renommee_equipe_autre, int renommee_equipe_joueur, int score_equipe_autre, int score_equipe_joueur, int id_competition)
        {
            // Every other parameter shares its field's name, so the this. prefix is what reaches
            // the field. Without it, each line would assign the parameter to itself and leave the
            // field at 0 or false.
            isSimule = is_simule;
            this.id_match = id_match;
            this.id_equipe_joueur = id_equipe_joueur;
            this.id_equipe_autre = id_equipe_autre;
            this.is_equipe_joueur_a_domicile = is_equipe_joueur_a_domicile;
            this.moyenne_equipe_autre = moyenne_equipe_autre;
            this.moyenne_equipe_joueur = moyenne_equipe_joueur;
            this.renommee_equipe_autre = renommee_equipe_autre;
            this.renommee_equipe_joueur = renommee_equipe_joueur;
            this.score_equipe_autre = score_equipe_autre;
            this.score_equipe_joueur = score_equipe_joueur;
            this.id_competition = id_competition;
        }
    }
}
