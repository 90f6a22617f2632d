/*
 * Shared helpers for interview and press texts. Texts carry three-character placeholders, made of
 * '#', a letter and a digit, such as #t1. recupererIdentifiantVariableTexte resolves up to four of
 * them to ids through a delegate supplied by the caller. remplirTexteInterview later replaces them
 * with names, using those ids in the same order. The helpers also draw random resource keys and
 * random distinct indices, and creerInterviewsApresMath starts the player and coach interviews for
 * a match that has a winner.
 */
using LibCONSTANTES.Interviews;
using LibDOMAINES.Interviews;
using LibLOCA;
using LibMETIER.Calendrier;
using LibMETIER.Joueurs;
using LibMETIER.Journal;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Coachs;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Linq;

namespace LibSVC.Journals
{
	public class InterviewUtils_SVC
	{
		/// <summary>
		/// Callback that maps a placeholder's letter and digit, together with parameters defined by
		/// the caller, to an id.
		/// </summary>
		public delegate int recupererIdentifiantVariable(string lettre, int numero, int[] parametres);

		/// <summary>
		/// Builds the key prefixe + index + sexe, with the index below nb, and returns the pair
		/// (text, key). It returns null when that key has no text or when nb is negative, because
		/// Next then throws.
		/// </summary>
		public static Tuple<string, string> recupererRandomLibelleIdentifiant(string prefixe, int nb, string sexe = "")
		{
			string methode = MethodInfoHelper.GetCurrentMethod("recupererRandomLibelleIdentifiant").ToString();
			try
			{
				// The upper bound of Random.Next is exclusive, so indices run from 0 to nb - 1;
				// with nb = 5 the keys ending in 0 to 4 can all be chosen.
				int indice = new Random().Next(0, nb);
				string identifiant = string.Concat(prefixe, indice, sexe);
				string libelle = Localisation.GetStringFromResources(identifiant);
				if (libelle == null)
				{
					erreurVariable(identifiant, methode);
					return null;
				}
				return new Tuple<string, string>(libelle, identifiant);
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, methode);
				return null;
			}
		}

