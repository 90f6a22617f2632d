using LibBDD;
using LibMETIER.Competitions.MELTANIA;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using System.Linq;
using static LibDAO.Requete_Paires_DAO<LibDAO.Contrats.BesoinJoueurEquipe_DAO>;

namespace LibDAO.Contrats
{
    /// <summary>
    /// Holds only static methods and no instance state apart from the nomClasse constant, so every
    /// call works against whatever connection Connexion_Bdd hands out at that moment.
    /// </summary>
    public class BesoinJoueurEquipe_DAO
    {
        /// <summary>
        /// Prefix for the method label passed to Monitoring.Exception by the read methods; the
        /// write methods further down spell the same text inline.
        /// </summary>
        private const string nomClasse = "BesoinJoueurEquipe_DAO";

        #region "CompterLesBesoinsDUneEquipeNonAnalyse"

        /// <summary>
        /// CompterLesBesoinsDUneEquipeNonAnalyse
        /// </summary>
        public static int CompterLesBesoinsDUneEquipeNonAnalyse(int id_equipe)
        {
            // Stays 0 when the query throws, because the catch below only logs; a team with no
            // needs also yields 0, since COUNT(*) returns a single row holding 0.
            int nb_rows = 0;
            try
            {

                //Strings
                string req = " SELECT COUNT(*) FROM DYN_besoin_equipe " +
                             " WHERE id_equipe = @id_equipe " +
                             " AND phase != @phase ";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Comptage
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    // Counts every need of the team whose phase is anything other than ANALYSE, so
                    // needs in phases such as RECHERCHE or EN_ATTENTE_REPONSE all add to the
                    // total.
                    cmd.Parameters.Add(new SQLiteParameter("@phase", System.Data.DbType.Byte) { Value = (byte)Enumerations.PhaseBesoinEquipe.ANALYSE });
                    // ExecuteScalar returns the single COUNT(*) value, which Convert.ToInt32
                    // narrows; a team with three needs in RECHERCHE and one in ANALYSE gives 3.
                    nb_rows = Convert.ToInt32(cmd.ExecuteScalar());
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    // The connection is closed only when the Item2 flag is set; when it is not,
                    // the connection is left open after the method returns.
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                // After an exception the method does not rethrow, so a caller receives the initial
                // value and cannot tell a failure from an empty result.
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return nb_rows;
        }

        #endregion

        #region "EstCeQueBesoinExisteToujours"

        /// <summary>
        /// EstCeQueBesoinExisteToujours
        /// </summary>
        public static bool EstCeQueLeBesoinExisteToujours(int id_besoin)
        {
            // false is returned both when no row has this id and when the query throws, so the two
            // cases look the same to a caller.
            bool existe = false;
            try
            {

                //Strings
                string req = " SELECT COUNT(*) FROM DYN_besoin_equipe " +
                             " WHERE id = @id ";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Comptage
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = id_besoin });
                    // Any count above 0 maps to true, so the result only says whether a row with
                    // this id is present in DYN_besoin_equipe.
                    existe = (Convert.ToInt32(cmd.ExecuteScalar()) > 0);
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return existe;
        }

        #endregion

        #region "RechercherAllBesoinEquipeEnRecherche"

        /// <summary>
        /// RechercherAllBesoinEquipeEnRecherche
        /// </summary>
        public static List<LibMETIER.Contrats.BesoinJoueurEquipe> RechercherAllBesoinEquipeEnRecherche(int id_equipe)
        {
            // Starts empty and is returned as is when the team has no need in RECHERCHE; if an
            // exception interrupts the loop, it holds the needs read before the failure.
            List<LibMETIER.Contrats.BesoinJoueurEquipe> listBesoinEquipes = new List<LibMETIER.Contrats.BesoinJoueurEquipe>();
            try
            {

                //Strings
                string req = " SELECT * FROM DYN_besoin_equipe " +
                             " WHERE id_equipe = @id_equipe " +
                             " AND phase = @phase ";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    // Only needs in the RECHERCHE phase are returned; needs waiting for an answer
                    // or still in analysis are left out by this binding.
                    cmd.Parameters.Add(new SQLiteParameter("@phase", System.Data.DbType.Byte) { Value = (byte)Enumerations.PhaseBesoinEquipe.RECHERCHE });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The need is built from the row the outer reader is positioned on,
                            // before its players are loaded by the second query.
                            LibMETIER.Contrats.BesoinJoueurEquipe bje = new LibMETIER.Contrats.BesoinJoueurEquipe(reader);
                            // A second query per need fills Joueurs from
                            // DYN_besoin_equipe_joueurs; bje.Id is an int concatenated as digits,
                            // so a need with id 42 reads WHERE id_besoin = 42.
                            using (SQLiteCommand cmd2 = new SQLiteCommand(" SELECT * FROM DYN_besoin_equipe_joueurs " +
                                                                          " WHERE id_besoin = " + bje.Id
                                                                          , bdd.Item1))
                            {
                                using (SQLiteDataReader reader2 = cmd2.ExecuteReader())
                                {
                                    while (reader2.Read())
                                    {
                                        // Player ids are appended in the order the join table
                                        // returns them; a need with no linked player keeps an
                                        // empty Joueurs list.
                                        bje.Joueurs.Add(Convert.ToInt32(reader2["id_joueur"]));
                                    }
                                    reader2.Close();
                                }
                            }
                            // The need is added only after its players are loaded, so each need in
                            // the returned list carries its Joueurs.
                            listBesoinEquipes.Add(bje);
                        }
                        reader.Close();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return listBesoinEquipes;
        }

        #endregion

        #region RechercheBesoinParId

        /// <summary>
        /// RechercheBesoinParId
        /// </summary>
        /// <param name="id_besoin"></param>
        /// <returns></returns>
        public static LibMETIER.Contrats.BesoinJoueurEquipe RechercherBesoinParId(int id_besoin)
        {
            // Stays null when no need has this id or when the lookup throws, so callers have to
            // check for null before using the result.
            LibMETIER.Contrats.BesoinJoueurEquipe bje = null;

            try
            {

                //Strings
                string req = " SELECT * FROM DYN_besoin_equipe " +
                                " WHERE id=@id";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = id_besoin });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // A single Read: only the first row is turned into an object, and a
                        // missing id leaves bje null.
                        if (reader.Read())
                        {
                            bje = new LibMETIER.Contrats.BesoinJoueurEquipe(reader);
                            using (SQLiteCommand cmd2 = new SQLiteCommand(" SELECT * FROM DYN_besoin_equipe_joueurs " +
                                                                          " WHERE id_besoin = " + bje.Id
                                                                          , bdd.Item1))
                            {
                                using (SQLiteDataReader reader2 = cmd2.ExecuteReader())
                                {
                                    while (reader2.Read())
                                    {
                                        bje.Joueurs.Add(Convert.ToInt32(reader2["id_joueur"]));
                                    }
                                    reader2.Close();
                                }
                            }
                        }
                        reader.Close();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return bje;
        }

        #endregion

        #region "RechercherAllBesoinEquipeEnRechercheJeune"

        /// <summary>
        /// RechercherAllBesoinEquipeEnRechercheJeune
        /// </summary>
        public static List<LibMETIER.Contrats.BesoinJoueurEquipe> RechercherAllBesoinEquipeEnRechercheJeune(int id_equipe)
        {
            // Collects the team's needs in either RECHERCHE or RECRUTEMENT_JEUNE, each with its
            // linked player ids, using the same per-need loading as
            // RechercherAllBesoinEquipeEnRecherche.
            List<LibMETIER.Contrats.BesoinJoueurEquipe> listBesoinEquipes = new List<LibMETIER.Contrats.BesoinJoueurEquipe>();
            try
            {

                //Strings
                string req = " SELECT * FROM DYN_besoin_equipe " +
                             " WHERE id_equipe = @id_equipe " +
                             " AND (phase = @phase OR phase=@phase2)";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", System.Data.DbType.Byte) { Value = (byte)Enumerations.PhaseBesoinEquipe.RECHERCHE });
                    // The second phase value widens the search to needs for young recruits, which
                    // the RECHERCHE-only lookup leaves out.
                    cmd.Parameters.Add(new SQLiteParameter("@phase2", System.Data.DbType.Byte) { Value = (byte)Enumerations.PhaseBesoinEquipe.RECRUTEMENT_JEUNE });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            LibMETIER.Contrats.BesoinJoueurEquipe bje = new LibMETIER.Contrats.BesoinJoueurEquipe(reader);
                            using (SQLiteCommand cmd2 = new SQLiteCommand(" SELECT * FROM DYN_besoin_equipe_joueurs " +
                                                                          " WHERE id_besoin = " + bje.Id
                                                                          , bdd.Item1))
                            {
                                using (SQLiteDataReader reader2 = cmd2.ExecuteReader())
                                {
                                    while (reader2.Read())
                                    {
                                        bje.Joueurs.Add(Convert.ToInt32(reader2["id_joueur"]));
                                    }
                                    reader2.Close();
                                }
                            }
                            listBesoinEquipes.Add(bje);
                        }
                        reader.Close();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return listBesoinEquipes;
        }

        #endregion

        #region "RechercherToutesLesEquipesEnBesoinDAnalyse"

        /// <summary>
        /// RechercherToutesLesEquipesEnBesoinDAnalyse
        /// </summary>
        public static List<int> RechercherToutesLesEquipesEnBesoinDAnalyse()
        {
            // Returns team ids, not needs: DISTINCT makes a team with three needs in ANALYSE
            // appear once in the list.
            List<int> listBesoinEquipes = new List<int>();
            try
            {

                //Strings
                string req = " SELECT DISTINCT id_equipe FROM DYN_besoin_equipe " +
                             " WHERE phase = @phase ";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@phase", System.Data.DbType.Byte) { Value = (byte)Enumerations.PhaseBesoinEquipe.ANALYSE });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listBesoinEquipes.Add(Convert.ToInt32(reader["id_equipe"]));
                        }
                        reader.Close();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return listBesoinEquipes;
        }

