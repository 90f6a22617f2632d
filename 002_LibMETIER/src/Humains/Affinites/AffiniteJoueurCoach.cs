/*
 * Affinity between a player and a coach, built on the Affinite base class.
 * FaireProgresserLAffinite raises the affinity value once per training session. The step shrinks
 * as the value grows and is scaled by moral and sociability. IdCoach and IdJoueur return the right
 * id whichever side of the relation the coach is on.
 */
using System;
using System.Data.SQLite;
using LibBDD.Communs;
using LibCONSTANTES;

namespace LibMETIER.Humains.Affinites
{
    public class AffiniteJoueurCoach : Affinite
    {
        public AffiniteJoueurCoach(byte type_affinite, byte valeur_affinite, byte type_personne_qui_aime, byte type_personne_aimee, int id_personne_qui_aime, int id_personne_aimee)
            : base(type_affinite, valeur_affinite, type_personne_qui_aime, type_personne_aimee, id_personne_qui_aime, id_personne_aimee)
        {
            
        }

        public AffiniteJoueurCoach(SQLiteDataReader r)
            : base(r)
        {
            
        }

        public override void FaireProgresserLAffinite(double moral, float sociabilite, int nombre_entrainement = 1)
        {
            // Runs nombre_entrainement times. A count of zero or less changes nothing, and once
            // the value reaches 100 the remaining iterations do nothing.
            for (int i = 0; i < nombre_entrainement;i++)
            {
                if (this.ValeurAffinite < 100)
                {
                    // Both branches apply the same formula and the same cap of 15. Step = 10.641 ×
                    // e^(−0.014 × value) × (0.0035 × moral + 0.7207) × (0.0158 × sociabilite +
                    // 0.837). For value 0, moral 100 and sociabilite 10 this gives 10.641 × 1.0707
                    // × 0.995 ≈ 11.34.
                    if (this.TypePersonneAimee == (Byte)TYPEPERSONNE.JOUEUR) //Coach qui prépare le joueur
                    {
                        double pourcentage_progression = 10.641 * Math.Exp(-.014 * this.ValeurAffinite);
                        double retouche_moral = .0035 * moral + .7207;
                        pourcentage_progression *= retouche_moral;

                        double retouche_sociabilite = .0158 * sociabilite + .837;
                        pourcentage_progression *= retouche_sociabilite;

                        if (pourcentage_progression < 0)
                        {
                            pourcentage_progression = 0;
                        }
                        else if (pourcentage_progression > 15)
                        {
                            pourcentage_progression = 15;
                        }
                        // Convert.ToByte rounds to the nearest whole number, with ties going to
                        // the even one. So 11.34 adds 11, and a step below 0.5 adds nothing.
                        this.ValeurAffinite += Convert.ToByte(pourcentage_progression);
                    }
                    else //si le joueur joue pour ce coach
                    {
                        //Pareil
                        double pourcentage_progression = 10.641 * Math.Exp(-.014 * this.ValeurAffinite);
                        double retouche_moral = .0035 * moral + .7207;
                        pourcentage_progression *= retouche_moral;

                        double retouche_sociabilite = .0158 * sociabilite + .837;
                        pourcentage_progression *= retouche_sociabilite;

                        if (pourcentage_progression < 0)
                        {
                            pourcentage_progression = 0;
                        }
                        else if (pourcentage_progression > 15)
                        {
                            pourcentage_progression = 15;
                        }
                        this.ValeurAffinite += Convert.ToByte(pourcentage_progression);
                    }
                    // At most 15 is added to a value below 100, so this cap only trims an
                    // overshoot, e.g. 95 + 11 gives 100.
                    if (this.ValeurAffinite > 100)
                    {
                        this.ValeurAffinite = 100;
                    }
                }
            }
        }

        public int IdCoach
        {
            get
            {
                // If the liking side is a coach its id is returned; otherwise the liked side's id
                // is returned without checking its type.
                if (this.TypePersonneQuiAime == (Byte)TYPEPERSONNE.COACH)
                {
                    return this.IdPersonneQuiAime;
                }
                return this.IdPersonneAimee;
            }
        }

        public int IdJoueur
        {
            get
            {
                // If the liking side is a player its id is returned; otherwise the liked side's id
                // is returned without checking its type.
                if (this.TypePersonneQuiAime == (Byte)TYPEPERSONNE.JOUEUR)
                {
                    return this.IdPersonneQuiAime;
                }
                return this.IdPersonneAimee;
            }
        }

    }
}
