using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using System.Data;
using LibSVC.Joueurs;
using LibTRANSVERSE;
using LibMETIER;
using LibSVC;
using LibMETIER.Contrats;
using LibMEMOIRE;
using static LibSVC.Contrats.Contrats_SVC;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes.Clubs;
using static LibSVC.Competitions.Competitions_SVC;
using static LibSVC.Equipes.EquipesClubs_SVC;
using static LibSVC.Joueurs.Joueurs_SVC;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Scouting;
using static LibSVC.Scouting.Scouting_SVC;
using LibMETIER.Options;
using static LibSVC.Options.Options_SVC;

namespace LibSVC.Joueurs
{
    /// <summary>
    /// Sous couche logique liee a la classe specifique.
    /// </summary>
    public class Filtres_Joueurs_SVC
    {
        #region Variables

        private const string nomClasse = "Filtres_Joueurs_SVC";

        #endregion

        // Methodes 

        /// <summary>
        /// Avec un numero de Nationalite
        /// Retourne la liste des joueurs qui correspondent ou pas a la nationalite selon l'operateur
        /// </summary>
        /// <param name="nationalite">Numero de Nationalite a trier</param>
        public static List<Joueur> TrierSelonNationalite(int operateur, int nationalite, List<Joueur> amj)
        {
            List<Joueur> mj = new List<Joueur>();
            for (int i = 0; i < amj.Count; i++)
            {
                // 4 means "has", 5 means "has not". Any other operator value yields an empty list.
                if (operateur == 4)
                {
                    if (amj[i].EtatCivil.Nationalite == nationalite || amj[i].EtatCivil.Nationalite_bis == nationalite) // Si il la contient
                        mj.Add(amj[i]);
                }
                else if (operateur == 5)
                {
                    // Exclusion needs both nationalities to differ, so a dual national is dropped
                    // if either nationality matches.
                    if (amj[i].EtatCivil.Nationalite != nationalite && amj[i].EtatCivil.Nationalite_bis != nationalite) // Si il le contient pas	                        
                        mj.Add(amj[i]);
                }
            }
            return mj;
        }

        // On remet les joueurs qui sont des postes voulus
        public static List<Joueur> TrierSelonPoste(int operateur, int[] Poste, List<Joueur> amj)
        {
            List<Joueur> mj = new List<Joueur>();
            for (int i = 0; i < amj.Count; i++)
            {
                // Only slots 1 to 5 of the position arrays are compared and slot 0 is ignored.
                // Both arrays therefore need at least six entries.
                int[] mpostes = amj[i].Aptitudes.Poste;
                // Operator 4 keeps a player who reaches every requested level. Operator 5 keeps
                // only a player who is below every level. A player who is above on some slots and
                // below on others is kept by neither.
                if (operateur == 4 && mpostes[1] >= Poste[1] && mpostes[2] >= Poste[2] && mpostes[3] >= Poste[3] && mpostes[4] >= Poste[4] && mpostes[5] >= Poste[5])
                {
                    mj.Add(amj[i]);
                }
                else if (operateur == 5 && mpostes[1] < Poste[1] && mpostes[2] < Poste[2] && mpostes[3] < Poste[3] && mpostes[4] < Poste[4] && mpostes[5] < Poste[5])
                {
                    mj.Add(amj[i]);
                }
            }
            return mj;
        }

        // On enleve les joueurs à la retraite
        public static List<Joueur> TrierSelonRetraite(List<Joueur> amj)
        {
            // The input list is modified in place, and the same list is returned. After RemoveAt,
            // the index steps back so the element that moved into slot i is checked too. Null
            // entries are removed along with retired players.
            for (int i = 0; i < amj.Count; i++)
            {
                if (amj[i] == null || amj[i].EtatCivil.Retraite == 1)
                {
                    amj.RemoveAt(i);
                    i--;
                }
            }
            return amj;
        }

