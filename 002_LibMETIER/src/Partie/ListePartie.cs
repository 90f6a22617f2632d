using System;

namespace LibMETIER.Partie
{
    /// <summary>
    /// Une partie sauvegardée telle que la liste des parties la montre : son nom, le coach du
    /// joueur, son équipe et la date où elle en est
    /// </summary>
    public class ListePartie
    {
        public string NomPartie { get; set; }
        public string NomCoach { get; set; }
        public string NomEquipe { get; set; }
        public DateTime Date { get; set; }
        public int EquipeId { get; set; }

        /// <summary>
        /// Des informations en plus sur la partie (vide par défaut)
        /// </summary>
        public string Informations { get; set; }

        public ListePartie(string nom_partie, string nom_coach, string nom_equipe, DateTime date, int equipe_id, string informations)
        {
            NomPartie = nom_partie;
            NomCoach = nom_coach;
            NomEquipe = nom_equipe;
            Date = date;
            EquipeId = equipe_id;
            Informations = informations;
        }
    }
}
