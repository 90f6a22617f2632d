/*
 * Affinity between a player and a city. It uses the Affinite base class as it is and adds IdVille
 * and IdJoueur, which pick the id from whichever side of the relation has the matching type.
 */
using System;
using System.Data.SQLite;
using LibBDD.Communs;
using LibCONSTANTES;

namespace LibMETIER.Humains.Affinites
{
    public class AffiniteJoueurVille : Affinite
    {
        public AffiniteJoueurVille(byte type_affinite, byte valeur_affinite, byte type_personne_qui_aime, byte type_personne_aimee, int id_personne_qui_aime, int id_personne_aimee)
            : base(type_affinite, valeur_affinite, type_personne_qui_aime, type_personne_aimee, id_personne_qui_aime, id_personne_aimee)
        {
            
        }

        public AffiniteJoueurVille(SQLiteDataReader r)
            : base(r)
        {
            
        }

        public int IdVille
        {
            get
            {
                // If the liking side is a city its id is returned; otherwise the liked side's id
                // is returned, without checking that side's type.
                if (this.TypePersonneQuiAime == (Byte)TYPEPERSONNE.VILLE)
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
                if (this.TypePersonneQuiAime == (Byte)TYPEPERSONNE.JOUEUR)
                {
                    return this.IdPersonneQuiAime;
                }
                return this.IdPersonneAimee;
            }
        }
    }
}
