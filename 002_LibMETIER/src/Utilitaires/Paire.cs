/*
 * Immutable pair compared by value, so two pairs with equal components count as one key in a
 * dictionary or grouping.
 */
using System.Collections.Generic;

namespace LibMETIER.Utilitaires
{
    /// <summary>
    /// Deux valeurs prises ensemble ; deux paires aux mêmes valeurs sont égales (clé de regroupement)
    /// </summary>
    public class Paire<T1, T2>
    {
        public Paire(T1 premier, T2 second)
        {
            Premier = premier;
            Second = second;
        }

        public T1 Premier { get; private set; }

        public T2 Second { get; private set; }

        public override bool Equals(object obj)
        {
            Paire<T1, T2> autre = obj as Paire<T1, T2>;
            // A null or differently typed object gives false; components use their types' default
            // equality.
            return autre != null && EqualityComparer<T1>.Default.Equals(Premier, autre.Premier) && EqualityComparer<T2>.Default.Equals(Second, autre.Second);
        }

        public override int GetHashCode()
        {
            // Multiplication binds before XOR, so swapped values such as (1, 2) and (2, 1) usually
            // hash differently.
            return EqualityComparer<T1>.Default.GetHashCode(Premier) * 397 ^ EqualityComparer<T2>.Default.GetHashCode(Second);
        }
    }
}
