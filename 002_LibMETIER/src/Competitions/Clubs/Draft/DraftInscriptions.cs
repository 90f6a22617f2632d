using System;
using System.Data.SQLite;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs.Draft
{
    /// <summary>
    /// Une règle d'inscription à la draft : les joueurs d'une compétition associée (type 0, les
    /// universitaires, qui s'inscrivent d'office une fois leur cursus fini) ou les autres jeunes
    /// joueurs (type 1), leur âge, et combien s'inscrivent chaque année
    /// (une ligne de STA_draft_inscriptions)
    /// </summary>
    public class DraftInscriptions
    {
        public DraftInscriptions(SQLiteDataReader r)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                IdCompetition = Convert.ToInt32(r["id_competition"]);
                IdCompetitionAssociee = Convert.ToInt32(r["id_competition_associee"]);
                TypeAssociation = Convert.ToByte(r["type_association"]);
                NombreDeJoueursQuiSePresentent = Convert.ToInt32(r["nombre_joueurs"]);
                PlusMinus = Convert.ToInt32(r["plus_minus"]);
                AgeMin = Convert.ToByte(r["age_min"]);
                AgeMax = Convert.ToByte(r["age_max"]);
                AnneesCursusDiplome = Convert.ToByte(r["annees_cursus_diplome"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; }
        public int IdCompetition { get; }
        /// <summary>La compétition d'où viennent les joueurs (type 0)</summary>
        public int IdCompetitionAssociee { get; }
        /// <summary>0 : les joueurs de la compétition associée ; 1 : les autres jeunes joueurs</summary>
        public byte TypeAssociation { get; }
        /// <summary>Le nombre de joueurs qui s'inscrivent par cette règle chaque année, à PlusMinus près</summary>
        public int NombreDeJoueursQuiSePresentent { get; }
        public int PlusMinus { get; }
        /// <summary>L'âge, l'année de la draft, des joueurs que la règle vise</summary>
        public byte AgeMin { get; }
        public byte AgeMax { get; }
        /// <summary>Les années de cursus dans la compétition associée qui font un diplômé (0 : sans cursus)</summary>
        public byte AnneesCursusDiplome { get; }

        /// <summary>
        /// Vrai si le joueur, rang-ième des candidats par sa moyenne, s'inscrit à la draft ; la chance
        /// en est rendue dans pourcentage. Un diplômé s'inscrit d'office, sauf au second passage
        /// (non_diplome) ; sinon la chance baisse avec le rang (du premier au double du nombre de
        /// joueurs attendus), monte d'un vingtième par année d'âge au-delà de l'âge minimum, et de
        /// moitié au second passage
        /// </summary>
        public bool EstCeQueLeJoueurSePresente(JoueurEtatCivil joueur, int rang, Random hasard, bool real_draft, int index, int annee_draft, DraftInformations informations, ref float pourcentage, bool non_diplome = false)
        {
            int age = annee_draft - joueur.DateNaissance.Year;
            if (!non_diplome && EstCeQueLeJoueurEstDiplome(joueur))
            {
                pourcentage = 1f;
                return true;
            }
            double chance = 1.0 - (double)(rang - 1) / Math.Max(1, 2 * NombreDeJoueursQuiSePresentent);
            chance += 0.05 * Math.Max(0, age - AgeMin);
            if (non_diplome)
                chance /= 2;
            pourcentage = (float)Math.Min(0.95, Math.Max(0.05, chance));
            return hasard.NextDouble() < pourcentage;
        }

        /// <summary>
        /// Vrai si le joueur a fini son cursus dans la compétition associée
        /// </summary>
        private bool EstCeQueLeJoueurEstDiplome(JoueurEtatCivil joueur)
        {
            JoueurEtatCivilComplet complet = joueur as JoueurEtatCivilComplet;
            if (AnneesCursusDiplome == 0 || complet == null)
                return false;
            JoueurCursus cursus = complet.RechercherLeCursusDuJoueurDansLaCompetition(IdCompetitionAssociee, false);
            return cursus != null && cursus.AnneesEffectuees >= AnneesCursusDiplome;
        }
    }
}
