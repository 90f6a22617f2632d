/*
 * Byte codes for kinds of relationship between people, codes for the kind of entity on each side
 * of a relationship, and value thresholds. Family kinds take 1 to 13, friend kinds 20 to 24, and
 * the coach and player links 25 and 26. The gap after 13 keeps the family and friend groups in
 * separate numeric ranges.
 */
namespace LibCONSTANTES.Humains
{
    public class Affinites_CONSTANTES
    {
        public const byte TYPE_AFFINITE_INDETERMINE = 0;

        public const byte TYPE_AFFINITE_FAMILLE_GENERIQUE = 1;

        public const byte TYPE_AFFINITE_FAMILLE_FRERE = 2;

        public const byte TYPE_AFFINITE_FAMILLE_COUSIN = 3;
        
        public const byte TYPE_AFFINITE_FAMILLE_PERE = 4;
        
        public const byte TYPE_AFFINITE_FAMILLE_ONCLE = 5;
        
        public const byte TYPE_AFFINITE_FAMILLE_FILS = 6;
        
        public const byte TYPE_AFFINITE_FAMILLE_NEVEU = 7;
        
        public const byte TYPE_AFFINITE_FAMILLE_SOEUR = 8;

        public const byte TYPE_AFFINITE_FAMILLE_COUSINE = 9;

        public const byte TYPE_AFFINITE_FAMILLE_MERE = 10;
        
        public const byte TYPE_AFFINITE_FAMILLE_TANTE = 11;
        
        public const byte TYPE_AFFINITE_FAMILLE_FILLE = 12;
        
        public const byte TYPE_AFFINITE_FAMILLE_NIECE = 13;


        /// <summary>
        /// Friend kinds start at 20, apart from the family block that ends at 13, so the two groups
        /// never share a value.
        /// </summary>
        public const byte TYPE_AFFINITE_AMI_GENERIQUE = 20;

        public const byte TYPE_AFFINITE_AMI_ENFANCE = 21;

        public const byte TYPE_AFFINITE_AMI_ETUDES = 22;

        public const byte TYPE_AFFINITE_AMI_COEQUIPIER = 23;

        public const byte TYPE_AFFINITE_AMI_SELECTION = 24;


        public const byte TYPE_AFFINITE_COACH = 25;
        
        public const byte TYPE_AFFINITE_JOUEUR = 26;

        /// <summary>
        /// Person-kind codes reuse the values 1 to 4, which also name affinity kinds above, so a
        /// value only has meaning once you know which of the two sets it belongs to.
        /// </summary>
        public const byte TYPE_PERSONNE_JOUEUR = 1;

        public const byte TYPE_PERSONNE_COACH = 2;

        public const byte TYPE_PERSONNE_VILLE = 3;

        public const byte TYPE_PERSONNE_EQUIPE = 4;




        /// <summary>
        /// Display and regression share the threshold 70, and regression also has a lower bound of
        /// 30.
        /// </summary>
        public const byte SEUIL_VALEUR_AFFICHAGE = 70;
        
        public const byte SEUIL_VALEUR_REGRESSION = 70;

        public const byte SEUIL_VALEUR_REGRESSION_MIN = 30;

        


    }
}
