using LibBDD;
using LibCONSTANTES.Calendriers;
using LibLOCA;
using LibMEMOIRE;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.MELTANIA;
using LibMETIER.Joueurs;
using LibSVC.Competitions.Clubs;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Messageries
{
	public partial class Messagerie_SVC
	{
	}
}
