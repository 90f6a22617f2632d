using System;
using System.Collections.Generic;

namespace LibMETIER.IHM
{
    /// <summary>
    /// Une phrase affichée : son texte et les liens qui en remplacent les marqueurs
    /// </summary>
    [Serializable]
    public class Sentence
    {
        public Sentence()
        {
            Text = string.Empty;
            Links = new List<LinkSentence>();
        }

        public string Text { get; set; }

        public List<LinkSentence> Links { get; set; }

        /// <summary>
        /// La clé de texte de la phrase, quand son texte se lit plus tard (Localisation)
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Ce à quoi la phrase se rapporte pour celui qui l'affiche (un groupe, une conférence ...)
        /// </summary>
        public object Tag { get; set; }
    }
}
