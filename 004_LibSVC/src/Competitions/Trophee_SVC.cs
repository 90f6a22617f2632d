/*
 * Service layer for trophies, where the lookups forward straight to Trophée_DAO, some as static
 * calls and some through a new DAO instance. AjouterUnNouveauTrophe stores a trophy, and when it
 * goes to the team in Partie_Memoire.Equipe_id it also adds achievements. These cover the trophy
 * itself, a streak of consecutive first places in the same competition, and a double when the same
 * team also won a type 50 competition that season. With at least six standings it also posts the
 * trophy online.
 */
using LibDAO.Competitions;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace LibSVC.Competitions
{
    public class Trophee_SVC
    {
        public static Tuple<int, int> RechercherLEquipeLaPlusTitreeDeLaCompetition(int id_competition)
        {
            return Trophée_DAO.RechercherLEquipeLaPlusTitreeDeLaCompetition(id_competition);
        }

        public static List<Trophee> RechercherLesTropheesDuCoachParAnnee(int id_coach, int saison_debut)
        {
            return Trophée_DAO.RechercherLesTropheesDuCoachParAnnee(id_coach, saison_debut);
        }

        public static List<Trophee> RechercherTropheesParSaisonDesc(int id_equipe)
        {
            return Trophée_DAO.RechercherTropheesParSaisonDesc(id_equipe);
        }

        public static List<Trophee> RechercherTropheesParSaisonDesc(int id_equipe, int annee_min)
        {
            return Trophée_DAO.RechercherTropheesParSaisonDesc(id_equipe, annee_min);
        }

        public static Trophee RechercherTropheeFromChampionnatAndAnnee(int id_championnat, int position, int saison_debut)
        {
            return new Trophée_DAO().RechercherTropheeFromChampionnatAndAnnee(id_championnat, position, saison_debut);
        }

        public static List<Trophee> RechercherTropheesParCoach(int id_coach)
        {
            return new Trophée_DAO().RechercherTropheesParCoach(id_coach);
        }

        public static List<Trophee> RechercherTropheesParCoach(int id_coach, short annee_debut)
        {
            return new Trophée_DAO().RechercherTropheesParCoach(id_coach, annee_debut);
        }

        public static void AjouterUnNouveauTrophe(int id_equipe, int id_championnat, int position, int pays_id, int saison_debut, int saison_fin, int id_coach, List<int> classements)
        {
            // Convert.ToByte and Convert.ToInt16 throw OverflowException for a position or season
            // out of range, before anything is stored.
            new Trophée_DAO().AjouterUnNouveauTrophe(id_equipe, id_championnat, Convert.ToByte(position), pays_id, Convert.ToInt16(saison_debut), Convert.ToInt16(saison_fin), id_coach);

            if (id_equipe == Partie_Memoire.Equipe_id && id_equipe > 0)
            {
                Achievements.Achievements_SVC.AjouterAchievmentNouveauTrophe(id_championnat, position, pays_id, Equipes.Equipes_SVC.RechercherSexeEquipe(id_equipe));
                if (id_championnat > 0)
                {
                    // The trophy is posted online only when classements holds at least six
                    // entries.
                    if (classements.Count >= 6)
                        Online.OnlineStandings_SVC.AjouterUnTrophee(new LibMETIER.Competitions.Trophee(id_equipe, pays_id, id_championnat, (short)saison_debut, (short)saison_fin, (byte)position, id_coach));

                    // Counts consecutive first places in this competition, going back one season
                    // at a time and counting the current trophy as 1. The count stops at the first
                    // season not finished first, or at the season the game started. E.g.
                    // saison_debut 10, start season 7, first in seasons 9 and 8 but not 7:
                    // nbRepeate ends at 3.
                    bool repeat = true;
                    int idxAnnee = saison_debut;
                    int anneeDebArbi = LibSVC.Partie.NouvellePartie_SVC.RechercherDateDebutPartie();
                    int nbRepeate = 1;
                    while (repeat && idxAnnee > anneeDebArbi)
                    {
                        idxAnnee--;
                        if (LibSVC.Classements.Classements_SVC.RechercherClassementFinalDepuisEquipeId(id_equipe, id_championnat, (short)idxAnnee) == 1)
                            nbRepeate++;
                        else
                            repeat = false;
                    }

                    // A single title gives no streak achievement, so GetAchievementRepeat always
                    // receives a streak of 2 or more.
                    if (nbRepeate > 1)
                        LibSVC.Achievements.Achievements_SVC.AjouterAchievment(LibCONSTANTES.Achievements.Achievements_CONSTANTES.GetAchievementRepeat(nbRepeate));

                    // Looks up the trophies of Partie_Memoire.Coach_id, not id_coach, for
                    // saison_debut, and awards the double when one of them is for this team in a
                    // competition whose TypeCompetition is 50. Each candidate trophy costs one
                    // competition lookup.
                    if (RechercherLesTropheesDuCoachParAnnee(Partie_Memoire.Coach_id, saison_debut).Where(u => u.IdCompetition > 0 && u.IdEquipe == id_equipe && Competitions_SVC.RechercherCompetitionParId(u.IdCompetition).TypeCompetition == 50).FirstOrDefault() != null)
                        LibSVC.Achievements.Achievements_SVC.AjouterAchievment("DOUBLE_COUPE_CHAMPIONNAT");
                }
            }
        }
    }
}
