using System;
using System.Globalization;
using UnityEngine;

namespace LibMETIER.IHM
{
    /// <summary>
    /// Une couleur qui s'écrit en texte ("r;g;b;a", composantes de 0 à 1, culture invariante) pour
    /// être gardée dans les XML des salles
    /// </summary>
    public class SerializableColor
    {
        private float _r, _g, _b, _a;

        public SerializableColor(Color couleur)
        {
            _r = couleur.r;
            _g = couleur.g;
            _b = couleur.b;
            _a = couleur.a;
        }

        /// <summary>
        /// Relit une couleur écrite par ToString
        /// </summary>
        public static SerializableColor Parse(string texte)
        {
            string[] composantes = texte.Split(';');
            return new SerializableColor(new Color(
                float.Parse(composantes[0], CultureInfo.InvariantCulture),
                float.Parse(composantes[1], CultureInfo.InvariantCulture),
                float.Parse(composantes[2], CultureInfo.InvariantCulture),
                float.Parse(composantes[3], CultureInfo.InvariantCulture)));
        }

        public Color ToColor()
        {
            return new Color(_r, _g, _b, _a);
        }

        public override string ToString()
        {
            return string.Join(";", new string[] {
                _r.ToString(CultureInfo.InvariantCulture), _g.ToString(CultureInfo.InvariantCulture),
                _b.ToString(CultureInfo.InvariantCulture), _a.ToString(CultureInfo.InvariantCulture) });
        }
    }
}
