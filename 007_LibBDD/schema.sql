-- Schema of a game: every table and column that the libraries read and write.
-- A game is one SQLite file (.pbmsave); LibBDD.Connexion_Bdd opens it.
-- DYN_ tables change during a game, STA_ tables hold the rules and the world.
-- PRAGMA user_version stays 0: texts are stored plain (1 would mean compressed, see
-- Connexion_Bdd.IsDatabaseCrypted).
-- Dates counted in seconds (DateMetier.RechercherNombreSecondesDansLaDate) are INTEGER.
-- Where the table of a reader is not named by the code (its DAO is still missing), the choice is
-- said in the comment above the table.

-- ---------------------------------------------------------------------------------------------
-- The game
-- ---------------------------------------------------------------------------------------------

-- The settings of the game (one row).
CREATE TABLE DYN_param_partie (
    entrainement_on INTEGER,
    display_important_messages INTEGER,
    frequence_auto_save INTEGER,
    avoid_club_offers INTEGER,
    avoid_international_offers INTEGER,
    path_mod_associe TEXT,
    id_mod_associe TEXT
);

-- The current date of the game (one row).
CREATE TABLE DYN_date (
    date_jour INTEGER,
    date_mois INTEGER,
    date_annee INTEGER
);

-- The emails of the user's inbox: a text and eight ids that its type shows (MessageEmail,
-- Messagerie_DAO); from type 10000 an email waits for an answer (interaction), from 5000 it is
-- important until read (lu).
CREATE TABLE DYN_email (
    id INTEGER PRIMARY KEY,
    sujet TEXT,
    auteur TEXT,
    type INTEGER,
    date INTEGER,
    lu INTEGER,
    info_complet TEXT,
    info2 INTEGER,
    info3 INTEGER,
    info4 INTEGER,
    info5 INTEGER,
    info6 INTEGER,
    info7 INTEGER,
    info8 INTEGER,
    info9 INTEGER,
    interaction INTEGER
);

-- The events waiting in the calendar: a function name and its arguments.
CREATE TABLE DYN_evenement (
    id INTEGER PRIMARY KEY,
    date_jour INTEGER,
    date_mois INTEGER,
    date_annee INTEGER,
    fonction TEXT,
    arg_id INTEGER,
    arg_id2 INTEGER,
    arg_id3 INTEGER,
    arg_id4 INTEGER,
    arg_id5 INTEGER,
    arg_id6 INTEGER,
    arg_id7 INTEGER,
    arg_id8 INTEGER,
    arg_id9 INTEGER,
    arg_id10 TEXT
);

-- The tutorials of the game (Tutoriel): shown on their date while active.
CREATE TABLE DYN_tutoriel (
    id INTEGER PRIMARY KEY,
    date INTEGER,
    actif INTEGER
);

-- The players that the user follows.
CREATE TABLE DYN_Liste (
    id_joueur INTEGER
);

-- ---------------------------------------------------------------------------------------------
-- The world
-- ---------------------------------------------------------------------------------------------

-- The countries (Pays).
CREATE TABLE DYN_pays (
    id INTEGER PRIMARY KEY,
    abreviation TEXT,
    nom_pays TEXT,
    id_continent INTEGER,
    isNationalite INTEGER,
    isPaysCompose INTEGER,
    superficie INTEGER,
    coefficient_cout_loyer REAL
);

-- The countries that make up a composed country (id_pays_mere).
CREATE TABLE DYN_pays_compose (
    id_pays_mere INTEGER,
    id_pays_fils INTEGER
);

-- The regions of a country (RegionDuPays).
CREATE TABLE STA_pays_region (
    id INTEGER PRIMARY KEY,
    id_pays INTEGER,
    nom TEXT,
    abreviation TEXT
);

-- The languages spoken in a country (LangueDuPays; no SQL yet: named like STA_pays_region).
CREATE TABLE STA_pays_langue (
    id INTEGER PRIMARY KEY,
    id_pays INTEGER,
    id_langue INTEGER,
    ordre INTEGER,
    pourcentage REAL
);

-- The border points of a country on the map (FrontierePays; no SQL yet).
CREATE TABLE STA_pays_frontiere (
    id INTEGER PRIMARY KEY,
    id_pays INTEGER,
    latitude REAL,
    longitude REAL,
    index_ligne INTEGER,
    ordre_point INTEGER
);

-- The border points of a region on the map (FrontiereRegion; no SQL yet).
CREATE TABLE STA_pays_region_frontiere (
    id INTEGER PRIMARY KEY,
    id_pays INTEGER,
    id_region INTEGER,
    latitude REAL,
    longitude REAL,
    index_ligne INTEGER,
    ordre_point INTEGER,
    type_affichage INTEGER
);

-- How the islands of a country are shown on the map (AffichageIle; no SQL yet).
CREATE TABLE STA_pays_affichage_ile (
    id_pays INTEGER,
    index_ligne INTEGER,
    affichage_multipays INTEGER,
    scale_image REAL
);

-- The continents (Continent; no SQL yet).
CREATE TABLE STA_continent (
    id INTEGER PRIMARY KEY,
    id_continent_parent INTEGER
);

-- The cities, with their name in each language (Ville; no SQL yet).
CREATE TABLE STA_ville (
    id INTEGER PRIMARY KEY,
    id_pays INTEGER,
    id_region INTEGER,
    latitude REAL,
    longitude REAL,
    nom_ville_fr TEXT,
    nom_ville_en TEXT,
    nom_ville_da TEXT,
    nom_ville_de TEXT,
    nom_ville_es TEXT,
    nom_ville_hn TEXT,
    nom_ville_it TEXT,
    nom_ville_no TEXT,
    nom_ville_tu TEXT
);

-- The languages (Langue; no SQL yet).
CREATE TABLE STA_langue (
    id INTEGER PRIMARY KEY,
    abrev TEXT,
    nom_langue TEXT
);

-- The last names given to the people of a country, by sex (Joueurs_DAO).
CREATE TABLE STA_nom (
    id_pays INTEGER,
    sexe INTEGER,
    nom TEXT
);

-- The first names given to the people of a country, by sex (Joueurs_DAO).
CREATE TABLE STA_prenom (
    id_pays INTEGER,
    sexe INTEGER,
    prenom TEXT
);

-- The share of each skin colour among the people of a country (RepartitionCouleurPeau).
CREATE TABLE STA_pays_couleur_peau (
    id_pays INTEGER,
    couleur_peau INTEGER,
    poids INTEGER
);

-- ---------------------------------------------------------------------------------------------
-- The competitions
-- ---------------------------------------------------------------------------------------------

-- The competitions of clubs (CompetitionClub).
CREATE TABLE DYN_championnat (
    id INTEGER PRIMARY KEY,
    championnat_pays INTEGER,
    type INTEGER,
    joue INTEGER,
    nom TEXT,
    reputation INTEGER,
    sexe INTEGER,
    categorie_age_calendrier INTEGER,
    abrev_champ TEXT,
    abrev_logo TEXT,
    division INTEGER,
    id_continent INTEGER,
    nom_organisateur TEXT,
    type_association INTEGER,
    peut_etre_jouable INTEGER
);

-- How far a competition has gone this season (the order of its current phase; 255 once ranked).
CREATE TABLE DYN_avancement_championnat (
    id_competition INTEGER PRIMARY KEY,
    avancement INTEGER
);

-- Where an international competition is played each year (id_pays, the host country).
CREATE TABLE DYN_competition_nationale_lieu (
    id_competition INTEGER,
    annee INTEGER,
    id_pays INTEGER
);

