/*
 * Loads, saves and looks up scheduled game events. ChargerEvenements rebuilds the shared in-memory
 * list Evenements_Memoire.ListeEvenements from the DYN_evenement table, and each row becomes an
 * Evenement whose FonctionEvenement is picked from the stored name. Persist writes one event back
 * to the table, inserting it while its Id is still 0 and updating the row by Id afterwards. The
 * static recherche methods filter the shared list by date, function name and the numbered argument
 * fields. The supprimer methods select events the same way and hand each one to
 * Evenements_SVC.SupprimerEvenement. All lookups read the list that ChargerEvenements creates, so
 * it has to have run first.
 */
using LibMEMOIRE.Evenements;
using LibMETIER.Evenements;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibTRANSVERSE.Helper;
using LibBDD;
using LibSVC.Evenements;
using LibMEMOIRE.Partie;

namespace LibSVC.Evenements
{
    /// <summary>
    /// An event row: a day, month and year, a FonctionEvenement to run, nine integer arguments and
    /// one string argument (Arg_id10), whose meaning depends on the function.
    /// </summary>
    public class Evenement : IEvenement
    {
        private const string nomClasse = "Evenement";

        /// <summary>
        /// Reads every event whose date_annee is at or after the year of
        /// Partie_Memoire.DateActuelle. Rows from earlier years never enter memory. An exception is
        /// logged rather than thrown, so the list may stay partly filled.
        /// </summary>
        public static void ChargerEvenements(SQLiteConnection connev)
        {
            try
            {
                // A fresh list is created before reading, so calling this again replaces the
                // previous contents instead of appending duplicates.
                Evenements_Memoire.ListeEvenements = new List<IEvenement>();
                using (SQLiteCommand commande_evenements = new SQLiteCommand("SELECT * FROM DYN_evenement WHERE date_annee>=" + Partie_Memoire.DateActuelle.Year, connev))
                using (SQLiteDataReader r_evenements = commande_evenements.ExecuteReader())
                    while (r_evenements.Read())
                        Evenements_Memoire.ListeEvenements.Add(new Evenement(r_evenements));
            }
            catch (Exception ex) { Monitoring.Exception(ex, "Memoire_service, ChargerEvenements, "); }
        }


        /// <summary>
        /// Builds an event from explicit values and passes them unchanged to the base constructor.
        /// Id is normally 0 here, so the first Persist inserts a new row.
        /// </summary>
        public Evenement(int _id, byte _date_jour, byte _date_mois, short _date_annee, FonctionEvenement _fonction, int _arg_id, int _arg_id2,
            int _arg_id3, int _arg_id4, int _arg_id5, int _arg_id6, int _arg_id7, int _arg_id8, int _arg_id9, string _arg_id10) :
            base(_id, _date_jour, _date_mois, _date_annee, _fonction, _arg_id, _arg_id2, _arg_id3, _arg_id4, _arg_id5, _arg_id6, _arg_id7, _arg_id8, _arg_id9, _arg_id10)
        { }