        /// <summary>
        /// Avec un operateur et une valeur
        /// Retourne la liste des joueurs qui ne correspondent pas au couple operateur/valeur
        /// </summary>
        /// <param name="operateur">Type d'operateur utilise pour comparer</param>
        /// <param name="valeur">Valeur max a tester</param>
        public static List<Joueur> TrierSelonValeur(int operateur, int valeur, List<Joueur> amj)
        {
            List<Joueur> mj = new List<Joueur>();
            for (int i = 0; i < amj.Count; i++)
            {
                // Affichage des joueurs avec une valeur affichage, on ne considere pas ceux dont on ne peut pas les acheter (statut non 0) ou qui ont été supprimés
                if (amj[i].ValeurAffichage > 0)
                {
                    // Operators 0 to 3 mean not equal, equal, strictly lower and strictly higher.
                    // Any other value yields an empty list.
                    if (operateur == 0 && amj[i].Valeur != valeur) // Si il correspond pas
                        mj.Add(amj[i]);
                    else if (operateur == 1 && amj[i].Valeur == valeur) // Si il correspond
                        mj.Add(amj[i]);
                    else if (operateur == 2 && amj[i].Valeur < valeur) // Si il est inferieur
                        mj.Add(amj[i]);
                    else if (operateur == 3 && amj[i].Valeur > valeur) // Si il est superieur
                        mj.Add(amj[i]);
                }
            }
            return mj;
        }

        /// <summary>
        /// Avec un operateur et un age
        /// Retourne la liste des joueurs qui ne correspondent pas au couple operateur/age
        /// </summary>
        /// <param name="operateur">Type d'operateur utilise pour comparer</param>
        /// <param name="age">Age max a tester</param>
        public static List<Joueur> TrierSelonAge(int operateur, int age, List<Joueur> amj)
        {
            List<Joueur> mj = new List<Joueur>();
            for (int i = 0; i < amj.Count; i++)
            {
                // The bounds are strict, so with operator 2 and age 25 a player aged 25 is not
                // kept. An unknown operator yields an empty list.
                if (operateur == 0 && amj[i].EtatCivil.Age != age) // Si il correspond pas
                    mj.Add(amj[i]);
                else if (operateur == 1 && amj[i].EtatCivil.Age == age) // Si il correspond
                    mj.Add(amj[i]);
                else if (operateur == 2 && amj[i].EtatCivil.Age < age) // Si il est inferieur
                    mj.Add(amj[i]);
                else if (operateur == 3 && amj[i].EtatCivil.Age > age) // Si il est superieur
                    mj.Add(amj[i]);
            }
            return mj;
        }

        /// <summary>
        /// Avec un numero de sexe
        /// Retourne la liste des joueurs qui ne correspondent pas au sexe
        /// </summary>
        /// <param name="sexe">Numero de sexe a trier</param>
        public static List<Joueur> TrierSelonLeSexe(int operateur, int sexe, List<Joueur> mj)
        {
            // Unlike the loop-based filters, an unknown operator here returns the input list
            // itself, not a copy.
            if (operateur == 5)
                return mj.Where(u => u.EtatCivil.Sexe != sexe).ToList();
            if (operateur == 4)
                return mj.Where(u => u.EtatCivil.Sexe == sexe).ToList();

            return mj;
        }

        /// <summary>
        /// Avec un statut
        /// Retourne la liste des joueurs qui correspondent ou pas au statut selon l'operateur
        /// </summary>
        /// <param name="statut">Statut a trier</param>
        public static List<Joueur> TrierSelonLeStatut(int operateur, byte statut, List<Joueur> mj)
        {
            // As with sex, an unknown operator returns the same list instance unfiltered.
            if (operateur == 5)
                return mj.Where(u => u.Statut != statut).ToList();
            if (operateur == 4)
                return mj.Where(u => u.Statut == statut).ToList();

            return mj;
        }

