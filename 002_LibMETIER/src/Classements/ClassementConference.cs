using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Classements
{
    /// <summary>
    /// La ligne d'une équipe dans le classement par conférences et divisions (DYN_classement_conference)
    /// </summary>
    public class ClassementConference : Classement
    {
        public ClassementConference()
        {
        }

        public ClassementConference(SQLiteDataReader r) : base(r)
        {
            try
            {
                PositionDivision = Convert.ToByte(r["position_division"]);
                PositionConference = Convert.ToByte(r["position_conference"]);
                Conference = Convert.ToInt16(r["conference"]);
                Division = Convert.ToInt16(r["division"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Au classement par conférences, la position est celle dans la conférence
        /// </summary>
        public override short Position
        {
            get { return PositionConference; }
            set { PositionConference = (byte)value; }
        }
        public byte PositionDivision { get; set; }
        public byte PositionConference { get; set; }
        public short Conference { get; set; }
        public short Division { get; set; }
        /// <summary>
        /// Les victoires contre les équipes de la même conférence (comptées depuis les résultats, non stockées)
        /// </summary>
        public short VictoiresConference { get; set; }
        /// <summary>
        /// Les défaites contre les équipes de la même conférence
        /// </summary>
        public short DefaitesConference { get; set; }

        /// <summary>
        /// Ajoute la position de l'équipe dans sa conférence et dans sa division, ses points, et si
        /// elle est encore en course pour le titre, après une journée
        /// </summary>
        public void AjouterEtatHistorique(int journee, byte position, byte position_division, short points, bool en_championnat)
        {
            EtatsHistorique.Add(new EtatHistoriqueClassement(journee, position, points, position_division, en_championnat));
        }

        /// <summary>
        /// La part des matchs gagnés contre les équipes de la même conférence
        /// </summary>
        public double PourcentageConference
        {
            get { return VictoiresConference + DefaitesConference == 0 ? 0 : (double)VictoiresConference / (VictoiresConference + DefaitesConference); }
        }
    }
}
