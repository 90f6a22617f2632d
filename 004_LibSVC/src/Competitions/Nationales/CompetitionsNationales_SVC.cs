/*
 * Serves international competition data kept in memory and stored through the DAO: lookups and
 * filters over the in-memory competition list, the year, date and host team of the next edition, a
 * cached ranking that supplies extra teams, the recording and release of qualified teams, calendar
 * creation, and the random choice of host countries year by year. Most methods catch any
 * exception, log it with the class name and method, and return null, an empty list or 0, so
 * callers see a default rather than an error. The three static cache fields are shared between
 * TrouverUneEquipeSupplementaire and ResetRechercheEquipeSupplementaire. CreerCalendriersNationaux
 * clears every national selection before any calendar is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO.Competitions.Nationales;
using LibMEMOIRE.Championnats;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Geographie;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibSVC.Partie;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Nationales
{
    /// <summary>
    /// Stateless static service except for the ranking cache used when extra teams are needed.
    /// </summary>
    public class CompetitionsNationales_SVC
    {
        /// <summary>
        /// Prefix for the location label passed to Monitoring.Exception in every catch block.
        /// </summary>
        private const string nomClasse = "CompetitionsNationales_SVC";

        /// <summary>
        /// Finds the position of the competition through the id-to-index correspondence, then reads
        /// the list at that position. An unknown id or a bad index raises an exception that is
        /// logged, and null is returned.
        /// </summary>
        public static CompetitionInternationale RechercherCompetitionParId(int id_competition)
        {
            CompetitionInternationale competitionInternationale = null;
            try
            {
                competitionInternationale = CompetitionsNationales_Memoire.ListeCompetitionsInternationales[(int)CompetitionsNationales_Memoire.CorrespondanceIdCompetitionsInternationales[id_competition]];
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return competitionInternationale;
        }

        /// <summary>
        /// Compares the argument with each competition's Type, not its Id, and returns the first
        /// match in list order. The loop stops as soon as one is found, and null comes back when
        /// none matches.
        /// </summary>
        public static CompetitionInternationale RechercherLesQualificationsAssocieesACetteCompetition(int id_competition)
        {
            CompetitionInternationale competitionInternationale = null;
            try
            {
                for (int i = 0; i < CompetitionsNationales_Memoire.ListeCompetitionsInternationales.Count && competitionInternationale == null; i++)
                {
                    if (CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i].Type == id_competition)
                    {
                        competitionInternationale = CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i];
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return competitionInternationale;
        }

        /// <summary>
        /// Copies the non-null entries of the in-memory list into a new list. Callers may reorder
        /// or filter the result without touching the store.
        /// </summary>
        public static List<CompetitionInternationale> RechercherToutesLesCompetitions()
        {
            List<CompetitionInternationale> list = new List<CompetitionInternationale>();
            try
            {
                for (int i = 0; i < CompetitionsNationales_Memoire.ListeCompetitionsInternationales.Count; i++)
                {
                    if (CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i] != null)
                        list.Add(CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i]);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return list;
        }

        /// <summary>
        /// Same as the unfiltered search, but keeps only competitions whose IdContinent equals the
        /// argument.
        /// </summary>
        public static List<CompetitionInternationale> RechercherToutesLesCompetitionsDuContinent(int id_continent)
        {
            List<CompetitionInternationale> list = new List<CompetitionInternationale>();
            try
            {
                for (int i = 0; i < CompetitionsNationales_Memoire.ListeCompetitionsInternationales.Count; i++)
                {
                    if (CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i] != null && CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i].IdContinent == id_continent)
                        list.Add(CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i]);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return list;
        }

        /// <summary>
        /// In this overload a sexe of 100 turns off the sex filter, so only the continent is
        /// checked.
        /// </summary>
        public static List<CompetitionInternationale> RechercherToutesLesCompetitions(byte sexe, int id_continent)
        {
            List<CompetitionInternationale> list = new List<CompetitionInternationale>();
            try
            {
                for (int i = 0; i < CompetitionsNationales_Memoire.ListeCompetitionsInternationales.Count; i++)
                {
                    if (CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i] != null && CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i].IdContinent == id_continent)
                    {
                        if (sexe == 100 || CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i].Sexe == sexe)
                            list.Add(CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return list;
        }

        /// <summary>
        /// In this overload a sexe of 10, not 100 as in the continent overload, turns off the sex
        /// filter.
        /// </summary>
        public static List<CompetitionInternationale> RechercherToutesLesCompetitions(byte sexe)
        {
            List<CompetitionInternationale> list = new List<CompetitionInternationale>();
            try
            {
                for (int i = 0; i < CompetitionsNationales_Memoire.ListeCompetitionsInternationales.Count; i++)
                {
                    if (CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i] != null)
                    {
                        if (sexe == 10 || CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i].Sexe == sexe)
                            list.Add(CompetitionsNationales_Memoire.ListeCompetitionsInternationales[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return list;
        }

        /// <summary>
        /// Has no try block, so exceptions reach the caller. Frequence must not be 0, or the modulo
        /// throws DivideByZeroException.
        /// </summary>
        public static short RechercherLAnneeQuandSeJoueLaProchaineCompetition(CompetitionInternationale competition)
        {
            short annee = Calculs.GetAnneeDebut();
            // Steps forward one year at a time until the distance from the reference year is a
            // multiple of Frequence. Example: start year 2025, reference 2020, Frequence 4 gives
            // distances 5, 6, 7 and then 8, so 2028 is returned. If the start year is already on
            // the cycle, it is returned unchanged.
            while (Math.Abs(annee - competition.Regles.DateDebutChampionnat.Year) % competition.Frequence != 0)
            {
                annee++;
            }
            return annee;
        }

        public static EquipeNationale RechercherLEquipeQuiOrganiseLaProchaineCompetition(CompetitionInternationale competition)
        {
            short annee = RechercherLAnneeQuandSeJoueLaProchaineCompetition(competition);
            // The DAO gives the host country id for that competition and year. The national team
            // of that country with the competition's sex is then looked up.
            return EquipesNationales_SVC.RechercherEquipeNationaleParPays(CompetitionsNationales_DAO.RechercherLeLieuDeLaCompetition(competition.Id, annee), competition.Sexe);
        }

        public static DateTime RechercherLaDateDeDebutDeLaProchaineCompetition(CompetitionInternationale competitionInternationale)
        {
            short annee = RechercherLAnneeQuandSeJoueLaProchaineCompetition(competitionInternationale);
            DateTime date = competitionInternationale.Regles.DateDebutChampionnat;
            // Adds whole years to the reference date, keeping its month and day, until it reaches
            // the computed year. A reference date already in or after that year is returned as is.
            while (date.Year < annee)
            {
                date = date.AddYears(1);
            }
            return date;
        }

        /// <summary>
        /// Plain pass-through to the DAO with no exception handling.
        /// </summary>
        public static int RechercherLeLieuDeLaCompetition(int id_competition, short annee)
        {
            return CompetitionsNationales_DAO.RechercherLeLieuDeLaCompetition(id_competition, annee);
        }

        /// <summary>
        /// Cache key for the team ranking. With -1 and 255 as values, the next call is forced to
        /// rebuild the ranking.
        /// </summary>
        private static int _lastIdContinent = -1;
        private static byte _lastSexe = 255;
        /// <summary>
        /// Pairs of team id and player count, sorted by count in descending order.
        /// </summary>
        private static List<System.Tuple<int, int>> _equipes;
        /// <summary>
        /// Returns the best-ranked team that is not in equipes_actuelles, or 0 if every ranked team
        /// is already in it. The cache key covers only continent and sex, so a change in the
        /// current teams alone does not reload the ranking.
        /// </summary>
        public static int TrouverUneEquipeSupplementaire(List<int> equipes_actuelles, int id_continent, byte sexe)
        {
            int id_equipe = 0;
            try
            {
                if (_lastIdContinent != id_continent || _lastSexe != sexe)
                {
                    // Rebuilt only when the continent or sex differs from the last call. Item2
                    // orders the teams so that the one with the most players is offered first.
                    _equipes = EquipesNationales_SVC.RechercherLeNombreDeJoueursDeToutesLesEquipesNationales(10, sexe, id_continent).OrderByDescending(u => u.Item2).ToList();
                    _lastIdContinent = id_continent;
                    _lastSexe = sexe;
                }
                for (int i = 0; id_equipe == 0 && i < _equipes.Count; i++)
                {
                    int equipe = _equipes[i].Item1;
                    if (!equipes_actuelles.Contains(equipe))
                        id_equipe = equipe;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return id_equipe;
        }

        /// <summary>
        /// Puts back the sentinel key values and drops the ranking, so the next search reloads from
        /// storage.
        /// </summary>
        public static void ResetRechercheEquipeSupplementaire()
        {
            _lastIdContinent = -1;
            _lastSexe = 255;
            _equipes = null;
        }

        /// <summary>
        /// The _equipes parameter hides the static cache field of the same name. Each id is
        /// inserted with the same year and qualification type. If one insert throws, the rest are
        /// skipped, but earlier rows stay.
        /// </summary>
        public static void QualifierLesEquipesPourUneCompetition(int id_competition, short annee, List<int> _equipes, byte type_qualification = 0)
        {
            try
            {
                for (int i = 0; i < _equipes.Count; i++)
                {
                    CompetitionsNationales_DAO.AjouterEquipeQualifiee(id_competition, _equipes[i], annee, type_qualification);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static void LibererToutesLesEquipes(int id_competition)
        {
            try
            {
                // Reads the teams qualified for the current starting year, not for any year passed
                // in, and ends the gathering of each one.
                List<int> list = CompetitionsNationales_DAO.RechercherEquipesQualifiees(id_competition, Calculs.GetAnneeDebut());
                for (int i = 0; i < list.Count; i++)
                {
                    EquipesNationales_SVC.FinDuRassemblement(list[i]);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static void CreerCalendriersNationaux()
        {
            try
            {
                // Selections are cleared first so that the calendars that follow start from empty
                // player lists.
                NettoyerLesEquipesInternationales();
                CreerTousLesCalendriers();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static void CreerTousLesCalendriers()
        {
            try
            {
                // On crée les calendriers à partir de la base des compétitions
                List<CompetitionInternationale> competitions = RechercherToutesLesCompetitions().Where(u => u.Type == 0).OrderBy(u => u.IdContinent).ToList();
                // Only competitions with Type 0 get a calendar. They are processed in ascending
                // continent order.
                for (int i = 0; i < competitions.Count; i++)
                {
                    Competitions_SVC.CreerCalendrierCompetition(competitions[i].Id);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// On nettoie les équipes internationales car pour le moment il ne peut en avoir qu'une, toujours la mm, toujours la mm...
        /// </summary>
        private static void NettoyerLesEquipesInternationales()
        {
            try
            {
                // Removes each team's current selection from storage and also replaces its
                // in-memory player list with an empty one, so both views stay in step.
                List<EquipeNationale> equipeNationales_Tout = EquipesNationales_SVC.RechercherToutesLesEquipesNationales(100, true);
                for (int i = 0; i < equipeNationales_Tout.Count; i++)
                {
                    EquipesNationales_SVC.SupprimerLaSelectionActuelle(equipeNationales_Tout[i].IdEquipe);
                    equipeNationales_Tout[i].ListeJoueurs = new List<int>();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #region LIEUX

        /// <summary>
        /// Pour chaque compétition on chisit le pays qui accueullira la phase finale
        /// </summary>
        public static void GenererLesLieuxDesCompetitions()
        {
            try
            {
                // Grouping by continent only affects the order in which competitions are handled.
                // Inactive competitions and those without a host country are skipped.
                List<CleListe<int, List<CompetitionInternationale>>> competitions = RechercherToutesLesCompetitions().GroupBy(u => u.IdContinent).Select(grp => new CleListe<int, List<CompetitionInternationale>>(grp.Key, grp.ToList())).ToList();
                for (int i = 0; i < competitions.Count; i++)
                {
                    for (int j = 0; j < competitions[i].List.Count; j++)
                    {
                        CompetitionInternationale competitionInternationale = competitions[i].List[j];
                        if (competitionInternationale.AUnPaysOrganisateur && competitionInternationale.IsActive)
                        {
                            ChoisirLeLieuDeLaCompetition(competitionInternationale);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// On choisit le lieux de la compétition. Dans tout les cas il faut un pays. Les équipes nationales sont déjà disponibles.
        /// </summary>
        private static void ChoisirLeLieuDeLaCompetition(CompetitionInternationale competition)
        {
            try
            {
                // A country is a candidate only if it has a national team of the competition's
                // sex, that team is active, and the player count returned for the country is above
                // 20.
                List<EquipeAssociee<EquipeNationale, Pays>> listePays = Pays_SVC.RechercherPaysParContinent(competition.IdContinent, false).Select(u => new EquipeAssociee<EquipeNationale, Pays>(EquipesNationales_SVC.RechercherEquipeNationaleParPays(u.Id, competition.Sexe), u)).Where(u=>u.EquipeNationaleAssociee != null && u.EquipeNationaleAssociee.IsEquipeActive && Joueurs_SVC.RechercherLeNombreDeJoueursParPays(u.Objet.Id, true, competition.Sexe) > 20).ToList();
                // Hosts are assigned for years up to 100 more than the value returned as the
                // game's start.
                int annee = NouvellePartie_SVC.RechercherDateDebutPartie() + 100;
                List<int> dejapris = new List<int>();
                // Walks the edition years from the reference year in steps of Frequence. Years
                // that already have a host are skipped, so a second run fills only the gaps.
                int i = competition.Regles.DateDebutChampionnat.Year;
                while (i < annee)
                {
                    int nbintent = 0;
                    bool lieu_choisi = false;
                    if (CompetitionsNationales_DAO.RechercherLeLieuDeLaCompetition(competition.Id, i) == 0)
                    {
                        while (!lieu_choisi)
                        {
                            // Random draws use the shared game generator. With an empty candidate
                            // list, Next(0, 0) returns 0, but the Count check below stops that
                            // index from being used.
                            int id_pays = LibMEMOIRE.Partie.Partie_Memoire.random.Next(0, listePays.Count);
                            // A draw is accepted if the country was not among the recent hosts.
                            // Once nbintent passes 30, that is on the 32nd pass, the fallback
                            // below is used instead. With no candidates at all, only the fallback
                            // can end the loop.
                            if ((listePays.Count > 0 && !dejapris.Contains(listePays[id_pays].Objet.Id)) || nbintent > 30)
                            {
                                int id_pays_lieu = 0;
                                if (nbintent > 30)
                                {
                                    // The fallback takes the first country of the continent
                                    // that has an active team, or the last country if none has.
                                    var paysContinent = Pays_SVC.RechercherPaysParContinent(competition.IdContinent, false);
                                    // Stops as soon as the country taken has an active team of the
                                    // right sex. If the continent has no countries, id_pays_lieu
                                    // stays 0 and 0 is inserted.
                                    for (int k = 0; k < paysContinent.Count && (id_pays_lieu == 0 || EquipesNationales_SVC.RechercherEquipeNationaleParPays(id_pays_lieu, competition.Sexe) == null || !EquipesNationales_SVC.RechercherEquipeNationaleParPays(id_pays_lieu, competition.Sexe).IsEquipeActive); k++)
                                    {
                                        id_pays_lieu = paysContinent[k].Id;
                                    }
                                }
                                else
                                {
                                    id_pays_lieu = listePays[id_pays].Objet.Id;
                                }
                                CompetitionsNationales_DAO.InsererLieuCompetition(id_pays_lieu, competition.Id, i);
                                // dejapris keeps at most the ten latest hosts of this competition.
                                // When an eleventh is added, the oldest is removed and that
                                // country can be drawn again.
                                dejapris.Add(id_pays_lieu);
                                lieu_choisi = true;
                                if (dejapris.Count > 10)
                                    dejapris.RemoveAt(0);
                            }
                            nbintent++;
                        }
                    }
                    // Frequence must be positive, or i never reaches the limit and the loop does
                    // not end.
                    i += competition.Frequence;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        #endregion

    }
}
