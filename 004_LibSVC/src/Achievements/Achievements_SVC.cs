/*
 * Turns stored achievement records into localized display text and badge/flag image paths, and
 * records newly earned achievements. For display, the achievement key carries a numeric suffix: a
 * championship id, cup country id, season number or win count. Private helpers parse that suffix,
 * resolve it against the initial database where needed, and fill a localized template. For
 * awarding, the trophy and end-of-match methods build keys and route each one through
 * AjouterAchievment, which reports to Steam and then to the online standings. The class shares no
 * state beyond the constant class name, and most methods log exceptions through
 * Monitoring.Exception instead of rethrowing them.
 */
using LibTRANSVERSE.Helper;
using LibMETIER.Achievements;
using LibDAO.Achievements;
using LibLOCA;
using LibCONSTANTES.Achievements;
using LibMETIER.Competitions;
using LibDAO.Competitions;
using LibMETIER.Geographie;
using LibDAO.Geographie;
using LibMETIER.Matchs.Joue;
using LibSVC.Online;
using LibSVC.Steam;
using LibSVC.Geographie;
using LibSVC.Competitions;
using System.Collections.Generic;
using System;

namespace LibSVC.Achievements {
    
    public class Achievements_SVC {
        
        /// <summary>
        /// Used as the prefix of every Monitoring.Exception message in this class, followed by the
        /// name of the current method.
        /// </summary>
        public const System.String nomClasse = "Achievements_SVC";

        /// <summary>
        /// Direct pass-through to the DAO. This method adds no filtering or error handling of its
        /// own.
        /// </summary>
        public static List<LibMETIER.Achievements.Achievement> RechercherTousLesAchievements() {
            return Achievements_DAO.RechercherTousLesAchievements();
        }

        /*
		 * 
		 * METHODES
		 * 
		 */

