/*
 * Display constants for the user interface, plus helpers that scale layout sizes to the screen and
 * localize colons and ordinal numbers. Each sizing method walks a chain of descending thresholds,
 * mostly the HEIGHT_* constants or fixed widths, and returns the value of the first threshold the
 * input reaches. Bounds are therefore inclusive, and any input below the last threshold gets the
 * fallback value. ReplaceOrdinalNumber finds #ordinal markers in a text and replaces each with the
 * number followed by the suffix from GetOrdinalNumber. GetOrdinalNumber routes by two-letter
 * language code to one private helper per language.
 */
using System;
using System.Globalization;


namespace LibCONSTANTES.IHM
{
    public class IHM_CONSTANTES
    {


        #region IHM

        /// <summary>
        /// Each of these action names is a string equal to the constant's own name.
        /// </summary>
        public const string AfficherLaDraft = "AfficherLaDraft";
        public const string JouerUnMatch = "JouerUnMatch";
        public const int TAG_OPTIONS_ACTIVER_TUTOS = 15;

        /// <summary>
        /// Caps the number of search results kept.
        /// </summary>
        public const int NB_RESULTS_MAX_SEARCH = 10000;
        public const int DELAI_AFFICHAGE_BULLE_AIDE = 40;

        /// <summary>
        /// Taille max en hauteur d'une résolution extra big
        /// </summary>
        public const short HEIGHT_EXTRA_BIG = 1400;

        /// <summary>
        /// Taille max en hauteur d'une résolution big
        /// </summary>
        public const short HEIGHT_BIG = 1200;

        /// <summary>
        /// Taille max en hauteur d'une résolution normale
        /// </summary>
        public const short HEIGHT_NORMAL = 1050;

        /// <summary>
        /// Taille max en hauteur d'une résolution 1024
        /// </summary>
        public const short HEIGHT_1 = 1024;

        /// <summary>
        /// Taille max en hauteur d'une résolution 900
        /// </summary>
        public const short HEIGHT_2 = 900;

        /// <summary>
        /// Taille max en hauteur d'une résolution 720 - la plus petite
        /// </summary>
        public const short HEIGHT_3 = 720;

        #endregion

        #region Hyperlink
        /// <summary>
        /// Hyperlink tags use the spaced values 0, 10 and 100 rather than consecutive ones.
        /// </summary>
        public const int TAG_HYPERLINK_AUCUN = 0;

        public const int TAG_HYPERLINK_MON_EQUIPE = 10;

        public const int TAG_HYPERLINK_MON_COACH = 100;

        /// <summary>
        /// Page keys are plain strings whose text does not always follow the constant's name. For
        /// example, TYPE_PAGE_MES_JOUEURS holds "joueurs_team" and TYPE_PAGE_DETAILS_JOUEUR holds
        /// "details_joueurs", so trace a page by its value rather than its name.
        /// </summary>
        public const string TYPE_PAGE_ACHIEVEMENTS = "achievements";

        public const string TYPE_PAGE_ACCUEIL = "accueil";

        public const string TYPE_PAGE_CALENDRIER_EQUIPE = "calendrier_equipe";

        public const string TYPE_PAGE_CALENDRIER_CHAMPIONNAT = "calendrier_championnat";

        public const string TYPE_PAGE_CHARGER = "charger";

        public const string TYPE_PAGE_CHOISIR_EQUIPE = "choisir_equipe";

        public const string TYPE_PAGE_CREER_EQUIPE = "creer_equipe";

        public const string TYPE_PAGE_NOUVELLE_PARTIE = "nouvelle_partie";

        public const string TYPE_PAGE_OPTIONS = "options";

        public const string TYPE_PAGE_CREDITS = "credits";

        public const string TYPE_PAGE_TUTORIELS = "tutoriels";

        public const string TYPE_PAGE_FICHE_COACH = "fiche_coach";

