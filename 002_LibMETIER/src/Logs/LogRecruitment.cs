/*
 * Builds one line of the recruitment log: team, date, recruitment type, player, competition, event
 * kind, need id and a free-text sentence. Each static CreateObject* factory takes the game objects
 * involved in one recruitment event and composes the readable sentence from them. It then picks
 * its TYPE_INFO_* code and takes the team id, recruitment type and championship id from the team.
 * ToString emits the fields in the order named by GetHeaders, so the two must change together. The
 * player id and need id are 0 when the event has no player or no need.
 */
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using System;
using System.Globalization;

namespace LibMETIER.Logs
{
    public class LogRecruitment
    {
        /// <summary>
        /// These codes are written as the TYPE INFO column. Each factory below uses exactly one of
        /// them.
        /// </summary>
        public const byte TYPE_INFO_NEEDS_DELETED = 0;
        public const byte TYPE_INFO_ANALYZE_DONE = 1;
        public const byte TYPE_INFO_OFFER_SENT = 2;
        public const byte TYPE_INFO_OFFER_MELTANIA_SENT = 3;
        public const byte TYPE_INFO_OFFER_REFUSED = 4;
        public const byte TYPE_INFO_INTEREST = 5;
        public const byte TYPE_INFO_OFFER_YOUNG_PLAYER = 6;
        public const byte TYPE_INFO_OFFER_ACCEPTED = 7;

        private string _sentence;
        private DateTime _date;
        private int _idEquipe;
        private int _idJoueur;
        private int _idCompetition;
        private byte _typeRecruitment;
        private byte _typeInfo;
        private int _idNeed;

        /// <summary>
        /// The parameter order differs from the column order. The single date is later written as
        /// two columns: a seconds count and a short date.
        /// </summary>
        public LogRecruitment(int id_equipe, DateTime date, byte type_recruitment, int id_joueur, int id_competition, byte type_info, string sentence, int id_need)
        {
            _idEquipe = id_equipe;
            _date = date;
            _sentence = sentence;
            _idJoueur = id_joueur;
            _typeInfo = type_info;
            _idCompetition = id_competition;
            _typeRecruitment = type_recruitment;
            _idNeed = id_need;
        }

        public static string GetHeaders()
        {
            return "ID TEAM;DATE;DATE STR;TYPE RECRUITMENT;ID PLAYER;ID COMPETITION;TYPE INFO;ID_NEED;SENTENCE";
        }

        public static LogRecruitment CreateObjectAnalyzeDone(EquipeClub equipe, DateTime date, System.Collections.Generic.List<BesoinJoueurEquipe> needs)
        {
            // For needs with ids 4 and 9 the sentence is "Analyze done, 2 needs  IDs:4, 9". The
            // doubled space comes from the trailing and leading blanks. With no needs, the
            // sentence stops after "needs ".
            string sentence = "Analyze done, " + needs.Count + " needs ";
            if (needs.Count > 0)
            {
                sentence += " IDs:";
                for (int i = 0; i < needs.Count; i++)
                {
                    if (i > 0)
                        sentence += ", ";
                    sentence += needs[i].Id;
                }
            }

            // An analysis concerns no single player or need, so both of those ids are 0.
            LogRecruitment log = new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, 0, equipe.ChampionnatId, TYPE_INFO_ANALYZE_DONE, sentence, 0);

            return log;
        }
        public static LogRecruitment CreateObjectNeedsDeleted(EquipeClub equipe, DateTime date)
        {
            // This event also has no player or need, so both ids stay 0. The team name and id go
            // into the text only.
            string sentence = "Needs deleted (" + equipe.NomCourtEquipe + " - " + equipe.IdEquipe + ")";
            
            LogRecruitment log = new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, 0, equipe.ChampionnatId, TYPE_INFO_NEEDS_DELETED, sentence, 0);

