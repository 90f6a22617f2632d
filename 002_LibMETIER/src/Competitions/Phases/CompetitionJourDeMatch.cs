using System;

namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// Le jour de la semaine où se joue un match d'une phase. Un tour, un index de match, un
    /// groupe ou une conférence à 0 valent pour tous.
    /// </summary>
    public class CompetitionJourDeMatch
    {
        private byte _ordre;
        private byte _tour;
        private int _indexMatch;
        private int _groupe;
        private int _idConference;
        private DayOfWeek _jourDeLaSemaine;

        public CompetitionJourDeMatch(byte ordre, byte tour, int index_match, int groupe, int id_conference, DayOfWeek jour_de_la_semaine)
        {
            _ordre = ordre;
            _tour = tour;
            _indexMatch = index_match;
            _groupe = groupe;
            _idConference = id_conference;
            _jourDeLaSemaine = jour_de_la_semaine;
        }

        public byte Ordre { get { return _ordre; } }
        public byte Tour { get { return _tour; } }
        public int IndexMatch { get { return _indexMatch; } }
        public int Groupe { get { return _groupe; } }
        public int IdConference { get { return _idConference; } }
        public DayOfWeek JourDeLaSemaine { get { return _jourDeLaSemaine; } }
    }
}
