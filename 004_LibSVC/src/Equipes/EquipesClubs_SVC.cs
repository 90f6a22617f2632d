/*
 * Answers lookups and filtered listings over the in-memory club team table
 * (EquipesClubs_Memoire.ListeEquipe, reached by id through CorrespondanceIdEquipe), and carries
 * out the few changes that must reach both memory and the database through EquipeClub_DAO. Nearly
 * every method starts from RechercherEquipeParId, which returns null for an unknown id, so callers
 * that need a team must pass an id that is in memory. Teams are linked through EquipesAssociees
 * and IdEquipeAssociee: type-1 links are shown with the youth strings, and type-2 links form a
 * chain of reserves that several methods walk one hop at a time. Filters treat 100 as "any" sex or
 * age category, and the user's own team is the one whose id is Partie_Memoire.Equipe_id. Most
 * errors are caught and sent to Monitoring.Exception, so callers get an empty list, null, zero or
 * an unchanged object instead of an exception.
 */
using LibBDD;
using LibCONSTANTES.Competitions.Clubs;
using LibDAO.Equipes.Clubs;
using LibLOCA;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Salle;
using LibMETIER.Evenements;
using LibMETIER.Geographie;
using LibMETIER.Images;
using LibMETIER.Joueurs;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using LibTRANSVERSE.Helper;
using LibSVC.Evenements;
using LibMETIER.Statistiques;
using System.Collections;
using LibSVC.Statistiques;
using LibSVC.Competitions.Clubs;
using LibSVC.Geographie;
using LibCONSTANTES.Geographie;

namespace LibSVC.Equipes
{
    public class EquipesClubs_SVC
    {
        /// <summary>
        /// Class name placed before the method name in the Monitoring.Exception messages written by
        /// the methods below.
        /// </summary>
        public const string nomClasse = "EquipesClubs_SVC";