-- The national teams qualified for an international competition, and how.
CREATE TABLE DYN_competition_nationale_qualifiee (
    id_competition INTEGER,
    id_equipe INTEGER,
    annee INTEGER,
    type_qualification INTEGER
);

-- What an international competition (DYN_championnat id 10000 and up) adds to a competition
-- (CompetitionInternationale): the competition it qualifies for (type), the years between two
-- editions (frequence), whether a country hosts each edition (pays_organisateur, 1 or 0).
CREATE TABLE STA_competition_internationale (
    id_competition INTEGER PRIMARY KEY,
    type INTEGER,
    frequence INTEGER,
    pays_organisateur INTEGER
);

-- The news of a league: type, subject and the ids it concerns (InformationChampionnat).
CREATE TABLE DYN_information_championnat (
    id INTEGER PRIMARY KEY,
    date INTEGER,
    ligue_id INTEGER,
    sujet TEXT,
    type INTEGER,
    info1 INTEGER,
    info2 INTEGER,
    info3 INTEGER,
    info4 INTEGER,
    info5 INTEGER,
    info6 INTEGER,
    info7 INTEGER,
    info8 INTEGER,
    info9 INTEGER,
    info10 TEXT
);

-- The trophies: a team's and its coach's final place in a competition for a season (Trophee).
CREATE TABLE DYN_trophee (
    id INTEGER PRIMARY KEY,
    id_equipe INTEGER,
    id_championnat INTEGER,
    position INTEGER,
    pays_id INTEGER,
    saison_debut INTEGER,
    saison_fin INTEGER,
    id_coach INTEGER
);

-- The level of the players of a competition by reputation band and sex (CompetitionNiveauMoyen):
-- categorie 0 for professionals (with their yearly salaries), 1 for prospects of an age.
CREATE TABLE STA_competition_niveau_moyen (
    reputation INTEGER,
    sexe INTEGER,
    categorie INTEGER,
    age INTEGER,
    min_star REAL,
    max_star REAL,
    min_bon REAL,
    max_bon REAL,
    min_remplacant REAL,
    max_remplacant REAL,
    min_mauvais REAL,
    max_mauvais REAL,
    nb_joueur INTEGER,
    taille_moyenne REAL,
    salaire_annuel_titulaire INTEGER,
    salaire_annuel_bon INTEGER,
    salaire_annuel_remplacant INTEGER,
    salaire_annuel_mauvais INTEGER
);

-- The competitions linked to a competition (CompetitionAssociee): type_association 1 for its
-- prospects' competition.
CREATE TABLE STA_competition_associee (
    id_competition INTEGER,
    id_competition_parente INTEGER,
    type_association INTEGER
);

-- The conferences of a competition (ConferenceChampionnat): whether the conference plays its own
-- playoffs, and how many of its teams go to them.
CREATE TABLE STA_conference_championnat (
    id INTEGER PRIMARY KEY,
    id_competition INTEGER,
    nom TEXT,
    has_playoffs INTEGER,
    nombre_equipes_playoffs INTEGER
);

-- The divisions of a conference (DivisionChampionnat).
CREATE TABLE STA_division_championnat (
    id INTEGER PRIMARY KEY,
    id_competition INTEGER,
    id_conference INTEGER,
    nom TEXT
);

-- The rules of a competition, ligue_id being its id (ReglesCompetition; no SQL yet: named like
-- the STA_competition_ tables that ReglesCompetition reads).
CREATE TABLE STA_competition_regles (
    ligue_id INTEGER PRIMARY KEY,
    debut_championnat TEXT,
    matchs_amicaux_presaison INTEGER,
    etranger_max INTEGER,
    usa_max INTEGER,
    faute_max INTEGER,
    ligne_trois_points REAL,
    quart_temps_duree INTEGER,
    nb_quart_temps INTEGER,
    duree_possession INTEGER,
    type_salary_cap INTEGER,
    equipe_espoirs INTEGER,
    duree_prolongation INTEGER,
    has_cursus INTEGER,
    nb_annees_max_cursus INTEGER,
    age_max_espoirs INTEGER,
    age_min_espoirs INTEGER,
    cle_loca_cursus TEXT,
    nombre_points_victoire INTEGER,
    nombre_points_defaite INTEGER,
    nb_joueurs_autorises INTEGER,
    duree_min_pigistes_medicaux INTEGER,
    duree_montee_balle INTEGER,
    fautes_collectives_2_lancers INTEGER,
    fautes_collectives_1_lancer INTEGER,
    nombre_arbitres INTEGER,
    nationalite_joueurs_nationaux INTEGER
);

-- The phases of a competition (PhaseCompetition, PhaseElimination; no SQL yet: named like
-- STA_competition_phase_brackets, whose id_phase points here); classe_phase names the phase's
-- class in LibSVC (PhaseSaisonReguliereClassique, PhasePlayoffs ...), which Phases_SVC.ChargerLesPhases builds.
CREATE TABLE STA_competition_phases (
    id INTEGER PRIMARY KEY,
    id_competition INTEGER,
    ordre INTEGER,
    nom_phase TEXT,
    description_phase TEXT,
    type_phase INTEGER,
    provenance_equipes INTEGER,
    ecart_matchs INTEGER,
    date_debut INTEGER,
    type_date_debut INTEGER,
    type_repartition INTEGER,
    nombre_matchs INTEGER,
    type_classement INTEGER,
    nombre_equipe_total INTEGER,
    recompenses_journees_annulees INTEGER,
    recompenses_semaines_annulees INTEGER,
    recompenses_mois_annulees INTEGER,
    type_mvp_phase INTEGER,
    type_groupe INTEGER,
    nombre_equipe_par_groupe INTEGER,
    numero_depart_groupes INTEGER,
    nombre_groupes INTEGER,
    nombre_equipes_qualifiees INTEGER,
    type_nommage_groupes INTEGER,
    priorite_matchs INTEGER,
    isActive INTEGER,
    date_premier_match INTEGER,
    date_dernier_match INTEGER,
    nombre_matchs_finale INTEGER,
    tour_max INTEGER,
    classe_phase TEXT
);

-- The competitions that must end before a phase starts (CompetitionAAttendre).
CREATE TABLE STA_competition_a_attendre (
    id_phase INTEGER,
    id_competition_a_attendre INTEGER
);

-- The breaks of a phase: from a day and month to a day and month, for a matchday or a round
-- (CompetitionCoupure).
CREATE TABLE STA_competition_coupures (
    id_phase INTEGER,
    journee INTEGER,
    tour INTEGER,
    jour_debut INTEGER,
    mois_debut INTEGER,
    jour_fin INTEGER,
    mois_fin INTEGER
);

-- The weekdays on which a phase's matches are played, by round, series, group or conference
-- (CompetitionJourDeMatch; jour_semaine as DayOfWeek, 0 for Sunday).
CREATE TABLE STA_competition_jours_match (
    id_phase INTEGER,
    ordre INTEGER,
    tour INTEGER,
    index_match INTEGER,
    groupe INTEGER,
    id_conference INTEGER,
    jour_semaine INTEGER
);

-- The names of a phase's rounds, as text keys (CompetitionNomTour).
CREATE TABLE STA_competition_noms_tours (
    id_phase INTEGER,
    tour INTEGER,
    cle_localisation TEXT
);

