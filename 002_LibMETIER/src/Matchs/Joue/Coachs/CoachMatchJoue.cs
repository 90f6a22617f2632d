/*
 * Represents a coach during a played match, tied to its team and built on the objective and action
 * lists of CoachMatch. The current objective is the first one in the list. When a list is too
 * short, the getters return a fresh default of waiting seated without the ball, lasting ten
 * seconds for objectives. SupprimerLesObjectifsSuivants trims the objectives back to the current
 * one, and BaisserEnervement lowers a coach's irritation by a fixed step.
 */
using System;

using LibCONSTANTES.Matchs;
using LibMETIER.Coachs;
using LibMETIER.Joueurs;
using LibMETIER.Matchs.Joue.Coachs;
using LibMETIER.Matchs.Joue.Reqs;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Coach;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using UnityEngine;
using Random = UnityEngine.Random;

namespace LibMETIER.Matchs.Joue.Coachs
{
  public class CoachMatchJoue : CoachMatch
  {
    #region Attributs

    private EquipeMatchJoue _equipeAssociee;
    public Position SittingPosition = null;
    public bool IsCoachSittingNow = false;
    public int LastEnCoursSitting { get; set; }
    public int LastEnCoursStanding { get; set; }
    /// <summary>
    /// These three counters start at -1, whereas the two properties above start at 0.
    /// </summary>
    public int LastEnCoursCalmingDownPlayer = -1;
    public int LastEnCoursCongratulatingPlayer = -1;
    public int LastEnCoursAskForAFoulToTheReferee = -1;

    #endregion Attributs

    #region Properties

    public EquipeMatchJoue EquipeAssociee
    {
      get { return _equipeAssociee; }
      set { _equipeAssociee = value; }
    }

    #endregion Properties

    #region Constructors

    /// <summary>
    /// The team is stored before Initialiser runs. An exception there is logged with the coach id,
    /// and construction still completes.
    /// </summary>
    public CoachMatchJoue(Coach objet_coach, EquipeMatchJoue _parent) :
      base(objet_coach)
    {
      _equipeAssociee = _parent;
      try
      {
        Initialiser();
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, GetType() + " > " + objet_coach.IdCoach + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
      }
    }

    /// <summary>
    /// Le coach d'une équipe qui n'en a pas : un entraîneur adjoint aux valeurs moyennes, sans objet coach, comme au match simulé
    /// </summary>
    public CoachMatchJoue() :
      base(0, "Entraineur Adjoint", "", 1, 1, 1980, 1, 2, 5, 7, 3, 5, 5, 5)
    {
      Initialiser();
    }

    #endregion Constructors

    #region AccessesMethods

    #endregion AccessesMethods

    #region Methodes

    public void Initialiser()
    {
    }

    /// <summary>
    /// The fallback is a new object on each call and is never added to the list, so its wait
    /// progress does not carry over between calls.
    /// </summary>
    public override ObjectifARealiser GetObjectifARealiserEnCours()
    {
      if (_listeDesObjectifsARealiser.Count > 0)
        return _listeDesObjectifsARealiser[0];
      else
        return new ObjectifARealiser
        {
          ElementDESystemeAAccomplir = new AttendreSansBallonCoachAssis
            {
              AttenteEffectueeEnMs = 0,
              DureeAttenteEnMs = (long)(10 * Temps_CONSTANTES.MS_DANS_UNE_SECONDE)
            },
          EstAtteint = false
        };
    }

    public override ActionRealisee GetDerniereActionRealisee()
    {
      if (_listeDesActionsRealisees.Count > 0)
        return _listeDesActionsRealisees[_listeDesActionsRealisees.Count - 1];
      else
        return new ActionRealisee
        {
          ElementSysteme = new AttendreSansBallonCoachAssis()
        };
    }

    /// <summary>
    /// Needs at least two actions; with one or none, it returns the same kind of fresh seated-wait
    /// action as GetDerniereActionRealisee does for an empty list.
    /// </summary>
    public override ActionRealisee GetAvantDerniereActionRealisee()
    {
      if (_listeDesActionsRealisees.Count > 1)
        return _listeDesActionsRealisees[_listeDesActionsRealisees.Count - 2];
      else
        return new ActionRealisee
        {
          ElementSysteme = new AttendreSansBallonCoachAssis()
        };
    }

    public void SOCCuperDuPathFinder(ReqFaitTonBoulotCoach req, Position _positionAAtteindre, bool defenseur, bool PuisJeAllerDehors)
    {

    }

    #region Objectifs

    /// <summary>
    /// Removes entries at index 1 until only the first objective remains, then drops that one too
    /// when asked. On an empty list it does nothing.
    /// </summary>
    public void SupprimerLesObjectifsSuivants(bool supprimer_premier_objectif)
    {
      while (_listeDesObjectifsARealiser.Count > 1)
        _listeDesObjectifsARealiser.RemoveAt(1);
      if (supprimer_premier_objectif)
        if (_listeDesObjectifsARealiser.Count > 0)
          _listeDesObjectifsARealiser.RemoveAt(0);
    }

    #endregion Objectifs

    #region Preparation

    #region RegleTactique

    #endregion RegleTactique

    #endregion Preparation

    #region AttaqueBallonCoachConnard

    #endregion AttaqueBallonCoachConnard

    #endregion Methodes

    #region Methodes

    /// <summary>
    /// Affiche les informations relatives a la classe sous forme d'une chaine de caracteres
    /// </summary>
    /// <returns>Chaine de caractere</returns>
    public override string ToString()
    {
      // Without a coach object, the type name is returned instead.
      if (CoachObjet != null)
        return CoachObjet.ToString();
      else
        return GetType().ToString();
    }

    public void BaisserEnervement(ReqFaitTonBoulotCoach req)
    {
      // Lowers the irritation of the coach carried by the request, which need not be this
      // instance, by a fixed step per call. No lower bound is applied here.
      req.CoachConcerne.Enervement -= 0.0027555555;
    }

    #endregion Methodes
  }
}
