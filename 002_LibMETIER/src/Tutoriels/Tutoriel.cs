namespace LibMETIER.Tutoriels
{
    /// <summary>
    /// Un tutoriel du jeu
    /// </summary>
    public class Tutoriel
    {
    }
}