        /// <summary>
        /// Completes a team loaded elsewhere. It attaches the staff and the extra statistics,
        /// recounts the foreign players (which needs ChampionnatId and ListeJoueurs to be set
        /// already) and then resolves the arena. Any exception is logged and the same object,
        /// possibly only partly filled, is still returned, so callers always get equ back.
        /// </summary>
        public static EquipeClub InstancierEquipe(EquipeClub equ, LibMETIER.Equipes.Staffs.Staff staffEquipe, List<StatistiqueComplementaireEquipe> statsComplementaires)
        {
            try
            {
                equ.StaffObjet = staffEquipe;
                equ.StatsComplementaires = statsComplementaires;

                UpdateNbEtrangers(equ);

                InstancierSalleEquipe(equ);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Equipes_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
            return equ;
        }

        /// <summary>
        /// A team linked to another through IdEquipeAssociee, whatever the association type, shares
        /// that team's arena. Otherwise the arena is read as a SalleXML from the team id and the
        /// arena id. If the linked team is not in memory, RechercherEquipeParId returns null and
        /// reading .Salle throws, so the catch falls back to the default arena, just as it does
        /// when the XML load fails.
        /// </summary>
        public static void InstancierSalleEquipe(EquipeClub equ)
        {
            try
            {
                if (equ.IdEquipeAssociee > 0)
                {
                    equ.Salle = RechercherEquipeParId(equ.IdEquipeAssociee).Salle;
                }
                else
                {
                    equ.Salle = new SalleXML(equ.IdEquipe, equ.IdSalle);
                }
            }
            catch
            {
                equ.Salle = SalleXML.initDefaultSalle(equ.IdEquipe, equ.IdSalle);
            }
        }

        /// <summary>
        /// Two-step lookup: CorrespondanceIdEquipe maps a team id to its position in ListeEquipe,
        /// and the team is then read at that position. The method returns null when the id is not
        /// mapped or when the read fails, for instance when the stored position is past the end of
        /// the list.
        /// </summary>
        public static EquipeClub RechercherEquipeParId(int idt)
        {
            EquipeClub becherche;
            try
            {
                if (EquipesClubs_Memoire.CorrespondanceIdEquipe.ContainsKey(idt))
                {
                    becherche = EquipesClubs_Memoire.ListeEquipe[(int)EquipesClubs_Memoire.CorrespondanceIdEquipe[idt]];
                }
                else
                {
                    becherche = null;
                }
            }
            catch
            {
                becherche = null;
            }

            return becherche;
        }

        /// <summary>
        /// A championship id of 0 or less means the team is in no championship, so the method
        /// returns null without a lookup. The inner call reads the team directly, so idt must be a
        /// team that is in memory.
        /// </summary>
        public static LibMETIER.Competitions.Clubs.CompetitionClub RechercherChampionnatFromIdDeLEquipe(int idt)
        {
            int id_championnat = RechercherChampionnatIdFromEquipe(idt);
            if (id_championnat > 0)
            {
                return CompetitionsClubs_SVC.RechercherCompetitionParId(id_championnat);
            }
            return null;
        }

        /// <summary>
        /// Turns the competition's id list into team objects, in the same order. An id of 0 or less
        /// returns an empty list. An id missing from memory produces a null entry, because
        /// RechercherEquipeParId returns null rather than skipping it.
        /// </summary>
        public static List<EquipeClub> RechercherEquipeParChampionnat(int idc)
        {
            List<EquipeClub> resultat = new List<EquipeClub>();

            if (idc > 0)
            {
                LibMETIER.Competitions.Clubs.CompetitionClub competition = CompetitionsClubs_SVC.RechercherCompetitionParId(idc);

                for (int i = 0; i < competition.ListEquipes.Count; i++)
                {
                    resultat.Add(RechercherEquipeParId(competition.ListEquipes[i]));
                }
            }

            return resultat;
        }

        /// <summary>
        /// Applies three nested filters to every team in memory: country, sex and calendar age
        /// category. The country test calls Pays.EstCeQueLaNationaliteEstContenue on the team's
        /// PaysId instead of comparing for equality, so a team matches whenever that method counts
        /// its country as contained. Passing 100 for sexe or for categorie_age_calendrier (the
        /// default) turns that filter off; for example (id, 100, 100) returns every team of the
        /// country.
        /// </summary>
        public static List<EquipeClub> RechercherToutesLesEquipesDuPays(int id_pays, byte sexe, byte categorie_age_calendrier = 100)
        {
            Pays pays = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(id_pays);
            List<EquipeClub> resultat = new List<EquipeClub>();

            for (int i = 0; i < EquipesClubs_Memoire.ListeEquipe.Count; i++)
            {
                if (pays.EstCeQueLaNationaliteEstContenue(EquipesClubs_Memoire.ListeEquipe[i].PaysId))
                {
                    if (sexe == 100 || EquipesClubs_Memoire.ListeEquipe[i].Sexe == sexe)
                    {
                        if (categorie_age_calendrier == 100 || categorie_age_calendrier == EquipesClubs_Memoire.ListeEquipe[i].CategorieAgeCalendrier)
                        {
                            resultat.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                        }
                    }
                }
            }

            return resultat;
        }

        /// <summary>
        /// Same scan as RechercherToutesLesEquipesDuPays, except that the age category must always
        /// match exactly. Here 100 is a wildcard only for sexe, not for categorie_age.
        /// </summary>
        public static List<EquipeClub> RechercherToutesLesEquipesDuPaysParCategorieAge(int id_pays, byte sexe, byte categorie_age)
        {
            Pays pays = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(id_pays);
            List<EquipeClub> resultat = new List<EquipeClub>();

            for (int i = 0; i < EquipesClubs_Memoire.ListeEquipe.Count; i++)
            {
                if (pays.EstCeQueLaNationaliteEstContenue(EquipesClubs_Memoire.ListeEquipe[i].PaysId))
                {
                    if (sexe == 100 || EquipesClubs_Memoire.ListeEquipe[i].Sexe == sexe)
                    {
                        if (categorie_age == EquipesClubs_Memoire.ListeEquipe[i].CategorieAgeCalendrier)
                        {
                            resultat.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                        }
                    }
                }
            }

            return resultat;
        }

        /// <summary>
        /// With bdd set to true, the id list is read from the database through the DAO. Otherwise
        /// the in-memory competition's ListEquipes is returned, which requires that competition to
        /// be loaded.
        /// </summary>
        public static List<int> RechercherEquipeIdParChampionnat(int idc, bool bdd)
        {
            if (bdd)
            {
                return EquipeClub_DAO.RechercherEquipeIdParChampionnat(idc);
            }
            else
            {
                return CompetitionsClubs_SVC.RechercherCompetitionParId(idc).ListEquipes;
            }
        }

        /// <summary>
        /// Membership is decided by the constant id list in MELTANIA_CONSTANTES, not by the team's
        /// current ChampionnatId. A team moved with ModifierChampionnatEquipeClub therefore gets
        /// the same answer as before.
        /// </summary>
        public static bool EquipeAppartenantAuChampMELTANIA(int id_eq)
        {
            return MELTANIA_CONSTANTES.IDT_EQUIPES.Contains(id_eq);
        }

        /// <summary>
        /// Precondition: idt must be a team in memory, because the result of RechercherEquipeParId
        /// is read without a null check.
        /// </summary>
        public static int RechercherNbJoueursDansEquipe(int idt)
        {
            EquipeClub equipeClub = RechercherEquipeParId(idt);
            return equipeClub.ListeJoueurs.Count;
        }

        /// <summary>
        /// As in RechercherNbJoueursDansEquipe, the team must be in memory. A team with no
        /// championship returns 0, which RechercherChampionnatFromIdDeLEquipe turns into null.
        /// </summary>
        public static int RechercherChampionnatIdFromEquipe(int idt)
        {
            EquipeClub equipeClub = RechercherEquipeParId(idt);
            return equipeClub.ChampionnatId;
        }

        /// <summary>
        /// Finds the team with a linear LINQ scan instead of the id index. FirstOrDefault gives
        /// null for an unknown id and reading PaysId then throws, so the id must exist.
        /// </summary>
        public static int RechercherIDPaysEquipe(int idEquipe)
        {
            return EquipesClubs_Memoire.ListeEquipe.Where(u => u.IdEquipe == idEquipe).FirstOrDefault().PaysId;
        }

        /// <summary>
        /// Keeps teams that have at least one type-1 entry in EquipesAssociees. isActive and
        /// jouable are "require" flags: when false, that test is skipped entirely. When
        /// inclureNotreEquipe is false, the team whose id is Partie_Memoire.Equipe_id is left out.
        /// Null entries and ids of 0 or less are always skipped.
        /// </summary>
        public static List<EquipeClub> RechercherToutesLesEquipesQuiOntDesEquipesJeunesAssociees(bool isActive, bool jouable, bool inclureNotreEquipe = true)
        {
            List<EquipeClub> resultat = new List<EquipeClub>();

            for (int i = 0; i < EquipesClubs_Memoire.ListeEquipe.Count; i++)
            {
                if (EquipesClubs_Memoire.ListeEquipe[i] != null)
                {
                    if (EquipesClubs_Memoire.ListeEquipe[i].IdEquipe > 0)
                    {
                        if (!jouable || Equipes_SVC.EstCeQuUneEquipeEstJouable(EquipesClubs_Memoire.ListeEquipe[i]))
                        {
                            if (!isActive || EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive)
                            {
                                if (EquipesClubs_Memoire.ListeEquipe[i].EquipesAssociees.Where(u => u.TypeAssociation == 1).Count() > 0)
                                {
                                    if (inclureNotreEquipe || EquipesClubs_Memoire.ListeEquipe[i].IdEquipe != Partie_Memoire.Equipe_id)
                                    {
                                        resultat.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return resultat;
        }

        /// <summary>
        /// Flattens the associated teams of one team. For each type-2 association, the associate's
        /// own chain of type-2 links is walked first and every reserve met is added, then the
        /// associate itself is added; type-1 associates are added directly. Example: T links to R1
        /// with type 2, and R1→R2→R3 by type 2, so the result is [R2, R3, R1]. At each step the
        /// walk follows only the first type-2 link and stops at a team that has none.
        /// </summary>
        public static List<EquipeClub> RechercherToutesLesEquipesAssociees(Equipe equipe)
        {
            List<EquipeClub> resultat = new List<EquipeClub>();
            for (int j = 0; j < equipe.EquipesAssociees.Count; j++)
            {
                EquipeClub equipeClub = RechercherEquipeParId(equipe.EquipesAssociees[j].IdEquipe);
                if (equipe.EquipesAssociees[j].TypeAssociation == 2)
                {
                    if (equipeClub.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                    {
                        EquipeClub equipereserve = RechercherEquipeParId(equipeClub.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe);
                        resultat.Add(equipereserve);
                        while (equipereserve.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                        {
                            equipereserve = RechercherEquipeParId(equipereserve.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe);
                            resultat.Add(equipereserve);
                        }
                    }
                }
                resultat.Add(equipeClub);
            }
            return resultat;
        }

        /// <summary>
        /// Keeps non-null teams with a positive id that pass the sex filter (100 means any sex).
        /// The active and playable tests are optional: a false flag skips the test rather than
        /// requiring the opposite.
        /// </summary>
        public static List<EquipeClub> RechercherToutesLesEquipes(byte sexe, bool isActive, bool jouable)
        {
            List<EquipeClub> resultat = new List<EquipeClub>();

            for (int i = 0; i < EquipesClubs_Memoire.ListeEquipe.Count; i++)
            {
                if (EquipesClubs_Memoire.ListeEquipe[i] != null)
                {
                    if (sexe == 100 || sexe == EquipesClubs_Memoire.ListeEquipe[i].Sexe)
                    {
                        if (EquipesClubs_Memoire.ListeEquipe[i].IdEquipe > 0)
                        {
                            if (!isActive || EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive)
                            {
                                if (!jouable || Equipes_SVC.EstCeQuUneEquipeEstJouable(EquipesClubs_Memoire.ListeEquipe[i]))
                                {
                                    resultat.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                                }
                            }
                        }
                    }
                }
            }

            return resultat;
        }

        /// <summary>
        /// Convenience overload that wraps the single recruitment type in a one-element list and
        /// delegates to the list version.
        /// </summary>
        public static List<EquipeClub> RechercherToutesLesEquipesSelonTypeRecrutement(Byte sexe, bool isActive, bool inclure_jouables, bool inclure_non_jouables, Byte type_recrutement, bool inclure_notre_equipe = false)
        {
            return RechercherToutesLesEquipesSelonTypeRecrutement(sexe, isActive, inclure_jouables, inclure_non_jouables, new List<Byte>() { type_recrutement }, inclure_notre_equipe);
        }

        /// <summary>
        /// Unlike RechercherToutesLesEquipes, playability is controlled by two inclusion flags. A
        /// team is kept when it is playable and inclure_jouable is set, or when it is not playable
        /// and inclure_non_jouable is set. Both flags false gives an empty list; both true ignores
        /// playability. The team's TypeRecrutement must also appear in types_recrutement.
        /// </summary>
        public static List<EquipeClub> RechercherToutesLesEquipesSelonTypeRecrutement(Byte sexe, bool isActive, bool inclure_jouable, bool inclure_non_jouable, List<Byte> types_recrutement, bool inclure_notre_equipe = false)
        {
            List<EquipeClub> resultat = new List<EquipeClub>();
            for (int i = 0; i < EquipesClubs_Memoire.ListeEquipe.Count; i++)
            {
                if (EquipesClubs_Memoire.ListeEquipe[i] != null)
                {
                    if (sexe == 100 || sexe == EquipesClubs_Memoire.ListeEquipe[i].Sexe)
                    {
                        if (types_recrutement.Contains(EquipesClubs_Memoire.ListeEquipe[i].TypeRecrutement))
                        {
                            if (EquipesClubs_Memoire.ListeEquipe[i].IdEquipe > 0)
                            {
                                if (!isActive || EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive)
                                {
                                    bool jouable = Equipes_SVC.EstCeQuUneEquipeEstJouable(EquipesClubs_Memoire.ListeEquipe[i]);
                                    if ((inclure_jouable && jouable) || (inclure_non_jouable && !jouable))
                                    {
                                        resultat.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The user's team is removed after the scan, and only when a user team id is set
            // (greater than 0); with Equipe_id at 0 nothing is removed.
            if (!inclure_notre_equipe)
            {
                if (Partie_Memoire.Equipe_id > 0)
                {
                    resultat.RemoveAll(u => u.IdEquipe == Partie_Memoire.Equipe_id);
                }
            }
            return resultat;
        }

        /// <summary>
        /// Same filters as RechercherToutesLesEquipes, but it keeps only the teams that
        /// EstCeQuUneEquipeEstJouable rejects.
        /// </summary>
        public static List<EquipeClub> RechercherToutesLesEquipesNonJouables(Byte sexe, bool isActive)
        {
            List<EquipeClub> resultat = new List<EquipeClub>();

            for (int i = 0; i < EquipesClubs_Memoire.ListeEquipe.Count; i++)
            {
                if (EquipesClubs_Memoire.ListeEquipe[i] != null)
                {
                    if (sexe == 100 || sexe == EquipesClubs_Memoire.ListeEquipe[i].Sexe)
                    {
                        if (EquipesClubs_Memoire.ListeEquipe[i].IdEquipe > 0)
                        {
                            if (!isActive || EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive)
                            {
                                if (!Equipes_SVC.EstCeQuUneEquipeEstJouable(EquipesClubs_Memoire.ListeEquipe[i]))
                                {
                                    resultat.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                                }
                            }
                        }
                    }
                }
            }

            return resultat;
        }

        /// <summary>
        /// Returns ids instead of objects, with the same null and positive-id guards. When isActive
        /// is false, inactive teams are kept too. The list is always built from memory.
        /// </summary>
        public static List<int> RechercherToutesLesEquipesId(bool bdd, bool isActive)
        {
            List<int> listeEquipesId = new List<int>();

            for (int i = 0; i < EquipesClubs_Memoire.ListeEquipe.Count; i++)
            {
                if (EquipesClubs_Memoire.ListeEquipe[i] != null)
                {
                    if (EquipesClubs_Memoire.ListeEquipe[i].IdEquipe > 0)
                    {
                        if (EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive || !isActive)
                        {
                            listeEquipesId.Add(EquipesClubs_Memoire.ListeEquipe[i].IdEquipe);
                        }
                    }
                }
            }

            return listeEquipesId;
        }

        /// <summary>
        /// Lists active teams whose CoachId is 0. The scan starts at index 1, so the entry at
        /// position 0 of ListeEquipe is never examined. If a failure occurs partway, it is logged
        /// and the teams found so far are returned.
        /// </summary>
        public static List<EquipeClub> RechercherEquipeSansCoachs()
        {
            List<EquipeClub> resultat = new List<EquipeClub>();

            try
            {
                for (int i = 1, c = EquipesClubs_Memoire.ListeEquipe.Count; i < c; i++)
                {
                    if (EquipesClubs_Memoire.ListeEquipe[i] != null)
                    {
                        if (EquipesClubs_Memoire.ListeEquipe[i].CoachId == 0 && EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive)
                        {
                            resultat.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return resultat;
        }

        /// <summary>
        /// Adds up Equipes_SVC.RechercherMoyenneEquipe over the championship's teams and divides by
        /// their number; teams rated 60, 70 and 80 give 70. A competition for idc must be in
        /// memory.
        /// </summary>
        public static double RechercherMoyenneChampionnat(int idc)
        {
            double moyenne = 0;

            LibMETIER.Competitions.Clubs.CompetitionClub cc = CompetitionsClubs_SVC.RechercherCompetitionParId(idc);

            for (int i = 0; i < cc.ListEquipes.Count; i++)
            {
                moyenne += Equipes_SVC.RechercherMoyenneEquipe(cc.ListEquipes[i]);
            }

            moyenne = moyenne / cc.ListEquipes.Count;

            return moyenne;
        }

        /// <summary>
        /// The coach's team id is checked first through Coachs_SVC. Only when it is positive is the
        /// coach loaded again to read EquipeId. A coach with no team gives null.
        /// </summary>
        public static LibMETIER.Equipes.Clubs.EquipeClub RechercherEquipeParCoach(int idc)
        {
            EquipeClub resultat = null;

            if (LibSVC.Coachs.Coachs_SVC.RechercherEquipeIdCoach(idc, false) > 0)
            {
                resultat = RechercherEquipeParId(LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(idc).EquipeId);
            }

            return resultat;
        }

        /// <summary>
        /// Counts every slot in ListeEquipe, including null entries and entries with an id of 0 or
        /// less.
        /// </summary>
        public static int RechercherCountEquipe()
        {
            return EquipesClubs_Memoire.ListeEquipe.Count;
        }

        /// <summary>
        /// Active teams whose ChampionnatId is Competition.Championnat_MELTANIA_ID and that have
        /// fewer than nbjoueurmin players, excluding the user's team. Example: with nbjoueurmin at
        /// 12, a team of 11 players is kept but a team of 12 is not.
        /// </summary>
        public static List<EquipeClub> RechercherEquipeRecrutementMELTANIA(int nbjoueurmin)
        {
            List<EquipeClub> resultat = new List<EquipeClub>();

            for (int i = 0; i < RechercherCountEquipe(); i++)
            {
                if (EquipesClubs_Memoire.ListeEquipe[i] != null)
                {
                    if (EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive && EquipesClubs_Memoire.ListeEquipe[i].ChampionnatId == Competition.Championnat_MELTANIA_ID && EquipesClubs_Memoire.ListeEquipe[i].ListeJoueurs.Count < nbjoueurmin && EquipesClubs_Memoire.ListeEquipe[i].IdEquipe != Partie_Memoire.Equipe_id)
                    {
                        resultat.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                    }
                }
            }

            return resultat;
        }

        /// <summary>
        /// Counts the other teams of the championship with a strictly larger budget, which is the
        /// team's budget rank minus one. Example: own budget 5 and other budgets 8, 8 and 3 give 2;
        /// equal budgets are not counted. Both the team and the championship must be in memory.
        /// </summary>
        public static int RechercherCountMeilleurBudget(int ChampionnatId, int EquipeId)
        {
            int resultat = 0;

            List<EquipeClub> club = RechercherEquipeParChampionnat(ChampionnatId);
            long budget = RechercherEquipeParId(EquipeId).Budget;

            for (int i = 0; i < club.Count; i++)
            {
                if (club[i].IdEquipe != EquipeId && club[i].Budget > budget)
                {
                    resultat++;
                }
            }

            return resultat;
        }

        /// <summary>
        /// Plain average of the players' ratings from Joueurs_SVC.RechercherJoueurMoyenne; players
        /// rated 60 and 70 give 65. A team with no players returns 0 because the division is
        /// skipped. The team must be in memory.
        /// </summary>
        public static double GetMoyenneEquipe(int idt)
        {
            double moyenne = 0;

            EquipeClub ec = RechercherEquipeParId(idt);

            for (int iii = 0; iii < ec.ListeJoueurs.Count; iii++)
            {
                moyenne += LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurMoyenne(ec.ListeJoueurs[iii]);
            }
            if (ec.ListeJoueurs.Count > 0)
            {
                moyenne /= ec.ListeJoueurs.Count;
            }

            return moyenne;
        }

        /// <summary>
        /// A result is returned only for a team whose own TypeAssociation is 1 and that points to
        /// another team through IdEquipeAssociee; every other team gives null.
        /// </summary>
        public static EquipeClub RechercherEquipeProAssociee(EquipeClub equipe_espoir)
        {
            if (equipe_espoir.TypeAssociation == 1)
            {
                if (equipe_espoir.IdEquipeAssociee > 0)
                {
                    return RechercherEquipeParId(equipe_espoir.IdEquipeAssociee);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first type-1 association in EquipesAssociees order, or null when there is
        /// none. idt must be a team in memory, because its EquipesAssociees is read directly.
        /// </summary>
        public static EquipeClub RechercherEquipeEspoirAssociee(int idt)
        {
            EquipeClub equipe = RechercherEquipeParId(idt);
            if (equipe.EquipesAssociees.Where(u => u.TypeAssociation == 1).Count() > 0)
            {
                return RechercherEquipeParId(equipe.EquipesAssociees.Where(u => u.TypeAssociation == 1).FirstOrDefault().IdEquipe);
            }
            return null;
        }

        /// <summary>
        /// A team linked to another through IdEquipeAssociee, whatever the association type,
        /// reports that team's capacity, in the same way InstancierSalleEquipe takes over its
        /// arena.
        /// </summary>
        public static int RechercherCapaciteSalle(EquipeClub equipe)
        {
            if (equipe.IdEquipeAssociee > 0)
            {
                return RechercherEquipeParId(equipe.IdEquipeAssociee).CapaciteSalle;
            }
            else
            {
                return equipe.CapaciteSalle;
            }
        }

        /// <summary>
        /// Lists the teams of one championship for training use. Teams other than id_equipe_user
        /// are always candidates; the user's own team is a candidate only when equipe_user is true.
        /// Errors are logged and the teams gathered so far are returned.
        /// </summary>
        public static List<EquipeClub> RechercherEquipesParChampionnatPourEntrainement(int id_championnat, bool equipe_user, int id_equipe_user)
        {
            List<EquipeClub> liste_equipes = new List<EquipeClub>();

            try
            {
                if (id_championnat > 0)
                {
                    LibMETIER.Competitions.Clubs.CompetitionClub competition = CompetitionsClubs_SVC.RechercherCompetitionParId(id_championnat);
                    for (int i = 0; i < competition.ListEquipes.Count; i++)
                    {
                        bool toAdd = false;
                        if (competition.ListEquipes[i] != id_equipe_user || equipe_user)
                        {
                            toAdd = true;
                            // Championnat 71 keeps only the teams in the same conference as the
                            // user's team.
                            if (id_championnat == CompetitionConstantes.COMPETITION_NCAA)
                            {
                                // Each candidate's conference is compared with the conference of
                                // the user's team, which is looked up again on every iteration.
                                if (CompetitionsClubs_SVC.RechercherConferenceIdDepuisEquipeId(competition.ListEquipes[i]) != CompetitionsClubs_SVC.RechercherConferenceIdDepuisEquipeId(id_equipe_user))
                                {
                                    toAdd = false;
                                }
                            }
                        }

                        if (toAdd)
                        {
                            liste_equipes.Add(RechercherEquipeParId(competition.ListEquipes[i]));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return liste_equipes;
        }

        /// <summary>
        /// Keeps the roster players whose five aptitudes each reach the matching minimum: postes[0]
        /// for meneur, [1] for arriere, [2] for ailier, [3] for interieur and [4] for pivot, so
        /// postes needs at least five entries. Example: {0,0,12,0,0} keeps players whose
        /// Aptitude_ailier is 12 or more. Roster ids that resolve to no player are skipped.
        /// </summary>
        public static List<LibMETIER.Joueurs.Joueur> RechercherJoueursEquipeParPoste(int id_equipe, int[] postes)
        {
            List<LibMETIER.Joueurs.Joueur> joueurs = new List<LibMETIER.Joueurs.Joueur>();

            try
            {
                EquipeClub equipe = RechercherEquipeParId(id_equipe);
                for (int i = 0; i < equipe.ListeJoueurs.Count; i++)
                {
                    LibMETIER.Joueurs.Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[i]);
                    if (joueur != null)
                    {
                        if (joueur.Aptitudes.Aptitude_meneur >= postes[0] && joueur.Aptitudes.Aptitude_arriere >= postes[1] && joueur.Aptitudes.Aptitude_ailier >= postes[2] && joueur.Aptitudes.Aptitude_interieur >= postes[3] && joueur.Aptitudes.Aptitude_pivot >= postes[4])
                        {
                            joueurs.Add(joueur);
                        }
                    }
                }

                // The list is sorted by descending average only when the team id is not 0;
                // otherwise the roster order is kept.
                if (id_equipe != 0)
                {
                    joueurs.Sort(LibSVC.Comparaisons.ComparaisonJoueurs.TrierJoueursParMoyenneDesc);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return joueurs;
        }

        /// <summary>
        /// Passes the call straight to the conference DAO, with the division number unchanged.
        /// </summary>
        public static List<EquipeDivision> RechercherEquipesDeLaDivision(int id_competition, byte division)
        {
            return LibDAO.Competitions.Clubs.ConferenceChampionnat_DAO.RechercherEquipesDeLaDivision(id_competition, division);
        }

        /// <summary>
        /// Returns null when the team has no national championship (ChampionnatId of 0 or less).
        /// Otherwise it asks Equipes_SVC for the team's situation in that competition, loaded
        /// through Competitions_SVC rather than the club competition service.
        /// </summary>
        public static TupleSituationTeamInCompetition RechercherLaSituationDUneEquipeDansSonChampionnatNational(EquipeClub equipe)
        {
            TupleSituationTeamInCompetition situation = null;
            Calculs.GetAnneeDebut();
            int competition_id = equipe.ChampionnatId;
            if (competition_id > 0)
            {
                situation = Equipes_SVC.RechercherLaSituationDUneEquipeDansLaCompetition(equipe, LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(competition_id), true);
            }
            return situation;
        }

        /// <summary>
        /// Climbs the chain of IdEquipeAssociee links to the top team. The first hop is always
        /// taken; later hops are taken only while the current team is itself linked with type 2.
        /// Example: R2 → R1 → A, where R1 has type 2 and A has no associate, returns A. A team with
        /// no associate returns null.
        /// </summary>
        public static EquipeClub RechercherLEquipePremiere(EquipeClub equipe_reserve)
        {
            if (equipe_reserve.IdEquipeAssociee > 0)
            {
                EquipeClub equipe_actuelle = RechercherEquipeParId(equipe_reserve.IdEquipeAssociee);
                while (equipe_actuelle.IdEquipeAssociee > 0 && equipe_actuelle.TypeAssociation == 2)
                {
                    equipe_actuelle = RechercherEquipeParId(equipe_actuelle.IdEquipeAssociee);
                }
                return equipe_actuelle;
            }
            return null;
        }

        /// <summary>
        /// Goes up to the parent team through IdEquipeAssociee and, among the parent's type-1
        /// links, picks the one with the smallest AgeMax that is still greater than this team's
        /// AgeMax. Example: with parent links at AgeMax 15, 18 and 21, calling it from the 18 team
        /// returns the 21 team. It returns null when there is no parent or no older team.
        /// </summary>
        public static EquipeClub RechercherLEquipeDeCategorieDAgeAuDessus(EquipeClub _meEspoir)
        {
            if (_meEspoir.IdEquipeAssociee > 0)
            {
                EquipeAssociee equipe = RechercherEquipeParId(_meEspoir.IdEquipeAssociee).EquipesAssociees.Where(u => u.TypeAssociation == 1 && u.AgeMax > _meEspoir.AgeMax).OrderBy(u => u.AgeMax).FirstOrDefault();
                if (equipe != null)
                {
                    return RechercherEquipeParId(equipe.IdEquipe);
                }
            }
            return null;
        }

        /// <summary>
        /// Mirror of RechercherLEquipeDeCategorieDAgeAuDessus: it takes the largest AgeMax that is
        /// still lower. In the same example, calling it from the 18 team returns the 15 team.
        /// </summary>
        public static EquipeClub RechercherLEquipeDeCategorieDAgeEnDessous(EquipeClub _meEspoir)
        {
            if (_meEspoir.IdEquipeAssociee > 0)
            {
                EquipeAssociee equipe = RechercherEquipeParId(_meEspoir.IdEquipeAssociee).EquipesAssociees.Where(u => u.TypeAssociation == 1 && u.AgeMax < _meEspoir.AgeMax).OrderByDescending(u => u.AgeMax).FirstOrDefault();
                if (equipe != null)
                {
                    return RechercherEquipeParId(equipe.IdEquipe);
                }
            }
            return null;
        }

        /// <summary>
        /// Chooses between two rules for season-end departures. With no competition, or one whose
        /// rules have no cursus, youth players in their last year leave, and decalage_annee is
        /// passed through to that search. With a cursus rule, the players who have reached the end
        /// of their cursus leave.
        /// </summary>
        public static List<Joueur> RechercherLesJoueursQuiQuittentLEquipeEnFinDeSaison(EquipeClub equipe, Competition competition, int decalage_annee)
        {
            if (competition == null || !competition.Regles.AUnCursus)
            { 
                return LibSVC.Joueurs.Espoirs_SVC.RechercherLesJoueursEspoirsDansLeurDerniereAnnee(equipe, true, decalage_annee);
            }
            else
            {
                return LibSVC.Joueurs.Cursus_SVC.RechercherLesJoueursDeLEquipeEnFinDeCursus(equipe);
            }
        }

        /// <summary>
        /// Promoted players come from the team one age category below, and only when that team's
        /// AgeMax is strictly lower than this team's. The same last-year youth search is then
        /// called with false and a shift of 0. Otherwise the method returns an empty list, never
        /// null.
        /// </summary>
        public static List<Joueur> RechercherLesJoueursQuiSontPromusDansLEquipeEnFinDeSaison(EquipeClub equipe)
        {
            EquipeClub equipe_donnant_les_joueurs = RechercherLEquipeDeCategorieDAgeEnDessous(equipe);
            if (equipe_donnant_les_joueurs != null && equipe_donnant_les_joueurs.AgeMax < equipe.AgeMax)
            {
                return LibSVC.Joueurs.Espoirs_SVC.RechercherLesJoueursEspoirsDansLeurDerniereAnnee(equipe_donnant_les_joueurs, false, 0);
            }
            return new List<Joueur>();
        }

        /// <summary>
        /// Adds to _joueurs, in place, first the players of every associated team (youth and
        /// reserve chains from RechercherToutesLesEquipesAssociees), then the players placed at
        /// this team's disposition. The associated players are appended without a duplicate check;
        /// a disposition player is added only when he is not already in the list.
        /// </summary>
        public static void CompleterLesJoueursAvecLesEspoirsEtLesReserves(List<Joueur> _joueurs, EquipeClub equipe)
        {
            try
            {
                if (equipe.EquipesAssociees.Count > 0)
                {
                    List<EquipeClub> listeAut = RechercherToutesLesEquipesAssociees(equipe);
                    for (int i = 0; i < listeAut.Count; i++)
                    {
                        IEnumerable<Joueur> joueursAut = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(listeAut[i].IdEquipe);
                        _joueurs.AddRange(joueursAut);
                    }
                }

                for (int i = 0; i < equipe.ListeJoueursADisposition.Count; i++)
                {
                    Joueur j = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueursADisposition[i]);
                    if (_joueurs.Where(u => u.EtatCivil.IdJoueur == equipe.ListeJoueursADisposition[i]).Count() == 0)
                    {
                        // An AgeMax of 0 means no age limit, so the age test applies only to teams
                        // that have a limit. A player over the limit has his disposition reset to
                        // team 0 instead of being added.
                        if (equipe.AgeMax != 0 && j.EtatCivil.Age > equipe.AgeMax)
                        {
                            // il est trop vieux pour l'équipe espoir
                            LibSVC.Tactiques.Tactiques_SVC.MettreUnJoueurADispositionDUneEquipe(j, 0);
                        }
                        else
                        {
                            _joueurs.Add(j);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Two teams form a derby when both have a city id, both cities are found, and
        /// RechercherLaDistanceEntreDeuxVilles returns 70 or less, so a distance of exactly 70
        /// still counts. A missing city or any error gives false.
        /// </summary>
        public static bool IsItADerby(EquipeClub equipeClub1, EquipeClub equipeClub2)
        {
            bool isItADerby = false;
            try
            {
                Ville vil1 = null;
                Ville vil2 = null;

                if (equipeClub1.IdVille > 0 && equipeClub2.IdVille > 0)
                {
                    vil1 = Villes_SVC.RechercherVilleParId(equipeClub1.IdVille);
                    vil2 = Villes_SVC.RechercherVilleParId(equipeClub2.IdVille);

                    if (vil1 != null && vil2 != null)
                    {
                        isItADerby = Villes_SVC.RechercherLaDistanceEntreDeuxVilles(vil1, vil2) <= 70;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return isItADerby;
        }

        /// <summary>
        /// Moves a team to another championship in three places, in this order: the in-memory team,
        /// the database through the DAO, and the team id lists of the two in-memory competitions.
        /// An ancien_championnat or id_competition of 0 or less skips that list. List.Remove drops
        /// only the first occurrence, and Add does not check whether the id is already there.
        /// </summary>
        public static void ModifierChampionnatEquipeClub(int id_equipe, int id_competition, int ancien_championnat)
        {
            EquipeClub ec = RechercherEquipeParId(id_equipe);
            ec.ChampionnatId = id_competition;
            

            EquipeClub_DAO.ModifierChampionnatEquipeClub(id_equipe, id_competition);

            if (ancien_championnat > 0)
            {
                LibMETIER.Competitions.Clubs.CompetitionClub ecc = CompetitionsClubs_SVC.RechercherCompetitionParId(ancien_championnat);

                ecc.ListEquipes.Remove(id_equipe);
            }

            if (id_competition > 0)
            {
                LibMETIER.Competitions.Clubs.CompetitionClub ecc = CompetitionsClubs_SVC.RechercherCompetitionParId(id_competition);
                ecc.ListEquipes.Add(id_equipe);

            }
        }

        /// <summary>
        /// Credits a bonus to a team's current budget. When the team is the user's, a message built
        /// from the localized TITRE_DIRIGEANT and SUJET_PRIME strings, the championship id and the
        /// bonus amount is sent first. Errors are logged.
        /// </summary>
        public static void AjouterPrimeEquipe(int idt, int prime, int id_champ)
        {
            try
            {
                if (Partie_Memoire.Equipe_id == idt)
                {
                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("SUJET_PRIME"), 79, id_champ, prime, 0, 0, 0, 0, 0, 0, 0);
                }

                LibSVC.Equipes.Clubs.Budgets_SVC.MiseAJourBudgetActuelEquipe(idt, prime);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Copies the logo's first two colours to the home and away colours and then saves them, so
        /// logo.Couleurs must hold at least two entries.
        /// </summary>
        public static void ModifierCouleursEquipe(Equipe _equipe, LogoEquipe logo)
        {
            _equipe.CouleurHome = logo.Couleurs[0];
            _equipe.CouleurAway = logo.Couleurs[1];

            EquipeClub_DAO.ModifierCouleursEquipe(_equipe);
        }

        /// <summary>
        /// Overload that resolves the team by id first, so idt must be a team in memory.
        /// </summary>
        public static void UpdateNbEtrangers(int idt)
        {
            UpdateNbEtrangers(RechercherEquipeParId(idt));
        }

        /// <summary>
        /// Recounts NbEtrangers and NbUSA from the roster against one reference country: the
        /// competition rule NationaliteJoueursNationaux when it is set, otherwise the championship
        /// country. A player is foreign when his first nationality is not in that country and his
        /// second nationality is either absent (0) or also not in it. Teams with no championship
        /// keep their previous counts.
        /// </summary>
        public static void UpdateNbEtrangers(EquipeClub me)
        {
            try
            {
                if (me.ChampionnatId != 0)
                {
                    me.NbUSA = 0;
                    me.NbEtrangers = 0;

                    Competition c = CompetitionsClubs_SVC.RechercherCompetitionParId(me.ChampionnatId);
                    Pays p = LibSVC.Geographie.Pays_SVC.RechercherPaysParId((c.Regles.NationaliteJoueursNationaux > 0 ? c.Regles.NationaliteJoueursNationaux : c.ChampionnatPays));

                    for (int i = 0; i < me.ListeJoueurs.Count; i++)
                    {
                        Joueur j = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(me.ListeJoueurs[i]);

                        int natio = j.EtatCivil.Nationalite;
                        int natiobis = j.EtatCivil.Nationalite_bis;

                        if (!p.EstCeQueLaNationaliteEstContenue(natio) && (natiobis == 0 || !p.EstCeQueLaNationaliteEstContenue(natiobis)))
                        {
                            me.NbEtrangers += 1;
                            // Nationality id 2 adds to NbUSA in both branches. A foreign player
                            // counts only when 2 is his sole nationality and the team is outside
                            // the MELTANIA championship; a national player counts whenever his
                            // first nationality is 2. Example: a player with nationalities 2 and
                            // 0, in a championship of another country, adds one to both counters.
                            if (me.ChampionnatId != Competition.Championnat_MELTANIA_ID && natio == 2 && natiobis == 0)
                            {
                                me.NbUSA++;
                            }
                        }
                        else
                        {
                            if (natio == 2)
                            {
                                me.NbUSA++;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // If a failure occurs partway through the roster, both counters are set back to 0
                // before logging, so no partial count is left.
                me.NbEtrangers = 0;
                me.NbUSA = 0;
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod() + " > id_equipe : " + me.IdEquipe + "> competition :" + me.ChampionnatId);
            }
        }

        public static void AjouterLEvenementRetourDeVacances(int id_equipe, DateTime date)
        {
            // Only one return event is kept per team. An existing one is only moved to an earlier
            // date, never to a later one. A date already reached (a phase starting within a month)
            // becomes the next day, as the events of a day are read when it begins.
            if (date <= Partie_Memoire.DateActuelle) date = Partie_Memoire.DateActuelle.Date.AddDays(1);
            // Existing events are found by the function name string and the team id given as
            // argument, and only the first match is used.
            IEvenement _evenement = Evenement.rechercherEvenementsParArgIdEtFonction("retourDeVacances", id_equipe).FirstOrDefault(); 

            if (_evenement == null)
            {
                Evenements_SVC.AjouterEvenement(0, date, new RetourDeVacances(), id_equipe, 0, 0, 0, 0, 0, 0, 0, 0, "");
            }
            else
            {
                if (date < _evenement.Date)
                {
                    _evenement.Date = date;
                    Evenements_SVC.UpdateDateEvenement(_evenement);
                }
            }
        }

        /// <summary>
        /// Clears the vacation flag in memory and in the database, but only when it is set, so
        /// repeated calls write nothing.
        /// </summary>
        public static void FaireRevenirUneEquipeDeVacances(int id_equipe)
        {
            EquipeClub _equipe = RechercherEquipeParId(id_equipe);

            if(_equipe.EstEnVacances)
            {
                _equipe.EstEnVacances = false;
                EquipeClub_DAO.ChangerLeStatutDeVacancesDUneEquipe(id_equipe, false);
            }
        }

        /// <summary>
        /// Mirror of FaireRevenirUneEquipeDeVacances: the flag is set and saved only when it is not
        /// already set.
        /// </summary>
        public static void MettreUneEquipeEnVacances(int id_equipe)
        {
            EquipeClub _equipe = RechercherEquipeParId(id_equipe);

            if (!_equipe.EstEnVacances)
            {
                _equipe.EstEnVacances = true;
                EquipeClub_DAO.ChangerLeStatutDeVacancesDUneEquipe(id_equipe, true);
            }
        }

        /// <summary>
        /// Does not change the flag itself. For each team currently on vacation it schedules a
        /// return event at date, and teams not on vacation are ignored. Each id must be a team in
        /// memory.
        /// </summary>
        public static void FaireRevenirDeVacancesLesEquipes(List<int> id_equipes, DateTime date)
        {
            for(int i = 0; i < id_equipes.Count; i++)
            {
                EquipeClub _equipe = RechercherEquipeParId(id_equipes[i]);

                if (_equipe.EstEnVacances)
                {
                    AjouterLEvenementRetourDeVacances(_equipe.IdEquipe, date);
                }
            }
        }
        
        /// <summary>
        /// Renumbers a whole roster in two passes. Players are sorted by descending average, so
        /// when two of them share a number the better one keeps it. The first pass records valid
        /// numbers (below 100) in maillots and marks duplicates and invalid numbers with 255. The
        /// second pass gives a number to each player left at 0 or 255.
        /// </summary>
        public static void AssignerDesNumerosDeMaillotAChaqueJoueur(EquipeClub equipe)
        {
            try
            {
                Dictionary<byte, int> maillots = new Dictionary<byte, int>();
                List<Joueur> liste_joueurs = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(equipe).OrderByDescending(u => u.EtatCivil.Moyenne).ToList(); 
                for (int i = 0; i < liste_joueurs.Count; i++)
                {
                    // Number 0 is below 100, so its first holder is recorded under key 0, while
                    // ChercherUnNumeroPourLeJoueur still treats him as unnumbered and gives him
                    // another number.
                    if (liste_joueurs[i].EtatCivil.NumeroActuelEnClub < 100)
                    {
                        if (!maillots.ContainsKey(liste_joueurs[i].EtatCivil.NumeroActuelEnClub))
                        {
                            maillots.Add(liste_joueurs[i].EtatCivil.NumeroActuelEnClub, liste_joueurs[i].EtatCivil.IdJoueur);
                        }
                        else
                        {
                            liste_joueurs[i].EtatCivil.NumeroActuelEnClub = 255;
                        }
                    }
                    else
                    {
                        liste_joueurs[i].EtatCivil.NumeroActuelEnClub = 255;
                    }
                }

                // Starting points of the two free-number counters: 4 for players whose
                // AptitudePrincipale is 3 or less, and 10 for the others. They are shared across
                // the whole second pass, so numbers are handed out upward.
                byte numero_actuel_exterieur = 4;
                byte numero_actuel_interieur = 10;
                for (int i = 0; i < liste_joueurs.Count; i++)
                {
                    ChercherUnNumeroPourLeJoueur(liste_joueurs[i], ref maillots, ref numero_actuel_exterieur, ref numero_actuel_interieur);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Gives one player a new number without changing the others' saved numbers. The roster map
        /// is rebuilt as in AssignerDesNumerosDeMaillotAChaqueJoueur but without sorting, so on a
        /// duplicate the player met first in roster order keeps the number. Setting the player to
        /// 255 beforehand makes ChercherUnNumeroPourLeJoueur choose again, and keeps his old number
        /// out of the map if the same object is in the roster list. Only this player is saved.
        /// </summary>
        public static void AssignerUnNumeroAuJoueur(EquipeClub equipe, Joueur joueur)
        {
            try
            {
                Dictionary<byte, int> maillots = new Dictionary<byte, int>();
                List<Joueur> liste_joueurs = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(equipe); 
                joueur.EtatCivil.NumeroActuelEnClub = 255;
                for (int i = 0; i < liste_joueurs.Count; i++)
                {
                    if (liste_joueurs[i].EtatCivil.NumeroActuelEnClub < 100)
                    {
                        if (!maillots.ContainsKey(liste_joueurs[i].EtatCivil.NumeroActuelEnClub))
                        {
                            maillots.Add(liste_joueurs[i].EtatCivil.NumeroActuelEnClub, liste_joueurs[i].EtatCivil.IdJoueur);
                        }
                        else
                        {
                            liste_joueurs[i].EtatCivil.NumeroActuelEnClub = 255;
                        }
                    }
                    else
                    {
                        liste_joueurs[i].EtatCivil.NumeroActuelEnClub = 255;
                    }
                }

                byte numero_actuel_exterieur = 4;
                byte numero_actuel_interieur = 10;

                ChercherUnNumeroPourLeJoueur(joueur, ref maillots, ref numero_actuel_exterieur, ref numero_actuel_interieur);
                
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Acts only on a player whose number is 0 or 255. He gets his favourite number when it is
        /// below 100 and free. Otherwise the search starts from the counter for his side and
        /// increments until it finds a free number, and that counter then moves just past the
        /// number given. Example: with 4, 5 and 10 taken, a player with AptitudePrincipale 2 gets 6
        /// and the counter becomes 7. The counters are passed by ref so the next call continues
        /// from them.
        /// </summary>
        private static void ChercherUnNumeroPourLeJoueur(Joueur joueur, ref Dictionary<byte, int> maillots, ref byte numero_actuel_exterieur, ref byte numero_actuel_interieur)
        {
            try
            {
                if (joueur.EtatCivil.NumeroActuelEnClub == 0 || joueur.EtatCivil.NumeroActuelEnClub == 255)
                {
                    if (joueur.EtatCivil.NumeroFavori < 100 && !maillots.ContainsKey(joueur.EtatCivil.NumeroFavori))
                    {
                        // on lui donne son numero préféré s'il est disponible              
                        joueur.EtatCivil.NumeroActuelEnClub = joueur.EtatCivil.NumeroFavori;
                    }
                    else
                    {
                        // on lui attribue un numero très bas pour les jeunes exterieurs ou un numero plus bas pour les joueurs de l'intérieur
                        byte numero_trouver = 0;
                        numero_trouver = (joueur.Aptitudes.AptitudePrincipale <= 3) ? numero_actuel_exterieur : numero_actuel_interieur;
                        
                        while (maillots.ContainsKey(numero_trouver))
                        {
                            numero_trouver++;
                        }

                        // on lui assigne
                        joueur.EtatCivil.NumeroActuelEnClub = numero_trouver;

                        // on enregistre le prochain numero disponible
                        if (joueur.Aptitudes.AptitudePrincipale <= 3)
                        {
                            numero_actuel_exterieur = Convert.ToByte(numero_trouver + 1);
                        }
                        else
                        {
                            numero_actuel_interieur = Convert.ToByte(numero_trouver + 1);
                        }
                    }
                    // The number is recorded in the map before the next player is handled, so two
                    // unnumbered players never receive the same number.
                    maillots.Add(joueur.EtatCivil.NumeroActuelEnClub, joueur.EtatCivil.IdJoueur);

                    LibSVC.Joueurs.Joueurs_SVC.UpdateNumeroMaillot(joueur);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Creates a new club team with a generated logo and arena name, and then its associated
        /// youth team if one exists. The budget is set to the smallest budget in the target
        /// championship and the payroll to 40% of it, rounded; a budget of 1,000,000 gives 400,000.
        /// Any failure is logged, and the method undoes none of the steps already done.
        /// </summary>
        public static void CreerEquipe(EquipeClub equipe)
        {
            try
            {
                string nom_salle = equipe.NomCourtEquipe + " arena";

                // Builds the logo file name: spaces and apostrophes become underscores. If
                // characters that are invalid in a file name still remain, the generic name is
                // used instead.
                string abrevlogo = equipe.AbrevNom.Replace(" ", "_");
                abrevlogo = abrevlogo.Replace("'", "_");

                if (abrevlogo.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                {
                    abrevlogo = "custom_team";
                }

                int w = 0;

                string ii = abrevlogo;
                string folder_logo = Path.Combine(Partie_Memoire.PATH_FOLDER_MODDING, "team_logos");
                // Makes the name unique in the modding logo folder: on the first clash it tries
                // the name followed by 0, then 1, and so on. Example: if BOS.png and BOS0.png
                // exist, the logo becomes BOS1.
                while (File.Exists(Path.Combine(folder_logo, ii + ".png")))
                {
                    ii = abrevlogo + w;
                    w++;
                }

                abrevlogo = ii;

                equipe.AbrevLogo = abrevlogo;

                List<RessourceGenerationImage> listeressourcefond = LibSVC.Images.RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType(1);
                List<RessourceGenerationImage> listeressourcelogo = LibSVC.Images.RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType(2);

                int budget_minimum = EquipeClub_DAO.RechercherPlusPetitBudget(equipe.ChampionnatId);
                int salaire_minimum = Convert.ToInt32(Math.Round(0.40d * budget_minimum, 0));
                equipe.Budget = budget_minimum;
                equipe.MasseSalariale = salaire_minimum;

                // The team row is written before the logo, the arena name and the roster clean-up,
                // each of which receives the team object.
                EquipeClub_DAO.CreerEquipeClub(equipe);

                LibSVC.Images.LogoEquipe_SVC.CreerLogoAleatoireEquipe(listeressourcefond, listeressourcelogo, equipe, "", folder_logo);
                Salle_DAO.UpdateNomSalle(equipe, nom_salle);

                EquipeClub_DAO.EnleverLesJoueursDeLEquipe(equipe);

                // The youth team is looked up in memory by the new team's id. When found, it takes
                // over the president, city, abbreviation and colours, gets " Youth" appended to
                // both names, and is then created with its own random logo in the same folder.
                EquipeClub equipe_espoir = RechercherEquipeEspoirAssociee(equipe.IdEquipe);
                if (equipe_espoir != null)
                {
                    equipe_espoir.President = equipe.President;

                    equipe_espoir.NomEquipe = equipe.NomEquipe + " Youth";
                    equipe_espoir.NomCourtEquipe = equipe.NomCourtEquipe + " Youth";
                    equipe_espoir.IdVille = equipe.IdVille;
                    equipe_espoir.AbrevNom = equipe.AbrevNom;
                    equipe_espoir.CouleurHome = equipe.CouleurHome;
                    equipe_espoir.CouleurAway = equipe.CouleurAway;
                    EquipeClub_DAO.CreerEquipeClub(equipe_espoir);
                    LibSVC.Images.LogoEquipe_SVC.CreerLogoAleatoireEquipe(listeressourcefond, listeressourcelogo, equipe_espoir, "", folder_logo);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Selects the players available for a lineup: roster players not in exclus, not retired
        /// and not injured (Retraite and Blesse both 0), with the best average first. The team must
        /// be in memory.
        /// </summary>
        public static List<Joueur> RechercherCompoEquipe(int idt, List<int> exclus)
        {
            List<Joueur> resultat = new List<Joueur>();

            EquipeClub ec = RechercherEquipeParId(idt);

            for (int j = 0; j < ec.ListeJoueurs.Count; j++)
            {
                LibMETIER.Joueurs.Joueur jx = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(ec.ListeJoueurs[j]);

                if (!exclus.Contains(ec.ListeJoueurs[j]))
                {
                    if (jx.EtatCivil.Retraite == 0 && jx.Blesse == 0)
                    {
                        resultat.Add(jx);
                    }
                }
            }


            resultat.Sort(LibSVC.Comparaisons.ComparaisonJoueurs.TrierJoueursParMoyenneDesc);

            return resultat;
        }

        /// <summary>
        /// Returns the best-rated roster player who is not excluded, not retired, available
        /// according to EstCeQueLeJoueurEstDisponiblePourJouer, and meets every minimum in poste.
        /// The minimums run from index 1 for meneur to index 5 for pivot, so index 0 is not read
        /// and poste needs six entries. Returns null when nobody qualifies or when an error occurs.
        /// </summary>
        public static Joueur RechercherCompoEquipeParPoste(int idt, int[] poste, List<int> exclus)
        {
            List<Joueur> resultat = new List<Joueur>();

            try
            {
                EquipeClub ec = RechercherEquipeParId(idt);

                for (int j = 0; j < ec.ListeJoueurs.Count; j++)
                {
                    if (!exclus.Contains(ec.ListeJoueurs[j]))
                    {
                        LibMETIER.Joueurs.Joueur jx = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(ec.ListeJoueurs[j]);

                        if (jx.Aptitudes.Aptitude_meneur >= poste[1] && jx.Aptitudes.Aptitude_arriere >= poste[2] && jx.Aptitudes.Aptitude_ailier >= poste[3] && jx.Aptitudes.Aptitude_interieur >= poste[4] && jx.Aptitudes.Aptitude_pivot >= poste[5])
                        {
                            if (jx.EtatCivil.Retraite == 0 && LibSVC.Joueurs.Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(jx, ec, true))
                            {
                                resultat.Add(jx);
                            }
                        }
                    }
                }

                resultat.Sort(LibSVC.Comparaisons.ComparaisonJoueurs.TrierJoueursParMoyenneDesc);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            if (resultat.Count > 0)
            {
                return resultat[0];
            }

            return null;
        }

        /// <summary>
        /// Looser variant: a player qualifies when at least one position with a positive
        /// requirement in poste (indices 0 to 5) is met by his Aptitudes.Poste value at the same
        /// index; zero requirements are ignored. Example: poste {0,0,15,0,0,0} keeps players whose
        /// Poste[2] is 15 or more. Retired and injured players are dropped, and the player with the
        /// best average is returned, or null.
        /// </summary>
        public static Joueur VerifierRechercherCompoEquipeParPoste(int idt, int[] poste, List<int> exclus)
        {
            List<Joueur> resultat = new List<Joueur>();

            EquipeClub ec = RechercherEquipeParId(idt);

            for (int j = 0; j < ec.ListeJoueurs.Count; j++)
            {
                if (!exclus.Contains(ec.ListeJoueurs[j]))
                {
                    LibMETIER.Joueurs.Joueur jx = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(ec.ListeJoueurs[j]);

                    int i1 = 0;
                    bool b1 = false;
                    int[] posteAlea = jx.Aptitudes.Poste;
                    // The loop stops at the first requirement that is met, so b1 means "any
                    // position", not "all positions".
                    while (i1 <= 5 && !b1)
                    {
                        if (poste[i1] > 0)
                        {
                            if (posteAlea[i1] >= poste[i1])
                            {
                                b1 = true;
                            }
                        }
                        i1++;
                    }

                    if (b1 && jx.EtatCivil.Retraite == 0 && jx.Blesse == 0)
                    {
                        resultat.Add(jx);
                    }
                }
            }

            resultat.Sort(LibSVC.Comparaisons.ComparaisonJoueurs.TrierJoueursParMoyenneDesc);

            if (resultat.Count > 0)
            {
                return resultat[0];
            }

            return null;
        }

        /// <summary>
        /// Counts the team's rows in DYN_composition whose poste is below 6, and reports whether
        /// there are at least five. coupe and id_championnat do not change the query. An error
        /// before the count is read leaves it at 0, so the answer is then false.
        /// </summary>
        public static Boolean VerifierCompositionNbJoueurs(int idt, int coupe,int id_championnat)
        {
            int count = 0;

            try
            {
                DatabaseInfos oneconnection = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand dbcommand = new SQLiteCommand("SELECT COUNT(*) FROM DYN_composition WHERE id_equipe=@id_equipe AND poste<6", oneconnection.Item1))
                {
                    dbcommand.Parameters.AddWithValue("@id_equipe", idt);
                    count = Convert.ToInt32(dbcommand.ExecuteScalar());
                }
                // The connection helper returns the connection together with a flag; when the flag
                // is set, the shared connection is reset after the query.
                if (oneconnection.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return count >= 5;
        }

        /// <summary>
        /// Builds the label shown for a club team, together with the team it refers to. A team with
        /// a type-1 link gets the youth label, including its AgeMax when set, and its parent team.
        /// A team with a type-2 link gets the reserve label and its top team. A team still without
        /// a label is called pro when CategorieAgeCalendrier is 0 and youth otherwise, with a null
        /// team.
        /// </summary>
        public static Tuple<string, Equipe> RechercherLeTypeDeLEquipePourLAffichage(EquipeClub equipe_club)
        {
            string type_equipe = string.Empty;
            Equipe equipe = null;
            try
            {
                if (equipe_club.IdEquipeAssociee > 0)
                {
                    switch (equipe_club.TypeAssociation)
                    {
                        case 1:
                            if (equipe_club.AgeMax != 0)
                            {
                                type_equipe = Localisation.GetStringFromResources("ASSOCIATION_EQUIPE_ESPOIR_AGE").Replace("#age", equipe_club.AgeMax.ToString());
                                equipe = RechercherEquipeParId(equipe_club.IdEquipeAssociee);
                            }
                            else
                            {
                                type_equipe = Localisation.GetStringFromResources("ASSOCIATION_EQUIPE_ESPOIR");
                                equipe = RechercherEquipeParId(equipe_club.IdEquipeAssociee);
                            }
                            break;

                        case 2:
                            Equipe equipe_premiere = RechercherLEquipePremiere(equipe_club);
                            if (equipe_premiere != null)
                            {
                                // The plain reserve label requires the team to be a direct
                                // associate of the top team and to have no reserve of its own; the
                                // break here exits the switch.
                                if (equipe_premiere.EquipesAssociees.Where(u => u.IdEquipe == equipe_club.IdEquipe).Count() == 1)
                                {
                                    if (equipe_club.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() == 0)
                                    {
                                        type_equipe = Localisation.GetStringFromResources("ASSOCIATION_EQUIPE_RESERVE");
                                        equipe = equipe_premiere;
                                        break;
                                    }
                                }
                                // Otherwise the reserve is numbered by walking the type-2 chain
                                // from the top team: A → B → C gives B number 1 and C number 2. If
                                // the team is never reached, the number stays 0.
                                int nbre_reserve = 0;
                                int numero_incrementiel = 0;
                                Equipe equipe_associee = RechercherEquipeParId(equipe_premiere.IdEquipe);
                                while (equipe_associee.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                                {
                                    numero_incrementiel++;
                                    equipe_associee = RechercherEquipeParId(equipe_associee.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe);
                                    if (equipe_associee != null && equipe_associee.IdEquipe == equipe_club.IdEquipe)
                                    {
                                        nbre_reserve = numero_incrementiel;
                                    }
                                }
                                type_equipe = Localisation.GetStringFromResources("ASSOCIATION_EQUIPE_RESERVE_X").Replace("#nb", nbre_reserve.ToString());
                                equipe = equipe_premiere;
                            }
                            break;
                    }
                }

                if (type_equipe.Length == 0)
                {
                    if (equipe_club.CategorieAgeCalendrier == 0)
                    {
                        type_equipe = Localisation.GetStringFromResources("EQUIPE_PRO");
                    }
                    else
                    {
                        type_equipe = Localisation.GetStringFromResources("EQUIPE_JEUNE");
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return new Tuple<string, Equipe>(type_equipe, equipe);
        }


        /// <summary>
        /// Label for one team as seen from its top team. A type-1 link from equipe_premiere gives
        /// the youth label with AgeMax, or the generic youth label when AgeMax is 0. Every other
        /// case is treated as a reserve, with the same plain-or-numbered rule as the single-team
        /// overload.
        /// </summary>
        public static string RechercherLeTypeDeLEquipePourLAffichage(EquipeClub equipe_premiere, EquipeClub equipe)
        {
            string type_equipe = string.Empty;
            try
            {
                EquipeAssociee equipe_associee = equipe_premiere.EquipesAssociees.Where(u => u.IdEquipe == equipe.IdEquipe).FirstOrDefault();
                if (equipe_associee != null && equipe_associee.TypeAssociation == 1)
                {
                    if (equipe.AgeMax != 0)
                    {
                        type_equipe = Localisation.GetStringFromResources("EQUIPE_ESPOIR_AGE").Replace("#age", equipe.AgeMax.ToString());
                    }
                    else
                    {
                        type_equipe = Localisation.GetStringFromResources("EQUIPE_JEUNE");
                    }
                }
                else
                {
                    if (equipe_premiere.EquipesAssociees.Where(u => u.IdEquipe == equipe.IdEquipe).Count() == 1)
                    {
                        if (equipe.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() == 0)
                        {
                            type_equipe = Localisation.GetStringFromResources("EQUIPE_RESERVE");
                            return type_equipe;
                        }
                    }

                    int nbre_reserve = 0;
                    int numero_incrementiel = 0;
                    Equipe equipe_associe = RechercherEquipeParId(equipe_premiere.IdEquipe);
                    while (equipe_associe.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                    {
                        numero_incrementiel++;
                        equipe_associe = RechercherEquipeParId(equipe_associe.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe);
                        if (equipe_associe != null && equipe_associe.IdEquipe == equipe.IdEquipe)
                        {
                            nbre_reserve = numero_incrementiel;
                        }
                    }
                    type_equipe = Localisation.GetStringFromResources("EQUIPE_RESERVE_X").Replace("#nb", nbre_reserve.ToString());
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return type_equipe;
        }

        /// <summary>
        /// Label describing where a player stands relative to a reference team. Each resource key
        /// gets an optional _TEAM part and a suffix taken from the player's sex, for example
        /// ROSTER_INFORMATION_PLAYER_YOUTH + _TEAM + suffix. There are three cases: the reference
        /// team is the one he is lent to; the reference team is his own and he may be lent
        /// elsewhere; or any other view, where the label follows his team's association. A player
        /// without a team gets an empty label and null.
        /// </summary>
        public static Tuple<string, Equipe> RechercherLeTypeDeQuelleEquipeFaitPartieLeJoueurPourLAffichage(Joueur joueur, Equipe equipe_reference = null, bool add_team_information = false)
        { 
            string type_equipe = string.Empty;
            Equipe equipe = null;
            try
            {
                string team_specification = add_team_information ? "_TEAM" : "";
                string sexe_string = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                if (joueur.EtatCivil.IdEquipe > 0)
                {
                    EquipeClub equipe_du_joueur = RechercherEquipeParId(joueur.EtatCivil.IdEquipe);
                    // First case: the reference team is using the player on loan, so the label
                    // names his owning team and that team is returned.
                    if (equipe_reference != null && equipe_reference.IdEquipe == joueur.EtatCivil.IdEquipeDisposition)
                    {
                        type_equipe = Localisation.GetStringFromResources("ROSTER_DISPOSITION_INFORMATION" + sexe_string).Replace("#t1", equipe_du_joueur.NomCourtEquipe);
                        equipe = equipe_du_joueur;
                    }
                    else if (equipe_reference != null && equipe_du_joueur.IdEquipe == equipe_reference.IdEquipe)
                    {                        
                        // Second case never returns a team; only the label describes where the
                        // player is placed. A player on his own team with no disposition gets an
                        // empty label.
                        if (joueur.EtatCivil.IdEquipeDisposition > 0)
                        {
                            Equipe equipe_disposition = Equipes_SVC.RechercherEquipeParId(joueur.EtatCivil.IdEquipeDisposition);
                            // The disposition team is looked up through Equipes_SVC, which may
                            // return a non-club team; only a club with a type-1 association takes
                            // this branch.
                            if (equipe_disposition != null && equipe_disposition is EquipeClub && ((EquipeClub)equipe_disposition).TypeAssociation == 1)
                            {
                                if (((EquipeClub)equipe_disposition).AgeMax != 0)
                                {
                                    type_equipe = Localisation.GetStringFromResources("ROSTER_DISPOSITION_ESPOIR_AGE" + sexe_string).Replace("#age", ((EquipeClub)equipe_disposition).AgeMax.ToString());
                                }
                                else
                                {
                                    type_equipe = Localisation.GetStringFromResources("ROSTER_DISPOSITION_OTHER_TEAM" + sexe_string).Replace("#t1", equipe_disposition.NomCourtEquipe);
                                }
                            }
                            else
                            {                                
                                if (equipe_du_joueur.EquipesAssociees.Where(u => u.IdEquipe == joueur.EtatCivil.IdEquipeDisposition).Count() == 1 && equipe_disposition is EquipeClub)
                                {
                                    if (((EquipeClub)equipe_disposition).EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() == 0)
                                    {
                                        type_equipe = Localisation.GetStringFromResources("ROSTER_DISPOSITION_RESERVE" + sexe_string);
                                        return new Tuple<string, Equipe>(type_equipe, equipe);
                                    }
                                }

                                // Here the numbering walks the type-2 chain from the player's own
                                // team rather than from a top team, and compares each step with
                                // the disposition team.
                                int nbre_reserve = 0;
                                int numero_incrementiel = 0;
                                Equipe equipe_associe = RechercherEquipeParId(equipe_du_joueur.IdEquipe);
                                while (equipe_associe.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                                {
                                    numero_incrementiel++;
                                    equipe_associe = RechercherEquipeParId(equipe_associe.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe);
                                    if (equipe_associe != null && equipe_associe.IdEquipe == equipe_disposition.IdEquipe)
                                    {
                                        nbre_reserve = numero_incrementiel;
                                    }
                                }

                                type_equipe = Localisation.GetStringFromResources("ROSTER_DISPOSITION_RESERVE_X" + sexe_string).Replace("#nb", nbre_reserve.ToString());
                            }
                        }
                    }
                    else
                    {
                        // Third case: there is no label unless the player's team is linked to
                        // another. Type 1 names the parent team and the optional AgeMax; type 2
                        // names the top team and the reserve number; in both, the player's team is
                        // returned.
                        if (equipe_du_joueur.IdEquipeAssociee > 0)
                        {
                            switch (equipe_du_joueur.TypeAssociation)
                            {
                                case 1:
                                    if (equipe_du_joueur.AgeMax != 0)
                                    {
                                        type_equipe = Localisation.GetStringFromResources("ROSTER_INFORMATION_PLAYER_YOUTH_X" + team_specification + sexe_string).Replace("#t1", RechercherEquipeParId(equipe_du_joueur.IdEquipeAssociee).NomCourtEquipe).Replace("#age", equipe_du_joueur.AgeMax.ToString());
                                        equipe = equipe_du_joueur;
                                    }
                                    else
                                    {
                                        type_equipe = Localisation.GetStringFromResources("ROSTER_INFORMATION_PLAYER_YOUTH" + team_specification + sexe_string).Replace("#t1", RechercherEquipeParId(equipe_du_joueur.IdEquipeAssociee).NomCourtEquipe);
                                        equipe = equipe_du_joueur;
                                    }
                                    break;

                                case 2:

                                    Equipe equipe_premiere = RechercherLEquipePremiere(equipe_du_joueur);
                                    if (equipe_premiere != null)
                                    {
                                        if (equipe_premiere.EquipesAssociees.Where(u => u.IdEquipe == equipe_du_joueur.IdEquipe).Count() == 1)
                                        {
                                            if (equipe_du_joueur.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() == 0)
                                            {
                                                type_equipe = Localisation.GetStringFromResources("ROSTER_INFORMATION_PLAYER_RESERVE" + team_specification + sexe_string).Replace("#t1", equipe_premiere.NomCourtEquipe);
                                                equipe = equipe_du_joueur;
                                                break;
                                            }
                                        }

                                        int nbre_reserve = 0;
                                        int numero_incrementiel = 0;
                                        Equipe equipe_associe = RechercherEquipeParId(equipe_premiere.IdEquipe);
                                        while (equipe_associe.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                                        {
                                            numero_incrementiel++;
                                            equipe_associe = RechercherEquipeParId(equipe_associe.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe);
                                            if (equipe_associe != null && equipe_associe.IdEquipe == equipe_du_joueur.IdEquipe)
                                            {
                                                nbre_reserve = numero_incrementiel;
                                            }
                                        }

                                        type_equipe = Localisation.GetStringFromResources("ROSTER_INFORMATION_PLAYER_RESERVE_X" + team_specification + sexe_string).Replace("#t1", equipe_premiere.NomCourtEquipe).Replace("#nb", nbre_reserve.ToString());
                                        equipe = equipe_du_joueur;
                                    }

                                    break;
                            }
                        }
                    }
                } 
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return new Tuple<string, Equipe>(type_equipe, equipe);
        }
    }
}
