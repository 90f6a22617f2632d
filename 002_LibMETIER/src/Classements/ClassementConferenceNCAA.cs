namespace LibMETIER.Classements
{
    /// <summary>
    /// La ligne d'une équipe au classement par conférences, avec son RPI (Rating Percentage Index :
    /// un quart sa part de victoires, une moitié celle de ses adversaires, un quart celle des
    /// adversaires de ses adversaires), qui choisit les équipes invitées au tournoi final
    /// </summary>
    public class ClassementConferenceNCAA : ClassementConference
    {
        public ClassementConferenceNCAA(ClassementConference classement, double rpi)
        {
            IdCompetition = classement.IdCompetition;
            IdEquipe = classement.IdEquipe;
            Annee = classement.Annee;
            IdPhase = classement.IdPhase;
            Victoires = classement.Victoires;
            Defaites = classement.Defaites;
            Points = classement.Points;
            PositionDivision = classement.PositionDivision;
            PositionConference = classement.PositionConference;
            Conference = classement.Conference;
            Division = classement.Division;
            VictoiresConference = classement.VictoiresConference;
            DefaitesConference = classement.DefaitesConference;
            Rpi = rpi;
        }

        public double Rpi { get; }
    }
}
