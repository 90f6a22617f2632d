/*
 * Builds youth player "generations" (GenerationJoueur specifications: sex, position id, level
 * range, age, country, name and city pools) and turns them into saved players at the start of a
 * season, and also tops up free agents for each national senior league. Youth generation runs from
 * GenererTousLesJoueursJeunesEnDebutDeSaison through RechercherToutesLesGenerationsDeJeunesJoueurs
 * to the two GenererDesObjetsDeGenerationDeJoueur overloads, which ask
 * AjouterDesGenerationsDeJoueurPourTousLesPostes for one entry per position and tier. Each entry
 * then expands into players through GenererTousLesJoueurs, using the shared date and random source
 * in Partie_Memoire, and each player is saved through Joueurs_SVC.AjouterJoueur. Free agents
 * follow a separate path that computes a shortfall per league inside a database transaction. Every
 * method catches its own exceptions, reports them to Monitoring and keeps whatever it had built.
 */
using LibBDD;
using LibCONSTANTES.Competitions.Clubs;
using LibDAO.Humains;
using LibDAO.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Geographie;
using LibMETIER.Humains;
using LibMETIER.Joueurs;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Humains;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;

namespace LibSVC.Joueurs
{
    /// <summary>
    /// Classe de service : Gestion des Generations de joueurs
    /// </summary>
    public class Generations_Joueurs_SVC
    {
        /// <summary>
        /// Nom de la classe
        /// </summary>
        private const string nomClasse = "Generations_Joueurs_SVC";

