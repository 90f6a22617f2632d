/*
 * Scores an invitation for the player to visit the club's facilities and picks the localized
 * reply. CalculerEffetManifestationInteret builds _effet from four parts: the player's existing
 * interest in the club, a random base, the club's renown and the total stand capacity of its hall.
 * It then maps the total to a refusal, lukewarm or positive reply. SimulerLEffetDeLaManifestation
 * instead draws a random effect around the renown-based influence, positive in most draws.
 */
using System;
using LibMETIER.Joueurs.ManifestationInterets;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using System.Linq;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes.Clubs;
using LibSVC.Equipes.Clubs;
using LibSVC.Equipes;
using LibLOCA;
using LibTRANSVERSE.Helper;

namespace LibSVC.Joueurs.ManifestationInterets
{
    /// <summary>
    /// Classe représentant l'invitation du joueur par le dirigeant d'équipe
    /// pour visiter les infrastructures
    /// </summary>
    public class InvitationVisiteInfrastructures : ManifestationInteret
    {
        public InvitationVisiteInfrastructures(int id_joueur, int id_equipe, DateTime date)
            : base(id_joueur, id_equipe, date, 6, 3, 10000, 0, 0)
        { }

        public override void CalculerEffetManifestationInteret()
        {
            try
            {
                Joueur joueurVisite = Joueurs_SVC.RechercherJoueurParId(this._idJoueur);
                string sexe = Design.Design_SVC.RechercherStringSexe(joueurVisite.EtatCivil.Sexe);
                // Only the first interest entry for this club is used; a missing entry simply
                // earns no bonus.
                JoueurInteret joueurInteret = joueurVisite.Mental.ListeInterets.Where(u => u.IdEquipe == _idEquipe).FirstOrDefault();

                _effet = 0;
                // An interest of 10 or more adds a flat 10, then Next(5, 10) adds 5 to 9.
                if (joueurInteret != null && joueurInteret.ValeurInteret >= 10)
                {
                    _effet += 10;
                }
                _effet += (short)Partie_Memoire.random.Next(5, 10);

                EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(this._idEquipe);
                // Renown above 60 on either scale adds 2 to 4. Otherwise, renown of 20 or less on
                // either scale removes 2 to 4, and anything between leaves the score alone.
                if (equipe.Renomee > 60 || equipe.RenomeeNationale > 60)
                {
                    _effet += (short)Partie_Memoire.random.Next(2, 5);
                }
                else
                {
                    if (equipe.Renomee <= 20 || equipe.RenomeeNationale <= 20)
                    {
                        _effet -= (short)Partie_Memoire.random.Next(2, 5);
                    }
                }

                // A club without a hall skips this step. The brackets are: under 500 gives -10,
                // under 1500 gives -5, under 5000 gives +3, under 10000 gives +7, and the rest
                // +12.
                if (equipe.Salle != null)
                {
                    int nombreDePlace = equipe.Salle.getTribuneCapaciteTotale();
                    if (nombreDePlace < 500)
                    {
                        _effet -= 10;
                    }
                    else if (nombreDePlace < 1500)
                    {
                        _effet -= 5;
                    }
                    else if (nombreDePlace < 5000)
                    {
                        _effet += 3;
                    }
                    else if (nombreDePlace < 10000)
                    {
                        _effet += 7;
                    }
                    else
                    {
                        _effet += 12;
                    }
                }


                // Example: interest 12 (+10), base draw 7, renown 70 with draw 3, and capacity
                // 2000 (+3) give 23, above 10, so the OUI reply. A total below 2 refuses, and 2 to
                // 10 is BOF.
                if (_effet < 2)
                {
                    this._reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_INVITER_INFRASTRUCTURES_NON" + sexe);
                }
                else
                {
                    if (_effet <= 10)
                    {
                        this._reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_INVITER_INFRASTRUCTURES_BOF" + sexe);
                    }
                    else
                    {
                        this._reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_INVITER_INFRASTRUCTURES_OUI" + sexe);
                    }
                }

            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerEffetManifestationInteret"));
            }
        }

        public override void SimulerLEffetDeLaManifestation(EquipeClub equipe)
        {
            // Next(0, 15) yields 0 to 14, so the invitation helps in 13 of 15 draws. On each side,
            // 8 of 10 draws of Next(10, 20) take the smaller amount (+5 to 8 or -1 to 4) and the
            // rest the larger one (+8 to 13 or -5 to 9).
            _effet = RechercherInfluenceDeLaRenommee(equipe);
            //On simule le fait que que de toute facon le joueur soit invité
            if (Partie_Memoire.random.Next(0, 15) < 13)
            {
                if (Partie_Memoire.random.Next(10, 20) < 18)
                {
                    _effet += (byte)(Partie_Memoire.random.Next(5, 9));
                }
                else
                {
                    _effet += (byte)(Partie_Memoire.random.Next(8, 14));
                }
            }
            else
            {
                if (Partie_Memoire.random.Next(10, 20) < 18)
                {
                    _effet -= (byte)(Partie_Memoire.random.Next(1, 5));
                }
                else
                {
                    _effet -= (byte)(Partie_Memoire.random.Next(5, 10));
                }
            }
        }


    }
}
