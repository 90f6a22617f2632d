/*
 * Declares an empty service class with no members.
 */
using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibSVC.Joueurs;
using LibTRANSVERSE.Const;
using LibTRANSVERSE.Helper;

namespace LibSVC.Joueurs
{
    public class Forme_SVC
    {
     
    }
}