        /// <summary>
        /// Recherche les generations de joueurs des jeunes joueurs
        /// </summary>
        /// <returns></returns>
        public static List<GenerationJoueur> RechercherToutesLesGenerationsDeJeunesJoueurs(bool age_moins_un = true, List<Equipe> equipesBloquees = null)
        {
            // Accumulates the generations of every team group and country; if an exception is
            // logged partway, the entries added so far are still returned.
            List<GenerationJoueur> _liste = new List<GenerationJoueur>();

            try
            {
                // Filtre sur les équipes bloqées
                var _equipes = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement(100, true, true, true, 2, true)
                    .Where(u => equipesBloquees == null || equipesBloquees.Where(v => v.IdEquipe == u.IdEquipe).Count() > 0)
                    .GroupBy(u => new { u.ChampionnatId, u.Sexe }).Select(u => new { u.Key.Sexe, CompetitionId = u.Key.ChampionnatId, Liste = u.ToList() }).ToList();

                // Each group holds teams sharing one championship id and one sex. When
                // equipesBloquees is null every team is kept; otherwise only teams whose IdEquipe
                // appears in that list.
                for (int equipe = 0; equipe < _equipes.Count; equipe++)
                {
                    // The sex is part of the grouping key, so one value applies to the whole
                    // group.
                    byte _sexe = _equipes[equipe].Sexe;

                    // Competition hors Europe
                    if (_equipes[equipe].CompetitionId == 0)
                    {
                        // Teams with championship id 0 have no competition of their own to size
                        // their level, so each one is paired with the pro team that
                        // RechercherEquipeProAssociee returns for it.
                        var _equipesExclues = _equipes[equipe].Liste
                            .Select(u => new { EquipeProAssociee = EquipesClubs_SVC.RechercherEquipeProAssociee(u), EquipeEspoir = u })
                            .ToList();
                        // Every pair in this group already has ChampionnatId 0, so this removes
                        // exactly the teams without a pro team. That matters because the grouping
                        // below reads EquipeProAssociee.ChampionnatId and would fail on a null.
                        _equipesExclues.RemoveAll(u => u.EquipeProAssociee == null && u.EquipeEspoir.ChampionnatId == 0);

                        // Regroups these teams by their pro team's championship, so each one gets
                        // the level table of that competition.
                        var _listeParChampionnat = _equipesExclues
                            .GroupBy(u => u.EquipeProAssociee.ChampionnatId)
                            .Select(u => new { CompetitionId = u.Key, Liste = u.ToList() }).ToList();

                        for (int championnat = 0; championnat < _listeParChampionnat.Count; championnat++)
                        {
                            int _competitionId = _listeParChampionnat[championnat].CompetitionId;
                            // The list passed on holds the youth teams themselves (EquipeEspoir),
                            // not their pro teams; only the competition id comes from the pro
                            // side.
                            List<EquipeClub> _equipesPro = _listeParChampionnat[championnat].Liste.Select(u => u.EquipeEspoir).ToList();
                            _liste.AddRange(GenererDesObjetsDeGenerationDeJoueur(_competitionId, _sexe, _equipesPro, 1, age_moins_un));
                        }
                    }
                    else
                    {
                        // The team group has its own championship, so its id is used directly.
                        int _competitionId = _equipes[equipe].CompetitionId;
                        _liste.AddRange(GenererDesObjetsDeGenerationDeJoueur(_competitionId, _sexe, _equipes[equipe].Liste, 1, age_moins_un));
                    }
                }

                // Country-only generation runs only in a full pass (no equipesBloquees);
                // restricted runs stop after the club teams.
                if (equipesBloquees == null)
                {
                    // Club competitions tied to a country, paired with their Pays object, tell
                    // which countries already have a league for each sex.
                    var _competitionsClubs = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false)
                        .Where(u => u.ChampionnatPays > 0)
                        .Select(u => new { PaysObjet = Pays_SVC.RechercherPaysParId(u.ChampionnatPays), CompetitionObjet = u }).ToList();

                    List<Pays> _paysHorsClubs = Pays_SVC.RechercherTousLesPays(true);
                    List<EquipeNationale> _equipesNationales = EquipesNationales_SVC.RechercherToutesLesEquipesNationales(100, true);

                    // Keeps only countries whose id appears in the PaysQuiComposent of some
                    // national team's associated country.
                    _paysHorsClubs = _paysHorsClubs.Where(u => _equipesNationales.Find(v => v.PaysAssocie.PaysQuiComposent.Contains(u.Id)) != null).ToList();
                    // Men's side: countries not included in any sex-0 club competition's country
                    // composition. The next line does the same for sex 1.
                    var _paysMasculinHorsClubs = _paysHorsClubs.Where(u => _competitionsClubs.Where(v => v.PaysObjet != null && v.CompetitionObjet.Sexe == 0 && v.PaysObjet.PaysQuiComposent.Contains(u.Id)).Count() == 0).ToList();
                    var _paysFemininHorsClubs = _paysHorsClubs.Where(u => _competitionsClubs.Where(v => v.PaysObjet != null && v.CompetitionObjet.Sexe == 1 && v.PaysObjet.PaysQuiComposent.Contains(u.Id)).Count() == 0).ToList();
                    // These countries have no competition, so the level table is looked up with
                    // reputation 0, sex 0 and age 18.
                    CompetitionNiveauMoyenEspoir _competitionNiveauMoyenEspoir = CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(0, 0, 18);

                    // With a count of 8, each tier share becomes ceil(8 × 3/500) = ceil(0.048) =
                    // 1, and likewise 1 for 22, 45 and 30, so each selected country gets 4 tiers ×
                    // 5 positions = 20 entries.
                    for (int pays = 0; pays < _paysMasculinHorsClubs.Count; pays++)
                    {
                        // Only countries with fewer than 50 players returned by
                        // RechercherJoueursParPays for this sex are topped up.
                        if (Joueurs_SVC.RechercherJoueursParPays(_paysMasculinHorsClubs[pays].Id, true, 0).Count < 50)
                        {
                            _liste.AddRange(GenererDesObjetsDeGenerationDeJoueur(_paysMasculinHorsClubs[pays], 0, 8, _competitionNiveauMoyenEspoir, 1, age_moins_un));
                        }
                    }

                    // The variable is reloaded with the sex-1 table before the women's loop, so
                    // the two loops must keep this order.
                    _competitionNiveauMoyenEspoir = CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(0, 1, 18);
                    for (int pays = 0; pays < _paysFemininHorsClubs.Count; pays++)
                    {
                        if (Joueurs_SVC.RechercherJoueursParPays(_paysFemininHorsClubs[pays].Id, true, 1).Count < 50)
                        {
                            _liste.AddRange(GenererDesObjetsDeGenerationDeJoueur(_paysFemininHorsClubs[pays], 1, 8, _competitionNiveauMoyenEspoir, 1, age_moins_un));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logs the class and method name; the partial list is still returned below.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }

            return _liste;
        }

        /// <summary>
        /// Genere les generations de joueurs pour l'ensemble des postes de tous les clubs d'une competition donnée
        /// </summary>
        /// <param name="competition_id"></param>
        /// <param name="sexe"></param>
        private static List<GenerationJoueur> GenererDesObjetsDeGenerationDeJoueur(int competition_id, byte sexe, List<EquipeClub> list, byte type_joueur = 1, bool age_moins_un = true)
        {
            // Defaults used when competition_id is not positive: reputation 0, age 0 and division
            // 1 feed the level lookup and every entry.
            byte _age_moyen_Joueurs_Du_Niveau = 0;
            int _reputationCompetition = 0;
            byte _division = 1;

            List<GenerationJoueur> _listeGenerations = new List<GenerationJoueur>();

            try
            {
                // Only a positive id is looked up; the championship-0 groups never reach this call
                // with 0 because they are regrouped by their pro team's id first.
                if (competition_id > 0)
                {
                    var competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(competition_id);
                    _reputationCompetition = competition.Reputation;
                    _age_moyen_Joueurs_Du_Niveau = competition.Regles.AgeMinEspoirs;
                    // Convert.ToByte fails if Division does not fit in a byte; the catch below
                    // then ends the call with whatever entries exist.
                    _division = Convert.ToByte(competition.Division);
                }

                // Recherche la planche de stat correspondante
                var _competitionNiveauMoyenEspoir = CompetitionNiveauMoyen_SVC.RechercherCompetitionEspoirNiveauMoyen(_reputationCompetition, sexe, _age_moyen_Joueurs_Du_Niveau);

                // Race fix conso limite age
                if (age_moins_un)
                {
                    // The players are made one year younger than the age the level table was
                    // looked up for (the competition's, as at a game's start), for example
                    // AgeMinEspoirs 18 becomes 17.
                    _age_moyen_Joueurs_Du_Niveau--;
                }

                // Without a matching level table, no entries are produced and an empty list is
                // returned.
                if (_competitionNiveauMoyenEspoir != null)
                {
                    // Comptage des equipes par pays
                    var EquipesGroupedByCountry = list.GroupBy(u => u.PaysId).Select(u => new { IdPays = u.Key, Liste = u.ToList() }).ToList();

                    // Teams are grouped by their own country, so names, cities and skin colours
                    // come from the country each team plays in.
                    for (int pays = 0; pays < EquipesGroupedByCountry.Count; pays++)
                    {
                        // Recherche ville , prénom et nom pour ce pays
                        Pays _pays = Pays_SVC.RechercherPaysParId(EquipesGroupedByCountry[pays].IdPays);
                        // Name, first-name, city and skin-colour pools are fetched once per
                        // country and shared by all twenty entries built for it.
                        List<string> _noms = Joueurs_DAO.rechercherListeNomAuHasard(_pays.Id, sexe);
                        List<string> _prenoms = Joueurs_DAO.rechercherListePrenomAuHasard(_pays.Id, sexe);
                        List<Ville> _villes = Villes_SVC.RechercherToutesLesVillesDuPays(_pays.Id);
                        RepartitionCouleurPeau _repartitionCouleur = Couleurs_Peau_SVC.RechercherLaRepartitionDesCouleursDePeauDuPays(EquipesGroupedByCountry[pays].IdPays);

                        // Total squad size of this country's teams, used only for the NCAA
                        // reduction below.
                        var _nbJoueurs = EquipesGroupedByCountry[pays].Liste.Sum(u => u.ListeJoueurs.Count);
                        // Base count is NbJoueur + 2 per team. For example, NbJoueur 12 with 3
                        // teams gives 14 × 3 = 42.
                        int _nb_joueurs_par_poste = (_competitionNiveauMoyenEspoir.NbJoueur + 2) * EquipesGroupedByCountry[pays].Liste.Count;
                        // Pour que le niveau ne soit pas abberant car déjà beaucoup de joueurs, on retire les joueurs existants du nombre de joueurs générés
                        if (competition_id == CompetitionConstantes.COMPETITION_NCAA)
                        {
                            // For the NCAA competition, existing players are subtracted, so a
                            // crowded league asks for fewer new players.
                            _nb_joueurs_par_poste -= _nbJoueurs;
                        }

                        //  Rétablissement générations prémicés
                        if ((competition_id != 0 && _nb_joueurs_par_poste < (0.12 * EquipesGroupedByCountry[pays].Liste.Count * _competitionNiveauMoyenEspoir.NbJoueur)))
                        {
                            // Floor for real competitions: below 0.12 × teams × NbJoueur the count
                            // is raised to the rounded 0.2 × teams × NbJoueur. With 3 teams and
                            // NbJoueur 12 the threshold is 4.32, and a count of 2 becomes
                            // round(7.2) = 7.
                            _nb_joueurs_par_poste = Convert.ToInt32(Math.Round(0.2 * EquipesGroupedByCountry[pays].Liste.Count * _competitionNiveauMoyenEspoir.NbJoueur, 0));
                        }

                        // Splits the count into tiers of 3, 22, 45 and 30 per 500, together one
                        // fifth of it, each rounded up so any positive count yields at least 1 per
                        // tier. For 42 this gives ceil(0.252) = 1, ceil(1.848) = 2, ceil(3.78) = 4
                        // and ceil(2.52) = 3.
                        var nbStar = Convert.ToInt32(Math.Ceiling(_nb_joueurs_par_poste * 3f / 500d));
                        var nbBon = Convert.ToInt32(Math.Ceiling(_nb_joueurs_par_poste * 22f / 500d));
                        var nbRemplacant = Convert.ToInt32(Math.Ceiling(_nb_joueurs_par_poste * 45f / 500d));
                        var nbMauvais = Convert.ToInt32(Math.Ceiling(_nb_joueurs_par_poste * 30f / 500d));

                        // Each call adds five entries (one per position id) for its tier, bounded
                        // by that tier's Min and Max columns of the level table. The four calls
                        // share pools, height, age and division.
                        AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _listeGenerations, type_joueur, sexe, Convert.ToInt16(nbStar), _competitionNiveauMoyenEspoir.Min_star, _competitionNiveauMoyenEspoir.Max_star, _competitionNiveauMoyenEspoir.TailleMoyenne, (byte)_reputationCompetition, _division, _age_moyen_Joueurs_Du_Niveau, _pays, _noms, _prenoms, _villes, _repartitionCouleur);
                        AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _listeGenerations, type_joueur, sexe, Convert.ToInt16(nbBon), _competitionNiveauMoyenEspoir.Min_bon, _competitionNiveauMoyenEspoir.Max_bon, _competitionNiveauMoyenEspoir.TailleMoyenne, (byte)_reputationCompetition, _division, _age_moyen_Joueurs_Du_Niveau, _pays, _noms, _prenoms, _villes, _repartitionCouleur);
                        AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _listeGenerations, type_joueur, sexe, Convert.ToInt16(nbRemplacant), _competitionNiveauMoyenEspoir.Min_remplacant, _competitionNiveauMoyenEspoir.Max_remplacant, _competitionNiveauMoyenEspoir.TailleMoyenne, (byte)_reputationCompetition, _division, _age_moyen_Joueurs_Du_Niveau, _pays, _noms, _prenoms, _villes, _repartitionCouleur);
                        AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _listeGenerations, type_joueur, sexe, Convert.ToInt16(nbMauvais), _competitionNiveauMoyenEspoir.Min_Mauvais, _competitionNiveauMoyenEspoir.Max_mauvais, _competitionNiveauMoyenEspoir.TailleMoyenne, (byte)_reputationCompetition, _division, _age_moyen_Joueurs_Du_Niveau, _pays, _noms, _prenoms, _villes, _repartitionCouleur);
                    }
                }
            }
            catch (Exception e)
            {
                // The log line carries the competition, sex, team count, age, reputation and
                // division so a failing group can be identified.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(System.Reflection.MethodInfo.GetCurrentMethod().Name) + "> competition id : " + competition_id + "> sexe:" + sexe + " > list equipes :" + list.Count + "> age espoirs :" + _age_moyen_Joueurs_Du_Niveau + "> reputation : " + _reputationCompetition + " > division : " + _division);
            }

