/*
 * Builds a regular season whose matches are read from a prepared XML file rather than generated.
 * Standings are set at a fixed day of the current year. Each day element of the file then becomes
 * one calendar day, and each valid pair of ids inside it becomes a stored match. After the
 * schedule, events are added for the phase end, forced trades and player renewal, and progress is
 * updated. The ranking and the texts come from the DAO and the resources.
 */
using LibDAO.Calendriers;
using LibDAO.Classements;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Xml.XPath;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhaseSaisonReguliereMELTANIA : PhaseClassementServices
    {
        public PhaseSaisonReguliereMELTANIA(SQLiteDataReader r): base(r)
        {

        }
        public override void CreerCalendrierPhase(Competition competition)
        {
            try
            {
                var lesEquipesQualifies = RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), Calculs.GetAnneeDebut());
                DateTime dateDebut = new DateTime(Partie_Memoire.DateActuelle.Year, 10, 25, 1, 0, 0);
                InitialiserLesClassements(competition, lesEquipesQualifies, dateDebut);
                // The file is chosen by the current year through GetPathXMLFile.
                XPathDocument doc = new XPathDocument(GetPathXMLFile(Partie_Memoire.DateActuelle.Year));
                XPathNavigator nav = doc.CreateNavigator();
                XPathNodeIterator iterator;
                var dateDebutDeLaPhase = dateDebut;
                // Day ids are read from 1 up to the number of day elements minus one. The date
                // moves on one day for each, whether or not that day has matches, so day 1 falls
                // the day after the standings date.
                for (int i = 1, countJours = nav.Select(nav.Compile("//day")).Count; i < countJours; i++)
                {
                    int count = 0;
                    dateDebut = dateDebut.AddDays(1); XPathNavigator nav2 = doc.CreateNavigator();
                    string path = "//day[@id='" + i.ToString() + "']";
                    iterator = nav2.Select(nav2.Compile(path));
                    // Each day is read as up to 15 pairs of consecutive child values; the first
                    // pair starts at the first child, and later pairs step to the next sibling.
                    for (int index = 1; index <= 15 && count == 0; index++)
                    {
                        if (iterator.Count != 0)
                        { 
                            iterator.MoveNext();
                            if (index == 1) { iterator.Current.MoveToFirstChild(); }
                            if (index != 1) { iterator.Current.MoveToNext(); }
                            int IdEquipe1 = Convert.ToInt32(iterator.Current.Value);
                            iterator.Current.MoveToNext();
                            int IdEquipe2 = Convert.ToInt32(iterator.Current.Value);
                            // A pair with a zero id or the same team twice sets count, which ends
                            // the reading of that day.
                            if (IdEquipe1 != 0 && IdEquipe2 != 0 && IdEquipe1 != IdEquipe2)
                            {

                                // The match is played at the venue of the first team and is
                                // numbered with the day id as its round.
                                EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(IdEquipe1);
                                Calendrier_DAO.PersisterUnMatch(new CalendrierMatch(_idCompetition, IdEquipe1, IdEquipe2, equipe.IdSalle, dateDebut, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, i, 0, Id));

                            }
                            else
                            {
                                count = 1;
                            }
                        }
                    }
                }
                // The phase ends two days after the last day read.
                var dateFinPhase = dateDebut.AddDays(2);
                Evenements_SVC.AjouterEvenement(0, dateFinPhase.Day, dateFinPhase.Month, dateFinPhase.Year, new FinPhase(), _idCompetition, Id);
                // The forced-trades event falls on day 1 of month 1 in the year of the phase end;
                // player renewal falls on day 1 of month 10 in the start year.
                Evenements_SVC.AjouterEvenement(0, 1, 1, dateFinPhase.Year, new ForcerLesTradesPourLesEquipesMELTANIA(), _idCompetition, Id);

                Evenements_SVC.AjouterEvenement(0, 1, 10, dateDebutDeLaPhase.Year, new ForcerLeRenouvellementDesJoueurs(), _idCompetition);

                Competitions_SVC.UpdateAvancementChampionnat(_idCompetition, _ordre);
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierPhase"));
            }
        }

        /// <summary>
        /// Even years use the file whose name carries the suffix 2, odd years the plain one; being
        /// virtual, the method lets a subclass supply another path.
        /// </summary>
        protected virtual string GetPathXMLFile(int annee)
        {
            string lespacesJeuxOlympique = string.Empty;
            if (annee % 2 == 0)
            {
                lespacesJeuxOlympique = "2";
            }
            return System.IO.Path.Combine(Utils.RechercherLePathDeLApplication(), "Datas/USA" + lespacesJeuxOlympique + ".xml");
        }

        

        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            return Classements_DAO.RechercherToutesLesEquipesNonIncluesConference(_idCompetition,
                Calculs.GetAnneeDebut(),
                classement,
                _id);
        }
        /// <summary>
        /// A fixed round count, not taken from the XML file.
        /// </summary>
        public override int RechercherLeNombreDeJourneesTotalesDansLaPhase()
        {
            return 82;
        }
        public override string NomPhase
        {
            get
            {
                return Localisation.GetStringFromResources("REGULIERE");
            }
        }
        public override string DescriptionPhase
        {
            get
            {
                return Localisation.GetStringFromResources("PHASE_MELTANIA_REGULIERE_DESCRIPTION");
            }
        }
        public override string DescriptionFormat => Localisation.GetStringFromResources("PHASE_MELTANIA_REGULIERE_FORMAT");

        public override string DescriptionQualificationFin => Localisation.GetStringFromResources("PHASE_MELTANIA_REGULIERE_QUALIFICATION_FIN");
    }
}
