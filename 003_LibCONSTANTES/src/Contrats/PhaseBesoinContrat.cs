namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// Où en est un besoin d'équipe (la phase d'un BesoinJoueurEquipe)
    /// </summary>
    public class PhaseBesoinContrat
    {
        /// <summary>Le besoin est analysé</summary>
        public const byte ANALYSE = 0;
        /// <summary>Un joueur a été trouvé et un contrat lui est proposé : le besoin attend sa réponse (Enumerations.PhaseBesoinEquipe.EN_ATTENTE_REPONSE)</summary>
        public const byte JOUEUR = 2;
    }
}
