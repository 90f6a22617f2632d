using System;
using System.Data.SQLite;

namespace LibMETIER.Contrats.ContratsMELTANIA
{
    /// <summary>
    /// Le contrat d'un joueur de la ligue MELTANIA, signé sous une exception du plafond salarial ;
    /// chaque sorte de contrat de la ligue en dérive
    /// </summary>
    [Serializable]
    public abstract class ContratJoueurMELTANIA : ContratJoueur
    {
        protected ContratJoueurMELTANIA()
        {
        }

        protected ContratJoueurMELTANIA(int id_joueur, int id_equipe, int id_besoin_associe, DateTime date_debut, DateTime date_fin, DateTime date_emission, int salaire,
            byte statut, byte responsabilite, byte promesse, byte accepte, int prime, int victoire_championnat, float augmentation_annuelle, byte type_exception, byte type_contrat)
            : base(id_joueur, id_equipe, id_besoin_associe, date_debut, date_fin, salaire, statut, responsabilite, promesse, accepte, date_emission, prime)
        {
            _victoireChampionnat = victoire_championnat;
            _augmentationAnnuelle = augmentation_annuelle;
            _typeException = type_exception;
            _typeContrat = type_contrat;
        }

        /// <summary>Lit une ligne de DYN_contrat</summary>
        protected ContratJoueurMELTANIA(SQLiteDataReader r)
            : base(r)
        {
        }

        /// <summary>
        /// Le contrat MELTANIA du type lu dans la ligne de DYN_contrat
        /// </summary>
        public static ContratJoueurMELTANIA RetournerUneInstanceDeContrat(SQLiteDataReader r)
        {
            switch (Convert.ToByte(r["type_contrat"]))
            {
                case MELTANIA_SUPERSTAR:
                    return new Contrat_Superstar(r);
                case MELTANIA_ROSE:
                    return new Contrat_RoseRule(r);
                case MELTANIA_DESIGNATED:
                    return new Contrat_Designated_Player(r);
                case MELTANIA_ROOKIE:
                    return new Contrat_Rookie_scale(r);
                case Contrat_Normal_NouveauJoueur.TYPE:
                    return new Contrat_Normal_NouveauJoueur(r);
                default:
                    return new Contrat_Normal_AncienJoueur(r);
            }
        }

        /// <summary>Vrai pour les types de contrat de la ligue MELTANIA (30 à 35)</summary>
        public static bool EstUnTypeMELTANIA(byte type_contrat)
        {
            return type_contrat >= MELTANIA_NORMAL && type_contrat <= MELTANIA_ROOKIE;
        }
    }
}
