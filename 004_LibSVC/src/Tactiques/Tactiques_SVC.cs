/*
 * Builds, checks and stores a team's match lineups and tactics. CreerComposition is the main path.
 * It loads the team and the competition, then picks players through CreerCompositionClub or
 * CreerCompositionNationale into CreerCompositionAPartirDesJoueurs, which fills five positions, a
 * bench at position 6 and puts everyone else at position 7. CreerLesRoles,
 * CalculerMoyenneComposition and CreerLesTempsDeJeu then run in that order to give roles and split
 * the team's total minutes before the rows are persisted. Foreign-player limits go through
 * EstCeQueLesQuotasSontRespectes, whose counters are passed from call to call, and
 * VerifierLaComposition checks a finished lineup against the competition rules. Other members lend
 * players to associated teams, keep the DYN_shoot and DYN_formation rows in step, and hand tactics
 * to Tactiques_DAO.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Amicaux;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibMETIER.Tactiques;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibSVC.Tactiques;
using LibTRANSVERSE.Helper;
using LibDAO.Tactiques;
using LibBDD;


namespace LibSVC.Tactiques
{
    public class Tactiques_SVC
    {
        /// <summary>
        /// Prefix written before the method name in every Monitoring.Exception call here, so logged
        /// errors can be traced to this class.
        /// </summary>
        private static string nomClasse = "tactique_service";

        /// <summary>
        /// Recuperer les tactiques de l'equipe collective et individuelles
        /// </summary>
        /// <param name="id_equipe"> identifiant de l'equipe</param>
        /// <returns> objet tactiques</returns>
        public static TactiqueEquipe RechercherLesTactiquesDeLEquipe(int id_equipe, bool create_if_null)
        {
            // Loaded before the try block, so a failure further down still returns whatever
            // Tactiques_DAO found, possibly null.
            TactiqueEquipe _tactiques = Tactiques_DAO.RechercherLesTactiquesDeLEquipe(id_equipe);
            try
            {
                // Verifier que tout les joueurs d'une équipe ont bien une tactique associée
                Equipe _equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
                // The player list is built even when nothing is loaded and create_if_null is
                // false; in that case it is simply not used.
                List<Joueur> _joueurs = Joueurs_SVC.RechercherJoueursEquipe(_equipe.IdEquipe);
                // Club teams also count their espoirs and reserve players, so those players get
                // individual tactics under this team's id as well.
                if (_equipe is EquipeClub)
                {
                    EquipesClubs_SVC.CompleterLesJoueursAvecLesEspoirsEtLesReserves(_joueurs, ((EquipeClub)_equipe));
                }
                // With no stored tactics and the create flag set, a fresh TactiqueEquipe gets one
                // TactiqueJoueur per player and is written at once. With the flag unset and
                // nothing stored, the method returns null.
                if (_tactiques == null && create_if_null)
                {
                    _tactiques = new TactiqueEquipe(id_equipe);
                    for (int j = 0; j < _joueurs.Count; j++)
                    {
                        // The cast to JoueurEtatCivil throws if EtatCivil is another type; the
                        // catch below then logs it and the partly built object is returned.
                        _tactiques.IndividualTactics.Add(new TactiqueJoueur(((JoueurEtatCivil)_joueurs[j].EtatCivil).IdJoueur, id_equipe));
                    }
                    // The false flag is passed through as persist_only_collective, so the team
                    // entry and its individual entries are both handed to the DAO.
                    Tactiques_DAO.PersisterLesTactiques(_tactiques, false);
                }
                else if (_tactiques != null)
                {
                    // Existing tactics are topped up: each player in the list without a
                    // TactiqueJoueur matching his IdJoueur gets a new one. Players who already
                    // have one are left unchanged.
                    for (int j = 0; j < _joueurs.Count; j++)
                    {
                        if (_tactiques.IndividualTactics.Where(u => u.IdJoueur == ((JoueurEtatCivil)_joueurs[j].EtatCivil).IdJoueur).Count() == 0)
                        {
                            TactiqueJoueur _tj = new TactiqueJoueur(((JoueurEtatCivil)_joueurs[j].EtatCivil).IdJoueur, id_equipe);
                            // Each new individual tactic is written on its own before being added
                            // to the in-memory list; the whole set is then written again below.
                            Tactiques_DAO.PersisterTactique(_tj);
                            _tactiques.IndividualTactics.Add(_tj);
                        }
                    }
                    // Runs even when no player was missing, so the stored set is rewritten on
                    // every call that finds existing tactics.
                    Tactiques_DAO.PersisterLesTactiques(_tactiques, false);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; the caller gets whatever _tactiques held at
                // that point.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // May be null only when nothing was stored and create_if_null was false.
            return _tactiques;
        }



        /// <summary>
        /// Persister les tactiques pour une equipe
        /// </summary>
        /// <param name="tactiqueEquipe"></param>
        public static void PersisterTactiques(TactiqueEquipe tactiqueEquipe, bool persist_only_collective = false)
        {
            // Thin pass-through; persist_only_collective defaults to false, the same value
            // RechercherLesTactiquesDeLEquipe uses.
            Tactiques_DAO.PersisterLesTactiques(tactiqueEquipe, persist_only_collective);
        }

        /// <summary>
        /// Persister la tactique pour un joueur
        /// </summary>
        /// <param name="tactique"></param>
        public static void PersisterTactique(TactiqueJoueur tactique)
        {
            // Writes a single player's TactiqueJoueur through the DAO, with no checks here.
            Tactiques_DAO.PersisterTactique(tactique);
        }

        /// <summary>
        /// Persister une composition d'equipe
        /// </summary>
        public static void PersisterComposition(int id_joueur, int poste, int id_equipe, int formation, byte temps_jeu, byte role)
        {
            // The constructor takes (id_equipe, id_joueur, temps_jeu, formation, poste, role), an
            // order unlike this method's parameters. formation and poste are narrowed to byte, so
            // only values 0 to 255 keep their value.
            Tactiques_DAO.PersisterComposition(new CompositionEquipe(id_equipe, id_joueur, temps_jeu, (byte)formation, (byte)poste, role));
        }

        public static void PersisterLesCompositions(List<CompositionEquipe> composition)
        {
            // Writes the whole list in one DAO call; CreerComposition uses it after the playing
            // times are set.
            Tactiques_DAO.PersisterCompositions(composition);
        }


        /// <summary>
        /// Persister une composition d'equipe
        /// </summary>
        /// <param name="composition"></param>
        public static void PersisterComposition(CompositionEquipe composition)
        {
            Tactiques_DAO.PersisterComposition(composition);
        }


        /// <summary>
        /// Supprimer La Composition qui concerne l'equipe
        /// </summary>
        /// <param name="id_equipe"></param>
        public static void SupprimerLaCompositionDUneEquipe(int id_equipe)
        {
            // CreerCompositionAPartirDesJoueurs calls this first when persisting, so a rebuilt
            // lineup replaces the old rows rather than adding to them.
            Tactiques_DAO.SupprimerLaCompositionDUneEquipe(id_equipe);
        }

        /// <summary>
        /// Supprimer la composition pour un joueur
        /// </summary>
        /// <param name="idj"></param>
        public static void SupprimerLaCompositionPourUnJoueur(int idj, int id_equipe = 0)
        {
            // id_equipe defaults to 0 and is passed unchanged to the DAO.
            // MettreUnJoueurADispositionDUneEquipe passes the team the player was lent to.
            Tactiques_DAO.SupprimerLaCompositionPourUnJoueur(idj, id_equipe);
        }


        /// <summary>
        /// Retourner la composition d'une equipe
        /// </summary>
        /// <param name="_idt"></param>
        /// <returns> composition de la presente partie </returns>
        public static List<CompositionEquipe> RechercherLesCompositionsDeLEquipe(int _idt)
        {
            // No try block here, so DAO exceptions reach the caller.
            List<CompositionEquipe> _compo = Tactiques_DAO.RechercherLesJoueursDeLaComposition(_idt);

            return _compo;
        }


        /// <summary>
        /// Creer la composition d'une équipe avec les aptitudes associées + repartition du temps de jeu suivant niveau du joueur et du poste
        /// </summary>
        /// <param name="id_equipe"> identifiant de l'equipe</param>
        /// <param name="game"> objet match</param>
        /// <param name="persister"> persister les données en base ?</param>
        /// <returns> List d'objet composition </returns>
        public static List<CompositionEquipe> CreerComposition(int id_equipe, CalendrierMatch game, bool persister, bool only_minutes = false)
        {
            // Starts empty so that a failure anywhere below returns an empty list rather than
            // null.
            List<CompositionEquipe> _compositions = new List<CompositionEquipe>();
            try
            {

                // Item1 is the SQLite connection handed down to the DYN_formation writes. Item2
                // says whether the shared connection must be reset once this method is done.
                DatabaseInfos connev = Connexion_Bdd.getCurrentSQLiteConnection();

                Equipe _equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
                // The competition is looked up from the match's competition id and type, with the
                // team's Sexe.
                Competition _competition = Competitions_SVC.RechercherCompetitionDepuisLesParametres(game.IdCompetition, game.Type_competition, 0, _equipe.Sexe);

                // For a friendly of a club that has a championship, the quarter length and quarter
                // count are copied from the official competition, so minutes are split on that
                // format. Example: 4 quarters of 10 minutes give a 40-minute game.
                if (_competition is CompetitionAmicale && _equipe is EquipeClub && ((EquipeClub)_equipe).ChampionnatId > 0)
                {
                    Competition _competitionOfficielle = CompetitionsClubs_SVC.RechercherCompetitionParId(((EquipeClub)_equipe).ChampionnatId);
                    if (_competitionOfficielle != null)
                    {
                        _competition.Regles.QuartTempsDuree = _competitionOfficielle.Regles.QuartTempsDuree;
                        _competition.Regles.NbQuartTemps = _competitionOfficielle.Regles.NbQuartTemps;
                    }
                }

                // Only clubs and national teams are handled; any other Equipe subtype, or a null
                // team, leaves _compositions empty.
                if (_equipe != null && _equipe is EquipeClub)
                {
                    _compositions = CreerCompositionClub((EquipeClub)_equipe, connev.Item1, _competition, game, persister);
                }
                else if (_equipe != null && _equipe is EquipeNationale)
                {
                    _compositions = CreerCompositionNationale((EquipeNationale)_equipe, connev.Item1, _competition, game, persister);
                }


                // Needs more than four entries, so an empty or failed lineup skips roles, minutes
                // and persistence. The order matters: roles feed the time boosts, and the average
                // and mean deviation feed the time formula.
                if (_compositions.Count > 4)
                {
                    CreerLesRoles(_compositions);
                    double[] _moyenneComposition = CalculerMoyenneComposition(_compositions);
                    // forcer_temps_de_jeu is true here, so every entry not at position 7 gets
                    // freshly computed minutes and any TempsJeu already present is ignored.
                    CreerLesTempsDeJeu(_compositions, _competition, _moyenneComposition[0], _moyenneComposition[1], true, only_minutes);
                    if (persister)
                    {
                        // Only the list is written here; the old rows were already deleted inside
                        // CreerCompositionAPartirDesJoueurs when persister was set.
                        PersisterLesCompositions(_compositions);
                    }
                }

                
                // Lending only runs for club competitions and for teams other than
                // Partie_Memoire.Equipe_id and Partie_Memoire.EquipeNationaleId. It relies on
                // TempsJeu already being set above.
                if(_competition is CompetitionClub && id_equipe != Partie_Memoire.Equipe_id && id_equipe != Partie_Memoire.EquipeNationaleId)
                {
                    // Les joueurs de l'équipe hors composition sont mis à disposition d'une équipe associée
                    List<Joueur> _joueursPasAssezForts = _compositions.Where(u => u.Poste == 7 && ((JoueurEtatCivil)u.JoueurObjetMatch.ObjetJoueur.EtatCivil).IdEquipe == id_equipe).OrderByDescending(u => ((JoueurEtatCivil)u.JoueurObjetMatch.ObjetJoueur.EtatCivil).Moyenne).Select(u => u.JoueurObjetMatch.ObjetJoueur).ToList();
                    // On cherche l'équipe espoirs associée
                    EquipeClub _espoirs = null;
                    // The first associated team of TypeAssociation 2 is the fallback destination
                    // when no TypeAssociation 1 team fits the player's age.
                    EquipeAssociee _liaison = _equipe.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault();
                    if(_liaison != null)
                    {
                        _espoirs = EquipesClubs_SVC.RechercherEquipeParId(_liaison.IdEquipe);
                    }
                    // The index starts at 1, so the highest-rated position-7 player (list sorted
                    // by descending Moyenne) stays with the team and is not lent.
                    for (int i = 1; i < _joueursPasAssezForts.Count; i++)
                    {
                        // Picks the TypeAssociation 1 team with the smallest AgeMax still above
                        // the player's age. Example: with AgeMax 18 and 21, a 19-year-old goes to
                        // the 21 team, and a 22-year-old falls back to the TypeAssociation 2 team
                        // if there is one.
                        EquipeAssociee _autre = _equipe.EquipesAssociees.Where(u => u.TypeAssociation == 1 && u.AgeMax > ((JoueurEtatCivil)_joueursPasAssezForts[i].EtatCivil).Age).OrderBy(u => u.AgeMax).FirstOrDefault();
                        if (_autre != null)
                        {
                            MettreUnJoueurADispositionDUneEquipe(_joueursPasAssezForts[i], _autre.IdEquipe);
                        }
                        else if (_espoirs != null)
                        {
                            MettreUnJoueurADispositionDUneEquipe(_joueursPasAssezForts[i], _espoirs.IdEquipe);
                        }
                    }
                    // On retire de la disposition les joueurs de l'équipe qui ont du temps de jeu
                    List<Joueur> _joueursNoJoue = _compositions.Where(u => u.Poste != 7 && ((JoueurEtatCivil)u.JoueurObjetMatch.ObjetJoueur.EtatCivil).IdEquipe == id_equipe && u.TempsJeu > 0 && ((JoueurEtatCivil)u.JoueurObjetMatch.ObjetJoueur.EtatCivil).IdEquipeDisposition > 0).Select(u => u.JoueurObjetMatch.ObjetJoueur).ToList();
                    // Players of this team who are in the lineup with minutes but are still lent
                    // elsewhere are recalled; id 0 clears the lending.
                    for (int i = 0; i < _joueursNoJoue.Count; i++)
                    {
                        MettreUnJoueurADispositionDUneEquipe(_joueursNoJoue[i], 0);
                    }
                    


                }

                // The reset is skipped if an exception is thrown above, because it sits inside the
                // try block.
                if (connev.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // A failure part-way returns the list built so far, possibly without roles or minutes.
            return _compositions;
        }        



        /// <summary>
        /// Calculer la moyenne de la composition pour determiner les temps de jeu
        /// </summary>
        /// <param name="_composition"></param>
        /// <returns> Moyenne [0] et ecart moyen [1] </returns>
        public static double[] CalculerMoyenneComposition(List<CompositionEquipe> _composition)
        {
            // Result layout: [0] is the average of ObjetJoueur.Moyenne and [1] the mean absolute
            // deviation from it. Both stay 0 if an exception occurs.
            double[] result = new double[2];

            try
            {
                int i = 0;
                double _moyenne = 0;
                for (; i < _composition.Count; i++)
                {
                    _moyenne += _composition[i].JoueurObjetMatch.ObjetJoueur.Moyenne;

                }
                // Example: Moyennes 60, 70 and 80 give an average of 70. An empty list divides 0
                // by 0 in double arithmetic, which gives NaN rather than throwing.
                _moyenne /= _composition.Count;

                i = 0;
                double _ecart_moyen = 0;
                for (; i < _composition.Count; i++)
                {
                    double _ecart_comp = Math.Abs(_composition[i].JoueurObjetMatch.ObjetJoueur.Moyenne - _moyenne);
                    _ecart_moyen += _ecart_comp;

                }
                // Continuing the example, the deviations 10, 0 and 10 average to about 6.67.
                // CreerLesTempsDeJeu uses this value to decide which players get a random bonus.
                _ecart_moyen /= _composition.Count;
                result[0] = _moyenne;
                result[1] = _ecart_moyen;

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return result;
        }


        /// <summary>
        /// Creer la composition d'une équipe club avec les aptitudes associées + repartition du temps de jeu suivant niveau du joueur et du poste
        /// </summary>
        /// <param name="equipe"> objet club</param>
        /// <param name="connev"> objet connexion bdd</param>
        /// <param name="competition"> objet championnat concerné</param>
        /// <param name="game"> objet match</param>
        /// <param name="persister"> persister les données en base ?</param>
        /// <returns></returns>
        private static List<CompositionEquipe> CreerCompositionClub(EquipeClub equipe, SQLiteConnection connev, Competition competition, CalendrierMatch game, bool persister)
        {
            try
            {
                // Reads the club's own roster; espoirs and reserves may be added below.
                List<Joueur> _joueurs = Joueurs_SVC.RechercherJoueursEquipe(equipe.IdEquipe);               

                // The opponent's id is whichever side of the match is not this club.
                int id_equipe_autre = game.EquipeHome == equipe.IdEquipe ? game.EquipeAway : game.EquipeHome;

                // When the opponent is one of this club's associated teams, their players are not
                // added to this pool. Otherwise espoirs and reserves join the candidates.
                if (equipe.EquipesAssociees.Where(u => u.IdEquipe == id_equipe_autre).Count() == 0)
                {
                    EquipesClubs_SVC.CompleterLesJoueursAvecLesEspoirsEtLesReserves(_joueurs, equipe);
                }


                // Exceptions from the helper are caught there, so this catch mainly covers the
                // lookups above.
                return CreerCompositionAPartirDesJoueurs(_joueurs, connev, equipe, competition, game, persister);
            }
            catch (Exception e)

            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                // An empty list makes CreerComposition skip roles, minutes and persistence.
                return new List<CompositionEquipe>();
            }
            
        }





        /// <summary>
        /// Creer la composition d'une équipe nationale avec les aptitudes associées + repartition du temps de jeu suivant niveau du joueur et du poste
        /// </summary>
        /// <param name="equipe"> objet equipe nationale</param>
        /// <param name="connev"> objet connexion bdd</param>
        /// <param name="competition"> objet championnat concerné</param>
        /// <param name="game"> objet match</param>
        /// <param name="persister"> persister les données en base ?</param>
        private static List<CompositionEquipe> CreerCompositionNationale(EquipeNationale equipe, SQLiteConnection connev, Competition competition, CalendrierMatch game, bool persister)
        {
            try
            {
                // National teams use only their own roster, with no espoirs or reserves added.
                return CreerCompositionAPartirDesJoueurs(Joueurs_SVC.RechercherJoueursEquipe(equipe.IdEquipe), connev, equipe, competition, game, persister);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                return new List<CompositionEquipe>();
            }
        }


        /// <summary>
        /// Créer la composition à partir d'une liste de joueurs
        /// </summary>
        /// <param name="_joueurs"></param>
        /// <param name="connev"></param>
        /// <param name="equipe"></param>
        /// <param name="competition"></param>
        /// <param name="game"></param>
        /// <param name="persister"></param>
        private static List<CompositionEquipe> CreerCompositionAPartirDesJoueurs(List<Joueur> _joueurs, SQLiteConnection connev, Equipe equipe, Competition competition, CalendrierMatch game, bool persister)
        {
            // Filled in four passes: best specialist per position, fallback per position, bench,
            // then everyone left at position 7.
            List<CompositionEquipe> compositions = new List<CompositionEquipe>();
            try
            {
                List<int> _joueursDansLaCompo;

                if (persister)
                {
                    // Old rows are removed before any selection, so if an exception follows, the
                    // team is left with no stored lineup.
                    SupprimerLaCompositionDUneEquipe(equipe.IdEquipe);
                }

                // Defaults to 12 when there is no competition. The quota code further down still
                // reads competition fields.
                int limite_de_joueurs_autorisés = competition == null ? 12 : competition.Regles.NombreDeJoueursAutorises;
                // Sorts by ascending Blesse, so entries with Blesse 0 come first, then by
                // descending Aptitudes.Moyenne.
                _joueurs = _joueurs.OrderBy(u => u.Blesse).ThenByDescending(u => u.Aptitudes.Moyenne).ToList();
                // Calculer le nombre des joueurs disponibles dans l'équipe
                _joueursDansLaCompo = new List<int>();
                // i counts available players taken into the tally and stops it at the authorised
                // number; it starts at 1 so that exactly that many are counted.
                int i = 1;
                double _attaqueMeneur = 0;
                double _attaqueArriere = 0;
                double _attaqueAilier = 0;
                double _attaqueInterieur = 0;
                double _attaquePivot = 0;
                foreach (Joueur _j in _joueurs)
                {
                    int _idj = ((JoueurEtatCivil)_j.EtatCivil).IdJoueur;

                    // Only available players within the limit add to the aptitude tallies below.
                    if (i <= limite_de_joueurs_autorisés && Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(_j, equipe, true))
                    {

                        // Scoring for every position: an aptitude of 100 counts 1, 80 to 99 counts
                        // 0.5, 60 to 79 counts 0.2, and lower counts nothing.
                        if (_j.Aptitudes.Aptitude_meneur == 100)
                        {
                            _attaqueMeneur++;
                        }
                        else if (_j.Aptitudes.Aptitude_meneur >= 80)
                        {
                            _attaqueMeneur += 0.5;
                        }
                        else if (_j.Aptitudes.Aptitude_meneur >= 60)
                        {
                            _attaqueMeneur += 0.2;
                        }
                        if (_j.Aptitudes.Aptitude_arriere == 100)
                        {
                            _attaqueArriere++;
                        }
                        else if (_j.Aptitudes.Aptitude_arriere >= 80)
                        {
                            _attaqueArriere += 0.5;
                        }
                        else if (_j.Aptitudes.Aptitude_arriere >= 60)
                        {
                            _attaqueArriere += 0.2;
                        }
                        if (_j.Aptitudes.Aptitude_ailier == 100)
                        {
                            _attaqueAilier++;
                        }
                        else if (_j.Aptitudes.Aptitude_ailier >= 80)
                        {
                            _attaqueAilier += 0.5;
                        }
                        else if (_j.Aptitudes.Aptitude_ailier >= 60)
                        {
                            _attaqueAilier += 0.2;
                        }
                        if (_j.Aptitudes.Aptitude_interieur == 100)
                        {
                            _attaqueInterieur++;
                        }
                        else if (_j.Aptitudes.Aptitude_interieur >= 80)
                        {
                            _attaqueInterieur += 0.5;
                        }
                        else if (_j.Aptitudes.Aptitude_interieur >= 60)
                        {
                            _attaqueInterieur += 0.2;
                        }
                        if (_j.Aptitudes.Aptitude_pivot == 100)
                        {
                            _attaquePivot++;
                        }
                        else if (_j.Aptitudes.Aptitude_pivot >= 80)
                        {
                            _attaquePivot += 0.5;
                        }
                        else if (_j.Aptitudes.Aptitude_pivot >= 60)
                        {
                            _attaquePivot += 0.2;
                        }

                        i++;
                    }
                }
                // Choisir la formation suivant le nombre d'intérieurs
                int increment_poste = 0;
                // Only the interior tally decides the formation. Example: interior aptitudes 100,
                // 100 and 85 give 2.5, which is below 3, so formation 1. Three players at 100 give
                // 3, so formation 0.
                if (_attaqueInterieur < 3)
                {
                    increment_poste = 1;
                }
                else
                {
                    increment_poste = 0;
                }
                // Calcul des quotas!
                int _nbustrangersmax = 0;
                Pays _pays_assoc = null;   
                // Quotas apply only when the competition has a non-zero Id and a TypeCompetition
                // other than 2. National teams keep 0 and so get no associated country.
                if(competition.Id != 0 && competition.TypeCompetition != 2)
                {
                    if(equipe is EquipeNationale)
                    {
                        _nbustrangersmax = 0;
                    }
                    else
                    {
                        // The value kept here is a country id, not a count:
                        // NationaliteJoueursNationaux when it is set, else the championship's
                        // ChampionnatPays.
                        _nbustrangersmax = competition.Regles.NationaliteJoueursNationaux > 0 ? competition.Regles.NationaliteJoueursNationaux : competition.ChampionnatPays;
                    }
                }
                // With no associated country, EstCeQueLesQuotasSontRespectes only applies its
                // Nationalite 2 branch.
                if (_nbustrangersmax > 0)
                {
                    _pays_assoc = Pays_SVC.RechercherPaysParId(_nbustrangersmax);
                }

                // Both limits come from CompetitionsClubs_SVC and are checked against the running
                // counters in every pass below.
                int maxEtrangersAbsolu = CompetitionsClubs_SVC.RechercherEtrangerMax(competition);
                int maxAmericains = CompetitionsClubs_SVC.RechercherUSAMax(competition);
                // Holds how many players fill each of positions 1 to 5. A slot that is non-zero
                // after pass 1 is skipped in pass 2.
                int[] _nb_postes = new int[5];

                // Running counts of Nationalite 2 players and of foreign players, shared by passes
                // 1 to 3 so the limits cover the whole squad.
                int _compteurUS = 0;
                int _compteurEtrangers = 0;
                
                // 1 ) Affecter sur chaque poste le meilleur joueur
                for (int i_postes = 0; i_postes < 5; i_postes++)
                {
                    // Selection par poste
                    int poste = i_postes + 1;
                    int poste_voulu = i_postes + 1;
                    // In formation 1 the fourth slot is filled from players rated 100 at aptitude
                    // index 3 instead of 4. The stored position is still 4, taken from poste.
                    if (i_postes == 3 && increment_poste == 1)
                    {
                        poste_voulu = 3;
                    }
                    else
                    {
                        poste_voulu = i_postes + 1;
                    }
                    // Only players rated exactly 100 at the wanted aptitude index qualify in this
                    // pass, best Aptitudes.Moyenne first.
                    foreach (Joueur _j2 in _joueurs.Where(u => u.Aptitudes.Poste[poste_voulu] == 100).ToList().OrderByDescending(u => u.Aptitudes.Moyenne))
                    {
                        // The counters the quota check returns are kept only for a player taken.
                        if (Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(_j2, equipe, true) && (_nb_postes[i_postes] == 0 && !_joueursDansLaCompo.Contains(((JoueurEtatCivil)_j2.EtatCivil).IdJoueur)))
                        {
                            // Called only for players who are still free, available and aimed at
                            // an unfilled slot.
                            Tuple<int, int, bool> _verifs = EstCeQueLesQuotasSontRespectes(_j2, _compteurEtrangers, _compteurUS, maxAmericains, maxEtrangersAbsolu, _pays_assoc);
                            bool _quotasRespectes = _verifs.Item3;

                            if (_quotasRespectes)
                            {
                                _compteurEtrangers = _verifs.Item1;
                                _compteurUS = _verifs.Item2;
                                // The formation byte is increment_poste and the role starts at 0;
                                // CreerLesRoles sets roles later.
                                CompositionEquipe _ce = new CompositionEquipe(equipe.IdEquipe, ((JoueurEtatCivil)_j2.EtatCivil).IdJoueur, 0, (byte)increment_poste, (byte)poste, 0);
                                // Starters get 1 as the fifth JoueurMatch argument; bench and
                                // position-7 entries get 0.
                                _ce.JoueurObjetMatch = new JoueurMatch(_j2, equipe.IdEquipe, game.IdCompetition, game.IdPhase, 1, _ce);
                                compositions.Add(_ce);

                                // Marking the slot stops further candidates in this loop, because
                                // the condition requires _nb_postes to be 0.
                                _nb_postes[i_postes]++;
                                _joueursDansLaCompo.Add(((JoueurEtatCivil)_j2.EtatCivil).IdJoueur);
                            }
                        }
                    }
                }

                // 2 ) Constituer à 5 joueurs en hiérarchisant les postes
                for (int _postes = 0; _postes < 5; _postes++)
                {
                    // Pass 2 fills each slot still empty with the best remaining player by
                    // aptitude for that position, ties broken by EtatCivil.Moyenne. Players below
                    // 100 can qualify here.
                    if (_nb_postes[_postes] == 0)
                    {
                        int _poste = _postes + 1;
                        // on va sélectionner le joueur qui a la note la plus haute dans les aptitudes
                        List<Joueur> _triParPosteEtAptitude = _joueurs.OrderByDescending(u => u.Aptitudes.Poste[_poste]).ThenByDescending(u => ((JoueurEtatCivil)u.EtatCivil).Moyenne).ToList();
                        // Stops at the first player accepted. A slot stays empty if no free,
                        // available player passes the quotas.
                        for (int j = 0; j < _triParPosteEtAptitude.Count && _nb_postes[_postes] == 0; j++)
                        {
                            // The same three filters as pass 1: not already chosen, available, and
                            // within quotas.
                            if (!_joueursDansLaCompo.Contains(((JoueurEtatCivil)_triParPosteEtAptitude[j].EtatCivil).IdJoueur)  && Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(_triParPosteEtAptitude[j], equipe, true))
                            { 
                                Tuple<int, int, bool> _verifs = EstCeQueLesQuotasSontRespectes(_triParPosteEtAptitude[j], _compteurEtrangers, _compteurUS, maxAmericains, maxEtrangersAbsolu, _pays_assoc);
                                bool _quotasRespectes = _verifs.Item3;

                                if (_quotasRespectes)
                                {
                                    _compteurEtrangers = _verifs.Item1;
                                    _compteurUS = _verifs.Item2;
                                    CompositionEquipe _ce3 = new CompositionEquipe(equipe.IdEquipe, ((JoueurEtatCivil)_triParPosteEtAptitude[j].EtatCivil).IdJoueur, 0, (byte)increment_poste, (byte)_poste, 0);
                                    _ce3.JoueurObjetMatch = new JoueurMatch(_triParPosteEtAptitude[j], equipe.IdEquipe, game.IdCompetition, game.IdPhase, 1, _ce3);
                                    compositions.Add(_ce3);

                                    _nb_postes[_postes]++;
                                    _joueursDansLaCompo.Add(((JoueurEtatCivil)_triParPosteEtAptitude[j].EtatCivil).IdJoueur);
                                }
                            }
                        }
                    }
                }

                // 3) Mettre les 7 joueurs restants en position dispo
                int nbDispos = 0;
                // Bench candidates are ranked only by EtatCivil.Moyenne, whatever their position.
                foreach (Joueur _j3 in _joueurs.OrderByDescending(u => ((JoueurEtatCivil)u.EtatCivil).Moyenne).ToList())
                {
                    // The bench size is NombreDeJoueursAutorises minus 5, whether or not all five
                    // slots were filled. Example: 12 authorised gives up to 7 bench players.
                    if (nbDispos < (competition.Regles.NombreDeJoueursAutorises - 5) && !_joueursDansLaCompo.Contains(((JoueurEtatCivil)_j3.EtatCivil).IdJoueur) && Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(_j3, equipe, true))
                    {
                        Tuple<int, int, bool> _verifs = EstCeQueLesQuotasSontRespectes(_j3, _compteurEtrangers, _compteurUS, maxAmericains, maxEtrangersAbsolu, _pays_assoc);
                        bool _quotasRespectes = _verifs.Item3;

                        if (_quotasRespectes)
                        {
                            _compteurEtrangers = _verifs.Item1;
                            _compteurUS = _verifs.Item2;
                            // Position 6 marks the bench. CreerLesRoles gives its best defender
                            // role 3.
                            CompositionEquipe _ce5 = new CompositionEquipe(equipe.IdEquipe, ((JoueurEtatCivil)_j3.EtatCivil).IdJoueur, 0, (byte)increment_poste, 6, 0);
                            _ce5.JoueurObjetMatch = new JoueurMatch(_j3, equipe.IdEquipe, game.IdCompetition, game.IdPhase, 0, _ce5);
                            compositions.Add(_ce5);
                            _joueursDansLaCompo.Add(((JoueurEtatCivil)_j3.EtatCivil).IdJoueur);
                            nbDispos++;
                        }

                    }
                }

                // 4 ) Mettre les joueurs non retenus hors composition
                List<Joueur> _joueursBlesses = _joueurs.Where(u => !_joueursDansLaCompo.Contains(((JoueurEtatCivil)u.EtatCivil).IdJoueur)).ToList();
                // Everyone not yet chosen goes to position 7, with no availability or quota check.
                // Each roster player therefore ends up with one entry.
                for (int i2 = 0; i2 < _joueursBlesses.Count; i2++)
                {
                    CompositionEquipe _ce3 = new CompositionEquipe(equipe.IdEquipe, ((JoueurEtatCivil)_joueursBlesses[i2].EtatCivil).IdJoueur, 0, (byte)increment_poste, 7, 0);
                    _ce3.JoueurObjetMatch = new JoueurMatch(_joueursBlesses[i2], equipe.IdEquipe, game.IdCompetition, game.IdPhase, 0, _ce3);
                    compositions.Add(_ce3);
                    _joueursDansLaCompo.Add(((JoueurEtatCivil)_joueursBlesses[i2].EtatCivil).IdJoueur);
                }

                // Keeps one DYN_formation row per team: counts rows first, then inserts or
                // updates. The @id_equipe parameter stays on the command and is reused by the
                // second statement.
                using (SQLiteCommand commev = new SQLiteCommand("SELECT COUNT(*) FROM DYN_formation WHERE id_equipe=@id_equipe", connev))
                {
                    commev.Parameters.AddWithValue("@id_equipe", equipe.IdEquipe);
                    // Zero rows means an insert; any other count runs the UPDATE, which changes
                    // every row of that team.
                    if (Convert.ToInt32(commev.ExecuteScalar()) == 0)
                    {
                        commev.CommandText = "INSERT INTO DYN_formation (id_equipe, formation) VALUES(@id_equipe, @formation)";
                        commev.Parameters.AddWithValue("@formation", increment_poste);
                        commev.ExecuteNonQuery();
                    }
                    else
                    {
                        commev.CommandText = "UPDATE DYN_formation SET formation=@formation WHERE id_equipe=@id_equipe";
                        commev.Parameters.AddWithValue("@formation", increment_poste);
                        commev.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return compositions;
        }

        public static Tuple<int, int, bool> EstCeQueLesQuotasSontRespectes(Joueur joueur, int nb_etranger, int nb_usa, int max_usa, int max_etranger, Pays paysAssocie)
        {
            // The default result echoes the input counters with true, and is returned as-is if an
            // exception occurs.
            Tuple<int, int, bool> _result = new Tuple<int, int, bool>(nb_etranger, nb_usa, true); ;
            try
            {
                bool _respectQuotas = true;

                //Si c est un americain
                if (((JoueurEtatCivil)joueur.EtatCivil).Nationalite == 2 && ((JoueurEtatCivil)joueur.EtatCivil).Nationalite_bis == 0)
                {
                    // A player with Nationalite 2 and no second nationality counts against both
                    // limits. Example: max_usa 2 and max_etranger 4 with counters (3, 1) pass and
                    // return (4, 2, true).
                    if (nb_usa >= max_usa || nb_etranger >= max_etranger)
                    {
                        _respectQuotas = false;
                    }
                    // The counters grow even when the check fails. Callers keep them only on
                    // acceptance, while VerifierQuotasComposition keeps them all.
                    nb_usa++;
                    nb_etranger++;
                }
                // Sinon si je n'appartiens pas à la nationalité associée
                else if ( paysAssocie != null && !paysAssocie.EstCeQueLaNationaliteEstContenue(((JoueurEtatCivil)joueur.EtatCivil).Nationalite))
                {
                    // Sinon si je n'appartiens pas à la seconde nationalité associée
                    if (((JoueurEtatCivil)joueur.EtatCivil).Nationalite_bis == 0 || (!paysAssocie.EstCeQueLaNationaliteEstContenue(((JoueurEtatCivil)joueur.EtatCivil).Nationalite_bis)))
                    {
                        // Reached only when neither nationality belongs to the associated country.
                        // Example: with 4 foreigners and max_etranger 4, this returns (5, usa,
                        // false).
                        if(nb_etranger >= max_etranger)
                        {
                            _respectQuotas = false;
                        }
                        nb_etranger++;
                    }
                }

                // Item1 is the foreign count, Item2 the Nationalite 2 count, and Item3 whether
                // this player fits within both limits.
                _result = new Tuple<int, int, bool>(nb_etranger, nb_usa, _respectQuotas);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return _result;
        }

        public static bool VerifierQuotasComposition(List<CompositionEquipe> _composition, CompetitionClub cp)
        {
            // Starts with both counters at 0 and passes each call's counters to the next, so the
            // final tuple holds the totals for the lineup.
            Tuple<int, int, bool> _ = new Tuple<int, int, bool>(0, 0, true);
            int etrangerMax = cp.Regles.EtrangerMax;
            int usaMax = cp.Regles.UsaMax;
            try
            {
                // A competition with Id 0 or less skips counting, so the result is true as long as
                // both limits are not negative.
                if (cp.Id > 0)
                {
                    // The associated country is NationaliteJoueursNationaux when it is set, else
                    // ChampionnatPays, the same rule used when the lineup was built.
                    Pays paysAssocie = cp.Regles.NationaliteJoueursNationaux > 0 ? Pays_SVC.RechercherPaysParId(cp.Regles.NationaliteJoueursNationaux) : Pays_SVC.RechercherPaysParId(cp.ChampionnatPays);
                    for (int i = 0; i < _composition.Count; i++)
                    {
                        // Position-7 entries are not counted; bench and starters are.
                        if (_composition[i].Poste != 7)
                        {
                            // Item3 of each call is ignored; the decision is made only from the
                            // totals at the end.
                            _ = EstCeQueLesQuotasSontRespectes(Joueurs_SVC.RechercherJoueurParId(_composition[i].IdJoueur), _.Item1, _.Item2, usaMax, etrangerMax, paysAssocie);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // Example: with EtrangerMax 2 and three foreign players in the lineup, Item1 ends at
            // 3, which is more than 2, so the result is false.
            return _.Item1 <= etrangerMax && _.Item2 <= usaMax;
        }



        /// <summary>
        /// Verifier la composition suivant certains parametres
        /// </summary>
        /// <param name="_composition"></param>
        /// <param name="competition"></param>
        /// <param name="sexe"></param>
        /// <param name="verifierTempsDeJeu"></param>
        /// <returns></returns>
        public static Tuple<bool, string> VerifierLaComposition(List<CompositionEquipe> _composition, Competition competition, byte sexe, bool verifierTempsDeJeu)
        {
            Tuple<bool, string> resultatReturn = null;
            try
            {
                bool okToCommit = true;
                String raisonNePasCommit = string.Empty;

                // Defaults to 12 when there is no competition, as in
                // CreerCompositionAPartirDesJoueurs.
                int limite_de_joueurs_autorisés = competition == null ? 12 : competition.Regles.NombreDeJoueursAutorises;
                String _sexeString = Design_SVC.RechercherStringSexe(sexe);

                // Verification des parametres de la composition
                if (_composition.Where(u => u.Poste == 1).Count() != 1 || _composition.Where(u => u.Poste == 2).Count() != 1
                                                    || _composition.Where(u => u.Poste == 3).Count() != 1 || _composition.Where(u => u.Poste == 4).Count() != 1
                                                    || _composition.Where(u => u.Poste == 5).Count() != 1)
                {
                    // Every check runs even after one has failed, so the string can list several
                    // reasons.
                    okToCommit = false;
                    // Reasons are joined with "<BR>". Texts come from localisation keys with the
                    // sex suffix added, except the minutes message.
                    raisonNePasCommit = raisonNePasCommit + (raisonNePasCommit.Length > 0 ? "<BR>" : "") + Localisation.GetStringFromResources("COMPOSITION_MANQUE_JOUEUR_CINQ" + _sexeString);
                }

                // Bench and starters both count toward the limit; position 7 does not.
                if (_composition.Where(u => u.Poste != 7).Count() > limite_de_joueurs_autorisés)
                {
                    okToCommit = false;
                    raisonNePasCommit = raisonNePasCommit + (raisonNePasCommit.Length > 0 ? "<BR>" : "") + Localisation.GetStringFromResources("COMPOSITION_TOO_MANY_PLAYERS" + _sexeString);
                }

                // Compares the sum of TempsJeu with five players times the game length. Example: 4
                // quarters of 10 minutes give 10 × 4 × 5 × 60000 = 12,000,000 ms.
                if (verifierTempsDeJeu && CompterMinutesTempsDeJeu(_composition) != (competition.Regles.QuartTempsDuree * competition.Regles.NbQuartTemps * 5) * 60000)
                {
                    okToCommit = false;
                    raisonNePasCommit = raisonNePasCommit + (raisonNePasCommit.Length > 0 ? "<BR>" : "") + Localisation.GetStringFromResources("COMPOSITION_MINUTES_ALLOUEES");
                }

                for (int i = 0; i < _composition.Count; i++)
                {
                    if (_composition[i].Poste != 7)
                    {
                        Joueur _joueur = Joueurs_SVC.RechercherJoueurParId(_composition[i].IdJoueur);
                        // Each player is reloaded by id. Any non-zero Blesse on a player at a
                        // position other than 7 adds a reason naming him in <BOLD>.
                        if (_joueur.Blesse != 0)
                        {
                            okToCommit = false;
                            raisonNePasCommit = raisonNePasCommit + (raisonNePasCommit.Length > 0 ? "<BR>" : "") + Localisation.GetStringFromResources("COMPOSITION_JOUEUR_BLESSE" + _sexeString).Replace("#j1", "<BOLD>" + ((JoueurEtatCivil)_joueur.EtatCivil).NomCourt + "</BOLD>");
                        }
                        
                        // A player in a national selection may only appear in the lineup of the
                        // team held in EquipeNationaleChoisie.
                        if(Joueurs_SVC.EstCeQueLeJoueurEstEnSelection(((JoueurEtatCivil)_joueur.EtatCivil).IdJoueur ))
                        {
                            if (_composition[i].IdEquipe != _joueur.EtatCivil.EquipeNationaleChoisie)
                            {
                                okToCommit = false;
                                raisonNePasCommit = raisonNePasCommit + (raisonNePasCommit.Length > 0 ? "<BR>" : "") + Localisation.GetStringFromResources("COMPOSITION_JOUEUR_SELECTION" + _sexeString).Replace("#j1", "<BOLD>" + ((JoueurEtatCivil)_joueur.EtatCivil).NomCourt + "</BOLD>");
                            }
                        }

                    }
                }


                // Quotas are checked only for club competitions. The failure text also gives the
                // championship quotas in parentheses.
                if (competition is CompetitionClub && !Tactiques_SVC.VerifierQuotasComposition(_composition, ((CompetitionClub)competition)))
                {
                    okToCommit = false;
                    raisonNePasCommit = raisonNePasCommit + (raisonNePasCommit.Length > 0 ? "<BR>" : "") + Localisation.GetStringFromResources("COMPOSITION_QUOTAS" + _sexeString) + " ( " + CompetitionsClubs_SVC.RechercherQuotasChampionnat((CompetitionClub)competition) + " )";
                }
                // Item1 says whether the lineup may be committed; Item2 holds the reasons, empty
                // when all checks pass.
                resultatReturn = new Tuple<bool, string>(okToCommit, raisonNePasCommit);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // Null if an exception occurred, so callers get no result tuple in that case.
            return resultatReturn;
        }        
        

        /// <summary>
        /// Met un joueur à disposition d'une équipe spécifique
        /// </summary>
        /// <param name="joueur"> objet joueur</param>
        /// <param name="id_equipe"> identifiant équipe</param>
        public static void MettreUnJoueurADispositionDUneEquipe(Joueur joueur, int id_equipe)
        {
            try
            {
                // si il est déjà dispo pour une autre équipe!
                if (((JoueurEtatCivil)joueur.EtatCivil).IdEquipeDisposition > 0)
                {
                    // Reads the old IdEquipeDisposition before it is overwritten below, to delete
                    // the player's row in the team he was lent to.
                    SupprimerLaCompositionPourUnJoueur(((JoueurEtatCivil)joueur.EtatCivil).IdJoueur, ((JoueurEtatCivil)joueur.EtatCivil).IdEquipeDisposition);
                    // The previous team's in-memory list drops the player even if that team is
                    // also the new destination.
                    Equipe _equipe = Equipes_SVC.RechercherEquipeParId(((JoueurEtatCivil)joueur.EtatCivil).IdEquipeDisposition);
                    if (_equipe != null)
                    {
                        _equipe.ListeJoueursADisposition.Remove(((JoueurEtatCivil)joueur.EtatCivil).IdJoueur);

                        // Mail joueur !
                        if (_equipe.IdEquipe == Partie_Memoire.Equipe_id && id_equipe != _equipe.IdEquipe)
                        {
                            // Envoyer un mail "Vous n'êtes plus préselectionné !"
                            String _sexeString = Design_SVC.RechercherStringSexe(((JoueurEtatCivil)joueur.EtatCivil).Sexe);
                            // Message 5029 goes only when the previous team is
                            // Partie_Memoire.Equipe_id and the player is moving somewhere else.
                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("TITRE_MESSAGE_5029_0" + _sexeString).Replace("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt), 5029, 0, ((JoueurEtatCivil)joueur.EtatCivil).IdJoueur, ((JoueurEtatCivil)joueur.EtatCivil).IdEquipe);
                        }
                    }
                }

                ((JoueurEtatCivil)joueur.EtatCivil).IdEquipeDisposition = id_equipe;
                // Passing 0 clears the lending both on the object and through the DAO; nothing
                // else happens in that case.
                Tactiques_DAO.MettreUnJoueurADispositionDUneEquipe(joueur, id_equipe);
                // Only a real destination adds the player to that team's list, with message 5028
                // when it is Partie_Memoire.Equipe_id.
                if (id_equipe > 0)
                {
                    Joueurs_SVC.AjouterJoueurADispositionDansEquipe(joueur, id_equipe);

                    // Mail joueur !
                    if (id_equipe == Partie_Memoire.Equipe_id)
                    {
                        // Envoyer un mail "Vous avez été préselectionné ! "
                        String _sexeString = Design_SVC.RechercherStringSexe(((JoueurEtatCivil)joueur.EtatCivil).Sexe);
                        // Unlike message 5029, this call also passes the player's own IdEquipe
                        // after the destination id.
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("TITRE_MESSAGE_5028_0" + _sexeString).Replace("#j1", ((JoueurEtatCivil)joueur.EtatCivil).NomCourt), 5028, 0, ((JoueurEtatCivil)joueur.EtatCivil).IdJoueur, id_equipe, ((JoueurEtatCivil)joueur.EtatCivil).IdEquipe);
                    }
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        public static void Shoots_Autorises(SQLiteConnection connev, Joueur mj)
        {
            // Only players with a team other than Partie_Memoire.Equipe_id are handled; a null
            // player or IdEquipe 0 does nothing.
            if (mj != null &&  ((JoueurEtatCivil)mj.EtatCivil).IdEquipe > 0 && ((JoueurEtatCivil)mj.EtatCivil).IdEquipe != Partie_Memoire.Equipe_id)
            {
                try
                {

                    // First removes this player's rows for any other team, so only rows for his
                    // current team remain.
                    using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_shoot WHERE id_joueur=@id_joueur AND id_equipe!=@id_equipe", connev))
                    {
                        command.Parameters.AddWithValue("@id_joueur", ((JoueurEtatCivil)mj.EtatCivil).IdJoueur);
                        command.Parameters.AddWithValue("@id_equipe", ((JoueurEtatCivil)mj.EtatCivil).IdEquipe);
                        command.ExecuteNonQuery();
                    }

                    // Each flag is 1 when the matching attribute is at least 9. Example:
                    // Attribut_3_points 12 and Attribut_2_points 8 give Tpts 1 and Dpts 0.
                    int TPts = 0, DPts = 0, Ins = 0, Pen = 0;
                    if (mj.Attributs.Attribut_3_points >= 9)
                    {
                        TPts = 1;
                    }
                    if (mj.Attributs.Attribut_2_points >= 9)
                    {
                        DPts = 1;
                    }
                    if (mj.Attributs.Attribut_penetration >= 9)
                    {
                        Pen = 1;
                    }
                    if (mj.Attributs.Attribut_tir_interieur >= 9)
                    {
                        Ins = 1;
                    }

                    // The count of rows for the player and his team decides whether to insert,
                    // update or rebuild.
                    int _compte = 0;
                    using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM DYN_shoot WHERE id_joueur=@id_joueur AND id_equipe=@id_equipe", connev))
                    {
                        command.Parameters.AddWithValue("@id_joueur", ((JoueurEtatCivil)mj.EtatCivil).IdJoueur);
                        command.Parameters.AddWithValue("@id_equipe", ((JoueurEtatCivil)mj.EtatCivil).IdEquipe);
                        _compte = Convert.ToInt32(command.ExecuteScalar());
                    }
                    if (_compte == 0)
                    {
                        using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_shoot (id_joueur, id_equipe, Tpts, Dpts, Ins, Pen) VALUES(@id_joueur, @id_equipe, @tpts,@dpts,@ins,@pen)", connev))
                        {
                            command.Parameters.AddWithValue("@id_joueur", ((JoueurEtatCivil)mj.EtatCivil).IdJoueur);
                            command.Parameters.AddWithValue("@id_equipe", ((JoueurEtatCivil)mj.EtatCivil).IdEquipe);
                            command.Parameters.AddWithValue("@tpts", TPts);
                            command.Parameters.AddWithValue("@dpts", DPts);
                            command.Parameters.AddWithValue("@ins", Ins);
                            command.Parameters.AddWithValue("@pen", Pen);
                            command.ExecuteNonQuery();
                        }
                    }
                    else if (_compte == 1)
                    {
                        // Exactly one row: its four flags are overwritten in place.
                        using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_shoot SET Ins=@ins, Pen=@pen, Tpts=@tpts, Dpts=@dpts WHERE id_joueur=@id_joueur AND id_equipe=@id_equipe", connev))
                        {
                            command.Parameters.AddWithValue("@ins", Ins);
                            command.Parameters.AddWithValue("@pen", Pen);
                            command.Parameters.AddWithValue("@tpts", TPts);
                            command.Parameters.AddWithValue("@dpts", DPts);
                            command.Parameters.AddWithValue("@id_joueur", ((JoueurEtatCivil)mj.EtatCivil).IdJoueur);
                            command.Parameters.AddWithValue("@id_equipe", ((JoueurEtatCivil)mj.EtatCivil).IdEquipe);
                            command.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        // More than one row: every row of the player is deleted and a single fresh
                        // row is inserted, leaving one row per player and team.
                        using (SQLiteCommand command = new SQLiteCommand("DELETE FROM DYN_shoot WHERE id_joueur=@id_joueur", connev))
                        {
                            command.Parameters.AddWithValue("@id_joueur", ((JoueurEtatCivil)mj.EtatCivil).IdJoueur);
                            command.ExecuteNonQuery();
                        }
                        using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_shoot (id_joueur, id_equipe, Tpts, Dpts, Ins, Pen) VALUES(@id_joueur, @id_equipe, @tpts,@dpts,@ins,@pen)", connev))
                        {
                            command.Parameters.AddWithValue("@id_joueur", ((JoueurEtatCivil)mj.EtatCivil).IdJoueur);
                            command.Parameters.AddWithValue("@id_equipe", ((JoueurEtatCivil)mj.EtatCivil).IdEquipe);
                            command.Parameters.AddWithValue("@tpts", TPts);
                            command.Parameters.AddWithValue("@dpts", DPts);
                            command.Parameters.AddWithValue("@ins", Ins);
                            command.Parameters.AddWithValue("@pen", Pen);
                            command.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                }
            }
        }



        /// <summary>
        /// Creer les roles des joueurs dans les compositions
        /// </summary>
        /// <param name="_composition">List de joueurs á modifier les roles</param>
        public static void CreerLesRoles(List<CompositionEquipe> _composition)
        {
            try
            {
                int role_leader1 = 0;
                int role_leader2 = 0;
                // Positions below 6 are the five starters. The two with the highest
                // GetMoyenneAttaque get role 1.
                CompositionEquipe _ce = _composition.Where(joueur => joueur.Poste < (byte)6).OrderByDescending(u => u.JoueurObjetMatch.ObjetJoueur.Attributs.GetMoyenneAttaque()).FirstOrDefault();
                if (_ce != null)
                {
                    _ce.Role = 1;
                    role_leader1 = _ce.IdJoueur;
                }
                // role_leader1 starts at 0, so when no starter exists this filter only drops
                // entries with IdJoueur 0.
                _ce = _composition.Where(joueur => joueur.IdJoueur != role_leader1 && joueur.Poste < (byte)6).OrderByDescending(u => u.JoueurObjetMatch.ObjetJoueur.Attributs.GetMoyenneAttaque()).FirstOrDefault();
                if (_ce != null)
                {
                    _ce.Role = 1;
                    role_leader2 = _ce.IdJoueur;
                }
                // Among the starters left, the best GetMoyenneDefense gets role 2.
                // CreerLesTempsDeJeu then sets that player's boost to 0.8.
                _ce = _composition.Where(joueur => joueur.IdJoueur != role_leader1 && joueur.IdJoueur != role_leader2 && joueur.Poste < (byte)6).OrderByDescending(u => u.JoueurObjetMatch.ObjetJoueur.Attributs.GetMoyenneDefense()).FirstOrDefault();
                if (_ce != null)
                {
                    _ce.Role = 2;
                    int role_defendeur = _ce.IdJoueur;
                }
                // The bench (position 6) player with the best GetMoyenneDefense gets role 3, which
                // sets his boost to 1.
                _ce = _composition.Where(joueur => joueur.Poste == (byte)6).OrderByDescending(u => u.JoueurObjetMatch.ObjetJoueur.Attributs.GetMoyenneDefense()).FirstOrDefault();
                if (_ce != null)
                {
                    _ce.Role = 3;
                    int role_Pivot = _ce.IdJoueur;
                }

                // The sorted list is assigned to the parameter only, so the caller's list keeps
                // its order. The roles were already written to the shared entries.
                _composition = _composition.OrderBy(u => u.Poste).ThenByDescending(u => u.TempsJeu).ToList();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Créer les temps de jeu en fonction de la moyenne de la composition et des autres paramètres
        /// </summary>
        /// <param name="_composition">List de joueurs á modifier les temps de jeu</param>
        /// <param name="_competition">Compétition (prendre en compte le nb de quart temps)</param>
        /// <param name="moyenne_equipe">Moyenne de l'équipe pour calculer le repartition des temps de jeu</param>
        /// <param name="ecart_moyen">Calcul de l'ecart moyen de la composition</param>
        /// <param name="forcer_temps_de_jeu">Forcer le temps de jeu</param>
        public static void CreerLesTempsDeJeu(List<CompositionEquipe> _composition, Competition _competition, double moyenne_equipe, double ecart_moyen, bool forcer_temps_de_jeu, bool only_minutes = false)
        {
            try
            {
                // Base minutes for a player whose rating equals the team average, before boosts;
                // it rises to 26 for a 48-minute game.
                int coefBasketTempsDeJeu = 20;
                // Despite its name, this is the game length in minutes. Example: 4 quarters of 10
                // minutes give 40.
                int nb_quart_temps = _competition.Regles.QuartTempsDuree * _competition.Regles.NbQuartTemps;
                int temps_de_jeu_tactique = nb_quart_temps * 5;
                // Example: 4 quarters of 12 minutes give 48, so coefBasketTempsDeJeu becomes 26.
                if (_competition.Regles.NbQuartTemps * _competition.Regles.QuartTempsDuree == 48)
                {
                    coefBasketTempsDeJeu = 26;
                }

                // A single player's cap is the full game. Example: 40 minutes give 2,400,000 ms.
                int temps_de_jeu_cinq_max_ms = (nb_quart_temps * 60000);
                // The team total is five full games. Example: 200 minutes give 12,000,000 ms, the
                // figure VerifierLaComposition expects.
                int temps_de_jeu_comp = temps_de_jeu_tactique * 60000;

                // A lineup of exactly five plays the whole game each. The larger-list branch below
                // is then skipped.
                if (_composition.Count == 5)
                {
                    _composition[0].JoueurObjetMatch.Stats.TempsDeJeu = temps_de_jeu_cinq_max_ms;
                    _composition[1].JoueurObjetMatch.Stats.TempsDeJeu = temps_de_jeu_cinq_max_ms;
                    _composition[2].JoueurObjetMatch.Stats.TempsDeJeu = temps_de_jeu_cinq_max_ms;
                    _composition[3].JoueurObjetMatch.Stats.TempsDeJeu = temps_de_jeu_cinq_max_ms;
                    _composition[4].JoueurObjetMatch.Stats.TempsDeJeu = temps_de_jeu_cinq_max_ms;
                    _composition[0].TempsJeu = temps_de_jeu_cinq_max_ms;
                    _composition[1].TempsJeu = temps_de_jeu_cinq_max_ms;
                    _composition[2].TempsJeu = temps_de_jeu_cinq_max_ms;
                    _composition[3].TempsJeu = temps_de_jeu_cinq_max_ms;
                    _composition[4].TempsJeu = temps_de_jeu_cinq_max_ms; ;
                }
                // Works on a copy sorted by EtatCivil.Moyenne, so k below 5 means the five
                // highest-rated entries, position-7 entries included. The entries themselves are
                // shared with the caller.
                _composition = _composition.OrderByDescending(u => ((JoueurEtatCivil)u.JoueurObjetMatch.ObjetJoueur.EtatCivil).Moyenne).ToList();
                if (_composition.Count > 5)
                {
                    for (int k = 0; k < _composition.Count; k++)
                    {
                        if (_composition[k].Poste != 7) // on ne calcule pas ceux qui sont hors composition
                        {
                            // The five highest-rated entries get 1.4 and the rest 0.6.
                            double _boost_moy_role = 1;
                            if (k < 5)
                            {
                                _boost_moy_role = 1.4;
                            }
                            else
                            {
                                _boost_moy_role = 0.6;
                            }

                            // Role 3 and role 2 replace the rank boost with 1 and 0.8. Role 1
                            // multiplies it by 1.2, so a top-five leader gets 1.68.
                            if (_composition[k].Role == 3)
                            {
                                _boost_moy_role = 1;
                            }
                            else if (_composition[k].Role == 2)
                            {
                                _boost_moy_role = 0.8;
                            }
                            else if (_composition[k].Role == 1)
                            {
                                _boost_moy_role *= 1.2;
                            }
                            // CreerComposition passes true, so each entry is recomputed. With
                            // false, only entries with no TempsJeu yet are recomputed and the
                            // others keep their earlier time with random changes.
                            if (forcer_temps_de_jeu || (_composition[k].TempsJeu == 0))
                            {
                                // Players whose ObjetJoueur.Moyenne is more than one mean
                                // deviation above the team average get a random bonus: the boost
                                // is multiplied by (100 + r) / 100, with r from Next(10, 26).
                                if ((_composition[k].JoueurObjetMatch.ObjetJoueur.Moyenne - moyenne_equipe) > ecart_moyen)
                                {
                                    _boost_moy_role = (_boost_moy_role * (100 + (Partie_Memoire.random.Next(10, 26)))) / (100);
                                }

                                // Proban en fonction de son niveau et son poste
                                double proban_ = (_composition[k].JoueurObjetMatch.ObjetJoueur.Moyenne / moyenne_equipe) * (_boost_moy_role);
                                // Example: rating 75, team average 70, boost 1.68, coefficient 20
                                // gives 75 / 70 × 1.68 = 1.8, so 36 minutes, or 2,160,000 ms.
                                double total_temps = Math.Round(coefBasketTempsDeJeu * proban_, 2);

                                if (only_minutes)
                                {
                                    // Minute mode rounds down to whole minutes, so every later
                                    // adjustment works in steps of 60,000 ms.
                                    total_temps = Math.Floor(total_temps);
                                }

                                _composition[k].JoueurObjetMatch.Stats.TempsDeJeu = Convert.ToInt32(Math.Round(total_temps * 60000, 0));
                            }
                            // Sinon on prend le temps de jeu déjà acquis!
                            else
                            {
                                // Starts from the stored TempsJeu in minutes and adds two random
                                // offsets, from Next(-2, 2) and Next(-6, 6). Example: 30 minutes
                                // can shift by a few minutes either way.
                                double jeu = _composition[k].TempsJeu / 60000d + Partie_Memoire.random.Next(-2, 2) + Partie_Memoire.random.Next(-6, 6);

                                if (only_minutes)
                                {
                                    jeu = Math.Floor(jeu);
                                }

                                _composition[k].JoueurObjetMatch.Stats.TempsDeJeu = Convert.ToInt32(Math.Round(jeu * 60000, 0));
                            }

                        }
                    }

                    // On verifie que personne ne joue avec plus de 40 minutes sauf cas particuliers!
                    VerifierMinutes(_composition, temps_de_jeu_cinq_max_ms, only_minutes);

                    // On verifie que on a le compte du temps de jeu
                    while (CompterMinutesJouees(_composition) != temps_de_jeu_comp)
                    {
                        // supplement is negative when the team is over the target and positive
                        // when it is under. The loop repeats until the sum of Stats.TempsDeJeu
                        // over all entries equals the target exactly.
                        int temps_joues = CompterMinutesJouees(_composition);
                        int supplement = temps_de_jeu_comp - temps_joues;
                        if (temps_joues > temps_de_jeu_comp)
                        {
                            // Drawing a position-7 entry changes nothing in this round; the loop
                            // simply draws again.
                            int joueur_supselect = Partie_Memoire.random.Next(0, _composition.Count);
                            if (_composition[joueur_supselect].Poste != 7)
                            {
                                if (only_minutes)
                                {
                                    // In minute mode an overage of at most two minutes is taken
                                    // from one player, provided he keeps at least a minute.
                                    // Example: 12,060,000 against 12,000,000 removes 60,000.
                                    if (supplement >= -120000)
                                    {
                                        if (_composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu + supplement >= 60000)
                                        {
                                            _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu += supplement;
                                        }
                                    }
                                    else
                                    {
                                        // Larger overages are removed one minute at a time, and
                                        // only from players who keep at least one minute
                                        // afterwards.
                                        if (_composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu - 60000 >= 60000)
                                        {
                                            _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu -= 60000;
                                        }
                                    }
                                }
                                else
                                {
                                    // Without minute rounding, overages smaller than 80,000 ms
                                    // come off one player if he keeps at least 20,000 ms; larger
                                    // ones come off 80,000 ms at a time.
                                    if (supplement > -80000)
                                    {
                                        if (_composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu + supplement >= 20000)
                                        {
                                            _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu += supplement;
                                        }
                                    }
                                    else
                                    {
                                        if (_composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu - 80000 >= 20000)
                                        {
                                            _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu -= 80000;
                                        }
                                    }
                                }
                            }
                        }
                        else if (temps_joues < temps_de_jeu_comp)
                        {
                            // A shortfall goes to one randomly drawn entry that is not at position
                            // 7.
                            int joueur_supselect = Partie_Memoire.random.Next(0, _composition.Count);
                            if (_composition[joueur_supselect].Poste != 7)
                            {
                                if (only_minutes)
                                {
                                    // Shortfalls up to two minutes go to one player in a single
                                    // step, after up to 50 redraws looking for someone who can
                                    // take it without passing the per-player cap.
                                    if (supplement <= 120000)
                                    {
                                        // Up to 50 redraws look for a player of the lineup (not
                                        // position 7) who can absorb the shortfall without
                                        // exceeding the single-player maximum; after that the last
                                        // draw is used and capped.
                                        for (int i = 0; (_composition[joueur_supselect].Poste == 7 || _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu + supplement > temps_de_jeu_cinq_max_ms) && i < 50; i++)
                                        {
                                            joueur_supselect = Partie_Memoire.random.Next(0, _composition.Count);
                                        }

                                        _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu += supplement;

                                        if (_composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu > temps_de_jeu_cinq_max_ms)
                                        {
                                            _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu = temps_de_jeu_cinq_max_ms;
                                        }
                                    }
                                    else
                                    {
                                        // Larger shortfalls in minute mode add two minutes at a
                                        // time, and only to a player who stays below the cap
                                        // afterwards.
                                        for (int i = 0; (_composition[joueur_supselect].Poste == 7 || _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu + 120000 > temps_de_jeu_cinq_max_ms) && i < 50; i++)
                                        {
                                            joueur_supselect = Partie_Memoire.random.Next(0, _composition.Count);
                                        }
                                        if (_composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu + 120000 < temps_de_jeu_cinq_max_ms)
                                        {
                                            _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu += 120000;
                                        }
                                    }
                                }
                                else
                                {
                                    // Without rounding, shortfalls under 150,000 ms are added
                                    // whole and larger ones in 150,000 ms steps. Both paths clamp
                                    // the player at the cap.
                                    if (supplement < 150000)
                                    {
                                        for (int i = 0; (_composition[joueur_supselect].Poste == 7 || _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu + supplement > temps_de_jeu_cinq_max_ms) && i < 50; i++)
                                        {
                                            joueur_supselect = Partie_Memoire.random.Next(0, _composition.Count);
                                        }

                                        _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu += supplement;

                                        if (_composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu > temps_de_jeu_cinq_max_ms)
                                        {
                                            _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu = temps_de_jeu_cinq_max_ms;
                                        }
                                    }
                                    else
                                    {
                                        for (int i = 0; (_composition[joueur_supselect].Poste == 7 || _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu + 150000 > temps_de_jeu_cinq_max_ms) && i < 50; i++)
                                        {
                                            joueur_supselect = Partie_Memoire.random.Next(0, _composition.Count);
                                        }
                                        _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu += 150000;
                                        if (_composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu > temps_de_jeu_cinq_max_ms)
                                        {
                                            _composition[joueur_supselect].JoueurObjetMatch.Stats.TempsDeJeu = temps_de_jeu_cinq_max_ms;
                                        }
                                    }

                                }
                            }
                        }
                    }

                }

                // On met à jour la composition globale pour la persistition!....
                for (int k = 0; k < _composition.Count; k++)
                {
                    // Copies the working Stats.TempsDeJeu values into TempsJeu, the field that is
                    // persisted and summed by CompterMinutesTempsDeJeu.
                    _composition[k].TempsJeu = _composition[k].JoueurObjetMatch.Stats.TempsDeJeu;
                }


                // Like the sort in CreerLesRoles, this only reorders a local list; the caller's
                // list keeps its order.
                _composition = _composition.OrderBy(u => u.Poste).ThenByDescending(u => u.TempsJeu).ToList();

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }



        /// <summary>
        /// Clamps each entry's Stats.TempsDeJeu against one player's cap before the total is
        /// balanced in CreerLesTempsDeJeu.
        /// </summary>
        private static void VerifierMinutes(List<CompositionEquipe> _compositions, int max_ms_joueur, bool only_minutes)
        {
            try
            {
                for (int i = 0; i < _compositions.Count; i++)
                {
                    if (only_minutes)
                    {
                        // Minute mode: anything above the cap drops to one minute below it.
                        // Example: a cap of 2,400,000 gives 2,340,000.
                        if (_compositions[i].JoueurObjetMatch.Stats.TempsDeJeu > max_ms_joueur)
                        {
                            _compositions[i].JoueurObjetMatch.Stats.TempsDeJeu = max_ms_joueur - 60000;
                        }
                    }
                    else
                    {
                        // Without minute rounding, times under 20,000 ms become 0 and times above
                        // the cap minus 100,000 are lowered to that value. Example: a cap of
                        // 2,400,000 gives 2,300,000.
                        if (_compositions[i].JoueurObjetMatch.Stats.TempsDeJeu < 20000)
                        {
                            _compositions[i].JoueurObjetMatch.Stats.TempsDeJeu = 0;
                        }
                        else if (_compositions[i].JoueurObjetMatch.Stats.TempsDeJeu > (max_ms_joueur - 100000))
                        {
                            _compositions[i].JoueurObjetMatch.Stats.TempsDeJeu = (max_ms_joueur - 100000);
                        }

                        if (_compositions[i].JoueurObjetMatch.Stats.TempsDeJeu > max_ms_joueur)
                        {
                            _compositions[i].JoueurObjetMatch.Stats.TempsDeJeu = (max_ms_joueur - 80000);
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
        /// Sums the working Stats.TempsDeJeu of every entry, position 7 included. It returns 0 on
        /// error.
        /// </summary>
        private static int CompterMinutesJouees(List<CompositionEquipe> _compositions)
        {
            try
            {
                // The sum is an int; a 48-minute game gives 14,400,000 ms, well within range.
                return _compositions.Sum(u => u.JoueurObjetMatch.Stats.TempsDeJeu);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                return 0;
            }
        }

        /// <summary>
        /// Sums the stored TempsJeu, not Stats.TempsDeJeu, so VerifierLaComposition checks the
        /// values that are persisted.
        /// </summary>
        private static int CompterMinutesTempsDeJeu(List<CompositionEquipe> _compositions)
        {
            try
            {
                int result = 0;
                for(int i = 0; i < _compositions.Count; i++)
                {
                    result += _compositions[i].TempsJeu;
                }
                return result;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                return 0;
            }
        }
    }
}
