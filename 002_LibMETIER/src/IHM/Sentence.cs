using System.Collections.Generic;

namespace LibMETIER.IHM
{
    /// <summary>
    /// Une phrase affichée : son texte et les liens qui en remplacent les marqueurs
    /// </summary>
    public class Sentence
    {
        public Sentence()
        {
            Text = string.Empty;
            Links = new List<LinkSentence>();
        }

        public string Text { get; set; }

        public List<LinkSentence> Links { get; set; }
    }
}
