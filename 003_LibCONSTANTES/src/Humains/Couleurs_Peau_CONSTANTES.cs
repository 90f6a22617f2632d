/*
 * Skin color codes in steps of 10, with a lookup that maps each code to a Unity Color for drawing
 * generated people.
 */
using UnityEngine;

namespace LibCONSTANTES.Humains
{
    public class Couleurs_Peau_CONSTANTES
    {
        public const byte COULEUR_BLANC = 00;
        public const byte COULEUR_BRONZE = 10;
        public const byte COULEUR_METISSE = 20;
        public const byte COULEUR_MARRON = 30;
        public const byte COULEUR_MARRON_FONCE = 40;
        public const byte COULEUR_NOIR = 50;
        public const byte COULEUR_ASIATIQUE = 60;


        /// <summary>
        /// The Asian and bronze codes share one color. A code that matches no case, such as 5 or
        /// 70, leaves the initial Color.black in place. The three-component Color constructor sets
        /// alpha to 1.
        /// </summary>
        public static Color RechercherCouleurFromType(byte type)
        {
            Color couleur = Color.black;
            switch (type)
            {
                case COULEUR_BLANC:
                    couleur = new Color(0.8666667f, 0.7882353f, 0.67058825f);
                    break;
                case COULEUR_ASIATIQUE:
                case COULEUR_BRONZE:
                    couleur = new Color(0.91764706f, 0.78039217f, 0.5803922f);
                    break;
                case COULEUR_METISSE:
                    couleur = new Color(0.74509805f, 0.6156863f, 0.41960785f);
                    break;
                case COULEUR_MARRON:
                    couleur = new Color(0.56078434f, 0.44313726f, 0.27450982f);
                    break;
                case COULEUR_MARRON_FONCE:
                    couleur = new Color(0.3882353f, 0.2784314f, 0.11764706f);
                    break;
                case COULEUR_NOIR:
                    couleur = new Color(0.2784314f, 0.22352941f, 0.14509805f);
                    break;
            }
            return couleur;
        }

    }
}