            return _listeGenerations;
        }

        /// <summary>
        /// Genere les generations de joueurs pour l'ensemble des postes du pays
        /// </summary>
        private static List<GenerationJoueur> GenererDesObjetsDeGenerationDeJoueur(Pays pays, byte sexe, int nb_joueurs, CompetitionNiveauMoyenEspoir niveau, byte type_joueur = 1, bool age_moins_un = true)
        {
            // Country-level counterpart of the overload above: the level table and count come from
            // the caller instead of a competition.
            List<GenerationJoueur> _listeGenerations = new List<GenerationJoueur>();

            try
            {
                // Fixed base values: age 18, reputation 0 and division 1, whatever age the caller
                // used to look up the level table.
                byte _age_moyen_Joueurs_Du_Niveau = 18;
                int _reputationCompetition = 0;
                byte _division = 1;

                // Race fix conso limite age
                if (age_moins_un)
                {
                    // With age_moins_un the players are made 17 instead of 18.
                    _age_moyen_Joueurs_Du_Niveau--;
                }

                // A null level table produces no entries.
                if (niveau != null)
                {
                    // Recherche ville , prénom et nom pour ce pays
                    List<string> _noms = Joueurs_DAO.rechercherListeNomAuHasard(pays.Id, sexe);
                    // Pools are fetched for the given country and sex and shared by all the
                    // entries built here.
                    List<string> _prenoms = Joueurs_DAO.rechercherListePrenomAuHasard(pays.Id, sexe);
                    List<Ville> _villes = Villes_SVC.RechercherToutesLesVillesDuPays(pays.Id);
                    RepartitionCouleurPeau _repartitionCouleur = Couleurs_Peau_SVC.RechercherLaRepartitionDesCouleursDePeauDuPays(pays.Id);

                    // Same 3/22/45/30 per 500 split as for competitions, each rounded up; the
                    // caller's count of 8 gives 1 per tier.
                    var nbStar = Convert.ToInt32(Math.Ceiling(nb_joueurs * 3f / 500d));
                    var nbBon = Convert.ToInt32(Math.Ceiling(nb_joueurs * 22f / 500d));
                    var nbRemplacant = Convert.ToInt32(Math.Ceiling(nb_joueurs * 45f / 500d));
                    var nbMauvais = Convert.ToInt32(Math.Ceiling(nb_joueurs * 30f / 500d));

                    // Four calls, one per tier, each adding five position entries from the tier's
                    // Min/Max range.
                    AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _listeGenerations, type_joueur, sexe, Convert.ToInt16(nbStar), niveau.Min_star, niveau.Max_star, niveau.TailleMoyenne, (byte)_reputationCompetition, _division, _age_moyen_Joueurs_Du_Niveau, pays, _noms, _prenoms, _villes, _repartitionCouleur);
                    AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _listeGenerations, type_joueur, sexe, Convert.ToInt16(nbBon), niveau.Min_bon, niveau.Max_bon, niveau.TailleMoyenne, (byte)_reputationCompetition, _division, _age_moyen_Joueurs_Du_Niveau, pays, _noms, _prenoms, _villes, _repartitionCouleur);
                    AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _listeGenerations, type_joueur, sexe, Convert.ToInt16(nbRemplacant), niveau.Min_remplacant, niveau.Max_remplacant, niveau.TailleMoyenne, (byte)_reputationCompetition, _division, _age_moyen_Joueurs_Du_Niveau, pays, _noms, _prenoms, _villes, _repartitionCouleur);
                    AjouterDesGenerationsDeJoueurPourTousLesPostes(ref _listeGenerations, type_joueur, sexe, Convert.ToInt16(nbMauvais), niveau.Min_Mauvais, niveau.Max_mauvais, niveau.TailleMoyenne, (byte)_reputationCompetition, _division, _age_moyen_Joueurs_Du_Niveau, pays, _noms, _prenoms, _villes, _repartitionCouleur);
                }
            }
            catch (Exception e)
            {
                // The entries built before a failure stay in the returned list.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }

            return _listeGenerations;
        }

        /// <summary>
        /// Ajoute l'ensemble des generations de joueur à la liste pour chaque poste
        /// </summary>
        /// <param name="liste"></param>
        /// <param name="type_joueur"></param>
        /// <param name="sexe"></param>
        /// <param name="nb_joueurs_par_poste"></param>
        /// <param name="moyenne_min"></param>
        /// <param name="moyenne_max"></param>
        /// <param name="taille_moyenne"></param>
        /// <param name="reputation"></param>
        /// <param name="division"></param>
        /// <param name="age"></param>
        /// <param name="pays"></param>
        /// <param name="noms"></param>
        /// <param name="prenoms"></param>
        /// <param name="villes"></param>
        /// <param name="couleurs"></param>
        private static void AjouterDesGenerationsDeJoueurPourTousLesPostes(ref List<GenerationJoueur> liste, byte type_joueur, byte sexe, short nb_joueurs_par_poste, double moyenne_min, double moyenne_max, byte taille_moyenne, byte reputation, byte division, byte age, Pays pays, List<string> _noms, List<string> _prenoms, List<Ville> _villes, RepartitionCouleurPeau _repartitionCouleur)
        {
            try
            {
                // Position ids 1 to 5; one entry is created for each, and all other values are
                // identical across the five.
                byte[] _ids = new byte[5] { 1, 2, 3, 4, 5 };
                for (int cpt_postes = 0; cpt_postes < _ids.Length; cpt_postes++)
                {
                    // The level bounds arrive as double and are narrowed to float; the count
                    // applies to this single position entry.
                    liste.Add(new GenerationJoueur(sexe, type_joueur, nb_joueurs_par_poste, pays, _ids[cpt_postes], taille_moyenne, Convert.ToSingle(moyenne_min), Convert.ToSingle(moyenne_max), age, byte.MaxValue, 0, 0, 20, reputation, division, _repartitionCouleur, _villes, _prenoms, _noms));
                }
            }
            catch (Exception e)
            {
                // Entries added before a failure remain in the caller's list, since the list is
                // modified in place.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// Génère tous les joueurs jeunes en début de saison
        /// </summary>
        /// <returns></returns>
        public static void GenererTousLesJoueursJeunesEnDebutDeSaison(bool age_moins_un = true, List<Equipe> equipesBloquees = null)
        {
            // The generation list is built first, then players are generated, then they are saved,
            // in three separate passes.
            try
            {
                Stopwatch _test = new Stopwatch();
                // Times the whole run for the console line below.
                _test.Start();

                // Liste des generations des jeunes joueurs
                List<GenerationJoueur> generationJoueurs = RechercherToutesLesGenerationsDeJeunesJoueurs(age_moins_un, equipesBloquees);

                // Liste des profils
                List<ProfilJoueur> _listeProfils = ProfilsJoueur_SVC.RechercherTousLesProfilsDeJoueur();

                // Liste des Coiffures
                List<Coiffure> _listeCoiffures = Coiffures_DAO.RechercherToutesLesCoiffures();

                // Profiles and haircuts are loaded once and shared by every generation, which also
                // shares the game's current date and random source.
                List<Joueur> _listeJoueurs = new List<Joueur>();
                for (int gen = 0; gen < generationJoueurs.Count; gen++)
                {
                    _listeJoueurs.AddRange(generationJoueurs[gen].GenererTousLesJoueurs(Partie_Memoire.DateActuelle, Partie_Memoire.random, _listeProfils, _listeCoiffures));
                }

                for (int joueur = 0; joueur < _listeJoueurs.Count; joueur++)
                {
                    // Players are saved one by one; an exception stops the loop, leaving earlier
                    // players saved and later ones not.
                    Joueurs_SVC.AjouterJoueur(_listeJoueurs[joueur]);
                }

                _test.Stop();

                // Reports the elapsed milliseconds and the number of players built (not
                // necessarily the number saved if a save failed).
                Console.WriteLine("Creation des joueurs a pris : " + _test.Elapsed.TotalMilliseconds + " ms, nb joueurs crees : " + _listeJoueurs.Count);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// Recherche les générations d'agents libres pour un championnat pro
        /// </summary>
        /// <returns></returns>
        public static void GenererDesAgentsLibresEnDebutDeSaison()
        {
            // Début transaction
            SQLiteTransaction _transac = Connexion_Bdd.CommencerTransaction();

            // The transaction opened above is committed after this try/catch, so it is committed
            // both when the loop completes and after an exception has been logged.
            try
            {
                // Liste des profils
                List<ProfilJoueur> _listeProfils = ProfilsJoueur_SVC.RechercherTousLesProfilsDeJoueur();

                // Liste des Coiffures
                List<Coiffure> _listeCoiffures = Coiffures_DAO.RechercherToutesLesCoiffures();

                // Liste des compétitions
                List<CompetitionClub> _listeCompetitionClubs = CompetitionsClubs_SVC.RechercherTousLesChampionnatsSeniorsHorsCoupesDEuropes(false); ;

                // Pour chacune des compétitions récupérée
                for (int idCompetitionClub = 0; idCompetitionClub < _listeCompetitionClubs.Count; idCompetitionClub++)
                {
                    // Si la compétition n'est pas internationale
                    if (_listeCompetitionClubs[idCompetitionClub].ChampionnatPays > 0)
                    {
                        // Per league: local players summed over teams still short of locals, and
                        // how many such teams there are.
                        int nbJoueurTotalExistantParComp = 0;
                        int nbEquipeAyantDispo = 0;

                        // Parcours de chaque équipe de la compétition                     
                        for (int id_equipe = 0; id_equipe < _listeCompetitionClubs[idCompetitionClub].ListEquipes.Count; id_equipe++)
                        {
                            // Local players of a team: squad size minus its foreign players.
                            int nbJoueurTotalExistant = EquipesClubs_SVC.RechercherEquipeParId(_listeCompetitionClubs[idCompetitionClub].ListEquipes[id_equipe]).ListeJoueurs.Count;
                            nbJoueurTotalExistant -= EquipesClubs_SVC.RechercherEquipeParId(_listeCompetitionClubs[idCompetitionClub].ListEquipes[id_equipe]).NbEtrangers;
                            // A team counts only if it has fewer than 8 − EtrangerMax locals. With
                            // EtrangerMax 2 the limit is 6, so a team with 5 locals counts.
                            if ((8 - _listeCompetitionClubs[idCompetitionClub].Regles.EtrangerMax) - nbJoueurTotalExistant > 0)
                            {
                                nbJoueurTotalExistantParComp += nbJoueurTotalExistant;
                                nbEquipeAyantDispo++;
                            }
                        }
                        // Needed players: (9 − EtrangerMax) per counted team minus their locals.
                        // With EtrangerMax 2 and counted teams of 5 and 4 locals: 7 × 2 − 9 = 5.
                        int nbJoueurAAjouter = (9 - _listeCompetitionClubs[idCompetitionClub].Regles.EtrangerMax) * nbEquipeAyantDispo - nbJoueurTotalExistantParComp;

                        Pays _paysDeLaCompetition = Pays_SVC.RechercherPaysParId(_listeCompetitionClubs[idCompetitionClub].ChampionnatPays);
                        int numberOfPlayer = Joueurs_DAO.CompterLeNombreDAgentLibresParPays(_paysDeLaCompetition, _listeCompetitionClubs[idCompetitionClub].Sexe);
                        // Five existing free agents of this country and sex are held back, so only
                        // the rest count as available.
                        int nbJoueurLibresAyantDispo = numberOfPlayer - 5;
                        // Players are created only when the available free agents do not cover the
                        // need; leagues with no counted team need 0 and are skipped.
                        if (nbJoueurLibresAyantDispo < nbJoueurAAjouter)
                        {
                            // Recherche la planche de stat correspondante
                            CompetitionNiveauMoyenPro _competitionNiveauMoyenPro = CompetitionNiveauMoyen_SVC.RechercherCompetitionProNiveauMoyen(_listeCompetitionClubs[idCompetitionClub].Reputation, _listeCompetitionClubs[idCompetitionClub].Sexe);
                            // Creates the shortfall plus the 5 held back. For example, need 5 with
                            // 7 existing free agents: available 2, so 5 − 2 + 5 = 8 are created,
                            // using the Max columns of the pro level table as level anchors.
                            GenererDesAgentsLibresPourLePays(_paysDeLaCompetition, nbJoueurAAjouter - nbJoueurLibresAyantDispo + 5, _competitionNiveauMoyenPro.Max_remplacant, _competitionNiveauMoyenPro.Max_mauvais, _competitionNiveauMoyenPro.Max_bon, _listeCompetitionClubs[idCompetitionClub], _listeProfils, _listeCoiffures, _competitionNiveauMoyenPro.TailleMoyenne);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // After logging, control still reaches the commit below.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(System.Reflection.MethodInfo.GetCurrentMethod().Name));

            }

            // Fin transaction
            Connexion_Bdd.CommiterTransaction(_transac);
        }

        /// <summary>
        /// Génère le nombre d'agents libres souhaités pour le pays
        /// </summary>
        public static void GenererDesAgentsLibresPourLePays(Pays pays, int nb_joueurs_a_creer, double moyenne_remplacant, double moyenne_merde, double moyenne_bon, CompetitionClub competition, List<ProfilJoueur> _listeProfils, List<Coiffure> _listeCoiffures, byte taille_moyenne)
        {
            // Creates nb_joueurs_a_creer players, one per pass, each at a randomly drawn level.
            try
            {
                // Redéfinit le niveau des agents libres en fonction du niveau de la compétition positionnée
                List<Ville> _listeVilles = Villes_SVC.RechercherToutesLesVillesDesPays(pays.PaysQuiComposent);
                // Cities come from every country in PaysQuiComposent, names from the country
                // itself and the competition's sex.
                List<string> _listeNoms = Joueurs_DAO.rechercherListeNomAuHasard(pays.Id, competition.Sexe);
                List<string> _listePrenoms = Joueurs_DAO.rechercherListePrenomAuHasard(pays.Id, competition.Sexe);

                // A count of zero or less creates nothing.
                for (int cpt_joueur = 0; cpt_joueur < nb_joueurs_a_creer; cpt_joueur++)
                {
                    List<int> _listeIdVilles = pays.PaysQuiComposent;
                    int ville = _listeIdVilles[Partie_Memoire.random.Next(0, _listeIdVilles.Count)];
                    // The skin-colour distribution is looked up again for the same country on each
                    // pass.
                    RepartitionCouleurPeau _repartitionCouleur = Couleurs_Peau_SVC.RechercherLaRepartitionDesCouleursDePeauDuPays(pays.Id);

                    // Random.Next(0, 3) == 1 has a 1-in-3 chance and selects the low level;
                    // otherwise a 1-in-4 draw selects the good level. This gives about 1/3 low,
                    // (2/3) × (1/4) = 1/6 good and 1/2 substitute level.
                    var niveau = moyenne_remplacant;
                    if (Partie_Memoire.random.Next(0, 3) == 1)
                    {
                        niveau = moyenne_merde;
                    }
                    else if (Partie_Memoire.random.Next(0, 4) == 1)
                    {
                        niveau = moyenne_bon;
                    }

                    // One free agent per pass, at the level drawn for it: a range from (level - 0.5)
                    // to level and a base age of 25.
                    // Reputation and division are taken from the competition, narrowed to byte.
                    List<Joueur> joueurs = new GenerationJoueur(competition.Sexe, 0, 1, pays, 0xFF, taille_moyenne, Convert.ToSingle(niveau - 0.5), Convert.ToSingle(niveau), 25, 0xFF, 0, 0, 7, (byte)competition.Reputation, (byte)competition.Division, _repartitionCouleur, _listeVilles, _listePrenoms, _listeNoms).GenererTousLesJoueurs(Partie_Memoire.DateActuelle, Partie_Memoire.random, _listeProfils, _listeCoiffures);
                    // Every generated player is saved; when this is reached from
                    // GenererDesAgentsLibresEnDebutDeSaison, the saves run inside its transaction.
                    for (int cpt_Joueur = 0; cpt_Joueur < joueurs.Count; cpt_Joueur++)
                    {
                        Joueurs_SVC.AjouterJoueur(joueurs[cpt_Joueur]);
                    }
                }
            }
            catch (Exception e)
            {
                // Players already saved before a failure are kept.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }
    }
}
