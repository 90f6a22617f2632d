using System;
using System.Data.SQLite;
using LibCONSTANTES.Humains;
using LibBDD.Communs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Humains.Affinites
{
    /// <summary>
    /// L'affinité qu'une entité (joueur, coach, ville, équipe) porte à une autre, valeur de 0 à 100
    /// </summary>
    [Serializable]
    public class Affinite
    {
        private byte _typeAffinite;
        private byte _valeurAffinite;
        private byte _typePersonneQuiAime;
        private byte _typePersonneAimee;
        private int _idPersonneQuiAime;
        private int _idPersonneAimee;

        public Affinite(byte type_affinite, byte valeur_affinite, byte type_personne_qui_aime, byte type_personne_aimee, int id_personne_qui_aime, int id_personne_aimee)
        {
            _typeAffinite = type_affinite;
            _valeurAffinite = valeur_affinite;
            _typePersonneQuiAime = type_personne_qui_aime;
            _typePersonneAimee = type_personne_aimee;
            _idPersonneQuiAime = id_personne_qui_aime;
            _idPersonneAimee = id_personne_aimee;
        }

        /// <summary>
        /// Lit une ligne de DYN_affinite
        /// </summary>
        public Affinite(SQLiteDataReader r)
        {
            try
            {
                _typeAffinite = Convert.ToByte(r["type_affinite"]);
                _valeurAffinite = Convert.ToByte(r["valeur_affinite"]);
                _typePersonneQuiAime = Convert.ToByte(r["type_entite_qui_aime"]);
                _typePersonneAimee = Convert.ToByte(r["type_entite_aimee"]);
                _idPersonneQuiAime = Convert.ToInt32(r["id_entite_qui_aime"]);
                _idPersonneAimee = Convert.ToInt32(r["id_entite_aimee"]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Crée l'affinité du bon type depuis une ligne de DYN_affinite, selon les types des deux
        /// entités : une ville ou une équipe d'un côté donne une affinité avec la ville ou l'équipe,
        /// un coach une affinité joueur-coach, sinon deux joueurs
        /// </summary>
        /// <param name="r">La ligne lue</param>
        /// <returns>L'affinité</returns>
        public static Affinite RetournerUneInstanceDAffinite(SQLiteDataReader r)
        {
            byte type_qui_aime = Convert.ToByte(r["type_entite_qui_aime"]);
            byte type_aimee = Convert.ToByte(r["type_entite_aimee"]);

            if (type_qui_aime == (byte)TYPEPERSONNE.VILLE || type_aimee == (byte)TYPEPERSONNE.VILLE)
                return new AffiniteJoueurVille(r);
            if (type_qui_aime == (byte)TYPEPERSONNE.EQUIPE || type_aimee == (byte)TYPEPERSONNE.EQUIPE)
                return new AffiniteJoueurEquipe(r);
            if (type_qui_aime == (byte)TYPEPERSONNE.COACH || type_aimee == (byte)TYPEPERSONNE.COACH)
                return new AffiniteJoueurCoach(r);
            return new AffiniteJoueurJoueur(r);
        }

        /// <summary>
        /// Fait progresser l'affinité après des entraînements en commun. Seules les affinités entre
        /// personnes (joueurs, coachs) progressent ainsi : une ville ou une équipe reste telle quelle.
        /// </summary>
        public virtual void FaireProgresserLAffinite(double moral, float sociabilite, int nombre_entrainement = 1)
        {
        }

        /// <summary>
        /// Fait baisser l'affinité quand les deux personnes s'éloignent : 2 points par régression,
        /// sans descendre sous Affinites_CONSTANTES.SEUIL_VALEUR_REGRESSION_MIN
        /// </summary>
        public void FaireRegresserLAffinite(int nombre_regression = 1)
        {
            int valeur = _valeurAffinite - 2 * nombre_regression;
            if (valeur < Affinites_CONSTANTES.SEUIL_VALEUR_REGRESSION_MIN)
                valeur = Math.Min((int)_valeurAffinite, (int)Affinites_CONSTANTES.SEUIL_VALEUR_REGRESSION_MIN);
            _valeurAffinite = (byte)valeur;
        }

        public byte TypeAffinite
        {
            get { return _typeAffinite; }
            set { _typeAffinite = value; }
        }

        public byte ValeurAffinite
        {
            get { return _valeurAffinite; }
            set { _valeurAffinite = value; }
        }

        public byte TypePersonneQuiAime
        {
            get { return _typePersonneQuiAime; }
            set { _typePersonneQuiAime = value; }
        }

        public byte TypePersonneAimee
        {
            get { return _typePersonneAimee; }
            set { _typePersonneAimee = value; }
        }

        public int IdPersonneQuiAime
        {
            get { return _idPersonneQuiAime; }
            set { _idPersonneQuiAime = value; }
        }

        public int IdPersonneAimee
        {
            get { return _idPersonneAimee; }
            set { _idPersonneAimee = value; }
        }
    }
}