        public static System.String GetNomDeLAchievement(System.String key)
        {
            // An unknown key makes the DAO lookup return null, and the method then returns an
            // empty string instead of a name.
            LibMETIER.Achievements.Achievement a = LibDAO.Achievements.Achievements_DAO.RechercherAchievementDepuisLaCle(key);
            if (a != null)
            {
                // Keeps only the title (element 0) of the name/description pair and discards the
                // description.
                return GetNomDeLAchievement(a)[0];
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns a two-element array holding the name and then the description. Both start empty,
        /// so an unlisted TypeAchievement returns ["", ""]. An exception is logged and the partly
        /// filled array is still returned; for example, a null achievement gives ["", ""].
        /// </summary>
        public static System.String[] GetNomDeLAchievement(LibMETIER.Achievements.Achievement achevement)
        {
            System.String[] s = { "", "" };
            try
            {
                int i = achevement.TypeAchievement;
                switch (i)
                {
                    case 0:
                        // Type 0 is a plain resource lookup. The constants helper derives the
                        // resource key from Cle, with true asking for the name key and false for
                        // the description key.
                        s[0] = Localisation.GetStringFromResources(Achievements_CONSTANTES.GetClePourLaLocalisation(achevement.Cle, true));
                        s[1] = Localisation.GetStringFromResources(Achievements_CONSTANTES.GetClePourLaLocalisation(achevement.Cle, false));
                        break;
                    case 1:
                        s[0] = GetDescriptionDeLAchievementChampionnat(achevement.Cle, true);
                        s[1] = GetDescriptionDeLAchievementChampionnat(achevement.Cle, false);
                        break;
                    case 2:
                        s[0] = GetNomDeLAchievementCoupe(achevement.Cle, true);
                        s[1] = GetNomDeLAchievementCoupe(achevement.Cle, false);
                        break;
                    case 3:
                        s[0] = GetNomDeLAchievementSaison(achevement.Cle, true);
                        s[1] = GetNomDeLAchievementSaison(achevement.Cle, false);
                        break;
                    // Type 5 mixes sources: the name comes from resources, but the description
                    // comes from the season builder. That builder yields text only for SAISON_ or
                    // CHAMPIONNAT_VICTOIRES_ keys and returns an empty string otherwise.
                    case 5:
                        s[0] = Localisation.GetStringFromResources(Achievements_CONSTANTES.GetClePourLaLocalisation(achevement.Cle, true));
                        s[1] = GetNomDeLAchievementSaison(achevement.Cle, false);
                        break;
                    case 4:
                        s[0] = Localisation.GetStringFromResources(Achievements_CONSTANTES.GetClePourLaLocalisation(achevement.Cle, true));
                        s[1] = Localisation.GetStringFromResources(Achievements_CONSTANTES.GetClePourLaLocalisation(achevement.Cle, false));
                        break;
                }
            }
            catch (System.Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return s;
        }

        /// <summary>
        /// The nom flag picks the title template (true) or the description template (false), and
        /// #c1 is replaced by the competition name. The result stays empty when the key does not
        /// resolve to a championship.
        /// </summary>
        private static System.String GetDescriptionDeLAchievementChampionnat(System.String key, System.Boolean nom)
        {
            System.String s = "";
            LibMETIER.Competitions.Competition c = GetCompetitionFromAchievement(key);
            if (c != null)
            {
                if (nom)
                {
                    s = Localisation.GetStringFromResources("ACHIEVEMENT_NAME_VICTOIRE_CHAMP").Replace("#c1", c.NomCompetition);
                }
                else
                {
                    s = Localisation.GetStringFromResources("ACHIEVEMENT_VICTOIRE_CHAMP").Replace("#c1", c.NomCompetition);
                }
            }
            return s;
        }

        private static System.String GetNomDeLAchievementSaison(System.String key, System.Boolean nom)
        {
            System.String s = "";
            // The strict length test guarantees at least one character after the prefix before
            // Substring runs. A non-numeric suffix makes Convert.ToInt32 throw, and
            // GetNomDeLAchievement(Achievement) catches and logs that.
            if (key.Length > "SAISON_".Length && key.Substring(0, "SAISON_".Length) == "SAISON_")
            {
                int saison = System.Convert.ToInt32(key.Substring("SAISON_".Length, key.Length - "SAISON_".Length));
                // Season 1 has its own resources with no placeholder. For example, "SAISON_3"
                // parses to 3 and fills #nb in the _SAISON_X template.
                if (saison == 1)
                {
                    if (nom)
                    {
                        s = Localisation.GetStringFromResources("ACHIEVEMENT_NAME_SAISON_1");
                    }
                    else
                    {
                        s = Localisation.GetStringFromResources("ACHIEVEMENT_SAISON_1");
                    }
                }
                else
                {
                    if (nom)
                    {
                        s = Localisation.GetStringFromResources("ACHIEVEMENT_NAME_SAISON_X").Replace("#nb", "" + saison);
                    }
                    else
                    {
                        s = Localisation.GetStringFromResources("ACHIEVEMENT_SAISON_X").Replace("#nb", "" + saison);
                    }
                }

            }
            else if (key.Length > "CHAMPIONNAT_VICTOIRES_".Length && key.Substring(0, "CHAMPIONNAT_VICTOIRES_".Length) == "CHAMPIONNAT_VICTOIRES_")
            {
                // For example, "CHAMPIONNAT_VICTOIRES_5" gives nb = 5, which replaces #nb in the
                // XCHAMPIONSHIPS template.
                int nb = System.Convert.ToInt32(key.Substring("CHAMPIONNAT_VICTOIRES_".Length, key.Length - "CHAMPIONNAT_VICTOIRES_".Length));
                if (nom)
                {
                    s = Localisation.GetStringFromResources("ACHIEVEMENT_NAME_XCHAMPIONSHIPS").Replace("#nb", "" + nb);
                }
                else
                {
                    s = Localisation.GetStringFromResources("ACHIEVEMENT_XCHAMPIONSHIPS").Replace("#nb", "" + nb);
                }
            }
            // Any key that matches neither prefix returns an empty string.
            return s;
        }

        /// <summary>
        /// Unlike the championship text, the country name is appended in parentheses after the
        /// resource string instead of replacing a placeholder.
        /// </summary>
        private static System.String GetNomDeLAchievementCoupe(System.String key, System.Boolean nom)
        {
            System.String s = "";
            LibMETIER.Geographie.Pays p = GetPaysFromAchievementCoupe(key);
            if (p != null)
            {
                if (nom)
                {
                    s = Localisation.GetStringFromResources("ACHIEVEMENT_NAME_VICTOIRE_COUPE") + " (" + p.NomPays + ")";
                }
                else
                {
                    s = Localisation.GetStringFromResources("ACHIEVEMENT_VICTOIRE_COUPE") + " (" + p.NomPays + ")";
                }
            }
            return s;
        }

        /// <summary>
        /// For example, "VICTOIRE_COUPE_12" parses to idPays = 12 and is looked up in the initial
        /// database. A zero or negative id skips the lookup and returns null, as does a key without
        /// this prefix.
        /// </summary>
        private static LibMETIER.Geographie.Pays GetPaysFromAchievementCoupe(System.String key)
        {
            LibMETIER.Geographie.Pays p = null;
            if (key.Length > "VICTOIRE_COUPE_".Length && key.Substring(0, "VICTOIRE_COUPE_".Length) == "VICTOIRE_COUPE_")
            {
                int idPays = System.Convert.ToInt32(key.Substring("VICTOIRE_COUPE_".Length, key.Length - "VICTOIRE_COUPE_".Length));
                if (idPays > 0)
                {
                    p = Pays_DAO.RechercherPaysParIdDansLaBDDInitiale(idPays);
                }
            }
            return p;
        }

        /// <summary>
        /// Parses keys such as "VICTOIRE_CHAMP_7" to id 7, which is the form built by
        /// AjouterAchievmentNouveauTrophe for first place. A "SECOND_CHAMP_7" key does not match
        /// the prefix and yields null.
        /// </summary>
        private static LibMETIER.Competitions.Competition GetCompetitionFromAchievement(System.String key)
        {
            LibMETIER.Competitions.Competition c = null;
            if (key.Length > "VICTOIRE_CHAMP_".Length && key.Substring(0, "VICTOIRE_CHAMP_".Length) == "VICTOIRE_CHAMP_")
            {
                int idChamp = System.Convert.ToInt32(key.Substring("VICTOIRE_CHAMP_".Length, key.Length - "VICTOIRE_CHAMP_".Length));
                if (idChamp > 0)
                {
                    c = Championnats_DAO.RechercherChampionnatParIdDansLaBDDInitiale(idChamp);
                }
            }
            return c;
        }

        /// <summary>
        /// Returns the badge path first and the flag path second, with an empty flag when none
        /// applies. The switch reads TypeIcone, a separate field from the TypeAchievement used for
        /// names, and any unlisted value leaves both paths empty.
        /// </summary>
        public static System.Tuple<System.String, System.String> GetSourcesImageFromAchievement(LibMETIER.Achievements.Achievement achievement)
        {
            System.String cheminBadge = "";
            System.String cheminFlag = "";
            switch (achievement.TypeIcone)
            {
                case 1:
                case 5:
                    // A generic badge is set first so the path is not empty when the key does not
                    // resolve. It is replaced by the competition-specific icon when it does.
                    cheminBadge = Competitions_SVC.RechercherIconeTypeCompetition(0, 0, 0);
                    LibMETIER.Competitions.Competition c = GetCompetitionFromAchievement(achievement.Cle);
                    if (c != null)
                    {
                        // A flag is looked up only for a championship with a positive country id,
                        // and the country returned by the lookup is dereferenced without a null
                        // check.
                        if(c.ChampionnatPays > 0)
                        {
                            cheminFlag = Pays_SVC.GetDrapeauLink(Pays_DAO.RechercherPaysParIdDansLaBDDInitiale(c.ChampionnatPays).Abrev);
                        }
                        cheminBadge = Competitions_SVC.RechercherIconeTypeCompetition(c.Id, c.TypeCompetition, c.ChampionnatPays);
                    }
                    break;
                case 2:
                    LibMETIER.Geographie.Pays p = GetPaysFromAchievementCoupe(achievement.Cle);
                    if (p != null)
                    {
                        cheminFlag = Pays_SVC.GetDrapeauLink(p.Abrev);
                    }
                    // The badge call runs whether or not the country resolved; an unresolved
                    // country passes 0 as the country id.
                    cheminBadge = Competitions_SVC.RechercherIconeTypeCompetition(0, 50, p != null ? p.Id : 0);
                    break;
                case 0:
                    // The fixed badges are image files resolved relative to the folder of the
                    // executing assembly.
                    cheminBadge = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "/images/decor/achievements/achievement_0.png";
                    break;
                case 3:
                    cheminBadge = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "/images/decor/achievements/achievement_3.png";
                    break;
                case 4:
                    cheminBadge = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "/images/decor/achievements/achievement_4.png";
                    break;
                case 6:
                    cheminBadge = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "/images/decor/achievements/achievement_5.png";
                    break;
                case 7:
                    cheminBadge = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "/images/decor/achievements/achievement_7.png";
                    break;
            }
            return new Tuple<string, string>(cheminBadge, cheminFlag);
        }


        /// <summary>
        /// Steam is notified before the online standings. Both calls share one try block, so if the
        /// Steam call throws, the standings call is skipped and only the error is logged.
        /// </summary>
        public static void AjouterAchievment(System.String key)
        {
            try
            {
                Steam_SVC.AjouterAchievment(key);
                OnlineStandings_SVC.AjouterUnSucces(true, key);
            }
            catch (System.Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Position 1 gives the "VICTOIRE" prefix and position 2 gives "SECOND"; any other position
        /// keeps the initial "VICTOIRE". For example, id_championnat 7 with position 2 gives
        /// "SECOND_CHAMP_7". First place also awards the generic VICTOIRE_CHAMPIONNAT.
        /// </summary>
        public static void AjouterAchievmentNouveauTrophe(System.Int32 id_championnat, System.Int32 position, System.Int32 pays_id, System.Int32 sexe)
        {
            try
            {
                System.String key = "VICTOIRE";
                if(position == 1)
                {
                    key = "VICTOIRE";
                }
                else if (position == 2)
                {
                    key = "SECOND";
                }
                System.String key_type = "";
                System.String key_info = "";
                key_type = "CHAMP";
                key_info = id_championnat.ToString();
                AjouterAchievment(key + "_" + key_type + "_" + key_info);
                if (position == 1)
                {
                    AjouterAchievment("VICTOIRE_CHAMPIONNAT");
                }
            }
            catch (System.Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

        }

        public static void AjouterAchievementFinDematch(MatchJoue Parent)
        {
            try
            {
                // Nothing is awarded when UserId is 10 or the match state is 50 or 51.
                if (Parent.UserId != 10 && Parent.EtatDuMatch != 50 && Parent.EtatDuMatch != 51)
                {
                    // By default the user's points are the home points; when UserId is 1 the sides
                    // are swapped so the user is read as the away team.
                    int pointsUser = Parent.Score.GetPointsHome(); 
                    int pointsOpposant = Parent.Score.GetPointsAway();
                    if(Parent.UserId == 1)
                    {
                        pointsUser = Parent.Score.GetPointsAway();
                        pointsOpposant = Parent.Score.GetPointsHome();
                    }
                    // Draws and losses award nothing, since only a strictly higher user score
                    // enters this branch.
                    if (pointsUser > pointsOpposant)
                    {
                        AjouterAchievment("VICTOIRE_MATCH");
                        // The margin tiers are checked independently, so a large win earns several
                        // achievements. A 35–3 win (margin 32) earns both VICTOIRE_30PTS and
                        // VICTOIRE_20PTS. A 21–20 win (margin 1) earns VICTOIRE_1PT. A margin from
                        // 2 to 20 earns only VICTOIRE_MATCH, and a margin of exactly 30 earns
                        // VICTOIRE_20PTS but not VICTOIRE_30PTS.
                        if (pointsUser - pointsOpposant > 30)
                        {
                            AjouterAchievment("VICTOIRE_30PTS");
                        }
                        if (pointsUser - pointsOpposant > 20)
                        {
                            AjouterAchievment("VICTOIRE_20PTS");
                        }
                        else if (pointsUser - pointsOpposant < 2)
                        {
                            AjouterAchievment("VICTOIRE_1PT");
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Can be called repeatedly without harm: the folder is created only if missing, and the
        /// bundled file is copied only when the destination does not exist, so an existing local
        /// file is never overwritten.
        /// </summary>
        public static void CreerLesAchievementsEnLocal()
        {
            try
            {
                if (!System.IO.Directory.Exists(Achievements_CONSTANTES.GetDossierAchievements()))
                {
                    System.IO.Directory.CreateDirectory(Achievements_CONSTANTES.GetDossierAchievements());
                }
                if (!System.IO.File.Exists(Achievements_CONSTANTES.GetLienAchievements()))
                {
                    // The source success.db ships in the game's databases folder
                    System.IO.File.Copy(System.IO.Path.Combine(LibBDD.Connexion_Bdd.FOLDER_LOCAL_DATABASE, Achievements_CONSTANTES.FICHIER_ACHIEVEMENTS), Achievements_CONSTANTES.GetLienAchievements());
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
