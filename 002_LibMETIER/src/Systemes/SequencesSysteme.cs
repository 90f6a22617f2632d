using System.Collections.Generic;
using System.Linq;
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

        [XmlIgnore]
        public List<ObjectifARealiser>[] ObjectifsJoueurs { get; set; }

        /// <summary>
        /// Les mêmes séquences dans le fichier XML du système, en tableau de tableaux : le
        /// sérialiseur de Mono ne sait pas relire un tableau de listes.
        /// </summary>
        [XmlArray("ObjectifsJoueurs")]
        [XmlArrayItem("Sequence")]
        public ObjectifARealiser[][] SequencesXml
        {
            get { return ObjectifsJoueurs.Select(u => u.ToArray()).ToArray(); }
            set { ObjectifsJoueurs = value.Select(u => new List<ObjectifARealiser>(u)).ToArray(); }
        }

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
