/*
 * Looks up club competitions, mostly by scanning the in-memory array
 * CompetitionsClubs_Memoire.ListeChampionnatsClubs, skipping null slots and filtering by country,
 * sex, age category, association type or playability through Competitions_SVC. Id lookups go
 * through CorrespondanceChampionnat, which maps a competition id to its index in that array, a
 * negative entry meaning there is no competition. Some methods read the database instead: through
 * an open SQLite connection, through the DAO when the bdd flag is set, and for every conference
 * and division query. Several methods catch exceptions, log them through Monitoring and return
 * null or a default of 100.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibDAO.Competitions;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Geographie;
using LibSVC.Design;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;
using LibDAO.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;
using LibMEMOIRE.Championnats;

#pragma warning disable CS1591

namespace LibSVC.Competitions.Clubs
{
  public class CompetitionsClubs_SVC
  {
    #region classvariables
    private const string nomClasse = "ChampionnatsClubs_SVC";
    #endregion
    #region Methodes
    // Championnat Division Superieure si il y en a un
    public static CompetitionClub RechercherChampionnatDivisionSuperieure(int id_competition)
    {
      CompetitionClub ch = null;
      // An id not held in memory makes RechercherCompetitionParId return null; the
      // NullReferenceException on the next line is logged and null is returned.
      try
      {
        CompetitionClub championnatActuel = RechercherCompetitionParId(id_competition);
        // Division 1 is the top tier, so the division above is Division - 1; e.g. from division 2
        // the search targets division 1, while from division 1 the result is 0 and null is
        // returned without searching.
        int nouvelleDiv = championnatActuel.Division - 1;
        if (nouvelleDiv >= 1)
        {
          ch = RechercherChampionnatParPaysEtDivision(championnatActuel.ChampionnatPays, nouvelleDiv, championnatActuel.Sexe);
        }
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, "ChampionnatsClubs_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherChampionnatDivisionSuperieure"));
      }
      return ch;
    }

    // Championnat Division Inferieure si il y en a un
    public static CompetitionClub RechercherChampionnatDivisionInferieure(int id_competition)
    {
      CompetitionClub ch = null;
      try
      {
        CompetitionClub championnatActuel = RechercherCompetitionParId(id_competition);
        // There is no upper bound check: when division Division + 1 does not exist in the country,
        // the search finds nothing and null is returned.
        ch = RechercherChampionnatParPaysEtDivision(championnatActuel.ChampionnatPays, championnatActuel.Division + 1, championnatActuel.Sexe);
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, "ChampionnatsClubs_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherChampionnatDivisionInferieure"));
      }
      return ch;

    }

    public static CompetitionClub RechercherChampionnatParPaysEtDivision(int id_pays, int division, byte sexe)
    {
      CompetitionClub championnat = null;
      try
      {
        List<CompetitionClub> liste = RechercherChampionnatParPays(id_pays);
        // The division number is compared with the count of the country's competitions of every
        // sex and category, as a quick reject: a country with 2 competitions returns null for
        // division 3. Otherwise the first competition matching both division and sex is taken, or
        // null.
        if (liste.Count >= division)
        {
          championnat = liste.Where(u => u.Division == division && u.Sexe == sexe).FirstOrDefault();
        }
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, "ChampionnatsClubs_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherChampionnatParPaysEtDivision"));
      }
      return championnat;
    }

    // Recherche les ids des équipes d'un championnat passé en parametre
    public static List<int> RechercherEquipesIdParChampionnat(int id_champ)
    {
      Championnats_DAO ch_dao = new Championnats_DAO();
      return ch_dao.RechercherEquipesIdParChampionnat(id_champ);
    }

    // Recherche un championnat par id
    public static CompetitionClub RechercherCompetitionParId(int id)
    {
      try
      {
        // CorrespondanceChampionnat turns the id into an index in ListeChampionnatsClubs, and a
        // negative index means no competition. An id with no entry makes the indexer throw, which
        // is logged and turned into null.
        if (CompetitionsClubs_Memoire.CorrespondanceChampionnat[id] >= 0)
          return CompetitionsClubs_Memoire.ListeChampionnatsClubs[CompetitionsClubs_Memoire.CorrespondanceChampionnat[id]];
        else
        {
          return null;
        }
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, "Probleme pour rechercher un championnat par Id," );
        return null;
      }
    }

    // Recherche un championnat par id
    public static CompetitionClub RechercherChampionnatParId(int id,bool bdd)
    {
      try
      {
        // With bdd the competition is rebuilt from the database for the year of the current game
        // date; otherwise the in-memory copy is returned.
        if(bdd)
        {
          return Championnats_DAO.RechercherChampionnatClubParId(id, Partie_Memoire.DateActuelle.Year);
        }
        return RechercherCompetitionParId(id);
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, "Probleme pour rechercher un championnat par Id,");
        return null;
      }
    }

    public static List<CompetitionClub> RechercherTousLesChampionnatsSeniorsHorsCoupesDEuropes(bool jouable)
    {
      List<CompetitionClub> retour = new List<CompetitionClub>();
      for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
      {
        // Category 0 is the one CompetitionNiveauMoyen_SVC treats as the pro level; other
        // categories are left out.
        if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].CategorieAgeCalendrier == 0)
        {
          // With jouable set, a competition is kept when it is playable or when it is the player's
          // own league, so Partie_Memoire.LigueJoueur always appears even if not playable.
          if (!jouable || Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id) || CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id == Partie_Memoire.LigueJoueur)
          {
            retour.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
          }
        }
      }
      return retour;
    }

    public static List<CompetitionClub> RechercherTousLesChampionnatsNonJouables()
    {
      List<CompetitionClub> retour = new List<CompetitionClub>();
      for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
      {
        // Every non-playable competition is returned, whatever its country or category.
        if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && !Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id))
        {
          retour.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
        }
      }
      return retour;
    }

    public static List<Competition> RechercherToutesLesCompetitionsSansPays(bool jouable)
    {
      List<Competition> retour = new List<Competition>();
      for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
      {
        // ChampionnatPays 0 marks competitions attached to no country.
        if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].ChampionnatPays == 0)
        {
          if (!jouable || Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id))
          {
            retour.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
          }
        }
      }
      return retour;
    }

    public static List<CompetitionClub> RechercherTousLesChampionnatsNationaux(bool jouable)
    {
      List<CompetitionClub> retour = new List<CompetitionClub>();
      for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
      {
        // A positive ChampionnatPays marks competitions attached to a country.
        if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].ChampionnatPays > 0)
        {
          if(!jouable || Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id))
          {
            retour.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
          }
        }
      }
      return retour;
    }

    public static List<CompetitionClub> RechercherToutesLesCompetitions(bool jouable = false)
    {
      List<CompetitionClub> retour = new List<CompetitionClub>();
      for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
      {
        if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null)
        {
          if ((!jouable || Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id)))
          {
            retour.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
          }
        }
      }
      return retour;
    }

    public static int RechercherCompetitionAuHasard()
    {
      // Playable competitions are shuffled by sorting on fresh Guids and the first is taken; with
      // no playable competition FirstOrDefault yields null and reading Id throws.
      return RechercherToutesLesCompetitions(true).OrderBy(u => Guid.NewGuid()).FirstOrDefault().Id;
    }

    // Recherche le nom d'un championnat par son id
    public static string RechercherChampionnatNomParId(int id_championnat,bool bdd)
    {
      if(bdd)
      {
        Championnats_DAO ch_dao = new Championnats_DAO();
        return ch_dao.rechercherChampionnatNomParId(id_championnat);
      }
      // Without bdd, an id not held in memory gives null here and reading NomCompetition throws.
      return RechercherCompetitionParId(id_championnat).NomCompetition;
    }

    // Recherche tous les championnats d'un pays precis
    public static List<CompetitionClub> RechercherChampionnatParPays(int pays_id)
    {
      List<CompetitionClub> liste = new List<CompetitionClub>();
      for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
      {
        if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].ChampionnatPays == pays_id)
        {
          liste.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
        }
      }
      return liste;
    }

    // Recherche tous les championnats d'un pays precis
    public static List<CompetitionClub> RechercherLesChampionnatsJouablesParPays(int pays_id)
    {
      List<CompetitionClub> liste = new List<CompetitionClub>();
      for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
      {
        if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].ChampionnatPays == pays_id && Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id))
        {
          liste.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
        }
      }
      return liste;
    }

    // Recherche tous les championnats d'un pays precis en fonction du sexe et de la catégorie
    public static List<CompetitionClub> RechercherLesChampionnatsDuPays(int pays_id, byte categorie_age, byte sexe)
    {
      List<CompetitionClub> liste = new List<CompetitionClub>();
      int count = CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length;
      for (int i = 0; i < count; i++)
      {
        if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].ChampionnatPays == pays_id)
        {
          // The value 100 acts as a wildcard for both sex and age category; e.g. (pays, 100, 100)
          // returns every competition of the country, which
          // RechercherLesPaysAvecAuMoinsUnChampionnat relies on.
          if (sexe == 100 || CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Sexe == sexe)
          {
            if (categorie_age == 100 || CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].CategorieAgeCalendrier == categorie_age)
            {
              liste.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
            }
          }
        }
      }
      return liste;
    }

    // Recherche tous les championnats Espoirs associés à un championnat pro
    public static List<CompetitionClub> RechercherToutesLesCompetitionsEspoirsAssocieesAUneCompetitionPro(bool jouable, byte sexe)
    {
      List<CompetitionClub> liste = new List<CompetitionClub>();
      for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
      {
        // TypeAssociation 1 is the association code RechercherIdCompetitionEspoirAssociee also
        // looks for; playability here is checked by passing the competition object rather than its
        // id.
        if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].TypeAssociation == 1 )
        {
          if (sexe == 100 || CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Sexe == sexe)
          {
            if (!jouable || (Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i])))
            {
              liste.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
            }
          }
        }
      }
      return liste;
    }

    // Recherche liste des pays ayant au moins un championnat
    public static List<Pays> RechercherLesPaysAvecAuMoinsUnChampionnat()
    {
      // Each country triggers a full scan of the competition array, so the cost grows with
      // countries times competitions.
      List<Pays> lstAll = Pays_SVC.RechercherTousLesPays(false);
      List<Pays> liste = new List<Pays>();
      int count = lstAll.Count();
      for (int i = 0; i < count; i++)
      {
        if (RechercherLesChampionnatsDuPays(lstAll[i].Id, 100, 100).Count > 0)
        {
          liste.Add(lstAll[i]);
        }
      }
      return liste;
    }


    // Recherche tous les championnats seniors non internationaux d'un pays
    public static List<CompetitionClub> RechercherChampionnatParPays(int pays_id, SQLiteConnection connev)
    {
      // The encryption flag and the open connection are passed to each CompetitionClub
      // constructor; the connection must stay open while the reader loop runs. Only rows with type
      // 0 for the given country are read, through a bound parameter.
      bool bCrypt = LibBDD.Connexion_Bdd.IsDatabaseCrypted(connev);
      List<CompetitionClub> liste = new List<CompetitionClub>();
      string lSql = "SELECT * FROM DYN_championnat where championnat_pays=@pays_id AND type=0";
      // je cree ma requete 
      using (SQLiteCommand lSQLiteCommand = new SQLiteCommand(lSql, connev))
      {
        lSQLiteCommand.Parameters.AddWithValue("@pays_id", pays_id);
        using (SQLiteDataReader myReader = lSQLiteCommand.ExecuteReader())
        {
          // je fais un while pour boucler dans mes enregistrements
          while (myReader.Read())
          {
            liste.Add(new CompetitionClub(myReader, connev, 0, bCrypt));
          }
          myReader.Close();
        }
      }
      return liste;
    }

    // Recherche nombre d'Americains autorises en fonction du championnat
    public static int RechercherUSAMax(Competition competition)
    {
      try
      {
        // TypeCompetition above 0, id 0 or an international competition means no limit, returned
        // as 100. Any exception, such as a null competition or null Regles, also returns 100.
        if (competition.TypeCompetition > 0 || competition.Id == 0 || competition is LibMETIER.Competitions.Nationales.CompetitionInternationale)
        {
          return 100;
        }
        else
        {
          return competition.Regles.UsaMax;
        }
      }
      catch
      {
        return 100;
      }
    }

    // Recherche nombre d'Etranger autorises en fonction du championnat
    public static int RechercherEtrangerMax(Competition competition)
    {
      try
      {
        // Same rules as RechercherUSAMax, applied to the foreign-player limit.
        if (competition.TypeCompetition > 0 || competition.Id == 0 || competition is LibMETIER.Competitions.Nationales.CompetitionInternationale)
        {
          return 100;
        }
        else
        {
          return competition.Regles.EtrangerMax;
        }
      }
      catch
      {
        return 100;
      }
    }

    public static string RechercherQuotasChampionnat(CompetitionClub cp)
		{
			// A quota text is built only when both limits are below 50; otherwise the empty string
			// is returned. Equal limits use the single-quota resource with #q1; different limits
			// use the two-quota one, e.g. UsaMax 2 and EtrangerMax 4 give #q1 = 4 and #q2 = 2. The
			// resource key ends with the string for the sex.
			if (cp.Regles.UsaMax < 50 && cp.Regles.EtrangerMax < 50)
			{
				String sexe = Design_SVC.RechercherStringSexe(cp.Sexe);
				if (cp.Regles.UsaMax == cp.Regles.EtrangerMax)
				{
					return Localisation.GetStringFromResources("QUOTA_LIGUE_FOREIGN" + sexe).Replace("#q1", cp.Regles.EtrangerMax.ToString());
				}
				else
				{
					return Localisation.GetStringFromResources("QUOTA_LIGUE_FOREIGN_US" + sexe).Replace("#q1", cp.Regles.EtrangerMax.ToString()).Replace("#q2", cp.Regles.UsaMax.ToString());
				}
			}

			return String.Empty;
		}

    // Recherche l'id du championnat espoir associé à un championnat pro
    public static int RechercherIdCompetitionEspoirAssociee(int idl)
    {
      // The first association of type 1 is taken; with none the method returns 0.
      CompetitionAssociee ca = Competitions_SVC.RechercherCompetitionParId(idl).CompetitionsAssociees.Where(u => u.TypeAssociation == 1).FirstOrDefault();
      return ca != null ? ca.IdCompetition : 0;
    }

    // Recherche si la phase est reguliere
    public static bool EstCeQueLaPhaseEstReguliere(int id_competition, byte phase)
    {
      PhaseCompetition pc = Competitions_SVC.RechercherCompetitionParId(id_competition).Regles.RechercherPhaseDepuisIndex(phase);
      // A phase that is missing or whose TypeClassement is 255 counts as not regular; any other
      // phase counts as regular.
      return pc == null || pc.TypeClassement == (byte)255 ? false:true;
    }

    // Age maximum des espoirs pour l'équipe
    public static byte RechercherLAgeMaxDesEspoirsDepuisEquipe(EquipeClub equipe)
    {
      // A team in a championship uses that competition's rule; otherwise its own non-zero AgeMax;
      // otherwise 22.
      if (equipe.ChampionnatId > 0)
      {
        return Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId).Regles.AgeMaxEspoirs;
      }
      else if (equipe.AgeMax != 0)
      {
        return equipe.AgeMax;
      }
      else
      {
        return (byte)22;
      }
    }

    // Age minimum des espoirs pour l'équipe
    public static byte RechercherLAgeMinDesEspoirsDepuisEquipe(EquipeClub equipe)
    {
      // Without a championship the default minimum age is 18.
      if (equipe.ChampionnatId > 0)
      {
        return Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId).Regles.AgeMinEspoirs;
      }
      else
      {
        return (byte)18;
      }
    }

    // Age maximum des espoirs pour la compétition
    public static byte RechercherLAgeMaxDesEspoirsDepuisCompetition(Competition competition)
    {
      // A null competition falls back to 22, matching the team default.
      if (competition != null)
      {
        return competition.Regles.AgeMaxEspoirs;
      }
      else
      {
        return (byte)22;
      }
    }

    // Age minimum des espoirs pour la compétition
    public static byte RechercherLAgeMinDesEspoirsDepuisCompetition(Competition competition)
    {
      // A null competition falls back to 18.
      if (competition != null)
      {
        return competition.Regles.AgeMinEspoirs;
      }
      else
      {
        return (byte)18;
      }
    }

    // Création du calendrier (saison précédente ou suivante)
    public static void CreerCalendrier(int id_competition)
    {
      // The calendar is built before the club satisfaction is reset for that competition.
      Competitions_SVC.CreerCalendrierCompetition(id_competition);
      LibSVC.Objectifs.Satisfaction_SVC.ResetSatisfactionDebutChampCLub(id_competition);
    }

    #region Conferences
    /// <summary>
    /// The conference and division methods below pass straight to ConferenceChampionnat_DAO, which
    /// reads the database rather than the in-memory competition array.
    /// </summary>
    public static List<ConferenceChampionnat> RechercherLesConferencesDuChampionnat(int id_competition)
    {
      return ConferenceChampionnat_DAO.getConferences(id_competition);
    }

    public static List<int> getEquipesByConferences(int id_conference,int id_competition)
    {
      return ConferenceChampionnat_DAO.RechercherEquipesParConferences(id_conference, id_competition);
    }

    public static ConferenceChampionnat RechercherConferenceParId(int conference_id)
    {
      return ConferenceChampionnat_DAO.RechercherConferenceParId(conference_id);
    }

    public static DivisionChampionnat RechercherDivisionParId(int division_id)
    {
      return ConferenceChampionnat_DAO.RechercherDivisionParId(division_id);
    }

    public static int RechercherConferenceIdDepuisEquipeId(int idt)
    {
      return ConferenceChampionnat_DAO.getConferenceByEquipe(idt);
    }
    // Retourne la liste des divisions d'une conférence pour un championnat
    public static List<DivisionChampionnat> RechercherLesDivisionsDuChampionnatParConference(int id_competition, int id_conference)
    {
      return ConferenceChampionnat_DAO.RechercherLesDivisionsDuChampionnatParConference(id_competition, id_conference);
    }

    // Retourne les équipes de chaque conférence d'un championnat sous forme de Dictionnaire
    public static Dictionary<int, int[]> RechercherLesEquipesParConference(int id_competition)
    {
      return ConferenceChampionnat_DAO.RechercherToutesLesEquipesParConference(id_competition);
    }

    #endregion
    #endregion
  }
}