        public const string TYPE_PAGE_RECHERCHER_CLUB = "rechercher_club";

        public const string TYPE_PAGE_PALMARES_COACH = "palmares_coach";

        public const string TYPE_PAGE_RECOMPENSES_COACH = "recompenses_coach";

        public const string TYPE_PAGE_RECOMPENSES_COMPETITION = "recompenses_competition";

        public const string TYPE_PAGE_DRAFTS = "drafts_competition";

        public const string TYPE_PAGE_RECORDS_COMPETITION = "records_competition";

        public const string TYPE_PAGE_CONTRAT_ENVOYER_MELTANIA = "contrat_envoyer_meltania";

        public const string TYPE_PAGE_CONTRAT_ENVOYER_AUTRE = "contrat_envoyer_autre";
        /// <summary>
        /// The generic contract-sending key sits beside the two variant keys above it; all three
        /// are distinct strings.
        /// </summary>
        public const string TYPE_PAGE_CONTRAT_ENVOYER = "contrat_envoyer";

        public const string TYPE_PAGE_ENVOYER_OFFRE_ACHAT = "envoyer_offre_achat";
        public const string TYPE_PAGE_ENVOYER_OFFRE_PRET = "envoyer_offre_pret";
        public const string TYPE_PAGE_ENVOYER_TRANSFERT = "envoyer_transfert";

        public const string TYPE_PAGE_TRANSFERT = "page_transfert";

        public const string TYPE_PAGE_MESSAGERIE = "messagerie";

        public const string TYPE_PAGE_MELTANIA_ENVOYER_TRADE = "meltania_envoyer_trade";

        public const string TYPE_PAGE_MELTANIA_AJOUTER_CONDITION_TRADE = "ajouter_condition_trade";

        public const string TYPE_PAGE_MELTANIA_RESUME_DRAFT = "meltania_resume_draft";

        public const string TYPE_PAGE_COUPES = "coupes";
        public const string TYPE_PAGE_ENTRAINEMENT = "entrainement";
        public const string TYPE_PAGE_EQUIPE_CONTRATS = "contrats_equipe";
        public const string TYPE_PAGE_FINANCE = "finance";
        public const string TYPE_PAGE_MODIFIER_OBJECTIF = "modifier_objectif";
        public const string TYPE_PAGE_SATISFACTION = "satisfaction";
        public const string TYPE_PAGE_EQUIPE_SALLE = "equipe_salle";

        public const string TYPE_PAGE_SALLE_AFFLUENCES = "salle_affluences";

        public const string TYPE_PAGE_STAFF = "staff";

        public const string TYPE_PAGE_TACTIQUE_COMPOSITION = "tactique_comPosition";
        public const string TYPE_PAGE_TACTIQUES_EQUIPE = "tactiques_equipe";

        public const string TYPE_PAGE_GENERER_LOGO = "generer_logo_equipe";

        public const string TYPE_PAGE_SELECTIONNABLES = "selectionnables";

        public const string TYPE_PAGE_JOUEURS = "joueurs";

        public const string TYPE_PAGE_JOUEURS_AUTRE_EQUIPE = "joueurs_equipe";

        public const string TYPE_PAGE_PALMARES_EQUIPE = "palmares_equipe";

        public const string TYPE_PAGE_CLASSEMENTS_EQUIPE = "classements_equipe";

        public const string TYPE_PAGE_RECORDS_EQUIPE = "records_equipe";

        public const string TYPE_PAGE_CARRIERE_JOUEUR = "carriere_joueur";

        public const string TYPE_PAGE_COMPARAISON_JOUEURS = "comparaison_joueurs";

        public const string TYPE_PAGE_RECHERCHE_JOUEUR = "recherche_joueur";