        /// <summary>
        /// Copies one row of the reader's current position into the properties. If a column is
        /// missing or cannot be converted, the error is logged and the object keeps whatever fields
        /// were set before the failure. ChargerEvenements still adds that object to the list.
        /// </summary>
        public Evenement(SQLiteDataReader r)
        {
            try
            {
                // Fonction is resolved first from the text column. An unknown name yields null,
                // and every lookup below reads Fonction.Nom.
                this.Fonction = RetourneFonctionEvenementDepuisNom(Convert.ToString(r["fonction"]));
                this.Id = Convert.ToInt32(r["id"]);
                this.Date_jour = Convert.ToByte(r["date_jour"]);
                this.Date_mois = Convert.ToByte(r["date_mois"]);
                this.Date_annee = Convert.ToInt16(r["date_annee"]);
                this.Arg_id = Convert.ToInt32(r["arg_id"]);
                this.Arg_id2 = Convert.ToInt32(r["arg_id2"]);
                this.Arg_id3 = Convert.ToInt32(r["arg_id3"]);
                this.Arg_id4 = Convert.ToInt32(r["arg_id4"]);
                this.Arg_id5 = Convert.ToInt32(r["arg_id5"]);
                this.Arg_id6 = Convert.ToInt32(r["arg_id6"]);
                this.Arg_id7 = Convert.ToInt32(r["arg_id7"]);
                this.Arg_id8 = Convert.ToInt32(r["arg_id8"]);
                this.Arg_id9 = Convert.ToInt32(r["arg_id9"]);
                // Arg_id10 is the only argument stored as text. Persist binds it as a string
                // parameter.
                this.Arg_id10 = Convert.ToString(r["arg_id10"]);
            }
            catch (Exception ex) { Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor")); }

        }

        /// <summary>
        /// Maps the stored function name to a new instance of the matching FonctionEvenement
        /// subclass. Matching is exact and case-sensitive: "calendrier" matches, "Calendrier" does
        /// not.
        /// </summary>
        private FonctionEvenement RetourneFonctionEvenementDepuisNom(string nom)
        {
            switch (nom)
            {
                case "calendrier": return new CreerCalendrier() as FonctionEvenement;
                case "nouveau_rapport_observation": return new NouveauRapportObservation() as FonctionEvenement;
                case "fin_rapport_observation": return new FinRapportObservation() as FonctionEvenement;
                case "choisir_contrat": return new ChoisirContrat() as FonctionEvenement;
                case "choisir_contrat_coach": return new ChoisirContratCoach() as FonctionEvenement;
                case "rapport_espoir_fin": return new RapportFinEspoir() as FonctionEvenement;
                case "espoir_choix": return new EspoirChoix() as FonctionEvenement;
                case "verifyplayoff": return new VerifierPlayoff() as FonctionEvenement;
                case "simuagrandissementsallebudgetinsufisant": return new SimuAgrandissementSalleBudgetInsufisant() as FonctionEvenement;
                case "simuagrandissementsalleaccepte": return new SimuAgrandissementSalleAccepte() as FonctionEvenement;
                case "simuagrandissementsallerefuse": return new SimuAgrandissementSalleRefuse() as FonctionEvenement;
                case "choisir_transfert": return new ChoisirTransfert() as FonctionEvenement;
                case "choisir_pret": return new ChoisirPret() as FonctionEvenement;
                case "fin_envoi_offres_transfert": return new FinEnvoiOffresTransfert() as FonctionEvenement;
                case "limite_reponse_transfert": return new LimiteReponseTransfert() as FonctionEvenement;
                case "limite_reponse_pret": return new LimiteReponsePret() as FonctionEvenement;
                case "limite_envoi_contrat": return new LimiteEnvoiContrat() as FonctionEvenement;
                case "choisir_trade": return new ChoisirTrade() as FonctionEvenement;
                case "envoyer_postulation": return new EnvoyerPostulation() as FonctionEvenement;
                case "pronostic": return new Pronostic() as FonctionEvenement;
                case "GenererTirageAuSortDraft": return new GenererTirageAuSortDraft() as FonctionEvenement;
                case "GenererJoueursInscritsALaDraft": return new GenererJoueursInscritsALaDraft() as FonctionEvenement;
                case "SimulerLaDraft": return new SimulerLaDraft() as FonctionEvenement;
                case "SupprimerEvenements": return new SupprimerEvenements() as FonctionEvenement;
                case "ajouterLesClassementsNonJouables": return new AjouterLesClassementsNonJouables() as FonctionEvenement;
                case "reunion_equipe_nationale": return new ReunionEquipeNationale() as FonctionEvenement;
                case "fin_equipe_nationale": return new FinEquipeNationale() as FonctionEvenement;
                case "finDeModificationDesObjectifs": return new FinDeModificationDesObjectifs() as FonctionEvenement;
                case "faireLeRecrutementDesEquipesNonJouables": return new FaireLeRecrutementDesEquipesNonJouables() as FonctionEvenement;
                case "fin_phase": return new FinPhase() as FonctionEvenement;
                case "fin_tour_phase": return new FinTourPhase() as FonctionEvenement;
                case "messages_draft_probables_milieu": return new EnvoyerDesMessagesSurLesJoueursProbablesALaDraftMilieuDeSaison() as FonctionEvenement;
                case "retourDeVacances": return new RetourDeVacances() as FonctionEvenement;
                case "finDesTravaux": return new FinDesTravaux() as FonctionEvenement;
                case "recrutementCoachSelectionsNationales": return new RecrutementCoachSelectionsNationales() as FonctionEvenement;
                case "validerLaSelectionNationale": return new ValiderLaSelectionNationale() as FonctionEvenement;
                case "fin_periode_scout": return new FinDePeriodeDeScout() as FonctionEvenement;
                case "nouveau_rapport_observation_pays": return new NouveauRapportObservationPays() as FonctionEvenement;
                case "competitionJouableAPartirDeLaSaisonProchaine": return new PasserUneCompetitionJouable() as FonctionEvenement;
                case "competitionNonJouableAPartirDeLaSaisonProchaine": return new PasserUneCompetitionNonJouable() as FonctionEvenement;
                case "forcerLesTradesPourLesEquipesMELTANIA": return new ForcerLesTradesPourLesEquipesMELTANIA() as FonctionEvenement;
                case "forcerLeRenouvellementDesJoueurs": return new ForcerLeRenouvellementDesJoueurs() as FonctionEvenement;
                // Any name not listed above leaves the event without a function.
                default: return null;
            }
        }

        /// <summary>
        /// Saves this event. Id 0 means the event has not been stored yet, so it is inserted; any
        /// other Id updates the existing row. Errors are logged, not rethrown, so a failed save
        /// leaves Id unchanged.
        /// </summary>
        public override void Persist()
        {
            try
            {
                // The helper returns a pair: Item1 is the connection used for the commands, and
                // Item2 decides at the end whether this method closes that connection.
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                string chaine_sql = "";
                if (this.Id == 0)
                {
                    // Dates and integer arguments are written straight into the SQL text. Only the
                    // function name and Arg_id10, both strings, go through parameters.
                    chaine_sql =
                        "INSERT INTO DYN_evenement (date_jour, date_mois, date_annee, fonction, arg_id, arg_id2, arg_id3, arg_id4, arg_id5, arg_id6, arg_id7, arg_id8, arg_id9, arg_id10) " +
                        "VALUES(" + this.Date_jour + ", " + this.Date_mois + ", " + this.Date_annee + ", @fonction," + this.Arg_id + ", " + this.Arg_id2 + ", " + this.Arg_id3 + "," + this.Arg_id4 + "," + this.Arg_id5 + "," + this.Arg_id6 +
                        "," + this.Arg_id7 + "," + this.Arg_id8 + "," + this.Arg_id9 + ",@a10)";
                    using (SQLiteCommand query = new SQLiteCommand(chaine_sql, infos.Item1))
                    {
                        query.Prepare();
                        // The function name saved is Fonction.Nom, the same text that
                        // RetourneFonctionEvenementDepuisNom maps back when loading. A null
                        // Fonction fails here and lands in the catch.
                        SQLiteParameter pfonction = new SQLiteParameter("@fonction", System.Data.DbType.String); pfonction.Value = this.Fonction.Nom; query.Parameters.Add(pfonction);
                        SQLiteParameter parg_id10 = new SQLiteParameter("@a10", System.Data.DbType.String); parg_id10.Value = this.Arg_id10; query.Parameters.Add(parg_id10);
                        query.ExecuteNonQuery();
                        // SQLite's last_insert_rowid is tracked per connection, so it is read on
                        // the same command and connection straight after the insert. That gives
                        // the new row's id, which becomes this.Id so later saves update instead of
                        // inserting again.
                        query.CommandText = "select last_insert_rowid()";
                        this.Id = Convert.ToInt32(query.ExecuteScalar());
                    }
                }
                else
                {
                    // Rewrites every column of the row whose id equals this.Id. In-memory values
                    // always overwrite what is stored.
                    chaine_sql =
                        "UPDATE DYN_evenement " +
                        "SET date_jour=" + this.Date_jour + ", date_mois=" + this.Date_mois + ", date_annee=" + this.Date_annee + ", fonction=@fonction, arg_id=" + this.Arg_id + ", arg_id2=" + this.Arg_id2 + ", arg_id3=" + this.Arg_id3 +
                        ", arg_id4=" + this.Arg_id4 + ", arg_id5=" + this.Arg_id5 + ", arg_id6=" + this.Arg_id6 +
                        ", arg_id7=" + this.Arg_id7 + ", arg_id8=" + this.Arg_id8 + ", arg_id9=" + this.Arg_id9 + ", arg_id10=@a10 " +
                        " WHERE id=" + this.Id;
                    using (SQLiteCommand query = new SQLiteCommand(chaine_sql, infos.Item1))
                    {
                        query.Prepare();
                        SQLiteParameter pfonction = new SQLiteParameter("@fonction", System.Data.DbType.String); pfonction.Value = this.Fonction.Nom; query.Parameters.Add(pfonction);
                        SQLiteParameter parg_id10 = new SQLiteParameter("@a10", System.Data.DbType.String); parg_id10.Value = this.Arg_id10; query.Parameters.Add(parg_id10);
                        query.ExecuteNonQuery();
                    }
                }
                // The connection is closed only when Item2 is true; otherwise it is left open for
                // its owner.
                if (infos.Item2) { infos.Item1.Close(); }
            }
            catch (Exception ex) { Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Persist")); }
        }



        /// <summary>
        /// Each lookup filters the shared in-memory list, not the database, and returns a new list.
        /// An empty list means no match, and callers may change ListeEvenements while walking the
        /// result.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParArgIdEtFonction(string fonction, int arg_id)
        {
            return (from e in Evenements_Memoire.ListeEvenements
                    where e.Arg_id == arg_id
                    where e.Fonction.Nom == fonction
                    select e).ToList();
        }

        /// <summary>
        /// Matches the exact day, month and year together with the function name and Arg_id.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParArgIdEtFonctionEtDate(string fonction, int arg_id, int date_jour, int date_mois, int date_annee)
        {
            return (from e in Evenements_Memoire.ListeEvenements
                    where e.Date_jour == date_jour
                    where e.Date_mois == date_mois
                    where e.Date_annee == date_annee
                    where e.Fonction.Nom == fonction
                    where e.Arg_id == arg_id
                    select e).ToList();
        }

        /// <summary>
        /// Same as the date lookup above, but Arg_id2 must also match.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParArgId12EtFonctionEtDate(string fonction, int arg_id, int arg_id2, int date_jour, int date_mois, int date_annee)
        {
            return (from e in Evenements_Memoire.ListeEvenements
                    where e.Date_jour == date_jour
                    where e.Date_mois == date_mois
                    where e.Date_annee == date_annee
                    where e.Fonction.Nom == fonction
                    where e.Arg_id == arg_id && e.Arg_id2 == arg_id2
                    select e).ToList();
        }

        /// <summary>
        /// Filters on the second argument only, for functions whose key value sits in Arg_id2.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParArgId2EtFonction(string fonction, int arg_id2)
        {
            return (from e in Evenements_Memoire.ListeEvenements
                    where e.Arg_id2 == arg_id2
                    where e.Fonction.Nom == fonction
                    select e).ToList();
        }

        /// <summary>
        /// All four leading arguments and the function name must be equal. Arg_id5 to Arg_id10 are
        /// ignored.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParArgId1234EtFonction(string fonction, int arg_id, int arg_id2, int arg_id3, int arg_id4)
        {
            return (from e in Evenements_Memoire.ListeEvenements
                    where e.Arg_id2 == arg_id2 && e.Arg_id == arg_id && e.Arg_id3 == arg_id3 && e.Arg_id4 == arg_id4 && e.Fonction.Nom == fonction
                    select e).ToList();
        }

        public static List<IEvenement> rechercherEvenementsParArgId123EtFonction(string fonction, int arg_id, int arg_id2, int arg_id3)
        {
            return (from e in Evenements_Memoire.ListeEvenements
                    where e.Arg_id2 == arg_id2 && e.Arg_id == arg_id && e.Arg_id3 == arg_id3 && e.Fonction.Nom == fonction
                    select e).ToList();
        }

        public static List<IEvenement> rechercherEvenementsParArgId12EtFonction(string fonction, int arg_id, int arg_id2)
        {
            return (from e in Evenements_Memoire.ListeEvenements
                    where e.Fonction.Nom == fonction
                    where e.Arg_id2 == arg_id2 && e.Arg_id == arg_id
                    select e).ToList();
        }

        /// <summary>
        /// Filters on Arg_id4 alone plus the function name.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParArgId4EtFonction(string fonction, int arg_id4)
        {
            return (from e in Evenements_Memoire.ListeEvenements
                    where e.Arg_id4 == arg_id4
                    where e.Fonction.Nom == fonction
                    select e).ToList();
        }

        /// <summary>
        /// Returns the first event with this Id. First throws InvalidOperationException when no
        /// event in memory has that Id, for example an event not yet loaded or already removed.
        /// </summary>
        public static IEvenement rechercherEvenementsParId(int id)
        {
            return (from e in Evenements_Memoire.ListeEvenements
                    where e.Id == id
                    select e).First();
        }

        /// <summary>
        /// The matches are copied with ToList before the loop, so the loop walks a snapshot and
        /// stays independent of any change SupprimerEvenement makes to ListeEvenements.
        /// </summary>
        public static void supprimerEvenementsParArgIdEtFonction(string fonction, int arg_id)
        {
            foreach (IEvenement e in (from e in Evenements_Memoire.ListeEvenements where e.Arg_id == arg_id && e.Fonction.Nom == fonction select e).ToList())
            {
                Evenements_SVC.SupprimerEvenement(e);
            }
        }

        /// <summary>
        /// Deletes the events whose first four arguments and function name all match.
        /// </summary>
        public static void supprimerEvenementsParArgId1234EtFonction(string fonction, int arg_id, int arg_id2, int arg_id3, int arg_id4)
        {
            foreach (IEvenement e in
                (from e in Evenements_Memoire.ListeEvenements
                 where e.Arg_id == arg_id
                 where e.Arg_id2 == arg_id2
                 where e.Arg_id3 == arg_id3
                 where e.Arg_id4 == arg_id4
                 where e.Fonction.Nom == fonction
                 select e).ToList())
            {
                Evenements_SVC.SupprimerEvenement(e);
            }
        }

        public static void supprimerEvenementsParArgIdEtArgId2EtFonction(string fonction, int arg_id, int arg_id2)
        {
            foreach (IEvenement e in
                (from e in Evenements_Memoire.ListeEvenements
                 where e.Arg_id == arg_id
                 where e.Arg_id2 == arg_id2
                 where e.Fonction.Nom == fonction
                 select e).ToList())
            {
                Evenements_SVC.SupprimerEvenement(e);
            }
        }

        /// <summary>
        /// Besides calling SupprimerEvenement, this method and the three that follow also remove
        /// each event from ListeEvenements directly. Removing from the list is safe inside the loop
        /// because the loop runs over the ToList copy.
        /// </summary>
        public static void supprimerEvenementsParArgId2EtFonction(string fonction, int arg_id2)
        {
            foreach (IEvenement e in
                (from e in Evenements_Memoire.ListeEvenements
                 where e.Arg_id2 == arg_id2
                 where e.Fonction.Nom == fonction
                 select e).ToList())
            {
                Evenements_SVC.SupprimerEvenement(e);
                Evenements_Memoire.ListeEvenements.Remove(e);
            }
        }

        /// <summary>
        /// arg_id3 is a byte here and is widened to int for the comparison, so only Arg_id3 values
        /// from 0 to 255 can be matched.
        /// </summary>
        public static void supprimerEvenementsParArgId123EtFonction(string fonction, int arg_id, int arg_id2, byte arg_id3)
        {
            foreach (IEvenement e in
                (from e in Evenements_Memoire.ListeEvenements
                 where e.Arg_id2 == arg_id2 && e.Arg_id == arg_id && e.Arg_id3 == arg_id3
                 where e.Fonction.Nom == fonction
                 select e).ToList())
            {
                Evenements_SVC.SupprimerEvenement(e);
                Evenements_Memoire.ListeEvenements.Remove(e);
            }
        }

        public static void supprimerEvenementsParArgId2ArgId3EtFonction(string fonction, int arg_id2, int arg_id3)
        {
            foreach (IEvenement e in
                (from e in Evenements_Memoire.ListeEvenements
                 where e.Arg_id2 == arg_id2 && e.Arg_id3 == arg_id3
                 where e.Fonction.Nom == fonction
                 select e).ToList())
            {
                Evenements_SVC.SupprimerEvenement(e);
                Evenements_Memoire.ListeEvenements.Remove(e);
            }
        }

        /// <summary>
        /// Matches on Arg_id and Arg_id3 while ignoring Arg_id2.
        /// </summary>
        public static void supprimerEvenementsParArgId13EtFonction(string fonction, int arg_id, byte arg_id3)
        {
            foreach (IEvenement e in
                (from e in Evenements_Memoire.ListeEvenements
                 where e.Arg_id == arg_id && e.Arg_id3 == arg_id3
                 where e.Fonction.Nom == fonction
                 select e).ToList())
            {
                Evenements_SVC.SupprimerEvenement(e);
                Evenements_Memoire.ListeEvenements.Remove(e);
            }
        }

        /// <summary>
        /// The selection compares only each event's Date with the given date, strictly earlier.
        /// Every such event is passed to SupprimerEvenement, and the fonction argument plays no
        /// part in the filter.
        /// </summary>
        public static void supprimerEvenementsParDateAntérieure(string fonction, DateTime date)
        {
            foreach (IEvenement e in
                (from e in Evenements_Memoire.ListeEvenements
                 where e.Date < date
                 select e).ToList())
            {
                Evenements_SVC.SupprimerEvenement(e);
            }
        }

        /// <summary>
        /// Moves every calendar event to year Am and saves each one at once. The name check
        /// lowercases Fonction.Nom, so "Calendrier" and "calendrier" both count. For example, with
        /// Am = 3, every calendar event gets Date_annee 3 and its row is updated through Persist.
        /// Day and month are kept.
        /// </summary>
        public static void changerAnneeCalendrier(int Am, SQLiteConnection connev)
        {
            try
            {
                for (int i = 0; i < Evenements_Memoire.ListeEvenements.Count; i++)
                {
                    // The loop indexes the list directly and does not remove anything, so the
                    // Count read on each pass stays valid.
                    if (Evenements_Memoire.ListeEvenements[i].Fonction.Nom.ToLower() == "calendrier")
                    {
                        Evenements_Memoire.ListeEvenements[i].Date_annee = (short)Am;
                        Evenements_Memoire.ListeEvenements[i].Persist();
                    }
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, "Evenement > " + MethodInfoHelper.GetCurrentMethod("changerAnneeCalendrier")); }
        }


        /// <summary>
        /// Three overloads narrow by date: this one needs day, month and year; the next needs month
        /// and year; the last needs the year only.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParDate(int date_jour, int date_mois, int date_annee)
        {
            return (from e in Evenements_Memoire.ListeEvenements
                    where e.Date_annee == date_annee
                    where e.Date_jour == date_jour
                    where e.Date_mois == date_mois
                    select e).ToList();
        }

        /// <summary>
        /// Returns every event in the given month of the given year, whatever its day.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParDate(int date_mois, int date_annee)
        {
            return (from e in Evenements_Memoire.ListeEvenements
                    where e.Date_annee == date_annee
                    where e.Date_mois == date_mois
                    select e).ToList();
        }

        /// <summary>
        /// Returns every loaded event of that year. Because loading skips years before the current
        /// game year, earlier years usually give an empty list.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParDate(int date_annee)
        {
            return (from e in Evenements_Memoire.ListeEvenements
                    where e.Date_annee == date_annee
                    select e).ToList();
        }

    }
}
