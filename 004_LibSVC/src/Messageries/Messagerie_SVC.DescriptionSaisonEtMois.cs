/*
 * Builds player descriptions as lists of Sentence: the season lookup forwards to a wider overload
 * with no competition and a final true flag, while the month lookup returns null.
 */
using LibMETIER.Competitions;
using LibMETIER.Equipes.Clubs;
using System.Collections.Generic;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using System;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {

        //========================
        // JOUEURS
        public static List<Sentence> RechercherDescriptionSaisonJoueur(Joueur joueur, short annee_debut, DateTime date_max, bool displayIfNoGames)
        {
            // The cast gives the null argument a Competition type so the compiler can resolve the
            // overload.
            return RechercherDescriptionSaisonJoueur(joueur, (Competition)null, annee_debut, date_max, displayIfNoGames, true);
        }
        //========================
        // Description d'un moois d'un joueur
        //========================
        public static List<Sentence> RechercherDescriptionMoisJoueur(Joueur joueur, EquipeClub equipe, Competition competition, short annee, byte mois, DateTime date_max)
        {
            // Callers get null rather than an empty list and must check before iterating.
            return null;
        }
    }
}