        /// <summary>
        /// Avec un id d'une langue parlee, un operateur
        /// Retourne la liste des joueurs qui ne correspondent pas a la valeur
        /// </summary>
        /// <param name="id_langue">Permet de trier selon si le joueur parle cette langue ou pas</param>
        public static List<Joueur> TrierSelonlangueParlee(int operateur, int id_langue, List<Joueur> mj)
        {
            switch (operateur)
            {
                // Operators 7 and 9 both keep players for whom the lookup finds no language entry,
                // with 70 passed as the level argument. Operators 6 and 8 keep the players for
                // whom it does.
                case 7:
                case 9:
                    return mj.Where(u => u.EtatCivil.RechercherLaLangueParleeParLeJoueur(id_langue, 70) == null).ToList();
                case 6:
                case 8:
                    return mj.Where(u => u.EtatCivil.RechercherLaLangueParleeParLeJoueur(id_langue, 70) != null).ToList();
                default:
                    return mj;
            }
        }

        /// <summary>
        /// Avec un operateur et une taille
        /// Retourne la liste des joueurs qui ne correspondent pas au couple operateur/taille
        /// </summary>
        /// <param name="operateur">Type d'operateur utilise pour comparer</param>
        /// <param name="taille">Taille max a tester</param>
        public static List<Joueur> TrierSelonTaille(int operateur, int taille, List<Joueur> amj)
        {
            List<Joueur> mj = new List<Joueur>();
            for (int i = 0; i < amj.Count; i++)
            {
                if (operateur == 0 && amj[i].EtatCivil.Taille != taille) // Si il correspond pas
                    mj.Add(amj[i]);
                else if (operateur == 1 && amj[i].EtatCivil.Taille == taille) // Si il correspond
                    mj.Add(amj[i]);
                else if (operateur == 2 && amj[i].EtatCivil.Taille < taille) // Si il est inferieur
                    mj.Add(amj[i]);
                else if (operateur == 3 && amj[i].EtatCivil.Taille > taille) // Si il est superieur
                    mj.Add(amj[i]);
            }
            return mj;
        }