        /// <summary>
        /// "joueurs_team" here differs from "joueurs_equipe" in TYPE_PAGE_JOUEURS_AUTRE_EQUIPE, so
        /// the two player lists have separate keys.
        /// </summary>
        public const string TYPE_PAGE_MES_JOUEURS = "joueurs_team";
        public const string TYPE_PAGE_MA_SELECTION = "my_selection";
        public const string TYPE_PAGE_PROSPECTS = "prospects";
        public const string TYPE_PAGE_OBSERVER = "observer_joueur";
        public const string TYPE_PAGE_SYSTEMES = "tactique_systemes";

        public const string TYPE_PAGE_DETAILS_JOUEUR = "details_joueurs";

        public const string TYPE_PAGE_APPELER_JOUEUR = "call_player";

        public const string TYPE_PAGE_INVITER_JOUEUR_VISITER_INFRASTRUCTURS = "invitation_visite_infrastructures";
        public const string TYPE_PAGE_RENDRE_VISITE_JOUEUR = "visit_player";

        public const string TYPE_PAGE_RECORDS_JOUEUR = "records_joueur";

        public const string TYPE_PAGE_STATISTIQUES_DETAILLEES = "statistiques_detaillees_joueur";

        /// <summary>
        /// The first two match keys have no "page_" prefix, while the match keys that follow carry
        /// one.
        /// </summary>
        public const string TYPE_PAGE_MATCH = "match";
        public const string TYPE_PAGE_MATCH_STATS = "match_stats";
        public const string TYPE_PAGE_MATCH_STATS_EQUIPE = "page_match_stats_equipe";

        public const string TYPE_PAGE_MATCH_LISTE_COMMENTAIRES = "page_match_liste_commentaires";
        public const string TYPE_PAGE_MATCH_COMPARAISON_STATS = "page_match_comparaison_stats";

        public const string TYPE_PAGE_MATCH_EVOLUTION_SCORE = "page_match_evolution_score";

        public const string TYPE_PAGE_MATCH_LOG_ACTIONS = "page_match_log_actions";

        public const string TYPE_PAGE_MATCH_TOPS = "page_match_tops";

        public const string TYPE_PAGE_MATCH_TACTIQUES_DEFENSIVES = "page_match_tactiques_defensives";

        public const string TYPE_PAGE_MATCH_TACTIQUES_OFFENSIVES = "page_match_tactiques_offensives";

        public const string TYPE_PAGE_MATCH_RESULTATS_AUTRES_MATCHS = "page_match_resultats_autres_matchs";

        public const string TYPE_PAGE_MATCH_CLASSEMENT_EN_DIRECT = "page_match_classement_en_direct";

        public const string TYPE_PAGE_MATCH_PROCHAIN_SYSTEME = "page_match_prochain_systeme";

        public const string TYPE_PAGE_MATCH_RECAPITULATIF = "page_match_recapitulatif";

        public const string TYPE_PAGE_MATCH_CHANGE_ROSTER = "page_match_change_roster";

        public const string TYPE_PAGE_MATCH_FORME = "page_match_forme";

        public const string TYPE_PAGE_MATCH_EFFECTIF = "page_match_effectif";

        public const string TYPE_PAGE_MODDING = "modding";


        #endregion

        #region Chemins des images

        /// <summary>
        /// Relative folder paths with no leading or trailing slash.
        /// </summary>
        public const string CHEMIN_IMAGE_RESSOURCE = "images/decor/logos";

        public const string CHEMIN_IMAGE_LOGO = "images/logos/Clubs";

        public const string CHEMIN_IMAGE_PHOTO_JOUEUR = "images/photos";

        public const string CHEMIN_BACKGROUND_RESSOURCE = "images/design/background";

        #endregion

        #region Crop picture

