/*
 * Tracks the crowd and hall background of a played match as byte codes. ChoisirFondSalle derives a
 * background level from the hall's attendance ratio. Each Trouver... method maps a game event, the
 * acting team's index and whether the last quarter is reached into a crowd code. Every such method
 * stores that code as the current state, records it in the parent match's score at position
 * en_cours - 1, then returns it. The parent MatchJoue must be set, with its Score and Salle
 * reachable, before these methods run.
 */
using System;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;

namespace LibMETIER.Matchs.Joue
{
   public class EtatSalle
   {
       #region variables privees

       /// <summary>
       /// Defaults to 50; no method of this class reads or changes it, so it is only exposed
       /// through PourcentageBruit.
       /// </summary>
       private int _pourcentageBruit = 50;

       /// <summary>
       /// Owning match. Its Score supplies the quarter counters and points and receives every crowd
       /// change, and its Salle supplies attendance, so every method below dereferences it.
       /// </summary>
       private MatchJoue _parentObjet = null;

       /// <summary>
       /// Last crowd code chosen by a Trouver... method; starts at 0.
       /// </summary>
       private byte _etatActuel = 0;

       /// <summary>
       /// Background level from ChoisirFondSalle: one of 0 to 6 or 8 to 11 when derived from
       /// attendance, or 5 when the hall has no room object. It stays 0 until that method runs.
       /// </summary>
       private byte _etatFondSalle = 0;

       #endregion

       #region getters / setters

        public int PourcentageBruit
       {
           get { return _pourcentageBruit; }
           set { _pourcentageBruit = value; }
       }
        public MatchJoue ParentObjet
        {
            get { return _parentObjet; }
            set { _parentObjet = value; }
        }
        public byte EtatActuel
        {
            get { return _etatActuel; }
            set { _etatActuel = value; }
        }
        public byte EtatFondSalle
        {
            get { return _etatFondSalle; }
            set { _etatFondSalle = value; }
        }
        #endregion

        #region constructeur
        /// <summary>
        /// Stores the owning match only; the background is not computed here, so EtatFondSalle
        /// stays 0 until ChoisirFondSalle is called.
        /// </summary>
        public EtatSalle(MatchJoue parent)
        {
            _parentObjet = parent;
            _etatActuel = 0;
        }
        #endregion


        #region etats


        #region utilisationpublic
        /// <summary>
        /// Met a jour le public 
        /// </summary>
        private void MettreAJourLEtatDuPublic(byte nouvel_etat, int en_cours)
        {
            // Shared tail of every Trouver... method: the new code becomes the current state, then
            // the score logs it at index en_cours - 1, so a caller passing en_cours = 1 writes
            // entry 0.
            _etatActuel = nouvel_etat;
            _parentObjet.Score.AjouterChangementDePublic(en_cours - 1, nouvel_etat);

        }
        #endregion

