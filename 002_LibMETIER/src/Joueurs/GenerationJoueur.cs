/*
 * Builds batches of randomly generated players from one set of generation parameters held in
 * fields: sex, status, position, average height, rating and potential ranges, age, profile choice,
 * competition reputation and division, skin colour distribution, and pools of cities, first names
 * and surnames. GenererTousLesJoueurs calls GenererLeJoueur once per requested player. Each call
 * draws the position first, then the height from the position, the weight from both, then hands,
 * birth date, names and renown. It then fills attributes, hair, mental traits, interests and
 * languages, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibCONSTANTES.Humains;
using LibCONSTANTES.Joueurs;
using LibMETIER.Geographie;
using LibMETIER.Humains;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs
{
  public class GenerationJoueur
  {
    #region Attributs

    private byte _sexe;
    private byte _statutJoueur;
    /// <summary>
    /// Divided by 5 and clamped to 1..20 to give the world renown of every generated player.
    /// </summary>
    private byte _reputationCompetition;
    /// <summary>
    /// Feeds the national renown; the default constructor sets 1, which gives the top value of 20.
    /// </summary>
    private byte _divisionCompetition;
    private short _nombreDeJoueursAGenerer;
    private Pays _paysDuJoueur;
    /// <summary>
    /// Either a fixed position from 1 to 5, or 255 to draw a position at random for each player.
    /// </summary>
    private byte _poste;
    /// <summary>
    /// Centre of the height windows in RechercherTaille; each position draws within a window offset
    /// from this value.
    /// </summary>
    private byte _tailleMoyenne;
    /// <summary>
    /// A value of 0 means the minimum is taken as 2.5 below _moyenneMax.
    /// </summary>
    private float _moyenneMin;
    private float _moyenneMax;
    /// <summary>
    /// The birth year of each player is the current year minus this value.
    /// </summary>
    private byte _age;
    /// <summary>
    /// 254 selects the profile whose Id equals _typeProfilId, while 255 or any other value picks a
    /// profile at random. RechercherLeProfilDeJoueur overwrites this with 255 when the id is not
    /// found.
    /// </summary>
    private byte _typeProfil;
    private int _typeProfilId;
    private float _potentielMin;
    private float _potentielMax;
    private RepartitionCouleurPeau _repartitionCouleursDePeau;
    private List<Ville> _villes;
    private List<string> _prenoms;
    private List<string> _noms;

    #endregion Attributs

    #region Constructeurs

    /// <summary>
    /// The player count stays 0 and the country stays null, so GenererTousLesJoueurs on such an
    /// instance returns an empty list. The lists start empty rather than null.
    /// </summary>
    public GenerationJoueur()
    {
      _sexe = 0;
      _statutJoueur = 0;
      _repartitionCouleursDePeau = new RepartitionCouleurPeau(0, null);
      _villes = new List<Ville>();
      _prenoms = new List<string>();
      _noms = new List<string>();
      _divisionCompetition = 1;
    }

    public GenerationJoueur(
      byte sexe,
      byte statut_joueur,
      short nombre_joueurs_a_generer,
      Pays pays_du_joueur,
      byte poste,
      byte taille_moyenne,
      float moyenne_min,
      float moyenne_max,
      byte age,
      byte type_profil,
      int type_profil_id,
      byte potentiel_min,
      byte potentiel_max,
      byte reputation_competition,
      byte division_competition,
      RepartitionCouleurPeau _couleursPeau,
      List<Ville> villes,
      List<string> prenoms,
      List<string> noms)
    {
      _sexe = sexe;
      _statutJoueur = statut_joueur;
      _nombreDeJoueursAGenerer = nombre_joueurs_a_generer;
      _paysDuJoueur = pays_du_joueur;
      _poste = poste;
      _tailleMoyenne = taille_moyenne;
      _moyenneMin = moyenne_min;
      _moyenneMax = moyenne_max;
      _age = age;
      _typeProfil = type_profil;
      _typeProfilId = type_profil_id;
      _potentielMin = potentiel_min;
      _potentielMax = potentiel_max;
      _repartitionCouleursDePeau = _couleursPeau;
      _villes = villes;
      _prenoms = prenoms;
      _noms = noms;
      _reputationCompetition = reputation_competition;
      _divisionCompetition = division_competition;
    }

    #endregion Constructeurs

    #region Methodes

    /// <summary>
    /// A null from GenererLeJoueur is skipped, so the result can be shorter than
    /// _nombreDeJoueursAGenerer. An exception here is logged, and the players built so far are
    /// still returned.
    /// </summary>
    public List<Joueur> GenererTousLesJoueurs(DateTime date_actuelle, Random random, List<ProfilJoueur> _listeDesProfils, List<Coiffure> _coiffures)
    {
      List<Joueur> joueurs = new List<Joueur>();

      try
      {
        // For players under 25, hair styles of types 15 and 16 are removed from the caller's own
        // list before any player is drawn. The removal therefore persists after this call returns.
        if (_age < 25)
          _coiffures.RemoveAll(u => u.TypeCoiffure == 15 || u.TypeCoiffure == 16);

        for (int i = 0; i < _nombreDeJoueursAGenerer; i++)
        {
          Joueur j = GenererLeJoueur(date_actuelle, random, _listeDesProfils, _coiffures);
          if (j!=null)
            joueurs.Add(j);
        }
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GenererTousLesJoueurs"));
      }

      return joueurs;
    }

    /// <summary>
    /// Order matters here: height needs the position, weight needs both, and interests must come
    /// after the mental traits because CreerLesCaracteristiquesMentalesDuJoueur replaces
    /// joueur.Mental. A failure inside the object initializer (e.g. an empty name list) returns
    /// null. The later steps catch their own exceptions, so a partly filled player is still
    /// returned.
    /// </summary>
    private Joueur GenererLeJoueur(DateTime date_actuelle, Random random, List<ProfilJoueur> _listeDesProfils, List<Coiffure> _coiffures)
    {
      Joueur joueur = null;
      try
      {
        // Determination des postes
        byte poste_principal = RechercherPostePrincipal(random);

        // Determination de la taille du joueur
        byte taille = RechercherTaille(poste_principal, random);

        // Determination des autres postes possibles
        byte[] AptitudesPoste = RechercherAptitudesPosteDepuisPostePrincipal(poste_principal, random);

        // Determination de la main du joueur
        byte[] AptitudesMains = RechercherAptitudesMains(random);

        // Determination de la date de Naissance
        DateTime dateNaissance = RechercherDateDeNaissance(date_actuelle, random);
        // Age is recomputed from the drawn date against date_actuelle rather than copied from
        // _age.
        byte age = Utils.CalculAge(dateNaissance.Day, dateNaissance.Month, dateNaissance.Year, date_actuelle);

        // Initialiser le joueur
        joueur = new Joueur
        {
          // Donnees stockees en table
          EtatCivil = new JoueurEtatCivilComplet
          {
            Joueur_nom = _noms[random.Next(0, _noms.Count)],
            Joueur_prenom = _prenoms[random.Next(0, _prenoms.Count)],
            JourNaissance = (byte)dateNaissance.Day,
            MoisNaissance = (byte)dateNaissance.Month,
            AnneeNaissance = (short)dateNaissance.Year,
            Age = age,
            Nationalite = _paysDuJoueur.Id,
            Nationalite_bis = 0,
            Taille = taille,
            Sexe = _sexe,
            Retraite = 0,
            Poids = RechercherPoids(poste_principal, taille, random),
            IdEquipe = 0,
            Renomee_monde = RechercherRenommeeMondiale(random),
            Renomee_nationale = RechercherRenommeeNationale(random),
            IdPaysSelectionChoisie = _paysDuJoueur.Id,
            IdVilleNaissance = RechercherIdVilleDeNaissance(random)
          },
          Statut = _statutJoueur,
          Aptitudes = new JoueurAptitudes
          {
            Aptitude_meneur = AptitudesPoste[1],
            Aptitude_arriere = AptitudesPoste[2],
            Aptitude_ailier = AptitudesPoste[3],
            Aptitude_interieur = AptitudesPoste[4],
            Aptitude_pivot = AptitudesPoste[5],
            Main_droite = AptitudesMains[1],
            Main_gauche = AptitudesMains[0]
          },
          Blesse = 0
        };

        CreerLesAttributsDuJoueur(_listeDesProfils, random, joueur);

        //Creer la coiffure du joueur : 
        CreerLaCoiffureEtLaCouleurDuJoueur(random, joueur, _coiffures);

        //Creer les caracteristiques mentales du joueur :
        CreerLesCaracteristiquesMentalesDuJoueur(random, joueur);

        //Generer les interets du joueur :
        GenererLesInteretsDuJoueur(random, joueur);

        //Generer les langues parlees du joueur
        CreerLesLanguesParleesDuJoueur(random, joueur);
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GenererLeJoueur"));
      }

      return joueur;
    }

    /// <summary>
    /// Each position draws from a window around _tailleMoyenne whose upper bound is exclusive. For
    /// a man with an average of 200, a meneur gets 185 to 195 and a pivot 204 to 219; women use
    /// narrower windows. A position outside 1..5 or a sex other than 0 or 1 keeps the average.
    /// </summary>
    private byte RechercherTaille(byte poste_principal, Random random)
    {
      byte taille = _tailleMoyenne;

      switch (_sexe)
      {
        // MEN
        case 0:
          switch (poste_principal)
          {
            // Meneur
            case 1:
              taille = (byte)random.Next(_tailleMoyenne - 15, _tailleMoyenne - 4);
              break;

            // Arriere
            case 2:
              taille = (byte)random.Next(_tailleMoyenne - 9, _tailleMoyenne + 2);
              break;

            // Ailier
            case 3:
              taille = (byte)random.Next(_tailleMoyenne - 6, _tailleMoyenne + 8);
              break;

            // Interieur
            case 4:
              taille = (byte)random.Next(_tailleMoyenne, _tailleMoyenne + 14);
              break;

            // Pivot
            case 5:
              taille = (byte)random.Next(_tailleMoyenne + 4, _tailleMoyenne + 20);
              break;
          }
          break;

        // WOMEN
        case 1:
          switch (poste_principal)
          {
            // Meneur
            case 1:
              taille = (byte)random.Next(_tailleMoyenne - 10, _tailleMoyenne - 4);
              break;

            // Arriere
            case 2:
              taille = (byte)random.Next(_tailleMoyenne - 7, _tailleMoyenne + 2);
              break;

            // Ailier
            case 3:
              taille = (byte)random.Next(_tailleMoyenne - 5, _tailleMoyenne + 6);
              break;

            // Interieur
            case 4:
              taille = (byte)random.Next(_tailleMoyenne, _tailleMoyenne + 8);
              break;

            // Pivot
            case 5:
              taille = (byte)random.Next(_tailleMoyenne + 4, _tailleMoyenne + 13);
              break;
          }
          break;
      }

      return taille;
    }

    private byte RechercherPostePrincipal(Random random)
    {
      byte poste_principal = _poste;

      // 255 draws a position from 1 to 5, because the upper bound of Next is exclusive.
      if (_poste == 255)
        poste_principal = (byte)random.Next(1, 6);

      return poste_principal;
    }

    /// <summary>
    /// Returns 0 when no city was supplied.
    /// </summary>
    private int RechercherIdVilleDeNaissance(Random random)
    {
      if (_villes.Count > 0)
        return _villes[random.Next(0, _villes.Count)].Id;
      else
        return 0;
    }

    /// <summary>
    /// Index 0 stays unused so that indexes match position numbers, which means poste_principal
    /// must not exceed 5. The main position gets 100, and at most one neighbouring position gets
    /// 80. For an arriere, a draw under 25 adds meneur, 25 to 49 adds ailier, and 50 or more adds
    /// nothing.
    /// </summary>
    private byte[] RechercherAptitudesPosteDepuisPostePrincipal(byte poste_principal, Random random)
    {
      byte[] AptitudesPoste = new byte[6];
      // Assignation du poste principal
      AptitudesPoste[poste_principal] = 100;

      switch (poste_principal)
      {
        // Meneur
        case 1:
          if (random.Next(0, 100) < 50)
            AptitudesPoste[2] = 80;
          break;

        // Arriere
        case 2:
          int num = random.Next(0, 100);
          if (num < 25)
            AptitudesPoste[1] = 80;
          else if (num < 50)
            AptitudesPoste[3] = 80;
          break;

        // Ailier
        case 3:
          int num_2 = random.Next(0, 100);
          if (num_2 < 25)
            AptitudesPoste[2] = 80;
          else if (num_2 < 50)
            AptitudesPoste[4] = 80;
          break;

        // Interieur
        case 4:
          int num_3 = random.Next(0, 100);
          // Interieur leans towards pivot: 15 % ailier, 35 % pivot and 50 % no second position.
          if (num_3 < 15)
            AptitudesPoste[3] = 80;
          else if (num_3 < 50)
            AptitudesPoste[5] = 80;
          break;

        // Pivot
        case 5:
          if (random.Next(0, 100) < 50)
            AptitudesPoste[4] = 80;
          break;
      }

      return AptitudesPoste;
    }

    /// <summary>
    /// The day is drawn from 1 up to the month length returned by Date_Utils for that year, so new
    /// DateTime receives a day within the month.
    /// </summary>
    private DateTime RechercherDateDeNaissance(DateTime date_actuelle, Random random)
    {
      int year = date_actuelle.Year - _age;
      int month = random.Next(1, 13);
      int day = random.Next(1, Date_Utils.RechercherLeNombreDeJoursDansLeMois(year, month) + 1);
      return new DateTime(year, month, day);
    }

    /// <summary>
    /// Draws a target mean, sets the profile attributes to fixed offsets above it, then moves
    /// single attributes by one point until the running mean settles near target + 0.2. Any
    /// exception is logged, and the player keeps whatever attributes were set up to that point.
    /// </summary>
    private void CreerLesAttributsDuJoueur(List<ProfilJoueur> _listeDesProfils, Random random, Joueur joueur)
    {
      try
      {
        //On choisit le profil du joueur :
        ProfilJoueur profilJoueur = RechercherLeProfilDeJoueur(random, _listeDesProfils);

        double moyenne_min = _moyenneMin;
        // A zero minimum means a 2.5-point window below the maximum.
        if (moyenne_min == 0)
          moyenne_min = _moyenneMax - 2.5D;

        // Works in tenths so that Next can draw integers. With min 9.5 and max 12, Next(95, 120)
        // gives 95 to 119, so the mean is 9.5 to 11.9 and never reaches the maximum. The potential
        // is drawn the same way.
        double moyenne_joueur = Convert.ToDouble(random.Next(Convert.ToInt32(Math.Round(moyenne_min * 10, 0)), Convert.ToInt32(Math.Round(_moyenneMax * 10f, 0)))) / 10D;

        double potentiel_joueur = Convert.ToDouble(random.Next(Convert.ToInt32(Math.Round(_potentielMin * 10f, 0)), Convert.ToInt32(Math.Round(_potentielMax * 10f, 0)))) / 10D;

        //Getter la valeur des listes d'attributs du joueur :
        List<byte> lesAttributsPrincipaux = profilJoueur.RechercherTousLesAttributsPrincipaux();
        List<byte> lesAttributsSecondaires = profilJoueur.RechercherTousLesAttributsSecondaires();
        List<byte> lesAttributsTertiaires = profilJoueur.RechercherTousLesAttributsTertiaires();

        // Gestion attributs principaux :
        double attribut_principal_vise = Math.Floor(moyenne_joueur) + 4D;
        // Main attributes target the floored mean plus 4, capped at 20. A mean of 11.3 gives 15
        // here, then 13 for secondary and 12 for tertiary attributes.
        if (attribut_principal_vise > 20D)
          attribut_principal_vise = 20D;
        for (int i = 0; i < lesAttributsPrincipaux.Count; i++)
          joueur.Attributs.UpdateAttribut(lesAttributsPrincipaux[i], attribut_principal_vise);

        // Gestion attributs secondaires :
        attribut_principal_vise = Math.Floor(moyenne_joueur) + 2D;
        if (attribut_principal_vise > 20D)
          attribut_principal_vise = 20D;
        for (int i = 0; i < lesAttributsSecondaires.Count; i++)
          joueur.Attributs.UpdateAttribut(lesAttributsSecondaires[i], attribut_principal_vise);

        // Gestion attributs tertiaires :
        attribut_principal_vise = Math.Floor(moyenne_joueur) + 1D;
        if (attribut_principal_vise > 20D)
          attribut_principal_vise = 20D;
        for (int i = 0; i < lesAttributsTertiaires.Count; i++)
          joueur.Attributs.UpdateAttribut(lesAttributsTertiaires[i], attribut_principal_vise);

        // Gestion attributs non utilises :
        for (int i = 0; i < Joueurs_CONSTANTES.ListeDesAttributs.Count; i++)
        {
          // Attributes still at 0 after the profile pass are raised to 1, the same floor the
          // lowering loop keeps.
          if (joueur.Attributs.GetAttribut(Joueurs_CONSTANTES.ListeDesAttributs[i]) == 0)
            joueur.Attributs.UpdateAttribut(Joueurs_CONSTANTES.ListeDesAttributs[i], 1);
        }

        // The raising loop draws a number below ListeDesAttributs.Count and skips it when this
        // list contains it or when it equals 24.
        List<byte> lesAttributsDuJoueur = new List<byte>();
        lesAttributsDuJoueur.AddRange(lesAttributsPrincipaux);
        lesAttributsDuJoueur.AddRange(lesAttributsSecondaires);
        lesAttributsDuJoueur.AddRange(lesAttributsTertiaires);

        // Calcul moyenne :
        joueur.CalculerMoyenneJoueur(true);

        // Calcul moyenne specifique
        int nombreDeSecurite = 0;
        // Updates the mean incrementally over 26 values: remove the old value, then add the new
        // one. With a mean of 10 and an attribute going from 8 to 9, (260 - 8) / 25 = 10.08 and
        // then (252 + 9) / 26 ≈ 10.04. The 10000 cap ends the loop if no eligible attribute can
        // still rise.
        while (joueur.EtatCivil.Moyenne < moyenne_joueur + 0.2D && nombreDeSecurite < 10000)
        {
          nombreDeSecurite++;
          int num = random.Next(0, Joueurs_CONSTANTES.ListeDesAttributs.Count);
          if (!lesAttributsDuJoueur.Contains((byte)num) && num != 24)
          {
            double attribut_joueur = joueur.Attributs.GetAttribut((byte)num);
            // Suppression de l'attribut
            joueur.EtatCivil.Moyenne = (joueur.EtatCivil.Moyenne * 26D - attribut_joueur) / 25D;
            attribut_joueur += 1.0D;
            if (attribut_joueur > 20D)
              attribut_joueur = 20D;
            joueur.Attributs.UpdateAttribut((byte)num, attribut_joueur);
            // Ajout augmente de l'attribut
            joueur.EtatCivil.Moyenne = (joueur.EtatCivil.Moyenne * 25D + attribut_joueur) / 26D;
          }
        }
        nombreDeSecurite = 0;
        // The lowering pass runs when the profile targets or the raising pass left the mean above
        // target + 0.2. Any attribute may drop here, but never below 1.
        while (joueur.EtatCivil.Moyenne > moyenne_joueur + 0.2 && nombreDeSecurite < 10000)
        {
          nombreDeSecurite++;
          int num = random.Next(0, Joueurs_CONSTANTES.ListeDesAttributs.Count);

          // Suppression de l'attribut
          double attribut_joueur = joueur.Attributs.GetAttribut((byte)num);
          joueur.EtatCivil.Moyenne = (joueur.EtatCivil.Moyenne * 26D - attribut_joueur) / 25D;
          attribut_joueur -= 1.0;
          if (attribut_joueur < 1D)
            attribut_joueur = 1D;
          joueur.Attributs.UpdateAttribut((byte)num, attribut_joueur);

          // Ajout diminue de l'attribut
          joueur.EtatCivil.Moyenne = (joueur.EtatCivil.Moyenne * 25D + attribut_joueur) / 26D;
        }

        // Calcul moyenne :
        joueur.CalculerMoyenneJoueur(true);
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLesAttributsDuJoueur"));
      }
    }

    /// <summary>
    /// With 254 the profile is looked up by Id; if none matches and the list is not empty,
    /// _typeProfil becomes 255 for this and every later player and a random profile is taken. With
    /// 254 and an empty list, null is returned; with 255 and an empty list, the indexing throws. In
    /// both cases CreerLesAttributsDuJoueur logs the exception and no attribute is set.
    /// </summary>
    private ProfilJoueur RechercherLeProfilDeJoueur(Random random, List<ProfilJoueur> _listeDesProfils)
    {
      ProfilJoueur profilJoueur = null;

      switch (_typeProfil)
      {
        case 254:
          profilJoueur = _listeDesProfils.Where(u => u.Id == _typeProfilId).FirstOrDefault();
          if (profilJoueur == null && _listeDesProfils.Count > 0)
          {
            _typeProfil = 255;
            profilJoueur = RechercherLeProfilDeJoueur(random, _listeDesProfils);
          }
          break;

        case 255:
        default:
          profilJoueur = _listeDesProfils[random.Next(0, _listeDesProfils.Count)];
          break;
      }
      return profilJoueur;
    }

    /// <summary>
    /// One of the three interests gets 5, one of the other two gets 2, and the last gets 0. Each of
    /// the six combinations has a 1 in 6 chance.
    /// </summary>
    private void GenererLesInteretsDuJoueur(Random random, Joueur joueur)
    {
      try
      {
        // Determination des centres d'interet du joueur :
        switch (random.Next(0, 3))
        {
          case 0:
            joueur.Mental.InteretPourArgent = 5;
            if (random.Next(0, 2) == 0)
            {
              joueur.Mental.InteretPourRenommeeEquipe = 2;
              joueur.Mental.InteretPourVille = 0;
            }
            else
            {
              joueur.Mental.InteretPourRenommeeEquipe = 0;
              joueur.Mental.InteretPourVille = 2;
            }
            break;

          case 1:
            joueur.Mental.InteretPourRenommeeEquipe = 5;
            if (random.Next(0, 2) == 0)
            {
              joueur.Mental.InteretPourArgent = 2;
              joueur.Mental.InteretPourVille = 0;
            }
            else
            {
              joueur.Mental.InteretPourArgent = 0;
              joueur.Mental.InteretPourVille = 2;
            }
            break;

          case 2:
          default:
            joueur.Mental.InteretPourVille = 5;
            if (random.Next(0, 2) == 0)
            {
              joueur.Mental.InteretPourArgent = 2;
              joueur.Mental.InteretPourRenommeeEquipe = 0;
            }
            else
            {
              joueur.Mental.InteretPourArgent = 0;
              joueur.Mental.InteretPourRenommeeEquipe = 2;
            }
            break;
        }
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GenererLesInteretsDuJoueur"));
      }
    }

    /// <summary>
    /// Skin colour is drawn first because it filters the hair styles. If no style fits the sex and
    /// skin colour, Next(0, 0) returns 0, the indexing throws, and the exception is logged with the
    /// hair left unset.
    /// </summary>
    private void CreerLaCoiffureEtLaCouleurDuJoueur(Random random, Joueur joueur, List<Coiffure> _coiffures)
    {
      try
      {
        //Generation couleurs de peau :
        joueur.EtatCivil.Couleur_peau = _repartitionCouleursDePeau.RechercherCouleurDePeau(random);

        //Selection coiffure possible :
        List<Coiffure> lesCoiffuresPossibles = _coiffures.Where(u => u.Sexe == _sexe && u.ListeCouleursPeauPossibles.Contains(joueur.EtatCivil.Couleur_peau)).ToList();

        //Coiffure du joueur determinee :
        Coiffure coiffureChoisis = lesCoiffuresPossibles[random.Next(0, lesCoiffuresPossibles.Count)];
        joueur.EtatCivil.TypeCoiffure = coiffureChoisis.TypeCoiffure;

        //Selection de la couleur de cheveux :
        byte couleurCheveuxChoisis = 255;
        int securityNumber = 0;
        // Up to five draws try to avoid colours 5 and 6, while 255 only marks that nothing was
        // drawn yet. After five misses, the first listed colour is taken even if it is 5 or 6, and
        // 0 is used when the style lists no colour.
        if (coiffureChoisis.ListeCouleursCheveuxPossibles.Count > 0)
          while ((couleurCheveuxChoisis == 255 || couleurCheveuxChoisis == 6 || couleurCheveuxChoisis == 5) && securityNumber < 5)
          {
            couleurCheveuxChoisis = coiffureChoisis.ListeCouleursCheveuxPossibles[random.Next(0, coiffureChoisis.ListeCouleursCheveuxPossibles.Count)];
            securityNumber++;
          }

        if (couleurCheveuxChoisis == 255 || couleurCheveuxChoisis == 6 || couleurCheveuxChoisis == 5)
        {
          if (coiffureChoisis.ListeCouleursCheveuxPossibles.Count > 0)
            couleurCheveuxChoisis = coiffureChoisis.ListeCouleursCheveuxPossibles[0];
          else
            couleurCheveuxChoisis = 0;
        }

        // Assignation de la couleur :
        joueur.EtatCivil.CouleurCheveux = couleurCheveuxChoisis;

        // Generation d'une barbe
        if (joueur.EtatCivil.Sexe == 0)
        {
          // Draws of 3 or 4 out of 0..4 give a beard, a 2-in-5 chance, and only men get one.
          if (random.Next(0, 5) >= 3)
            joueur.EtatCivil.TypeBarbe = Coiffures_CONSTANTES.RechercherBarbeAuHasard(random);
        }
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLaCoiffureEtLaCouleurDuJoueur"));
      }
    }

    /// <summary>
    /// Every language of the country is added at level 100. Language 2 is added only when missing,
    /// with an 80 % chance, at a level from 15 to 79.
    /// </summary>
    private void CreerLesLanguesParleesDuJoueur(Random random, Joueur joueur)
    {
      try
      {
        //Ajout des langues du pays du joueur :
        for (int i = 0; i < _paysDuJoueur.LanguesParlees.Count; i++)
        {
          joueur.EtatCivil.LanguesParlees.Add(new LangueDuJoueur(0, _paysDuJoueur.LanguesParlees[i].IdLangue, 100f));
        }

        //Generation d'une potentielle connaissance de l'anglais :
        if (joueur.EtatCivil.LanguesParlees.Count(u => u.IdLangue == 2) == 0)
          if (random.Next(0, 100) < 80)
            joueur.EtatCivil.LanguesParlees.Add(new LangueDuJoueur(0, 2, (float)random.Next(15, 80)));
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLesLanguesParleesDuJoueur"));
      }
    }

    /// <summary>
    /// Replaces any previous Mental object, which is why interests are generated after this call.
    /// Behaviour ranges from 0 to 2 and every other trait from 1 to 20, since the upper bounds of
    /// Next are exclusive.
    /// </summary>
    private void CreerLesCaracteristiquesMentalesDuJoueur(Random random, Joueur joueur)
    {
      try
      {
        //Creer les caracteristiques mentales du joueur :
        joueur.Mental = new JoueurMental
        {
          Caractere_comportement = Convert.ToByte(random.Next(0, 3)),
          Loyaute = Convert.ToByte(random.Next(1, 21)),
          Travail = random.Next(1, 21),
          Comprehension = random.Next(1, 21),
          Confiance = random.Next(1, 21),
          Sociabilite = random.Next(1, 21),
          BesoinSociabilite = random.Next(1, 21),
          Patience = random.Next(1, 21),
          Diplomatie = random.Next(1, 21)
        };
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLesCaracteristiquesMentalesDuJoueur"));
      }
    }

    /// <summary>
    /// Index 1 feeds Main_droite and index 0 feeds Main_gauche; exactly one of them is 100 and the
    /// other stays 0.
    /// </summary>
    private byte[] RechercherAptitudesMains(Random random)
    {
      byte[] AptitudesMains = new byte[2];

      // On affecte la main droite pour 90% des droitiers et 10% des gauchiers...
      if (random.Next(0, 100) < 90)
        AptitudesMains[1] = 100;
      else
        AptitudesMains[0] = 100;

      return AptitudesMains;
    }

    /// <summary>
    /// The base weight is height - 100 minus the height above 150 divided by 4 for men (190 gives
    /// 80) or by 2.5 for women (180 gives 68). Ailiers then gain up to 9 or 6, and interieurs and
    /// pivots up to 19 or 14. The inner switch has only a default branch, so this applies to every
    /// height; other sexes get 80.
    /// </summary>
    private short RechercherPoids(byte poste_principal, byte taille, Random random)
    {
      short poids = 80;
      switch (_sexe)
      {
        // MEN :
        case 0:
          switch (taille)
          {
            default:
              poids = Convert.ToInt16(Math.Round(taille - 100 - (taille - 150) / 4D, 0));
              if (poste_principal == 3)
                poids += (short)random.Next(0, 10);
              else if (poste_principal == 4 || poste_principal == 5)
                poids += (short)random.Next(0, 20);
              break;
          }
          break;

        // WOMAN
        case 1:
          switch (taille)
          {
            default:
              poids = Convert.ToInt16(Math.Round(taille - 100 - (taille - 150) / 2.5D, 0));
              if (poste_principal == 3)
                poids += (short)random.Next(0, 7);
              else if (poste_principal == 4 || poste_principal == 5)
                poids += (short)random.Next(0, 15);
              break;
          }
          break;
      }
      return poids;
    }

    private byte RechercherRenommeeNationale(Random random)
    {
      // Five points are lost per division below the first, clamped to 1..20. Division 1 gives 20,
      // 3 gives 10, and 5 or more gives 1; division 0 gives 25, which is clamped to 20.
      double renommee = Math.Round(20D - (_divisionCompetition - 1) * 5, 0);
      byte renommeeNationale;
      if (renommee < 1)
        renommeeNationale = 1;
      else if (renommee > 20)
        renommeeNationale = 20;
      else
        renommeeNationale = Convert.ToByte(renommee);

      return renommeeNationale;
    }

    private byte RechercherRenommeeMondiale(Random random)
    {
      // The reputation is divided by 5, rounded, and clamped to 1..20. For example, 100 gives 20,
      // 37 gives 7, and 2 rounds to 0 and becomes 1.
      byte renommeeMondiale = Convert.ToByte(Math.Round(_reputationCompetition / 5D, 0));
      if (renommeeMondiale < 1)
        renommeeMondiale = 1;
      else if (renommeeMondiale > 20)
        renommeeMondiale = 20;

      return renommeeMondiale;
    }

    #endregion Methodes
  }
}
