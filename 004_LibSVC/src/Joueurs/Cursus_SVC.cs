using System;
using System.Collections.Generic;
using System.Data.SQLite;

using LibMETIER.Joueurs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibBDD;
using LibDAO.Joueurs;

using LibLOCA;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Messageries;
using LibSVC.Design;
using LibTRANSVERSE.Helper;

namespace LibSVC.Joueurs
{
  /// <summary>
  /// Service pour la classe métier des Cursus
  /// </summary>
  public class Cursus_SVC
	{
    #region Variables statiques
    private const string nomClasse = "Cursus_SVC";
    #endregion

    #region Autres méthodes

    #region RechercherLeNomEnFonctionDuNombreDAnnees
    /// <param name="id_competition">ID de la compétition</param>
    /// <param name="nombre_annees">Nombre d'années passées</param>
    public static string RechercherLeNomEnFonctionDuNombreDAnnees(int id_competition, byte nombre_annees)
    {
      string nomResId = Cursus_DAO.RechercherLeNomEnFonctionDuNombreDAnnees(id_competition, nombre_annees);

      // When no resource key is stored for this year count, the raw number of years is shown
      // instead.
      if (nomResId.Length > 0)
        return Localisation.GetStringFromResources(nomResId);
      else
        return nombre_annees.ToString();
    }
    #endregion

    #region RechercherTousLesCursus
    /// <summary>
    /// Retourne la liste de tous les Cursus
    /// </summary>
    /// <returns>une liste de Cursus triée par nombre d'années d'expérience</returns>
    public static List<JoueurCursus> RechercherTousLesCursus()
    {
      return Cursus_DAO.RechercherTousLesCursus();
    }
    #endregion

    #region RecherhcerLesJoueursDeLEquipeEnFinDeCursus
    /// <summary>
    /// Recherche les joueurs en fin de Cursus dans l'équipe
    /// </summary>
    /// <param name="equipe">Equipe</param>
    /// <returns>Liste des joueurs en fin de cursus</returns>
    public static List<Joueur> RechercherLesJoueursDeLEquipeEnFinDeCursus(Equipe equipe)
    {
      List<Joueur> joueurs = new List<Joueur>();

      // Only club teams have a championship that can run pathways; any other team gets an empty
      // list.
      if (equipe is EquipeClub)
      {
        Competition cp = Competitions_SVC.RechercherCompetitionParId(((EquipeClub)equipe).ChampionnatId);

        if (cp.Regles.AUnCursus)
        {
          for (int i = 0; i < equipe.ListeJoueurs.Count; ++i)
          {
            Joueur j = Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[i]);

            // The player is listed one season early: with a maximum of 3 years, a player who has
            // completed 2 is already included, because the +1 counts the season in progress.
            if (j.RechercherLeCursusDuJoueurDansLaCompetition(cp.Id, false).AnneesEffectuees + 1 >= cp.Regles.NombreAnneesMaxCursus)
            {
              joueurs.Add(j);
            }
          }
        }
      }
      
      return joueurs;
    }
    #endregion

    #region AjouterUnCursusAuJoueur
    /// <summary>
    /// Ajoute un cursus au joueur ou le modifie s'il en possédait déjà un
    /// </summary>
    /// <param name="joueur">Joueur</param>
    /// <param name="id_competition">ID de la compétition</param>
    public static void AjouterUnCursusAuJoueur(Joueur joueur, int id_competition)
    {
      JoueurCursus cursus = new JoueurCursus(joueur.EtatCivil.IdJoueur, id_competition);

      // Si le joueur possède déjà un cursus dans cette compétition, on le modifie
      if (joueur.AjouterUnCursus(cursus, true))
        Cursus_DAO.AjouterUnCursus(cursus);
      else
        Cursus_DAO.ModifierUnCursus(cursus);
    }
    #endregion

    #region AugmenterLeCursusDUnJoueur
    /// <param name="joueur">Joueur à modifier au cursus</param>
    /// <param name="id_competition">ID de la compétition</param>
    public static JoueurCursus AugmenterLeCursusDUnJoueur(Joueur joueur, int id_competition)
    {
      // A player with no pathway in this competition gets one added before the increment.
      JoueurCursus cursus = joueur.RechercherLeCursusDuJoueurDansLaCompetition(id_competition, false);
      if (cursus == null)
      {
        AjouterUnCursusAuJoueur(joueur, id_competition);
        cursus = joueur.RechercherLeCursusDuJoueurDansLaCompetition(id_competition, true);
      }

      // The year count is raised in memory before it is saved, so the JoueurCursus returned holds
      // the new count.
      cursus.AnneesEffectuees++;
      Cursus_DAO.ModifierUnCursus(cursus);

      return cursus;
    }
    #endregion

