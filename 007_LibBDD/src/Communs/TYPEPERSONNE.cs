using LibCONSTANTES.Humains;

namespace LibBDD.Communs
{
    /// <summary>
    /// Le type d'entité d'une ligne d'affinité (colonnes type_entite_qui_aime et type_entite_aimee)
    /// </summary>
    public enum TYPEPERSONNE : byte
    {
        JOUEUR = Affinites_CONSTANTES.TYPE_PERSONNE_JOUEUR,
        COACH = Affinites_CONSTANTES.TYPE_PERSONNE_COACH,
        VILLE = Affinites_CONSTANTES.TYPE_PERSONNE_VILLE,
        EQUIPE = Affinites_CONSTANTES.TYPE_PERSONNE_EQUIPE
    }
}
