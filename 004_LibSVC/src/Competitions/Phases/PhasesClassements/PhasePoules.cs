using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhasePoules : PhaseClassementServices
    {
        public PhasePoules(System.Data.SQLite.SQLiteDataReader r)
            : base(r)
        {
        }

        #region Methodes

        private void CreerLeCalendrierDeLaCompetition(LibMETIER.Competitions.Competition competition)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();
                //cette méthode a pour but non pas de faire le calendrier de la phase mais de 
                //créer les groupes en fonction du nombre d'équipes récupéré
                //un autre méthode sera pour créer le calendrier en fonction des équipes récupérées au préalable
                List<int> equipesQualifiees = this.RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), annee);
                // listes du nombre de groupes
                //dictionnaire des équipes associé à la bonne poules
                List<List<int>> groupes = null;
                LibMETIER.Competitions.Phases.PhaseCompetition phase_precedente = null;
                if (this._ordre > 0)
                {
                    // Only phases after the first have a previous phase whose results feed the
                    // slots.
                    phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                }
                // The slots are used only when every place in the phase has one. Otherwise the
                // qualified teams are shared out by the chosen method.
                if (this._listeBrackets.Count != this._nombreEquipesTotal)
                {
                    //cas où toutes les équipes de la phase sont inconnus => on prend toutes les qualifiées de la phase précédente par défaut au hasard
                    //on inclue les équipes qui pourraient venir d'autres compétitions si c'est prevu
                    groupes = CreerLesGroupesEnFonctionDesQualifies(equipesQualifiees);
                }
                else
                {
                    // cas où on a des cartes brackets et qu'il n'y a pas de prise en compte de l'inclusion des autres compétitions
                    //on a récupéré les équipes qualifiées des brackets
                    groupes = RechercherLesGroupesAPartirDesBrackets(competition, annee, phase_precedente);
                }

                DateTime dateDebut = this.RechercherDateDebutPhase(competition);
                // A null groups value skips both making the calendar and moving the championship's
                // progress forward.
                if (groupes != null)
                {
                    this.CreerLeCalendrierPhasePoules(competition, groupes, dateDebut);
                    LibSVC.Competitions.Competitions_SVC.UpdateAvancementChampionnat(competition.Id, this._ordre);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CreerLeCalendrierDeLaCompetition"));
            }
        }

        /// <summary>
        /// Methode qui à partir des brackets de la phase retourne les équipes qualifiées en fonction des scénarios de la phase d'avant (s'il y en a une).
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="annee"></param>
        /// <param name="phase_precedente"></param>
        /// <returns></returns>
        private List<List<int>> RechercherLesGroupesAPartirDesBrackets(LibMETIER.Competitions.Competition competition, short annee, LibMETIER.Competitions.Phases.PhaseCompetition phase_precedente)
        {
            List<List<int>> retour = new List<List<int>>();
            try
            {
                for (int i = 0; i < this._nombreGroupes; i++)
                {
                    retour.Add(new List<int>());
                }
                for (int i = 0; i < this.ListeBrackets.Count; i++)
                {
                    //Recherche de l'équipe qualifiée au bracket
                    int idEquipeQualifiee = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, this.ListeBrackets[i], phase_precedente, annee, new List<int>());
                    if (idEquipeQualifiee > 0)
                    {
                        // IndexMatch is 1-based and picks the group. A slot without a known team
                        // (id 0 or less) leaves its group short.
                        retour[this.ListeBrackets[i].IndexMatch - 1].Add(idEquipeQualifiee);
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesGroupesAPartirDesBrackets") + "> competition ID :" + competition.Id);
            }
            return retour;
        }

        /// <summary>
        /// Methode qui en fonction des paramètres de la phase retourne les groupes en fonction du type de répartition choisi : par position ou par proximité géographique
        /// </summary>
        /// <param name="equipesQualifiees"></param>
        /// <returns></returns>
        protected virtual List<List<int>> CreerLesGroupesEnFonctionDesQualifies(List<int> equipesQualifiees)
        {
            List<List<int>> retour = new List<List<int>>();
            try
            {
                switch (this._typeRepartition)
                {
                    case (int)LibMETIER.RepartitionType.Default:
                    // Any unknown type of sharing falls back to the random split.
                    default:
                        retour = this.CreerLesGroupesEnFonctionDesQualifiesDefaut(equipesQualifiees);
                        break;
                    case (int)LibMETIER.RepartitionType.Geographie:
                        retour = this.CreerLesGroupesEnFonctionDesQualifiesGeographie(equipesQualifiees);
                        break;
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CreerLesGroupesEnFonctionDesQualifies"));
            }
            return retour;
        }

        /// <summary>
        /// Methode qui repartit par pour la composition des groupes en fonction des qualifiés de la phases d'avant
        /// </summary>
        /// <param name="equipesQualifiees"></param>
        /// <returns></returns>
        private List<List<int>> CreerLesGroupesEnFonctionDesQualifiesDefaut(List<int> equipesQualifiees)
        {
            List<List<int>> retour = new List<List<int>>();
            try
            {
                // The caller's list is shuffled in place, so its order changes for the caller too.
                LibSVC.Outils.Listes_SVC.Shuffle(equipesQualifiees);
                retour = new List<List<int>>();
                for (int i = 0; i < this._nombreGroupes; i++)
                {
                    retour.Add(new List<int>());
                }
                int index = 0;
                for (int i = 0; i < retour.Count; i++)
                {
                    retour[i] = new List<int>();

                    // This takes exactly NombreEquipesParGroupe teams per group in shuffled order.
                    // Extra teams are left out, and too few teams throws an error, which is
                    // logged, and the groups already filled are returned.
                    for (int j = 0; j < this.NombreEquipesParGroupe; j++)
                    {
                        retour[i].Add(equipesQualifiees[index]);
                        index++;
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CreerLesGroupesEnFonctionDesQualifiesDefaut") + ">" + this.IdCompetition + ">" + this._id + ">" + equipesQualifiees.Count);
            }
            return retour;
        }

        /// <summary>
        /// Methode qui repartit en fonction de la proximité géographique pour la composition des groupes en fonction des qualifiés de la phases d'avant 
        /// </summary>
        /// <param name="equipesQualifiees"></param>
        /// <returns></returns>
        private List<List<int>> CreerLesGroupesEnFonctionDesQualifiesGeographie(List<int> equipesQualifiees)
        {
            List<List<int>> retour = new List<List<int>>();
            try
            {
                //initialisation de la liste des sorties algo
                List<GeographicSort> listeObjetSortGeographique = new List<GeographicSort>();
                for (int i = 0; i < equipesQualifiees.Count; i++)
                {
                    //recherche du club pour trouver la ville
                    LibMETIER.Equipes.Clubs.EquipeClub club = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(equipesQualifiees[i]);
                    // Each qualified team has to be a club with a city, because the city gives its
                    // position.
                    LibMETIER.Geographie.Ville ville = LibSVC.Geographie.Villes_SVC.RechercherVilleParId(club.IdVille);
                    //ajout en sortie algo
                    listeObjetSortGeographique.Add(new GeographicSort(club, ville));
                }
                //lancement du clustering géographiques <-- algo en prenant comme paramètres les sorties définies auparavant et le nombre de groupes souhaité.
                int[] resultatGeographique = Cluster(listeObjetSortGeographique, _nombreGroupes);
                //création du nombre de groupes necessaires
                List<GeographicalCluster> groupes = new List<GeographicalCluster>();
                for (int i = 0; i < _nombreGroupes; i++)
                {
                    retour.Add(new List<int>());
                    groupes.Add(new GeographicalCluster());
                }
                //dispatch des sorties de l'algo dans les groupes nécessaires suivant le cluster géographique
                for (int i = 0; i < resultatGeographique.Length; i += 2)
                {
                    int index_cluster = resultatGeographique[i];
                    // This guards against the clustering array holding more pairs than there are
                    // teams.
                    if ((i / 2) < listeObjetSortGeographique.Count)
                    {
                        groupes[index_cluster].Donnees.Add(listeObjetSortGeographique[i / 2]);
                    }
                }
                //on calcule le centre géographique de chaque groupe
                for (int i = 0; i < groupes.Count; i++)
                {
                    groupes[i].CalculerCentre();
                }
                //calcul de la distance en partant du principe de la distance la plus courte relative au centre géographique
                //on souhaite que l'équipe sélectionnée soit donc au plus proche du centre géographique
                List<GeographicalTown> comparaisonGeographique = new List<GeographicalTown>();
                for (int i = 0; i < listeObjetSortGeographique.Count; i++)
                {
                    GeographicalTown geo = new GeographicalTown(listeObjetSortGeographique[i]);
                    for (int j = 0; j < groupes.Count; j++)
                    {
                        geo.CalculerValeurParRapportAuCentre(groupes[j].ObjectCenter);
                    }
                    comparaisonGeographique.Add(geo);
                }
                //dispatch finalement des équipes dans chaque groupe en recherchant tout à tour, la distance minimale de l'équipe relative au centre géographique
                for (int i = 0; i < groupes.Count; i++)
                {
                    // Groups are filled one after another. Each takes the remaining teams closest
                    // to its centre, up to the set size, so earlier groups get first pick and the
                    // last group takes whatever is left.
                    List<GeographicalTown> nouveauGroupeCalcul = comparaisonGeographique
                        .OrderBy(u => u.ValeursAuxCentres.Where(v => v.Item1 == groupes[i].ObjectCenter).FirstOrDefault().Item2)
                        .Take(this._nombreEquipeParGroupe).ToList();
                    for (int j = 0; j < nouveauGroupeCalcul.Count; j++)
                    {
                        retour[i].Add(nouveauGroupeCalcul[j].Valeur.Equipe.IdEquipe);
                        // Removing the picked teams keeps a team from being placed in two groups.
                        comparaisonGeographique.Remove(nouveauGroupeCalcul[j]);
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CreerLesGroupesEnFonctionDesQualifiesGeographie"));
            }
            return retour;
        }

        /// <summary>
        /// Methode de clustering qui retourne pour chaque donnée l'index du groupe auquel elle est rattachée
        /// </summary>
        /// <param name="rawData">Données à regrouper</param>
        /// <param name="numClusters">Nombre de groupes souhaité</param>
        /// <returns></returns>
        public static int[] Cluster(List<GeographicSort> rawData, int numClusters)
        {
            List<GeographicSort> donnees = Normalized(rawData);
            bool modifie = true;
            bool succes = true;
            // The seed is fixed at 0, so the same input always gives the same starting split and
            // the same clusters.
            int[] clustering = InitClustering(donnees.Count, numClusters, 0);
            List<GeographicSort> moyennes = Allocate(numClusters, 2);
            int iterationsMax = donnees.Count * 10;
            int iteration = 0;
            // The loop stops when no team changes cluster, when a cluster ends up empty, or after
            // ten passes per data row.
            while (modifie && succes && iteration < iterationsMax)
            {
                iteration++;
                succes = UpdateMeans(donnees, clustering, moyennes);
                modifie = UpdateClustering(donnees, clustering, moyennes);
            }
            return clustering;
        }

        private static List<GeographicSort> Normalized(List<GeographicSort> rawData)
        {
            List<GeographicSort> retour = new List<GeographicSort>();
            for (int i = 0; i < rawData.Count; i++)
            {
                retour.Add(new GeographicSort(rawData[i]));
                retour.Add(new GeographicSort(rawData[i]));
            }
            // Each coordinate column is centred on its mean and then divided by its variance,
            // computed over the doubled rows.
            for (int colonne = 0; colonne < retour[0].Valeurs.Length; colonne++)
            {
                double somme = 0d;
                for (int i = 0; i < retour.Count; i++)
                {
                    somme += retour[i].Valeurs[colonne];
                }
                double moyenne = somme / retour.Count;
                double sommeCarres = 0d;
                for (int i = 0; i < retour.Count; i++)
                {
                    sommeCarres += (retour[i].Valeurs[colonne] - moyenne) * (retour[i].Valeurs[colonne] - moyenne);
                }
                double variance = sommeCarres / retour.Count;
                for (int i = 0; i < retour.Count; i++)
                {
                    retour[i].Valeurs[colonne] = (retour[i].Valeurs[colonne] - moyenne) / variance;
                }
            }
            return retour;
        }

        private static int[] InitClustering(int numTuples, int numClusters, int seed)
        {
            Random aleatoire = new Random(seed);
            int[] clustering = new int[numTuples];
            // The first numClusters rows are put one in each cluster so that no cluster starts
            // empty. This needs at least as many rows as clusters.
            for (int i = 0; i < numClusters; i++)
            {
                clustering[i] = i;
            }
            for (int i = numClusters; i < clustering.Length; i++)
            {
                clustering[i] = aleatoire.Next(0, numClusters);
            }
            return clustering;
        }

        private static bool UpdateMeans(List<GeographicSort> data, int[] clustering, List<GeographicSort> means)
        {
            int nombreGroupes = means.Count;
            int[] effectifs = new int[nombreGroupes];
            for (int i = 0; i < data.Count; i++)
            {
                int groupe = clustering[i];
                effectifs[groupe]++;
            }
            for (int i = 0; i < nombreGroupes; i++)
            {
                // An empty cluster has no mean. Returning false stops the clustering loop with the
                // last valid assignment.
                if (effectifs[i] == 0)
                {
                    return false;
                }
            }
            for (int i = 0; i < means.Count; i++)
            {
                for (int j = 0; j < means[i].Valeurs.Length; j++)
                {
                    means[i].Valeurs[j] = 0d;
                }
            }
            for (int i = 0; i < data.Count; i++)
            {
                int groupe = clustering[i];
                for (int j = 0; j < data[i].Valeurs.Length; j++)
                {
                    means[groupe].Valeurs[j] += data[i].Valeurs[j];
                }
            }
            for (int i = 0; i < means.Count; i++)
            {
                for (int j = 0; j < means[i].Valeurs.Length; j++)
                {
                    means[i].Valeurs[j] /= effectifs[i];
                }
            }
            return true;
        }

        private static List<GeographicSort> Allocate(int numClusters, int numColumns)
        {
            List<GeographicSort> retour = new List<GeographicSort>();
            for (int i = 0; i < numClusters; i++)
            {
                // The means start without a team or city, and only their values are rewritten by
                // UpdateMeans.
                retour.Add(new GeographicSort((LibMETIER.Equipes.Clubs.EquipeClub)null, (LibMETIER.Geographie.Ville)null));
            }
            return retour;
        }

        private static bool UpdateClustering(List<GeographicSort> data, int[] clustering, List<GeographicSort> means)
        {
            int nombreGroupes = means.Count;
            bool modifie = false;
            int[] nouveauClustering = new int[clustering.Length];
            Array.Copy(clustering, nouveauClustering, clustering.Length);
            double[] distances = new double[nombreGroupes];
            for (int i = 0; i < data.Count; i++)
            {
                for (int j = 0; j < nombreGroupes; j++)
                {
                    distances[j] = Distance(data[i], means[j]);
                }
                int nouveauGroupe = MinIndex(distances);
                if (nouveauGroupe != nouveauClustering[i])
                {
                    modifie = true;
                    nouveauClustering[i] = nouveauGroupe;
                }
            }
            // When nothing moved, the assignment has converged and the caller's array is left as
            // it is.
            if (!modifie)
            {
                return false;
            }
            int[] effectifs = new int[nombreGroupes];
            for (int i = 0; i < data.Count; i++)
            {
                int groupe = nouveauClustering[i];
                effectifs[groupe]++;
            }
            // A move that would empty a cluster is thrown away whole. The previous assignment is
            // kept, and the loop ends.
            for (int i = 0; i < nombreGroupes; i++)
            {
                if (effectifs[i] == 0)
                {
                    return false;
                }
            }
            // The new assignment is copied only after every cluster is known to still hold a row.
            Array.Copy(nouveauClustering, clustering, nouveauClustering.Length);
            return true;
        }

        private static double Distance(GeographicSort tuple, GeographicSort mean)
        {
            // The first two values are treated as the two coordinates given to the city distance
            // lookup.
            return LibSVC.Geographie.Villes_SVC.RechercherLaDistanceEntreDeuxVilles(tuple.Valeurs[0], tuple.Valeurs[1], mean.Valeurs[0], mean.Valeurs[1]);
        }

        private static int MinIndex(double[] distances)
        {
            int indexMin = 0;
            double distanceMin = distances[0];
            // On a tie the lowest index wins, because only a strictly smaller distance replaces
            // the current minimum.
            for (int i = 0; i < distances.Length; i++)
            {
                if (distances[i] < distanceMin)
                {
                    distanceMin = distances[i];
                    indexMin = i;
                }
            }
            return indexMin;
        }

        /// <summary>
        /// Methode principale generant le calendrier de la phase à partir des groupes contenant déjà les équipes qualifiées
        /// </summary>
        /// <param name="competition">Competition à laquelle appartient ce calendrier</param>
        /// <param name="groupes">Groupes</param>
        /// <param name="dateDebut">Date du debut de la phase poules</param>
        /// <param name="ajouter_fin_phase">
        /// booléen permettant d'indiquer si on souhaite ajouter l'événement de fin de phase du championnat 
        /// (utilisé pour les collections de championnats où les fin de phase se font au fur et à mesure et pas par rapport à la date max
        /// </param>
        /// <returns>La date de qui reflete la date de fin du championnat</returns>
        protected DateTime CreerLeCalendrierPhasePoules(LibMETIER.Competitions.Competition competition, List<List<int>> groupes, DateTime dateDebut, bool ajouter_fin_phase = true)
        {
            DateTime retour = new DateTime();
            try
            {
                // With no groups, no standings, events or matches are made, and the default date
                // is returned.
                if (groupes.Count > 0)
                {
                    //recuperation de l'année de debut du championnat
                    short annee = Calculs.GetAnneeDebut();
                    // ajout les equipes aux classements correspondant de leurs poules
                    LibSVC.Competitions.Competitions_SVC.AjouterLeClassementPoulePourLesEquipes(competition, annee, this._numeroDepartGroupes, this, groupes);
                    //retour au championnat des equipes nationales qui évoluaient dans d'autre compétition
                    this.FaireRevenirLesEquipesClubsDeVacances(competition, groupes, dateDebut);


                    //on se met les mêmes dates pour tous les groupes si le premier match commence un lundi on commence tous par le même jour etc...
                    while (dateDebut.DayOfWeek != System.DayOfWeek.Monday)
                    {
                        dateDebut = dateDebut.AddDays(1);
                    }
                    DateTime calcul = new DateTime(dateDebut.Year, dateDebut.Month, dateDebut.Day);


                    //on ajoute l'événement du pronostic
                    LibSVC.Evenements.Evenements_SVC.AjouterEvenement(0, dateDebut.Day, calcul.Month, calcul.Year, new LibSVC.Evenements.Pronostic(), this._idCompetition);
                    //instanciation du programmateur de match
                    LibSVC.Calendriers.DeterminerDateMatch automate = new LibSVC.Calendriers.DeterminerDateMatch(groupes, -3, 7, _ecartMatchs <= 1);

                    //parcours du nombre de groupes pour la génération des matchs pour chaque poules
                    for (int k = 0; k < groupes.Count; k++)
                    {
                        //récupération du nombre d'équipes dans chaque groupe
                        int nombreEquipesParGroupe = groupes[k].Count;
                        // An even group of n teams plays n/2 matches on each of n-1 matchdays. An
                        // odd group gets one bye slot, so 5 teams play 3 pairings over 5
                        // matchdays.
                        int nbMatchsParJourParGroupe = nombreEquipesParGroupe / 2;
                        int nbJourneesParGroupe = nombreEquipesParGroupe - 1;
                        //cas où le nombre d'équipes est impair on doit rajouter une place vide (egal à 0)
                        //marqueur permettant à l'utilisateur de la méthode de connaitre l'équipe ne jouant pas un match précis
                        //le tableau contenant les matchs aura donc une equipe en plus (ce qui fais bien un nombre paire)  
                        if (nombreEquipesParGroupe % 2 != 0)
                        {
                            nbMatchsParJourParGroupe += 1;
                            nbJourneesParGroupe += 1;
                            nombreEquipesParGroupe += 1;
                        }
                        // Each group restarts from the same Monday at 01:00, so all groups share
                        // one calendar of matchdays.
                        DateTime calcMatch = new DateTime(dateDebut.Year, dateDebut.Month, dateDebut.Day, 1, 0, 0);
                        byte num_poule_en_cours = (byte)(_numeroDepartGroupes + k);
                        //initialisation du tableau du nombre d'équipes par poule auquel on rajoutera ou non la place vide en fonction du nombre d'équipes
                        List<int> tourniquetEquipes = new List<int>();
                        for (int l = 0; l < groupes[k].Count; l++)
                        {
                            tourniquetEquipes.Add(groupes[k][l]);
                        }
                        // A 0 is put at index 0 so that tourniquetEquipes[1..n] holds the teams
                        // and the rotation can index from 1. With 5 teams the list becomes [0,
                        // t1..t5], and one more 0 is added below to make 6 slots.
                        tourniquetEquipes.Insert(0, 0);
                        //si tourniquetEquipe est vide on rajoute une place vide sinon on fait rentrer les calculs
                        if (nombreEquipesParGroupe + 1 != tourniquetEquipes.Count)
                        {
                            tourniquetEquipes.Add(0);
                        }
                        //algo principal rotatif
                        int algoincrement = tourniquetEquipes.Count > 1 ? tourniquetEquipes[1] : 0;
                        int a = 1;
                        int b = 1;
                        int indexCalendrier = 1;
                        //on parcours le nombre de journées total de la championnat
                        while (b <= _nombreMatchs)
                        {
                            a = 1;
                            //on parcours le nombre de match par journée par poule
                            while (a <= nbJourneesParGroupe)
                            {
                                // The running matchday number spans every round: with 4 teams (3
                                // matchdays per round), matchday a=2 of round b=2 gives 2 + 1*3 =
                                // 5.
                                indexCalendrier = a + ((b - 1) * nbJourneesParGroupe);
                                int[] numero_de_match = new int[nbMatchsParJourParGroupe + 1];
                                numero_de_match[0] = 0;
                                //premier numéro de match toujours certain = 0 sinon on calcul les matchs suivant par rapport à ce tourniquet
                                //on parcours donc le nombre de matchs par journée
                                for (int c = 1; c <= nbMatchsParJourParGroupe; c++)
                                {
                                    // This rotates the slots: slot c on matchday a points at team
                                    // c + a, wrapping back past slot 1. With 6 slots, c=3 and a=4
                                    // gives 7, which wraps to 7 - 5 = 2.
                                    int resultMatch = c + a;
                                    if (resultMatch > nombreEquipesParGroupe)
                                    {
                                        resultMatch = resultMatch - (nombreEquipesParGroupe - 1);
                                    }
                                    numero_de_match[c] = tourniquetEquipes[resultMatch];
                                    // Keeps the last rotated index. The reverse loop below counts
                                    // from it to find each opponent.
                                    algoincrement = resultMatch;
                                }
                                for (int d = nbMatchsParJourParGroupe; d >= 1; d--)
                                {
                                    // This counts up from 1 while d counts down, walking outward
                                    // from the last rotated slot to find each slot's opponent.
                                    int StockIncrementAllerRetourRencontreBoucleInverse2 = nbMatchsParJourParGroupe - d + 1;
                                    int algoNextMatch = 0;

                                    // The pair with d == 1 always includes tourniquetEquipes[1],
                                    // the fixed pivot of the rotation. Its home side swaps on even
                                    // and odd matchdays so the pivot does not always play at home.
                                    if (d == 1)
                                    {
                                        algoNextMatch = tourniquetEquipes[1];
                                    }
                                    else
                                    {
                                        int increment;
                                        increment = algoincrement + StockIncrementAllerRetourRencontreBoucleInverse2;
                                        // Same wraparound as above, skipping slot 0.
                                        if (algoincrement + StockIncrementAllerRetourRencontreBoucleInverse2 > nombreEquipesParGroupe)
                                        {
                                            increment = algoincrement + StockIncrementAllerRetourRencontreBoucleInverse2 - (nombreEquipesParGroupe - 1);
                                        }
                                        algoNextMatch = tourniquetEquipes[increment];
                                    }
                                    //les 2 equipes qui vont se confronter.
                                    int equipe_dom = numero_de_match[d];
                                    int equipe_ext = 0;
                                    //gestion du mapping de domicile et exterieur
                                    if (d == 1)
                                    {
                                        if (a % 2 == 0)
                                        {
                                            equipe_dom = numero_de_match[d];
                                            equipe_ext = algoNextMatch;
                                        }
                                        else
                                        {
                                            equipe_dom = algoNextMatch;
                                            equipe_ext = numero_de_match[d];
                                        }
                                    }
                                    else
                                    {
                                        //domicile ou extérieur déterminé par rapport à la journée en cours
                                        if ((d + b - 1) % 2 == 0)
                                        {
                                            equipe_dom = numero_de_match[d];
                                            equipe_ext = algoNextMatch;
                                        }
                                        else
                                        {
                                            equipe_dom = algoNextMatch;
                                            equipe_ext = numero_de_match[d];
                                        }
                                    }
                                    //cas exceptionnel l'équipe 0 ne joue pas de match
                                    if (equipe_ext > 0 && equipe_dom > 0)
                                    {
                                        System.DayOfWeek jourDuMatch = this.RechercherLeJourAuquelSeDisputeLeMatch(d, num_poule_en_cours, 0, indexCalendrier, calcMatch.DayOfWeek);
                                        // This moves the match date forward to the weekday picked
                                        // for this slot, group and matchday. It never goes
                                        // backward, so matches stay in the same order.
                                        while (calcMatch.DayOfWeek != jourDuMatch)
                                        {
                                            calcMatch = calcMatch.AddDays(1);
                                        }
                                        LibMETIER.Equipes.Equipe teamRef = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(equipe_dom);
                                        LibMETIER.Calendrier.CalendrierMatch ligneDuCalendrier = new LibMETIER.Calendrier.CalendrierMatch(
                                            this._idCompetition,
                                            equipe_dom,
                                            equipe_ext,
                                            teamRef is LibMETIER.Equipes.Clubs.EquipeClub ? ((LibMETIER.Equipes.Clubs.EquipeClub)teamRef).IdSalle : 0,
                                            calcMatch,
                                            competition.ChampionnatPays,
                                            type_competition: competition.TypeCompetition,
                                            journee_number: indexCalendrier,
                                            id_phase: this._id,
                                            groupe: num_poule_en_cours
                                            );
                                        //ajout de la date du match déterminée par l'obkect DeterminerDateMatch
                                        //si novembre et champ synthétique<0°
                                        //décalage en + 1J
                                        automate.DeterminerDateDuMatch(ligneDuCalendrier);
                                        //quand on met un match chez les nationaux il faut insérer ce match dans sa liste des calendriers correspondant
                                        //premiere date s'il n'y en pas déjà une.
                                        if (retour.CompareTo(ligneDuCalendrier.DateDuMatch) < 0) { retour = ligneDuCalendrier.DateDuMatch; }
                                        //persistence du match dans l'historique
                                        LibDAO.Calendriers.Calendrier_DAO.PersisterUnMatch(ligneDuCalendrier);
                                        // The type is only checked on the home team. Both sides
                                        // are then added to the national team schedules.
                                        if (teamRef is LibMETIER.Equipes.Nationales.EquipeNationale)
                                        {
                                            //si c'est une equipe nationale
                                            LibSVC.Equipes.EquipesNationales_SVC.AjouterUnMatchAUneEquipeNationale(equipe_dom, ligneDuCalendrier);
                                            LibSVC.Equipes.EquipesNationales_SVC.AjouterUnMatchAUneEquipeNationale(equipe_ext, ligneDuCalendrier);
                                        }
                                    }
                                }
                                // The next matchday date is worked out from the current one, not
                                // from dateDebut, so the gaps between matchdays add up through the
                                // rounds.
                                calcMatch = this.RechercherLaProchaineDate(
                                    competitionDate: calcMatch,
                                    indexCalendrierMatch: indexCalendrier,
                                    annee: annee,
                                    reportFrequence: 0,
                                    ecartmatch: _ecartMatchs
                                    );
                                a++;
                            }
                            b++;
                        }
                    }
                    // The end-of-phase event goes two days after the last match. If no match was
                    // made, it falls two days after DateTime's default value.
                    retour = retour.AddDays(2);
                    if (ajouter_fin_phase)
                    {
                        LibSVC.Evenements.Evenements_SVC.AjouterEvenement(0, retour.Day, retour.Month, retour.Year, new LibSVC.Evenements.FinPhase(), this._idCompetition, this._id);
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CreerLeCalendrierPhasePoules"));
                throw;
            }
            return retour;
        }

        #endregion

        #region Methodes publiques

        public override void CreerCalendrierPhase(LibMETIER.Competitions.Competition competition)
        {
            try
            {
                this.CreerLeCalendrierDeLaCompetition(competition);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CreerCalendrierPhase"));
            }
        }

        public override List<List<int>> RechercherLesEquipesQualifieesALaFin(LibMETIER.Competitions.Competition competition)
        {
            List<List<int>> retour = new List<List<int>>();
            try
            {
                short annee = Calculs.GetAnneeDebut();
                int nbFinequipe = this.NombreEquipesQualifieesParGroupe * this.NombreGroupes;
                // There is one pairing list for every two qualified teams. With 4 groups and 2
                // qualified per group that makes 4 lists.
                for (int i = 0; i < (nbFinequipe / 2.0); i++)
                {
                    retour.Add(new List<int>());
                }
                // Group i is paired with the group at the mirror position, NombreGroupes + 1 - i,
                // so 1 meets 4 and 2 meets 3.
                int nbFinGroupe = Convert.ToInt32(Math.Ceiling(this.NombreGroupes / 2.0));
                //secondplace n moins premierplace n-1 
                int j = 0;
                //Pour chaque poule sauf la dernière on prend le n premier et la moyenne des n premier
                for (int i = 1; i <= nbFinGroupe; i++)
                {
                    int equipegroupeReel = this.NombreGroupes + 1 - i;
                    //pour chaque equipe du groupe Numero i 
                    for (int k = 1; k <= this.NombreEquipesQualifieesParGroupe; k++)
                    {
                        //gestion du pour les n premier du groupesReels|
                        int equipeReelEncours = this.NombreEquipesQualifieesParGroupe + 1 - k;
                        // The middle group of an odd count is its own mirror: each of its pairs is taken once
                        if (i == equipegroupeReel && equipeReelEncours < k)
                            continue;
                        retour[j] = new List<int>() {  //equipegroupe k avec num i 
                        LibDAO.Classements.Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (byte)i, (byte)k, annee, this.Id),
                    //equipegroupeReel equipeReelEncours
                    LibDAO.Classements.Classements_DAO.RechercherEquipeIdEnFonctionDuClassementPoule(competition.Id, (byte)equipegroupeReel, (byte)equipeReelEncours, annee, this.Id)
                };
                        j++;
                    }

                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesALaFin"));
            }
            return retour;
        }



        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                short annee = Calculs.GetAnneeDebut();
                List<LibMETIER.Classements.Classement> classements = LibSVC.Classements.Classements_SVC.RechercherTousLesClassementsDeLaPhase(this, true);
                // Teams already in the given ranking are kept where they are. The other teams of
                // the phase are added after them in the order they are returned.
                classements.RemoveAll(u => classement.Contains(u.IdEquipe));
                for (int i = 0; i < classements.Count; i++)
                {
                    classement.Add(classements[i].IdEquipe);
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RetournerLeClassementFinalDeLaPhase"));
            }
            return classement;

        }

        #endregion

        #region Properties

        public override string NomPhase
        {
            get
            {
                // A set phase name overrides the localized default.
                if (this.NomPhaseForce.Length > 0)
                {
                    return NomPhaseForce;
                }
                return LibLOCA.Localisation.GetStringFromResources("PHASE_POULES_NOM");
            }
        }
        public override string DescriptionFormat
        {
            get { return LibLOCA.Localisation.GetStringFromResources("PHASE_POULES_DESCRIPTION").Replace("#nb", this._nombreGroupes.ToString()); }
        }

        public override string DescriptionQualificationFin
        {
            get
            {
                string retour = string.Empty;
                // More than one qualified team uses the plural text with #nb replaced. A single
                // one uses the singular text.
                if (this._nombreEquipesQualifieesParGroupe > 1)
                {
                    retour = LibLOCA.Localisation.GetStringFromResources("PHASE_POULES_QUALIFICATION_FIN_PLURIEL").Replace("#nb", this._nombreEquipesQualifieesParGroupe.ToString());
                }
                else
                {
                    retour = LibLOCA.Localisation.GetStringFromResources("PHASE_POULES_QUALIFICATION_FIN_SINGULIER");
                }
                List<LibMETIER.IHM.LinkSentence> liste_sentence = new List<LibMETIER.IHM.LinkSentence>();
                // The links are gathered into liste_sentence and then removed from the text.
                retour += "<BR>" + Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref liste_sentence);
                retour = Phases_SVC.EnleverLesLiens(retour, liste_sentence);
                return retour;
            }
        }

        #endregion
    }
}