-- Where the teams of a phase's brackets come from.
CREATE TABLE STA_competition_phase_brackets (
    id_phase INTEGER,
    type_provenance_equipe INTEGER,
    id_competition_equipe_qualifiee INTEGER,
    id INTEGER,
    tour INTEGER,
    position_equipe_phase_precedente INTEGER,
    position_conference_phase_precedente INTEGER,
    groupe_equipe_phase_precedente INTEGER,
    ordre_phase INTEGER,
    index_match_precedent INTEGER,
    tour_precedent INTEGER,
    index_match INTEGER,
    domicile INTEGER,
    id_conference INTEGER,
    id_groupe INTEGER,
    id_equipe_qualifiee INTEGER
);

-- The teams qualified outright for a phase: the team that ends at a place (of a group, a
-- conference) of a phase of another competition (CompetitionEquipeQualifiee).
CREATE TABLE STA_competition_equipes_qualifiees (
    id INTEGER PRIMARY KEY,
    id_phase INTEGER,
    id_competition_origine INTEGER,
    phase_origine INTEGER,
    groupe_origine INTEGER,
    position_origine INTEGER,
    id_conference_origine INTEGER
);

-- The relegations and promotions at the end of a phase (CompetitionRelegationPromotion).
CREATE TABLE STA_competition_relegations (
    id INTEGER PRIMARY KEY,
    id_competition INTEGER,
    type INTEGER,
    ordre_phase INTEGER,
    position INTEGER,
    type_position INTEGER,
    groupe INTEGER,
    id_conference INTEGER,
    id_competition_future INTEGER
);

-- The teams that cannot go down or up (CompetitionEquipeNonRelegable).
CREATE TABLE STA_competition_equipes_non_relegables (
    id INTEGER PRIMARY KEY,
    id_competition INTEGER,
    id_equipe INTEGER,
    peut_monter INTEGER,
    peut_descendre INTEGER
);

-- The awards that a competition hands out (CompetitionInformationsRecompenses).
CREATE TABLE STA_competition_recompenses_informations (
    id INTEGER PRIMARY KEY,
    id_competition INTEGER,
    ordre_phase_generer_recompenses_annuelles INTEGER,
    type_recompense_mvp_journee INTEGER,
    type_5_a_generer_journee INTEGER,
    nombre_5_a_generer_journee INTEGER,
    type_recompense_mvp_semaine INTEGER,
    type_5_a_generer_semaine INTEGER,
    nombre_5_a_generer_semaine INTEGER,
    type_recompense_mvp_mois INTEGER,
    type_5_a_generer_mois INTEGER,
    nombre_5_a_generer_mois INTEGER,
    type_recompense_mvp_annee INTEGER,
    cle_loca_mvp_annee TEXT,
    type_5_a_generer_annee INTEGER,
    nombre_5_a_generer_annee INTEGER,
    type_5_jeune_a_generer_annee INTEGER,
    nombre_5_jeune_a_generer_annee INTEGER,
    type_recompense_jeune_annee INTEGER,
    cle_loca_jeune_annee TEXT,
    type_recompense_jeune_mois INTEGER,
    cle_loca_jeune_mois TEXT,
    age_maximum_jeune INTEGER,
    type_choix_jeune INTEGER,
    type_recompense_6_eme_homme INTEGER,
    cle_loca_6_eme_homme_annee TEXT,
    type_recompense_defenseur_annee INTEGER,
    cle_loca_defenseur_annee TEXT,
    type_recompense_meilleure_progression_annee INTEGER,
    cle_loca_recompense_meilleure_progression TEXT,
    type_recompense_coach_annee INTEGER,
    cle_loca_coach_annee TEXT
);

-- The final ranking imposed on a competition (ClassementFinalImpose).
CREATE TABLE STA_competition_classement_final_impose (
    id_competition INTEGER,
    phase INTEGER,
    position_equipe_phase INTEGER,
    groupe_equipe INTEGER,
    conference_equipe INTEGER,
    position_finale INTEGER
);

-- The objectives that a competition sets its teams (ObjectifCompetition).
CREATE TABLE STA_competition_objectifs (
    id_competition INTEGER,
    phase_objectif INTEGER,
    position_budget_renomee INTEGER,
    type_objectif INTEGER,
    id_competition_objectif INTEGER
);

-- The objective of a team in a competition for the season (Objectif): the board's and the
-- coach's (type, order of the phase to reach, competition aimed at), the mark of success and the
-- weight of the competition.
CREATE TABLE DYN_objectif (
    id_equipe INTEGER,
    id_competition INTEGER,
    objectif_dirigeant INTEGER,
    ordre_phase_objectif INTEGER,
    id_competition_objectif INTEGER,
    objectif_coach INTEGER,
    ordre_phase_objectif_coach INTEGER,
    id_competition_objectif_coach INTEGER,
    note_satisfaction INTEGER,
    poid_competition INTEGER
);

-- The satisfaction around a team (Satisfaction): its board's and its supporters' (0 to 20), and its
-- renown in its league and in the world, which go to the team at the end of the season.
CREATE TABLE DYN_satisfaction (
    id_equipe INTEGER PRIMARY KEY,
    satisfaction_dirigeant REAL,
    satisfaction_supporter REAL,
    renommee_champ REAL,
    renommee_mondiale REAL
);

-- The recruitment periods as a competition's rules describe them (PeriodeRecrutementTheorique):
-- each date is a rule ("day;month", or "round;months;days" as its type says) turned into a date
-- each season.
CREATE TABLE STA_competition_periodes_recrutement (
    id INTEGER PRIMARY KEY,
    id_competition INTEGER,
    type_date_debut_negociations INTEGER,
    date_debut_negociations TEXT,
    type_date_debut_signature INTEGER,
    date_debut_signature TEXT,
    type_date_fin INTEGER,
    date_fin TEXT,
    limites_contrats_possibles TEXT,
    limites_contrats_sans_limites TEXT,
    limites_nb_joueurs INTEGER,
    renouvellement_autorise INTEGER,
    trades_autorises INTEGER,
    type_periode INTEGER
);

-- The draft of a competition: its day and month, and its number of rounds (DraftInformations).
CREATE TABLE STA_draft_informations (
    id_competition INTEGER,
    date_jour INTEGER,
    date_mois INTEGER,
    nb_tours INTEGER,
    ordre_phase_classement INTEGER,
    type_tri_classement INTEGER,
    nombre_choix_loterie INTEGER
);

-- The rules by which players register for a competition's draft (DraftInscriptions): the players
-- of an associated competition (type 0, who register once their cursus is over) or other young
-- players (type 1), their age and how many register each year.
CREATE TABLE STA_draft_inscriptions (
    id INTEGER PRIMARY KEY,
    id_competition INTEGER,
    id_competition_associee INTEGER,
    type_association INTEGER,
    nombre_joueurs INTEGER,
    plus_minus INTEGER,
    age_min INTEGER,
    age_max INTEGER,
    annees_cursus_diplome INTEGER
);

-- The draft lottery and pick order of each round (DraftTirageAuSort).
CREATE TABLE STA_draft_tirage_au_sort (
    id INTEGER PRIMARY KEY,
    id_competition INTEGER,
    tour INTEGER,
    position_classement INTEGER,
    chance_loterie INTEGER,
    position_pick INTEGER
);

-- The players registered for a competition's draft of a year, by the registration rule that
-- brought them (DraftJoueurInscrit).
CREATE TABLE DYN_draft_inscrit (
    annee INTEGER,
    id_joueur INTEGER,
    id_competition INTEGER,
    id_regle INTEGER
);

-- The draft picks: the team that holds one (idt), the team it was first given to, its round,
-- year, place set by the lottery and the player chosen (DraftPick).
CREATE TABLE DYN_draft_pick (
    id INTEGER PRIMARY KEY,
    idt INTEGER,
    tour INTEGER,
    annee INTEGER,
    position INTEGER,
    idt_initiale INTEGER,
    joueur_choisi INTEGER,
    id_championnat INTEGER,
    idt_transfert INTEGER,
    idt_origine_joueur INTEGER
);

