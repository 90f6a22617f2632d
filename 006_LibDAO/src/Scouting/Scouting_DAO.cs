/*
 * Reads and writes scouting data in a SQLite database: observation reports per player with their
 * item rows, scouting assignments on a player with a start/end window, and scouting operations on
 * a country that carry search criteria. Each method that touches the database asks Connexion_Bdd
 * for the current connection and runs its commands on it. Most of these methods close that
 * connection afterwards only when the second element of the returned pair is true. All of them
 * catch any exception, pass it to Monitoring.Exception, and return what they had built so far
 * (null, an empty or partial collection, 0 or false). Dates are stored as integers from
 * DateMetier.RechercherNombreSecondesDansLaDate. RechercherListeJoueursScoutes combines level
 * floors from competitions, a six-slot quota from the scout's renown and up to six filtered player
 * queries, each of which excludes ids already picked.
 */
using LibBDD;
using LibCONSTANTES;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Dates;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Geographie;
using LibMETIER.Scouting;
using LibMETIER.Scouting.Items;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace LibDAO.Scouting
{
    /// <summary>
    /// Static data-access class with no instance state; every member is static and works on the
    /// shared connection returned by Connexion_Bdd.
    /// </summary>
    public class Scouting_DAO
    {
        /// <summary>
        /// Prefix joined to the method name with " &gt; " to form the label passed to
        /// Monitoring.Exception in each catch block.
        /// </summary>
        private const string nomClasse = "Scouting_DAO";

        /// <summary>
        /// Recherche le rapport de scouting d'un joueur.
        /// </summary>
        /// <param name="idJoueur"></param>
        /// <returns></returns>
        public static RapportScouting RechercherLeRapportDunJoueur(int idJoueur)
        {
            // Stays null when no row matches or the query throws, so callers must test for null
            // before use.
            RapportScouting rapport = null;
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                // Filters on the player only; if several rows share this joueur_id, only the first
                // row the reader yields is used, and the query sets no order.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_rapport_observer  WHERE joueur_id = " + idJoueur, dataBase.Item1))
                {
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // The report is built from the row before its items are loaded,
                            // because ChargerLesItemsDuRapport selects items by rapport.Id.
                            rapport = new RapportScouting(reader);
                            // Appends the item rows of this report to rapport.Items with a second
                            // query on the same connection.
                            ChargerLesItemsDuRapport(rapport);
                        }
                        reader.Close();
                    }
                }
                // The connection is closed only when Item2 of the pair from Connexion_Bdd is true;
                // otherwise it is left open for the next call to reuse.
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                // On any failure the method still returns, with rapport null or partly built, and
                // the exception only reaches Monitoring.Exception.
                string methodeNom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeRapportDunJoueur").ToString();
                Monitoring.Exception(exc, methodeNom);
            }
            return rapport;
        }

        /// <summary>
        /// Same lookup narrowed to one team: when the stored report's equipe_id differs from
        /// idEquipe the result is null. PersisterUnRapportDObservation rewrites equipe_id on each
        /// save, so a report is found only under the team it was last saved with.
        /// </summary>
        public static RapportScouting RechercherLeRapportDunJoueur(int idJoueur, int idEquipe)
        {
            RapportScouting rapport = null;
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                // Both ids are int parameters, so the concatenated filter can only hold numbers.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_rapport_observer  WHERE joueur_id = " + idJoueur + " AND equipe_id = " + idEquipe, dataBase.Item1))
                {
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            rapport = new RapportScouting(reader);
                            ChargerLesItemsDuRapport(rapport);
                        }
                        reader.Close();
                    }
                }
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                string methodeNom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeRapportDunJoueur").ToString();
                Monitoring.Exception(exc, methodeNom);
            }
            return rapport;
        }

        /// <summary>
        /// Recherche tous les rapports
        /// </summary>
        /// <returns></returns>
        public static Dictionary<int, RapportScouting> RechercherTousLesRapportsParJoueur()
        {
            // Keyed by player id, with at most one report per player; an empty table gives an
            // empty dictionary, not null.
            Dictionary<int, RapportScouting> dictionnaire = new Dictionary<int, RapportScouting>();
            try
            {
                // Loads every report and every item in two full-table reads instead of one item
                // query per report, so the cost stays at two queries whatever the number of
                // reports.
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                // Items grouped by the id of the report they belong to, filled before any report
                // is read so the second pass can attach them by lookup.
                Dictionary<int, List<ItemScouting>> dictionnaireItems = new Dictionary<int, List<ItemScouting>>();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_rapport_observer_items ", dataBase.Item1))
                using (SQLiteDataReader reader = commande.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ItemScouting item = ItemScouting.GetItemScoutingFromType(reader);
                        // Grouping example: items with IdRapport 4, 9, 4 give {4: [first, third],
                        // 9: [second]}, with each list keeping row order.
                        if (dictionnaireItems.ContainsKey(item.IdRapport))
                        {
                            dictionnaireItems[item.IdRapport].Add(item);
                        }
                        else
                        {
                            dictionnaireItems.Add(item.IdRapport, new List<ItemScouting>() { item });
                        }
                    }
                }

                // Second pass over all report rows; a report whose id has no entry in
                // dictionnaireItems gets no items added.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_rapport_observer ", dataBase.Item1))
                {
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            RapportScouting rapport = new RapportScouting(reader);
                            if (dictionnaireItems.ContainsKey(rapport.Id))
                            {
                                foreach (ItemScouting item in dictionnaireItems[rapport.Id])
                                {
                                    rapport.Items.Add(item);
                                }
                            }
                            // When two report rows have the same player, the one read later
                            // replaces the earlier one: rows with ids 3 then 9 for player 7 leave
                            // report 9 under key 7.
                            if (dictionnaire.ContainsKey(rapport.IdJoueur))
                            {
                                dictionnaire[rapport.IdJoueur] = rapport;
                            }
                            else
                            {
                                dictionnaire.Add(rapport.IdJoueur, rapport);
                            }
                        }
                        reader.Dispose();
                    }
                }
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                string methodeNom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesRapportsParJoueur").ToString();
                Monitoring.Exception(exc, methodeNom);
            }
            return dictionnaire;
        }

        /// <summary>
        /// Recherche tous les rapports d'observations de joueurs en cours par rapport à un scout.
        /// </summary>
        /// <param name="idScout"></param>
        /// <returns></returns>
        public static List<ScoutingJoueur> RechercherTousLesRapportsEnCoursPourUnScout(int id_scout, DateTime date_actuelle)
        {
            // Returns the assignments of this scout whose window contains date_actuelle; an empty
            // list when none match or the query fails.
            List<ScoutingJoueur> listeRapports = new List<ScoutingJoueur>();
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand(
                    "SELECT * FROM DYN_rapport_joueur WHERE scout_id = " + id_scout + " AND DYN_rapport_joueur.date_fin>=@date_fin AND DYN_rapport_joueur.date_debut<=@date_debut", dataBase.Item1))
                {
                    commande.Prepare();
                    // Both parameters get the same converted value of date_actuelle; they are
                    // named separately only because the SQL uses two placeholders.
                    commande.Parameters.Add(new SQLiteParameter("@date_fin", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date_actuelle) });
                    commande.Parameters.Add(new SQLiteParameter("@date_debut", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date_actuelle) });
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each ScoutingJoueur is built from the current reader row.
                            listeRapports.Add(new ScoutingJoueur(reader));
                        }
                        reader.Close();
                    }
                }

                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                string methodeNom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesRapportsEnCoursPourUnScout").ToString();
                Monitoring.Exception(exc, methodeNom);
            }
            return listeRapports;
        }

        /// <summary>
        /// Recherche tous les rapports d'observations de joueurs en cours par rapport à un joueur.
        /// </summary>
        /// <param name="idJoueur"></param>
        /// <returns></returns>
        public static List<ScoutingJoueur> RechercherTousLesRapportsEnCoursPourUnJoueur(int id_joueur, DateTime date_actuelle)
        {
            // Same inclusive window test as for a scout, applied to one player, so several scouts
            // can have concurrent assignments on that player.
            List<ScoutingJoueur> listeRapports = new List<ScoutingJoueur>();
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand(
                    "SELECT * FROM DYN_rapport_joueur WHERE joueur_id = " + id_joueur + " AND DYN_rapport_joueur.date_fin>=@date_fin AND DYN_rapport_joueur.date_debut<=@date_debut", dataBase.Item1))
                {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@date_fin", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date_actuelle) });
                    commande.Parameters.Add(new SQLiteParameter("@date_debut", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date_actuelle) });
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listeRapports.Add(new ScoutingJoueur(reader));
                        }
                        reader.Close();
                    }
                }

                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                string methodeNom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesRapportsEnCoursPourUnJoueur").ToString();
                Monitoring.Exception(exc, methodeNom);
            }
            return listeRapports;
        }

        /// <summary>
        /// Recherche le nombre de rapports en cours pour un scout.
        /// </summary>
        /// <param name="id_scout"></param>
        /// <returns></returns>
        public static int RechercherLeNombreDeRapportsEnCoursPourUnScout(int id_scout, DateTime dateActuelle)
        {
            // Counts differently from the list methods: only date_fin must be strictly after
            // dateActuelle and date_debut is not tested. With now = 1000, a row 1100–1500 not yet
            // started is counted and a row ending at exactly 1000 is not.
            int nombreRapport = 0;
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand(
                    "SELECT COUNT(*) FROM DYN_rapport_joueur WHERE scout_id = " + id_scout + " AND date_fin > @date", dataBase.Item1))
                {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateActuelle) });
                    // COUNT(*) always yields one row, so the scalar is a number even when nothing
                    // matches, giving 0.
                    nombreRapport = Convert.ToInt32(commande.ExecuteScalar());
                }

                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                string methodeNom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeRapportsEnCoursPourUnScout").ToString();
                Monitoring.Exception(exc, methodeNom);
            }
            return nombreRapport;
        }

        /// <summary>
        /// Gathers the distinct country ids from every country operation of the given scouts,
        /// finished or not since is_fini is not tested, then resolves them to Pays objects through
        /// Pays_DAO. An empty idScouts list sends an empty id list to Pays_DAO.
        /// </summary>
        public static List<Pays> RechercherPaysScoutesParDesScouts(List<int> idScouts)
        {
            // Ids stay unique and keep first-seen order: scout 1 giving countries 4 and 2 and
            // scout 2 giving 2 and 5 yield [4, 2, 5].
            List<int> listePaysScoutes = new List<int>();
            List<Pays> listePays = new List<Pays>();
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                // One query per scout on the same connection; a scout with no operations adds
                // nothing.
                foreach (int id_scout in idScouts)
                {
                    using (SQLiteCommand commande = new SQLiteCommand("SELECT pays_id FROM DYN_rapport_pays WHERE scout_id = " + id_scout, dataBase.Item1))
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            int id = Convert.ToInt32(reader["pays_id"]);
                            if (!listePaysScoutes.Contains(id))
                            {
                                listePaysScoutes.Add(id);
                            }
                        }
                        reader.Close();
                    }
                }
                // Runs only after all scouts are read; if a scout query throws, this call is
                // skipped and the empty list created at the start is returned.
                listePays = LibDAO.Geographie.Pays_DAO.RechercherDesPaysParId(listePaysScoutes);
            }
            catch (Exception exc)
            {
                // The helper's result is joined by string concatenation, which calls its ToString
                // implicitly, giving the same label format as the other methods.
                string methodeNom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherPaysScoutesParDesScouts");
                Monitoring.Exception(exc, methodeNom);
            }
            return listePays;
        }

        /// <summary>
        /// Returns every report by this scout that was saved with one of the listed countries, in
        /// listePays order, each with its items loaded; an empty listePays gives an empty list.
        /// </summary>
        public static List<RapportScouting> RechercherTousLesRapportsLiesADesPaysPourUnScout(int idScout, List<int> listePays)
        {
            List<RapportScouting> listeRapports = new List<RapportScouting>();
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();

                foreach (int id_pays in listePays)
                {
                    // One query per country; a country listed twice returns its reports twice.
                    using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_rapport_observer WHERE scout_id = " + idScout + " AND pays_id = " + id_pays, dataBase.Item1))
                    {
                        using (SQLiteDataReader reader = commande.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                RapportScouting rs = new RapportScouting(reader);
                                // Items are loaded per report with one extra query each, so n
                                // reports cost n + 1 queries per country.
                                ChargerLesItemsDuRapport(rs);
                                listeRapports.Add(rs);
                            }
                            reader.Close();
                        }
                    }
                }

                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                string methodeNom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesRapportsLiesADesPaysPourUnScout").ToString();
                Monitoring.Exception(exc, methodeNom);
            }
            return listeRapports;
        }

        /// <summary>
        /// Appends the item rows of the report to rapport.Items without clearing it first, so
        /// calling it twice on one report adds each item twice; errors are only passed to
        /// Monitoring.Exception.
        /// </summary>
        private static void ChargerLesItemsDuRapport(RapportScouting rapport)
        {
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand commande = new SQLiteCommand(
                    "SELECT * FROM DYN_rapport_observer_items WHERE id_rapport = " + rapport.Id, dataBase.Item1))
                {
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // GetItemScoutingFromType builds the item from the current row; items
                            // are added in the order the reader returns them.
                            rapport.Items.Add(ItemScouting.GetItemScoutingFromType(reader));
                        }
                        reader.Close();
                    }
                }

                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                string methodeNom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChargerLesItemsDuRapport").ToString();
                Monitoring.Exception(exc, methodeNom);
            }
        }

        /// <summary>
        /// Recherche le nombre de rapports fait sur un joueur.
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <returns></returns>
        public static int RechercherLeNombreDeRapportsFaitsSurUnJoueur(int id_joueur)
        {
            // Reads the nb column of the player's report, which PersisterUnRapportDObservation
            // increments on each update of that report.
            int nombreRapport = 0;
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT nb FROM DYN_rapport_observer WHERE joueur_id = " + id_joueur, dataBase.Item1))
                {
                    // With no report row ExecuteScalar returns null, and Convert.ToInt32(null)
                    // gives 0, so a player never observed yields 0.
                    nombreRapport = Convert.ToInt32(commande.ExecuteScalar());
                }

                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeNombreDeRapportsFaitsSurUnJoueur"));
            }
            return nombreRapport;
        }

        /// <summary>
        /// Supprimer les rapports d'observations d'un joueur.
        /// </summary>
        /// <param name="idj"></param>
        /// <param name="id_equipe"></param>
        public static void SupprimerLesRapportsDUnJoueur(int idj, int id_equipe)
        {
            // Deletes every assignment row of the player, whatever the scout and whatever
            // id_equipe is passed.
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("DELETE FROM DYN_rapport_joueur WHERE joueur_id=" + idj, dataBase.Item1))
                {
                    commande.ExecuteNonQuery();
                }
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerLesRapportsDUnJoueur"));
            }
        }

        /// <summary>
        /// Termine un rapport sur un pays.
        /// </summary>
        /// <param name="idrapport"></param>
        public static void TerminerUnRapportSurUnpays(int idrapport)
        {
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                // Sets is_fini to true, after which
                // RechercherUneOperationDeScoutingDansUnPaysEnCoursSelonIdScout, which asks for
                // is_fini false, no longer returns this operation.
                using (SQLiteCommand commande = new SQLiteCommand("UPDATE DYN_rapport_pays SET is_fini=@fin WHERE id=" + idrapport, dataBase.Item1))
                {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@fin", DbType.Boolean) { Value = true });
                    commande.ExecuteNonQuery();
                }
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("TerminerUnRapportSurUnpays"));
            }
        }

        /// <summary>
        /// Moves the end of this scout's running assignments on the player to date_fin, only for
        /// rows that end strictly later, so an end date can be brought forward but never pushed
        /// back.
        /// </summary>
        public static void UpdateDateRapportJoueur(int id_scout, int id_joueur, DateTime date_fin)
        {
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                // Both placeholders get the same value. A row ending at 2000 with date_fin 1500
                // becomes 1500; a row ending at 1200 is left alone because 1200 is not greater
                // than 1500.
                using (SQLiteCommand commande = new SQLiteCommand("UPDATE DYN_rapport_joueur SET date_fin = @date_fin WHERE scout_id = " + id_scout + " AND joueur_id=" + id_joueur + " AND date_fin > @date", dataBase.Item1))
                {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@date_fin", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date_fin) });
                    commande.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(date_fin) });
                    commande.ExecuteNonQuery();
                }
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateDateRapportJoueur"));
            }
        }

        /// <summary>
        /// Recherche les joueurs scoutés pour un pays suivant des critères.
        /// </summary>
        /// <param name="recherche"></param>
        /// <param name="competitions"></param>
        /// <returns></returns>
        public static List<int> RechercherListeJoueursScoutes(ScoutingPays recherche, List<CompetitionClub> competitions, Scout scout, CompetitionClub competitionDeNotreEquipe, DateTime dateActuelle)
        {
            // Returns ids of players to scout, in slot order 0 to 5, with up to the sum of the six
            // quotas from RechercherRepartitionJoueursSuivantNiveauScout. No id appears twice and
            // no id has a report from the past year. Any exception leaves the slots already
            // gathered in the result.
            List<int> listeIdJoueursResultat = new List<int>();
            try
            {
                //Recherche le niveau des joueurs en fonction des compétitions et les répartits en 3 paquets équilibrés :
                //joueurs étoiles, titulaires et remplaçants.
                double niveauMinEtoiles = 0;
                // Floor of the lowest band; it stays 0 unless ExclureJoueursFaibles is set, so
                // weak players are reachable by default.
                double niveauMinTitulaires = 0;
                double niveauMinRemplacants = 0;
                // Default ceiling for the top bands when strong players are not excluded.
                double niveauMaxJoueurs = 100;
                // Each floor keeps the highest value over all competitions, so the strictest
                // competition sets it: Min_bon of 12 and 15 give niveauMinEtoiles 15. An empty
                // competitions list leaves all floors at 0.
                foreach (CompetitionClub compet in competitions)
                {
                    CompetitionNiveauMoyen niveaux = Competitions.Clubs.CompetitionNiveauMoyen_DAO.RechercheCompetitionNiveauMoyenByReputation(compet);
                    if (niveaux.Min_bon > niveauMinEtoiles)
                    {
                        niveauMinEtoiles = niveaux.Min_bon;
                    }
                    if (niveaux.Min_remplacant > niveauMinRemplacants)
                    {
                        niveauMinRemplacants = niveaux.Min_remplacant;
                    }
                    if (recherche.ExclureJoueursFaibles && niveaux.Min_Mauvais > niveauMinTitulaires)
                    {
                        niveauMinTitulaires = niveaux.Min_Mauvais;
                    }
                }

                if (recherche.ExclureJoueursForts)
                {
                    // Caps the top bands half a point above our own competition's Max_star: a
                    // Max_star of 18 gives a ceiling of 18.5.
                    niveauMaxJoueurs = Competitions.Clubs.CompetitionNiveauMoyen_DAO.RechercheCompetitionNiveauMoyenByReputation(competitionDeNotreEquipe).Max_star + 0.5;
                }

                //Détermine le nombre de joueurs étoiles/titulaires/remplaçants à chercher
                byte[] valeurs = RechercherRepartitionJoueursSuivantNiveauScout(scout, recherche, competitionDeNotreEquipe);

                //Voir ce qu'on doit exclure comme joueurs 
                List<int> listeIdDejaPresents = new List<int>();
                // Players with an observation report dated within the past year start out
                // excluded, and the ids found by each slot are added as the slots run.
                listeIdDejaPresents.AddRange(RechercherJoueursDejaScoutes(dateActuelle));

                List<int> listeResultatsIntermediaire = new List<int>();

                // The searched country is expanded to the ids of the countries composing it; these
                // are only used to match the nationality of free agents.
                List<int> listeIdPaysRecherche = LibDAO.Geographie.Pays_DAO.RechercherPaysParIdDansLaBDDInitiale(recherche.PaysId).PaysQuiComposent;

                //Recherche des joueurs etoiles
                if (valeurs[0] != 0)
                {
                    // Slot 0 takes the top band, from niveauMinEtoiles up to niveauMaxJoueurs,
                    // with a potential code of 0, meaning no potential filter.
                    listeResultatsIntermediaire.AddRange(RechercherJoueursSelonCriteres(scout, valeurs[0], niveauMinEtoiles, niveauMaxJoueurs, recherche, competitions, listeIdPaysRecherche, listeIdDejaPresents, 0));
                    // The found ids join the exclusion list before the next slot runs, because
                    // bands share their endpoints: a player at exactly niveauMinEtoiles fits both
                    // the top and the middle band and must not be returned twice.
                    listeIdDejaPresents.AddRange(listeResultatsIntermediaire);
                    listeIdJoueursResultat.AddRange(listeResultatsIntermediaire);
                    listeResultatsIntermediaire.Clear();
                }
                if (valeurs[1] != 0)
                {
                    // Slot 1 takes the middle band, from niveauMinRemplacants up to
                    // niveauMinEtoiles.
                    listeResultatsIntermediaire.AddRange(RechercherJoueursSelonCriteres(scout, valeurs[1], niveauMinRemplacants, niveauMinEtoiles, recherche, competitions, listeIdPaysRecherche, listeIdDejaPresents, 0));
                    listeIdDejaPresents.AddRange(listeResultatsIntermediaire);
                    listeIdJoueursResultat.AddRange(listeResultatsIntermediaire);
                    listeResultatsIntermediaire.Clear();
                }
                if (valeurs[2] != 0)
                {
                    // Slot 2 takes the lowest band, from niveauMinTitulaires (0 unless weak
                    // players are excluded) up to niveauMinRemplacants.
                    listeResultatsIntermediaire.AddRange(RechercherJoueursSelonCriteres(scout, valeurs[2], niveauMinTitulaires, niveauMinRemplacants, recherche, competitions, listeIdPaysRecherche, listeIdDejaPresents, 0));
                    listeIdDejaPresents.AddRange(listeResultatsIntermediaire);
                    listeIdJoueursResultat.AddRange(listeResultatsIntermediaire);
                    listeResultatsIntermediaire.Clear();
                }
                //recherche des joueurs surdoues
                if (valeurs[3] != 0)
                {
                    // Slots 3 to 5 repeat the top, middle and lowest bands with potential codes 1,
                    // 2 and 3, that is cache_potentiel ranges 0–7, 7–14 and 14–20.
                    listeResultatsIntermediaire.AddRange(RechercherJoueursSelonCriteres(scout, valeurs[3], niveauMinEtoiles, niveauMaxJoueurs, recherche, competitions, listeIdPaysRecherche, listeIdDejaPresents, 1));
                    listeIdDejaPresents.AddRange(listeResultatsIntermediaire);
                    listeIdJoueursResultat.AddRange(listeResultatsIntermediaire);
                    listeResultatsIntermediaire.Clear();
                }
                if (valeurs[4] != 0)
                {
                    listeResultatsIntermediaire.AddRange(RechercherJoueursSelonCriteres(scout, valeurs[4], niveauMinRemplacants, niveauMinEtoiles, recherche, competitions, listeIdPaysRecherche, listeIdDejaPresents, 2));
                    listeIdDejaPresents.AddRange(listeResultatsIntermediaire);
                    listeIdJoueursResultat.AddRange(listeResultatsIntermediaire);
                    listeResultatsIntermediaire.Clear();
                }
                if (valeurs[5] != 0)
                {
                    listeResultatsIntermediaire.AddRange(RechercherJoueursSelonCriteres(scout, valeurs[5], niveauMinTitulaires, niveauMinRemplacants, recherche, competitions, listeIdPaysRecherche, listeIdDejaPresents, 3));
                    listeIdDejaPresents.AddRange(listeResultatsIntermediaire);
                    listeIdJoueursResultat.AddRange(listeResultatsIntermediaire);
                    listeResultatsIntermediaire.Clear();
                }

            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherListeJoueursScoutes"));
            }
            return listeIdJoueursResultat;
        }

        /// <summary>
        /// Maps the scout's renown to six quotas in the order expected by
        /// RechercherListeJoueursScoutes. Renown at or below 20 falls in the first tier, and renown
        /// above 100 matches no tier, so all counts stay 0 and no search runs. Without
        /// ExclureJoueursFaibles each tier sums to 20: renown 50 gives {2, 5, 2, 4, 5, 2}.
        /// </summary>
        private static byte[] RechercherRepartitionJoueursSuivantNiveauScout(Scout scout, ScoutingPays recherche, LibMETIER.Competitions.Competition competitionDeNotreEquipe)
        {
            byte nombreEtoilesEtoiles = 0;
            byte nombreEtoilesTitulaires = 0;
            byte nombreEtoilesRemplacants = 0;

            byte nombreSurdoueEtoiles = 0;
            byte nombreSurdoueTitulaires = 0;
            byte nombreSurdoueRemplacants = 0;

            // As renown rises, slot 0 grows from 1 to 4 and slot 1 from 4 to 6, while slots 2 and
            // 5 shrink, shifting the quota from the lowest band toward the top one.
            if (scout.Renommee <= 20)
            {
                nombreEtoilesEtoiles = 1;

                nombreSurdoueEtoiles = 3;
                nombreSurdoueTitulaires = 4;

                nombreEtoilesTitulaires = 4;
                nombreEtoilesRemplacants = 4;

                nombreSurdoueRemplacants = 4;

                // Excluding weak players lowers the quotas of slots 2 and 5, which search the
                // lowest band; in this tier 4 and 4 become 2 and 2, so the total drops from 20 to
                // 16.
                if (recherche.ExclureJoueursFaibles)
                {
                    nombreEtoilesRemplacants = 2;
                    nombreSurdoueRemplacants = 2;
                }
            }
            else if (scout.Renommee <= 40)
            {
                nombreEtoilesEtoiles = 1;

                nombreSurdoueEtoiles = 4;
                nombreSurdoueTitulaires = 5;

                nombreEtoilesTitulaires = 4;
                nombreEtoilesRemplacants = 3;

                nombreSurdoueRemplacants = 3;

                if (recherche.ExclureJoueursFaibles)
                {
                    // In this tier the lowest-band quotas fall from 3 and 3 to 1 and 1, for a
                    // total of 16.
                    nombreEtoilesRemplacants = 1;
                    nombreSurdoueRemplacants = 1;
                }
            }
            else if (scout.Renommee <= 60)
            {
                nombreEtoilesEtoiles = 2;

                nombreSurdoueEtoiles = 4;
                nombreSurdoueTitulaires = 5;

                nombreEtoilesTitulaires = 5;
                nombreEtoilesRemplacants = 2;

                nombreSurdoueRemplacants = 2;

                if (recherche.ExclureJoueursFaibles)
                {
                    // Renown 41 to 60 with weak players excluded gives {2, 5, 0, 4, 5, 1}, 17
                    // players in all.
                    nombreEtoilesRemplacants = 0;
                    nombreSurdoueRemplacants = 1;
                }
            }
            else if (scout.Renommee <= 80)
            {
                nombreEtoilesEtoiles = 3;

                nombreSurdoueEtoiles = 4;
                nombreSurdoueTitulaires = 5;

                nombreEtoilesTitulaires = 5;
                nombreEtoilesRemplacants = 2;

                nombreSurdoueRemplacants = 1;

                if (recherche.ExclureJoueursFaibles)
                {
                    // Renown 61 to 80 with weak players excluded gives {3, 5, 0, 4, 5, 0}, 17
                    // players in all.
                    nombreEtoilesRemplacants = 0;
                    nombreSurdoueRemplacants = 0;
                }
            }
            else if (scout.Renommee <= 100)
            {
                nombreEtoilesEtoiles = 4;

                nombreSurdoueEtoiles = 4;
                nombreSurdoueTitulaires = 5;

                nombreEtoilesTitulaires = 6;
                nombreEtoilesRemplacants = 1;

                nombreSurdoueRemplacants = 0;

                if (recherche.ExclureJoueursFaibles)
                {
                    // Renown 81 to 100 already has a slot 5 of 0, so excluding weak players only
                    // removes the one slot 2 player, leaving 19.
                    nombreEtoilesRemplacants = 0;
                    nombreSurdoueRemplacants = 0;
                }
            }

            return new byte[] { nombreEtoilesEtoiles, nombreEtoilesTitulaires, nombreEtoilesRemplacants, nombreSurdoueEtoiles, nombreSurdoueTitulaires, nombreSurdoueRemplacants };
        }

        /// <summary>
        /// Builds a filtered player query from the search criteria and returns at most
        /// nombreJoueursRecherche ids. The rows come in the order SQLite yields them, since the
        /// query has no ORDER BY, so they are the first matches, not the best ones.
        /// </summary>
        private static List<int> RechercherJoueursSelonCriteres(Scout scout, byte nombreJoueursRecherche, double niveauMinimum, double niveauMaximum, ScoutingPays recherche, List<CompetitionClub> competitions, List<int> listePays, List<int> listeJoueursDejaPresents, byte niveauPotentiel)
        {
            // Set once the first position test opens the parenthesised OR group, so later position
            // tests join it with OR instead of opening a new group.
            List<int> listeJoueursResultat = new List<int>();
            bool existeDejaUnCritereSurUnPoste = false;
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                StringBuilder recherchesDyn = new StringBuilder();
                // Age bounds are inclusive and only players with retraite = 0 are considered.
                recherchesDyn.Append("SELECT joueur_id FROM DYN_joueur WHERE age >= " + recherche.AgeMinimum);
                recherchesDyn.Append(" AND age <= " + recherche.AgeMaximum);
                recherchesDyn.Append(" AND retraite = " + (byte)0);
                // A Sexe of 100 adds no sex filter; any other value must equal the sexe column.
                if (recherche.Sexe != 100)
                {
                    recherchesDyn.Append(" AND sexe = " + recherche.Sexe);
                }
                // Each requested position adds an aptitude of at least 80, OR'd within one group:
                // Arriere and Pivot give " AND (aptitude_arriere >= 80 OR aptitude_pivot >= 80)".
                // With no position requested, no position condition is added.
                if (recherche.RechercheAilier)
                {
                    recherchesDyn.Append(" AND (aptitude_ailier >= " + (byte)80);
                    existeDejaUnCritereSurUnPoste = true;
                }
                if (recherche.RechercheArriere)
                {
                    if (existeDejaUnCritereSurUnPoste)
                    {
                        recherchesDyn.Append(" OR ");
                    }
                    else
                    {
                        recherchesDyn.Append(" AND (");
                        existeDejaUnCritereSurUnPoste = true;
                    }
                    recherchesDyn.Append("aptitude_arriere >= " + (byte)80);
                }
                if (recherche.RechercheInterieur)
                {
                    if (existeDejaUnCritereSurUnPoste)
                    {
                        recherchesDyn.Append(" OR ");
                    }
                    else
                    {
                        recherchesDyn.Append(" AND (");
                        existeDejaUnCritereSurUnPoste = true;
                    }
                    recherchesDyn.Append("aptitude_interieur >= " + (byte)80);
                }
                if (recherche.RechercheMeneur)
                {
                    if (existeDejaUnCritereSurUnPoste)
                    {
                        recherchesDyn.Append(" OR ");
                    }
                    else
                    {
                        recherchesDyn.Append(" AND (");
                        existeDejaUnCritereSurUnPoste = true;
                    }
                    recherchesDyn.Append("aptitude_meneur >= " + (byte)80);
                }
                if (recherche.RecherchePivot)
                {
                    if (existeDejaUnCritereSurUnPoste)
                    {
                        recherchesDyn.Append(" OR ");
                    }
                    else
                    {
                        recherchesDyn.Append(" AND (");
                        existeDejaUnCritereSurUnPoste = true;
                    }
                    recherchesDyn.Append("aptitude_pivot >= " + (byte)80);
                }
                // The group is closed only if some position opened it.
                if (existeDejaUnCritereSurUnPoste)
                    recherchesDyn.Append(")");

                // StatutJoueurs 1 keeps only players with the FREEAGENT status and 2 only those
                // with the JOUEUR status; 0 or any other value adds no status filter.
                switch (recherche.StatutJoueurs)
                {
                    case 0: break;
                    case 1:
                        {
                            recherchesDyn.Append(" AND statut=" + (byte)StatutJoueur.FREEAGENT + " ");
                        }
                        break;
                    case 2:
                        {
                            recherchesDyn.Append(" AND statut=" + (byte)StatutJoueur.JOUEUR + " ");
                        }
                        break;
                    default: break;
                }

                // Scope block: AgentsLibres 1 keeps club players only, 2 keeps free agents only,
                // and any other value keeps both joined by OR.
                recherchesDyn.Append(" AND (");
                // The club part is written only when competitions is non-empty; it keeps players
                // whose team's championnat_id is one of the listed competition ids.
                if (recherche.AgentsLibres != 2 && competitions.Count > 0)
                {
                    recherchesDyn.Append("(team_id > 0 AND ((SELECT championnat_id FROM DYN_equipe where id_equipe = team_id) IN (");
                    recherchesDyn.Append(competitions[0].Id);
                    for (int i = 1; i < competitions.Count; i++)
                    {
                        recherchesDyn.Append(", " + competitions[i].Id);
                    }
                    recherchesDyn.Append(")))");
                }
                if (recherche.AgentsLibres != 1)
                {
                    if (recherche.AgentsLibres != 2)
                    {
                        recherchesDyn.Append(" OR ");
                    }
                    // The free-agent part keeps team_id = 0 players whose first or second
                    // nationality is among listePays, read from index 0, so listePays must hold at
                    // least one id whenever this part is built.
                    recherchesDyn.Append(" (team_id = 0 AND (nationalite IN (" + listePays[0]);
                    for (int i = 1; i < listePays.Count; i++)
                    {
                        recherchesDyn.Append(", " + listePays[i]);
                    }
                    recherchesDyn.Append(") OR nationalite_bis IN (" + listePays[0]);
                    for (int i = 1; i < listePays.Count; i++)
                    {
                        recherchesDyn.Append(", " + listePays[i]);
                    }
                    recherchesDyn.Append(")))");
                }
                // Example with AgentsLibres 0, competitions 3 and 8 and countries [12]: the block
                // reads club players of competitions 3 or 8 OR free agents of nationality 12
                // (first or second).
                recherchesDyn.Append(") ");

                // Level bounds are inclusive on both ends and bound as Single parameters, so a
                // player exactly on a band edge matches both adjacent bands.
                recherchesDyn.Append(" AND moyenne >= @niveauMinimum AND moyenne <= @niveauMaximum");

                // Defaults cover the whole 0–20 range. Code 0 adds no potential condition at all,
                // and a code above 3 matches no case but still adds the condition with these
                // defaults.
                byte potentielMinimum = 0;
                byte potentielMaximum = 20;

                // The bands 0–7, 7–14 and 14–20 are inclusive, so a cache_potentiel of 7 fits both
                // codes 1 and 2; the caller's exclusion list stops the same player from being
                // returned twice.
                switch (niveauPotentiel)
                {
                    case 1:
                        {
                            potentielMinimum = 0;
                            potentielMaximum = 7;
                        }
                        break;
                    case 2:
                        {
                            potentielMinimum = 7;
                            potentielMaximum = 14;
                        }
                        break;
                    case 3:
                        {
                            potentielMinimum = 14;
                            potentielMaximum = 20;
                        }
                        break;
                    case 0: break;
                }
                if(niveauPotentiel != 0)
                    recherchesDyn.Append(" AND cache_potentiel >= @potentielMinimum AND cache_potentiel <= @potentielMaximum");

                // Already chosen or recently reported players are excluded by id; the clause is
                // added only when the list is non-empty.
                if (listeJoueursDejaPresents.Count > 0)
                {
                    recherchesDyn.Append(" AND joueur_id NOT IN (" + listeJoueursDejaPresents[0]);
                    for (int i = 1; i < listeJoueursDejaPresents.Count; i++)
                    {
                        recherchesDyn.Append(", " + listeJoueursDejaPresents[i]);
                    }
                    recherchesDyn.Append(")");
                }

                using (SQLiteCommand commande = new SQLiteCommand(recherchesDyn.ToString(), dataBase.Item1))
                {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@niveauMinimum", DbType.Single) { Value = Convert.ToSingle(niveauMinimum) });
                    commande.Parameters.Add(new SQLiteParameter("@niveauMaximum", DbType.Single) { Value = Convert.ToSingle(niveauMaximum) });
                    // The potential parameters are bound only when the potential condition was
                    // appended to the SQL, keeping the placeholders and the parameters in step.
                    if (niveauPotentiel != 0)
                    {
                        commande.Parameters.Add(new SQLiteParameter("@potentielMinimum", DbType.Single) { Value = Convert.ToSingle(potentielMinimum) });
                        commande.Parameters.Add(new SQLiteParameter("@potentielMaximum", DbType.Single) { Value = Convert.ToSingle(potentielMaximum) });
                    }
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        // Stops at the quota or when rows run out: a quota of 3 with 10 matching
                        // rows returns the first 3, and a quota of 3 with 1 match returns 1.
                        for (int nombrejoueurrecupere = 0; reader.Read() && nombrejoueurrecupere < nombreJoueursRecherche; nombrejoueurrecupere++)
                        {
                            listeJoueursResultat.Add(Convert.ToInt32(reader["joueur_id"]));
                        }
                    }
                }
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueursSelonCriteres"));
            }
            return listeJoueursResultat;
        }

        /// <summary>
        /// Permet de savoir si un joueur est scouté ou pas.
        /// </summary>
        /// <param name="idJoueur"></param>
        /// <returns></returns>
        public static bool VerifierSiUnJoueurEstScoute(int idJoueur, DateTime dateActuelle)
        {
            // Returns true when the player has at least one assignment ending strictly after
            // dateActuelle; date_debut is not tested, so an assignment not yet started also
            // counts.
            bool estScoute = false;
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT COUNT(*) FROM DYN_rapport_joueur  WHERE joueur_id = " + idJoueur + " AND date_fin > @date", dataBase.Item1))
                {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(dateActuelle) });
                    if (Convert.ToInt32(commande.ExecuteScalar()) > 0)
                    {
                        estScoute = true;
                    }
                }
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                string methodeNom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("VerifierSiUnJoueurEstScoute").ToString();
                Monitoring.Exception(exc, methodeNom);
            }
            return estScoute;
        }

        /// <summary>
        /// Charge une observation de scouting pour un pays spécifique.
        /// </summary>
        /// <param name="idOperation"></param>
        /// <returns></returns>
        public static ScoutingPays RechercherUneOperationDeScoutingDansUnPays(int idOperation)
        {
            // Loads one country operation by its row id; null when no row has that id or the query
            // fails.
            ScoutingPays scoutingPays = null;
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_rapport_pays  WHERE id = " + idOperation, dataBase.Item1))
                {
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            scoutingPays = new ScoutingPays(reader);
                        }
                        reader.Close();
                    }
                }
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                string methodeNom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherUneOperationDeScoutingDansUnPays").ToString();
                Monitoring.Exception(exc, methodeNom);
            }
            return scoutingPays;
        }

        /// <summary>
        /// Returns the scout's unfinished country operation (is_fini false); if several exist, only
        /// the first row the reader yields is used.
        /// </summary>
        public static ScoutingPays RechercherUneOperationDeScoutingDansUnPaysEnCoursSelonIdScout(int id_scout)
        {
            ScoutingPays scoutingPays = null;
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand("SELECT * FROM DYN_rapport_pays  WHERE is_fini=@isOver AND scout_id = " + id_scout, dataBase.Item1))
                {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@isOver", DbType.Boolean) { Value = false });
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            scoutingPays = new ScoutingPays(reader);
                        }
                        reader.Close();
                    }
                }
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                string methodeNom = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherUneOperationDeScoutingDansUnPaysEnCoursSelonIdScout").ToString();
                Monitoring.Exception(exc, methodeNom);
            }
            return scoutingPays;
        }

        /// <summary>
        /// Lists the players with a report dated strictly after one year before dateActuelle; a
        /// report dated exactly one year earlier is not listed.
        /// </summary>
        private static List<int> RechercherJoueursDejaScoutes(DateTime dateActuelle)
        {
            List<int> listeIdJoueurs = new List<int>();
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();

                // The cutoff is computed in .NET with AddYears(-1) and converted to the same
                // seconds value used when reports are stored.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT joueur_id FROM DYN_rapport_observer WHERE date > " + DateMetier.RechercherNombreSecondesDansLaDate(dateActuelle.AddYears(-1)), dataBase.Item1))
                {
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A player with several reports appears once per report row;
                            // duplicates only repeat ids in the caller's NOT IN list.
                            listeIdJoueurs.Add(Convert.ToInt32(reader["joueur_id"]));
                        }
                        reader.Close();
                    }
                }
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueursDejaScoutes"));
            }
            return listeIdJoueurs;
        }

        /// <summary>
        /// Insère une opération de scouting sur un pays.
        /// </summary>
        /// <param name="observation"></param>
        public static void InsererUneObservationPourUnPays(ScoutingPays observation)
        {
            // Inserts a country operation and writes the new row id back into observation.Id; on
            // failure the Id is left as it was.
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                // ScoutId, PaysId, the ages and Sexe are written into the SQL text, while the
                // dates, flags and the two byte settings are bound as parameters.
                using (SQLiteCommand commande = new SQLiteCommand(
                    "INSERT INTO DYN_rapport_pays (scout_id, date_debut, date_fin, is_fini, pays_id, age_minimum, age_maximum, sexe, recherche_ailier, recherche_arriere, recherche_interieur, recherche_meneur, recherche_pivot, exclure_joueurs_faibles, exclure_joueurs_forts, inclure_agents_libres, statut_joueurs) "
                    + "VALUES(" + observation.ScoutId + ", @date, @date2, @fin, " + observation.PaysId + ", " + observation.AgeMinimum + ", " + observation.AgeMaximum + ", " + observation.Sexe + ", @recherche_ailier, @recherche_arriere, @recherche_interieur, @recherche_meneur, @recherche_pivot, @exclure_joueurs_faibles, @exclure_joueurs_forts, @inclure_agents_libres, @statuts)", dataBase.Item1))
                {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(observation.DateDebut) });
                    commande.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(observation.DateFin) });
                    commande.Parameters.Add(new SQLiteParameter("@fin", DbType.Boolean) { Value = observation.IsFini });
                    commande.Parameters.Add(new SQLiteParameter("@recherche_ailier", DbType.Boolean) { Value = observation.RechercheAilier });
                    commande.Parameters.Add(new SQLiteParameter("@recherche_arriere", DbType.Boolean) { Value = observation.RechercheArriere });
                    commande.Parameters.Add(new SQLiteParameter("@recherche_interieur", DbType.Boolean) { Value = observation.RechercheInterieur });
                    commande.Parameters.Add(new SQLiteParameter("@recherche_meneur", DbType.Boolean) { Value = observation.RechercheMeneur });
                    commande.Parameters.Add(new SQLiteParameter("@recherche_pivot", DbType.Boolean) { Value = observation.RecherchePivot });
                    commande.Parameters.Add(new SQLiteParameter("@exclure_joueurs_faibles", DbType.Boolean) { Value = observation.ExclureJoueursFaibles });
                    commande.Parameters.Add(new SQLiteParameter("@exclure_joueurs_forts", DbType.Boolean) { Value = observation.ExclureJoueursForts });
                    commande.Parameters.Add(new SQLiteParameter("@inclure_agents_libres", DbType.Byte) { Value = observation.AgentsLibres });
                    commande.Parameters.Add(new SQLiteParameter("@statuts", DbType.Byte) { Value = observation.StatutJoueurs });
                    commande.ExecuteNonQuery();
                }
                using (SQLiteCommand commande = new SQLiteCommand(
                    "select last_insert_rowid()  AS TEMPNAME", dataBase.Item1))
                {
                    // last_insert_rowid is per connection, so it must run on the same connection
                    // directly after the insert to return this row's id.
                    observation.Id = Convert.ToInt32(commande.ExecuteScalar());
                }
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererUneObservationPourUnPays"));
            }
        }

        /// <summary>
        /// Insère une opération de scouting sur un joueur.
        /// </summary>
        /// <param name="observation"></param>
        public static void InsererUneObservationPourUnJoueur(ScoutingJoueur observation)
        {
            // Inserts one assignment of a scout on a player with its start and end converted to
            // seconds, then writes the new row id back into observation.Id.
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand commande = new SQLiteCommand(
                    "INSERT INTO DYN_rapport_joueur (scout_id, joueur_id, date_debut, date_fin) VALUES(" + observation.ScoutId + ", " + observation.JoueurId + ", @date, @date2)", dataBase.Item1))
                {
                    commande.Prepare();
                    commande.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(observation.DateDebut) });
                    commande.Parameters.Add(new SQLiteParameter("@date2", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(observation.DateFin) });
                    commande.ExecuteNonQuery();
                }
                using (SQLiteCommand commande = new SQLiteCommand(
                    "select last_insert_rowid()  AS TEMPNAME", dataBase.Item1))
                {
                    // Read right after the insert on the same connection, for the same reason as
                    // in the country insert.
                    observation.Id = Convert.ToInt32(commande.ExecuteScalar());
                }
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererUneObservationPourUnJoueur"));
            }
        }

        /// <summary>
        /// Permet de persister un rapport d'observation.
        /// </summary>
        /// <param name="rs"></param>
        public static void PersisterUnRapportDObservation(RapportScouting rs)
        {
            // Saves a report as the single row for its player. If a row exists, it is rewritten by
            // id and its items are replaced; otherwise a row is inserted. On both paths rs.Id and
            // every item's Id and IdRapport are set to the stored values.
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();

                // The existing row is found by player only, and the UPDATE below rewrites that row
                // by its id, with the player's team and country of now, so a player who has changed
                // team since keeps one report, found under his new team.
                using (SQLiteCommand commande = new SQLiteCommand("SELECT id, nb FROM DYN_rapport_observer WHERE joueur_id = " + rs.IdJoueur, dataBase.Item1))
                {
                    using (SQLiteDataReader reader = commande.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // On update, nb comes from the stored value plus one and rs.Nb is
                            // ignored: a stored nb of 2 makes both rs.Nb and the row 3. It must be
                            // read before the UPDATE, which writes it.
                            rs.Nb = Convert.ToInt32(reader["nb"]) + 1;
                            // The stored id is copied into rs so the UPDATE, the item delete and
                            // the new items all target this row.
                            rs.Id = Convert.ToInt32(reader["id"]);
                            using (SQLiteCommand commande2 = new SQLiteCommand("UPDATE DYN_rapport_observer SET  nb = " + rs.Nb +
                                ", date = @date, potentiel = " + rs.Potentiel +
                                ", frequence_blessure = " + rs.FrequenceBlessure +
                                ", salaire = " + rs.Salaire + ", interet_vie = " + rs.InteretVille + ", interet_argent = " + rs.InteretArgent +
                                ", niveau = @niveau, mental_travail=" + rs.MentalTravail + ", mental_comprehension=" + rs.MentalComprehension +
                                ", mental_confiance=" + rs.MentalConfiance + ", mental_sociabilite=" + rs.MentalSociabilite +
                                ", mental_besoin_social=" + rs.MentalBesoinSocial + ", mental_patience=" + rs.MentalPatience + ", mental_diplomatie=" + rs.MentalDiplomatie +
                                ", interet_renomee = " + rs.InteretRenomee + ", scout_id = " + rs.IdScout + ", isRapportAutomatique = @automatique, equipe_id = @equipe_id, pays_id = @pays_id WHERE id = @id", dataBase.Item1))
                            {
                                commande2.Prepare();
                                commande2.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(rs.DateRapport) });
                                commande2.Parameters.Add(new SQLiteParameter("@niveau", DbType.Single) { Value = rs.NiveauJoueur });
                                commande2.Parameters.Add(new SQLiteParameter("@automatique", DbType.Boolean) { Value = rs.IsRapportAutomatique });
                                commande2.Parameters.AddWithValue("@equipe_id", rs.IdEquipe);
                                commande2.Parameters.AddWithValue("@pays_id", rs.IdPays);
                                commande2.Parameters.AddWithValue("@id", rs.Id);
                                commande2.ExecuteNonQuery();
                            }
                            // All stored items of the report are deleted before the current
                            // rs.Items are written, so an item removed from rs.Items also
                            // disappears from the table.
                            using (SQLiteCommand commande2 = new SQLiteCommand("DELETE FROM DYN_rapport_observer_items WHERE id_rapport=" + rs.Id, dataBase.Item1))
                            {
                                commande2.ExecuteNonQuery();
                            }
                            for (int i = 0; i < rs.Items.Count; i++)
                            {
                                // Resetting Id to 0 forces PersisterItemRapport into its insert
                                // branch, since the old item rows were just deleted; each item
                                // receives a fresh id.
                                rs.Items[i].Id = 0;
                                rs.Items[i].IdRapport = rs.Id;
                                PersisterItemRapport(rs.Items[i]);
                            }
                        }
                        else
                        {
                            // New report: nb is written from rs.Nb as given, unlike the update
                            // path that increments the stored value.
                            using (SQLiteCommand commande2 = new SQLiteCommand(
                                "INSERT INTO DYN_rapport_observer  (scout_id, joueur_id, equipe_id, pays_id, nb, date, potentiel, frequence_blessure, salaire, interet_vie, interet_argent, interet_renomee, niveau, isRapportAutomatique, mental_travail, mental_comprehension, mental_confiance, mental_sociabilite, mental_besoin_social, mental_patience, mental_diplomatie)  VALUES("
                                + rs.IdScout + ", " + rs.IdJoueur + ", " + rs.IdEquipe + ", " + rs.IdPays + ", " + rs.Nb +
                                ", @date, " + rs.Potentiel + ", " + rs.FrequenceBlessure + ", " + rs.Salaire + ", " + rs.InteretVille + ", " + rs.InteretArgent + ", " + rs.InteretRenomee + ", @niveau, @automatique, " + rs.MentalTravail + ", " + rs.MentalComprehension +
                                ", " + rs.MentalConfiance + "," + rs.MentalSociabilite + ", " + rs.MentalBesoinSocial + "," + rs.MentalPatience + ", " + rs.MentalDiplomatie + ")", dataBase.Item1))
                            {
                                commande2.Prepare();
                                commande2.Parameters.Add(new SQLiteParameter("@date", DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(rs.DateRapport) });
                                commande2.Parameters.Add(new SQLiteParameter("@niveau", DbType.Single) { Value = rs.NiveauJoueur });
                                commande2.Parameters.Add(new SQLiteParameter("@automatique", DbType.Boolean) { Value = rs.IsRapportAutomatique });
                                commande2.ExecuteNonQuery();
                            }
                            using (SQLiteCommand commande2 = new SQLiteCommand(
                                    "select last_insert_rowid()  AS TEMPNAME", dataBase.Item1))
                            {
                                // The new report id must be known before the items are saved,
                                // because each item row stores it as id_rapport.
                                rs.Id = Convert.ToInt32(commande2.ExecuteScalar());
                            }
                            for (int i = 0; i < rs.Items.Count; i++)
                            {
                                rs.Items[i].Id = 0;
                                rs.Items[i].IdRapport = rs.Id;
                                PersisterItemRapport(rs.Items[i]);
                            }
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterUnRapportDObservation"));
            }
        }

        /// <summary>
        /// Updates the item row when Id is positive, otherwise inserts it and writes the new row id
        /// back; all values are written into the SQL text.
        /// </summary>
        private static void PersisterItemRapport(ItemScouting itemScouting)
        {
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();

                if (itemScouting.Id > 0)
                {
                    using (SQLiteCommand commande = new SQLiteCommand(
                        "UPDATE DYN_rapport_observer_items SET  id_rapport=" + itemScouting.IdRapport
                        + ", type_item=" + itemScouting.TypeItem
                        + ", valeur=" + itemScouting.Valeur
                        + ", objet_associe=" + itemScouting.ObjetAssocie
                        + " WHERE id = " + itemScouting.Id, dataBase.Item1))
                    {
                        commande.ExecuteNonQuery();
                    }
                }
                else
                {
                    using (SQLiteCommand commande = new SQLiteCommand(
                        "INSERT INTO DYN_rapport_observer_items  (id_rapport, type_item, valeur, objet_associe)  VALUES("
                        + itemScouting.IdRapport + "," + itemScouting.TypeItem + ", " + itemScouting.Valeur
                        + "," + itemScouting.ObjetAssocie + ")", dataBase.Item1))
                    {
                        commande.ExecuteNonQuery();
                    }
                    using (SQLiteCommand commande = new SQLiteCommand(
                        "select last_insert_rowid()  AS TEMPNAME", dataBase.Item1))
                    {
                        itemScouting.Id = Convert.ToInt32(commande.ExecuteScalar());
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PersisterItemRapport"));
            }
        }

        /// <summary>
        /// Insère des rapports d'observations dans la BDD.
        /// </summary>
        /// <param name="listeRapports"></param>
        public static void InsererDesRapportsDobservations(List<RapportScouting> listeRapports)
        {
            // Saves each report in order inside one transaction opened on Connexion_Bdd and
            // committed after the loop; an empty list begins and commits a transaction with no
            // writes.
            try
            {
                var dataBase = Connexion_Bdd.getCurrentSQLiteConnection();
                SQLiteTransaction trans = Connexion_Bdd.CommencerTransaction();
                foreach (RapportScouting rs in listeRapports)
                {
                    // PersisterUnRapportDObservation catches its own exceptions, so a report that
                    // fails to save does not stop the loop and the commit still runs for the other
                    // reports.
                    PersisterUnRapportDObservation(rs);
                }
                Connexion_Bdd.CommiterTransaction(trans);
                if (dataBase.Item2)
                {
                    dataBase.Item1.Close();
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererDesRapportsDobservations"));
            }
        }
    }
}