        /// <summary>
        /// Avec un type de contrat a tester ( libre, fin prochaine, fin prochaine saison)
        /// Retourne la liste des joueurs dont le contrat ne correspond pas au type de contrat
        /// </summary>
        /// <param name="contrat_type">Numero du contrat a tester, l'operateur indique si ca doit correspondre ou pas</param>
        public static List<Joueur> TrierSelonContrat(int operateur, int contrat_type, List<Joueur> amj)
        {
            List<Joueur> mj = new List<Joueur>();
            // The reference point for "contract ending soon" is the current game date plus three
            // months. A contract whose end date falls on or before that point counts as ending
            // soon.
            DateTime date_limite = LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.AddMonths(3);
            // This is 10 July of the year after the season's start year, built as month 7 and day
            // 10. Case 3 treats a contract ending on or before that date as ending before the new
            // season.
            DateTime fin_nouvelle_saison = new DateTime(Calculs.GetAnneeDebut() + 1, 7, 10); //Nouvelle saison a partir du 7/10/nouvellesaison
            ContratJoueur contrat_joueur = null;
            for (int i = 0; i < amj.Count; i++)
            {
                contrat_joueur = null;
                switch (contrat_type)
                {
                    case 1:
                        // Contract type 1 is decided on team alone. IdEquipe 0 counts as having no
                        // team.
                        if (operateur == 4 && amj[i].EtatCivil.IdEquipe == 0)
                        {
                            mj.Add(amj[i]);
                        }
                        else if (operateur == 5 && amj[i].EtatCivil.IdEquipe != 0)
                        {
                            mj.Add(amj[i]);
                        }
                        break;
                    case 2:
                        // Operator 4 keeps only players with Statut 0, a team and a current
                        // contract ending by the three-month limit. A player whose contract lookup
                        // returns null is not kept.
                        if (operateur == 4 && amj[i].Statut == 0)
                        {
                            //si il a une equipe
                            if (amj[i].EtatCivil.IdEquipe > 0)
                            {
                                //on recherche son contrat                                             
                                if ((contrat_joueur = RechercherContratJoueurEnCours(amj[i].EtatCivil.IdJoueur)) != null)
                                {
                                    if (contrat_joueur.DateFinContrat.CompareTo(date_limite) <= 0)
                                    {
                                        mj.Add(amj[i]);
                                    }
                                }
                            }
                        }
                        else if (operateur == 5 && amj[i].EtatCivil.IdEquipe > 0)
                        {
                            // For exclusion, a player with a team is kept unless Statut is 0 and
                            // the contract is found and ending soon. Players without a team are
                            // never kept here.
                            if (amj[i].Statut == 0 && (contrat_joueur = RechercherContratJoueurEnCours(amj[i].EtatCivil.IdJoueur)) != null)
                            {
                                //fin de contrat proche, on l'ajoute pas
                                if (contrat_joueur.DateFinContrat.CompareTo(date_limite) <= 0)
                                {
                                    continue;
                                }
                            }
                            mj.Add(amj[i]);
                        }
                        break;
                    case 3:
                        // This mirrors type 2, but uses the new-season date instead of the
                        // three-month limit.
                        if (operateur == 4 && amj[i].Statut == 0)
                        {
                            //si il a une equipe
                            if (amj[i].EtatCivil.IdEquipe > 0)
                            {
                                //on recherche son contrat   
                                if ((contrat_joueur = RechercherContratJoueurEnCours(amj[i].EtatCivil.IdJoueur)) != null)
                                {
                                    //et on test si c'est le contrat qui correspond aux contraintes : Fin de contrat à la date de la nouvelle saison
                                    if (contrat_joueur.DateFinContrat <= fin_nouvelle_saison)
                                    {
                                        mj.Add(amj[i]);
                                    }
                                }
                            }
                        }
                        else if (operateur == 5 && amj[i].EtatCivil.IdEquipe > 0)
                        {
                            if (amj[i].Statut == 0 && (contrat_joueur = RechercherContratJoueurEnCours(amj[i].EtatCivil.IdJoueur)) != null)
                            {
                                //le contrat correspond aux contraintes : Fin de contrat avant la nouvelle saison -> on l'ajoute pas
                                if (contrat_joueur.DateFinContrat <= fin_nouvelle_saison)
                                {
                                    continue;
                                }
                            }
                            mj.Add(amj[i]);
                        }
                        break;
                    default:
                        //Contrat actuel
                        if (operateur == 4)
                        {
                            if (amj[i].EtatCivil.IdEquipe > 0)
                            {
                                if (amj[i].Statut == 0)
                                {
                                    //on recherche son contrat                                             
                                    if ((contrat_joueur = RechercherContratJoueurEnCours(amj[i].EtatCivil.IdJoueur)) != null)
                                    {
                                        if (contrat_joueur.DateFinContrat.CompareTo(date_limite) <= 0)
                                        {
                                            continue;
                                        }
                                    }
                                    if (amj[i].EtatCivil.IdEquipe > 0)
                                        mj.Add(amj[i]);
                                    //statut libre, peut importe
                                }
                                else
                                {
                                    mj.Add(amj[i]);
                                }
                            }
                        }
                        else
                        {
                            // For any other operator, free players and players with a non-zero
                            // Statut are kept as they are. A Statut 0 player with a team is kept
                            // only when a contract is found and it ends by the limit.
                            if (amj[i].Statut == 0 && amj[i].EtatCivil.IdEquipe != 0)
                            {
                                //on recherche son contrat      
                                if ((contrat_joueur = RechercherContratJoueurEnCours(amj[i].EtatCivil.IdJoueur)) == null)
                                {
                                    continue;
                                }
                                if (contrat_joueur.DateFinContrat.CompareTo(date_limite) > 0)
                                {
                                    continue;
                                }
                            }
                            //statut libre, peut importe                                                       
                            mj.Add(amj[i]);
                        }
                        break;
                }

            }
            return mj;
        }

