using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibCONSTANTES.Entraînements;
using LibCONSTANTES.Joueurs;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Entrainements
{
    /// <summary>
    /// Un type d'entraînement collectif (une ligne de STA_entrainement et ses coefficients dans
    /// STA_entrainement_attribut) : ce que chaque heure fait progresser, caractéristique par
    /// caractéristique, et ce qu'elle apporte à la cohésion de l'équipe
    /// </summary>
    public class InformationEntrainement
    {
        private readonly Dictionary<byte, float> _coefficients = new Dictionary<byte, float>();

        /// <summary>Un type d'entraînement sans coefficient</summary>
        public InformationEntrainement(int id, string nom, int id_profil)
        {
            Id = id;
            Nom = nom;
            IdProfil = id_profil;
        }

        /// <summary>
        /// Le type d'entraînement qui travaille un profil : ses caractéristiques principales
        /// pèsent 2, les secondaires 1,5, les tertiaires 1,25
        /// </summary>
        public InformationEntrainement(ProfilJoueur profil)
            : this(0, Entrainement_CONSTANTES.PREFIXE_ENTRAINEMENT_PROFIL + profil.Id, profil.Id)
        {
            foreach (byte type_attribut in Joueurs_CONSTANTES.ListeDesAttributsAEntrainer)
            {
                float coefficient = Entrainement_CONSTANTES.CoefficientDUnDegreDeProfil(profil.RechercherAttribut(type_attribut));
                if (coefficient > 0)
                    SetCoefficientAttribut(type_attribut, coefficient);
            }
        }

        /// <summary>
        /// Une copie, dont on peut changer les coefficients pour un joueur sans toucher l'original
        /// </summary>
        public InformationEntrainement(InformationEntrainement information)
            : this(information.Id, information.Nom, information.IdProfil)
        {
            CohesionAttaque = information.CohesionAttaque;
            CohesionDefenseIndividuelle = information.CohesionDefenseIndividuelle;
            CohesionDefenseZone = information.CohesionDefenseZone;
            foreach (KeyValuePair<byte, float> coefficient in information._coefficients)
                _coefficients[coefficient.Key] = coefficient.Value;
        }

        /// <summary>Le type lu dans une ligne de STA_entrainement (ses coefficients à ajouter)</summary>
        public InformationEntrainement(SQLiteDataReader r) : this(0, "", -1)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                Nom = Convert.ToString(r["nom"]);
                IdProfil = Convert.ToInt32(r["id_profil"]);
                CohesionAttaque = Convert.ToSingle(r["cohesion_attaque"]);
                CohesionDefenseIndividuelle = Convert.ToSingle(r["cohesion_defense_individuelle"]);
                CohesionDefenseZone = Convert.ToSingle(r["cohesion_defense_zone"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; set; }

        /// <summary>Le nom du type (ENTRAINEMENT_TYPE_EQUILIBRE ...)</summary>
        public string Nom { get; set; }

        /// <summary>Le profil de joueur que ce type travaille, -1 si aucun</summary>
        public int IdProfil { get; set; }

        /// <summary>Ce que l'entraînement apporte à la cohésion offensive (0 : rien)</summary>
        public float CohesionAttaque { get; set; }

        /// <summary>Ce que l'entraînement apporte à la cohésion en défense individuelle (0 : rien)</summary>
        public float CohesionDefenseIndividuelle { get; set; }

        /// <summary>Ce que l'entraînement apporte à la cohésion en défense de zone (0 : rien)</summary>
        public float CohesionDefenseZone { get; set; }

        /// <summary>Les caractéristiques que l'entraînement travaille (ETypeAttribut)</summary>
        public List<byte> AttributsTravailles
        {
            get { return new List<byte>(_coefficients.Keys); }
        }

        /// <summary>Le coefficient de progression d'une caractéristique (0 : elle n'est pas travaillée)</summary>
        public float GetCoefficientAttribut(byte type_attribut)
        {
            float coefficient;
            return _coefficients.TryGetValue(type_attribut, out coefficient) ? coefficient : 0;
        }

        public void SetCoefficientAttribut(byte type_attribut, float coefficient)
        {
            _coefficients[type_attribut] = coefficient;
        }
    }
}
