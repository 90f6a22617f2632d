namespace LibMETIER.Joueurs
{
    /// <summary>
    /// Les types des messages sur les espoirs
    /// </summary>
    public enum Messages_modeles
    {
        /// <summary>Les espoirs d'une équipe de jeunes trop âgés pour elle</summary>
        elimines_equipes_recrutement_anuel = 118,
        /// <summary>Les mêmes quand ils passent professionnels</summary>
        elimines_equipes_recrutement_anuel_et_passe_pro = 119,
        elimines_equipes_espoirs = 5025,
        ajout_equipes_espoirs = 5026
    }
}