        #region fond de salle
        /// <summary>
        /// Recomputes the background level only while QuartTempsActuel is below 2; from then on the
        /// earlier value is kept. With no room object the level is forced to 5 whatever the
        /// quarter. Exceptions are logged through Monitoring and leave the previous level in place.
        /// </summary>
        public void ChoisirFondSalle()
        {
            try
            {
                if (_parentObjet.Salle.SalleObjet != null)
                {
                    if (_parentObjet.Score.QuartTempsActuel < 2)
                    {
                        // Attendance as a whole percentage of total tribune capacity. It is
                        // computed in double and rounded with Math.Round's default to-even rule,
                        // so 12.5 becomes 12. Example: 3000 of 4000 seats gives 75, which falls in
                        // the <= 75 band and yields 8. A zero capacity gives a non-finite value
                        // that fails every comparison below and ends in 11.
                        Double taux_occupation_tribunes = Math.Round((((Double)100 * _parentObjet.Salle.SalleObjet.getAffluenceTotale() /
                            _parentObjet.Salle.SalleObjet.getTribuneCapaciteTotale())), 0);

                        // Ten-point bands from 5 upward map to rising levels. The band above 55 up
                        // to 65 gives 6 and the next one gives 8, so 7 never comes out of this
                        // chain.
                        if (taux_occupation_tribunes <= 5)
                        {
                            _etatFondSalle = 0;
                        }
                        else if (taux_occupation_tribunes <= 15)
                        {
                            _etatFondSalle = 1;
                        }
                        else if (taux_occupation_tribunes <= 25)
                        {
                            _etatFondSalle = 2;
                        }
                        else if (taux_occupation_tribunes <= 35)
                        {
                            _etatFondSalle = 3;
                        }
                        else if (taux_occupation_tribunes <= 45)
                        {
                            _etatFondSalle = 4;
                        }
                        else if (taux_occupation_tribunes <= 55)
                        {
                            _etatFondSalle = 5;
                        }
                        else if (taux_occupation_tribunes <= 65)
                        {
                            _etatFondSalle = 6;
                        }
                        else if (taux_occupation_tribunes <= 75)
                        {
                            _etatFondSalle = 8;
                        }
                        else if (taux_occupation_tribunes <= 85)
                        {
                            _etatFondSalle = 9;
                        }
                        else if (taux_occupation_tribunes <= 93.0)
                        {
                            _etatFondSalle = 10;
                        }
                        else
                        {
                            _etatFondSalle = 11;
                        }
                    }
                }
                else
                {
                    // Without a room object there is no ratio to compute, so level 5 is set
                    // directly, even after the second quarter.
                    _etatFondSalle = 5;
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirFondSalle"));
            }
        }
        #endregion

        #region etat apres un evenement
        /// <summary>
        /// Made basket: in the last quarter or beyond (QuartTempsActuel &gt;= NombreDeQuartsTemps),
        /// team index 0 gives 15 and any other index gives 13; earlier quarters give 14 and 11. If
        /// reading the score throws, the code stays 0 and is still recorded. Any exception from the
        /// recording call itself is not caught here.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUnTirReussi(int index_equipe_qui_reussit, int en_cours)
        {
            byte etat_retour = 0;
            try
            {
                if (ParentObjet.Score.QuartTempsActuel >= ParentObjet.Score.NombreDeQuartsTemps)
                {
                    if (index_equipe_qui_reussit == 0)
                    {
                        etat_retour = 15;
                    }
                    else
                    {
                        etat_retour = 13;
                    }
                }
                else
                {
                    if (index_equipe_qui_reussit == 0)
                    {
                        etat_retour = 14;
                    }
                    else
                    {
                        etat_retour = 11;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUnTirReussi"));
            }

            MettreAJourLEtatDuPublic(etat_retour, en_cours);
            return etat_retour;
        }

        /// <summary>
        /// Missed shot: the last quarter gives 12 for team index 0 and 17 otherwise; earlier
        /// quarters give 10 and 16. Failure handling matches the made-basket case.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUnTirRate(int index_equipe_qui_rate, int en_cours)
        {
            byte etat_retour = 0;
            try
            {
                if (ParentObjet.Score.QuartTempsActuel >= ParentObjet.Score.NombreDeQuartsTemps)
                {
                    if (index_equipe_qui_rate == 0)
                    {
                        etat_retour = 12;
                    }
                    else
                    {
                        etat_retour = 17;
                    }
                }
                else
                {
                    if (index_equipe_qui_rate == 0)
                    {
                        etat_retour = 10;
                    }
                    else
                    {
                        etat_retour = 16;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUnTirRate"));
            }
            MettreAJourLEtatDuPublic(etat_retour, en_cours);
            return etat_retour;
        }

        /// <summary>
        /// A made free throw uses exactly the codes of a made basket (15/13 in the last quarter,
        /// 14/11 before), so the crowd reacts the same way to both.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUnLFReussi(int index_equipe_qui_reussit, int en_cours)
        {
            byte etat_retour = 0;
            try
            {
                if (ParentObjet.Score.QuartTempsActuel >= ParentObjet.Score.NombreDeQuartsTemps)
                {
                    if (index_equipe_qui_reussit == 0)
                    {
                        etat_retour = 15;
                    }
                    else
                    {
                        etat_retour = 13;
                    }
                }
                else
                {
                    if (index_equipe_qui_reussit == 0)
                    {
                        etat_retour = 14;
                    }
                    else
                    {
                        etat_retour = 11;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUnLFReussi"));
            }

            MettreAJourLEtatDuPublic(etat_retour, en_cours);
            return etat_retour;

        }

        /// <summary>
        /// A missed free throw mirrors the missed shot: 12/17 in the last quarter, 10/16 before.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUnLFRate(int index_equipe_qui_rate, int en_cours)
        {
            byte etat_retour = 0;
            try
            {
                if (ParentObjet.Score.QuartTempsActuel >= ParentObjet.Score.NombreDeQuartsTemps)
                {
                    if (index_equipe_qui_rate == 0)
                    {
                        etat_retour = 12;
                    }
                    else
                    {
                        etat_retour = 17;
                    }
                }
                else
                {
                    if (index_equipe_qui_rate == 0)
                    {
                        etat_retour = 10;
                    }
                    else
                    {
                        etat_retour = 16;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUnLFRate"));
            }
            MettreAJourLEtatDuPublic(etat_retour, en_cours);
            return etat_retour;

        }

        /// <summary>
        /// Interception, keyed on the intercepting team: 55 or 57 in the last quarter and 54 or 56
        /// before, with the first value going to index 0.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUneInterception(int index_equipe_qui_intercepte, int en_cours)
        {
            byte etat_retour = 0;
            try
            {
                if (ParentObjet.Score.QuartTempsActuel >= ParentObjet.Score.NombreDeQuartsTemps)
                {
                    if (index_equipe_qui_intercepte == 0)
                    {
                        etat_retour = 55;
                    }
                    else
                    {
                        etat_retour = 57;
                    }
                }
                else
                {
                    if (index_equipe_qui_intercepte == 0)
                    {
                        etat_retour = 54;
                    }
                    else
                    {
                        etat_retour = 56;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUneInterception"));
            }
            MettreAJourLEtatDuPublic(etat_retour, en_cours);
            return etat_retour;

        }

        /// <summary>
        /// Blocked shot, keyed on the blocking team: 71 or 73 in the last quarter and 70 or 72
        /// before, with the first value going to index 0.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUnTirContre(int index_equipe_qui_contre, int en_cours)
        {
            byte etat_retour = 0;
            try
            {
                if (ParentObjet.Score.QuartTempsActuel >= ParentObjet.Score.NombreDeQuartsTemps)
                {
                    if (index_equipe_qui_contre == 0)
                    {
                        etat_retour = 71;
                    }
                    else
                    {
                        etat_retour = 73;
                    }
                }
                else
                {
                    if (index_equipe_qui_contre == 0)
                    {
                        etat_retour = 70;
                    }
                    else
                    {
                        etat_retour = 72;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUnTirContre"));
            }
            MettreAJourLEtatDuPublic(etat_retour, en_cours);
            return etat_retour;

        }

        /// <summary>
        /// Lost ball, keyed on the team losing it: 51 or 53 in the last quarter and 50 or 52
        /// before, with the first value going to index 0.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUneBP(int index_equipe_qui_perd_la_balle, int en_cours)
        {
            byte etat_retour = 0;
            try
            {
                if (ParentObjet.Score.QuartTempsActuel >= ParentObjet.Score.NombreDeQuartsTemps)
                {
                    if (index_equipe_qui_perd_la_balle == 0)
                    {
                        etat_retour = 51;
                    }
                    else
                    {
                        etat_retour = 53;
                    }
                }
                else
                {
                    if (index_equipe_qui_perd_la_balle == 0)
                    {
                        etat_retour = 50;
                    }
                    else
                    {
                        etat_retour = 52;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUneBP"));
            }
            MettreAJourLEtatDuPublic(etat_retour, en_cours);
            return etat_retour;

        }

        /// <summary>
        /// The start of a possession only produces a code in the last quarter, and only when the
        /// background level read through the parent's hall object is at least 6; otherwise 0 is
        /// recorded.
        /// </summary>
        public byte TrouverLEtatDelaSalleEnDebutDePossession(int index_equipe_qui_a_la_balle, int en_cours)
        {
            byte etat_retour = 0;
            try
            {
                if (ParentObjet.Score.QuartTempsActuel >= ParentObjet.Score.NombreDeQuartsTemps
                         && (ParentObjet.Salle.EtatSalleObjet.EtatFondSalle >= 6))
                {
                    // A close game is a home-away gap under 6 points. For example, 80 to 76 gives
                    // a gap of 4, so index 0 gets 34 and any other index gets 30. With a gap of 6
                    // or more only index 0 gets a code, 33, and the other team keeps 0.
                    if (Math.Abs(ParentObjet.Score.GetPointsHome() - ParentObjet.Score.GetPointsAway()) < 6)
                    {
                        if (index_equipe_qui_a_la_balle == 0)
                        {
                            etat_retour = 34;
                        }
                        else
                        {
                            etat_retour = 30;
                        }
                    }
                    else
                    {
                        if (index_equipe_qui_a_la_balle == 0)
                        {
                            etat_retour = 33;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleEnDebutDePossession"));
            }
            MettreAJourLEtatDuPublic(etat_retour, en_cours);
            return etat_retour;

        }

        /// <summary>
        /// Team index 0 always gets 0 at the start of a free throw; any other index gets 31 in the
        /// last quarter and 32 before.
        /// </summary>
        public byte TrouverLEtatDelaSalleAuDebutDUnLF(int index_equipe_qui_a_la_balle, int en_cours)
        {
            byte etat_retour = 0;
            try
            {
                if (ParentObjet.Score.QuartTempsActuel >= ParentObjet.Score.NombreDeQuartsTemps)
                {
                    if (index_equipe_qui_a_la_balle == 0)
                    {
                        etat_retour = 0;
                    }
                    else
                    {
                        etat_retour = 31;
                    }
                }
                else
                {
                    if (index_equipe_qui_a_la_balle == 0)
                    {
                        etat_retour = 0;
                    }
                    else
                    {
                        etat_retour = 32;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleAuDebutDUnLF"));
            }
            MettreAJourLEtatDuPublic(etat_retour, en_cours);
            return etat_retour;

        }

        /// <summary>
        /// Fouls record and return 0 without reading the team index or the score.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUneFaute(int index_equipe_qui_fait_la_faute, int en_cours)
        {
            byte etat_retour = 0;
            MettreAJourLEtatDuPublic(etat_retour, en_cours);
            return etat_retour;

        }

        /// <summary>
        /// Injuries behave the same way: code 0 is recorded as the current crowd state and
        /// returned.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUneBlessure(int index_equipe_qui_a_une_blessure, int en_cours)
        {
            byte etat_retour = 0;
            MettreAJourLEtatDuPublic(etat_retour, en_cours);
            return etat_retour;
        }
        #endregion



        #endregion

    }
}