        #endregion

        #region "RechercherToutesLesEquipesEnRechercheDeJoueurs"

        /// <summary>
        /// RechercherToutesLesEquipesEnRechercheDeJoueurs
        /// </summary>
        public static List<int> RechercherToutesLesEquipesEnRechercheDeJoueurs()
        {
            // Same shape as the ANALYSE lookup above but for the RECHERCHE phase; an empty list
            // means no team has a need open for search, or the query threw.
            List<int> listBesoinEquipes = new List<int>();
            try
            {

                //Strings
                string req = " SELECT DISTINCT id_equipe FROM DYN_besoin_equipe " +
                             " WHERE phase = @phase ";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@phase", System.Data.DbType.Byte) { Value = (byte)Enumerations.PhaseBesoinEquipe.RECHERCHE });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listBesoinEquipes.Add(Convert.ToInt32(reader["id_equipe"]));
                        }
                        reader.Close();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return listBesoinEquipes;
        }

        #endregion

        #region "RechercheJoueurEnCoursDeProposition"

        /// <summary>
        /// RechercheJoueurEnCoursDeProposition
        /// </summary>
        public static List<int> RechercheJoueurEnCoursDeProposition(int id_equipe)
        {
            // Gathers the players already proposed to this team, those linked to any of its needs
            // in EN_ATTENTE_REPONSE; TradJoueurEnCours turns this list into a NOT IN filter so new
            // searches skip them.
            List<int> listJoueurs = new List<int>();
            try
            {

                //Strings
                string req = "SELECT DISTINCT id_joueur  " +
                       "FROM DYN_besoin_equipe_joueurs " +
                       "WHERE id_besoin IN " +
                       " (SELECT id FROM DYN_besoin_equipe " +
                       " WHERE id_equipe = @id_equipe " +
                       " AND phase = @phase) ";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", System.Data.DbType.Int32) { Value = (byte)Enumerations.PhaseBesoinEquipe.EN_ATTENTE_REPONSE });
                    // DISTINCT in the query keeps a player linked to two waiting needs from
                    // appearing twice, so each id appears once in the NOT IN list built from it.
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listJoueurs.Add(Convert.ToInt32(reader["id_joueur"]));
                        }
                        reader.Close();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return listJoueurs;
        }

        #endregion

        #region "RechercheJoueurBesoin"

        /// <summary>
        /// RechercheJoueurBesoin
        /// </summary>
        /// <returns></returns>
        public static List<int> RechercheJoueurBesoin(LibMETIER.Contrats.BesoinJoueurEquipe bje, List<int> listPays, int valeur, byte sexe, short annee, bool deuxiemePassage)
        {
            // Searches free professional players for a need and returns at most 10 ids; the first
            // pass and the second pass, chosen by deuxiemePassage, use different tolerances,
            // filters and ordering.
            List<int> listJoueurs = new List<int>();
            try
            {
                // Each Trad call returns one SQL fragment; they are appended to the WHERE clause
                // in this order, so every fragment has to begin with AND or be blank for the text
                // to stay valid SQL.
                string filtrePoste = TradPoste(bje.Poste);
                string filtreAge = TradAge(bje.Age);
                // TradEtranger reads listPays only for the FRANCE case and reads bje itself for
                // the STRATEGIQUE case, where Moyenne and deuxiemePassage decide whether the
                // cursus condition applies.
                string filtreEtranger = TradEtranger(bje.Etranger, bje.Id_equipe, listPays, deuxiemePassage, bje);
                // The price filter appears only when the need has no target average, Moyenne 0;
                // otherwise the average filter below does the selecting instead.
                string filtrePrixTOP = TradPrix(valeur, bje.Moyenne, deuxiemePassage);
                // Runs its own query through RechercheJoueurEnCoursDeProposition before the main
                // connection is fetched, producing the exclusion list for players already proposed
                // to this team.
                string joueurEnCours = TradJoueurEnCours(bje.Id_equipe);
                string filtreMoyenne = TradMoyenne(bje.Moyenne, deuxiemePassage);
                // First pass: ten matches in random order; second pass: the ten highest averages
                // among matches.
                string endReq = TradOrderByLimit(deuxiemePassage);
                // The STRATEGIQUE filter looks at the cursus in the team's own championship.
                int idCompetition = Convert.ToInt32(Scalaire("SELECT championnat_id FROM DYN_equipe WHERE id_equipe = @id_equipe", P("@id_equipe", bje.Id_equipe)));

                //Strings
                string req = " SELECT DISTINCT j.joueur_id FROM DYN_joueur as j " +
                                    " WHERE j.retraite = @retraite " +
                                    " AND j.joueur_id NOT IN (SELECT id_joueur FROM DYN_retraite) " +
                                    " AND j.team_id  = 0 " +
                                    " AND j.sexe = @sexe" +
                                    " AND j.blesse = @blessure " +
                                    " AND j.statut = @statut " +
                                    " AND j.joueur_id NOT IN (SELECT id_joueur FROM DYN_contrat" +
                                    " WHERE accepte=" + ((byte)Enumerations.ReponseOffreContrat.AUCUNE_REPONSE) + ""  +
                                    " AND id_equipe=@id_equipe) " +
                                    joueurEnCours +
                                    filtrePoste +
                                    filtreAge +
                                    filtreEtranger +
                                    filtrePrixTOP +
                                    filtreMoyenne +
                                    endReq;

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    // The base WHERE clause keeps players with the GoodStatut retirement value who
                    // are absent from DYN_retraite, have team_id 0, match the sex, are
                    // EN_BONNE_SANTE, have PRO status and have no offer from this team still at
                    // AUCUNE_REPONSE in DYN_contrat.
                    cmd.Parameters.Add(new SQLiteParameter("@retraite", System.Data.DbType.Byte) { Value = (byte)Enumerations.StatutRetraite.GoodStatut });
                    cmd.Parameters.Add(new SQLiteParameter("@sexe", System.Data.DbType.Byte) { Value = sexe });
                    cmd.Parameters.Add(new SQLiteParameter("@blessure", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtatBlessure.EN_BONNE_SANTE });
                    cmd.Parameters.Add(new SQLiteParameter("@statut", System.Data.DbType.Byte) { Value = (byte)Enumerations.StatutJoueur.PRO });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = bje.Id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", System.Data.DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@idCompetition", System.Data.DbType.Int32) { Value = idCompetition });

                    // The bindings mirror the fragments: a non-empty average filter means Moyenne
                    // is not 0, so TradPrix produced no price condition and only the average
                    // bounds are needed.
                    if (filtreMoyenne.Length > 0)
                    {
                        // A need with an explicit MoyenneMax uses the range from Moyenne to
                        // MoyenneMax as given on both passes; on the second pass TradMoyenne keeps
                        // only the ceiling.
                        if(bje.MoyenneMax != 0)
                        {
                            cmd.Parameters.Add(new SQLiteParameter("@moyenneInf", System.Data.DbType.Double) { Value = bje.Moyenne });
                            // MoyenneMax has to be at least Moyenne for any row to match; for
                            // example Moyenne 11 and MoyenneMax 13.5 admit averages from 11 to
                            // 13.5 inclusive.
                            cmd.Parameters.Add(new SQLiteParameter("@moyenneSup", System.Data.DbType.Double) { Value = bje.MoyenneMax });
                        }
                        else
                        {
                            // Without MoyenneMax the window is centred on Moyenne, half-width
                            // 0.375 on the first pass and 0.775 on the second: Moyenne 12 gives
                            // 11.625 to 12.375, then 11.225 to 12.775, of which the second pass
                            // uses only the 12.775 ceiling.
                            cmd.Parameters.Add(new SQLiteParameter("@moyenneInf", System.Data.DbType.Double) { Value = (bje.Moyenne - (0.375 + (deuxiemePassage ? 0.4 : 0))) });
                            cmd.Parameters.Add(new SQLiteParameter("@moyenneSup", System.Data.DbType.Double) { Value = (bje.Moyenne + (0.375 + (deuxiemePassage ? 0.4 : 0))) });
                        }
                    }
                    else if (deuxiemePassage)
                    {
                        // Second pass with Moyenne 0: TradPrix emitted only a ceiling, so any
                        // player worth up to valeur qualifies.
                        cmd.Parameters.Add(new SQLiteParameter("@valeur", System.Data.DbType.Double) { Value = valeur });
                    }
                    else
                    {
                        // First pass with Moyenne 0: a band of 7.5 percent either side of valeur,
                        // so valeur 1000 accepts player values from 925 to 1075.
                        double prix1 = (valeur * 0.925);
                        double prix2 = (valeur * 1.075);
                        cmd.Parameters.Add(new SQLiteParameter("@valeur1", System.Data.DbType.Double) { Value = prix1 });
                        cmd.Parameters.Add(new SQLiteParameter("@valeur2", System.Data.DbType.Double) { Value = prix2 });
                    }

