using System;
using System.Data.SQLite;
using LibMETIER.Equipes.Salle;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Clubs
{
    /// <summary>
    /// Une équipe de club (une ligne de DYN_equipe)
    /// </summary>
    public class EquipeClub : Equipe
    {
        private int _championnatId;
        private byte _typeRecrutement;
        private bool _estEnVacances;

        /// <summary>
        /// Lit une équipe de club
        /// </summary>
        /// <param name="r">La ligne de DYN_equipe</param>
        /// <param name="connev">La connexion</param>
        public EquipeClub(SQLiteDataReader r, SQLiteConnection connev) : base(r, connev)
        {
            try
            {
                id_equipe = Convert.ToInt32(r["id_equipe"]);
                nom_equipe = Convert.ToString(r["nom_equipe"]);
                nom_court_equipe = Convert.ToString(r["nom_court_equipe"]);
                _championnatId = Convert.ToInt32(r["championnat_id"]);
                Conference = Convert.ToInt32(r["conference"]);
                _typeRecrutement = Convert.ToByte(r["type_recrutement"]);
                IsEquipeActive = Convert.ToBoolean(r["joue"]);
                IdEquipeAssociee = Convert.ToInt32(r["equipe_associee"]);
                TypeAssociation = Convert.ToByte(r["type_association"]);
                AgeMin = Convert.ToByte(r["age_min"]);
                AgeMax = Convert.ToByte(r["age_max"]);
                CategorieAgeCalendrier = Convert.ToByte(r["categorie_age_calendrier"]);
                IdSalle = Convert.ToInt32(r["id_salle"]);
                CapaciteSalle = Convert.ToInt32(r["capacite_salle"]);
                IdVille = Convert.ToInt32(r["id_ville"]);
                President = Convert.ToString(r["president"]);
                AbrevNom = Convert.ToString(r["abrev_nom"]);
                AbrevLogo = Convert.ToString(r["abrev_logo"]);
                CouleurHome = Convert.ToInt32(r["couleur_home"]);
                CouleurAway = Convert.ToInt32(r["couleur_away"]);
                Ennemie1 = Convert.ToInt32(r["ennemie1"]);
                Ennemie2 = Convert.ToInt32(r["ennemie2"]);
                _sexe = Convert.ToByte(r["sexe"]);
                PaysId = Convert.ToInt32(r["pays_id"]);
                Renomee = Convert.ToSingle(r["renomee"]);
                RenomeeNationale = Convert.ToSingle(r["renomee_nationale"]);
                Budget = Convert.ToInt32(r["budget"]);
                MasseSalariale = Convert.ToInt32(r["masse_salariale"]);
                _estEnVacances = Convert.ToBoolean(r["vacances"]);
                InitialisationCohesion(r, connev);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Une équipe associée à ce club (ses jeunes, sa réserve) : elle s'ajoute à ses équipes associées
        /// </summary>
        public override void AjouterAssociation(Equipe equipe)
        {
            EquipeClub equipeClub = equipe as EquipeClub;
            if (equipeClub != null)
            {
                _equipesAssociees.Add(new EquipeAssociee(equipeClub.IdEquipe, IdEquipe, equipeClub.TypeAssociation, equipeClub.AgeMin, equipeClub.AgeMax));
            }
        }

        /// <summary>
        /// Le championnat où joue l'équipe (0 sans championnat)
        /// </summary>
        /// <summary>
        /// La conférence où l'équipe joue son championnat (0 sans conférence)
        /// </summary>
        public int Conference { get; set; }

        public int ChampionnatId
        {
            get { return _championnatId; }
            set { _championnatId = value; }
        }

        /// <summary>
        /// La façon dont le club recrute
        /// </summary>
        public byte TypeRecrutement
        {
            get { return _typeRecrutement; }
            set { _typeRecrutement = value; }
        }

        /// <summary>
        /// L'équipe est en vacances : elle ne joue plus jusqu'à son retour
        /// </summary>
        public override bool EstEnVacances
        {
            get { return _estEnVacances; }
            set { _estEnVacances = value; }
        }

        /// <summary>
        /// Le club auquel l'équipe est rattachée (0 s'il n'y en a pas) et le lien : 1 ses jeunes, 2 sa réserve
        /// </summary>
        public int IdEquipeAssociee { get; set; }

        public byte TypeAssociation { get; set; }

        /// <summary>
        /// Les âges de l'équipe (0 : pas de limite)
        /// </summary>
        public byte AgeMin { get; set; }

        public byte AgeMax { get; set; }

        /// <summary>
        /// La catégorie d'âge de son calendrier (0 : les professionnels)
        /// </summary>
        public byte CategorieAgeCalendrier { get; set; }

        public int IdSalle { get; set; }

        public int CapaciteSalle { get; set; }

        /// <summary>
        /// La salle, ses propriétés, son affluence et ses recettes
        /// </summary>
        public SalleXML Salle { get; set; }

        public int IdVille { get; set; }

        public string President { get; set; }

        /// <summary>
        /// La renommée du club dans son pays
        /// </summary>
        public float RenomeeNationale { get; set; }

        public int Budget { get; set; }

        public int MasseSalariale { get; set; }

        /// <summary>
        /// Le nombre de joueurs étrangers de l'effectif, et parmi eux d'Américains
        /// </summary>
        public int NbEtrangers { get; set; }

        public int NbUSA { get; set; }
    }
}
