using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibCONSTANTES.Entraînements;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Entrainements
{
    /// <summary>
    /// Le programme d'entraînement d'une équipe pour un jour de la semaine (une ligne de
    /// DYN_entrainement_equipe) : le type d'entraînement collectif, son intensité, les heures
    /// collectives et individuelles, les heures la veille et le lendemain d'un match, et les
    /// entraînements individuels de ses joueurs
    /// </summary>
    public class Entrainement
    {
        /// <summary>
        /// Le programme par défaut, celui des équipes que l'ordinateur dirige : l'entraînement
        /// équilibré, d'intensité normale, deux heures collectives et deux individuelles
        /// </summary>
        public Entrainement(int id_equipe)
        {
            IDEquipe = id_equipe;
            JourSemaine = 0;
            TypeEntrainement = Entrainement_CONSTANTES.TYPE_ENTRAINEMENT_EQUILIBRE;
            Intensite = Entrainement_CONSTANTES.INTENSITE_NORMALE;
            NombreHeureEquipe = 2;
            NombreHeureIndividuel = 2;
            NombreHeureTotal = 4;
            NombreHeuresVeilleMatch = 0;
            NombreHeuresLendemainMatch = 0;
            EntrainementVacances = false;
            Priorite = 0;
            EntrainementsIndividuels = new List<EntrainementIndividuel>();
        }

        /// <summary>
        /// Une copie du programme, qu'on peut alléger (veille ou lendemain de match) sans toucher
        /// l'original ; les entraînements individuels sont partagés
        /// </summary>
        public Entrainement(Entrainement entrainement)
        {
            IDEquipe = entrainement.IDEquipe;
            JourSemaine = entrainement.JourSemaine;
            TypeEntrainement = entrainement.TypeEntrainement;
            Intensite = entrainement.Intensite;
            NombreHeureEquipe = entrainement.NombreHeureEquipe;
            NombreHeureIndividuel = entrainement.NombreHeureIndividuel;
            NombreHeureTotal = entrainement.NombreHeureTotal;
            NombreHeuresVeilleMatch = entrainement.NombreHeuresVeilleMatch;
            NombreHeuresLendemainMatch = entrainement.NombreHeuresLendemainMatch;
            EntrainementVacances = entrainement.EntrainementVacances;
            Priorite = entrainement.Priorite;
            EntrainementsIndividuels = new List<EntrainementIndividuel>(entrainement.EntrainementsIndividuels);
        }

        /// <summary>
        /// Le programme lu dans une ligne de DYN_entrainement_equipe (sans les entraînements
        /// individuels, que le DAO ajoute)
        /// </summary>
        public Entrainement(SQLiteDataReader r) : this(0)
        {
            try
            {
                IDEquipe = Convert.ToInt32(r["id_equipe"]);
                JourSemaine = Convert.ToByte(r["jour"]);
                TypeEntrainement = Convert.ToInt32(r["type_entrainement"]);
                Intensite = Convert.ToByte(r["intensite"]);
                NombreHeureTotal = Convert.ToInt32(r["heures_total"]);
                NombreHeureEquipe = Convert.ToInt32(r["heures_equipe"]);
                NombreHeureIndividuel = Convert.ToInt32(r["heures_individuel"]);
                NombreHeuresVeilleMatch = Convert.ToInt32(r["heures_veille_match"]);
                NombreHeuresLendemainMatch = Convert.ToInt32(r["heures_lendemain_match"]);
                EntrainementVacances = Convert.ToBoolean(r["vacances"]);
                Priorite = Convert.ToByte(r["priorite"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>L'équipe qui s'entraîne</summary>
        public int IDEquipe { get; set; }

        /// <summary>Le jour de la semaine du programme (DayOfWeek : 0 dimanche ... 6 samedi)</summary>
        public byte JourSemaine { get; set; }

        /// <summary>Le type d'entraînement collectif (l'id de son InformationEntrainement)</summary>
        public int TypeEntrainement { get; set; }

        /// <summary>L'intensité de l'entraînement collectif, de 1 (légère) à 4 (très dure)</summary>
        public byte Intensite { get; set; }

        /// <summary>Les heures d'entraînement de la journée, collectives et individuelles</summary>
        public int NombreHeureTotal { get; set; }

        /// <summary>Les heures d'entraînement collectif</summary>
        public int NombreHeureEquipe { get; set; }

        /// <summary>Les heures d'entraînement individuel</summary>
        public int NombreHeureIndividuel { get; set; }

        /// <summary>Les heures d'entraînement la veille d'un match (0 : le programme normal)</summary>
        public int NombreHeuresVeilleMatch { get; set; }

        /// <summary>Les heures d'entraînement le lendemain d'un match (0 : le programme normal)</summary>
        public int NombreHeuresLendemainMatch { get; set; }

        /// <summary>Vrai si l'équipe s'entraîne aussi pendant ses vacances</summary>
        public bool EntrainementVacances { get; set; }

        /// <summary>La priorité de l'entraînement collectif (Entrainement_CONSTANTES.PRIORITE_*)</summary>
        public byte Priorite { get; set; }

        /// <summary>Les entraînements individuels des joueurs de l'équipe</summary>
        public List<EntrainementIndividuel> EntrainementsIndividuels { get; set; }
    }
}
