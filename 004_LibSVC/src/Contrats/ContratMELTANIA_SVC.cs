using System;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.Competitions.Clubs;
using LibCONSTANTES.Contrats;
using LibDAO.Contrats;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Clubs.Draft;
using LibMETIER.Competitions.MELTANIA;
using LibMETIER.Contrats;
using LibMETIER.Contrats.ContratsMELTANIA;
using LibMETIER.Contrats.ExceptionMELTANIA;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Contrats
{
    /// <summary>
    /// Les règles salariales de la ligue MELTANIA : les salaires minimum et maximum d'un joueur, le
    /// choix de l'exception au plafond sous laquelle un contrat se signe, la taxe de luxe
    /// </summary>
    public class ContratMELTANIA_SVC
    {
        private const string nomClasse = "ContratMELTANIA_SVC";

        /// <summary>Le taux de la taxe de luxe : 1,5 par unité au-delà du seuil</summary>
        private const double TAUX_LUXURY_TAXE = 1.5;

        /// <summary>Le contrat n'est plus possible : il dépasse le plafond sans exception</summary>
        public const byte EXCEPTION_AU_DELA_DU_PLAFOND = 5;
        /// <summary>Le contrat n'est plus possible : l'équipe a déjà utilisé cette exception cette saison</summary>
        public const byte EXCEPTION_DEJA_UTILISEE = 6;

        #region Salaires

        /// <summary>
        /// Le salaire annuel minimum d'un joueur selon ses années dans la ligue : 1 % du plafond, plus
        /// un dixième de cela par année, jusqu'à dix ans
        /// </summary>
        public static int RechercherSalaireMinimum(byte annees_effectuees)
        {
            int annees = Math.Min((int)annees_effectuees, 10);
            return Convert.ToInt32(MELTANIA_CONSTANTES.SALARY_CAP * 0.01 * (1 + annees / 10.0));
        }

        /// <summary>
        /// Le salaire annuel maximum d'un joueur : 25 % du plafond jusqu'à six ans dans la ligue, 30 %
        /// de sept à neuf ans, 35 % au-delà ; toujours au moins 105 % du salaire de son dernier contrat
        /// </summary>
        public static int RechercherSalaireMaximum(byte annees_effectuees, ContratJoueur contrat_precedent)
        {
            double part = annees_effectuees >= 10 ? 0.35 : annees_effectuees >= 7 ? 0.30 : 0.25;
            int maximum = Convert.ToInt32(MELTANIA_CONSTANTES.SALARY_CAP * part);
            if (contrat_precedent != null)
                maximum = Math.Max(maximum, Convert.ToInt32(contrat_precedent.SalaireAnnuel * 1.05));
            return maximum;
        }

        /// <summary>La masse salariale annuelle d'une équipe (ses contrats en cours)</summary>
        private static int RechercherLaMasseSalarialeAnnuelle(int id_equipe)
        {
            return Contrats_SVC.RechercherSommeSalaireParEquipe(id_equipe) * 12;
        }

        /// <summary>La taxe de luxe qu'une masse salariale annuelle fait payer (0 sous le seuil)</summary>
        public static int LuxuryTaxeAPayer(int masse_salariale_annuelle)
        {
            int depassement = masse_salariale_annuelle - MELTANIA_CONSTANTES.LUXURY_TAX;
            return depassement > 0 ? Convert.ToInt32(depassement * TAUX_LUXURY_TAXE) : 0;
        }

        /// <summary>De combien une masse salariale mensuelle, sur un an, dépasse le seuil de la taxe de luxe (0 sous le seuil)</summary>
        public static int DeCombienOnDepasseLaLuxuryTaxe(int masse_salariale_mensuelle)
        {
            int depassement = masse_salariale_mensuelle * 12 - MELTANIA_CONSTANTES.LUXURY_TAX;
            return depassement > 0 ? depassement : 0;
        }

        #endregion Salaires

        #region Exceptions

        /// <summary>
        /// Le nombre d'années qu'un joueur a passées de suite dans l'équipe de son dernier contrat,
        /// contrats enchaînés compris
        /// </summary>
        private static int RechercherLesAnneesDansLEquipe(ContratJoueur contrat)
        {
            int mois = contrat.Duree;
            List<ContratJoueur> anciens = Contrats_SVC.RechercherToutesLesAnciensContratsJoueur(contrat.Id_joueur);
            foreach (ContratJoueur ancien in anciens.Where(u => u.Id != contrat.Id))
            {
                if (ancien.Id_equipe != contrat.Id_equipe)
                    break;
                mois += ancien.Duree;
            }
            return mois / 12;
        }

        /// <summary>
        /// L'exception sous laquelle l'équipe prolonge son joueur : Bird après trois ans dans l'équipe,
        /// Early Bird après deux, Non-Bird avant
        /// </summary>
        public static byte ChoixExceptionPourRenouvellement(ContratJoueur ancien_contrat)
        {
            int annees = RechercherLesAnneesDansLEquipe(ancien_contrat);
            if (annees >= 3)
                return TypeException.BIRD;
            if (annees >= 2)
                return TypeException.EARLY_BIRD;
            return TypeException.NON_BIRD;
        }

        /// <summary>
        /// L'exception de prolongation du joueur (ChoixExceptionPourRenouvellement), avec ses bornes
        /// pour ce joueur : son salaire actuel et les minimum et maximum de ses années dans la ligue
        /// </summary>
        public static ExceptionMELTANIA RechercheExceptionByConstante(int salaire_annuel, ContratJoueur ancien_contrat)
        {
            Joueur joueur = Joueurs.Joueurs_SVC.RechercherJoueurParId(ancien_contrat.Id_joueur);
            byte annees = joueur == null ? (byte)0 : joueur.RechercherLeCursusDuJoueurDansLaCompetition(Competition.Championnat_MELTANIA_ID, true).AnneesEffectuees;
            int minimum = RechercherSalaireMinimum(annees);
            int maximum = RechercherSalaireMaximum(annees, ancien_contrat);
            switch (ChoixExceptionPourRenouvellement(ancien_contrat))
            {
                case TypeException.BIRD:
                    return new Bird_Exception(ancien_contrat.SalaireAnnuel, minimum, maximum, ancien_contrat.TypeContrat);
                case TypeException.EARLY_BIRD:
                    return new Early_Exception(ancien_contrat.SalaireAnnuel, minimum);
                default:
                    return new NonBird_Exception(ancien_contrat.SalaireAnnuel, minimum, maximum);
            }
        }

        /// <summary>
        /// Les exceptions que l'équipe peut encore utiliser cette saison et la place qui lui reste sous
        /// le plafond : une exception Mid-Level, Mini Mid-Level ou Room signée (ou proposée) depuis le
        /// début du recrutement de l'été ne peut plus servir
        /// </summary>
        public static RecapExceptionsDisponibles RechercherLesExceptionsDisponibles(EquipeClub equipe, int masse_salariale_annuelle)
        {
            DateTime debut_saison = new DateTime(Calculs.GetAnneeDebut(), Contrats_CONSTANTES.DateDebutRecrutementEstival.Month, Contrats_CONSTANTES.DateDebutRecrutementEstival.Day);
            List<byte> utilisees = Contrats_SVC.RechercherContratsEquipeEffectifsEtDejaSignes(equipe.IdEquipe)
                .Concat(Contrats_SVC.rechercherContratsPendingsEquipe(equipe.IdEquipe))
                .Where(u => u.DateEmissionContrat >= debut_saison).Select(u => u.TypeException).ToList();
            return new RecapExceptionsDisponibles(MELTANIA_CONSTANTES.SALARY_CAP - masse_salariale_annuelle,
                !utilisees.Contains(TypeException.MID_LEVEL), !utilisees.Contains(TypeException.MINI_MID_LEVEL), !utilisees.Contains(TypeException.ROOM_EXCEPTION));
        }

        /// <summary>
        /// L'exception sous laquelle l'équipe propose ce salaire au joueur : sans exception si le
        /// salaire tient sous le plafond ; au-delà, l'exception Bird ou voisine pour un joueur de
        /// l'équipe, sinon la première exception encore disponible dont le maximum permet le salaire
        /// (Mid-Level, Mini Mid-Level, Room), et en dernier lieu le salaire minimum
        /// </summary>
        public static ExceptionMELTANIA ChoisirExceptionPourContrat(Joueur joueur, BesoinJoueurEquipe bje, ContratJoueur ancien, EquipeClub equipe, byte type_contrat,
            CompetitionNiveauMoyen niveau, RecapExceptionsDisponibles exceptions_disponibles, int salaire_min, int salaire_max, int salaire_annuel, int somme_salaires)
        {
            ExceptionMELTANIA exception = null;
            try
            {
                int salaire_actuel = ancien == null ? 0 : ancien.SalaireAnnuel;
                if (somme_salaires + salaire_annuel <= MELTANIA_CONSTANTES.SALARY_CAP)
                    return new Null_Exception(salaire_actuel, salaire_min, salaire_max, type_contrat);

                if (ancien is ContratJoueurMELTANIA && ancien.Id_equipe == equipe.IdEquipe)
                    return RechercheExceptionByConstante(salaire_annuel, ancien);

                List<ExceptionMELTANIA> possibles = new List<ExceptionMELTANIA>();
                if (exceptions_disponibles == null || exceptions_disponibles.MidLevelDisponible)
                    possibles.Add(new Mid_Level_Exception());
                if (exceptions_disponibles == null || exceptions_disponibles.MiniMidLevelDisponible)
                    possibles.Add(new Mini_Level_Exception());
                if (exceptions_disponibles != null && exceptions_disponibles.RoomDisponible && exceptions_disponibles.CapSpace < 0
                    && somme_salaires - MELTANIA_CONSTANTES.SALARY_CAP < MELTANIA_CONSTANTES.SALARY_CAP * 0.05)
                    possibles.Add(new Room_Exception());

                exception = possibles.Where(u => u.Salaire_max >= salaire_min && u.Salaire_max >= salaire_annuel).FirstOrDefault()
                    ?? possibles.Where(u => u.Salaire_max >= salaire_min).OrderByDescending(u => u.Salaire_max).FirstOrDefault();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return exception ?? new Minimum_Exception(salaire_min);
        }

        /// <summary>
        /// Regarde si le contrat que l'équipe a proposé peut encore se signer sous son exception : 0 si
        /// oui, EXCEPTION_AU_DELA_DU_PLAFOND si, sans exception, il ne tient plus sous le plafond,
        /// EXCEPTION_DEJA_UTILISEE si l'équipe a déjà signé quelqu'un sous cette exception qui ne sert
        /// qu'une fois par saison. Un contrat hors de la ligue (exception 0) est toujours possible.
        /// </summary>
        public static byte EstCeQueCetteExceptionEstToujoursDisponible(byte type_exception, int salaire_annuel, EquipeClub equipe)
        {
            try
            {
                if (type_exception == 0 || equipe == null)
                    return 0;

                if (type_exception == TypeException.PERSONNE)
                    return RechercherLaMasseSalarialeAnnuelle(equipe.IdEquipe) + salaire_annuel > MELTANIA_CONSTANTES.SALARY_CAP ? EXCEPTION_AU_DELA_DU_PLAFOND : (byte)0;

                if (type_exception == TypeException.MID_LEVEL || type_exception == TypeException.MINI_MID_LEVEL || type_exception == TypeException.ROOM_EXCEPTION)
                {
                    DateTime debut_saison = new DateTime(Calculs.GetAnneeDebut(), Contrats_CONSTANTES.DateDebutRecrutementEstival.Month, Contrats_CONSTANTES.DateDebutRecrutementEstival.Day);
                    if (Contrats_SVC.RechercherContratsEquipeEffectifsEtDejaSignes(equipe.IdEquipe).Any(u => u.TypeException == type_exception && u.DateEmissionContrat >= debut_saison))
                        return EXCEPTION_DEJA_UTILISEE;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return 0;
        }

        #endregion Exceptions

        #region Joueurs désignés

        /// <summary>Vrai si l'équipe n'a aucun joueur désigné sous contrat : elle peut en promouvoir un</summary>
        public static bool PossibilitePromouvoirDesignedPlayer(int id_equipe)
        {
            return !Contrats_SVC.RechercherContratsEquipeEffectifsEtDejaSignes(id_equipe).Any(u => u is Contrat_Designated_Player || u is Contrat_RoseRule);
        }

        /// <summary>
        /// Vrai si le joueur peut prolonger selon la règle Rose : il a déjà reçu une récompense
        /// individuelle
        /// </summary>
        public static bool EligibleALaRoseRule(int id_joueur)
        {
            return LibDAO.Recompenses.Recompense_Indiv_DAO.EstCeQueLeJoueurADejaEuUneRecompenseIndividuelle(id_joueur);
        }

        #endregion Joueurs désignés

        #region Offres

        /// <summary>
        /// La meilleure offre raisonnable que l'équipe peut faire au joueur, comme { type de contrat,
        /// salaire annuel } : le salaire que le joueur vaut, dans ses bornes de salaire, que l'équipe
        /// paie sous le plafond, sous l'exception Bird si c'est son équipe, sinon sous la
        /// Mid-Level ou au minimum ; null en cas d'erreur
        /// </summary>
        public static int[] RechercherLaMeilleureOffreRaisonablePossiblePourCeJoueur(Joueur joueur, EquipeClub equipe, CompetitionNiveauMoyenPro niveau, List<ContratJoueur> anciens_contrats, ContratJoueur contrat_en_cours)
        {
            try
            {
                byte annees = joueur.RechercherLeCursusDuJoueurDansLaCompetition(Competition.Championnat_MELTANIA_ID, true).AnneesEffectuees;
                ContratJoueur precedent = contrat_en_cours ?? (anciens_contrats == null ? null : anciens_contrats.FirstOrDefault());
                int minimum = RechercherSalaireMinimum(annees);
                int maximum = RechercherSalaireMaximum(annees, precedent);
                int voulu = Math.Min(maximum, Math.Max(minimum, Convert.ToInt32(joueur.Aptitudes.SalaireAnnuelEstime)));
                byte type_contrat = precedent == null ? TypeContrat.MELTANIA_NORMAL_NOUVEAU_JOUEUR : TypeContrat.MELTANIA_NORMAL_ANCIEN_JOUEUR;

                if (precedent != null && precedent.Id_equipe == equipe.IdEquipe)
                    return new int[] { type_contrat, voulu };

                int cap_space = MELTANIA_CONSTANTES.SALARY_CAP - RechercherLaMasseSalarialeAnnuelle(equipe.IdEquipe);
                if (cap_space >= minimum)
                    return new int[] { type_contrat, Math.Min(voulu, cap_space) };

                return new int[] { type_contrat, Math.Max(minimum, Math.Min(voulu, new Mid_Level_Exception().Salaire_max)) };
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return null;
        }

        #endregion Offres

        #region Trades

        /// <summary>L'échange de cet id, ses joueurs retrouvés (null s'il n'existe pas)</summary>
        public static Trade_MELTANIA rechercherTradeParId(int id_trade)
        {
            Trade_MELTANIA trade = Trade_MELTANIA_DAO.RechercherTradeParId(id_trade);
            if (trade != null)
            {
                foreach (ElementTrade_MELTANIA element in trade.ListeJoueurs.Where(u => u.Idj > 0))
                    element.Joueur = Joueurs.Joueurs_SVC.RechercherJoueurParId(element.Idj);
            }
            return trade;
        }

        /// <summary>Enregistre un nouvel échange</summary>
        public static void PersisterUnTrade(Trade_MELTANIA trade)
        {
            Trade_MELTANIA_DAO.AjouterTrade(trade);
        }

        /// <summary>
        /// L'échange respecte les règles du salary cap : chaque équipe donne quelque chose, chaque
        /// joueur est encore sous contrat dans l'équipe qui le donne, et une équipe qui finirait
        /// au-dessus du salary cap ne reçoit pas plus de 125 % des salaires qu'elle donne, plus 100 000
        /// </summary>
        public static bool isTradeValide(Trade_MELTANIA trade)
        {
            try
            {
                Dictionary<int, int> salaires_donnes = new Dictionary<int, int>();
                Dictionary<int, int> salaires_recus = new Dictionary<int, int>();
                foreach (int idt in new[] { trade.Idt1, trade.Idt2, trade.Idt3 }.Where(u => u > 0))
                {
                    if (!trade.ListeJoueurs.Any(u => u.IdtEmet == idt))
                        return false;
                    salaires_donnes[idt] = 0;
                    salaires_recus[idt] = 0;
                }

                foreach (ElementTrade_MELTANIA element in trade.ListeJoueurs.Where(u => u.Idj > 0))
                {
                    ContratJoueur contrat = Contrats_SVC.RechercherContratJoueurEnCours(element.Idj);
                    if (contrat == null || contrat.Id_equipe != element.IdtEmet || !salaires_donnes.ContainsKey(element.IdtEmet) || !salaires_recus.ContainsKey(element.IdtRecep))
                        return false;
                    salaires_donnes[element.IdtEmet] += contrat.SalaireAnnuel;
                    salaires_recus[element.IdtRecep] += contrat.SalaireAnnuel;
                }

                foreach (int idt in salaires_donnes.Keys)
                {
                    int masse_apres = RechercherLaMasseSalarialeAnnuelle(idt) - salaires_donnes[idt] + salaires_recus[idt];
                    int maximum_recu = salaires_donnes[idt] * Contrats_CONSTANTES.TRADE_POURCENTAGE_SALAIRES_RECUS / 100 + Contrats_CONSTANTES.TRADE_MARGE_SALAIRES_RECUS;
                    if (masse_apres > MELTANIA_CONSTANTES.SALARY_CAP && salaires_recus[idt] > maximum_recu)
                        return false;
                }
                return true;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return false;
        }

        /// <summary>
        /// L'équipe à qui l'échange est proposé le signe ou le refuse : elle le signe s'il est
        /// toujours possible et qu'elle y gagne (la moyenne des joueurs qu'elle reçoit contre celle
        /// des joueurs qu'elle donne, les choix de draft comptant TRADE_VALEUR_CHOIX_DRAFT divisé par
        /// leur tour). L'équipe de l'utilisateur ne cède pas ses joueurs sans lui : elle refuse.
        /// Signé, les joueurs changent d'équipe avec leur contrat, les choix de draft de propriétaire,
        /// et le besoin de l'équipe qui proposait est comblé.
        /// </summary>
        public static void ChoisirTrade(Trade_MELTANIA trade)
        {
            try
            {
                if (trade == null || trade.Etat != EnumTrade_MELTANIA.ATTENTE_SIGNATURE)
                    return;

                bool accepte = trade.Idt2 != Partie_Memoire.Equipe_id && isTradeValide(trade) && LesChoixDeDraftSontToujoursLa(trade)
                    && RechercherLeGainDUneEquipe(trade, trade.Idt2) >= 0;

                trade.Etat = accepte ? EnumTrade_MELTANIA.ACCEPTE : EnumTrade_MELTANIA.REFUSE;
                Trade_MELTANIA_DAO.ModifierEtatTrade(trade);

                if (accepte)
                {
                    foreach (ElementTrade_MELTANIA element in trade.ListeJoueurs)
                    {
                        if (element.Idj > 0)
                        {
                            EchangerLeJoueur(element.Idj, element.IdtEmet, element.IdtRecep);
                        }
                        else
                        {
                            DraftPick pick = LibDAO.Competitions.Clubs.Drafts_DAO.rechercherDraftPickById(element.IdDraft);
                            pick.idt = element.IdtRecep;
                            LibDAO.Competitions.Clubs.Drafts_DAO.ModifierDraftPick(pick);
                        }
                    }
                    Messageries.Messagerie_SVC.EnvoyerMessageTradeAccepte(trade);
                }
                BesoinJoueurEquipe_DAO.UpdateBesoinEquipeTrade(trade, accepte);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Ce que l'équipe gagne à l'échange, en points de moyenne : la moyenne des joueurs qu'elle
        /// reçoit moins celle des joueurs qu'elle donne, plus les choix de draft qu'elle reçoit, moins
        /// ceux qu'elle donne
        /// </summary>
        private static double RechercherLeGainDUneEquipe(Trade_MELTANIA trade, int idt)
        {
            List<ElementTrade_MELTANIA> recus = trade.ListeJoueurs.Where(u => u.IdtRecep == idt).ToList();
            List<ElementTrade_MELTANIA> donnes = trade.ListeJoueurs.Where(u => u.IdtEmet == idt).ToList();
            return MoyenneDesJoueurs(recus) - MoyenneDesJoueurs(donnes) + ValeurDesChoix(recus) - ValeurDesChoix(donnes);
        }

        private static double MoyenneDesJoueurs(List<ElementTrade_MELTANIA> elements)
        {
            List<double> moyennes = elements.Where(u => u.Idj > 0).Select(u => Joueurs.Joueurs_SVC.RechercherJoueurEtatCivil(u.Idj).Moyenne).ToList();
            return moyennes.Count == 0 ? 0 : moyennes.Average();
        }

        private static double ValeurDesChoix(List<ElementTrade_MELTANIA> elements)
        {
            double valeur = 0;
            foreach (ElementTrade_MELTANIA element in elements.Where(u => u.IdDraft > 0))
            {
                DraftPick pick = LibDAO.Competitions.Clubs.Drafts_DAO.rechercherDraftPickById(element.IdDraft);
                valeur += Contrats_CONSTANTES.TRADE_VALEUR_CHOIX_DRAFT / Math.Max(1, pick == null ? 1 : pick.tour);
            }
            return valeur;
        }

        /// <summary>Chaque choix de draft de l'échange appartient encore à l'équipe qui le donne</summary>
        private static bool LesChoixDeDraftSontToujoursLa(Trade_MELTANIA trade)
        {
            foreach (ElementTrade_MELTANIA element in trade.ListeJoueurs.Where(u => u.IdDraft > 0))
            {
                DraftPick pick = LibDAO.Competitions.Clubs.Drafts_DAO.rechercherDraftPickById(element.IdDraft);
                if (pick == null || pick.idt != element.IdtEmet || pick.joueur_choisi > 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Le joueur passe de l'équipe idt_emet à l'équipe idt_recep avec son contrat : l'ancien est
        /// résilié aujourd'hui, le même reprend dans la nouvelle équipe jusqu'à la même fin
        /// </summary>
        private static void EchangerLeJoueur(int idj, int idt_emet, int idt_recep)
        {
            Joueur joueur = Joueurs.Joueurs_SVC.RechercherJoueurParId(idj);
            EquipeClub ancienne_equipe = Equipes.EquipesClubs_SVC.RechercherEquipeParId(idt_emet);
            EquipeClub nouvelle_equipe = Equipes.EquipesClubs_SVC.RechercherEquipeParId(idt_recep);
            ContratJoueur nouveau_contrat = Contrats_SVC.RechercherContratJoueurEnCours(idj).TransfererDansLEquipe(idt_recep, Partie_Memoire.DateActuelle);

            Joueurs.EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiQuitteSonEquipe(joueur, ancienne_equipe);
            Contrats_SVC.LibererJoueur(joueur, false);

            EquipesClubs_Memoire.ListeEquipe[0].ListeJoueurs.Remove(idj);
            Equipes.EquipesClubs_SVC.AssignerUnNumeroAuJoueur(nouvelle_equipe, joueur);
            Joueurs.Joueurs_SVC.UpdateTeamId(joueur, idt_recep);
            Joueurs.Joueurs_SVC.AjouterJoueurDansEquipe(idt_recep, joueur);

            nouveau_contrat.Accepte = (byte)Acceptation.ACCEPTE;
            Contrats_SVC.PersistContratJoueur(nouveau_contrat);
            joueur.ContratDuJoueur.Salaire = nouveau_contrat.Salaire;

            Joueurs.EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe(joueur, nouvelle_equipe);
            Joueurs.AfficherNotes_SVC.UpdateSignature(joueur);
        }

        #endregion Trades
    }
}
