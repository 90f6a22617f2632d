using LibDAO.Competitions.Clubs;
using LibDAO.Contrats;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;
using LibSVC.Equipes.Clubs;
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace LibSVC.Competitions.Clubs
{
	/// <summary>
	/// Average competition levels are cached per competition id together with the game date they
	/// were computed on.
	/// </summary>
	public class CompetitionNiveauMoyen_SVC
	{
    // Dictionnaire permettant de sauvegarder les competitions et le temps qu'elles ont été générées une première fois afin qu'elle ne le soit pas à chaque fois.
    public static Dictionary<int, Tuple<CompetitionNiveauMoyen, DateTime>> NiveauxMoyenCompetition = new Dictionary<int, Tuple<CompetitionNiveauMoyen, DateTime>>();
		
    // Recherche les salaires et prix moyens d'une compétition passée en paramètre
		public static CompetitionNiveauMoyen RechercherCompetitionNiveauMoyen(Competition competition)
		{
			CompetitionNiveauMoyen niveauMoy = null;
			// Only the cached value is read and the date is never checked, so a cached level stays
			// until the dictionary is cleared. A cached null is recomputed and replaced.
			if (NiveauxMoyenCompetition.ContainsKey(competition.Id))
			{
				niveauMoy = NiveauxMoyenCompetition[competition.Id].Item1;
			}

			if (niveauMoy == null)
			{
				// Only senior (0) and youth (1) categories get a level; any other category caches
				// null.
				switch (competition.CategorieAgeCalendrier)
				{
					case 0:
						niveauMoy = RechercherCompetitionProNiveauMoyen(competition.Reputation,competition.Sexe);
						break;
					case 1:
						niveauMoy = RechercherCompetitionEspoirNiveauMoyen(competition.Reputation, competition.Sexe, competition.Regles.AgeMinEspoirs);
						break;
				}
				NiveauxMoyenCompetition[competition.Id] = new Tuple<CompetitionNiveauMoyen, DateTime>(niveauMoy,Partie_Memoire.DateActuelle);
			}

			return niveauMoy;
		}

    // Recherche niveau moyen d'une compétitions pro
    public static CompetitionNiveauMoyenPro RechercherCompetitionProNiveauMoyen(int reputation,byte sexe)
		{
			return CompetitionNiveauMoyen_DAO.RechercheCompetitionProNiveauMoyenByReputation(reputation, sexe);
		}

    // Recherche niveau moyen pour une compétition Espoir
    public static CompetitionNiveauMoyenEspoir RechercherCompetitionEspoirNiveauMoyen(int reputation, byte sexe,byte age)
		{
			return CompetitionNiveauMoyen_DAO.RechercherCompetitionEspoirPrixMoyen(reputation, sexe,age);
		}

    
		public static CompetitionNiveauMoyenPro RechercherCompetitionProNiveauMoyenDeLEquipePourRecrutement(EquipeClub equipe, CompetitionClub champ, CompetitionNiveauMoyenPro niveauCompetition = null)
		{
			int repmax = LibCONSTANTES.Contrats.Contrats_CONSTANTES.RechercherReputationRecrutementFromBudget(Budgets_SVC.RechercherBudgetParEquipe(equipe.IdEquipe).Budget_init);

			// When the league outranks what the budget allows, a supplied level is returned as is;
			// otherwise the league reputation becomes the target. With a null champ, the team's own
			// sex picks the level below.
			if (champ != null && champ.Reputation > repmax)
			{
				if (niveauCompetition != null)
				{
					return niveauCompetition;
				}
				else
				{
					repmax = champ.Reputation;
				}
			}

			return RechercherCompetitionProNiveauMoyen(repmax, champ != null ? champ.Sexe : equipe.Sexe);
		}

		// Generation des salaires annuels moyens par tranche de reputation et par sexe
		public static void GenererLesSalairesAnnuels()
		{
			// Position codes sent to the salary query for each band; starters and stars share one
			// set, and substitutes and weak players share another.
			List<byte> listeposttitu = new List<byte>() { (byte)3, (byte)2, (byte)35, (byte)36 };
			List<byte> listeposstar = new List<byte>() { (byte)3, (byte)2, (byte)35, (byte)36 };
			List<byte> listeposremp = new List<byte>() { (byte)3, (byte)2, (byte)32, (byte)33, (byte)34, (byte)36 };
			List<byte> listepostlostdr = new List<byte>() { (byte)3, (byte)2, (byte)32, (byte)33, (byte)34, (byte)36 };

			// boucle sur les sexes
			foreach (byte sexe in new byte[] { 0, 1 })
			{
				// Reputation bands are 10 wide, from [100,110] down to [0,10]; each band's skill
				// limits come from the pro level at its lower bound.
				for (int i = 100; i >= 0; i -= 10)
				{
					int j = i + 10;
					CompetitionNiveauMoyenPro niveaumoy = RechercherCompetitionProNiveauMoyen(i, sexe);
					// The DAO gives a monthly average, so it is multiplied by 12 to get the annual
					// figure, e.g. 5000 a month gives 60000 a year.
					int salaireanntitu = Contrats_DAO.RechercherSalaireMensuelMoyenSelonReputation(i, j, sexe, niveaumoy.Min_star, niveaumoy.Max_star, listeposttitu) * 12;
					int salaireannstar = Contrats_DAO.RechercherSalaireMensuelMoyenSelonReputation(i, j, sexe, niveaumoy.Min_bon, niveaumoy.Max_bon, listeposstar) * 12;
					int salaireannremp = Contrats_DAO.RechercherSalaireMensuelMoyenSelonReputation(i, j, sexe, niveaumoy.Min_remplacant, niveaumoy.Max_remplacant, listeposremp) * 12;
					// The weak band has no lower skill bound, so 0 is used.
					int salaireannmauvai = Contrats_DAO.RechercherSalaireMensuelMoyenSelonReputation(i, j, sexe, 0, niveaumoy.Max_mauvais, listepostlostdr) * 12;
					CompetitionNiveauMoyen_DAO.UpdateSalaireAnnuelPro(i, sexe, salaireanntitu, salaireannstar, salaireannremp, salaireannmauvai);
				}
			}
		}
	}
}
