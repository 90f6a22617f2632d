using System.Collections.Generic;

namespace LibMETIER.Competitions
{
    /// <summary>
    /// Une compétition (championnat ou coupe de clubs, compétition de sélections) et ses règles
    /// </summary>
    public class Competition
    {
        /// <summary>
        /// L'identifiant du championnat MELTANIA
        /// </summary>
        public const int Championnat_MELTANIA_ID = 44;
        /// <summary>
        /// La réputation d'une compétition va de 0 à REPUTATION_MAX
        /// </summary>
        public const byte REPUTATION_MAX = 100;
        /// <summary>
        /// Le type des matchs des étoiles, qu'on laisse hors des statistiques
        /// </summary>
        public const byte TYPE_COMP_ALL_STAR = 60;

        protected int _id;
        protected string _nomCompetition;
        protected byte _typeCompetition;
        protected ReglesCompetition _regles;
        protected byte _typeDeSimulation;
        protected byte _reputation;
        protected byte _sexe;
        protected byte _categorieAgeCalendrier;

        protected int _championnatPays;
        protected string _abrevChamp;
        protected string _abrevLogo;
        protected byte _division;
        protected int _idContinent;
        protected string _nomOrganisateur;
        protected bool _isActive;
        protected List<CompetitionAssociee> _competitionsAssociees;

        public Competition()
        {
            _nomCompetition = "";
            _abrevChamp = "";
            _abrevLogo = "";
            _nomOrganisateur = "";
            _regles = new ReglesCompetition();
            _competitionsAssociees = new List<CompetitionAssociee>();
        }

        /// <summary>
        /// Le pays de la compétition (0 pour une compétition sans pays)
        /// </summary>
        public int ChampionnatPays
        {
            get { return _championnatPays; }
            set { _championnatPays = value; }
        }

        /// <summary>
        /// Le nom court de la compétition
        /// </summary>
        public string AbrevChamp
        {
            get { return _abrevChamp; }
            set { _abrevChamp = value; }
        }

        /// <summary>
        /// Le nom du logo de la compétition
        /// </summary>
        public string AbrevLogo
        {
            get { return _abrevLogo; }
            set { _abrevLogo = value; }
        }

        /// <summary>
        /// Le niveau de la compétition dans son pays (1 pour la première division)
        /// </summary>
        public byte Division
        {
            get { return _division; }
            set { _division = value; }
        }

        /// <summary>
        /// Le continent de la compétition (0 pour une compétition mondiale)
        /// </summary>
        public int IdContinent
        {
            get { return _idContinent; }
            set { _idContinent = value; }
        }

        /// <summary>
        /// Le nom de l'organisme qui organise la compétition
        /// </summary>
        public string NomOrganisateur
        {
            get { return _nomOrganisateur; }
            set { _nomOrganisateur = value; }
        }

        /// <summary>
        /// La compétition se joue dans la partie
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        /// <summary>
        /// Les compétitions liées à celle-ci (sa compétition d'espoirs ...)
        /// </summary>
        public List<CompetitionAssociee> CompetitionsAssociees
        {
            get { return _competitionsAssociees; }
            set { _competitionsAssociees = value; }
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string NomCompetition
        {
            get { return _nomCompetition; }
            set { _nomCompetition = value; }
        }

        public byte TypeCompetition
        {
            get { return _typeCompetition; }
            set { _typeCompetition = value; }
        }

        /// <summary>
        /// Le prestige de la compétition, de 0 à REPUTATION_MAX
        /// </summary>
        public byte Reputation
        {
            get { return _reputation; }
            set { _reputation = value; }
        }

        /// <summary>
        /// Le sexe des joueurs de la compétition
        /// </summary>
        public byte Sexe
        {
            get { return _sexe; }
            set { _sexe = value; }
        }

        /// <summary>
        /// 0 pour une compétition de professionnels, 1 pour une compétition d'espoirs
        /// </summary>
        public byte CategorieAgeCalendrier
        {
            get { return _categorieAgeCalendrier; }
            set { _categorieAgeCalendrier = value; }
        }

        /// <summary>
        /// Comment la compétition se joue dans la partie : 0 si elle n'est pas jouable, sinon le type
        /// de simulation choisi (Competitions_SVC.TypesSimulationCompetition)
        /// </summary>
        public byte TypeDeSimulation
        {
            get { return _typeDeSimulation; }
            set { _typeDeSimulation = value; }
        }

        /// <summary>
        /// Les règles de la compétition : durée des matchs, phases, montées et descentes ...
        /// </summary>
        public ReglesCompetition Regles
        {
            get { return _regles; }
            set { _regles = value; }
        }
    }
}
