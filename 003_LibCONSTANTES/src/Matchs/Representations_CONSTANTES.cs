/*
 * Gathers player and coach animation descriptors together with helpers that turn them into timing
 * and ball positions. GetNombreDeTicksFromNbImages converts an image count into engine ticks from
 * IMAGES_PAR_SECONDE and Systemes_CONSTANTES.INTERVAL_TICK. Two helpers map a lay-up type code to
 * a starting distance and a speed. Four public ball-position methods each pick an offset and a
 * height, some of them by comparing the given animation with == against these static fields, and
 * then all go through the private GetPositionDansLesMains. Arbitres_CONSTANTES reuses the pass
 * method by translating its referee animations into the player ones.
 */
using System;
using LibTRANSVERSE.Classes;

namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Animations des joueurs : nom, nombre d'images avant le moment clé de l'action (lâcher du
    /// ballon, réception...) et nombre d'images après. Les animations tournent à 30 images par
    /// seconde ; les positions du ballon sont en mètres, la hauteur en Z.
    /// </summary>
    public class Representations_CONSTANTES
    {
        /// <summary>
        /// Joueurs sur le terrain pour une équipe.
        /// </summary>
        public const int NOMBRE_DE_JOUEURS_PAR_EQUIPE = 5;

        /// <summary>
        /// Images par seconde des animations.
        /// </summary>
        public const int IMAGES_PAR_SECONDE = 30;

        #region Attentes

        /// <summary>
        /// Idle loops use a first count of 30 and a second count of 0. The exceptions are the three
        /// dribbling waits, at 20, and Tomber, at 20 and 25, the only entry in this group with a
        /// non-zero second count.
        /// </summary>
        public static readonly AnimationDetails AttendreSansBallon = new AnimationDetails("AttendreSansBallon", 30, 0);
        public static readonly AnimationDetails AttendreSansBallonDef = new AnimationDetails("AttendreSansBallonDef", 30, 0);
        public static readonly AnimationDetails AttendreSansBallonDefenseExterieureDroite = new AnimationDetails("AttendreSansBallonDefenseExterieureDroite", 30, 0);
        public static readonly AnimationDetails AttendreSansBallonDefenseExterieureGauche = new AnimationDetails("AttendreSansBallonDefenseExterieureGauche", 30, 0);
        public static readonly AnimationDetails AttendreSansBallonDefenseInterieureDroite = new AnimationDetails("AttendreSansBallonDefenseInterieureDroite", 30, 0);
        public static readonly AnimationDetails AttendreSansBallonDefenseInterieureGauche = new AnimationDetails("AttendreSansBallonDefenseInterieureGauche", 30, 0);
        public static readonly AnimationDetails AttendreAvecBallonEnDribblantMainDroite = new AnimationDetails("AttendreAvecBallonEnDribblantMainDroite", 20, 0);
        public static readonly AnimationDetails AttendreAvecBallonExterieurDroite = new AnimationDetails("AttendreAvecBallonExterieurDroite", 30, 0);
        public static readonly AnimationDetails AttendreAvecBallonExterieurGauche = new AnimationDetails("AttendreAvecBallonExterieurGauche", 30, 0);
        public static readonly AnimationDetails AttendreAvecBallonInterieurDroite = new AnimationDetails("AttendreAvecBallonInterieurDroite", 30, 0);
        public static readonly AnimationDetails AttendreAvecBallonInterieurGauche = new AnimationDetails("AttendreAvecBallonInterieurGauche", 30, 0);
        public static readonly AnimationDetails AttendreAvecBallonInterieurEnDribblantMainDroite = new AnimationDetails("AttendreAvecBallonInterieurEnDribblantMainDroite", 20, 0);
        public static readonly AnimationDetails AttendreAvecBallonInterieurEnDribblantMainGauche = new AnimationDetails("AttendreAvecBallonInterieurEnDribblantMainGauche", 20, 0);
        public static readonly AnimationDetails Assis = new AnimationDetails("Assis", 30, 0);
        public static readonly AnimationDetails Laying = new AnimationDetails("Laying", 30, 0);
        public static readonly AnimationDetails Tomber = new AnimationDetails("Tomber", 20, 25);

        #endregion

        #region Déplacements

        public static readonly AnimationDetails MarcheSansBallon = new AnimationDetails("MarcheSansBallon", 30, 0);
        public static readonly AnimationDetails MarcheArriereSansBallon = new AnimationDetails("MarcheArriereSansBallon", 30, 0);
        public static readonly AnimationDetails MarcheAvecBallon_L = new AnimationDetails("MarcheAvecBallon_L", 30, 0);
        public static readonly AnimationDetails MarcheAvecBallon_R = new AnimationDetails("MarcheAvecBallon_R", 30, 0);
        /// <summary>
        /// Run cycles get shorter as the pace rises: 22 for slow and backward running, 20 for
        /// normal and 18 for fast. Each _L/_R pair carries identical counts, so switching the
        /// dribbling hand never changes the timing.
        /// </summary>
        public static readonly AnimationDetails CourseLenteSansBallon = new AnimationDetails("CourseLenteSansBallon", 22, 0);
        public static readonly AnimationDetails CourseNormaleSansBallon = new AnimationDetails("CourseNormaleSansBallon", 20, 0);
        public static readonly AnimationDetails CourseRapideSansBallon = new AnimationDetails("CourseRapideSansBallon", 18, 0);
        public static readonly AnimationDetails CourseArriereSansBallon = new AnimationDetails("CourseArriereSansBallon", 22, 0);
        public static readonly AnimationDetails CourseLenteAvecBallon_L = new AnimationDetails("CourseLenteAvecBallon_L", 22, 0);
        public static readonly AnimationDetails CourseLenteAvecBallon_R = new AnimationDetails("CourseLenteAvecBallon_R", 22, 0);
        public static readonly AnimationDetails CourseNormaleAvecBallon_L = new AnimationDetails("CourseNormaleAvecBallon_L", 20, 0);
        public static readonly AnimationDetails CourseNormaleAvecBallon_R = new AnimationDetails("CourseNormaleAvecBallon_R", 20, 0);
        public static readonly AnimationDetails CourseRapideAvecBallon_L = new AnimationDetails("CourseRapideAvecBallon_L", 18, 0);
        public static readonly AnimationDetails CourseRapideAvecBallon_R = new AnimationDetails("CourseRapideAvecBallon_R", 18, 0);
        public static readonly AnimationDetails PasChassesArriereSansBallon = new AnimationDetails("PasChassesArriereSansBallon", 20, 0);
        public static readonly AnimationDetails PasChassesAvanceSansBallon = new AnimationDetails("PasChassesAvanceSansBallon", 20, 0);
        public static readonly AnimationDetails PasChassesDroiteSansBallon = new AnimationDetails("PasChassesDroiteSansBallon", 20, 0);
        public static readonly AnimationDetails PasChassesGaucheSansBallon = new AnimationDetails("PasChassesGaucheSansBallon", 20, 0);
        /// <summary>
        /// Both pivot dribbles use 24, the longest cycle among the movement loops.
        /// </summary>
        public static readonly AnimationDetails DribbleArrierePivotMainDroite = new AnimationDetails("DribbleArrierePivotMainDroite", 24, 0);
        public static readonly AnimationDetails DribbleArrierePivotMainGauche = new AnimationDetails("DribbleArrierePivotMainGauche", 24, 0);

        #endregion

        #region Passes

        /// <summary>
        /// GetPositionBalleFromTypePasse tests these pass and reception fields with ==, and
        /// Arbitres_CONSTANTES translates its referee passes into them. Replacing one of these
        /// instances changes the ball height that both players and referees get for that pass.
        /// </summary>
        public static readonly AnimationDetails PasseDirecte = new AnimationDetails("PasseDirecte", 9, 9);
        public static readonly AnimationDetails PasseLobee = new AnimationDetails("PasseLobee", 12, 9);
        public static readonly AnimationDetails PasseATerre = new AnimationDetails("PasseATerre", 10, 9);
        public static readonly AnimationDetails ReceptionPasseDirecte = new AnimationDetails("ReceptionPasseDirecte", 6, 9);
        public static readonly AnimationDetails ReceptionPasseLobee = new AnimationDetails("ReceptionPasseLobee", 8, 9);
        public static readonly AnimationDetails ReceptionPasseATerre = new AnimationDetails("ReceptionPasseATerre", 6, 9);

        #endregion

        #region Tirs

        /// <summary>
        /// Each shot comes as an _L/_R or Droite/Gauche pair with the same counts.
        /// GetPositionBalleFromTir recognises only Dunk1 and the four LayUp entries; every other
        /// shot, including the under-the-rim ones, falls back to the 2.4 m release height.
        /// </summary>
        public static readonly AnimationDetails TirExterieur1_L = new AnimationDetails("TirExterieur1_L", 21, 15);
        public static readonly AnimationDetails TirExterieur1_R = new AnimationDetails("TirExterieur1_R", 21, 15);
        public static readonly AnimationDetails TirInterieur1_L = new AnimationDetails("TirInterieur1_L", 18, 15);
        public static readonly AnimationDetails TirInterieur1_R = new AnimationDetails("TirInterieur1_R", 18, 15);
        public static readonly AnimationDetails TirSousLeCercleDroite = new AnimationDetails("TirSousLeCercleDroite", 15, 15);
        public static readonly AnimationDetails TirSousLeCercleGauche = new AnimationDetails("TirSousLeCercleGauche", 15, 15);
        public static readonly AnimationDetails TirLancerFranc_L = new AnimationDetails("TirLancerFranc_L", 30, 15);
        public static readonly AnimationDetails TirLancerFranc_R = new AnimationDetails("TirLancerFranc_R", 30, 15);
        public static readonly AnimationDetails LayUpDroiteCourt1 = new AnimationDetails("LayUpDroiteCourt1", 18, 12);
        public static readonly AnimationDetails LayUpGaucheCourt1 = new AnimationDetails("LayUpGaucheCourt1", 18, 12);
        public static readonly AnimationDetails LayUpDroiteLong1 = new AnimationDetails("LayUpDroiteLong1", 24, 12);
        public static readonly AnimationDetails LayUpGaucheLong1 = new AnimationDetails("LayUpGaucheLong1", 24, 12);
        public static readonly AnimationDetails Dunk1 = new AnimationDetails("Dunk1", 21, 18);
        public static readonly AnimationDetails PrendreUnRebond = new AnimationDetails("PrendreUnRebond", 12, 12);

        #endregion

        #region Coachs

        /// <summary>
        /// Standing up and sitting down have a second count of 0, while the three touchline
        /// reactions all use 30 and 15.
        /// </summary>
        public static readonly AnimationDetails CoachSeLever = new AnimationDetails("CoachSeLever", 20, 0);
        public static readonly AnimationDetails CoachSAsseoir = new AnimationDetails("CoachSAsseoir", 20, 0);
        public static readonly AnimationDetails CoachFeliciter = new AnimationDetails("CoachFeliciter", 30, 15);
        public static readonly AnimationDetails CoachCalmer = new AnimationDetails("CoachCalmer", 30, 15);
        public static readonly AnimationDetails CoachDemanderFaute = new AnimationDetails("CoachDemanderFaute", 30, 15);

        #endregion

        /// <summary>
        /// Nombre de ticks du moteur couverts par un nombre d'images d'animation, arrondi au tick
        /// supérieur : 30 images durent une seconde, soit 20 ticks de 50 ms.
        /// </summary>
        public static int GetNombreDeTicksFromNbImages(int nb_images)
        {
            // Ticks are images × 1000 / (30 × INTERVAL_TICK), rounded up. If INTERVAL_TICK is 50,
            // as the summary says, 30 images give 20 ticks, 9 images give 6, and 10 images give
            // 6.67, rounded up to 7, so no animation is cut short. Zero images give 0 ticks. The
            // cast to double keeps the division from truncating.
            return Convert.ToInt32(Math.Ceiling(nb_images * 1000d / (IMAGES_PAR_SECONDE * (double)LibCONSTANTES.Systemes.Systemes_CONSTANTES.INTERVAL_TICK)));
        }

        /// <summary>
        /// Distance au point visé, en mètres, à laquelle la fin de pénétration commence : 0 lay-up
        /// court, 1 dunk, 2 lay-up long.
        /// </summary>
        public static double GetDistanceDepartAnimFromType(byte type_layup)
        {
            // Any code other than 1 or 2 takes the default branch, so 0 and any out-of-range
            // value, such as 7, both get the short lay-up distance of 1.3 m.
            switch (type_layup)
            {
                case 1:
                    return 1.6;
                case 2:
                    return 2.2;
                default:
                    return 1.3;
            }
        }

        /// <summary>
        /// Vitesse en m/s pendant la fin de pénétration, selon le même type que
        /// GetDistanceDepartAnimFromType.
        /// </summary>
        public static double GetVitessePenetration(byte type_layup)
        {
            // Paired with the distances above, each type covers its run-in in roughly a third to a
            // half of a second: 1.3 m at 3.6 m/s takes about 0.36 s, and 2.2 m at 4.4 m/s takes
            // 0.5 s. Unknown codes fall back to 3.6 m/s.
            switch (type_layup)
            {
                case 1:
                    return 4.0;
                case 2:
                    return 4.4;
                default:
                    return 3.6;
            }
        }

        /// <summary>
        /// Position du ballon dans les mains d'un joueur qui passe ou reçoit : décalée vers l'autre
        /// joueur, à hauteur de poitrine, au-dessus de la tête pour une passe lobée, plus bas pour
        /// une passe à terre.
        /// </summary>
        public static Position GetPositionBalleFromTypePasse(AnimationDetails animation, Position position_joueur, Position position_visee, float echelle)
        {
            // Default chest height 1.3 m. A pass and its reception get the same height, so the
            // ball is thrown and caught at matching levels: 2.1 m when lobbed, 0.9 m when bounced.
            double hauteur = 1.3;
            if (animation == PasseLobee || animation == ReceptionPasseLobee)
            {
                hauteur = 2.1;
            }
            else if (animation == PasseATerre || animation == ReceptionPasseATerre)
            {
                hauteur = 0.9;
            }
            // The 0.35 m offset pushes the ball toward the other player, in front of the body.
            return GetPositionDansLesMains(position_joueur, position_visee, 0.35, hauteur, echelle);
        }

        /// <summary>
        /// Position du ballon au lâcher d'un tir : au-dessus de la tête, plus haut pour un lay-up et
        /// encore plus pour un dunk, qui se lâche au cercle.
        /// </summary>
        public static Position GetPositionBalleFromTir(AnimationDetails animation, Position position_joueur, Position position_cible, float echelle)
        {
            // The default 2.4 m is a jump-shot release. Lay-ups rise to 2.7 m, and a dunk rises to
            // 3.05 m, the regulation rim height.
            double hauteur = 2.4;
            if (animation == Dunk1)
            {
                hauteur = 3.05;
            }
            else if (animation == LayUpDroiteCourt1 || animation == LayUpGaucheCourt1 || animation == LayUpDroiteLong1 || animation == LayUpGaucheLong1)
            {
                hauteur = 2.7;
            }
            // Shots use a 0.3 m offset toward the basket, a little less than the 0.35 m used for
            // passes.
            return GetPositionDansLesMains(position_joueur, position_cible, 0.3, hauteur, echelle);
        }

        /// <summary>
        /// Position du ballon au lâcher d'un lancer franc.
        /// </summary>
        public static Position GetPositionBalleFromTirLF(AnimationDetails animation, Position position_joueur, Position position_cible, float echelle)
        {
            // Height is fixed at 2.3 m, 0.1 m below the jump-shot release, with the same 0.3 m
            // offset toward the basket.
            return GetPositionDansLesMains(position_joueur, position_cible, 0.3, 2.3, echelle);
        }

        /// <summary>
        /// Position du ballon attrapé au rebond, bras tendus.
        /// </summary>
        public static Position GetPositionBalleFromTypeRebond(AnimationDetails animation, Position position_joueur, Position position_cible, float echelle)
        {
            // Rebounds use a smaller 0.2 m offset and a 2.6 m height, between the jump shot (2.4
            // m) and the lay-up (2.7 m).
            return GetPositionDansLesMains(position_joueur, position_cible, 0.2, 2.6, echelle);
        }

        /// <summary>
        /// Point à la distance donnée du joueur vers la position visée, à la hauteur donnée ; une
        /// échelle nulle (joueur pas encore mis à l'échelle) compte pour 1.
        /// </summary>
        private static Position GetPositionDansLesMains(Position position_joueur, Position position_visee, double decalage, double hauteur, float echelle)
        {
            // An echelle of zero or below counts as 1. This keeps a negative scale from putting
            // the ball under the floor; only the height Z is scaled.
            double e = echelle > 0 ? echelle : 1d;
            double dx = position_visee.X - position_joueur.X;
            double dy = position_visee.Y - position_joueur.Y;
            // Only the horizontal direction matters, so the norm ignores Z on both positions.
            double norme = Math.Sqrt(dx * dx + dy * dy);
            // When the target is within 0.0001 m of the player, dividing by the norm would blow
            // up, so the ball sits straight above the player instead.
            if (norme < 0.0001)
            {
                return new Position(position_joueur.X, position_joueur.Y, hauteur * e);
            }
            // Example: a player at (0, 0) aiming at (3, 4) gives a norm of 5, so an offset of 0.35
            // puts the ball at (0.21, 0.28). At scale 1 and the pass height of 1.3 m, its Z is
            // 1.3.
            return new Position(position_joueur.X + dx / norme * decalage, position_joueur.Y + dy / norme * decalage, hauteur * e);
        }
    }
}