        /// <summary>
        /// Avec un nb d'annees effectuees et une competition, on recupere pour chaque joueur le nombre d'annee effectuées des competitions du groupe de la competition (ex : j'ai une ligue pro, et le joueur a joue en N1, ca compte dans pro)
        /// Retourne la liste des joueurs qui ne correspondent pas au nb d'annee effecutees
        /// </summary>
        /// <param name="nb_annees">Nombre d'annees effectuees a comparer selon l'operateur</param>
        public static List<Joueur> TrierSelonLeCursus(int operateur, int nb_annees, int id_competition,List<Joueur> amj)
        {
            JoueurCursus joueur_cursus = null;
            List<Joueur> mj = new List<Joueur>();
            for (int i = 0; i < amj.Count; i++)
            {
                 // A player with no career entry for the competition counts as having zero years.
                 joueur_cursus = amj[i].EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(id_competition, false);
                int nombre_annee_effectuees = joueur_cursus == null ? 0 : joueur_cursus.AnneesEffectuees;
                if (operateur == 0 && nombre_annee_effectuees != nb_annees) // Si il correspond pas
                    mj.Add(amj[i]);
                else if (operateur == 1 && nombre_annee_effectuees == nb_annees) // Si il correspond
                    mj.Add(amj[i]);
                else if (operateur == 2 && nombre_annee_effectuees < nb_annees) // Si il est inferieur
                    mj.Add(amj[i]);
                else if (operateur == 3 && nombre_annee_effectuees > nb_annees) // Si il est superieur
                    mj.Add(amj[i]);

            }
            return mj;
        }

        /// <summary>
        /// Avec un nombre d'etoiles, compare le niveau estime du joueur (rapport de scouting) selon l'operateur
        /// Retourne la liste des joueurs dont le niveau estime est inferieur ou superieur au nombre d'etoiles
        /// </summary>
        /// <param name="nb_etoiles">Nombre d'etoiles a comparer</param>
        public static List<Joueur> TrierSelonLeNiveauEstime(int operateur, double nb_etoiles, List<Joueur> amj)
        {
            try
            {
                

                CompetitionNiveauMoyen niveauCompetition = null;
                Competition championnatDuJoueur = null;
                EquipeClub equipeJ = null;
                double niveau_attendu_en_etoiles = 0;

                // The star scale depends on the managed team's championship. With no managed team,
                // or with a team lacking a championship or average level, the fallback scale below
                // is used.
                if (LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0 && niveauCompetition == null)
                {
                    equipeJ = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(LibMEMOIRE.Partie.Partie_Memoire.Equipe_id);
                    // This assumes the lookup returns a team for a positive Equipe_id. A null
                    // result throws, which the catch turns into the unfiltered list.
                    if (equipeJ.ChampionnatId > 0)
                    {
                        championnatDuJoueur = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(equipeJ.ChampionnatId);
                        niveauCompetition = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(championnatDuJoueur);
                    }
                }

                if (niveauCompetition == null || equipeJ == null)
                {
                    // On the fallback scale the stars are first multiplied by 4, converted with
                    // GetNiveauEtoilesFromMoyenneJoueur, and then divided by 5.
                    niveau_attendu_en_etoiles = Joueurs_SVC.GetNiveauEtoilesFromMoyenneJoueur(nb_etoiles * 4) / 5;
                    switch (operateur)
                    {
                        case 2:
                            // Players without a scouting report are always dropped. Both bounds
                            // are inclusive, so an exact match passes either way.
                            return amj.Where(u => u.RapportSurLeJoueur != null && u.RapportSurLeJoueur.NiveauJoueur <= niveau_attendu_en_etoiles).ToList();
                        case 3:
                            return amj.Where(u => u.RapportSurLeJoueur != null && u.RapportSurLeJoueur.NiveauJoueur >= niveau_attendu_en_etoiles).ToList();
                        default:
                            return amj;
                    }
                }
                // On the championship scale one star equals 20 points, so 3.5 stars compares
                // against 70.
                niveau_attendu_en_etoiles = nb_etoiles * 20;
                switch (operateur)
                {
                    case 2:
                        return amj.Where(u => u.RapportSurLeJoueur != null && Joueurs_SVC.GetNiveauEtoilesFromNiveauJoueur(u.RapportSurLeJoueur.NiveauJoueur, niveauCompetition) <= niveau_attendu_en_etoiles).ToList();
                    case 3:
                        return amj.Where(u => u.RapportSurLeJoueur != null && Joueurs_SVC.GetNiveauEtoilesFromNiveauJoueur(u.RapportSurLeJoueur.NiveauJoueur, niveauCompetition) >= niveau_attendu_en_etoiles).ToList();
                    default:
                        return amj;
                }

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Filtres_Joueurs_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(MethodBase.GetCurrentMethod().Name));
            }
            // This is reached only after an exception. The caller then gets the input list
            // unfiltered.
            return amj;
        }

