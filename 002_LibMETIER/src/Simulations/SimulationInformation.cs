using System;
using LibMETIER.Calendrier;
using LibMETIER.Competitions.MELTANIA;
using LibMETIER.Contrats;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Matchs;
using LibMETIER.Messagerie;

namespace LibMETIER.Simulations
{
    /// <summary>
    /// Une information montrée pendant la simulation des journées (match terminé, email, blessure ...).
    /// Les informations attendent dans une pile par priorité (IHM_Memoire.InformationsSimulees, de 0
    /// à PRIORITE_MAX_INFORMATION) ; leur titre s'écrit d'après l'objet associé, selon leur type.
    /// </summary>
    public class SimulationInformation
    {
        #region Priorités
        /// <summary>
        /// La priorité la plus haute, qui est aussi le dernier indice de la pile des informations
        /// </summary>
        public const byte PRIORITE_MAX_INFORMATION = 10;
        /// <summary>
        /// La priorité 10 : une information qu'on montre avant toutes les autres
        /// </summary>
        public const byte PRIORITE_10_INFORMATION = 10;
        /// <summary>
        /// La priorité 9
        /// </summary>
        public const byte PRIORITE_9_INFORMATION = 9;
        #endregion

        #region Types
        /// <summary>
        /// Une information dont le titre est déjà écrit (un record battu ...)
        /// </summary>
        public const byte TYPE_INFORMATION = 0;
        /// <summary>
        /// Un match terminé : l'objet associé est { ResultatMatch, CalendrierMatch }
        /// </summary>
        public const byte TYPE_MATCH_TERMINE = 1;
        /// <summary>
        /// Un email reçu : l'objet associé est le MessageEmail
        /// </summary>
        public const byte TYPE_EMAIL = 2;
        /// <summary>
        /// Un échange de joueurs du championnat MELTANIA : l'objet associé est le Trade_MELTANIA
        /// </summary>
        public const byte TYPE_TRADE_MELTANIA = 3;
        /// <summary>
        /// Un joueur prolonge avec son équipe : l'objet associé est le ContratJoueur
        /// </summary>
        public const byte TYPE_PROLONGATION_CONTRAT = 4;
        /// <summary>
        /// Un joueur signe dans une nouvelle équipe : l'objet associé est le ContratJoueur
        /// </summary>
        public const byte TYPE_SIGNATURE_CONTRAT = 5;
        /// <summary>
        /// Un joueur se blesse : l'objet associé est { Joueur, BlessureHistorique }
        /// </summary>
        public const byte TYPE_BLESSURE_JOUEUR = 6;

        /// <summary>Le meilleur marqueur de tous les temps d'une équipe</summary>
        public const byte TYPE_STAT_TOTAUX_EQUIPES_0000 = 20;
        /// <summary>Le meilleur marqueur en activité d'une équipe dont le meilleur de tous les temps est retraité</summary>
        public const byte TYPE_STAT_TOTAUX_EQUIPES_0001 = 21;
        /// <summary>Le meilleur rebondeur de tous les temps d'une équipe</summary>
        public const byte TYPE_STAT_TOTAUX_EQUIPES_0002 = 22;
        /// <summary>Le meilleur passeur de tous les temps d'une équipe</summary>
        public const byte TYPE_STAT_TOTAUX_EQUIPES_0003 = 23;
        /// <summary>Le joueur qui a joué le plus de matchs pour une équipe</summary>
        public const byte TYPE_STAT_TOTAUX_EQUIPES_0004 = 24;

        /// <summary>Le meilleur marqueur de tous les temps d'une compétition</summary>
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_0000 = 30;
        /// <summary>Le meilleur marqueur en activité d'une compétition dont le meilleur de tous les temps est retraité</summary>
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_0001 = 31;
        /// <summary>Le meilleur rebondeur de tous les temps d'une compétition</summary>
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_0002 = 32;
        /// <summary>Le meilleur passeur de tous les temps d'une compétition</summary>
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_0003 = 33;
        /// <summary>Le joueur qui a joué le plus de matchs d'une compétition</summary>
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_0004 = 34;
        /// <summary>Le meilleur marqueur d'une phase d'une compétition</summary>
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_PHASES = 35;
        /// <summary>Le joueur qui a joué le plus de matchs d'une phase d'une compétition</summary>
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_PHASES_0004 = 36;

