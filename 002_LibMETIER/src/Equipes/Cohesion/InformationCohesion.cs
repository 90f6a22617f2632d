namespace LibMETIER.Equipes.Cohesion
{
    /// <summary>
    /// Un événement qui touche la cohésion d'une équipe, et de quelle façon (TypeInformation)
    /// </summary>
    public class InformationCohesion
    {
        public InformationCohesion(TypeInformationCohesion type_information)
        {
            TypeInformation = type_information;
        }

        public TypeInformationCohesion TypeInformation { get; set; }
    }
}
