using LibMETIER.Matchs.ActionsPrecedentes;

namespace LibMETIER.Matchs
{
    // Classe abstraite

    [System.Serializable()]
    public abstract class RepFaitTonBoulot
    {
        /// <summary>
        /// permet de mettre vrai lorsque un des élements est atteint
        /// par exemple: si la position PositionAGauche est atteinte
        /// IsAtteint est a vrai 
        /// </summary>
        public bool IsAtteint;

        /// <summary>
        /// change l'action eventuellement
        /// si la former date de plus de 1 seconde 
        /// </summary>
        public ActionTerminee ActionPrecedente;

        /// <summary>
        /// Start state: target not reached and no previous action.
        /// </summary>
        public RepFaitTonBoulot()
        {
            ActionPrecedente = null;
            IsAtteint = false;
        }
    }
}
