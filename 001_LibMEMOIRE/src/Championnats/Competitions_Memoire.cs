using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LibMEMOIRE.Championnats
{
    /// <summary>
    /// Utilis pour stocker les journes ou phases d'une comptition,
    /// dont on se souvient pour se dire qu'il faudra donner les rcompenses
    /// par la suite  nos quipes.
    /// </summary>
    public class CompetitionJourneeARecompenser
    {
        /// <summary>
        /// Day and phase pair whose rewards are still owed.
        /// </summary>
        private int _journee;
        private int _idPhase;
        public CompetitionJourneeARecompenser(int journee, int id_phase)
        {
            this._journee = journee;
            this._idPhase = id_phase;
        }

        public int Journee
        {
            get { return _journee; }
            set { _journee = value; }
        }

        public int IdPhase
        {
            get { return _idPhase; }
            set { _idPhase = value; }
        }
    }

    /// <summary>
    /// Two parallel structures, each reached through a Hashtable that maps a competition id to a
    /// list index.
    /// </summary>
    public class Competitions_Memoire
    {
        /// <summary>
        /// Classe permettant de savoir si on doit, dans telle compt ion s'xucuter la m ception des rcompenses.
        /// cela se traduit par le fait de se demander si on est dans les 30 dernires minutes du match.
        /// Si oui,  l'xcution du match, on va dire  notre mthode que le match est r, et donc que  la fin
        /// du match, il faudra stocker le classement et les rcompenses associes.
        /// 
        /// </summary>
        protected static List<int> ClassementChamp;

        /// <summary>
        /// Table de correspondance (IdCompetitionClub -> IndexCourantDansLaListeClassementChamp).
        /// </summary>
        protected static Hashtable CorrespondanceClassementChamp;

        /// <summary>
        /// Permet de stocker les comptitions et les phases pour lesquelles on doit appliquer des journes ou phases  rcompenser
        /// </summary>
        protected static List<List<CompetitionJourneeARecompenser>> JourneePhaseChampionnat;

        /// <summary>
        /// Table de correspondance (IdCompetitionClub -> IndexCourantDansLaListeClassementChamp).
        /// </summary>
        protected static Hashtable CorrespondanceJourneePhaseChampionnat;

        #region METHODES
        /// <summary>
        /// Mthode initialisation des classements
        /// </summary>
        public static void InitialiserClassementsAFaire()
        {
            // Must run before any other method here; the others use these fields without null
            // checks.
            ClassementChamp = new List<int>();
            CorrespondanceClassementChamp = new Hashtable();
            JourneePhaseChampionnat = new List<List<CompetitionJourneeARecompenser>>();
            CorrespondanceJourneePhaseChampionnat = new Hashtable();
        }

        /// <summary>
        /// Ajoute un championnat  la liste des championnats  grer.
        /// </summary>
        /// <param name="id_competition">L'id de la comptition  grer.</param>
        public static void AjouterChampionnat(int id_competition)
        {
            // The ranking flag starts at 0. Adding the same id twice makes Hashtable.Add throw.
            ClassementChamp.Add(0);
            CorrespondanceClassementChamp.Add(id_competition, ClassementChamp.Count - 1);

            JourneePhaseChampionnat.Add(new List<CompetitionJourneeARecompenser>());
            CorrespondanceJourneePhaseChampionnat.Add(id_competition, JourneePhaseChampionnat.Count - 1);
        }

        /// <summary>
        /// Attribut la valeur 1  l'id de  comptition  grer pour indiquer que l'on doit
        /// stocker le classement de la comptition et les rcompenses pour la journe en cours.
        /// </summary>
        /// <param name="id_competition">Id comptition  calculer.</param>
        public static void DemanderAFaireLeClassement(int id_competition)
        {
            // A flag of 1 means the ranking is pending. An unknown id gives null from the
            // Hashtable and the int cast throws.
            lock (ClassementChamp)
            {
                ClassementChamp[(int)CorrespondanceClassementChamp[id_competition]] = 1;
            }
        }

        /// <summary>
        /// Retourne le boolen permettant de savoir si le classement de la comptition doit  tre fait.
        /// </summary>
        /// <param name="id_competition">Id de la comptition.</param>
        /// <returns>True/False</returns>
        public static bool DoitOnFaireLeClassementDeCetteCompetition(int id_competition)
        {
            // Reads the flag without taking the lock; throws for an id never added.
            return ClassementChamp[(int)CorrespondanceClassementChamp[id_competition]] == 1;
        }

        /// <summary>
        /// Permet d'indiquer au classement en mmoire que le classement a t fait
        /// </summary>
        /// <param name="id_competition">Competition</param>
        public static void LeClassementAEteFait(int id_competition)
        {
            // Sets the flag back to 0 so the next call to
            // DoitOnFaireLeClassementDeCetteCompetition returns false.
            ClassementChamp[(int)CorrespondanceClassementChamp[id_competition]] = 0;
        }

        /// <summary>
        /// Stocke la journe dans laquelle la comptition dont l'id est pass en paramtre.
        /// </summary>
        /// <param name="id_competition">Id de la comptition.</param>
        /// <param name="journee">Histoire de savoir  quelle journe on s'arrte.</param>
        /// <param name="id_phase">Evidemment, comme les comptitions sont structures en phases, 
        /// il faut savoir prciser  quelle phase on s'arrte.</param>
        public static void SetJourneeChampionnat(int id_competition, int journee, int id_phase)
        {
            lock (JourneePhaseChampionnat)
            {
                // Adds the pair only when the same day and phase are not already queued, so
                // repeated calls keep a single entry.
                if (JourneePhaseChampionnat[(int)CorrespondanceJourneePhaseChampionnat[id_competition]].Count((u) => { return (u.Journee == journee && u.IdPhase == id_phase); }) == 0)
                {
                    JourneePhaseChampionnat[(int)CorrespondanceJourneePhaseChampionnat[id_competition]].Add(new CompetitionJourneeARecompenser(journee, id_phase));
                }
            }
        }

        /// <summary>
        /// Retourne les journes dans lesquelles il faudra distribuer les rcompenses.
        /// </summary>
        /// <param name="id_competition">Id de la comptition.</param>
        /// <returns>Liste des journes  rcompenser</returns>
        public static List<CompetitionJourneeARecompenser> RechercherLesJourneesPhaseChampionnat(int id_competition)
        {
            // Returns the stored list itself, so removals by SetRecompensesFaites show up in it.
            return JourneePhaseChampionnat[(int)CorrespondanceJourneePhaseChampionnat[id_competition]];
        }

        /// <summary>
        /// Indique que les rcompenses de la journe et de la phase ont t distribues.
        /// </summary>
        /// <param name="id_competition">Id de la comptition.</param>
        /// <param name="journee">Journe.</param>
        /// <param name="id_phase">Id de la phase.</param>
        public static void SetRecompensesFaites(int id_competition, int journee, int id_phase)
        {
            // Removes every matching pair; if none is queued nothing changes. Throws for an
            // unknown competition id.
            lock (JourneePhaseChampionnat)
            {
                JourneePhaseChampionnat[(int)CorrespondanceJourneePhaseChampionnat[id_competition]].RemoveAll(u => { return u.Journee == journee && u.IdPhase == id_phase; });            
            }
        }
        #endregion
    }
}
