using System;

namespace LibMETIER.Competitions.Regles.Phases
{
    /// <summary>
    /// Une coupure dans le calendrier d'une phase, du jour de début au jour de fin (jour et mois
    /// dans la saison). Une journée ou un tour non nul limite la coupure à la fin de cette
    /// journée ou de ce tour.
    /// </summary>
    public class CompetitionCoupure
    {
        /// <summary>
        /// Les mois à partir de celui-ci sont dans l'année où commence la saison, les autres dans la suivante
        /// </summary>
        public const byte MOIS_DEBUT_SAISON = 7;

        private int _journee;
        private byte _tour;
        private byte _jourDebut;
        private byte _moisDebut;
        private byte _jourFin;
        private byte _moisFin;

        public CompetitionCoupure(int journee, byte tour, byte jour_debut, byte mois_debut, byte jour_fin, byte mois_fin)
        {
            _journee = journee;
            _tour = tour;
            _jourDebut = jour_debut;
            _moisDebut = mois_debut;
            _jourFin = jour_fin;
            _moisFin = mois_fin;
        }

        /// <summary>
        /// La date d'un jour de la saison qui commence en annee_debut
        /// </summary>
        private static DateTime RechercherDateDansLaSaison(byte jour, byte mois, short annee_debut)
        {
            int annee = (mois >= MOIS_DEBUT_SAISON) ? annee_debut : annee_debut + 1;
            return new DateTime(annee, mois, Math.Min(jour, DateTime.DaysInMonth(annee, mois)));
        }

        /// <summary>
        /// La date où la coupure prend fin (le jour où l'on rejoue)
        /// </summary>
        public DateTime RechercherDateDeFinCoupure(DateTime date_actuelle, short annee_debut)
        {
            return RechercherDateDansLaSaison(_jourFin, _moisFin, annee_debut);
        }

        /// <summary>
        /// Indique si la coupure tombe après ce jour de match : la journée et le tour doivent
        /// correspondre quand ils sont fixés, sinon le lendemain du match doit être dans la
        /// coupure ; dans tous les cas la coupure ne doit pas être finie
        /// </summary>
        public bool EstCeQuOnDoitAppliquerLaCoupure(DateTime date_actuelle, int journee, byte tour, short annee_debut)
        {
            if (_journee > 0 && _journee != journee)
                return false;
            if (_tour > 0 && _tour != tour)
                return false;

            DateTime fin = RechercherDateDeFinCoupure(date_actuelle, annee_debut);
            if (date_actuelle >= fin)
                return false;
            if (_journee > 0 || _tour > 0)
                return true;
            return date_actuelle.AddDays(1) >= RechercherDateDansLaSaison(_jourDebut, _moisDebut, annee_debut);
        }
    }
}
