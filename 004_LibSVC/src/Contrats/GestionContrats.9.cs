using LibCONSTANTES.Concurrents;
using LibCONSTANTES.Contrats;
using LibCONSTANTES.Echelles;
using LibCONSTANTES.Privileges;
using LibCONSTANTES.ReglesJeu;
using LibCONSTANTES.TypesArgument;
using LibLOCA;
using LibMETIER.Concurrents;
using LibMETIER.Contrats;
using LibMETIER.Contrats.Clauses;
using LibMETIER.Contrats.ContratChoix;
using LibMETIER.Contrats.RaisonsRefus;
using LibMETIER.Ecoles;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Informations;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Echelles;
using LibSVC.Competitions;
using LibSVC.Concurrents;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using ee = LibMETIER.Echelles.CleEchelle;

namespace LibSVC.Contrats
{
    public partial class GestionContrats
    {
       
    }
}
