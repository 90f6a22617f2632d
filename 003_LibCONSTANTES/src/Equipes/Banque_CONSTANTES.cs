using System;

namespace LibCONSTANTES.Equipes
{
    public class Banque_CONSTANTES
    {
        #region Types de transactions

        /// <summary>
        /// Transaction codes are stored as bytes; 4 is unused, so reusing it would mix with any
        /// existing records that hold it.
        /// </summary>
        public const byte TYPE_TRANSAC_PRIME_SIGNATURE = 1;
        public const byte TYPE_TRANSAC_LICENCIEMENT_STAFF = 2;
        public const byte TYPE_TRANSAC_SALAIRE_JOUEUR = 3;
        public const byte TYPE_TRANSAC_CENTRE_FORMATION = 5;
        public const byte TYPE_TRANSAC_SALAIRE_ADMIN = 6;
        public const byte TYPE_TRANSAC_FRAIS_CLUB = 7;
        public const byte TYPE_TRANSAC_FRAIS_DEPLACEMENT = 8;
        public const byte TYPE_TRANSAC_IMPOT_TAXE = 9;
        public const byte TYPE_TRANSAC_PRIME_FIN_SAISON = 10;
        public const byte TYPE_TRANSAC_LICENCIEMENT_JOUEUR = 11;
        public const byte TYPE_TRANSAC_TRANSFERT_JOUEUR = 12;
        public const byte TYPE_TRANSAC_AFFLUENCE_SALLE = 13;
        public const byte TYPE_TRANSAC_TRAVAUX_SALLE = 14;
        public const byte TYPE_TRANSAC_VISITE_JOUEUR = 15;
        public const byte TYPE_TRANSAC_INVITATION_VISITE_INFRASTRUCTURES_JOUEUR = 16;
        public const byte TYPE_TRANSAC_FRAIS_DEPLACEMENT_SCOUT = 17;
        public const byte TYPE_TRANSAC_SALAIRE_COACH = 18;
        public const byte TYPE_TRANSAC_SALAIRE_PREPARATEUR_PHYSIQUE = 19;
        public const byte TYPE_TRANSAC_SALAIRE_ENTRAINEUR_ADJOINT = 20;
        public const byte TYPE_TRANSAC_SALAIRE_KINE = 21;
        public const byte TYPE_TRANSAC_SALAIRE_SCOUT1 = 22;
        public const byte TYPE_TRANSAC_SALAIRE_SCOUT2 = 23;
        public const byte TYPE_TRANSAC_SALAIRE_SCOUT3 = 24;

        /// <summary>
        /// Entretien des sièges, nettoyage, réparations éventuelles
        /// </summary>
        public const byte TYPE_TRANSAC_ENTRETIEN_SALLE = 25;

        /// <summary>
        /// Mise à jour mensuelle du produit de ventes de boutiques
        /// </summary>
        public const byte TYPE_TRANSAC_VENTES_BOUTIQUES = 26;

        /// <summary>
        /// Mise à jour mensuelle du produit de ventes de buvettes
        /// </summary>
        public const byte TYPE_TRANSAC_VENTES_BUVETTES = 27;

        /// <summary>
        /// Mise à jour mensuelle du coût de l'animation
        /// </summary>
        public const byte TYPE_TRANSAC_COUT_ANIMATION = 28;

        /// <summary>
        /// Mise à jour mensuelle du coût des buvettes
        /// </summary>
        public const byte TYPE_TRANSAC_COUT_BUVETTES = 29;

        /// <summary>
        /// Mise à jour mensuelle du coût des boutiques
        /// </summary>
        public const byte TYPE_TRANSAC_COUT_BOUTIQUES = 30;


        /// <summary>
        /// Catch-all income code.
        /// </summary>
        public const byte TYPE_TRANSAC_AUTRE_RECETTE = 31;

        /// <summary>
        /// Pour les primes de résultats sportifs
        /// </summary>
        public const byte TYPE_TRANSAC_PRIME_RESULTAT = 32;

        /// <summary>
        /// Frais de voiture du joueur, le club paye à sa place
        /// </summary>
        public const byte TYPE_TRANSAC_FRAIS_VOITURE_JOUEUR = 33;

        /// <summary>
        /// Frais d'appartement du joueur, le club paye à sa place
        /// </summary>
        public const byte TYPE_TRANSAC_FRAIS_APPARTEMENT_JOUEUR = 34;

        #endregion

        #region Variables de calcul

        /// <summary>
        /// Indique quelle proportion du budget total annuel est comprise dans les frais de fonctionnement du club
        /// </summary>
        public static Single FRAIS_ANNUEL_FONCTIONNEMENT_CLUB = 0.05f;

        /// <summary>
        /// Indique quelle proportion du budget total annuel est comprise dans les frais de fonctionnement du club
        /// </summary>
        public static Single FRAIS_ANNUEL_FONCTIONNEMENT_CLUB_MELTANIA = 0.1f;

        /// <summary>
        /// Indique quelle proportion du budget total annuel est comprise dans les frais de fonctionnement du club
        /// </summary>
        public static Single FRAIS_ANNUEL_FONCTIONNEMENT_CLUB_NCAA = 0.1f;

        /// <summary>
        /// Indique combien de pourcent du budget total annuel sont utilisés pour payer le salaire des employés administratifs
        /// </summary>
        public static Single FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF = 0.13f;

        /// <summary>
        /// Indique combien de pourcent du budget total annuel sont utilisés pour payer le salaire des employés administratifs
        /// </summary>
        public static Single FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF_MELTANIA = 0.13f;

        /// <summary>
        /// Indique combien de pourcent du budget total annuel sont utilisés pour payer le salaire des employés administratifs
        /// </summary>
        public static Single FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF_NCAA = 0.4f;

        /// <summary>
        /// Indique combien de pourcent du budget total annuel sont utilisés pour payer le salaire des employés administratifs
        /// </summary>
        public static Single FRAIS_ANNUEL_SALAIRE_ADMINISTRATIF_NON_PRO = 0.07f;


        /// <summary>
        /// Indique combien de pourcent du budget total annuel sont retirés aux impots et taxes
        /// </summary>
        public static Single FRAIS_ANNUEL_IMPOT_TAXE_CHARGE = 0.35f;



        /// <summary>
        /// Indique combien sont retirés aux impots et taxes chaque mois en MELTANIA
        /// </summary>
        public static Int32 FRAIS_MENSUEL_IMPOT_TAXE_CHARGE_MELTANIA = 3000000;


        #endregion
    }
}
