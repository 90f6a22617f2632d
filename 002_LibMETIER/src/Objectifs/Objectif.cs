namespace LibMETIER.Objectifs
{
    /// <summary>
    /// L'objectif d'une équipe dans une compétition pour la saison : celui que fixent les dirigeants
    /// et celui que vise le coach (la phase à atteindre)
    /// </summary>
    public class Objectif
    {
        private int _idEquipe;
        private int _idCompetition;
        private byte _objectifDirigeant;
        private byte _objectifCoach;

        public Objectif(int id_equipe, int id_competition, byte objectif_dirigeant, byte objectif_coach)
        {
            _idEquipe = id_equipe;
            _idCompetition = id_competition;
            _objectifDirigeant = objectif_dirigeant;
            _objectifCoach = objectif_coach;
        }

        public int Id_equipe { get { return _idEquipe; } }
        public int IdCompetition { get { return _idCompetition; } }
        public byte Objectif_dirigeant { get { return _objectifDirigeant; } set { _objectifDirigeant = value; } }
        public byte Objectif_coach { get { return _objectifCoach; } set { _objectifCoach = value; } }

        /// <summary>
        /// La compétition et les deux objectifs, pour les journaux : "12 : 3/4"
        /// </summary>
        public override string ToString()
        {
            return _idCompetition + " : " + _objectifDirigeant + "/" + _objectifCoach;
        }
    }
}
