using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Marche;
using LibMETIER.Resources;
using LibSVC.Joueurs;
using LibSVC.Matchs.Clubs;
using LibTRANSVERSE.Const;
using LibTRANSVERSE.Exceptions;
using LibTRANSVERSE.Helper;

namespace LibSVC.Joueurs
{
    /// <summary>
    /// Kept empty and has no members yet.
    /// </summary>
    public class Forme_SVC
    {
     
    }
}