                    // Rows arrive in the order set by endReq, so the returned list is either
                    // random or sorted by average descending.
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listJoueurs.Add(Convert.ToInt32(reader["joueur_id"]));
                        }
                        reader.Close();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            // Empty when nothing matches or when any step throws, since the catch only logs.
            return listJoueurs;
        }

        /// <summary>
        /// RechercheJoueurBesoinMELTANIA
        /// </summary>
        /// <returns></returns>
        public static List<int> RechercheJoueurBesoinMELTANIA(LibMETIER.Contrats.BesoinJoueurEquipe bje, List<int> listPays, int valeur, byte sexe, short annee, bool deuxiemePassage)
        {
            // MELTANIA variant of RechercheJoueurBesoin: same base filter, an average floor chosen
            // by importance level instead of a centred window, and results ranked by average on
            // both passes.
            List<int> listJoueurs = new List<int>();
            try
            {
                string filtrePoste = TradPoste(bje.Poste);
                string filtreAge = TradAge(bje.Age);
                string filtreEtranger = TradEtranger(bje.Etranger, bje.Id_equipe, listPays, deuxiemePassage, bje);
                string filtrePrixTOP = TradPrix(valeur, bje.Moyenne, deuxiemePassage);
                string joueurEnCours = TradJoueurEnCours(bje.Id_equipe);
                // The MELTANIA average filter depends on bje.Importance and MoyenneMax as well as
                // Moyenne, so the whole need is passed.
                string filtreMoyenne = TradMoyenneMELTANIA(bje, deuxiemePassage);
                // The MELTANIA search always takes the 10 best averages, whichever pass it is.
                string endReq = TradOrderByLimitMELTANIA(true);
                
                //Strings
                string req = " SELECT DISTINCT j.joueur_id FROM DYN_joueur as j " +
                             " WHERE j.retraite = @retraite " +
                             " AND j.joueur_id NOT IN (SELECT id_joueur FROM DYN_retraite) " +
                             " AND j.team_id  = 0 " +
                             " AND j.sexe = @sexe" +
                             " AND j.blesse = @blessure " +
                             " AND j.statut = @statut " +
                            " AND j.joueur_id NOT IN (SELECT id_joueur FROM DYN_contrat" +
                            " WHERE accepte=" + ((byte)Enumerations.ReponseOffreContrat.AUCUNE_REPONSE) + "" +
                            " AND id_equipe=@id_equipe) " +
                             joueurEnCours +
                             filtrePoste +
                             filtreAge +
                             filtreEtranger +
                             filtrePrixTOP +
                             filtreMoyenne +
                             endReq;

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@retraite", System.Data.DbType.Byte) { Value = (byte)Enumerations.StatutRetraite.GoodStatut });
                    cmd.Parameters.Add(new SQLiteParameter("@sexe", System.Data.DbType.Byte) { Value = (byte)sexe });
                    cmd.Parameters.Add(new SQLiteParameter("@blessure", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtatBlessure.EN_BONNE_SANTE });
                    cmd.Parameters.Add(new SQLiteParameter("@statut", System.Data.DbType.Byte) { Value = (byte)Enumerations.StatutJoueur.PRO });
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = bje.Id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", System.Data.DbType.Int16) { Value = annee });
                    // The competition is fixed to the MELTANIA championship id here instead of
                    // being read from the team's row in DYN_equipe.
                    cmd.Parameters.Add(new SQLiteParameter("@idCompetition", System.Data.DbType.Int32) { Value = LibMETIER.Competitions.Competition.Championnat_MELTANIA_ID });

                    // As in RechercheJoueurBesoin, a non-empty average filter implies Moyenne is
                    // not 0, so no price parameter is needed in this branch.
                    if (filtreMoyenne.Length > 0)
                    {
                        // The floor drops by 0.5 on the second pass: Moyenne 12 gives a floor of
                        // 12 on the first pass and 11.5 on the second.
                        cmd.Parameters.Add(new SQLiteParameter("@moyenneInf", System.Data.DbType.Double) { Value = (bje.Moyenne+ (deuxiemePassage ? -0.5 : 0)) });
                        if (bje.MoyenneMax != 0)
                        {
                            // With MoyenneMax set, only the first-pass STARTER filter reads this
                            // ceiling; the STARTER_TOP and REMPLACANT filters use the floor alone.
                            cmd.Parameters.Add(new SQLiteParameter("@moyenneSup", System.Data.DbType.Double) { Value = bje.MoyenneMax });
                        }
                        else
                        {
                            // STARTER adds no @moyenneSup, because TradMoyenneMELTANIA only uses an
                            // upper bound for STARTER when MoyenneMax is set. The other levels
                            // bind an upper bound that the filter never uses, which SQLite
                            // accepts.
                            switch (bje.Importance)
                            {
                                case (byte)Enumerations.ImportanceBesoinJoueurEquipe.STARTER_TOP:
                                    // Moyenne 12 binds 13.5 here, and 12.7 for the REMPLACANT and
                                    // default case below.
                                    cmd.Parameters.Add(new SQLiteParameter("@moyenneSup", System.Data.DbType.Double) { Value = (bje.Moyenne + 1.5) });
                                    break;
                                case (byte)Enumerations.ImportanceBesoinJoueurEquipe.STARTER:
                                    break;
                                case (byte)Enumerations.ImportanceBesoinJoueurEquipe.REMPLACANT:
                                default:
                                    cmd.Parameters.Add(new SQLiteParameter("@moyenneSup", System.Data.DbType.Double) { Value = (bje.Moyenne + 0.7) });
                                    break;
                            }
                        }
                    }
                    else if (deuxiemePassage)
                    {
                        // Price handling matches RechercheJoueurBesoin: a ceiling at valeur on the
                        // second pass, and on the first pass a band that runs from 925 to 1075 for
                        // valeur 1000.
                        cmd.Parameters.Add(new SQLiteParameter("@valeur", System.Data.DbType.Double) { Value = valeur });
                    }
                    else
                    {
                        double prix1 = (valeur * 0.925);
                        double prix2 = (valeur * 1.075);
                        cmd.Parameters.Add(new SQLiteParameter("@valeur1", System.Data.DbType.Double) { Value = prix1 });
                        cmd.Parameters.Add(new SQLiteParameter("@valeur2", System.Data.DbType.Double) { Value = prix2 });
                    }

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listJoueurs.Add(Convert.ToInt32(reader["joueur_id"]));
                        }
                        reader.Close();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return listJoueurs;
        }

        /// <summary>
        /// RechercheJoueurJeuneBesoin
        /// </summary>
        /// <returns></returns>
        public static List<int> RechercheJoueurJeuneBesoin(LibMETIER.Equipes.Clubs.EquipeClub equipe, LibMETIER.Contrats.BesoinJoueurEquipe besoinJoueurEquipe, List<int> paysQuiCompose, byte sexe, int age_max, int age_min, LibMETIER.Competitions.Competition competition, double moyenne_min, double moyenne_max, bool deuxiemePassage)
        {
            // Searches amateur players for a youth need; unlike the professional searches it does
            // not consult DYN_retraite or this team's pending offers, and its average window
            // always has both bounds.
            List<int> listJoueurs = new List<int>();
            try
            {
                string filtrePoste = TradPoste(besoinJoueurEquipe.Poste);
                // Age handling depends on the competition: when its rules have a cursus, age is
                // ignored and players already in that competition's cursus are excluded; otherwise
                // the range age_min to age_max applies.
                string filtreAge = TradAgeJeune(competition, age_max, age_min);
                string filtreEtranger = TradEtranger(besoinJoueurEquipe.Etranger, besoinJoueurEquipe.Id_equipe, paysQuiCompose, deuxiemePassage, besoinJoueurEquipe);
                string joueurEnCours = TradJoueurEnCours(besoinJoueurEquipe.Id_equipe);
                // The two-double TradMoyenne returns both bounds, filled below from moyenne_min
                // and moyenne_max.
                string filtreMoyenne = TradMoyenne(moyenne_min, moyenne_max);
                // Ordering is the reverse of the professional search: the first pass ranks by
                // average and skips bje.Prix rows, the second pass picks at random.
                string endReq = TradOrderByLimitJeune(besoinJoueurEquipe, deuxiemePassage);

                //Strings
                string req = " SELECT DISTINCT j.joueur_id FROM DYN_joueur as j" +
                             " WHERE j.retraite = @retraite" +
                             " AND j.team_id  = 0 " +
                             " AND j.sexe = @sexe" + 
                             " AND j.blesse = @blessure " +
                             " AND j.joueur_id NOT IN (SELECT id_joueur FROM DYN_contrat" +
                             " WHERE accepte=" + ((byte)Enumerations.ReponseJoueurSolo_RenouvellementContrat.JOUEUR_ACCEPTE) + "" +
                             " AND id_joueur=joueur_id) " +
                             " AND j.statut = @statut " +
                             joueurEnCours +
                             filtrePoste +
                             filtreAge +
                             filtreEtranger +
                             filtreMoyenne +
                             endReq;

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@retraite", System.Data.DbType.Byte) { Value = (byte)Enumerations.StatutRetraite.GoodStatut });
                    cmd.Parameters.Add(new SQLiteParameter("@sexe", System.Data.DbType.Byte) { Value = sexe });
                    cmd.Parameters.Add(new SQLiteParameter("@blessure", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtatBlessure.EN_BONNE_SANTE });
                    // Status is AMATEUR here, and the contract subquery leaves out any player with
                    // a row accepted as JOUEUR_ACCEPTE in DYN_contrat, matched on id_joueur =
                    // joueur_id whatever the team.
                    cmd.Parameters.Add(new SQLiteParameter("@statut", System.Data.DbType.Byte) { Value = (byte)Enumerations.StatutJoueur.AMATEUR });
                    // @idCompetition comes from the competition argument and feeds the STRATEGIQUE
                    // fragment when the need asks for it.
                    cmd.Parameters.Add(new SQLiteParameter("@idCompetition", System.Data.DbType.Int32) { Value = competition.Id });

                    if (filtreMoyenne.Length > 0)
                    {
                        // Binds the range as given: moyenne_min 10 and moyenne_max 14 admit
                        // averages from 10 to 14 inclusive.
                        cmd.Parameters.Add(new SQLiteParameter("@moyenneInf", System.Data.DbType.Double) { Value = moyenne_min });
                        cmd.Parameters.Add(new SQLiteParameter("@moyenneSup", System.Data.DbType.Double) { Value = moyenne_max });
                    }

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listJoueurs.Add(Convert.ToInt32(reader["joueur_id"]));
                        }
                        reader.Close();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return listJoueurs;
        }

        #endregion

        #region "RechercheJoueurBesoinTrade"

        /// <summary>
        /// RechercheJoueurBesoinTrade
        /// </summary>
        /// <returns></returns>
        public static List<int> RechercheJoueurBesoinTrade(LibMETIER.Contrats.BesoinJoueurEquipe bje, int valeur, byte sexe, short annee, bool seulementJoueursDisposPourTrades)
        {

            // Looks for trade targets on other MELTANIA teams: players of the same sex with PRO
            // status, an accepted contract not started in annee, and the need's position, age and
            // average, returning up to 10 at random.
            List<int> listJoueurs = new List<int>();
            try
            {
                string filtrePoste = TradPoste(bje.Poste);
                string filtreAge = TradAge(bje.Age);
                // No nationality condition is used for trade targets, so this fragment stays
                // empty.
                string filtreEtranger = "";
                // The average filter is the first-pass form with both bounds whenever Moyenne is
                // not 0, and is blank for Moyenne 0.
                string filtreMoyenne = TradMoyenne(bje.Moyenne, false);

                //Strings
                string req = " SELECT DISTINCT j.joueur_id " +
                             " FROM DYN_joueur as j, DYN_equipe as e, DYN_contrat as c " +
                             " WHERE e.championnat_id = @champ " +
                             " AND e.id_equipe = c.id_equipe " +
                             " AND j.joueur_id = c.id_joueur " +
                             " AND c.accepte = @accepte " +
                             " AND j.retraite = @retraite " +
                             " AND j.team_id  NOT IN ( @id_equipe, 0) " +
                             " AND j.sexe = @sexe" +
                             " AND j.blesse=@blessure " +
                             " AND j.statut = @statut " +
                             " AND c.debut_annee != @annee " +
                             (seulementJoueursDisposPourTrades ? 
                             " AND j.disponibilite_transfert = " + (byte)Enumerations.DisponibilteTransfert.DISPONIBLE_POUR_ECHANGE + " "
                             :
                             " AND j.disponibilite_transfert != " + (byte)Enumerations.DisponibilteTransfert.NON_DISPONIBLE + " ") +
                             filtrePoste +
                             filtreAge +
                             filtreEtranger +
                             filtreMoyenne +
                             " ORDER BY RANDOM () LIMIT 10 ";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    // seulementJoueursDisposPourTrades narrows the query to
                    // DISPONIBLE_POUR_ECHANGE players; when false, every player except
                    // NON_DISPONIBLE ones qualifies.
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@retraite", System.Data.DbType.Byte) { Value = (byte)Enumerations.StatutRetraite.GoodStatut });
                    cmd.Parameters.Add(new SQLiteParameter("@blessure", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtatBlessure.EN_BONNE_SANTE });
                    cmd.Parameters.Add(new SQLiteParameter("@sexe", System.Data.DbType.Byte) { Value = (byte)sexe });
                    cmd.Parameters.Add(new SQLiteParameter("@statut", System.Data.DbType.Byte) { Value = (byte)Enumerations.StatutJoueur.PRO });
                    // team_id NOT IN (@id_equipe, 0) leaves out both the requesting team's own
                    // players and players without a team.
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = bje.Id_equipe });
                    // @champ ties the candidate's team to the MELTANIA championship through
                    // DYN_equipe.championnat_id.
                    cmd.Parameters.Add(new SQLiteParameter("@champ", System.Data.DbType.Int32) { Value = LibMETIER.Competitions.Competition.Championnat_MELTANIA_ID });
                    // A contract that began in the current year annee disqualifies the player,
                    // through c.debut_annee != @annee.
                    cmd.Parameters.Add(new SQLiteParameter("@annee", System.Data.DbType.Int16) { Value = annee });
                    // Through the join on DYN_contrat a candidate needs at least one ACCEPTE
                    // contract with a MELTANIA team; a player with several such contracts appears
                    // once because of DISTINCT.
                    cmd.Parameters.Add(new SQLiteParameter("@accepte", System.Data.DbType.Byte) { Value = (byte)Enumerations.ReponseOffreContrat.ACCEPTE });
                    cmd.Parameters.Add(new SQLiteParameter("@excep1", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtranglerParticulier.CPE });
                    cmd.Parameters.Add(new SQLiteParameter("@excep2", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtranglerParticulier.EPJ });
                    cmd.Parameters.Add(new SQLiteParameter("@excep3", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtranglerParticulier.EPJ_GEO });
                    cmd.Parameters.Add(new SQLiteParameter("@excep4", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtranglerParticulier.CONCUBINAGE });


                    if (filtreMoyenne.Length > 0)
                    {
                        // Centred window of 0.375: a need with Moyenne 12 accepts averages from
                        // 11.625 to 12.375.
                        cmd.Parameters.Add(new SQLiteParameter("@moyenneInf", System.Data.DbType.Double) { Value = (bje.Moyenne - 0.375) });
                        cmd.Parameters.Add(new SQLiteParameter("@moyenneSup", System.Data.DbType.Double) { Value = (bje.Moyenne + 0.375) });
                    }

                    if (filtreEtranger.Length > 0)
                    {
                        double prix1 = (valeur * 0.85);
                        double prix2 = (valeur * 1.15);
                        cmd.Parameters.Add(new SQLiteParameter("@valeur1", System.Data.DbType.Double) { Value = prix1 });
                        cmd.Parameters.Add(new SQLiteParameter("@valeur2", System.Data.DbType.Double) { Value = prix2 });
                    }

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listJoueurs.Add(Convert.ToInt32(reader["joueur_id"]));
                        }
                        reader.Close();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return listJoueurs;
        }

        #endregion

        #region "RechercheDeuxJoueurTradeEquipe"

        /// <summary>
        /// RechercheDeuxJoueurTradeEquipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static List<LibMETIER.Contrats.TupleRecruitmentTrade> RechercheDeuxJoueurTradeEquipe(int id_equipe, byte poste, int valeur, short annee)
        {
            // Returns up to 10 random pairs of two different healthy players from team id_equipe
            // whose combined value lies within 30 percent of valeur, each pair held as a
            // TupleRecruitmentTrade.
            List<LibMETIER.Contrats.TupleRecruitmentTrade> listJoueurs = new List<LibMETIER.Contrats.TupleRecruitmentTrade>();
            try
            {
                // The position filter is built with the j1 alias, so it restricts the first player
                // of each pair only.
                string filtrePoste = TradPosteNonRecherche(poste, true);

                //Strings
                string req =
                        " SELECT DISTINCT j1.joueur_id as id_j1, j2.joueur_id as id_j2 " +
                        " FROM DYN_joueur as j1, DYN_joueur as j2 , " +
                        " DYN_contrat as c1 ON " +
                        " c1.id_joueur = j1.joueur_id " +
                        " AND c1.accepte = @accepte " +
                        " AND c1.debut_annee != @annee ," +
                        " DYN_contrat as c2 ON " +
                        " c2.id_joueur = j2.joueur_id " +
                        " AND c2.accepte = @accepte " +
                        " AND c2.debut_annee != @annee " +
                        " WHERE j1.team_id = @id_equipe " +
                        " AND j1.team_id = j2.team_id " +
                        " AND j1.joueur_id != j2.joueur_id " +
                        " AND j1.blesse = @blessure " +
                        " AND j2.blesse = @blessure2 " +
                        filtrePoste +
                        " AND (j1.joueur_valeur + j2.joueur_valeur) >= @valeur1 " +
                        " AND (j1.joueur_valeur + j2.joueur_valeur) <= @valeur2 " +
                        " AND j1.disponibilite_transfert != " + (byte)Enumerations.DisponibilteTransfert.NON_DISPONIBLE + " " +
                        " AND j2.disponibilite_transfert != " + (byte)Enumerations.DisponibilteTransfert.NON_DISPONIBLE + " " +
                        " ORDER BY RANDOM () LIMIT 10 ";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    // Each player needs an accepted contract that did not begin in annee, checked
                    // separately through c1 and c2 with the same @accepte and @annee values.
                    cmd.Parameters.Add(new SQLiteParameter("@annee", System.Data.DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@blessure", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtatBlessure.EN_BONNE_SANTE });
                    cmd.Parameters.Add(new SQLiteParameter("@blessure2", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtatBlessure.EN_BONNE_SANTE });
                    cmd.Parameters.Add(new SQLiteParameter("@accepte", System.Data.DbType.Byte) { Value = (byte)Enumerations.ReponseOffreContrat.ACCEPTE });
                    cmd.Parameters.Add(new SQLiteParameter("@excep1", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtranglerParticulier.CPE });
                    cmd.Parameters.Add(new SQLiteParameter("@excep2", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtranglerParticulier.EPJ });
                    cmd.Parameters.Add(new SQLiteParameter("@excep3", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtranglerParticulier.EPJ_GEO });
                    cmd.Parameters.Add(new SQLiteParameter("@excep4", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtranglerParticulier.CONCUBINAGE });
                    // valeur 1000 gives a sum window of 700 to 1300, so a pair worth 400 and 500,
                    // sum 900, qualifies.
                    cmd.Parameters.Add(new SQLiteParameter("@valeur1", System.Data.DbType.Double) { Value = (valeur * 0.7) });
                    cmd.Parameters.Add(new SQLiteParameter("@valeur2", System.Data.DbType.Double) { Value = (valeur * 1.3) });

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The query only requires j1.joueur_id != j2.joueur_id, so the same
                            // two players may come back once in each order.
                            listJoueurs.Add(new LibMETIER.Contrats.TupleRecruitmentTrade(Convert.ToInt32(reader["id_j1"]), Convert.ToInt32(reader["id_j2"])));
                        }
                        reader.Close();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return listJoueurs;
        }

        #endregion

        #region "RechercheUnJoueurTradeEquipe"

        /// <summary>
        /// RechercheUnJoueurTradeEquipe
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <returns></returns>
        public static List<int> RechercheUnJoueurTradeEquipe(int id_equipe, byte poste, int valeur, short annee)
        {
            // Returns up to 10 random players of team id_equipe who are healthy, tradable, hold an
            // accepted contract not started in annee, are worth 70 to 130 percent of valeur and
            // sit outside the team's top averages.
            List<int> listJoueurs = new List<int>();
            try
            {
                // false selects the j alias used by this single-player query.
                string filtrePoste = TradPosteNonRecherche(poste, false);

                //Strings
                string req =
                        " SELECT DISTINCT j.joueur_id " +
                        " FROM DYN_joueur as j, " +
                        " DYN_contrat as c ON " +
                        " c.id_joueur = j.joueur_id " +
                        " AND c.accepte = @accepte " +
                        " AND c.debut_annee != @annee " +
                        " WHERE j.team_id = @id_equipe " +
                        " AND j.blesse = @blessure " +
                        filtrePoste +
                        " AND j.moyenne <=" +
                        " (SELECT moyenne FROM DYN_joueur WHERE team_id = @id_equipe" +
                        " ORDER BY moyenne DESC LIMIT 3,1)" +
                        " AND j.disponibilite_transfert != " + (byte)Enumerations.DisponibilteTransfert.NON_DISPONIBLE + " " +
                        " AND j.joueur_valeur >= @valeur1 " +
                        " AND j.joueur_valeur <= @valeur2 " +
                        " ORDER BY RANDOM () LIMIT 10 ";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    // @id_equipe serves both the candidate's team and the subquery, whose LIMIT
                    // 3,1 skips three rows and takes the team's fourth highest average; with
                    // averages 15, 14, 12, 11 and 9 the cutoff is 11, so only the players at 11
                    // and 9 pass. With fewer than four players the subquery yields NULL and no row
                    // passes.
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", System.Data.DbType.Int16) { Value = annee });
                    cmd.Parameters.Add(new SQLiteParameter("@accepte", System.Data.DbType.Byte) { Value = (byte)Enumerations.ReponseOffreContrat.ACCEPTE });
                    cmd.Parameters.Add(new SQLiteParameter("@blessure", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtatBlessure.EN_BONNE_SANTE });
                    cmd.Parameters.Add(new SQLiteParameter("@excep1", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtranglerParticulier.CPE });
                    cmd.Parameters.Add(new SQLiteParameter("@excep2", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtranglerParticulier.EPJ });
                    cmd.Parameters.Add(new SQLiteParameter("@excep4", System.Data.DbType.Byte) { Value = (byte)Enumerations.EtranglerParticulier.CONCUBINAGE });
                    // valeur 2000 gives a value band of 1400 to 2600.
                    cmd.Parameters.Add(new SQLiteParameter("@valeur1", System.Data.DbType.Double) { Value = (valeur * 0.7) });
                    cmd.Parameters.Add(new SQLiteParameter("@valeur2", System.Data.DbType.Double) { Value = (valeur * 1.3) });

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listJoueurs.Add(Convert.ToInt32(reader["joueur_id"]));
                        }
                        reader.Close();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return listJoueurs;
        }

        #endregion
        

        #region "RechercheBesoinEquipeAttenteJoueur"

        /// <summary>
        /// RechercheBesoinEquipeAttenteJoueur
        /// </summary>
        /// <param name="id_equipe"></param>
        public static List<LibMETIER.Contrats.BesoinJoueurEquipe> RechercheBesoinEquipeAttenteJoueur(int id_equipe)
        {

            // Loads the team's needs in EN_ATTENTE_REPONSE with their linked players, the same
            // needs whose players RechercheJoueurEnCoursDeProposition lists.
            List<LibMETIER.Contrats.BesoinJoueurEquipe> listBesoinJoueurEquipe = new List<LibMETIER.Contrats.BesoinJoueurEquipe>();
            try
            {

                //Strings
                string req = " SELECT * FROM DYN_besoin_equipe " +
                             " WHERE id_equipe = @id_equipe " +
                             " AND phase = @phase ";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", System.Data.DbType.Byte) { Value = (byte)Enumerations.PhaseBesoinEquipe.EN_ATTENTE_REPONSE });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            LibMETIER.Contrats.BesoinJoueurEquipe bje = new LibMETIER.Contrats.BesoinJoueurEquipe(reader);
                            using (SQLiteCommand cmd2 = new SQLiteCommand(" SELECT * FROM DYN_besoin_equipe_joueurs " +
                                                                          " WHERE id_besoin = " + bje.Id
                                                                          , bdd.Item1))
                            {
                                using (SQLiteDataReader reader2 = cmd2.ExecuteReader())
                                {
                                    while (reader2.Read())
                                    {
                                        bje.Joueurs.Add(Convert.ToInt32(reader2["id_joueur"]));
                                    }
                                    reader2.Close();
                                }
                            }
                            listBesoinJoueurEquipe.Add(bje);
                        }
                        reader.Close();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return listBesoinJoueurEquipe;
        }

        #endregion

        #region "RechercheSalairePrevuPourContratEnCours"

        /// <summary>
        /// RechercheSalairePrevuPourContratEnCours
        /// </summary>
        /// <param name="id_equipe"></param>
        public static int RechercheSalairePrevuPourContratEnCours(int id_equipe)
        {
            // Sums prix over every need of the team whatever its phase; IFNULL turns the NULL sum
            // of a team without needs into 0, and prix values 300 and 450 give 750.
            int prix = 0;
            try
            {

                //Strings
                string req = " SELECT IFNULL(SUM(prix),0) FROM DYN_besoin_equipe " +
                             " WHERE id_equipe = @id_equipe ";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Comptage
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    prix = Convert.ToInt32(cmd.ExecuteScalar());
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return prix;
        }

        #endregion

        #region "RechercherLIdDuBesoin"

        /// <summary>
        /// RechercherLIdDuBesoin
        /// </summary>
        /// <param name="id_equipe"></param>
        public static int RechercherLIdDuBesoin(int id_equipe, int id_joueur)
        {
            // Returns the id of a need of this team linked to id_joueur; when several needs list
            // the player, ExecuteScalar keeps the first row returned, and when none does the
            // method returns 0.
            int id_besoin = 0;
            try
            {

                //Strings
                string req = " SELECT id FROM DYN_besoin_equipe" +
                             " WHERE id_equipe = @id_equipe" + 
                             " AND id IN (SELECT id_besoin FROM DYN_besoin_equipe_joueurs WHERE id_joueur=@id_joueur)";

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Recherche
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                    id_besoin = Convert.ToInt32(cmd.ExecuteScalar());
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    bdd.Item1.Close();
                }

            }
            catch (Exception e)
            {
                string methode = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod();
                Monitoring.Exception(e, methode);
            }

            return id_besoin;
        }

        #endregion

        #region "UpdateBesoin_ContratAccepte"

        /// <summary>
        /// UpdateBesoin_ContratAccepte
        /// </summary>
        /// <param name="id_equipe"></param>
        public static void UpdateBesoin_ContratAccepte(int id_joueur, int id_equipe = 0)
        {
            // Runs after a player signs: drops the signing team's matching need, detaches the
            // player from every other need, and resets needs left with no player to RECHERCHE. The
            // steps keep this order because the first two find needs through the join rows that
            // the last step deletes.
            try
            {

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Supprimer équipe équivalente au joueur signé
                if(id_equipe != 0)
                {
                    // With id_equipe 0, the default, this step is skipped and no need is deleted,
                    // only detached below; otherwise a need of that team listing the player is
                    // removed through SupprimerBesoinParId, together with its contracts and join
                    // rows.
                    using (SQLiteCommand cmd = new SQLiteCommand("" +
                                                                " SELECT * FROM DYN_besoin_equipe" +
                                                                " WHERE id_equipe = @id_equipe" +
                                                                " AND id IN (SELECT id_besoin FROM DYN_besoin_equipe_joueurs WHERE id_joueur=@id_joueur) "
                                                                , bdd.Item1))
                    {
                        cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                        cmd.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // Only the first matching need is deleted even if the team has
                                // several needs listing this player; the others are handled by the
                                // loop below.
                                SupprimerBesoinParId(new LibMETIER.Contrats.BesoinJoueurEquipe(reader).Id);
                            }
                            reader.Close();
                        }
                    }
                }

                //Retirer ce joueur des besoins et rendre vierges les besoins sans joueur
                using (SQLiteCommand cmd = new SQLiteCommand("" +
                                                                " SELECT * FROM DYN_besoin_equipe" +
                                                                " WHERE id IN (SELECT id_besoin FROM DYN_besoin_equipe_joueurs WHERE id_joueur=@id_joueur) "
                                                                , bdd.Item1))
                {
                    // A need deleted above no longer matches, since its join rows went with it.
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each need is rebuilt with its full player list so the loop can tell
                            // whether this player was the last one linked to it.
                            LibMETIER.Contrats.BesoinJoueurEquipe bje = new LibMETIER.Contrats.BesoinJoueurEquipe(reader);
                            using (SQLiteCommand cmd2 = new SQLiteCommand(" SELECT * FROM DYN_besoin_equipe_joueurs " +
                                                                          " WHERE id_besoin = " + bje.Id
                                                                          , bdd.Item1))
                            {
                                using (SQLiteDataReader reader2 = cmd2.ExecuteReader())
                                {
                                    while (reader2.Read())
                                    {
                                        bje.Joueurs.Add(Convert.ToInt32(reader2["id_joueur"]));
                                    }
                                    reader2.Close();
                                }
                            }
                            // List.Remove drops one occurrence; a need listing players 5 and 8
                            // keeps [8] after removing 5 and is not persisted here, its join row
                            // for 5 being deleted by the final step.
                            bje.Joueurs.Remove(id_joueur);
                            //Si besoin sans joueur
                            if (bje.Joueurs.Count == 0)
                            {
                                //rendre besoin vierge
                                bje.Phase = (byte)Enumerations.PhaseBesoinEquipe.RECHERCHE;
                                // AUCUN_PAYS replaces the stored nationalite so the need returns
                                // to RECHERCHE with no country set.
                                bje.Nationalite = (byte)Enumerations.PaysPourRecherche.AUCUN_PAYS;
                                // Persisting with an empty Joueurs list deletes the need's join
                                // rows and inserts none, and writes the phase change inside its
                                // own transaction.
                                PersistBesoinJoueurEquipe(bje);
                            }
                        }
                        reader.Close();
                    }
                }

                //Supprimer besoins correspondants au joueur
                using (SQLiteCommand cmd = new SQLiteCommand("" +
                                                                " DELETE FROM DYN_besoin_equipe_joueurs" +
                                                                " WHERE id_joueur=@id_joueur"
                                                                , bdd.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@id_joueur", System.Data.DbType.Int32) { Value = id_joueur });
                    // Removes the player's remaining join rows from all needs, including those
                    // that still have other players and were not persisted above.
                    cmd.ExecuteNonQuery();
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    // Write methods reset the shared connection through Connexion_Bdd instead of
                    // just closing it, again only when Item2 is set.
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "BesoinJoueurEquipe_DAO > " + MethodInfoHelper.GetCurrentMethod());
            }

        }

        #endregion

        #region "SupprimerBesoinParId"

        /// <summary>
        /// SupprimerBesoinParId
        /// </summary>
        /// <param name="id_besoin"></param>
        public static void SupprimerBesoinParId(int id_besoin)
        {
            // Deletes a need with everything tied to it: contracts whose id_besoin_associe points
            // to it, the need row, then its join rows. A need id of 17 yields WHERE id=17; a
            // missing id makes each DELETE affect no row.
            try
            {

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Suppression
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_contrat WHERE id_besoin_associe = " + id_besoin, bdd.Item1))
                {
                    // The three deletes run one after another with no transaction here, so an
                    // exception midway leaves the earlier deletes applied.
                    cmd.ExecuteNonQuery();
                }
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_besoin_equipe WHERE id=" + id_besoin, bdd.Item1))
                {
                    cmd.ExecuteNonQuery();
                }
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_besoin_equipe_joueurs WHERE id_besoin=" + id_besoin, bdd.Item1))
                {
                    cmd.ExecuteNonQuery();
                }


                //Fermeture connexion
                if (bdd.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "BesoinJoueurEquipe_DAO > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion

        #region "PersistBesoinJoueurEquipe"

        /// <summary>
        /// PersistBesoinJoueurEquipe
        /// </summary>
        public static void PersistBesoinJoueurEquipe(LibMETIER.Contrats.BesoinJoueurEquipe bje)
        {
            // Inserts the need when Id is 0 and updates it otherwise, then rewrites its player
            // links, all inside one transaction opened by Connexion_Bdd.CommencerTransaction and
            // closed by CommiterTransaction.
            try
            {

                //Strings
                string req = "";
                // Id 0 marks a need not yet stored; after the insert the generated id is written
                // back into bje.Id, so a second call on the same object updates instead of
                // inserting again.
                if (bje.Id == 0)
                {
                    req = "INSERT INTO DYN_besoin_equipe ( " +
                            " id_equipe, " +
                            " poste, " +
                            " status, " +
                            " prix, " +
                            " age, " +
                            " moyenne, " +
                            " moyenne_max, " +
                            " type, " +
                            " etranger, " +
                            " exception, " +
                            " phase, " +
                            " importance, " +
                            " nationalite " +
                            ")" +
                            "VALUES (" +
                            " @id_equipe, " +
                            " @poste, " +
                            " @status, " +
                            " @prix, " +
                            " @age, " +
                            " @moyenne, " +
                            " @moyenneMax, " +
                            " @type, " +
                            " @etranger, " +
                            " @exception, " +
                            " @phase, " +
                            " @importance, " +
                            " @nationalite " +
                            " )";
                }
                else
                {
                    // The UPDATE writes every column, so any field left unset on bje overwrites
                    // the stored value.
                    req = "UPDATE DYN_besoin_equipe " +
                            " SET " +
                            "  id_equipe = @id_equipe," +
                            "  poste = @poste," +
                            "  status = @status," +
                            "  prix = @prix," +
                            "  age =@age ," +
                            "  moyenne= @moyenne," +
                            "  moyenne_max= @moyenneMax," +
                            "  type= @type," +
                            "  etranger =@etranger ," +
                            "  phase = @phase," +
                            "  exception = @exception," +
                            "  importance = @importance ," +
                            "  nationalite = @nationalite " +
                            " WHERE " +
                            "  id = @id ";
                }

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();
                // If any command throws, CommiterTransaction is not reached and the exception is
                // only logged.
                SQLiteTransaction trans = Connexion_Bdd.CommencerTransaction();

                //Persist
                using (SQLiteCommand cmd = new SQLiteCommand(req, bdd.Item1))
                {
                    if(bje.Id == 0)
                    {
                        // A new need has no join rows yet, so the INSERT needs no prior cleanup.
                        cmd.CommandText = req;
                        cmd.Prepare();

                    }
                    else
                    {
                        //besoins joueurs
                        using (SQLiteCommand cmd2 = new SQLiteCommand("DELETE FROM DYN_besoin_equipe_joueurs " +
                                                                        "WHERE id_besoin = " + bje.Id, bdd.Item1))
                        {
                            // On update the existing join rows are deleted first, so the loop
                            // below replaces the player list instead of adding to it.
                            cmd2.ExecuteNonQuery();
                        }
                        cmd.CommandText = req;
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = bje.Id});
                    }
                    // Parameters are matched by name, so the order of these bindings does not have
                    // to follow the column order of the INSERT or the SET list.
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = bje.Id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@poste", System.Data.DbType.Byte) { Value = bje.Poste });
                    cmd.Parameters.Add(new SQLiteParameter("@status", System.Data.DbType.Byte) { Value = bje.Status });
                    cmd.Parameters.Add(new SQLiteParameter("@prix", System.Data.DbType.Int32) { Value = bje.Prix });
                    cmd.Parameters.Add(new SQLiteParameter("@age", System.Data.DbType.Byte) { Value = bje.Age });
                    // Averages are rounded to three decimals before storage, so 12.34567 is saved
                    // as 12.346.
                    cmd.Parameters.Add(new SQLiteParameter("@moyenne", System.Data.DbType.Double) { Value = Math.Round(bje.Moyenne,3) });
                    cmd.Parameters.Add(new SQLiteParameter("@moyenneMax", System.Data.DbType.Double) { Value = Math.Round(bje.MoyenneMax, 3) });
                    cmd.Parameters.Add(new SQLiteParameter("@type", System.Data.DbType.Byte) { Value = bje.Type });
                    cmd.Parameters.Add(new SQLiteParameter("@exception", System.Data.DbType.Byte) { Value = bje.Exception });
                    cmd.Parameters.Add(new SQLiteParameter("@etranger", System.Data.DbType.Byte) { Value = bje.Etranger });
                    cmd.Parameters.Add(new SQLiteParameter("@phase", System.Data.DbType.Byte) { Value = bje.Phase });
                    cmd.Parameters.Add(new SQLiteParameter("@importance", System.Data.DbType.Byte) { Value = bje.Importance });
                    cmd.Parameters.Add(new SQLiteParameter("@nationalite", System.Data.DbType.Byte) { Value = bje.Nationalite });
                    cmd.ExecuteNonQuery();

                    //Recupération id
                    if (bje.Id == 0)
                    {
                        // last_insert_rowid returns the rowid of the INSERT just run on this
                        // connection; it is read before the join inserts so that they reference
                        // the new need.
                        using (SQLiteCommand cmd2 = new SQLiteCommand("select last_insert_rowid()", bdd.Item1))
                            bje.Id = Convert.ToInt32(cmd2.ExecuteScalar());
                    }

                }

                //Insert besoins joueurs
                for(int i=0;i<bje.Joueurs.Count;i++)
                {
                    // Each entry of Joueurs becomes one row in list order, so Joueurs [5, 8] on
                    // need 3 writes (3, 5) and (3, 8).
                    using (SQLiteCommand cmd3 = new SQLiteCommand("INSERT INTO DYN_besoin_equipe_joueurs (id_besoin, id_joueur) " +
                                                                    "VALUES(" + bje.Id + ", "+ bje.Joueurs[i] + ")", bdd.Item1))
                    {
                        cmd3.ExecuteNonQuery();
                    }
                }

                // Committing after the join inserts makes the need row and its player links take
                // effect together.
                Connexion_Bdd.CommiterTransaction(trans);

                //Fermeture connexion
                if (bdd.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "BesoinJoueurEquipe_DAO > " + MethodInfoHelper.GetCurrentMethod());
            }

        }

        #endregion

        #region "DeleteBesoinEquipe"

        /// <summary>
        /// DeleteBesoinEquipe
        /// </summary>
        public static void DeleteBesoinEquipe(int id_equipe)
        {
            // Deletes the team's needs still in RECHERCHE or ANALYSE, together with their
            // contracts and join rows; needs in other phases, such as EN_ATTENTE_REPONSE, are
            // kept.
            try
            {

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Select
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id " +
                                                             "FROM DYN_besoin_equipe " +
                                                             "WHERE id_equipe= @id_equipe " +
                                                             " AND (phase = @phase1 OR phase = @phase2 )"
                    , bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@phase1", System.Data.DbType.Byte) { Value = (byte)Enumerations.PhaseBesoinEquipe.RECHERCHE });
                    cmd.Parameters.Add(new SQLiteParameter("@phase2", System.Data.DbType.Byte) { Value = (byte)Enumerations.PhaseBesoinEquipe.ANALYSE });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // Ids are gathered into a comma-separated list, so ids 3, 7 and 12 become
                        // 3,7,12 for the IN clauses below.
                        System.Text.StringBuilder req_parts = new System.Text.StringBuilder();
                        int cpt = 0;
                        while (reader.Read())
                        {
                            // The comma is written before every id except the first, which leaves
                            // no trailing separator.
                            if (cpt > 0)
                            {
                                req_parts.Append(",");
                            }
                            req_parts.Append(Convert.ToInt32(reader["id"]));
                            cpt++;
                        }
                        reader.Close();

                        // With no matching need cpt stays 0 and no DELETE is issued, so no empty
                        // IN list is sent.
                        if(cpt > 0)
                        {
                            string finalReq = req_parts.ToString();
                            // The id_besoin_associe > 0 condition leaves contracts without an
                            // associated need untouched.
                            using (SQLiteCommand cmd1 = new SQLiteCommand("DELETE FROM DYN_contrat WHERE id_besoin_associe > 0 AND id_besoin_associe IN (" + finalReq + ")", bdd.Item1))
                            {
                                cmd1.ExecuteNonQuery();
                            }
                            using (SQLiteCommand cmd2 = new SQLiteCommand("DELETE FROM DYN_besoin_equipe WHERE id IN " +
                                                                    " (" + finalReq + ")", bdd.Item1))
                            {
                                cmd2.ExecuteNonQuery();
                            }
                            using (SQLiteCommand cmd3 = new SQLiteCommand("DELETE FROM DYN_besoin_equipe_joueurs WHERE id_besoin IN " +
                                                                    " (" + finalReq + ")", bdd.Item1))
                            {
                                cmd3.ExecuteNonQuery();
                            }
                        }
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "BesoinJoueurEquipe_DAO > " + MethodInfoHelper.GetCurrentMethod());
            }

        }

        #endregion

        #region "UpdateBesoinEquipeTrade"

        /// <summary>
        /// UpdateBesoinEquipeTrade
        /// </summary>
        public static void UpdateBesoinEquipeTrade(LibMETIER.Competitions.MELTANIA.Trade_MELTANIA trade, bool a_reussi)
        {
            // Settles a need after a MELTANIA trade attempt: success deletes it with its join
            // rows, failure detaches its players and returns it to RECHERCHE with no country set.
            try
            {

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Si le trade a réussi, tout effacer
                if (a_reussi)
                {
                    //Suppression
                    using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_besoin_equipe WHERE id = @id; DELETE FROM DYN_besoin_equipe_joueurs WHERE id_besoin=@id;", bdd.Item1))
                    {
                        // Both statements share the @id parameter, so one binding deletes the need
                        // row and its join rows.
                        cmd.Prepare();
                        cmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = trade.IdBesoin });
                        cmd.ExecuteNonQuery();
                    }
                }
                else
                {
                    //Update Status
                    using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_besoin_equipe " +
                                                                 " SET " +
                                                                 "  phase = @phase, " +
                                                                 "  nationalite = @nation " +
                                                                 " WHERE " +
                                                                 "  id = @id "
                        , bdd.Item1))
                    {
                        cmd.Prepare();
                        // Setting RECHERCHE makes the need visible again to
                        // RechercherAllBesoinEquipeEnRecherche and
                        // RechercherToutesLesEquipesEnRechercheDeJoueurs.
                        cmd.Parameters.Add(new SQLiteParameter("@phase", System.Data.DbType.Byte) { Value = (byte)Enumerations.PhaseBesoinEquipe.RECHERCHE });
                        cmd.Parameters.Add(new SQLiteParameter("@nation", System.Data.DbType.Byte) { Value = (byte)Enumerations.PaysPourRecherche.AUCUN_PAYS });
                        cmd.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = trade.IdBesoin });

                        // The join rows are deleted before the UPDATE runs, even though the UPDATE
                        // command was created first.
                        using (SQLiteCommand cmd1 = new SQLiteCommand("DELETE FROM DYN_besoin_equipe_joueurs " +
                                                                      " WHERE id_besoin =  " + trade.IdBesoin
                            , bdd.Item1))
                        {
                            cmd1.ExecuteNonQuery();
                        }
                        cmd.ExecuteNonQuery();
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "BesoinJoueurEquipe_DAO > " + MethodInfoHelper.GetCurrentMethod());
            }

        }

        #endregion

        #region "DeleteBesoinEquipe"

        /// <summary>
        /// DeleteBesoinEquipe
        /// </summary>
        public static void DeleteBesoinEquipe(int id_equipe, byte phase)
        {
            // Overload for a single phase chosen by the caller; unlike the RECHERCHE and ANALYSE
            // version it removes only the need rows and their join rows, leaving DYN_contrat as it
            // is.
            try
            {

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Select
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id " +
                                                             "FROM DYN_besoin_equipe " +
                                                             "WHERE id_equipe= @id_equipe " +
                                                             " AND phase = @phase1"
                    , bdd.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    cmd.Parameters.Add(new SQLiteParameter("@phase1", System.Data.DbType.Byte) { Value = phase });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // Same id-list building as the other overload: matching ids 4 and 9 give
                        // 4,9.
                        System.Text.StringBuilder req_parts = new System.Text.StringBuilder();
                        int cpt = 0;
                        while (reader.Read())
                        {
                            if (cpt > 0)
                            {
                                req_parts.Append(",");
                            }
                            req_parts.Append(Convert.ToInt32(reader["id"]));
                            cpt++;
                        }
                        reader.Close();

                        //Suppression
                        if (cpt > 0)
                        {
                            string finalReq = req_parts.ToString();
                            using (SQLiteCommand cmd2 = new SQLiteCommand("DELETE FROM DYN_besoin_equipe WHERE id IN ("+finalReq+")" , bdd.Item1))
                            {
                                cmd2.ExecuteNonQuery();
                            }
                            using (SQLiteCommand cmd3 = new SQLiteCommand("DELETE FROM DYN_besoin_equipe_joueurs WHERE id_besoin IN (" + finalReq + ")", bdd.Item1))
                            {
                                cmd3.ExecuteNonQuery();
                            }
                        }
                    }
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "BesoinJoueurEquipe_DAO > " + MethodInfoHelper.GetCurrentMethod());
            }

        }

        #endregion

        #region "ViderTable"

        /// <summary>
        /// ViderTable
        /// </summary>
        public static void ViderTable()
        {
            // Empties both need tables in one command, leaving DYN_contrat untouched; every need
            // and every player link is lost.
            try
            {

                //Ouverture connexion
                DatabaseInfos bdd = Connexion_Bdd.getCurrentSQLiteConnection();

                //Vider
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DYN_besoin_equipe; DELETE FROM DYN_besoin_equipe_joueurs;", bdd.Item1))
                {
                    cmd.ExecuteNonQuery();
                }

                //Fermeture connexion
                if (bdd.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "BesoinJoueurEquipe_DAO > " + MethodInfoHelper.GetCurrentMethod());
            }

        }

        #endregion

        #region "Méthodes privées"

        /// <summary>
        /// Turns a position code into a condition that the matching aptitude column equals 100, so
        /// MENEUR gives " AND  j.aptitude_meneur = 100"; code 0 returns an empty string and no
        /// position condition.
        /// </summary>
        private static string TradPoste(byte poste)
        {
            if(poste > 0)
            {
                string filtrePoste = " AND ";
                switch (poste)
                {
                    case (byte)Enumerations.PosteBesoinEquipe.MENEUR:
                        filtrePoste += " j.aptitude_meneur = " + (byte)100;
                        break;
                    case (byte)Enumerations.PosteBesoinEquipe.ARRIERE:
                        filtrePoste += " j.aptitude_arriere = " + (byte)100;
                        break;
                    case (byte)Enumerations.PosteBesoinEquipe.AILIER:
                        filtrePoste += " j.aptitude_ailier = " + (byte)100;
                        break;
                    case (byte)Enumerations.PosteBesoinEquipe.INTERIEUR:
                        filtrePoste += " j.aptitude_interieur = " + (byte)100;
                        break;
                    case (byte)Enumerations.PosteBesoinEquipe.PIVOT:
                        filtrePoste += " j.aptitude_pivot = " + (byte)100;
                        break;
                }
                return filtrePoste;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Counterpart of TradPoste for trade offers: excludes players whose aptitude for the given
        /// position is 100, and returns an empty string for TOUT_TERRAIN.
        /// </summary>
        private static string TradPosteNonRecherche(byte poste,bool deuxJoueur)
        {
            if (poste == (byte)Enumerations.PosteBesoinEquipe.TOUT_TERRAIN)
            {
                return string.Empty;
            }
            string filtrePoste = " AND ";
            // The alias follows the caller's query: j1 for pair searches, j for single searches,
            // so AILIER with deuxJoueur true gives " AND  j1.aptitude_ailier != 100".
            string update = deuxJoueur ? " j1." : " j.";
            switch (poste)
            {
                case (byte)Enumerations.PosteBesoinEquipe.MENEUR:
                    filtrePoste += update+"aptitude_meneur != " + (byte)100;
                    break;
                case (byte)Enumerations.PosteBesoinEquipe.ARRIERE:
                    filtrePoste += update + "aptitude_arriere != " + (byte)100;
                    break;
                case (byte)Enumerations.PosteBesoinEquipe.AILIER:
                    filtrePoste += update + "aptitude_ailier != " + (byte)100;
                    break;
                case (byte)Enumerations.PosteBesoinEquipe.INTERIEUR:
                    filtrePoste += update + "aptitude_interieur != " + (byte)100;
                    break;
                case (byte)Enumerations.PosteBesoinEquipe.PIVOT:
                    filtrePoste += update + "aptitude_pivot != " + (byte)100;
                    break;
            }
            return filtrePoste;
        }

        /// <summary>
        /// Maps the need's age class to a bound on j.age: JEUNE up to 23, CONFIRME above 23 and
        /// below 34, EXPERIMENTE 34 and over.
        /// </summary>
        private static string TradAge(byte age)
        {
            string filtreAge = " AND ";
            switch (age)
            {
                case (byte)Enumerations.AgeBesoinEquipe.NULL:
                    // NULL replaces the leading AND with a single space, so the query gets no age
                    // condition.
                    filtreAge = " ";
                    break;
                case (byte)Enumerations.AgeBesoinEquipe.JEUNE:
                    filtreAge += " j.age <= 23 ";
                    break;
                case (byte)Enumerations.AgeBesoinEquipe.CONFIRME:
                    filtreAge += " (j.age > 23 AND j.age < 34) ";
                    break;
                case (byte)Enumerations.AgeBesoinEquipe.EXPERIMENTE:
                    filtreAge += " j.age >= 34 ";
                    break;
            }
            return filtreAge;
        }

        /// <summary>
        /// The unaliased joueur_id and age columns resolve against DYN_joueur as j in
        /// RechercheJoueurJeuneBesoin, the method that calls this helper.
        /// </summary>
        private static string TradAgeJeune(LibMETIER.Competitions.Competition competition,int age_max,int age_min)
        {
            string filtreAge = " AND ";

            //Si competition à un cursus
            if (competition.Regles.AUnCursus)

            {
                // competition.Id is concatenated as digits; a competition with id 5 gives
                // joueur_id NOT IN (SELECT id_joueur FROM DYN_joueur_cursus WHERE
                // id_competition=5).
                filtreAge += "joueur_id NOT IN (SELECT id_joueur FROM DYN_joueur_cursus WHERE id_competition=" + competition.Id + ") ";
            }

            // Sinon prendre age en compte
            else
            {
                // age_min 16 and age_max 19 give age>=16 AND age <= 19, both ends inclusive.
                filtreAge += "age>=" + age_min + " AND age <= " + age_max + " ";
            }

            return filtreAge;
        }

        /// <summary>
        /// Builds the nationality condition from the need's etranger code, checking both
        /// j.nationalite and j.nationalite_bis where a country applies.
        /// </summary>
        private static string TradEtranger(byte etranger, int id_equipe, List<int> listPays, bool second_passage, LibMETIER.Contrats.BesoinJoueurEquipe besoin)
        {
            string filtreEtranger = " AND ";
            switch (etranger)
            {
                //France
                case (byte)Enumerations.EtrangerBesoinEquipe.FRANCE:
                    // Builds an IN list from listPays: for [4, 9] the loop gives "( 4 ,9 ," and
                    // the Substring drops the last comma, leaving "( 4 ,9  )"; an empty listPays
                    // leaves "( )".
                    string req = "( ";
                    for (int i = 0; i < listPays.Count; i++)
                    {
                        req += listPays[i] + " ,";
                    }
                    req = req.Substring(0, req.Length - 1) + " )";
                    // A player matches through either the main or the second nationality.
                    filtreEtranger += " ( j.nationalite IN " + req + " OR j.nationalite_bis IN " + req + " ) ";
                    break;

                //Etrangers
                case (byte)Enumerations.EtrangerBesoinEquipe.ETRANGER:
                    int nationaliteFrancaise2 = (int)Enumerations.Pays.FRANCE;
                    // Both nationalities have to differ from FRANCE, so a player holding FRANCE as
                    // either one is excluded.
                    filtreEtranger += " j.nationalite <> " + nationaliteFrancaise2 + " AND j.nationalite_bis <> " + nationaliteFrancaise2 + " ";
                    break;
                //Francophones
                case (byte)Enumerations.EtrangerBesoinEquipe.FRANCOPHONE:
                    int nationaliteFrancaise = (int)Enumerations.Pays.FRANCE;
                    // Either nationality equal to FRANCE is enough to match.
                    filtreEtranger += " ( j.nationalite = " + nationaliteFrancaise + " OR j.nationalite_bis = " + nationaliteFrancaise + " ) ";
                    break;

                // PSL
                case (byte)Enumerations.EtrangerBesoinEquipe.PSG:
                    // This code adds no nationality condition; the single space keeps the
                    // concatenated query valid.
                    filtreEtranger = " ";
                    break;

                // Joueur non elite
                case (byte)Enumerations.EtrangerBesoinEquipe.STRATEGIQUE:
                    //au premier passage ou pour un gros besoin, ne prendre que les jeunes ayant un cursus
                    if(!second_passage || besoin.Moyenne > 10)
                    {
                        // This condition keeps only players whose cursus row for @idCompetition
                        // shows at least one completed year. Each search binds @idCompetition.
                        filtreEtranger += " (SELECT IFNULL(annees_effectuees,0) FROM DYN_joueur_cursus WHERE id_joueur=j.joueur_id AND id_competition=@idCompetition) > 0   ";
                    }
                    else
                    {
                        // The second pass of a need with Moyenne 10 or below drops the cursus
                        // condition, so Moyenne 8 searches without it on that pass while Moyenne
                        // 12 keeps it on both passes.
                        filtreEtranger = "";
                    }
                    break;
                
            }
            return filtreEtranger;
        }

        private static string TradPrix(double valeur, double moyenne, bool second)
        {
            string filtrePrix = "";
            if(moyenne == 0 & second)
            {
                filtrePrix = " AND j.joueur_valeur <= @valeur ";
            }
            else if(moyenne == 0)
            {
                filtrePrix = " AND j.joueur_valeur >= @valeur1 AND j.joueur_valeur <= @valeur2 ";
            }
            return filtrePrix;
        }

        private static string TradPrixTrade(double prix)
        {
            string filtrePrix = "";
            if (prix != 0)
            {
                filtrePrix = " AND j.joueur_valeur >= @valeur1 AND j.joueur_valeur <= @valeur2 ";
            }
            return filtrePrix;
        }

        /// <summary>
        /// Average condition for the professional searches: both bounds on the first pass, only the
        /// ceiling on the second; Moyenne 0 gives an empty string so the price condition takes
        /// over.
        /// </summary>
        private static string TradMoyenne(double moyenne, bool second)
        {
            string filtreMoyenne = string.Empty;

            if (moyenne != 0 && !second)
            {
                filtreMoyenne = " AND j.moyenne >= @moyenneInf " +
                        " AND j.moyenne <= @moyenneSup " ;
            }
            else if(moyenne != 0 && second)
            {
                filtreMoyenne = " AND j.moyenne <= @moyenneSup " ;
            }

            return filtreMoyenne;
        }

        /// <summary>
        /// MELTANIA average condition: on the first pass the floor applies and STARTER with
        /// MoyenneMax adds the ceiling; on the second pass only the floor applies; Moyenne 0
        /// returns an empty string.
        /// </summary>
        private static string TradMoyenneMELTANIA(LibMETIER.Contrats.BesoinJoueurEquipe bje, bool second)
        {
            string filtreMoyenne = string.Empty;

            if (bje.Moyenne != 0 && !second)
            {
                switch (bje.Importance)
                {
                    case (byte)Enumerations.ImportanceBesoinJoueurEquipe.STARTER_TOP:
                        filtreMoyenne = " AND j.moyenne >= @moyenneInf ";
                        break;
                    case (byte)Enumerations.ImportanceBesoinJoueurEquipe.STARTER:
                        if (bje.MoyenneMax != 0)
                        {
                            filtreMoyenne = " AND j.moyenne >= @moyenneInf AND j.moyenne <= @moyenneSup ";
                        }
                        else
                        {
                            filtreMoyenne = " AND j.moyenne >= @moyenneInf ";
                        }
                        break;
                    case (byte)Enumerations.ImportanceBesoinJoueurEquipe.REMPLACANT:
                    default:
                        filtreMoyenne = " AND j.moyenne >= @moyenneInf ";
                        break;
                }
            }
            else if (bje.Moyenne != 0 && second)
            {
                filtreMoyenne = " AND j.moyenne >= @moyenneInf ";
            }

            return filtreMoyenne;
        }

        private static string TradMoyenne(double moyenne_min, double moyenne_max)
        {
            string filtreMoyenne = " AND j.moyenne >= @moyenneInf " +
                        " AND j.moyenne <= @moyenneSup ";
            return filtreMoyenne;
        }

        private static string TradOrderByLimit(bool second)
        {
            string end = "";
            if (!second)
            {
                // Random order means repeated first-pass searches for the same need can propose
                // different players.
                end += " ORDER BY RANDOM () LIMIT 10 ";
            }
            else
            {
                end += " ORDER BY moyenne DESC LIMIT 10";
            }
            return end;
        }

        private static string TradOrderByLimitMELTANIA(bool second)
        {
            string end = "";
            end += " ORDER BY moyenne DESC LIMIT 10";
            return end;
        }

        /// <summary>
        /// On the first pass SQLite reads LIMIT a,b as skip a rows then take b, so bje.Prix acts as
        /// an offset: Prix 20 returns the players ranked 21st to 30th by average.
        /// </summary>
        private static string TradOrderByLimitJeune(LibMETIER.Contrats.BesoinJoueurEquipe bje,bool second)
        {
            string end = "";
            if (second)
            {
                end += " ORDER BY RANDOM () LIMIT 10 ";
            }
            else
            {
                end += " ORDER BY moyenne DESC LIMIT " + bje.Prix + ",10";
            }
            return end;
        }

        /// <summary>
        /// Excludes players already proposed to this team through a waiting need; for ids [5, 8]
        /// the loop gives " AND j.joueur_id NOT IN ( 5 ,8 ," and the Substring drops the final
        /// comma before the closing parenthesis is added.
        /// </summary>
        private static string TradJoueurEnCours(int id_equipe)
        {
            string filtreEnCours = "";

            // Ajout des joueurs en cours de proposition du besoin
            List<int> listJoueurInclus = RechercheJoueurEnCoursDeProposition(id_equipe);
            // With no waiting player the fragment stays empty, so the query gets no NOT IN
            // condition at all.
            if (listJoueurInclus.Count > 0)
            {
                filtreEnCours = " AND j.joueur_id NOT IN ( ";
                for (int i = 0; i < listJoueurInclus.Count; i++)
                {
                    filtreEnCours += listJoueurInclus[i] + " ,";
                }
                filtreEnCours = filtreEnCours.Substring(0, filtreEnCours.Length - 1) + " )";
            }

            return filtreEnCours;
        }
        #endregion
    }
}
