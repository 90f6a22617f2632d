/*
 * Hair color and beard codes for generated people. A lookup turns a hair color code into a Unity
 * Color, and a second helper picks a beard at random. Hair colors use 0 to 6, balding and bald use
 * 15 and 16, and beard kinds use 0 to 6.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LibCONSTANTES.Humains
{
    public class Coiffures_CONSTANTES
    {
        public const byte COIFFURE_COULEUR_NOIR = 00;
        public const byte COIFFURE_COULEUR_BRUN = 01;
        public const byte COIFFURE_COULEUR_CHATAIN = 02;
        public const byte COIFFURE_COULEUR_BLOND = 03;
        public const byte COIFFURE_COULEUR_ROUX = 04;
        public const byte COIFFURE_COULEUR_GRIS = 05;
        public const byte COIFFURE_COULEUR_BLANC = 06;

        /// <summary>
        /// Balding and bald sit at 15 and 16, outside the color codes. Passed to
        /// RechercherCouleurFromTypeCouleur, they reach the default branch and get the same color
        /// as code 0.
        /// </summary>
        public const byte TYPE_COIFFURE_DEGARNI = 15;
        public const byte TYPE_COIFFURE_CHAUVE = 16;


        public const byte TYPE_BARBE_AUCUNE = 0;
        public const byte TYPE_BARBE_BOUC = 1;
        public const byte TYPE_BARBE_BOUC_MOUSTACHE = 2;
        public const byte TYPE_BARBE_MOUSTACHE = 3;
        public const byte TYPE_BARBE_COLLIER = 4;
        public const byte TYPE_BARBE_FOURNIE = 5;
        public const byte TYPE_BARBE_ROUFLAQUETTES = 6;



        /// <summary>
        /// The default label shares the black-hair branch, so any code outside 1 to 6 gives the
        /// code-0 color. Because every branch assigns a value, the initial Color.black is always
        /// overwritten, and all results have alpha 1.
        /// </summary>
        public static Color RechercherCouleurFromTypeCouleur(byte type_couleur)
        {
            Color default_color = Color.black;
            switch (type_couleur)
            {
                case COIFFURE_COULEUR_NOIR:
                default:
                    default_color = new Color(0.1529f, 0.1451f, 0.1451f, 1.0f);
                    break;
                case COIFFURE_COULEUR_BRUN:
                    default_color = new Color(0.2235f, 0.1765f, 0.1098f, 1.0f);
                    break;
                case COIFFURE_COULEUR_CHATAIN:
                    default_color = new Color(0.498f, 0.3608f, 0.1608f, 1.0f);
                    break;
                case COIFFURE_COULEUR_BLOND:
                    default_color = new Color(0.8157f, 0.6509f, 0.0f, 1.0f);
                    break;
                case COIFFURE_COULEUR_ROUX:
                    default_color = new Color(0.6745f, 0.3647f, 0.0f, 1.0f);
                    break;
                case COIFFURE_COULEUR_GRIS:
                    default_color = new Color(0.4549f, 0.4549f, 0.4549f, 1.0f);
                    break;
                case COIFFURE_COULEUR_BLANC:
                    default_color = new Color(0.9137f, 0.8667f, 0.8039f, 1.0f);
                    break;
            }
            return default_color;
        }

        /// <summary>
        /// Picks one of the seven beard codes with equal odds. Random.Next(0, 7) returns 0 to 6
        /// because its upper bound is exclusive. The caller supplies the generator, so the pick
        /// follows that generator's seed and sequence.
        /// </summary>
        public static byte RechercherBarbeAuHasard(System.Random random)
        {
            // The list is rebuilt on each call. Each beard code equals its index in the list, so
            // the chosen index is also the returned code.
            List<byte> liste_choix = new List<byte> { TYPE_BARBE_AUCUNE, TYPE_BARBE_BOUC, TYPE_BARBE_BOUC_MOUSTACHE, TYPE_BARBE_MOUSTACHE, TYPE_BARBE_COLLIER, TYPE_BARBE_FOURNIE, TYPE_BARBE_ROUFLAQUETTES };
            return liste_choix[random.Next(0, liste_choix.Count)];
        }
    }
}
