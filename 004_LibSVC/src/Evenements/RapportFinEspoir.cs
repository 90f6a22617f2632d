using LibMETIER.Evenements;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Handler that ends the scout's report on the young prospect given by Arg_id.
    /// </summary>
    public class RapportFinEspoir : LibMETIER.Evenements.FonctionEvenement
    {
        public RapportFinEspoir()
        {
            this.Nom = "rapport_espoir_fin";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement rep = new RepEvenement();
            LibSVC.Scouting.Scouting_SVC.Rapport_Fin_espoir(req.SQLiteConnection ?? LibBDD.Connexion_Bdd.getCurrentSQLiteConnection().Item1, req.Evenement.Arg_id);
            return rep;
        }
    }
}
