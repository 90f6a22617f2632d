/*
 * Builds the twelve days of inter-conference play for one competition. The constructor loads the
 * competition's teams in random order and wraps each one in a per-team state object.
 * RechercherLesMatchsParJournee then walks every day and every team. For each team whose day slot
 * is still free, it picks a team from another conference whose home/away parity is opposite and
 * whose renown falls in a window set by the remaining quotas. When nobody fits, it widens the
 * window and relaxes constraints. A chosen pair is written into both teams' slots under a shared
 * running match number and added once to that day's list as a home/away id pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using LibMETIER.Equipes.Clubs;

namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class Phase1NCAAHelper
    {
        /// <summary>
        /// The per-team states. The list is reshuffled after every day, so which team picks first
        /// changes from day to day.
        /// </summary>
        List<EquipePhase1NCAAHelper> _listeEquipes;
        int _idCompetition;
        /// <summary>
        /// Running match number, starting at 1. Both sides of a pairing share it, and it only
        /// grows, so numbers are unique within one instance.
        /// </summary>
        int _idMatchActuel;

        public Phase1NCAAHelper(int id_competition)
        {
            try
            {
                this._idCompetition = id_competition;
                this._idMatchActuel = 1;
                this._listeEquipes = new List<EquipePhase1NCAAHelper>();

                // Ordering by fresh GUIDs shuffles the teams, and position i in this order becomes
                // the team's home/away parity.
                List<EquipeClub> equipesChampionnat = Equipes.EquipesClubs_SVC.RechercherEquipeParChampionnat(this._idCompetition).OrderBy(x => Guid.NewGuid()).ToList();

                for (int i = 0; i < equipesChampionnat.Count; i++)
                {
                    this._listeEquipes.Add(new EquipePhase1NCAAHelper(equipesChampionnat[i], i));
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public List<List<int[]>> RechercherLesMatchsParJournee()
        {
            List<List<int[]>> listeJournees = new List<List<int[]>>();
            try
            {
                // Initialiser la liste des journées
                for (int i = 0; i < 12; i++)
                {
                    // One list per day, indexed 0 to 11. Each receives int pairs in the form [home
                    // id, away id].
                    listeJournees.Add(new List<int[]>());
                }

                // The day lists are filled in place. If an exception interrupts the draw, the
                // lists already built are still returned, possibly holding fewer matches.
                AttribuerLesMatchsAuxEquipes(listeJournees);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesMatchsParJournee"));
            }

            return listeJournees;
        }


        /// <summary>
        /// Recherche les matchs à venir de manière à attribuer à chaque équipe un match par journée sur 12 journées,
        /// selon les différences de renommée entre équipes de conférences différentes, en alternant domicile et extérieur
        /// </summary>
        /// <param name="liste_journees">Liste des journées correspondant à la première phase de saison régulière</param>
        /// <returns>Liste des journées contenant l'idEquipe à domicile et l'idEquipe à l'extérieur</returns>
        private List<List<int[]>> AttribuerLesMatchsAuxEquipes(List<List<int[]>> liste_journees)
        {
            try
            {
                // Day-major order: every team gets its turn on day 0 before any team is considered
                // for day 1. A team already booked as someone else's opponent is skipped, so each
                // match enters the day list once. A team for which no opponent is found simply has
                // no match that day.
                for (int i = 0; i < 12; i++)
                {
                    for (int j = 0; j < this._listeEquipes.Count; j++)
                    {
                        // On créé un match aléatoire pour chaque équipe
                        liste_journees = AjouterMatchEquipe(this._listeEquipes[j], liste_journees, i);                        

                    }
                    // Reshuffling between days keeps the same teams from always choosing first and
                    // taking the best-fitting opponents.
                    this._listeEquipes = this._listeEquipes.OrderBy(x => Guid.NewGuid()).ToList();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AttribuerLesMatchsAuxEquipes"));
            }
            return liste_journees;
        }

        private List<List<int[]>> AjouterMatchEquipe(EquipePhase1NCAAHelper equipePhase1NCAAHelper, List<List<int[]>> liste_journees, int journee)
        {
            try
            {
                // A filled slot means this team was already picked as an opponent on this day, and
                // that match is already in the list.
                if (equipePhase1NCAAHelper.ListeMatchsPrevus[journee] == null) // Si il n'y a pas encore de match de prévu
                {
                    // Recherche du domicile ou non, en alternance
                    bool domicile = equipePhase1NCAAHelper.MatchADomicile(journee);

                    // Limitations des équipes pour lesquelles ça ne vaut plus le coup de chercher

                    float[] renomee = GetRenomeeEquipeAdverse(equipePhase1NCAAHelper);

                    // The window comes from the quotas this team has not used yet. A returned id
                    // of 0 means no opponent was found.
                    int idEquipeAdverse = RechercherUneEquipeAAffronter(equipePhase1NCAAHelper, journee, renomee, domicile);
                    if (idEquipeAdverse > 0)
                    {
                        // The pair is stored as [home, away] using the parity computed here, not
                        // any home flag changed later inside the search.
                        if (domicile)
                            liste_journees[journee].Add(new int[] { equipePhase1NCAAHelper.IdEquipe, idEquipeAdverse });
                        else
                            liste_journees[journee].Add(new int[] { idEquipeAdverse, equipePhase1NCAAHelper.IdEquipe });
                    }
                }


            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterMatchEquipe"));
            }
            return liste_journees;
        }

        /// <summary>
        /// Returns the chosen opponent id, or 0. The search first tries free teams from another
        /// conference with opposite parity inside the window. Failing that, it tries any free team
        /// from another conference within the window widened by 15 points. Candidates are scanned
        /// from a random start, wrapping around, until one passes the renown and quota tests.
        /// </summary>
        private int RechercherUneEquipeAAffronter(EquipePhase1NCAAHelper equipePhase1NCAAHelper, int journee, float[] renomee_a_chercher, bool domicile_parametre)
        {
            int idEquipeAdverse = 0;
            try
            {
                // Activation de changement de match si plus de match trouvé, à passer un certain palier de renomee.
                bool domicile = domicile_parametre;

                // Recherche des équipes qui n'ont pas encore de match prévu à la journée, et pour qui l'écart de renomée passera à un moindre point plus tard

                Random rand = Partie_Memoire.random;

                // Renown points added to both ends of the window. It also drives relaxation: above
                // 15, similar-renown caps are ignored and the stored home flag is flipped.
                float ajout = 0;

                // Recherche de l'équipe à affronter
                List<EquipePhase1NCAAHelper> listeTmpEquipeAdverse = this._listeEquipes
                .Where(u => u.ListeMatchsPrevus[journee] == null
                        && u.IdConference != equipePhase1NCAAHelper.IdConference
                        && (domicile && !u.MatchADomicile(journee) || !domicile && u.MatchADomicile(journee))
                        && u.RenomeeEquipe >= renomee_a_chercher[0] && u.RenomeeEquipe <= renomee_a_chercher[1]).ToList();

                // The fallback drops the parity filter and widens the window by 15 points; for
                // example [40, 70] becomes [25, 85].
                if (listeTmpEquipeAdverse.Count == 0)
                {

                    ajout = 15;
                    listeTmpEquipeAdverse = this._listeEquipes.Where(u => u.ListeMatchsPrevus[journee] == null
                            && u.IdConference != equipePhase1NCAAHelper.IdConference
                            && u.RenomeeEquipe >= renomee_a_chercher[0] - ajout && u.RenomeeEquipe <= renomee_a_chercher[1] + ajout).ToList();

                }

                if (listeTmpEquipeAdverse.Count > 0)
                {
                    int index = rand.Next(0, listeTmpEquipeAdverse.Count);
                    int nbLoop = 0;

                    // Each full pass without a match adds 10 to ajout and rebuilds the candidates,
                    // and the loop ends once ajout reaches 30. Starting from 0, passes use 0, 10
                    // and 20; starting from 15, they use 15 and 25.
                    while (idEquipeAdverse == 0 && nbLoop < listeTmpEquipeAdverse.Count && ajout < 30)
                    {
                        // A difference of 10 to 40 points makes the candidate the weaker side. It
                        // is accepted only while this team has a weaker-opponent quota left and
                        // the candidate has a stronger-opponent quota left. For example, 80
                        // against 55 gives a difference of 25, so the match is taken if both
                        // quotas allow.
                        if (equipePhase1NCAAHelper.RenomeeEquipe - listeTmpEquipeAdverse[index].RenomeeEquipe >= 10
                            && equipePhase1NCAAHelper.RenomeeEquipe - listeTmpEquipeAdverse[index].RenomeeEquipe <= 40
                        && equipePhase1NCAAHelper.MaximumContreRenomeeInferieure - equipePhase1NCAAHelper.MatchsContreRenomeeInferieure > 0
                        && listeTmpEquipeAdverse[index].MaximumContreRenomeeSuperieure - listeTmpEquipeAdverse[index].MatchsContreRenomeeSuperieure > 0
                        )
                        {
                            equipePhase1NCAAHelper.MatchsContreRenomeeInferieure++;
                            idEquipeAdverse = listeTmpEquipeAdverse[index].IdEquipe;
                            listeTmpEquipeAdverse[index].MatchsContreRenomeeSuperieure++;
                            // Both slots get the same match number, and the candidate's home flag
                            // is the opposite of this team's.
                            listeTmpEquipeAdverse[index].ListeMatchsPrevus[journee] = new Tuple<int, int, int, bool>(this._idMatchActuel, equipePhase1NCAAHelper.IdEquipe, journee, !domicile);
                            equipePhase1NCAAHelper.ListeMatchsPrevus[journee] = new Tuple<int, int, int, bool>(this._idMatchActuel, listeTmpEquipeAdverse[index].IdEquipe, journee, domicile);
                            this._idMatchActuel++;

                        }
                        else if (equipePhase1NCAAHelper.RenomeeEquipe - listeTmpEquipeAdverse[index].RenomeeEquipe <= -10
                            && equipePhase1NCAAHelper.RenomeeEquipe - listeTmpEquipeAdverse[index].RenomeeEquipe >= -40
                        && equipePhase1NCAAHelper.MaximumContreRenomeeSuperieure - equipePhase1NCAAHelper.MatchsContreRenomeeSuperieure > 0
                        && listeTmpEquipeAdverse[index].MaximumContreRenomeeInferieure - listeTmpEquipeAdverse[index].MatchsContreRenomeeInferieure > 0
                        )
                        {
                            // Mirror case: the candidate is 10 to 40 points stronger, so this
                            // team's stronger counter and the candidate's weaker counter move
                            // together.
                            equipePhase1NCAAHelper.MatchsContreRenomeeSuperieure++;
                            idEquipeAdverse = listeTmpEquipeAdverse[index].IdEquipe;
                            listeTmpEquipeAdverse[index].MatchsContreRenomeeInferieure++;
                            listeTmpEquipeAdverse[index].ListeMatchsPrevus[journee] = new Tuple<int, int, int, bool>(this._idMatchActuel, equipePhase1NCAAHelper.IdEquipe, journee, !domicile);
                            equipePhase1NCAAHelper.ListeMatchsPrevus[journee] = new Tuple<int, int, int, bool>(this._idMatchActuel, listeTmpEquipeAdverse[index].IdEquipe, journee, domicile);
                            this._idMatchActuel++;

                        }
                        else if(equipePhase1NCAAHelper.RenomeeEquipe - listeTmpEquipeAdverse[index].RenomeeEquipe >= -30
                            && equipePhase1NCAAHelper.RenomeeEquipe - listeTmpEquipeAdverse[index].RenomeeEquipe <= 30)
                        {
                            // Any difference within 30 points can count as a similar-renown match,
                            // including pairs rejected above because a quota ran out; 60 against
                            // 45 with no weaker quota left lands here. Once ajout passes 15 (20 or
                            // 25), neither team's similar-renown cap is enforced.
                            if (equipePhase1NCAAHelper.MaximumContreRenomeeEgale - equipePhase1NCAAHelper.MatchsContreRenomeeEgale > 0 || ajout > 15)
                            {
                                if (listeTmpEquipeAdverse[index].MaximumContreRenomeeEgale - listeTmpEquipeAdverse[index].MatchsContreRenomeeEgale > 0 || ajout > 15)
                                {

                                    equipePhase1NCAAHelper.MatchsContreRenomeeEgale++;
                                    idEquipeAdverse = listeTmpEquipeAdverse[index].IdEquipe;
                                    listeTmpEquipeAdverse[index].MatchsContreRenomeeEgale++;
                                    listeTmpEquipeAdverse[index].ListeMatchsPrevus[journee] = new Tuple<int, int, int, bool>(this._idMatchActuel, equipePhase1NCAAHelper.IdEquipe, journee, !domicile);
                                    equipePhase1NCAAHelper.ListeMatchsPrevus[journee] = new Tuple<int, int, int, bool>(this._idMatchActuel, listeTmpEquipeAdverse[index].IdEquipe, journee, domicile);
                                    this._idMatchActuel++;

                                }
                            }
                        }

                        // The index advances cyclically, so each candidate is tried once per pass
                        // starting from the random position.
                        nbLoop++;
                        index++;
                        if (index >= listeTmpEquipeAdverse.Count)
                            index = 0;

                        // Rebuild the candidates with the wider window and without the parity
                        // filter.
                        if (nbLoop >= listeTmpEquipeAdverse.Count && ajout < 30 && idEquipeAdverse == 0)
                        {
                            ajout += 10;
                            nbLoop = 0;

                            // On essaye désormais à l'autre endroit, si jamais on se retrouve dans les valeurs intérieures en fin de saison ( ex : une équipe a déjà fait toutes les autre tous les matchs restant contre des supérieures
                            //Et uniquement des inférieures restantes )
                            if (ajout > 15)
                                domicile = !domicile_parametre;

                            // From ajout 20 on, the home flag written into both slots is the
                            // reverse of the requested one.
                            listeTmpEquipeAdverse = this._listeEquipes.Where(u => u.ListeMatchsPrevus[journee] == null
                            && u.IdConference != equipePhase1NCAAHelper.IdConference
                            && u.RenomeeEquipe >= renomee_a_chercher[0] - ajout && u.RenomeeEquipe <= renomee_a_chercher[1] + ajout).ToList();

                            // If the rebuilt list is empty, the loop condition nbLoop < Count
                            // fails and the search ends with 0.
                            index = rand.Next(0, listeTmpEquipeAdverse.Count);
                        }

                    }
                }



            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherUneEquipeAAffronter"));
            }
            return idEquipeAdverse;
        }

        private float[] GetRenomeeEquipeAdverse(EquipePhase1NCAAHelper equipe)
        {
            // Default window when every quota is used: renown plus or minus 40, clipped to 0 to
            // 100; renown 80 gives [40, 100].
            float[] renomee = new float[] { equipe.RenomeeEquipe - 40 < 0 ? 0 : equipe.RenomeeEquipe - 40, equipe.RenomeeEquipe + 40 > 100 ? 100 : equipe.RenomeeEquipe + 40 };
            // The first unused quota wins, checked in the order weaker, stronger, similar.
            if (equipe.MatchsContreRenomeeInferieure < equipe.MaximumContreRenomeeInferieure)
            {
                // Weaker opponents: for renown 80 this gives [40, 70].
                renomee = new float[] { equipe.RenomeeEquipe - 40, equipe.RenomeeEquipe - 10 };
            }
            else if (equipe.MatchsContreRenomeeSuperieure < equipe.MaximumContreRenomeeSuperieure)
            {
                // Stronger opponents: for renown 30 this gives [40, 70].
                renomee = new float[] { equipe.RenomeeEquipe + 10, equipe.RenomeeEquipe + 40 };
            }
            else if (equipe.MatchsContreRenomeeEgale < equipe.MaximumContreRenomeeEgale)
            {
                // Similar opponents: for renown 60 this gives [35, 85].
                renomee = new float[] { equipe.RenomeeEquipe - 25, equipe.RenomeeEquipe + 25 };
            }
            // The lower bound is clamped into 0 to 70 and the upper bound into 35 to 100. A
            // similar window for renown 20, [-5, 45], becomes [0, 45], while a weaker window for
            // 95, [55, 85], is unchanged.
            renomee[0] = renomee[0] < 0 ? 0 : renomee[0];
            renomee[0] = renomee[0] > 70 ? 70 : renomee[0];

            renomee[1] = renomee[1] > 100 ? 100 : renomee[1];
            renomee[1] = renomee[1] < 35 ? 35 : renomee[1];
            return renomee;
        }

    }
}
