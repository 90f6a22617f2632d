namespace LibCONSTANTES.Calendriers
{
    /// <summary>
    /// Les tours d'une compétition de sélections, aux codes de Calendrier_CONSTANTES.Tours :
    /// TourCOMPETITION avant le premier tour, TourREGULARSEASON quand il n'y a plus de tour
    /// </summary>
    public enum TypesToursCompetition : byte
    {
        TourCOMPETITION = Calendrier_CONSTANTES.Tours.TOUR_INCONNU,
        Tour16emes = Calendrier_CONSTANTES.Tours.TOUR_32,
        TourFinale = Calendrier_CONSTANTES.Tours.TOUR_FINAL,
        TourREGULARSEASON = Calendrier_CONSTANTES.Tours.TOURS_TERMINEE
    }
}
