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
    /// Une information montrée pendant la simulation des journées (match terminé, email, blessure ...) : son type,
    /// l'objet qu'elle concerne, sa priorité (de 0 à PRIORITE_MAX_INFORMATION : la file où elle attend d'être
    /// montrée) et les textes qu'on en tire
    /// </summary>
    public class SimulationInformation
    {
        public const byte PRIORITE_MAX_INFORMATION = 10;
        public const byte PRIORITE_10_INFORMATION = 10;
        public const byte PRIORITE_9_INFORMATION = 9;

        /// <summary>Une information dont le titre est donné tel quel</summary>
        public const byte TYPE_TEXTE = 0;
        public const byte TYPE_MATCH_TERMINE = 1;
        public const byte TYPE_EMAIL = 2;
        public const byte TYPE_TRADE_MELTANIA = 3;
        public const byte TYPE_PROLONGATION_CONTRAT = 4;
        public const byte TYPE_SIGNATURE_CONTRAT = 5;
        public const byte TYPE_BLESSURE_JOUEUR = 6;
        public const byte TYPE_STAT_TOP_JOUEURS_A3PTS = 10;
        public const byte TYPE_STAT_TOP_JOUEURS_BAUX = 11;
        public const byte TYPE_STAT_TOP_JOUEURS_LFPourcent = 12;
        public const byte TYPE_STAT_TOP_JOUEURS_LFPourcent_3joueurs_40min = 13;
        public const byte TYPE_STAT_TOP_JOUEURS_TIRSPourcent = 14;
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_0000 = 20;
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_0001 = 21;
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_0002 = 22;
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_0003 = 23;
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_0004 = 24;
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_PHASES = 25;
        public const byte TYPE_STAT_TOTAUX_COMPETITIONS_PHASES_0004 = 26;
        public const byte TYPE_STAT_TOTAUX_EQUIPES_0000 = 30;
        public const byte TYPE_STAT_TOTAUX_EQUIPES_0001 = 31;
        public const byte TYPE_STAT_TOTAUX_EQUIPES_0002 = 32;
        public const byte TYPE_STAT_TOTAUX_EQUIPES_0003 = 33;
        public const byte TYPE_STAT_TOTAUX_EQUIPES_0004 = 34;

        /// <summary>
        /// Une information d'un type, sur un objet, à une priorité qui ne dépasse pas prioriteMaximale
        /// </summary>
        public SimulationInformation(byte priorite, byte type_information, object objet, byte prioriteMaximale)
        {
            Priorite = Math.Min(priorite, Math.Min(prioriteMaximale, PRIORITE_MAX_INFORMATION));
            TypeInformation = type_information;
            AssociatedObject = objet;
            Titre = string.Empty;
            SousTitre = string.Empty;
        }

        /// <summary>Un email arrivé</summary>
        public SimulationInformation(MessageEmail email, byte priorite) : this(priorite, TYPE_EMAIL, email, PRIORITE_MAX_INFORMATION)
        {
        }

        /// <summary>Un match terminé : l'objet est { le résultat, le match }</summary>
        public SimulationInformation(ResultatMatch resultat, CalendrierMatch match, byte priorite) : this(priorite, TYPE_MATCH_TERMINE, new object[] { resultat, match }, PRIORITE_MAX_INFORMATION)
        {
        }

        /// <summary>Un joueur blessé : l'objet est { le joueur, la blessure }</summary>
        public SimulationInformation(Joueur joueur, BlessureHistorique blessure, byte priorite) : this(priorite, TYPE_BLESSURE_JOUEUR, new object[] { joueur, blessure }, PRIORITE_MAX_INFORMATION)
        {
        }

        /// <summary>Un contrat signé : une prolongation si le joueur était déjà dans l'équipe, sinon une signature</summary>
        public SimulationInformation(ContratJoueur contrat, bool prolongation, byte priorite)
            : this(priorite, prolongation ? TYPE_PROLONGATION_CONTRAT : TYPE_SIGNATURE_CONTRAT, contrat, PRIORITE_MAX_INFORMATION)
        {
        }

        /// <summary>Un échange de joueurs, et son titre</summary>
        public SimulationInformation(Trade_MELTANIA trade, string titre, byte priorite) : this(priorite, TYPE_TRADE_MELTANIA, trade, PRIORITE_MAX_INFORMATION)
        {
            Titre = titre;
        }

        public byte Priorite { get; set; }

        public byte TypeInformation { get; set; }

        public object AssociatedObject { get; set; }

        public string Titre { get; set; }

        public string SousTitre { get; set; }
    }
}