            return log;
        }

        /// <summary>
        /// need may be null. The sentence then has no need details and the need id column is 0.
        /// </summary>
        public static LogRecruitment CreateObjectContractSent(Joueur joueur, EquipeClub equipe, ContratJoueur contract, BesoinJoueurEquipe need, DateTime date)
        {
            System.Text.StringBuilder sentence = new System.Text.StringBuilder();
            sentence.Append(equipe.NomCourtEquipe + " (" + equipe.IdEquipe + ") has sent a contract to " + joueur.EtatCivil.NomComplet + " (" + joueur.EtatCivil.IdJoueur + "), " + contract.SalaireAnnuel + "€/year");
            if (need != null)
            {
                // need.Prix is printed as the maximum yearly amount allowed for that need.
                sentence.Append(", need ID :" + need.Id + ", need max allowed=" + need.Prix + "€/year, need type:" + need.Type + ", need status:" + need.Status);
            }

            LogRecruitment log = new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, joueur.EtatCivil.IdJoueur, equipe.ChampionnatId, TYPE_INFO_OFFER_SENT, sentence.ToString(), need != null ? need.Id : 0);

            return log;
        }

        /// <summary>
        /// Writes the same sentence as CreateObjectContractSent, then the contract type and
        /// exception name, then the team salary sum. "N0" formats the sum with the current
        /// culture's group separators and no decimals, for example 1234567 as "1,234,567" under
        /// English settings.
        /// </summary>
        public static LogRecruitment CreateObjectContractSentMELTANIA(Joueur joueur, EquipeClub equipe, ContratJoueur contract, BesoinJoueurEquipe need, DateTime date, string type_contrat, string nom_exception, int somme_salaires_meltania)
        {
            System.Text.StringBuilder sentence = new System.Text.StringBuilder();
            sentence.Append(equipe.NomCourtEquipe + " (" + equipe.IdEquipe + ") has sent a contract to " + joueur.EtatCivil.NomComplet + " (" + joueur.EtatCivil.IdJoueur + "), " + contract.SalaireAnnuel + "€/year");
            sentence.Append(", " + type_contrat + ", " + nom_exception);
            if (need != null)
            {
                sentence.Append(", need ID :" + need.Id +  ", need max allowed=" + need.Prix + "€/year, need type:" + need.Type + ", need status:" + need.Status);
            }
            sentence.Append(", somme salaires equipe =" + somme_salaires_meltania.ToString("N0"));

            LogRecruitment log = new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, joueur.EtatCivil.IdJoueur, equipe.ChampionnatId, TYPE_INFO_OFFER_MELTANIA_SENT, sentence.ToString(), need != null ? need.Id : 0);

            return log;
        }

        public static LogRecruitment CreateObjectInterestForAPlayer(Joueur joueur, EquipeClub equipe, BesoinJoueurEquipe need, DateTime date)
        {
            System.Text.StringBuilder sentence = new System.Text.StringBuilder();
            // Without a need, the sentence stays empty, but the log is still created with need id
            // 0.
            if (need != null)
            {
                sentence.Append(equipe.NomCourtEquipe + " (" + equipe.IdEquipe + ") is interested by  " + joueur.EtatCivil.NomComplet + " (" + joueur.EtatCivil.IdJoueur + ")");  
            }

            LogRecruitment log = new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, joueur.EtatCivil.IdJoueur, equipe.ChampionnatId, TYPE_INFO_INTEREST, sentence.ToString(), need != null ? need.Id : 0);

            return log;
        }

        public static LogRecruitment CreateObjectOfferSentToYoungPlayer(Joueur joueur, EquipeClub equipe, BesoinJoueurEquipe need, DateTime date)
        {
            System.Text.StringBuilder sentence = new System.Text.StringBuilder();
            // As with the interest log, a null need leaves an empty sentence and a need id of 0.
            if (need != null)
            {
                sentence.Append(equipe.NomCourtEquipe + " (" + equipe.IdEquipe + ") has made an offer for young player " + joueur.EtatCivil.NomComplet + " (" + joueur.EtatCivil.IdJoueur + ")");
            }

            LogRecruitment log = new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, joueur.EtatCivil.IdJoueur, equipe.ChampionnatId, TYPE_INFO_OFFER_YOUNG_PLAYER, sentence.ToString(), need != null ? need.Id : 0);


            return log;
        }
        public static LogRecruitment CreateObjectPlayerHasAccepted(EquipeClub equipe, DateTime date, BesoinJoueurEquipe need, ContratJoueur contrat, Joueur player)
        {
            System.Text.StringBuilder sentence = new System.Text.StringBuilder();
            // A null need gives an empty sentence here too, even though a player and contract are
            // known.
            if (need != null)
            {
                // need.Id > 0 ? need.Id : 0 shows zero or negative ids as 0 in the text only. The
                // ID_NEED column still gets need.Id unchanged, so an id of -1 reads 0 in the
                // sentence and -1 in the column.
                sentence.Append(player.EtatCivil.NomComplet + " has accepted the offer of " + equipe.NomCourtEquipe + " (" + equipe.IdEquipe + ") (" + contrat.SalaireAnnuel + " € / year), ID NEED : " + (need.Id > 0 ? need.Id : 0));
            }
            LogRecruitment log = new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, player.EtatCivil.IdJoueur, equipe.ChampionnatId, TYPE_INFO_OFFER_ACCEPTED, sentence.ToString(), need != null ? need.Id : 0);


            return log;
        }
        public static LogRecruitment CreateObjectPlayerHasRefused(EquipeClub equipe, DateTime date, BesoinJoueurEquipe need, ContratJoueur contrat, Joueur player, double interet_global, bool atilAccepteUneAutreOffre)
        {
            System.Text.StringBuilder sentence = new System.Text.StringBuilder();
            // Unlike the acceptance log, the refusal sentence is always written. The need id is
            // appended only when a need exists. interet_global is printed with default double
            // formatting, directly followed by "percents".
            sentence.Append(player.EtatCivil.NomComplet + " has refused the offer of " + equipe.NomCourtEquipe + " (" + equipe.IdEquipe + ") (" + contrat.SalaireAnnuel + " euros / year), satisfaction :" + interet_global + "percents, other offer accepted :" + atilAccepteUneAutreOffre.ToString());
            if (need != null)
            {
                sentence.Append(", ID NEED : " + (need.Id > 0 ? need.Id : 0));
            }

            LogRecruitment log = new LogRecruitment(equipe.IdEquipe, date, equipe.TypeRecrutement, player.EtatCivil.IdJoueur, equipe.ChampionnatId, TYPE_INFO_OFFER_REFUSED, sentence.ToString(), need != null ? need.Id : 0);

            return log;
        }

        public override string ToString()
        {
            // The date goes out twice: as the value from
            // DateMetier.RechercherNombreSecondesDansLaDate, and as an invariant short date ("d"
            // gives MM/dd/yyyy). The sentence is the final column.
            return _idEquipe + ";" + LibMETIER.Dates.DateMetier.RechercherNombreSecondesDansLaDate(_date)
                  + ";" + _date.ToString("d", CultureInfo.InvariantCulture) + ";" + _typeRecruitment + ";" + _idJoueur + ";" + _idCompetition + ";" + _typeInfo + ";" + _idNeed + ";" + _sentence;
        }
    }
}
