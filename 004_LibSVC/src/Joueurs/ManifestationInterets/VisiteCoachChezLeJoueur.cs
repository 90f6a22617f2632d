/*
 * Handles a coach visiting the player at home. It prices the trip from the distance between the
 * club's town and the player's birth town, and it scores the visit's effect.
 * CalculerEffetManifestationInteret always yields a positive score with the OUI reply.
 * SimulerLEffetDeLaManifestation adds a random gain to the renown-based influence.
 */
using System;
using LibMETIER.Geographie;
using LibMETIER.Joueurs.ManifestationInterets;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using System.Linq;
using LibMEMOIRE.Partie;
using LibSVC.Geographie;
using LibMETIER.Equipes.Clubs;
using LibLOCA;
using LibTRANSVERSE.Helper;

namespace LibSVC.Joueurs.ManifestationInterets
{
    /// <summary>
    /// Classe représentant une manifestation d'intérêt 
    /// du coach chez le joueur
    /// </summary>
    public class VisiteCoachChezLeJoueur : ManifestationInteret
    {

        public VisiteCoachChezLeJoueur(int id_joueur, int id_equipe, DateTime date)
            : base(id_joueur, id_equipe, date, 5, 10, 5000, 0, 0)
        { }

        #region Méthodes

        /// <summary>
        /// Méthode permettant de recherche le coût de la visite du coach chez le joueur
        /// à partir de l'endroit d'où il vient
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="equipe_qui_visite"></param>
        /// <returns></returns>
        public double RechercherCoutDeLaVisiteChezLeJoueur(Joueur joueur, EquipeClub equipe_qui_visite)
        {
            // The cost starts at 5000 and stays there when either town is not found. The result is
            // also kept in _cout.
            _cout = 5000;

            Ville villeNaissance = Villes_SVC.RechercherVilleParId(joueur.EtatCivil.IdVilleNaissance);
            Ville villeEquipe = Villes_SVC.RechercherVilleParId(equipe_qui_visite.IdVille);

            if (villeNaissance != null && villeEquipe != null)
            {
                // Distance brackets scale the cost: under 200 x1, under 500 x1.1, under 1000
                // x1.15, under 2000 x1.3, under 3000 x1.5, under 4000 x1.7, under 5000 x1.9,
                // otherwise x2. Example: a distance of 1500 gives 5000 * 1.3 = 6500.
                double distance = Villes_SVC.RechercherLaDistanceEntreDeuxVilles(villeEquipe, villeNaissance);
                double multiplicateur = 1;
                if (distance < 200)
                {
                    multiplicateur = 1;
                }
                else if (distance < 500)
                {
                    multiplicateur = 1.1;
                }
                else if (distance < 1000)
                {
                    multiplicateur = 1.15;
                }
                else if (distance < 2000)
                {
                    multiplicateur = 1.3;
                }
                else if (distance < 3000)
                {
                    multiplicateur = 1.5;
                }
                else if (distance < 4000)
                {
                    multiplicateur = 1.7;
                }
                else if (distance < 5000)
                {
                    multiplicateur = 1.9;
                }
                else
                {
                    multiplicateur = 2;
                }

                // The largest result, 10000, fits the Int16 range that Convert.ToInt16 requires.
                _cout = Convert.ToInt16(5000d * multiplicateur);
            }

            return _cout;
        }

        #endregion Méthodes

        #region METHODES - Getter / Setters pour la simulation

        public override void CalculerEffetManifestationInteret()
        {
            try
            {
                Joueur joueurVisite = Joueurs_SVC.RechercherJoueurParId(this._idJoueur);
                string sexe = Design.Design_SVC.RechercherStringSexe(joueurVisite.EtatCivil.Sexe);
                JoueurInteret joueurInteret = joueurVisite.Mental.ListeInterets.Where(u => u.IdEquipe == _idEquipe).FirstOrDefault();

                _effet = 0;
                // An interest of 10 or more in the club adds 10, and Next(10, 15) adds 10 to 14.
                // The score is therefore 10 to 24, and the reply is always the OUI text.
                if (joueurInteret != null && joueurInteret.ValeurInteret >= 10)
                {
                    _effet += 10;
                }
                _effet += (short)Partie_Memoire.random.Next(10, 15);
                this._reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_VISITER_JOUEUR_OUI" + sexe);

            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerEffetManifestationInteret"));
            }
        }

        public override void SimulerLEffetDeLaManifestation(EquipeClub equipe)
        {
            _effet = RechercherInfluenceDeLaRenommee(equipe);
            // 8 of 10 draws of Next(10, 20) add 14 to 17, and the rest add 8 to 15, so this
            // simulation never lowers the influence.
            if (Partie_Memoire.random.Next(10, 20) < 18)
            {
                _effet += (byte)(Partie_Memoire.random.Next(14, 18));
            }
            else
            {
                _effet += (byte)(Partie_Memoire.random.Next(8, 16));
            }
        }
        #endregion METHODES - Getter / Setters pour la simulation
    }
}
