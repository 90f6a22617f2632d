using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Evenements;
using LibMEMOIRE.Partie;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    /// <summary>
    /// Cette classe presente la phase de Saison Reguliere pour l'Argentine
    /// </summary>
    public class PhaseSaisonReguliereArgentine : PhasePoules
    {
        #region Constructeurs
        /// <summary>
        /// Constructeur par defaut depuis un datareader
        /// </summary>
        /// <param name="r">datareader</param>
        public PhaseSaisonReguliereArgentine(SQLiteDataReader r) : base(r)
        { }
        #endregion
        #region Méthodes

        /// <summary>
        /// Méthode permettant de créer le calendrier de la phase (IHM)
        /// </summary>
        /// <param name="competition">competition</param>
        public override void CreerCalendrierPhase(Competition competition)
        {
            try
            {
                // The direct cast throws for a non-club competition, so the null check only guards
                // a null argument.
                CompetitionClub compclub = (CompetitionClub)competition;
                if (compclub != null)
                {
                    DateTime MaxDateT = new DateTime();
                    DateTime maxdate = new DateTime();
                    int idcompetition = compclub.Id;
                    string pays = compclub.ChampionnatPays.ToString();
                    short annee = Calculs.GetAnneeDebut();

                    string message_information = Localisation.GetStringFromResources("INFO_LIGUE_CALENDRIER");
                    InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, idcompetition, message_information, 5);


                    //Traitement utile à la Fin de la Phase afin de clôre le Circuit
                    //Début : Identification de l'arrêt définitif de la phase
                    DateTime date_arret;
                    date_arret = competition.Regles.DateDebutChampionnat;
                    // The start date is moved forward whole years until it falls in the current
                    // year, then one week earlier, where the forecast event is placed.
                    while (date_arret.Year < Partie_Memoire.DateActuelle.Year) { date_arret = date_arret.AddYears(1); }
                    date_arret = date_arret.AddDays(-7);

                    var evenement = new LibSVC.Evenements.Pronostic();

                    Evenements_SVC.AjouterEvenement(0, date_arret.Day, date_arret.Month, date_arret.Year, evenement, idcompetition);


                    //Fin du Planning d'évènement afin de finir la phase
                    date_arret = date_arret.AddDays(7);

                    List<int> equipesQualifiees = RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), annee);

                    var te = CreerLesGroupesEnFonctionDesQualifies(equipesQualifiees);

                    maxdate = date_arret;
                    // Regional group rounds come first; the national round starts on the date they
                    // return.
                    maxdate = CreerCalendrierSaisonReguliereRegionale(te, date_arret, maxdate, competition);

                    maxdate = CreerCalendrierSaisonReguliereNationale(te, maxdate, maxdate, competition);
                    //Il a fallu ajouter des jours en plus animation des finales
                    MaxDateT = MaxDateT.AddDays(1);
                    // Three extra days separate the last match from the end-of-phase event.
                    maxdate = maxdate.AddDays(3);

                    var evenement2 = new FinPhase();
                    Evenements_SVC.AjouterEvenement(0, maxdate.Day, maxdate.Month, maxdate.Year, evenement2, idcompetition, this._id);


                    //Mise à jour des dates dans la phase courrante
                    Competitions_SVC.UpdateAvancementChampionnat(idcompetition, this._ordre);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierPhase"));
            }
        }


        /// <summary>
        /// Méthode permettant de créer le calendrier de la saison régulière nationale : rencontres interconférences
        /// </summary>
        /// <param name="groupes">Liste des groupes</param>
        /// <param name="debut_phase">Date de début de phase</param>
        /// <param name="MaxDate">Date maximale déjà calculée</param>
        /// <param name="competition">Competition</param>
        /// <returns>New date max</returns>
        private DateTime CreerCalendrierSaisonReguliereNationale(List<List<int>> groupes, DateTime debut_phase, DateTime MaxDate, Competition competition)
        {
            try
            {
                //On va réupérer juste la liste des IDs dans un groupe unique
                List<int> equipesQualifiees = new List<int>();

                for (int i = 0; i < groupes.Count; i++)
                {
                    for (int j = 0; j < groupes[i].Count; j++)
                    {
                        equipesQualifiees.Add(groupes[i][j]);
                    }
                }

                // The match count passed is games per pair times opponents in a group, e.g. 2 and
                // 10 teams give 18.
                return CreerCalendrierSansGroupes(debut_phase, competition, equipesQualifiees, false, (_nombreMatchs * (NombreEquipesParGroupe - 1)));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierSaisonReguliereNationale"));
            }

            return MaxDate;
        }

        /// <summary>
        /// Méthode permettant de créer le calendrier de la saison régulière régionale : rencontres en groupes internes
        /// </summary>
        /// <param name="groupes">Liste des groupes</param>
        /// <param name="debut_phase">Date de début de phase</param>
        /// <param name="MaxDate">Date maximale déjà calculée</param>
        /// <param name="competition">Competition</param>
        /// <returns>New date max</returns>
        private DateTime CreerCalendrierSaisonReguliereRegionale(List<List<int>> groupes, DateTime debut_phase, DateTime MaxDate, Competition competition)
        {
            return CreerLeCalendrierPhasePoules(competition, groupes, debut_phase, false);
        }

        /// <summary>
        /// Méthode permettant de rechercher le nombre de journée totales dans la Phase en fonction du paramétrage : 
        /// _nombreMatchs : 
        ///     MATCH_ALLER = 0
        ///     MATCH_ALLER_RETOUR = 1
        ///     MATCH_ALLER_RETOUR_CROISE = 2
        /// </summary>
        /// <returns></returns>
        public override int RechercherLeNombreDeJourneesTotalesDansLaPhase()
        {
            //Le nombre de journée par groupe
            return ((NombreEquipesParGroupe - 1) * NombreMatchs) +
                //Les journées de matchs avec les autres groupes
                ((NombreEquipesParGroupe - 1) * 2) +
                (NombreEquipesParGroupe * 2);
        }

        #endregion
    }
}
