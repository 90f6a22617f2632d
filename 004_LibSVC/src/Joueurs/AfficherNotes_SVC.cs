/*
 * Works out how many of a player's attribute values are shown and sets per-attribute visibility
 * flags in the four boolean arrays of an AfficherNotes object (attack, defense, mental, physical),
 * then saves them through Joueurs_DAO. getReputationFromIdt turns the player's team id into a
 * level measured against the team managed in Partie_Memoire.Equipe_id. The getNb...FromReput
 * methods of AfficherNotes turn that level into a target count per group, and -1 gives the full
 * counts. Creer sets the first flags, Update only adds flags up to the target, and LibererNotes
 * reveals a bounded number of extra flags toward the full counts. The other public methods find
 * the display for a player or a team and pass it to Update or LibererNotes. Flags are only ever
 * set to true in this class, never cleared.
 */
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Joueurs
{
    public class AfficherNotes_SVC
    {
        #region variables
        private const string nomClasse = "AfficherNotes_SVC";
        #endregion

        #region méthodes
        /// <summary>
        /// Returns -1 for the managed team, its associated teams and any team in the managed team's
        /// league, which the callers treat as "show everything". For no team, no managed team, or
        /// any failure it returns 1. Other clubs get a value of at least 1 built from their
        /// league's reputation and division.
        /// </summary>
        public static int getReputationFromIdt(int idt)
        {
            try
            {
                int reput = 1;
                // The idt != 0 guards stop a player without a team from matching when no team is
                // managed, since both ids are then 0. Any team listed in the managed club's
                // EquipesAssociees counts as the managed team.
                if ((idt == Partie_Memoire.Equipe_id && idt != 0) || (Partie_Memoire.Equipe_id > 0 && idt != 0 && ((EquipeClub)LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id)).EquipesAssociees.Where(u => u.IdEquipe == idt).Count() > 0))
                {
                    reput = -1;
                }
                else if (idt == 0)
                {
                    // A player without a team gets the lowest level.
                    reput = 1;
                }
                else if (Partie_Memoire.Equipe_id != 0)
                {
                    // This branch is only reached when a team is managed, so both clubs can be
                    // loaded.
                    EquipeClub equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(idt);
                    EquipeClub equipeGestion = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

                    if (equipe.ChampionnatId == equipeGestion.ChampionnatId)
                    {
                        // A club in the same league as the managed team is fully known, like the
                        // managed team itself.
                        reput = -1;
                    }
                    else if (equipe.ChampionnatId > 0)
                    {
                        LibMETIER.Competitions.Clubs.CompetitionClub compet = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(equipe.ChampionnatId);
                        LibMETIER.Competitions.Clubs.CompetitionClub competGestion = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(equipeGestion.ChampionnatId);
                        // A league in another country is not reduced by division distance, only
                        // capped.
                        if (compet.ChampionnatPays == competGestion.ChampionnatPays)
                        {
                            // The reputation tenth, less the gap in divisions with the manager's
                            // league: a reputation of 47 one division away gives 4 - 1 = 3.
                            reput = Convert.ToInt32(Math.Floor((double)compet.Reputation / 10)) - Convert.ToInt32(Math.Abs((double)compet.Division - competGestion.Division));
                        }
                        else
                        {
                            // A foreign league uses its raw reputation capped at 10: a reputation
                            // of 14 gives 10, a reputation of 7 stays 7.
                            reput = compet.Reputation;
                            if (reput > 10)
                            {
                                reput = 10;
                            }
                        }

                        // Youth leagues get a third of the level, rounded to the nearest whole
                        // number: 10 gives 3.33, which becomes 3, and 8 gives 2.67, which becomes
                        // 3.
                        if (compet.CategorieAgeCalendrier == (int)LibCONSTANTES.Equipes.Clubs.Division.CategorieAge.U18)
                        {
                            reput = Convert.ToInt32(reput / 3.0);
                        }
                    }
                    else if (equipe.ChampionnatId == 0)
                    {
                        // A club with no league is rated only by its country: 5 if it shares the
                        // managed team's country, otherwise 1.
                        if (equipe.PaysId == equipeGestion.PaysId)
                        {
                            reput = 5;
                        }
                        else
                        {
                            reput = 1;
                        }
                    }
                }
                else
                {
                    // Without a managed team, every club other than team 0 gets the lowest level.
                    reput = 1;
                }

                // Any value below 1 other than the -1 marker is raised to 1. For example, a
                // reputation of 15 four divisions away gives 1 - 4 = -3, which becomes 1.
                if (reput < 1 && reput != -1)
                {
                    reput = 1;
                }

                return reput;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "AfficherNotes_SVC > getReputationFromIdt > idt=" + idt);
                // A failure is logged and treated as the lowest level, so the display stays
                // restricted.
                return 1;
            }
        }

        /// <summary>
        /// Builds the first flags of a new display. Each group gets a block of consecutive slots
        /// whose size comes from the team's level, and the block starts at a random slot. The
        /// result is saved with the DAO flag set to false, where Update and LibererNotes pass true.
        /// </summary>
        public static void Creer(AfficherNotes affichage)
        {
            try
            {
                bool[] tab_attaque = affichage.getAttaque();
                bool[] tab_defense = affichage.getDefense();
                bool[] tab_mental = affichage.getMental();
                bool[] tab_physique = affichage.getPhysique();

                int reput = getReputationFromIdt(affichage.IdEquipe);

                // Players in the league behind Championnat_MELTANIA_ID are always fully shown,
                // whatever getReputationFromIdt returned.
                if (affichage.IdEquipe > 0 && LibSVC.Equipes.EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(affichage.IdEquipe) == Competition.Championnat_MELTANIA_ID)
                {
                    reput = -1;
                }

                int nbAfficheAttaque = affichage.getNbAfficheAttaqueFromReput(reput);
                int nbAfficheDefense = affichage.getNbAfficheDefenseFromReput(reput);
                int nbAfficheMental = affichage.getNbAfficheMentalFromReput(reput);
                int nbAffichePhysique = affichage.getNbAffichePhysiqueFromReput(reput);
                Random rnd = Partie_Memoire.random;

                // The attack flags are treated as 8 slots and the run wraps around. A start of 6
                // with 3 slots sets 6, 7 and 0. A count above 8 only sets the same slots again.
                int rndPos = rnd.Next(0, 8);
                for (int i = 0; i < nbAfficheAttaque; i++)
                {
                    tab_attaque[rndPos] = true;
                    rndPos = (rndPos + 1) % 8;
                }

                // The defense, physical and mental runs wrap at 6 slots in the same way.
                rndPos = rnd.Next(0, 6);
                for (int i = 0; i < nbAfficheDefense; i++)
                {
                    tab_defense[rndPos] = true;
                    rndPos = (rndPos + 1) % 6;
                }

                rndPos = rnd.Next(0, 6);
                for (int i = 0; i < nbAffichePhysique; i++)
                {
                    tab_physique[rndPos] = true;
                    rndPos = (rndPos + 1) % 6;
                }

                rndPos = rnd.Next(0, 6);
                for (int i = 0; i < nbAfficheMental; i++)
                {
                    tab_mental[rndPos] = true;
                    rndPos = (rndPos + 1) % 6;
                }

                // The arrays are passed in the order attack, defense, physical, mental, which is
                // not the order they were read in. Keep this order if the call changes.
                affichage.UpdateAttributs(tab_attaque, tab_defense, tab_physique, tab_mental);
                LibDAO.Joueurs.Joueurs_DAO.AjouterAffichageNotes(affichage, false);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "AfficherNotes_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Creer"));
            }
        }

        /// <summary>
        /// Raises an existing display to the target for the team's current level. It only turns
        /// flags on, so a lower level never hides values already shown. tout_debloquer forces the
        /// full counts.
        /// </summary>
        public static void Update(AfficherNotes affichage, bool tout_debloquer = false)
        {
            try
            {
                int reput = tout_debloquer ? -1 : getReputationFromIdt(affichage.IdEquipe);

                bool[] tab_attaque = affichage.getAttaque();
                bool[] tab_defense = affichage.getDefense();
                bool[] tab_mental = affichage.getMental();
                bool[] tab_physique = affichage.getPhysique();

                int nbAfficheAttaque = affichage.getNbAfficheAttaqueFromReput(reput);
                int nbAfficheDefense = affichage.getNbAfficheDefenseFromReput(reput);
                int nbAfficheMental = affichage.getNbAfficheMentalFromReput(reput);
                int nbAffichePhysique = affichage.getNbAffichePhysiqueFromReput(reput);

                Random rnd = Partie_Memoire.random;

                // The search starts at a random slot below the target and steps through slots 0 to
                // nb-1, setting free ones until the group holds nb flags. If nb is 0, Next(0, 0)
                // returns 0 and the loop never runs, so the modulo by zero is never reached. A
                // group already at or above its target is left as it is.
                int rndPos = rnd.Next(0, nbAfficheAttaque);
                while (affichage.getCount(tab_attaque) < nbAfficheAttaque)
                {
                    if (!tab_attaque[rndPos])
                    {
                        tab_attaque[rndPos] = true;
                    }
                    rndPos = (rndPos + 1) % nbAfficheAttaque;
                }

                rndPos = rnd.Next(0, nbAfficheDefense);
                while (affichage.getCount(tab_defense) < nbAfficheDefense)
                {
                    if (!tab_defense[rndPos])
                    {
                        tab_defense[rndPos] = true;
                    }
                    rndPos = (rndPos + 1) % nbAfficheDefense;
                }

                rndPos = rnd.Next(0, nbAffichePhysique);
                while (affichage.getCount(tab_physique) < nbAffichePhysique)
                {
                    if (!tab_physique[rndPos])
                    {
                        tab_physique[rndPos] = true;
                    }
                    rndPos = (rndPos + 1) % nbAffichePhysique;
                }

                rndPos = rnd.Next(0, nbAfficheMental);
                while (affichage.getCount(tab_mental) < nbAfficheMental)
                {
                    if (!tab_mental[rndPos])
                    {
                        tab_mental[rndPos] = true;
                    }
                    rndPos = (rndPos + 1) % nbAfficheMental;
                }
                
                affichage.UpdateAttributs(tab_attaque, tab_defense, tab_physique, tab_mental);
                LibDAO.Joueurs.Joueurs_DAO.AjouterAffichageNotes(affichage, true);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "AfficherNotes_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("Update"));
            }
        }

        /// <summary>
        /// Looks the display up by player id and refreshes it from the player's current team.
        /// </summary>
        public static void UpdateSignature(int idj)
        {
            Update(Joueurs_SVC.RechercherAffichageNotes(idj));
        }

        public static void UpdateSignature(Joueur joueur)
        {
            // Uses the display already loaded on the Joueur object instead of reading it again.
            Update(joueur.AffichageNotes);
        }

        public static void UpdateQualificationCoupeEurope(int idj, int id_coupe)
        {
            Update(Joueurs_SVC.RechercherAffichageNotes(idj));
        }

        /// <summary>
        /// Refreshes every player of the team, one lookup per player id.
        /// </summary>
        public static void UpdateQualificationEurope(int idt, int id_coupe)
        {
            List<int> ids = Joueurs_SVC.RechercherJoueursIdEquipe(idt);
            for (int i = 0; i < ids.Count; i++)
            {
                UpdateQualificationCoupeEurope(ids[i], id_coupe);
            }
        }

        public static void UpdateSelectionNationale(Joueur joueur)
        {
            // Forces a full display whatever the player's club.
            Update(joueur.AffichageNotes, true);
        }

        /// <summary>
        /// Reveals up to liberer more flags (100 by default), spread at random over the groups that
        /// are not yet full. The targets are the full counts, and a display that is already
        /// complete is neither changed nor saved.
        /// </summary>
        public static void LibererNotes(AfficherNotes affichage,int liberer=100)
        {
            try
            {
                bool[] tab_attaque = affichage.getAttaque();
                bool[] tab_defense = affichage.getDefense();
                bool[] tab_mental = affichage.getMental();
                bool[] tab_physique = affichage.getPhysique();
                Random rnd = Partie_Memoire.random;
                int i = 0;
                int pos = 0;

                // Passing -1 asks AfficherNotes for the full size of each group.
                int nbAfficheAttaque = affichage.getNbAfficheAttaqueFromReput(-1);
                int nbAfficheDefense = affichage.getNbAfficheDefenseFromReput(-1);
                int nbAfficheMental = affichage.getNbAfficheMentalFromReput(-1);
                int nbAffichePhysique = affichage.getNbAffichePhysiqueFromReput(-1);

                pos = 0;
                bool est_tout_debloque = nbAfficheAttaque == affichage.getCountAttaque() && nbAfficheDefense == affichage.getCountDefense() && nbAfficheMental == affichage.getCountMental() && nbAffichePhysique == affichage.getCountPhysique();
                
                if (!est_tout_debloque)
                {
                    // Each pass makes one random try per group that is not yet full. A try that
                    // lands on a slot already set reveals nothing, so a pass can add from zero to
                    // four flags. i counts only new flags and is checked before each one, so it
                    // never goes past liberer.
                    while (i < liberer && !est_tout_debloque)
                    {
                        // The arrays are read again at the start of each pass so the tries work on
                        // the state written back at the end of the last pass.
                        tab_attaque = affichage.getAttaque();
                        tab_defense = affichage.getDefense();
                        tab_mental = affichage.getMental();
                        tab_physique = affichage.getPhysique();

                        if (nbAfficheAttaque != affichage.getCountAttaque())
                        {
                            pos = rnd.Next(0, nbAfficheAttaque);
                            if (!tab_attaque[pos] && i < liberer)
                            {
                                tab_attaque[pos] = true;
                                i++;
                            }
                        }

                        if (nbAfficheDefense != affichage.getCountDefense())
                        {
                            pos = rnd.Next(0, nbAfficheDefense);
                            if (!tab_defense[pos] && i < liberer)
                            {
                                tab_defense[pos] = true;
                                i++;
                            }
                        }


                        if (nbAffichePhysique != affichage.getCountPhysique())
                        {
                            pos = rnd.Next(0, nbAffichePhysique);
                            if (!tab_physique[pos] && i < liberer)
                            {
                                tab_physique[pos] = true;
                                i++;
                            }
                        }


                        if (nbAfficheMental != affichage.getCountMental())
                        {
                            pos = rnd.Next(0, nbAfficheMental);
                            if (!tab_mental[pos] && i < liberer)
                            {
                                tab_mental[pos] = true;
                                i++;
                            }
                        }

                        // Writing the arrays back before the counts are taken again lets the
                        // getCount checks and the end test see the flags set in this pass.
                        affichage.UpdateAttributs(tab_attaque, tab_defense, tab_physique, tab_mental);

                        est_tout_debloque = nbAfficheAttaque == affichage.getCountAttaque() && nbAfficheDefense == affichage.getCountDefense() && nbAfficheMental == affichage.getCountMental() && nbAffichePhysique == affichage.getCountPhysique();
                    }

                    // Saving happens whenever the display was incomplete at the start, even if
                    // liberer is 0 and nothing changed.
                    LibDAO.Joueurs.Joueurs_DAO.AjouterAffichageNotes(affichage, true);
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "AfficherNotes_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("LibererNotes"));
            }
        }

        /// <summary>
        /// Each player gets the default of 100 new flags. LibererNotes logs its own errors, so this
        /// catch only sees failures in reading the list itself, and such a failure stops the
        /// remaining players.
        /// </summary>
        public static void LibererLesNotesDesJoueurs(List<Joueur> joueurs)
        {
            try
            {
                for (int i = 0; i < joueurs.Count; i++)
                {
                    LibererNotes(joueurs[i].AffichageNotes);
                }
            }
            catch(Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "AfficherNotes_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("LibererLesNotesDesJoueurs"));
            }
        }

        public static void UpdateEquipeSelonReputation(int idt)
        {
            try
            {
                // Team ids of 0 or below are skipped.
                if (idt > 0)
                {
                    List<Joueur> joueurs = Joueurs_SVC.RechercherJoueursEquipe(idt);
                    for (int i = 0; i < joueurs.Count; i++)
                    {
                        // UpdateSignature by id reloads each player's display from storage rather
                        // than using joueurs[i].AffichageNotes.
                        UpdateSignature(joueurs[i].EtatCivil.IdJoueur);
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "UpdateEquipeSelonReputation > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("UpdateEquipeSelonReputation"));
            }
        }
        #endregion
    }
}
