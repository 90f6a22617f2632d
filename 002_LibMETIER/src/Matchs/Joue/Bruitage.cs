/*
 * Describes one sound to play during a match: its kind, an integer EnCoursDuBruitage, a duration
 * in milliseconds and an untyped Tag for any extra data.
 */
using System;

namespace LibMETIER.Matchs.Joue
{
    public class Bruitage
    {
        public enum TypeDeBruitage { PANIER_REUSSI, PANIER_REUSSI_AVEC_FAUTE, PANIER_RATE, PANIER_RATE_AVEC_FAUTE, DRIBBLE_TRES_LENT, DRIBBLE_LENT, DRIBBLE_NORMAL, DRIBBLE_RAPIDE, DRIBBLE_TRES_RAPIDE, SIFFLET_FAUTE, FIN_QUARTTEMPS, RECEPTION_PASSE,INTERCEPTION,CONTRE };

        /// <summary>
        /// Groups the five dribble sounds from slowest to fastest, so an index from 0 to 4 picks a
        /// dribble pace.
        /// </summary>
        public static TypeDeBruitage[] DRIBBLES = { TypeDeBruitage.DRIBBLE_TRES_LENT, TypeDeBruitage.DRIBBLE_LENT, TypeDeBruitage.DRIBBLE_NORMAL, TypeDeBruitage.DRIBBLE_RAPIDE, TypeDeBruitage.DRIBBLE_TRES_RAPIDE};

        public TypeDeBruitage TypeDeBruitageAFaire { get; set; }

        public int EnCoursDuBruitage { get; set; }

        public int DureeEnMs { get; set; }

        public Object Tag { get; set; }
    }
}
