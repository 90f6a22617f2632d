using System;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;

namespace LibMETIER.IHM
{
    /// <summary>
    /// Un lien dans une phrase affichée : un marqueur du texte remplacé par le nom d'un objet du jeu
    /// (joueur, équipe, compétition ...) sur lequel on peut cliquer. TypeLien dit ce que désigne
    /// ObjetAssocie : 1 l'identifiant d'un joueur, 2 d'une équipe, 3 d'un coach, 4 d'une compétition,
    /// 5 un identifiant seul, 6 la compétition et la phase { id compétition, id phase } ; 0 rien
    /// </summary>
    [Serializable]
    public class LinkSentence
    {
        /// <summary>
        /// Un lien vers un objet du jeu
        /// </summary>
        /// <param name="marqueur">Le marqueur du texte (#j1, #t1 ...)</param>
        /// <param name="texte">Le texte qui le remplace</param>
        /// <param name="objet">L'objet désigné : un joueur, une équipe, un coach, une compétition ou un identifiant</param>
        /// <param name="miseEnAvant">Le lien est mis en avant dans la phrase</param>
        public LinkSentence(string marqueur, string texte, object objet, bool miseEnAvant = false)
        {
            Marqueur = marqueur;
            Texte = texte;
            MiseEnAvant = miseEnAvant;
            if (objet is Joueur)
            {
                TypeLien = 1;
                ObjetAssocie = ((Joueur)objet).EtatCivil.IdJoueur;
            }
            else if (objet is Equipe)
            {
                TypeLien = 2;
                ObjetAssocie = ((Equipe)objet).IdEquipe;
            }
            else if (objet is Coach)
            {
                TypeLien = 3;
                ObjetAssocie = ((Coach)objet).IdCoach;
            }
            else if (objet is Competition)
            {
                TypeLien = 4;
                ObjetAssocie = ((Competition)objet).Id;
            }
            else if (objet is int)
            {
                TypeLien = 5;
                ObjetAssocie = objet;
            }
        }

        /// <summary>
        /// Un lien dont l'appelant dit lui-même ce que désigne l'objet (TypeLien)
        /// </summary>
        public LinkSentence(string marqueur, string texte, object objet, byte type_lien) : this(marqueur, texte, null)
        {
            TypeLien = type_lien;
            ObjetAssocie = objet;
        }

        /// <summary>
        /// Un lien vers une phase d'une compétition
        /// </summary>
        public LinkSentence(string marqueur, string texte, Competition competition, PhaseCompetition phase) : this(marqueur, texte, null)
        {
            TypeLien = 6;
            ObjetAssocie = new object[] { competition.Id, phase.Id };
        }

        public string Marqueur { get; set; }

        public string Texte { get; set; }

        public bool MiseEnAvant { get; set; }

        public byte TypeLien { get; set; }

        public object ObjetAssocie { get; set; }
    }
}
