using System;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.Competitions.Clubs;
using LibDAO.Coachs;
using LibDAO.Contrats;
using LibMEMOIRE.Contrats;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ExceptionMELTANIA;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Joueurs;
using LibSVC.Competitions;
using LibSVC.Competitions.Regles;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Contrats
{
    /// <summary>
    /// Le recrutement des équipes que l'ordinateur dirige : chaque équipe analyse son effectif et
    /// en tire ses besoins (DYN_besoin_equipe), puis cherche pour chacun un joueur à qui proposer
    /// un contrat
    /// </summary>
    public class BesoinJoueurEquipe_SVC
    {
        private const string nomClasse = "BesoinJoueurEquipe_SVC";

        /// <summary>Le nombre de joueurs d'un effectif complet</summary>
        private const int TAILLE_EFFECTIF = 12;
        /// <summary>Le nombre de joueurs qu'une équipe veut au moins à chaque poste</summary>
        private const int JOUEURS_PAR_POSTE = 2;

        #region Analyses

        /// <summary>
        /// Demande l'analyse de l'effectif de l'équipe : une ligne d'analyse pour l'équipe, une seule
        /// </summary>
        public static void AjouterUneAnalyse(int id_equipe)
        {
            try
            {
                if (id_equipe <= 0 || BesoinJoueurEquipe_DAO.RechercherToutesLesEquipesEnBesoinDAnalyse().Contains(id_equipe))
                    return;
                BesoinJoueurEquipe_DAO.PersistBesoinJoueurEquipe(new BesoinJoueurEquipe(id_equipe, 0, 0, 0, 0, 0, 0, LibCONSTANTES.Contrats.TypeBesoinContrat.CONTRAT, 0, 0,
                    (byte)Enumerations.PhaseBesoinEquipe.ANALYSE, 0));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Au chargement d'une partie, remet en mémoire les équipes qui attendent une analyse
        /// </summary>
        public static void ChargementDesBesoinsEquipeJoueur()
        {
            Contrats_Memoire.InitAllList();
            foreach (int id_equipe in BesoinJoueurEquipe_DAO.RechercherToutesLesEquipesEnBesoinDAnalyse())
                Contrats_Memoire.AjouterAnalyseFuture(id_equipe);
        }

        public static void ViderTable()
        {
            BesoinJoueurEquipe_DAO.ViderTable();
        }

        /// <summary>
        /// Les postes où l'équipe manque de joueurs : pour chaque poste (1 meneur à 5 pivot), le nombre
        /// de joueurs qui y sont à l'aise (aptitude d'au moins 80) manquant pour en avoir deux
        /// </summary>
        private static Dictionary<byte, int> RechercherLesManquesParPoste(List<Joueur> effectif)
        {
            Dictionary<byte, int> manques = new Dictionary<byte, int>();
            for (byte poste = 1; poste <= 5; poste++)
            {
                int nb = effectif.Count(u => u.Aptitudes.GetAptitude(poste) >= 80);
                if (nb < JOUEURS_PAR_POSTE)
                    manques[poste] = JOUEURS_PAR_POSTE - nb;
            }
            return manques;
        }

        /// <summary>
        /// Analyse l'effectif d'une équipe professionnelle et en tire ses besoins : un joueur par
        /// place manquante à un poste (titulaire s'il n'y a personne à ce poste, renfort sinon), et
        /// des joueurs de tout terrain tant que l'effectif n'est pas complet. Hors période de
        /// recrutement, seule une analyse forcée se fait. Le salaire prévu est la moyenne des salaires
        /// de l'équipe, sa moyenne celle de l'effectif.
        /// </summary>
        public static void AnalyseBesoinEnJoueur(EquipeClub equipe, PeriodeRecrutement periode, bool forcer_recrutement)
        {
            AnalyserLEffectif(equipe, periode, forcer_recrutement, LibCONSTANTES.Contrats.TypeBesoinContrat.CONTRAT);
        }

        /// <summary>
        /// L'analyse d'une équipe de la ligue MELTANIA : la même, ses besoins seront comblés par des
        /// contrats de la ligue, ou par des échanges quand il ne lui reste plus de place sous le salary cap
        /// </summary>
        public static void AnalyseBesoinEnJoueurMELTANIA(PeriodeRecrutement periode, EquipeClub equipe, bool forcer_recrutement)
        {
            AnalyserLEffectif(equipe, periode, forcer_recrutement, Contrats_SVC.RechercherSommeSalaireParEquipe(equipe.IdEquipe) * 12 >= MELTANIA_CONSTANTES.SALARY_CAP
                ? LibCONSTANTES.Contrats.TypeBesoinContrat.TRADE : LibCONSTANTES.Contrats.TypeBesoinContrat.CONTRAT);
        }

        private static void AnalyserLEffectif(EquipeClub equipe, PeriodeRecrutement periode, bool forcer_recrutement, byte type)
        {
            try
            {
                BesoinJoueurEquipe_DAO.DeleteBesoinEquipe(equipe.IdEquipe, (byte)Enumerations.PhaseBesoinEquipe.ANALYSE);
                if (periode == null && !forcer_recrutement)
                    return;

                List<Joueur> effectif = Joueurs_SVC.RechercherJoueursEquipe(equipe.IdEquipe).Where(u => u != null).ToList();
                int deja_cherches = BesoinJoueurEquipe_DAO.CompterLesBesoinsDUneEquipeNonAnalyse(equipe.IdEquipe);
                int places = TAILLE_EFFECTIF - effectif.Count - deja_cherches;
                if (places <= 0 && !forcer_recrutement)
                    return;

                int somme_salaires = Contrats_SVC.RechercherSommeSalaireParEquipe(equipe.IdEquipe);
                int prix = effectif.Count > 0 && somme_salaires > 0 ? somme_salaires * 12 / effectif.Count : 12000;
                double moyenne = effectif.Count > 0 ? effectif.Average(u => u.EtatCivil.Moyenne) : 0;

                List<BesoinJoueurEquipe> besoins = new List<BesoinJoueurEquipe>();
                foreach (KeyValuePair<byte, int> manque in RechercherLesManquesParPoste(effectif))
                {
                    bool aucun = manque.Value == JOUEURS_PAR_POSTE;
                    for (int i = 0; i < manque.Value && besoins.Count < Math.Max(places, 1); i++)
                    {
                        besoins.Add(new BesoinJoueurEquipe(equipe.IdEquipe, manque.Key,
                            aucun && i == 0 ? EnumBesoinEquipeStatus.TITULAIRE_INDISPONIBLE : EnumBesoinEquipeStatus.BESOIN_RENFORT,
                            prix, (byte)Enumerations.AgeBesoinEquipe.NULL, moyenne, 0, type, 0, 0, (byte)Enumerations.PhaseBesoinEquipe.RECHERCHE,
                            aucun && i == 0 ? (byte)Enumerations.ImportanceBesoinJoueurEquipe.STARTER : (byte)Enumerations.ImportanceBesoinJoueurEquipe.REMPLACANT));
                    }
                }
                while (besoins.Count < places)
                {
                    besoins.Add(new BesoinJoueurEquipe(equipe.IdEquipe, (byte)Enumerations.PosteBesoinEquipe.TOUT_TERRAIN, EnumBesoinEquipeStatus.BESOIN_RECRUTEMENT,
                        prix, (byte)Enumerations.AgeBesoinEquipe.NULL, moyenne, 0, type, 0, 0, (byte)Enumerations.PhaseBesoinEquipe.RECHERCHE,
                        (byte)Enumerations.ImportanceBesoinJoueurEquipe.REMPLACANT));
                }
                besoins.ForEach(u => BesoinJoueurEquipe_DAO.PersistBesoinJoueurEquipe(u));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Analyse une équipe de jeunes : un besoin d'espoir par place libre de son effectif, à
        /// recruter parmi les jeunes
        /// </summary>
        public static void AnalyseBesoinEnJoueurJeunes(EquipeClub equipe)
        {
            try
            {
                BesoinJoueurEquipe_DAO.DeleteBesoinEquipe(equipe.IdEquipe, (byte)Enumerations.PhaseBesoinEquipe.ANALYSE);
                int places = TAILLE_EFFECTIF - equipe.ListeJoueurs.Count - BesoinJoueurEquipe_DAO.RechercherAllBesoinEquipeEnRechercheJeune(equipe.IdEquipe).Count;
                for (int i = 0; i < places; i++)
                {
                    BesoinJoueurEquipe_DAO.PersistBesoinJoueurEquipe(new BesoinJoueurEquipe(equipe.IdEquipe, (byte)Enumerations.PosteBesoinEquipe.TOUT_TERRAIN,
                        EnumBesoinEquipeStatus.BESOIN_RECRUTEMENT, 0, (byte)Enumerations.AgeBesoinEquipe.JEUNE, 0, 0, LibCONSTANTES.Contrats.TypeBesoinContrat.CONTRAT, 0, 0,
                        (byte)Enumerations.PhaseBesoinEquipe.RECRUTEMENT_JEUNE, (byte)Enumerations.ImportanceBesoinJoueurEquipe.REMPLACANT));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion Analyses

        #region Recherches

        /// <summary>Les pays d'où l'équipe recrute sans compter d'étranger : celui de son championnat et ceux qui le composent</summary>
        private static List<int> RechercherLesPaysDeLEquipe(EquipeClub equipe)
        {
            List<int> pays = new List<int>() { equipe.PaysId };
            pays.AddRange(Geographie.Pays_SVC.RechercherPaysParId(equipe.PaysId).PaysQuiComposent);
            return pays;
        }

        /// <summary>
        /// Les joueurs libres qui répondent au besoin : d'abord au plus près de la moyenne voulue,
        /// puis, si personne, en élargissant la recherche ; pour un besoin d'échange, ceux des autres équipes
        /// </summary>
        private static List<int> RechercherLesCandidats(BesoinJoueurEquipe bje, EquipeClub equipe, bool meltania)
        {
            short annee = Calculs.GetAnneeDebut();
            if (bje.Type == LibCONSTANTES.Contrats.TypeBesoinContrat.TRADE)
                return BesoinJoueurEquipe_DAO.RechercheJoueurBesoinTrade(bje, bje.Prix, equipe.Sexe, annee, false);
            List<int> pays = RechercherLesPaysDeLEquipe(equipe);
            List<int> candidats = meltania ? BesoinJoueurEquipe_DAO.RechercheJoueurBesoinMELTANIA(bje, pays, bje.Prix, equipe.Sexe, annee, false)
                : BesoinJoueurEquipe_DAO.RechercheJoueurBesoin(bje, pays, bje.Prix, equipe.Sexe, annee, false);
            if (candidats.Count == 0)
                candidats = meltania ? BesoinJoueurEquipe_DAO.RechercheJoueurBesoinMELTANIA(bje, pays, bje.Prix, equipe.Sexe, annee, true)
                    : BesoinJoueurEquipe_DAO.RechercheJoueurBesoin(bje, pays, bje.Prix, equipe.Sexe, annee, true);
            return candidats;
        }

        /// <summary>
        /// Pour chaque besoin en recherche d'une équipe professionnelle, propose un contrat au premier
        /// joueur libre qui y répond et à qui la période de recrutement permet d'en envoyer un
        /// </summary>
        public static void RechercheJoueurParEquipePro(EquipeClub equipe, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyen niveau)
        {
            try
            {
                foreach (BesoinJoueurEquipe bje in BesoinJoueurEquipe_DAO.RechercherAllBesoinEquipeEnRecherche(equipe.IdEquipe))
                {
                    foreach (int id_joueur in RechercherLesCandidats(bje, equipe, false))
                    {
                        Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
                        if (joueur == null || !PeriodesRecrutement_SVC.EstCeQueJePeuxEnvoyerUnContratACeJoueur(joueur, periode, equipe))
                            continue;
                        if (GestionContrats.Send_Contrat(bje, equipe, id_joueur, periode, competition, niveau))
                        {
                            MettreLeBesoinEnAttente(bje, id_joueur);
                            break;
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
        /// La même recherche pour une équipe de la ligue MELTANIA, qui propose ses contrats sous les
        /// exceptions au plafond salarial qu'il lui reste cette saison
        /// </summary>
        public static void RechercheJoueurParEquipeMELTANIA(EquipeClub equipe, PeriodeRecrutement periode, Competition competition, CompetitionNiveauMoyenPro niveau)
        {
            try
            {
                int somme_salaires = Contrats_SVC.RechercherSommeSalaireParEquipe(equipe.IdEquipe) * 12;
                foreach (BesoinJoueurEquipe bje in BesoinJoueurEquipe_DAO.RechercherAllBesoinEquipeEnRecherche(equipe.IdEquipe))
                {
                    RecapExceptionsDisponibles exceptions = ContratMELTANIA_SVC.RechercherLesExceptionsDisponibles(equipe, somme_salaires);
                    foreach (int id_joueur in RechercherLesCandidats(bje, equipe, true))
                    {
                        Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
                        if (joueur == null || !PeriodesRecrutement_SVC.EstCeQueJePeuxEnvoyerUnContratACeJoueur(joueur, periode, equipe))
                            continue;
                        if (GestionContrats.Send_Contrat_MELTANIA(bje, equipe, id_joueur, periode, competition, niveau, exceptions, somme_salaires))
                        {
                            MettreLeBesoinEnAttente(bje, id_joueur);
                            somme_salaires = Contrats_SVC.RechercherSommeSalaireParEquipe(equipe.IdEquipe) * 12;
                            break;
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
        /// Une équipe de jeunes approche, pour chacun de ses besoins, le meilleur des espoirs encore
        /// disponibles de son sexe ; l'espoir approché n'est plus disponible pour les suivantes. Les
        /// équipes passent dans l'ordre de leur renommée (rang de 0 à 1) : hors de la première
        /// semaine du mois, la moitié la moins renommée attend.
        /// </summary>
        public static void RechercheJoueurParEquipeJeune(EquipeClub equipe, double rang, List<Joueur> joueurs_disponibles, CompetitionNiveauMoyen niveau, Competition competition, bool premiere_semaine_du_mois)
        {
            try
            {
                if (joueurs_disponibles == null || (!premiere_semaine_du_mois && rang > 0.5))
                    return;
                foreach (BesoinJoueurEquipe bje in BesoinJoueurEquipe_DAO.RechercherAllBesoinEquipeEnRechercheJeune(equipe.IdEquipe))
                {
                    Joueur espoir = joueurs_disponibles.Where(u => u.EtatCivil.Sexe == equipe.Sexe && !Contrats_SVC.isContractSentBetweenPlayerTeam(u.EtatCivil.IdJoueur, equipe.IdEquipe))
                        .OrderByDescending(u => u.EtatCivil.Moyenne).FirstOrDefault();
                    if (espoir == null)
                        break;
                    GestionContrats.ProposerAUnJeuneDeVenirDansLEquipe(espoir, bje.Id, equipe.IdEquipe);
                    MettreLeBesoinEnAttente(bje, espoir.EtatCivil.IdJoueur);
                    joueurs_disponibles.Remove(espoir);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>Le besoin attend maintenant la réponse du joueur à qui un contrat a été proposé</summary>
        private static void MettreLeBesoinEnAttente(BesoinJoueurEquipe bje, int id_joueur)
        {
            if (!bje.Joueurs.Contains(id_joueur))
                bje.Joueurs.Add(id_joueur);
            bje.Phase = (byte)Enumerations.PhaseBesoinEquipe.EN_ATTENTE_REPONSE;
            BesoinJoueurEquipe_DAO.PersistBesoinJoueurEquipe(bje);
        }

        /// <summary>
        /// Les joueurs de l'équipe, à ce poste et d'une valeur proche, qu'elle peut proposer en échange
        /// </summary>
        public static List<int> RechercheTradeJoueurAEchange(int id_equipe, byte poste, int valeur)
        {
            return BesoinJoueurEquipe_DAO.RechercheUnJoueurTradeEquipe(id_equipe, poste, valeur, Calculs.GetAnneeDebut());
        }

        /// <summary>
        /// L'origine du joueur signé pour le besoin : du pays de l'équipe (l'une de ses deux
        /// nationalités) ou étranger (Enumerations.EtrangerBesoinEquipe)
        /// </summary>
        public static byte DonneNationalite(BesoinJoueurEquipe bje, int nationalite, int nationalite_bis)
        {
            EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(bje.Id_equipe);
            if (equipe != null && (equipe.PaysId == nationalite || (nationalite_bis > 0 && equipe.PaysId == nationalite_bis)))
                return (byte)Enumerations.EtrangerBesoinEquipe.FRANCE;
            return (byte)Enumerations.EtrangerBesoinEquipe.ETRANGER;
        }

        /// <summary>Le joueur a choisi son équipe : le besoin qu'il comble est satisfait</summary>
        public static void UpdateApresChoixJoueur(int id_joueur, int id_equipe)
        {
            BesoinJoueurEquipe_DAO.UpdateBesoin_ContratAccepte(id_joueur, id_equipe);
        }

        #endregion Recherches

        #region Pigistes et sélections

        /// <summary>
        /// Un joueur se blesse pour longtemps : si le championnat de son équipe le permet (des
        /// pigistes médicaux, pour une blessure d'au moins la durée minimum), l'équipe cherche un
        /// joueur libre de son poste pour le remplacer et lui propose un contrat de pigiste
        /// </summary>
        public static void RechercherUnPigisteMedical(Joueur joueur_blesse, int duree_blessure)
        {
            try
            {
                EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(joueur_blesse.EtatCivil.IdEquipe);
                if (equipe == null || equipe.ChampionnatId <= 0 || equipe.IdEquipe == Partie_Memoire.Equipe_id)
                    return;
                Competition competition = Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId);
                byte semaines = competition.Regles.DureeMinPigistesMedicauxEnSemaines;
                if (semaines == LibCONSTANTES.Contrats.Contrats_CONSTANTES.TOUT_TYPE_CONTRAT || semaines == 0 || duree_blessure < semaines * 7)
                    return;

                BesoinJoueurEquipe bje = new BesoinJoueurEquipe(equipe.IdEquipe, joueur_blesse.Aptitudes.GetAptitudePrincipale(), EnumBesoinEquipeStatus.RETOUR_BLESSE,
                    Contrats_SVC.RechercherSalaireEnCoursJoueur(joueur_blesse.EtatCivil.IdJoueur) * 12, (byte)Enumerations.AgeBesoinEquipe.NULL, joueur_blesse.EtatCivil.Moyenne, 0,
                    LibCONSTANTES.Contrats.TypeBesoinContrat.CONTRAT, 0, 0, (byte)Enumerations.PhaseBesoinEquipe.RECHERCHE, (byte)Enumerations.ImportanceBesoinJoueurEquipe.REMPLACANT);
                BesoinJoueurEquipe_DAO.PersistBesoinJoueurEquipe(bje);
                foreach (int id_joueur in RechercherLesCandidats(bje, equipe, false))
                {
                    if (GestionContrats.Send_Contrat_Pigiste(bje, equipe, joueur_blesse, id_joueur))
                    {
                        MettreLeBesoinEnAttente(bje, id_joueur);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Chaque sélection nationale active sans coach en cherche un : un coach de son pays d'une
        /// renommée à la mesure de celle de la sélection
        /// </summary>
        public static void RechercherLesCoachsDesSelectionsNationales()
        {
            try
            {
                foreach (byte sexe in new byte[] { 0, 1 })
                {
                    foreach (EquipeNationale equipe in EquipesNationales_SVC.RechercherToutesLesEquipesNationales(sexe, true))
                    {
                        if (Coach_DAO.RechercherCoachIdEquipe(equipe.IdEquipe) > 0)
                            continue;
                        GestionContrats.recruterCoach(equipe, equipe.Renomee * 0.8f, 0);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        #endregion Pigistes et sélections
    }
}