        /// <summary>
        /// Avec un nombre d'etoiles, compare le potentiel estime du joueur (rapport de scouting) selon l'operateur
        /// Retourne la liste des joueurs dont le potentiel est inferieur ou superieur au nombre d'etoiles
        /// </summary>
        /// <param name="nb_etoiles">Nombre d'etoiles a comparer</param>
        public static List<Joueur> TrierSelonLePotentiel(int operateur, double nb_etoiles, List<Joueur> amj)
        {
            try
            {


                CompetitionNiveauMoyen niveauCompetition = null;
                Competition championnatDuJoueur = null;
                EquipeClub equipeJ = null;
                double niveau_attendu_en_etoiles = 0;

                // The potential filter resolves the scale the same way as the estimated level
                // filter.
                if (LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0 && niveauCompetition == null)
                {
                    equipeJ = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(LibMEMOIRE.Partie.Partie_Memoire.Equipe_id);
                    if (equipeJ.ChampionnatId > 0)
                    {
                        championnatDuJoueur = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(equipeJ.ChampionnatId);
                        niveauCompetition = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(championnatDuJoueur);
                    }
                }

                if (niveauCompetition == null || equipeJ == null)
                {
                    // On the fallback scale the stored potential is compared directly against
                    // stars times 4, so 3 stars compares against 12.
                    niveau_attendu_en_etoiles = nb_etoiles * 4;
                    switch (operateur)
                    {
                        case 2:
                            return amj.Where(u => u.RapportSurLeJoueur != null && u.RapportSurLeJoueur.Potentiel <= niveau_attendu_en_etoiles).ToList();
                        case 3:
                            return amj.Where(u => u.RapportSurLeJoueur != null && u.RapportSurLeJoueur.Potentiel >= niveau_attendu_en_etoiles).ToList();
                        default:
                            return amj;
                    }
                }
                niveau_attendu_en_etoiles = nb_etoiles * 20;
                switch (operateur)
                {
                    case 2:
                        // With a championship scale, each player's estimated maximum level is
                        // computed from the report and then converted to stars on the
                        // 20-points-per-star scale.
                        return amj.Where(u => u.RapportSurLeJoueur != null && Joueurs_SVC.GetPotentielEtoilesFromPotentielJoueur(LibSVC.Entrainements.Entrainement_SVC.RechercherLeNiveauMaxEstimeDuJoueur(u, u.RapportSurLeJoueur), niveauCompetition) <= niveau_attendu_en_etoiles).ToList();
                    case 3:
                        return amj.Where(u => u.RapportSurLeJoueur != null && Joueurs_SVC.GetPotentielEtoilesFromPotentielJoueur(LibSVC.Entrainements.Entrainement_SVC.RechercherLeNiveauMaxEstimeDuJoueur(u, u.RapportSurLeJoueur), niveauCompetition) >= niveau_attendu_en_etoiles).ToList();
                    default:
                        return amj;
                }

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Filtres_Joueurs_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(MethodBase.GetCurrentMethod().Name));
            }
            // After an exception the unfiltered input list is returned.
            return amj;
        }

        /// <summary>
        /// Avec un nombre d'etoiles, compare la frequence de blessure estimee du joueur (rapport de scouting) selon l'operateur
        /// Retourne la liste des joueurs dont la frequence de blessure est inferieure ou superieure au nombre d'etoiles
        /// </summary>
        /// <param name="nb_etoiles">Nombre d'etoiles a comparer</param>
        public static List<Joueur> TrierSelonLaFrequenceDeBlessure(int operateur, double nb_etoiles, List<Joueur> amj)
        {
            try
            {
                
                // Injury frequency always uses the stars-times-4 scale, with no championship
                // lookup. For example, 2.5 stars compares against 10.
                double niveau_attendu_en_etoiles = nb_etoiles * 4;
                switch (operateur)
                {
                    case 2:
                        return amj.Where(u => u.RapportSurLeJoueur != null && u.RapportSurLeJoueur.FrequenceBlessure <= niveau_attendu_en_etoiles).ToList();
                    case 3:
                        return amj.Where(u => u.RapportSurLeJoueur != null && u.RapportSurLeJoueur.FrequenceBlessure >= niveau_attendu_en_etoiles).ToList();
                    default:
                        return amj;
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Filtres_Joueurs_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(MethodBase.GetCurrentMethod().Name));
            }
            return amj;
        }


        /// <summary>
        /// Retourne la liste des joueurs dont l'equipe participe a la competition
        /// </summary>
        public static List<Joueur> TrierSelonCompetition(CompetitionClub competition, List<Joueur> amj)
        {
            try
            {
                // Players without a team are never kept. If the competition or its team list is
                // null, the exception path returns the whole input list.
                return amj.Where(u => u.EtatCivil.IdEquipe > 0 && competition.ListEquipes.Contains(u.EtatCivil.IdEquipe)).ToList();
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Filtres_Joueurs_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(MethodBase.GetCurrentMethod().Name));
            }
            return amj;
        }
        /// <summary>
        /// Avec un operateur et une valeur
        /// Retourne la liste des joueurs qui ne correspondent pas au couple operateur/valeur sur une des notes selon le type
        /// </summary>
        /// <param name="operateur">Type d'operateur utilise pour comparer</param>
        /// <param name="valeur_note">Valeur max a tester</param>
        public static List<Joueur> TrierSelonNotes(int operateur, int valeur_note, int type_note, List<Joueur> amj)
        {
            List<Joueur> mj = new List<Joueur>();
            for (int i = 0; i < amj.Count; i++)
            {
                // Note types are offset by 7, so type_note 7 reads attribute 0 (TroisPts). The
                // value returned is the attribute itself, not a position.
                int index = IndexAttribut(type_note - 7, amj[i]);
                // A value of 0 is skipped. This includes any type with no case in IndexAttribut,
                // which returns 0, so such players are never kept.
                if (index > 0)
                {
                    // The operators are the same as for value and age, with strict bounds for 2
                    // and 3. An unknown operator yields an empty list.
                    if (operateur == 0 && index != valeur_note) // Si il correspond pas
                        mj.Add(amj[i]);
                    else if (operateur == 1 && index == valeur_note) // Si il correspond
                        mj.Add(amj[i]);
                    else if (operateur == 2 && index < valeur_note) // Si il est inferieur
                        mj.Add(amj[i]);
                    else if (operateur == 3 && index > valeur_note) // Si il est superieur
                        mj.Add(amj[i]);
                }
            }
            return mj;
        }


        /// <summary>
        /// Retourne la liste des joueurs qui correspondent a la liste ou pas
        /// </summary>
        /// <param name="nom">Que l'on ajoute ou pas</param>
        public static List<Joueur> TrierSelonNom(string[] nom, List<Joueur> amj)
        {
            List<Joueur> mj = new List<Joueur>();
            for (int i = 0; i < amj.Count; i++)
            {
                int j = 0;
                bool OK = true;
                // Every search term must appear in either the last name or the first name, so
                // terms act as AND. An empty term array keeps every player.
                while (j < nom.Length)
                {
                    // Names and search term are compared lowercased and without diacritics.
                    if (!(LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(amj[i].EtatCivil.Joueur_nom.ToLower()).Contains(LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(nom[j].ToLower())) || LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(amj[i].EtatCivil.Joueur_prenom.ToLower()).Contains(LibTRANSVERSE.Helper.String_Utils.RemoveDiacritics(nom[j].ToLower()))))// Si il correspond pas
                        OK = false;
                    j++;
                }
                if (OK)
                    mj.Add(amj[i]);
            }
            return mj;

        }
        
        /// <summary>
        /// Retourne la liste des joueurs qui sont dans un club (ne fait pas le test si le joueur est disponible ou pas : lui retourne ce qui est demande)        
        /// </summary>                        
        public static List<Joueur> FiltrerSelonEquipe(List<Joueur> amj, List<Equipe> list)
        {
            List<Joueur> mj = new List<Joueur>();
            for (int i = 0; i < amj.Count; i++)
            {
                // A player matches through their own team first, and otherwise through the team
                // given by IdEquipeDisposition. A player is added at most once.
                if (amj[i].EtatCivil.IdEquipe > 0 && list.Where(u => u.IdEquipe == amj[i].EtatCivil.IdEquipe).Count() > 0)
                {
                    mj.Add(amj[i]);
                }
                else if (amj[i].EtatCivil.IdEquipeDisposition > 0 && list.Where(u => u.IdEquipe == amj[i].EtatCivil.IdEquipeDisposition).Count() > 0)
                {
                    mj.Add(amj[i]);
                }

            }
            return mj;
        }

        /// <summary>
        /// Fonction permettant d'extraire des attributs dans des joueurs
        /// </summary>
        /// <param name="attributliste">numéro de l'attribut a recuperer</param>
        /// <param name="mj">joueur a trier</param>
        public static int IndexAttribut(int attributliste, Joueur mj)
        {
            int Val = 0;
            // The first value of each case selects the rating returned. Number 25 and any value
            // outside 0 to 26 fall through and return 0.
            switch (attributliste)
            {

                case 0:
                    Val = mj.TroisPts;
                    attributliste = 6;
                    break;
                case 1:
                    Val = mj.DeuxPts;
                    attributliste = 7;
                    break;
                case 2:
                    Val = mj.LF;
                    attributliste = 8;
                    break;
                case 3:
                    Val = mj.DefenseInt;
                    attributliste = 1;
                    break;
                case 4:
                    Val = mj.DefenseExt;
                    attributliste = 2;
                    break;
                case 5:
                    Val = mj.Interception;
                    attributliste = 3;
                    break;
                case 6:
                    Val = mj.RebondDef;
                    attributliste = 5;
                    break;
                case 7:
                    Val = mj.RebondOff;
                    attributliste = 4;
                    break;
                case 8:
                    Val = mj.Dribble;
                    attributliste = 9;
                    break;
                case 9:
                    Val = mj.Passe;
                    attributliste = 10;
                    break;
                case 10:
                    Val = mj.Penetration;
                    attributliste = 11;
                    break;
                case 11:
                    Val = mj.Contre;
                    attributliste = 13;
                    break;
                case 12:
                    Val = mj.TirInterieur;
                    attributliste = 12;
                    break;
                case 13:
                    Val = mj.Collectif;
                    attributliste = 16;
                    break;
                case 14:
                    Val = mj.SangFroid;
                    attributliste = 14;
                    break;
                case 15:
                    Val = mj.Placement;
                    attributliste = 0;
                    break;
                case 16:
                    Val = mj.Influence;
                    attributliste = 23;
                    break;
                case 17:
                    Val = mj.Vitesse;
                    attributliste = 17;
                    break;
                case 18:
                    Val = mj.Endurance;
                    attributliste = 18;
                    break;
                case 19:
                    Val = mj.Detente;
                    attributliste = 19;
                    break;
                case 20:
                    Val = mj.Puissance;
                    attributliste = 20;
                    break;
                case 21:
                    Val = mj.Experience;
                    attributliste = 24;
                    break;
                case 22:
                    Val = mj.Creation;
                    attributliste = 25;
                    break;
                case 23:
                    Val = mj.Explosivite;
                    attributliste = 22;
                    break;
                case 24:
                    Val = mj.Acc;
                    attributliste = 21;
                    break;
                case 26:
                    Val = mj.Regularite;
                    attributliste = 15;
                    break;
            }
            return Val;
        }
    }
}
