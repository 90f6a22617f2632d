/*
 * Affinity between two players. The value constructor sets both person types to JOUEUR.
 * FaireProgresserLAffinite raises the value once per training session, with a larger base step and
 * a higher step cap than the player–coach version.
 */
using System;
using System.Data.SQLite;
using LibBDD.Communs;
using LibCONSTANTES;

namespace LibMETIER.Humains.Affinites
{
    public class AffiniteJoueurJoueur : Affinite
    {
        public AffiniteJoueurJoueur(byte type_affinite, byte valeur_affinite, int id_personne_qui_aime, int id_personne_aimee)
            : base(type_affinite, valeur_affinite, (byte)TYPEPERSONNE.JOUEUR, (byte)TYPEPERSONNE.JOUEUR, id_personne_qui_aime, id_personne_aimee    )
        {
            
        }

        public AffiniteJoueurJoueur(SQLiteDataReader r)
            : base(r)
        {
            
        }

        public override void FaireProgresserLAffinite(double moral, float sociabilite, int nombre_entrainement = 1)
        {
            for (int i = 0; i < nombre_entrainement;i++)
            {
                // Step = 14.425 × e^(−0.018 × value), scaled by the same moral and sociability
                // factors, clamped to 0..20 and rounded by Convert.ToByte. For value 50, moral 100
                // and sociabilite 10: 14.425 × 0.4066 × 1.0707 × 0.995 ≈ 6.25, so 6 is added. The
                // total is then capped at 100.
                if (this.ValeurAffinite < 100)
                {
                    //Formule un peu à l'arrache
                    double pourcentage_progression = 14.425 * Math.Exp(-.018 * this.ValeurAffinite);

                    double retouche_moral = .0035 * moral + .7207;
                    pourcentage_progression *= retouche_moral;

                    double retouche_sociabilite = .0158 * sociabilite + .837;
                    pourcentage_progression *= retouche_sociabilite;

                    if (pourcentage_progression < 0)
                    {
                        pourcentage_progression = 0;
                    }
                    else if (pourcentage_progression > 20)
                    {
                        pourcentage_progression = 20;
                    }

                    this.ValeurAffinite += Convert.ToByte(pourcentage_progression);
                    if (this.ValeurAffinite > 100)
                    {
                        this.ValeurAffinite = 100;
                    }
                }
        
            }
        }

    }
}
