using LibBDD;
using LibCONSTANTES.Calendriers;
using LibCONSTANTES.Messageries;
using LibDAO.Messageries;
using LibLOCA;
using LibMEMOIRE;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.MELTANIA;
using LibMETIER.Joueurs;
using LibMETIER.Messageries;
using LibMETIER.Personnage;
using LibMETIER.Transaction;
using LibSVC.Competitions.Clubs;
using LibSVC.Competitions.Coupes;
using LibSVC.Competitions.Decideur;
using LibSVC.Competitions.MELTANIA;
using LibSVC.Competitions.Offres_Article;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Messageries
{
	public partial class Messagerie_SVC
	{
	}
}