    #region FinDeCursusDUnJoueur
    /// <summary>
    /// Fin de cursus pour un joueur :
    /// - Lorsqu'il est pro, on le libère
    /// - Lorsqu'il est espoir, on vérifie qu'il n'a pas été franchi
    /// </summary>
    /// <param name="joueur">Joueur</param>
    /// <param name="id_competition">ID de la compétition</param>
    public static void FinDeCursusDUnJoueur(Joueur joueur, int id_competition)
    {
      try
      {
			  // Name, team and sex are read before LibererJoueur runs, so the message below still
			  // uses the values the player had before the release.
			  string nomJoueur = joueur.EtatCivil.NomComplet;
			  int idEquipe = joueur.EtatCivil.IdEquipe;
			  byte sexeJoueur = joueur.EtatCivil.Sexe;
			  bool est_milieu_de_terrain = false;

			  // Joueur en fin de cursus
			  if (joueur.Statut == 0) // Joueur pro qui disparait
			  {
				  Contrats_SVC.LibererJoueur(joueur.EtatCivil.IdJoueur);

				  est_milieu_de_terrain = false;
			  }
			  else // Espoir qui disparait => on vérifie qu'il n'a pas été franchi
			  {
				  // EspoirToPro is called with 0, and a result above 0 counts as promoted; that
				  // result alone picks the message sent below, even though the flag's name
				  // suggests a playing position.
				  est_milieu_de_terrain = Espoirs_SVC.EspoirToPro(joueur, 0) > 0;
			  }

			  // Si le joueur appartient à l'équipe du joueur, on lui envoi un email
			  if (idEquipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id &&
				  LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0)
			  {
          string sexe = Design_SVC.RechercherStringSexe(sexeJoueur);
				  string Ex = Localisation.GetStringFromResources("TITRE_DIRIGEANT");

				  /* Si l'espoir a été franchi, on envoie un email spécial
				   * Sinon on utilise un email générique
				   */
				  if (est_milieu_de_terrain)
				  {
            // For a promoted prospect the message carries the player id and template 5015; for a
            // release it carries the name and template 5014 instead.
            Messagerie_SVC.envoyerEmail(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, Ex,
              Localisation.GetStringFromResources("SUJET_MESSAGE_118" + sexe).Replace("#j1", joueur.EtatCivil.NomComplet),
              5015, 0, idEquipe, id_competition, joueur.EtatCivil.IdJoueur, 0, 0, 0, 0, sexeJoueur);
				  }
				  else
				  {
            Messagerie_SVC.envoyerEmail(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, Ex,
              Localisation.GetStringFromResources("SUJET_MESSAGE_118" + sexe).Replace("#j1", nomJoueur),
              5014, nomJoueur, idEquipe, id_competition, 0, 0, 0, 0, 0, sexeJoueur);
				  }
			  }
      }
      catch (Exception ex)
      {
        // Errors are logged and swallowed, so the caller cannot tell whether the release or
        // promotion happened.
        Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinDeCursusDUnJoueur"));
      }
    }
    #endregion
    
    #region GenererTousLesCursusManquants
    /// <summary>
    /// Génère tous les cursus manquants pour tous les joueurs dans toutes les compétitions
    /// </summary>
    public static void GenererTousLesCursusManquants()
    {
      // One transaction covers every insert or update made by the loops below, so the whole pass
      // is written to the database in a single commit.
      SQLiteTransaction trans = Connexion_Bdd.CommencerTransaction();

      try
      {
        List<CompetitionClub> competitions = Competitions.Clubs.CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false);

        // Pour chaque compétition ...
        for (int i = 0; i < competitions.Count; i++)
        {
          // Si elle gère les cursus ...
          if (competitions[i].Regles.AUnCursus)
          {
            List<Joueur> joueurs;
            List<int> equipes = competitions[i].ListEquipes;

            // Pour chaque équipe ...
            for (int j = 0; j < equipes.Count; j++)
            {
              joueurs = Joueurs_SVC.RechercherJoueursEquipe(equipes[j]);

              // Pour chaque joueur ...
              for (int k = 0; k < joueurs.Count; k++)
              {
                // S'il n'a pas de cursus pour cette compétition,
                if (joueurs[k].RechercherLeCursusDuJoueurDansLaCompetition(competitions[i].Id, false) == null)
                {
                  // On lui ajoute un cursus
                  AjouterUnCursusAuJoueur(joueurs[k], competitions[i].Id);
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererTousLesCursusManquants"));
      }

      // The commit runs even after an exception was caught and logged, so any pathways added
      // before the failure stay saved; a failure does not roll back the whole pass.
      Connexion_Bdd.CommiterTransaction(trans);
    }
    #endregion

    #endregion
  }
}
