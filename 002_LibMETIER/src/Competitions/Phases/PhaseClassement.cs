/*
 * Holds the common setup for phases that rank their teams in groups. The first constructor passes
 * the generic phase settings up to PhaseCompetition and keeps five group settings: teams per
 * group, group count, starting group number, teams qualified per group and group naming type. The
 * second constructor builds the phase from a reader row through the base constructor.
 */
namespace LibMETIER.Competitions.Phases
{
    using System.Data.SQLite;

    /// <summary>
    /// Base des phases qui classent leurs équipes (saison régulière, poules, conférences) : une
    /// phase de STA_competition_phases avec ses groupes
    /// </summary>
    public abstract class PhaseClassement : PhaseCompetition
    {
        /// <summary>
        /// Of the seventeen arguments, the first twelve go to the base constructor in the order
        /// they arrive, and the last five are the group settings kept here.
        /// </summary>
        public PhaseClassement(int id, int id_competition, byte ordre, byte provenance_equipes, byte ecart_matchs, int date_debut, byte type_date_debut, byte type_repartition, byte type,
            byte nombre_matchs, byte nombre_equipe_total, byte type_classement, byte nombre_equipe_par_groupe, byte nombre_groupes, byte numero_depart_groupes,
            byte nombre_equipes_qualifiees_par_groupe, byte type_nommage_groupes)
            : base(id, id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut, type_repartition, type, nombre_matchs, nombre_equipe_total, type_classement)
        {
            _nombreEquipeParGroupe = nombre_equipe_par_groupe;
            _nombreGroupes = nombre_groupes;
            _numeroDepartGroupes = numero_depart_groupes;
            _nombreEquipesQualifieesParGroupe = nombre_equipes_qualifiees_par_groupe;
            _typeNommageGroupes = type_nommage_groupes;
        }

        public PhaseClassement(SQLiteDataReader r)
            : base(r)
        {
        }
    }
}