        /// <summary>Les meilleurs aux lancers francs</summary>
        public const byte TYPE_STAT_TOP_JOUEURS_LFPourcent = 40;
        /// <summary>Les meilleurs à trois points</summary>
        public const byte TYPE_STAT_TOP_JOUEURS_A3PTS = 41;
        /// <summary>Les meilleurs aux tirs</summary>
        public const byte TYPE_STAT_TOP_JOUEURS_TIRSPourcent = 42;
        /// <summary>Les meilleurs aux lancers francs, ramenés à 40 minutes</summary>
        public const byte TYPE_STAT_TOP_JOUEURS_LFPourcent_3joueurs_40min = 43;
        /// <summary>L'équipe la plus titrée d'une compétition</summary>
        public const byte TYPE_STAT_TOP_JOUEURS_BAUX = 44;
        #endregion

        #region Propriétés
        /// <summary>
        /// Le type de l'information (une des constantes TYPE_ ci-dessus)
        /// </summary>
        public byte TypeInformation { get; private set; }

        /// <summary>
        /// La priorité, de 0 à PrioriteMax : c'est l'indice de la pile où l'information attend
        /// </summary>
        public byte Priorite { get; private set; }

        /// <summary>
        /// La priorité que l'information ne dépasse pas
        /// </summary>
        public byte PrioriteMax { get; private set; }

        /// <summary>
        /// L'objet dont parle l'information (voir les types)
        /// </summary>
        public object AssociatedObject { get; private set; }

        /// <summary>
        /// Le titre affiché
        /// </summary>
        public string Titre { get; set; }

        /// <summary>
        /// La ligne affichée sous le titre
        /// </summary>
        public string SousTitre { get; set; }
        #endregion

        #region Constructeurs
        /// <summary>
        /// Une information d'un type donné, dont la priorité est ramenée à prioriteMax au plus
        /// </summary>
        /// <param name="priorite">La priorité voulue</param>
        /// <param name="typeInformation">Le type (constantes TYPE_)</param>
        /// <param name="associatedObject">L'objet dont parle l'information</param>
        /// <param name="prioriteMax">La priorité que l'information ne dépasse pas (PRIORITE_MAX_INFORMATION au plus)</param>
        public SimulationInformation(byte priorite, byte typeInformation, object associatedObject, byte prioriteMax)
        {
            PrioriteMax = Math.Min(prioriteMax, PRIORITE_MAX_INFORMATION);
            Priorite = Math.Min(priorite, PrioriteMax);
            TypeInformation = typeInformation;
            AssociatedObject = associatedObject;
            Titre = string.Empty;
            SousTitre = string.Empty;
        }

        /// <summary>
        /// Un email reçu ; son titre est le sujet de l'email
        /// </summary>
        public SimulationInformation(MessageEmail email, byte priorite)
            : this(priorite, TYPE_EMAIL, email, PRIORITE_MAX_INFORMATION)
        {
            if (email != null)
            {
                Titre = email.Sujet;
            }
        }

        /// <summary>
        /// Un échange MELTANIA, annoncé par le titre donné
        /// </summary>
        public SimulationInformation(Trade_MELTANIA trade, string titre, byte priorite)
            : this(priorite, TYPE_TRADE_MELTANIA, trade, PRIORITE_MAX_INFORMATION)
        {
            Titre = titre ?? string.Empty;
        }

        /// <summary>
        /// Un joueur qui se blesse
        /// </summary>
        public SimulationInformation(Joueur joueur, BlessureHistorique blessure, byte priorite)
            : this(priorite, TYPE_BLESSURE_JOUEUR, new object[] { joueur, blessure }, PRIORITE_MAX_INFORMATION)
        {
        }

        /// <summary>
        /// Un match terminé, son résultat et son match du calendrier
        /// </summary>
        public SimulationInformation(ResultatMatch resultat, CalendrierMatch match, byte priorite)
            : this(priorite, TYPE_MATCH_TERMINE, new object[] { resultat, match }, PRIORITE_MAX_INFORMATION)
        {
        }

        /// <summary>
        /// Un contrat signé : une prolongation si le joueur était déjà dans l'équipe (saison
        /// entamée avec elle), sinon une signature
        /// </summary>
        public SimulationInformation(ContratJoueur contrat, bool saison_entamee, byte priorite)
            : this(priorite, saison_entamee ? TYPE_PROLONGATION_CONTRAT : TYPE_SIGNATURE_CONTRAT, contrat, PRIORITE_MAX_INFORMATION)
        {
        }
        #endregion
    }
}
