using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Classements
{
    /// <summary>
    /// La ligne d'une équipe dans le classement d'une phase
    /// </summary>
    public class Classement
    {
        private List<EtatHistoriqueClassement> _etatsHistorique = new List<EtatHistoriqueClassement>();

        public Classement()
        {
        }

        /// <summary>
        /// Une copie d'un classement de n'importe quel type, sous sa forme commune
        /// </summary>
        public Classement(Classement classement)
        {
            IdCompetition = classement.IdCompetition;
            IdEquipe = classement.IdEquipe;
            Annee = classement.Annee;
            IdPhase = classement.IdPhase;
            Position = classement.Position;
            Victoires = classement.Victoires;
            Defaites = classement.Defaites;
            Points = classement.Points;
            _etatsHistorique = new List<EtatHistoriqueClassement>(classement.EtatsHistorique);
        }

        /// <summary>
        /// Une équipe telle qu'elle était classée après une journée passée
        /// </summary>
        public Classement(int id_equipe, EtatHistoriqueClassement etat)
        {
            IdEquipe = id_equipe;
            Position = etat.Position;
            Points = etat.Points;
        }

        /// <summary>
        /// Une équipe à une position, sans résultats (classement provisoire)
        /// </summary>
        public Classement(int id_equipe, short position)
        {
            IdEquipe = id_equipe;
            Position = position;
        }

        /// <summary>
        /// Lit les colonnes communes à tous les classements (DYN_classement_classique, _poule, _conference)
        /// </summary>
        public Classement(SQLiteDataReader r)
        {
            try
            {
                IdCompetition = Convert.ToInt32(r["id_competition"]);
                IdEquipe = Convert.ToInt32(r["id_equipe"]);
                Annee = Convert.ToInt16(r["annee"]);
                IdPhase = Convert.ToInt32(r["id_phase"]);
                Victoires = Convert.ToInt16(r["victoires"]);
                Defaites = Convert.ToInt16(r["defaites"]);
                Points = Convert.ToInt16(r["points"]);
                EtatsHistoriqueString = Convert.ToString(r["etats_historique"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int IdCompetition { get; set; }
        public int IdEquipe { get; set; }
        /// <summary>
        /// L'année de début de la saison
        /// </summary>
        public short Annee { get; set; }
        public int IdPhase { get; set; }
        public virtual short Position { get; set; }
        public short Victoires { get; set; }
        public short Defaites { get; set; }
        public short Points { get; set; }

        /// <summary>
        /// La part des matchs gagnés (0 quand l'équipe n'a pas encore joué)
        /// </summary>
        public double Pourcentage
        {
            get { return Victoires + Defaites == 0 ? 0 : (double)Victoires / (Victoires + Defaites); }
        }

        /// <summary>
        /// La position et les points de l'équipe après chaque journée
        /// </summary>
        public List<EtatHistoriqueClassement> EtatsHistorique
        {
            get { return _etatsHistorique; }
        }

        /// <summary>
        /// L'historique tel qu'il est stocké : "journee,position,points,position_division,en_championnat" séparés par des ';'
        /// </summary>
        public string EtatsHistoriqueString
        {
            get { return String.Join(";", _etatsHistorique.Select(u => u.Journee + "," + u.Position + "," + u.Points + "," + u.PositionDivision + "," + (u.EnChampionnat ? 1 : 0))); }
            set
            {
                _etatsHistorique = new List<EtatHistoriqueClassement>();
                if (String.IsNullOrEmpty(value))
                    return;
                foreach (string etat in value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] valeurs = etat.Split(',');
                    if (valeurs.Length >= 5)
                        _etatsHistorique.Add(new EtatHistoriqueClassement(Convert.ToInt32(valeurs[0]), Convert.ToByte(valeurs[1]), Convert.ToInt16(valeurs[2]), Convert.ToByte(valeurs[3]), valeurs[4] == "1"));
                    else
                        _etatsHistorique.Add(new EtatHistoriqueClassement(Convert.ToInt32(valeurs[0]), Convert.ToByte(valeurs[1]), Convert.ToInt16(valeurs[2])));
                }
            }
        }

        /// <summary>
        /// Ajoute la position et les points de l'équipe après une journée
        /// </summary>
        public void AjouterEtatHistorique(int journee, byte position, short points)
        {
            _etatsHistorique.Add(new EtatHistoriqueClassement(journee, position, points));
        }
    }
}
