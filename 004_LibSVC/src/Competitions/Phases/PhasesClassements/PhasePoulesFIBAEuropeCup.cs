using LibDAO.Classements;
using LibLOCA;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibMETIER.Geographie;
using LibMETIER.IHM;
using LibMEMOIRE.Partie;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibSVC.Outils;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    /// <summary>
    /// Cette classe presente la phase de poules pour la FIBA Europe Cup
    /// </summary>
    public class PhasePoulesFIBAEuropeCup : PhasePoules
    {
        #region Attributs
        /// <summary>
        /// Attributs : il s'agit du nombre de conférences = 2 : Est & Ouest
        /// </summary>
        private int _nombreConference = 2;
        #endregion

        #region Constructeurs
        /// <summary>
        /// Constructeur par defaut depuis un datareader
        /// </summary>
        /// <param name="r">datareader</param>
        public PhasePoulesFIBAEuropeCup(SQLiteDataReader r) : base(r)
        { }
        #endregion

        #region Méthodes

        /// <summary>
        /// Methode permettant de creer le calendrier de la competition de la FIBA Europe Cup
        /// </summary>
        /// <param name="competition">competition</param>
        private void CreerLeCalendrierDeLaCompetition(Competition competition)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();

                // The qualified list is always computed, but only the geographic path below uses
                // it; the bracket path resolves teams itself.
                List<int> equipesQualifiees = RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), annee);

                List<List<int>> construction = null;

                //Analyse des brackets
                PhaseCompetition phase_precedente = null;
                if (_ordre > 0)
                    phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));

                // A bracket list with exactly one entry per team means the seeding is fully
                // described, so groups come from brackets; any other count, including zero, falls
                // back to geographic clustering.
                if (_listeBrackets.Count != _nombreEquipesTotal)
                {
                    construction = CreerLesGroupesEnFonctionDesQualifies(equipesQualifiees);
                }
                else
                {
                    construction = RechercherLesGroupesAPartirDesBrackets(competition, annee, phase_precedente);
                }

                DateTime debut_phase = RechercherDateDebutPhase(competition);

                // Each builder catches its own exceptions and returns its list, so this check only
                // skips scheduling if a builder hands back null; a partially filled list still
                // gets scheduled.
                if (construction != null)
                {
                    CreerLeCalendrierPhasePoules(competition, construction, debut_phase, true);

                    // Progress is recorded only after the calendar is created, so a failed build
                    // leaves the championship at its previous phase.
                    Competitions_SVC.UpdateAvancementChampionnat(competition.Id, _ordre);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLeCalendrierDeLaCompetition"));
            }
        }

        /// <summary>
        /// Methode permettant de recherche les equipes qualifiees pour le debut de la competition depuis les brackets de debut
        /// </summary>
        /// <param name="competition">competition</param>
        /// <param name="annee">annee</param>
        /// <param name="phase_precedente">Phase précédente</param>
        /// <returns></returns>
        private List<List<int>> RechercherLesGroupesAPartirDesBrackets(Competition competition, short annee, PhaseCompetition phase_precedente)
        {
            List<List<int>> construction = new List<List<int>>();

            try
            {
                for (int j = 0; j < _nombreGroupes; j++)
                {
                    construction.Add(new List<int>());
                }

                for (int i = 0; i < ListeBrackets.Count; i++)
                {
                    // A result of zero or less means no team could be resolved for this bracket,
                    // and the slot is left empty rather than filled with a placeholder.
                    int id = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, ListeBrackets[i], phase_precedente, annee, new List<int>());

                    if (id > 0)
                    {
                        // IndexMatch is 1-based and names the target group; a value above the
                        // group count throws and is logged, leaving later brackets unprocessed.
                        construction[ListeBrackets[i].IndexMatch - 1].Add(id);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesGroupesAPartirDesBrackets"));
            }

            return construction;
        }

        /// <summary>
        /// Méthode permettant de créer le calendrier des poules en fonction des qualifiés trouvés en amont
        /// </summary>
        /// <param name="equipesQualifiees">equipes qualifiées</param>
        /// <returns>Les groupes crées</returns>
        protected override List<List<int>> CreerLesGroupesEnFonctionDesQualifies(List<int> equipesQualifiees)
        {
            List<List<int>> construction = new List<List<int>>();

            try
            {
                // Conferences first, then random groups inside each, so a group never mixes teams
                // from two conferences.
                List<List<int>> construction2 = CreerLesGroupesEnFonctionDesQualifiesGeographie(equipesQualifiees);

                for (int j = 0; j < construction2.Count; j++)
                {
                    construction.AddRange(CreerLesGroupesEnFonctionDesQualifiesDefaut(construction2[j]));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLesGroupesEnFonctionDesQualifies"));
            }

            return construction;
        }

        /// <summary>
        /// Méthode permettant de créer le calendrier des poules en fonction des qualifiés trouvés en amont
        /// </summary>
        /// <param name="equipesQualifiees">equipes qualifiées</param>
        /// <returns>Les groupes crées</returns>
        private List<List<int>> CreerLesGroupesEnFonctionDesQualifiesDefaut(List<int> equipesQualifiees)
        {
            List<List<int>> construction = new List<List<int>>();

            try
            {
                //On mélange tout
                equipesQualifiees.Shuffle();

                construction = new List<List<int>>();

                // Each conference gets half the groups, e.g. 8 groups and 2 conferences give 4
                // groups per conference; integer division drops a leftover group if the count is
                // odd.
                for (int i = 0; i < (_nombreGroupes / _nombreConference); i++)
                {
                    construction.Add(new List<int>());
                }

                int j = 0;
                for (int i = 0; i < construction.Count; i++)
                {
                    construction[i] = new List<int>();

                    // The conference must hold at least groups-per-conference times
                    // teams-per-group ids, otherwise the index runs past the end, the exception is
                    // logged and the partially filled groups are returned.
                    for (int k = 0; k < NombreEquipesParGroupe; k++)
                    {
                        construction[i].Add(equipesQualifiees[j]);
                        j++;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLesGroupesEnFonctionDesQualifiesDefaut"));
            }

            return construction;
        }

        /// <summary>
        /// Méthode permettant de créer le calendrier des poules en fonction des qualifiés trouvés en amont
        /// </summary>
        /// <param name="equipesQualifiees">equipes qualifiées</param>
        /// <returns>Les groupes crées</returns>
        private List<List<int>> CreerLesGroupesEnFonctionDesQualifiesGeographie(List<int> equipesQualifiees)
        {
            List<List<int>> construction = new List<List<int>>();

            try
            {
                //Dans un premier temps on va grouper les qualifiés par conférences : pour cela, on va utiliser la méthode Cluster
                //Dans un deuxième temps, on va relancer l'algorithme sur chaque conférence afin d'avoir uniquement les villes les plus proches du centre de la conférence
                List<GeographicSort> list = new List<GeographicSort>();

                for (int i = 0; i < equipesQualifiees.Count; i++)
                {
                    EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(equipesQualifiees[i]);
                    // A team whose city cannot be found still enters the list; GeographicSort then
                    // stores zero coordinates for it.
                    Ville ville = Villes_SVC.RechercherVilleParId(equipe.IdVille);

                    list.Add(new GeographicSort(equipe, ville));
                }

                //On va groupe par regions
                int[] conferences = PhasePoules.Cluster(list, _nombreConference);

                List<GeographicalCluster> groupes = new List<GeographicalCluster>();
                for (int i = 0; i < _nombreConference; i++)
                {
                    construction.Add(new List<int>());
                    groupes.Add(new GeographicalCluster());
                }

                // The cluster result is read two entries at a time, with entry i giving the
                // conference of team i / 2; the bound check ignores any pairs beyond the team
                // count.
                for (int i = 0; i < conferences.Length; i += 2)
                {
                    int index = conferences[i];
                    if (i / 2 < list.Count)
                        groupes[index].Donnees.Add(list[i / 2]);
                }

                for (int i = 0; i < groupes.Count; i++)
                {
                    groupes[i].CalculerCentre();
                }

                //Position de l'équipe (index de départ) / distance / centre / conférence
                List<GeographicalTown> valeurs = new List<GeographicalTown>();


                // Every team gets a distance to every conference centre, so the ordering below can
                // look up any centre by reference.
                for (int i = 0; i < list.Count; i++)
                {
                    GeographicalTown gt = new GeographicalTown(list[i]);
                    for (int j = 0; j < groupes.Count; j++)
                    {
                        gt.CalculerValeurParRapportAuCentre(groupes[j].ObjectCenter);
                    }

                    valeurs.Add(gt);
                }

                for (int i = 0; i < groupes.Count; i++)
                {
                    // Conferences pick in order: the first takes the total/2 teams closest to its
                    // centre, and later conferences only choose among those left, so earlier ones
                    // win disputed cities. A team with no city has distance 0 and is picked first.
                    var u = valeurs.OrderBy(v => v.ValeursAuxCentres.Where(w => w.Item1 == groupes[i].ObjectCenter).FirstOrDefault().Item2).Take(_nombreEquipesTotal / _nombreConference).ToList();

                    for (int j = 0; j < u.Count; j++)
                    {
                        construction[i].Add(u[j].Valeur.Equipe.IdEquipe);
                        // Removing the chosen teams keeps any team from landing in two
                        // conferences.
                        valeurs.Remove(u[j]);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLesGroupesEnFonctionDesQualifiesGeographie"));
            }

            return construction;
        }

        /// <summary>
        /// Méthode permettant de créer le calendrier de la phase (IHM)
        /// </summary>
        /// <param name="competition">competition</param>
        public override void CreerCalendrierPhase(Competition competition)
        {
            try
            {
                CreerLeCalendrierDeLaCompetition(competition);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierPhase"));
            }
        }

        /// <summary>
        /// Méthode permettant de récupérer la liste id_equipe pour toutes les positions où l'on trouvera une attribution 2 : par exemple 2 équipes qualifiées par groupe = position 1 & position 2
        /// Chaque équipe d'un groupe de la première moitié est opposée à l'équipe de position opposée dans le groupe opposé
        /// </summary>
        /// <returns>Liste où l'on met le club (ligne = match) pour le premier à l'index1 et pour le deuxième à l'index2</returns>
        public override List<List<int>> RechercherLesEquipesQualifieesALaFin(Competition competition)
        {
            List<List<int>> liste = new List<List<int>>();

            try
            {
                short annee = Calculs.GetAnneeDebut();

                //Initialisation de la liste
                int totalEquipesQualifieesAPartirDesPoules = (NombreEquipesQualifieesParGroupe * NombreGroupes);
                // One row per match; an odd qualifier total rounds the row count up, e.g. 3 gives
                // 2 rows.
                for (int i = 0; i < (totalEquipesQualifieesAPartirDesPoules / (double)2); i++)
                {
                    liste.Add(new List<int>());
                }

                // Only the first half of groups (rounded up) is walked, each paired with its
                // mirror group: with 8 groups, group 1 meets group 8, 2 meets 7, and so on.
                int nb_groupe_a_1_equipe = Convert.ToInt32(Math.Ceiling(NombreGroupes / (double)2));



                //Index (incrémental) qui sera utilisé pour remplir la liste.
                int indexListe = 0;
                //Pour le nombre de groupes disponibles
                for (int i = 1; i <= nb_groupe_a_1_equipe; i++)
                {
                    //(3 pour 3 groupes / 8 pour 8 groupes)
                    int indexGroupeOpposition = NombreGroupes + 1 - i;
                    //Pour le nombre d'équipes qualifiées par groupe
                    for (int j = 1; j <= NombreEquipesQualifieesParGroupe; j++)
                    {
                        //(3 pour 3 matchs / 8 pour 8 matchs)
                        int indexPositionOpposee = NombreEquipesQualifieesParGroupe + 1 - j;
                        // The middle group of an odd count is its own mirror: each of its pairs is taken once
                        if (i == indexGroupeOpposition && indexPositionOpposee < j)
                            continue;

                        liste[indexListe] = new List<int>()
                        {
                            Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (byte)(i), (byte)(j), annee, Id),
                            Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (byte)(indexGroupeOpposition), (byte)(indexPositionOpposee), annee, Id)
                        };
                        indexListe++;
                    }

                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesALaFin"));
            }

            return liste;
        }

        #endregion

        #region Propriétés

        public override string NomPhase
        {
            get
            {
                // A forced name, when not empty, replaces the localised default.
                if (NomPhaseForce.Length > 0)
                    return NomPhaseForce;
                return Localisation.GetStringFromResources("PHASE_POULES_NOM");
            }
        }

        public override string DescriptionFormat
        {
            get
            {
                return Localisation.GetStringFromResources("PHASE_POULES_DESCRIPTION").Replace("#nb", _nombreGroupes.ToString());
            }
        }

        public override string DescriptionQualificationFin
        {
            get
            {
                string description = string.Empty;

                // The number of third-placed qualifiers is fixed at 4 in this text whatever the
                // phase settings.
                string tn3 = Localisation.GetStringFromResources("PHASE_POULES_QUALIFICATION_TROISIEME_FIN_PLURIEL").Replace("#nb", "4");

                List<LinkSentence> listephrases = new List<LinkSentence>();

                description = tn3 + "<BR>" + Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref listephrases);

                return Phases_SVC.EnleverLesLiens(description, listephrases);
            }
        }
        #endregion
    }
}