-- The recruitment periods of a competition (PeriodeRecrutement; no SQL yet: named after the
-- missing PeriodesRecrutement_DAO, which writes them during the game).
CREATE TABLE DYN_periode_recrutement (
    id INTEGER PRIMARY KEY,
    id_competition INTEGER,
    id_periode_theorique INTEGER,
    type_periode INTEGER,
    date_debut_negociations INTEGER,
    date_debut_signature INTEGER,
    date_fin INTEGER,
    limites_contrats_possibles TEXT,
    limites_nb_joueurs INTEGER,
    limites_contrats_sans_limites TEXT,
    renouvellement_autorise INTEGER,
    trades_autorises INTEGER,
    limite_nb_joueurs_effectif INTEGER
);

-- ---------------------------------------------------------------------------------------------
-- The teams
-- ---------------------------------------------------------------------------------------------

-- The clubs (EquipeClub; Equipe.InitialisationCohesion reads the cohesion of the team's row).
-- equipe_associee is the club a team belongs to, type_association how (1 its youth, 2 its reserve);
-- budget and masse_salariale sum up its Budget; vacances is 1 while the team is on holiday;
-- conference and division are those it plays in within its championship (EquipeDivision), 0 without.
CREATE TABLE DYN_equipe (
    id_equipe INTEGER PRIMARY KEY,
    nom_court_equipe TEXT,
    championnat_id INTEGER,
    joue INTEGER,
    type_recrutement INTEGER,
    equipe_associee INTEGER,
    id_salle INTEGER,
    cohesion_attaque REAL,
    cohesion_defense_individuelle REAL,
    cohesion_defense_zone REAL,
    nom_equipe TEXT,
    budget INTEGER,
    masse_salariale INTEGER,
    abrev_nom TEXT,
    abrev_logo TEXT,
    type_association INTEGER,
    age_min INTEGER,
    age_max INTEGER,
    categorie_age_calendrier INTEGER,
    capacite_salle INTEGER,
    id_ville INTEGER,
    president TEXT,
    couleur_home INTEGER,
    couleur_away INTEGER,
    ennemie1 INTEGER,
    ennemie2 INTEGER,
    sexe INTEGER,
    pays_id INTEGER,
    renomee REAL,
    renomee_nationale REAL,
    vacances INTEGER,
    conference INTEGER,
    division INTEGER
);

-- The national teams, pays_id being their country, joue whether it plays, sexe its sex (EquipeNationale; cohesion as DYN_equipe).
CREATE TABLE DYN_equipe_nationale (
    id_equipe INTEGER PRIMARY KEY,
    pays_id INTEGER,
    cohesion_attaque REAL,
    cohesion_defense_individuelle REAL,
    cohesion_defense_zone REAL,
    nom_equipe TEXT,
    nom_court_equipe TEXT,
    en_selection INTEGER,
    effectif_modifiable INTEGER,
    renomee REAL,
    joue INTEGER,
    sexe INTEGER
);

-- The players called up by a national team: its starters and its reservists (reserviste = 1).
CREATE TABLE DYN_selection (
    id_equipe INTEGER,
    id_joueur INTEGER,
    reserviste INTEGER
);

-- The arenas; their three XML trees are stored compressed (SalleXML).
CREATE TABLE DYN_salle (
    id_salle INTEGER PRIMARY KEY,
    nom_stade TEXT,
    id_ville INTEGER,
    propriete TEXT,
    affluence TEXT,
    recettes TEXT,
    demandeTravaux INTEGER,
    travaux INTEGER
);

-- The season budget of a club: its planned income, its payroll and what is left (Budget).
CREATE TABLE DYN_budget (
    id_equipe INTEGER PRIMARY KEY,
    budget_init INTEGER,
    budget_actuel INTEGER,
    masse_salariale INTEGER,
    sponsor INTEGER,
    sponsor_collectivite INTEGER,
    subvention INTEGER,
    droit_tv INTEGER,
    centre_formation INTEGER
);

-- A club's budget, taken month by month (BudgetMois).
CREATE TABLE DYN_budget_mois (
    id_equipe INTEGER,
    budget INTEGER,
    mois INTEGER,
    annee INTEGER,
    PRIMARY KEY (id_equipe, mois, annee)
);

-- The bank transactions of the clubs: income (prix > 0) or expense, of a Banque_CONSTANTES type,
-- settled or not (Banque).
CREATE TABLE DYN_banque (
    id INTEGER PRIMARY KEY,
    id_equipe INTEGER,
    type INTEGER,
    prix INTEGER,
    jour INTEGER,
    mois INTEGER,
    annee INTEGER,
    fait INTEGER,
    complement INTEGER
);

-- The budget of a youth team by its renown, per competition; id_competition 0 holds the default
-- (RepartitionBudgetJeunes).
CREATE TABLE STA_repartition_budget_jeunes (
    id_competition INTEGER,
    reputation INTEGER,
    nombre_joueurs_par_equipe INTEGER,
    budget_par_bourse INTEGER,
    budget_staff INTEGER
);

-- The staff of a club: who holds each post, 0 for none (Staff).
CREATE TABLE DYN_staff (
    id_equipe INTEGER PRIMARY KEY,
    id_entraineur_adjoint INTEGER,
    id_preparateur INTEGER,
    id_kine INTEGER,
    id_scout1 INTEGER,
    id_scout2 INTEGER,
    id_scout3 INTEGER
);

-- The members of the staffs, free (id_equipe 0) or hired: type_staff 1 assistant coach, 2 fitness
-- coach, 3 physio, 4 scout; id_pays_visite is the country a scout is watching, -1 for none
-- (MembreStaffEquipe and its kinds).
CREATE TABLE DYN_membre_staff (
    id INTEGER PRIMARY KEY,
    type_staff INTEGER,
    renommee INTEGER,
    id_equipe INTEGER,
    salaire_mensuel INTEGER,
    date_fin_contrat INTEGER,
    id_pays_visite INTEGER,
    nom TEXT,
    prenom TEXT,
    jour_naissance INTEGER,
    mois_naissance INTEGER,
    annee_naissance INTEGER,
    nationalite INTEGER,
    nationalite_bis INTEGER,
    sexe INTEGER,
    type_coiffure INTEGER,
    couleur_cheveux INTEGER,
    couleur_peau INTEGER,
    type_barbe INTEGER
);

-- The line-up of a team: a player's place, role and playing time (CompositionEquipe).
CREATE TABLE DYN_composition (
    id INTEGER PRIMARY KEY,
    id_equipe INTEGER,
    id_joueur INTEGER,
    temps_jeu INTEGER,
    tactique INTEGER,
    poste INTEGER,
    role INTEGER
);

-- A team's training plan for each day of the week, jour as DayOfWeek (Entrainement): the kind of
-- team training (STA_entrainement), intensity 1 to 4, hours in all, as a team and alone, hours the
-- day before and after a match (0: as usual), whether it trains on holiday, its priority.
CREATE TABLE DYN_entrainement_equipe (
    id_equipe INTEGER,
    jour INTEGER,
    type_entrainement INTEGER,
    intensite INTEGER,
    heures_total INTEGER,
    heures_equipe INTEGER,
    heures_individuel INTEGER,
    heures_veille_match INTEGER,
    heures_lendemain_match INTEGER,
    vacances INTEGER,
    priorite INTEGER,
    PRIMARY KEY (id_equipe, jour)
);

-- A player's own training in his team (EntrainementIndividuel): one attribute (50: none) or a
-- profile (-1: none), intensity, a second position worked (0: none), or rest.
CREATE TABLE DYN_entrainement_individuel (
    id_joueur INTEGER,
    id_equipe INTEGER,
    type_entrainement_specifique INTEGER,
    id_profil INTEGER,
    intensite INTEGER,
    poste_secondaire INTEGER,
    repos INTEGER,
    PRIMARY KEY (id_joueur, id_equipe)
);

-- The kinds of team training (InformationEntrainement): what they bring to the team's cohesion;
-- id_profil is the player profile a kind was made from (-1 for the others).
CREATE TABLE STA_entrainement (
    id INTEGER PRIMARY KEY,
    nom TEXT,
    id_profil INTEGER,
    cohesion_attaque REAL,
    cohesion_defense_individuelle REAL,
    cohesion_defense_zone REAL
);

-- How much an hour of a kind of training makes each attribute (ETypeAttribut) progress.
CREATE TABLE STA_entrainement_attribut (
    id_entrainement INTEGER,
    type_attribut INTEGER,
    coefficient REAL
);

-- The formation that a team plays.
CREATE TABLE DYN_formation (
    id_equipe INTEGER PRIMARY KEY,
    formation INTEGER
);

-- The logo of a club: the images it is made of and the club's colours, ARGB joined by ';'
-- (LogoEquipe).
CREATE TABLE DYN_logo_equipe (
    id_equipe INTEGER PRIMARY KEY,
    id_forme INTEGER,
    id_motif INTEGER,
    id_outline INTEGER,
    id_symbole INTEGER,
    couleurs TEXT,
    date INTEGER
);

-- The images logos are made of: type 1 a shape, 2 a symbol, 3 a pattern and 4 an outline of the
-- shape id_forme; type 5 is the teams' default logo (RessourceGenerationImage).
CREATE TABLE STA_ressource_generation_image (
    id INTEGER PRIMARY KEY,
    type INTEGER,
    nom_image TEXT,
    id_forme INTEGER
);

-- The teams that have their tactics (TactiqueEquipe).
CREATE TABLE DYN_tactique_equipe (
    id_equipe INTEGER PRIMARY KEY
);

-- The individual tactic of a player in a team (TactiqueJoueur).
CREATE TABLE DYN_tactique_joueur (
    id_joueur INTEGER,
    id_equipe INTEGER,
    PRIMARY KEY (id_joueur, id_equipe)
);

-- The plays registered in the game: the name of their XML file and their protection (0 editable,
-- 1 shipped and visible, 2 hidden) (Systeme).
CREATE TABLE DYN_systeme (
    id_systeme INTEGER PRIMARY KEY,
    nom TEXT,
    protection INTEGER
);

-- How a player of a team shares his shots: three points, two points, inside, drive.
CREATE TABLE DYN_shoot (
    id_joueur INTEGER,
    id_equipe INTEGER,
    Tpts INTEGER,
    Dpts INTEGER,
    Ins INTEGER,
    Pen INTEGER
);

-- The players that a team needs and looks for.
CREATE TABLE DYN_besoin_equipe (
    id INTEGER PRIMARY KEY,
    id_equipe INTEGER,
    poste INTEGER,
    status INTEGER,
    prix INTEGER,
    age INTEGER,
    moyenne REAL,
    moyenne_max REAL,
    type INTEGER,
    etranger INTEGER,
    exception INTEGER,
    phase INTEGER,
    importance INTEGER,
    nationalite INTEGER
);

-- The players proposed for a team's need.
CREATE TABLE DYN_besoin_equipe_joueurs (
    id_besoin INTEGER,
    id_joueur INTEGER
);

-- ---------------------------------------------------------------------------------------------
-- The people
-- ---------------------------------------------------------------------------------------------

-- The hairstyles (Coiffure): the sex, and the skin and hair colours that go with each, as "0;10;20".
CREATE TABLE STA_coiffure (
    type_coiffure INTEGER,
    sexe INTEGER,
    couleurs_peau TEXT,
    couleurs_cheveux TEXT
);

-- The profiles of players (ProfilJoueur): their main, second and third attributes, as "6;7;8".
CREATE TABLE STA_profil_joueur (
    id INTEGER PRIMARY KEY,
    attributs_principaux TEXT,
    attributs_secondaires TEXT,
    attributs_tertiaires TEXT
);

-- The kinds of injury (Blessure): the name and the shortest and longest absence, in days.
CREATE TABLE STA_blessure (
    id INTEGER PRIMARY KEY,
    nom TEXT,
    jour_mini INTEGER,
    jour_max INTEGER
);

-- The injuries players have had (BlessureHistorique): the first day (seconds), days out, the kind.
CREATE TABLE DYN_blessure_historique (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    id_joueur INTEGER,
    date_debut INTEGER,
    duree INTEGER,
    id_blessure INTEGER
);

-- The players: civil state, ratings, aptitudes, mind and state (Joueur, JoueurEtatCivilComplet,
-- JoueurAttributs, JoueurAptitudes, JoueurMental, JoueurEtat).
CREATE TABLE DYN_joueur (
    joueur_id INTEGER PRIMARY KEY,
    joueur_nom TEXT,
    sexe INTEGER,
    age INTEGER,
    nationalite INTEGER,
    nationalite_bis INTEGER,
    team_id INTEGER,
    statut INTEGER,
    retraite INTEGER,
    blesse INTEGER,
    fatigue INTEGER,
    forme INTEGER,
    loyaute INTEGER,
    disponibilite_transfert INTEGER,
    moyenne REAL,
    joueur_valeur INTEGER,
    aptitude_meneur REAL,
    aptitude_arriere REAL,
    aptitude_ailier REAL,
    aptitude_interieur REAL,
    aptitude_pivot REAL,
    main_droite INTEGER,
    main_gauche INTEGER,
    attribut_3_points REAL,
    attribut_2_points REAL,
    attribut_lancer_franc REAL,
    attribut_tir_interieur REAL,
    attribut_penetration REAL,
    attribut_creation_shoot REAL,
    attribut_dribble REAL,
    attribut_passe REAL,
    attribut_defense_int REAL,
    attribut_defense_ext REAL,
    attribut_interception REAL,
    attribut_contre REAL,
    attribut_rebond_def REAL,
    attribut_rebond_off REAL,
    attribut_collectif REAL,
    attribut_sang_froid REAL,
    attribut_placement REAL,
    attribut_influence REAL,
    attribut_regularite REAL,
    attribut_experience REAL,
    attribut_vitesse REAL,
    attribut_endurance REAL,
    attribut_detente REAL,
    attribut_puissance REAL,
    attribut_explosivite REAL,
    attribut_acc REAL,
    cache_potentiel REAL,
    cache_frequence_blessure REAL,
    cache_motivation REAL,
    joueur_prenom TEXT,
    jour_naissance INTEGER,
    mois_naissance INTEGER,
    annee_naissance INTEGER,
    taille INTEGER,
    poids INTEGER,
    team_id_disposition INTEGER,
    couleur_peau INTEGER,
    type_coiffure INTEGER,
    couleur_cheveux INTEGER,
    type_barbe INTEGER,
    renomee_monde INTEGER,
    renomee_nationale INTEGER,
    id_pays_selection_choisie INTEGER,
    id_ville_naissance INTEGER,
    caractere_comportement INTEGER,
    travail INTEGER,
    comprehension INTEGER,
    confiance INTEGER,
    sociabilite INTEGER,
    besoin_sociabilite INTEGER,
    patience INTEGER,
    diplomatie INTEGER,
    interet_argent INTEGER,
    interet_renommee_equipe INTEGER,
    interet_ville INTEGER,
    numero_club INTEGER,
    retraite_internationale INTEGER,
    numero_favori INTEGER DEFAULT 255
);

-- The notes of a player that a team has uncovered (AfficherNotes), each group as 0s and 1s.
CREATE TABLE DYN_joueur_affichage_notes (
    id_joueur INTEGER,
    id_equipe INTEGER,
    attaque TEXT,
    defense TEXT,
    physique TEXT,
    mental TEXT
);

-- The languages that a player speaks and how far he has learnt them (LangueDuJoueur).
CREATE TABLE DYN_joueur_langue (
    id_joueur INTEGER,
    id_langue INTEGER,
    apprentissage REAL
);

-- The years that a player has spent in a competition with a cursus (JoueurCursus).
CREATE TABLE DYN_joueur_cursus (
    id_joueur INTEGER,
    id_competition INTEGER,
    annees_effectuees INTEGER
);

-- The interest of a team in a player (JoueurInteret); date_fin in seconds.
CREATE TABLE DYN_joueur_interet (
    id INTEGER PRIMARY KEY,
    id_joueur INTEGER,
    id_equipe INTEGER,
    statut INTEGER,
    valeur_interet INTEGER,
    nombre_approches_equipe INTEGER,
    nombre_propositions_contrat INTEGER,
    date_fin INTEGER
);

-- The approaches that the user's team made to a player (ManifestationInteret); date_action in
-- seconds, with its week and year to count the hours of a week.
CREATE TABLE DYN_manifestation_interet (
    id INTEGER PRIMARY KEY,
    id_joueur INTEGER,
    id_equipe INTEGER,
    date_action INTEGER,
    semaine INTEGER,
    annee INTEGER,
    type_manifestation INTEGER,
    duree_heures INTEGER,
    cout INTEGER,
    sujet_conversation INTEGER,
    information_complementaire INTEGER,
    effet INTEGER
);

-- The steps of a player's progression, attribute by attribute (ProgressionJoueur); date in seconds.
CREATE TABLE DYN_progression_joueur (
    id_joueur INTEGER,
    type_caracteristique INTEGER,
    valeur_atteinte REAL,
    type_valeur INTEGER,
    type_evolution INTEGER,
    date INTEGER
);

-- The players who have said they will retire (Retraite): type_retraite 1 for sure, 2 hesitating.
CREATE TABLE DYN_retraite (
    id_joueur INTEGER,
    type_retraite INTEGER
);

-- The factors of a player's morale (FacteurMoral; no SQL yet: named after the missing Moral_DAO).
CREATE TABLE DYN_facteur_moral (
    id INTEGER PRIMARY KEY,
    id_joueur INTEGER,
    signe_facteur INTEGER,
    type_facteur INTEGER,
    valeur INTEGER,
    iteration INTEGER,
    date_debut INTEGER,
    date_derniere_iteration INTEGER,
    date_fin INTEGER,
    date_dernier_mail INTEGER,
    id_competition_associee INTEGER,
    id_equipe_associee INTEGER,
    id_joueur_associe INTEGER,
    id_coach_associe INTEGER,
    complement_associe TEXT,
    index_phase_associee INTEGER
);

-- The coaches; attribut_controle_user = 1 marks the user's coach (Coach).
CREATE TABLE DYN_coach (
    id_coach INTEGER PRIMARY KEY,
    nom TEXT,
    prenom TEXT,
    equipe_id INTEGER,
    equipe_nationale_id INTEGER,
    attribut_controle_user INTEGER,
    type_jeu INTEGER,
    attribut_gestion_joueur REAL,
    attribut_formation REAL,
    attribut_experience REAL,
    attribut_tactique REAL,
    attribut_entrainement REAL,
    attribut_sincerite REAL,
    attribut_gestion_arbitre REAL,
    attribut_patience REAL,
    attribut_sang_froid REAL,
    renomee REAL,
    retraite INTEGER,
    jour_naissance INTEGER,
    mois_naissance INTEGER,
    annee_naissance INTEGER,
    nationalite INTEGER,
    nationalite_bis INTEGER,
    sexe INTEGER,
    type_coiffure INTEGER,
    couleur_cheveux INTEGER,
    couleur_peau INTEGER,
    type_barbe INTEGER,
    age INTEGER
);

-- The languages that a coach speaks (LangueDuCoach).
CREATE TABLE DYN_coach_langue (
    id_coach INTEGER,
    id_langue INTEGER,
    apprentissage REAL
);

-- The languages that a referee speaks (LangueDeLHumain reads them for type 2; nothing builds one yet).
CREATE TABLE DYN_arbitre_langue (
    id_arbitre INTEGER,
    id_langue INTEGER,
    apprentissage REAL
);

-- What an entity likes and how much, type 2 being a coach (Affinite).
CREATE TABLE DYN_affinite (
    id_entite_qui_aime INTEGER,
    type_entite_qui_aime INTEGER,
    id_entite_aimee INTEGER,
    type_entite_aimee INTEGER,
    type_affinite INTEGER,
    valeur_affinite INTEGER
);

-- ---------------------------------------------------------------------------------------------
-- The contracts
-- ---------------------------------------------------------------------------------------------

-- The contracts of the players (ContratJoueur): offered (accepte 2, 3 with a transfer), signed to
-- start later (1), running (0), ended (4) or refused (5); ids are unique over this table and
-- DYN_contrat_espoir.
CREATE TABLE DYN_contrat (
    id_joueur INTEGER,
    id_equipe INTEGER,
    accepte INTEGER,
    debut_annee INTEGER,
    id_besoin_associe INTEGER,
    id INTEGER PRIMARY KEY,
    debut_jour INTEGER,
    debut_mois INTEGER,
    fin_jour INTEGER,
    fin_mois INTEGER,
    fin_annee INTEGER,
    date_emission INTEGER,
    salaire INTEGER,
    prime INTEGER,
    type_contrat INTEGER,
    statut INTEGER,
    responsabilite INTEGER,
    promesse INTEGER,
    voiture INTEGER,
    logement INTEGER,
    victoire_championnat INTEGER,
    victoire_coupe INTEGER,
    clause_liberatoire INTEGER,
    liberation_non_qualification_europe INTEGER,
    liberation_relegation INTEGER,
    augmentation_annuelle REAL,
    type_exception INTEGER,
    type_negociation INTEGER,
    id_joueur_blesse INTEGER
);

-- The contracts of the coaches (ContratCoach), type_contrat 0 with a club, 1 with a national team.
CREATE TABLE DYN_contrat_coach (
    id_coach INTEGER,
    id_equipe INTEGER,
    accepte INTEGER,
    type_contrat INTEGER,
    id INTEGER PRIMARY KEY,
    debut_jour INTEGER,
    debut_mois INTEGER,
    debut_annee INTEGER,
    fin_jour INTEGER,
    fin_mois INTEGER,
    fin_annee INTEGER,
    date_emission INTEGER,
    salaire INTEGER,
    prime INTEGER,
    victoire_championnat REAL,
    victoire_coupe REAL
);

-- The contracts offered to young prospects (ContratJoueurEspoir), same columns as DYN_contrat.
CREATE TABLE DYN_contrat_espoir (
    id_joueur INTEGER,
    accepte INTEGER,
    id_equipe INTEGER,
    debut_annee INTEGER,
    id_besoin_associe INTEGER,
    id INTEGER PRIMARY KEY,
    debut_jour INTEGER,
    debut_mois INTEGER,
    fin_jour INTEGER,
    fin_mois INTEGER,
    fin_annee INTEGER,
    date_emission INTEGER,
    salaire INTEGER,
    prime INTEGER,
    type_contrat INTEGER,
    statut INTEGER,
    responsabilite INTEGER,
    promesse INTEGER,
    voiture INTEGER,
    logement INTEGER,
    victoire_championnat INTEGER,
    victoire_coupe INTEGER,
    clause_liberatoire INTEGER,
    liberation_non_qualification_europe INTEGER,
    liberation_relegation INTEGER,
    augmentation_annuelle REAL,
    type_exception INTEGER,
    type_negociation INTEGER
);

-- The loans (Pret): idt_emission borrows the player from idt_reception until date (seconds);
-- accepte 0 offered, 1 running, 2 ended.
CREATE TABLE DYN_pret (
    id INTEGER PRIMARY KEY,
    id_joueur INTEGER,
    idt_emission INTEGER,
    idt_reception INTEGER,
    date INTEGER,
    accepte INTEGER
);

-- The MELTANIA trades (Trade_MELTANIA): idt1 offers it to idt2 (idt3 a third team, else 0) for
-- the need id_besoin, on date (seconds); etat 0 offered, 1 sent, 2 accepted, 3 refused.
CREATE TABLE DYN_trade (
    id INTEGER PRIMARY KEY,
    id_besoin INTEGER,
    date INTEGER,
    idt1 INTEGER,
    idt2 INTEGER,
    idt3 INTEGER,
    etat INTEGER,
    accepte_idt1 INTEGER
);

-- What a team gives another in a trade (ElementTrade_MELTANIA): a player (idj) or a draft pick
-- (id_draft), the other being 0.
CREATE TABLE DYN_trade_element (
    id_trade INTEGER,
    idj INTEGER,
    id_draft INTEGER,
    idt_emet INTEGER,
    idt_recep INTEGER
);

-- The transfer offers (Transfert): idt_emission wants to buy the player from idt_reception;
-- accepte 0 waits for the club, then 1 plus one per refusal of the player; valide 1 once the
-- player has moved (an old transfer, kept).
CREATE TABLE DYN_transfert (
    id INTEGER PRIMARY KEY,
    id_joueur INTEGER,
    idt_emission INTEGER,
    idt_reception INTEGER,
    montant INTEGER,
    accepte INTEGER,
    date INTEGER,
    valide INTEGER
);

-- The names of the exceptions to the MELTANIA salary cap (ContratsMELTANIA_DAO).
CREATE TABLE STA_meltania_exception (
    type_exception INTEGER PRIMARY KEY,
    nom TEXT
);

-- The yearly salary of a MELTANIA first-round draft pick by pick and season after the draft.
CREATE TABLE STA_meltania_rookie_scale (
    position INTEGER,
    saison INTEGER,
    salaire INTEGER
);

-- The names of the MELTANIA contract types (ContratsMELTANIA_DAO).
CREATE TABLE STA_meltania_type_contrat (
    type_contrat INTEGER PRIMARY KEY,
    nom TEXT
);

-- ---------------------------------------------------------------------------------------------
-- The matches
-- ---------------------------------------------------------------------------------------------

-- The calendar: who plays whom and when (CalendrierMatch).
CREATE TABLE DYN_calendrier (
    match_id INTEGER PRIMARY KEY,
    date INTEGER,
    equipe_home INTEGER,
    equipe_away INTEGER,
    id_competition INTEGER,
    id_salle INTEGER,
    pays_id INTEGER,
    type_competition INTEGER,
    journee INTEGER,
    id_phase INTEGER,
    cote_home REAL,
    cote_away REAL,
    archives INTEGER,
    groupe INTEGER
);

-- The newspaper of a championship on a date (Journal).
CREATE TABLE DYN_journal (
    id INTEGER PRIMARY KEY,
    id_championnat INTEGER,
    date INTEGER
);

-- An article of a newspaper: the key of its title and the ids the title shows (Article).
CREATE TABLE DYN_journal_article (
    id INTEGER PRIMARY KEY,
    id_journal INTEGER,
    type_article TEXT,
    id_titre TEXT,
    importance INTEGER,
    info1 INTEGER,
    info2 INTEGER,
    info3 INTEGER,
    info4 INTEGER
);

-- An after-match interview of a player or a coach, and the article that reports it (0 for none)
-- (Interview).
CREATE TABLE DYN_interview (
    id INTEGER PRIMARY KEY,
    id_article INTEGER,
    type_interview TEXT,
    id_match INTEGER,
    id_joueur INTEGER,
    id_coach INTEGER,
    id_titre_interview TEXT,
    date INTEGER,
    info1 INTEGER,
    info2 INTEGER,
    info3 INTEGER,
    info4 INTEGER
);

-- A question of an interview and the answer given: the keys of their texts and the ids they show
-- (QuestionReponse).
CREATE TABLE DYN_interview_question (
    id_interview INTEGER,
    id_question TEXT,
    id_reponse TEXT,
    info1 INTEGER,
    info2 INTEGER,
    info3 INTEGER,
    info4 INTEGER
);

-- The shots a team is expected to take in a match of a competition lasting duree_match;
-- id_competition 0 holds the default for that length (InformationsTirsMatchs).
CREATE TABLE STA_informations_tirs_matchs (
    id_competition INTEGER,
    duree_match INTEGER,
    tirs_minimum REAL,
    tirs_maximum REAL
);

-- The result of a played match; score_qt holds the quarter scores joined by ';' (ResultatMatch).
CREATE TABLE DYN_resultat (
    id_match INTEGER PRIMARY KEY,
    home_score INTEGER,
    away_score INTEGER,
    homme_match INTEGER,
    avance_max_home INTEGER,
    avance_max_away INTEGER,
    score_qt TEXT
);

-- The final ranking of a competition for a season, phase_elimination being the order of the phase
-- where the team ended (ClassementFinal).
CREATE TABLE DYN_classement_final (
    id_competition INTEGER,
    id_equipe INTEGER,
    position INTEGER,
    annee INTEGER,
    phase_elimination INTEGER
);

-- The standings of a phase played as one table (ClassementClassique); etats_historique holds
-- "journee,position,points" after each matchday, joined by ';'.
CREATE TABLE DYN_classement_classique (
    id_competition INTEGER,
    id_phase INTEGER,
    annee INTEGER,
    id_equipe INTEGER,
    position INTEGER,
    victoires INTEGER,
    defaites INTEGER,
    points INTEGER,
    etats_historique TEXT
);

-- The standings of a phase played in conferences and divisions (ClassementConference).
CREATE TABLE DYN_classement_conference (
    id_competition INTEGER,
    id_phase INTEGER,
    annee INTEGER,
    id_equipe INTEGER,
    position_division INTEGER,
    position_conference INTEGER,
    conference INTEGER,
    division INTEGER,
    victoires INTEGER,
    defaites INTEGER,
    points INTEGER,
    etats_historique TEXT
);

-- The standings of a phase played in pools, groupe being the pool (ClassementPoule).
CREATE TABLE DYN_classement_poule (
    id_competition INTEGER,
    id_phase INTEGER,
    annee INTEGER,
    id_equipe INTEGER,
    groupe INTEGER,
    position INTEGER,
    victoires INTEGER,
    defaites INTEGER,
    points INTEGER,
    etats_historique TEXT
);

-- Which match is which game of which playoff series.
CREATE TABLE DYN_playoff_correspondance (
    id_match INTEGER,
    id_competition INTEGER,
    id_phase INTEGER,
    annee INTEGER,
    tour INTEGER,
    index_match INTEGER,
    conference INTEGER,
    groupe INTEGER,
    match_nb INTEGER
);

-- The box score of a player in a match (StatistiquesJoueur): the competition, phase and country
-- of the match, cinq_majeur = 1 for a starter, temps_de_jeu in milliseconds.
CREATE TABLE DYN_stat (
    match_id INTEGER,
    id_joueur INTEGER,
    id_equipe INTEGER,
    points INTEGER,
    rebond_def INTEGER,
    rebond_off INTEGER,
    passe_decisive INTEGER,
    evaluation INTEGER,
    id_competition INTEGER,
    type_competition INTEGER,
    pays_id INTEGER,
    cinq_majeur INTEGER,
    id_phase INTEGER,
    tirs_tentes INTEGER,
    tirs_reussis INTEGER,
    troispts_tentes INTEGER,
    troispts_reussis INTEGER,
    lf_tentes INTEGER,
    lf_reussis INTEGER,
    contres INTEGER,
    interceptions INTEGER,
    fautes INTEGER,
    fautes_provoquees INTEGER,
    balles_perdues INTEGER,
    temps_de_jeu INTEGER
);

-- The points that a team scores and concedes on average in a competition (coupe = 1 in a cup).
CREATE TABLE DYN_stat_equipe_moyenne (
    id_championnat INTEGER,
    id_equipe INTEGER,
    coupe INTEGER,
    attaque REAL,
    defense REAL
);

-- The running series of a team in a competition (StatistiqueComplementaireEquipe).
CREATE TABLE DYN_stat_equipe_complementaire (
    id_equipe INTEGER,
    id_championnat INTEGER,
    serie INTEGER
);

-- A player's totals over a season of a competition (StatistiquesArchivesJoueur).
CREATE TABLE DYN_stat_archive_joueur (
    id_joueur INTEGER,
    id_equipe INTEGER,
    id_competition INTEGER,
    id_phase INTEGER,
    pays_id INTEGER,
    type_competition INTEGER,
    saison_debut INTEGER,
    saison_fin INTEGER,
    match_joue INTEGER,
    minutes INTEGER,
    points INTEGER,
    tirs_reussis INTEGER,
    tirs_tentes INTEGER,
    troispts_reussis INTEGER,
    troispts_tentes INTEGER,
    lf_reussis INTEGER,
    lf_tentes INTEGER,
    reb_def INTEGER,
    reb_off INTEGER,
    passes INTEGER,
    interceptions INTEGER,
    contres INTEGER,
    balles_perdues INTEGER,
    fautes INTEGER,
    fautes_provoquees INTEGER,
    evaluation INTEGER
);

-- A player's best marks in a match, by type of record.
CREATE TABLE DYN_record_joueur (
    id_joueur INTEGER,
    id_competition INTEGER,
    id_phase INTEGER,
    type INTEGER,
    valeur INTEGER,
    id_equipe INTEGER,
    id_equipe_contre INTEGER,
    date INTEGER
);

-- The best marks on a match of each team's players, by type of record (co-holders share a type).
CREATE TABLE DYN_record_equipe (
    id_joueur INTEGER,
    id_equipe INTEGER,
    id_competition INTEGER,
    id_phase INTEGER,
    type INTEGER,
    valeur INTEGER,
    id_equipe_contre INTEGER,
    date INTEGER
);

-- The best marks on a match in each competition and phase, by type of record.
CREATE TABLE DYN_record_competition (
    id_joueur INTEGER,
    id_equipe INTEGER,
    id_competition INTEGER,
    id_phase INTEGER,
    type INTEGER,
    valeur INTEGER,
    id_equipe_contre INTEGER,
    date INTEGER
);

-- The awards won by players (RecompenseIndividuelleJoueur).
CREATE TABLE DYN_recompense_individuelle_joueur (
    id INTEGER PRIMARY KEY,
    id_joueur INTEGER,
    id_equipe INTEGER,
    id_competition INTEGER,
    id_phase INTEGER,
    id_conference INTEGER,
    groupe INTEGER,
    annee INTEGER,
    mois INTEGER,
    journee INTEGER,
    type_recompense INTEGER,
    periodicite INTEGER
);

-- The awards won by coaches (RecompenseIndividuelleCoach).
CREATE TABLE DYN_recompense_individuelle_coach (
    id INTEGER PRIMARY KEY,
    id_coach INTEGER,
    id_equipe INTEGER,
    id_competition INTEGER,
    id_phase INTEGER,
    id_conference INTEGER,
    groupe INTEGER,
    annee INTEGER,
    mois INTEGER,
    journee INTEGER,
    type_recompense INTEGER,
    periodicite INTEGER
);

-- ---------------------------------------------------------------------------------------------
-- The scouting
-- ---------------------------------------------------------------------------------------------

-- A scout's mission to watch one player, from date_debut to date_fin.
CREATE TABLE DYN_rapport_joueur (
    id INTEGER PRIMARY KEY,
    scout_id INTEGER,
    joueur_id INTEGER,
    date_debut INTEGER,
    date_fin INTEGER
);

-- A scout's mission to look for players in a country, with its criteria (ScoutingPays).
CREATE TABLE DYN_rapport_pays (
    id INTEGER PRIMARY KEY,
    scout_id INTEGER,
    pays_id INTEGER,
    date_debut INTEGER,
    date_fin INTEGER,
    is_fini INTEGER,
    age_minimum INTEGER,
    age_maximum INTEGER,
    sexe INTEGER,
    recherche_ailier INTEGER,
    recherche_arriere INTEGER,
    recherche_interieur INTEGER,
    recherche_meneur INTEGER,
    recherche_pivot INTEGER,
    exclure_joueurs_faibles INTEGER,
    exclure_joueurs_forts INTEGER,
    inclure_agents_libres INTEGER,
    statut_joueurs INTEGER
);

-- The report written on a player for a team (RapportScouting).
CREATE TABLE DYN_rapport_observer (
    id INTEGER PRIMARY KEY,
    scout_id INTEGER,
    joueur_id INTEGER,
    equipe_id INTEGER,
    pays_id INTEGER,
    nb INTEGER,
    date INTEGER,
    niveau REAL,
    potentiel REAL,
    frequence_blessure REAL,
    salaire INTEGER,
    interet_vie INTEGER,
    interet_argent INTEGER,
    interet_renomee INTEGER,
    isRapportAutomatique INTEGER,
    mental_travail INTEGER,
    mental_comprehension INTEGER,
    mental_confiance INTEGER,
    mental_sociabilite INTEGER,
    mental_besoin_social INTEGER,
    mental_patience INTEGER,
    mental_diplomatie INTEGER
);

-- The remarks of a report, by type (ItemScouting).
CREATE TABLE DYN_rapport_observer_items (
    id INTEGER PRIMARY KEY,
    id_rapport INTEGER,
    type_item INTEGER,
    valeur INTEGER,
    objet_associe INTEGER
);

-- The reports on young prospects; fini = 1 once read.
CREATE TABLE DYN_rapport_espoir (
    id_espoir INTEGER,
    fini INTEGER
);

-- ---------------------------------------------------------------------------------------------
-- The achievements: they live in a file of their own, success.db in the player's documents
-- (Achievements_CONSTANTES.GetLienAchievements), which holds this table.
-- ---------------------------------------------------------------------------------------------

-- An achievement: its key, the kind that says how its name and text are read, its icon
-- (Achievement).
CREATE TABLE STA_achievement (
    cle TEXT PRIMARY KEY,
    type_achievement INTEGER,
    type_icone INTEGER
);
