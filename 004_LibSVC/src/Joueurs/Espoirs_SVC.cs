/*
 * Handles youth players who have reached the age limit of their youth team.
 * FairePasserLesEspoirsPros groups youth-recruiting club teams by championship. For championships
 * without a cursus, it moves each over-age player to the next age-category team. When there is no
 * such team, it passes the player to EspoirToPro, which either promotes them through
 * AjouterEspoirToPro or deletes them. Inbox messages are sent only when the team managed in
 * Partie_Memoire is involved. RechercherLesJoueursEspoirsDansLeurDerniereAnnee applies the same
 * age test without changing anything, with an optional year offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Equipes.Clubs;

using LibMETIER.Joueurs;
using LibMETIER.Equipes;
using LibSVC.Calendriers;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;

using LibLOCA;
using LibSVC.Design;

namespace LibSVC.Joueurs
{
    public class Espoirs_SVC
    {
        const string nomClasse = "Espoirs_SVC";

        /// <summary>
        /// Builds the list by loading each player id on the team and keeping those whose birth year
        /// plus the team's youth age limit does not exceed the current year plus decalage_annee.
        /// For example, with an age limit of 18 and an offset of 1, a player born 17 years before
        /// annee_actuelle is already returned.
        /// </summary>
        public static List<Joueur> RechercherLesJoueursEspoirsDansLeurDerniereAnnee(EquipeClub equipe, bool prendre_en_compte_les_autres_equipes, int decalage_annee = 0)
        {
            List<Joueur> liste = new List<Joueur>();

            Byte age_max = CompetitionsClubs_SVC.RechercherLAgeMaxDesEspoirsDepuisEquipe(equipe);
            // The season is counted as the start year plus one, the same value
            // FairePasserLesEspoirsPros uses.
            Int16 annee_actuelle = (Int16)(Calculs.GetAnneeDebut() + 1);

            EquipeClub equipe_pro = null;

            if (equipe.IdEquipeAssociee > 0)
            {
                equipe_pro = EquipesClubs_SVC.RechercherEquipeParId(equipe.IdEquipeAssociee);
            }

            for (int i = 0; i < equipe.ListeJoueurs.Count; i++)
            {
                Joueur j = Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[i]);

                if (j.EtatCivil.AnneeNaissance + age_max <= annee_actuelle + decalage_annee)
                {
                    // Without the extra check, or when IdEquipe associated is 0 or its lookup
                    // returns null, passing the team's own age limit is enough to be listed.
                    if (!prendre_en_compte_les_autres_equipes || equipe_pro == null)
                    {
                        liste.Add(j);
                    }
                    else
                    {
                        // Takes the annual-recruitment associated team with the largest AgeMax
                        // above the team's limit. The player is listed only if they are past that
                        // higher limit too, so if no such team exists, nobody is added on this
                        // path.
                        EquipeAssociee ea = equipe.EquipesAssociees.Where(u => u.TypeAssociation == (byte)TypeFormations.Recrutement_Annuel && u.AgeMax > age_max).OrderByDescending(u => u.AgeMax).FirstOrDefault();

                        if (ea != null && j.EtatCivil.AnneeNaissance + ea.AgeMax <= annee_actuelle + decalage_annee)
                        {
                            liste.Add(j);
                        }
                    }
                }
            }
            return liste;
        }

        //---------------------------------------------------------------------------------------
        public static void AjouterEspoirToPro(Joueur espoir)
        {
            // Sets the player's status to Pro, then releases their contract and refreshes their
            // signature notes. Any exception is logged under this class and method name and is not
            // rethrown, so callers such as EspoirToPro carry on as if it succeeded.
            try
            {
                int id_joueur = espoir.EtatCivil.IdJoueur;

                Joueurs_SVC.UpdateStatutJoueur(espoir, (byte)StatutJoueurs.Pro);

                Contrats_SVC.LibererJoueur(id_joueur);

                AfficherNotes_SVC.UpdateSignature(espoir.EtatCivil.IdJoueur);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterEspoirToPro"));
            }
        }

        //---------------------------------------------------------------------------------------
        //---------------------------------------------------------------------------------------
        public static void FairePasserLesEspoirsPros()
        {
            try
            {
                // Fetches every club team with the youth recruitment type. The meaning of the
                // other arguments depends on RechercherToutesLesEquipesSelonTypeRecrutement.
                List<EquipeClub> liste = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement(100, true, true, true, (byte)LibMETIER.Contrats.TypeRecrutement.Jeune, true);
                int equipe_plus_basse = 0;

                List<Tuple<EquipeClub, List<int>>> liste_rempl = new List<Tuple<EquipeClub, List<int>>>();

                // equipe_plus_basse stays 0 when no team is managed or when the managed team has
                // no annual-recruitment associations. Because teams with IdEquipe 0 are skipped
                // below, this then matches no team.
                if (Partie_Memoire.Equipe_id > 0)
                {
                    List<EquipeAssociee> ecu = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).EquipesAssociees.Where(u => u.TypeAssociation == (byte)TypeFormations.Recrutement_Annuel).OrderByDescending(u => u.AgeMax).ToList();

                    if (ecu.Count > 0)
                    {
                        // The list is sorted by descending AgeMax, so this is the associated team
                        // with the largest age limit.
                        equipe_plus_basse = ecu[0].IdEquipe;
                    }

                    for (int i = 0; i < ecu.Count; i++)
                    {
                        liste_rempl.Add(new Tuple<EquipeClub, List<int>>(EquipesClubs_SVC.RechercherEquipeParId(ecu[i].IdEquipe), new List<int>()));
                    }
                }

                // Groups the teams by championship so that the competition rules are read once per
                // group, using the group's first team.
                var l2 = liste.GroupBy(u => u.ChampionnatId)
                                 .Select(u => new { id = u.Key, Liste = u.ToList() }).ToList();

                Int16 annee_actuelle = (Int16)(Calculs.GetAnneeDebut() + 1);

                for (int i = 0; i < l2.Count; i++)
                {
                    Competition c = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(l2[i].Liste[0].ChampionnatId);

                    // Only groups whose competition is missing or has no cursus are processed.
                    // Teams in championships with a cursus are left untouched.
                    if (c == null || !c.Regles.AUnCursus)
                    {
                        // With no competition found, the age limit falls back to the lookup from
                        // the group's first team and applies to the whole group.
                        Byte age_max = c != null ? c.Regles.AgeMaxEspoirs : CompetitionsClubs_SVC.RechercherLAgeMaxDesEspoirsDepuisEquipe(l2[i].Liste[0]);

                        for (int j = 0; j < l2[i].Liste.Count; j++)
                        {
                            EquipeClub equipe = l2[i].Liste[j];
                            EquipeClub equipe_dessus = EquipesClubs_SVC.RechercherLEquipeDeCategorieDAgeAuDessus(equipe);

                            for (int k = 0; k < equipe.ListeJoueurs.Count; k++)
                            {
                                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[k]);

                                if (joueur.EtatCivil.AnneeNaissance + age_max <= annee_actuelle)
                                {
                                    if (equipe_dessus != null)
                                    {
                                        // The departure message goes out only when the player
                                        // currently belongs to the managed team. It is sent before
                                        // the transfer, while IdEquipe still holds the old team.
                                        if (joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id)
                                        {
                                            string s_sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                                            Messagerie_SVC.envoyerEmail(
                                                Partie_Memoire.DateActuelle,
                                                Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                                                Localisation.GetStringFromResources("MESSAGE_5025_TITRE" + s_sexe).Replace("#j1", joueur.EtatCivil.NomCourt),
                                                (int)Messages_modeles.elimines_equipes_espoirs,
                                                0,
                                                joueur.EtatCivil.IdJoueur,
                                                equipe_dessus.IdEquipe);
                                        }

                                        // The old team id is captured before
                                        // FaireChangerUnJoueurDEquipeEspoir runs, so the arrival
                                        // message can name where the player came from.
                                        int id_eq = joueur.EtatCivil.IdEquipe;
                                        Contrats_SVC.FaireChangerUnJoueurDEquipeEspoir(joueur, equipe_dessus);

                                        if (equipe_dessus.IdEquipe == Partie_Memoire.Equipe_id)
                                        {
                                            string s_sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                                            Messagerie_SVC.envoyerEmail(
                                            Partie_Memoire.DateActuelle,
                                            Localisation.GetStringFromResources("TITRE_DIRIGEANT"),
                                            Localisation.GetStringFromResources("MESSAGE_5026_TITRE" + s_sexe).Replace("#j1", joueur.EtatCivil.NomCourt),
                                            (int)Messages_modeles.ajout_equipes_espoirs,
                                            0,
                                            joueur.EtatCivil.IdJoueur,
                                            equipe_dessus.IdEquipe,
                                            id_eq);
                                        }
                                    }
                                    else
                                    {
                                        // Any nonzero return counts as a pro exit. A player whose
                                        // Statut is not 1 is neither promoted nor deleted by
                                        // EspoirToPro, but still returns their id here.
                                        bool sortie_en_pro = EspoirToPro(joueur, 0) > 0 ? true : false;

                                        if (equipe.IdEquipe > 0)
                                        {
                                            // Messages only concern the managed team or
                                            // equipe_plus_basse, and a team with IdEquipe 0 never
                                            // gets one.
                                            if (equipe.IdEquipe == Partie_Memoire.Equipe_id || equipe.IdEquipe == equipe_plus_basse)
                                            {
                                                string nom_joueur = joueur.EtatCivil.NomComplet;
                                                Byte s_sexe = joueur.EtatCivil.Sexe;

                                                string sujet = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                                                string str_sexe = Design_SVC.RechercherStringSexe(s_sexe);
                                                // The body key ending in _0 is used for
                                                // equipe_plus_basse, and the plain key otherwise,
                                                // each with the sex suffix appended.
                                                string corps = equipe.IdEquipe == equipe_plus_basse ? Localisation.GetStringFromResources("SUJET_MESSAGE_118_0" + str_sexe) : Localisation.GetStringFromResources("SUJET_MESSAGE_118" + str_sexe);

                                                if (sortie_en_pro)
                                                {
                                                    Messagerie_SVC.envoyerEmail(
                                                    Partie_Memoire.DateActuelle,
                                                    sujet,
                                                    corps.Replace("#j1", joueur.EtatCivil.NomComplet),
                                                    (int)Messages_modeles.elimines_equipes_recrutement_anuel_et_passe_pro,
                                                    0,
                                                    equipe.IdEquipe,
                                                    equipe.ChampionnatId,
                                                    joueur.EtatCivil.IdJoueur,
                                                    0,
                                                    0,
                                                    0,
                                                    0,
                                                    s_sexe);
                                                }
                                                else
                                                {
                                                    // In this branch, EspoirToPro has deleted the
                                                    // player. The message therefore carries the name,
                                                    // with a zero where the promoted case passes the
                                                    // player id.
                                                    Messagerie_SVC.envoyerEmail(
                                                    Partie_Memoire.DateActuelle,
                                                    sujet,
                                                    corps.Replace("#j1", nom_joueur),
                                                    (int)Messages_modeles.elimines_equipes_recrutement_anuel,
                                                    nom_joueur,
                                                    equipe.IdEquipe,
                                                    equipe.ChampionnatId,
                                                    0,
                                                    0,
                                                    0,
                                                    0,
                                                    0,
                                                    s_sexe);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // One exception ends the whole pass. Teams and players not yet reached keep their
                // current state until the next call.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FairePasserLesEspoirsPros"));
            }
        }

        //---------------------------------------------------------------------------------------
        public static int EspoirToPro(Joueur joueur, int pro)
        {
            int id_joueur = 0;
            id_joueur = joueur.EtatCivil.IdJoueur;
            byte b = joueur.Statut;

            // Only players with Statut 1 are handled. Any other status leaves the player unchanged
            // and returns their id.
            if (b == 1) // all good pour les espoirs
            {
                // A promotion happens when the aptitude average is at least 8.2, or when pro is 1,
                // whatever the average. An average of 8.19 with pro 0 leads to deletion instead.
                if (joueur.Aptitudes.Moyenne >= 8.2 || pro == 1)
                {
                    AjouterEspoirToPro(joueur);
                }
                else
                {
                    Joueurs_SVC.SupprimerUnJoueur(joueur);
                    // A return of 0 marks a deleted player. FairePasserLesEspoirsPros uses this to
                    // choose between the promotion and release messages.
                    id_joueur = 0;
                }
            }

            return id_joueur;
        }
    }
}