		/// <summary>
		/// Draws nbValeurTabRetour distinct values from 0 to nbValeur - 1, removing each drawn
		/// value from the pool. With 5 and 3, a pool of 0 to 4 may give 3, 0, 4. Asking for more
		/// values than exist empties the pool, and the draw then throws and returns null.
		/// </summary>
		public static int[] getTabIntRandomInterview(int nbValeur, int nbValeurTabRetour)
		{
			string methode = MethodInfoHelper.GetCurrentMethod("getTabIntRandomInterview").ToString();
			try
			{
				int[] valeurs = new int[nbValeur];
				for (int indice = 0; indice < nbValeur; indice++)
				{
					valeurs[indice] = indice;
				}
				int[] resultat = new int[nbValeurTabRetour];
				Random random = new Random();
				for (int indice = 0; indice < nbValeurTabRetour; indice++)
				{
					int position = random.Next(0, valeurs.Length);
					int valeurNombre = valeurs[position];
					valeurs = valeurs.Where(r => r != valeurNombre).ToArray();
					resultat[indice] = valeurNombre;
				}
				return resultat;
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, methode);
				return null;
			}
		}

		public static void erreurVariable(string nomVariable, string contexte)
		{
			Monitoring.Error(string.Format("La variable '{0}' n'existe pas.", nomVariable), contexte);
		}

		/// <summary>
		/// Replaces each placeholder with text found from the next entry of tabIdentifiant: the
		/// team short name for t, player and coach full names for j and k, the championship name
		/// for c, and the number itself for s. Other letters leave nothing. The digit is skipped,
		/// so ids are matched by position: "#t1 bat #t2" with {12, 7} gives team 12's short name, "
		/// bat ", then team 7's short name. Any exception, such as a null or missing entry, returns
		/// the text unchanged.
		/// </summary>
		public static string remplirTexteInterview(string texte, int?[] tabIdentifiant)
		{
			try
			{
				string resultat = string.Empty;
				string reste = texte;
				int indiceIdentifiant = 0;
				int position = texte.IndexOf('#');
				while (position != -1)
				{
					string remplacement = string.Empty;
					string lettre = reste.Substring(position + 1, 1);
					int identifiant = tabIdentifiant[indiceIdentifiant].Value;
					if (lettre == "t")
					{
						remplacement = Equipes_SVC.RechercherNomCourtEquipe(identifiant);
					}
					else if (lettre == "j")
					{
						remplacement = Joueurs_SVC.RechercherNomCompletJoueur(identifiant);
					}
					else if (lettre == "k")
					{
						remplacement = Coachs_SVC.RechercherNomCompletCoach(identifiant, false);
					}
					else if (lettre == "c")
					{
						remplacement = CompetitionsClubs_SVC.RechercherChampionnatNomParId(identifiant, false);
					}
					else if (lettre == "s")
					{
						remplacement = identifiant.ToString();
					}
					indiceIdentifiant++;
					resultat = string.Format("{0}{1}{2}", resultat, reste.Substring(0, position), remplacement);
					// Skips the '#', the letter and the digit before searching for the next
					// placeholder.
					reste = reste.Substring(position + 3);
					position = reste.IndexOf('#');
				}
				resultat = string.Format("{0}{1}", resultat, reste);
				return resultat;
			}
			catch
			{
				return texte;
			}
		}

		/// <summary>
		/// Returns four ids in placeholder order, with unused slots left at 0. A non-digit after
		/// the letter is logged and returns null. A fifth placeholder goes past the four-slot
		/// array, which is logged and also returns null.
		/// </summary>
		public static int[] recupererIdentifiantVariableTexte(string texte, int[] parametres, InterviewUtils_SVC.recupererIdentifiantVariable recupererIdentifiant)
		{
			string methode = MethodInfoHelper.GetCurrentMethod("recupererIdentifiantVariableTexte").ToString();
			try
			{
				string reste = texte;
				int[] identifiants = new int[4];
				int indiceIdentifiant = 0;
				int position = texte.IndexOf('#');
				while (position != -1)
				{
					string lettre = reste.Substring(position + 1, 1);
					int numero;
					string chiffre = reste.Substring(position + 2, 1);
					try
					{
						numero = int.Parse(chiffre);
					}
					catch (Exception ex)
					{
						Monitoring.Error(string.Format("La convention de nommage n'a pas été respectée dans les réponses aux interviews, l'entier devant suivre un # + lettre n'a pas été trouvé, la chaine correpondante : {0}{1}Message d'erreur : {2}", texte, Environment.NewLine, ex.Message), methode);
						return null;
					}
					identifiants[indiceIdentifiant] = recupererIdentifiant(lettre, numero, parametres);
					indiceIdentifiant++;
					reste = reste.Substring(position + 3);
					position = reste.IndexOf("#");
				}
				return identifiants;
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, methode);
				return null;
			}
		}

		/// <summary>
		/// Interviews the best-rated player of each side, chosen by highest Evaluation, together
		/// with both coaches. Nothing happens if either team has no statistics for the match. A
		/// draw leaves all four ids at 0, so no interview is created. The results of the creation
		/// calls are not checked.
		/// </summary>
		public static void creerInterviewsApresMath(int id_match, int score_home, int score_away)
		{
			string methode = MethodInfoHelper.GetCurrentMethod("creerInterviewsApresMath").ToString();
			try
			{
				CalendrierMatch match = Calendrier_SVC.RechercherMatchParId(id_match);
				StatistiquesJoueur meilleurHome = Statistiques_SVC.RechercherStatistiquesEquipeMatch(match.EquipeHome, id_match).OrderByDescending(s => s.Evaluation).FirstOrDefault();
				StatistiquesJoueur meilleurAway = Statistiques_SVC.RechercherStatistiquesEquipeMatch(match.EquipeAway, id_match).OrderByDescending(s => s.Evaluation).FirstOrDefault();
				if (meilleurHome != null && meilleurAway != null)
				{
					int coachHome = Coachs_SVC.RechercherCoachIdEquipe(match.EquipeHome);
					int coachAway = Coachs_SVC.RechercherCoachIdEquipe(match.EquipeAway);
					int joueurVainqueur = 0;
					int joueurVaincu = 0;
					int coachVainqueur = 0;
					int coachVaincu = 0;
					if (score_home > score_away)
					{
						coachVainqueur = coachHome;
						coachVaincu = coachAway;
						joueurVainqueur = meilleurHome.IdJoueur;
						joueurVaincu = meilleurAway.IdJoueur;
					}
					else if (score_home < score_away)
					{
						coachVainqueur = coachAway;
						coachVaincu = coachHome;
						joueurVainqueur = meilleurAway.IdJoueur;
						joueurVaincu = meilleurHome.IdJoueur;
					}
					// An id of 0, whether it comes from a draw or from a lookup, skips that
					// interview.
					if (joueurVainqueur != 0)
					{
						InterviewApresMatchJoueur_SVC.creerInterviewJoueur("JOUEUR_VICTOIRE", match.DateDuMatch, joueurVainqueur, id_match);
					}
					if (joueurVaincu != 0)
					{
						InterviewApresMatchJoueur_SVC.creerInterviewJoueur("JOUEUR_DEFAITE", match.DateDuMatch, joueurVaincu, id_match);
					}
					if (coachVainqueur != 0)
					{
						InterviewApresMatchCoach_SVC.creerInterviewCoach("COACH_VICTOIRE", match.DateDuMatch, coachVainqueur, id_match);
					}
					if (coachVaincu != 0)
					{
						InterviewApresMatchCoach_SVC.creerInterviewCoach("COACH_DEFAITE", match.DateDuMatch, coachVaincu, id_match);
					}
				}
			}
			catch (Exception ex)
			{
				Monitoring.Exception(ex, methode);
			}
		}
	}
}
