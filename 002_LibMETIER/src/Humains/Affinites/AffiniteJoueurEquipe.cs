/*
 * Affinity between a player and a team. It uses the Affinite base class as it is and adds IdEquipe
 * and IdJoueur, which read the id from whichever side of the relation has the matching type.
 */
using System;
using System.Data.SQLite;
using LibBDD.Communs;
using LibCONSTANTES;

namespace LibMETIER.Humains.Affinites
{
    public class AffiniteJoueurEquipe : Affinite
    {
        public AffiniteJoueurEquipe(byte type_affinite, byte valeur_affinite, byte type_personne_qui_aime, byte type_personne_aimee, int id_personne_qui_aime, int id_personne_aimee)
            : base(type_affinite, valeur_affinite, type_personne_qui_aime, type_personne_aimee, id_personne_qui_aime, id_personne_aimee)
        {
            
        }

        public AffiniteJoueurEquipe(SQLiteDataReader r)
            : base(r)
        {
            
        }

        public int IdEquipe
        {
            get
            {
                // If the liking side is a team its id is returned; otherwise the liked side's id
                // is returned, with no check of that side's type.
                if (this.TypePersonneQuiAime == (Byte)TYPEPERSONNE.EQUIPE)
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
