using LibCONSTANTES.Geographie;
using LibDAO.Equipes.Nationales;
using LibDAO.Geographie;
using LibMEMOIRE.Geographie;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Evenements;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using System;
using System.Collections.Generic;
using System.Linq;
using LibLOCA;
using LibMETIER.Coachs;
using LibMETIER.Humains;
using LibTRANSVERSE.Helper;

namespace LibSVC.Geographie
{
    /// <summary>
    /// Language lookups and language progress for players and coaches.
    /// </summary>
    public class Langues_SVC
    {
        #region Constantes

        private const string nomClasse = "Langues_SVC";

        #endregion

        /// <summary>
        /// Permet de rechercher une langue grâce à son ID
        /// </summary>
        /// <param name="id_langue"></param>
        /// <returns></returns>
        public static Langue RechercherLangueParId(int id_langue)
        {
            Langue s_langue = null;

            try
            {
                var i = 0;
                while (i < Langues_Memoire.ListeLangues.Count && s_langue == null)
                {
                    if (Langues_Memoire.ListeLangues[i].Id == id_langue)
                    {
                        s_langue = Langues_Memoire.ListeLangues[i];
                    }
                    i++;
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLangueParId"));
            }

            return s_langue;
        }

        /// <summary>
        /// Permet de rechercher toutes les langues existantes dans le jeu
        /// </summary>
        /// <returns></returns>
        public static List<Langue> RechercherToutesLesLangues()
        {
            // Returns a copy, so callers can change the list without touching the in-memory list.
            return new List<Langue>(Langues_Memoire.ListeLangues);
        }

        /// <summary>
        /// Permet de rechercher toutes les langues parlées par les joueurs
        /// </summary>
        /// <returns></returns>
        public static List<LibMETIER.Geographie.LangueDeLHumain> RechercherToutesLesLanguesParleesParLesJoueurs()
        {
            return LibDAO.Geographie.Langues_DAO.RechercherToutesLesLanguesParleesParLesJoueurs();
        }

        /// <summary>
        /// Permet de rechercher une langue au hasard parmis celles 100% maitrisé d'un pays précis
        /// </summary>
        /// <param name="pays"></param>
        /// <returns></returns>
        public static int RechercherLangueId100RandomDuPays(LibMETIER.Geographie.Pays pays)
        {
            int langueId = 0;
            // Only languages spoken by 100% of the country are candidates; 0 is returned when
            // there is none.
            List<LangueDuPays> languesParlees = pays.LanguesParlees.Where(u => u.Pourcentage == 100).ToList();

            if (languesParlees.Count > 0)
            { 
                // The upper bound is exclusive here, so every candidate can be drawn.
                langueId = languesParlees[LibMEMOIRE.Partie.Partie_Memoire.random.Next(0, languesParlees.Count)].IdLangue;
            }

            return langueId;
        }

        /// <summary>
        /// Permet de recherche le niveau de maitrise de la langue donnée par un langue d'un humain
        /// </summary>
        /// <param name="langue"></param>
        /// <returns></returns>
        public static string RechercherLeNiveauDeMaitriseDeLaLangue(LibMETIER.Geographie.LangueDeLHumain langue)
        {
            string languageLevel = string.Empty;

            // Thresholds: 95 and above shows no mention (native), 70 to 94 shows fluent, 30 to 69
            // shows elementary; below 30 also gives an empty string.
            if (langue.Apprentissage >= 95)
            {
                languageLevel = ""; // Langue maternelle, pas de mention
            }
            else if (langue.Apprentissage >= 70)
            {
                languageLevel = Localisation.GetStringFromResources("LANGUE_MAITRISE_COURANT");
            }
            else if (langue.Apprentissage >= 30)
            {
                languageLevel = Localisation.GetStringFromResources("LANGUE_MAITRISE_ELEMENTAIRE");
            }

            return languageLevel;
        }

        /// <summary>
        /// Permet la persitance en BDD d'une LangueDeLHumain
        /// </summary>
        /// <param name="langue"></param>
        /// <param name="joueur"></param>
        public static void PersisterLangue(LibMETIER.Geographie.LangueDeLHumain langue, LibMETIER.Joueurs.Joueur joueur)
        {
            // An Id of 0 means a new language, which is also added to the person's in-memory list
            // before it is saved; existing languages are only written to the database.
            if (langue.Id == 0) // Serveur ajout dans la liste en mémoire dans le cas d'une ajout simple (Pas de Pacth_SVC qui le fait Déjà)
            {
                joueur.EtatCivil.LanguesParlees.Add(langue);
            }
            LibDAO.Geographie.Langues_DAO.PersisterLangue(langue);
        }

        /// <summary>
        /// Permet la persitance en BDD d'une LangueDeLHumain
        /// </summary>
        /// <param name="langue"></param>
        /// <param name="coach"></param>
        public static void PersisterLangue(LibMETIER.Geographie.LangueDeLHumain langue, LibMETIER.Coachs.Coach coach)
        {
            if (langue.Id == 0) // Serveur ajout dans la liste en mémoire dans le cas d'une ajout simple (Pas de Pacth_SVC qui le fait Déjà)
            {
                coach.LanguesParlees.Add(langue);
            }
            LibDAO.Geographie.Langues_DAO.PersisterLangue(langue);
        }

        /// <summary>
        /// Permet de faire progresser les langues d'un joueur.
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="id_langue"></param>
        /// <param name="moral_du_joueur"></param>
        public static void FaireProgresserLesLanguesDUnJoueur(Joueur joueur, int id_langue, double moral_du_joueur, int nombre_entrainement = 1)
        {
            try
            {
                // Passing true presumably creates the language if it is missing; the result is
                // used without a null check.
                LangueDeLHumain langueDeLHumain = joueur.EtatCivil.RechercherLaLangueParleeParLeJoueur(id_langue, true);

                // Each training session applies one progression step, so nombre_entrainement 3
                // applies three steps with the same morale.
                for (var i = 0; i < nombre_entrainement; i++)
                {
                    langueDeLHumain.ProgressionDeLaLangue(moral_du_joueur);
                }

                PersisterLangue(langueDeLHumain, joueur);
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireProgresserLesLanguesDUnJoueur"));
            }
        }

        /// <summary>
        /// Permet de faire progresser les langues d'un coach.
        /// </summary>
        /// <param name="coach"></param>
        /// <param name="id_langue"></param>
        /// <param name="moral_du_coach"></param>
        public static void FaireProgresserLesLanguesDUnCoach(Coach coach, int id_langue, double moral_du_coach, int nombre_entrainement = 1)
        {
            try
            {
                LangueDeLHumain languesDuCoach = coach.RechercherLaLangueParleeParLaPersonne(id_langue, true);

                for (var i = 0; i < nombre_entrainement; i++)
                {
                    languesDuCoach.ProgressionDeLaLangue(moral_du_coach);
                }

                PersisterLangue(languesDuCoach, coach);
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireProgresserLesLanguesDUnCoach"));
            }
        }

        /// <summary>
        /// Permet d'ajouter les langues du pays d'origine du coach lors de la création du coach.
        /// </summary>
        /// <param name="coach_a_ajouter"></param>
        public static void AjouterLesLanguesDuCoachCreationPartie(Coach coach_a_ajouter)
        {
            // Native-country and second-nationality languages are added at 100; English is added
            // at 70 only if neither country lists it.
            try
            {
                // Pour savoir si l'anglais va être pris en compte.
                bool ajouter_anglais = false;
                List<int> ids_langues_ajoutees = new List<int>();
                if (coach_a_ajouter.NationaliteId > 0)
                {
                    LibMETIER.Geographie.Pays pays_natal = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(coach_a_ajouter.NationaliteId);

                    // A null native country throws and is logged, and no English is added in that
                    // case.
                    for (var i = 0; i < pays_natal.LanguesParlees.Count; i++)
                    {
                        LangueDuCoach langueDuCoach = new LangueDuCoach(coach_a_ajouter.IdCoach, pays_natal.LanguesParlees[i].IdLangue, 100);
                        ids_langues_ajoutees.Add(pays_natal.LanguesParlees[i].IdLangue);
                        PersisterLangue(langueDuCoach, coach_a_ajouter);

                        if (ajouter_anglais == false)
                        {
                            ajouter_anglais = langueDuCoach.IdLangue == Langues_CONSTANTES.LANGUE_ANGLAIS;
                        }
                    }
                }

                if (coach_a_ajouter.NationaliteBisId > 0)
                {
                    LibMETIER.Geographie.Pays pays_bis = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(coach_a_ajouter.NationaliteBisId);

                    for (var i = 0; i < pays_bis.LanguesParlees.Count; i++)
                    {
                        // A language shared by both nationalities is only added once.
                        if (ids_langues_ajoutees.Contains(pays_bis.LanguesParlees[i].IdLangue))
                        {
                            continue;
                        }
                        LangueDuCoach langueDuCoach = new LangueDuCoach(coach_a_ajouter.IdCoach, pays_bis.LanguesParlees[i].IdLangue, 100);
                        PersisterLangue(langueDuCoach, coach_a_ajouter);

                        if (ajouter_anglais == false)
                        {
                            ajouter_anglais = langueDuCoach.IdLangue == Langues_CONSTANTES.LANGUE_ANGLAIS;
                        }
                    }
                }

                if (ajouter_anglais == false)
                {
                    LangueDuCoach langueDuCoach = new LangueDuCoach(coach_a_ajouter.IdCoach, Langues_CONSTANTES.LANGUE_ANGLAIS, 70f);
                    PersisterLangue(langueDuCoach, coach_a_ajouter);
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLesLanguesDuCoachCreationPartie"));
            }
        }
    }
}
