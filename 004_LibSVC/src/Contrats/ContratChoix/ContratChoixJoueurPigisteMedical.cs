using System;
using LibMETIER.Contrats;
using LibMETIER.Contrats.RaisonsRefus;
using LibTRANSVERSE.Helper;

namespace LibSVC.Contrats.ContratChoix
{
    /// <summary>
    /// Ce que pense un joueur libre de l'offre d'un pigiste médical : le remplacement d'un blessé,
    /// aux conditions du contrat de celui-ci. Sans équipe, le joueur tient à rejouer : l'équipe
    /// l'intéresse d'office ; il regarde surtout le salaire face à celui qu'il estime valoir.
    /// </summary>
    public class ContratChoixJoueurPigisteMedical : ContratChoixJoueur
    {
        /// <summary>L'intérêt d'un joueur sans équipe pour celle qui lui offre de rejouer</summary>
        private const double INTERET_POUR_EQUIPE = 70;

        private ContratJoueurPigisteMedical contrat;

        public ContratChoixJoueurPigisteMedical(ContratJoueurPigisteMedical mc)
            : base(mc)
        {
            contrat = mc;
            CalculPointContrat();
        }

        protected override void CalculPointContrat()
        {
            try
            {
                // The salary counts for the whole contract side: full interest at the estimated
                // salary or above, proportionally below it.
                double attendu = joueur.Aptitudes.SalaireMensuelEstime;
                double part = attendu > 0 ? contrat.Salaire / attendu : 1;
                double valeur = 100 * Math.Min(1.0, part);
                calcul += valeur;
                _interetPourLeContratTotal += 100;
                _interetPourLeContratValeur += valeur;
                if (part < 0.8)
                    _raisonsRefus.Add(new RaisonRefusSalaireTropBas(Convert.ToByte(Math.Round(255 * (1 - Math.Max(0, part))))));

                _interetPourEquipeTotal += 100;
                _interetPourEquipeValeur += INTERET_POUR_EQUIPE;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
