/*
 * Writes modified player attributes from the in-memory player list back to the SQLite database on
 * a dedicated thread. LancerThread starts a foreground, highest-priority thread running
 * routineBisMajNotes. That routine makes one pass under a lock on the list inside a single
 * transaction, saving each modified player's attributes and recomputing their average.
 * routineMajNotes is a looping variant that repeats the save under a named mutex until
 * _isThreadFini is set. After each pass it resets the SQLite connection and raises _isTravailFini.
 */
using LibMEMOIRE.Joueurs;
using System;
using System.Threading;
using LibBDD;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;

namespace LibSVC.Joueurs
{
    public class ThreadMajNotes
    {
        public static Thread _majNotesJoueurs;
        public static Thread _ThreadmajNotesJoueurs;
        /// <summary>
        /// A named mutex is visible system-wide under that name; it is created unowned.
        /// </summary>
        public static Mutex _mutexMajNotes = new Mutex(false, "mutex maj notes");
        /// <summary>
        /// Setting this to true stops routineMajNotes after its current pass.
        /// </summary>
        public static Boolean _isThreadFini = false;

        /******************************************************/
        public static Boolean _isTravailFini = false;
        
        public static void routineMajNotes()
        {
            try
            {
                while (!_isThreadFini)
                {
                    // _isTravailFini stays false while a pass runs and becomes true once the saves
                    // and the connection reset are done.
                    _isTravailFini = false;
                    _mutexMajNotes.WaitOne();
                    // The count is read once per pass, so players added during the pass wait for
                    // the next one.
                    int nbJoueurs = Joueurs_Memoire.ListeJoueurs.Count;

                    for (int i = 0; i < nbJoueurs; i++)
                    {
                        if (Joueurs_Memoire.ListeJoueurs[i] != null && Joueurs_Memoire.ListeJoueurs[i].Attributs.IsModified)
                        {
                            Joueurs_SVC.UpdateTousLesAttributsDuJoueur(Joueurs_Memoire.ListeJoueurs[i].Attributs);
                        }
                    }
                    LibBDD.Connexion_Bdd.resetCurrentSQLiteConnection();
                    _isTravailFini = true;
                    
                    // The 100 ms pause happens while the mutex is still held, so other waiters
                    // stay blocked until it ends.
                    Thread.Sleep(100);

                    _mutexMajNotes.ReleaseMutex();
                }
            }
            catch (Exception exc)
            {
                // The catch sits outside the loop, so an exception ends the whole loop, not just
                // the current pass.
                Monitoring.Exception(exc, "ThreadMajNotes > routineMajNotes");
            }
        }

        /// <summary>
        /// thread qui met a jour les attributs modifié des joueurs.
        /// </summary>
        public static void LancerThread()
        {
            try
            {
                _ThreadmajNotesJoueurs = new Thread(routineBisMajNotes);
                // A foreground thread keeps the process alive until the pass finishes.
                _ThreadmajNotesJoueurs.IsBackground = false;
                _ThreadmajNotesJoueurs.Name = "thread maj notes joueurs";
                _ThreadmajNotesJoueurs.Priority = ThreadPriority.Highest;
                _ThreadmajNotesJoueurs.Start();
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, "threadmajNotes > " + MethodInfoHelper.GetCurrentMethod("LancerThread"));
            }
        }

        public static void routineBisMajNotes()
        {
            try
            {
                // With no player list there is nothing to save, and the method returns silently.
                if (Joueurs_Memoire.ListeJoueurs != null)
                    lock (Joueurs_Memoire.ListeJoueurs)
                    {
                        // All updates of this pass share one transaction, so the database receives
                        // either every update of the pass or none.
                        SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();
                        try
                        {
                        int nbJoueurs = Joueurs_Memoire.ListeJoueurs.Count;

                        for (int i = 0; i < nbJoueurs; i++)
                        {
                            if (Joueurs_Memoire.ListeJoueurs[i] != null && Joueurs_Memoire.ListeJoueurs[i].Attributs.IsModified)
                            {
                                Joueurs_SVC.UpdateTousLesAttributsDuJoueur(Joueurs_Memoire.ListeJoueurs[i].Attributs);
                                // The average is recomputed by player id right after that player's
                                // attributes are saved.
                                Joueurs_SVC.CalculerMoyenneDuJoueur(Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdJoueur);
                            }

                        }
                        // An exception before this line skips the commit; the transaction is rolled
                        // back and the exception is logged.
                        Connexion_Bdd.CommiterTransaction(transaction);
                        }
                        catch
                        {
                            Connexion_Bdd.AnnulerTransaction(transaction);
                            throw;
                        }
                        finally
                        {
                            transaction.Dispose();
                        }
                    }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, "ThreadMajNotes > routineMajNotes");
            }

        }


    }
}
