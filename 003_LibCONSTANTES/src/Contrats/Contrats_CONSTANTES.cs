using System;

namespace LibCONSTANTES.Contrats
{
    /// <summary>
    /// Les constantes des contrats et du recrutement
    /// </summary>
    public class Contrats_CONSTANTES
    {
        /// <summary>
        /// Les périodes de recrutement par défaut (seuls le jour et le mois comptent) : l'été du
        /// 1er juillet au 30 septembre, l'hiver du 1er janvier à la fin février ; la date de fin
        /// est le premier jour hors de la période.
        /// </summary>
        public static readonly DateTime DateDebutRecrutementEstival = new DateTime(2000, 7, 1);
        public static readonly DateTime DateFinRecrutementEstival = new DateTime(2000, 10, 1);
        public static readonly DateTime DateDebutRecrutementHivernal = new DateTime(2000, 1, 1);
        public static readonly DateTime DateFinRecrutementHivernal = new DateTime(2000, 3, 1);
    }
}
