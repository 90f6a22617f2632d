using System;
using System.Collections.Generic;
using System.Linq;

namespace LibMETIER.Equipes.Staffs
{
    /// <summary>
    /// Le staff d'une équipe : entraîneur, adjoint, kiné, préparateur et scouts
    /// </summary>
    [Serializable]
    public class Staff
    {
        private int _idEquipe;

        /// <summary>
        /// Le staff d'une équipe
        /// </summary>
        /// <param name="id_equipe">L'identifiant de l'équipe</param>
        public Staff(int id_equipe)
        {
            _idEquipe = id_equipe;
        }

        public int IdEquipe
        {
            get { return _idEquipe; }
        }

        public int Id_equipe
        {
            get { return _idEquipe; }
        }

        public EntraineurAdjoint Entraineur { get; set; }

        public PreparateurPhysique Preparateur { get; set; }

        public Kine KineObjet { get; set; }

        public Scout Scout1 { get; set; }

        public Scout Scout2 { get; set; }

        public Scout Scout3 { get; set; }

        /// <summary>
        /// Les identifiants des postes (0 pour un poste vacant)
        /// </summary>
        public int IdEntraineurAdjoint
        {
            get { return Entraineur != null ? Entraineur.Id : 0; }
        }

        public int IdPreparateur
        {
            get { return Preparateur != null ? Preparateur.Id : 0; }
        }

        public int IdKine
        {
            get { return KineObjet != null ? KineObjet.Id : 0; }
        }

        public int IdScout1
        {
            get { return Scout1 != null ? Scout1.Id : 0; }
        }

        public int IdScout2
        {
            get { return Scout2 != null ? Scout2.Id : 0; }
        }

        public int IdScout3
        {
            get { return Scout3 != null ? Scout3.Id : 0; }
        }

        /// <summary>
        /// Le scout de l'équipe qui a la plus grande renommée (null sans scout)
        /// </summary>
        public Scout GetMeilleurScout()
        {
            return new List<Scout>() { Scout1, Scout2, Scout3 }.Where(s => s != null).OrderByDescending(s => s.Renommee).FirstOrDefault();
        }
    }
}
