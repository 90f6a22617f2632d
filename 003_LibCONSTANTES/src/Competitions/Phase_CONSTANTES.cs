namespace LibCONSTANTES.Competitions
{
    /// <summary>
    /// Les règles d'une phase : comment sa date de début se lit (type_date_debut) et d'où viennent
    /// ses équipes (provenance_equipes)
    /// </summary>
    public class Phase_CONSTANTES
    {
        public enum DateDebut : byte
        {
            /// <summary>date_debut est une date (en secondes) dont comptent le jour et le mois</summary>
            DATE_JOUR = 0,
            /// <summary>date_debut est un nombre de jours après le jour où la phase commence</summary>
            JOUR_DE_COMMENCEMENT = 1,
            /// <summary>La phase commence à la fin de la phase précédente</summary>
            JOUR_DE_FIN_DE_PHASE_PRECEDENTE = 2
        }

        public enum ProvenanceEquipes : byte
        {
            PROVENANCE_CHAMPIONNAT = 0,
            PROVENANCE_COMPETITION_PRECEDENTE_OU_COUPE_NATIONALE = 1,
            PROVENANCE_COUPE_NATIONALE = 2
        }
    }
}
