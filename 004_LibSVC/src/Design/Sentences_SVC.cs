/*
 * Resolves the object behind a sentence link from its TypeLien code. Codes 1 to 4 look up a
 * player, team, coach or competition by the integer id in ObjetAssocie. Code 5 returns that id as
 * an int, and code 6 returns a competition paired with one of its phases. Code 0 and any unlisted
 * code give null.
 */
using LibMETIER.IHM;
using System;

namespace LibSVC.Design
{
    public class Sentences_SVC
    {
        public static object GetAssociatedObject(LinkSentence link)
        {
            object objectToReturn;
            switch (link.TypeLien)
            {
                case 0:
                    objectToReturn = null;
                    break;

                case 1:
                    objectToReturn = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(Convert.ToInt32(link.ObjetAssocie));
                    break;

                case 2:
                    objectToReturn = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(Convert.ToInt32(link.ObjetAssocie));
                    break;

                case 3:
                    objectToReturn = LibSVC.Coachs.Coachs_SVC.RechercherCoachParId(Convert.ToInt32(link.ObjetAssocie));
                    break;

                case 4:
                    objectToReturn = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(Convert.ToInt32(link.ObjetAssocie));
                    break;

                case 5:
                    objectToReturn = Convert.ToInt32(link.ObjetAssocie);
                    break;

                case 6:
                    // Type 6 expects ObjetAssocie to be an object array holding the competition id
                    // and then the phase id. The result is a two-element array: the competition,
                    // then the phase found through its Regles.
                    object[] objets = (object[])link.ObjetAssocie;
                    LibMETIER.Competitions.Competition comp = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(Convert.ToInt32(objets[0]));
                    objectToReturn = new object[] { comp, comp.Regles.RechercherPhaseDepuisId(Convert.ToInt32(objets[1]), true) };
                    break;

                default:
                    objectToReturn = null;
                    break;
            }
            return objectToReturn;
        }
    }
}
