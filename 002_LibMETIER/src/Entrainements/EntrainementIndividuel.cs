using System;
using System.Data.SQLite;
using LibCONSTANTES.Entraînements;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Entrainements
{
    /// <summary>
    /// L'entraînement individuel d'un joueur dans son équipe (une ligne de
    /// DYN_entrainement_individuel) : une caractéristique travaillée ou un profil, l'intensité, un
    /// poste secondaire, ou le repos
    /// </summary>
    public class EntrainementIndividuel
    {
        /// <summary>
        /// Un entraînement individuel sans caractéristique ni profil ni poste secondaire,
        /// d'intensité normale
        /// </summary>
        public EntrainementIndividuel(int id_joueur, int id_equipe)
        {
            IdJoueur = id_joueur;
            IdEquipe = id_equipe;
            TypeEntrainementSpecifique = Entrainement_CONSTANTES.AUCUN_ENTRAINEMENT_SPECIFIQUE;
            IDProfil = -1;
            Intensite = Entrainement_CONSTANTES.INTENSITE_NORMALE;
            PosteSecondaireTravaille = 0;
            EstEnRepos = false;
        }

        /// <summary>L'entraînement lu dans une ligne de DYN_entrainement_individuel</summary>
        public EntrainementIndividuel(SQLiteDataReader r) : this(0, 0)
        {
            try
            {
                IdJoueur = Convert.ToInt32(r["id_joueur"]);
                IdEquipe = Convert.ToInt32(r["id_equipe"]);
                TypeEntrainementSpecifique = Convert.ToByte(r["type_entrainement_specifique"]);
                IDProfil = Convert.ToInt32(r["id_profil"]);
                Intensite = Convert.ToByte(r["intensite"]);
                PosteSecondaireTravaille = Convert.ToByte(r["poste_secondaire"]);
                EstEnRepos = Convert.ToBoolean(r["repos"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdJoueur { get; set; }

        public int IdEquipe { get; set; }

        /// <summary>Le joueur, quand le service l'a retrouvé</summary>
        public Joueur Joueur { get; set; }

        /// <summary>
        /// La caractéristique travaillée seule (ETypeAttribut), AUCUN_ENTRAINEMENT_SPECIFIQUE (50)
        /// si aucune
        /// </summary>
        public byte TypeEntrainementSpecifique { get; set; }

        /// <summary>Le profil travaillé (ProfilJoueur.Id), -1 si aucun</summary>
        public int IDProfil { get; set; }

        /// <summary>L'intensité, de 1 (légère) à 4 (très dure)</summary>
        public byte Intensite { get; set; }

        /// <summary>Le poste secondaire travaillé (1 meneur ... 5 pivot), 0 si aucun</summary>
        public byte PosteSecondaireTravaille { get; set; }

        /// <summary>Vrai si le joueur se repose au lieu de s'entraîner</summary>
        public bool EstEnRepos { get; set; }
    }
}
