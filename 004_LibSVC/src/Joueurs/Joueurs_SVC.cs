/*
 * Manages players for the simulation. It keeps the shared in-memory player list
 * (Joueurs_Memoire.ListeJoueurs) and its id-to-index map (CorrespondanceIdJoueurs) consistent,
 * answers lookups, writes changes through Joueurs_DAO, and runs the periodic passes for contracts,
 * ageing, injuries, languages, affinities, retirement and automatic recruiting. The id-based
 * accessors resolve players through RechercherJoueurParId, which trusts the map, rebuilds it
 * through CreateHastable when an entry points at the wrong player, and reads from the database
 * when the id is not in memory. Deletion nulls a list slot instead of removing it, so indexes stay
 * valid until the next CreateHastable. Many methods catch exceptions, report them to Monitoring
 * and return a default such as 0, null, false or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Diagnostics;
using System.Data.SQLite;
using LibCONSTANTES.Competitions.Clubs;
using LibMETIER.Competitions;
using LibMETIER.Joueurs;
using LibSVC.Design;

namespace LibSVC.Joueurs
{
    /// <summary>
    /// Holds only static members. The state it works on lives in the LibMEMOIRE stores
    /// (Joueurs_Memoire, EquipesClubs_Memoire, Partie_Memoire), so every call sees and changes the
    /// same shared lists and the game's shared Random.
    /// </summary>
    public class Joueurs_SVC
    {
        #region Constantes

        /// <summary>
        /// Prefix that starts every Monitoring message logged by this class, followed by " &gt; "
        /// and the method name.
        /// </summary>
        private const String nomClasse = "Joueurs_SVC";

        #endregion

        #region Gestion des hastables

        /// <summary>
        /// Instancie un joueur
        /// </summary>
        /// <param name="jou"></param>
        /// <returns></returns>
        public static Joueur InstancierJoueur(Joueur jou, AfficherNotes affichageNotes, LibMETIER.Scouting.RapportScouting rapport, List<LibMETIER.Joueurs.JoueurInteret> _interets = null)
        {
            // Completes a player object after it has been read. It attaches the given notes
            // display and scouting report, creates and persists a notes record when none is given,
            // fills the interests and resolves the national team from the chosen selection
            // country. The object is changed in place and the same reference is returned.
            // AjouterJoueur passes null notes, so a row is always created there.
            // RechercherJoueurComplet passes whatever RechercherAffichagesNotes returned, so a row
            // is created only when that lookup yields null.
            try
            {

                // A null player is returned unchanged, so a null from the DAO read in
                // RechercherJoueurComplet flows straight back to the caller.
                if (jou != null)
                {
                    // Both fields are overwritten even when the argument is null, so passing null
                    // for the report clears any report the object already carried.
                    jou.AffichageNotes = affichageNotes;
                    jou.RapportSurLeJoueur = rapport;

                    // No notes display was supplied. A default one built with false is tied to the
                    // player's current team and player id and stored in the database before use.
                    if (jou.AffichageNotes == null)
                    {
                        jou.AffichageNotes = new AfficherNotes(false);
                        jou.AffichageNotes.IdEquipe = jou.EtatCivil.IdEquipe;
                        jou.AffichageNotes.IdJoueur = jou.EtatCivil.IdJoueur;

                        //Création de la note dans la BDD
                        AfficherNotes_SVC.Creer(jou.AffichageNotes);
                    }

                    // Set unconditionally so that a supplied notes object always ends up with the
                    // player's current team id, whatever value it came in with.
                    jou.AffichageNotes.IdEquipe = jou.EtatCivil.IdEquipe;

                    // On rapatrie les intérêts
                    if (_interets == null)
                    {
                        // Without a caller-supplied list, the interests are queried for this one
                        // player from Interets_Equipes_SVC. Callers that already hold the list can
                        // pass it through _interets to avoid the query.
                        jou.Mental.ListeInterets = Interets_Equipes_SVC.RechercherTousLesInteretsDUnJoueur(jou.EtatCivil.IdJoueur);
                    }
                    else
                    {
                        // The list is stored by reference, not copied, so later changes made by
                        // the caller to that list are seen by the player.
                        jou.Mental.ListeInterets = _interets;
                    }

                    // Only a positive selection country triggers the lookup. With 0, whatever
                    // EquipeNationaleChoisie the object already holds is left untouched.
                    if (jou.EtatCivil.IdPaysSelectionChoisie > 0)
                    {
                        jou.EtatCivil.EquipeNationaleChoisie = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleIdParPays(jou.EtatCivil.IdPaysSelectionChoisie, jou.EtatCivil.Sexe);
                    }
                }
      
            }
            catch(Exception exc)
            {
                // Any failure is logged and the partly prepared object is still returned, so
                // callers cannot tell from the result that notes, interests or the national team
                // may be missing.
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("InstancierJoueur"));
            }

            return jou;
        }
        /// <summary>
        /// Methode qui permet d'enlever un joueur de la correspondance des tables de hashages
        /// </summary>
        /// <param name="idj"></param>
        public static void EnleverJoueur(int idj)
        {
            //Position du joueur à enlever dans la ListeDesJoueurs
            int position = (int)LibMEMOIRE.Joueurs.Joueurs_Memoire.CorrespondanceIdJoueurs[idj];
        }

        
        /// <summary>
        /// Recrée les tables de hashages, supprime les joueurs erronées si besoins
        /// </summary>
        public static void CreateHastable()
        {
            // Rebuilds the id-to-index map from scratch after the player list has changed shape,
            // then purges club rosters of ids that no longer exist in memory.
            // RechercherJoueurParId calls it when it meets a stale entry, so a rebuild can happen
            // in the middle of any lookup.
            try
            {
                // Null slots left by SupprimerUnJoueur are removed first. This shifts the later
                // players down, which is why the map is cleared and every index recomputed rather
                // than patched.
                LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.RemoveAll(u => u == null);

                //Joueurs
                LibMEMOIRE.Joueurs.Joueurs_Memoire.CorrespondanceIdJoueurs.Clear();

                // Each player id is mapped to its current list position. For example, a list [id
                // 40, id 7, id 91] gives 40→0, 7→1 and 91→2. Add throws when two players share an
                // id. The catch below then logs it, leaves the map holding only the entries made
                // before the duplicate, and skips the roster purge.
                for (int i = 0; i < LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.Count; i++)
                {
                    LibMEMOIRE.Joueurs.Joueurs_Memoire.CorrespondanceIdJoueurs.Add(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdJoueur, i);
                }

                //Equipes
                for (int i = 0; i < LibMEMOIRE.Equipes.EquipesClubs_Memoire.ListeEquipe.Count; i++)
                {
                    // Roster ids of every club team in EquipesClubs_Memoire that have no entry in
                    // the rebuilt map, such as deleted players, are removed, so rosters only name
                    // players present in memory.
                    for (int j = 0; j < LibMEMOIRE.Equipes.EquipesClubs_Memoire.ListeEquipe[i].ListeJoueurs.Count; j++)
                    {
                        if (!LibMEMOIRE.Joueurs.Joueurs_Memoire.CorrespondanceIdJoueurs.ContainsKey(LibMEMOIRE.Equipes.EquipesClubs_Memoire.ListeEquipe[i].ListeJoueurs[j]))
                        {
                            LibMEMOIRE.Equipes.EquipesClubs_Memoire.ListeEquipe[i].ListeJoueurs.RemoveAt(j);
                            // Steps back after RemoveAt because the next id has slid into slot j.
                            // With roster [5, 9, 12] and 9 missing, j goes 1 → 0 → 1 and 12 is
                            // still checked.
                            j--;
                        }
                    }
                }


                
            }
            catch (Exception exc)
            {
                // An exception here leaves the map and rosters only partly rebuilt. The next
                // mismatched entry met by RechercherJoueurParId triggers another rebuild.
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CreateHastable"));
            }
        }

        #endregion

        #region Ajout/Modif/Suppr DB

        /// <summary>
        /// Ajoute un joueurs à l'équipe sélectionnée et à la BDD
        /// </summary>
        /// <param name="idt"></param>
        /// <param name="joueur"></param>
        public static void AjouterJoueurDansEquipe(int idt, Joueur joueur)
        {
            // Puts a non-retired player on a club roster in memory and sets the player's team id.
            // Nothing is written to the database here; AjouterJoueur follows this call with
            // UpdateTeamId to persist the team id.
            try
            {
                // Retired players (Retraite other than 0) are ignored entirely, so neither any
                // roster nor the team id changes for them.
                if (joueur.EtatCivil.Retraite == 0)
                {
                    try
                    {
                        // The id is first taken off the roster held at index 0 of
                        // EquipesClubs_Memoire.ListeEquipe. List.Remove just returns false when
                        // the id is absent, and the empty catch only absorbs failures such as an
                        // empty team list.
                        LibMEMOIRE.Equipes.EquipesClubs_Memoire.ListeEquipe[0].ListeJoueurs.Remove(joueur.EtatCivil.IdJoueur);
                    }
                    catch { }

                    //équipe sélectionnée
                    LibMETIER.Equipes.Clubs.EquipeClub _equipeSelec = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(idt);

                    // There is no duplicate check, so if the id is already on this roster it will
                    // appear twice.
                    _equipeSelec.ListeJoueurs.Add(joueur.EtatCivil.IdJoueur);

                    // Only the in-memory team id changes. Apart from the index-0 roster above, no
                    // previous team's roster is touched.
                    joueur.EtatCivil.IdEquipe = idt;
                    // The foreign-player counters are refreshed only for a real team id above 0.
                    if(idt > 0) LibSVC.Equipes.EquipesClubs_SVC.UpdateNbEtrangers(_equipeSelec);
                }
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterJoueurDansEquipe"));
            }
        }

        /// <summary>
        /// Ajoute un joueurs à l'équipe sélectionnée et à la BDD
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="id_equipe"></param>
        public static void AjouterJoueurADispositionDansEquipe(Joueur joueur, int id_equipe)
        {
            // Adds the player to a team's list of players made available to it, using the generic
            // Equipes_SVC lookup so any kind of team can be targeted. Only the team's list
            // changes. The player's IdEquipeDisposition and the database are left alone, and a
            // null team lookup is silently ignored.
            try
            {
                //équipe sélectionnée
                LibMETIER.Equipes.Equipe _equipeSelec = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe);

                if (_equipeSelec != null)
                {
                    _equipeSelec.ListeJoueursADisposition.Add(joueur.EtatCivil.IdJoueur);
                }
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterJoueurADispositionDansEquipe"));
            }
        }

        /// <summary>
        /// Ajoute un joueur espoir à l'équipe sélectionnée et à la BDD
        /// </summary>
        /// <param name="idt"></param>
        /// <param name="idj"></param>
        public static void AjouterEspoirDansEquipe(int idt, int idj)
        {
            // Attaches a young player to a club roster by id and sets the player's team id from
            // the team object. Nothing is written to the database, and the player is not removed
            // from any previous roster.
            try
            {
                Joueur _joueur = Joueurs_SVC.RechercherJoueurParId(idj);

                //équipe sélectionnée
                LibMETIER.Equipes.Clubs.EquipeClub _equipeSelec = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(idt);

                // The id is added before the player is dereferenced. If RechercherJoueurParId
                // returned null, the roster still gains the id, while the NullReferenceException
                // on the next line is logged.
                _equipeSelec.ListeJoueurs.Add(idj);

                _joueur.EtatCivil.IdEquipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(idt).IdEquipe;
                
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterEspoirDansEquipe"));
            }
        }

        #endregion

        #region Recherche

        /// <summary>
        /// This and the three following methods pass straight through to Joueurs_DAO for random
        /// first names and surnames filtered by nationality id and sex. Nothing is cached here, so
        /// every call queries the data layer.
        /// </summary>
        public static String rechercherUnPrenomAuHasard(int id_nationalite, byte sexe)
        {
            return LibDAO.Joueurs.Joueurs_DAO.rechercherUnPrenomAuHasard(id_nationalite, sexe);
        }

        public static List<String> rechercherListePrenomAuHasard(int id_nationalite, byte sexe)
        {
            return LibDAO.Joueurs.Joueurs_DAO.rechercherListePrenomAuHasard(id_nationalite, sexe);
        }

        public static String rechercherUnNomAuHasard(int id_nationalite, byte sexe)
        {
            return LibDAO.Joueurs.Joueurs_DAO.rechercherUnNomAuHasard(id_nationalite, sexe);
        }

        public static List<String> rechercherListeNomAuHasard(int id_nationalite, byte sexe)
        {
            return LibDAO.Joueurs.Joueurs_DAO.rechercherListeNomAuHasard(id_nationalite, sexe);
        }

        /// <summary>
        /// Like the other one-line accessors below, this dereferences the result of
        /// RechercherJoueurParId without a null check and has no try block. An id that resolves to
        /// null therefore throws NullReferenceException to the caller.
        /// </summary>
        public static byte RechercherSexeJoueur(int id_joueur)
        {
            return Joueurs_SVC.RechercherJoueurParId(id_joueur).EtatCivil.Sexe;
        }

        /// <summary>
        /// Méthode qui permet de rechercher l'id de l'équipe pour un joueur donné
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <returns></returns>
        public static int RechercherEquipeIdJoueur(int id_joueur)
        {
            return Joueurs_SVC.RechercherJoueurParId(id_joueur).EtatCivil.IdEquipe;
        }

        /// <summary>
        /// Méthode qui permet de rechercher le nom d'un joueur donné
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <returns></returns>
        public static String RechercherNomCompletJoueur(int id_joueur)
        {
            return Joueurs_SVC.RechercherJoueurParId(id_joueur).EtatCivil.NomComplet;
        }

        public static String RechercherNomCourtJoueur(int id_joueur)
        {
            return Joueurs_SVC.RechercherJoueurParId(id_joueur).EtatCivil.NomCourt;
        }

        public static String RechercherNomJoueur(int id_joueur)
        {
            return Joueurs_SVC.RechercherJoueurParId(id_joueur).EtatCivil.Joueur_nom;
        }


        public static JoueurEtatCivil RechercherJoueurEtatCivil(int id_joueur)
        {
            return Joueurs_SVC.RechercherJoueurParId(id_joueur).EtatCivil;
        }

        public static JoueurEtat RechercherJoueurMoral(int idj)
        {
            return Joueurs_SVC.RechercherJoueurParId(idj).EtatDuJoueur;
        }

        /// <summary>
        /// Méthode qui permet de rechercher les aptitudes d'un joueur donné dans les joueurs à disposition, en fonction de la base de données.
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <returns></returns>
        public static JoueurAptitudes RechercherJoueurAptitudes(int id_joueur)
        {
            // The aptitudes come from the shared in-memory player when the id is mapped. They come
            // from a fresh database read only when RechercherJoueurParId falls back to
            // RechercherJoueurComplet.
            return Joueurs_SVC.RechercherJoueurParId(id_joueur).Aptitudes;
        }

        /// <summary>
        /// Counted directly by the DAO for the given player and team; no in-memory data is
        /// involved.
        /// </summary>
        public static int RechercherCountStatJoueurMoyenne(int idj, int id_equipe)
        {
            return LibDAO.Joueurs.Joueurs_DAO.RechercherCountStatJoueurMoyenne(idj, id_equipe);
        }

        /// <summary>
        /// Méthode qui permet de rechercher un joueur complet par son id en base de données.
        /// </summary>
        /// <param name="idj"></param>
        /// <returns></returns>
        public static Joueur RechercherJoueurComplet(int idj)
        {
            // Builds a full player from the database as of the current game date, with its notes
            // display for (idj, 0) and no scouting report, then completes it through
            // InstancierJoueur. The result is not added to ListeJoueurs or to the map. Each call
            // for an unmapped id therefore queries again and returns a new object, and changes
            // made to it are not seen by other callers.
            return InstancierJoueur(LibDAO.Joueurs.Joueurs_DAO.RechercherJoueurComplet(idj, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle), LibDAO.Joueurs.Joueurs_DAO.RechercherAffichagesNotes(idj,0), null);
        }

        /// <summary>
        /// Méthode qui permet de rechercher un joueur par son id.
        /// </summary>
        /// <returns>Objet Joueur</returns>
        public static Joueur RechercherJoueurParId(int idj)
        {
            // Main id lookup. A mapped id returns the shared in-memory object, an unmapped id is
            // loaded from the database, and any exception yields null.
            try
            {
                if (LibMEMOIRE.Joueurs.Joueurs_Memoire.CorrespondanceIdJoueurs.ContainsKey(idj))
                {
                    int position = Convert.ToInt32(LibMEMOIRE.Joueurs.Joueurs_Memoire.CorrespondanceIdJoueurs[idj]);
                    
                    //Si l'id est différent c'est que l'on a un vieux hashtable
                    if (LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[position].EtatCivil.IdJoueur != idj)
                    {
                        // A mismatched entry means the list no longer lines up with the map. The
                        // map is rebuilt and the lookup retried. After a rebuild, every entry
                        // present points at the right player, so the retry either returns directly
                        // or falls back to the database.
                        CreateHastable();
                        return RechercherJoueurParId(idj);
                    }

                    // A mapped slot nulled by SupprimerUnJoueur makes the id check above throw.
                    // The catch turns that into null without rebuilding the map.
                    return LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[position];
                }
                else
                {
                    // Ids absent from memory are read from the database on every call; the object
                    // returned is never stored.
                    return RechercherJoueurComplet(idj);
                }
            }
            catch
            {
                // Index errors, null slots and database failures all end here as null, without
                // logging.
                return null;
            }

        }

        public static JoueurMental RechercherJoueurMental(int idj)
        {
            return Joueurs_SVC.RechercherJoueurParId(idj).Mental;
        }

        public static AfficherNotes RechercherAffichageNotes(int idj)
        {
            AfficherNotes affichage_notes = Joueurs_SVC.RechercherJoueurParId(idj).AffichageNotes;

            return affichage_notes;
        }

        public static double RechercherJoueurMoyenne(int idj)
        {
            return RechercherJoueurParId(idj).Aptitudes.Moyenne;
        }

        /// <summary>
        /// Copies the references into a new list, so callers can reorder or filter it without
        /// touching Joueurs_Memoire.ListeJoueurs, while edits to the players themselves are shared.
        /// Null slots and retired players are included.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueurs()
        {
            List<Joueur> liste_joueurs = new List<Joueur>();

            for (int i = 0; i < LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                liste_joueurs.Add(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i]);
            }

            return liste_joueurs;
        }

        /// <summary>
        /// Keeps every player whose Blesse is non-zero, whatever the value. There is no null-slot
        /// check or try block, so a nulled slot throws to the caller.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueursBlesses()
        {
            List<Joueur> liste_joueurs = new List<Joueur>();

            for (int i = 0; i < LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                if (LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].Blesse != 0)
                {
                    liste_joueurs.Add(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i]);
                }
            }

            return liste_joueurs;
        }

        /// <summary>
        /// Lists national-team candidates of one sex who have not retired internationally. A player
        /// who already chose a selection country qualifies only for that country. A player with no
        /// choice (0) qualifies when either nationality is contained in the country. For example, a
        /// player holding nationalities A and B with choice 0 qualifies for both A and B, but after
        /// choosing B only for B. A null country or null list slot throws to the caller.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueursQuiPeuventJouerPourLePays(int id_pays, byte sexe)
        {
            LibMETIER.Geographie.Pays pays = Geographie.Pays_SVC.RechercherPaysParId(id_pays);

            return new List<Joueur>(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.Where(u => 
                u.EtatCivil.Sexe == sexe &&  u.EtatCivil.RetraiteInternationale == 0 &&
                (u.EtatCivil.IdPaysSelectionChoisie == id_pays || (u.EtatCivil.IdPaysSelectionChoisie == 0 && (pays.EstCeQueLaNationaliteEstContenue(u.EtatCivil.Nationalite) || pays.EstCeQueLaNationaliteEstContenue(u.EtatCivil.Nationalite_bis)) ))).ToList());

        }

        /// <summary>
        /// Returns the ids of non-retired players in list order, skipping nulled slots. The
        /// recruitment searches use this as their pool for loans and transfers.
        /// </summary>
        public static List<int> RechercherIdTousLesJoueurs(bool bdd)
        {
            List<int> liste_joueurs = new List<int>();

            for (int i = 0; i < LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                if (LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i] != null && LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Retraite == 0)
                {
                    liste_joueurs.Add(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdJoueur);
                }
            }

            return liste_joueurs;
        }

        /// <summary>
        /// Counts list slots, including any null slots left by SupprimerUnJoueur before the next
        /// CreateHastable.
        /// </summary>
        public static int RechercherCountJoueurs()
        {
            return LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.Count;
        }

        /// <summary>
        /// Keeps players whose team's championship id is positive and is reported playable by
        /// Competitions_SVC. Each candidate costs two lookups (the team's championship, then its
        /// playability), and players with IdEquipe 0 are skipped before either lookup.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueursJouables(bool bdd)
        {
            List<Joueur> liste_joueurs = new List<Joueur>();

            for (int i = 0; i < LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                if (LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdEquipe > 0) 
                {
                    int id_comp = LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdEquipe);

                    if (id_comp > 0 && LibSVC.Competitions.Competitions_SVC.EstCeQueLeChampionnatEstJouable(id_comp))
                    {
                        liste_joueurs.Add(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i]);
                    }
                }
            }

            return liste_joueurs;
        }

        public static List<Joueur> RechercherTousLesJoueursJeunes()
        {
            // Players with Statut 1 who are not retired, in list order.
            return new List<Joueur>(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.Where(u => u.Statut == 1 && u.EtatCivil.Retraite == 0).ToList());
        }

        public static List<Joueur> RechercherTousLesJoueursJeunesPourLeRecrutement(int age_min, int age_max, byte sexe, int nationalite)
        {
            return new List<Joueur>();
        }


        /// <summary>
        /// Unattached players (IdEquipe 0) of the given sex with no signed contract, best first.
        /// The contract check runs once per candidate, after the cheaper team and sex tests.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueursPourLeRecrutementNonJouable(byte sexe)
        {
            List<Joueur> liste_joueurs = new List<Joueur>();

            for (int i = 0; i < LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                if (LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdEquipe == 0 && LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Sexe == sexe 
                    && LibSVC.Contrats.Contrats_SVC.rechercherContratSigneJoueur(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdJoueur) == null)
                {
                    liste_joueurs.Add(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i]);
                }
            }

            // OrderByDescending is a stable sort, so players with equal EtatCivil.Moyenne keep
            // their list order.
            liste_joueurs = liste_joueurs.OrderByDescending(u => u.EtatCivil.Moyenne).ToList();

            return liste_joueurs;
        }


        public static int RechercherJoueurHasardPourTrade(LibMETIER.Equipes.Clubs.EquipeClub equipe)
        {
            // Picks a trade target that would strengthen the team where its bench is weakest. The
            // roster is sorted in place by average, so the caller's team list keeps the new order
            // afterwards, and the top three ids are treated separately. Fewer than three players
            // makes the indexing throw, which is logged and returns 0.
            try
            {
                Random random = LibMEMOIRE.Partie.Partie_Memoire.random;

                // On trie l'équipe par moyenne desc pour éviter les petits joueurs au hasard
                equipe.ListeJoueurs.Sort(LibSVC.Comparaisons.ComparaisonJoueurs.TrierJoueursIntParMoyenneDesc);

                /* 
                 * On détermine le niveau de la rotation pour savoir si on prend un meilleur joueur que lui ou non.
                 */
                double[] poste = new double[] { 0, 0, 0, 0, 0, 0 };

                // poste[1..5] line up with the Poste array's positions; index 0 is never written.
                // For each of the top three, the first position rated 100 (checked in order 1 to
                // 5) is set to -1, which later excludes that position from the search. A player
                // rated 100 in two positions only blocks the first of them.
                for (int i = 0; i < 3; i++)
                {
                    int[] poste_j = RechercherJoueurAptitudes(equipe.ListeJoueurs[i]).Poste;

                    if (poste_j[1] == 100) poste[1] = -1;
                    else if (poste_j[2] == 100) poste[2] = -1;
                    else if (poste_j[3] == 100) poste[3] = -1;
                    else if (poste_j[4] == 100) poste[4] = -1;
                    else if (poste_j[5] == 100) poste[5] = -1;
                }

                // For positions that are not blocked, each bench player can raise a slot to his
                // average if he is rated 100 there and beats the stored value. The else-if chain
                // stops at the first position updated, so one bench player raises at most one
                // slot. Positions with no such bench player stay at 0.
                for (int i = 3; i < equipe.ListeJoueurs.Count; i++)
                {
                    LibMETIER.Joueurs.JoueurAptitudes apt_j = RechercherJoueurAptitudes(equipe.ListeJoueurs[i]);
                    int[] poste_j = apt_j.Poste;

                    // Example: top players rated 100 at positions 1, 5 and 1 leave poste[1] and
                    // poste[5] at -1. Bench players rated 100 at position 3 averaging 11.2 and
                    // 11.8 leave poste[3] = 11.8. Positions 2 and 4 stay 0 if no bench player is
                    // rated 100 there.
                    if (poste[1] >= 0 && poste_j[1] == 100 && apt_j.Moyenne > poste[1]) poste[1] = apt_j.Moyenne;
                    else if (poste[2] >= 0 && poste_j[2] == 100 && apt_j.Moyenne > poste[2]) poste[2] = apt_j.Moyenne;
                    else if (poste[3] >= 0 && poste_j[3] == 100 && apt_j.Moyenne > poste[3]) poste[3] = apt_j.Moyenne;
                    else if (poste[4] >= 0 && poste_j[4] == 100 && apt_j.Moyenne > poste[4]) poste[4] = apt_j.Moyenne;
                    else if (poste[5] >= 0 && poste_j[5] == 100 && apt_j.Moyenne > poste[5]) poste[5] = apt_j.Moyenne;
                }

                // The pick draws from the game's shared Random.
                return RechercherJoueurHasardPourTradeSelonPoste(poste, random, equipe.IdEquipe);
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourTrade"));
                return 0;
            }
        }

        private static int RechercherJoueurHasardPourTradeSelonPoste(double[] poste, System.Random q, int id_equipe)
        {
            // Searches only players in the Championnat_MELTANIA_ID competition on teams listed in
            // MELTANIA_CONSTANTES.IDT_EQUIPES, excluding the requesting team. A player qualifies
            // at any position that is not blocked (-1) if he is rated 100 there and his
            // EtatCivil.Moyenne is more than 0.5 above the slot value. For example, poste[3] =
            // 11.8 admits a player at 12.4 but not one at 12.2, and a slot left at 0 admits any
            // player rated 100 there who averages above 0.5.
            try
            {

                // On recherche dans les équipes de division sup
                // On garde un joueur
                int id_j = RechercherJoueursChampionnat(Competition.Championnat_MELTANIA_ID).Where(i => i.EtatCivil.IdEquipe != id_equipe && LibCONSTANTES.Competitions.Clubs.MELTANIA_CONSTANTES.IDT_EQUIPES.Contains(i.EtatCivil.IdEquipe)
                     && ((poste[1] > -1 && i.Aptitudes.Aptitude_meneur == 100 && i.EtatCivil.Moyenne > poste[1] + 0.5) ||
                    (poste[2] > -1 && i.Aptitudes.Aptitude_arriere == 100 && i.EtatCivil.Moyenne > poste[2] + 0.5) ||
                    (poste[3] > -1 && i.Aptitudes.Aptitude_ailier == 100 && i.EtatCivil.Moyenne > poste[3] + 0.5) ||
                    (poste[4] > -1 && i.Aptitudes.Aptitude_interieur == 100 && i.EtatCivil.Moyenne > poste[4] + 0.5) ||
                    (poste[5] > -1 && i.Aptitudes.Aptitude_pivot == 100 && i.EtatCivil.Moyenne > poste[5] + 0.5)))
                     .Select(i => i.EtatCivil.IdJoueur).OrderBy(x => q.Next()).FirstOrDefault();

                // Ordering by a fresh random key per element shuffles the matches, and
                // FirstOrDefault yields 0 when none qualify. The test then also maps any
                // non-positive id to 0.
                if (id_j > 0)
                    return id_j;
                else
                    return 0;

              }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourTradeSelonPoste"));
                return 0;
            }
        }

        private static List<Joueur> RechercherJoueursChampionnat(int id_championnat)
        {
            // Gathers the players of every team in the competition, team by team. Each team's
            // block is sorted by RechercherJoueursEquipe, but the combined list is not sorted as a
            // whole. A null competition throws to the caller.
            List<Joueur> liste = new List<Joueur>();

            LibMETIER.Competitions.Clubs.CompetitionClub comp = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(id_championnat);

            for (int i = 0; i < comp.ListEquipes.Count; i++)
            {
                liste.AddRange(Joueurs_SVC.RechercherJoueursEquipe(comp.ListEquipes[i]));
            }
            return liste;
        }

        /// <summary>
        /// Recherche un joueur adapté à la demande passée en paramètre.
        /// Je me sers de ça pour les achats de joueurs en automatique, quand on met des gros militaires.
        /// Ainsi je cherche un joueur en fonction de ce qui lui manque.
        /// Dans un premier temps de check que c'est un joueur acceptable, pour cela je cherche parmi les espoirs l'équipe qui n'ont pas de joueurs.
        /// </summary>
        /// <param name="idt"></param>
        /// <param name="Poste"></param>
        /// <param name="valmin"></param>
        /// <param name="valmax"></param>
        /// <param name="ChienMax"></param>
        /// <returns></returns>
        public static int RechercherJoueurHasardPourRecrutement(int idt, int[] Poste, long valmin, long valmax, int ChienMax, int pret_chance, int transfert_chance, int type_joueur)
        {
            // Chooses a random recruit for team idt who meets the minimum position ratings in
            // Poste[1..5] and a value window. There are three modes: a transfer of a contracted
            // player when transfert_chance is 1, a loan when the random loan draw succeeds, and
            // otherwise a player from the roster of team id 0. Returns the chosen id, or 0 when
            // none was found within 30 + ChienMax attempts.
            int os = 0;
            // On va rechercher un joueur hasard pour une équipe, les critères seront passés en paramètre avec les militaires.
            try
            {
                Random rd = LibMEMOIRE.Partie.Partie_Memoire.random;
                int i = 0;
                // Booléen de la boucle
                bool Difference = false;
                bool transfert = false;
                // Any value other than 1 means no transfer search. Inside the loop a transfer
                // takes precedence over a loan.
                if (transfert_chance == 1)
                {
                    transfert = true;
                }

                // Check si on prend un joueur free ou prêté.
                bool pret = false;
                // Loan chance by level: 1 gives 1 in 40, 2 gives 1 in 25 and 3 gives 1 in 15,
                // because rd.Next(0, n) returns 0 to n-1 and only 1 succeeds. Any other level
                // never loans.
                switch (pret_chance)
                {
                    case 1:
                        if (rd.Next(0, 40) == 1)
                        {
                            pret = true;
                        }
                        break;
                    case 2:
                        if (rd.Next(0, 25) == 1)
                        {
                            pret = true;
                        }
                        break;
                    case 3:
                        if (rd.Next(0, 15) == 1)
                        {
                            pret = true;
                        }
                        break;
                    default:
                        // 0 ou > on recrute pas de prêtés.
                        break;
                }

                // Loans are then allowed only when the game month is 7 to 11; outside that window
                // the draw above is discarded.
                if (LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Month < 7 || LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Month > 11 ) 
                {
                    pret = false;
                }

                LibMETIER.Equipes.Clubs.EquipeClub _me = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(idt);
                int id_pays = 1; // On met les US par défaut, comme ça, ça prend des joueurs US si l'équipe n'est pas assignée

                // The country used for the foreign-player rule is the championship's country when
                // the team has a championship, otherwise the team's own PaysId.
                if (_me.ChampionnatId > 0)
                {
                    id_pays = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(_me.ChampionnatId).ChampionnatPays;
                } else {
                   
                    id_pays = _me.PaysId;
                }

                // On check si on peut prendre un joueur étranger
                LibMETIER.Competitions.Competition comp = new LibMETIER.Competitions.Competition();
                // Without a championship, an empty Competition is passed to the quota lookups
                // below.
                if (_me.ChampionnatId > 0)
                {
                    comp = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(_me.ChampionnatId);
                }
                bool etrangers = true;
                bool US = true;

                // Quota rules: once NbEtrangers reaches the foreign maximum, only players whose
                // Nationalite equals id_pays pass. Otherwise, once NbUSA reaches its own maximum,
                // players with Nationalite 2 are refused. A Championnat_MELTANIA_ID team skips
                // both limits.
                if (_me.ChampionnatId != Competition.Championnat_MELTANIA_ID) // Pas de contrainte pour le draft
                {
                    if (_me.NbEtrangers >= LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherEtrangerMax(comp))
                    {
                        etrangers = false;
                        US = false;
                    }
                    else if (_me.NbUSA >= LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherUSAMax(comp))
                    {
                        US = false;
                    }
                }

                int position_random_joueur = 0;

                List<int> listej = new List<int>();

                LibMETIER.Joueurs.Joueur _temp = null;
                // Loans and transfers draw from every non-retired player, while the free mode
                // draws from the roster of team id 0. The start position is random. With an empty
                // pool, rd.Next(0, 0) returns 0, indexing the list throws, and the method ends up
                // returning 0 after logging.
                if (pret || transfert)
                {
                    listej = RechercherIdTousLesJoueurs(false);
                    position_random_joueur = rd.Next(0, listej.Count);
                }
                else
                {
                    listej = RechercherJoueursIdEquipe(0);
                    position_random_joueur = rd.Next(0, listej.Count);
                }

                int position = position_random_joueur;

                // Each pass tests one candidate and then widens the value window by 364000 on both
                // sides, so pass n (counting from 0) accepts a Valeur between valmin − 364000·n
                // and valmax + 364000·n. For example, with 1,000,000 to 2,000,000 the second pass
                // accepts 636,000 to 2,364,000. The for-loop's increment also runs after continue.
                try
                {
                    // Variable comparative 1 : panel des joueurs pour lesquels il est intéressant de signer+

                    for (; !Difference && i < 30 + ChienMax; i++, valmin -= 364000, valmax += 364000)
                    {
                        // Transfer candidates must meet the quota rules and Statut 0, play for a
                        // team (IdEquipe > 0) whose championship is not Championnat_MELTANIA_ID,
                        // and have Blesse of at most 1. They must also fall in the current value
                        // window, meet every requested position rating, not be retired and not be
                        // on loan.
                        if (transfert)
                        {
                            _temp = RechercherJoueurParId(listej[position]);

                            try
                            {
                                int[] postej = _temp.Aptitudes.Poste;

                                // Le test sur le free se fait dans sur la Boucle, ainsi je sélection si c'est un joueur free ou transfert dans une seule et même boucle.
                                if (_temp != null && (etrangers || (!etrangers && id_pays == _temp.EtatCivil.Nationalite))
                                    && ( _temp.Statut == 0)
                                    && (US || (!US && _temp.EtatCivil.Nationalite != 2)  )
                                    && (_temp.EtatCivil.IdEquipe > 0 && LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(_temp.EtatCivil.IdEquipe) != Competition.Championnat_MELTANIA_ID)
                                    && _temp.Blesse <= 1
                                    && _temp.Aptitudes.Valeur >= valmin && _temp.Aptitudes.Valeur <= valmax
                                    && postej[1] >= Poste[1] && postej[2] >= Poste[2] && postej[3] >= Poste[3] && postej[4] >= Poste[4] && postej[5] >= Poste[5]
                                    && _temp.EtatCivil.Retraite == 0
                                    && !LibSVC.Contrats.Pret_SVC.IsJoueurPrete(_temp.EtatCivil.IdEquipe, _temp.EtatCivil.IdJoueur))
                                {
                                    os = _temp.EtatCivil.IdJoueur;
                                    Difference = true;
                                }

                                // The next candidate is a random step of 1 to Count−1 ahead.
                                // Overshooting the end restarts at 0 rather than wrapping; for
                                // example, Count 10, position 8 and step 5 give 0. The step is
                                // also taken after a match, but the loop then stops on Difference.
                                position = position + rd.Next(1, listej.Count);
                                if (position >= listej.Count)
                                {
                                    position = 0;
                                }

                            }
                            catch (Exception exc)
                            {
                                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
                                continue;
                            }
                        }
                        else if (pret)
                        {
                            // Loan candidates face the same filters except the value window, which
                            // is replaced by an average band around the team: at least the team
                            // average − 0.5 and below the team average + 2. A team averaging 11.0
                            // therefore accepts 10.5 up to, but not including, 13.0.
                            _temp = RechercherJoueurParId(listej[position]);

                            try
                            {
                                // The team average is recomputed for every loan candidate
                                // examined.
                                double moyenne_equipe = LibSVC.Equipes.EquipesClubs_SVC.GetMoyenneEquipe(idt);
                                int[] postej = _temp.Aptitudes.Poste;

                                // Le test sur le free se fait dans sur la Boucle, ainsi je sélection si c'est un joueur free ou transfert dans une seule et même boucle.
                                if (_temp != null && (etrangers || (!etrangers && id_pays == _temp.EtatCivil.Nationalite))
                                    && (_temp.Statut == 0)
                                    && (US || (!US && _temp.EtatCivil.Nationalite != 2))
                                    &&  (_temp.EtatCivil.IdEquipe > 0 && LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(_temp.EtatCivil.IdEquipe) != Competition.Championnat_MELTANIA_ID)    
                                    && _temp.EtatCivil.Moyenne >= moyenne_equipe - 0.5 && _temp.EtatCivil.Moyenne < moyenne_equipe + 2
                                    && _temp.Blesse <= 1
                                    && postej[1] >= Poste[1] && postej[2] >= Poste[2] && postej[3] >= Poste[3] && postej[4] >= Poste[4] && postej[5] >= Poste[5]
                                    && _temp.EtatCivil.Retraite == 0
                                    && !LibSVC.Contrats.Pret_SVC.IsJoueurPrete(_temp.EtatCivil.IdEquipe, _temp.EtatCivil.IdJoueur))
                                {
                                    os = _temp.EtatCivil.IdJoueur;
                                    Difference = true;
                                }

                                position = position + rd.Next(1, listej.Count);
                                if (position >= listej.Count)
                                {
                                    position = 0;
                                }

                            }
                            catch (Exception exc)
                            {
                                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
                                continue;
                            }
                        }
                        else
                        {
                            try
                            {
                                // In free mode, a candidate that fails Statut 0 or the filters
                                // moves to the next list slot in order, wrapping from the end back
                                // to 0, instead of taking the random step used for loans and
                                // transfers. The value window still widens on each pass.
                                _temp = RechercherJoueurParId(listej[position]);

                                if (_temp != null && _temp.Statut == 0)
                                {

                                    if (_temp != null)
                                    {
                                        int[] postej = _temp.Aptitudes.Poste;

                                        // Le test sur le free se fait dans sur la Boucle, ainsi je sélection si c'est un joueur free ou transfert dans une seule et même boucle.
                                        if (_temp != null && (etrangers || (!etrangers && id_pays == _temp.EtatCivil.Nationalite))
                                            && (_temp.Statut == 0)
                                            && (US || (!US && _temp.EtatCivil.Nationalite != 2))
                                            && _temp.Blesse <= 1
                                            && _temp.Aptitudes.Valeur >= valmin && _temp.Aptitudes.Valeur <= valmax
                                            && postej[1] >= Poste[1] && postej[2] >= Poste[2] && postej[3] >= Poste[3] && postej[4] >= Poste[4] && postej[5] >= Poste[5]
                                            && _temp.EtatCivil.Retraite == 0)
                                        {
                                            // ATTENTION ! Condition très particulière pour l'équipe reserve de NY :
                                            // Si c'est une draft pick je le recrute pas et on continue
                                            // Si c'est un joueur jeune de l'année ou du N3 de l'année on le prend à 75%
                                            // Si c'est un joueur qui a fait + d'une année en N3 et qui a une moyenne < 10 on le prend pas
                                            int id_championnat_idequipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(idt);
                                            // For a requesting team in Championnat_MELTANIA_ID
                                            // this whole test is true, so the empty branch runs,
                                            // no pick is made and position does not move. Any
                                            // other team takes the candidate that passed the
                                            // filters above.
                                            if (id_championnat_idequipe == Competition.Championnat_MELTANIA_ID && (id_championnat_idequipe == Competition.Championnat_MELTANIA_ID || _temp.RechercherLeCursusDuJoueurDansLaCompetition(Competition.Championnat_MELTANIA_ID, true).AnneesEffectuees <= 1 && !(_temp.Aptitudes.Moyenne > 10) && rd.Next(0, 4) != 1))
                                            {

                                            }
                                            else
                                            {
                                                os = _temp.EtatCivil.IdJoueur;
                                                Difference = true;
                                            }
                                        }
                                        else
                                        {
                                            position++;
                                            if (position == listej.Count)
                                            {
                                                position = 0;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        position++;
                                        if (position == listej.Count)
                                        {
                                            position = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    position++;
                                    if (position == listej.Count)
                                    {
                                        position = 0;
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
                            }
                        }

                    }
                }
                catch (Exception exc)
                {
                    // Failures outside the per-candidate try blocks, such as indexing an empty
                    // pool, end the search, and the method returns the 0 still held in os.
                    LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
                }
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
            }
            return os;
        }

        /// <summary>
        /// Recherche un joueur adapté à la demande passée en paramètre.
        /// Je me sers de ça pour les achats de joueurs en automatique, quand on met des gros militaires.
        /// Ainsi je cherche un joueur en fonction de ce qui lui manque.
        /// Dans un premier temps de check que c'est un joueur acceptable, pour cela je cherche parmi les espoirs l'équipe qui n'ont pas de joueurs.
        /// </summary>
        /// <param name="idt"></param>
        /// <param name="Poste"></param>
        /// <param name="valmin"></param>
        /// <param name="valmax"></param>
        /// <param name="ChienMax"></param>
        /// <returns></returns>
        public static int RechercherJoueurHasardPourRecrutement(int idt, int[] Poste, long valmin, long valmax, int ChienMax, int pret_chance, int transfert_chance)
        {
            // Performs the same search as the overload taking type_joueur, with these differences.
            // The loop does not start on an empty pool, and a null candidate just moves on. The
            // transfer and loan filters use EstCeQueJePeuxRecruterCeJoueur against the recruiting
            // team instead of excluding only Championnat_MELTANIA_ID teams. The loan band compares
            // Aptitudes.Moyenne, and log messages are tagged Transfert, Prêt or Libre.
            int os = 0;
            // On va rechercher un joueur hasard pour une équipe, les critères seront passés en paramètre avec les militaires.
            try
            {
                Random rd = LibMEMOIRE.Partie.Partie_Memoire.random;
                int i = 0;
                // Booléen de la boucle
                bool Difference = false;
                bool transfert = false;
                if (transfert_chance == 1)
                {
                    transfert = true;
                }

                // Check si on prend un joueur free ou prêté.
                bool pret = false;
                switch (pret_chance)
                {
                    case 1:
                        if (rd.Next(0, 40) == 1)
                        {
                            pret = true;
                        }
                        break;
                    case 2:
                        if (rd.Next(0, 25) == 1)
                        {
                            pret = true;
                        }
                        break;
                    case 3:
                        if (rd.Next(0, 15) == 1)
                        {
                            pret = true;
                        }
                        break;
                    default:
                        // 0 ou > on recrute pas de prêtés.
                        break;
                }

                if (LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Month < 7 || LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Month > 11) 
                {
                    pret = false;
                }

                LibMETIER.Equipes.Clubs.EquipeClub _me = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(idt);
                int id_pays = 1; // On met les US par défaut, comme ça, ça prend des joueurs US si l'équipe n'est pas assignée

            
                if (_me.ChampionnatId > 0)
                {
                    id_pays = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(_me.ChampionnatId).ChampionnatPays;
                }
                else
                {

                    id_pays = _me.PaysId;
                }

                // On check si on peut prendre un joueur étranger
                LibMETIER.Competitions.Competition comp = new LibMETIER.Competitions.Competition();
                if (_me.ChampionnatId > 0)
                {
                    comp = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(_me.ChampionnatId);
                }
                bool etrangers = true;
                bool US = true;

                if (_me.ChampionnatId != Competition.Championnat_MELTANIA_ID) // Pas de contrainte pour le draft
                {
                    if (_me.NbEtrangers >= LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherEtrangerMax(comp))
                    {
                        etrangers = false;
                        US = false;
                    }
                    else if (_me.NbUSA >= LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherUSAMax(comp))
                    {
                        US = false;
                    }
                }

                int position_random_joueur = 0;

                List<int> listej = new List<int>();
                if (pret || transfert)
                {
                    listej = RechercherIdTousLesJoueurs(false);
                    position_random_joueur = rd.Next(0, listej.Count);
                }
                else
                {
                    listej = RechercherJoueursIdEquipe(0);
                    position_random_joueur = rd.Next(0, listej.Count);
                }

                int position = position_random_joueur;

                // Because the loop condition also requires listej.Count > 0, an empty pool skips
                // the loop entirely and 0 is returned without an indexing error.
                try
                {
                    // Variable comparative 1 : panel des joueurs pour lesquels il est intéressant de signer+

                    for (; !Difference && i < 30 + ChienMax && (listej.Count > 0); i++, valmin -= 364000, valmax += 364000)
                    {
                        if (transfert)
                        {
                            LibMETIER.Joueurs.Joueur _temp = RechercherJoueurParId(listej[position]);

                            try
                            {
                                if( null != _temp)
                                {
                                    // Besides the same quota, injury, value, rating, retirement
                                    // and loan tests, a transfer candidate must pass
                                    // EstCeQueJePeuxRecruterCeJoueur for the recruiting team.
                                    int[] postej = _temp.Aptitudes.Poste;

                                    // Le test sur le free se fait dans sur la Boucle, ainsi je sélection si c'est un joueur free ou transfert dans une seule et même boucle.
                                    if (_temp != null && (etrangers || (!etrangers && id_pays == _temp.EtatCivil.Nationalite))
                                        && (_temp.Statut == 0)
                                        && (US || (!US && _temp.EtatCivil.Nationalite != 2))
                                        && (_temp.EtatCivil.IdEquipe > 0 && Joueurs_SVC.EstCeQueJePeuxRecruterCeJoueur(_temp, _me) )
                                        && _temp.Blesse <= 1
                                        && _temp.Aptitudes.Valeur >= valmin && _temp.Aptitudes.Valeur <= valmax
                                        && postej[1] >= Poste[1] && postej[2] >= Poste[2] && postej[3] >= Poste[3] && postej[4] >= Poste[4] && postej[5] >= Poste[5]
                                        && _temp.EtatCivil.Retraite == 0
                                        && !LibSVC.Contrats.Pret_SVC.IsJoueurPrete(_temp.EtatCivil.IdEquipe, _temp.EtatCivil.IdJoueur))
                                    {
                                        os = _temp.EtatCivil.IdJoueur;
                                        Difference = true;
                                    }

                                    position = position + rd.Next(1, listej.Count);
                                    if (position >= listej.Count)
                                    {
                                        position = 0;
                                    }
                                }
                                else
                                {
                                    // Le joueur est nul, NMP on passe au suivant
                                    position = position + rd.Next(1, listej.Count);
                                    // A null candidate gets the same random step, so an id that
                                    // cannot be resolved does not stall the search.
                                    if (position >= listej.Count)
                                    {
                                        position = 0;
                                    }
                                }

                            }
                            catch (Exception exc)
                            {
                                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > Transfert > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
                                continue;
                            }
                        }
                        else if (pret)
                        {
                            LibMETIER.Joueurs.Joueur _temp = RechercherJoueurParId(listej[position]);

                            try
                            {
                                if (_temp != null)
                                {
                                    // The loan band here is measured with Aptitudes.Moyenne and is
                                    // checked against a team average recomputed for each non-null
                                    // candidate.
                                    double moyenne_equipe = LibSVC.Equipes.EquipesClubs_SVC.GetMoyenneEquipe(idt);
                                    int[] postej = _temp.Aptitudes.Poste;

                                    // Le test sur le free se fait dans sur la Boucle, ainsi je sélection si c'est un joueur free ou transfert dans une seule et même boucle.
                                    if (_temp != null && (etrangers || (!etrangers && id_pays == _temp.EtatCivil.Nationalite))
                                        && (_temp.Statut == 0)
                                        && (US || (!US && _temp.EtatCivil.Nationalite != 2))
                                        && (_temp.EtatCivil.IdEquipe > 0 && Joueurs_SVC.EstCeQueJePeuxRecruterCeJoueur(_temp, _me))
                                        && _temp.Aptitudes.Moyenne >= moyenne_equipe - 0.5 && _temp.Aptitudes.Moyenne < moyenne_equipe + 2
                                        && _temp.Blesse <= 1
                                        && postej[1] >= Poste[1] && postej[2] >= Poste[2] && postej[3] >= Poste[3] && postej[4] >= Poste[4] && postej[5] >= Poste[5]
                                        && _temp.EtatCivil.Retraite == 0
                                        && !LibSVC.Contrats.Pret_SVC.IsJoueurPrete(_temp.EtatCivil.IdEquipe, _temp.EtatCivil.IdJoueur))
                                    {
                                        os = _temp.EtatCivil.IdJoueur;
                                        Difference = true;
                                    }

                                    position = position + rd.Next(1, listej.Count);
                                    if (position >= listej.Count)
                                    {
                                        position = 0;
                                    }
                                }
                                else
                                {
                                    position = position + rd.Next(1, listej.Count);
                                    if (position >= listej.Count)
                                    {
                                        position = 0;
                                    }
                                }


                            }
                            catch (Exception exc)
                            {
                                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > Prêt >  " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
                                continue;
                            }
                        }
                        else
                        {
                            try
                            {
                                // Free mode keeps the sequential scan: any candidate that is null
                                // or fails the filters advances position by one with wrap-around
                                // to 0.
                                LibMETIER.Joueurs.Joueur _temp = RechercherJoueurParId(listej[position]);

                                if (_temp != null)
                                {
                                    int[] postej = _temp.Aptitudes.Poste;

                                    // Le test sur le free se fait dans sur la Boucle, ainsi je sélection si c'est un joueur free ou transfert dans une seule et même boucle.
                                    if (_temp != null && (etrangers || (!etrangers && id_pays == _temp.EtatCivil.Nationalite))
                                        && (_temp.Statut == 0)
                                        && (US || (!US && _temp.EtatCivil.Nationalite != 2))
                                        && _temp.Blesse <= 1
                                        && _temp.Aptitudes.Valeur >= valmin && _temp.Aptitudes.Valeur <= valmax
                                        && postej[1] >= Poste[1] && postej[2] >= Poste[2] && postej[3] >= Poste[3] && postej[4] >= Poste[4] && postej[5] >= Poste[5]
                                        && _temp.EtatCivil.Retraite == 0)
                                    {
                                        // ATTENTION ! Condition très particulière pour l'équipe reserve 
                                        // Si c'est une draft pick je le recrute pas et on continue
                                        // Si c'est un joueur jeune de l'année ou du N2 de l'année on le prend à 75%
                                        // Si c'est un joueur qui a fait + d'une année en N3 et qui a une moyenne < 10 on le prend pas
                                        int id_championnat_idequipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(idt);
                                        // As in the other overload, a Championnat_MELTANIA_ID
                                        // recruiting team always lands in the empty branch here,
                                        // so free-mode searches for such a team return 0.
                                        if (id_championnat_idequipe == Competition.Championnat_MELTANIA_ID && (id_championnat_idequipe == Competition.Championnat_MELTANIA_ID || _temp.RechercherLeCursusDuJoueurDansLaCompetition(Competition.Championnat_MELTANIA_ID, true).AnneesEffectuees <= 1 && !(_temp.Aptitudes.Moyenne > 10) && rd.Next(0, 4) != 1))
                                        {

                                        }
                                        else
                                        {
                                            os = _temp.EtatCivil.IdJoueur;
                                            Difference = true;
                                        }
                                    }
                                    else
                                    {
                                        position++;
                                        if (position == listej.Count)
                                        {
                                            position = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    position++;
                                    if (position == listej.Count)
                                    {
                                        position = 0;
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > Libre > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
                            }
                        }

                    }
                }
                catch (Exception exc)
                {
                    LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
                }
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
            }
            return os;
        }

        public static bool EstCeQueJePeuxRecruterCeJoueur(Joueur jou, LibMETIER.Equipes.Clubs.EquipeClub _me)
        {
            // Called per candidate by the seven-parameter recruitment search for loans and
            // transfers. Each branch makes one lookup of the candidate's championship through his
            // IdEquipe.
            bool ok_joueur = true;
            try
            {
                int id_comp_jou = 0;
                // The switch is on the recruiting team's championship, compared against 44 and 71.
                // A team of championship 44 cannot take a player from championship 71, and a team
                // of championship 71 cannot take one from championship 44. Any other team cannot
                // take players from either championship. If an exception occurs, the result stays
                // true.
                switch (_me.ChampionnatId)
                {
                    case Competition.Championnat_MELTANIA_ID:
                        if (LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(jou.EtatCivil.IdEquipe) == CompetitionConstantes.COMPETITION_NCAA)
                            ok_joueur = false;
                        break;
                    case CompetitionConstantes.COMPETITION_NCAA:
                        if (LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(jou.EtatCivil.IdEquipe) == Competition.Championnat_MELTANIA_ID)
                            ok_joueur = false;
                        break;
                    default:
                        id_comp_jou = LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(jou.EtatCivil.IdEquipe);
                        if (id_comp_jou == Competition.Championnat_MELTANIA_ID || id_comp_jou == CompetitionConstantes.COMPETITION_NCAA)
                            ok_joueur = false;
                        break;
                }
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueJePeuxRecruterCeJoueur"));
            }
            return ok_joueur;
        }

        public static int RechercherAnneeNaissance(int idj)
        {
            return Joueurs_SVC.RechercherJoueurParId(idj).EtatCivil.AnneeNaissance;
        }

        /// <summary>
        /// Méthode qui permet de faire progresser chaques joueurs sur les langues qu'il maitrise
        /// </summary>
        public static void FaireProgresserTousLesJoueursJouablesMensuellementLanguesEtAffinites()
        {
            // Monthly pass over club teams that are not on holiday. For each team it picks one
            // local language and improves the coach and players in it, and may create one new
            // friendship for each player with fewer than three teammate affinities. It then moves
            // existing affinities and updates the player–coach bond in both directions. Any
            // exception aborts the rest of the pass, so teams after the failing one are not
            // processed that month.
            try
            {
                #region Création de toutes les listes groupées par pays

                Stopwatch chrono = new Stopwatch();
                chrono.Start();

                // On récupère toutes les équipes actives en championnat (pas NT ou DUMMIES ou autre)
                List<LibMETIER.Equipes.Clubs.EquipeClub> equipes = LibSVC.Equipes.EquipesClubs_SVC.RechercherToutesLesEquipes(100, true, true).Where(u => u.EstEnVacances == false).ToList();

                // On groupe par championnat (pour gérer le pays et les langues forcées)
                var equipes_groupees = equipes.GroupBy(u => u.ChampionnatId).Select(u => new { IdChampionnat = u.Key, Liste = u.ToList() }).ToList();

                #endregion

                // Teams are grouped by ChampionnatId. pays_id holds that championship id, and the
                // country comes from the championship's ChampionnatPays when the id is positive.
                for (int i = 0; i < equipes_groupees.Count; i++)
                {
                    // On récupère le pays id du championnat et on le récupère en objet si existant
                    int pays_id = equipes_groupees[i].IdChampionnat;

                    LibMETIER.Geographie.Pays pays = null;

                    if(pays_id > 0)
                        pays = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(pays_id).ChampionnatPays);

                    // A team without a resolved country uses its own PaysId, but once set the
                    // country is kept for the rest of the group. In the group with ChampionnatId
                    // 0, the first team with a country therefore decides the language for all
                    // teams that follow it.
                    for (int j = 0; j < equipes_groupees[i].Liste.Count; j++)
                    {
                        // Si on a pas de pays et qu'il y a un pays, on le récupère
                        if (pays == null && equipes_groupees[i].Liste[j].PaysId > 0)
                            pays = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(equipes_groupees[i].Liste[j].PaysId);

                        // On liste les langues du pays
                        int langueid = 0;
                        // Language choice: with several languages at 100 % one of them is drawn at
                        // random, with exactly one it is used, and otherwise the most widely
                        // spoken is taken. For example, shares of 60 and 40 give the 60 %
                        // language. A country with no languages leaves langueid at 0 and the team
                        // is skipped. A null country throws here and stops the whole pass.
                        int nblangues100 = pays.LanguesParlees.Where(u => u.Pourcentage == 100).Count();

                        if (nblangues100 > 1)
                        {
                            // On choisit au hasard entre les deux
                            langueid = LibSVC.Geographie.Langues_SVC.RechercherLangueId100RandomDuPays(pays);
                        }
                        else if (nblangues100 == 1)
                        {
                            langueid = pays.LanguesParlees.Find(u => u.Pourcentage == 100).IdLangue;
                        }
                        else if (pays.LanguesParlees.Count > 0)
                        {
                            // On prend la première
                            langueid = pays.LanguesParlees.OrderByDescending(u => u.Pourcentage).First().IdLangue;
                        }

                        // Si on a pu récupéré une langue
                        if (langueid > 0)
                        {
                            // On a des joueurs qui parlent cette langue à faire progresser
                            // On recherche le coach (s'il est dispo pour faire progresser s'il parle aussi la langue)

                            LibMETIER.Coachs.Coach coach = null;
                            double coach_moral = 100; //Par défaut il privilégie la sociabilité parceque on s'en fout du moral un coach si il est pas licencié

                            // Only a team with a coach has its coach's languages improved, using
                            // the coach's own moral. Without a coach, the coach affinity block
                            // below is skipped.
                            if (equipes_groupees[i].Liste[j].CoachId > 0)
                            {
                                coach = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(equipes_groupees[i].Liste[j].CoachId);
                                coach_moral = LibSVC.Coachs.Coachs_SVC.GetMoralDuCoach(coach);

                                LibSVC.Geographie.Langues_SVC.FaireProgresserLesLanguesDUnCoach(coach, langueid, coach_moral);
                            }

                            // sur les joueurs de l'équipe, on garde uniquement ceux qui parlent la langue et en 1er amis
                            var _joueurs = equipes_groupees[i].Liste[j].ListeJoueurs.Select(u => new { JoueurObjet = RechercherJoueurParId(u) }).Select(u => new { JoueurObjet = u.JoueurObjet, AmisAjoutes = new List<int>(), ListeAmis = u.JoueurObjet.EtatDuJoueur.ListeDAffinites.Where(v => v is LibMETIER.Humains.Affinites.AffiniteJoueurJoueur && equipes_groupees[i].Liste[j].ListeJoueurs.Contains(v.IdPersonneAimee)).ToList() }).ToList();

                            // Each entry in _joueurs pairs a player with AmisAjoutes, a per-run
                            // list of players who were granted him as a new friend, and ListeAmis,
                            // his player-to-player affinities towards ids on this same roster.
                            // Affinities with players on other teams are not counted. A roster id
                            // that resolves to null throws while this list is built and aborts the
                            // pass.
                            int k = 0;

                            while (k < _joueurs.Count)
                            {
                                // The moral is read once per player and drives language progress,
                                // the strength of a new friendship and the progression of his
                                // affinities.
                                double joueur_moral = EtatJoueurs_SVC.GetMoralJoueur(_joueurs[k].JoueurObjet);

                                LibSVC.Geographie.Langues_SVC.FaireProgresserLesLanguesDUnJoueur(_joueurs[k].JoueurObjet, langueid, joueur_moral);

                                #region Gestion des nouvelles affinités

                                // The friend search runs only for players with fewer than three
                                // teammate affinities. A candidate must be another teammate not
                                // already in ListeAmis with TypePersonneAimee 1, and must share a
                                // language that both speak at 70 or more. He must also pass the
                                // age and sociability test: an age gap under 5, either side's
                                // sociability at least 17, or either side's sociability at least
                                // 14 with a gap under 7.
                                if (_joueurs[k].ListeAmis.Count < 3)
                                {
                                    // On récupère les langues parlees
                                    var _languesParlees = _joueurs[k].JoueurObjet.EtatCivil.LanguesParlees.Where(u => u.Apprentissage >= 70).ToList();

                                    // On cherche soit un joueur à 5 ans (ou - 3) proches et avec une sociabilité de > 17. Soit on cherche le plus proche avec une sociabilité de >= 14
                                    // On prend uniquement les joueurs qui peuvent accepter des amis et en plus UNIQUEMENT ceux qui parlent la langue avec un minimum de 70%
                                    var _ListeJoueursQuiVontPouvoirEtreEnAmitiee = _joueurs.Where(u => u.JoueurObjet.EtatCivil.IdJoueur != _joueurs[k].JoueurObjet.EtatCivil.IdJoueur
                                        && _joueurs[k].ListeAmis.Where(w => w.TypePersonneAimee == 1 && w.IdPersonneAimee == u.JoueurObjet.EtatCivil.IdJoueur).Count() == 0 
                                        && u.JoueurObjet.EtatCivil.LanguesParlees.Any(v => v.Apprentissage >= 70 && (
                                                                Math.Abs(u.JoueurObjet.EtatCivil.Age - _joueurs[k].JoueurObjet.EtatCivil.Age) < 5 || _joueurs[k].JoueurObjet.Mental.Sociabilite >= 17 || 
                                                                (_joueurs[k].JoueurObjet.Mental.Sociabilite >= 14 && Math.Abs(u.JoueurObjet.EtatCivil.Age - _joueurs[k].JoueurObjet.EtatCivil.Age) < 7) 
                                                                || (u.JoueurObjet.Mental.Sociabilite >= 17 || (u.JoueurObjet.Mental.Sociabilite >= 14 && Math.Abs(u.JoueurObjet.EtatCivil.Age - _joueurs[k].JoueurObjet.EtatCivil.Age) < 7))
                                                            )
                                                        && _languesParlees.Any(w => w.IdLangue == v.IdLangue)
                                        )).OrderByDescending(b => Math.Abs(b.JoueurObjet.EtatCivil.Age - _joueurs[k].JoueurObjet.EtatCivil.Age)).ThenBy(b => b.ListeAmis.Count).ToList();

                                    // Candidates are ordered by largest age gap first, then by
                                    // fewest teammate affinities. For example, for a 24-year-old
                                    // with sociability 12, a 28-year-old passes on the gap of 4, a
                                    // 30-year-old with sociability 15 passes on the gap of 6, and
                                    // a 33-year-old with sociability 10 fails. The 30-year-old
                                    // then comes first.
                                    LibMETIER.Joueurs.Joueur _newami = null;

                                    if (_ListeJoueursQuiVontPouvoirEtreEnAmitiee != null && _ListeJoueursQuiVontPouvoirEtreEnAmitiee.Count > 0)
                                    {
                                        // Two passes run over the ordered candidates. The first
                                        // accepts someone whose affinities plus grants earlier in
                                        // this run number fewer than 3, and the second relaxes
                                        // this to fewer than 4. The first acceptable candidate
                                        // stops both loops, and his AmisAjoutes records the grant,
                                        // which later players' checks then count.
                                        for (int m = 0; _newami == null && m < 2; m++)
                                        {
                                            for (int n = 0; n < _ListeJoueursQuiVontPouvoirEtreEnAmitiee.Count && _newami == null; n++)
                                            {
                                                // On ajoute les nouvelles affinités SEULEMENT si ses amis ont moins de 3 amis
                                                if (_ListeJoueursQuiVontPouvoirEtreEnAmitiee[n].ListeAmis.Count + _ListeJoueursQuiVontPouvoirEtreEnAmitiee[n].AmisAjoutes.Count < 3 ||
                                                    (_ListeJoueursQuiVontPouvoirEtreEnAmitiee[n].ListeAmis.Count + _ListeJoueursQuiVontPouvoirEtreEnAmitiee[n].AmisAjoutes.Count < 4 && m == 1))
                                                {
                                                    _newami = _ListeJoueursQuiVontPouvoirEtreEnAmitiee[n].JoueurObjet;
                                                    _ListeJoueursQuiVontPouvoirEtreEnAmitiee[n].AmisAjoutes.Add(_joueurs[k].JoueurObjet.EtatCivil.IdJoueur); //Pour éviter d'ajouter plein d'amis d'un coup à un joueur déjà plus haut dans la liste !
                                                }
                                            }
                                        }
                                    }


                                    // The new friendship starts at 0, receives one progression
                                    // from this player's moral and sociability, and is stored for
                                    // him. The friend's mirror affinity is stored with the same
                                    // value but gets no progression of its own. ListeAmis is not
                                    // updated, so the new friend is not part of this month's
                                    // cordiality loop. A player with one or two teammate
                                    // affinities who finds no friend gets nothing; only a player
                                    // with none receives the integration moral factor.
                                    if (_newami != null)
                                    {
                                        // Création d'une nouvelle amitié
                                        LibMETIER.Humains.Affinites.AffiniteJoueurJoueur newAmitie = new LibMETIER.Humains.Affinites.AffiniteJoueurJoueur((byte)LibMETIER.Humains.Affinites.EPersonneAffinite.Joueur, 0, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur, _newami.EtatCivil.IdJoueur);

                                        newAmitie.FaireProgresserLAffinite(joueur_moral, _joueurs[k].JoueurObjet.Mental.Sociabilite); //Première progression de l'amitié

                                        // On persiste en BDD
                                        LibSVC.Humains.Affinites_SVC.PersisterAffinite(newAmitie, _joueurs[k].JoueurObjet);
                                        // Owai on les persiste dans les deux sens ! non mais !
                                        LibSVC.Humains.Affinites_SVC.PersisterAffinite(new LibMETIER.Humains.Affinites.AffiniteJoueurJoueur((byte)LibMETIER.Humains.Affinites.EPersonneAffinite.Joueur, newAmitie.ValeurAffinite, _newami.EtatCivil.IdJoueur, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur), _newami);     

                                    }
                                    else if (_joueurs[k].ListeAmis.Count == 0)
                                    {
                                        // Le joueur n'a pas d'ami, on applique le facteur moral de non intégration dans l'équipe

                                        LibMETIER.Joueurs.Morals.FacteurMoral _facteurMoral = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralIntegration(_joueurs[k].JoueurObjet.EtatCivil.IdJoueur, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, 0, _joueurs[k].JoueurObjet);

                                        // la methode d'ajout s'occupe de faire ou pas un mail au joueurs
                                        EtatJoueurs_SVC.AjouterMoralJoueur(_joueurs[k].JoueurObjet, _facteurMoral);// Si on peut pas trouver un joueur qui sera son ami, on lui attribut un moral négatif d'intégration dans l'équipe !
                                    }
                                }

                                #endregion

                                // Update des cordialités de tout le monde
                                for (int l = 0; l < _joueurs[k].ListeAmis.Count; l++)
                                {
                                    // Every existing teammate affinity progresses once with this
                                    // player's moral and sociability. The objects are changed in
                                    // memory, and no persistence call is made for them here.
                                    _joueurs[k].ListeAmis[l].FaireProgresserLAffinite(joueur_moral, _joueurs[k].JoueurObjet.Mental.Sociabilite);
                                }

                                // Update des affinités de l'entraineur (seulement si l'affinité entre 30 et 70 sinon on joue pas dessus pour ne pas perturber les relations établies)
                                List<LibMETIER.Humains.Affinites.Affinite> _affinites = _joueurs[k].JoueurObjet.EtatDuJoueur.ListeDAffinites.Where(u => u.ValeurAffinite < 70 && u.ValeurAffinite > 30 && !_joueurs[k].ListeAmis.Contains(u)).ToList();

                                // Progression sur les autres affinités que les amis
                                for (int m = 0; m < _affinites.Count; m++)
                                {
                                    // Every other affinity of the player strictly between 30 and
                                    // 70 regresses, whatever its type (city, coach or players
                                    // elsewhere); values at or beyond those bounds are left alone.
                                    // This runs before the coach block, so a coach affinity in
                                    // that band regresses and then progresses in the same month.
                                    LibSVC.Humains.Affinites_SVC.FaireRegresserAffinite(_affinites[m], _joueurs[k].JoueurObjet);
                                }

                                #region Gestion des affinités entre le joueur et le coach

                                if (coach != null)
                                {

                                    // The player's affinity towards this coach is found, or
                                    // created at 0, then progressed with the player's moral and
                                    // sociability and persisted.
                                    LibMETIER.Humains.Affinites.Affinite _affinite = _joueurs[k].JoueurObjet.EtatDuJoueur.ListeDAffinites.FirstOrDefault(u => u is LibMETIER.Humains.Affinites.AffiniteJoueurCoach && u.IdPersonneAimee == coach.IdCoach);
                                    if (_affinite == null)
                                    {
                                        _affinite = new LibMETIER.Humains.Affinites.AffiniteJoueurCoach((byte)LibMETIER.Humains.Affinites.EPersonneAffinite.Coach, 0, (byte)LibMETIER.Humains.Affinites.EPersonneRelation.Coach, (byte)LibMETIER.Humains.Affinites.EPersonneRelation.Joueur, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur, coach.IdCoach);
                                    }

                                    _affinite.FaireProgresserLAffinite(joueur_moral, _joueurs[k].JoueurObjet.Mental.Sociabilite);
                                    LibSVC.Humains.Affinites_SVC.PersisterAffinite(_affinite, _joueurs[k].JoueurObjet);


                                    // The coach's side is looked up on the coach's own affinity
                                    // list, created at 0 if missing, progressed with the coach's
                                    // moral and a fixed 10 where the player side passes
                                    // sociability, and then persisted against the coach.
                                    LibMETIER.Humains.Affinites.Affinite _coachaffinite = ((LibMETIER.Humains.Personne)coach).ListeDAffinites.FirstOrDefault(u => u is LibMETIER.Humains.Affinites.AffiniteJoueurCoach && u.IdPersonneAimee == _joueurs[k].JoueurObjet.EtatDuJoueur.IdJoueur);
                                    if (_coachaffinite == null)
                                    {
                                        _coachaffinite = new LibMETIER.Humains.Affinites.AffiniteJoueurCoach((byte)26, 0, (byte)LibMETIER.Humains.Affinites.EPersonneRelation.Joueur, (byte)LibMETIER.Humains.Affinites.EPersonneRelation.Coach, coach.IdCoach, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur);
                                    }

                                    _coachaffinite.FaireProgresserLAffinite(coach_moral, 10, 10);
                                    LibSVC.Humains.Affinites_SVC.PersisterAffinite(_coachaffinite, coach);
                                    
                                }

                                #endregion

                                k++;
                            }
                        }
                    }
                }

                chrono.Stop();

            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FaireProgresserTousLesJoueursJouablesMensuellementLanguesEtAffinites"));
            }

        }

        /// <summary>
        /// Méthode qui permet de faire progresser chaques joueurs sur les langues qu'il maitrise
        /// </summary>
        public static void FaireProgresserTousLesJoueursNonJouablesAnnuellementLanguesEtAffinites()
        {
            // Yearly counterpart for the teams returned by RechercherToutesLesEquipesNonJouables,
            // grouped by PaysId instead of by championship. It follows the same steps as the
            // monthly pass, but it passes an extra argument 8 to every language, affinity and
            // regression call, has no holiday filter, and uses a looser friendship test.
            try
            {

                #region Création de toutes les listes groupées par pays

                // On récupère toutes les équipes non jouables
                List<LibMETIER.Equipes.Clubs.EquipeClub> equipes = LibSVC.Equipes.EquipesClubs_SVC.RechercherToutesLesEquipesNonJouables(100, true).ToList();

                // On groupe par pays (pour gérer le pays et les langues forcées)
                var equipes_groupees = equipes.GroupBy(u => u.PaysId).Select(u => new { IdPays = u.Key, Liste = u.ToList() }).ToList();

                #endregion

                // The group key is the country id. A null country makes the first LanguesParlees
                // access throw, which ends the whole yearly pass.
                for (int i = 0; i < equipes_groupees.Count; i++)
                {
                    // On récupère le pays du groupe
                    LibMETIER.Geographie.Pays pays = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(equipes_groupees[i].IdPays);

                    for (int j = 0; j < equipes_groupees[i].Liste.Count; j++)
                    {
                        // On liste les langues du pays
                        int langueid = 0;
                        int nblangues100 = pays.LanguesParlees.Count(u => u.Pourcentage == 100);

                        if (nblangues100 > 1)
                        {
                            // On choisit au hasard entre les deux
                            langueid = LibSVC.Geographie.Langues_SVC.RechercherLangueId100RandomDuPays(pays);
                        }
                        else if (nblangues100 == 1)
                        {
                            // FirstOrDefault always finds an element here, because each branch is
                            // only reached when a matching language exists.
                            langueid = pays.LanguesParlees.Where(u => u.Pourcentage == 100).FirstOrDefault().IdLangue;
                        }
                        else if (pays.LanguesParlees.Count > 0)
                        {
                            // On prend la première
                            langueid = pays.LanguesParlees.OrderByDescending(u => u.Pourcentage).FirstOrDefault().IdLangue;
                        }

                        // Si on a pu récupéré une langue
                        if (langueid > 0)
                        {
                            // On a des joueurs qui parlent cette langue à faire progresser
                            // On recherche le coach (s'il est dispo pour faire progresser s'il parle aussi la langue)

                            LibMETIER.Coachs.Coach coach = null;
                            double coach_moral = 100; //Par défaut il privilégie la sociabilité parceque on s'en fout du moral un coach si il est pas licencié

                            if (equipes_groupees[i].Liste[j].CoachId > 0)
                            {
                                coach = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(equipes_groupees[i].Liste[j].CoachId);
                                coach_moral = LibSVC.Coachs.Coachs_SVC.GetMoralDuCoach(coach);

                                LibSVC.Geographie.Langues_SVC.FaireProgresserLesLanguesDUnCoach(coach, langueid, coach_moral,8);
                            }

                            // sur les joueurs de l'équipe, on garde uniquement ceux qui parlent la langue et en 1er amis
                            var _joueurs = equipes_groupees[i].Liste[j].ListeJoueurs.Select(u => new { JoueurObjet = RechercherJoueurParId(u) }).Select(u => new { JoueurObjet = u.JoueurObjet, AmisAjoutes = new List<int>(), ListeAmis = u.JoueurObjet.EtatDuJoueur.ListeDAffinites.Where(v => v is LibMETIER.Humains.Affinites.AffiniteJoueurJoueur && equipes_groupees[i].Liste[j].ListeJoueurs.Contains(v.IdPersonneAimee)).ToList() }).ToList();

                            int k = 0;

                            while (k < _joueurs.Count)
                            {
                                double joueur_moral = EtatJoueurs_SVC.GetMoralJoueur(_joueurs[k].JoueurObjet);

                                LibSVC.Geographie.Langues_SVC.FaireProgresserLesLanguesDUnJoueur(_joueurs[k].JoueurObjet, langueid, joueur_moral,8);

                                #region Gestion des nouvelles affinités

                                // Unlike the monthly rule, there is no age or sociability
                                // condition. Any teammate not already in ListeAmis with type 1 who
                                // shares a language that both speak at 70 or more is a candidate,
                                // ordered by largest age gap and then by fewest affinities.
                                if (_joueurs[k].ListeAmis.Count < 3)
                                {
                                    // On récupère les langues parlees
                                    var _languesParlees = _joueurs[k].JoueurObjet.EtatCivil.LanguesParlees.Where(u => u.Apprentissage >= 70).ToList();

                                    // On prend uniquement les joueurs qui peuvent accepter des amis et en plus UNIQUEMENT ceux qui parlent la langue avec un minimum de 70%
                                    var _ListeJoueursQuiVontPouvoirEtreEnAmitiee = _joueurs.Where(u => u.JoueurObjet.EtatCivil.IdJoueur != _joueurs[k].JoueurObjet.EtatCivil.IdJoueur
                                        && _joueurs[k].ListeAmis.Count(w => w.TypePersonneAimee == 1 && w.IdPersonneAimee == u.JoueurObjet.EtatCivil.IdJoueur) == 0 
                                        && u.JoueurObjet.EtatCivil.LanguesParlees.Count(v => v.Apprentissage >= 70 && _languesParlees.Count(w => w.IdLangue == v.IdLangue) > 0) > 0
                                        ).OrderByDescending(b => Math.Abs(b.JoueurObjet.EtatCivil.Age - _joueurs[k].JoueurObjet.EtatCivil.Age)).ThenBy(b => b.ListeAmis.Count).ToList();

                                    LibMETIER.Joueurs.Joueur _newami = null;

                                    if (_ListeJoueursQuiVontPouvoirEtreEnAmitiee != null && _ListeJoueursQuiVontPouvoirEtreEnAmitiee.Count > 0)
                                    {
                                        for (int m = 0; _newami == null && m < 2; m++)
                                        {
                                            for (int n = 0; n < _ListeJoueursQuiVontPouvoirEtreEnAmitiee.Count && _newami == null; n++)
                                            {
                                                // On ajoute les nouvelles affinités SEULEMENT si ses amis ont moins de 3 amis
                                                if (_ListeJoueursQuiVontPouvoirEtreEnAmitiee[n].ListeAmis.Count + _ListeJoueursQuiVontPouvoirEtreEnAmitiee[n].AmisAjoutes.Count < 3 ||
                                                    (_ListeJoueursQuiVontPouvoirEtreEnAmitiee[n].ListeAmis.Count + _ListeJoueursQuiVontPouvoirEtreEnAmitiee[n].AmisAjoutes.Count < 4 && m == 1))
                                                {
                                                    _newami = _ListeJoueursQuiVontPouvoirEtreEnAmitiee[n].JoueurObjet;
                                                    _ListeJoueursQuiVontPouvoirEtreEnAmitiee[n].AmisAjoutes.Add(_joueurs[k].JoueurObjet.EtatCivil.IdJoueur); //Pour éviter d'ajouter plein d'amis d'un coup à un joueur déjà plus haut dans la liste !
                                                }
                                            }
                                        }
                                    }


                                    if (_newami != null)
                                    {
                                        // Création d'une nouvelle amitié
                                        LibMETIER.Humains.Affinites.AffiniteJoueurJoueur newAmitie = new LibMETIER.Humains.Affinites.AffiniteJoueurJoueur((byte)LibMETIER.Humains.Affinites.EPersonneAffinite.Joueur, 0, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur, _newami.EtatCivil.IdJoueur);

                                        newAmitie.FaireProgresserLAffinite(joueur_moral, _joueurs[k].JoueurObjet.Mental.Sociabilite); //Première progression de l'amitié

                                        // On persiste en BDD
                                        LibSVC.Humains.Affinites_SVC.PersisterAffinite(newAmitie, _joueurs[k].JoueurObjet);
                                        // Owai on les persiste dans les deux sens ! non mais !
                                        LibSVC.Humains.Affinites_SVC.PersisterAffinite(new LibMETIER.Humains.Affinites.AffiniteJoueurJoueur((byte)LibMETIER.Humains.Affinites.EPersonneAffinite.Joueur, newAmitie.ValeurAffinite, _newami.EtatCivil.IdJoueur, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur), _newami);     

                                    }
                                    else if (_joueurs[k].ListeAmis.Count == 0)
                                    {
                                        // Le joueur n'a pas d'ami, on applique le facteur moral de non intégration dans l'équipe

                                        LibMETIER.Joueurs.Morals.FacteurMoral _facteurMoral = new LibMETIER.Joueurs.Morals.Negatifs.FacteurMoralIntegration(_joueurs[k].JoueurObjet.EtatCivil.IdJoueur, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, 0, _joueurs[k].JoueurObjet);

                                        // la methode d'ajout s'occupe de faire ou pas un mail au joueurs
                                        EtatJoueurs_SVC.AjouterMoralJoueur(_joueurs[k].JoueurObjet, _facteurMoral);// Si on peut pas trouver un joueur qui sera son ami, on lui attribut un moral négatif d'intégration dans l'équipe !
                                    }
                                }

                                #endregion

                                // Update des cordialités de tout le monde
                                for (int l = 0; l < _joueurs[k].ListeAmis.Count; l++)
                                {
                                    // Existing teammate affinities progress with the extra
                                    // argument 8, the same value passed to the language and
                                    // regression calls of this pass.
                                    _joueurs[k].ListeAmis[l].FaireProgresserLAffinite(joueur_moral, _joueurs[k].JoueurObjet.Mental.Sociabilite,8);
                                }

                                // Update des affinités de l'entraineur (seulement si l'affinité entre 30 et 70 sinon on joue pas dessus pour ne pas perturber les relations établies)
                                List<LibMETIER.Humains.Affinites.Affinite> _affinites = _joueurs[k].JoueurObjet.EtatDuJoueur.ListeDAffinites.Where(u => u.ValeurAffinite < 70 && u.ValeurAffinite > 30 && !_joueurs[k].ListeAmis.Contains(u)).ToList();

                                // Progression sur les autres affinités que les amis
                                for (int m = 0; m < _affinites.Count; m++)
                                {
                                    LibSVC.Humains.Affinites_SVC.FaireRegresserAffinite(_affinites[m], _joueurs[k].JoueurObjet,8);
                                }

                                #region Gestion des affinités entre le joueur et le coach

                                if (coach != null)
                                {

                                    LibMETIER.Humains.Affinites.Affinite _affinite = _joueurs[k].JoueurObjet.EtatDuJoueur.ListeDAffinites.Where(u => u is LibMETIER.Humains.Affinites.AffiniteJoueurCoach && u.IdPersonneAimee == coach.IdCoach).FirstOrDefault();
                                    if (_affinite == null)
                                    {
                                        _affinite = new LibMETIER.Humains.Affinites.AffiniteJoueurCoach((byte)LibMETIER.Humains.Affinites.EPersonneAffinite.Coach, 0, (byte)LibMETIER.Humains.Affinites.EPersonneRelation.Coach, (byte)LibMETIER.Humains.Affinites.EPersonneRelation.Joueur, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur, coach.IdCoach);
                                    }

                                    _affinite.FaireProgresserLAffinite(joueur_moral, _joueurs[k].JoueurObjet.Mental.Sociabilite,8);
                                    LibSVC.Humains.Affinites_SVC.PersisterAffinite(_affinite, _joueurs[k].JoueurObjet);


                                    LibMETIER.Humains.Affinites.Affinite _coachaffinite = ((LibMETIER.Humains.Personne)coach).ListeDAffinites.Where(u => u is LibMETIER.Humains.Affinites.AffiniteJoueurCoach && u.IdPersonneAimee == _joueurs[k].JoueurObjet.EtatDuJoueur.IdJoueur).FirstOrDefault();
                                    if (_coachaffinite == null)
                                    {
                                        _coachaffinite = new LibMETIER.Humains.Affinites.AffiniteJoueurCoach((byte)26, 0, (byte)LibMETIER.Humains.Affinites.EPersonneRelation.Joueur, (byte)LibMETIER.Humains.Affinites.EPersonneRelation.Coach, coach.IdCoach, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur);
                                    }

                                    // The coach side uses (coach_moral, 10, 8) here, where the
                                    // monthly pass uses (coach_moral, 10, 10).
                                    _coachaffinite.FaireProgresserLAffinite(coach_moral, 10,8);
                                    LibSVC.Humains.Affinites_SVC.PersisterAffinite(_coachaffinite, coach);
                                    
                                }

                                #endregion

                                k++;
                            }
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FaireProgresserTousLesJoueursNonJouablesAnnuellementLanguesEtAffinites"));
            }

        }


        public static List<int> RechercherJoueursIdEquipe(int idt)
        {
            // Returns the team's own roster list, not a copy, so adding or removing ids in the
            // result changes the team. A null team throws to the caller.
            LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(idt);
            return equipe.ListeJoueurs;
        }

        public static List<Joueur> RechercherJoueursEquipe(int id_equipe)
        {
            // Resolves the team by id through the generic Equipes_SVC and delegates to the
            // overload below.
            LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe);

            return RechercherJoueursEquipe(equipe);
        }

        /// <summary>
        /// Méthode qui permet de rechercher les joueurs d'une équipe donnée.
        /// </summary>
        public static List<Joueur> RechercherJoueursEquipe(LibMETIER.Equipes.Equipe equipe)
        {
            // Resolves every roster id through RechercherJoueurParId. Ids missing from memory are
            // therefore loaded from the database, and ids that cannot be resolved appear as null
            // entries.
            List<Joueur> liste_joueurs = new List<Joueur>();

            try{

                for (int i = 0; i < equipe.ListeJoueurs.Count; i++)
                {
                    liste_joueurs.Add(Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[i]));
                }


                // Team id 0 keeps roster order; every other team is sorted by average, best first.
                // If the sort throws, the error is logged and the list is returned as it stands.
                if (equipe.IdEquipe != 0)
                {
                    liste_joueurs.Sort(LibSVC.Comparaisons.ComparaisonJoueurs.TrierJoueursParMoyenneDesc);
                }

            }
            catch(Exception exc){
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueursEquipe"));
            }

            return liste_joueurs;
        }

        public static List<JoueurEtat> RechercherJoueursEquipeForme(int idt)
        {
            try
            {
                // Collects EtatDuJoueur for each roster id in order. Any failure, such as an id
                // resolving to null, discards the partial result and returns an empty list.
                List<JoueurEtat> ListeJoueursEquipeForme = new List<JoueurEtat>();

                int i = 0;

                LibMETIER.Equipes.Clubs.EquipeClub equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(idt);
                while (i < equipe.ListeJoueurs.Count)
                {
                    ListeJoueursEquipeForme.Add(Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[i]).EtatDuJoueur);
                    i++;
                }

                return ListeJoueursEquipeForme;
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherJoueursEquipeForme"));
                return new List<JoueurEtat>();
            }
        }

        /// <summary>
        /// Méthode qui permet de récupérer tous les joueurs d'un même pays en fonction de son id passé en paramètre. Donc on utilise un tableau d'entiers, pour qu'il n'y ai qu'à convertir l'id national en objet.
        /// </summary>
        /// <returns>Liste de joueurs</returns>
        public static List<Joueur> RechercherJoueursParPays(int pays_id, bool nationalite_bis, byte sexe)
        {
            // Scans the in-memory list, skipping nulled slots. A sexe of 100 accepts both sexes,
            // and the secondary nationality is only considered when nationalite_bis is true. A
            // null country throws to the caller, since nothing here catches.
            List<Joueur> liste_joueurs = new List<Joueur>();

            LibMETIER.Geographie.Pays pays = Geographie.Pays_SVC.RechercherPaysParId(pays_id);

            for (int i = 0; i < LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                if (LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i] != null)
                {
                    if (sexe == 100 
                        || (LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Sexe == sexe))
                    {
                        if (pays.EstCeQueLaNationaliteEstContenue(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Nationalite) ||
                                nationalite_bis && pays.EstCeQueLaNationaliteEstContenue(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Nationalite_bis))
                        {
                            liste_joueurs.Add(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i]);
                        }
                    }
                }
            }

            return liste_joueurs;
        }

        public static int RechercherLeNombreDeJoueursParPays(int pays_id, bool nationalite_bis, byte sexe)
        {
            LibMETIER.Geographie.Pays pays = Geographie.Pays_SVC.RechercherPaysParId(pays_id);

            // Counted by the DAO from the database, not from the in-memory list that
            // RechercherJoueursParPays scans.
            return LibDAO.Joueurs.Joueurs_DAO.RechercherLeNombreDeJoueursParPays(pays, nationalite_bis, sexe);
        }

        public static List<Joueur> RechercherTousLesJoueurs(String[] mots)
        {

            // Starts from a copy of every in-memory player, including null slots. It narrows the
            // list with the name words first, then applies the retirement filter to that result.
            List<Joueur> liste_joueurs = RechercherTousLesJoueurs();

            // Je tri tout d'abord tous les joueurs selon leur nom, en fonction de la recherche effectuée.
            liste_joueurs = Filtres_Joueurs_SVC.TrierSelonNom(mots, liste_joueurs);
            // J'enlève aussi les joueurs retraités, on ne les affiche pas après une recherche.
            liste_joueurs = Filtres_Joueurs_SVC.TrierSelonRetraite(liste_joueurs);

            return liste_joueurs;
        }

        public static JoueurAttributs RechercherJoueurAttributs(int idj)
        {
            return Joueurs_SVC.RechercherJoueurParId(idj).Attributs;
        }
        /// <summary>
        /// Méthode qui permet de rechercher le championnat du joueur pssé en paramètre, en fonction de l'id de ce dernier.
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <returns>int</returns>
        public static int RechercherChampionnatJoueur(int id_joueur)
        {
            // Makes two lookups: the player's team id, then that team's championship id. A player
            // who cannot be resolved throws NullReferenceException.
            return LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(Joueurs_SVC.RechercherJoueurParId(id_joueur).EtatCivil.IdEquipe);
        }

        public static LibMETIER.Equipes.Clubs.EquipeClub RechercherEquipeDuJoueur(int idj)
        {
            Joueurs_SVC.RechercherEquipeIdJoueur(idj);
            // Returns the club team for the player's current IdEquipe.
            return LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Joueurs_SVC.RechercherEquipeIdJoueur(idj));

        }

        /// <summary>
        /// Méthode qui permet de calculer la cote d'un joueur en fonction de sa moyenne et de son âge.
        /// Valeur de 0 à 60. Plus la cote est haute, plus le joueur est demandé.
        /// </summary>
        /// <param name="joueur"></param>
        /// <returns>Valeur de la cote du joueur.</returns>
        public static double CalculerCoteDuJoueur(LibMETIER.Joueurs.Joueur joueur)
        {
            double cote = 0;

            // cote = Moyenne × 5 × (0.03 × PotentielDouble + 0.7). For example, an average of 12
            // with potential 10 gives 12 × 5 × 1.0 = 60, and an average of 8 with potential 5
            // gives 8 × 5 × 0.85 = 34.
            cote = joueur.EtatCivil.Moyenne * 5 * (0.03 * joueur.Attributs.PotentielDouble + 0.7);
            
            return cote;
        }

        /// <summary>
        /// Calcul la cote d'un joueur en fonction des critères globaux (cote min/max).
        /// </summary>
        /// <param name="joueur"></param>
        /// <returns></returns>
        public static double CalculerCoteDuJoueurGlobale(Joueur joueur, int nationalite)
        {
            double cote_mini = LibDAO.Joueurs.Joueurs_DAO.RechercherLaCoteMinimale(joueur.EtatCivil.Sexe, nationalite);
            // cote_maxi becomes the width of the range (maximum − minimum) for the given sex and
            // nationality.
            double cote_maxi = LibDAO.Joueurs.Joueurs_DAO.RechercherLaCoteMaximale(joueur.EtatCivil.Sexe, nationalite) - cote_mini;
            double cote_joueur = CalculerCoteDuJoueur(joueur);

            // Places the player on that range as a percentage. For example, a minimum of 20 and a
            // maximum of 70 (width 50) with a raw cote of 45 give (45 − 20) × 100 / 50 = 50. A
            // zero width yields Infinity or NaN from double division instead of an exception, and
            // a cote outside the range gives a result below 0 or above 100.
            return (cote_joueur - cote_mini) * 100 / cote_maxi;
            
        }


        /// <summary>
        /// Méthode qui permet de rechercher les villes appréciées par un joueur.
        /// Grace à ses interets principalement.
        /// </summary>
        /// <returns></returns>
        public static List<LibMETIER.Geographie.Ville> RechercherLesVillesApprecieesParLeJoueur(Joueur joueur)
        {
            // Liste de villes du joueur
            List<LibMETIER.Geographie.Ville> ListeVillesJoueur = new List<LibMETIER.Geographie.Ville>();
            // Liste d'affinité vers les villes
            List<LibMETIER.Humains.Affinites.Affinite> _ListeVillesComplet = joueur.EtatDuJoueur.ListeDAffinites.Where(u => u is LibMETIER.Humains.Affinites.AffiniteJoueurVille).ToList();

            // Each city affinity's IdPersonneAimee is used as a city id, and the looked-up city is
            // added as returned, in affinity order.
            for (int i = 0; i < _ListeVillesComplet.Count; i++)
            {
                LibMETIER.Geographie.Ville ville = LibSVC.Geographie.Villes_SVC.RechercherVilleParId(_ListeVillesComplet[i].IdPersonneAimee);

                ListeVillesJoueur.Add(ville);
            }

            // Si le joueur provient de la ville et qu'on ne l'a pas dans l'ile des ville appréciées, on ajoute quand même la ville de naissance
            if (joueur.EtatCivil.IdVilleNaissance > 0 && ListeVillesJoueur.Where(u => u.Id == joueur.EtatCivil.IdVilleNaissance).Count() == 0)
            {
                // The birth city is appended last when it is set and not already in the list.
                LibMETIER.Geographie.Ville ville = LibSVC.Geographie.Villes_SVC.RechercherVilleParId(joueur.EtatCivil.IdVilleNaissance);

                ListeVillesJoueur.Add(ville);
            }

            return ListeVillesJoueur;
        }

        #endregion Recherche

        #region Actions DB

        public static void AjouterJoueur(LibMETIER.Joueurs.Joueur joueur)
        {
            // Registers a new player. The average and value are computed first so the database row
            // carries them, then the row is inserted. When the in-memory list exists, the player
            // is completed, added to memory, and either placed on his team or, if he has no team
            // and his status is LIBRE, released through Contrats_SVC. When the list is null, only
            // the database insert happens.
            try
            {
                joueur.CalculerMoyenneJoueur(true);

                LibDAO.Joueurs.Joueurs_DAO.AjouterJoueur(joueur);

                if (LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs != null)
                {
                    // With null notes and report, InstancierJoueur creates and stores a default
                    // notes display and loads the interests from the database.
                    joueur = InstancierJoueur(joueur, null, null);
                    LibMEMOIRE.Joueurs.Joueurs_Memoire.AjouterJoueurEnMemoire(joueur);

                    // For a team above 0, a shirt number is assigned and the player joins the
                    // roster (skipped if retired). UpdateTeamId then writes the team id and opens
                    // a cursus when the competition uses one.
                    if (joueur.EtatCivil.IdEquipe > 0)
                    {
                        LibSVC.Equipes.EquipesClubs_SVC.AssignerUnNumeroAuJoueur(LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(joueur.EtatCivil.IdEquipe), joueur);
                        Joueurs_SVC.AjouterJoueurDansEquipe(joueur.EtatCivil.IdEquipe, joueur);
                        UpdateTeamId(joueur, joueur.EtatCivil.IdEquipe);
                    }
                    else
                    {
                        if (joueur.Statut == (byte)LibMETIER.Joueurs.EStatut.LIBRE)
                            LibSVC.Contrats.Contrats_SVC.LibererJoueur(joueur.EtatCivil.IdJoueur);
                    }
                }
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterJoueur"));
            }
        }

        public static void CalculerMoyenneDuJoueur(int idj)
        {
            // A player who cannot be resolved makes the overload below throw
            // NullReferenceException, as neither method catches.
            Joueurs_SVC.CalculerMoyenneDuJoueur(Joueurs_SVC.RechercherJoueurParId(idj));
        }
        /// <summary>
        /// Méthode qui permet de calculer et mettre à jour la moyenne du joueur en mémoire et en BDD
        /// </summary>
        /// <param name="joueur"></param>
        public static void CalculerMoyenneDuJoueur(LibMETIER.Joueurs.Joueur joueur)
        {
            // Recomputes the average and value from the attributes, then writes both.
            // Convert.ToInt32 throws OverflowException if Valeur exceeds the Int32 range, after
            // the in-memory values have already changed.
            joueur.CalculerMoyenneJoueur(true);
            // Update en BDD
            LibDAO.Joueurs.Joueurs_DAO.UpdateMoyenneJoueur(joueur.EtatCivil.IdJoueur, joueur.Aptitudes.Moyenne, Convert.ToInt32(joueur.Aptitudes.Valeur));
        }

        public static void UpdateTousLesAttributsDuJoueur(LibMETIER.Joueurs.JoueurAttributs memoire_joueur)
        {
            LibDAO.Joueurs.Joueurs_DAO _DAO = new LibDAO.Joueurs.Joueurs_DAO();

            _DAO.UpdateTousLesAttributsDuJoueur(memoire_joueur);

            // The modified flag is cleared only after the DAO write returns, so a failing write
            // leaves it set.
            memoire_joueur.IsModified = false;
        }

        public static void UpdateStatutJoueur(LibMETIER.Joueurs.Joueur joueur, byte nouveau_statut)
        {
            // Memory is updated before the database, so if the DAO call throws the in-memory
            // status has already changed.
            joueur.Statut = nouveau_statut;
            LibDAO.Joueurs.Joueurs_DAO.UpdateStatutJoueur(joueur.EtatCivil.IdJoueur, nouveau_statut);
        }

        public static void UpdateTeamId(LibMETIER.Joueurs.Joueur joueur, int nouvelle_equipe)
        {
            // On met le cursus du joueur à jour
            if (nouvelle_equipe > 0 && nouvelle_equipe < 50000) {
                // Cursus handling runs only for team ids strictly between 0 and 50000. When the
                // team's competition has cursus rules and the player has no cursus there yet, one
                // is added. Team id 0 skips this step but is still written below.
                LibMETIER.Competitions.Competition comp = LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatFromIdDeLEquipe(nouvelle_equipe);

                if (comp != null && comp.Regles.AUnCursus &&  joueur.RechercherLeCursusDuJoueurDansLaCompetition(comp.Id, false) == null)
                {
                    Cursus_SVC.AjouterUnCursusAuJoueur(joueur, comp.Id);
                }
            }

                // The database is written before memory. The player's notes display, when present,
                // follows the new team id so both stay aligned.
                LibDAO.Joueurs.Joueurs_DAO.UpdateTeamId(joueur.EtatCivil.IdJoueur, nouvelle_equipe);
                joueur.EtatCivil.IdEquipe = nouvelle_equipe;
                if (joueur.AffichageNotes != null)
                {
                    joueur.AffichageNotes.IdEquipe = nouvelle_equipe;
                }
        }

        public static void UpdateDisponibiliteJoueur(int id_joueur, byte nouvelle_disponibilite)
        {
            UpdateDisponibiliteJoueur(Joueurs_SVC.RechercherJoueurParId(id_joueur), nouvelle_disponibilite);
        }
        public static void UpdateDisponibiliteJoueur(LibMETIER.Joueurs.Joueur joueur, byte nouvelle_disponibilite)
        {
            // Memory first, then the DAO call, which takes the whole player object.
            joueur.EtatCivil.DisponibiliteTransfert = nouvelle_disponibilite;
            LibDAO.Joueurs.Joueurs_DAO.UpdateDisponibilite(joueur);
        }

        public static void UpdateNumeroMaillot(LibMETIER.Joueurs.Joueur joueur)
        {
            // Only persists the number already set on the player object; nothing changes in
            // memory.
            LibDAO.Joueurs.Joueurs_DAO.UpdateNumeroMaillot(joueur);
        }

        public static void LibererJoueursApresRelegation(int idt)
        {
            try
            {
                List<LibMETIER.Contrats.ContratJoueur> _Contrats = LibSVC.Contrats.Contrats_SVC.RechercherContratsEquipe(idt);
            
                // Voir les remarques de ContratJoueurSimple pour mieux comprendre
                for (int i = 0; i < _Contrats.Count; i++)
                {
                    // Releases players of team idt whose contract has Accepte 0 and the relegation
                    // release flag set. Each contract is cast to ContratJoueurSimple; any other
                    // type throws InvalidCastException, the catch logs it, and the remaining
                    // contracts are left unprocessed.
                    if(_Contrats[i] != null && _Contrats[i].Accepte == 0 && ((LibMETIER.Contrats.ContratJoueurSimple)_Contrats[i]).Liberation_relegation == true)
                    {
                        LibSVC.Contrats.Contrats_SVC.LibererJoueur(_Contrats[i].Id_joueur);
                    }
                }
            }
            catch(Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("LibererJoueursApresRelegation"));
            }
        }

        

        /// <summary>
        /// Méthode qui permet de modifier les attributs des joueurs qui ont eu une grosse blessure.
        /// </summary>
        /// <param name="joueur"></param>
        public static void ModifierAttributsJoueurApresGrosseBlessure(LibMETIER.Joueurs.Joueur joueur)
        {
            try
            {
                // A big injury adds 1 to injury frequency and removes 1 from endurance, speed,
                // explosiveness and acceleration.
                double Attribut_frequence_blessure = joueur.Attributs.Attribut_frequence_blessure + 1;
                double Attribut_endurance = joueur.Attributs.Attribut_endurance - 1;
                double Attribut_vitesse = joueur.Attributs.Attribut_vitesse - 1;
                double Attribut_explosivite = joueur.Attributs.Attribut_explosivite - 1;
                double Attribut_acc = joueur.Attributs.Attribut_acc - 1;

                // Vérification des ratios avant d'update dans tous les sens
                Attribut_frequence_blessure = (Attribut_frequence_blessure > 20) ? (20) : Attribut_frequence_blessure;
                // Frequency is capped at 20 and the four physical attributes are floored at 0; for
                // example, 19.5 becomes 20 and an endurance of 0.4 becomes 0.
                Attribut_endurance = (Attribut_endurance < 0) ? (0) : Attribut_endurance;
                Attribut_vitesse = (Attribut_vitesse < 0) ? (0) : Attribut_vitesse;
                Attribut_explosivite = (Attribut_explosivite < 0) ? (0) : Attribut_explosivite;
                Attribut_acc = (Attribut_acc < 0) ? (0) : Attribut_acc;

                // The database is written before memory, so if the DAO throws, the in-memory
                // attributes stay unchanged.
                LibDAO.Joueurs.Joueurs_DAO.ModifierAttributsJoueurApresGrosseBlessure(joueur, Attribut_frequence_blessure, Attribut_endurance, Attribut_vitesse, Attribut_explosivite, Attribut_acc);

                joueur.Attributs.Attribut_frequence_blessure = Attribut_frequence_blessure;
                joueur.Attributs.Attribut_endurance = Attribut_endurance;
                joueur.Attributs.Attribut_vitesse = Attribut_vitesse;
                joueur.Attributs.Attribut_explosivite = Attribut_explosivite;
                joueur.Attributs.Attribut_acc = Attribut_acc;
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ModifierAttributsJoueurApresGrosseBlessure"));
            }


        }

        public static void ModifierFrequenceBlessureAvecAge(LibMETIER.Joueurs.Joueur joueur)
        {
            try
            {
                // Each birthday adds 0.5, capped at 20, so 19.8 becomes 20. As above, memory is
                // only updated after the database write returns.
                double Attribut_frequence_blessure = joueur.Attributs.Attribut_frequence_blessure + 0.5;

                // Vérification des ratios avant d'update dans tous les sens
                Attribut_frequence_blessure = (Attribut_frequence_blessure > 20) ? (20) : Attribut_frequence_blessure;


                LibDAO.Joueurs.Joueurs_DAO.ModifierFrequenceBlessureAvecAge(joueur, Attribut_frequence_blessure);

                joueur.Attributs.Attribut_frequence_blessure = Attribut_frequence_blessure;

            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ModifierFrequenceBlessureAvecAge"));
            }
        }

        /// <summary>
        /// Méthode qui gère les événements quotidiens des joueurs : fins de contrat, anniversaires, fatigue, moral et blessures.
        /// </summary>
        public static void FaireEvenementsQuotidiensJoueurs()
        {
            // Daily player update inside one SQLite transaction. Expired contracts are renewed or
            // ended, then each non-retired player ages on his birthday and gets fatigue, moral and
            // injury processing. The commit also runs after the catch, so work done before an
            // exception is still committed and the rest of the day's updates are skipped.
            SQLiteTransaction trans = LibBDD.Connexion_Bdd.CommencerTransaction();
            try
            {
                List<LibMETIER.Contrats.ContratJoueur> ListeContratsFinit = LibSVC.Contrats.Contrats_SVC.RechercherContratsFinis(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);

                // Si aucun contrat est fini pour ce jour, la liste est nul et on ne rentre pas.
                for (int i = 0; i < ListeContratsFinit.Count; i++)
                {
                    // A contract is processed when it is not accepted (Accepte 0) and its end date
                    // is today or already past, not only today's. new DateTime throws for an
                    // invalid stored date, which ends the day's processing.
                    if (ListeContratsFinit[i] != null
                        && ((ListeContratsFinit[i].Fin_jour == LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Day
                          && ListeContratsFinit[i].Fin_mois == LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Month
                          && ListeContratsFinit[i].Fin_annee == LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Year
                          && ListeContratsFinit[i].Accepte == 0)
                        || ListeContratsFinit[i].Accepte == 0 && new DateTime(ListeContratsFinit[i].Fin_annee, ListeContratsFinit[i].Fin_mois, ListeContratsFinit[i].Fin_jour) < LibMEMOIRE.Partie.Partie_Memoire.DateActuelle))
                    {
                        // A signed contract with the same team whose start is within 2 days of the
                        // old end, in either direction, counts as a renewal; for example, ending
                        // 30 June and restarting 1 July is 1 day apart. A different team or a
                        // larger gap leads to a release instead.
                        LibMETIER.Contrats.ContratJoueur _newcontrat = LibSVC.Contrats.Contrats_SVC.rechercherContratSigneJoueur(ListeContratsFinit[i].Id_joueur);

                        // Le joueur a resigné dans la même équipe et le nouveau contrat débute au plus 2 jours après la fin de l'ancien : c'est un renouvellement
                        if (_newcontrat != null && ListeContratsFinit[i].Id_equipe == _newcontrat.Id_equipe
                            && Math.Abs((_newcontrat.DateDebutContrat - ListeContratsFinit[i].DateFinContrat).Days) <= 2)
                        {
                            // Par contre le renouvellement doit se faire que l'on pige ou non un joueur médical (pour remplir sa liste)
                            LibSVC.Contrats.Contrats_SVC.EffectuerLeRenouvellementDUnJoueur(ListeContratsFinit[i], _newcontrat);
                        }
                        else
                        {
                            // Sinon on libère le joueur tout simplement
                            LibMETIER.Joueurs.Joueur joueur = RechercherJoueurParId(ListeContratsFinit[i].Id_joueur);

                            // On met à jour les moraux si changement d'équipe forcé
                            EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiQuitteSonEquipe(joueur, LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(ListeContratsFinit[i].Id_equipe));

                            // Si le joueur était blessé, le pigiste médical est congédié
                            if (joueur.Blesse == 2)
                            {
                                // When the leaving player has Blesse 2, the team's medical
                                // replacement contract tied to him is looked up, and that
                                // replacement is released too.
                                LibMETIER.Contrats.ContratJoueurPigisteMedical contratPigiste = LibDAO.Contrats.Contrats_DAO.RechercherLaListeDesPigistesMedicauxDeLEquipe(ListeContratsFinit[i].Id_equipe).Where(u => u.IdJoueurBlesse == joueur.EtatCivil.IdJoueur).FirstOrDefault();
                                if (null != contratPigiste)
                                    LibSVC.Contrats.Contrats_SVC.LibererJoueur(RechercherJoueurParId(contratPigiste.Id_joueur), true);
                            }

                            // Un joueur peut ne pas être sous contrat et en retraite à la zou. 
                            // On libère tout de façon naturel
                            LibSVC.Contrats.Contrats_SVC.LibererJoueur(joueur, true);

                            // Only the managed team (Partie_Memoire.Equipe_id) gets a message,
                            // with #j1 replaced by the player's short name.
                            if (ListeContratsFinit[i].Id_equipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
                            {
                                LibSVC.Messageries.Messagerie_SVC.envoyerEmail(
                                        LibMEMOIRE.Partie.Partie_Memoire.DateActuelle,
                                        LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                                        LibLOCA.Localisation.GetStringFromResources("TITRE_MESSAGE_103").Replace("#j1", RechercherNomCourtJoueur(ListeContratsFinit[i].Id_joueur)),
                                        5009,
                                        "",
                                        ListeContratsFinit[i].Id_joueur,
                                        0, 0, 0, 0, 0, 0, 0
                                        );
                            }
                        }
                    }
                }

                // The loop works on a copy of the list and reads its count once.
                List<Joueur> joueurs = RechercherTousLesJoueurs();
                for (int i = 0, j = joueurs.Count; i < j; i++)
                {
                    if (joueurs[i].EtatCivil.Retraite == 0)
                    {

                        // Si ça plante à la collecte du joueur pour une raison quelconque, on recalcule sa moyenne
                        if (joueurs[i].Aptitudes.Moyenne <= 2)
                        {
                            // Recalculated in memory only; the database value is not rewritten
                            // here.
                            joueurs[i].CalculerMoyenneJoueur(true);
                        }

                        // The birthday test uses the day and month of the game date. A birth date
                        // of 29 February only matches in leap years, so such players age only in
                        // those years. Ageing also raises injury frequency through
                        // ModifierFrequenceBlessureAvecAge.
                        if (joueurs[i].EtatCivil.JourNaissance == LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Day
                            && joueurs[i].EtatCivil.MoisNaissance == LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Month)
                        {
                            // Vieillissement d'un an
                            joueurs[i].EtatCivil.Age++;
                            LibDAO.Joueurs.Joueurs_DAO.MettreAJourLAgeDuJoueur(joueurs[i]);

                            ModifierFrequenceBlessureAvecAge(joueurs[i]);
                        }

                        //Gestion du turnover quotidien
                        EtatJoueurs_SVC.GestionQuotidienneFatigueJoueur(joueurs[i]);

                        //gestion quotidienne du moral
                        EtatJoueurs_SVC.RecupererMoralQuotidien(joueurs[i]);

                        //timer de blessures
                        if (joueurs[i].Blesse != 0)
                        {
                            // Only injured players (Blesse not 0) are checked for a return;
                            // fatigue and moral have already run for every non-retired player.
                            LibSVC.Joueurs.Blessures_SVC.RegarderSiLeJoueurRevientDeBlessure(joueurs[i]);
                        }

                    }
                }

            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FaireEvenementsQuotidiensJoueurs"));
            }
            LibBDD.Connexion_Bdd.CommiterTransaction(trans);
        }

        public static bool EstCeQueLeJoueurEstDisponiblePourJouer(LibMETIER.Joueurs.Joueur joueur, LibMETIER.Equipes.Equipe equipe, bool verifier_blessures = true)
        {
            // A player is available when, if verifier_blessures is true, Blesse is 0 or less. For
            // club teams he must also not be in a called-up national squad, and must not be at the
            // disposal of another team whose TypeAssociation is ASSOCIE. National teams skip the
            // club checks.
            bool dispo = true;

            try
            {
                dispo = (verifier_blessures) ? joueur.Blesse <= 0 : true;

                if (dispo && equipe is LibMETIER.Equipes.Clubs.EquipeClub)
                {
                    if (EstCeQueLeJoueurEstEnSelection(joueur))
                    {
                        dispo = false;
                    }
                    else if (joueur.EtatCivil.IdEquipeDisposition > 0 && joueur.EtatCivil.IdEquipeDisposition != equipe.IdEquipe && LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(joueur.EtatCivil.IdEquipeDisposition).TypeAssociation == (int)LibMETIER.EEquipeAssociation.ASSOCIE)
                    {
                        // Example: a player at the disposal of associated team 12 is unavailable
                        // when checked for team 7, but available when checked for team 12 itself.
                        dispo = false;
                    }
                }
            }
            catch (Exception exc)
            {
                // On exception, the value computed so far is returned, which can still be true.
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueLeJoueurEstDisponiblePourJouer"));
            }

            return dispo;
        }

        /// <summary>
        /// Méthode qui permet de savoir si un joueur a été convoqué en équipe nationale
        /// </summary>
        public static bool EstCeQueLeJoueurEstEnSelection(int id_joueur)
        {
            // Resolves the id first. A player who cannot be resolved reaches the overload below as
            // null, where the exception is logged and false is returned.
            return EstCeQueLeJoueurEstEnSelection(RechercherJoueurParId(id_joueur));
        }
        /// <summary>
        /// Méthode qui permet de savoir si un joueur a été convoqué en équipe nationale
        /// </summary>
        public static bool EstCeQueLeJoueurEstEnSelection(LibMETIER.Joueurs.Joueur joueur)
        {
            // True only when the chosen national team exists, is currently in selection
            // (EstEnSelection) and lists the player. Every other case, including errors, gives
            // false.
            bool estEnSelection = false;

            try
            {

                if (joueur.EtatCivil.EquipeNationaleChoisie > 0)
                {
                    LibMETIER.Equipes.Nationales.EquipeNationale equipe = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(joueur.EtatCivil.EquipeNationaleChoisie);

                    if (equipe != null && equipe.EstEnSelection && equipe.ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur))
                    {
                        estEnSelection = true;
                    }
                }
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueLeJoueurEstEnSelection"));
            }

            return estEnSelection;
        }

        public static bool EstCeQueLeJoueurEstEnVacances(LibMETIER.Joueurs.Joueur joueur)
        {
            // True when the player's club team is on holiday and the player is not currently
            // called up. A null team or an error gives false.
            bool estEnVacances = false;

            try
            {
                LibMETIER.Equipes.Clubs.EquipeClub equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(joueur.EtatCivil.IdEquipe);
                if (equipe != null && equipe.EstEnVacances && !EstCeQueLeJoueurEstEnSelection(joueur))
                {
                    estEnVacances = true;
                }
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EstCeQueLeJoueurEstEnVacances"));
            }

            return estEnVacances;
        }

        public static void MettreEnRetraite(LibMETIER.Joueurs.Joueur joueur)
        {
            // Retirement steps run in this order: the memory flag, the contract release, removal
            // from the roster at index 0 of ListeEquipe, removal from the national squad if
            // listed, the database flag, archiving of the current and conditional contracts, and
            // deletion of data kept only for active players. The player stays in ListeJoueurs, and
            // other code filters on Retraite. An exception stops the remaining steps, with the
            // memory flag already set.
            try
            {
                joueur.EtatCivil.Retraite = 1;

                LibSVC.Contrats.Contrats_SVC.LibererJoueur(joueur.EtatCivil.IdJoueur);

                LibMEMOIRE.Equipes.EquipesClubs_Memoire.ListeEquipe[0].ListeJoueurs.Remove(joueur.EtatCivil.IdJoueur);

                if(joueur.EtatCivil.EquipeNationaleChoisie > 0)
                {
                    LibMETIER.Equipes.Nationales.EquipeNationale equipeNat = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(joueur.EtatCivil.EquipeNationaleChoisie);
                    // The squad's list is checked before removal, so a chosen team that does not
                    // list the player is left alone.
                    if (null != equipeNat)
                    {
                        // On rechecke bien à l'intérieur de l'équipe nationale que le joueur est dedans pour éviter des erreurs de méoire
                        if (equipeNat.ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur))
                            LibSVC.Equipes.EquipesNationales_SVC.RetirerUnJoueurDeLaSelection(joueur.EtatCivil.IdJoueur, equipeNat);
                    }
                }

                LibDAO.Joueurs.Joueurs_DAO.MettreLeJoueurALaRetraite(joueur.EtatCivil.IdJoueur);

                // On archive le contrat de joueur
                LibSVC.Contrats.Contrats_SVC.ArchiverContratJoueur(joueur.EtatCivil.IdJoueur, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);
                // On archive les contrats conditionnels
                LibSVC.Contrats.Contrats_SVC.ArchiverTousLesContratsDuJoueur(joueur.EtatCivil.IdJoueur);

                // On supprime les informations qui ne sont pas utiles aux joueurs non retraités
                LibDAO.Joueurs.Joueurs_DAO.SupprimerInformationsSurLesJoueursRetraites(joueur.EtatCivil.IdJoueur);
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("MettreEnRetraite"));
            }


        }

        public static void ListerLesRetraites()
        {
            // Rolls retirement for every player older than 31 using the shared Random. The list is
            // not resized during the loop, because MettreEnRetraite keeps the player in it. There
            // is no null check, so a nulled slot throws to the caller.
            for (int i = 0; i < LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                if (LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Age > 31)
                {
                    double moyenne = LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].Aptitudes.Moyenne;
                    int age = LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Age;

                    Random random = LibMEMOIRE.Partie.Partie_Memoire.random;

                    // max30 = rounded average + (42 − age), where Convert.ToInt32 rounds halves to
                    // even. For example, an average of 10.2 at age 33 gives 10 + 9 = 19.
                    int max30 = Convert.ToInt32(moyenne) + (42 - age);
                    int random1 = 7;
                    if (max30 > 1) { random1 = random.Next(0, max30); }

                    // First gate: a draw below 7 out of max30, or an automatic pass when max30 ≤ 1
                    // or age is above 34. With max30 = 19 the chance is 7/19.
                    if (random1 < 7 || max30 <= 1 || age > 34)
                    {
                        int max50 = 7;
                        if (max30 > 1) { max50 = random.Next(0, max30); }

                        // Second gate: another draw below 10 out of max30, or max30 ≤ 1, or age
                        // above 37 with a 1 in 3 chance. With max30 = 19 that is 10/19, so the
                        // 33-year-old averaging 10.2 passes both gates about 19 % of the time.
                        if (max50 < 10 || max30 <= 1 || (age > 37  && random.Next(0,3) == 0) )
                        {
                            // Final test: only players aged 37 or more, or averaging 10.5 or less,
                            // actually retire. A 33-year-old averaging 11.6 never retires here,
                            // whatever the draws.
                            if (age >= 37 || moyenne <= 10.5 || age > 41)
                            {
                                MettreEnRetraite(LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[i]);
                            }
                        }
                    }
                }
            }
        }
        #endregion Actions DB

        #region Affichage

        public static String AfficherValeur(long Valeur)
        {
            // Formats an amount after converting it to the current currency. Millions get up to
            // two decimals and a dot separator, thousands are shown as a whole number, and smaller
            // amounts appear as they are, each followed by the localised unit word where one
            // applies.
            String valeur_affichee = "";
            long di = 0;

            Valeur = Convert.ToInt64(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(Valeur, 0));

            // Example: 2,345,678 gives "2.35" followed by the MILLION text. The comma replacement
            // covers cultures whose decimal separator is a comma.
            if ((Valeur / 1000000) >= 1) // MILLIONS
            {
                // Arrange the number to 1 or 2 figures after the dot.
                valeur_affichee = Math.Round(((double)Valeur) / 1000000, 2).ToString();
                // Switch the , for a .
                valeur_affichee = valeur_affichee.Replace(",", ".");
                valeur_affichee = valeur_affichee + " " + LibLOCA.Localisation.GetStringFromResources("MILLION");

            }
            else if ((Valeur / 1000) >= 1) // MILLIERS
            {
                // Valeur / 1000 is integer division on a long before the cast, so the fraction is
                // already gone and the rounding changes nothing; 15,900 shows as 15, not 16.
                di = Convert.ToInt64(Math.Round((double)(Valeur / 1000), 1));

                valeur_affichee = valeur_affichee + di.ToString() + " " + LibLOCA.Localisation.GetStringFromResources("MILLIER");

            }
            else  // EN DESSOUS DES MILLIERS
            {
                // Amounts under 1000, including negative amounts, are printed unchanged.
                valeur_affichee = Valeur.ToString();
            }

            return valeur_affichee;
        }

        /// <summary>
        /// Méthode qui permet de rechercher le bon poste du joueur passé en paramètre. Puis renvoit une string à l'utilisateur.
        /// </summary>
        /// <param name="ja"></param>
        /// <returns></returns>
        public static String GetPosteString(LibMETIER.Joueurs.JoueurAptitudes ja)
        {
            // Joins the abbreviations of every position rated 80 or more, in the order meneur,
            // arriere, ailier, interieur, pivot, with premier deciding whether a slash is needed.
            // For example, arriere 100 and ailier 85 give the ABREV_ARRIERE text, a slash, then
            // the ABREV_AILIER text. No rating at 80 or above gives an empty string.
            String chaine = "";
            int premier = 0;
            // PG
            if (ja.Aptitude_meneur >= 80) { chaine = LibLOCA.Localisation.GetStringFromResources("ABREV_MENEUR"); premier = 1; }
            // SG
            if (ja.Aptitude_arriere >= 80) { chaine = chaine + ((premier == 1) ? "/" : "") + LibLOCA.Localisation.GetStringFromResources("ABREV_ARRIERE"); premier = 1; }
            // SF
            if (ja.Aptitude_ailier >= 80) { chaine = chaine + ((premier == 1) ? "/" : "") + LibLOCA.Localisation.GetStringFromResources("ABREV_AILIER"); premier = 1; }
            // PF
            if (ja.Aptitude_interieur >= 80) { chaine = chaine + ((premier == 1) ? "/" : "") + LibLOCA.Localisation.GetStringFromResources("ABREV_INTERIEUR"); premier = 1; }
            // C
            if (ja.Aptitude_pivot >= 80) { chaine = chaine + ((premier == 1) ? "/" : "") + LibLOCA.Localisation.GetStringFromResources("ABREV_PIVOT"); premier = 1; }

            return chaine;
        }
        /// <summary>
        /// Méthode qui permet de rechercher le bon poste du joueur passé en paramètre. Puis renvoit une string à l'utilisateur.
        /// </summary>
        /// <param name="ja"></param>
        /// <returns></returns>
        public static String GetPosteTextuelString(LibMETIER.Joueurs.JoueurAptitudes ja, byte sexe)
        {
            // Follows the same rule as GetPosteString, using full position names whose resource
            // keys take the sex suffix from Design_SVC.
            string s_sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(sexe);

            String chaine = "";
            int premier = 0;
            // PG
            if (ja.Aptitude_meneur >= 80) { chaine = LibLOCA.Localisation.GetStringFromResources("POSTE_MENEUR" + s_sexe); premier = 1; }
            // SG
            if (ja.Aptitude_arriere >= 80) { chaine = chaine + ((premier == 1) ? "/" : "") + LibLOCA.Localisation.GetStringFromResources("POSTE_ARRIERE" + s_sexe); premier = 1; }
            // SF
            if (ja.Aptitude_ailier >= 80) { chaine = chaine + ((premier == 1) ? "/" : "") + LibLOCA.Localisation.GetStringFromResources("POSTE_AILIER" + s_sexe); premier = 1; }
            // PF
            if (ja.Aptitude_interieur >= 80) { chaine = chaine + ((premier == 1) ? "/" : "") + LibLOCA.Localisation.GetStringFromResources("POSTE_INTERIEUR" + s_sexe); premier = 1; }
            // C
            if (ja.Aptitude_pivot >= 80) { chaine = chaine + ((premier == 1) ? "/" : "") + LibLOCA.Localisation.GetStringFromResources("POSTE_PIVOT" + s_sexe); premier = 1; }

            return chaine;
        }

        public static List<String> GetListePostesAEntrainer(byte sexe, LibMETIER.Joueurs.JoueurAptitudes aptitudes)
        {
            // The complement of GetPosteTextuelString: every position rated below 80, in the same
            // fixed order and with the same sex-suffixed keys.
            List<string> ListePostes = new List<string>();

            string s_sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(sexe);

            if (aptitudes.Aptitude_meneur < 80) { ListePostes.Add(LibLOCA.Localisation.GetStringFromResources("POSTE_MENEUR" + s_sexe)); }
            if (aptitudes.Aptitude_arriere < 80) { ListePostes.Add(LibLOCA.Localisation.GetStringFromResources("POSTE_ARRIERE" + s_sexe)); }
            if (aptitudes.Aptitude_ailier < 80) { ListePostes.Add(LibLOCA.Localisation.GetStringFromResources("POSTE_AILIER" + s_sexe)); }
            if (aptitudes.Aptitude_interieur < 80) { ListePostes.Add(LibLOCA.Localisation.GetStringFromResources("POSTE_INTERIEUR" + s_sexe)); }
            if (aptitudes.Aptitude_pivot < 80) { ListePostes.Add(LibLOCA.Localisation.GetStringFromResources("POSTE_PIVOT" + s_sexe)); }

            return ListePostes;
        }

        public static String GetTailleString(int taille, bool abrev, bool afficher_texte = true)
        {
            // Heights under 50 return an empty string. The unit option picks the format, and an
            // option other than 0 or 1 also yields an empty string.
            if (taille < 50)
                return string.Empty;

            string s = string.Empty;

            byte type_unite_taille_joueurs = LibMEMOIRE.Options.Options_Memoire.Params.TYPE_UNITE_TAILLE_JOUEURS;

            switch (type_unite_taille_joueurs)
            {
                case 0:
                    {
                        // Centimetres, with the short or long unit word appended only when
                        // afficher_texte is true.
                        s = taille + ((afficher_texte) ? " " + ((abrev) ? LibLOCA.Localisation.GetStringFromResources("CM") : LibLOCA.Localisation.GetStringFromResources("OPTION_UNITE_TAILLE_CM")) : "");
                        break;
                    }
                case 1:
                    {
                        // Feet are whole multiples of 30.48 cm, and inches are the floored
                        // remainder over 2.54. For example, 198 cm gives 6 feet (182.88 cm) and
                        // 15.12 / 2.54 → 5 inches, shown as 6'5. abrev and afficher_texte have no
                        // effect in this branch.
                        int qarter_pied = Convert.ToInt32(Math.Floor(taille / 30.48));

                        int qarter_pouce = Convert.ToInt32(Math.Floor((taille - (qarter_pied * 30.48)) / 2.54));
                        s = qarter_pied + "'" + qarter_pouce;
                        break;
                    }
            }


            return s;
        }

        public static String RechercherLePoidsDuJoueurStr(double poids, bool abrev = true, bool afficher_texte = true)
        {
            // Weights under 30 return an empty string, and unit options other than 0 or 1 also
            // give an empty string.
            if (poids < 30)
                return string.Empty;

            string s = string.Empty;

            byte type_unite_poids_joueurs = LibMEMOIRE.Options.Options_Memoire.Params.TYPE_UNITE_POIDS_JOUEURS;

            switch (type_unite_poids_joueurs)
            {
                case 0:
                    {
                        // Kilograms rounded to one decimal in the current culture. The space
                        // before the unit is added even when afficher_texte is false.
                        s = System.Math.Round(poids,1).ToString(CultureInfo.CurrentCulture) + " " + ((afficher_texte) ? ((abrev) ? LibLOCA.Localisation.GetStringFromResources("OPTION_UNITE_POIDS_KG_ABREV") : LibLOCA.Localisation.GetStringFromResources("OPTION_UNITE_POIDS_KG")) : "");
                        break;
                    }
                case 1:
                    {
                        // Pounds use the float factor 2.2046225f, so 90 kg gives 198.4.
                        s = Math.Round(poids * 2.2046225f, 1) + " " + ((afficher_texte) ? ((abrev) ? LibLOCA.Localisation.GetStringFromResources("OPTION_UNITE_POIDS_LIVRES_ABREV") : LibLOCA.Localisation.GetStringFromResources("OPTION_UNITE_POIDS_LIVRES")) : "");
                        break;
                    }

            }
            return s;
        }

        public static UnityEngine.Texture2D RechercherLienPhoto(Joueur joueur)
        {

            // On check le dossier modding si on a une photo à la place de celle de base
            string _path_visage = System.IO.Path.Combine(LibMEMOIRE.Partie.Partie_Memoire.PATH_FOLDER_MODDING, "player_faces", joueur.EtatCivil.IdJoueur.ToString() + ".png");

            // A PNG named after the player id in the player_faces folder of the modding directory
            // replaces the generated face, but only when a modding path is configured and the file
            // exists.
            if ((LibMEMOIRE.Partie.Partie_Memoire.PATH_FOLDER_MODDING.Length > 0 && System.IO.File.Exists(_path_visage))
                )
            {
                 return LibTRANSVERSE.Helper.ImageExtensions.LoadImage(_path_visage);
            }
            else
            {
                // Otherwise the face comes from Humains_SVC.
                return LibSVC.Humains.Humains_SVC.RechercherLaFaceDeLaPersonne(joueur);
            }

        }

        public static String RechercherLienSexe(byte sexe)
        {
            // Any sex value other than the two known cases keeps the default relative path, which,
            // unlike those cases, is not joined to the application path.
            String lien = @"images\transp.png";

            switch (sexe)
            {
                case (byte)LibMETIER.Proprietaire.Joueur:
                    lien = System.IO.Path.Combine(LibTRANSVERSE.Helper.Utils.RechercherLePathDeLApplication(), @"images/decor/players/male.png");
                    break;
                case (byte)LibMETIER.Proprietaire.Joueuse:
                    lien = System.IO.Path.Combine(LibTRANSVERSE.Helper.Utils.RechercherLePathDeLApplication(), @"images/decor/players/female.png");
                    break;
            }

            return lien;
        }

        public static UnityEngine.Color CouleurFromPoste(int valeur)
        {
            UnityEngine.Color c = new UnityEngine.Color();
            // The bands are tested from the top. Only exactly 100 gets the first colour, so a
            // value above 100 falls into the 80 band, and anything below 40 gets (127, 0, 0).
            if (valeur == 100)
                c = new UnityEngine.Color(0 / 255f, 255 / 255f, 29 / 255f);
            else if (valeur >= 80)
                c = new UnityEngine.Color(164 / 255f, 255 / 255f, 7 / 255f);
            else if (valeur >= 60)
                c = new UnityEngine.Color(255 / 255f, 106 / 255f, 0 / 255f);
            else if (valeur >= 40)
                c = UnityEngine.Color.red;
            else
                c = new UnityEngine.Color(127 / 255f, 0, 0);



            return c;
        }

        public static String RechercherLeNomDeLAttribut(byte type_attribut)
        {
            // Maps an Attribut enum value to its localised label; a value with no case returns an
            // empty string.
            string attribut = string.Empty;

            switch (type_attribut)
            {
                case (byte)LibMETIER.Attribut.Placement:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_PLACEMENT");
                    break;
                case (byte)LibMETIER.Attribut.Defense_interieure:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_INT");
                    break;
                case (byte)LibMETIER.Attribut.Defense_exterieure:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_EXT");
                    break;
                case (byte)LibMETIER.Attribut.Interception:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_INTER");
                    break;
                case (byte)LibMETIER.Attribut.Rebond_offensif:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_OFF");
                    break;
                case (byte)LibMETIER.Attribut.Rebond_defensif:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_DEF");
                    break;
                case (byte)LibMETIER.Attribut.Attaque_exterieur:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_3P");
                    break;
                case (byte)LibMETIER.Attribut.Attaque_interieur:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_2P");
                    break;
                case (byte)LibMETIER.Attribut.Lancer_franc:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_LF");
                    break;
                case (byte)LibMETIER.Attribut.Dribble:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIBBLE");
                    break;
                case (byte)LibMETIER.Attribut.Passe:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_PASSE");
                    break;
                case (byte)LibMETIER.Attribut.Drive:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIVE");
                    break;
                case (byte)LibMETIER.Attribut.Intensite:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_INT");
                    break;
                case (byte)LibMETIER.Attribut.Contre:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_CONTRE");
                    break;
                case (byte)LibMETIER.Attribut.Sang_froid:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_SANG");
                    break;
                case (byte)LibMETIER.Attribut.Regularite:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_REGULARITE");
                    break;
                case (byte)LibMETIER.Attribut.Collectif:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_COLLECTIF");
                    break;
                case (byte)LibMETIER.Attribut.Vitesse:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_VITESSE");
                    break;
                case (byte)LibMETIER.Attribut.Endurance:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_END");
                    break;
                case (byte)LibMETIER.Attribut.Detente:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_DETENTE");
                    break;
                case (byte)LibMETIER.Attribut.Puissance:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_PUISSANCE");
                    break;
                case (byte)LibMETIER.Attribut.Acceleration:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_ACC");
                    break;
                case (byte)LibMETIER.Attribut.Explosivite:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_EXPLOSIVITE");
                    break;
                case (byte)LibMETIER.Attribut.Influence_interieure:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_INFLUENCE");
                    break;
                case (byte)LibMETIER.Attribut.Experience:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_EXP");
                    break;
                case (byte)LibMETIER.Attribut.Creation_de_jeu:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_CREATION");
                    break;
                case (byte)LibMETIER.Attribut.Potentiel:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_POTENTIEL");
                    break;
                case (byte)LibMETIER.Attribut.Frequence_Blessure:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_FREQUENCE");
                    break;
                case (byte)LibMETIER.Attribut.QualitePasse:
                    attribut = LibLOCA.Localisation.GetStringFromResources("RAPPORT_I_3");
                    break;
                case (byte)LibMETIER.Attribut.Moyenne:
                    attribut = LibLOCA.Localisation.GetStringFromResources("JOUEUR_DETAIL_MOYENNE");
                    break;

            }
            return attribut;
        }

        public static String RechercherAptitudeSurLePosteString(int valeur)
        {
            // Values of 100 or more map to the top label, then 80–99 and 60–79, and everything
            // below 60, including negatives, maps to JOUEUR_POSTE_0.
            if (valeur >= 100)
                return LibLOCA.Localisation.GetStringFromResources("JOUEUR_POSTE_100");
            else if (valeur >= 80)
                return LibLOCA.Localisation.GetStringFromResources("JOUEUR_POSTE_80");
            else if (valeur >= 60)
                return LibLOCA.Localisation.GetStringFromResources("JOUEUR_POSTE_60");
            else
                return LibLOCA.Localisation.GetStringFromResources("JOUEUR_POSTE_0");
        }

        public static Tuple<double, String, String> RechercherLeNiveauDuJoueurParRapportALaCompetition(Joueur joueur, int id_competition)
        {
            // Rates the player against a given competition. Placeholders are replaced inline,
            // since no link list is passed.
            return RechercherLeNiveauDuJoueurParRapportANotreCompetition(joueur, null, id_competition);
        }

        public static Tuple<double, String, String> RechercherLeNiveauDuJoueurParRapportANotreCompetition(Joueur joueur)
        {
            // Rates the player against the managed team's championship, with placeholders replaced
            // inline.
            return RechercherLeNiveauDuJoueurParRapportANotreCompetition(joueur, null);
        }

        public static Tuple<double, String, String> RechercherLeNiveauDuJoueurParRapportANotreCompetition(Joueur joueur, List<LibMETIER.IHM.LinkSentence> _liens, int id_competition_reference = 0)
        {
            // Returns (stars, text, scouting). Stars stay −1 when no scouting report exists, or in
            // the fallback case when MoyenneAffichage is not positive. text and scouting stay
            // empty in the fallback case.
            double niveauEtoiles = -1;
            String text = string.Empty;
            String scouting = string.Empty;

            string s_sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            // Scouting runs first, so RapportSurLeJoueur, read just below, is filled in when
            // needed.
            LibSVC.Scouting.Scouting_SVC.ScouterUnJoueurSiNecessaire(joueur);

            LibMETIER.Scouting.RapportScouting rapportscouting = joueur.RapportSurLeJoueur;
            if (rapportscouting != null)
            {

                LibMETIER.Competitions.Clubs.CompetitionNiveauMoyen niveauCompetition = null;
                LibMETIER.Competitions.Competition _competition = null;
                LibMETIER.Equipes.Clubs.EquipeClub _equipe = null;

                // The reference level is the given competition's average level when one is given.
                // Otherwise, or if that lookup gives null, it is the managed team's championship
                // level, provided a team is managed and it has a championship.
                if (id_competition_reference > 0)
                {
                    _competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(id_competition_reference);
                    niveauCompetition = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(_competition);
                }

                if (LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0 && niveauCompetition == null)
                {
                    _equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(LibMEMOIRE.Partie.Partie_Memoire.Equipe_id);

                    if (_equipe.ChampionnatId > 0)
                    {
                        _competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(_equipe.ChampionnatId);
                        niveauCompetition = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(_competition);
                    }
                }


                // Falls back to the player's own average in two cases. The first is a requested
                // competition that has no level even after the managed-team lookup. The second
                // applies when no competition was requested and there is no level, no managed
                // team, or the player's sex differs from that team's. With an explicit
                // competition, the sex check is not applied.
                if( (id_competition_reference != 0 && niveauCompetition == null) || (id_competition_reference == 0 && (niveauCompetition == null || _equipe == null || joueur.EtatCivil.Sexe != _equipe.Sexe)))
                {
                    // On utilise la moyenne du joueur comme référence pour les affichages d'étoiles
                    if (joueur.MoyenneAffichage > 0)
                    {
                        niveauEtoiles = GetNiveauEtoilesFromMoyenneJoueur(joueur.MoyenneAffichage);
                    }
                }
                else
                {

                    // Stars come from the scouted NiveauJoueur placed in the competition's bands.
                    // The values 70 and 80 fall to the default case and get the STAR texts.
                    niveauEtoiles = GetNiveauEtoilesFromNiveauJoueur(rapportscouting.NiveauJoueur, niveauCompetition);

                    switch (niveauEtoiles)
                    {
                        case 0: // Vide aucune étoile
                            text = LibLOCA.Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_TOO_BAD" + s_sexe);
                            scouting = LibLOCA.Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_TOO_BAD_STAFF" + s_sexe);
                            break;
                        case 10: // Uniquement la première étoile de remplaçant (donc c'est un joueur remplaçant mauvais)
                        case 20: // une seule étoile de mauvais donc il y a très peu de place pour le joueur dans cette compétition
                            text = LibLOCA.Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_BAD" + s_sexe);
                            scouting = LibLOCA.Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_BAD_STAFF" + s_sexe);
                            break;
                        case 30: //RoaTation
                        case 40:
                            text = LibLOCA.Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_ROTATION" + s_sexe);
                            scouting = LibLOCA.Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_ROTATION_STAFF" + s_sexe);
                            break;
                        case 50: //Bon joueur de D3
                        case 60: //Bon joueur de D2
                            text = LibLOCA.Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_GOOD" + s_sexe);
                            scouting = LibLOCA.Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_GOOD_STAFF" + s_sexe);
                            break;
                        case 90:
                        case 100: // Etoile hors normes
                            text = LibLOCA.Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_BIG_STAR" + s_sexe);
                            scouting = LibLOCA.Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_BIG_STAR_STAFF" + s_sexe);
                            break;
                        default: // Etoile
                            text = LibLOCA.Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_STAR" + s_sexe);
                            scouting = LibLOCA.Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_STAR_STAFF" + s_sexe);
                            break;
                    }

                    LibMETIER.Equipes.Staffs.Scout scout = LibSVC.Equipes.Staffs.Staff_SVC.RechercherScoutParId(rapportscouting.IdScout);

                    if (scout != null)
                    {
                        // With a link list, only the scout's name is substituted. #j1 and #c1 stay
                        // in the text and are handed back as LinkSentence entries for the caller
                        // to render.
                        if (_liens != null)
                        {
                            scouting = scouting.Replace("#s", scout.NomComplet);
                            _liens.Add(new LibMETIER.IHM.LinkSentence("#j1", joueur.EtatCivil.NomComplet, joueur));
                            _liens.Add(new LibMETIER.IHM.LinkSentence("#c1", _competition.NomCompetition, _competition));
                        }
                        else
                        {
                            scouting = scouting.Replace("#s", scout.NomComplet).Replace("#j1", joueur.EtatCivil.NomComplet).Replace("#c1", _competition.NomCompetition);
                        }

                    }
                    else
                    {
                        // Without a known scout, the scouting line repeats the general text, with
                        // #c1 either substituted or returned as a link.
                        scouting = text;
                        if (_liens != null)
                        {
                            _liens.Add(new LibMETIER.IHM.LinkSentence("#c1", _competition.NomCompetition, _competition));
                        }
                        else
                        {
                            scouting = scouting.Replace("#c1", _competition.NomCompetition);
                        }
                    }


                    // text always has #c1 replaced inline, whether or not links are used.
                    text = text.Replace("#c1", _competition.NomCompetition);
                }
            }

            return new Tuple<double, string, string>(niveauEtoiles, text, scouting);
        }

        /// <summary>
        /// Méthode qui permet de récupérer le niveau d'étoiles movens au joueur en fonction de la moyenne du joueur
        /// Utilisé en l'absence de tout rapport de scouting ou profil sur le joueur
        /// </summary>
        /// <param name="moyenneAffichage"></param>
        /// <returns></returns>
        public static double GetNiveauEtoilesFromMoyenneJoueur(double moyenneAffichage)
        {
            double niveauEtoile = 0;
            // Fallback scale from the displayed average, in steps of 10. For example, 11.9 lies
            // between 11.8 and 12.3 and gives 70, and anything under 8.0 gives 0.
            if (moyenneAffichage >= 13.5)
            {
                // 100
                niveauEtoile = 100;
            }
            else if (moyenneAffichage >= 12.9)
            {
                // 90
                niveauEtoile = 90;
            }
            else if (moyenneAffichage >= 12.3)
            {
                // 80
                niveauEtoile = 80;
            }
            else if (moyenneAffichage >= 11.8)
            {
                // 70
                niveauEtoile = 70;
            }
            else if (moyenneAffichage >= 11.2)
            {
                // 60 
                niveauEtoile = 60;
            }
            else if (moyenneAffichage >= 10.7)
            {
                // 50
                niveauEtoile = 50;
            }
            else if (moyenneAffichage >= 10.1)
            {
                // 40
                niveauEtoile = 40;
            }
            else if (moyenneAffichage >= 9.5)
            {
                // 30
                niveauEtoile = 30;
            }
            else if (moyenneAffichage >= 8.7)
            {
                // 20
                niveauEtoile = 20;
            }
            else if (moyenneAffichage >= 8.0)
            {
                // 10 
                niveauEtoile = 10;
            }
            else
            {
                // 0
                niveauEtoile = 0;
            }

            return niveauEtoile;
        }

        public static double GetNiveauEtoilesFromNiveauJoueur(double niveauJoueur, LibMETIER.Competitions.Clubs.CompetitionNiveauMoyen niveauCompetition)
        {
            // Places a level in the competition's bands, which start at Min_Mauvais,
            // Min_remplacant, Min_bon and Min_star. Within a band, the result is the upper value
            // only when the level is strictly above the midpoint of that band's Min/Max pair, so a
            // level exactly on the midpoint takes the lower value. A null niveauCompetition throws
            // to the caller.
            double niveauEtoile = 0;

            if (niveauJoueur < niveauCompetition.Min_Mauvais)
            {
                niveauEtoile = 0;
            }
            else if (niveauJoueur < niveauCompetition.Min_remplacant)
            {
                // Example: Min_Mauvais 8 and Max_mauvais 9 give a midpoint of 8.5. A level of 8.7
                // below Min_remplacant gives 20, and a level of 8.5 gives 10.
                if (niveauJoueur > niveauCompetition.Min_Mauvais + (niveauCompetition.Max_mauvais - niveauCompetition.Min_Mauvais) / 2)
                {
                    niveauEtoile = 20;
                }
                else
                {
                    niveauEtoile = 10;
                }
            }
            else if (niveauJoueur < niveauCompetition.Min_bon)
            {
                if (niveauJoueur > niveauCompetition.Min_remplacant + (niveauCompetition.Max_remplacant - niveauCompetition.Min_remplacant ) / 2)
                {
                    niveauEtoile = 40;
                }
                else
                {
                    niveauEtoile = 30;
                }
            }
            else if (niveauJoueur < niveauCompetition.Min_star)
            {
                if (niveauJoueur > niveauCompetition.Min_bon + (niveauCompetition.Max_bon - niveauCompetition.Min_bon ) / 2)
                {
                    niveauEtoile = 60;
                }
                else
                {
                    niveauEtoile = 50;
                }
            }
            else
            {
                // In the star band, a competition whose Max_star exceeds 17 is graded by distance
                // above Min_star: over 1.5 → 100, over 1.1 → 90, over 0.6 → 80, otherwise 70. For
                // example, Min_star 14 and a level of 15.2 give 90.
                if (niveauCompetition.Max_star > 17)
                {
                    if (niveauJoueur > niveauCompetition.Min_star + 1.5)
                        niveauEtoile = 100;
                    else if (niveauJoueur > niveauCompetition.Min_star + 1.1)
                        niveauEtoile = 90;
                    else if (niveauJoueur > niveauCompetition.Min_star + 0.6)
                        niveauEtoile = 80;
                    else
                        niveauEtoile = 70;
                }
                else
                {
                    // Otherwise grading is against Max_star: more than 1 above → 100, above it →
                    // 90, above the star midpoint → 80, otherwise 70. For example, with Min_star
                    // 14 and Max_star 16, levels of 16.5, 15.2 and 14.8 give 90, 80 and 70.
                    if (niveauJoueur > niveauCompetition.Max_star + 1)
                        niveauEtoile = 100;
                    else if (niveauJoueur > niveauCompetition.Max_star)
                        niveauEtoile = 90;
                    else if( niveauJoueur > niveauCompetition.Min_star + (niveauCompetition.Max_star - niveauCompetition.Min_star)/2)
                        niveauEtoile = 80;
                    else
                        niveauEtoile = 70;
                }
            }

            return niveauEtoile;
        }

        public static Tuple<double, String, String, bool> RechercherLePotentielDuJoueurParRapportANotreCompetition(Joueur joueur)
        {
            return RechercherLePotentielDuJoueurParRapportANotreCompetition(joueur, null);
        }

        public static Tuple<double, String, String, bool> RechercherLePotentielDuJoueurParRapportANotreCompetition(Joueur joueur, List<LibMETIER.IHM.LinkSentence> _liens)
        {
            // Returns (stars, text, scouting, flag) for the player's potential, measured against
            // the managed team's championship only. The flag is true when the estimated maximum
            // level is within 1.0 of the current EtatCivil.Moyenne; for example, an estimate of
            // 12.6 against 11.9 sets it.
            double niveauEtoiles = -1;
            bool niveauEtoilesEstime = false;
            String text = string.Empty;
            String scouting = string.Empty;

            string s_sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            LibSVC.Scouting.Scouting_SVC.ScouterUnJoueurSiNecessaire(joueur);

            LibMETIER.Scouting.RapportScouting rapportscouting = joueur.RapportSurLeJoueur;
            if (rapportscouting != null )
            {
                LibMETIER.Competitions.Clubs.CompetitionNiveauMoyen niveauCompetition = null;
                LibMETIER.Competitions.Competition _competition = null;
                LibMETIER.Equipes.Clubs.EquipeClub _equipe = null;

                if (LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0)
                {
                    _equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(LibMEMOIRE.Partie.Partie_Memoire.Equipe_id);

                    if (_equipe.ChampionnatId > 0)
                    {
                        _competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(_equipe.ChampionnatId);
                        niveauCompetition = LibSVC.Competitions.Clubs.CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(_competition);
                    }
                }

                // Falls back when there is no level, no managed team or a different sex. Stars are
                // then the report's Potentiel × 5, so 14 gives 70. The flag uses an estimate made
                // without the report, and a Potentiel of 0 or less leaves stars at −1 and the flag
                // false.
                if( (niveauCompetition == null || _equipe == null || joueur.EtatCivil.Sexe != _equipe.Sexe) )
                    {
                        if (rapportscouting.Potentiel > 0)
                        {
                            niveauEtoiles = rapportscouting.Potentiel * 5;

                            if (System.Math.Abs(LibSVC.Entrainements.Entrainement_SVC.RechercherLeNiveauMaxEstimeDuJoueur(joueur, null) - joueur.EtatCivil.Moyenne) < 1.0)
                            {
                                niveauEtoilesEstime = true;
                            }
                        }
                    }
                else
                    {
                        // With a usable level, the estimate is computed from the scouting report
                        // and placed in the competition's bands by
                        // GetPotentielEtoilesFromPotentielJoueur. The switch below uses the same
                        // groupings as the level texts, with the POTENTIAL keys.
                        double older_est = LibSVC.Entrainements.Entrainement_SVC.RechercherLeNiveauMaxEstimeDuJoueur(joueur, rapportscouting);

                        if (System.Math.Abs(older_est - joueur.EtatCivil.Moyenne) < 1.0)
                        {
                            niveauEtoilesEstime = true;
                        }

                        niveauEtoiles = GetPotentielEtoilesFromPotentielJoueur(older_est, niveauCompetition);

                        switch ((int)niveauEtoiles)
                        {
                            case 0: // Vide aucune étoile
                                text = LibLOCA.Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_TOO_BAD" + s_sexe);
                                scouting = LibLOCA.Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_TOO_BAD_STAFF" + s_sexe);
                                break;
                            case 10: // Uniquement la première étoile de remplaçant (donc c'est un joueur remplaçant mauvais)
                            case 20: // une seule étoile de mauvais donc il y a très peu de place pour le joueur dans cette compétition
                                text = LibLOCA.Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_BAD" + s_sexe);
                                scouting = LibLOCA.Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_BAD_STAFF" + s_sexe);
                                break;
                            case 30: //RoaTation
                            case 40:
                                text = LibLOCA.Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_ROTATION" + s_sexe);
                                scouting = LibLOCA.Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_ROTATION_STAFF" + s_sexe);
                                break;
                            case 50: //Bon joueur de D3
                            case 60: //Bon joueur de D2
                                text = LibLOCA.Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_GOOD" + s_sexe);
                                scouting = LibLOCA.Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_GOOD_STAFF" + s_sexe);
                                break;
                            case 90:
                            case 100: // Etoile hors normes
                                text = LibLOCA.Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_BIG_STAR" + s_sexe);
                                scouting = LibLOCA.Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_BIG_STAR_STAFF" + s_sexe);
                                break;
                            default: // Etoile
                                text = LibLOCA.Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_STAR" + s_sexe);
                                scouting = LibLOCA.Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_STAR_STAFF" + s_sexe);
                                break;
                        }

                        LibMETIER.Equipes.Staffs.Scout scout = LibSVC.Equipes.Staffs.Staff_SVC.RechercherScoutParId(rapportscouting.IdScout);

                        if (scout != null)
                        {
                            if (_liens != null)
                            {
                                scouting = scouting.Replace("#s", scout.NomComplet);
                                _liens.Add(new LibMETIER.IHM.LinkSentence("#j1", joueur.EtatCivil.NomComplet, joueur));
                                _liens.Add(new LibMETIER.IHM.LinkSentence("#c1", _competition.NomCompetition, _competition));
                            }
                            else
                            {
                                scouting = scouting.Replace("#s", scout.NomComplet).Replace("#j1", joueur.EtatCivil.NomComplet).Replace("#c1", _competition.NomCompetition);
                            }

                        }
                        else
                        {
                            scouting = text;
                            if (_liens != null)
                            {
                                _liens.Add(new LibMETIER.IHM.LinkSentence("#c1", _competition.NomCompetition, _competition));
                            }
                            else
                            {
                                scouting = scouting.Replace("#c1", _competition.NomCompetition);
                            }
                        }


                        text = text.Replace("#c1", _competition.NomCompetition);
                    }
            }

            return new Tuple<double, string, string, bool>(niveauEtoiles, text, scouting, niveauEtoilesEstime);
        }

        public static double GetPotentielEtoilesFromPotentielJoueur(double niveauJoueurEstime, LibMETIER.Competitions.Clubs.CompetitionNiveauMoyen niveauCompetition)
        {
            // Uses the same bands as GetNiveauEtoilesFromNiveauJoueur, except that the star band
            // is always graded against Max_star: more than 1 above → 100, above → 90, above the
            // Min/Max star midpoint → 80, otherwise 70.
            double niveauEtoile = 0;

            if (niveauJoueurEstime < niveauCompetition.Min_Mauvais)
            {
                niveauEtoile = 0;
            }
            else if (niveauJoueurEstime < niveauCompetition.Min_remplacant)
            {
                if (niveauJoueurEstime > niveauCompetition.Min_Mauvais + (niveauCompetition.Max_mauvais - niveauCompetition.Min_Mauvais) / 2)
                {
                    niveauEtoile = 20;
                }
                else
                {
                    niveauEtoile = 10;
                }
            }
            else if (niveauJoueurEstime < niveauCompetition.Min_bon)
            {
                if (niveauJoueurEstime > niveauCompetition.Min_remplacant + (niveauCompetition.Max_remplacant - niveauCompetition.Min_remplacant) / 2)
                {
                    niveauEtoile = 40;
                }
                else
                {
                    niveauEtoile = 30;
                }
            }
            else if (niveauJoueurEstime < niveauCompetition.Min_star)
            {
                if (niveauJoueurEstime > niveauCompetition.Min_bon + (niveauCompetition.Max_bon - niveauCompetition.Min_bon) / 2)
                {
                    niveauEtoile = 60;
                }
                else
                {
                    niveauEtoile = 50;
                }
            }
            else
            {
                if (niveauJoueurEstime > niveauCompetition.Max_star + 1)
                {
                    niveauEtoile = 100;
                }
                else if (niveauJoueurEstime > niveauCompetition.Max_star)
                {
                    niveauEtoile = 90;
                }
                else
                {
                    if (niveauJoueurEstime > niveauCompetition.Min_star + (niveauCompetition.Max_star - niveauCompetition.Min_star) / 2)
                        niveauEtoile = 80;
                    else
                        niveauEtoile = 70;
                }
            }

            return niveauEtoile;
        }

        #endregion

        #region Divers / A supp

        public static void ChoisirUneSelectionNationale(Joueur joueur, LibMETIER.Equipes.Nationales.EquipeNationale equipe)
        {
            // Fixes a player's selection country the first time it is called. The primary
            // nationality wins when both nationalities belong to the team's country. Once
            // IdPaysSelectionChoisie is non-zero, later calls change nothing.
            try
            {
                if (joueur.EtatCivil.IdPaysSelectionChoisie == 0)
                {
                    if (equipe.PaysAssocie.EstCeQueLaNationaliteEstContenue(joueur.EtatCivil.Nationalite))
                    {
                        joueur.EtatCivil.IdPaysSelectionChoisie = joueur.EtatCivil.Nationalite;
                    }
                    else if (equipe.PaysAssocie.EstCeQueLaNationaliteEstContenue(joueur.EtatCivil.Nationalite_bis))
                    {
                        joueur.EtatCivil.IdPaysSelectionChoisie = joueur.EtatCivil.Nationalite_bis;
                    }

                    // Persisted only when one of the nationalities matched; otherwise the player
                    // stays without a choice and nothing is written.
                    if (joueur.EtatCivil.IdPaysSelectionChoisie > 0)
                    {
                        LibDAO.Joueurs.Joueurs_DAO.ChoisirUneSelection(joueur.EtatCivil.IdJoueur, joueur.EtatCivil.IdPaysSelectionChoisie);
                        joueur.EtatCivil.EquipeNationaleChoisie = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleIdParPays(joueur.EtatCivil.IdPaysSelectionChoisie, joueur.EtatCivil.Sexe);
                    }
                }
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ChoisirUneSelectionNationale"));
            }
        }

        #endregion

        #region Suppression d'un joueur

        /// <summary>
        /// Méthode qui permet de supprimer un joueur dans la base de données et dans la mémoire.
        /// </summary>
        /// <param name="joueur"></param>
        public static void SupprimerUnJoueur(LibMETIER.Joueurs.Joueur joueur)
        {
            // Deletes a player in this order: release through Contrats_SVC, database delete,
            // affinity removal, archiving of the remaining contracts, removal from the national
            // squad, and detachment from any team he was placed at. The memory slot is set to null
            // last rather than removed, so the map indexes of all other players stay valid until
            // CreateHastable compacts the list. Roster entries naming him are dropped at that
            // rebuild.
            try
            {
                // Libération du joueur, si pas déjà fait
                LibSVC.Contrats.Contrats_SVC.LibererJoueur(joueur, true);


                // suppression du joueur
                LibDAO.Joueurs.Joueurs_DAO.SupprimerUnJoueur(joueur.EtatCivil.IdJoueur);

                // suppression des affinités
                LibSVC.Humains.Affinites_SVC.SupprimerToutesLesAffinitesLieesAuJoueur(joueur);
                // On archive les contrats potentiels
                LibSVC.Contrats.Contrats_SVC.ArchiverTousLesContratsDuJoueur(joueur.EtatCivil.IdJoueur);

                // Los contrat d'interview devraient disparaitre tous seul dans le traitement quotidien !

                // Si le joueur est dans une sélection on l'enlève de la liste ?
                if(joueur.EtatCivil.EquipeNationaleChoisie > 0 || joueur.EtatCivil.IdPaysSelectionChoisie > 0)
                {
                    LibMETIER.Equipes.Nationales.EquipeNationale selection = null;

                    // Without a national team id, the squad is found from the chosen country and
                    // the player's sex; otherwise it is found by the stored id.
                    if(joueur.EtatCivil.EquipeNationaleChoisie == 0)
                        selection = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParPays(joueur.EtatCivil.IdPaysSelectionChoisie, joueur.EtatCivil.Sexe);
                    else
                        selection = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(joueur.EtatCivil.EquipeNationaleChoisie);

                    if (null != selection && selection.ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur))
                        LibSVC.Equipes.EquipesNationales_SVC.RetirerUnJoueurDeLaSelection(joueur.EtatCivil.IdJoueur, selection);  
                }

                // A player at the disposal of a team is detached by setting his disposal team to 0
                // through Tactiques_SVC.
                if (joueur.EtatCivil.IdEquipeDisposition > 0)
                {
                    LibSVC.Tactiques.Tactiques_SVC.MettreUnJoueurADispositionDUneEquipe(joueur, 0);
                }


                // The map must still hold the id here; a missing id throws, is logged, and the
                // slot is never cleared, although the database row is already gone. After this
                // step, RechercherJoueurParId returns null for the id until the map is rebuilt.
                LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs[(int)LibMEMOIRE.Joueurs.Joueurs_Memoire.CorrespondanceIdJoueurs[joueur.EtatCivil.IdJoueur]] = null;
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("SupprimerUnJoueur"));
            }
        }

        /// <summary>
        /// Méthode qui permet de supprimer tous les jeunes trop vieux non intégrés dans la réalité officielle (et donc non dans une équipe)
        /// </summary>
        public static void SupprimerTousLesEspoirsTropVieux()
        {
            try
            {
                // Selects young players (Statut JEUNE) aged 21 or more who have no team. The
                // matches are copied with ToList first, because SupprimerUnJoueur writes null into
                // ListeJoueurs, and List<T> invalidates a running enumeration when an element is
                // set through its indexer.
                List<LibMETIER.Joueurs.Joueur> liste_joueurs = LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.Where(u => u != null && u.EtatCivil.Age >= 21 && u.Statut == (int)LibMETIER.Joueurs.EStatut.JEUNE && u.EtatCivil.IdEquipe == 0).ToList();
                for (int i = 0; i < liste_joueurs.Count; i++)
                {
                    // Each deletion logs its own failures inside SupprimerUnJoueur, so one failing
                    // player does not stop the others.
                    SupprimerUnJoueur(liste_joueurs[i]);
                }
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("SupprimerTousLesEspoirsTropVieux"));
            }
            
        }

        #endregion
    }
}
