/*
 * Regular season of an espoir competition that schedules no matches. CreerCalendrierPhase only
 * sets up standings for the teams qualified at the start, dated at the phase start. Its
 * end-of-phase event and progress update are added by PhaseSaisonReguliereClassique of the
 * associated club competition.
 */
using LibMETIER.Classements;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Xml.XPath;
using LibDAO.Calendriers;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;

using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;


namespace LibSVC.Competitions.Phases.PhasesClassements
{
    public class PhaseSaisonReguliereClassiqueEspoir : PhaseSaisonReguliereClassique
    {
        public PhaseSaisonReguliereClassiqueEspoir(SQLiteDataReader r): base(r)
        {

        }

        public override void CreerCalendrierPhase(Competition competition)
        {

            List<int> lesEquipeesQualifieesAuDebut = RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), Calculs.GetAnneeDebut());
            InitialiserLesClassements(competition, lesEquipeesQualifieesAuDebut, RechercherDateDebutPhase(competition));
        }
    }
}
