using System.Collections.Generic;
using System.Xml.Serialization;
using LibMETIER.Systemes.ElementsSystemes;

namespace LibMETIER.Systemes
{
    /// <summary>
    /// Les séquences d'objectifs d'un système : l'index 0 pour les coachs, puis un index par poste
    /// de joueur, de 1 à 5.
    /// </summary>
    public class SequencesSysteme
    {
        /// <summary>
        /// Nombre de séquences : les coachs et les cinq postes.
        /// </summary>
        public const int NOMBRE_DE_SEQUENCES = 6;

        [XmlArray("ObjectifsJoueurs")]
        [XmlArrayItem("Sequence")]
        public List<ObjectifARealiser>[] ObjectifsJoueurs { get; set; }

        public SequencesSysteme()
        {
            ObjectifsJoueurs = new List<ObjectifARealiser>[NOMBRE_DE_SEQUENCES];
            for (int i = 0; i < NOMBRE_DE_SEQUENCES; i++)
            {
                ObjectifsJoueurs[i] = new List<ObjectifARealiser>();
            }
        }
    }
}
