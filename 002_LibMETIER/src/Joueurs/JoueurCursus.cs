/*
 * Records how many years a player has spent in one competition, keyed by player id and competition
 * id. An instance is loaded from a SQLite row or built for a new pairing, and only the year count
 * can change afterwards.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs
{
  #region Classes JoueurCursus

  public class JoueurCursus
  {
    #region Attributs

    private int _idJoueur;
    private int _idCompetition;
    private byte _anneesEffectuees;
    
    #endregion Attributs

    #region Constructeurs

    public JoueurCursus()
    {
      _idJoueur = 0;
      _idCompetition = 0;
      _anneesEffectuees = 0;
    }

    /// <summary>
    /// Reads id_joueur, id_competition and annees_effectuees; a missing column or a bad value is
    /// logged, and any field not read yet stays 0.
    /// </summary>
    public JoueurCursus(SQLiteDataReader r)
    {
      try
      {
        _idJoueur = Convert.ToInt32(r["id_joueur"]);
        _idCompetition = Convert.ToInt32(r["id_competition"]);
        _anneesEffectuees = Convert.ToByte(r["annees_effectuees"]);
      }
      catch (Exception e)
      {
        Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
      }
    }

    /// <summary>
    /// The year count starts at 0.
    /// </summary>
    public JoueurCursus(int id_joueur, int id_competition)
    {
      _idJoueur = id_joueur;
      _idCompetition = id_competition;
    }

    #endregion Constructeurs

    #region Getteurs & Setteurs

    public byte AnneesEffectuees { get => _anneesEffectuees; set => _anneesEffectuees = value; }
    public int IdJoueur { get => _idJoueur; }
    public int IdCompetition { get => _idCompetition; }

    #endregion Getteurs & Setteurs
  }

  #endregion class JoueurCursus
}
