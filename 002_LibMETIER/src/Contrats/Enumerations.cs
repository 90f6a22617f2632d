namespace LibMETIER.Contrats
{
    /// <summary>
    /// Les valeurs que le recrutement lit et écrit en base : les besoins des équipes
    /// (DYN_besoin_equipe) et l'état des joueurs et des contrats qu'il filtre (DYN_joueur, DYN_contrat)
    /// </summary>
    public class Enumerations
    {
        /// <summary>
        /// Où en est un besoin (DYN_besoin_equipe.phase)
        /// </summary>
        public enum PhaseBesoinEquipe : byte
        {
            ANALYSE = 0,
            RECHERCHE = 1,
            EN_ATTENTE_REPONSE = 2,
            RECRUTEMENT_JEUNE = 3
        }

        /// <summary>
        /// Le poste recherché, numéroté comme EPoste ; 0 n'importe lequel
        /// </summary>
        public enum PosteBesoinEquipe : byte
        {
            TOUT_TERRAIN = 0,
            MENEUR = 1,
            ARRIERE = 2,
            AILIER = 3,
            INTERIEUR = 4,
            PIVOT = 5
        }

        /// <summary>
        /// L'âge recherché : sans contrainte, 23 ans et moins, de 24 à 33 ans, 34 ans et plus
        /// </summary>
        public enum AgeBesoinEquipe : byte
        {
            NULL = 0,
            JEUNE = 1,
            CONFIRME = 2,
            EXPERIMENTE = 3
        }

        /// <summary>
        /// La nationalité recherchée : sans contrainte (PSG), du pays, étranger, francophone, ou un
        /// jeune passé par le cursus de la compétition (STRATEGIQUE)
        /// </summary>
        public enum EtrangerBesoinEquipe : byte
        {
            PSG = 0,
            FRANCE = 1,
            ETRANGER = 2,
            FRANCOPHONE = 3,
            STRATEGIQUE = 4
        }

        /// <summary>
        /// Les exceptions à la règle des étrangers qu'une recherche accepte (DYN_besoin_equipe.exception)
        /// </summary>
        public enum EtranglerParticulier : byte
        {
            CPE = 1,
            EPJ = 2,
            EPJ_GEO = 3,
            CONCUBINAGE = 4
        }

        /// <summary>
        /// La place que le joueur recherché doit prendre dans l'équipe
        /// </summary>
        public enum ImportanceBesoinJoueurEquipe : byte
        {
            REMPLACANT = 0,
            STARTER = 1,
            STARTER_TOP = 2
        }

        /// <summary>
        /// Le pays d'une recherche (DYN_besoin_equipe.nationalite) : 0 aucun
        /// </summary>
        public enum PaysPourRecherche : byte
        {
            AUCUN_PAYS = 0
        }

        /// <summary>
        /// Les pays que la recherche nomme, par leur id (DYN_pays.id)
        /// </summary>
        public enum Pays
        {
            FRANCE = 1
        }

        /// <summary>
        /// DYN_joueur.statut : 0 un joueur pro, 1 un jeune
        /// </summary>
        public enum StatutJoueur : byte
        {
            PRO = 0,
            AMATEUR = 1
        }

        /// <summary>
        /// DYN_joueur.retraite : 0 un joueur en activité
        /// </summary>
        public enum StatutRetraite : byte
        {
            GoodStatut = 0
        }

        /// <summary>
        /// DYN_joueur.blesse : 0 un joueur qui n'est pas blessé
        /// </summary>
        public enum EtatBlessure : byte
        {
            EN_BONNE_SANTE = 0
        }

        /// <summary>
        /// DYN_joueur.disponibilite_transfert : 0 un joueur que son club garde sans l'exclure d'un
        /// échange, 1 un joueur qu'il ne laisse pas partir, 2 un joueur qu'il propose à l'échange
        /// </summary>
        public enum DisponibilteTransfert : byte
        {
            NON_DISPONIBLE = 1,
            DISPONIBLE_POUR_ECHANGE = 2
        }

        /// <summary>
        /// DYN_contrat.accepte : 0 un contrat en cours, 2 une offre encore sans réponse
        /// </summary>
        public enum ReponseOffreContrat : byte
        {
            ACCEPTE = 0,
            AUCUNE_REPONSE = 2
        }

        /// <summary>
        /// DYN_contrat.accepte d'un contrat qu'un joueur a accepté (en cours)
        /// </summary>
        public enum ReponseJoueurSolo_RenouvellementContrat : byte
        {
            JOUEUR_ACCEPTE = 0
        }
    }
}
