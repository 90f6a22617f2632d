/*
 * Holds a coach's identity and ratings for a match, extending HumainMatch so the coach has the
 * same per-tick state history as other HumainMatch objects. It is filled either from raw values or
 * from a Coach object, and every rating is stored as a double.
 */
namespace LibMETIER.Matchs
{
    using global::LibMETIER.Coachs;
    using System;

    [Serializable]
    public class CoachMatch : HumainMatch
    {
        public int Idc;
        public string Nom = "";
        public string Prenom = "";
        public int Jour;
        public int Mois;
        public int Annee;
        public int Nationalite;
        public int TypeJeu;
        public double Mental;
        public double Formation;
        public double Experience;
        public double Coaching;
        public double Entrainement;
        public double SangFroid;
        /// <summary>
        /// Set only by the Coach-based constructor.
        /// </summary>
        private Coach _coach;

        /// <summary>
        /// Each rating passed as an int is widened to double. This constructor leaves CoachObjet
        /// null.
        /// </summary>
        public CoachMatch(int id, string _nom, string _prenom, int _jour, int _mois, int _annee, int _nationalite, int _typeJeu, int _mental, int _formation, int _experience, int _coaching, int _sang_froid, int _entrainement)
        {
            this.Idc = id;
            this.Nom = _nom;
            this.Prenom = _prenom;
            this.Jour = _jour;
            this.Mois = _mois;
            this.Annee = _annee;
            this.Nationalite = _nationalite;
            this.TypeJeu = _typeJeu;
            this.Mental = _mental;
            this.Formation = _formation;
            this.Experience = _experience;
            this.Coaching = _coaching;
            this.Entrainement = _entrainement;
            this.SangFroid = _sang_froid;
        }

        /// <summary>
        /// Copies the Coach's values field by field and keeps c itself. Mental is taken from
        /// AttributGestionJoueur and Coaching from AttributTactique.
        /// </summary>
        public CoachMatch(Coach c)
        {
            this.Idc = c.IdCoach;
            this.Nom = c.Nom;
            this.Prenom = c.Prenom;
            this.Jour = c.JourNaissance;
            this.Mois = c.MoisNaissance;
            this.Annee = c.AnneeNaissance;
            this.Nationalite = c.NationaliteId;
            this.TypeJeu = c.TypeJeu;
            this.Mental = c.AttributGestionJoueur;
            this.Formation = c.AttributFormation;
            this.Experience = c.AttributExperience;
            this.Coaching = c.AttributTactique;
            this.Entrainement = c.AttributEntrainement;
            this.SangFroid = c.Attribut_sang_froid;
            this._coach = c;
        }

        public string NomCourt
        {
            get
            {
                // Prenom "Ab" with Nom "Cd" gives "A.Cd"; an empty Prenom returns Nom alone.
                if (this.Prenom.Length > 0)
                {
                    return this.Prenom.Substring(0, 1) + "." + this.Nom;
                }
                return this.Nom;
            }
        }

        public Coach CoachObjet
        {
            get
            {
                return this._coach;
            }
        }
    }
}
