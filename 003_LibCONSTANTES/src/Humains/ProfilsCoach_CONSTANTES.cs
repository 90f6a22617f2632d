/*
 * File name under which coach profiles are stored.
 */
using System;

namespace LibCONSTANTES.Humains
{
    public class ProfilsCoach_CONSTANTES
    {
        public const String NOM_FICHIER_STOCKAGE = "coach_profiles.pbm";
    }
}
