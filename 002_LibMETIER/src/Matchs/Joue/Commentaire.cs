/*
 * Holds one line of match commentary: its text, the team it concerns, a ball-progress index and a
 * display time in milliseconds that _MinuteStr turns into a minutes and seconds label.
 */
using System;
using LibLOCA;
using UnityEngine;

namespace LibMETIER.Matchs.Joue
{
    public class Commentaire
    {
        public string TexteDuCommentaire { get; set; }

        public int EnCoursBalleDebut { get; set; }

        public int HeureDAffichageDuCommentaire { get; set; }

        public int EquipeConcerneeParLeCommentaire { get; set; }

        public String _MinuteStr
        {
            get
            {
                String retour = "";
                // The display time is in milliseconds, so 125000 gives min = 2 and sec = (125000 -
                // 120000) / 1000 = 5.
                int min = Convert.ToInt32(Math.Floor(HeureDAffichageDuCommentaire / (decimal)60000));
                int sec = (HeureDAffichageDuCommentaire - min * 60000) / 1000;

                // Seconds below ten are zero-padded with a literal " : 0" separator, so 125000
                // shows as "2 : 05"; from ten upwards the localised colon from Localisation is
                // used instead.
                if (sec < 10)
                {
                    retour = min.ToString() + " : 0" + sec.ToString();
                }
                else
                {
                    retour = min.ToString() + Localisation.GetColon() + sec.ToString();
                }

                return retour;
            }
        }

        public Commentaire()
        {
        }

        public Commentaire(int encours_balle_debut,int equipeConcerneeParLeCommentaire,int HeureAffichageDuCommentaire, String txt)
        {
            EnCoursBalleDebut = encours_balle_debut;
            EquipeConcerneeParLeCommentaire =  equipeConcerneeParLeCommentaire;
            HeureDAffichageDuCommentaire =  HeureAffichageDuCommentaire;
            TexteDuCommentaire = txt;
        }
    }
}
