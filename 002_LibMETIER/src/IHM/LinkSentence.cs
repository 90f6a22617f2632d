namespace LibMETIER.IHM
{
    /// <summary>
    /// Un lien dans une phrase affichée : un marqueur du texte remplacé par le nom d'un objet du jeu
    /// (joueur, équipe, compétition ...) sur lequel on peut cliquer
    /// </summary>
    public class LinkSentence
    {
    }
}
