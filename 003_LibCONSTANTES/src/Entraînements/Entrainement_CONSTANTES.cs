using System;
using LibCONSTANTES.Joueurs;

namespace LibCONSTANTES.Entraînements
{
    /// <summary>
    /// Les constantes des entraînements : intensités, types, limites de progression selon le
    /// potentiel, vitesse de progression des caractéristiques
    /// </summary>
    public static class Entrainement_CONSTANTES
    {
        /// <summary>L'intensité légère</summary>
        public const byte INTENSITE_LEGERE = 1;

        /// <summary>L'intensité normale, celle des programmes par défaut</summary>
        public const byte INTENSITE_NORMALE = 2;

        /// <summary>L'intensité dure</summary>
        public const byte INTENSITE_DURE = 3;

        /// <summary>L'intensité très dure, la plus haute</summary>
        public const byte INTENSITE_TRES_DURE = 4;

        /// <summary>L'entraînement individuel qui ne travaille aucune caractéristique seule</summary>
        public const byte AUCUN_ENTRAINEMENT_SPECIFIQUE = 50;

        /// <summary>L'id de l'entraînement collectif équilibré (ENTRAINEMENT_TYPE_EQUILIBRE)</summary>
        public const int TYPE_ENTRAINEMENT_EQUILIBRE = 1;

        /// <summary>Le début du nom des types d'entraînement qui travaillent un profil de joueur</summary>
        public const string PREFIXE_ENTRAINEMENT_PROFIL = "ENTRAINEMENT_PROFIL_";

        /// <summary>
        /// Combien de caractéristiques un joueur peut amener dans chaque tranche de notes, selon son
        /// potentiel. Ligne : le potentiel arrondi divisé par 5 (0 : 0 à 4 ... 4 : 20). Colonne :
        /// la tranche (0 : jusqu'à 10, 1 : 10 à 13, 2 : 13 à 16, 3 : 16 à 18, 4 : 18 à 20).
        /// Int32.MaxValue : pas de limite (une note jusqu'à 10 progresse toujours).
        /// </summary>
        public static readonly int[,] ENTRAINEMENT_LIMITATIONS = new int[,]
        {
            { Int32.MaxValue, 2, 0, 0, 0 },
            { Int32.MaxValue, 4, 1, 0, 0 },
            { Int32.MaxValue, 6, 3, 1, 0 },
            { Int32.MaxValue, 6, 5, 3, 1 },
            { Int32.MaxValue, 6, 6, 5, 3 },
        };

        /// <summary>
        /// Ce que vaut une heure selon l'intensité : 0,5 (légère), 1 (normale), 1,5 (dure), 2 (très
        /// dure) ; 0 hors de ces intensités
        /// </summary>
        public static float ObtenirCoefficientEvolutionSuivantIntensite(byte intensite)
        {
            if (intensite < INTENSITE_LEGERE || intensite > INTENSITE_TRES_DURE)
                return 0;
            return intensite * 0.5f;
        }

        /// <summary>
        /// La vitesse de progression d'une caractéristique : 1, 0,75 pour les physiques, 0 pour
        /// celles que l'entraînement ne fait pas bouger
        /// </summary>
        public static float RechercherLeCoefficientDeProgressionDeLaNote(byte type_attribut)
        {
            if (!Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Contains(type_attribut))
                return 0;
            return Joueurs_CONSTANTES.ListeDesAttributsPhysiques.Contains(type_attribut) ? 0.75f : 1f;
        }

        /// <summary>
        /// Le coefficient d'une caractéristique dans l'entraînement d'un profil, selon son degré :
        /// 1 (principale) 2, 2 (secondaire) 1,5, 3 (tertiaire) 1,25, 4 1 ; 0 sinon
        /// </summary>
        public static float CoefficientDUnDegreDeProfil(byte degre)
        {
            switch (degre)
            {
                case 1: return 2f;
                case 2: return 1.5f;
                case 3: return 1.25f;
                case 4: return 1f;
                default: return 0f;
            }
        }
    }
}
