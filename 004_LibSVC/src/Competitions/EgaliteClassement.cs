/*
 * Ranks a group of teams that are level in a standings table, keeping team ids and their win
 * counts in parallel arrays indexed from 1. A caller fills ListeId, counts wins with
 * AjouterVictoire, then calls TrierVictoires. TrierVictoires insertion-sorts the group by wins
 * through DecalerRangs and, outside the MELTANIA championship, reorders each run of equal wins
 * with TrierSelonDifference by the attaque / defense ratio read from SQLite.
 * UpdateClassementMELTANIADiv then writes the resulting order as consecutive positions, and
 * PlayoffsFinaleMELTANIA applies the same ratio test to a single pair of teams.
 */
using System;
using LibBDD;
using LibDAO.Classements;
using LibMETIER.Competitions;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions
{
    public class EgaliteClassement
    {
        private const string nomClasse = "EgaliteClassement";


        // pour chaque equipe egale, on teste si entre ces equipes il y a des resultats
        //  determine les victoires des equipes
        // On stock ces données
        public int[] ListeId; // les équipes à départager
        public int[] Victoire; // les victoires enregistré dans le championnat
        private int[] VictoireDiv; // On calcule le nombre de victoire par division en MELTANIA
        /// <summary>
        /// Attaque / defense ratio per slot, parallel to ListeId; it is reallocated on each
        /// TrierSelonDifference call, so only the slots of the run being sorted hold values.
        /// </summary>
        private double[] Difference;
        public int IDL;
        public int divez;


        public EgaliteClassement(int egalite, int idl, int diva)
        {
            // Slot 0 is never used because every loop starts at 1, so a group of egalite teams
            // needs egalite + 1 slots.
            ListeId = new int[egalite + 1];
            Victoire = new int[egalite + 1];
            IDL = idl;
            divez = diva;
        }

        public void AjouterVictoire(int equipeid)
        {
            try {
                // Every slot holding equipeid is credited, and an id absent from ListeId changes
                // nothing.
                for (int i = 1; i < this.ListeId.Length; i++)
                {
                    if (this.ListeId[i] == equipeid)
                        this.Victoire[i]++;
                }
            }
            catch (Exception ex) {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterVictoire"));
            }
        }

        public void TrierVictoires(System.Data.SQLite.SQLiteConnection connev)
        {
            try {
                int i = 2, rang = 1, victoire = this.Victoire[1], nb = 1, a = 0, nb2 = 0; // contient le nb de fois qu'une meme valeur est entrée
                // Insertion sort by wins, highest first: when a slot beats its left neighbour,
                // DecalerRangs moves it ahead of every earlier slot with fewer wins. Ties never
                // move, so teams level on wins keep their input order. E.g. wins 1,3,2 become
                // 3,1,2 at i=2 and then 3,2,1 at i=3.
                for (; i < this.Victoire.Length; i++)
                {
                    if (Victoire[i] > victoire) // va de l'avant et supprime et insere
                    {
                        DecalerRangs(rang, i);
                    }
                    // After a move, Victoire[i] holds the former left neighbour, which is the
                    // smallest value of the sorted prefix and the one the next slot must be
                    // compared with.
                    victoire = Victoire[i];
                    rang = i;
                }
                // ici on verifie si il y a du double ... ce qui impose de trier par difference
                i = 2;
                rang = 1;
                victoire = Victoire[1];
                nb = 1;
                a = 0;
                nb2 = 0;
                // nb is the length of the current run of equal wins and nb2 is its length one step
                // earlier. When nb2 equals nb, the slot just read did not extend the run, so the
                // run ended at i - 1. E.g. wins 5,5,3: at i=3 nb and nb2 are both 2, so slots 1..2
                // are sorted through TrierSelonDifference(connev, 2, 2).
                while (i < Victoire.Length)
                {
                    if (Victoire[i] == victoire)
                    {
                        a++;
                        nb++;
                    }
                    if (nb2 == nb && IDL != Competition.Championnat_MELTANIA_ID && nb != 1)
                    {
                        TrierSelonDifference(connev, i - 1, nb);
                        // The next run is counted from the slot just read.
                        nb = 1;
                        a = 0;
                    }
                    victoire = Victoire[i];
                    rang = i;
                    i++;
                    nb2 = nb;
                }
                // A run that reaches the end of the table is handled here.
                if (IDL != Competition.Championnat_MELTANIA_ID && nb != 1)
                    TrierSelonDifference(connev, i - 1, nb);
            }
            catch (Exception ex) {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrierVictoires"));
            }
        }


        /// <summary>
        /// Sorts the egalite slots that end at slot i, so slots i - egalite + 1 to i, by attaque /
        /// defense with the highest ratio first.
        /// </summary>
        private void TrierSelonDifference(System.Data.SQLite.SQLiteConnection connev, int i, int egalite)
        {
            try {
                // fin is exclusive and lies one past i.
                int debut = i - egalite + 1, fin = debut + egalite, attaque, defense, rang;
                double difference;
                Difference = new double[this.ListeId.Length];
                using (System.Data.SQLite.SQLiteCommand sqlcom = new System.Data.SQLite.SQLiteCommand(@"", connev))
                {
                    while (debut < fin)
                    {
                        sqlcom.Parameters.Clear();
                        sqlcom.Parameters.AddWithValue("@id_championnat", this.IDL);
                        sqlcom.Parameters.AddWithValue("@id_equipe", this.ListeId[debut]);
                        sqlcom.CommandText = @"SELECT attaque FROM DYN_stat_equipe_moyenne WHERE id_championnat=@id_championnat AND coupe=0 AND id_equipe=@id_equipe";
                        attaque = Convert.ToInt32(sqlcom.ExecuteScalar());
                        sqlcom.CommandText = @"SELECT defense FROM DYN_stat_equipe_moyenne WHERE id_championnat=@id_championnat AND coupe=0 AND id_equipe=@id_equipe";
                        defense = Convert.ToInt32(sqlcom.ExecuteScalar());
                        // A team with zero defense gets ratio 0 instead of a division by zero,
                        // which places it behind any team with a positive ratio.
                        difference = 0;
                        if (defense != 0)
                            difference = (double)attaque / (double)defense;
                        Difference[debut] = difference;
                        debut++;
                    }
                }
                debut = i - egalite + 1;
                difference = Difference[debut];
                rang = debut;
                debut++;
                // E.g. ratios 1.2, 0.8, 1.5: 0.8 stays where it is, 1.5 passes both teams, and the
                // run becomes 1.5, 1.2, 0.8. Victoire moves too but is equal across the run.
                while (debut < fin)
                {
                    // When a team has a better ratio than the one before it, it is moved up.
                    // It passes every team of the run with a lower ratio, and the ratios move with it.
                    if (Difference[debut] > difference)
                    { // va de l'avant et supprime et insere
                        int posid = this.ListeId[debut], possert = this.Victoire[debut];
                        difference = Difference[debut];
                        for (rang = debut; rang > i - egalite + 1 && difference > Difference[rang - 1]; rang--)
                        {
                            this.ListeId[rang] = this.ListeId[rang - 1];
                            this.Victoire[rang] = this.Victoire[rang - 1];
                            Difference[rang] = Difference[rang - 1];
                        }
                        this.ListeId[rang] = posid;
                        this.Victoire[rang] = possert;
                        Difference[rang] = difference;
                    }
                    // Read again after a move, because this slot now holds the smaller neighbour
                    // that was shifted into it.
                    difference = Difference[debut];
                    debut++;
                }
            }
            catch (Exception ex) {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrierSelonDifference"));
            }
        }

        /// <summary>
        /// Writes the current order as consecutive positions after posdebut and returns the last
        /// one, so the next group can be numbered from it: with posdebut 4 and three teams it
        /// writes 5, 6, 7 and returns 7. If a write throws, the count reached so far is returned.
        /// </summary>
        public int UpdateClassementMELTANIADiv(int idl, int posdebut, int div, short annee)
        {
            try {
                for (int i = 1; i < this.ListeId.Length; i++)
                {
                    posdebut++;
                    Classements_DAO.UpdatePositionDivisionConferences(idl, this.ListeId[i], 0, (byte)posdebut, annee);
                }
            }
            catch (Exception ex) {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UpdateClassementMELTANIADiv"));
            }
            return posdebut;
        }


        /// <summary>
        /// The same insertion sort by wins as the first pass of TrierVictoires, with no ratio
        /// tie-break.
        /// </summary>
        public void TrierVictoiresDiv(System.Data.SQLite.SQLiteConnection connev)
        {
            try {
                int i = 2, rang = 1, victoire = this.Victoire[1];
                for (; i < this.Victoire.Length; i++)
                {
                    if (Victoire[i] > victoire) // va de l'avant et supprime et insere
                    {
                        DecalerRangs(rang, i);
                    }
                    victoire = Victoire[i];
                    rang = i;
                }
            }
            catch (Exception ex) {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrierVictoiresDiv"));
            }
        }

        /// <summary>
        /// Only allocates VictoireDiv, zeroed and sized like Victoire; DecalerRangsDiv reads that
        /// array, so this has to run first.
        /// </summary>
        private void AjouterVictoireDivMELTANIA(System.Data.SQLite.SQLiteConnection connev)
        {
            try {
                this.VictoireDiv = new int[this.Victoire.Length];
            }
            catch (Exception ex) {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterVictoireDivMELTANIA"));
            }
        }

        /// <summary>
        /// Orders two teams by the same attaque / defense ratio as TrierSelonDifference and returns
        /// the better one first. A tie keeps id1 first, and so does an exception, because
        /// returnValue starts as { id1, id2 }.
        /// </summary>
        public static int[] PlayoffsFinaleMELTANIA(int id1, int id2, int id_champ)
        {
            int[] returnValue = new int[] { id1, id2 };

            try 
            {
                LibBDD.DatabaseInfos listeConnexions = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                int[] idarr = new int[] { id1, id2 };
                int i = 0;
                double[] difference = new double[2];
                using (System.Data.SQLite.SQLiteCommand sqlcom = new System.Data.SQLite.SQLiteCommand(@"", listeConnexions.Item1))
                {
                    while (i < 2)
                    {
                        sqlcom.Parameters.Clear();
                        sqlcom.Parameters.AddWithValue("@id_championnat", id_champ);
                        sqlcom.Parameters.AddWithValue("@id_equipe", idarr[i]);
                        sqlcom.CommandText = @"SELECT attaque FROM DYN_stat_equipe_moyenne WHERE id_championnat=@id_championnat AND coupe=0 AND id_equipe=@id_equipe";
                        int attaque = Convert.ToInt32(sqlcom.ExecuteScalar());
                        sqlcom.CommandText = @"SELECT defense FROM DYN_stat_equipe_moyenne WHERE id_championnat=@id_championnat AND coupe=0 AND id_equipe=@id_equipe";
                        int defense = Convert.ToInt32(sqlcom.ExecuteScalar());
                        double diffe = 0;
                        if (defense != 0)
                            diffe = (double)attaque / (double)defense;
                        difference[i] = diffe;
                        i++;
                    }
                }
                if (difference[1] > difference[0])
                {
                    returnValue[0] = id2;
                    returnValue[1] = id1;
                }
            
                // When Item2 is set, the connection obtained from getCurrentSQLiteConnection is
                // reset once both queries are done.
                if (listeConnexions.Item2)
                    LibBDD.Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex) {
                Monitoring.Exception(ex, "EgaliteClassement" + " > " + MethodInfoHelper.GetCurrentMethod("PlayoffsFinaleMELTANIA"));
            }

            return returnValue;
        }

        /// <summary>
        /// Zeros every slot, slot 0 included, so wins can be counted again for the same ListeId.
        /// </summary>
        public void ResetVictoires()
        {
            for (int i = 0; i < this.Victoire.Length; i++)
            {
                this.Victoire[i] = 0;
            }
        }

        /// <summary>
        /// Moves slot rang2 up to the highest slot, walking from rang1 toward 1, whose wins are all
        /// below its own, and shifts the slots in between down by one. Slots 1..rang1 must already
        /// be sorted by wins, highest first. The walk stops at the first slot with equal or more
        /// wins, so a tied team stays behind.
        /// </summary>
        private void DecalerRangs(int rang1, int rang2)
        {
            try {
                // on deplace la data de la case i à la case j
                int posid = this.ListeId[rang2], possert = this.Victoire[rang2];
                for (int j = rang1, a = 0; j > 0 && a == 0; j--) // de 1 à top-1 (on s'arrete au top -1)
                {
                    if (Victoire[rang2] > Victoire[j])
                        rang1 = j;
                    else
                        a = 1;
                }
                // E.g. moving slot 3 into slot 2: the team in slot 2 goes to slot 3, then the
                // saved team fills slot 2.
                for (int i = rang2; i > rang1; i--)
                {
                    this.ListeId[i] = this.ListeId[i - 1];
                    this.Victoire[i] = this.Victoire[i - 1];
                }
                this.ListeId[rang1] = posid;
                this.Victoire[rang1] = possert;
            }
            catch (Exception ex) {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DecalerRangs"));
            }
        }

        /// <summary>
        /// The same move as DecalerRangs, but compared on VictoireDiv and carrying ListeId,
        /// VictoireDiv and Victoire together; VictoireDiv must already be allocated.
        /// </summary>
        private void DecalerRangsDiv(int rang1, int rang2)
        {
            try {
                // on deplace la data de la case i à la case j
                int posid = this.ListeId[rang2], possertdiv = this.VictoireDiv[rang2], possert = this.Victoire[rang2];
                for (int j = rang1, a = 0; j > 0 && a == 0; j--) // de 1 à top-1 (on s'arrete au top -1)
                {
                    if (VictoireDiv[rang2] > VictoireDiv[j])
                        rang1 = j;
                    else
                        a = 1;
                }
                for (int i = rang2; i > rang1; i--)
                {
                    this.ListeId[i] = this.ListeId[i - 1];
                    this.VictoireDiv[i] = this.VictoireDiv[i - 1];
                    this.Victoire[i] = this.Victoire[i - 1];
                }
                this.ListeId[rang1] = posid;
                this.VictoireDiv[rang1] = possertdiv;
                this.Victoire[rang1] = possert;
            }
            catch (Exception ex) {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DecalerRangsDiv"));
            }
        }
    }
}
