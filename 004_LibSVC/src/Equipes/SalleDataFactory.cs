/*
 * Creates or refreshes a team's arena record in the SQLite store. The arena's property XML is
 * built either from the team's existing capacity, budget and championship reputation, or from a
 * default chosen by the competition's division. Attendance and revenue XML are always built fresh.
 * A COUNT on the team's IdSalle then decides between inserting a new DYN_salle row and linking it
 * to the team, or overwriting the existing row's compressed XML and resetting its works flags.
 * Last, the team gets a new SalleXML built from its ids.
 */
using LibBDD;
using LibDAO.Equipes.Clubs;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Salle;
using LibTRANSVERSE.Helper;
using System;

namespace LibSVC.Equipes
{
    /// <summary>
    /// Stateless holder for the arena initialisation routine; the only public entry is the static
    /// method below.
    /// </summary>
    public class SalleDataFactory
    {
        private const string nomClasse = "SalleDataFactory";

        /// <summary>
        /// Initialisation des données dynamiques de la salle
        /// </summary>
        public static string InitialiserLaSalleDeLEquipe(EquipeClub _me)
        {
            // Stays empty if an exception is caught, so callers can tell failure from the "fin
            // generation" success value.
            string retour = "";
            try
            {
                // Item1 is the open connection shared by both commands below; Item2 decides at the
                // end whether that connection is reset.
                DatabaseInfos dbinfos = Connexion_Bdd.getCurrentSQLiteConnection();

                string propriete = "";
                string affluence = "";
                string recettes = "";


                //Données statiques
                if (_me.CapaciteSalle == 0)
                {
                    int _division = 0;
                    LibMETIER.Competitions.Clubs.CompetitionClub _comp = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(_me.ChampionnatId);
                    if (_comp != null)
                    {
                        _division = _comp.Division;
                    }
                    else
                    {
                        _division = 1;
                    }
                    switch (_division)
                    {
                        case 1:
                            Partie_Memoire.random.Next(2000, 4000);
                            break;
                        case 2:
                            Partie_Memoire.random.Next(1500, 3000);
                            break;
                        case 3:
                            Partie_Memoire.random.Next(800, 2000);
                            break;
                        case 4:
                            Partie_Memoire.random.Next(300, 850);
                            break;
                        default:
                            break;
                    }
                }



                // Teams that already have a capacity keep it and derive their property XML from
                // it.
                if (_me.CapaciteSalle > 0)
                {
                    double _reputation = 0;
                    // Reputation stays 0 when ChampionnatId is 0 or negative. For example, a team
                    // with ChampionnatId 0 passes reputation 0 and championship id 0 to
                    // initProprieteSalleFromCapacite.
                    if (_me.ChampionnatId > 0)
                    {
                        _reputation = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(_me.ChampionnatId).Reputation;
                    }
                    propriete = SalleXML.initProprieteSalleFromCapacite(_me.CapaciteSalle, (long)_me.Budget, _reputation, _me.ChampionnatId, _me);
                }
                else
                {
                    // With no capacity, the property XML comes only from the division of the
                    // team's championship.
                    int _division = 0;
                    LibMETIER.Competitions.Clubs.CompetitionClub _comp = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(_me.ChampionnatId);
                    if (_comp != null)
                    {
                        _division = _comp.Division;
                    }
                    else
                    {
                        // An id that matches no competition falls back to division 1, so
                        // initProprieteSalle(1) is used.
                        _division = 1;
                    }
                    propriete = SalleXML.initProprieteSalle(_division);
                }

                //Initialiser Affluence
                affluence = SalleXML.initAffluenceSalle();
                //Initialiser Recettes
                recettes = SalleXML.initRecettesSalle();

                // The team's current IdSalle decides the branch: no matching DYN_salle row means a
                // new arena is created, and any match means that row is overwritten.
                using (var commandVerif = new System.Data.SQLite.SQLiteCommand(@"SELECT COUNT(*) FROM DYN_salle WHERE id_salle=@idSalle", dbinfos.Item1))
                {
                    commandVerif.Parameters.AddWithValue("@idSalle", _me.IdSalle);
                    if (Convert.ToInt32(commandVerif.ExecuteScalar()) == 0)
                    {
                        // The display name is the team's short name followed by " arena"; the XML
                        // strings are passed uncompressed to the DAO here.
                        SalleXML _salle = new SalleXML(_me.IdEquipe, 0, _me.NomCourtEquipe + " arena", propriete, affluence, recettes, _me.IdVille);
                        Salle_DAO.InsererSalle(_salle);
                        // Links the team row to the new arena so later lookups by id_equipe find
                        // it.
                        using (var commandUp = new System.Data.SQLite.SQLiteCommand(@"UPDATE DYN_equipe SET id_salle=@idSalle WHERE id_equipe=@idEquipe", dbinfos.Item1))
                        {
                            commandUp.Parameters.AddWithValue("@idSalle", _salle.IdSalle);
                            commandUp.Parameters.AddWithValue("@idEquipe", _me.IdEquipe);
                            // The in-memory team is updated together with the database, so the
                            // SalleXML rebuilt at the end uses the new id.
                            _me.IdSalle = _salle.IdSalle;
                            commandUp.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        // Existing arenas keep their row and name but get fresh property,
                        // attendance and revenue data.
                        using (var commandUp = new System.Data.SQLite.SQLiteCommand(@"UPDATE DYN_salle SET propriete=@proprieteXML, affluence=@affluenceXML, demandeTravaux=@demandeTravaux, travaux=@travaux, recettes=@recettesXML WHERE id_salle=@idSalle", dbinfos.Item1))
                        {
                            commandUp.Prepare();
                            System.Data.SQLite.SQLiteParameter proprieteXML = new System.Data.SQLite.SQLiteParameter("@proprieteXML", System.Data.DbType.String);
                            System.Data.SQLite.SQLiteParameter affluenceXML = new System.Data.SQLite.SQLiteParameter("@affluenceXML", System.Data.DbType.String);
                            System.Data.SQLite.SQLiteParameter recettesXML = new System.Data.SQLite.SQLiteParameter("@recettesXML", System.Data.DbType.String);
                            System.Data.SQLite.SQLiteParameter travaux = new System.Data.SQLite.SQLiteParameter("@travaux", System.Data.DbType.Boolean);
                            System.Data.SQLite.SQLiteParameter demandeTravaux = new System.Data.SQLite.SQLiteParameter("@demandeTravaux", System.Data.DbType.Boolean);

                            // In this branch the three XML strings are compressed before they are
                            // stored.
                            proprieteXML.Value = String_Utils.CompressString(propriete);
                            affluenceXML.Value = String_Utils.CompressString(affluence);
                            recettesXML.Value = String_Utils.CompressString(recettes);
                            // Both works flags are cleared, so a reinitialised arena starts with
                            // no pending or running works.
                            travaux.Value = 0;
                            demandeTravaux.Value = false;
                            commandUp.Parameters.Add(proprieteXML);
                            commandUp.Parameters.Add(affluenceXML);
                            commandUp.Parameters.Add(recettesXML);
                            commandUp.Parameters.Add(travaux);
                            commandUp.Parameters.Add(demandeTravaux);
                            commandUp.Parameters.AddWithValue("@idSalle", _me.IdSalle);

                            commandUp.ExecuteNonQuery();
                        }
                    }
                }

                // Replaces the team's cached arena with one built from the ids. In the insert
                // branch that is the id just assigned.
                _me.Salle = new SalleXML(_me.IdEquipe, _me.IdSalle);

                retour = "fin generation";

                // The connection is reset only when Item2 is true.
                if (dbinfos.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception e)
            {
                // Failures are logged with the class and method name rather than rethrown, and the
                // method then returns the empty string.
                Monitoring.Exception(e, "SalleDataFactory" + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserLaSalleDeLEquipe"));
            }
            return retour;
        }

    }
}