        /// <summary>
        /// Returns the padding for the first height tier reached, checked from the top down. For
        /// example, 1440 gives 25, exactly 1200 gives 23, 1080 gives 20, 1024 gives 18, 960 gives
        /// 16, and 720 or less gives 15. HEIGHT_3 plays no part here.
        /// </summary>
        public static double RechercherValeurPaddingEnFonctionDeLaResolution(double height_reso)
        {
            // The order of the tests matters: each test only applies once every larger tier has
            // failed, so moving one up would capture all greater heights.
            if (height_reso >= IHM_CONSTANTES.HEIGHT_EXTRA_BIG)
            {
                return 25;
            }
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_BIG)
            {
                return 23;
            }
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_NORMAL)
            {
                return 20;
            }
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_1)
            {
                return 18;
            }
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_2)
            {
                return 16;
            }
            else
            {
                return 15;
            }
        }

        #endregion

        #region Crop picture Small

        /// <summary>
        /// All three branches return 10, so the result is 10 for any height.
        /// </summary>
        public static double RechercherValeurPaddingSmallEnFonctionDeLaResolution(double height_reso)
        {
            if (height_reso >= IHM_CONSTANTES.HEIGHT_NORMAL)
            {
                return 10;
            }
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_1)
            {
                return 10;
            }
            else
            {
                return 10;
            }
        }

        #endregion

        #region Ecart par rapport aux controles

        /// <summary>
        /// Pour les panels (exemple panel avec slider objectif entraineur en haut de la page entrainement)
        /// </summary>
        /// <param name="height_reso"></param>
        /// <returns></returns>
        public static double RechercherValeurEcartControlesEnFonctionDeLaResolution(double height_reso)
        {
            // Tiers give 20 from 1400, 15 from 1200, and 10 for everything below 1200. For
            // example, 1080 gives 10 and 1300 gives 15.
            if (height_reso >= IHM_CONSTANTES.HEIGHT_EXTRA_BIG)
            {
                return 20;
            }
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_BIG)
            {
                return 15;
            }
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_NORMAL)
            {
                return 10;
            }
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_1)
            {
                return 10;
            }
            else
            {
                return 10;
            }
        }

        #endregion

        #region CornerRadius

        /// <summary>
        /// Panel corner radius drops one step per tier: 1080 gives 8, 1024 gives 7, 900 gives 6,
        /// and 768 gives 5.
        /// </summary>
        public static double RechercherValeurCornerRadiusEnFonctionDeLaResolution(double height_reso)
        {
            if (height_reso >= IHM_CONSTANTES.HEIGHT_NORMAL)
            {
                return 8;
            }
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_1)
            {
                return 7;
            }
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_2)
            {
                return 6;
            }
            else
            {
                return 5;
            }
        }

        /// <summary>
        /// At each tier the text box radius is two more than the panel radius from
        /// RechercherValeurCornerRadiusEnFonctionDeLaResolution: 10, 9, 8, then 7.
        /// </summary>
        public static double RechercherValeurCornerRadiusTextBoxEnFonctionDeLaResolution(double height_reso)
        {
            if (height_reso >= IHM_CONSTANTES.HEIGHT_NORMAL)
            {
                return 10;
            }
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_1)
            {
                return 9;
            }
            else if (height_reso >= IHM_CONSTANTES.HEIGHT_2)
            {
                return 8;
            }
            else
            {
                return 7;
            }
        }
        #endregion

        #region Largeur des blocs à gauche


        /// <summary>
        /// Uses width, not height, with fixed pixel thresholds. The 1700 and 1500 tiers both give
        /// 330. For example, 2000 gives 360, 1920 gives 330, 1366 gives 300, 1100 gives 250, and
        /// 1024 gives 230.
        /// </summary>
        public static double RechercherValeurLargeurBlocsGauche(double width)
        {

            // Exactly 2000 already counts as the top tier because the comparison is inclusive.
            if (width >= 2000)
            {
                return 360;
            }
            else if (width >= 1700)
            {
                return 330;
            }
            else if (width >= 1500)
            {
                return 330;
            }
            else if (width >= 1250)
            {
                return 300;
            }
            else if (width >= 1100)
            {
                return 250;
            }
            else
            {
                return 230;
            }
        }

        #endregion

        #region Marges

        /// <summary>
        /// Every branch returns 3, so the margin does not change with height.
        /// </summary>
        public static double RechercherValeurMarginVerySmallEnFonctionDeLaResolution(double height)
        {
            if (height >= IHM_CONSTANTES.HEIGHT_NORMAL)
            {
                return 3;
            }
            else if (height >= IHM_CONSTANTES.HEIGHT_1)
            {
                return 3;
            }
            else
            {
                return 3;
            }
        }

        #endregion

        #region Taille des logos

        /// <summary>
        /// The 1024 and 900 tiers both give 25. For example, 1080 gives 28, 960 gives 25, and 800
        /// gives 22.
        /// </summary>
        public static double RechercherTailleDesLogosMaxEnFonctionDeLaResolution(double height)
        {
            if (height >= IHM_CONSTANTES.HEIGHT_NORMAL)
            {
                return 28;
            }
            else if (height >= IHM_CONSTANTES.HEIGHT_1)
            {
                return 25;
            }
            else if (height >= IHM_CONSTANTES.HEIGHT_2)
            {
                return 25;
            }
            else
            {
                return 22;
            }
        }

        #endregion

        #region Taille des boutons

        /// <summary>
        /// Button width comes from fixed width thresholds, and the 1700 and 1500 tiers share 150.
        /// For example, 2400 gives 200, 2100 gives 175, 1920 gives 150, 1280 gives 140, 1100 gives
        /// 130, and 1000 gives 115.
        /// </summary>
        public static double RechercherLargeurDesBoutonsEnFonctionDeLaResolution(double width)
        {
            if (width >= 2300)
            {//3840
                return 200;
            }
            else if (width >= 2000)
            {
                return 175;
            }
            else if (width >= 1700)
            {//2560
                return 150;
            }
            else if (width >= 1500)
            {//1920
                return 150;
            }
            else if (width >= 1250)
            {//1600
                return 140;
            }
            else if (width >= 1100)
            {//1400
                return 130;
            }
            else
            {//1280
                return 115;
            }
        }

        #endregion

        #region Taille des ComboBox

        /// <summary>
        /// Uses the same width thresholds as the button method but wider values. For example, 1920
        /// gives 200, 1280 gives 180, exactly 1100 gives 170, and 1024 gives 160.
        /// </summary>
        public static double RechercherLargeurDesComboBoxEnFonctionDeLaResolution(double width)
        {
            if (width >= 2300)
            {//3840
                return 240;
            }
            else if (width >= 2000)
            {
                return 220;
            }
            else if (width >= 1700)
            {//2560
                return 200;
            }
            else if (width >= 1500)
            {//1920
                return 200;
            }
            else if (width >= 1250)
            {//1600
                return 180;
            }
            else if (width >= 1100)
            {//1400
                return 170;
            }
            else
            {//1280
                return 160;
            }
        }

        /// <summary>
        /// This variant has no 1100 tier, so anything under 1250 falls straight to 100. For
        /// example, 1300 gives 125 and 1200 gives 100.
        /// </summary>
        public static double RechercherLargeurDesComboBoxSmallEnFonctionDeLaResolution(double width)
        {
            if (width >= 2300)
            {//3840
                return 200;
            }
            else if (width >= 2000)
            {
                return 175;
            }
            else if (width >= 1700)
            {//2560
                return 150;
            }
            else if (width >= 1500)
            {//1920
                return 150;
            }
            else if (width >= 1250)
            {//1600
                return 125;
            }
            else
            {//1280
                return 100;
            }
        }


        #endregion

        /// <summary>
        /// English and Turkish get the colon with a single trailing space; French and Spanish also
        /// get a space before it. Any other language falls back to the English form.
        /// </summary>
        public static string GetColon(CultureInfo localization)
        {
            // Matching on the two-letter language means regional cultures such as fr-CA or en-GB
            // share their language's rule.
            switch (localization.TwoLetterISOLanguageName)
            {
                case "en":
                case "tr":
                    return ": ";
                case "fr":
                case "es":
                    return " : ";
            }
            return ": ";
        }

        /// <summary>
        /// Codes for showing statistics as averages or as running totals.
        /// </summary>
        public const byte TYPE_AFFICHAGE_STATISTIQUES_MOYENNES = 0;

        public const byte TYPE_AFFICHAGE_STATISTIQUES_CUMULEES = 1;

        /// <summary>
        /// Returns only the suffix, without the number; an unsupported language gets an empty
        /// suffix, so a caller that prefixes the number shows just the digits.
        /// </summary>
        public static string GetOrdinalNumber(int number, byte subject, CultureInfo localization)
        {
            // Regional cultures map to their base language here too, so es-MX uses the Spanish
            // helper.
            switch (localization.TwoLetterISOLanguageName)
            {
                case "en":
                    return GetOrdinalNumberEnglish(number, subject);
                case "fr":
                    return GetOrdinalNumberFrench(number, subject);
                case "es":
                    return GetOrdinalNumberSpanish(number, subject);
                case "tr":
                    return GetOrdinalNumberTurkish(number, subject);
            }
            // Reached for any language without a helper.
            return string.Empty;
        }

        /// <summary>
        /// Subject codes select grammatical gender and number. Only the French and Spanish helpers
        /// read them; the English and Turkish helpers ignore them.
        /// </summary>
        public const byte TYPE_SUJET_MASCULIN_SINGULIER = 0;
        public const byte TYPE_SUJET_MASCULIN_PLURIEL = 1;
        public const byte TYPE_SUJET_FEMININ_SINGULIER = 2;
        public const byte TYPE_SUJET_FEMININ_PLURIEL = 3;

        /// <summary>
        /// Replaces markers of the form #ordinal followed by an index and a two-letter type (FS,
        /// FP, MS or MP) with the number plus its localized suffix. For example, "Finished
        /// #ordinal1MS." with number 3 in English becomes "Finished 3rd.". The default
        /// indexToReplace of 255 replaces every marker; any other value replaces only markers whose
        /// index matches. Text without markers is returned unchanged.
        /// </summary>
        public static string ReplaceOrdinalNumber(string text, int number, CultureInfo localization, int indexToReplace = 255)
        {
            string result = text;
            // Splitting on punctuation as well as spaces keeps a trailing period or comma out of
            // the token, so "#ordinal1MS," still yields "#ordinal1MS".
            char[] delimiterChars = { ' ', '.', ',', ';', '!', '?', ':' };

            // RemoveEmptyEntries drops the empty pieces that adjacent delimiters such as ". "
            // would otherwise produce.
            var splitString = text.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);


            string ordinalType = String.Empty;
            string ordinalIndex = String.Empty;

            for (int i =0; i< splitString.Length; i++)
            {
                // The prefix test ignores case, so "#Ordinal2FS" is also treated as a marker.
                if (splitString[i].StartsWith("#ordinal", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The type is always the token's last two characters.
                    ordinalType = splitString[i].Substring(splitString[i].Length -2);
                    // The index is whatever lies between the prefix and the type. For example,
                    // "#ordinal12FP" gives "12", and "#ordinalMS" gives an empty string. A token
                    // of exactly "#ordinal" leaves a negative length, so this Substring throws.
                    ordinalIndex = splitString[i].Substring("#ordinal".Length, splitString[i].Length - "#ordinal".Length - 2);

                    // With the default 255 the || short-circuits and int.Parse is skipped. Any
                    // other value parses the index, so an empty or non-numeric index then throws
                    // FormatException.
                    if (indexToReplace == 255 || indexToReplace == int.Parse(ordinalIndex))
                    {
                        // Type matching here is case-sensitive, unlike the prefix test, so a token
                        // ending in "ms" matches no case and stays in the text unchanged.
                        switch (ordinalType)
                        {
                            case "FS":
                                // Replace acts on the whole text, so a marker written twice is
                                // replaced in one pass, and later loop iterations find nothing
                                // left to replace.
                                result = result.Replace(splitString[i], number.ToString() + IHM_CONSTANTES.GetOrdinalNumber(number, IHM_CONSTANTES.TYPE_SUJET_FEMININ_SINGULIER, localization));
                                break;
                            case "FP":
                                result = result.Replace(splitString[i], number.ToString() + IHM_CONSTANTES.GetOrdinalNumber(number, IHM_CONSTANTES.TYPE_SUJET_FEMININ_PLURIEL, localization));
                                break;
                            case "MS":
                                result = result.Replace(splitString[i], number.ToString() + IHM_CONSTANTES.GetOrdinalNumber(number, IHM_CONSTANTES.TYPE_SUJET_MASCULIN_SINGULIER, localization));
                                break;
                            case "MP":
                                result = result.Replace(splitString[i], number.ToString() + IHM_CONSTANTES.GetOrdinalNumber(number, IHM_CONSTANTES.TYPE_SUJET_MASCULIN_PLURIEL, localization));
                                break;
                        }
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Only 1 changes with gender: feminine singular gets "ère", while masculine and both
        /// plural subjects get "er". Every other number, including 0, gets "ème", so 2 becomes
        /// "2ème".
        /// </summary>
        private static string GetOrdinalNumberFrench(int number, byte subject)
        {
            if (number == 1)
            {
                switch (subject)
                {
                    case TYPE_SUJET_MASCULIN_SINGULIER:
                        return "er";
                    case TYPE_SUJET_FEMININ_SINGULIER:
                        return "ère";
                    default:
                        return "er";
                }
            }
            else
            {
                return "ème";
            }
        }

        /// <summary>
        /// The number is ignored and only gender matters: masculine gives ".º" and feminine gives
        /// ".ª". For example, 1 with FS becomes "1.ª".
        /// </summary>
        private static string GetOrdinalNumberSpanish(int number, byte subject)
        {
            switch (subject)
            {
                case TYPE_SUJET_MASCULIN_SINGULIER:
                    return ".º";
                case TYPE_SUJET_MASCULIN_PLURIEL:
                    return ".º";
                case TYPE_SUJET_FEMININ_SINGULIER:
                    return ".ª";
                case TYPE_SUJET_FEMININ_PLURIEL:
                    return ".ª";
                default:
                    return ".º";
            }
        }

        /// <summary>
        /// Returns "." for every number and subject, so 3 becomes "3.".
        /// </summary>
        private static string GetOrdinalNumberTurkish(int number, byte subject)
        {
            return ".";
        }

        /// <summary>
        /// Picks the English suffix from the last two digits. For example, 23 has tens digit 2 and
        /// last digit 3, so it gets "rd". For 112, floor(11.2) is 11, and 11 % 10 is 1, so the
        /// teens rule gives "th". Every negative number and 0 end up with "th".
        /// </summary>
        private static string GetOrdinalNumberEnglish(int number, byte subject)
        {
            string result = string.Empty;

            // In C#, % keeps the sign of the dividend, so a negative number gives a last digit of
            // 0 or less and reaches the default case.
            int tmp = number % 10;

            // The tens digit equals 1 for 10 to 19, 110 to 119 and so on, which forces "th" for
            // 11th, 12th and 13th. Casting to decimal before dividing keeps the division exact so
            // the floor can be taken.
            if ((int)Math.Floor((decimal)number / 10) % 10 == 1)
                result = "th";
            else
            {
                switch (tmp)
                {
                    case 1:
                        result = "st";
                        break;
                    case 2:
                        result = "nd";
                        break;
                    case 3:
                        result = "rd";
                        break;
                    default:
                        result = "th";
                        break;
                }
            }

            return result;
        }
    }
}
