using LibMETIER.IHM;
using LibMETIER.Options;
using LibMEMOIRE.Coachs;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Evenements;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibMEMOIRE.Partie
{
    /// <summary>
    /// L'ensemble des variables pour les pages
    /// </summary>
    public class Pages_Memoire
    {

    }
}
