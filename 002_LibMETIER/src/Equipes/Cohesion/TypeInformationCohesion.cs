namespace LibMETIER.Equipes.Cohesion
{
    /// <summary>
    /// La façon dont un type d'événement touche la cohésion : quelle cohésion (Cohesion_CONSTANTES, 0 pour
    /// toutes), dans quel sens (1 une hausse, 0 une baisse) et de combien
    /// </summary>
    public class TypeInformationCohesion
    {
        public TypeInformationCohesion(byte type_cohesion, byte type_affection, float coefficient_affection)
        {
            TypeCohesion = type_cohesion;
            TypeAffection = type_affection;
            CoefficientAffection = coefficient_affection;
        }

        public byte TypeCohesion { get; set; }

        public byte TypeAffection { get; set; }

        public float CoefficientAffection { get; set; }
    }
}
